// Stands in for modernhttpclient: NativeMessageHandler, which here hands requests on to the managed HttpClientHandler.
using System.Net;
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        public NativeMessageHandler()
        {
            // The platform stacks it wraps unpack compressed responses by themselves.
            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        }
    }
}

/*
 * Returns an HttpClient for the given Cert_Type value, even though the parameter is named url.
 */
using System.Net.Http;

namespace ProTrade
{
    public interface IHttpPinningService
    {
        HttpClient GetHttpClient(Cert_Type url);
    }


}

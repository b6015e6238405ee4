// Stands in for the Android renderer of the app's CustomWebView: loads the page the view names, tells the view when it has loaded, and keeps the last script call for the screen to print.
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade.Host
{
    public class WebRenderer
    {
        static readonly ConditionalWeakTable<CustomWebView, WebRenderer> renderers = new ConditionalWeakTable<CustomWebView, WebRenderer>();
        readonly CustomWebView view;
        string page, call;

        WebRenderer(CustomWebView view)
        {
            this.view = view;
            view.LoadFileEvent += (s, e) => Load("file " + e.obj);
            view.LoadReqeustEvent += (s, e) => Load("url " + e.obj);
            view.LoadContentEvent += (s, e) => Load(Regex.Replace(Regex.Replace(e.obj?.ToString() ?? "", "<[^>]*>", " "), @"\s+", " ").Trim());
            view.CallJSEventRequested += (s, e) => call = e.method + "(" + Short(e.data == null ? JValue.CreateNull() : JToken.FromObject(e.data)) + ")";
            // A view made with its page already named loads it as its renderer comes up.
            if (view.Uri != null && view.Type != null)
                view.InitGraph(view.PageName, view.Uri, view.Type);
        }

        // The renderer is made when the view first shows.
        public static string Describe(CustomWebView view)
        {
            var r = renderers.GetValue(view, v => new WebRenderer(v));
            return (r.page ?? "(loading)") + (r.call != null ? " " + r.call : "");
        }

        void Load(string what)
        {
            page = what;
            Device.BeginInvokeOnMainThread(view.OnWebViewLoad);
        }

        // Long arrays show their first and last items and their count.
        static string Short(JToken t)
        {
            switch (t)
            {
                case JArray a when a.Count > 6:
                    return "[" + Short(a[0]) + ", .. " + a.Count + " items .., " + Short(a[a.Count - 1]) + "]";
                case JArray a:
                    return "[" + string.Join(", ", a.Select(Short)) + "]";
                case JObject o:
                    return "{" + string.Join(", ", o.Properties().Select(p => p.Name + ": " + Short(p.Value))) + "}";
                default:
                    return t.ToString(Formatting.None);
            }
        }
    }
}

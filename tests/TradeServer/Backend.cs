extern alias server;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Tests.TradeServer
{
    /// <summary>
    /// The trading-server stand-in started in-process on a free loopback port, prices still unless
    /// a test moves them.
    /// </summary>
    public sealed class Backend : IDisposable
    {
        /// <summary>
        /// Each ServerUrl setting (PROTRADE_X_URL) and the stand-in's path that answers it.
        /// </summary>
        public static readonly string[][] Roots =
        {
            new[] { "TRADE", "MobileTradeApi/" }, new[] { "CONTENT", "pronorrivan/" }, new[] { "DATA", "TRKDConnect/" }, new[] { "DATASERVER", "finspotdataserver/" },
            new[] { "GLOBAL_DATASERVER", "finspotdataserver/" }, new[] { "ACCORD_NEWS", "" }, new[] { "ACCORD_STOCK", "" }, new[] { "BACKOFFICE", "ReportsApi/Service1.svc?wsdl=" },
            new[] { "BACKOFFICE_DOWNLOAD", "ReportsApi/Download/" }, new[] { "SSO", "trade/sso/" }, new[] { "ADMIN", "content/webserver/api/content/" },
            new[] { "BROKERAGE", "PaymentGateway_BRK/Main/BrokerageCalculation.jsp?" }, new[] { "CHARTS", "dataserver/" },
        };

        public readonly server::TradeServer.Store Store = server::TradeServer.Store.Load();
        public readonly string Root, Base;
        private readonly WebApplication app;

        public Backend() : this(0)
        {
        }

        /// <summary>
        /// With a state file, as the start command runs it: what users did is taken from it and kept in it at Dispose.
        /// </summary>
        internal Backend(int port, string state = null)
        {
            string[] args = { "--urls", "http://127.0.0.1:" + port, "--tickms", "0" };
            app = server::TradeServer.Program.Build(state == null ? args : args.Concat(new[] { "--state", state }).ToArray(), Store);
            app.StartAsync().Wait(TimeSpan.FromSeconds(20));
            Base = app.Urls.First() + "/";
            Root = Base + "MobileTradeApi/";
        }

        /// <summary>
        /// Posts a prepared body the way the app does (form content, source and uniquereqid headers)
        /// and returns the reply body parsed.
        /// </summary>
        public async Task<JToken> Post(string path, string body)
        {
            using (HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                http.DefaultRequestHeaders.Add("source", "Protrade");
                http.DefaultRequestHeaders.Add("uniquereqid", DateTime.Now.ToString("yyyyMMddHHmmssfffffff"));
                HttpResponseMessage reply = body == null
                    ? await http.GetAsync(Root + path)
                    : await http.PostAsync(Root + path, new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded"));
                return JToken.Parse(await reply.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// Sends a body (labelled as a form, the way the app's third-party calls label form fields and
        /// JSON alike, unless a Content-Type pair says otherwise; none for a GET) with the given
        /// header name/value pairs; returns the status and the body.
        /// </summary>
        public async Task<(int Code, string Text)> Send(string path, string body, params string[] headers)
        {
            using (HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            using (HttpRequestMessage request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, Base + path))
            {
                string type = "application/x-www-form-urlencoded";
                for (int i = 0; i + 1 < headers.Length; i += 2)
                {
                    if (headers[i] == "Content-Type")
                    {
                        type = headers[i + 1];
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(headers[i], headers[i + 1]);
                    }
                }
                if (body != null)
                {
                    request.Content = new StringContent(body, Encoding.UTF8, type);
                }
                HttpResponseMessage reply = await http.SendAsync(request);
                return ((int)reply.StatusCode, await reply.Content.ReadAsStringAsync());
            }
        }

        public void Dispose()
        {
            app.StopAsync().Wait(TimeSpan.FromSeconds(10));
        }
    }
}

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
        public readonly server::TradeServer.Store Store = server::TradeServer.Store.Load();
        public readonly string Root;
        private readonly WebApplication app;

        public Backend()
        {
            app = server::TradeServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--tickms", "0" }, Store);
            app.StartAsync().Wait(TimeSpan.FromSeconds(20));
            Root = app.Urls.First() + "/MobileTradeApi/";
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

        public void Dispose()
        {
            app.StopAsync().Wait(TimeSpan.FromSeconds(10));
        }
    }
}

// Stands in for the broker's backends that ProTrade calls: one program on 127.0.0.1, each backend under the path its ServerUrl root names.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace TradeServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            WebApplication app = Build(args);
            app.Run();
        }

        /// <summary>
        /// Options: --urls (loopback only, default http://127.0.0.1:5080), --seed (a seed file instead
        /// of the built-in one), --tickms (price moves, 0 for none), --state (a file the users' records, sessions and
        /// orders are taken from at start, when it exists, and kept in at shutdown).
        /// </summary>
        public static WebApplication Build(string[] args, Store store = null)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            string urls = builder.Configuration["urls"] ?? "http://127.0.0.1:5080";
            if (urls.Split(';').Any(u => !new Uri(u.Replace("://+", "://x").Replace("://*", "://x")).IsLoopback || !(u.Contains("127.0.0.1") || u.Contains("localhost"))))
            {
                throw new ArgumentException("The stand-in listens on 127.0.0.1 only: " + urls);
            }
            builder.WebHost.UseUrls(urls.Replace("localhost", "127.0.0.1"));
            store = store ?? Store.Load(builder.Configuration["seed"]);
            WebApplication app = builder.Build();
            string state = builder.Configuration["state"];
            if (state != null)
            {
                if (File.Exists(state))
                {
                    store.Restore(state);
                }
                app.Lifetime.ApplicationStopped.Register(() => store.Save(state));
            }
            app.UseWebSockets();
            app.Use((context, next) =>
            {
                context.Request.EnableBuffering();
                return next(context);
            });
            TradeApi trade = new TradeApi(store);
            Feed feed = new Feed(store);
            app.MapMethods("/MobileTradeApi/rest/{**path}", new[] { "GET", "POST" }, (HttpContext ctx, string path) => trade.Handle(ctx, path));
            app.Map("/MobileTradeApi/socket/stream", (Func<HttpContext, Task>)feed.Handle);
            new Backends(store).Map(app);
            int tick = builder.Configuration.GetValue("tickms", 1000);
            if (tick > 0)
            {
                store.Start(tick);
            }
            return app;
        }
    }
}

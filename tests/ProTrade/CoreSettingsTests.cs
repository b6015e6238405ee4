using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace Tests.ProTrade
{
    public class CoreSettingsTests
    {
        [Fact]
        public void PreferencesSurviveANewInstanceOverTheSameFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "corenet-prefs-" + Guid.NewGuid().ToString("N"), "prefs.json");
            try
            {
                var first = new global::ProTrade.Droid.Preferences(file);
                first.SaveData("UserID", "U1");
                first.SaveData("IsIntermidiateViewOpened", true);
                first.SaveExchanges("NIFTY 50", "NSE", "primaryExchange");

                var second = new global::ProTrade.Droid.Preferences(file);
                Assert.Equal("U1", second.GetData("UserID"));
                Assert.Equal("True", second.GetData("IsIntermidiateViewOpened"));
                Assert.Equal("NIFTY 50-NSE", second.GetExchange("primaryExchange"));
                Assert.Null(second.GetData("Missing"));
                Assert.Equal("x", second.GetData("Missing", "x"));

                second.SaveData("UserID", null);
                Assert.Null(first.GetData("UserID"));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(file), true);
            }
        }

        [Fact]
        public void ServerUrlRootsFollowTheirEnvironmentVariables()
        {
            // ServerUrl reads its roots once, so a private load of the assembly sees the settings.
            string path = typeof(global::ProTrade.ServerUrl).Assembly.Location;
            var context = new AssemblyLoadContext("serverurl", true);
            Environment.SetEnvironmentVariable("PROTRADE_TRADE_URL", "http://127.0.0.1:5123/trade/");
            Environment.SetEnvironmentVariable("PROTRADE_ADMIN_URL", "http://127.0.0.1:5123/admin/");
            Environment.SetEnvironmentVariable("PROTRADE_ACCORD_STOCK_URL", "http://127.0.0.1:5123/accord/");
            try
            {
                Type serverUrl = context.LoadFromAssemblyPath(path).GetType("ProTrade.ServerUrl");
                string Field(string name) => (string)serverUrl.GetField(name, BindingFlags.Public | BindingFlags.Static).GetValue(null);

                Assert.Equal("http://127.0.0.1:5123/trade/rest/Login2FA", Field("Login2FA"));
                Assert.Equal("http://127.0.0.1:5123/admin/mailbox/getmailbox", Field("MailUrl"));
                Assert.StartsWith("http://127.0.0.1:5123/accord/Stock/GetLiveIndices?Exchg=BSE", Field("PreloginAccordBSEIndices"));
                Assert.Equal("https://news.vendor.example/TRKDConnect/api/auth/getAccessToken", Field("ANONYMOUS_LOGIN"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROTRADE_TRADE_URL", null);
                Environment.SetEnvironmentVariable("PROTRADE_ADMIN_URL", null);
                Environment.SetEnvironmentVariable("PROTRADE_ACCORD_STOCK_URL", null);
                context.Unload();
            }
        }

        [Fact]
        public void EveryConfigFileTheScreensReadIsEmbeddedAsJson()
        {
            Assembly app = typeof(global::ProTrade.ServerUrl).Assembly;
            string[] names =
            {
                "Config.Menu.json", "Config.HomeDashboard.json", "Config.TradeDashboard.json", "Config.StockDetailPage.json",
                "Config.ExchangeConverter.json", "Config.ExchangeSegmentConverter.json", "Config.ProductTypeOrder.json",
                "Config.NewOrderDetail.json", "Config.NewPositionDetail.json", "Config.IndexWatch.json", "Portfolio.Json.ChartPack.json"
            };
            foreach (string name in names)
            {
                using (Stream stream = app.GetManifestResourceStream(global::ProTrade.Dependency.GetResourcePath() + name))
                {
                    Assert.True(stream != null, name);
                    Newtonsoft.Json.Linq.JToken.Parse(new StreamReader(stream).ReadToEnd());
                }
            }
            var menu = Newtonsoft.Json.Linq.JObject.Parse(new StreamReader(app.GetManifestResourceStream("ProTrade.Resources.Config.Menu.json")).ReadToEnd());
            Assert.Contains(menu["mobile"]["menuItems"], item => (string)item["identifier"] == "Dashboard");
        }

        [Fact]
        public void LocalizeFallsBackToTheDefaultThenToTheKey()
        {
            Assert.Equal("Buy", global::Localization.L10n.Localize("DETAIL_B", ""));
            Assert.Equal("Fallback", global::Localization.L10n.Localize("NO_SUCH_KEY_X", "Fallback"));
            Assert.Equal("CO", global::Localization.L10n.Localize("DETAIL_CO", "").Replace("DETAIL_", ""));
        }
    }
}

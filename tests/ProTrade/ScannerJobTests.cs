using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests.ProTrade
{
    public class ScannerJobTests
    {
        [Fact]
        public void DesktopPriceShockersListTheScripsThatMovedMostFirst()
        {
            using (var app = new AppRun("desktop"))
            {
                var store = app.Backend.Store;
                var up = store.Scrips.First(s => s.Exch == "NSE" && s.Symbol == "RELIANCE");
                var down = store.Scrips.First(s => s.Exch == "NSE" && s.Symbol == "SBIN");
                lock (store.Sync)
                {
                    up.Ltp = up.High = up.Round(up.Close * 1.03);
                    down.Ltp = down.Low = down.Round(down.Close * 0.95);
                }
                app.LogIn();
                app.Do("menu");
                app.Do("tap Scanners");
                app.Do("wait Price Shockers");
                app.Do("tap Price Shockers");
                string found = app.Settled(screen => screen.Contains("-- popup WidgetPopup --") && screen.Contains("RELIANCE"));
                Assert.Contains("label titleLabel: Price Shockers\n", found);
                int sbin = found.IndexOf("SBIN |"), reliance = found.IndexOf("RELIANCE |");
                Assert.True(sbin >= 0 && sbin < reliance, found);
                Assert.Contains("Price Down", found);
                Assert.Contains("Price Up", found);
                Assert.Contains("-5.00%", found);
                Assert.DoesNotContain("INFY", found);
            }
        }

        [Fact]
        public void DesktopCustomScannerListsOnlyTheScripsItsConditionsHoldFor()
        {
            using (var app = new AppRun("desktop"))
            {
                var store = app.Backend.Store;
                var up = store.Scrips.First(s => s.Exch == "NSE" && s.Symbol == "RELIANCE");
                string key;
                lock (store.Sync)
                {
                    up.Ltp = up.High = up.Round(up.Close * 1.01);
                    key = (string)store.Seed["apiKeys"]["content"];
                }
                var saved = Task.Run(() => app.Backend.Send("pronorrivan/api/content/scanner/createuserscanner",
                    "scanner_name=Gainers&name=TEST1&condition=" + Uri.EscapeDataString("( ltp > close %26%26 volume >= 0)"), "api-key", key)).Result;
                Assert.Equal(200, saved.Code);
                app.LogIn();
                app.Do("menu");
                app.Do("tap Scanners");
                app.Do("wait Gainers");
                app.Do("tap CUSTOM");
                string custom = app.Settled(screen => screen.Contains("label: Gainers") && !screen.Contains("label: Price Shockers"));
                Assert.DoesNotContain("label: Price Shockers", custom);
                app.Do("tap Gainers");
                string found = app.Settled(screen => screen.Contains("-- popup WidgetPopup --") && screen.Contains("RELIANCE"));
                Assert.Contains("label titleLabel: Gainers\n", found);
                Assert.Contains("1. RELIANCE | ", found);
                Assert.DoesNotContain("2. ", found.Substring(found.IndexOf("-- popup WidgetPopup --")));
            }
        }

        [Fact]
        public void DesktopLongPressDeletesACustomScannerButNoDefaultOne()
        {
            using (var app = new AppRun("desktop"))
            {
                string key;
                lock (app.Backend.Store.Sync)
                {
                    key = (string)app.Backend.Store.Seed["apiKeys"]["content"];
                }
                foreach (string name in new[] { "Gainers", "Losers" })
                {
                    var saved = Task.Run(() => app.Backend.Send("pronorrivan/api/content/scanner/createuserscanner",
                        "scanner_name=" + name + "&name=TEST1&condition=" + Uri.EscapeDataString("( ltp > close)"), "api-key", key)).Result;
                    Assert.Equal(200, saved.Code);
                }
                app.LogIn();
                app.Do("menu");
                app.Do("tap Scanners");
                app.Do("wait Losers");
                app.Do("hold Open = High/Low");
                app.Do("hold Losers");
                string left = app.Settled(screen => !screen.Contains("label: Losers"));
                Assert.Contains("label: Open = High/Low", left);
                Assert.Contains("label: Gainers", left);
                var listed = Task.Run(() => app.Backend.Send("pronorrivan/api/content/scanner/getuserscanner", "name=TEST1", "api-key", key)).Result;
                Assert.Contains("\"scanner_name\":\"Gainers\"", listed.Text);
                Assert.DoesNotContain("Losers", listed.Text);
            }
        }
    }
}

using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests.ProTrade
{
    public class ScannerJobTests
    {
        /// <summary>
        /// Saves TEST1's scanners on the content server as the app does, and the server's key.
        /// </summary>
        static string SaveScanners(AppRun app, string condition, params string[] names)
        {
            string key;
            lock (app.Backend.Store.Sync)
            {
                key = (string)app.Backend.Store.Seed["apiKeys"]["content"];
            }
            foreach (string name in names)
            {
                var saved = Task.Run(() => app.Backend.Send("pronorrivan/api/content/scanner/createuserscanner",
                    "scanner_name=" + name + "&name=TEST1&condition=" + Uri.EscapeDataString(condition), "api-key", key)).Result;
                Assert.Equal(200, saved.Code);
            }
            return key;
        }

        static string Listed(AppRun app, string key)
        {
            return Task.Run(() => app.Backend.Send("pronorrivan/api/content/scanner/getuserscanner", "name=TEST1", "api-key", key)).Result.Text;
        }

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
                lock (store.Sync)
                {
                    up.Ltp = up.High = up.Round(up.Close * 1.01);
                }
                SaveScanners(app, "( ltp > close %26%26 volume >= 0)", "Gainers");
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
                string key = SaveScanners(app, "( ltp > close)", "Gainers", "Losers");
                app.LogIn();
                app.Do("menu");
                app.Do("tap Scanners");
                app.Do("wait Losers");
                app.Do("hold Open = High/Low");
                app.Do("hold Losers");
                string left = app.Settled(screen => !screen.Contains("label: Losers"));
                Assert.Contains("label: Open = High/Low", left);
                Assert.Contains("label: Gainers", left);
                string listed = Listed(app, key);
                Assert.Contains("\"scanner_name\":\"Gainers\"", listed);
                Assert.DoesNotContain("Losers", listed);
            }
        }

        [Fact]
        public void DesktopCustomScannerFormSavesTheFiltersUnderANewName()
        {
            using (var app = new AppRun("desktop"))
            {
                string key = SaveScanners(app, "( ltp > close)", "Gainers");
                app.LogIn();
                app.Do("menu");
                app.Do("tap Scanners");
                app.Do("wait Gainers");
                app.Do("tap addScannerBtn");
                app.Do("wait AddFilterBtn");
                app.Do("tap AddFilterBtn");
                app.Do("wait 52 Week Low");
                app.Do("row 1");
                app.Do("wait button: >=");
                app.Do("tap SearchBtn");
                app.Do("wait Enter Scanner Name");
                app.Do("type entry Gainers");
                Assert.Contains("toast: Name Already Exists", app.Do("tap saveBtn", "toast:"));
                app.Do("type entry Risers");
                app.Do("tap saveBtn");
                string shown = app.Settled(screen => screen.Contains("label: Risers") && !screen.Contains("-- popup"));
                Assert.Contains("label: Gainers", shown);
                string listed = Listed(app, key);
                Assert.Contains("\"scanner_name\":\"Risers\",\"condition\":\"( ltp >= open)\"", listed);
            }
        }
    }
}

using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// Market information as a user reaches it: the Market menu's page and its tabs on a phone, the
    /// indices on a tablet's home, against the stand-in's seed.
    /// </summary>
    public class MarketJobTests
    {
        static string[] Messages(AppRun app, Func<JObject, bool> which)
        {
            lock (app.Backend.Store.Sync)
            {
                return app.Backend.Store.Seed["messages"].Cast<JObject>().Where(which)
                    .OrderByDescending(m => double.Parse((string)m["time"], CultureInfo.InvariantCulture)).Select(m => (string)m["text"]).ToArray();
            }
        }

        /// <summary>
        /// NSE's RELIANCE up 4% and SBIN down 5% from their close, then TEST1 logs in and opens the drawer.
        /// </summary>
        static void MoveAndLogIn(AppRun app)
        {
            var store = app.Backend.Store;
            var up = store.Scrips.First(s => s.Exch == "NSE" && s.Symbol == "RELIANCE");
            var down = store.Scrips.First(s => s.Exch == "NSE" && s.Symbol == "SBIN");
            lock (store.Sync)
            {
                up.Ltp = up.Round(up.Close * 1.04);
                down.Ltp = down.Round(down.Close * 0.95);
            }
            app.LogIn();
            app.Do("menu");
        }

        [Fact]
        public void MarketTabsShowEachExchangesMessagesItsStatusAndTheUsersMessages()
        {
            using (var app = new AppRun("phone"))
            {
                lock (app.Backend.Store.Sync)
                {
                    app.Backend.Store.MarketStatus["NSE"] = "PreOpen";
                }
                app.LogIn();
                app.Do("menu");
                app.Do("tap Market");
                app.Do("wait Exchange status");

                app.Do("tap Exchange message");
                string[] nseMessages = Messages(app, m => (string)m["exch"] == "NSE");
                Assert.Equal(2, nseMessages.Length);
                string nse = app.Do("wait " + nseMessages[1]);
                Assert.Contains("1. " + nseMessages[0] + " | ", nse);
                string bse = Messages(app, m => (string)m["exch"] == "BSE").Single();
                app.Do("tap BSE");
                Assert.Contains("1. " + bse + " | ", app.Do("wait " + bse));
                app.Do("tap CDS");
                Assert.DoesNotContain("1. ", app.Settled(screen => !screen.Contains("1. ")));
                app.Do("back");

                // "PreOpen" ends in "open" too: the pre-open branch comes first.
                app.Do("tap Exchange status");
                Assert.Matches("  1\\. .*Normal \\| Pre Open\n", app.Settled(screen => screen.Contains("Pre Open")));
                app.Do("back");

                app.Do("tap Message");
                string[] all = Messages(app, m => true);
                string mine = app.Settled(screen => screen.Contains("  " + all.Length + ". "));
                for (int i = 0; i < all.Length; i++)
                {
                    Assert.Matches("  " + (i + 1) + "\\. " + all[i] + " \\| [0-9/]+ [0-9:]+ - [A-Z]+\n", mine);
                }
            }
        }

        [Fact]
        public void MarketPageRanksTheTopGainersAndLosersOfTheChosenBasket()
        {
            using (var app = new AppRun("phone"))
            {
                var store = app.Backend.Store;
                MoveAndLogIn(app);
                app.Do("tap Market");
                int equities = store.Scrips.Count(s => s.Exch == "NSE" && !s.Derivative);
                string market = app.Settled(screen => screen.Contains("  1. RELIANCE-EQ | ") && screen.Contains("  " + (2 * equities) + ". RELIANCE-EQ | "));
                Assert.Contains("button basketButton: NSE\n", market);
                Assert.Contains("  1. RELIANCE-EQ | NSE | RELIANCE INDUSTRIES LTD | 3,016.00 |   | 116.00 | 4.00%\n", market);
                Assert.Contains("  " + equities + ". SBIN-EQ | NSE | STATE BANK OF INDIA | 779.00 |   | -41.00 | -5.00%\n", market);
                Assert.Contains("  " + (equities + 1) + ". SBIN-EQ | ", market);
                Assert.Contains("  " + (2 * equities) + ". RELIANCE-EQ | ", market);

                // Another basket from the gainers' drop-down: the index's members only; the losers keep theirs.
                app.Do("tap basketButton");
                app.Do("row SENSEX");
                var members = store.FindIndex("SENSEX").Members;
                string sensex = app.Settled(screen => screen.Contains("button basketButton: SENSEX\n") && !screen.Substring(0, screen.IndexOf("Top Losers", StringComparison.Ordinal)).Contains("  " + (members.Count + 1) + ". "));
                string gainers = sensex.Substring(0, sensex.IndexOf("Top Losers", StringComparison.Ordinal));
                Assert.Contains("button basketButton: SENSEX\n", gainers);
                Assert.All(members, m => Assert.Matches("  [0-9]+\\. " + m.Tsym + " \\| BSE \\| ", gainers));
                Assert.DoesNotContain("  " + (members.Count + 1) + ". ", gainers);
                Assert.Contains("  " + (members.Count + 1) + ". ", sensex);
            }
        }

        [Fact]
        public void DesktopMarketOverviewShowsEachIndexsBreadthAndItsConstituents()
        {
            using (var app = new AppRun("desktop"))
            {
                var store = app.Backend.Store;
                MoveAndLogIn(app);
                var up = store.Scrips.First(s => s.Exch == "NSE" && s.Symbol == "RELIANCE");
                var down = store.Scrips.First(s => s.Exch == "NSE" && s.Symbol == "SBIN");
                app.Do("tap Market Overview");
                string overview = app.Settled(screen => store.Indices.Where(i => i.Seg == "nse_cm").All(i => screen.Contains(". " + i.Name + " | ")));
                foreach (var index in store.Indices.Where(i => i.Seg == "nse_cm"))
                {
                    int n = index.Members.Count, adv = index.Members.Count(m => m == up), dec = index.Members.Count(m => m == down);
                    Assert.Contains(". " + index.Name + " | ", overview);
                    Assert.Contains(string.Format(CultureInfo.InvariantCulture, "Adv: {0:F2}% | Dec: {1:F2}% | Unchanged: {2:F2}%", 100.0 * adv / n, 100.0 * dec / n, 100.0 * (n - adv - dec) / n), overview);
                }
                Assert.DoesNotContain("SENSEX", overview);

                app.Do("row Nifty 50");
                app.Do("tap Constituents");
                string members = app.Settled(screen => screen.Contains("-- popup WidgetPopup --") && screen.Contains(". " + store.FindIndex("Nifty 50").Members.Last().Tsym + " | NSE"));
                Assert.Contains("-- popup WidgetPopup --\nlabel titleLabel: Nifty 50\n", members);
                foreach (var member in store.FindIndex("Nifty 50").Members)
                {
                    Assert.Contains(". " + member.Tsym + " | NSE | " + member.Ltp.ToString("N2", new CultureInfo("en-IN")) + " | ", members);
                }
                app.Do("back");
                app.Do("tap BSE");
                Assert.Contains("  1. SENSEX | ", app.Settled(screen => screen.Contains("  1. SENSEX | ")));
            }
        }

        [Fact]
        public void TabletHomeListsEachExchangesIndicesAndARowsMenuMakesOneThePrimaryIndex()
        {
            using (var app = new AppRun("tablet"))
            {
                app.LogIn();
                string home = app.Settled(screen => app.Backend.Store.Indices.Where(i => i.Seg == "nse_cm").All(i => screen.Contains(". " + i.Name + " | ")));
                app.Do("tap BSE");
                string bse = app.Settled(screen => app.Backend.Store.Indices.Where(i => i.Seg != "nse_cm").All(i => screen.Contains(". " + i.Name + " | ")));
                string bseIndices = bse.Substring(bse.IndexOf("Indices", StringComparison.Ordinal));
                lock (app.Backend.Store.Sync)
                {
                    foreach (var index in app.Backend.Store.Indices)
                    {
                        string row = ". " + index.Name + " | " + index.Value.ToString("N2", new CultureInfo("en-IN"));
                        Assert.Contains(row, index.Seg == "nse_cm" ? home : bseIndices);
                        Assert.True(index.Seg != "nse_cm" || !bseIndices.Contains(row), row + " shown under BSE");
                    }
                }

                // The header takes the chosen index when home shows again; the same index cannot fill the other slot.
                Assert.Contains("label DisplaySymbolName: Nifty 50\n", home);
                app.Do("row SENSEX");
                Assert.Contains("toast: SENSEX is set as the primary index.", app.Do("tap Primary", "toast: SENSEX is set as the primary index."));
                app.Do("row SENSEX");
                Assert.Contains("toast: This index is already listed.", app.Do("tap Secondary", "toast: This index is already listed."));
                app.Do("menu");
                app.Do("tap Market");
                app.Do("menu");
                app.Do("tap Home");
                Assert.Contains("label DisplaySymbolName: SENSEX\n", app.Settled(screen => screen.Contains("label DisplaySymbolName: SENSEX\n")));
            }
        }
    }
}

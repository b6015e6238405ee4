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
                Assert.Contains("Exchange status", app.Do("tap Market"));

                string nse = app.Do("tap Exchange message");
                string[] nseMessages = Messages(app, m => (string)m["exch"] == "NSE");
                Assert.Equal(2, nseMessages.Length);
                Assert.Contains("1. " + nseMessages[0] + " | ", nse);
                Assert.Contains("2. " + nseMessages[1] + " | ", nse);
                Assert.Contains("1. " + Messages(app, m => (string)m["exch"] == "BSE").Single() + " | ", app.Do("tap BSE"));
                Assert.DoesNotContain("1. ", app.Do("tap CDS"));
                app.Do("back");

                // "PreOpen" ends in "open" too: the pre-open branch comes first.
                Assert.Matches("  1\\. .*Normal \\| Pre Open\n", app.Do("tap Exchange status"));
                app.Do("back");

                string mine = app.Do("tap Message");
                string[] all = Messages(app, m => true);
                for (int i = 0; i < all.Length; i++)
                {
                    Assert.Matches("  " + (i + 1) + "\\. " + all[i] + " \\| [0-9/]+ [0-9:]+ - [A-Z]+\n", mine);
                }
            }
        }

        [Fact]
        public void TabletHomeListsEachExchangesIndicesWithTheirValues()
        {
            using (var app = new AppRun("tablet"))
            {
                string home = app.LogIn();
                string bse = app.Do("tap BSE");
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
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using global::ProTrade;
using global::ProTrade.Host;
using global::DalvoVio;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// Watchlist jobs through the host against the stand-in: the drawer's Market Watch, its segments,
    /// options, search and sorting, and what the server holds afterwards.
    /// </summary>
    public class WatchlistJobTests
    {
        internal static string OpenMarketWatch(AppRun app)
        {
            app.LogIn();
            app.Do("menu");
            app.Do("tap Market Watch", "button: Index Watch");
            return app.Do("wait RELIANCE-EQ");
        }

        /// <summary>
        /// The tokens of the user's list on the server, once they satisfy done (10 s at most).
        /// </summary>
        static List<string> ServerList(AppRun app, string name, Func<List<string>, bool> done)
        {
            List<string> tokens = null;
            for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end; Thread.Sleep(100))
            {
                lock (app.Backend.Store.Sync)
                {
                    tokens = app.Backend.Store.Users["TEST1"].Watchlist(name)?.Select(s => s.Token).ToList();
                }
                if (tokens != null && done(tokens))
                {
                    break;
                }
            }
            return tokens;
        }

        [Fact]
        public void MarketWatchShowsTheDefaultListAndFollowsTheFeed()
        {
            using (var app = new AppRun())
            {
                string watch = OpenMarketWatch(app);
                string expiry = JobSteps.Expiry(app.Backend.Store.Find("NFO", "35001"));
                foreach (string shown in new[] { "button: Default", "button: Banks", "button: Holding Watch", "button: Index Watch",
                    "1. RELIANCE-EQ | NSE | RELIANCE INDUSTRIES LTD | 2,900.00", "2. SBIN-EQ | NSE | STATE BANK OF INDIA | 820.00", "4. NIFTY | NFO | " + expiry + " FUT | 24,050.00" })
                {
                    Assert.Contains(shown, watch);
                }

                lock (app.Backend.Store.Sync)
                {
                    app.Backend.Store.MarketStatus["NSE"] = "Closed";
                    app.Backend.Store.Trade(app.Backend.Store.Find("NSE", "RELIANCE-EQ"), 2958);
                }
                app.Backend.Store.Tick();
                Assert.Contains("1. RELIANCE-EQ | NSE | RELIANCE INDUSTRIES LTD | 2,958.00 |", app.Do("wait 2,958.00", "1. RELIANCE-EQ | NSE | RELIANCE INDUSTRIES LTD | 2,958.00 |"));
                Assert.Contains("58.00 | 2.00%", app.Do("wait 2.00%", "58.00 | 2.00%"));
            }
        }

        [Fact]
        public void CheckedScripsAreDeletedOnTheServerAndOneMustStay()
        {
            using (var app = new AppRun())
            {
                OpenMarketWatch(app);
                app.Do("tap btn_2");
                app.Do("row Delete");
                app.Do("row 1");
                app.Do("row 2");
                app.Do("row 3");
                Assert.Contains("toast: ", app.Do("row 4", "toast: "));
                app.Do("tap btn_3");
                Assert.Contains("Do you want to delete 3 scrips?", app.Do("wait Do you want", "Do you want to delete 3 scrips?"));
                app.Do("tap positiveButton");
                Assert.Equal(new[] { "35001" }, ServerList(app, "Default", t => t.Count == 1));
                Assert.Contains("1. NIFTY | NFO", app.Do("wait 1. NIFTY", "1. NIFTY | NFO"));
            }
        }

        [Fact]
        public void ANewWatchlistIsMadeWithTheFirstScripAddedFromTheSearch()
        {
            using (var app = new AppRun())
            {
                OpenMarketWatch(app);
                app.Do("tap btn_2");
                app.Do("row Manage Watchlist");
                app.Do("type searchBarEntry Tech");
                app.Do("tap doneButton");
                Assert.Contains("detailButton (disabled): Add", app.Do("wait detailButton", "detailButton (disabled): Add"));
                app.Do("type searchBarEntry IN");
                Assert.Contains("nodataView: Start typing", app.Do("wait 2", "nodataView: Start typing"));
                app.Do("type searchBarEntry ZZZZ");
                Assert.Contains("nodataView: No data", app.Do("wait No data", "nodataView: No data"));
                app.Do("type searchBarEntry INFY");
                Assert.Contains("1. INFY-EQ | NSE | INFOSYS LIMITED", app.Do("wait INFOSYS", "1. INFY-EQ | NSE | INFOSYS LIMITED"));
                app.Do("row 1 addStockBtn");
                Assert.Equal(new[] { "1594" }, ServerList(app, "Tech", t => t.Count == 1));
                app.Do("wait 1");
                Assert.Contains("toast: Scrip is added successfully to watchlist \"Tech\"", app.Text);
                app.Do("tap backButton");
                Assert.Contains("button: Tech", app.Do("wait button: Tech", "button: Tech"));
            }
        }

        [Fact]
        public void DeletingTheDefaultWatchlistLeavesTheNextOneShown()
        {
            using (var app = new AppRun())
            {
                OpenMarketWatch(app);
                app.Do("tap btn_2");
                app.Do("row Manage Watchlist");
                Assert.Contains("1. Default | (icon)", app.Do("wait Banks", "1. Default | (icon)"));
                app.Do("row 1 deleteButton");
                app.Do("tap positiveButton");
                Assert.Null(ServerList(app, "Default", t => false));
                lock (app.Backend.Store.Sync)
                {
                    Assert.Equal("Banks", app.Backend.Store.Users["TEST1"].DefaultWatchlist);
                }
                app.Do("tap backButton");
                string left = app.Do("wait HDFCBANK");
                Assert.Contains("button: Banks", left);
                Assert.DoesNotContain("button: Default", left);
            }
        }

        [Fact]
        public void IndexAndHoldingSegmentsListTheIndexMembersAndTheHoldings()
        {
            using (var app = new AppRun())
            {
                OpenMarketWatch(app);
                string index = app.Do("tap Index Watch", "5. INFY-EQ");
                Assert.Matches("1. TCS-EQ[^\n]*\n *2. RELIANCE-EQ[^\n]*\n *3. SBIN-EQ[^\n]*\n *4. HDFCBANK-EQ[^\n]*\n *5. INFY-EQ", index);
                Assert.Contains("toast: ", app.Do("tap btn_1", "toast: "));
                app.Do("tap Holding Watch");
                string holdings = app.Do("wait 2. INFY-EQ");
                Assert.Contains("1. RELIANCE-EQ | NSE", holdings);
                Assert.DoesNotContain("  3. ", holdings);
            }
        }

        [Fact]
        public void ReorderedRowsAreSavedOnTheServerAndShownAfterTheReload()
        {
            using (var app = new AppRun())
            {
                OpenMarketWatch(app);
                Assert.Contains("? row 1 can't be dragged", app.Do("drag 1 3", "? row 1 can't be dragged"));
                app.Do("tap btn_2");
                app.Do("row Reorder");
                app.Do("wait RELIANCE INDUSTRIES LTD | (icon)");
                Assert.Matches("1. SBIN-EQ[^\n]*\n *2. INFY-EQ[^\n]*\n *3. RELIANCE-EQ[^\n]*\n *4. NIFTY", app.Do("drag 1 3"));
                app.Do("tap btn_3");
                Assert.Equal(new[] { "3045", "1594", "2885", "35001" }, ServerList(app, "Default", t => t[0] == "3045"));
                string saved = app.Settled(s => s.Contains("STATE BANK OF INDIA | 8") && app.Text.Contains("toast: Watchlist reordered."));
                Assert.Matches("1. SBIN-EQ[^\n]*\n *2. INFY-EQ[^\n]*\n *3. RELIANCE-EQ[^\n]*\n *4. NIFTY", saved);
                Assert.Contains("toast: Watchlist reordered.", app.Text);
            }
        }

        [Fact]
        public void SortingOrdersTheShownRowsAndLeavesTheServerOrder()
        {
            using (var app = new AppRun())
            {
                OpenMarketWatch(app);
                app.Do("tap btn_3");
                string sorted = app.Do("row Name Z-A");
                Assert.Matches("1. SBIN-EQ[^\n]*\n *2. RELIANCE-EQ[^\n]*\n *3. NIFTY[^\n]*\n *4. INFY-EQ", sorted);
                Assert.Equal(new[] { "2885", "3045", "1594", "35001" }, ServerList(app, "Default", t => true));
            }
        }
    }

    /// <summary>
    /// The watchlist service's rules the screen rests on, in-process on the headless platform.
    /// </summary>
    public class WatchlistRuleTests
    {
        static WatchlistRuleTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        static JObject Row(string token, string tsym, double perChange)
        {
            var row = new JObject { ["token"] = token, ["ExchSeg"] = "nse_cm", ["Exchange"] = "NSE", ["TradSym"] = tsym, ["PerChange"] = perChange.ToString() };
            foreach (string key in new[] { "decimalPrecision", "bodlot", "optiontype", "strikeprice", "maxQty", "expdate", "BestSellSize", "mktpro", "BestBuyPrice", "BestBuySize", "tcksize",
                "TradeVolume", "discQty", "Change", "minQty", "multiplier", "noMktPro", "defmktproval", "UniqueKey", "high", "low", "open", "close", "Instrument", "BestSellPrice", "ltp",
                "companyname", "symbolname", "Series" })
            {
                row[key] = "0";
            }
            return row;
        }

        [Fact]
        public void AListReplyKeepsServerOrderSkipsThePlaceholderAndSortsOnlyTheShownList()
        {
            var rest = new WatchListRest();
            var reply = new JObject
            {
                ["status"] = 1, ["error_message"] = "",
                ["data"] = new JObject
                {
                    ["stat"] = "Ok", ["indexvalues"] = new JArray(),
                    ["values"] = new JArray(Row("901", "BBB-EQ", 2), new JObject { ["Exchange"] = "X", ["token"] = "100" }, Row("902", "AAA-EQ", -1), Row("903", "CCC-EQ", 5)),
                },
            };
            var loaded = FundsTests.OnMain<Tuple<ObservableCollection<ScripModel>, int, string>>(done => rest.ProcessGetWatchListStock(reply, (list, bean, code, message) => done(Tuple.Create(list, code, message))));

            Assert.Equal(Tuple.Create(1, "OK"), Tuple.Create(loaded.Item2, loaded.Item3));
            Assert.Equal(new[] { "901", "902", "903" }, loaded.Item1.Select(s => s.Token));
            rest.ProcessSorting(SortWatchlistEnum.PercentDecending, (code, message) => { });
            Assert.Equal(new[] { "903", "901", "902" }, rest.getWatchListArray().Select(s => s.Token));
            Assert.Equal(new[] { "901", "902", "903" }, rest.getMainWatchListArray().Select(s => s.Token));
            rest.ProcessSorting(SortWatchlistEnum.DefaultMarketWatch, (code, message) => { });
            Assert.Equal(new[] { "901", "902", "903" }, rest.getWatchListArray().Select(s => s.Token));

            reply["data"] = new JObject { ["stat"] = "Not_Ok", ["Emsg"] = "No such watchlist" };
            var refused = FundsTests.OnMain<Tuple<ObservableCollection<ScripModel>, int, string>>(done => rest.ProcessGetWatchListStock(reply, (list, bean, code, message) => done(Tuple.Create(list, code, message))));
            Assert.Equal(Tuple.Create(-1, "No such watchlist"), Tuple.Create(refused.Item2, refused.Item3));
            Assert.Empty(rest.getWatchListArray());
        }
    }
}

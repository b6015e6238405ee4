extern alias server;
using System.Linq;
using Xunit;
using Order = server::TradeServer.Order;
using Position = server::TradeServer.Position;

namespace Tests.ProTrade
{
    /// <summary>
    /// What a fill leaves behind, as a user reaches it from the drawer: the trade book, positions
    /// with their conversion and square off, holdings and limits, through the host.
    /// </summary>
    public class PositionJobTests
    {
        // A CNC buy of 5 INFY at its last price (1850), filled at once.
        static void Bought(AppRun app)
        {
            var store = app.Backend.Store;
            lock (store.Sync)
            {
                store.Submit(new Order { Uid = "TEST1", Account = "TEST11", S = store.Find("NSE", "INFY-EQ"), Product = "CNC", Side = "B", PriceType = "L", Validity = "DAY", Qty = 5, Price = 1850.05 });
            }
        }

        static string Open(AppRun app, string item)
        {
            app.Do("menu");
            return app.Do("tap " + item);
        }

        [Fact]
        public void PositionIsPartlyConvertedToIntradayThenSquaredOffAtMarket()
        {
            using (var app = new AppRun("phone"))
            {
                Bought(app);
                app.LogIn();
                string book = Open(app, "Positions");
                Assert.Contains("INFY-EQ | NSE | INFOSYS LIMITED | CNC |  |  | 1,850.00 | 0.00 | -0.00 | 5", book);
                Assert.DoesNotContain("Something went wrong", book);
                app.Do("row 1");
                string conversion = app.Do("row 1 Conversion");
                Assert.Contains("INFY-EQ (CNC)", conversion);
                Assert.Contains("productPicker: MIS [MIS|NRML|CO|BO]", conversion);
                app.Do("type quantityEntry 2");
                string positions = app.Do("tap convertButton");
                Assert.Contains("CNC |  |  | 1,850.00 | 0.00 | -0.00 | 3", positions);
                Assert.Contains("MIS |  |  | 1,850.00 | 0.00 | -0.00 | 2", positions);

                app.Do("row 1");
                string ticket = app.Do("row 1 Square off");
                Assert.Contains("\"Square off positions\"", ticket);
                Assert.Contains("orderTypeButton: Market", ticket);
                Assert.Contains("QuantityEntry: \"3\"", ticket);
                Assert.Contains("REVIEW SELL ORDER", ticket);
                app.Do("tap ConfirmOrderButton");
                app.Do("tap placeOrderButton");
                app.Do("tap Yes");
                var sell = app.Backend.Store.Orders.Last();
                Assert.Equal(("S", "MKT", "CNC", 3, "complete"), (sell.Side, sell.PriceType, sell.Product, sell.Qty, sell.Status));
                var left = app.Backend.Store.Positions.Select(p => (p.Product, p.Net)).ToList();
                Assert.Equal(new[] { ("CNC", 0), ("MIS", 2) }, left);

            }
        }

        [Fact]
        public void SquareOffAboveTheFreezeQuantityIsSplitAfterTheUserAgrees()
        {
            using (var app = new AppRun("phone"))
            {
                var store = app.Backend.Store;
                lock (store.Sync)
                {
                    var future = store.Find("NFO", "35001");
                    store.Positions.Add(new Position { Uid = "TEST1", S = future, Product = "NRML", BuyQty = 2000, BuyAmt = 2000 * future.Ltp });
                    store.Users["TEST1"].Funds["FO"] = 1e9;
                }
                app.LogIn();
                Assert.Contains("NIFTY | NFO", Open(app, "Positions"));
                app.Do("row 1");
                string ticket = app.Do("row 1 Square off");
                Assert.Contains("QuantityEntry: \"80\"", ticket);
                Assert.Contains("2000 Units", ticket);
                app.Do("tap ConfirmOrderButton");
                Assert.Contains("it will be placed as 2 Orders.", app.Do("tap placeOrderButton"));
                app.Do("tap Continue");
                app.Do("tap Yes");
                Assert.Equal(new[] { 1800, 200 }, store.Orders.Select(o => o.Qty));
                Assert.All(store.Orders, o => Assert.Equal(("S", "MKT", "complete"), (o.Side, o.PriceType, o.Status)));
            }
        }

        [Fact]
        public void TradeBookShowsTheFillAndConvertsThatTrade()
        {
            using (var app = new AppRun("phone"))
            {
                Bought(app);
                app.LogIn();
                Assert.Contains("INFY-EQ | NSE | INFOSYS LIMITED | CNC | 5 | 1,850.00", Open(app, "Trade Book"));
                app.Do("row 1");
                string conversion = app.Do("row 1 Conversion");
                Assert.Contains("quantityEntry (disabled): \"5\"", conversion);
                app.Do("pick productPicker NRML");
                app.Do("tap convertButton");
                var positions = app.Backend.Store.Positions.Select(p => (p.Product, p.Net)).ToList();
                Assert.Equal(new[] { ("CNC", 0), ("NRML", 5) }, positions);
            }
        }

        [Fact]
        public void HoldingsAndLimitsShowTheAccountsValues()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                string holdings = Open(app, "Holdings");
                Assert.Contains("1,62,250.00", holdings);
                Assert.Contains("RELIANCE-EQ | 40 | 0 | 2,900.00 | 2,500.00 | 1,16,000.00 | 0.00", holdings);
                Assert.Contains("INFY-EQ | 25 | 0 | 1,850.00 | 1,500.00 | 46,250.00 | 0.00", holdings);
                string limits = Open(app, "Limits");
                Assert.Contains("Opening Balance | 250000.00", limits);
                Assert.Contains("Net Available | 273200.00", limits);
            }
        }

        [Fact]
        public void HoldingIsSquaredOffOnItsNseRow()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                Open(app, "Holdings");
                app.Do("row 1");
                string ticket = app.Do("row 1 Square off NSE");
                Assert.Contains("symbol: RELIANCE-EQ", ticket);
                Assert.Contains("QuantityEntry: \"40\"", ticket);
                Assert.Contains("REVIEW SELL ORDER", ticket);
                app.Do("tap ConfirmOrderButton");
                app.Do("tap placeOrderButton");
                Assert.Contains("RELIANCE-EQ | NSE | RELIANCE INDUSTRIES LTD | CNC | COMP | 0/40", app.Do("tap Yes"));
                var sell = app.Backend.Store.Orders.Single();
                Assert.Equal(("NSE", "S", "MKT", 40), (sell.S.Exch, sell.Side, sell.PriceType, sell.Qty));
            }
        }
    }
}

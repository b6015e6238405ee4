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

        static string Open(AppRun app, string item, string expect)
        {
            app.Do("menu");
            return JobSteps.Shows(app, "tap " + item, expect);
        }

        // Review, confirm and yes: the order book shows the placed order in the given state.
        static string Place(AppRun app, string state)
        {
            JobSteps.Shows(app, "tap ConfirmOrderButton", "placeOrderButton");
            JobSteps.Shows(app, "tap placeOrderButton", "positiveButton");
            JobSteps.Shows(app, "tap Yes", "(OrderView)");
            return JobSteps.Shows(app, "wait " + state, state);
        }

        [Fact]
        public void PositionIsPartlyConvertedToIntradayThenSquaredOffAtMarket()
        {
            using (var app = new AppRun("phone"))
            {
                Bought(app);
                JobSteps.LogIn(app);
                string book = Open(app, "Positions", "INFY-EQ | NSE | INFOSYS LIMITED | CNC |  |  | 1,850.00 | 0.00 | -0.00 | 5");
                Assert.DoesNotContain("Something went wrong", book);
                app.Do("row 1");
                string conversion = JobSteps.Shows(app, "row 1 Conversion", "INFY-EQ (CNC)");
                Assert.Contains("productPicker: MIS [MIS|NRML|CO|BO]", conversion);
                app.Do("type quantityEntry 2");
                JobSteps.Shows(app, "tap convertButton", "MIS |  |  | 1,850.00 | 0.00 | -0.00 | 2");
                JobSteps.Waits(app, "CNC |  |  | 1,850.00 | 0.00 | -0.00 | 3");

                app.Do("row 1");
                app.Do("row 1 Square off");
                string ticket = app.Settled(screen => screen.Contains("QuantityEntry: \"3\"") && screen.Contains("orderTypeButton: Market") && screen.Contains("REVIEW SELL ORDER"));
                Assert.Contains("QuantityEntry: \"3\"", ticket);
                Assert.Contains("\"Square off positions\"", ticket);
                Assert.Contains("orderTypeButton: Market", ticket);
                Assert.Contains("REVIEW SELL ORDER", ticket);
                Place(app, "CNC | COMP | 0/3");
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
                JobSteps.LogIn(app);
                Open(app, "Positions", "NIFTY | NFO");
                app.Do("row 1");
                string ticket = JobSteps.Shows(app, "row 1 Square off", "QuantityEntry: \"80\"");
                Assert.Contains("2000 Units", ticket);
                JobSteps.Shows(app, "tap ConfirmOrderButton", "placeOrderButton");
                JobSteps.Shows(app, "tap placeOrderButton", "it will be placed as 2 Orders.");
                JobSteps.Shows(app, "tap Continue", "Are you sure");
                JobSteps.Shows(app, "tap Yes", "(OrderView)");
                JobSteps.Waits(app, "COMP | 0/8");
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
                JobSteps.LogIn(app);
                Open(app, "Trade Book", "INFY-EQ | NSE | INFOSYS LIMITED | CNC | 5 | 1,850.00");
                app.Do("row 1");
                JobSteps.Shows(app, "row 1 Conversion", "quantityEntry (disabled): \"5\"");
                app.Do("pick productPicker NRML");
                JobSteps.Toasts(app, "tap convertButton", "toast: ");
                JobSteps.Waits(app, "TradeBookView");
                var positions = app.Backend.Store.Positions.Select(p => (p.Product, p.Net)).ToList();
                Assert.Equal(new[] { ("CNC", 0), ("NRML", 5) }, positions);
            }
        }

        [Fact]
        public void HoldingsAndLimitsShowTheAccountsValues()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                string holdings = Open(app, "Holdings", "INFY-EQ | 25");
                Assert.Contains("1,62,250.00", holdings);
                Assert.Contains("RELIANCE-EQ | 40 | 0 | 2,900.00 | 2,500.00 | 1,16,000.00 | 0.00", holdings);
                Assert.Contains("INFY-EQ | 25 | 0 | 1,850.00 | 1,500.00 | 46,250.00 | 0.00", holdings);
                string limits = Open(app, "Limits", "Net Available");
                Assert.Contains("Opening Balance | 250000.00", limits);
                Assert.Contains("Net Available | 273200.00", limits);
            }
        }

        [Fact]
        public void HoldingIsSquaredOffOnItsNseRow()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                Open(app, "Holdings", "RELIANCE-EQ | 40");
                app.Do("row 1");
                string ticket = JobSteps.Shows(app, "row 1 Square off NSE", "QuantityEntry: \"40\"");
                Assert.Contains("symbol: RELIANCE-EQ", ticket);
                Assert.Contains("REVIEW SELL ORDER", ticket);
                Assert.Contains("RELIANCE-EQ | NSE | RELIANCE INDUSTRIES LTD | CNC | COMP | 0/40", Place(app, "COMP | 0/40"));
                var sell = app.Backend.Store.Orders.Single();
                Assert.Equal(("NSE", "S", "MKT", 40), (sell.S.Exch, sell.Side, sell.PriceType, sell.Qty));
            }
        }

        [Fact]
        public void CommodityOptionPositionIsExercisedAndTheExerciseCancelled()
        {
            using (var app = new AppRun("phone"))
            {
                var store = app.Backend.Store;
                var option = store.Find("MCX", "42002");
                lock (store.Sync)
                {
                    store.Submit(new Order { Uid = "TEST1", Account = "TEST11", S = option, Product = "NRML", Side = "B", PriceType = "MKT", Validity = "DAY", Qty = 1 });
                }
                JobSteps.LogIn(app);
                Open(app, "Positions", "GOLD | MCX | " + JobSteps.Expiry(option) + " 72000 CE | NRML");
                app.Do("row 1");
                JobSteps.Shows(app, "row 1 Exercise", "symbolLabel: " + option.Tsym + " EXERCISE");
                string confirm = JobSteps.Shows(app, "tap reviewButton", "(ConfirmExerciseOrderWidget)");
                Assert.Contains("Type | EXERCISE", confirm);
                Assert.Contains("Quantity | 1", confirm);
                JobSteps.Shows(app, "tap placeOrderButton", option.Tsym + " | MCX | EXERCISE | 1 | open");
                string detail = JobSteps.Shows(app, "row 1", "(ExerciseOrderDetail)");
                Assert.Contains("Quantity | 1 | Product | NRML", detail);
                JobSteps.Shows(app, "tap Cancel", "Do you want to cancel this order?");
                JobSteps.Toasts(app, "tap positiveButton", "toast: Order cancelled");
                var exercise = store.Users["TEST1"].FundTxns.Single(e => (string)e["kind"] == "exercise");
                Assert.Equal("cancelled", (string)exercise["Status"]);
            }
        }
    }
}

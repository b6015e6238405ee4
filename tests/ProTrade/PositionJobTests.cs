extern alias server;
using System.Linq;
using Xunit;
using Order = server::TradeServer.Order;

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
        public void PositionIsPartlyConvertedToIntraday()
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
    }
}

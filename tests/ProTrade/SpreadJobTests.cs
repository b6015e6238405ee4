using System.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// Spread orders (two to four derivative legs) in their own book: placed, modified and cancelled, through the host.
    /// </summary>
    public class SpreadJobTests
    {
        // Searches NIFTY in the open search page and taps the contract's row once it is listed.
        static void Pick(AppRun app, string tsym)
        {
            app.Do("type Search NIFTY");
            JobSteps.Waits(app, tsym + " | NFO");
            app.Do("row " + tsym + " | NFO");
        }

        [Fact]
        public void SpreadContractsOrderGoesOutAsSPRestsOpenIsModifiedAndCancelled()
        {
            using (var app = new AppRun("phone"))
            {
                var store = app.Backend.Store;
                string[] legs = { store.Find("NFO", "35021").Tsym, store.Find("NFO", "35001").Tsym };
                JobSteps.LogIn(app);
                JobSteps.Shows(app, "tap SearchbarItem", "searchBarEntry");
                Pick(app, legs[0]);
                JobSteps.Shows(app, "tap Detail", "btn_buy");
                JobSteps.Shows(app, "tap btn_buy", "label: " + legs[0]);
                JobSteps.Shows(app, "tap addLegButton", "searchBarEntry");
                Pick(app, legs[1]);
                JobSteps.Shows(app, "tap Select", "label: " + legs[1]);
                app.Do("tap 2:B");
                app.Do("type 1:Price 180");
                app.Do("type 2:Price 24500");
                app.Do("type quantityEntry 25");
                JobSteps.Toasts(app, "tap placeButton", "toast: Order placed");
                app.Do("back");
                app.Do("menu");
                JobSteps.Shows(app, "tap Spread Orders", "NIFTY | SP | DAY | 180.00 | NRML | open | 0");
                Assert.Equal(new[] { (legs[0], "B", 180.0, "DAY", "SP"), (legs[1], "S", 24500.0, "DAY", "SP") },
                    store.Orders.Select(o => (o.S.Tsym, o.Side, o.Price, o.Validity, o.SpreadType)));
                string detail = JobSteps.Shows(app, "row 1", "Leg 2 Qty | 25 | Filled | 0");
                Assert.Contains("Leg 1 | " + legs[0] + " | Price | 180.00", detail);
                Assert.Contains("Leg 2 | " + legs[1] + " | Price | 24500.00", detail);
                JobSteps.Shows(app, "tap Edit", "entry price: \"180.00\"");
                app.Do("type qty 50");
                app.Do("type price 181");
                JobSteps.Shows(app, "tap submitButton", "Do you want to modify this order?");
                JobSteps.Toasts(app, "tap Ok", "toast: Spread order modified successfully.");
                JobSteps.Waits(app, "NIFTY | SP | DAY | 181.00 | NRML | open | 0");
                JobSteps.Shows(app, "row 1", "Leg 2 Qty | 50 | Filled | 0");
                JobSteps.Shows(app, "tap Cancel", "Do you want to cancel this order?");
                JobSteps.Toasts(app, "tap Yes", "toast: Order cancelled");
                JobSteps.Waits(app, "SP | DAY | 181.00 | NRML | cancelled | 0");
                Assert.All(store.Orders, o => Assert.Equal(("cancelled", 50), (o.Status, o.Qty)));
            }
        }

        [Fact]
        public void SpreadOrderIsPlacedFromTheBookWithTwoSearchedLegs()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                app.Do("menu");
                JobSteps.Shows(app, "tap Spread Orders", "PLACE SPREAD ORDER");
                JobSteps.Shows(app, "tap PlaceOrder", "addLegButton");
                string[] legs = { app.Backend.Store.Find("NFO", "35001").Tsym, app.Backend.Store.Find("NFO", "35002").Tsym };
                foreach (string leg in legs)
                {
                    JobSteps.Shows(app, "tap addLegButton", "searchBarEntry");
                    Pick(app, leg);
                    JobSteps.Shows(app, "tap Select", "label: " + leg);
                }
                Assert.Contains("picker productPicker: NRML [NRML|MIS]\n", JobSteps.Waits(app, "picker productPicker: NRML"));
                app.Do("tap 2:B");
                app.Do("type 1:Price 26000");
                app.Do("type 2:Price 290");
                app.Do("type quantityEntry 25");
                JobSteps.Toasts(app, "tap placeButton", "toast: Order placed");
                JobSteps.Waits(app, "NIFTY | 2L | IOC | 26000.00 | NRML | complete | 25");
                Assert.Equal(new[] { (legs[0], "B", 26000.0, 25, "IOC"), (legs[1], "S", 290.0, 25, "IOC") },
                    app.Backend.Store.Orders.Select(o => (o.S.Tsym, o.Side, o.Price, o.Qty, o.Validity)));
            }
        }
    }
}

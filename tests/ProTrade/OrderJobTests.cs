extern alias server;
using System.Linq;
using Xunit;
using Order = server::TradeServer.Order;

namespace Tests.ProTrade
{
    /// <summary>
    /// Orders as a user places and handles them: the ticket from a stock's page, then the order
    /// book's row menu (modify, cancel, detail) and its cancel all, through the host.
    /// </summary>
    public class OrderJobTests
    {
        // A limit buy of INFY resting in TEST1's book (below the last price, so it stays open).
        internal static Order Rest(AppRun app, int qty, double price, string product = "CNC")
        {
            var store = app.Backend.Store;
            lock (store.Sync)
            {
                var order = new Order { Uid = "TEST1", Account = "TEST11", S = store.Find("NSE", "INFY-EQ"), Product = product, Side = "B", PriceType = "L", Validity = "DAY", Qty = qty, Price = price };
                store.Submit(order);
                return order;
            }
        }

        // From home: search INFY, its page, then the order ticket for the given side.
        internal static string Ticket(AppRun app, string side)
        {
            JobSteps.Shows(app, "tap SearchbarItem", "searchBarEntry");
            app.Do("type Search INFY");
            app.Do("wait INFOSYS");
            app.Do("row 1");
            JobSteps.Shows(app, "tap Detail", "btn_" + side);
            JobSteps.Shows(app, "tap btn_" + side, "ConfirmOrderButton");
            JobSteps.Waits(app, "QuantityEntry: \"1\"");
            return JobSteps.Waits(app, "PriceEntry: \"18");
        }

        static string OrderBook(AppRun app, string row)
        {
            app.Do("menu");
            return JobSteps.Shows(app, "tap Order Book", row);
        }

        [Fact]
        public void LimitBuyFromTheStockPageIsReviewedConfirmedAndRestsOpenInTheOrderBook()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                Assert.Contains("REVIEW BUY ORDER", Ticket(app, "buy"));
                app.Do("type QuantityEntry 5");
                app.Do("type PriceEntry 1800");
                string review = JobSteps.Shows(app, "tap ConfirmOrderButton", "Price | 1800");
                Assert.Contains("ConfirmOrderWidget", review);
                Assert.Contains("Quantity | 5", review);
                Assert.Contains("Price | 1800", review);
                JobSteps.Shows(app, "tap placeOrderButton", "last traded at 1850.00");
                string book = JobSteps.Shows(app, "tap Yes", "OPEN | 5/5");

                Assert.Contains("(OrderView)", book);
                Assert.Contains("INFY-EQ | NSE | INFOSYS LIMITED | CNC | OPEN | 5/5 | 1,800.00", book);
                var order = app.Backend.Store.Orders.Single();
                Assert.Equal(("B", "L", 5, 1800.0, "open"), (order.Side, order.PriceType, order.Qty, order.Price, order.Status));
            }
        }

        [Fact]
        public void RowMenuModifiesTheOpenOrdersPriceThenCancelsIt()
        {
            using (var app = new AppRun("phone"))
            {
                var order = Rest(app, 5, 1800);
                JobSteps.LogIn(app);
                OrderBook(app, "OPEN | 5/5");
                app.Do("row 1");
                string ticket = JobSteps.Shows(app, "row 1 Modify", "QuantityEntry: \"5\"");
                Assert.Contains("\"Modify Order\"", ticket);
                Assert.Contains("QuantityEntry: \"5\"", ticket);
                app.Do("type PriceEntry 1810");
                JobSteps.Shows(app, "tap ConfirmOrderButton", "Order No. | " + order.Id);
                JobSteps.Shows(app, "tap placeOrderButton", "positiveButton");
                JobSteps.Toasts(app, "tap Yes", "toast: Order modified successfully.");
                JobSteps.Waits(app, "OPEN | 5/5 | 1,810.00");
                Assert.Equal(1810, order.Price);

                app.Do("row 1");
                JobSteps.Shows(app, "row 1 Cancel", "Do you want to cancel this order?");
                JobSteps.Toasts(app, "tap Yes", "toast: Order cancelled");
                JobSteps.Waits(app, "CNC | CANC | 0/5 | 1,810.00");
                Assert.Equal("cancelled", order.Status);
            }
        }

        [Fact]
        public void CancelAllCancelsEveryOpenOrder()
        {
            using (var app = new AppRun("phone"))
            {
                var first = Rest(app, 5, 1800);
                var second = Rest(app, 2, 1790, "MIS");
                JobSteps.LogIn(app);
                OrderBook(app, "CancelAllBtn");
                JobSteps.Shows(app, "tap CancelAllBtn", "Do you want to cancel all open orders?");
                JobSteps.Shows(app, "tap Yes", "MIS | CANC | 0/2");
                JobSteps.Waits(app, "CNC | CANC | 0/5");
                Assert.Equal(("cancelled", "cancelled"), (first.Status, second.Status));
            }
        }

        [Fact]
        public void OrderDetailShowsTheOrderAndItsHistory()
        {
            using (var app = new AppRun("phone"))
            {
                var order = Rest(app, 5, 1800);
                JobSteps.LogIn(app);
                OrderBook(app, "OPEN | 5/5");
                app.Do("row 1");
                string detail = JobSteps.Shows(app, "row 1 Detail", "Pending Qty | 5");
                Assert.Contains("(OrderDetailView)", detail);
                Assert.Contains("Order No. | " + order.Id, detail);
                Assert.Contains("Quantity | 5 | Pending Qty | 5", detail);
                string history = JobSteps.Shows(app, "tap HISTORY", "Validation Pending | ");
                Assert.Contains("Validation Pending | ", history);
            }
        }

        [Fact]
        public void CoverOrderTakesATriggerOnlyWithinItsCoverRangeAndExitsFromTheBook()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                Ticket(app, "buy");
                JobSteps.Shows(app, "tap productButton", "listViewRef");
                string ticket = JobSteps.Shows(app, "row 4", "rangeStart: 1,803.75");
                Assert.Contains("productButton: CO", ticket);
                Assert.Contains("rangeStart: 1,803.75", ticket);
                app.Do("type QuantityEntry 5");
                app.Do("type TriggerPriceEntry 1700");
                JobSteps.Toasts(app, "tap ConfirmOrderButton", "toast: Trigger price should be in trigger range.");
                app.Do("type TriggerPriceEntry 1810");
                JobSteps.Shows(app, "tap ConfirmOrderButton", "Trigger Price | 1810");
                JobSteps.Shows(app, "tap placeOrderButton", "positiveButton");
                JobSteps.Shows(app, "tap Yes", "CO | TRIG PEND | 5/5");

                app.Do("row 1");
                JobSteps.Shows(app, "row 1 Exit", "Do you want to exit this order?");
                JobSteps.Toasts(app, "tap Yes", "toast: Order exited.");
                JobSteps.Waits(app, "CO | CANC");
                var orders = app.Backend.Store.Orders;
                Assert.Equal(new[] { "complete", "cancelled", "complete" }, orders.Select(o => o.Status));
                Assert.Equal(new[] { "B", "S", "S" }, orders.Select(o => o.Side));
            }
        }

        [Fact]
        public void ServerRejectionIsShownAndTheConfirmationStaysOpen()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                Ticket(app, "buy");
                app.Do("type QuantityEntry 1000");
                JobSteps.Shows(app, "tap ConfirmOrderButton", "Quantity | 1000");
                JobSteps.Shows(app, "tap placeOrderButton", "positiveButton");
                string shown = JobSteps.Toasts(app, "tap Yes", "toast: RMS:Margin Exceeds");
                Assert.Contains("toast: RMS:Margin Exceeds,Required:1850050.00, Available:250000.00", shown);
                Assert.Contains("(ConfirmOrderWidget)", shown);
                Assert.Equal("rejected", app.Backend.Store.Orders.Single().Status);
            }
        }

        [Fact]
        public void TabletSellsFromTheHomeWatchlistRowInItsPopupTicket()
        {
            using (var app = new AppRun("tablet"))
            {
                JobSteps.LogIn(app);
                JobSteps.Waits(app, "INFY-EQ");
                app.Do("row 3");
                string ticket = JobSteps.Shows(app, "row 3 Sell", "REVIEW SELL ORDER");
                JobSteps.Waits(app, "QuantityEntry: \"1\"");
                Assert.Contains("-- popup WidgetPopup --", ticket);
                Assert.Contains("symbol: INFY-EQ", ticket);
                Assert.Contains("REVIEW SELL ORDER", ticket);
                app.Do("type QuantityEntry 4");
                app.Do("type PriceEntry 1900");
                JobSteps.Shows(app, "tap ConfirmOrderButton", "placeOrderButton: Confirm sell");
                JobSteps.Shows(app, "tap placeOrderButton", "positiveButton");
                string done = JobSteps.Shows(app, "tap Yes", "Trade Dashboard");
                Assert.Contains("(DashboardView) \"Trade Dashboard\"", done);
                Assert.DoesNotContain("No Page in PopupStack", done);
                var order = app.Backend.Store.Orders.Single();
                Assert.Equal(("S", "CNC", 4, 1900.0, "open"), (order.Side, order.Product, order.Qty, order.Price, order.Status));
            }
        }

        [Fact]
        public void CommodityTicketRunsTheServersCircuitSlmAndGtdChecks()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                JobSteps.Shows(app, "tap SearchbarItem", "searchBarEntry");
                app.Do("type Search GOLD");
                app.Do("wait MCX");
                app.Do("row 1");
                JobSteps.Shows(app, "tap Detail", "btn_buy");
                JobSteps.Shows(app, "tap btn_buy", "ConfirmOrderButton");
                JobSteps.Waits(app, "PriceEntry: \"72001\"");
                JobSteps.Waits(app, "symbol: " + app.Backend.Store.Find("MCX", "42001").Tsym);
                app.Do("type PriceEntry 90000");
                JobSteps.Shows(app, "tap ConfirmOrderButton", "Price should be within the circuit range 64800.00 - 79200.00");
                app.Do("tap Cancel");

                JobSteps.Shows(app, "tap orderTypeButton", "listViewRef");
                JobSteps.Shows(app, "row 4", "TriggerPriceEntry");
                app.Do("type TriggerPriceEntry 71000");
                app.Do("type MarketProtectionEntry 2");
                JobSteps.Toasts(app, "tap ConfirmOrderButton", "toast: Trigger price should be above the last traded price 72000.00");

                JobSteps.Shows(app, "tap orderTypeButton", "listViewRef");
                JobSteps.Shows(app, "row 1", "PriceEntry");
                app.Do("type PriceEntry 71900");
                JobSteps.Shows(app, "tap retentionButton", "listViewRef");
                string today = System.Text.RegularExpressions.Regex.Match(JobSteps.Shows(app, "row 3", "date: "), "date: (\\S+)").Groups[1].Value;
                JobSteps.Toasts(app, "tap ConfirmOrderButton", "toast: GTD date must be after today and not later than the contract expiry");
                // A day that read as the month gives another date: the 1st of next month, or the 2nd of January.
                System.DateTime next = new System.DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, 1).AddMonths(1);
                System.DateTime gtd = next.AddDays(next.Month == 1 ? 1 : 0);
                app.Do("pick " + today + " " + gtd.ToString("yyyy-MM-dd"));
                Assert.Contains("Validity | " + gtd.ToString("dd MMM, yyyy", System.Globalization.CultureInfo.InvariantCulture), app.Do("tap ConfirmOrderButton", "Validity | "));
                JobSteps.Shows(app, "tap placeOrderButton", "positiveButton");
                JobSteps.Shows(app, "tap Yes", "(OrderView)");
                JobSteps.Waits(app, "NRML | OPEN");
                var order = app.Backend.Store.Orders.Single();
                Assert.Equal(("GTD", 71900.0, gtd.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)), (order.Validity, order.Price, order.GtdDate));
            }
        }

        [Fact]
        public void OrderBookRowTurnsCompleteWhenTheFeedReportsTheFill()
        {
            using (var app = new AppRun("phone"))
            {
                var order = Rest(app, 5, 1800);
                JobSteps.LogIn(app);
                OrderBook(app, "CNC | OPEN | 5/5 | 1,800.00");
                var store = app.Backend.Store;
                lock (store.Sync)
                {
                    store.Trade(order.S, 1795);
                    store.Match(order);
                }
                JobSteps.Waits(app, "CNC | COMP | 0/5 | 1,800.00");
            }
        }

        [Fact]
        public void BrokerageLinkOpensTheCalculatorForTheTicketsOrder()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                Ticket(app, "buy");
                string shown = JobSteps.Toasts(app, "tap Brokerage", "BrokerageCalculation.jsp?sLoginId=TEST1&sAccountId=TEST11&token=");
                Assert.Contains("&price=1850.05&qty=1&", shown);
                Assert.Contains("&tkn=1594&prdcode=CNC&", shown);
            }
        }

        [Fact]
        public void ClosedMarketWarnsRefusesARegularOrderAndTakesAnAfterMarketOrder()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                JobSteps.Shows(app, "tap SearchbarItem", "searchBarEntry");
                app.Do("type Search USDINR");
                app.Do("wait CDS");
                app.Do("row 1");
                JobSteps.Shows(app, "tap Detail", "btn_buy");
                JobSteps.Shows(app, "tap btn_buy", "ConfirmOrderButton");
                JobSteps.Waits(app, "QuantityEntry: \"1\"");
                JobSteps.Shows(app, "tap ConfirmOrderButton", "placeOrderButton");
                JobSteps.Shows(app, "tap placeOrderButton", "CDS market is closed, the order will be an after market order.");
                JobSteps.Toasts(app, "tap Yes", "toast: CDS market is closed, please place an after market order");
                JobSteps.Waits(app, "placeOrderButton: Confirm buy");
                Assert.Empty(app.Backend.Store.Orders);
                JobSteps.Shows(app, "back", "switch AMO: off");
                JobSteps.Shows(app, "tap AMO", "switch AMO: on");
                JobSteps.Shows(app, "tap ConfirmOrderButton", "placeOrderButton: Confirm buy");
                JobSteps.Shows(app, "tap placeOrderButton", "CDS market is closed, the order will be an after market order.");
                JobSteps.Shows(app, "tap Yes", "| NRML | AFTER MARKET ORDER REQ RECEIVED | 1/1 |");
                Assert.True(app.Backend.Store.Orders.Single().Amo);
            }
        }
    }

    /// <summary>
    /// Steps that wait for what they expect: the screen a command leads to may come after the
    /// command's own print on a busy machine.
    /// </summary>
    static class JobSteps
    {
        // TEST1 signs in; the main page shows.
        internal static void LogIn(AppRun app)
        {
            app.LogIn();
            Shows(app, "wait MainPage", "MainPage");
        }

        // A contract's expiry as the app shows it; the stand-in dates contracts a set number of days from today.
        internal static string Expiry(server::TradeServer.Scrip contract)
        {
            return contract.Expiry.Value.ToString("dd MMM yy", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        internal static string Waits(AppRun app, string expect)
        {
            return Shows(app, "wait " + expect, expect);
        }

        // The command, then (unless its print already shows it) a wait for the text; asserts it and returns both prints.
        internal static string Shows(AppRun app, string command, string expect)
        {
            string shown = app.Do(command);
            if (!shown.Contains(expect))
            {
                shown += app.Do("wait " + expect);
            }
            Assert.Contains(expect, shown);
            return shown;
        }

        // The command, then up to 30 s for the toast, which the host prints as it comes.
        internal static string Toasts(AppRun app, string command, string toast)
        {
            int from = app.Text.Length;
            app.Do(command);
            for (var until = System.DateTime.UtcNow.AddSeconds(30); app.Text.IndexOf(toast, from, System.StringComparison.Ordinal) < 0 && System.DateTime.UtcNow < until;)
            {
                System.Threading.Thread.Sleep(100);
            }
            string shown = app.Text.Substring(from);
            Assert.Contains(toast, shown);
            return shown;
        }
    }
}

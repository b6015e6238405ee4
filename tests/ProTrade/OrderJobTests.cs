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
            app.Do("tap SearchbarItem");
            app.Do("type Search INFY");
            app.Do("wait INFOSYS");
            app.Do("row 1");
            app.Do("tap Detail");
            return app.Do("tap btn_" + side);
        }

        static string OrderBook(AppRun app)
        {
            app.Do("menu");
            return app.Do("tap Order Book");
        }

        [Fact]
        public void LimitBuyFromTheStockPageIsReviewedConfirmedAndRestsOpenInTheOrderBook()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                Assert.Contains("REVIEW BUY ORDER", Ticket(app, "buy"));
                app.Do("type QuantityEntry 5");
                app.Do("type PriceEntry 1800");
                string review = app.Do("tap ConfirmOrderButton");
                Assert.Contains("ConfirmOrderWidget", review);
                Assert.Contains("Quantity | 5", review);
                Assert.Contains("Price | 1800", review);
                Assert.Contains("last traded at 1850.00", app.Do("tap placeOrderButton"));
                string book = app.Do("tap Yes");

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
                app.LogIn();
                OrderBook(app);
                app.Do("row 1");
                string ticket = app.Do("row 1 Modify");
                Assert.Contains("\"Modify Order\"", ticket);
                Assert.Contains("QuantityEntry: \"5\"", ticket);
                app.Do("type PriceEntry 1810");
                Assert.Contains("Order No. | " + order.Id, app.Do("tap ConfirmOrderButton"));
                app.Do("tap placeOrderButton");
                string book = app.Do("tap Yes");
                Assert.Contains("toast: Order modified successfully.", book);
                Assert.Contains("OPEN | 5/5 | 1,810.00", book);
                Assert.Equal(1810, order.Price);

                app.Do("row 1");
                Assert.Contains("Do you want to cancel this order?", app.Do("row 1 Cancel"));
                book = app.Do("tap Yes");
                Assert.Contains("toast: Order cancelled", book);
                Assert.Contains("CNC | CANC | 0/5 | 1,810.00", book);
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
                app.LogIn();
                Assert.Contains("CancelAllBtn", OrderBook(app));
                app.Do("tap CancelAllBtn");
                app.Do("tap Yes");
                app.Do("wait 1");
                Assert.Equal(("cancelled", "cancelled"), (first.Status, second.Status));
            }
        }

        [Fact]
        public void OrderDetailShowsTheOrderAndItsHistory()
        {
            using (var app = new AppRun("phone"))
            {
                var order = Rest(app, 5, 1800);
                app.LogIn();
                OrderBook(app);
                app.Do("row 1");
                string detail = app.Do("row 1 Detail");
                Assert.Contains("(OrderDetailView)", detail);
                Assert.Contains("Order No. | " + order.Id, detail);
                Assert.Contains("Quantity | 5 | Pending Qty | 5", detail);
                string history = app.Do("tap HISTORY");
                Assert.Contains("Validation Pending | ", history);
            }
        }

        [Fact]
        public void CoverOrderTakesATriggerOnlyWithinItsCoverRangeAndExitsFromTheBook()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                Ticket(app, "buy");
                app.Do("tap productButton");
                string ticket = app.Do("row 4");
                Assert.Contains("productButton: CO", ticket);
                Assert.Contains("rangeStart: 1,803.75", ticket);
                app.Do("type QuantityEntry 5");
                app.Do("type TriggerPriceEntry 1700");
                Assert.Contains("toast: Trigger price should be in trigger range.", app.Do("tap ConfirmOrderButton"));
                app.Do("type TriggerPriceEntry 1810");
                Assert.Contains("Trigger Price | 1810", app.Do("tap ConfirmOrderButton"));
                app.Do("tap placeOrderButton");
                Assert.Contains("CO | TRIG PEND | 5/5", app.Do("tap Yes"));

                app.Do("row 1");
                Assert.Contains("Do you want to exit this order?", app.Do("row 1 Exit"));
                Assert.Contains("toast: Order exited.", app.Do("tap Yes"));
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
                app.LogIn();
                Ticket(app, "buy");
                app.Do("type QuantityEntry 1000");
                app.Do("tap ConfirmOrderButton");
                app.Do("tap placeOrderButton");
                string shown = app.Do("tap Yes");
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
                app.LogIn();
                app.Do("row 3");
                string ticket = app.Do("row 3 Sell");
                Assert.Contains("-- popup WidgetPopup --", ticket);
                Assert.Contains("symbol: INFY-EQ", ticket);
                Assert.Contains("REVIEW SELL ORDER", ticket);
                app.Do("type QuantityEntry 4");
                app.Do("type PriceEntry 1900");
                Assert.Contains("placeOrderButton: Confirm sell", app.Do("tap ConfirmOrderButton"));
                app.Do("tap placeOrderButton");
                string done = app.Do("tap Yes");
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
                app.LogIn();
                app.Do("tap SearchbarItem");
                app.Do("type Search GOLD");
                app.Do("wait MCX");
                app.Do("row 1");
                app.Do("tap Detail");
                Assert.Contains("symbol: GOLD27FEBFUT", app.Do("tap btn_buy"));
                app.Do("type PriceEntry 90000");
                Assert.Contains("Price should be within the circuit range 64800.00 - 79200.00", app.Do("tap ConfirmOrderButton"));
                app.Do("tap Cancel");

                app.Do("tap orderTypeButton");
                app.Do("row 4");
                app.Do("type TriggerPriceEntry 71000");
                app.Do("type MarketProtectionEntry 2");
                Assert.Contains("toast: Trigger price should be above the last traded price 72000.00", app.Do("tap ConfirmOrderButton"));

                app.Do("tap orderTypeButton");
                app.Do("row 1");
                app.Do("type PriceEntry 72000");
                app.Do("tap retentionButton");
                string today = System.Text.RegularExpressions.Regex.Match(app.Do("row 3"), "date: (\\S+)").Groups[1].Value;
                Assert.Contains("toast: GTD date must be after today and not later than the contract expiry", app.Do("tap ConfirmOrderButton"));
                app.Do("pick " + today + " " + System.DateTime.Today.AddDays(10).ToString("yyyy-MM-dd"));
                string gtd = System.DateTime.Today.AddDays(10).ToString("dd-MM-yyyy");
                Assert.Contains("Validity | " + gtd, app.Do("tap ConfirmOrderButton"));
                app.Do("tap placeOrderButton");
                app.Do("tap Yes");
                var order = app.Backend.Store.Orders.Single();
                Assert.Equal(("GTD", 72000.0, gtd), (order.Validity, order.Price, order.GtdDate));
            }
        }

        [Fact]
        public void OrderBookRowTurnsCompleteWhenTheFeedReportsTheFill()
        {
            using (var app = new AppRun("phone"))
            {
                var order = Rest(app, 5, 1800);
                app.LogIn();
                Assert.Contains("CNC | OPEN | 5/5 | 1,800.00", OrderBook(app));
                var store = app.Backend.Store;
                lock (store.Sync)
                {
                    store.Trade(order.S, 1795);
                    store.Match(order);
                }
                Assert.Contains("CNC | COMP | 0/5 | 1,800.00", app.Do("wait COMP"));
            }
        }
    }
}

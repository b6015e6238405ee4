extern alias server;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using global::DalvoVio;
using global::ProTrade;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.TradeServer
{
    /// <summary>
    /// The trading server's login, market, watchlist, order, funds and feed jobs through the app's
    /// own services (LoginRest, StockDataRest, WatchListRest, OrderRest, ManageFundRest, OmneFeeder)
    /// against the stand-in.
    /// </summary>
    [Collection("live")]
    public class TradingTests
    {
        private readonly Live live;

        public TradingTests(Live live)
        {
            this.live = live;
        }

        private server::TradeServer.Scrip Scrip(string token)
        {
            return live.Backend.Store.Find("NSE", token);
        }

        [Fact]
        public void Login_chain_opens_a_session_whose_user_parameters_the_app_reads_and_logout_ends_it()
        {
            LoginRest.PublicKey3Str = null;
            JObject wrong = live.Await<JObject>(done => new LoginRest().PasswordAuthentication(new JObject { ["uid"] = "TEST1", ["pwd"] = new Crypto().password("wrong"), ["Imei"] = "guid", ["Source"] = "MOB" }, o => done((JObject)o)));
            Assert.Equal("Not_Ok", (string)wrong["data"]["stat"]);

            live.LogIn();
            Assert.Equal("TEST1", RestClient.Instance.UserParameter.getAccountId());
            Assert.True(RestClient.Instance.UserParameter.isExchangeAvailable("NSE"));
            string token = RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString();
            Assert.True(live.Backend.Store.Sessions.Values.Any(x => x.Token == token));

            Func<ObservableCollection<DeviceModel>> devices = () => live.Await<ObservableCollection<DeviceModel>>(done => new DeviceRest().GetDeviceIMEI(done)).Item1;
            Assert.Equal("Pixel 7", devices().Single(d => d.Guid == "device-guid-1").DeviceName);
            JObject remove = new JObject { ["ImeiDevice"] = new JArray(new JObject { ["imei"] = "device-guid-1", ["device"] = "Pixel 7" }), ["type"] = "delete", ["user"] = "TEST1" };
            Assert.Equal(1, live.Await<Tuple<object, int, string>>(done => new DeviceRest().SetDeviceIMEI(remove, (o, c, m) => done(Tuple.Create(o, c, m)))).Item2);
            Assert.DoesNotContain(devices(), d => d.Guid == "device-guid-1");

            JObject bye = live.Await<JObject>(done => new LoginRest().Logout(new JObject { ["uid"] = "TEST1" }, o => done((JObject)o)));
            Assert.Equal("Ok", (string)bye["data"]["stat"]);
            Assert.False(live.Backend.Store.Sessions.Values.Any(x => x.Token == token));
        }

        [Fact]
        public void Watchlist_rows_follow_adds_and_deletes_and_a_quote_fills_the_scrip_at_its_price()
        {
            live.LogIn();
            WatchListRest lists = new WatchListRest();
            Func<string[]> banks = () => live.Await<ObservableCollection<ScripModel>, WatchListBean>(done => lists.GetWatchListStocks("Banks", done))
                .Item1.Select(s => s.Token).ToArray();
            Assert.Equal(new[] { "3045", "1333" }, banks());

            ScripModel tcs = new ScripModel { Token = "11536", ExchangeName = "NSE" };
            Assert.Equal(1, live.Await<ScripModel>(done => lists.AddScripToMarketWatch("Banks", tcs, done)).Item2);
            var again = live.Await<ScripModel>(done => lists.AddScripToMarketWatch("Banks", tcs, done));
            Assert.Equal(-1, again.Item2);
            Assert.NotEqual("OK", again.Item3);
            Assert.Equal(1, live.Await<ScripModel>(done => lists.DeleteScripFromMarketWatch("Banks", new ScripModel { Token = "3045", ExchangeName = "NSE" }, done)).Item2);
            Assert.Equal(new[] { "1333", "11536" }, banks());

            live.Backend.Store.Trade(Scrip("1594"), 1912.35);
            ScripModel infy = live.Await<ScripModel>(done => new StockDataRest().ShowQuotes(new ScripModel { Token = "1594", ExchangeName = "NSE" }, true, done)).Item1;
            Assert.Equal(1912.35, infy.LastTradePrice);
            Assert.Equal("INFY-EQ", infy.TradingSymbol);
            Assert.Equal(-1, live.Await<ScripModel>(done => new StockDataRest().ShowQuotes(new ScripModel { Token = "1", ExchangeName = "NSE" }, true, done)).Item2);
        }

        [Fact]
        public void Top_movers_rank_the_basket_by_the_categorys_change()
        {
            live.LogIn();
            TopNRest top = new TopNRest();
            JArray keys = live.Await<JArray>(done => top.GetTopKeys(done)).Item1;
            Assert.Contains("NSE_OPEN_MARKET", keys.Single(k => (string)k["Category"] == "%CHANGE_OPEN")["Basket"].Select(b => (string)b));
            server::TradeServer.Scrip tcs = Scrip("11536"), sbin = Scrip("3045");
            live.Backend.Store.Trade(tcs, tcs.Round(tcs.Open * 1.05));
            live.Backend.Store.Trade(sbin, sbin.Round(sbin.Open * 0.95));
            Assert.Equal("11536", live.Await<ObservableCollection<ScripModel>>(done => top.GetTopN("%CHANGE_OPEN", "Nifty 50", "Gainers", done)).Item1.First().Token);
            Assert.Equal("3045", live.Await<ObservableCollection<ScripModel>>(done => top.GetTopN("%CHANGE_OPEN", "NSE_OPEN_MARKET", "Losers", done)).Item1.First().Token);
        }

        [Fact]
        public void Research_calls_group_by_category_and_expect_the_return_left_from_the_last_price()
        {
            live.LogIn();
            server::TradeServer.Scrip tcs = Scrip("11536");
            live.Backend.Store.Trade(tcs, tcs.Close + 40);
            var research = live.Await<Dictionary<string, ObservableCollection<ResearchModel>>>(done => ResearchServiceRest.GetInstance().GetResearchDetails(done));
            Assert.Equal("SUCCESS", research.Item3);
            Assert.Equal(new[] { "equity", "intraday" }, research.Item1.Keys);
            ResearchModel call = research.Item1["equity"].Single(r => r.symbol == "TCS-EQ");
            Assert.Equal(tcs.Round(tcs.Close * 1.08), call.target_price);
            Assert.Equal(Math.Round((call.target_price.Value - tcs.Ltp) / tcs.Ltp * 100, 2), call.expected_result_per);
            Assert.Equal(DateTime.Today.AddDays(30).ToString("dd-MMM-yyyy"), call.TargetDate);

            var tile = live.Await<ObservableCollection<OmneResearchCallModel>>(done => ZenberixResearchCallService.GetResearchCalls("Trading Calls", done));
            Assert.Equal(1, tile.Item2);
            Assert.Equal("BUY TCS-EQ @ " + tcs.P(tcs.Close), tile.Item1.First().subject);
            Assert.StartsWith("Target " + tcs.P(call.target_price.Value) + ", stop loss ", tile.Item1.First().description);
        }

        private static JObject Order(string side, int qty, double price)
        {
            return new JObject
            {
                ["Tsym"] = "SBIN-EQ", ["exch"] = "NSE", ["Ttranstype"] = side, ["Ret"] = "DAY", ["prctyp"] = "L", ["qty"] = qty.ToString(CultureInfo.InvariantCulture), ["discqty"] = "0",
                ["MktPro"] = "NA", ["Price"] = price.ToString("F2", CultureInfo.InvariantCulture), ["TrigPrice"] = "0", ["Pcode"] = "CNC", ["DateDays"] = "NA", ["AMO"] = "NO",
                ["PosSquareFlg"] = "N", ["MinQty"] = "0", ["BrokerClient"] = "--"
            };
        }

        [Fact]
        public void Orders_rest_until_the_price_crosses_and_funds_and_circuit_refuse_others()
        {
            live.LogIn();
            OrderRest orders = new OrderRest();
            server::TradeServer.Scrip sbin = Scrip("3045");
            var placed = live.Await<JObject>(done => orders.PlaceOreder(Order("B", 2, sbin.Ltp - 20), done));
            Assert.Equal(1, placed.Item2);
            string id = (string)placed.Item1["NOrdNo"];
            Func<OrderModel> book = () => live.Await<ObservableCollection<OrderModel>>(done => orders.GetAllOrders(OrderFilterType.All, null, done)).Item1.Single(o => o.Id == id);
            Assert.Equal("open", book().Status, StringComparer.OrdinalIgnoreCase);
            live.Backend.Store.Trade(sbin, sbin.Ltp - 25);
            live.Backend.Store.Tick();
            Assert.Equal("complete", book().Status, StringComparer.OrdinalIgnoreCase);

            var refused = live.Await<JObject>(done => orders.PlaceOreder(Order("B", 100000, sbin.Ltp), done));
            Assert.Equal(-1, refused.Item2);
            Assert.StartsWith("RMS:Margin Exceeds", refused.Item3);
            Assert.Equal(-1, live.Await<JObject>(done => orders.PlaceOreder(Order("B", 1, sbin.Upper + 10), done)).Item2);
        }

        [Fact]
        public void Holdings_are_valued_at_the_last_price_with_the_days_change_on_the_free_quantity()
        {
            live.LogIn();
            server::TradeServer.Scrip reliance = Scrip("2885");
            live.Backend.Store.Trade(reliance, reliance.Close + 10);
            Holdings book = live.Await<Holdings>(done => new HoldingsRest().GetAllHoldings(done)).Item1;
            HoldingModel held = book.HoldingsModel.Single(h => h.Isin == "INE002A01018");
            Assert.NotEqual(0, held.AvailableQty);
            Assert.Equal(10 * held.AvailableQty, held.DayPNL.Value, 2);
            Assert.Equal(book.HoldingsModel.Sum(h => h.DayPNL ?? 0), book.TotalDayPNL.Value, 2);
        }

        [Fact]
        public void Withdrawals_stop_at_the_payout_and_transfers_raise_it()
        {
            live.LogIn();
            ManageFundRest funds = new ManageFundRest();
            Func<double> payout = () => double.Parse(live.Await<string>(done => funds.FundMaxPayout("CASH", done)).Item1, CultureInfo.InvariantCulture);
            double before = payout();
            var over = live.Await<BankInfoModel>(done => funds.FundTransfer("50100012345678", (before + 1).ToString("F2", CultureInfo.InvariantCulture), "CASH", "FW", "", done));
            Assert.Equal(-1, over.Item2);
            var moved = live.Await<BankInfoModel>(done => funds.FundTransfer("50100012345678", "1000.00", "CASH", "FT", "", done));
            Assert.Equal(1, moved.Item2);
            Assert.Equal(1000, moved.Item1.TransactionAmount);
            Assert.Equal(before + 1000, payout(), 2);
            Assert.Equal(-1, live.Await<BankInfoModel>(done => funds.FundTransfer("1", "1000.00", "CASH", "FT", "", done)).Item2);
        }

        [Fact]
        public void Feed_moves_the_watched_scrip_and_reports_the_users_order_status()
        {
            live.LogIn();
            OmneFeeder feed = RestClient.Instance.OmneFeeder;
            server::TradeServer.Scrip infy = Scrip("1594"), sbin = Scrip("3045");
            ScripModel watched = feed.GetScripModels("1594", "nse_cm", false);
            string id = (string)live.Await<JObject>(done => new OrderRest().PlaceOreder(Order("B", 1, sbin.Ltp - 30), done)).Item1["NOrdNo"];
            live.Await<ObservableCollection<OrderModel>>(done => new OrderRest().GetAllOrders(OrderFilterType.All, null, done));
            feed.ConnectWS();
            try
            {
                Assert.True(live.Pump(() => watched.LastTradePrice == infy.Ltp), "first quote");
                live.Backend.Store.Trade(infy, infy.Ltp + 7.5);
                live.Backend.Store.Trade(sbin, sbin.Ltp - 35);
                live.Backend.Store.Tick();
                Assert.True(live.Pump(() => watched.LastTradePrice == infy.Ltp), "moved quote");
                Assert.True(live.Pump(() => "complete".Equals(feed.GetOrderModels(id).Status, StringComparison.OrdinalIgnoreCase)), "order status");
            }
            finally
            {
                feed.DisconnectWS();
            }
        }
    }
}

extern alias server;
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ProTrade;
using Xunit;

namespace Tests.TradeServer
{
    /// <summary>
    /// The trading server's watchlist, quote, order, funds, session and feed jobs, sent as the Rest
    /// classes send them: fields named by Keys, packed by Crypto under the session token (the Rest
    /// classes and NetworkManager are not in the ProTrade build yet, so HttpClient carries them).
    /// </summary>
    public class TradingTests : IClassFixture<Backend>
    {
        private readonly Backend backend;
        private readonly Crypto crypto = new Crypto();

        public TradingTests(Backend backend)
        {
            this.backend = backend;
        }

        private async Task<JObject> Login(string uid, string password)
        {
            JToken initial = await backend.Post("rest/GetInitialKey", null);
            string key1 = Encoding.UTF8.GetString(Convert.FromBase64String((string)initial["publicKey"]));
            string key3 = crypto.Decrypt((string)(await backend.Post("rest/GetPreAuthenticationKey", crypto.prepareParameters(crypto.GetPublicKey2Str(), key1)))["publicKey3"]);
            await backend.Post("rest/ValidPwd", crypto.prepareParameters(new JObject { ["uid"] = uid, ["pwd"] = crypto.password(password), ["Imei"] = "guid", ["Source"] = "MOB" }.ToString(), key3));
            await backend.Post("rest/SendOnMailOTP", crypto.prepareParameters(new JObject { ["uid"] = uid }.ToString(), key3));
            string otp = ((string)backend.Store.Outbox.Last()["body"]).Split(' ').Last();
            JToken sealedReply = await backend.Post("rest/ValidOTP", crypto.prepareParameters(new JObject { ["uid"] = uid, ["Pwd"] = otp, ["Source"] = "MOB" }.ToString(), key3));
            return JObject.Parse(crypto.Decrypt((string)sealedReply["jEncResp"]));
        }

        private Task<JToken> Rest(JObject session, string path, JObject request)
        {
            request[Keys.UserID] = (string)session["loginid"];
            return backend.Post("rest/" + path, crypto.prepareParameters(request.ToString(), (string)session["sUserToken"]));
        }

        private static JObject Order(string side, string type, int qty, double price, string validity = "DAY")
        {
            return new JObject
            {
                ["Tsym"] = "SBIN-EQ", ["exch"] = "NSE", ["Ttranstype"] = side, ["Ret"] = validity, ["prctyp"] = type, ["qty"] = qty.ToString(), ["discqty"] = "0", ["MktPro"] = "NA",
                ["Price"] = price.ToString("F2"), ["TrigPrice"] = "0", ["Pcode"] = "CNC", ["DateDays"] = "NA", ["AMO"] = "NO", ["PosSquareFlg"] = "N", ["MinQty"] = "0",
                ["BrokerClient"] = "--", [Keys.AccountID] = "TEST1", ["s_prdt_ali"] = "CNC:CNC", ["orderSource"] = "MOB", ["userTag"] = "MOB"
            };
        }

        [Fact]
        public async Task Watchlists_and_quotes_answer_from_the_session_user()
        {
            JObject s = await Login("TEST1", "Test@123");
            server::TradeServer.Scrip sbin = backend.Store.Find("NSE", "3045");
            Assert.Equal(sbin.P(sbin.Ltp), (string)(await Rest(s, "ShowQuote", new JObject { [Keys.Exchange] = "NSE", ["Token"] = "3045" }))["ltp"]);
            Assert.Equal("Not_Ok", (string)(await Rest(s, "ShowQuote", new JObject { [Keys.Exchange] = "NSE", ["Token"] = "1" }))["stat"]);

            Func<Task<string[]>> banks = async () => (await Rest(s, "MarketWatch", new JObject { [Keys.WatchListName] = "Banks" }))["values"].Select(v => (string)v["token"]).ToArray();
            Assert.Equal(new[] { "3045", "1333" }, await banks());
            JObject add = new JObject { [Keys.Symbol] = "11536", [Keys.Exchange] = "NSE", [Keys.WatchListName] = "Banks" };
            Assert.Equal("Ok", (string)(await Rest(s, "AddScripsToMW", add))["stat"]);
            Assert.Equal("Not_Ok", (string)(await Rest(s, "AddScripsToMW", add))["stat"]);
            Assert.Equal("Ok", (string)(await Rest(s, "DeleteMWScrips", new JObject { [Keys.Symbol] = "3045", [Keys.Exchange] = "NSE", [Keys.CWatchListName] = "Banks" }))["stat"]);
            Assert.Equal(new[] { "1333", "11536" }, await banks());

            Assert.Equal("Ok", (string)(await Rest(s, "Logout", new JObject()))["stat"]);
            Assert.Equal("Session Expired", (string)(await Rest(s, "MarketWatch", new JObject { [Keys.WatchListName] = "Banks" }))["Emsg"]);
        }

        [Fact]
        public async Task Orders_rest_until_the_price_crosses_and_funds_and_circuit_refuse_others()
        {
            JObject s = await Login("TEST1", "Test@123");
            server::TradeServer.Scrip sbin = backend.Store.Find("NSE", "3045");
            string resting = (string)(await Rest(s, "PlaceOrder", Order("B", "L", 2, sbin.Ltp - 20)))["NOrdNo"];
            Func<string, Task<string>> status = async id => (string)(await Rest(s, "OrderBook", new JObject()))
                .Single(o => (string)o["Nstordno"] == id)["Status"];
            Assert.Equal("open", await status(resting));
            backend.Store.Trade(sbin, sbin.Ltp - 25);
            backend.Store.Tick();
            Assert.Equal("complete", await status(resting));
            Assert.Contains(await Rest(s, "TradeBook", new JObject()), t => (string)t["Nstordno"] == resting);
            Assert.Equal("2", (string)(await Rest(s, "PositionBook", new JObject { ["type"] = "DAY" })).Single(p => (string)p["Token"] == "3045")["Netqty"]);

            string cancelled = (string)(await Rest(s, "PlaceOrder", Order("B", "L", 1, sbin.Ltp - 40)))["NOrdNo"];
            Assert.Equal("Ok", (string)(await Rest(s, "CancelOrder", new JObject { ["NestOrd"] = cancelled, ["sTradeSymbol"] = "SBIN-EQ", ["sExch"] = "NSE" }))["stat"]);
            Assert.Equal("cancelled", await status(cancelled));

            Assert.Equal("Not_Ok", (string)(await Rest(s, "PlaceOrder", Order("B", "L", 100000, sbin.Ltp)))["stat"]);
            Assert.Equal("Not_Ok", (string)(await Rest(s, "PlaceOrder", Order("B", "L", 1, sbin.Upper + 10)))["stat"]);
        }

        [Fact]
        public async Task Withdrawals_stop_at_the_payout_and_transfers_raise_it()
        {
            JObject s = await Login("TEST1", "Test@123");
            Func<Task<double>> payout = async () => (double)(await Rest(s, "user/Payout/maxamount", new JObject { ["segment"] = "CASH" }))["maxpayoutamount"];
            double before = await payout();
            JObject move = new JObject { ["segment"] = "CASH", ["BankAccountNumber"] = "50100012345678", ["TransactionAmount"] = (before + 1).ToString("F2") };
            Assert.Equal("Not_Ok", (string)(await Rest(s, "FundWithdraw/get", move))[0]["stat"]);
            move["TransactionAmount"] = "1000.00";
            Assert.Equal("Ok", (string)(await Rest(s, "FundTransfer/get", move))[0]["stat"]);
            Assert.Equal(before + 1000, await payout(), 2);
            move["BankAccountNumber"] = "1";
            Assert.Equal("Not_Ok", (string)(await Rest(s, "FundTransfer/get", move))[0]["stat"]);
        }

        [Fact]
        public async Task Feed_streams_quotes_and_order_status_to_a_live_session_only()
        {
            JObject s = await Login("TEST1", "Test@123");
            using (CancellationTokenSource time = new CancellationTokenSource(TimeSpan.FromSeconds(15)))
            using (ClientWebSocket ws = new ClientWebSocket())
            {
                await ws.ConnectAsync(new Uri(backend.Root.Replace("http", "ws") + "socket/stream"), time.Token);
                Func<string, string, Task> send = (task, channel) => ws.SendAsync(Encoding.UTF8.GetBytes(new JObject
                {
                    ["user"] = "TEST1", ["acctid"] = "TEST1", ["channel"] = channel, ["task"] = task, ["token"] = (string)s["UserSessionID"]
                }.ToString()), WebSocketMessageType.Text, true, time.Token);
                Func<string, Task<JToken>> next = async name =>
                {
                    while (true)
                    {
                        byte[] buffer = new byte[65536];
                        WebSocketReceiveResult r = await ws.ReceiveAsync(buffer, time.Token);
                        JToken item = JArray.Parse(Encoding.UTF8.GetString(buffer, 0, r.Count)).FirstOrDefault(i => (string)i["name"] == name);
                        if (item != null)
                        {
                            return item;
                        }
                    }
                };
                await send("cn", "");
                Assert.Equal("Ok", (string)(await next("cn"))["stat"]);
                await send("mw", "nse_cm|1594");
                await next("sf");
                backend.Store.Trade(backend.Store.Find("NSE", "1594"), 1900);
                backend.Store.Tick();
                Assert.Equal(backend.Store.Find("NSE", "1594").P(backend.Store.Find("NSE", "1594").Ltp), (string)(await next("sf"))["ltp"]);
                await send("os", "nse_cm|3045");
                string id = (string)(await Rest(s, "PlaceOrder", Order("B", "L", 1, backend.Store.Find("NSE", "3045").Ltp - 30)))["NOrdNo"];
                Assert.Equal(id, (string)(await next("osf"))["non"]);
            }

            using (CancellationTokenSource time = new CancellationTokenSource(TimeSpan.FromSeconds(15)))
            using (ClientWebSocket ws = new ClientWebSocket())
            {
                await ws.ConnectAsync(new Uri(backend.Root.Replace("http", "ws") + "socket/stream"), time.Token);
                await ws.SendAsync(Encoding.UTF8.GetBytes("{\"user\":\"TEST1\",\"task\":\"cn\",\"token\":\"stale\"}"), WebSocketMessageType.Text, true, time.Token);
                byte[] buffer = new byte[4096];
                WebSocketReceiveResult r = await ws.ReceiveAsync(buffer, time.Token);
                Assert.Contains("Session Expired", Encoding.UTF8.GetString(buffer, 0, r.Count));
            }
        }
    }
}

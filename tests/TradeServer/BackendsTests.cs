extern alias server;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ProTrade;
using Xunit;

namespace Tests.TradeServer
{
    /// <summary>
    /// The content server, data connector, data server and charts server stand-ins, called at the
    /// addresses ServerUrl builds, with the headers and bodies the app's third-party requests send
    /// (NetworkManager and HttpClientRest are not in the ProTrade build yet, so HttpClient sends them).
    /// </summary>
    public class BackendsTests : IClassFixture<Backend>
    {
        private const string ContentKey = "YOUR_CONTENT_API_KEY";
        private readonly Backend backend;

        public BackendsTests(Backend backend)
        {
            this.backend = backend;
        }

        private async Task<(int Code, JToken Json)> Call(string url, string body, params string[] headers)
        {
            string[][] mounts =
            {
                new[] { ServerUrl.TRKDServerURL, "TRKDConnect/" }, new[] { ServerUrl.PronorriVanServerURL, "pronorrivan/" }, new[] { ServerUrl.DUMMYServerURL, "finspotdataserver/" },
                new[] { ServerUrl.GLOBAL_SERVER_URL, "finspotdataserver/" }, new[] { ServerUrl.ChartServerURL, "dataserver/" },
                new[] { ServerUrl.UnderMaintenance_URL.Replace("maintenance/getmaintenance", ""), "content/webserver/api/content/" },
                new[] { ServerUrl.WebDPHoldingsURL.Replace("ssodp", ""), "trade/sso/" }, new[] { ServerUrl.BACKOFFICEURL.Split("ReportsApi")[0], "" },
                new[] { ServerUrl.PreloginAccordNews.Split("News/")[0], "" }, new[] { ServerUrl.PreloginAccordBSEIndices.Split("Stock/")[0], "" },
                new[] { ServerUrl.BrokerageInfoUrl.Split("PaymentGateway_BRK")[0], "" }
            };
            string[] mount = mounts.First(m => url.StartsWith(m[0]));
            (int code, string text) = await backend.Send(mount[1] + url.Substring(mount[0].Length), body, headers);
            return (code, text.StartsWith("{") || text.StartsWith("[") ? JToken.Parse(text) : (JToken)text);
        }

        private async Task<string> Token()
        {
            return (string)(await Call(ServerUrl.ANONYMOUS_LOGIN, "", "API_KEY", "YOUR_API_KEY")).Json["data"]["token"];
        }

        private async Task<JToken> Data(string url, string body = "")
        {
            return (await Call(url, body, "Authorization", "Bearer " + await Token(), "HTTP_COMPRESS", "false")).Json;
        }

        private async Task<JToken> Content(string url, string body = "")
        {
            return (await Call(url, body, "api-key", ContentKey, "x-compress", "true")).Json;
        }

        [Fact]
        public async Task Content_server_news_stories_developments_and_statements_of_a_scrip()
        {
            JToken papers = await Content(ServerUrl.GET_BUSINESS_NEWS);
            Assert.Equal("SUCCESS", (string)papers["status"]);
            (int pageCode, string page) = await backend.Send(((string)papers["data"][0]["url"]).Substring(backend.Base.Length), null);
            Assert.Equal(200, pageCode);
            Assert.Contains((string)papers["data"][0]["title"], page);

            JToken reliance = await Content(ServerUrl.INST_NEWS_URL, "ScripToken=2885&exchange=nse_cm&type=omnisys");
            string id = (string)reliance["data"]["headlines"].Single()["story_id"];
            JToken story = await Content(ServerUrl.NEWS_DETAIL_URL, "storyid=" + id);
            Assert.Contains("refining margins improved", (string)story["data"]["story"]);
            Assert.Equal("FAILURE", (string)(await Content(ServerUrl.NEWS_DETAIL_URL, "storyid=N0"))["status"]);

            JToken developments = await Content(ServerUrl.SIGNIFICANT_DEVELOPMENT_FOR_STOCK, "ScripToken=11536&exchange_seg=nse_cm&type=omnisys");
            Assert.Equal(new[] { "1", "3" }, developments["data"].Select(d => (string)d["significance"]));
            JToken statements = await Content(ServerUrl.INST_COMP_FIN_STAT_REPORT_URL, "ScripToken=11536&exchange=nse_cm&type=omnisys");
            JArray income = (JArray)statements["data"]["INC"]["Annual"];
            Assert.All(income, row => Assert.Equal(7, row.Count()));
            Assert.Equal("240893.00", (string)income.Single(r => (string)r[0] == "Total Revenue")[1]);
            Assert.Equal("FAILURE", (string)(await Content(ServerUrl.INST_COMP_FIN_STAT_REPORT_URL, "ScripToken=999&exchange=nse_cm"))["status"]);

            Assert.Equal(401, (await Call(ServerUrl.GET_BUSINESS_NEWS, "", "api-key", "wrong")).Code);
        }

        [Fact]
        public async Task Data_connector_news_search_screener_peers_and_quote_follow_state_and_prices()
        {
            Assert.Equal(401, (await Call(ServerUrl.ANONYMOUS_LOGIN, "", "API_KEY", "wrong")).Code);
            Assert.Equal(510, (await Call(ServerUrl.NEWS_URL + "/-1/-1", "", "Authorization", "Bearer stale")).Code);

            JToken general = await Data(ServerUrl.NEWS_URL + "/-1/-1");
            string[] times = general["data"]["headlines"].Select(h => (string)h["update_time"]).ToArray();
            Assert.Equal(times.OrderByDescending(t => t), times);
            Func<Task<string[]>> watched = async () => (await Data(ServerUrl.NEWS_URL_WATCHLIST + "/-1/-1"))["data"]["headlines"].Select(h => (string)h["story_id"]).ToArray();
            Assert.DoesNotContain("N103", await watched());
            JToken added = await Data(ServerUrl.ADD_BULK_INSTRUMENTS_URL, "watchlist_name=&instruments=1002");
            Assert.Equal("SUCCESS", (string)added["status"]);
            Assert.Contains("N103", await watched());
            Assert.Equal("ERROR", (string)(await Data(ServerUrl.ADD_BULK_INSTRUMENTS_URL, "instruments=9999"))["status"]);

            JToken found = await Data(ServerUrl.SEARCH_INSTRUMENT_URL + "/infy/all/all/IN");
            Assert.Equal("INFOSYS LIMITED", (string)found.Single()["company_name"]);

            string screen = "aggregate=&aggregate_col=&column=pe ,roe, exchange_segment&country=in&where=( pe > 30 %26%26 roe >= 20) || ( dividend_yield > 3)";
            Func<Task<string[]>> screened = async () => (await Data(ServerUrl.STOCKSEARCH_URL, screen))["data"].Select(r => (string)r["id"]).ToArray();
            Assert.Equal(new[] { "1001" }, await screened());
            server::TradeServer.Scrip infy = backend.Store.Find("NSE", "1594");
            backend.Store.Trade(infy, 1950);
            Assert.Equal(new[] { "1001", "1005" }, await screened());
            Assert.Equal(400, (int)(await Data(ServerUrl.STOCKSEARCH_URL, "where=( pe >"))["code"]);

            Assert.Equal(2, (await Data(ServerUrl.STOCK_COMPARE_URL + "/1001,1005"))["data"].Count());
            JToken quote = await Data(ServerUrl.GET_STOCKQUOTE_BY_RIC + "INFY.NS");
            Assert.Equal(1950, (double)quote["data"]["last_price"]);
            Assert.Equal(Math.Round(1950 / 63.4, 2), (double)quote["data"]["peRatio"]);
            Assert.Equal("", (string)(await Data(ServerUrl.GET_STOCKQUOTE_BY_RIC + "NONE.NS"))["data"]);

            Assert.Equal("hi-IN", (string)(await Data(ServerUrl.GET_COUNTRY_CURRENCY_DATA))["IN"]);
            Assert.Equal("all", (string)(await Call(ServerUrl.GET_COUNTRY_DATA, null)).Json[0]["code"]);
        }

        [Fact]
        public async Task Research_reports_page_by_arrival_and_their_files_need_the_token()
        {
            JArray all = (JArray)(await Data(ServerUrl.REPORTS_URL + "/-1/-1/all"))["data"];
            Assert.Equal(4, all.Count);
            JToken older = await Data(ServerUrl.REPORTS_URL + "/-1/" + all[1]["arrivalDate"] + "/all");
            Assert.Equal(new[] { (string)all[2]["id"], (string)all[3]["id"] }, older["data"].Select(r => (string)r["id"]));
            Assert.Equal((string)all[3]["arrivalDate"], (string)older["least_update_time"]);
            Assert.Equal("R201", (string)(await Data(ServerUrl.REPORTS_FOR_STOCK + "/1001/-1/-1/all"))["data"].Single()["id"]);
            Assert.Equal("R202", (string)(await Data(ServerUrl.REPORTS_SEARCH_URL + "asset/-1/-1/all"))["data"].Single()["id"]);

            string file = "/" + all[0]["document_id"] + "/" + all[0]["document_name"] + "/";
            (int code, JToken pdf) = await Call(ServerUrl.REPORTS_FILE_URL + file + await Token(), null);
            Assert.Equal(200, code);
            Assert.StartsWith("%PDF", (string)pdf);
            Assert.Contains((string)all[0]["heading"], (string)pdf);
            Assert.Equal(401, (await Call(ServerUrl.REPORTS_FILE_URL + file + "stale", null)).Code);
            Assert.Equal(404, (await Call(ServerUrl.REPORTS_FILE_URL + "/D0/none.pdf/" + await Token(), null)).Code);
        }

        [Fact]
        public async Task News_filters_are_added_renamed_and_deleted_and_topics_listed()
        {
            Assert.Equal(510, (await Call(ServerUrl.GET_FILTERS, "", "Authorization", "Bearer stale")).Code);
            Assert.Equal("Tech results", (string)(await Data(ServerUrl.GET_FILTERS))["data"].Single()["name"]);
            JToken added = await Data(ServerUrl.ADD_FILTER, "{\"name\":\"Banks\",\"topics\":[\"BNK\"]}");
            string id = (string)added["data"]["id"];
            Assert.Equal(400, (int)(await Data(ServerUrl.EDIT_FILTER, "{\"id\":" + id + ",\"name\":\"tech RESULTS\"}"))["code"]);
            Assert.Equal(404, (int)(await Data(ServerUrl.EDIT_FILTER, "{\"id\":77,\"name\":\"Other\"}"))["code"]);
            Assert.Equal("SUCCESS", (string)(await Data(ServerUrl.EDIT_FILTER, "{\"id\":" + id + ",\"name\":\"Banks and results\",\"topics\":[\"BNK\",\"RES\"]}"))["status"]);
            Assert.Equal("SUCCESS", (string)(await Data(ServerUrl.DELETE_FILTER + "/1"))["status"]);
            Assert.Equal(404, (int)(await Data(ServerUrl.DELETE_FILTER + "/1"))["code"]);
            JToken left = (await Data(ServerUrl.GET_FILTERS))["data"].Single();
            Assert.Equal("Banks and results", (string)left["name"]);
            Assert.Equal(2, left["topics"].Count());
            Assert.Contains((await Data(ServerUrl.GET_ALL_TOPICS))["data"], t => (string)t["Code"] == "BNK");
        }

        [Fact]
        public async Task Theme_basket_bought_viewed_adjusted_rebalanced_and_sold()
        {
            JArray baskets = (JArray)(await Content(ServerUrl.GetAllBasket))["data"];
            Assert.Equal(2, baskets.Count);
            JToken detail = await Content(ServerUrl.GetBasketDeatil, "basket_id=1");
            Assert.Equal(new[] { "1001", "1005" }, detail["data"].Select(m => (string)m["ins_id"]));
            Assert.Equal(404, (int)(await Content(ServerUrl.GetBasketDeatil, "basket_id=9"))["code"]);
            JArray chart = (JArray)(await Content(ServerUrl.GetBasketBenchmarkData, "basket_id=&type=index&name=NIFTY&date=" + DateTime.Today.AddDays(-10).ToString("dd MMM, yyyy", CultureInfo.InvariantCulture) + "&yearlydataflag=True"))["data"];
            Assert.Equal(11, chart.Count);
            Assert.Equal(100, (double)chart[0]["value"]);

            JToken bought = await Data(ServerUrl.BuyBasket, "{\"basket_id\":\"1\",\"ins_id\":[null,null],\"percent_weight\":[60,40],\"qty\":[3,4],\"price\":[4000,1800]}");
            string tx = (string)bought["data"]["transaction_id"];
            Func<Task<JToken>> held = async () => (await Data(ServerUrl.GetPortfolio))["data"]["basket_data"].SingleOrDefault(b => (string)b["transaction_id"] == tx);
            server::TradeServer.Scrip tcs = backend.Store.Find("NSE", "11536"), infy = backend.Store.Find("NSE", "1594");
            Assert.Equal((3 * tcs.Ltp + 4 * infy.Ltp).ToString("F2"), (string)(await held())["current"]);
            Assert.Equal("19200.00", (string)(await held())["purchased"]);
            JToken view = await Data(ServerUrl.GetPortfolioDetail + "/" + tx + "/1");
            Assert.Equal(new[] { "3", "4" }, view["data"]["data1"]["basket_quote"].Select(q => (string)q["quantity"]));
            Assert.NotNull(view["data"]["compair"]["data2"]["basket360"]);

            JArray trades = (JArray)(await Data(ServerUrl.AdjustBasket + "/" + tx + "/1/40000"))["data"];
            JObject rebalance = new JObject
            {
                ["basket_id"] = "1", ["tr_id"] = tx, ["ins_id"] = new JArray(trades.Select(t => t["ins_id"])), ["tr_type"] = new JArray(trades.Select(t => t["transection_type"])),
                ["qty"] = new JArray(trades.Select(t => (int)t["new_qty"]))
            };
            Assert.Equal(200, (int)(await Data(ServerUrl.BasketRelabance, rebalance.ToString()))["code"]);
            Assert.Equal((int)(40000 * 0.6 / tcs.Ltp), (int)(await Data(ServerUrl.GetPortfolioDetail + "/" + tx + "/1"))["data"]["data1"]["basket_quote"][0]["quantity"]);
            rebalance["tr_type"] = new JArray("S");
            rebalance["qty"] = new JArray(100000);
            Assert.Equal(400, (int)(await Data(ServerUrl.BasketRelabance, rebalance.ToString()))["code"]);

            Assert.Equal(404, (int)(await Data(ServerUrl.SellBasket + "/9999/" + tx))["code"]);
            Assert.Equal(200, (int)(await Data(ServerUrl.SellBasket + "/0/" + tx))["code"]);
            Assert.Null(await held());
            Assert.Equal(404, (int)(await Data(ServerUrl.DoNotAdjustBasket + tx))["code"]);
            JToken compare = await Data(ServerUrl.GetCompareValues + "/1/SENSEX/index");
            Assert.NotEqual((string)compare["data"]["compair"]["data1"]["basket90"], (string)compare["data"]["compair"]["data2"]["basket90"]);
        }

        [Fact]
        public async Task Chart_server_computes_the_asked_indicators_over_the_range()
        {
            string request = "{\"instrument_id\":\"RELIANCE\",\"duration\":\"M\",\"style\":\"Candle\",\"lastdate\":\"2024-01-01\",\"indicators\":{\"SMA\":{\"type\":\"4\",\"period\":\"5\"},\"BB\":{\"period\":\"20\",\"deviation\":\"2.0\"}}}";
            JToken chart = (await Call(ServerUrl.ChartServerURL + "report/getindicatorsforprotrade/", request)).Json;
            double[] close = chart["closepricearray"].Select(p => (double)p[1]).ToArray();
            Assert.Equal(30, close.Length);
            Assert.Equal(backend.Store.Find("NSE", "2885").Ltp, close.Last());
            Assert.Equal(Math.Round(close.Skip(25).Average(), 2), (double)chart["sma"].Last()[1]);
            Assert.True((double)chart["bb"]["ub"].Last()[1] > (double)chart["bb"]["lb"].Last()[1]);
            Assert.Equal(30, chart["macd"]["macdH"].Count());
            Assert.Equal("error", (string)(await Call(ServerUrl.ChartServerURL + "report/getindicatorsforprotrade/", "{\"instrument_id\":\"NONE\",\"duration\":\"M\"}")).Json["code"]);
        }

        [Fact]
        public async Task Content_overview_constituents_symbol_search_and_dashboard_follow_prices()
        {
            Func<Task<JObject>> overview = async () => (JObject)(await Content(ServerUrl.IndicesData, "exchange_segment=nse_cm"))["data"];
            Assert.Equal(new[] { "Nifty 50", "Nifty Bank" }, (await overview()).Properties().Select(p => p.Name));
            int advancing = (int)(await overview())["Nifty Bank"]["advance"];
            server::TradeServer.Scrip hdfc = backend.Store.Find("NSE", "1333");
            backend.Store.Trade(hdfc, hdfc.Ltp + 5);
            Assert.Equal(advancing + 1, (int)(await overview())["Nifty Bank"]["advance"]);

            JToken members = await Content(ServerUrl.INDEX_CONSTITUENT, "index_name=Nifty Bank");
            Assert.Equal(new[] { "3045", "1333" }, members["data"].Select(m => (string)m["omtkn"]));
            Assert.Equal("FAILURE", (string)(await Content(ServerUrl.INDEX_CONSTITUENT, "index_name=None"))["status"]);

            JToken hits = await Content(ServerUrl.ElasticSearchUrl, "{\"keyword\":\"sbi\",\"searchType\":\"ALL+SPREAD\",\"allowedExchange\":[\"bse_cm\"]}");
            Assert.Equal("500112", (string)hits["hits"]["hits"].Single()["_source"]["scrip_token"]);
            Assert.Equal(4, (await Content(ServerUrl.GET_DASHBOARD_NEWS_RECOMMENDATION))["data"].Count());
        }

        [Fact]
        public async Task Data_connector_markets_and_institutional_flows()
        {
            JToken global = await Data(ServerUrl.GET_GLOBAL_MARKET_DATA);
            Assert.All(global["data"]["index"], row => Assert.NotNull(row["region"]));
            JArray equities = (JArray)(await Data(ServerUrl.GET_INDIAN_EQUITIES_DATA))["data"];
            Assert.Equal(backend.Store.Scrips.Count(x => x.Exch == "NSE" && !x.Derivative), equities.Count);
            JArray fii = (JArray)(await Data(ServerUrl.GET_FII))["data"];
            Assert.Equal(10, fii.Count);
            Assert.All(fii, day => Assert.Equal(Math.Round((double)day["EQGrossPurchase"] - (double)day["EQGrossSales"], 2), (double)day["EQNetPurchaseSales"], 2));
            Assert.DoesNotContain(fii, day => DateTime.ParseExact((string)day["date"], "dd-MM-yyyy", CultureInfo.InvariantCulture).DayOfWeek == DayOfWeek.Sunday);
        }

        [Fact]
        public async Task Admin_server_maintenance_queries_mailbox_tpin_and_registration()
        {
            string[] key = { "api-key", "YOUR_ADMIN_API_KEY" };
            Func<string, string, string[], Task<JToken>> admin = async (url, body, headers) => (await Call(url, body, key.Concat(headers).ToArray())).Json;
            string token = (string)(await admin(ServerUrl.GetAccessToken, "", new string[0]))["data"]["token"];
            string[] secure = { "x-access-token", token };
            Assert.Equal(3, (await admin(ServerUrl.UnderMaintenance_URL, "", new string[0]))["data"].Count());
            JToken paused = await admin(ServerUrl.SegmentLevelUnderMaintenanceURL, "{\"activityType\":\"FW\",\"segment\":\"CUR\",\"targetSegment\":\"\"}", new string[0]);
            Assert.Equal(new[] { "1", "0" }, paused["data"].Select(m => (string)m["status"]));

            Assert.Equal(401, (int)(await admin(ServerUrl.GetMyQuery, "{\"userid\":\"TEST1\"}", new[] { "x-access-token", "stale" }))["code"]);
            Assert.NotNull((await admin(ServerUrl.GetMyQuery, "{\"userid\":\"TEST1\",\"accountid\":\"TEST1\"}", secure))["data"]["Funds"]);
            JToken sent = await admin(ServerUrl.SendMyQuery, "{\"userid\":\"TEST1\",\"accountid\":\"TEST1\",\"query\":\"Pay-in not shown\"}", secure);
            string today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            JToken mail = await admin(ServerUrl.MailUrl, "{\"msgType\":\"My Inbox\",\"start_date\":\"" + today + "\",\"end_date\":\"" + today + "\",\"userid\":\"TEST1\",\"accountid\":\"TEST1\"}", secure);
            Assert.Contains(mail["data"], m => ((string)m["message"]).StartsWith("Query " + ((string)sent["data"]).Split(' ').Last() + ":"));
            Assert.Equal(510, (int)(await admin(ServerUrl.SOAPURL, "{\"tpin\":\"12345\",\"accountid\":\"TEST1\",\"userid\":\"TEST1\"}", secure))["code"]);
            Assert.Equal(200, (int)(await admin(ServerUrl.SOAPURL, "{\"tpin\":\"1234\",\"accountid\":\"TEST1\",\"userid\":\"TEST1\"}", secure))["code"]);

            Assert.Equal(2, (await admin(ServerUrl.Open_Account_Product_Type, null, new string[0])).Count());
            string applicant = "{\"name\":\"New One\",\"mobile\":\"9000000009\",\"email\":\"new1@mail.example\"}";
            Assert.Equal("SUCCESS", (string)(await admin(ServerUrl.OpenAccountPRONorriVan, applicant, new string[0]))["status"]);
            Assert.Equal("FAILURE", (string)(await admin(ServerUrl.OpenAccountPRONorriVan, applicant, new string[0]))["status"]);
            Assert.Equal(401, (await Call(ServerUrl.UnderMaintenance_URL, "", "api-key", "wrong")).Code);
        }

        [Fact]
        public async Task Sso_and_brokerage_pages_show_the_session_user_and_back_office_soap_reports_read_the_app_envelope()
        {
            backend.Store.Sessions["sso-test"] = new server::TradeServer.Session { Token = "sso-test", OmToken = "om-1", User = backend.Store.Users["TEST1"], LastSeen = DateTime.UtcNow };
            (int code, JToken page) = await Call(ServerUrl.WebDPHoldingsURL + "?sLoginId=TEST1&token=om-1", null);
            Assert.Equal(200, code);
            Assert.Contains("INE002A01018: 40 free", (string)page);
            Assert.Equal(401, (await Call(ServerUrl.SSO_FundTransfer + "?sLoginId=TEST1&token=stale", null)).Code);
            string brokerage = (string)(await Call(ServerUrl.BrokerageInfoUrl + "sLoginId=TEST1&sAccountId=TEST1&token=om-1&wtype=NR&pt=L&price=800&qty=10&discqty=0&ret=DAY&type=B&tkn=3045"
                + "&prdcode=MIS&ltp=820&src=PROMOB&exch=nse_cm", null)).Json;
            Assert.Contains("Brokerage: 2.40", brokerage);
            Assert.Contains("Total charges: 4.34", brokerage);

            Func<string, string, string, Task<string>> soap = async (method, password, end) =>
            {
                string field(string name, string value) => "<ns1:" + name + " xsi:type=\"xsd:string\">" + value + "</ns1:" + name + ">";
                string body = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\"><SOAP-ENV:Body><ns1:" + method + ">"
                    + field("tcFinYear", "2024-2025") + field("tcStartdate", "1/04/2024") + field("tcEnddate", end) + field("tcClientcode", "TEST1") + field("tcFirmfilter", "UTI-000001")
                    + field("tcUserid", "SERVICE_USER_ID") + field("tcUserpsw", password) + "</ns1:" + method + "></SOAP-ENV:Body></SOAP-ENV:Envelope>";
                string xml = (string)(await Call(ServerUrl.BACKOFFICEURL, body, "Content-Type", "text/xml", "SOAPAction", "http://tempuri.org/IService1/" + method)).Json;
                return System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(xml, "<" + method + "Result>(.*)</" + method + "Result>").Groups[1].Value);
            };
            string demat = await soap("getDematDetails", "SERVICE_PASSWORD", DateTime.Today.ToString("d/MM/yyyy", CultureInfo.InvariantCulture));
            Assert.StartsWith("DEMATDETAILS~", demat);
            Assert.Equal(new[] { "INE002A01018", "INE009A01021" }, JArray.Parse(demat.Split('~')[1]).Select(r => (string)r["CISINCODE"]));
            Assert.Equal("Invalid service credentials", await soap("getDematDetails", "wrong", "1/04/2025"));
            Assert.Equal("No Data", await soap("getTranstatement", "SERVICE_PASSWORD", "2/04/2024"));
            Assert.Equal(404, (await backend.Send("ReportsApi/Download/TEST1_19990101.pdf", null)).Code);
        }

        [Fact]
        public async Task Pre_login_feeds_answer_their_exchange_and_check_the_token()
        {
            JArray bse = (JArray)(await Call(ServerUrl.PreloginAccordBSEIndices, null)).Json["Table"];
            Assert.Equal("SENSEX", (string)bse.Single()["IndexName"]);
            Assert.Equal(5, (await Call(ServerUrl.PreloginAccordPreWatchlist, null)).Json["Table"].Count());
            Assert.Equal(4, (await Call(ServerUrl.PreloginAccordNews, null)).Json["Table"].Count());
            Assert.Equal(401, (await Call(ServerUrl.PreloginAccordNSEIndices.Replace("YOUR_ACCORD_TOKEN", "stale"), null)).Code);
        }
    }
}

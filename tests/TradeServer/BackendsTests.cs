extern alias server;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using global::DalvoVio;
using global::ProTrade;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.TradeServer
{
    /// <summary>
    /// The content server, data connector, data server, admin server, SSO pages, back office,
    /// pre-login feeds and charts server, each reached as the app reaches it: its service classes
    /// where they exist, else NetworkManager with the request its screen sends.
    /// </summary>
    [Collection("live")]
    public class BackendsTests
    {
        private readonly Live live;

        public BackendsTests(Live live)
        {
            this.live = live;
        }

        private JToken Data(string url, string body = "")
        {
            return live.Await<object>(done => { NetworkManager.GetDataThirdParty(url, body, done); }) as JToken;
        }

        private JToken Content(string url, string body = "")
        {
            return live.Await<object>(done => { NetworkManager.ProNorriVanPostRequest(url, body, done); }) as JToken;
        }

        private JToken Admin(string url, string body, bool secure = false)
        {
            return live.Await<object>(done => NetworkManager.PostPronorriVanAdminData(url, body, secure, done)) as JToken;
        }

        private string Page(string url)
        {
            using (HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                return Task.Run(() => http.GetStringAsync(url)).Result;
            }
        }

        private server::TradeServer.Scrip Scrip(string token)
        {
            return live.Backend.Store.Find("NSE", token);
        }

        [Fact]
        public void Content_server_news_stories_developments_statements_search_and_dashboard()
        {
            live.LogIn();
            JToken reliance = Content(ServerUrl.INST_NEWS_URL, "ScripToken=2885&exchange=nse_cm&type=omnisys");
            string id = (string)reliance["data"]["headlines"].Single()["story_id"];
            Assert.Contains("refining margins improved", (string)Content(ServerUrl.NEWS_DETAIL_URL, "storyid=" + id)["data"]["story"]);
            Assert.Equal("FAILURE", (string)Content(ServerUrl.NEWS_DETAIL_URL, "storyid=N0")["status"]);

            JToken developments = Content(ServerUrl.SIGNIFICANT_DEVELOPMENT_FOR_STOCK, "ScripToken=11536&exchange_seg=nse_cm&type=omnisys");
            Assert.Equal(new[] { "1", "3" }, developments["data"].Select(d => (string)d["significance"]));
            JArray income = (JArray)Content(ServerUrl.INST_COMP_FIN_STAT_REPORT_URL, "ScripToken=11536&exchange=nse_cm&type=omnisys")["data"]["INC"]["Annual"];
            Assert.All(income, row => Assert.Equal(7, row.Count()));
            Assert.Equal("240893.00", (string)income.Single(r => (string)r[0] == "Total Revenue")[1]);

            var bars = live.Await<JObject>(done => new StockDataRest().GetFullChartData(new ScripModel { Token = "2885", ExchangeSegment = "nse_cm" }, "7", done));
            Assert.Equal(1, bars.Item2);
            Assert.Equal(7, bars.Item1["closepricearray"].Count());
            Assert.Equal(Scrip("2885").Ltp, (double)bars.Item1["closepricearray"].Last());

            Func<JObject> overview = () => (JObject)Content(ServerUrl.IndicesData, "exchange_segment=nse_cm")["data"];
            live.Backend.Store.Trade(Scrip("1333"), Scrip("1333").Close - 1);
            int advancing = (int)overview()["Nifty Bank"]["advance"];
            live.Backend.Store.Trade(Scrip("1333"), Scrip("1333").Close + 5);
            Assert.Equal(advancing + 1, (int)overview()["Nifty Bank"]["advance"]);
            Assert.Equal(new[] { "3045", "1333" }, Content(ServerUrl.INDEX_CONSTITUENT, "index_name=Nifty Bank")["data"].Select(m => (string)m["omtkn"]));

            GlobalSearchRest search = new GlobalSearchRest(false);
            ObservableCollection<StockSearchModel> hits = live.Await<ObservableCollection<StockSearchModel>>(done => search.GetGlobalSearchData(10, "sbi", "ALL", null, null, null, (list, message) => done(list), new Dictionary<string, StockSearchModel>()));
            Assert.True(live.Pump(() => hits.Any(h => h.token == "500112" && h.exchange == "bse_cm")));
            var dashboard = live.Await<ObservableCollection<NewsRecommendationModel>, JArray>(done => new DashboardRest().GetDashboardNewsAndRecommandation(done));
            Assert.Equal(200, dashboard.Item3);
            Assert.Equal("Ok", dashboard.Item4);
        }

        [Fact]
        public void Data_connector_logs_in_again_for_a_stale_token_and_answers_news_search_screens_and_quotes()
        {
            AnonymousLogin.token = "stale";
            string[] times = Data(ServerUrl.NEWS_URL + "/-1/-1")["data"]["headlines"].Select(h => (string)h["update_time"]).ToArray();
            Assert.NotEqual("stale", AnonymousLogin.token);
            Assert.Equal(times.OrderByDescending(t => t), times);
            Func<string[]> watched = () => Data(ServerUrl.NEWS_URL_WATCHLIST + "/-1/-1")["data"]["headlines"].Select(h => (string)h["story_id"]).ToArray();
            Assert.DoesNotContain("N103", watched());
            Assert.Equal("SUCCESS", (string)Data(ServerUrl.ADD_BULK_INSTRUMENTS_URL, "watchlist_name=&instruments=1002")["status"]);
            Assert.Contains("N103", watched());

            Assert.Equal("INFOSYS LIMITED", (string)((JArray)Data(ServerUrl.SEARCH_INSTRUMENT_URL + "/infy/all/all/IN")).Single()["company_name"]);
            live.Backend.Store.Trade(Scrip("1594"), Scrip("1594").Close);
            string screen = "aggregate=&aggregate_col=&column=pe ,roe, exchange_segment&country=in&where=( pe > 30 %26%26 roe >= 20) || ( dividend_yield > 3)";
            Func<string[]> screened = () => Data(ServerUrl.STOCKSEARCH_URL, screen)["data"].Select(r => (string)r["id"]).ToArray();
            Assert.Equal(new[] { "1001" }, screened());
            live.Backend.Store.Trade(Scrip("1594"), 1950);
            Assert.Equal(new[] { "1001", "1005" }, screened());
            Assert.Equal(2, Data(ServerUrl.STOCK_COMPARE_URL + "/1001,1005")["data"].Count());
            JToken quote = Data(ServerUrl.GET_STOCKQUOTE_BY_RIC + "INFY.NS");
            Assert.Equal(1950, (double)quote["data"]["last_price"]);
            Assert.Equal(Math.Round(1950 / 63.4, 2), (double)quote["data"]["peRatio"]);
        }

        [Fact]
        public void Data_connector_markets_and_institutional_flows_through_their_implementations()
        {
            var markets = live.Await<Tuple<ObservableCollection<IndexMarketModel>, int>>(done => new TRKDGMImplementation().GetGlobalMarketData((index, commodity, currency, code, message) => done(Tuple.Create(index, code))));
            Assert.Equal(1, markets.Item2);
            Assert.NotEmpty(markets.Item1);
            var fii = live.Await<ObservableCollection<FiiDiiModel>>(done => new TRKDFiiDiiImplementation().GetFiiData(done));
            Assert.Equal(1, fii.Item2);
            Assert.Equal(10, fii.Item1.Count);
            Assert.All(fii.Item1, day => Assert.Equal(Math.Round(day.eqGrossPurchase - day.eqGrossSales, 2), day.EqNetpurchaseSales, 2));
        }

        [Fact]
        public void Data_server_research_reports_page_by_arrival_and_news_filters_change()
        {
            JArray all = (JArray)Data(ServerUrl.REPORTS_URL + "/-1/-1/all")["data"];
            Assert.Equal(4, all.Count);
            JToken older = Data(ServerUrl.REPORTS_URL + "/-1/" + all[1]["arrivalDate"] + "/all");
            Assert.Equal(new[] { (string)all[2]["id"], (string)all[3]["id"] }, older["data"].Select(r => (string)r["id"]));
            Assert.Equal("R201", (string)Data(ServerUrl.REPORTS_FOR_STOCK + "/1001/-1/-1/all")["data"].Single()["id"]);
            Assert.StartsWith("%PDF", Page(ServerUrl.REPORTS_FILE_URL + "/" + all[0]["document_id"] + "/" + all[0]["document_name"] + "/" + AnonymousLogin.token));

            Func<string, string, string, JToken> save = (url, id, name) => Data(url, Newtonsoft.Json.JsonConvert.SerializeObject(new CustomNewsFilterModel
            {
                id = id, name = name, filter = new List<NewsSearchModel> { new NewsSearchModel { text = "Banking", selectedPosition = "AND", newsTopicModel = new NewsTopicModel { Code = "BNK" } } }
            }, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore }));
            CustomNewsFilterModel tech = Data(ServerUrl.GET_FILTERS)["data"].Single().ToObject<CustomNewsFilterModel>();
            Assert.Equal(new[] { "TEC", "RES" }, tech.filter.Select(f => f.newsTopicModel.Code));
            string id = (string)save(ServerUrl.ADD_FILTER, null, "Banks")["data"]["id"];
            Assert.Equal(400, (int)save(ServerUrl.EDIT_FILTER, id, "tech RESULTS")["code"]);
            Assert.Equal("SUCCESS", (string)save(ServerUrl.EDIT_FILTER, id, "Banks and results")["status"]);
            Assert.Equal("SUCCESS", (string)Data(ServerUrl.DELETE_FILTER + "/1")["status"]);
            CustomNewsFilterModel left = Data(ServerUrl.GET_FILTERS)["data"].Single().ToObject<CustomNewsFilterModel>();
            Assert.Equal("Banks and results", left.name);
            Assert.Equal("BNK", left.filter.Single().newsTopicModel.Code);
            Assert.Contains(Data(ServerUrl.GET_ALL_TOPICS)["data"], t => (string)t["Code"] == "BNK");

            Func<string, NewsSearchModel[], string[]> search = (topic, terms) =>
            {
                terms[0].newsTopicModel = new NewsTopicModel { Code = topic };
                JToken found = live.Await<object>(done => { NetworkManager.GetDataThirdParty(ServerUrl.SEARCH_NEWS_BY_FILTER, new[] { "-1", "-1" }, Newtonsoft.Json.JsonConvert.SerializeObject(terms), done); }) as JToken;
                Assert.True(found?["data"]?["headlines"] != null, found?.ToString());
                return found["data"]["headlines"].Select(h => (string)h["story_id"]).OrderBy(x => x).ToArray();
            };
            Assert.Equal(new[] { "N102", "N104" }, search("BNK", new[] { new NewsSearchModel { text = "Banking", selectedPosition = "AND" }, new NewsSearchModel { text = "monsoon", isFreeText = true, selectedPosition = "OR" } }));
            Assert.Equal(new[] { "N101" }, search("RES", new[] { new NewsSearchModel { text = "Results", selectedPosition = "AND" }, new NewsSearchModel { text = "margins", isFreeText = true, selectedPosition = "NOT" } }));
        }

        [Fact]
        public void Theme_basket_bought_viewed_adjusted_rebalanced_and_sold()
        {
            Assert.Equal(2, Content(ServerUrl.GetAllBasket)["data"].Count());
            Assert.Equal(new[] { "1001", "1005" }, Content(ServerUrl.GetBasketDeatil, "basket_id=1")["data"].Select(m => (string)m["ins_id"]));
            JArray chart = (JArray)Content(ServerUrl.GetBasketBenchmarkData, "basket_id=&type=index&name=NIFTY&date=" + DateTime.Today.AddDays(-10).ToString("dd MMM, yyyy", CultureInfo.InvariantCulture) + "&yearlydataflag=True")["data"];
            Assert.Equal(11, chart.Count);
            Assert.Equal(100, (double)chart[0]["value"]);

            string tx = (string)Data(ServerUrl.BuyBasket, "{\"basket_id\":\"1\",\"ins_id\":[null,null],\"percent_weight\":[60,40],\"qty\":[3,4],\"price\":[4000,1800]}")["data"]["transaction_id"];
            Func<JToken> held = () => Data(ServerUrl.GetPortfolio)["data"]["basket_data"].SingleOrDefault(b => (string)b["transaction_id"] == tx);
            server::TradeServer.Scrip tcs = Scrip("11536"), infy = Scrip("1594");
            Assert.Equal((3 * tcs.Ltp + 4 * infy.Ltp).ToString("F2", CultureInfo.InvariantCulture), (string)held()["current"]);
            Assert.Equal(new[] { "3", "4" }, Data(ServerUrl.GetPortfolioDetail + "/" + tx + "/1")["data"]["data1"]["basket_quote"].Select(q => (string)q["quantity"]));

            JArray trades = (JArray)Data(ServerUrl.AdjustBasket + "/" + tx + "/1/40000")["data"];
            JObject rebalance = new JObject
            {
                ["basket_id"] = "1", ["tr_id"] = tx, ["ins_id"] = new JArray(trades.Select(t => t["ins_id"])), ["tr_type"] = new JArray(trades.Select(t => t["transection_type"])),
                ["qty"] = new JArray(trades.Select(t => (int)t["new_qty"]))
            };
            Assert.Equal(200, (int)Data(ServerUrl.BasketRelabance, rebalance.ToString())["code"]);
            Assert.Equal((int)(40000 * 0.6 / tcs.Ltp), (int)Data(ServerUrl.GetPortfolioDetail + "/" + tx + "/1")["data"]["data1"]["basket_quote"][0]["quantity"]);
            Assert.Equal(200, (int)Data(ServerUrl.SellBasket + "/0/" + tx)["code"]);
            Assert.Null(held());
            JToken compare = Data(ServerUrl.GetCompareValues + "/1/SENSEX/index");
            Assert.NotEqual((string)compare["data"]["compair"]["data1"]["basket90"], (string)compare["data"]["compair"]["data2"]["basket90"]);
        }

        [Fact]
        public void Chart_server_computes_the_asked_indicators_over_the_range()
        {
            string request = "{\"instrument_id\":\"RELIANCE\",\"duration\":\"M\",\"style\":\"Candle\",\"lastdate\":\"2024-01-01\",\"indicators\":{\"SMA\":{\"type\":\"4\",\"period\":\"5\"},\"BB\":{\"period\":\"20\",\"deviation\":\"2.0\"}}}";
            JToken chart = live.Await<JObject>(done => NetworkManager.GetData(ServerUrl.ChartServerURL + "report/getindicatorsforprotrade/", request, o => done((JObject)o)))["data"];
            double[] close = chart["closepricearray"].Select(p => (double)p[1]).ToArray();
            Assert.Equal(30, close.Length);
            Assert.Equal(Scrip("2885").Ltp, close.Last());
            Assert.Equal(Math.Round(close.Skip(25).Average(), 2), (double)chart["sma"].Last()[1]);
            Assert.True((double)chart["bb"]["ub"].Last()[1] > (double)chart["bb"]["lb"].Last()[1]);
        }

        [Fact]
        public void Admin_server_maintenance_mailbox_queries_tpin_and_registration_through_their_services()
        {
            live.LogIn();
            Assert.Equal(1, live.Await<string>(done => new UserDetailRest().GetAccessToken(done)).Item2);
            Dictionary<string, string> paused = live.Await<Dictionary<string, string>>(done => new AdminUtilRest().IsUnderMaintenance("FW", "CUR", "", done)).Item1;
            Assert.NotEmpty(paused);

            string today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            Func<int> queries = () =>
            {
                var mail = live.Await<ObservableCollection<MailBoxModel>>(done => new MailBoxRest().MailBoxRequest(today, today, done));
                Assert.Equal(1, mail.Item2);
                return mail.Item1.Count(m => m.Message.StartsWith("Query Q"));
            };
            int before = queries();
            var sent = live.Await<Tuple<string, int>>(done => RestClient.Instance.GetMyQueryService().SendUserDetails(new JObject { ["userid"] = "TEST1", ["accountid"] = "TEST1", ["query"] = "Pay-in not shown" }, (m, c) => done(Tuple.Create(m, c))));
            Assert.Equal(1, sent.Item2);
            Assert.Equal(before + 1, queries());

            Assert.Equal("1", live.Await<string>(done => new TpinRest().ValidateTPin("1234", done)));
            Assert.NotEqual("1", live.Await<string>(done => new TpinRest().ValidateTPin("12345", done)));

            Assert.Equal(2, live.Await<ObservableCollection<ProductTypeModel>>(done => RestClient.Instance.GetOpenAccountServices().ProductType(done)).Item1.Count);
            string applicant = "{\"name\":\"New One\",\"mobile\":\"9000000009\",\"email\":\"new1@mail.example\"}";
            Assert.Equal("SUCCESS", (string)Admin(ServerUrl.OpenAccountPRONorriVan, applicant)["data"]["status"]);
            Assert.Equal("FAILURE", (string)Admin(ServerUrl.OpenAccountPRONorriVan, applicant)["data"]["status"]);
        }

        [Fact]
        public void Sso_page_shows_the_session_users_holdings_and_back_office_reads_demat_rows()
        {
            live.LogIn();
            SSOCustomWebViewModel sso = new SSOCustomWebViewModel(ServerUrl.WebDPHoldingsURL);
            string url = live.Await<string>(done => { sso.LoadDataHandler += u => done(u); sso.GetWebViewCommand.Execute(null); });
            Assert.True(sso.IsWebViewVisible);
            Assert.Contains("INE002A01018: 40 free", Page(url));

            var demat = live.Await<Tuple<int, string, ObservableCollection<BODematDetailModel>>>(done => new BackOfficeRest().GetDematDetails("2024-2025", "1/04/2024",
                DateTime.Today.ToString("d/MM/yyyy", CultureInfo.InvariantCulture), "", "1", "", "TEST1", "0", "UTI-000001", (c, m, rows) => done(Tuple.Create(c, m, rows))));
            Assert.Equal(1, demat.Item1);
            Assert.NotEmpty(demat.Item3);
        }

        [Fact]
        public void Pre_login_feeds_answer_the_exchange_asked()
        {
            IPreLoginService accord = PreLoginRest.GetInstance();
            var bse = live.Await<ObservableCollection<PLScripModel>>(done => accord.GetIndicesData("BSE", done));
            Assert.Equal(1, bse.Item2);
            Assert.Equal("SENSEX", bse.Item1.Single().TradingSymbol);
            Assert.Equal(4, live.Await<ObservableCollection<PreLoginNewsModel>>(done => accord.GetPreNews(done)).Item1.Count);
            live.Backend.Store.Trade(Scrip("2885"), Scrip("2885").Close + 12);
            var members = live.Await<ObservableCollection<MarketOverviewModel>>(done => new ACCORDMOImplementation().GetIndexConstituentData("", "NSE", done));
            Assert.Equal(5, members.Item1.Count);
            Assert.Equal(12, (double)members.Item1.Single(m => m.scripToken == "2885").netChange, 2);
        }
    }
}

extern alias server;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// The desktop's theme investing and its scanners and recommendations dashboard: a basket from
    /// the list bought through its detail, a bought basket's portfolio and its stocks, against the
    /// stand-in's seed baskets.
    /// </summary>
    public class BasketPortfolioJobTests
    {
        // The seed's first basket and its stocks (scrip, weight).
        static (JObject Basket, (server::TradeServer.Scrip S, double W)[] Stocks) Basket(AppRun app)
        {
            lock (app.Backend.Store.Sync)
            {
                var basket = (JObject)app.Backend.Store.Seed["baskets"][0];
                return (basket, basket["stocks"].Select(m => (app.Backend.Store.Find((string)m["exch"], (string)m["token"]), (double)m["weight"])).ToArray());
            }
        }

        // A call on the stand-in's theme server with an access token, as the app makes it.
        static string Theme(AppRun app, string path, string body)
        {
            string key;
            lock (app.Backend.Store.Sync)
            {
                key = (string)app.Backend.Store.Seed["apiKeys"]["trkd"];
            }
            string token = (string)JObject.Parse(Task.Run(() => app.Backend.Send("TRKDConnect/api/auth/getAccessToken", "", "API_KEY", key)).Result.Text)["data"]["token"];
            return Task.Run(() => app.Backend.Send("TRKDConnect/" + path, body, "Authorization", "Bearer " + token, "Content-Type", "application/json")).Result.Text;
        }

        [Fact]
        public void BasketBoughtFromItsDetailOrdersEachStocksShareOfTheMinimumAndIsRecorded()
        {
            using (var app = DesktopMenuJobTests.Open("Basket"))
            {
                var (basket, stocks) = Basket(app);
                JobSteps.Waits(app, "1. " + basket["name"] + " | " + basket["description"] + " | ");
                string detail = JobSteps.Shows(app, "row 1", "Invest now");
                Assert.All(stocks, m => Assert.Contains(m.S.Name + " | NSE | " + m.W.ToString("N2") + " | % | " + m.S.Ltp.ToString("N2"), detail));
                int[] qty = stocks.Select(m => (int)((double)basket["minInvestment"] * m.W / 100 / m.S.Ltp)).ToArray();
                string invest = JobSteps.Shows(app, "tap Invest now", stocks[1].S.Tsym + " | amount");
                Assert.Contains("AmountEntry: \"" + basket["minInvestment"] + "\"", invest);
                Assert.Contains(stocks[0].S.Tsym + " | amount | : | " + (qty[0] * stocks[0].S.Ltp).ToString("N2") + " | Quantity | - | " + qty[0] + " |", invest);
                Assert.Contains("TotalLbl: " + stocks.Select((m, i) => qty[i] * m.S.Ltp).Sum().ToString("N2"), invest);
                JobSteps.Shows(app, "tap BuyButton", "placeOrderButton: REVIEW BUY ORDER");
                app.Do("tap placeOrderButton");
                Assert.DoesNotContain("-- popup", app.Settled(screen => !screen.Contains("-- popup")));

                var orders = app.Backend.Store.Orders;
                Assert.Equal(stocks.Select((m, i) => (m.S.Tsym, "B", "CNC", qty[i], m.S.Ltp)).OrderBy(o => o.Tsym), orders.Select(o => (o.S.Tsym, o.Side, o.Product, o.Qty, o.Price)).OrderBy(o => o.Tsym));
                Assert.Contains("\"name\":\"" + basket["name"] + "\",", Theme(app, "theme/myportfolio", "{}"));
            }
        }

        [Fact]
        public void PortfolioListsABoughtBasketAtCostAndMarketAndItsDetailEachStockAndItsSaleOffersToRetryAFailedQuote()
        {
            using (var app = new AppRun("desktop"))
            {
                var (basket, stocks) = Basket(app);
                Theme(app, "theme/buybasket", "{\"basket_id\":\"" + basket["id"] + "\",\"ins_id\":[\"\",\"\"],\"qty\":[3,5],\"price\":[4000,1800]}");
                JobSteps.LogIn(app);
                app.Do("menu");
                app.Do("tap Portfolio");
                double market = 3 * stocks[0].S.Ltp + 5 * stocks[1].S.Ltp;
                string list = JobSteps.Waits(app, "1. (icon) | " + basket["name"] + " | (T5001) | ");
                Assert.Contains("Value at Cost / Market | 21,000.00 | / | " + market.ToString("N2") + " | ", list);
                Assert.Contains("label Description: " + basket["description"], JobSteps.Shows(app, "row 1", "Portfolio Detail"));
                string detail = JobSteps.Waits(app, stocks[1].S.Name);
                Assert.Contains(stocks[0].S.Name + " | ", detail);
                Assert.Contains(" | Quantity | 3 | Purchase / Current | 12,000.00 | / | " + (3 * stocks[0].S.Ltp).ToString("N2") + " | SELL", detail);

                // The first stock's quotes fail from here on, as for a scrip the server does not know.
                lock (app.Backend.Store.Sync)
                {
                    app.Backend.Store.Scrips.Remove(stocks[0].S);
                }
                JobSteps.Shows(app, "tap bottom_percent", "button BuyButton: SELL");
                JobSteps.Shows(app, "tap BuyButton", "Unable to fetch scrip data.");
                lock (app.Backend.Store.Sync)
                {
                    app.Backend.Store.Scrips.Add(stocks[0].S);
                }
                string order = JobSteps.Shows(app, "tap Try Again", "label stockNameLbl: " + stocks[0].S.Tsym + "\n");
                Assert.Contains("label stockNameLbl: " + stocks[1].S.Tsym + "\n", order);
            }
        }

        [Fact]
        public void ScannersAndRecommendationShowsTheScannerTilesBesideTheBrokersCalls()
        {
            using (var app = DesktopMenuJobTests.Open("Scanners & Recommendation"))
            {
                JObject call;
                lock (app.Backend.Store.Sync)
                {
                    call = (JObject)app.Backend.Store.Seed["researchCalls"][0];
                }
                var scrip = app.Backend.Store.Find((string)call["exch"], (string)call["token"]);
                string shown = JobSteps.Waits(app, "1. " + call["side"] + " " + scrip.Tsym + " @ " + scrip.Close.ToString("N2"));
                Assert.Contains("(DashboardView) \"Scanners & Recommendation\"", shown);
                Assert.Contains("label titleLabel: Scanners\n", shown);
                Assert.Contains("label: Price Shockers\n", shown);
                Assert.Contains("label titleLabel: Research\n", shown);
            }
        }
    }
}

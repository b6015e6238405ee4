using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// Stock detail and chart jobs through the host: a watchlist row's menu opens the phone's
    /// tabbed detail page, the tablet's detail dashboard and the chart, filled from the stand-in.
    /// </summary>
    public class StockDetailJobTests
    {
        const string ChartPoints = @"web chartView: file chart.html setChartData\(\{wholeObject: \{time_series: \[\[""\d\d:\d\d:\d\d"", [\d.]+, [\d.]+, [\d.]+, [\d.]+\], \.\. \d+ items \.\., ";

        [Fact]
        public void PhoneDetailShowsQuoteDepthAndSecurityInfo()
        {
            using (var app = new AppRun())
            {
                WatchlistJobTests.OpenMarketWatch(app);
                app.Do("row 1");
                app.Do("row 1 Detail");
                string quote = app.Do("wait 52W High");
                Assert.Contains("== MainPage > StockDetailLazyLoadPage (StockDetailTopView) \"RELIANCE-EQ\" ==", quote);
                Assert.Contains("label Price_s: 2,900.00", quote);
                Assert.Contains("label TitleLabel: 52W High\n", quote);
                app.Do("tap DEPTH");
                string depth = app.Do("wait 5. 25");
                Assert.Contains("label UpperCircuit: 3190.00", depth);
                Assert.Contains("1. 27 | 1 | 2899.95 | 2900.05 | 45 | 1", depth);
                Assert.Contains("5. 25 | 8 | 2899.75 | 2900.25 | 43 | 8", depth);
                app.Do("tap INFO");
                string info = app.Do("wait Lower Circuit |");
                Assert.Contains("1. Symbol | RELIANCE-EQ | Series | EQ", info);
                Assert.Contains("4. Upper Circuit | 3190.00 | Lower Circuit | 2610.00", info);
                Assert.Contains("== MainPage > PageWithFooter (WatchlistView)", app.Do("back", "== MainPage > PageWithFooter (WatchlistView)"));
            }
        }

        [Fact]
        public void ToolbarSearchAddsAHitToTheDefaultListAndOpensTheDetailOfAnother()
        {
            using (var app = new AppRun())
            {
                WatchlistJobTests.OpenMarketWatch(app);
                app.Do("tap SearchbarItem");
                app.Do("type searchBarEntry SBIN");
                string future = "3. " + app.Backend.Store.Find("NFO", "35011").Tsym + " | NFO | STATE BANK OF INDIA";
                Assert.Contains(future, app.Do("wait " + future, future));
                app.Do("row 3 addStockBtn");
                app.Do("row 1");
                app.Do("tap detailButton");
                Assert.Contains("== MainPage > StockDetailLazyLoadPage (StockDetailTopView) \"SBIN-EQ\" ==", app.Do("wait Price_s", "== MainPage > StockDetailLazyLoadPage (StockDetailTopView) \"SBIN-EQ\" =="));
                Assert.Contains("toast: Scrip is added successfully to watchlist \"Default\"", app.Text);
                lock (app.Backend.Store.Sync)
                {
                    Assert.Equal(5, app.Backend.Store.Users["TEST1"].Watchlist("Default").Count);
                }
            }
        }

        [Fact]
        public void TabletHomeWatchlistOpensTheDetailDashboard()
        {
            using (var app = new AppRun("tablet"))
            {
                app.LogIn();
                app.Do("wait RELIANCE-EQ");
                app.Do("row 1");
                app.Do("row 1 Detail");
                string detail = app.Do("wait 9. Upper Circuit");
                Assert.Contains("== MainPage > StockDetailPage (DashboardView) \"RELIANCE-EQ\" ==", detail);
                foreach (string shown in new[] { "label titleLabel: Quote", "label titleLabel: Market Depth", "label TotalBuy: 105", "1. 27 | 1 | 2899.95 | 2900.05 | 45 | 1",
                    "label titleLabel: Scrip Info", "9. Upper Circuit | 3190.00 | Lower Circuit | 2610.00", "button btn_buy: BUY" })
                {
                    Assert.Contains(shown, detail);
                }
                Assert.Matches(ChartPoints, app.Do("wait setChartData"));
            }
        }

        [Fact]
        public void ChartShowsTheStandInsIntradayPoints()
        {
            using (var app = new AppRun())
            {
                WatchlistJobTests.OpenMarketWatch(app);
                app.Do("row 2");
                Assert.Contains("label customHeaderLbl: SBIN-EQ", app.Do("row 2 Chart", "label customHeaderLbl: SBIN-EQ"));
                Assert.Matches(ChartPoints, app.Do("wait setChartData"));
            }
        }
    }
}

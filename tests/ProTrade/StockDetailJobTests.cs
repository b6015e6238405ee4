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
                string quote = app.Do("row 1 Detail");
                Assert.Contains("== MainPage > StockDetailLazyLoadPage (StockDetailTopView) \"RELIANCE-EQ\" ==", quote);
                Assert.Contains("label Price_s: 2,900.00", quote);
                Assert.Contains("label TitleLabel: 52W High\n", quote);
                string depth = app.Do("tap DEPTH");
                Assert.Contains("label UpperCircuit: 3190.00", depth);
                Assert.Contains("1. 27 | 1 | 2899.95 | 2900.05 | 45 | 1", depth);
                Assert.Contains("5. 25 | 8 | 2899.75 | 2900.25 | 43 | 8", depth);
                string info = app.Do("tap INFO");
                Assert.Contains("1. Symbol | RELIANCE-EQ | Series | EQ", info);
                Assert.Contains("4. Upper Circuit | 3190.00 | Lower Circuit | 2610.00", info);
                Assert.Contains("== MainPage > PageWithFooter (WatchlistView)", app.Do("back"));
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
                string detail = app.Do("row 1 Detail");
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
                Assert.Contains("label customHeaderLbl: SBIN-EQ", app.Do("row 2 Chart"));
                Assert.Matches(ChartPoints, app.Do("wait setChartData"));
            }
        }
    }
}

using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Tests.ProTrade
{
    public class DPHoldingsTests
    {
        [Fact]
        public void DPHoldingsArePledgedAndReleasedPerSegmentUnlessTheSegmentIsPaused()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap DP Holdings");
                app.Do("wait RELIANCE | 40");
                app.Do("row 1");
                app.Do("tap DPHoldingdropdownButton");
                string paused = app.Do("row 5", "button submitBtn (disabled)");
                Assert.Contains("toast: Pledging for currency is paused for settlement", paused);
                Assert.Contains("button submitBtn (disabled)", paused);
                app.Do("tap DPHoldingdropdownButton");
                app.Do("row 4");
                app.Do("type \"Enter quantity\" 5");
                Assert.Contains("toast: Item blocked successfully", app.Do("tap submitBtn", "toast: Item blocked successfully"));

                app.Do("menu");
                app.Do("tap DP Holdings");
                Assert.Contains("1. RELIANCE | 35 | 40 | CASH: | 0 | FO: | 5 | CUR: | 0", app.Do("wait FO: | 5", "1. RELIANCE | 35 | 40 | CASH: | 0 | FO: | 5 | CUR: | 0"));
                app.Do("tap Release");
                app.Do("wait 2");
                app.Do("row 1");
                app.Do("tap DPHoldingdropdownButton");
                Assert.Contains("FreeLabel: Blocked quantity\nlabel: 5", app.Do("row 4", "Blocked quantity").Replace("\r", ""));
                app.Do("type \"Enter quantity\" 2");
                Assert.Contains("toast: Item released successfully", app.Do("tap submitBtn", "toast: Item released successfully"));
            }
        }

        [Fact]
        public void CollateralHoldingsListTheDpHoldingsOfTheSegment()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap Collateral Holdings");
                string cash = app.Do("wait RELIANCE-EQ");
                Assert.Contains("1. RELIANCE-EQ | NSE | 40 | 40 | 0", cash);
                Assert.Contains("2. INFY-EQ | NSE | 25 | 25 | 0", cash);
            }
        }

        [Fact]
        public void WebDpHoldingsOpenTheSignOnPageOfTheSessionWhichListsTheHoldings()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap Web DP Holdings");
                var url = Regex.Match(app.Do("wait token="), "BuyingPowerWebView: url (\\S+)").Groups[1].Value;
                Assert.StartsWith(app.Backend.Base + "trade/sso/ssodp?sLoginId=TEST1&sAccountId=TEST11&token=", url);
                var page = Task.Run(() => app.Backend.Send(url.Substring(app.Backend.Base.Length), null)).Result;
                Assert.Equal(200, page.Code);
                Assert.Contains("DP holdings", page.Text);
                Assert.Contains(": 40 free, 0 blocked", page.Text);
            }
        }
    }
}

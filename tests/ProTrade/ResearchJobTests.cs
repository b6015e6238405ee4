using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// The broker's research calls as a phone user reaches them: the home's recommendation tile, the
    /// research page it opens with a tab per category, a call's menu that opens the order ticket.
    /// </summary>
    public class ResearchJobTests
    {
        [Fact]
        public void HomeTileListsTheCallsAndOpensThemByCategoryWhereACallsBuyOpensTheOrderTicket()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                JObject[] calls;
                lock (app.Backend.Store.Sync)
                {
                    calls = app.Backend.Store.Seed["researchCalls"].Cast<JObject>().ToArray();
                }
                string[] subjects = calls.Select(c => (string)c["side"] + " " + app.Backend.Store.Scrips.First(s => s.Token == (string)c["token"] && s.Exch == (string)c["exch"]).Tsym + " @ ").ToArray();
                string tile = app.Do("wait " + subjects[0].Trim());
                Assert.All(subjects, subject => Assert.Contains("label: " + subject, tile));
                app.Do("tap TableLayout");
                string research = app.Settled(screen => calls.GroupBy(c => (string)c["category"]).All(category => screen.Contains("button: " + category.Key.ToUpperInvariant() + " (" + category.Count() + ")\n")) && screen.Contains("  1. "));
                foreach (var category in calls.GroupBy(c => (string)c["category"]))
                {
                    Assert.Contains("button: " + category.Key.ToUpperInvariant() + " (" + category.Count() + ")\n", research);
                }
                var first = calls.First();
                var scrip = app.Backend.Store.Scrips.First(s => s.Exch == (string)first["exch"] && s.Token == (string)first["token"]);
                Assert.Contains("  1. " + (string)first["side"] + " " + scrip.Tsym + " @ " + scrip.Close.ToString("N2") + " | ", research);
                Assert.Contains(" | " + scrip.Round(scrip.Close * (1 + (double)first["target"] / 100)).ToString("N2") + " | ", research);

                Assert.Contains(" | Buy | ", app.Do("row 1", " | Buy | "));
                string ticket = app.Do("tap Buy", "label symbol: " + scrip.Tsym + "\n");
                Assert.Contains("(PlaceOrderWidget)", ticket);
                Assert.Contains("label symbol: " + scrip.Tsym + "\n", ticket);

                app.Do("back");
                app.Do("tap INTRADAY");
                var only = calls.Single(c => (string)c["category"] == "intraday");
                string listed = "  1. " + (string)only["side"] + " " + app.Backend.Store.Scrips.First(s => s.Token == (string)only["token"] && s.Exch == (string)only["exch"]).Tsym + " @ ";
                string intraday = app.Settled(screen => screen.Contains(listed) && !screen.Contains("  2. "));
                Assert.Contains(listed, intraday);
                Assert.DoesNotContain("  2. ", intraday);
            }
        }
    }
}

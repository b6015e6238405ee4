using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// The desktop's menu items that phone and tablet drop: research reports, the broker's links,
    /// about and exchange information, against the stand-in's seed.
    /// </summary>
    public class DesktopMenuJobTests
    {
        internal static AppRun Open(string item)
        {
            var app = new AppRun("desktop");
            JobSteps.LogIn(app);
            app.Do("menu");
            app.Do("tap " + item);
            return app;
        }

        [Fact]
        public void ReportsListNewestFirstWithTheFirstOpenAndTheWatchlistTabHoldsTheWatchedScripsOnly()
        {
            using (var app = Open("Reports"))
            {
                JObject[] reports;
                string[] watched;
                lock (app.Backend.Store.Sync)
                {
                    var seed = app.Backend.Store.Seed;
                    reports = seed["reports"].Cast<JObject>().OrderByDescending(r => (double)r["hours"]).ToArray();
                    watched = seed["instruments"].Where(i => seed["dataWatchlist"].Any(id => (string)id == (string)i["id"]))
                        .Select(i => app.Backend.Store.Scrips.First(s => s.Exch == (string)i["exch"] && s.Token == (string)i["token"]).Symbol).ToArray();
                }
                string global = app.Settled(screen => screen.Contains("  " + reports.Length + ". ") && screen.Contains("dtlWebView: url"));
                for (int i = 0; i < reports.Length; i++)
                {
                    Assert.Contains("  " + (i + 1) + ". " + reports[i]["heading"] + " | ", global);
                }
                Assert.Contains("label dtlHeadingLbl: " + reports[0]["heading"] + "\n", global);
                Assert.Contains("url=" + app.Backend.Base + "finspotdataserver//researchreport/downloadfile/D" + reports[0]["id"] + "/" + reports[0]["symbol"] + "_" + reports[0]["id"] + ".pdf/", global);
                Assert.Contains("button prvBtn: < Prev", JobSteps.Shows(app, "row 2", "dtlHeadingLbl: " + reports[1]["heading"]));

                var mine = reports.Where(r => watched.Contains((string)r["symbol"])).ToArray();
                app.Do("tap WATCHLIST");
                string watchlist = app.Settled(screen => screen.Contains("  " + mine.Length + ". ") && !screen.Contains("  " + (mine.Length + 1) + ". "));
                Assert.DoesNotContain("  " + (mine.Length + 1) + ". ", watchlist);
                for (int i = 0; i < mine.Length; i++)
                {
                    Assert.Contains("  " + (i + 1) + ". " + mine[i]["heading"] + " | ", watchlist);
                }
            }
        }

        [Fact]
        public void ContactUsAndHelpOpenTheBrokersPagesInTheBrowser()
        {
            using (var app = Open("Contact Us"))
            {
                Assert.Contains("browser: https://www.broker.example/contact-us\n", app.Text.Replace("\r", ""));
                app.Do("menu");
                Assert.Contains("browser: https://www.broker.example/faq\n", app.Do("tap Help").Replace("\r", ""));
            }
        }

        [Fact]
        public void AboutUsNamesTheAppAndItsVersion()
        {
            using (var app = Open("About Us"))
            {
                string about = JobSteps.Waits(app, "aboutUsLbl");
                Assert.Contains("label aboutUsLbl: ProTrade is the mobile trading app of your broker.\n", about);
                Assert.Contains("label VersionLabel: Version ", about);
            }
        }

        [Fact]
        public void ExchangeInformationListsTheExchangesLinksAndTheBrokersRegistrations()
        {
            using (var app = Open("SEBI / Exchange Information"))
            {
                string[] registrations;
                lock (app.Backend.Store.Sync)
                {
                    registrations = ((string)app.Backend.Store.Seed["sebi"]).Split('|');
                }
                string info = JobSteps.Waits(app, "SEBI Registration No");
                foreach (string registration in registrations)
                {
                    string[] parts = registration.Split(':');
                    Assert.Contains(parts[0] + ":  | " + parts[1] + "\n", info);
                }
                Assert.Contains("browser: https://www.nseindia.com/\n", app.Do("row NSE").Replace("\r", ""));
            }
        }
    }
}

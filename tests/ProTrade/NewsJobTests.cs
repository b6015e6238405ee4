using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// News as a phone user reaches it: the toolbar's news button, the filter bar, a headline's story.
    /// </summary>
    public class NewsJobTests
    {
        [Fact]
        public void NewsButtonListsTheLatestHeadlinesUnderTheFilterBarAndAHeadlineOpensItsStory()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                app.Do("tap NewsIcon");
                JObject[] latest;
                lock (app.Backend.Store.Sync)
                {
                    latest = app.Backend.Store.Seed["news"].Cast<JObject>().OrderByDescending(n => (double)n["minutes"]).ToArray();
                }
                string filter = (string)app.Backend.Store.Seed["newsFilters"][0]["name"];
                string saved = "button: " + filter + "\n";
                app.Do("wait Global");
                string news = app.Settled(s => s.Contains(saved) && s.Contains("  " + latest.Length + ". "));
                Assert.Contains("button: Global\n", news);
                Assert.Contains(saved, news);
                for (int i = 0; i < latest.Length; i++)
                {
                    Assert.Contains("  " + (i + 1) + ". " + (string)latest[i]["headline"] + " | ", news);
                }

                Assert.Contains("browser: " + app.Backend.Base + "pronorrivan/story/" + (string)latest[1]["id"] + "\n", app.Do("row 2"));

                // The saved filter's terms show as chips joined by AND, and only news carrying every topic is listed.
                JObject[] both = latest.Where(n => n["topics"].Any(t => (string)t == "TEC") && n["topics"].Any(t => (string)t == "RES")).ToArray();
                Assert.NotEmpty(both);
                Assert.True(both.Length < latest.Length);
                app.Do("tap " + filter, "label notesEntry: Results\n");
                string filtered = app.Settled(s => s.Contains("  " + both.Length + ". ") && !s.Contains("  " + (both.Length + 1) + ". "));
                Assert.Contains("label notesEntry: Information Technology\nbutton andOrBtn (disabled): AND\nlabel notesEntry: Results\n", filtered);
                Assert.DoesNotContain("  " + (both.Length + 1) + ". ", filtered);
                for (int i = 0; i < both.Length; i++)
                {
                    Assert.Contains("  " + (i + 1) + ". " + (string)both[i]["headline"] + " | ", filtered);
                }
            }
        }

        [Fact]
        public void ATopicPickedInTheFilterBarNarrowsTheNewsAndSavesAsANamedFilter()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                app.Do("tap NewsIcon");
                app.Do("wait Global");
                app.Do("tap addFilterBtn");
                Assert.Contains(". Banking\n", app.Do("type defaultEntry Banking", ". Banking\n"));
                app.Do("row Banking");
                app.Do("tap searchBtn");
                ILookup<bool, string> rows;
                lock (app.Backend.Store.Sync)
                {
                    rows = app.Backend.Store.Seed["news"].ToLookup(item => item["topics"].Any(t => (string)t == "BNK"), item => ". " + (string)item["headline"] + " | ");
                }
                string banks = app.Settled(screen => rows[false].All(other => !screen.Contains(other)) && rows[true].All(screen.Contains));
                lock (app.Backend.Store.Sync)
                {
                    foreach (JObject item in app.Backend.Store.Seed["news"])
                    {
                        Assert.Equal(item["topics"].Any(t => (string)t == "BNK"), banks.Contains(". " + (string)item["headline"] + " | "));
                    }
                }

                // A filter's name is one word of letters starting with a capital.
                app.Do("tap saveBtn");
                app.Do("type entry Banks only");
                Assert.Contains("toast: Please enter valid name", app.Do("tap saveBtn", "toast: Please enter valid name"));
                app.Do("type entry Banks");
                Assert.Contains("button: Banks\n", app.Do("tap saveBtn", "button: Banks\n"));
            }
        }

        [Fact]
        public void StockDetailOnATabletListsTheStocksOwnNewsAndOpensAStory()
        {
            using (var app = new AppRun("tablet"))
            {
                app.LogIn();
                app.Do("tap SearchbarItem");
                app.Do("type searchBarEntry TCS");
                app.Do("wait TCS-EQ");
                app.Do("row TCS-EQ");
                app.Do("tap detailButton");
                string headline = (string)app.Backend.Store.Seed["news"].First(n => n["symbols"].Any(x => (string)x == "TCS"))["headline"];
                string detail = app.Do("wait label: NEWS", ". " + headline + " | ");
                string news = detail.Substring(detail.IndexOf("label: NEWS", System.StringComparison.Ordinal));
                lock (app.Backend.Store.Sync)
                {
                    foreach (JObject item in app.Backend.Store.Seed["news"])
                    {
                        Assert.Equal(item["symbols"].Any(x => (string)x == "TCS"), news.Contains(". " + (string)item["headline"] + " | "));
                    }
                }

                app.Do("row " + headline);
                Assert.Contains("-- popup NewsPopup --", app.Do("wait web dtlWebView: body", "-- popup NewsPopup --"));
                Assert.Contains("label headingNew: " + headline + "\n", app.Text.Substring(app.Text.LastIndexOf("-- popup NewsPopup --", System.StringComparison.Ordinal)));
            }
        }
    }
}

using System.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// The stock screener form of the desktop's Stocks page, filled from the stand-in's field list and searched, and a found stock opened.
    /// </summary>
    public class StockSearchJobTests
    {
        [Fact]
        public void AFilterPicksAServerFieldComparesItWithTheNextFieldOfItsUnitTheSearchListsTheScripsItHoldsForAndARowOpensItsStock()
        {
            using (var app = new AppRun("desktop"))
            {
                var store = app.Backend.Store;
                string risen, symbol;
                lock (store.Sync)
                {
                    foreach (var s in store.Scrips)
                    {
                        s.Ltp = s.Round(s.Open * (s.Symbol == "SBIN" ? 1.01 : 0.99));
                    }
                    risen = store.Scrips.First(s => s.Symbol == "SBIN").Name;
                    symbol = store.Scrips.First(s => s.Symbol == "SBIN" && s.Seg == "nse_cm").Tsym;
                }
                app.LogIn();
                app.Do("menu");
                app.Do("tap Stocks");
                app.Do("wait AddFilterBtn");
                app.Do("tap AddFilterBtn");
                string fields = app.Do("wait 52 Week Low");
                Assert.Contains("label: SELECT FIELD\nlist PopupListView:\n  1. Last Price\n  2. Open\n", fields);
                app.Do("row 1");
                string filter = app.Do("wait button: >=");
                Assert.Contains("label:   Last Price\n", filter);
                Assert.Contains("\nbutton: >=\nbutton: Open\n", filter);
                string found = app.Do("tap SearchBtn", "Results Found");
                Assert.Contains("label TopLabel: 1 Results Found\nlist listView:\n  1. " + risen + "\n", found);
                app.Do("row 1");
                Assert.Contains("label customHeaderLbl: " + symbol + "\n", app.Do("wait == MainPage > StockDetailPage", "customHeaderLbl"));
            }
        }

        [Fact]
        public void TheFieldListIsTheServersOnceMoreWhenTheStocksPageShowsAgain()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap Stocks");
                app.Do("wait AddFilterBtn");
                app.Do("menu");
                app.Do("tap Market Watch");
                app.Do("menu");
                app.Do("tap Stocks");
                app.Do("wait AddFilterBtn");
                app.Do("tap AddFilterBtn");
                string fields = app.Do("wait 52 Week Low");
                Assert.Contains("label: SELECT FIELD\nlist PopupListView:\n  1. Last Price\n  2. Open\n", fields);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(fields, ". Last Price\n"));
            }
        }
    }
}

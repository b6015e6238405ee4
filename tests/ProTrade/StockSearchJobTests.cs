using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// The stock screener form of the desktop's Stocks page, filled from the stand-in's field list.
    /// </summary>
    public class StockSearchJobTests
    {
        [Fact]
        public void AFilterPicksAServerFieldAndComparesItWithTheNextFieldOfItsUnit()
        {
            using (var app = new AppRun("desktop"))
            {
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
            }
        }
    }
}

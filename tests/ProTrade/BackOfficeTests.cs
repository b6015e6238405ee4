extern alias server;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests.ProTrade
{
    public class BackOfficeTests
    {
        static readonly DateTime Today = DateTime.Today;
        static readonly int Year = Today.Month > 3 ? Today.Year : Today.Year - 1;

        static AppRun Start(params string[] orders)
        {
            var app = new AppRun("desktop");
            var store = app.Backend.Store;
            foreach (string order in orders)
            {
                string[] o = order.Split(' ');
                store.Submit(new server::TradeServer.Order { Uid = "TEST1", Account = "TEST1", Product = o[0], Side = o[1], PriceType = "MKT", Validity = "DAY", Qty = int.Parse(o[2]), S = store.Find(o[3], o[4]) });
            }
            app.LogIn();
            return app;
        }

        // A report of the form opened from its row, from the start of the financial year to today, once its grid shows the heading.
        static string Report(AppRun app, string row, string heading, string choice = null)
        {
            app.Do("row " + row);
            if (choice != null)
            {
                app.Do("tap headerButton");
                app.Do("row " + choice);
            }
            app.Do("pick " + new DateTime(Year, 4, 2).ToString("dd/MM/yyyy") + " " + Today.ToString("yyyy-MM-dd"));
            app.Do("tap SubmitButton");
            // Each grid cell is a tappable area around its label.
            string shown = app.Do("wait " + heading).Replace("\r", "").Replace("area*\n", "");
            app.Do("back");
            return shown;
        }

        static string Money(double value) => value.ToString("F2", CultureInfo.InvariantCulture);

        [Fact]
        public void AContractNoteOfTheChosenDatesIsDownloadedAfterTheFormRefusesAReversedRange()
        {
            using (var app = Start("CNC B 1 NSE 3045"))
            {
                var store = app.Backend.Store;
                app.Do("menu");
                app.Do("tap Back Office");
                app.Do("row Contract Notes");
                app.Do("pick " + new DateTime(Year, 4, 1).ToString("dd/MM/yyyy") + " " + Today.AddDays(1).ToString("yyyy-MM-dd"));
                Assert.Contains("toast: Please select a start date.", app.Do("tap SubmitButton", "toast: Please select a start date."));
                app.Do("pick " + Today.AddDays(1).ToString("dd/MM/yyyy") + " " + new DateTime(Year, 4, 1).ToString("yyyy-MM-dd"));
                app.Do("pick " + new DateTime(Year, 4, 2).ToString("dd/MM/yyyy") + " " + Today.ToString("yyyy-MM-dd"));
                app.Do("tap SubmitButton");
                string note = "TEST1_" + Today.ToString("yyyyMMdd") + ".pdf";
                app.Do("wait " + note);
                // The note's path keeps only its file name, which the download address takes.
                Assert.Contains("browser: " + app.Backend.Base + "ReportsApi/Download/" + note + "\n", app.Do("row " + note).Replace("\r", ""));
                var pdf = Task.Run(() => app.Backend.Send("ReportsApi/Download/" + note, null)).Result;
                Assert.Equal(200, pdf.Code);
                Assert.Contains("BUY 1 " + store.Find("NSE", "3045").Tsym, pdf.Text);
            }
        }

        [Fact]
        public void AnOlderFinancialYearSetsTheFormToItsFirstDays()
        {
            using (var app = Start())
            {
                app.Do("menu");
                app.Do("tap Back Office");
                app.Do("row Fin Statement");
                app.Do("tap YearDropDownButton");
                int older = Year - 2;
                string form = app.Do("row " + older + "-" + (older + 1), "date picker: ");
                Assert.Contains("date picker: 01/04/" + older + "\nlabel: End date\ndate picker: 02/04/" + older + "\n", form.Replace("\r", ""));
                // A year with no records is an empty result, not a failed one.
                Assert.Contains("Nodatalabel: No Records to Display", app.Do("tap SubmitButton", "No Records"));
            }
        }

        [Fact]
        public void StatementsListTheFundMovesAndTradesOfTheYear()
        {
            using (var app = Start("MIS B 1 NSE 3045"))
            {
                server::TradeServer.Fill fill;
                lock (app.Backend.Store.Sync)
                {
                    fill = app.Backend.Store.Fills.Single();
                }
                app.Do("menu");
                app.Do("tap Fund Transfer");
                app.Do("type TransactionEntry 1500");
                app.Do("tap Submit");
                app.Do("wait FT of 1500.00");
                app.Do("menu");
                app.Do("tap Back Office");

                Assert.Contains("label: 0.00\nlabel: 1500.00\nlabel: 251500.00\nlabel: FT of 1500.00 for CASH done\nlabel: CASH", Report(app, "Fin Statement", "Voucher"));
                string trades = Report(app, "Transaction Statement", "Trade Number");
                Assert.Contains("label: " + fill.O.Id + "\n", trades);
                Assert.Contains("label: " + fill.Id + "\n", trades);
                string bill = Report(app, "Bill Detail", "Booktype");
                Assert.Contains("label: 3045\nlabel: STATE BANK OF INDIA\nlabel: " + Money(fill.Price) + "\nlabel: 1\nlabel: NSE", bill);
            }
        }

        [Fact]
        public void GainAndHoldingReportsShowTheDaysPositionsAndDematRecords()
        {
            using (var app = Start("MIS B 1 NSE 3045", "MIS S 1 NSE 3045", "NRML B 25 NFO 35001"))
            {
                app.Do("menu");
                app.Do("tap Back Office");
                app.Do("row Profit & Loss");
                Assert.Contains("toast: Please select a valid segment.", app.Do("tap SubmitButton", "toast: Please select a valid segment."));
                app.Do("back");

                string gain, isin;
                lock (app.Backend.Store.Sync)
                {
                    isin = app.Backend.Store.Users["TEST1"].Holdings[0].Isin;
                    var fills = app.Backend.Store.Fills;
                    gain = Money(fills[1].Price - fills[0].Price);
                }
                Assert.Contains("label: 3045\nlabel: STATE BANK OF INDIA\nlabel: 1\n", Report(app, "Profit & Loss", "Profit / Loss", "CASH"));
                Assert.Contains("label: " + gain + "\n", Report(app, "Cap Gain Statement", "Spec P/L"));
                Assert.Contains("label: 35001\nlabel: NIFTY\n", Report(app, "Global Derivative Expiry", "Mkt Value"));
                // The form sends the type's place in its list; rows of other types are left out.
                Assert.Contains("Nodatalabel: No Records to Display", Report(app, "Demat Details", "No Records", "RECD FROM CLIENT"));
                string demat = Report(app, "Demat Details", isin, "INTER SETTLEMENT TRANSFER");
                Assert.Contains("label: " + isin + "\n", demat);
                Assert.Contains("label: RELIANCE INDUSTRIES LTD\n", demat);
                Assert.Contains("form10db\\TEST1_" + Today.Year + ".pdf", Report(app, "Form10B", "FILE URL"));
            }
        }
    }
}

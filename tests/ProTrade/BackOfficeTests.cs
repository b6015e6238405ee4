extern alias server;
using System;
using System.Threading.Tasks;
using Xunit;

namespace Tests.ProTrade
{
    public class BackOfficeTests
    {
        [Fact]
        public void AContractNoteOfTheChosenDatesIsDownloadedAfterTheFormRefusesAReversedRange()
        {
            using (var app = new AppRun("desktop"))
            {
                var store = app.Backend.Store;
                store.Submit(new server::TradeServer.Order { Uid = "TEST1", Account = "TEST1", Product = "CNC", Side = "B", PriceType = "MKT", Validity = "DAY", Qty = 1, S = store.Find("NSE", "3045") });
                DateTime today = DateTime.Today;
                int year = today.Month > 3 ? today.Year : today.Year - 1;
                app.LogIn();
                app.Do("menu");
                app.Do("tap Back Office");
                app.Do("row Contract Notes");
                app.Do("pick " + new DateTime(year, 4, 1).ToString("dd/MM/yyyy") + " " + today.AddDays(1).ToString("yyyy-MM-dd"));
                Assert.Contains("toast: Please select a start date.", app.Do("tap SubmitButton"));
                app.Do("pick " + today.AddDays(1).ToString("dd/MM/yyyy") + " " + new DateTime(year, 4, 1).ToString("yyyy-MM-dd"));
                app.Do("pick " + new DateTime(year, 4, 2).ToString("dd/MM/yyyy") + " " + today.ToString("yyyy-MM-dd"));
                app.Do("tap SubmitButton");
                string note = "TEST1_" + today.ToString("yyyyMMdd") + ".pdf";
                app.Do("wait " + note);
                // The note's path keeps only its file name, which the download address takes.
                Assert.Contains("browser: " + app.Backend.Base + "ReportsApi/Download/" + note + "\n", app.Do("row " + note).Replace("\r", ""));
                var pdf = Task.Run(() => app.Backend.Send("ReportsApi/Download/" + note, null)).Result;
                Assert.Equal(200, pdf.Code);
                Assert.Contains("BUY 1 " + store.Find("NSE", "3045").Tsym, pdf.Text);
            }
        }
    }
}

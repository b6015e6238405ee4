using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using global::ProTrade;
using global::ProTrade.Host;
using global::DalvoVio;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    public class BackOfficeGridTests
    {
        static BackOfficeGridTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        static IEnumerable<string> Texts(Element root)
        {
            if (root is Label label && !string.IsNullOrEmpty(label.Text))
            {
                yield return label.Text;
            }
            foreach (Element child in ((IElementController)root).LogicalChildren)
            {
                foreach (string text in Texts(child))
                {
                    yield return text;
                }
            }
        }

        [Fact]
        public void BillReportShowsEveryColumnUnderTheHeaderItsPieceBuildsWithTheRowValues()
        {
            Application.Current = Application.Current ?? new Application();
            Application.Current.Resources["SimplePositiveEnabledButtonStyle"] = new Style(typeof(Button));
            var bill = new BOYearBillModel
            {
                DCREDITDATE = "01-04-2023", CSCRIPCODE = "500325", CSCRIPNAME = "RELIANCE", NCRAMOUNT = "24500.00",
                NCRQUANTITY = "10", NCRRATE = "2450.00", NDRAMOUNT = "0.00", NDRQUANTITY = "0", CEXCHCODE = "BSE",
                CBOOKTYPE = "N", NSETTLEMENT = "2023001"
            };

            var view = new BillDetailView(1, new ObservableCollection<BOYearBillModel> { bill }, "2023", "C1", "01-04-2023", "31-03-2024", "BSE", "N", "F1");
            List<string> texts = Texts(view).ToList();

            foreach (string header in new[] { "Date", "Scrip Code", "Scrip Name", "Cr.Amount", "-Qty", "Rate", "Dr Amount", "+Qty", "Exchange", "Booktype", "Settlement" })
            {
                Assert.Contains(header, texts);
            }
            foreach (string value in new[] { "01-04-2023", "500325", "RELIANCE", "24500.00", "2450.00", "BSE", "2023001" })
            {
                Assert.Contains(value, texts);
            }
        }
    }
}

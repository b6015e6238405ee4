using global::ProTrade;
using global::ProTrade.Host;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    public class SignificantDevelopmentTests
    {
        static SignificantDevelopmentTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        [Fact]
        public void TheDetailShowsTheChosenDevelopmentAndNoneClearsIt()
        {
            var detail = new SignificantDevelopmentDetailPage();
            var development = new SignificantDevelopmentModel { headline = "Board approves buyback", date = "18-12-2026", company_name = "Example Ltd", description = "The board approved a buyback." };

            detail.setData(development);

            Assert.Equal("Board approves buyback", detail.headingLbl.Text);
            Assert.Equal("18-12-2026", detail.dateLbl.Text);
            Assert.Equal("Example Ltd", detail.companyLbl.Text);
            Assert.True(detail.companyLbl.IsVisible);
            Assert.True(detail.btnLayout.IsVisible);

            detail.setData(null);

            Assert.Equal("", detail.headingLbl.Text);
            Assert.Equal("", detail.dateLbl.Text);
            Assert.False(detail.companyLbl.IsVisible);
            Assert.False(detail.btnLayout.IsVisible);
        }
    }
}

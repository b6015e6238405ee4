/*
 * The detail half of SignificantDevelopmentPage: the chosen development's headline, date and
 * company above its description; no model clears it.
 */
namespace ProTrade
{
    public class SignificantDevelopmentDetailPage : DetailView
    {
        public override void setData(WebModel model)
        {
            this.model = model;
            SignificantDevelopmentModel development = model as SignificantDevelopmentModel;
            headingLbl.Text = development?.headline ?? "";
            dateLbl.Text = development?.date ?? "";
            companyLbl.Text = development?.company_name ?? "";
            companyLbl.IsVisible = development != null;
            btnLayout.IsVisible = development != null;
            webView.InitGraph("SignificantDevelopmentDetailPage", Utility.GetHTMLToDisplay("18px", development?.description ?? ""), "Content");
            activityIndicator.IsVisible = false;
        }
    }
}

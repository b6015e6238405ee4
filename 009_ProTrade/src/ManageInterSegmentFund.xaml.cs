/*
 * Configures the shared fund-management view for inter-segment funds. Unlike the other fund pages,
 * it registers no fund-info delegate, and it hides the no-data UI when built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public class ManageInterSegmentFund : ManageFundView
    {
        public ManageInterSegmentFund()
        {
            PageTitle = "Inter Segment Fund";
            RequestSegment = "ISF";

            SetNoDataUIVisible(false, false);
        }
        public override void onAppearing(){
            base.onAppearing();
        }
    }
}

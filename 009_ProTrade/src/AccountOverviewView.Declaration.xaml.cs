using Xamarin.Forms;

namespace ProTrade
{
    public partial class AccountOverviewView : WidgetView
    {
    }
}

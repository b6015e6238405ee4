/*
 * Tab click callback passing the clicked CustomNavigationButtonView together with its
 * CustomTabView.
 */
namespace ProTrade
{
    public interface ICustomTabView
    {
        void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView);
    }
}

/*
 * The FII/DII market widget. MarketHomeView keeps a field of it and MarketOverviewDashboard drops it
 * from the stored layout, so it is never shown.
 */
namespace ProTrade
{
    public class FiiDiiView : WidgetView
    {
    }
}

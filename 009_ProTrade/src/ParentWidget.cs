/*
 * The widget that holds a group of widgets laid out together, shown as one tab of a
 * WidgetViewContainerWithSegment.
 */
namespace ProTrade
{
    public class ParentWidget : WidgetView
    {
    }
}

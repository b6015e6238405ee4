/*
 * A placeholder tab of a segmented widget container: it keeps the tab's config, position and
 * title, and gets the real widget as its content when the tab is first shown.
 */
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public class EmptyWidgetView : WidgetView
    {
        private JObject viewObject;
        private int viewPosition;
        private string viewTitle;

        public void setViewObject(JObject viewObject)
        {
            this.viewObject = viewObject;
        }

        public JObject getViewObject()
        {
            return viewObject;
        }

        public void setViewPosition(int viewPosition)
        {
            this.viewPosition = viewPosition;
        }

        public int getViewPosition()
        {
            return viewPosition;
        }

        public void setViewTitle(string viewTitle)
        {
            this.viewTitle = viewTitle;
        }

        public string getViewTitle()
        {
            return viewTitle;
        }
    }
}

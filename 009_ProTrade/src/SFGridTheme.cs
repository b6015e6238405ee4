/*
 * Grid style of the back-office report grids: header and rows in the app theme's colours.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ProTrade
{
    public class SFGridTheme : DataGridStyle
    {
        public override Color GetHeaderBackgroundColor()
        {
            return UIConstants.Page_Background;
        }

        public override Color GetHeaderForegroundColor()
        {
            return UIConstants.Primary_text;
        }

        public override Color GetRecordBackgroundColor()
        {
            return UIConstants.Accent;
        }

        public override Color GetRecordForegroundColor()
        {
            return UIConstants.Primary_text;
        }

        public override Color GetSelectionBackgroundColor()
        {
            return UIConstants.Divider;
        }
    }
}

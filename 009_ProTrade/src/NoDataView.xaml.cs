/*
 * A Xamarin.Forms view that shows a placeholder message and icon, both given to its constructor.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class NoDataView : ContentView
    {
        public NoDataView(string msg, string icon)
        {
            InitializeComponent();

            // The named controls from the XAML exist only after InitializeComponent has run.
            this.nodatalbl.Text = msg;
            FontIcon fonticon = FontIcon.getInstance();
            fonticon.setIcon(nodataicon, icon);

        }
    }
}

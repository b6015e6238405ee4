/*
 * Builds a Xamarin.Forms list cell from its XAML, then puts the POWER font icon on signalLabel.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class MarketStatusViewCell : ViewCell
    {
        FontIcon icon;
        public MarketStatusViewCell()
        {
            InitializeComponent();
            icon = new FontIcon();
            // Must come after InitializeComponent, which creates signalLabel from the XAML.
            icon.setIcon(signalLabel, FontIcon.POWER);
        }
    }
}

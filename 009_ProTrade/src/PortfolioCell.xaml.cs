/*
 * Code-behind for the portfolio row; its constructor builds the layout declared in markup.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class PortfolioCell : CustomCell
    {
        public PortfolioCell()
        {
            InitializeComponent();
        }
    }
}

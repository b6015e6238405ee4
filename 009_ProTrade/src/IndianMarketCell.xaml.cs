/*
 * Builds the cell's view from its paired XAML markup when constructed.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class IndianMarketCell : ViewCell
	{
		public IndianMarketCell()
        {
            InitializeComponent();
		}
	}
}

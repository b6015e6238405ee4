/*
 * Loads the cell's markup layout, whose controls get their data and commands from bindings.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class InvestmentStockDetailCell : CustomCell
    {
        public InvestmentStockDetailCell()
        {
            // Creates the controls declared in the markup; without it the cell stays empty.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a list cell whose layout comes from its XAML.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ExchangeMessageViewCell : ViewCell
    {
        public ExchangeMessageViewCell()
        {
            // Builds the XAML-declared labels, bindings and divider.
            InitializeComponent();
        }
    }
}

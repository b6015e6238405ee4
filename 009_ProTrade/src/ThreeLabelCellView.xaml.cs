/*
 * Xamarin.Forms list cell whose content is built from its XAML markup.
 */
using Localization;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ThreeLabelCellView : ViewCell
    {
        public ThreeLabelCellView()
        {
            // Builds the XAML-declared content; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}

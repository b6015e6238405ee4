/*
 * Loads the row's XAML layout, then puts the check-mark glyph on the CheckMark label through the
 * shared FontIcon instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionListPopupCell : CustomCell
    {
        FontIcon icon;
        public SelectionListPopupCell()
        {
            InitializeComponent();

            icon = FontIcon.getInstance();

            // This must come after InitializeComponent, which creates CheckMark; the XAML
            // IsSelected binding shows or hides it.
            icon.setIcon(CheckMark, FontIcon.CHECK);
        }
    }
}

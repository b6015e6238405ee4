/*
 * Cell that loads its XAML layout, then shows a check-mark font icon in SelectedMark.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class AccountTypeCell : CustomCell
    {
        private FontIcon icon = null;

        public AccountTypeCell()
        {
            // This must run before setIcon, because it creates SelectedMark from the XAML.
            InitializeComponent();

            icon = FontIcon.getInstance();
            icon.setIcon(SelectedMark, FontIcon.CHECK);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}

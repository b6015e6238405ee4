/*
 * Each time the cell's binding context changes to a WebLinkModel, binds the top label's text to
 * its Name.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ExternalLinkViewCell : CustomCell
    {
        public ExternalLinkViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            SetupCell();
        }

        void SetupCell()
        {
            var item = BindingContext as WebLinkModel;
            // Null or other types leave any earlier binding as is.
            if (item != null)
            {
                topLabel.SetBinding(Label.TextProperty, "Name");
            }
        }
    }
}

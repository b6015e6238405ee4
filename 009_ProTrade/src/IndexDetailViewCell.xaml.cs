/*
 * Code-behind for a list cell that builds its layout from markup and keeps the bound item when the
 * binding context becomes an IndexModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexDetailViewCell : CustomCell
    {
        IndexModel indexModel;
        public IndexDetailViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null or non-IndexModel context leaves the earlier cached item unchanged.
            if (BindingContext is IndexModel)
            {
                indexModel = BindingContext as IndexModel;
            }
        }
    }
}

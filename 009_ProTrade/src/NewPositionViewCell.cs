/*
 * Shows a position in an expandable cell whose layout, newPositonLayout, is created from XAML by
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class NewPositionViewCell : ExpandableHSCell
    {
        public NewPositionViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            PositionModel viewModel = this.BindingContext as PositionModel;
            // Any context that is not a PositionModel arrives here as null.
            newPositonLayout.SetupCell(viewModel);
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            // Only a two-child layout takes the menu, so it is inserted at most once.
            if (newPositonLayout.CellLayout.Children.Count == 2)
                newPositonLayout.CellLayout.Children.Insert(1,menu);
        }
    }
}

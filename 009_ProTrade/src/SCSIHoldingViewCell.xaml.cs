/*
 * Builds one row layout per cell, refills it whenever the binding context changes, and places an
 * attached context menu inside that layout.
 */
using Xamarin.Forms;
namespace ProTrade
{
    public partial class SCSIHoldingViewCell : ExpandableHSCell
    {
        SCSIHoldingViewLayout viewLayout;
        public SCSIHoldingViewCell()
        {
            InitializeComponent();
            viewLayout = new SCSIHoldingViewLayout();
            View = viewLayout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Gets null when the binding context is not an SCSIHoldingModel.
            SCSIHoldingModel viewModel = BindingContext as SCSIHoldingModel;
            viewLayout.SetupCell(viewModel);
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            // After one insert there are three children, so a second attach adds nothing; index 1
            // puts the menu between the two original children.
            if (viewLayout.CellLayout.Children.Count == 2)
            {
                viewLayout.CellLayout.Children.Insert(1,menu);
            }
        }
    }
}

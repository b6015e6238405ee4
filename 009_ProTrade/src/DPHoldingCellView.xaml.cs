/*
 * List cell for one depository holding: binding passes the DPHoldingModel to the dpHoldingCell
 * layout, and a context menu is slotted between its children.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DPHoldingCellView : ExpandableHSCell
    {
        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            // The count check stops a later attach from inserting the menu again once the layout
            // holds three children.
            if (dpHoldingCell.CellLayout.Children.Count == 2)
            {
                dpHoldingCell.CellLayout.Children.Insert(1, menu);
            }
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var dpDetail = (BindingContext as DPHoldingModel);
            dpHoldingCell.SetupCell(dpDetail);
        }
        public DPHoldingCellView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Refreshes the named layout from the bound market entry on every context change, and places the
 * expand menu between the layout's two children.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ProTrade.Constants;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketOverviewCellView : ExpandableHSCell
    {

        public MarketOverviewCellView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var model = BindingContext as MarketOverviewModel;
            marketOverviewCell.SetupCell(model);
        }
        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            // After one insert the count is three, so later calls add nothing.
            if(marketOverviewCell.CellLayout.Children.Count==2)
                marketOverviewCell.CellLayout.Children.Insert(1, menu);
        }
    }
}

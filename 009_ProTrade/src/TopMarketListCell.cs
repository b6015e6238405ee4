/*
 * A row of the top gainers/losers table: the scrip layout in its top-market form, bound to the row's
 * ScripModel; an opened row gets its context menu between the layout's two parts.
 */
namespace ProTrade
{
    public class TopMarketListCell : ExpandableHSCell
    {
        readonly NewScripModelBaseLayout ScriptView;

        public TopMarketListCell()
        {
            ScriptView = new NewScripModelLayout();
            View = ScriptView;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ScriptView.SetupTopMarketCell(BindingContext as ScripModel);
        }

        public override void AttachBinding()
        {
            ScriptView.SetupTopMarketCell(BindingContext as ScripModel);
        }

        public override void RemoveBinding()
        {
            ScriptView.removeBinding();
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            if (ScriptView.CellLayout.Children.Count == 2)
            {
                ScriptView.CellLayout.Children.Insert(1, menu);
            }
        }
    }
}

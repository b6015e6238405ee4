/*
 * A pre-login watchlist row: the quote layout filled from the bound PLScripModel, with the row's
 * context menu opening inside it.
 */
namespace ProTrade
{
    public class PreWatchlistCell : ExpandableHSCell
    {
        private readonly NewScripModelBaseLayout ScriptView = new NewScripModelLayout();

        public PreWatchlistCell()
        {
            View = ScriptView;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ScriptView.SetupCell(BindingContext as PLScripModel);
        }

        public override void AttachBinding()
        {
            ScriptView.SetupCell(BindingContext as PLScripModel);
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

/*
 * Fills one row's labels from a MarketOverviewModel whenever the binding context changes, and can
 * insert a context menu below the row.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalvoVio
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class IndexConstituentCellView : ExpandableHSCell
  {
    public IndexConstituentCellView()
    {
      InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();
      MarketOverviewModel model = this.BindingContext as MarketOverviewModel;
      // A null or non-MarketOverviewModel context leaves the labels showing their previous values.
      if (model != null)
      {
        symbol.Text = model.displayName;
        tradeExchange.Text = model.exchange;
        lastTradePrice.Text = model.lastTradePrice;
        tradeVolume.Text = model.formatedVolume;
        change.Text = model.formatedNetChange;
        perChange.Text = model.formatedPerChange;
        change.TextColor = model.changeColor;
        perChange.TextColor = model.changeColor;
      }
    }

    override public void AttachContextMenu(ExpandableContextMenu menu)
    {
      // The layout holds two children, the row and its divider, so index 1 puts the menu between
      // them; once a menu is in, later calls do nothing.
      if (cellLayout.Children.Count == 2)
      {
        cellLayout.Children.Insert(1, menu);
      }
    }
  }
}

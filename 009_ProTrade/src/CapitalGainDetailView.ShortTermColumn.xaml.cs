/*
 * Builds the views for a right-aligned "Short Term" column: a header with fixed text and a cell
 * whose text comes from the row's binding context. Both put one label in a full-size stack with
 * zero spacing and take padding, background and text colour from dynamic resources, so changing
 * those resource entries restyles views already shown. Each call returns a new layout.
 */
using Xamarin.Forms;
namespace ProTrade
{
  public partial class CapitalGainDetailView : WidgetView
  {
    private sealed partial class ShortTermHeaderLayout
    {
      internal object LoadDataTemplate()
      {
        StackLayout layout = new StackLayout
        {
          VerticalOptions = LayoutOptions.FillAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          Spacing = 0d
        };
        // SetDynamicResource looks the key up through the element's resource chain and follows
        // later changes to that entry, unlike a one-time assignment.
        layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
        // "EntryBG" here against "Accent" in the cell sets the header band apart from the data
        // rows.
        layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

        Label label = new Label
        {
          VerticalOptions = LayoutOptions.CenterAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          HorizontalTextAlignment = TextAlignment.End,
          VerticalTextAlignment = TextAlignment.Center,
          Text = "Short Term",
          LineBreakMode = LineBreakMode.WordWrap,
          FontSize = 16d
        };
        label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

        layout.Children.Add(label);
        return layout;
      }
    }

    private sealed class ShortTermCellLayout
    {
      public ShortTermCellLayout() { }
      internal object[] parentValues;
      internal global::ProTrade.CapitalGainDetailView root;
      internal object LoadDataTemplate()
      {
        StackLayout layout = new StackLayout
        {
          VerticalOptions = LayoutOptions.FillAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          Spacing = 0d
        };
        layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
        layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

        Label label = new Label
        {
          VerticalOptions = LayoutOptions.CenterAndExpand,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          HorizontalTextAlignment = TextAlignment.End,
          VerticalTextAlignment = TextAlignment.Center,
          LineBreakMode = LineBreakMode.WordWrap,
          FontSize = 14d
        };
        label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
        // The path resolves against the BindingContext the row gets; if that object has no such
        // property, the label stays empty.
        label.SetBinding(Label.TextProperty, "NSHORTPRLO");

        layout.Children.Add(label);
        return layout;
      }
    }

    private sealed partial class LongTermHeaderShell
    {
      public LongTermHeaderShell() { }
      internal object[] parentValues;
      internal global::ProTrade.CapitalGainDetailView root;
    }
  }
}

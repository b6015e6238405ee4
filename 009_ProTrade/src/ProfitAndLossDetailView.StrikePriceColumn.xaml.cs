/*
 * Builds in code the visual templates for a strike price column in a data grid. The header and the
 * cell template each return a StackLayout holding one label that fills the width and is
 * right-aligned. The header shows fixed text at size 16 on the "EntryBG" color, and the cell binds
 * its text to NSTRIKEPRICE at size 14 on the "Accent" color. Colors and padding come from dynamic
 * resources, so they follow the active resource dictionary.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
  public partial class ProfitAndLossDetailView : WidgetView
  {
    private sealed partial class StrikePriceHeaderLayout
    {
      /// <summary>
      /// Returns a new layout on each call, so every header gets its own view tree.
      /// </summary>
      internal object LoadDataTemplate ()
      {
        StackLayout layout = new StackLayout();
        layout.VerticalOptions = LayoutOptions.FillAndExpand;
        layout.HorizontalOptions = LayoutOptions.FillAndExpand;
        // A dynamic resource is looked up at runtime and re-applied whenever the dictionary entry
        // for that key changes.
        layout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
        layout.SetDynamicResource (VisualElement.BackgroundColorProperty, "EntryBG");
        layout.Spacing = 0.0;
        Label label = new Label();
        label.VerticalOptions = LayoutOptions.CenterAndExpand;
        label.HorizontalOptions = LayoutOptions.FillAndExpand;
        label.HorizontalTextAlignment = TextAlignment.End;
        label.VerticalTextAlignment = TextAlignment.Center;
        label.SetDynamicResource (Label.TextColorProperty, "Primary_text");
        label.Text = "Strike Price";
        // WordWrap lets "Strike Price" break onto a second line when the column is narrow.
        label.LineBreakMode = LineBreakMode.WordWrap;
        label.FontSize = 16;
        layout.Children.Add (label);
        return layout;
      }
    }

    private sealed class StrikePriceCellLayout
    {
      internal object[] parentValues;
      internal ProfitAndLossDetailView root;

      public StrikePriceCellLayout ()
      {
      }

      internal object LoadDataTemplate ()
      {
        StackLayout layout = new StackLayout();
        layout.VerticalOptions = LayoutOptions.FillAndExpand;
        layout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
        layout.HorizontalOptions = LayoutOptions.FillAndExpand;
        layout.SetDynamicResource (VisualElement.BackgroundColorProperty, "Accent");
        layout.Spacing = 0.0;
        Label label = new Label();
        label.VerticalOptions = LayoutOptions.CenterAndExpand;
        label.HorizontalOptions = LayoutOptions.FillAndExpand;
        label.HorizontalTextAlignment = TextAlignment.End;
        label.VerticalTextAlignment = TextAlignment.Center;
        label.SetDynamicResource (Label.TextColorProperty, "Primary_text");
        // This path is resolved against each row's BindingContext, so that row object must expose
        // NSTRIKEPRICE.
        label.SetBinding (Label.TextProperty, "NSTRIKEPRICE");
        label.LineBreakMode = LineBreakMode.WordWrap;
        // Size 14 is smaller than the header's 16, so the header text stands out from the row
        // values.
        label.FontSize = 14;
        layout.Children.Add (label);
        return layout;
      }
    }

    private sealed partial class ExpiryDateHeaderShell
    {
      internal object[] parentValues;
      internal ProfitAndLossDetailView root;

      public ExpiryDateHeaderShell ()
      {
      }
    }
  }
}

namespace ProTrade;

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ProTrade.Models;
using ProTrade.Services;
using Xamarin.Essentials;

public partial class CapitalGainDetailView : WidgetView
{
    /// <summary>
    /// Exists only for the view's lifetime; its constructor receives this view, so the two are
    /// created together and never swapped.
    /// </summary>
    private CapitalGainViewModel capitalGainViewModel;

    public CapitalGainDetailView()
    {
        InitializeComponent();

        capitalGainViewModel = new CapitalGainViewModel(this);
        WatermarkLabel.SetBinding(Label.TextProperty, new Binding("WatermarkTitle"));

        // The view model reaches the search box through this reference, so it must be assigned
        // after InitializeComponent has created entrySearch.
        capitalGainViewModel.SearchEntry = entrySearch;

        // With selection off, tapping a row leaves the row unhighlighted and raises no selection
        // change.
        gridData.SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None;

        // The notifier is held only in a local, so this view keeps no reference to it.
        var notifier = new GridDependencyPropertyNotifier();
        notifier.createNotifierHandler(gridData, Syncfusion.SfDataGrid.XForms.SfDataGrid.AllowSortingProperty,
            this.onLayoutChanged);
    }

    private void onLayoutChanged(object sender, EventArgs e)
    {
    }

    // Header template of the "Sold Qty" column.
    private static View LoadSoldQtyHeaderTemplate()
    {
        // Built fresh on every call, so each header gets its own view tree.
        var layout = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Spacing = 0d
        };
        // Dynamic resources follow theme changes at run time; a missing key leaves the default
        // value in place.
        layout.SetDynamicResource(Layout.PaddingProperty, "CellPaddingRow");
        layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

        var label = new Label
        {
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.End,
            VerticalTextAlignment = TextAlignment.Center,
            Text = "Sold Qty",
            LineBreakMode = LineBreakMode.WordWrap,
            FontSize = 16d
        };
        label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

        layout.Children.Add(label);
        return layout;
    }

    // Cell template of the "Sold Qty" column.
    private static View LoadSoldQtyCellTemplate()
    {
        var layout = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Spacing = 0d
        };
        layout.SetDynamicResource(Layout.PaddingProperty, "CellPaddingRow");
        layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

        var label = new Label
        {
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.End,
            VerticalTextAlignment = TextAlignment.Center,
            LineBreakMode = LineBreakMode.WordWrap,
            FontSize = 14d
        };
        label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
        // Binds to the row object's NSELLQUANTITY property by name, so renaming that property
        // silently empties the cell.
        label.SetBinding(Label.TextProperty, new Binding("NSELLQUANTITY"));

        layout.Children.Add(label);
        return layout;
    }

}

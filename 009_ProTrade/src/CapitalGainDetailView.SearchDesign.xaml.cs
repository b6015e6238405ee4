/*
 * Builds the capital-gain detail view: after the XAML controls load, it creates its view model
 * with the view itself, gives it the search entry, turns off grid row selection and watches the
 * grid's AllowSorting property for changes.
 */
namespace ProTrade;

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ProTrade.Models;
using ProTrade.Services;
using Xamarin.Essentials;

public partial class CapitalGainDetailView : WidgetView
{
    private CapitalGainViewModel capitalGainViewModel;

    public CapitalGainDetailView()
    {
        InitializeComponent();

        capitalGainViewModel = new CapitalGainViewModel(this);
        WatermarkLabel.SetBinding(Label.TextProperty, new Binding("WatermarkTitle"));

        // Needs InitializeComponent to have run first, or entrySearch would still be null.
        capitalGainViewModel.SearchEntry = entrySearch;

        gridData.SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.None;

        var notifier = new GridDependencyPropertyNotifier();
        // onLayoutChanged runs whenever AllowSorting changes on gridData.
        notifier.createNotifierHandler(gridData, Syncfusion.SfDataGrid.XForms.SfDataGrid.AllowSortingProperty,
            this.onLayoutChanged);
    }

    private void onLayoutChanged(object sender, EventArgs e)
    {
    }

}

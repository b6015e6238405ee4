/*
 * Shows a fixed menu of nine back-office entries and opens a BackOfficeFormPage for the one
 * tapped. The constructor fills BackOfficeItems, builds an HSTableView, adds it to
 * BackOfficeLayout and loads the collection, and the table calls back into this class through
 * HSTableViewListener. OnItemSelected maps the tapped entry's Name to a BOMODE value. The display
 * strings are therefore also the dispatch keys and must match character for character between
 * PrepareBackOfficeList and OnItemSelected.
 */
using System;
using Xamarin.Forms;
using Plugin.Connectivity;
using System.Collections.ObjectModel;
using Xamarin.Essentials;

namespace DalvoVio
{
    public partial class BackOfficeView : WidgetView, HSTableViewListener<BackOfficeListModel> 
    {
        public ObservableCollection<BackOfficeListModel> BackOfficeItems;

        HSTableView<BackOfficeListModel, BackOfficeCellView> HSTableView;

        public BackOfficeView()
        {
            // Must run first: BackOfficeLayout, which the table is added to below, is created from
            // the XAML by InitializeComponent.
            InitializeComponent();

            // Fills BackOfficeItems before LoadData reads it; moving this call after LoadData
            // would pass null.
            PrepareBackOfficeList();

            HSTableView = new HSTableView<BackOfficeListModel, BackOfficeCellView>(ListViewCachingStrategy.RecycleElement);
            // Registers this view as the listener so that taps reach OnItemSelected.
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.DisableRefresh();
            HSTableView.SetBackGroundColor(Color.Transparent);

            BackOfficeLayout.Children.Add(HSTableView);

            HSTableView.LoadData(BackOfficeItems);
        }

        /// <summary>
        /// The order of the Add calls sets the menu order. Each Name is the key OnItemSelected
        /// compares, so a new entry needs a matching branch there, or tapping it does nothing.
        /// </summary>
        void PrepareBackOfficeList()
        {
            BackOfficeItems = new ObservableCollection<BackOfficeListModel>();

            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Fin Statement" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Contract Notes" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Transaction Statement" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Cap Gain Statement" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Global Derivative Expiry" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Demat Details" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Profit & Loss" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Bill Detail" });
            BackOfficeItems.Add(new BackOfficeListModel() { Name = "Form10B" });
        }

        /// <summary>
        /// Navigation runs on the main thread. Dispatch uses item.Name, not selectedItemIndex,
        /// through ordinal, case-sensitive string.Equals, so item.Name must be non-null. For
        /// example, the fourth row's "Cap Gain Statement" selects BOMODE.CAPITAL_GAIN_STATEMENT,
        /// and a name matching no branch opens nothing.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, BackOfficeListModel item)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

                if (item.Name.Equals("Fin Statement")){
                    // Each branch creates a fresh BackOfficeFormPage and passes item.Name with it;
                    // the other arguments are the same in every branch.
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.FIN_STATEMENT), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Contract Notes")) {
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.DIGITAL_CONTRACT), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Transaction Statement")) {
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.GLOBAL_TRANSACTION), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Cap Gain Statement")){
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.CAPITAL_GAIN_STATEMENT), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Global Derivative Expiry")) {
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.GLOBAL_DELIVERY_EXPIRY_EXPIRED), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Demat Details")) {
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.DEMAT_DETAILS), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Profit & Loss")) {
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.PROFILT_AND_LOSS), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Bill Detail")) {
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.BILL_ENTIRE_YEAR), item.Name, false, null, false, true);
                } else if (item.Name.Equals("Form10B")) {
                    MainPage.ProTradeNavigation.OpenWidget(new BackOfficeFormPage(BOMODE.FORM_TENDB), item.Name, false, null, false, true);
                }
            });
        }

        /// <summary>
        /// The listener members below have empty bodies, so retry, refresh and scroll requests have
        /// no effect here.
        /// </summary>
        public void OnRetryButtonClicked()
        {
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }


    }
}

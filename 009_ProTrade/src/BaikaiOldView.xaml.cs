/*
 * Shows one scrip's best buy and sell levels in a table, along with its upper and lower circuit
 * limits and its total buy and sell labels. setScriptModel stores the scrip and starts two
 * requests: a market picture that fills the table, and a quotes request whose success chains into
 * a security-information request for the circuit limits. Callbacks marshal UI updates to the main
 * thread. onAppearing and onDisappearing pair up to attach and detach bindings and the depth
 * subscription, which all share the same scrip and row collection.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ProTrade
{
    public partial class BaikaiOldView : WidgetView, HSTableViewListener<BaikaiOldViewModel>
    {
        HSTableView<BaikaiOldViewModel, BaikaiBidViewCell> HSTableView;
        /// <summary>
        /// The same collection instance is both loaded into the table and handed to the depth
        /// subscription, so it is cleared and refilled in place rather than replaced.
        /// </summary>
        ObservableCollection<BaikaiOldViewModel> baikaiModel = new ObservableCollection<BaikaiOldViewModel>();
        IStockDataService stockDataService;
        ScripModel ScriptModel;
        /// <summary>
        /// Stays false until the first onDisappearing, so cell bindings are only re-attached on the
        /// second and later appearances.
        /// </summary>
        bool CanBindModel;
        public BaikaiOldView()
        {
            InitializeComponent();
            stockDataService = RestClient.Instance.GetStockDataService();
            HSTableView = new HSTableView<BaikaiOldViewModel, BaikaiBidViewCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.listener = this;
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            bidAskTableView.Children.Add(HSTableView, 0, 2);
        }
        /// <summary>
        /// Must be called before retry, refresh or onAppearing can fetch anything; GetBaikaiDetails
        /// dereferences ScriptModel, so a null model throws there.
        /// </summary>
        public void setScriptModel(ScripModel sModel)
        {
            ScriptModel = sModel;
            GetBaikaiDetails();
        }
        void GetBaikaiDetails()
        {
            // The indicator is hidden only in LoadBaiKaiDetails, so it depends on the
            // market-picture callback arriving.
            CustomActivityIndicatorManager.Show();
            var segment = ScriptModel.ExchangeName;
            var token = ScriptModel.Token;
            stockDataService.ShowMarketPicture(segment, token, LoadBaiKaiDetails);
            stockDataService.ShowQuotes(ScriptModel, false, ShowQuotesResponse);
        }
        void ShowQuotesResponse(ScripModel sm, int responseCode, string message)
        {
            // Only status 1 leads on to the circuit-limit request; any other code leaves the
            // circuit labels unchanged.
            if (responseCode == 1)
            {
                stockDataService.SecurityInformation(sm, LoadUpperCktLowerCktData);
            }
        }
        void LoadUpperCktLowerCktData(ScripInformationModel data, int statusCode, string errorMessage)
        {
            if (data != null && statusCode == 1)
            {
                Device.BeginInvokeOnMainThread(() => {
                    UpperCircuit.Text = data.HCircuitLimit;
                    LowerCircuit.Text = data.LCircuitLimit;
                });
            }
        }
        void LoadBaiKaiDetails(ScripMarketPictureModel model, int code, string message)
        {
            if (model != null && code == 1)
            {
                Device.BeginInvokeOnMainThread(() => {
                    baikaiModel.Clear();

                    // Row count comes from BestSellPrice alone; each other depth array must be at
                    // least that long. For example, five sell prices produce five rows pairing
                    // sell and buy level i.
                    for (int i = 0; i < model.BestSellPrice.Length; i++)
                    {

                        var baiks = new BaikaiOldViewModel();
                        baiks.DecimalPrecision = ScriptModel.DecimalPrecision;
                        baiks.SellPrice = model.BestSellPrice[i];
                        baiks.SellOrder = model.BestSellOrder[i];
                        baiks.SellQuantity = model.BestSellQuantity[i];
                        baiks.BuyPrice = model.BestBuyPrice[i];
                        baiks.BuyOrder = model.BestBuyOrders[i];
                        baiks.BuyQuantity = model.BestBuyQuantity[i];
                        baikaiModel.Add(baiks);
                    }
                    HSTableView.LoadData(baikaiModel);
                });
            }
            // Runs whether or not the response succeeded, so a failed load still dismisses the
            // indicator.
            Device.BeginInvokeOnMainThread(delegate ()
            {
                CustomActivityIndicatorManager.Hide(false);
            });
        }

        public void OnItemSelected(int selectedItemIndex, BaikaiOldViewModel item)
        {

        }

        public override void onAdd()
        {

        }
        public override void onMaximize()
        {

        }
        public override void onMinimize()
        {

        }
        public override void onPause()
        {

        }
        public override void onRemove()
        {

        }
        public override void onResize()
        {

        }
        public override void onResume()
        {

        }
        public override void onLandscapeChange()
        {

        }
        public override void onPotraitChange()
        {


        }
        public override void onAppearing()
        {
            // CanBindModel is false on first show, so no re-attach happens then.
            if (CanBindModel)
            {
                HSTableView.AttachCellBinding();
            }
            // TotalSell and TotalBuy below bind by property name against this scrip, so they only
            // resolve while it is the binding context.
            BindingContext = ScriptModel;

            if (ScriptModel != null)
            {
                TotalSell.SetBinding(Label.TextProperty, "TotalSell");
                TotalBuy.SetBinding(Label.TextProperty, "TotalBuy");
                RestClient.Instance.OmneFeeder.SubscribeScripDepth(ScriptModel.ExchangeSegment, ScriptModel.Token, baikaiModel);
            }
        }
        public override void onDisappearing()
        {
            // Setting CanBindModel here makes the next onAppearing restore the cell bindings
            // cleared now.
            HSTableView.ClearCellBinding();
            CanBindModel = true;
            TotalSell.RemoveBinding(Label.TextProperty);
            TotalBuy.RemoveBinding(Label.TextProperty);

            BindingContext = null;

            RestClient.Instance.OmneFeeder.UnsubscribeScripDepth();
        }
        public void OnRetryButtonClicked()
        {
            GetBaikaiDetails();
        }

        public void OnTableRefreshSelected()
        {
            GetBaikaiDetails();
        }
        public void ScrollToIndex(double x, double y)
        {

        }

    }
}

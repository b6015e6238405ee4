/*
 * Shows the user's theme portfolio as a table, with a summary of total purchase cost, current cost
 * and percent change below it. Appearing or refreshing asks the trade service for the portfolio,
 * and LoadPortfolioListResponse fills the table and the summary model. Selecting a row fetches
 * that holding's details. One scrip search is then issued per detail row, and each reply is
 * counted against ListSize. Only when the last reply arrives does the detail view open, or an
 * error toast appear if any search came back empty.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]  
    public partial class PortfolioView : WidgetView, HSTableViewListener<PortfolioModel>
    {
        /// <summary>
        /// Created in the constructor; this class never reads or changes it after that, because the
        /// table gets its rows straight from the portfolio response.
        /// </summary>
        public ObservableCollection<PortfolioModel> portfoliaItems;
        private HSTableView<PortfolioModel, PortfolioCell> HSTableView;
        private IThemeTradeService themeTradeRest;
        /// <summary>
        /// ListSize and counter follow one round of scrip searches: how many were issued, and how
        /// many replies have arrived.
        /// </summary>
        private int ListSize;
        private int counter;
        /// <summary>
        /// The detail view being prepared for the selected row; a failed scrip search sets it to
        /// null, which tells the final reply to show an error.
        /// </summary>
        private PortfolioDetailView detailView;
        /// <summary>
        /// Holds the summary totals shown at the bottom of the view; the response handler writes
        /// into this one instance and never replaces it.
        /// </summary>
        private PortfolioModel model;
        public double PerChange { get; set; }
        public PortfolioView()
        {
            InitializeComponent();
            portfoliaItems = new ObservableCollection<PortfolioModel>();
            model = new PortfolioModel();
            // Binding to the single model instance lets later writes to its totals reach the
            // bottom layout without rebinding.
            bottom_value_layout.BindingContext = model;

            InitializeView();
        }

        private void InitializeView()
        {
            themeTradeRest = ThemeTradeRest.GetInstance();
            HSTableView = new HSTableView<PortfolioModel, PortfolioCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.VerticalOptions = LayoutOptions.Start;
            // The four constraints place the table at the top-left of tab_section and size it to
            // the parent's full width and height.
            tab_section.Children.Add(HSTableView,
                                     Constraint.RelativeToParent((parent) =>
                                     {
                                         return 0;
                                     }),
                                     Constraint.RelativeToParent((parent) =>
                                     {
                                         return 0;
                                     }),
                                     Constraint.RelativeToParent((parent) =>
                                     {
                                         return parent.Width;
                                     }),
                                     Constraint.RelativeToParent((parent) =>
                                     {
                                         return parent.Height;
                                     })
                                    );
        }
        /// <summary>
        /// Callback for GetPortfolio: hides the busy indicator, hands the list to the table, then
        /// fills or clears the summary depending on whether any rows came back.
        /// </summary>
        private void LoadPortfolioListResponse(ObservableCollection<PortfolioModel> portfoiloList, JObject jObject, int code, string message)
        {
            CustomActivityIndicatorManager.Hide(false);
            
            HSTableView.LoadData(portfoiloList);
            if (portfoiloList.Count > 0)
            {
                model.PurchaseCost = (double)Utility.ParseDouble(jObject["TotalPurchaseCost"].ToString());
                model.CurrentCost = (double)Utility.ParseDouble(jObject["TotalCurrentCost"].ToString());
                bottom_percent.Text = NumberFormatConverter.FormatNumberValue(2, Utility.ParseDouble(jObject["TotalPercent"].ToString()), "Percentage");
                // The colour follows the sign of TotalPercent: for example -1.5 gives
                // NegativeTrand, 2.0 gives PositiveTrand and exactly 0 gives NeutralTrand. The
                // next line applies the same rule to the percent label.
                bottom_current_cost.TextColor = (Utility.ParseDouble(jObject["TotalPercent"].ToString()) < 0 ? (Color)Application.Current.Resources["NegativeTrand"] : (Utility.ParseDouble(jObject["TotalPercent"].ToString()) > 0 ? (Color)Application.Current.Resources["PositiveTrand"] : (Color)Application.Current.Resources["NeutralTrand"]));
                bottom_percent.TextColor = (Utility.ParseDouble(jObject["TotalPercent"].ToString()) < 0 ? (Color)Application.Current.Resources["NegativeTrand"] : (Utility.ParseDouble(jObject["TotalPercent"].ToString()) > 0 ? (Color)Application.Current.Resources["PositiveTrand"] : (Color)Application.Current.Resources["NeutralTrand"]));
            }
            else
            {
                // With no holdings the totals drop to zero and the percent text is cleared, so
                // figures from an earlier load don't stay on screen.
                model.PurchaseCost = 0;
                model.CurrentCost = 0;
                bottom_percent.Text = String.Empty;
                bottom_current_cost.TextColor = (Color)Application.Current.Resources["Primary_text"];
            }
        }

        /// <summary>
        /// The busy indicator shown here is hidden either by an early exit in
        /// PortfolioDeatilResponse or by the last scrip reply.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, PortfolioModel item)
        {
            if (Utility.IsInternetAvailable())
            {
                CustomActivityIndicatorManager.Show();
                themeTradeRest.GetPortfolioDetails(item, PortfolioDeatilResponse);
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
            }
        }
        /// <summary>
        /// Null details mean the request failed and an empty list means the basket has no stocks;
        /// both show a toast and stop before any scrip search is made.
        /// </summary>
        private void PortfolioDeatilResponse(PortfolioModel model, ObservableCollection<PortfolioDetailModel> PortfolioDetailList, JObject compiarDataObj, JObject totalDataJObject, int code, string message)
        {
            if (PortfolioDetailList == null)
            {
                Utility.MakeToast(L10n.Localize("ERROR_TRY_AGAIN", ""));
                CustomActivityIndicatorManager.Hide(false);
                return;
            }else if(PortfolioDetailList.Count < 1)
            {

                Utility.MakeToast(L10n.Localize("BASKET_STOCK_EMPTY", ""));
                CustomActivityIndicatorManager.Hide(false);
                return;
            }
            // The detail view is built before the lookups are issued, so a lookup reply that sets
            // detailView to null is never overwritten here.
            detailView = new PortfolioDetailView(model, PortfolioDetailList, compiarDataObj, totalDataJObject);
            // ListSize is set and counter reset before the first search goes out, because every
            // reply compares the count against ListSize.
            ListSize = PortfolioDetailList.Count;
            counter = 0;
            for (var i = 0; i < ListSize; i++)
            {
                RestClient.Instance.GetSearchService().EquityScripSearchForTheme(PortfolioDetailList[i], PortfolioDeatilScripResponse);
            }
        }

        /// <summary>
        /// A null scrip marks the whole round as failed, but it still counts as a reply, so the
        /// indicator is hidden only once every reply is in.
        /// </summary>
        private void PortfolioDeatilScripResponse(ScripModel model, int code, string message)
        {
            if (model == null)
            {
                detailView = null;
            }
            // The atomic increment counts each reply exactly once even when replies arrive at the
            // same time. For three searches, the counts reach 1, 2 and 3, and only the reply that
            // reaches 3 goes on.
            if (Interlocked.Increment(ref counter) == ListSize)
            {
                // Hiding the indicator, opening the view and showing a toast are UI work, so they
                // run on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide(false);
                    if (detailView != null)
                    {
                        OpenWidget(detailView, L10n.Localize("PORTFOLIO_DETAIL", ""));
                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("ERROR_TRY_AGAIN", ""));
                    }
                });
            }
        }

        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false, null, false, true);
        }

        public void OnRetryButtonClicked()
        {
        }

        /// <summary>
        /// A table refresh runs the same load as onAppearing and uses the same response handler.
        /// </summary>
        public void OnTableRefreshSelected()
        {
            CustomActivityIndicatorManager.Show();
            themeTradeRest.GetPortfolio(LoadPortfolioListResponse);
        }
        public void ScrollToIndex(double x, double y)
        {
        }
        /// <summary>
        /// The portfolio is loaded again each time the widget appears, so the table and totals are
        /// refreshed whenever the user comes back to it.
        /// </summary>
        public override void onAppearing()
        {
            base.onAppearing();
            
            CustomActivityIndicatorManager.Show();
            themeTradeRest.GetPortfolio(LoadPortfolioListResponse);
        }
    }
}

/*
 * Shows the constituents of one index in an expandable table and turns its context-menu picks into
 * pre-login actions. The constructor builds and styles the table, adds it to the layout, then
 * requests constituent data; retry and refresh repeat the same request. The service reply comes
 * back through Response, which switches to the main thread, hides the busy indicator and loads the
 * table according to the status. Menu picks go to ActionSelected: buy and sell ask the user to
 * register or log in, saving the order details before opening login, while the detail option opens
 * a stock detail page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IndicesViewDetail : WidgetView, ExpandableHSTableViewListener<MarketOverviewModel>
	{
		   #region PRIVATE VARIABLES
	    /// <summary>
	    /// Holds the last list that arrived with status 1; it starts empty, so a status of -2
	    /// before any success loads an empty collection.
	    /// </summary>
	    ObservableCollection<MarketOverviewModel> ConstituentsList = new ObservableCollection<MarketOverviewModel>();
		ExpandableHSTableView<MarketOverviewModel, IndexConstituentCellView> HSTableView;
		private IPlatformPreferences prefs =
			DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
		private PLScripModel PLScripModel;
		#endregion

		#region CONSTRUCTORS
		public IndicesViewDetail(PLScripModel model)
		{
			InitializeComponent();
			// The model must be stored before GetResponse, which reads its KeySymbol and
			// ExchangeName, and the table must be built before it is added to the layout, since
			// HSTableView is null until PrepareHSTableView runs.
			PLScripModel = model;
			PrepareHSTableView();
			LastVisitedTableLayout.Children.Add(this.HSTableView);

			GetResponse();
		}

		public void GetResponse()
		{
			// Stays visible until Response hides it, on every status.
			CustomActivityIndicatorManager.Show();
			IMarketOverviewService service = ServiceManager.GetInstance().GetMarketOverviewService();
			// The exchange name is converted to a segment value before the call, and Response is
			// passed as the callback that receives the list, a status and a message.
			service.GetIndexConstituentData(PLScripModel.KeySymbol, Utility.ExchangeToSegment(PLScripModel.ExchangeName), Response);
		}

		private void Response(ObservableCollection<MarketOverviewModel> datalist, int status, string message)
		{
			// UI updates run on the main thread because the callback gives no guarantee of which
			// thread it arrives on.
			Device.BeginInvokeOnMainThread(() =>
			{
				CustomActivityIndicatorManager.Hide(false);
				// Status 1 replaces the kept list, -2 reloads the previous list unchanged, and any
				// other status passes null to the table.
				if (status == 1)
				{
					ConstituentsList = datalist;
					HSTableView.LoadData(ConstituentsList);
				}
				else if (status == -2)
				{
					HSTableView.LoadData(ConstituentsList);
				}
				else
				{
					HSTableView.LoadData(null);
				}
				return;
			});
		}
		#endregion
		#region PUBLIC METHODS

		public override void onAppearing()
		{
			base.onAppearing();
		}
		#endregion
		#region PUBLIC METHODS

		/// <summary>
		/// Method to prepare the HST table view object.
		/// </summary>
		public void PrepareHSTableView()
		{
			HSTableView = new ExpandableHSTableView<MarketOverviewModel, IndexConstituentCellView>(Xamarin.Forms.ListViewCachingStrategy.RecycleElementAndDataTemplate);
			// Registering this view as ExpListener is how the table's retry, refresh and menu
			// callbacks reach the methods below.
			HSTableView.ExpListener = this;
			HSTableView.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
			HSTableView.SetSeparatorVisibility(Xamarin.Forms.SeparatorVisibility.None);
			HSTableView.SetNoDataLabelStyle((Style)App.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetInfoLabelStyle((Style)App.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle((Style)App.Current.Resources["HST_RetryButtonStyle"]);
			HSTableView.SetHasUnevenRows(true);
			HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
			HSTableView.LoadMenu(ExpandableMenuOptionsManager.GetMoversContextOptions(), 70);
		}

		public void OnRetryButtonClicked()
		{
			GetResponse();
		}

		/// <summary>
		/// Handle the HST table view on Table Refresh event.
		/// </summary>
		public void OnTableRefreshSelected()
		{
			GetResponse();
		}
		public void ScrollToIndex(double x, double y)
		{
		}


		public void OnItemSelected(int selectedItemIndex, MarketOverviewModel item)
		{
		}
		#endregion
		#region Utilities
		public void ActionSelected(int index, MarketOverviewModel selectedItem)
		{
			// Every action, including opening stock details, needs a connection; without one only
			// a toast is shown.
			if (Utility.IsInternetAvailable())
			{
				if (index == (int)ContextMenuAction.Buy)
				{
					new CustomAlert().ShowAlert(L10n.Localize("AlertMessage"),(obj) =>
					{
						// The positive button is "Register"; any other
						// result, Login included, goes to the login page.
						if(obj == CustomAlertButtonType.PositiveButton)
						{
							PreLoginOpenAccountView openAcc = new PreLoginOpenAccountView();
						ProTradeNavigation.OpenWidget(openAcc, L10n.Localize("OpenAnAccount"));
						}
						else
						{
							// Transaction type "B" marks a buy; these details are stored through
							// PreLoginParameter before the login page is pushed.
							var Dict = new Dictionary<string, string>()
							{
								{ "transaction_type", "B" },
								{ "exchange", selectedItem.exchange},
								{ "scrip_token", selectedItem.scripToken },
								{ "scrip_name", selectedItem.displayName }
							};
							PreLoginParameter.SetPreLoginParameter(Dict);
							Navigation.PushAsync(new LoginPage());
						}
					}, L10n.Localize("Sorry"), L10n.Localize("Register"), L10n.Localize("Login").ToUpper());
				}
				else if (index == (int)ContextMenuAction.Sell)
				{
					new CustomAlert().ShowAlert(L10n.Localize("AlertMessage"), (obj) =>
					{
						if (obj == CustomAlertButtonType.PositiveButton)
						{
							PreLoginOpenAccountView openAcc = new PreLoginOpenAccountView();
							ProTradeNavigation.OpenWidget(openAcc, L10n.Localize("OpenAnAccount"));
						}
						else
						{
							// Same flow as buy, with "S" as the transaction type.
							var Dict = new Dictionary<string, string>()
							{
								{ "transaction_type", "S" },
								{ "exchange", selectedItem.exchange},
								{ "scrip_token", selectedItem.scripToken },
								{ "scrip_name", selectedItem.displayName }
							};
							PreLoginParameter.SetPreLoginParameter(Dict);
							Navigation.PushAsync(new LoginPage());
						}
					}, L10n.Localize("Sorry"), L10n.Localize("Register"), L10n.Localize("Login").ToUpper());
				}
				else if (index == (int)ContextMenuAction.StockdetailView)
				{
					PreLoginStockDetailPage objPreLogStockDtl = new PreLoginStockDetailPage(selectedItem.scripToken, selectedItem.exchange, selectedItem.displayName);
					// The page title falls back to displayName when Symbol is null.
					ProTradeNavigation.OpenWidgetInModel(objPreLogStockDtl, selectedItem.Symbol == null ? selectedItem.displayName : selectedItem.Symbol);
				}
			}
			else
			{
				Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
			}
		}

		public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, MarketOverviewModel DataModel, ExpandableContextMenu ExpandableContextMenu)
		{
			// Only the selected index and the row's model decide the action; the menu option and
			// menu objects are not used.
			ActionSelected(SelectedIndex, DataModel);
		}

		public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, MarketOverviewModel item)
		{
		}
		#endregion
	}
}

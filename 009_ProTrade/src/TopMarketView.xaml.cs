/*
 * Shows a table of top gainers or losers for a chosen category and basket. The constructor asks
 * the top-N service for the category list and builds two drop-downs, a Gainers/Losers segment
 * control and an expandable table. TopKeysResponse fills CategoryMap and keyList and picks the
 * default selection. Drop-down picks, segment changes, retry and refresh all go through
 * loadDataForTable, whose GetTopN result reaches the table through TopNResponse. The two selected
 * positions stay -1 until the keys arrive, which stops any earlier data request; row actions open
 * watch-list, stock-detail or place-order screens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	#region TopMarketView
	public partial class TopMarketView : WidgetView, ItemListener,DropDownButtonClicked,ExpandableHSTableViewListener<ScripModel>
    {
        #region Variables
        /// <summary>
        /// Index into the selected category's basket array; loadDataForTable makes no request while
        /// this is -1.
        /// </summary>
        private int selectedBucketPosition;
        /// <summary>
        /// Index into keyList for the selected category; -1 until TopKeysResponse sets it.
        /// </summary>
        private int selectedCategoryPosition;
		/// <summary>
		/// Set when a drop-down is shown, so itemSelected knows which button to relabel and which
		/// position to update.
		/// </summary>
		private Button activeDropDownBtn;
		private ITopNService TopNService;
		private DropDownView categoryDropDownView;
		private DropDownView basketDropDownView;
		/// <summary>
		/// Each category name mapped to its JSON array of basket names, filled once from the
		/// top-keys response.
		/// </summary>
		private Dictionary<String, JArray> CategoryMap;
		/// <summary>
		/// Category names in response order, so a drop-down position or selectedCategoryPosition
		/// resolves to a CategoryMap key.
		/// </summary>
		private List<string> keyList;
		private ExpandableHSTableView<ScripModel, TopMarketListCell> HSTableView;
		#endregion

		#region View Objects
        private Button categoryButton;
        private Button  basketButton;
        #endregion

        #region Constructor
        public TopMarketView()
		{
            InitializeComponent();

            TopNService = RestClient.Instance.GetTopNService();
			CategoryMap = new Dictionary<String, JArray>();
			keyList = new List<String>();
            selectedBucketPosition = -1;
			selectedCategoryPosition = -1;

			// CategoryMap was created just above, so this is always true here and the keys are
			// always requested.
			if (CategoryMap.Count == 0)
			{
				TopNService.GetTopKeys(TopKeysResponse);
			}

			if (categoryDropDownView == null)
			{
				categoryDropDownView = new DropDownView(parentLayout, true);
			}
			categoryDropDownView.listner = this;
			categoryDropDownView.hideDropDown();

			if (basketDropDownView == null)
			{
				basketDropDownView = new DropDownView(parentLayout, true);
			}
			basketDropDownView.listner = this;
			basketDropDownView.hideDropDown();

			categoryButtonView.DropDownButtonClicked = this;
			categoryButton = categoryButtonView.dropButton;

			basketButtonView.DropDownButtonClicked = this;
			basketButton = basketButtonView.dropButton;

			// Stays disabled until a category list has loaded, because the basket list depends on
			// the selected category.
			basketButton.IsEnabled = false;

			if (HSTableView == null)
			{
				HSTableView = new ExpandableHSTableView<ScripModel, TopMarketListCell>(ListViewCachingStrategy.RecycleElement);
			    ScripLayout.IsVisible = true;
			    ScripLayout.SetupTopMarketHeader(50);
			    HSTableView.ExpListener = this;
				HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
				HSTableView.HeightRequest = 1;
				HSTableView.SetBackGroundColor(Color.Transparent);
				HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
				HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
				HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
				HSTableView.SetNoDataLabelText(L10n.Localize("NO_DATA", ""));
				HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
				HSTableView.SetRetryButtonText("Try Again");
				HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

				// Table goes in grid row 3, column 0, spanning both columns.
				MainGrid.Children.Add(HSTableView, 0, 3);
				Grid.SetColumnSpan(HSTableView, 2);
			}

			segementControls.AddSegment(L10n.Localize("GAINERS",""));
			segementControls.AddSegment(L10n.Localize("LOSERS", ""));
			// If setting SelectedSegment below raises this event, loadDataForTable returns without
			// a request because both positions are still -1.
			segementControls.SelectedSegmentChanged += ((senderObj, segmentIndex) => {
				loadDataForTable();
			});
			segementControls.SelectedSegment = 0;
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

		#endregion

		/// <summary>
		/// Status 1 means success. UI work is marshalled to the main thread because this runs as a
		/// service callback.
		/// </summary>
		private void TopKeysResponse(JArray data, int statusCode, string errorMessage)
		{
			Device.BeginInvokeOnMainThread(() => {
				if (statusCode == 1)
				{
					categoryButtonView.IsVisible = true;
					basketButtonView.IsVisible = true;
					String defaultKey = "";
					String defaultBucket = "";
					int count = 0;

					// Each item has a "Category" name and a "Basket" array; a repeated category
					// name makes Dictionary.Add throw.
					foreach (JObject item in data)
					{
						String key = item["Category"].ToString();
						JArray bucketExp = (JArray)item["Basket"];
						CategoryMap.Add(key, bucketExp);
						keyList.Add(key);
                        // The first category and its first basket become the labels used when the
                        // preferred category is missing.
                        if (count == 0)
                        {
							defaultKey = key;
							defaultBucket = bucketExp[0].ToString();
						}
						count++;
					}

					// Preferred defaults: if this category exists it is selected, and this basket
					// is selected within it when present.
					string categoryKey = "%CHANGE_PREV_CLOSE";
					string bucketTopLabel = "NSE_OPEN_MARKET";
					if (CategoryMap.ContainsKey(categoryKey))
					{
						selectedCategoryPosition = keyList.IndexOf(categoryKey);
						if (selectedCategoryPosition == -1)
						{
							selectedCategoryPosition = 0;
						}
						else
						{
						    defaultKey = categoryKey;
							JArray jsonArray = CategoryMap[keyList[selectedCategoryPosition]];
							string[] bucketExp = jsonArray.ToObject<string[]>();
							selectedBucketPosition = 0;
							// The last match wins and no match keeps 0; for baskets
							// ["A","NSE_OPEN_MARKET"] the position becomes 1.
							for (int x = 0; x < bucketExp.Length; x++)
							{
								if (bucketExp[x].Equals(bucketTopLabel)) {
									selectedBucketPosition = x;
								}

							}
							defaultBucket = jsonArray[selectedBucketPosition].ToString();
						}
					}
					else 
					{
						// Falls back to the first category and first basket, matching the defaults
						// taken in the loop.
						selectedCategoryPosition = 0;
						selectedBucketPosition = 0;
					}

					// Labels are localized as "DROPDOWN_" plus the raw name; the category label
					// gets two spaces of padding on each side.
					categoryButton.Text = "  "+L10n.Localize("DROPDOWN_" + defaultKey, "")+"  ";
					basketButton.Text = L10n.Localize("DROPDOWN_" + defaultBucket, "");
					basketButton.IsEnabled = true;

					loadDataForTable();
				}
				else {
					// On failure the header and drop-downs are hidden and an empty collection is
					// loaded into the table.
					ScripLayout.IsVisible = false;
					categoryButtonView.IsVisible = false;
					basketButtonView.IsVisible = false;
					ObservableCollection<ScripModel> topModels = new ObservableCollection<ScripModel>();
					HSTableView.LoadData(topModels);
				}
			});
		}

		/// <summary>
		/// Gainer and Loser fix the segment and hide the control; Default selects Gainers and shows
		/// it. Any other mode changes nothing.
		/// </summary>
		public void setMode(Mode mode)
		{
			if (mode.Equals(Mode.Gainer))
			{
				segementControls.SelectedSegment = 0;
			    segementControls.IsVisible = false;
			}else if (mode.Equals(Mode.Loser))
			{
				segementControls.SelectedSegment = 1;
			    segementControls.IsVisible = false;
			}else if(mode.Equals(Mode.Default))
			{
				segementControls.SelectedSegment = 0;
			    segementControls.IsVisible = true;
			}

		}

		/// <summary>
		/// Each button toggles its own list: it shows the list when hidden and hides it otherwise.
		/// </summary>
		public void onButtonClicked(DropDownButtonView dropDownButtonView)
		{
			if (dropDownButtonView == categoryButtonView)
			{
				// The list opens when hidden and hides otherwise. activeDropDownBtn records which
				// drop-down itemSelected will apply to.
				if (categoryDropDownView.isHidden())
				{
					// Copies the category names in keyList order, so a picked position indexes
					// keyList directly.
					string[] categoryList = new string[keyList.ToArray().Length];
					for (int i = 0; i < keyList.ToArray().Length; i++)
					{
						categoryList[i] = keyList[i];
					}
					categoryDropDownView.showDropDown(categoryButtonView,categoryList,null,null,1,4);
					activeDropDownBtn = categoryButton;
				}
				else {
					categoryDropDownView.hideDropDown();
				}
            }else if (dropDownButtonView == basketButtonView)
			{
				if (basketDropDownView.isHidden())
				{
					// The basket list shows the baskets of the currently selected category.
					if (CategoryMap.ContainsKey(keyList[selectedCategoryPosition]))
					{
						JArray jsonArray = CategoryMap[keyList[selectedCategoryPosition]];

						String[] basketArray = jsonArray.ToObject<string[]>();
						string[] basketList = new string[basketArray.Length];
						for (int i = 0; i < basketArray.Length; i++)
						{
							basketList[i] = basketArray[i];
						}

						basketDropDownView.showDropDown(basketButtonView, basketList, null, null, 1, 4);
						activeDropDownBtn = basketButton;
					}
				}
				else {
					basketDropDownView.hideDropDown();
				}
			}
		}

		public void itemSelected(DropDownDataModel dropDownDataModel)
		{
			
			// Shows the picked label on whichever button opened the list.
			activeDropDownBtn.Text = dropDownDataModel.topLblString;
			if (activeDropDownBtn == categoryButton)
			{
				selectedCategoryPosition = dropDownDataModel.position;
				basketButton.IsEnabled = true;
				categoryDropDownView.hideDropDown();
				// On a category change the basket resets to the first one, since the old index may
				// not exist in the new category's list. This uses dropDownDataModel.key, while
				// loadDataForTable uses keyList[selectedCategoryPosition]; both must name the same
				// category.
				if (selectedBucketPosition > -1)
				{
					selectedBucketPosition = 0;
					String key = dropDownDataModel.key;

					JArray jsonArray = CategoryMap[key];
					string basket = jsonArray[selectedBucketPosition].ToString();

					basketButton.Text = L10n.Localize("DROPDOWN_" + basket, "");
				}
			}
			else {
				selectedBucketPosition = dropDownDataModel.position;
				basketDropDownView.hideDropDown();
			}
			// Both kinds of pick reload the table with the new selection.
			loadDataForTable();
		}

		/// <summary>
		/// Example: category "X", basket position 1 of ["A","B"] and segment 1 give GetTopN("X",
		/// "B", "Losers", ...).
		/// </summary>
		private void loadDataForTable() {
			if (selectedBucketPosition > -1 && selectedCategoryPosition > -1)
			{
				String mode = "";
				if (segementControls.SelectedSegment == 0)
				{
					mode = "Gainers";
				}
				else
				{
					mode = "Losers";
				}
				String key = keyList[selectedCategoryPosition];

				JArray jsonArray = CategoryMap[key];
				string bucket = jsonArray[selectedBucketPosition].ToString();

				// The indicator shown here is hidden in TopNResponse.
				CustomActivityIndicatorManager.Show();
				TopNService.GetTopN(key, bucket, mode, TopNResponse);
			}
		}

		/// <summary>
		/// Hides the indicator and passes the received collection to the table.
		/// </summary>
		private void TopNResponse(ObservableCollection<ScripModel> data, int statusCode, string errorMessage)
		{
			CustomActivityIndicatorManager.Hide();
			HSTableView.LoadData(data);
		}
		#region View Callbacks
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

        /// <summary>
        /// Sets the home menu icon and loads the recommendations context menu into the table,
        /// passing -1.
        /// </summary>
        public override void onAppearing()
		{
			MainPage.MenuItems.HomeMainPageIcon();
			List<MenuOption> options = ExpandableMenuOptionsManager.GetRecommendationsContextMenuOptions();
			HSTableView.LoadMenu(options, -1);
		}

		public override void onDisappearing()
        {

        }
        #endregion

		public void OnItemSelected(int selectedItemIndex, ScripModel item)
		{

		}

		/// <summary>
		/// Index 0 places a buy order, 1 a sell order, 2 adds to a watch list and 3 opens stock
		/// details; other indices do nothing.
		/// </summary>
		public void ActionSelected(int index, ScripModel selectedSriptModel)
		{
			if (index == 2)
			{
				Utility.OpenWatchListSelection(selectedSriptModel, AddToWatchListCallback);
			}
            else if (index == 3)
			{
				// Desktop and tablet open the full detail page titled with the symbol. Phones open
				// the lazy-load page with watch-list and alert icons; other idioms open nothing.
				if (Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Desktop || Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Tablet)
				{
                    StockDetailPage stockDetailsPage = new StockDetailPage(selectedSriptModel);
					stockDetailsPage.Title = selectedSriptModel.TradingSymbol;
					MainPage.ProTradeNavigation.OpenWidget(stockDetailsPage, selectedSriptModel.TradingSymbol, false, null, false, true);
                }
				else if (Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Phone)
				{
					StockDetailLazyLoadPage stockDetailsPage = new StockDetailLazyLoadPage(selectedSriptModel);
					stockDetailsPage.Title = "";
					MainPage.ProTradeNavigation.StockDetailPageIcons();
					stockDetailsPage.AddAddToWatchlistIcon();
					stockDetailsPage.AddAlertMenuIcon();
					MainPage.ProTradeNavigation.OpenWidget(stockDetailsPage, selectedSriptModel.TradingSymbol, false, null, false, true);
                }
			}
            else if (index == 0)
			{
				PrepareNavigationForPlaceOrder("B",selectedSriptModel);
			}
            else if (index == 1)
            {
				PrepareNavigationForPlaceOrder("S", selectedSriptModel);
            }
        }

		private void AddToWatchListCallback(int code, string message)
		{
			// A toast appears only when adding to the watch list did not return code 1.
			if (code != 1)
			{
				Utility.MakeToast(message);
			}
		}

		/// <summary>
		/// transactionType is "B" or "S", as passed from ActionSelected.
		/// </summary>
		private void PrepareNavigationForPlaceOrder(string transactionType, ScripModel selectedSriptModel)
		{
            PlaceOrderWidget orderWidget = new PlaceOrderWidget();
            orderWidget.setTransactionType(transactionType, true);
            orderWidget.setScript(selectedSriptModel);
			MainPage.ProTradeNavigation.OpenWidget(orderWidget, L10n.Localize("PLACE_ORDER_CAPS_OFF", ""), false, null, false, true);
        }

        /// <summary>
        /// Retry repeats the request for the current category, basket and segment.
        /// </summary>
        public void OnRetryButtonClicked()
		{
			loadDataForTable();
        }

        /// <summary>
        /// Refresh reloads with the current selection, the same as retry.
        /// </summary>
        public void OnTableRefreshSelected()
        {
            loadDataForTable();
        }

		public void ScrollToIndex(double x, double y)
		{

		}

		public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, ScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
		{
            // Context-menu picks use the same index mapping as ActionSelected.
            ActionSelected(SelectedIndex, DataModel);
		}

		public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, ScripModel item)
		{
			
		}
    }
    #endregion
}

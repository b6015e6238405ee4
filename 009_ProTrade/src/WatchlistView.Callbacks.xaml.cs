/*
 * Runs the watchlist widget's lifecycle and user callbacks. On appearing, it sets up the watchlist
 * service, index segments, table and watchlist names, then jumps to any watchlist requested
 * through Wtype. Menu actions and the third header button switch between normal, reorder and
 * delete modes through isEditEnabled and isDeleteEnabled. Each action calls the watchlist service
 * and redraws the table with UpdateWatchListView. Service callbacks count code 1 with message "OK"
 * as success; NoInternet and ServerIssue codes show an alert that can retry the request. Deletions
 * count down deleteCount on the main thread, so the UI resets only after the last removal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ProTrade.EntryPopupDelegate;

namespace ProTrade
{
	public partial class WatchlistView : WidgetView, ExpandableHSTableViewListener< ScripModel >, IStockSearchListener, EntryPopupDelegate, WatchlistDelegate, IPopupClose, OptionsItemListener, ClickedOnSortingList, ISelectionPopup, ITradingView
	{
		/// <summary>
		/// First appearance, while watchlistservice is still null, does one-time setup. Later
		/// appearances only request the names again if none were loaded.
		/// </summary>
		public override void onAppearing()
		{
			gridWatchList.IsVisible = true;
			var prefs = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
			// A missing or "True" TopExchangeFlag is stored as "False" before TopExchange starts
			// on a background task.
			if (prefs.GetInstance().GetData(Keys.TopExchangeFlag, null) == "True" || prefs.GetInstance().GetData(Keys.TopExchangeFlag, null) == null)
			{
				this.prefs.GetInstance().SaveData(Keys.TopExchangeFlag, "False", null);
			}
			Task.Run(()=>{TopExchange();});
			MainPage.MenuItems.HomeMainPageIcon();
			btn_1.IsEnabled = btn_2.IsEnabled = true;
			// watchlistservice doubles as the "already initialised" marker, so the segment
			// handlers inside this branch are attached only once.
			if (watchlistservice == null)
			{
				watchlistservice = RestClient.Instance.GetWatchListService();
				indexSegments.AddSegments(watchlistservice.GetIndexWatchlistNames());
				indexSegments.SelectedSegmentChanged += OnIndexSegmentChanged;

				SetupHSTableView();
				// The "dmw" user parameter becomes nameWatchlist, the name that refreshData and
				// the delete, add and reorder calls pass to the service.
				nameWatchlist = RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString();

				watchlistservice = RestClient.Instance.GetWatchListService();
				scriptservice = RestClient.Instance.GetStockDataService();

				watchlistservice.GetWatchListNames(GetWNames);
				segmentControl.SelectedSegmentChanged += (senderObj, segmentIndex) =>
				{
					// The index is stored before onSegmentSelected runs, so refreshData and
					// ClickedOnItem can reload the same segment later.
					selectedIndex = segmentIndex;
					onSegmentSelected(segmentIndex);
				};

			}
			else if (nameArray.Count == 0)
			{
				// Names came back empty on an earlier appearance, so the default name and the name
				// list are requested again.
				nameWatchlist = RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString();
				watchlistservice.GetWatchListNames(GetWNames);
			}

			// Every name equal to Wtype selects its segment, so with duplicates the last match
			// wins. Wtype is cleared afterwards, so the jump happens only once.
			if (Wtype != null)
			{
				for (int i = 0; i < nameArray.Count; i++)
				{
					if (Wtype == nameArray[i])
					{
						selectedIndex = i;
						segmentControl.SetSelectedSegment(selectedIndex);
					}
				}
				Wtype = null;
			}

		}




		/// <summary>
		/// Leaving the widget drops reorder, edit and delete modes. Because isListReordered is
		/// reset, an unsaved reorder is discarded rather than saved later.
		/// </summary>
		public override void onDisappearing()
		{
			NewIndexView.RemoveBinding();
			if (watchList != null)
				watchList.CollectionChanged -= CollectionChanged;
			isListReordered = false;
			isEditEnabled = false;
			isDeleteEnabled = false;
			UpdateWatchListView();
		}

		public void HideStockSearch()
		{

		}




		public void OnRetryButtonClicked()
		{
			refreshData();

		}

		public void OnTableRefreshSelected()
		{
			// Refreshing leaves delete mode and clears the selection, so selected rows do not
			// carry over into the reloaded data.
			if (isDeleteEnabled)
			{
				isDeleteEnabled = false;
				selectedList.Clear();
				UpdateWatchListView();
			}
			refreshData();
		}

		public void ScrollToIndex(double x,double y)
		{

		}

		private void refreshData()
		{
			// An empty nameWatchlist falls back to the first known watchlist name. With no names,
			// it stays empty.
			if (nameWatchlist.Equals("") && nameArray.Count > 0)
			{
				nameWatchlist = nameArray[0];
			}

			if(DeviceInfo.Idiom == DeviceIdiom.Tablet)
			{
				OnPopupClose();
			}

			// User watchlists are fetched with a spinner, and GetStockData receives the result.
			// Index segments are reloaded through onSegmentSelected with the stored index instead.
			if (!isIndex)
			{
				CustomActivityIndicatorManager.Show();
				watchlistservice.GetWatchListStocks(nameWatchlist, GetStockData);

			}
			else
			{
				onSegmentSelected(selectedIndex);
			}

		}

	

		public void OpenOrderBook(object sender, EventArgs args)
		{
			OpenWidget(new OrderView(), L10n.Localize("ORDER_BOOK", ""));
		}

		public void OpenPosition(object sender, EventArgs args)
		{
			OpenWidget(new PositionView(), L10n.Localize("POSITION", ""));
		}

		private void OpenWidget(WidgetView widgetView, string title)
		{
			MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false, null, false, true);
		}

		public void DeleteInstrument(ScripModel selectedItem)
		{
			watchlistservice.DeleteScripFromMarketWatch(nameWatchlist, selectedItem, IsDeleteStock);
		}

		/// <summary>
		/// Callback for a single delete. On a network or server failure, only the alert's positive
		/// button retries the same delete. On success, the count drops by one and the scrip is
		/// removed locally. Any other response is ignored.
		/// </summary>
		private void IsDeleteStock(ScripModel scripModel, int code, string message)
		{
			if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					customAlert.ShowAlertNoInternet((obj) => {
						if(obj.Equals(CustomAlertButtonType.PositiveButton)) {
							DeleteInstrument (scripModel);
						}
					},code,message,true);
				});
			}
			else
			{
				if (code == 1 && message == "OK")
				{
					userWatchlistCount = userWatchlistCount - 1;
					DeleteStock(scripModel);
				}
			}
		}

		/// <summary>
		/// In the multi-delete callback, the alert retries the whole list whatever button is
		/// pressed. On success the count drops by the list size, so 5 scrips with 3 deleted leaves
		/// 2. Any other response shows the message and leaves delete mode.
		/// </summary>
		private void IsDeleteMultiStock(List<ScripModel> scripModelList, int code, string message)
		{
			if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
			{
				customAlert.ShowAlertNoInternet((obj) => {
					watchlistservice.DeleteMultiScripFromMarketWatch(nameWatchlist, scripModelList, IsDeleteMultiStock);
				},code,message,false);
			}
			else
			{
				if (code == 1 && message == "OK")
				{
					userWatchlistCount = userWatchlistCount - scripModelList.Count;
					foreach (var scripModel in scripModelList)
					{
						DeleteStock(scripModel);
					}
				}
				else
				{
					Utility.MakeToast(message);

					isDeleteEnabled = false;
					CustomActivityIndicatorManager.Hide();
					UpdateWatchListView();

					selectedList.Clear();
				}
			}
		}

		/// <summary>
		/// Removes the scrip from both service arrays. deleteCount is decremented on the main
		/// thread: if it starts at 2, the second removal ends delete mode, hides the spinner and
		/// clears the selection.
		/// </summary>
		private void DeleteStock(ScripModel scripModel)
		{
			watchlistservice.getWatchListArray().Remove(scripModel);
			watchlistservice.getMainWatchListArray().Remove(scripModel);
			Device.BeginInvokeOnMainThread(() =>
			{
				deleteCount--;
				if (deleteCount == 0)
				{
					isDeleteEnabled = false;
					CustomActivityIndicatorManager.Hide();
					UpdateWatchListView();

					selectedList.Clear();

				}
			});
			// This empty check runs right away, not on the main thread. It switches the widget to
			// the no-data section.
			if (watchlistservice.getWatchListArray().Count == 0)
			{
				createWatchlist.IsVisible = false;
				nodata_section.IsVisible = true;
				HSTableView.IsVisible = false;
				noInsLabel.IsVisible = true;
			}
		}

		public void onBackpress()
		{
			isNewWatchlitsCreated = false;
		}

		public void OnPopupClose()
		{
			btn_1.IsEnabled = btn_2.IsEnabled = true;
		}

		/// <summary>
		/// If the deleted watchlist is the one selected, selection moves to the previous segment.
		/// For segment 0 it moves to segment 1, and only when more than one name exists.
		/// </summary>
		public void onWatchlistDelete(string watchlistname)
		{
			var index1 = segIndexSelected + 1;
			var index2 = segIndexSelected - 1;
			if (selectedWatchList.Equals(watchlistname))
			{
				if (segIndexSelected != 0)
				{
					segmentControl.SetSelectedSegment(index2);
				}
				else if(nameArray.Count>1)
				{				
					segmentControl.SetSelectedSegment(index1);
				}
			}
		}
		
		public void itemSelected(DropDownDataModel dropDownDataModel)
		{
			// Actions are matched on the dropdown's display text; any unmatched text does nothing.
			switch (dropDownDataModel.topLblString)
			{
				case "Manage Watchlist":
					icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
					isEditEnabled = false;
					HSTableView.IsContextMenuEnabled = !isEditEnabled;
					AddWatchlist();
					break;

				case "Delete":
					// Delete mode hides the expanded menu and turns off pull-to-refresh while rows
					// are being picked.
					isDeleteEnabled = true;
					HSTableView.HideExpandableMenu();
					UpdateWatchListView();
					HSTableView.DisableRefresh();
					break;

				case "Reorder":
					// Reordering needs at least two scrips. The handler is removed before being
					// added, so choosing Reorder twice does not subscribe twice.
					if (userWatchlistCount > 1)
					{
						isEditEnabled = true;
						HSTableView.IsContextMenuEnabled = !isEditEnabled;
						HSTableView.HideExpandableMenu();
						HSTableView.DisableRefresh();
						UpdateWatchListView();
						watchList.CollectionChanged -= CollectionChanged;
						watchList.CollectionChanged += CollectionChanged;
					}
					else
					{
						Utility.MakeToast(L10n.Localize("REORDER_TOAST", ""));
					}
					break;
				case "Change View":
					// Maps each view type to whether it is the current one, so the popup can mark
					// the active view. Dictionary.Add throws if ViewTypes has a duplicate name.
					Dictionary<string, bool> viewDict = new Dictionary<string, bool>();
					foreach (var item in ViewTypes)
					{
						if (item == ViewType)
						{
							viewDict.Add(item, true);
						}
						else
						{
							viewDict.Add(item, false);
						}
					}

					SelectionListPopup listPopup = new SelectionListPopup(viewDict);
					listPopup.SelectionPopup = this;
					Device.BeginInvokeOnMainThread(() =>
					{
						PopupNavigation.Instance.PushAsync(listPopup);
					});
					break;
			}
		}

		public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, ScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
		{
			ActionSelected(SelectedIndex, DataModel);
		}

		public void OnAddClicked(List<ScripModel> ScripModelList)
		{
			Utility.AddToMultiWatchList(ScripModelList, AddToWatchListCallback, nameWatchlist);
		}

		public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, ScripModel item)
		{
		}

		public void OnSortingDropdownClicked(SortWatchlistEnum sortWatchlistEnum)
		{
            watchlistservice.ProcessSorting(sortWatchlistEnum, LoadMarketWatchData);
		}

		public void OnAddClicked(List<ScripModel> ScripModelList, string Watchlistname = null)
		{
			// When a watchlist name is given, it becomes the add target and the segment control
			// jumps to it before the scrips are added.
			if (Watchlistname != null)
			{
				int i = 0;
				i = nameArray.IndexOf(Watchlistname);
				nameWatchlist = Watchlistname;
				segmentControl.SetSelectedSegment(segmentControl.GetIndexOfSegmentName(Watchlistname));
				
			}
			Utility.AddToMultiWatchList(ScripModelList, AddToWatchListCallback, nameWatchlist);
		}

		/// <summary>
		/// The third header button does one of three things by mode: it saves a reorder, confirms
		/// the delete, or opens the sort popup.
		/// </summary>
		internal void Btn3_method(object sender, System.EventArgs e)
		{
			if (isEditEnabled)
			{
				isEditEnabled = false;
				HSTableView.IsContextMenuEnabled = !isEditEnabled;
				HSTableView.SetDraggableEnabled(false);
				UpdateWatchListView();
				WatchlistRearrangedOrder();
			}
			else if (isDeleteEnabled)
			{
				DeleteStocks();
			}
			else
			{
				SortingPopupPage.ClickedOnSortingList = this;

				// Phone margins differ between Android and other platforms; on tablets the popup
				// is placed using the grid's width.
				if(DeviceIdiom.Phone == DeviceInfo.Idiom)
				{
					if (Device.RuntimePlatform == "Android")
					{
						SortingPopupPage.SetMargin(new Thickness(0, 115, 65, 0));
					}
					else
					{
						SortingPopupPage.SetMargin(new Thickness(0, 95, 65, 0));
					}
				}
				else
				{
					SortingPopupPage.SetLocation(gridWatchList.Width,100);
				}
				PopupNavigation.Instance.PushAsync(SortingPopupPage);
			}
		}

		public void ClickedOnSortingName(SortingModel sortModel, bool isSelected)
		{
			// The chosen sort name is stored under Keys.Sort before sorting, and
			// LoadMarketWatchData receives the sorted result.
			prefs.GetInstance().SaveData(Keys.Sort, sortModel.name, null);
			OnSortingDropdownClicked(sortModel.SortEnum);
		}

		/// <summary>
		/// Looks up the sorting model whose name matches and marks it selected.
		/// </summary>
		private SortWatchlistEnum GetSelectedSortEnum(string sortEnum)
		{
			SortingModel model = null;
			var list = SortingPopupPage.GetSortingData();
			foreach (var item in list)
			{
				if (item.name.Equals(sortEnum))
				{
					model = item;
					model.IsSelected = true;
					break;
				}
			}
			return model.SortEnum;
		}

		public void LoadMarketWatchData(int code,string message)
		{
			// Only code 1 reloads the table; other codes keep the rows already shown.
			if (code == 1)
			{
				HSTableView.LoadData(watchlistservice.getWatchListArray());

			}
		}

		/// <summary>
		/// Any change to the watched collection while in reorder mode marks the list as reordered.
		/// </summary>
		private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			isListReordered = true;
		}

		private void WatchlistRearrangedOrder()
		{
			// Unsubscribes first, then sends the order only if a change was seen. The flag is
			// reset as soon as the request is sent.
			watchlistservice.getWatchListArray().CollectionChanged -= CollectionChanged;
			if (isListReordered)
			{
				watchlistservice.SaveWatchlistRearrangedOrder(nameWatchlist, watchlistservice.getWatchListArray(), ReorderResponse);
				isListReordered = false;
			}
		}

		private void ReorderResponse(int code, string message)
		{
			if (code == 1 && message.Equals("OK"))
			{
				Utility.MakeToast(L10n.Localize("WATCHLIST_REORDERED", ""));

				// A saved manual order replaces any sorting, so the popup selection and Keys.Sort
				// are both reset to "None" before the stocks are refetched.
				var list = SortingPopupPage.GetSortingData();
				foreach (var item in list)
				{
					if (item.name.Equals("None"))
					{
						item.IsSelected = true;
					}
					else
					{
						item.IsSelected = false;
					}
				}
				prefs.GetInstance().SaveData(Keys.Sort, "None", null);

				CustomActivityIndicatorManager.Show();
				watchlistservice.GetWatchListStocks(nameWatchlist, GetStockData);
			}
			else
			{
				Utility.MakeToast(message);				
			}
		}

		/// <summary>
		/// Closing the chart forces portrait and turns off rotation, then pops a modal without
		/// animation only if one is open.
		/// </summary>
		public async void ChartBackButton()
		{
			IsChartOpen = false;
			DependencyService.Get<IOrientationHandler>(DependencyFetchTarget.GlobalInstance).ForcePortrait();
			DependencyService.Get<IOrientationHandler>(DependencyFetchTarget.GlobalInstance).shouldRotate(false);
			if (Navigation.ModalStack.Count > 0)
			{
				await Navigation.PopModalAsync(false);
			}
		}

		public void ClickedOnItem(string SelectedItem, bool isSelected)
		{
			CustomActivityIndicatorManager.Show();
			// The view type must be saved before SetupHSTableView, which reads it back to pick the
			// header.
			Viewprefs.GetInstance().SaveData(Keys.WatchlistviewType, SelectedItem, null);
			SetupHSTableView();
			onSegmentSelected(selectedIndex);
		}

		private void SetupHSTableView()
		{
			// Both header layouts and any old table are removed, and the old table's listener is
			// cleared, so only one header and one table remain after the rebuild.
			HeaderLayout.Children.Remove(AdvanceViewLayout);
			HeaderLayout.Children.Remove(ScripLayout);

			if (HSTableView != null)
			{
				gridWatchList.Children.Remove(HSTableView);
				HSTableView.ExpListener = null;
			}
			HSTableView = new ExpandableHSTableView<ScripModel, WatchListCell>(ListViewCachingStrategy.RecycleElement);
			ViewType = Viewprefs.GetInstance().GetData(Keys.WatchlistviewType, null);
			// Any view type other than "Advance View", including null, gets the scrip header.
			switch (ViewType)
			{
				case "Advance View":
					HeaderLayout.Children.Add(AdvanceViewLayout);
					AdvanceViewLayout.setUpHeader(50);
					break;
				default:
					HeaderLayout.Children.Add(ScripLayout);
					ScripLayout.setUpHeader(50);
					break;

			}

			HSTableView.ExpListener = this;
			HSTableView.SetBackGroundColor(((Color)Application.Current.Resources["Accent"]));

			HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
			HSTableView.SetNoDataLabelStyle(((Style)Application.Current.Resources["HST_NoDataLabelStyle"]));

			HSTableView.SetInfoLabelStyle(((Style)Application.Current.Resources["HST_NoDataLabelStyle"]));
			HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle(((Style)Application.Current.Resources["HST_RetryButtonStyle"]));

			List<MenuOption> mList;
			// Phones and tablets get different row menu options. Loading the menu and hiding the
			// spinner are posted to the main thread.
			if (DeviceIdiom.Phone == DeviceInfo.Idiom)
			{
				mList = ExpandableMenuOptionsManager.GetPostWatchlistOptions();
			}
			else
			{
				mList = ExpandableMenuOptionsManager.GetPostWatchlistOptionsForTablet();
			}
			Device.BeginInvokeOnMainThread(() =>
			{
				HSTableView.LoadMenu(mList, -1);
			});

			HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;

			// The new table goes into column 0, row 4 of the grid.
			gridWatchList.Children.Add(HSTableView, 0, 4);

			Device.BeginInvokeOnMainThread(() =>
			{
				CustomActivityIndicatorManager.Hide();

			});

		}
	}
}

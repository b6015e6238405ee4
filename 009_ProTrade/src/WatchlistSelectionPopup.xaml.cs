/*
 * Shows the user's saved watchlist names as a single-choice list, with the name given to the
 * constructor marked at the start. On Add, it passes the marked name to a listener, or adds a
 * security to that watchlist. The constructor asks the watchlist service for the names. The answer
 * is handled on the main thread and passed to Initialize, which builds the table and puts it into
 * the XAML panel. Row taps and the Add tap share the IsSelected flags in SettingItems, which are
 * the only record of the choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class WatchlistSelectionPopup : Rg.Plugins.Popup.Pages.PopupPage, HSTableViewListener<WatchlistSelectionModel>
    {
        public IListPopUp ipopuplist;
        public ObservableCollection<WatchlistSelectionModel> SettingItems;
        public ObservableCollection<WatchlistSelectionModel> Selecteditem;
        HSTableView<WatchlistSelectionModel, WatchlistSelectionCell> HSTableView;
        IPlatformPreferences pref = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
        public ScripModel ScripModel;

        /// <summary>
        /// Used only when ipopuplist is null, and passed with ScripModel to Utility.AddToWatchList.
        /// </summary>
        public Action<int, string> AddToWatchListCallback;
        /// <summary>
        /// Name of the row to mark at the start; null leaves every row unmarked.
        /// </summary>
        readonly string WatchListName;

        public WatchlistSelectionPopup(string WatchListName = null)
        {
            this.WatchListName = WatchListName;
            InitializeComponent();
            // The names arrive later in GetWNames, so the table does not exist until that callback
            // runs.
            RestClient.Instance.GetWatchListService().GetCachedWatchListNames(GetWNames);
        }
        void GetWNames(WatchListName bean, int code, string message)
        { 
            // Initialize creates and adds views, so all handling of the result is posted to the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                ObservableCollection<WatchlistSelectionModel> watchlistSelectionModels = new ObservableCollection<WatchlistSelectionModel>();
                // Any code other than 1 gives an empty collection, and the table is still built
                // with no rows.
                if (code == 1)
                {
                    List<string> list = ((JToken)bean.WatchListNameArray).ToObject<List<string>>();
                    foreach (string c in list)
                    {
                        // The match is exact and case-sensitive: a WatchListName of "Tech" marks a
                        // "Tech" row but not a "tech" row.
                        if (this.WatchListName != null && this.WatchListName.Equals(c))
                        {
                            watchlistSelectionModels.Add(new WatchlistSelectionModel
                            {
                                name = c,
                                IsSelected = true
                            });
                        }
                        else
                        {
                            watchlistSelectionModels.Add(new WatchlistSelectionModel
                            {
                                name = c,
                                IsSelected = false
                            });
                        }
                    }
                }
                Initialize(watchlistSelectionModels);
            });
        }
        public void Initialize(ObservableCollection<WatchlistSelectionModel> popupModelList)
        {
            Selecteditem = new ObservableCollection<WatchlistSelectionModel>();


            // This is the same collection object that is loaded into the table, so the flags set
            // in OnItemSelected are the ones Buttonclicked reads.
            SettingItems = popupModelList;

            //Listview
            HSTableView = new HSTableView<WatchlistSelectionModel, WatchlistSelectionCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.SetBackGroundColor((Xamarin.Forms.Color)Application.Current.Resources["Accent"]);
            HSTableView.listener = this;

            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.DisableRefresh();
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetInfoLabelText("");
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView?.LoadData(SettingItems);

            // If several rows are marked, the table scrolls to each in turn and ends at the last
            // one.
            foreach(var item in popupModelList)
            {
               if(item.IsSelected)
                    HSTableView.scrollToPosition(item, ScrollToPosition.Start, false);
            }
            // PopUppanel is the StackLayout between the two dividers in the XAML.
            PopUppanel.Children.Add(HSTableView);

        }

        //When an item is selected
        public void OnItemSelected(int selectedItemIndex, WatchlistSelectionModel item)
        {
            // Clearing every flag before marking the tapped item keeps at most one row marked.
            foreach(var models in SettingItems)
            {
                models.IsSelected = false;
            }
            item.IsSelected = true;
            // The listener is told on every tap, and the flag passed is always true here.
            ipopuplist?.ClickedOnitem(item.name,item.IsSelected);
        }

        public void OnRetryButtonClicked()
        {
         
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        void Buttonclicked(object sender, EventArgs e)
        {
            string name = null;
            if (SettingItems == null)
                return;
            // If more than one row is marked, the last one wins.
            foreach (var models in SettingItems)
            {
                if (models.IsSelected)
                    name = models.name;
            }
            // This is set before the null check, so it becomes null when nothing is marked.
            WatchlistView.Wtype = name;

            if (name == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_WATCHLIST",""));
                return;

            }
            // The choice is saved under Keys.Watchlistview before the listener or the add runs.
            pref.GetInstance().SaveData(Keys.Watchlistview, name);
            if (ipopuplist != null)
            {
                this.ipopuplist.ClickedOnAddButton(name);
            }
            else
            {
                Utility.AddToWatchList(ScripModel, AddToWatchListCallback, name);
            }
            // Closes the popup without awaiting the result.
            Navigation.PopPopupAsync();
        }
    }
}

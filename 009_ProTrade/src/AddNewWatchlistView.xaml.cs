/*
 * Lets the user create and delete watchlists. On construction it asks the watchlist service for
 * the existing names, and the callback fills a dropdown with one row per name and its index.
 * Saving a name checks that it is a single alphanumeric word not already present (ignoring case),
 * keeps it as pending and opens a stock search page. Only a successful add of the chosen stocks
 * puts the name at the front of the list and notifies the delegate. Deleting asks for
 * confirmation, calls the service, and removes the name locally only after the service reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace ProTrade
{
    public partial class AddNewWatchlistView : WidgetView, IStockSearchListener, DropDownListener
    {
        /// <summary>
        /// Existing watchlist names in display order. GetWNames replaces the whole list, and the
        /// delete and add callbacks edit it in place. It drives the duplicate check and the
        /// last-watchlist guard.
        /// </summary>
        public List<string> nameArray;
        /// <summary>
        /// Bound as the list's ItemsSource. It is cleared and refilled rather than replaced, so the
        /// binding stays the same.
        /// </summary>
        ObservableCollection<DropDownDataModel> listViewData = new ObservableCollection<DropDownDataModel>();

        int FontSize = 12;
        FontIcon icon = FontIcon.getInstance();
        CustomAlert customAlert = new CustomAlert();
        IWatchListService watchlistservice;
        /// <summary>
        /// Name waiting to be deleted. It is kept so the retry alert and DeleteWatchlist can still
        /// use it after the confirmation closure has returned.
        /// </summary>
        public string tempWatchlist;
        /// <summary>
        /// Name of the watchlist being created. It is set before stock search opens and read by
        /// AddToWatchListCallback, which clears it after a successful add.
        /// </summary>
        public string nameWatchlist;
        private WatchlistDelegate wlDelegate;
        /// <summary>
        /// Allows only one or more ASCII letters or digits, so an empty string also fails.
        /// </summary>
        private const string AlphaNumericRegex = @"^[A-Za-z0-9]+$";

        public AddNewWatchlistView(WatchlistDelegate del)
        {          
            InitializeComponent();
            doneButton.Image = Theme.Icon_Done;
            wlDelegate = del;
            if (Utility.HasNotch)
            {
                Padding = (OnPlatform<Thickness>)Application.Current.Resources["App_TopBottomPadding"];
            }
            icon.setIcon(backButton,FontIcon.BACK_BOLD);
            doneButton.IsVisible = false;
            watchlistservice = RestClient.Instance.GetWatchListService();
            // Names arrive asynchronously in GetWNames, which fills the list.
            watchlistservice.GetWatchListNames(GetWNames);
            nameArray = new List<string>();
            listViewRef.ItemTemplate = new DataTemplate(() =>
            { 
                return new WatchListDropdownCustomCell(this,(Color)Application.Current.Resources["Dark_Secondary_Text"]); 
                 
            });
            // Deselects each row right after it is tapped so the highlight does not stay.
            listViewRef.ItemSelected += (sender, e) => {
			if (e == null) // has been set to null, do not 'process' tapped event
				return;
			((ListView)sender).SelectedItem = null; // de-select the row
		    };
        }
        /// <summary>
        /// Copies wnames into nameArray, then appends one row per name with its zero-based
        /// position; for example, ["A","B"] gives rows A/0 and B/1. Rows are added to whatever
        /// listViewData already holds.
        /// </summary>
        public void loadWatchlist(List<string> wnames)
        {
            nameArray = new List<string>(wnames);
            List<string> tmpData = new List<string>();
            foreach (var scrip in nameArray)
            {
                tmpData.Add(scrip.ToString());
            }
            String[] stockNames = tmpData.ToArray();
            int pos = 0;
            foreach (var scrip in stockNames)
            {
                listViewData.Add(new DropDownDataModel()
                {
                    topLblString = scrip,
                    position = pos
                });
                pos = pos + 1;
            }
            listViewRef.ItemsSource = listViewData;
        }
        /// <summary>
        /// Done is shown only while the entry holds at least one non-whitespace character.
        /// </summary>
        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(searchBarEntry.Text))
            {
                doneButton.IsVisible = true;
            }
            else
            {
                doneButton.IsVisible = false;
            }
        }
        void OnEntryTextChanged()
        {

        }
    
        /// <summary>
        /// Callback for DeleteMarketWatch. Code 1 with the message "OK" finishes the deletion
        /// locally. On a network or server failure, an alert offers a retry, and its positive
        /// button sends the delete again for tempWatchlist. Any other result shows the message as a
        /// toast.
        /// </summary>
        void IsWatchlistNameDelete(WatchListName bean, int code, string message)
        {
            if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlertNoInternet((obj) =>
                    {
                            if (obj.Equals(CustomAlertButtonType.PositiveButton))
                                {
                                    watchlistservice.DeleteMarketWatch(tempWatchlist, IsWatchlistNameDelete);
                                }
                    }, code, message, true);
                });
            }
            else if (code == 1 && message.Equals("OK"))
            {
                DeleteWatchlist();
            }
            else
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Utility.MakeToast(message);
                });
            }
        }
        /// <summary>
        /// Clears the service's watchlist array, drops the name from nameArray, rebuilds the rows
        /// and informs the delegate.
        /// </summary>
        void DeleteWatchlist()
        {
            watchlistservice.getWatchListArray().Clear();
            nameArray.Remove(tempWatchlist);
            string sendWName = "No_Watchlist";
            reloadDropDown(sendWName);
            wlDelegate.deleteWatchList(tempWatchlist);
        }
        /// <summary>
        /// Empties the entry and rebuilds every row from nameArray with fresh positions, so
        /// positions stay 0..n-1 after an insert or a removal. The watchlistName argument is not
        /// read.
        /// </summary>
        public void reloadDropDown(string watchlistName)
        {
            searchBarEntry.Text = "";
            listViewData.Clear();
            List<string> tmpData = new List<string>();
            foreach (var scrip in nameArray)
            {
                tmpData.Add(scrip.ToString());
            }
            String[] stockNames = tmpData.ToArray();
            int pos = 0;
            foreach (var scrip in stockNames)
            {
                listViewData.Add(new DropDownDataModel()
                {
                    topLblString = scrip,
                    position = pos
                });
                pos = pos + 1;
            }
            listViewRef.ItemsSource = listViewData;
        }
        /// <summary>
        /// A name with a space gets the single-word toast before the regex is checked. Otherwise
        /// the whole name must be alphanumeric: "Tech 1" gets the single-word toast, "Tech#1" the
        /// special-characters toast, and "Tech1" passes.
        /// </summary>
        public bool validation(string watchlistName)
        {
            if (watchlistName.Contains(" "))
            {
               Utility.MakeToast(L10n.Localize("SINGLE_WORD_WATCHLIST_NAME", ""));
                return false;
            }
            if (Regex.IsMatch(watchlistName, AlphaNumericRegex, RegexOptions.IgnoreCase))
            {
                return true;
            }
            else
            {
                Utility.MakeToast(L10n.Localize("SPECAIL_CHARACTERS_NOT_ALLOWED", ""));
                return false;
            }
        }
        /// <summary>
        /// After validation, looks for an existing name while ignoring case, so "tech1" is refused
        /// when "Tech1" already exists.
        /// </summary>
        void saveButtonClicked(object sender, System.EventArgs e)
        {
            
            doneButton.IsVisible = false;
            string watchlistName = searchBarEntry.Text.ToString();
           
            bool IsValid = validation(watchlistName);
            if (IsValid)
            {
                bool nameBool = nameArray.Contains(watchlistName, StringComparer.OrdinalIgnoreCase);
                if (nameBool == false)
                {
                    addWatchlist(watchlistName, true);
                }else{
                    Utility.MakeToast(L10n.Localize("DUPLICATE_WATCHLIST_NAME", "")); 
                }
            }
        }
        void backButtonPressed(object sender, System.EventArgs e)
        {           
            backPressNvigation();
        }
        /// <summary>
        /// Stores the pending name and resets the entry before opening stock search. The name joins
        /// nameArray only after the stocks are saved.
        /// </summary>
        public void addWatchlist(string watchlistName, bool value)
        {
            nameWatchlist = watchlistName;
            reloadDropDown(watchlistName);
            OpenStockSearch(value);
        }
        /// <summary>
        /// Runs on the main thread because it updates the UI. Code 1 replaces nameArray from the
        /// JSON array and loads the rows. On a network or server failure, the alert callback sends
        /// the request again whichever button is pressed.
        /// </summary>
        void GetWNames(WatchListName bean,int code,String message)
        {
            Log.print("GetWNames");
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                if (code == 1)
                {
                    nameArray = bean.WatchListNameArray.ToObject<List<String>>();
                    loadWatchlist(nameArray);
                }
                else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
                {
                    customAlert.ShowAlertNoInternet((obj) =>
                    {
                            watchlistservice.GetWatchListNames(GetWNames);
                    
                    }, code, message,false);
                  
                }
            });
        }
      
        /// <summary>
        /// On phones this view is modal, so it is popped; on tablets and desktops it is closed as a
        /// widget.
        /// </summary>
        private async void backPressNvigation()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                DebugInfo.Log("PopModalAsync");
                await Navigation.PopModalAsync();
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                MainPage.ProTradeNavigation.CloseWidget();
            }
        }
        /// <summary>
        /// Opens search in add-to-new-watchlist mode with this view as the listener, so
        /// SelectedItem or OnAddClicked receive the chosen stocks.
        /// </summary>
        internal void OpenStockSearch(bool value)
        {
            var stockSearchPage = new AllStockSearchPage(value);
            stockSearchPage.IsFromAddNewWList(true);
            stockSearchPage.stockSearchListener = this;
            stockSearchPage.ChangeDetailButtonTitle(L10n.Localize("ADD", ""));
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                MainPage.ProTradeNavigation.OpenWidgetInModel(stockSearchPage, L10n.Localize("STOCK_SEARCH", ""), false);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                MainPage.ProTradeNavigation.OpenWidget(stockSearchPage, L10n.Localize("STOCK_SEARCH", ""));
            }
        } 
        
        /// <summary>
        /// Adds the one chosen stock under the pending name and closes this view without waiting
        /// for the callback.
        /// </summary>
        public void SelectedItem(ScripModel scripModel)
        {
            Log.print("SelectedItem");
            Utility.AddToWatchList(scripModel, AddToWatchListCallback, nameWatchlist);
            backPressNvigation();
        }
        /// <summary>
        /// Shared by the single-stock and multi-stock adds. On success it tells the delegate, puts
        /// the name first in nameArray and rebuilds the rows. nameWatchlist is then cleared, so a
        /// later success does not add the name a second time.
        /// </summary>
        void AddToWatchListCallback(int code, String message)
        {
            if (code == 1 && message.Equals("OK"))
            {
                if(nameWatchlist != null){
                    wlDelegate.addWatchlist(nameWatchlist);
                    nameArray.Insert(0, nameWatchlist);
                    reloadDropDown(nameWatchlist);                   
                }
                nameWatchlist = null;
            }
            else
            {
                Utility.MakeToast(message);
            }
            
        }
        public void OnBackClicked(bool isScripAdded)
        {
        }
        /// <summary>
        /// Tells the delegate, then refuses when only one watchlist remains. Otherwise it remembers
        /// the name for retries and asks for confirmation. On Yes it calls the service and rebuilds
        /// the rows at once, but the name leaves nameArray only when the delete callback reports
        /// success.
        /// </summary>
        public void DropDownItemSelected(string watchlistname)
        {
            wlDelegate.onWatchlistDelete(watchlistname);            
            if (nameArray.Count > 1)
            {
                tempWatchlist = watchlistname;
                searchBarEntry.Unfocus();
                CustomAlert customAlert = new CustomAlert();
                customAlert.ShowAlert(L10n.Localize("DELETE_MESSAGE", ""), (obj) =>
                {
                    if (obj == CustomAlertButtonType.PositiveButton)
                    {
                        watchlistservice.DeleteMarketWatch(watchlistname, IsWatchlistNameDelete);
                        reloadDropDown(watchlistname);
                    }
                }, L10n.Localize("DELETE_ALERT", ""),
                    L10n.Localize("Yes", ""),
                    L10n.Localize("No", ""));
            }
            else
            {
                Utility.MakeToast(L10n.Localize("ERROR_DELETE_DEFAULT_WATCHLIST", ""));
            }
        }
        /// <summary>
        /// Lets the delegate react whenever this view goes away.
        /// </summary>
        public override void onDisappearing()
        {
            wlDelegate.onBackpress();
        }

        /// <summary>
        /// Multi-stock counterpart of SelectedItem. It adds under nameWatchlist and ignores the
        /// WstchListname argument.
        /// </summary>
        public void OnAddClicked(List<ScripModel> ScripModelList, string WstchListname = null)
        {
            Utility.AddToMultiWatchList(ScripModelList, AddToWatchListCallback, nameWatchlist);
            backPressNvigation();
        }
    }

}

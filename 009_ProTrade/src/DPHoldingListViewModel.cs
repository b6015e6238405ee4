/*
 * Loads a client's depository holdings in two chained asynchronous calls. GetHoldingList shows a
 * busy indicator and asks for the user profile. AccDetailResponse checks that the profile has a
 * depository account number, turns the profile's enabled exchange keys into display names from a
 * bundled config file, and requests the holdings. GetDPHoldingsResponse keeps a copy of the result
 * and calls UpdateUI, which refills the bound list and sets which quantity columns each row shows
 * for block or release mode. LoadDataHandler subscribers receive the refilled list, or null on
 * failure, and BlockHolding opens the block screen for the first selected holding.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    public class DPHoldingListViewModel : BaseViewModel
    {

        public ICommand GetHoldingListCommand { get; private set; }

        public ICommand BlockHoldingsCommand { get; private set; }

        public ICommand SegmentCommand { get; private set; }

        IDPHoldingsService dpHoldingservice;
        IUserDetailService UserDetail;
        IHoldingsService holdingService;

        ObservableCollection<DPHoldingModel> alldpHoldingList = new ObservableCollection<DPHoldingModel>();
        ObservableCollection<HoldingModel> holdingModelList = new ObservableCollection<HoldingModel>();
        /// <summary>
        /// BlockHolding reads only the first entry, so when several holdings are selected the
        /// others are not passed on.
        /// </summary>
        public ObservableCollection<DPHoldingModel> SelectedBlockList;

        string dpholdingId = "";
        public ObservableCollection<DPHoldingModel> dPHoldingModels;
        bool isMtf = false; 
        /// <summary>
        /// UpdateUI rebuilds dPHoldingModels from this list, so both lists must already be set,
        /// which GetDPHoldingsResponse does before it first calls UpdateUI.
        /// </summary>
        public ObservableCollection<DPHoldingModel> OriginalList;
        /// <summary>
        /// Chooses release mode over block mode; it is sent with the holdings request and decides
        /// which quantity columns UpdateUI shows.
        /// </summary>
        public bool IsSelectedReleaseHolding = false;

        private bool _isDPAccount;
        private bool _mainLayout;
        private bool _mainGrid;
        private bool listview;
        public bool IsDPAccount
        {
            get { return _isDPAccount; }
            set
            {
                _isDPAccount = value;
                OnPropertyChanged("IsDPAccount");
            }
        }

        public bool MainLayout
        {
            get { return _mainLayout; }
            set
            {
                _mainLayout = value;
                OnPropertyChanged("MainLayout");
            }
        }

        public bool MainGrid
        {
            get { return _mainGrid; }
            set
            {
                _mainGrid = value;
                OnPropertyChanged("MainGrid");
            }
        }

        public bool ListView
        {
            get { return listview; }
            set
            {
                listview = value;
                OnPropertyChanged("ListView");
            }
        }

        /// <summary>
        /// The setter raises no property change, so bound controls are not told about updates; the
        /// value is only read when BlockHolding opens the block screen.
        /// </summary>
        public bool IsMtf
        {
            get { return isMtf; }

            set
            {
                isMtf = value;
            }
        }

        public delegate void LoadDataEvent(ObservableCollection<DPHoldingModel> listDpholding);
        /// <summary>
        /// Subscribers receive the display list, or null when the profile call fails, when stat is
        /// not "Ok", or when the holdings call fails.
        /// </summary>
        public event LoadDataEvent LoadDataHandler;


        public DPHoldingListViewModel()
        {
            SelectedBlockList = new ObservableCollection<DPHoldingModel>();

            dpHoldingservice = RestClient.Instance.GetDPHoldingService();
            UserDetail = RestClient.Instance.GetUserDetailService();
            holdingService = RestClient.Instance.GetHoldingService();

            GetHoldingListCommand = new Command(GetHoldingList);
            BlockHoldingsCommand = new Command(BlockHolding);
            SegmentCommand = new Command(UpdateUI);
        }

        /// <summary>
        /// With nothing selected, the user gets a localized toast and no screen opens.
        /// </summary>
        private void BlockHolding()
        {
            if (SelectedBlockList.Count() > 0)
            {
                MainPage.ProTradeNavigation.OpenWidget(new DPHoldingBlockReleaseView("Block DPHolding", SelectedBlockList[0], isMtf), "Block DPHolding", true, null, false, true);
            }
            else
            {
                Utility.MakeToast(L10n.Localize("PLEASE_SELECT_ATLEASE_ONE_DP"));
            }
        }

        /// <summary>
        /// Every response path later hides this indicator on the main thread.
        /// </summary>
        void GetHoldingList()
        {
            CustomActivityIndicatorManager.Show();
            UserDetail.GetUserProfile(AccDetailResponse);
        }

        /// <summary>
        /// The response must be a JObject with status, error_message and data keys; a status of 1
        /// means the profile call succeeded.
        /// </summary>
        void AccDetailResponse(Object data)
        {
            JObject _userprofilegetResult = (JObject)data;
            int status = Convert.ToInt32((_userprofilegetResult["status"].ToString()));
            string errorMsg = _userprofilegetResult["error_message"].ToString();

            if (status == 1)
            {
                JObject responseData = (JObject)_userprofilegetResult["data"];
                // Without an account number the method stops before the holdings request and
                // raises no LoadDataHandler, so the view depends on the layout flags alone.
                if (!responseData.ContainsKey("dpAccountNumber"))
                {
                    Device.BeginInvokeOnMainThread(() => { CustomActivityIndicatorManager.Hide(); });
                    MainLayout = false;
                    MainGrid = false;
                    ListView = false;
                    IsDPAccount = true;
                    return;
                }
                // The comparison is ordinal and case-sensitive, so "OK" or "ok" take the failure
                // path.
                if (responseData["stat"].ToString().Equals("Ok"))
                {
                    MainLayout = true;
                    MainGrid = true;
                    ListView = true;
                    IsDPAccount = false;

                    dpholdingId = responseData["dpAccountNumber"].ToString();
                    holdingModelList.Clear();
                    // The config holds an Exchange array of DataKey/Display pairs; a repeated
                    // DataKey makes Dictionary.Add throw.
                    string enabledDataString = Utility.ReadFile("Config.ExchangeEnableDataKey.json");
                    Dictionary<string, string> exchEnabled = new Dictionary<string, string>();
                    
                    JObject exchJson = JObject.Parse(enabledDataString);
                    //update the exchange list
                    JArray exchArray = (JArray)exchJson["Exchange"];
                    int listLength = exchArray.Count;
                    for (int listJsonIndex = 0; listJsonIndex < listLength; listJsonIndex++)
                    {
                        exchEnabled.Add(exchArray[listJsonIndex]["DataKey"].ToString(), exchArray[listJsonIndex]["Display"].ToString());
                    }
                    // For example, "A|B|C" with only A and B in the config gives the display names
                    // of A and B, in profile order, and C is dropped.
                    var keysArr = responseData["exchEnabled"].ToString().Split('|');
                    int enabledArrayLength = keysArr.Length;
                    List<string> exchngEnabledList = new List<string>();
                    for (int arrayCount = 0; arrayCount < enabledArrayLength; arrayCount++)
                    {
                        if (exchEnabled.ContainsKey(keysArr[arrayCount]))
                        {
                            exchngEnabledList.Add(exchEnabled[keysArr[arrayCount]]);
                        }
                    }
                    dpHoldingservice.GetDPHoldings(dpholdingId, IsSelectedReleaseHolding, exchngEnabledList, GetDPHoldingsResponse);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => { CustomActivityIndicatorManager.Hide(); });
                    if (LoadDataHandler != null)
                    {
                        LoadDataHandler(null);
                    }
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => { CustomActivityIndicatorManager.Hide(); });
                if (LoadDataHandler != null)
                {
                    LoadDataHandler(null);
                }
            }
        }

        /// <summary>
        /// A code of 1 means success; DataMessage is shown as a toast whenever it is present, even
        /// when the call succeeds.
        /// </summary>
        private void GetDPHoldingsResponse(int code, string message, string DataMessage, ObservableCollection<DPHoldingModel> data)
        {
            MainLayout = true;
            MainGrid = true;
            ListView = true;
            IsDPAccount = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });
            if (code == 1)
            {
                if (DataMessage != null)
                {
                    Utility.MakeToast(DataMessage);
                }
                // dPHoldingModels is the same object as data, and UpdateUI clears it first, so
                // without this copy the rebuild loop would run over an empty list.
                OriginalList = new ObservableCollection<DPHoldingModel>(data);
                dPHoldingModels = data;
                UpdateUI();
            }
            else
            {
                if (LoadDataHandler != null)
                    LoadDataHandler(null);
            }
        }

        /// <summary>
        /// SegmentCommand also calls this, so switching between block and release mode redraws rows
        /// without fetching again. Release mode shows only the free quantity, and block mode shows
        /// the available and total quantities. Clearing and refilling the same collection keeps
        /// existing bindings attached to it.
        /// </summary>
        public void UpdateUI()
        {
            if (dPHoldingModels == null || OriginalList == null)
                return;
            MainLayout = true;
            MainGrid = true;
            ListView = true;
            IsDPAccount = false;
            dPHoldingModels.Clear();
            foreach (DPHoldingModel dpHolding in OriginalList)
            {
                dpHolding.IsHoldingFreeQtyVisible = IsSelectedReleaseHolding;
                dpHolding.IsAvailableQtyVisible = !IsSelectedReleaseHolding;
                dpHolding.IsTotalQtyVisible = !IsSelectedReleaseHolding;
                dPHoldingModels.Add(dpHolding);
            }

            if (LoadDataHandler != null)
                LoadDataHandler(dPHoldingModels);
        }
    }
}

/*
 * View model for the query page. It loads query categories, loads and masks the account profile,
 * and submits a new query, each through the query service, with results returned by callback.
 * GetData and UserQuery show the activity indicator before calling the service. The matching
 * response handlers hide it on the main thread and then raise LoadData, OnClickHandler or
 * OnFailedClickHandler for the page. A failed category load offers a retry alert that calls
 * GetData again. GetUserDetails fills the bindable ClientCode, ClientName, Number and Account
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace DalvoVio
{
    public class MyQueryPageViewModel : BaseViewModel
    {
        public delegate void LoadEvent(ObservableCollection<MyQueryModel> dict, int responseCode, string message);
        /// <summary>
        /// Raised only when the category load reports status 1.
        /// </summary>
        public event LoadEvent LoadData;

        IUserDetailService UserDetail;
        private String clientCode;
        private bool Retry = false;
        private String clientName;
        private String number;
        private String account;
        public MyQueryModel myQueryModel;
        public delegate void OnClickEvent();
        public event OnClickEvent OnClickHandler;
        public delegate void OnFailedClickEvent();
        public event OnFailedClickEvent OnFailedClickHandler;

        public String ClientCode
        {
            set
            {
                clientCode = value;
                OnPropertyChanged("ClientCode");
            }
            get
            {
                return clientCode;
            }
        }
        public String ClientName
        {
            set
            {
                clientName = value;
                OnPropertyChanged("ClientName");
            }
            get
            {
                return clientName;
            }
        }

        public String Number
        {
            set
            {
                number = value;
                OnPropertyChanged("Number");
            }
            get
            {
                return number;
            }
        }

        public String Account
        {
            set
            {
                account = value;
                OnPropertyChanged("Account");
            }
            get
            {
                return account;
            }
        }

        /// <summary>
        /// Resolved from the shared RestClient instance; field initializers run before the
        /// constructor body.
        /// </summary>
        IMyQueryService myQueryService = RestClient.Instance.GetMyQueryService();

        public ICommand GetQueryCommand { get; private set; }
        public ICommand UserDetails { get; private set; }
        public ICommand SendUserQueryCommand { get; private set; }

        public event EventHandler OnSubmitClickedHandler;
        public MyQueryPageViewModel()
        {
            GetQueryCommand = new Command(GetData);
            UserDetails = new Command(GetUserDetails);
            // The command parameter must be a JObject holding the query to submit; the service
            // posts it as given.
            SendUserQueryCommand = new Command<JObject>(UserQuery);
        }

        /// <summary>
        /// Reads four entries by index, in the order MyQueryRest builds them: accountId,
        /// accountName, cellAddr, dpAccountNumber. A shorter list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ProfileResponse(List<string> profileData)
        {
            ClientCode = profileData[0];
            ClientName = profileData[1];
            // Number and Account go through Utility.MaskUserInfo with 3 before display; ClientCode
            // and ClientName are shown as received.
            Number = Utility.MaskUserInfo(profileData[2], 3);
            Account = Utility.MaskUserInfo(profileData[3], 3);

        }
        public void QueryResponse(ObservableCollection<MyQueryModel> Query, int responseCode, string message)
        {

            // Only hiding the indicator is posted to the main thread. The event or alert below
            // runs on the thread that invoked the callback.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });

            // MyQueryRest reports -1 for every failure, with either the server's error_message or
            // a localized text as the message.
            if (responseCode == 1)
            {                
                
                LoadData?.Invoke(Query, responseCode, message);
            }
            else
            {               
               
                CustomAlert alert = new CustomAlert();
                // Retry calls GetData, which shows the indicator again; Cancel only closes the
                // alert.
                alert.ShowAlert(message, obj => {
                    if (obj == CustomAlertButtonType.PositiveButton)
                    {
                        GetData();
                    }
                }, L10n.Localize("Alert", ""), L10n.Localize("RETRY", ""), L10n.Localize("Cancel", ""), null,false,false,false);
            }

        }
        public void GetData()
        {
            CustomActivityIndicatorManager.Show();
            myQueryService.GetMyQuery(QueryResponse);
        }

        public void GetUserDetails()
        {
            myQueryService.GetUserDetails(ProfileResponse);
        }

        public void UserQuery(JObject userDetail)
        {
            CustomActivityIndicatorManager.Show();
            myQueryService.SendUserDetails(userDetail, UserDetailsResponse);
        }

        /// <summary>
        /// Parameters are message then code, the reverse order of QueryResponse; code 1 means the
        /// submission succeeded.
        /// </summary>
        public void UserDetailsResponse(string message, int code)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });

            if (code == 1)
            {
                // Neither event carries a payload, so the page decides what success and failure
                // look like.
                OnClickHandler?.Invoke();
            
            }
            else
            {
                OnFailedClickHandler?.Invoke();
            
            }


        }
    }
}

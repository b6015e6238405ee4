/*
 * Loads product category names and submits an open-account request through a service from
 * RestClient, and reports each outcome to the page through events or alerts. Each command starts
 * an asynchronous service call whose callback first hides the activity indicator. A product load
 * raises LoadDataHandler with the category names. An open-account reply with status 1 raises
 * OnClickHandler. Status -1 raises OnRegisterClickedHandler at most once per instance. No-internet
 * or server-issue statuses show a special alert, and other statuses show their error message.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ProTrade
{
    internal class PronorriVanOpenAccountViewModel : BaseViewModel
    {
        /// <summary>
        /// Obtained once in the constructor and shared by both commands.
        /// </summary>
        private IOpenAccountServices OpenAccountServices;
        public ICommand GetProductTypeCommand { private set; get; }
        public ICommand GetOpenAccountCommand { private set; get; }

        /// <summary>
        /// Subscribers get the same productlist instance on every load, so a kept reference is
        /// cleared and refilled by later loads.
        /// </summary>
        public event LoadDataEvent LoadDataHandler;
        public delegate void LoadDataEvent(List<string> ProductLists);

        /// <summary>
        /// Raised with a null sender and null arguments.
        /// </summary>
        public event EventHandler OnRegisterClickedHandler;

        public event OnClickEvent OnClickHandler;
        public delegate void OnClickEvent();

        /// <summary>
        /// Set on the first status -1 reply and never cleared in this class, so later -1 replies
        /// show nothing.
        /// </summary>
        bool Retry;

        /// <summary>
        /// Cleared on each successful product load, so it holds only the names of the last load.
        /// </summary>
        private List<string> productlist = new List<string>();

        public PronorriVanOpenAccountViewModel()
        {
            OpenAccountServices = RestClient.Instance.GetOpenAccountServices();
            GetProductTypeCommand = new Command(ProductData);
            // The command parameter is passed on as the user details object.
            GetOpenAccountCommand = new Command<JObject>(OpenAccount);
        }

        private void ProductData()
        {
            OpenAccountServices.ProductType(ProductTypeResponse);
        }

        private void ProductTypeResponse(ObservableCollection<ProductTypeModel> pList, int responseCode, String message)
        {
            // Only code 1 delivers data; any other code hides the activity indicator and shows the message.
            if (responseCode == 1)
            {
                CustomActivityIndicatorManager.Hide();
                productlist.Clear();
                for (int i = 0; i < pList.Count; i++)
                {
                    // Keeps the service's item order, one name per item.
                    productlist.Add(pList[i].category_name);
                }
                LoadDataHandler?.Invoke(productlist);
            }
            else
            {
                CustomActivityIndicatorManager.Hide();
                CustomAlert CustomAlert = new CustomAlert();
                CustomAlert.ShowAlert(message, obj => { }, L10n.Localize("Alert", ""), L10n.Localize("Ok", ""));
            }
        }

        private void OpenAccount(JObject UserDetailDict)
        {
            OpenAccountServices.PronorriVanOpenAccount(UserDetailDict, GetResponse);
        }

        private void GetResponse(Object data)
        {
            CustomActivityIndicatorManager.Hide();
            var Response = (JObject)data;

            // Each check reads "status" as text and converts it, so a non-numeric status throws
            // here.
            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {
                OnClickHandler?.Invoke();
            }
            else
            {
                if (Convert.ToInt32(Response["status"].ToString()) == -1)
                {
                    if (!Retry)
                    {
                        // Set before the event is raised, so a -1 reply arriving from the
                        // resulting attempt cannot raise it again.
                        Retry = true;
                        OnRegisterClickedHandler?.Invoke(null, null);
                    }
                }
                else
                {
                    if (Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet || Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue)
                    {
                        // Only this alert is marshalled to the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CustomAlert CustomAlert = new CustomAlert();
                            CustomAlert.ShowAlertNoInternet((obj) =>
                            {
                                // Dismissing this alert raises the register event regardless of
                                // Retry.
                                OnRegisterClickedHandler?.Invoke(null, null);
                            }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString(), false);
                        });
                    }
                    else
                    {
                        CustomAlert CustomAlert = new CustomAlert();
                        CustomAlert.ShowAlert(Response["error_message"].ToString(), obj => { }, L10n.Localize("Alert", ""), L10n.Localize("Ok", ""));
                    }
                }
            }
        }

    }
}

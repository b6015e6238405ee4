/*
 * Shows the devices registered to the logged-in user and lets them remove one device or all of
 * them. The constructor builds a table and a remove button, then starts a device fetch; the fetch
 * callback flags entries whose Guid matches this device and enables the button only when the list
 * is non-empty. Both remove paths build the same JSON delete request, keep it in tempJson, and
 * share one response handler. That handler uses removeAll and tempDeviceModel to decide what to
 * drop from the list and whether to log out. A failed delete offers a retry that resends the
 * stored request.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginDevices : WidgetView, HSTableViewListener<DeviceModel>, ILoginViewListner
    {
        HSTableView<DeviceModel, LoginDeviceCell> HSTableView;
        private IDeviceService DeviceRest;
        CustomAlert customAlert;
        /// <summary>
        /// Set only by the remove-all path, so the shared response handler clears the whole list
        /// and logs out instead of removing a single entry.
        /// </summary>
        private Boolean removeAll = false;

        /// <summary>
        /// The last delete request sent, kept so the error prompt can resend it unchanged; it is
        /// cleared after a successful response.
        /// </summary>
        JObject tempJson;
        SimplePositiveButton removeButton;
        /// <summary>
        /// The collection handed to the table by the last fetch; the remove paths change it in
        /// place rather than fetching again.
        /// </summary>
        ObservableCollection<DeviceModel> Options;
        /// <summary>
        /// The entry targeted by a single remove, read by SetImeiResponse once the call succeeds.
        /// </summary>
        DeviceModel tempDeviceModel;
        public LoginDevices()
        {
            InitializeComponent();

            DeviceRest = RestClient.Instance.GetDeviceService();

            this.HSTableView = new HSTableView<DeviceModel, LoginDeviceCell>(ListViewCachingStrategy.RecycleElement)
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
            };
            // Routes the table's retry, refresh and selection callbacks back to this view.
            this.HSTableView.listener = this;
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            this.HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HSTableView.SetBackGroundColor(Color.Transparent);
            this.HSTableView.SetNoDataLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetInfoLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetRetryButtonText("Try Again");
            this.HSTableView.SetRetryButtonStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_RetryButtonStyle"]);
            this.HSTableView.SetHasUnevenRows(true);
            gridSection.Children.Add(this.HSTableView);

            removeButton = new SimplePositiveButton()
            {
                Text = L10n.Localize("REMOVE_BUTTON", ""),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };


            removeButton.Clicked += OnRemoveAllClicked;
            gridSection.Children.Add(removeButton);
            // The table stays empty until GetImeiResponse runs.
            LoadGetImei();

        }

        private void LoadGetImei()
        {
            CustomActivityIndicatorManager.Show();

            // GetImeiResponse hides the indicator shown above when the call completes.
            DeviceRest.GetDeviceIMEI(GetImeiResponse);
        }

        private void GetImeiResponse(ObservableCollection<DeviceModel> Options, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            // Stored before the code check, so it always holds whatever the latest response passed
            // in, even a failed one.
            this.Options = Options;
            // Code 1 means success; any other code loads null into the table and disables the
            // remove button.
            if (code == 1)
            {

                foreach (DeviceModel Option in Options)
                {
                    // Gives each entry a reference back to this view.
                    Option.listner = this;
                    // The flag set here makes OnRemoveClick show the stronger warning and makes
                    // SetImeiResponse log out after that entry is removed.
                    if (Option.Guid == Xamarin.Forms.DependencyService.Get<IDeviceVersion>().GetGUID())
                    {
                        Option.IsCurrentDevice = true;
                    }
                }

                this.HSTableView.LoadData(Options);

                // For example, an empty list loads an empty table and disables the button, so
                // remove-all cannot send an empty request.
                if (Options.Count == 0)
                {

                    removeButton.IsEnabled = false;
                }
                else
                {
                    removeButton.IsEnabled = true;
                }
                return;
            }
            this.HSTableView.LoadData(null);
            this.removeButton.IsEnabled = false;
        }

        public void OnRemoveClick(DeviceModel model)
        {
            string msg = L10n.Localize("REMOVE_DEVICE");

            if (model.IsCurrentDevice)
            {
                msg = L10n.Localize("REMOVE_CURRENT_DEVICE");
            }
            // The alert is built on the main thread because this can run from a cell callback.
            Device.BeginInvokeOnMainThread(() =>
            {

                customAlert = new CustomAlert();
                customAlert.ShowAlert(msg, (obj) =>
                {
                    if (obj.Equals(CustomAlertButtonType.PositiveButton))
                    {
                        // Saved so the response handler knows which entry to drop and whether it
                        // was this device.
                        tempDeviceModel = model;
                        JObject jObject = new JObject();
                        JArray jsonArr = new JArray();
                        JObject ImeiObject = new JObject();
                        // The request has the shape
                        // {"ImeiDevice":[{"imei":Guid,"device":name}],"type":"delete","user":id};
                        // remove-all sends the same shape with one element per entry.
                        ImeiObject.Add("imei", model.Guid);
                        ImeiObject.Add("device", model.DeviceName);
                        jsonArr.Add(ImeiObject);
                        jObject.Add("ImeiDevice", jsonArr);
                        jObject.Add("type", "delete");
                        jObject.Add("user", RestClient.Instance.LoginParameter.getUserId());
                        tempJson = jObject;
                        LoadSetImei(jObject);

                    }
                }, L10n.Localize("ALERT"), L10n.Localize("Ok"), L10n.Localize("Cancel"));
            });
        }

        void LoadSetImei(JObject jObject)
        {
            CustomActivityIndicatorManager.Show();
            // SetImeiResponse runs for both single and remove-all deletes.
            DeviceRest.SetDeviceIMEI(jObject, SetImeiResponse);
        }

        private void SetImeiResponse(Object data, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();

            // Code 1 means success; other codes fall through to the retry prompt.
            if (code == 1)
            {
                if (removeAll)
                {
                    removeAll = false;
                    tempJson = null;
                    // Every listed entry was in the request, including this device, so the list is
                    // emptied and the session ends.
                    Options.Clear();
                    Utility.Logout();
                    return;
                }
                else
                {
                    tempJson = null;
                    Options.Remove(tempDeviceModel);
                    // Removing the entry for this device ends the session; removing any other
                    // entry only updates the list.
                    if (tempDeviceModel.IsCurrentDevice)
                    {
                        Utility.Logout();
                    }
                    tempDeviceModel = null;
                }

                return;
            }
            // The flag is kept through the retry prompt, so a retried remove-all that succeeds
            // still follows the remove-all branch. It is cleared when the retry is declined.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomAlert customAlert = new CustomAlert();
                customAlert.ShowAlert(L10n.Localize("ErrorMessage"), (obj) =>
                {
                    if (obj.Equals(CustomAlertButtonType.PositiveButton))
                    {
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            LoadSetImei(tempJson);
                        }
                    }
                    else
                    {
                        removeAll = false;
                    }
                }, L10n.Localize("Error"), L10n.Localize("Ok"), L10n.Localize("Cancel"));
            });
        }

        void OnRemoveAllClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

                customAlert = new CustomAlert();
                customAlert.ShowAlert(L10n.Localize("REMOVE_ALL_DEVICE"), (obj) =>
                {
                    if (obj.Equals(CustomAlertButtonType.PositiveButton))
                    {
                        JObject jObject = new JObject();
                        JArray jsonArr = new JArray();
                        // Builds one array element per listed entry, so three devices produce
                        // three imei/device objects in a single request.
                        foreach (DeviceModel Option in Options)
                        {
                            JObject ImeiObject = new JObject();
                            ImeiObject.Add("imei", Option.Guid);
                            ImeiObject.Add("device", Option.DeviceName);
                            jsonArr.Add(ImeiObject);
                        }
                        jObject.Add("ImeiDevice", jsonArr);
                        jObject.Add("type", "delete");
                        jObject.Add("user", RestClient.Instance.LoginParameter.getUserId());
                        // Set before sending so the shared response handler takes the remove-all
                        // branch.
                        removeAll = true;
                        tempJson = jObject;
                        LoadSetImei(jObject);
                    }
                }, L10n.Localize("ALERT"), L10n.Localize("Ok"), L10n.Localize("Cancel"));
            });
        }

        /// <summary>
        /// The retry and refresh handlers both re-run the same fetch, which replaces Options and
        /// the table data.
        /// </summary>
        public void OnRetryButtonClicked()
        {
            LoadGetImei();
        }

        public void OnTableRefreshSelected()
        {
            LoadGetImei();
        }

        public void OnItemSelected(int selectedItemIndex, DeviceModel item)
        {
        }

        public override void onAppearing()
        {
            MainPage.MenuItems.NormalPageIcon();
        }

        public void ScrollToIndex(double x, double y)
        {

        }
    }
}

/*
 * Requests maintenance information from the admin service and passes the result on to a delegate,
 * and exposes two bindable properties. LoadData shows the activity indicator before the request;
 * the callback hides it on the main thread, sets IsNoData from the status, and forwards the
 * dictionary with that flag.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public class UnderMaintenanceViewModel : BaseViewModel
    {
        IAdminUtilService AdminUtilService;

        bool IsNoData;

        public UnderMaintenanceDelegate UnderMaintenanceDelegate;


        string _titleLabel;
        public string TitleLabel
        {
            get { return _titleLabel; }
            set
            {
                _titleLabel = value;
                // Raising the change by property name lets bound views refresh.
                OnPropertyChanged("TitleLabel");
            }
        }


        bool _preloginbutton;
        public bool PreLoginButton
        {
            get { return _preloginbutton; }
            set
            {
                _preloginbutton = value;
                OnPropertyChanged("PreLoginButton");
            }
        }

        public void LoadData()
        {
            AdminUtilService = RestClient.Instance.GetAdminUtilService();
            CustomActivityIndicatorManager.Show();
            AdminUtilService.UnderMaintenance(UnderMaintenanceProcess);
        }
        private void UnderMaintenanceProcess(Dictionary<string, string> MaintenanceDict, string status)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
            });
            // Only a status of "1" means data is present; any other value sets IsNoData.
            if (status.Equals("1"))
            {
                IsNoData = false;
            }
            else
            {
                IsNoData = true;
            }


            // With no delegate assigned, the result is dropped.
            if (UnderMaintenanceDelegate != null)
            {
                UnderMaintenanceDelegate.UnderMaintenance(MaintenanceDict, IsNoData);
            }
        }
    }
}

/*
 * Shows a read-only summary of a fund allocation or change and sends it when the client confirms.
 * The constructor picks a row configuration by mode and loads the model into a table whose value
 * cells are reformatted as currency, leaving the bottom 45 units for the Edit and Confirm buttons.
 * Confirm shows a busy indicator and calls either the delete-hold service or the add/modify
 * service. The matching callback hides the indicator, then goes home on code 1, offers a retry
 * alert on no-internet or server-issue codes, or shows the message as a toast.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ProTrade;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FundTransferConfirmation : WidgetView, HSTableViewListener<FundTransferModel>
    {
        FundTransferModel fundTransferModel;
        IFundTransferService FundTransferService;
        HSTableView<FundTransferModel, DetailCell> HSTableView;
        List<HSTableCellConfigModel> HSConfigModelList;
        /// <summary>
        /// Holds the same instance as fundTransferModel; the cell callback reads DecimalPrecision
        /// from it.
        /// </summary>
        FundTransferModel model;
        bool IsModify;
        /// <summary>
        /// Set from outside; after a successful submit it is closed once navigation reaches home,
        /// and it is skipped when null.
        /// </summary>
        public IPopupClose IPopupClose;

        public FundTransferConfirmation(FundTransferModel model,bool IsModify)
        {
            InitializeComponent();
            this.IsModify = IsModify;
            this.model = model;
            this.fundTransferModel = model;
            FundTransferService = RestClient.Instance.GetFundTransferService();

            HSTableView = new HSTableView<FundTransferModel, DetailCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetNoDataLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText(L10n.Localize ("TRY_AGAIN", ""));
            HSTableView.SetRetryButtonStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_RetryButtonStyle"]);

            rLayout.Children.Add(HSTableView,
                    Constraint.RelativeToParent((parent) =>
                    {
                        return 0;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return 0;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Width;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        // Leaves room for the 45-unit button row, which the XAML places at parent
                        // height minus 45. On a parent 600 high, the table fills 0 to 555 and the
                        // buttons fill 555 to 600.
                        return parent.Height - 45;
                    })
                );

            // The two configurations decide which rows and labels the summary shows for a change
            // versus a new allocation.
            if (IsModify)
            {
                HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.FundInfo.json"));
            }
            else
            {
                HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.AddFundInfo.json"));
            }

            // Writes the mode onto the model that is sent, so FundTransferResponse can choose its
            // success message from the model it receives.
            model.IsModify = IsModify;
            Setdata();
        }

        void Setdata()
        {
            HSTableView.LoadModel(fundTransferModel, HSConfigModelList, true, OnModelDetailCellCallback);
        }

        private void OnModelDetailCellCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, object model)
        {
            // Every value label arrives as raw text. It is parsed to a double and rewritten using
            // the model's DecimalPrecision, so all amounts share one precision.
            cell._ValueLabel.Text = CurrencyConverter.FormatCurrencyValue(this.model.DecimalPrecision, Utility.ParseDouble(cell._ValueLabel.Text));
        }

        void onSubmitBtnClicked(object Sender, EventArgs e)
        {
            FundAddModifyRequest();
        }

        private void FundAddModifyRequest()
        {
            // Both service callbacks hide this indicator, whatever the outcome.
            CustomActivityIndicatorManager.Show();
            // Only a change whose amount text is exactly "0" removes the hold; a new allocation
            // always goes to add/modify.
            if (IsModify && fundTransferModel.AddOrReduceAmount.Equals("0"))
            {
                FundTransferService.FundDeleteHold(fundTransferModel, FundDeleteProcess);
            }
            else
            {
                FundTransferService.FundAddOrModify(fundTransferModel, FundTransferResponse);
            }
        }

        public void FundTransferResponse(FundTransferModel FundModel, int code, string message)
        {
            // The callback hides the indicator on the main thread because it touches the UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });
            // Code 1 means success.
            if (code == 1)
            {
                if (FundModel.IsModify)
                {
                    Utility.MakeToast(L10n.Localize("FUND_MODIFIED_SUCCESSFULLY", ""));
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("FUND_ALLOCATED_SUCCESSFULLY", ""));
                }
                PopToRootWidget();
            }
            else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlert alert = new CustomAlert();
                    alert.ShowAlertNoInternet((obj) =>
                    {
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            // The retry runs the whole request again, so the indicator shows again
                            // and the zero-amount choice is made again.
                            FundAddModifyRequest();
                        }
                    }, code, message, true);
                });
            }
            else
            {
                Utility.MakeToast(message);
            }
        }

        private async void PopToRootWidget()
        {
            // Marks the FundTransfer menu entry before leaving, so the side menu still points to
            // it after the pop to home.
            MainPage mPage = (MainPage)App.Current.MainPage;
            mPage.expandableListView.SelectItem("FundTransfer");
            await MainPage.ProTradeNavigation.PopToHomePage();
            ((IPopupCloseExtension)IPopupClose)?.OnManuallyPopupClose();
        }

        public void OnItemSelected(int selectedItemIndex, FundTransferModel item)
        {
            ;
        }

        public void OnRetryButtonClicked()
        {
            // Reloads the same model with the same configuration; nothing is fetched from the
            // server.
            Setdata();
        }

        public void OnTableRefreshSelected()
        {
            Setdata();
        }

        public void ScrollToIndex(double x, double y)
        {
            ;
        }

        void EditClicked(object sender, EventArgs e)
        {
            // Goes back to the previous widget without sending anything, so the client can edit
            // the amounts and confirm again.
            BackWidget(this);
        }

        void BackWidget(WidgetView widgetView)
        {
            MainPage.ProTradeNavigation.BackWidget(widgetView, false);
        }

        private void FundDeleteProcess(FundTransferModel model,int code, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });
            // Here the connection check comes first, but as in FundTransferResponse, code 1 is
            // success and any other code is shown as a toast.
            if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlert alert = new CustomAlert();
                    alert.ShowAlertNoInternet((obj) =>
                    {
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            // The retry calls the delete-hold service directly rather than going
                            // through FundAddModifyRequest.
                            FundTransferService.FundDeleteHold(fundTransferModel, FundDeleteProcess);
                        }
                    }, code, message, true);
                });
            }
            else if (code == 1)
            {
                // A removed hold goes home with no success toast, unlike an add or modify.
                PopToRootWidget();
            }
            else
            { 
                Utility.MakeToast(message);
            }
        }
    }
}

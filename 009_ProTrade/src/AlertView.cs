/*
 * The alert screen: the user's alert history, a row opening the alert to modify or delete it,
 * and the button that adds one. Opened for a scrip or an order, it goes on to the add form of
 * that alert type (0 scrip, 1 index, 2 order) with the scrip or order filled in.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    public class AlertView : WidgetView, HSTableViewListener<AlertHistoryModel>
    {
        private readonly IStockAlertService alertService = new StockAlertRest();
        private readonly HSTableView<AlertHistoryModel, AlertHistoryCell> historyTable = new HSTableView<AlertHistoryModel, AlertHistoryCell>();
        private ScripModel scripModel;
        private OrderModel orderModel;
        private readonly int alertTypeIndex;

        public AlertView(ScripModel scripModel = null, int alertTypeIndex = 0, OrderModel orderModel = null)
        {
            this.scripModel = scripModel;
            this.alertTypeIndex = alertTypeIndex;
            this.orderModel = orderModel;
            historyTable.listener = this;
            var addButton = new Button { Text = L10n.Localize("ADD_ALERT", "Add alert") };
            addButton.Clicked += (sender, e) => OpenAddAlert(null, this.alertTypeIndex, null);
            Content = new StackLayout { Children = { addButton, historyTable } };
        }

        public override void onAppearing()
        {
            LoadHistory();
            if (scripModel != null || orderModel != null)
            {
                OpenAddAlert(null, alertTypeIndex, scripModel);
                scripModel = null;
                orderModel = null;
            }
        }

        private void OpenAddAlert(AlertHistoryModel history, int typeIndex, ScripModel scrip)
        {
            var addAlertView = new AddAlertView(alertService, history, typeIndex, history?.ATMNumbr, history == null ? orderModel : null);
            addAlertView.getSelectedScripModel(scrip);
            MainPage.ProTradeNavigation.OpenWidget(addAlertView, L10n.Localize("ADD_ALERT", ""), true);
        }

        private void LoadHistory()
        {
            alertService.GetAlertHistory((ObservableCollection<AlertHistoryModel> alerts, int code, string message) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide();
                    historyTable.LoadData(code == 1 ? alerts : null);
                });
            });
        }

        public void OnItemSelected(int selectedItemIndex, AlertHistoryModel item)
        {
            int typeIndex = item.Source == "ORDER" ? 2 : item.Source == "indxalrt" ? 1 : 0;
            OpenAddAlert(item, typeIndex, null);
        }

        public void OnRetryButtonClicked()
        {
            LoadHistory();
        }

        public void OnTableRefreshSelected()
        {
            LoadHistory();
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}

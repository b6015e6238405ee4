/*
 * The exercise and delivery order book (MCX): the orders of DelOrExBook, a row opening its detail.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class ExerciseOrderView : WidgetView, HSTableViewListener<ExerciseOrderModel>
    {
        private readonly HSTableView<ExerciseOrderModel, ExerciseOrderBookViewCell> bookTable = new HSTableView<ExerciseOrderModel, ExerciseOrderBookViewCell>(ListViewCachingStrategy.RecycleElement);

        public ExerciseOrderView()
        {
            bookTable.listener = this;
            Content = bookTable;
        }

        public override void onAppearing()
        {
            LoadOrders();
        }

        private void LoadOrders()
        {
            CustomActivityIndicatorManager.Show();
            NetworkManager.GetData(ServerUrl.ExerciseOrderBook, RestReply.Prepare(RestReply.UserRequest()), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide(false);
                    bookTable.LoadData(code == 1 ? data.ToObject<ObservableCollection<ExerciseOrderModel>>() : null);
                    if (code != 1)
                    {
                        Utility.MakeToast(message);
                    }
                });
            });
        }

        public void OnItemSelected(int selectedItemIndex, ExerciseOrderModel item)
        {
            MainPage.ProTradeNavigation.OpenWidget(new ExerciseOrderDetail(item), L10n.Localize("ORDER_DETAIL", ""), true);
        }

        public void OnRetryButtonClicked()
        {
            LoadOrders();
        }

        public void OnTableRefreshSelected()
        {
            LoadOrders();
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}

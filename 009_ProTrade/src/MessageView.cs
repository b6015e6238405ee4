/*
 * The user's messages and recommendations (MarketPage's Message tab): the list the user detail
 * service returns, one MessageViewCell a message, with a retry and pull to refresh that load it again.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    public class MessageView : WidgetView, HSTableViewListener<MessageModel>
    {
        readonly HSTableView<MessageModel, MessageViewCell> HSTableView;
        readonly IUserDetailService userDetailService;

        public MessageView()
        {
            userDetailService = RestClient.Instance.GetUserDetailService();
            HSTableView = new HSTableView<MessageModel, MessageViewCell>(ListViewCachingStrategy.RetainElement);
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetRetryButtonText("Try Again");
            Content = HSTableView;
            GetMessages();
        }

        void GetMessages()
        {
            CustomActivityIndicatorManager.Show();
            userDetailService.GetUserNewsAndRecommandation(LoadMessageResponse);
        }

        void LoadMessageResponse(ObservableCollection<MessageModel> modelList, int code, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
                HSTableView.LoadData(code == 1 ? modelList : null);
            });
        }

        public void OnItemSelected(int selectedItemIndex, MessageModel item)
        {
        }

        public void OnRetryButtonClicked()
        {
            GetMessages();
        }

        public void OnTableRefreshSelected()
        {
            GetMessages();
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}

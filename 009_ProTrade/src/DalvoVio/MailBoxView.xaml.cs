/*
 * Shows inbox messages from the view model in a list built in code, and opens a popup with a
 * message's full text when one is tapped. The constructor makes the view model the binding
 * context, sets up the table and places it in the XAML layout. Results reach SetListData only
 * between onAppearing and onDisappearing, which add and remove the handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using static DalvoVio.MailBoxViewModel;

namespace DalvoVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MailBoxView : WidgetView, HSTableViewListener<MailBoxModel>
    {
        private MailBoxViewModel viewModel;
        private HSTableView<MailBoxModel, MailBoxCellView> HSTableView;

        public MailBoxView()
        {
            InitializeComponent();
            viewModel = new MailBoxViewModel();
            this.BindingContext = viewModel;
            HSTableView = new HSTableView<MailBoxModel, MailBoxCellView>(ListViewCachingStrategy.RecycleElement);
            HSTableView.SetBackGroundColor(Color.Transparent);
            // Routes taps to OnItemSelected on this view.
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.HeightRequest = 1;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableLayout.Children.Add(HSTableView);
        }


        public async void OnItemSelected(int selectedItemIndex, MailBoxModel item)
        {
            // Only the message text is passed on, and the popup opens animated.
            await PopupNavigation.Instance.PushAsync(new MessageDetailPopup(item.Message), true);
        }

        public void OnRetryButtonClicked()
        {
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        public override void onAppearing()
        {
            base.onAppearing();
            // Each appearance adds one handler, so the removal in onDisappearing keeps a repeated
            // appearance from calling SetListData more than once per response.
            viewModel.responseEventHandler += SetListData;
        }

        public override void onDisappearing()
        {
            base.onDisappearing();
            viewModel.responseEventHandler -= SetListData;
        }

        private void SetListData(System.Collections.ObjectModel.ObservableCollection<MailBoxModel> data)
        {
            // Views may only be changed on the main thread, so the update is sent there whichever
            // thread raises the event.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // Both elements share grid row 5, so the list replaces the placeholder prompt.
                Messagelabel.IsVisible = false;
                HSTableLayout.IsVisible = true;
                HSTableView.LoadData(data);
            });
        }
    }
}

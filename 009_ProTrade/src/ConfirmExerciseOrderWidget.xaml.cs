/*
 * Shows a read-only summary of an exercise order and submits it as a new or modified exercise
 * request. The constructor picks the buy or sell styling for the confirm button, sizes the detail
 * table to sit above the button bar, and loads one of two JSON layout configs depending on whether
 * the order is an edit. A confirm tap disables both buttons, shows a busy indicator and calls the
 * exercise service with ProcessExerciseOrder as the callback. On success that callback navigates
 * to the exercise order list and pops to home; on failure it re-enables the buttons and shows the
 * returned message.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmExerciseOrderWidget : WidgetView
    {
        private readonly IExerciseService ExerciseRest;
        /// <summary>
        /// Order being confirmed; it is cleared once a successful submission starts navigating
        /// away.
        /// </summary>
        private ExerciseOrderViewModel vm;

        private HSTableView<ExerciseOrderViewModel, DetailCell> hsTableView;
        private List<HSTableCellConfigModel> hsConfigModelList;

        public ConfirmExerciseOrderWidget(ExerciseOrderViewModel vm)
        {
            InitializeComponent();
            this.vm = vm;
            ExerciseRest = RestClient.Instance.GetExerciseService();
            editButton.Text = L10n.Localize("ORDER_DETAIL_EDIT", "EDIT");
            // Only an exact BUY_K match gets the positive styling; every other transaction type
            // falls through to the sell text and colours.
            if (vm.TransType.Equals(Keys.BUY_K))
            {
                placeOrderButton.Text = L10n.Localize("CONFIRM_BUY", "");
                placeOrderButton.BackgroundColor = (Color)Application.Current.Resources["PositiveTrand"];
                placeOrderButton.BorderColor = (Color)Application.Current.Resources["PositiveTrand"];
            }
            else
            {
                placeOrderButton.Text = L10n.Localize("CONFIRM_SELL", "");
                placeOrderButton.BackgroundColor = (Color)Application.Current.Resources["NegativeTrand"];
                placeOrderButton.BorderColor = (Color)Application.Current.Resources["NegativeTrand"];
            }

            hsTableView = new HSTableView<ExerciseOrderViewModel, DetailCell>(ListViewCachingStrategy.RetainElement);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetHasUnevenRows(true);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSelectionHighLight(false);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            // The table starts at the top-left, spans the full width and stops 50 units short of
            // the bottom, which leaves room for the 45-unit button grid placed there in XAML.
            contentView.Children.Add(hsTableView,
                                     Constraint.Constant(0),
                                     Constraint.Constant(0),
                                     Constraint.RelativeToParent((parent) => {
                                         return parent.Width;
                                     }),
                                     Constraint.RelativeToParent((parent) => {
                                         return parent.Height - 50;
                                     }));
            hsTableView.DisableRefresh();
           
            // Editing and new orders use separate layout files, so the rows shown differ by mode
            // while the same view model feeds both.
            if (vm.IsEdit)
            {
                hsConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.EditConfirmExerciseOrder.json"));
            }
            else
            {
                hsConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.ConfirmExerciseOrder.json"));
            }
            // The cell callback is empty, so cells show only what the config binds from the view
            // model.
            hsTableView.LoadModel(vm, hsConfigModelList, true, OnModelDataCallback);
        }

        private void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, object model)
        {
        }

        public override void onAppearing()
        {
            MainPage.MenuItems.NormalPageIcon();
        }

        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true, null, false, true);
        }

        private void CloseWidget()
        {
            MainPage.ProTradeNavigation.CloseAllWidgetPopup();
        }

        private void EditClicked(object sender, EventArgs e)
        {
            MainPage.ProTradeNavigation.BackWidget(this, false);
        }

        private void ConfirmOrderClicked(object sender, EventArgs e)
        {
            // The enabled check and the disable happen together under the lock, so a second tap
            // before the response arrives returns early instead of sending a duplicate request.
            lock (this)
            {
                if (!placeOrderButton.IsEnabled)
                {
                    return;
                }
                placeOrderButton.IsEnabled = false;
                editButton.IsEnabled = false;
            }
            CustomActivityIndicatorManager.Show();
            if (vm.IsEdit)
            {
                // A modification identifies the order by its exercise order number and sends no
                // transaction type or demat value, unlike a new placement.
                ExerciseRest.ModifyExerciseOrder(vm.Exchange, vm.scripModel.TradingSymbol, vm.ExerciseOrderNumber, Convert.ToInt32(vm.Quantity), ProcessExerciseOrder);
            }
            else
            {
                ExerciseRest.PlaceExerciseOrder(vm.Exchange, vm.TransType, vm.scripModel.TradingSymbol, vm.ExerciseTypeSymbol, Convert.ToInt32(vm.Quantity), vm.Demat, ProcessExerciseOrder);
            }
        }

        private void ProcessExerciseOrder(String data, int code, string message)
        {
            // Results are marshalled to the main thread before the indicator and buttons are
            // touched.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
                // Only code 1 counts as success; both buttons are re-enabled only on failure,
                // because success leaves this screen.
                if (code == 1)
                {
                    PoppedToRoot();
                }
                else
                {
                    placeOrderButton.IsEnabled = true;
                    editButton.IsEnabled = true;
                    Utility.MakeToast(message);
                }
            });
            return;
        }

        private async void PoppedToRoot()
        {
            MainPage root = (MainPage)Xamarin.Forms.Application.Current.MainPage;
            // Phones reach the order list through the side menu and tablets open it as a widget;
            // any other idiom skips this step and only pops to home.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                root.expandableListView.SelectItem("Trade", "ExerciseOrderView");
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                MainPage.ProTradeNavigation.OpenWidget(new ExerciseOrderView(), L10n.Localize("EXERCISE_ORDER", ""), false, null, false, true);
            }
            vm = null;
            await MainPage.ProTradeNavigation.PopToHomePage();
        }
    }
}

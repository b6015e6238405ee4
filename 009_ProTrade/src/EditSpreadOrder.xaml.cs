/*
 * Builds an edit screen for a pending spread order. The constructor reads a row layout from a JSON
 * config, drops rows for a missing third or fourth leg, shows the order in a table view and fills
 * the quantity and price entries from leg one. Text-change handlers reformat both entries as the
 * user types. Submit checks both values and asks for confirmation. Only then does it send the
 * change on the main thread. The response callback either shows the error or opens the spread
 * order list and returns to the home page.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Rg.Plugins.Popup.Services.PopupNavigation;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSpreadOrder : WidgetView
    {
        SpreadOrderModel orderModel;
        HSTableView<SpreadOrderModel, VerticalDetailCell> HSTableView;
        List<HSTableCellConfigModel> HSConfigModelList;
        ISpreadOrderService OrderService;
        int DecimalPrecision;

        public EditSpreadOrder(SpreadOrderModel orderModel)
        {
            InitializeComponent();

            this.orderModel = orderModel;
            OrderService = RestClient.Instance.GetSpreadOrderService();
            HSTableView = new HSTableView<SpreadOrderModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);

            // Precision is the count of digits after the dot in leg one's price; for example
            // "12.250" gives 3, which PriceTextChanged later passes to the price formatter.
            DecimalPrecision = orderModel.leg1.priceToFill.Contains(".") ? orderModel.leg1.priceToFill.Split('.')[1].Length : 0;

            List<HSTableCellConfigModel> _HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.SpreadOrderDetail.json"));
            HSConfigModelList = new List<HSTableCellConfigModel>();
            // Rows whose property name starts with "leg3" or "leg4" are skipped when that leg is
            // null, so a two-leg spread shows only rows for its own legs.
            for(int i=0;i< _HSConfigModelList.Count; i++)
            {
                if(this.orderModel.leg3 == null && _HSConfigModelList[i].PropertyName.StartsWith("leg3"))
                {
                    continue;
                }
                if (this.orderModel.leg4 == null && _HSConfigModelList[i].PropertyName.StartsWith("leg4"))
                {
                    continue;
                }
                HSConfigModelList.Add(_HSConfigModelList[i]);
            }
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            // Row 2 is the star-height row between the entry rows and the button row, and the
            // table spans both columns.
            MainGrid.Children.Add(HSTableView, 0, 2);
            Grid.SetColumnSpan(HSTableView, 2);
            HSTableView.DisableRefresh();
            HSTableView.LoadModel(orderModel, HSConfigModelList, true, OnModelDataCallback);
            
            // Setting Text here also fires the TextChanged handlers, so the starting values pass
            // through the same formatting as typed input.
            price.Text = orderModel.leg1.priceToFill;
            qty.Text = orderModel.leg1.unfilledSize;
            SetEntryAction();
        }

        async void ResponseCallback(JObject data, int code, string message)
        {
            // Code 1 means success. Phones select the spread order view in the main page's list,
            // while tablets open it as a widget; both then pop to the home page. Any other code
            // shows the returned message.
            if (code == 1)
            {
                Utility.MakeToast(L10n.Localize("MODIFY_SPREAD_DONE_SUCCESSFULLY"));

                MainPage mainPage = (MainPage)Xamarin.Forms.Application.Current.MainPage;

                if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                {
                    mainPage.expandableListView.SelectItem("Trade", nameof(SpreadOrderView));
                }
                else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                    MainPage.ProTradeNavigation.OpenWidget(new SpreadOrderView(), L10n.Localize("SPREAD_ORDER"));

                await MainPage.ProTradeNavigation.PopToHomePage();
            }
            else
            {
                Utility.MakeToast(message);
            }
        }

        void CancelClicked(System.Object sender, System.EventArgs e)
        {
            MainPage.ProTradeNavigation.CloseWidget();
        }

        void SubmitClicked(System.Object sender, System.EventArgs e)
        {
            // The quantity must parse as an int and must not be zero, so "", "abc" and "0" are all
            // rejected.
            if (qty.Text == null || qty.Text.Equals("") || !Int32.TryParse(qty.Text, out _) || Int32.Parse(qty.Text) == 0)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY"));
                return;
            }

            double doubleCheck;

            // The parsed value in doubleCheck is what gets sent, not the raw text, so "12.50" goes
            // out as "12.5".
            if (price.Text == null || price.Text.Trim().Equals("") || !Double.TryParse(price.Text.Trim(),out doubleCheck))
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE","Please enter valid price."));
                return;
            }

            CustomAlert CA = new CustomAlert();
            CA.ShowAlert(L10n.Localize("DO_YOU_WANT_TO_MODIFY_ORDER"), (obj) =>
            {
                // Only the positive button sends the change. qty.Text is read when the user
                // confirms, not when Submit was pressed.
                if (obj.ToString().Equals("PositiveButton"))
                {
                    Device.BeginInvokeOnMainThread(() => {
                        OrderService.ModifySpreadOrder(orderModel, qty.Text, doubleCheck.ToString(), ResponseCallback);
                    });
                }
            }, L10n.Localize("WARNING"), L10n.Localize("Ok"), L10n.Localize("Cancel"));
        }

        void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, object model)
        {
            // The status value takes the order's status colour, and the return skips the
            // transaction-type check for that row.
            if (config.Title.Equals("Status"))
            {
                cell._ValueLabel.TextColor = ((SpreadOrderModel)model).statusColor;
                return;
            }
            if (config.Title2.Equals("Transaction Type"))
            {
                // A side code of "B" shows the localized buy text; any other value shows the sell
                // text.
                cell._ValueLabel2.Text = cell._ValueLabel2.Text == "B" ? L10n.Localize("DETAIL_B") : L10n.Localize("DETAIL_S");
            }
        }

        void QuantityTextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Writing Text back raises this handler again; it stops once the helper returns the
            // text unchanged.
            qty.Text = Utility.ValidatedQuantity(qty.Text);
        }

        void PriceTextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            price.Text = Utility.ValidatedNegativePrice(price.Text, DecimalPrecision);
        }
        private void SetEntryAction()
        {
            // On Android, pressing Next on the keyboard only removes focus from the entry.
            if (Device.RuntimePlatform == "Android")
            {
                qty.NextPressed += (s, e) => { qty.Unfocus(); };
                price.NextPressed += (s, e) => { price.Unfocus(); };
            }
        }
    }
}

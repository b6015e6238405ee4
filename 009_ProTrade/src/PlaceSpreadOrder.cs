/*
 * Places a spread order: two to four legs (contracts picked through the stock search, the first
 * one given when opened from a scrip), each bought or sold at its own price, one quantity for all.
 * Leg 1 is sent under the plain keys, later legs with the Leg2..Leg4 suffix; opened from an
 * exchange-listed spread contract (SP-...) the order goes out as type SP, otherwise as 2L to 4L.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class PlaceSpreadOrder : WidgetView, IStockSearchListener
    {
        private const int MaxLegs = 4;
        private readonly List<ScripModel> legScrips = new List<ScripModel>();
        private readonly List<Button> legSides = new List<Button>();
        private readonly List<Entry> legPrices = new List<Entry>();
        private readonly StackLayout legLayout = new StackLayout();
        private readonly Picker productPicker = new Picker { Title = L10n.Localize("PRODUCT_TYPE", "Product") };
        private readonly Entry quantityEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = L10n.Localize("QUANTITY", "Quantity") };
        private readonly Button addLegButton = new Button { Text = L10n.Localize("STOCK_SEARCH", "Search") };
        private readonly Button placeButton = new Button { Text = L10n.Localize("PLACE_SPREAD_ORDER", "Place spread order") };

        private static SpreadOrderRest Service => (SpreadOrderRest)RestClient.Instance.GetSpreadOrderService();

        public PlaceSpreadOrder()
        {
            addLegButton.Clicked += (sender, e) =>
            {
                AllStockSearchPage searchPage = new AllStockSearchPage(false, null, null);
                searchPage.stockSearchListener = this;
                searchPage.ChangeDetailButtonTitle(L10n.Localize("SELECT", ""));
                MainPage.ProTradeNavigation.OpenWidgetInModel(searchPage, L10n.Localize("STOCK_SEARCH", ""), false);
            };
            placeButton.Clicked += PlaceClicked;
            Content = new ScrollView { Content = new StackLayout { Padding = 10, Children = { legLayout, addLegButton, productPicker, quantityEntry, placeButton } } };
        }

        public void SetSpreadScrip(ScripModel scripModel, string transactionType)
        {
            AddLeg(scripModel, transactionType);
        }

        private void AddLeg(ScripModel scripModel, string transactionType)
        {
            if (legScrips.Count == 0)
            {
                productPicker.ItemsSource = Service.GetSpreadExchangeDataDict().TryGetValue(scripModel.ExchangeName, out var segments) ? segments.Values.First() : new List<string>();
                productPicker.SelectedIndex = productPicker.Items.Count > 0 ? 0 : -1;
            }
            var side = new Button { Text = transactionType };
            side.Clicked += (sender, e) => side.Text = side.Text == Keys.BUY_K ? Keys.SELL_K : Keys.BUY_K;
            var price = new Entry { Keyboard = Keyboard.Numeric, Placeholder = L10n.Localize("PLACE_ORDER_DETAIL_PRICE", "Price"), HorizontalOptions = LayoutOptions.FillAndExpand };
            legScrips.Add(scripModel);
            legSides.Add(side);
            legPrices.Add(price);
            legLayout.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { side, new Label { Text = scripModel.TradingSymbol, VerticalOptions = LayoutOptions.Center }, price } });
            addLegButton.IsVisible = legScrips.Count < MaxLegs;
        }

        public void SelectedItem(ScripModel scripModel)
        {
            if (scripModel == null || legScrips.Count >= MaxLegs)
            {
                return;
            }
            if (legScrips.Count > 0 && scripModel.ExchangeName != legScrips[0].ExchangeName)
            {
                Utility.MakeToast(L10n.Localize("CAN_NOT_PLACE_SPREAD_ORDER_ON_THIS_SCRIP", ""));
                return;
            }
            AddLeg(scripModel, Keys.BUY_K);
        }

        public void OnBackClicked(bool isScripAdded)
        {
        }

        public void OnAddClicked(List<ScripModel> ScripModelList, string Watchlistname = null)
        {
        }

        private void PlaceClicked(object sender, EventArgs e)
        {
            int quantity;
            if (!int.TryParse(quantityEntry.Text, out quantity) || quantity < 1)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY", ""));
                return;
            }
            if (legScrips.Count < 2 || productPicker.SelectedItem == null)
            {
                Utility.MakeToast(L10n.Localize("CAN_NOT_PLACE_SPREAD_ORDER_ON_THIS_SCRIP", ""));
                return;
            }
            string type = legScrips[0].InstrumentName?.StartsWith("SP-", StringComparison.Ordinal) == true ? "SP" : legScrips.Count + "L";
            var order = new JObject
            {
                { "priceType", type },
                { "exch", legScrips[0].ExchangeName },
                { "product", productPicker.SelectedItem.ToString() },
                { "orderDuration", Service.GetSpreadRetentionTypes(legScrips[0].ExchangeName, type)[0] },
                { "Qty", quantity.ToString() }
            };
            for (int i = 0; i < legScrips.Count; i++)
            {
                double price;
                if (!double.TryParse(legPrices[i].Text, out price) || price <= 0)
                {
                    Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
                    return;
                }
                string leg = i == 0 ? "" : "Leg" + (i + 1);
                order.Add("TokenNo" + leg, legScrips[i].Token);
                order.Add("Transtype" + leg, legSides[i].Text);
                order.Add("Price" + leg, legPrices[i].Text);
            }
            placeButton.IsEnabled = false;
            CustomActivityIndicatorManager.Show();
            Service.PlaceSpreadOrder(order, (JObject data, int code, string message) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide();
                    placeButton.IsEnabled = true;
                    Utility.MakeToast(code == 1 ? L10n.Localize("ORDER_PLACED_SUCCESSFULLY", "Order placed") : message);
                    if (code == 1)
                    {
                        MainPage.ProTradeNavigation.CloseWidget();
                    }
                });
            });
        }
    }
}

/*
 * Converts a position, or one trade of it, to another product: the product is picked from those
 * the exchange offers and a position takes the quantity to convert.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class PositionConversionWidget : WidgetView
    {
        private PositionModel positionModel;
        private TradeModel tradeModel;
        private readonly Label symbolLabel = new Label();
        private readonly Picker productPicker = new Picker { Title = L10n.Localize("PRODUCT_TYPE", "Product") };
        private readonly Entry quantityEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = L10n.Localize("QUANTITY", "Quantity") };
        private readonly Button convertButton = new Button { Text = L10n.Localize("CONVERT", "Convert") };

        public PositionConversionWidget()
        {
            convertButton.Clicked += ConvertClicked;
            Content = new StackLayout { Padding = 10, Children = { symbolLabel, productPicker, quantityEntry, convertButton } };
        }

        public void setPosition(PositionModel model)
        {
            positionModel = model;
            quantityEntry.Text = Math.Abs(model.NetQty.GetValueOrDefault()).ToString();
            Prepare(model.TSym, model.Exchange, model.PCode);
        }

        public void setTrade(TradeModel model)
        {
            tradeModel = model;
            quantityEntry.Text = model.FillQty.ToString();
            quantityEntry.IsEnabled = false;
            Prepare(model.TSym, model.Exchange, model.Pcode);
        }

        private void Prepare(string symbol, string exchange, string productCode)
        {
            symbolLabel.Text = symbol + " (" + productCode + ")";
            productPicker.ItemsSource = Utility.GetAllProductForExchange(exchange).Where(p => p != productCode).ToList();
            productPicker.SelectedIndex = productPicker.Items.Count > 0 ? 0 : -1;
        }

        private void ConvertClicked(object sender, EventArgs e)
        {
            string product = productPicker.SelectedItem as string;
            if (product == null)
            {
                Utility.MakeToast(L10n.Localize("UNABLE_TO_FETCH_PRODUCT_TYPES", ""));
                return;
            }
            if (tradeModel != null)
            {
                RestClient.Instance.GetTradeService().PositionConvertion(tradeModel, product, ConvertResponse);
                return;
            }
            int quantity;
            if (!int.TryParse(quantityEntry.Text, out quantity) || quantity < 1 || quantity > Math.Abs(positionModel.NetQty.GetValueOrDefault()))
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY", ""));
                return;
            }
            string transactionType = positionModel.NetQty.GetValueOrDefault() > 0 ? "B" : "S";
            string type = positionModel.Type != null && positionModel.Type.StartsWith("DAY", StringComparison.Ordinal) ? "D" : "N";
            bool inLot = RestClient.Instance.GetUserDetailService().IsInLot(positionModel.Exchange);
            ((PositionRest)RestClient.Instance.GetPositionService()).PartialPositionConvertion(positionModel, product, quantity.ToString(), transactionType, type, inLot, ConvertResponse);
        }

        private void ConvertResponse(JObject data, int code, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Utility.MakeToast(message);
                if (code == 1)
                {
                    MainPage.ProTradeNavigation.CloseWidget();
                }
            });
        }
    }
}

/*
 * Exercise or delivery order entry for an MCX position (or the edit of an open one): the
 * quantity to exercise or deliver, reviewed in ConfirmExerciseOrderWidget. Options are exercised,
 * futures delivered.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class PlaceExerciseOrder : WidgetView
    {
        private readonly ExerciseOrderViewModel viewModel = new ExerciseOrderViewModel { TransType = Keys.SELL_K, Demat = "" };
        private readonly Label symbolLabel = new Label();
        private readonly Entry quantityEntry = new Entry { Keyboard = Keyboard.Numeric, Placeholder = L10n.Localize("QUANTITY", "Quantity") };
        private readonly Button reviewButton = new Button { Text = L10n.Localize("REVIEW_SELL_ORDER", "REVIEW SELL ORDER") };

        public PlaceExerciseOrder()
        {
            reviewButton.Clicked += ReviewClicked;
            Content = new StackLayout { Padding = 10, Children = { symbolLabel, quantityEntry, reviewButton } };
        }

        public void setScript(ScripModel scripModel)
        {
            viewModel.scripModel = scripModel;
            viewModel.Exchange = scripModel.ExchangeName;
            viewModel.Symbol = scripModel.TradingSymbol;
            viewModel.ExerciseTypeSymbol = scripModel.InstrumentName != null && scripModel.InstrumentName.StartsWith("OPT", StringComparison.Ordinal) ? "EXERCISE" : "DELIVERY";
            symbolLabel.Text = scripModel.TradingSymbol + " " + viewModel.ExerciseTypeSymbol;
        }

        public void setPositionOrder(int netQuantity)
        {
            quantityEntry.Text = Math.Abs(netQuantity).ToString();
        }

        public void setEditOrder(ExerciseOrderModel order)
        {
            viewModel.IsEdit = true;
            viewModel.ExerciseOrderNumber = order.ExerciseDelNumber;
            quantityEntry.Text = order.Qty;
        }

        private void ReviewClicked(object sender, EventArgs e)
        {
            int quantity;
            if (!int.TryParse(quantityEntry.Text, out quantity) || quantity < 1)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY", ""));
                return;
            }
            viewModel.Quantity = quantity.ToString();
            MainPage.ProTradeNavigation.OpenWidget(new ConfirmExerciseOrderWidget(viewModel), L10n.Localize("CONFIRM_ORDER", "Confirm Order"), true);
        }
    }
}

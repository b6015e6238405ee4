/*
 * Binds an exercise order's symbol, exchange, action, status, entry time and quantity to the
 * cell's labels each time the cell receives a new binding context, and colours the status label
 * once from the status value at that moment.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ExerciseCustomCell : CustomCell
    {
        public ExerciseCustomCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetupCell();
        }

        void SetupCell()
        {
            ExerciseOrderModel viewModel = BindingContext as ExerciseOrderModel;
            // Any other context type, including null, leaves the earlier bindings and colour as
            // they were.
            if (viewModel != null)
            {
                tradesymbol.SetBinding(Label.TextProperty, "TradingSymbol");
                filledShares.SetBinding(Label.TextProperty, new Binding(path: "QtyToFill", converter: new NumberFormatConverter(0),
                    converterParameter: "NoDecimal"));
                exchange.SetBinding(Label.TextProperty, "Exchange");
                action.SetBinding(Label.TextProperty, new Binding(path: "TransactionType",
                    converter: new TransactionFontByKey()));
                status.SetBinding(Label.TextProperty, "Status");
                orderentrytime.SetBinding(Label.TextProperty, "OrderEntryTime");
                // The colour is assigned, not bound, so it follows Status only when the binding
                // context changes.
                status.TextColor = Utility.GetStatusColor(viewModel.Status);
            }
        }
    }
}

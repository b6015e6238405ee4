/*
 * Code-behind for an order history row: each time its binding context changes, it binds the XAML
 * labels to an OrderHistoryModel's properties, with converters built from that model's DecPrec.
 */
using Xamarin.Forms;

namespace ProTrade {
    public partial class OrderHistoryViewCell : CustomCell {
        public OrderHistoryViewCell() {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

            // This runs after the base call so BindingContext holds the new item; a
            // non-OrderHistoryModel context sets no bindings.
            SetupCell();
        }

        void SetupCell() {
            OrderHistoryModel orderHistoryModel = BindingContext as OrderHistoryModel;
            if (orderHistoryModel != null) {
                StatusLbl.SetBinding(Label.TextProperty, "Status");
                // Converters are rebuilt per item because each captures that row's DecPrec.
                FilledSharesQtyLbl.SetBinding(Label.TextProperty, new Binding("FilledSharesQuantity", converter: new NumberFormatConverter(orderHistoryModel.DecPrec), converterParameter: "NoDecimal"));
                // The "/{0}" format puts a slash before the converted quantity, so the row reads
                // filled/quantity.
                QuantityLbl.SetBinding(Label.TextProperty, new Binding("Quantity", converter: new NumberFormatConverter(orderHistoryModel.DecPrec), converterParameter: "NoDecimal", stringFormat: "/{0}"));
                TimeStampLbl.SetBinding(Label.TextProperty, "TimeStamp");
                PriceLbl.SetBinding(Label.TextProperty, new Binding("Price", converter: new CurrencyConverter(orderHistoryModel.DecPrec)));
                ReasonLbl.SetBinding(Label.TextProperty, new Binding("RejectionReason"));
            }
        }
    }
}

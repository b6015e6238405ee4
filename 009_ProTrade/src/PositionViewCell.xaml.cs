/*
 * Binds the labels of one position row to a PositionModel each time the cell's binding context
 * changes. Each change builds new currency and number converters from that position's
 * DecimalPrecision, so a reused cell formats values with the precision of its current row.
 */
using Xamarin.Forms;
using ProTrade;

namespace ProTrade
{
    public partial class PositionViewCell : CustomCell
    {
        public PositionViewCell()
        {
            InitializeComponent ();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Runs after the base call, so BindingContext already holds the new item.
            SetupCell();
        }

        private void SetupCell()
        {
            PositionModel position = BindingContext as PositionModel;
            // A null context, or one that is not a PositionModel, leaves the earlier bindings in
            // place.
            if (position != null)
            {
                CurrencyConverter currencyConverter = new CurrencyConverter(position.DecimalPrecision);
                NumberFormatConverter numberformatConverter = new NumberFormatConverter(position.DecimalPrecision);

                signText1.SetBinding(Label.TextProperty, "signal");
                signText2.SetBinding(Label.TextProperty, "signal");
                signText1.SetBinding(Label.TextColorProperty, "signColor");
                signText2.SetBinding(Label.TextColorProperty, "signColor");
                symbol.SetBinding(Label.TextProperty, "TSym");
                // An exchange value "X" is shown as "X:".
                exchange.SetBinding(Label.TextProperty, "Exchange", stringFormat: "{0}:");
                LTPLbl.SetBinding(Label.TextProperty, "LTP", converter: currencyConverter);
                LTPLbl.SetBinding(Label.TextColorProperty, "signalColor");
                // Passes "NoDecimal" as the converter parameter, and the converted value is then
                // wrapped, so 25 shows as "(Qty: 25)".
                NetQtyLbl.SetBinding(Label.TextProperty, new Binding("NetQty", BindingMode.Default, numberformatConverter, "NoDecimal", "(Qty: {0})"));
                NetAmtLbl.SetBinding(Label.TextProperty, "NetAmt", converter: currencyConverter);
                MtoMLbl.SetBinding(Label.TextProperty, "MtoM", converter: currencyConverter);
                MtoMLbl.SetBinding(Label.TextColorProperty, "signalColor");
                BEPLbl.SetBinding(Label.TextProperty, "BEP", converter: currencyConverter);

            }
        }
    }
}

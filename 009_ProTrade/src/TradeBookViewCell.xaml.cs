/*
 * Binds each trade row's labels to its TradeModel, rebuilding the bindings on every context change
 * so the quantity and price converters get that trade's decimal precision.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class TradeBookViewCell : CustomCell
	{ 
		public TradeBookViewCell()
		{
			InitializeComponent();
		}
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetupCell();
        }

        private void SetupCell()
        {
            TradeModel tm = BindingContext as TradeModel;
            // Any other context, null included, adds no bindings, so the labels keep their earlier
            // ones.
            if(tm != null)
            {
                TSymLbl.SetBinding(Label.TextProperty, "TSym");
                // The converter captures the precision at this point, and "NoDecimal" is passed to
                // it as the converter parameter.
                FilledQtyLbl.SetBinding(Label.TextProperty, new Binding("FillQty",BindingMode.Default, new NumberFormatConverter(tm.DecimalPrecision),"NoDecimal"));
                ExchangeLbl.SetBinding(Label.TextProperty, "Exchange");
                TranTypeLbl.SetBinding(Label.TextProperty, new Binding("TranType", BindingMode.Default,new TransactionFontByKey()));
                TranTypeLbl.SetBinding(Label.TextColorProperty, new Binding("TransTypeColor"));
                ExchTimeLbl.SetBinding(Label.TextProperty, "ExchTime");
                PriceLbl.SetBinding(Label.TextProperty,new Binding("Price",BindingMode.Default,new CurrencyConverter(tm.DecimalPrecision)));
            }
        }
	}
}

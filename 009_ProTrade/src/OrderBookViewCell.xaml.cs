/*
 * Attaches bindings from the named labels declared in the XAML to whichever order model the cell
 * is given, each time its binding context changes, with quantity and price formatting taken from
 * that order's decimal precision.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OrderBookViewCell : CustomCell
	{
        public OrderBookViewCell()
		{
			InitializeComponent();
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Called after the base handler so the bindings are rebuilt for every new context this
            // cell receives.
            SetupCell();
        }

        private void SetupCell()
        {
            var order = BindingContext as OrderModel;
            // A null or non-order context leaves the earlier bindings in place.
            if (order != null)
            {
                tradesymbol.SetBinding(Label.TextProperty, "TradeSymbol");
                // The converter captures this order's Decprec, so it is rebuilt per order instead
                // of once.
                filledShares.SetBinding(Label.TextProperty, new Binding("FilledShares", converter: new NumberFormatConverter(order.Decprec), converterParameter: "NoDecimal"));
                // The format is applied after the converter, so a converted total of 10 shows as
                // "/10" after the filled count.
                totalQty.SetBinding(Label.TextProperty, new Binding("TotalQty", converter: new NumberFormatConverter(order.Decprec), converterParameter: "NoDecimal", stringFormat: "/{0}"));
                exchange.SetBinding(Label.TextProperty, "Exchange");
                action.SetBinding(FontLabel.TextProperty, new Binding("Action", converter: new TransactionFontByKey()));
                action.SetBinding(Label.TextColorProperty, new Binding("TransTypeColor"));
                
                status.SetBinding(Label.TextProperty, "StatusToDisplay");
                price.SetBinding(Label.TextProperty, new Binding("Price", converter: new CurrencyConverter(order.Decprec)));
                orderentrytime.SetBinding(Label.TextProperty, "orderentrytime");
                status.SetBinding(Label.TextColorProperty, "StatusColor");
            }
        }
    }
}

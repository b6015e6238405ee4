/*
 * Binds the wide-screen watchlist row's labels to a ScripModel whenever the cell's binding context
 * changes. The price labels go through converters built from that model's decimal precision. Any
 * context that is not a ScripModel, null included, sets no bindings, so the labels keep whatever
 * bindings they had before.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class WatchlistCustomDesktopCell : CustomCell
    {
        public WatchlistCustomDesktopCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Log.print(BindingContext?.ToString() ?? "");
            if (BindingContext is ScripModel scripModel)
            {
                // The converters are rebuilt for each new context because precision belongs to the
                // instrument. A recycled cell showing a different scrip would otherwise format its
                // prices with the previous instrument's decimals.
                var currencyConverter = new CurrencyConverter(scripModel.DecimalPrecision);
                var numberFormatConverter = new NumberFormatConverter(scripModel.DecimalPrecision);

                signtext.SetBinding(Label.TextProperty, "signal");
                signtext.SetBinding(Label.TextColorProperty, "signColor");

                symbol.SetBinding(Label.TextProperty, "TradingSymbol");

                exchange.SetBinding(Label.TextProperty, "ExchangeData", stringFormat: "{0}");

                lastTradePrice.SetBinding(Label.TextProperty, "LastTradePrice", converter: currencyConverter);
                lastTradePrice.SetBinding(Label.TextColorProperty, "SignalColor");

                price.SetBinding(Label.TextProperty, "Price");

                bestBuyPrice.SetBinding(Label.TextProperty, "BestBuyPrice", converter: currencyConverter);
                bestSellPrice.SetBinding(Label.TextProperty, "BestSellPrice", converter: currencyConverter);
            }
        }

        public override void RemoveBinding()
        {
        }

        public void DeleteInstrument(object sender, EventArgs e)
        {
        }
    }
}

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Essentials;
#if __IOS__
using UIKit;
#endif
using System.Xml.Serialization;

using Refractored.XamForms.PullToRefresh;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
namespace ProTrade
{
    [XamlCompilation (XamlCompilationOptions.Compile)]

    public partial class ScriptModelLayoutContentView : ContentView
    {
        ScripModel scriptModel;
        bool isInitialised = false;

        public ScriptModelLayoutContentView()
        {
            InitializeComponent();
        }

        public void SetSeparatorVisiblity(bool isVisible)
        {
            Separator.IsVisible = isVisible;
        }
        public void SetupCell(ScripModel scriptModel)
        {
            base.BindingContext = scriptModel;

            if (!isInitialised && null != scriptModel)
            {
                this.scriptModel = scriptModel;

                signtext.SetBinding(Label.TextProperty, "signal");
                signtext.SetBinding(Label.TextColorProperty, "signColor");

                symbol.SetBinding(Label.TextProperty, "TradingSymbol");

                exchange.SetBinding(Label.TextProperty, "ExchangeData", BindingMode.Default, null, "{0}");

                lastTradePrice.SetBinding(Label.TextProperty, "LastTradePriceString");
                lastTradePrice.SetBinding(Label.TextColorProperty, "SignalColor");

                price.SetBinding(Label.TextProperty, "Price");

                bestBuyPrice.SetBinding(Label.TextProperty, "BestBuyPriceString");
                bestSellPrice.SetBinding(Label.TextProperty, "BestSellPriceString");

                asksize.SetBinding(Label.TextProperty, new Binding("AskSize", BindingMode.Default, null, null, "({0})"));
                bidSize.SetBinding(Label.TextProperty, new Binding("BidSize", BindingMode.Default, null, null, "({0})"));

                isInitialised = true;
            }
        }

        public void removeBinding()
        {
            signtext.RemoveBinding(Label.TextProperty);
            signtext.RemoveBinding(Label.TextColorProperty);
            symbol.RemoveBinding(Label.TextProperty);
            exchange.RemoveBinding(Label.TextProperty);
            lastTradePrice.RemoveBinding(Label.TextProperty);
            lastTradePrice.RemoveBinding(Label.TextColorProperty);
            price.RemoveBinding(Label.TextProperty);
            bestBuyPrice.RemoveBinding(Label.TextProperty);
            asksize.RemoveBinding(Label.TextProperty);
            bestSellPrice.RemoveBinding(Label.TextProperty);
            bidSize.RemoveBinding(Label.TextProperty);
            this.BindingContext = null;
            isInitialised = false;
        }
    }
}

/*
 * Fills one row of the order book list, either as the column header or as an order's row.
 * SetupHeader hides the buy/sell badge and entry-time label and writes fixed titles into the text
 * labels. SetupCell makes the order the binding context, sets symbol and company once, and binds
 * the other labels to the order's properties.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewOrderBookViewLayout : ContentView
    {
        public StackLayout CellLayout { get { return cellLayout; } }
        public NewOrderBookViewLayout()
        {
            InitializeComponent();
        }
        //SetupHeader
        public void SetupHeader()
        {
            // The header has no order, so the badge and entry-time label are hidden and only the
            // column titles show.
            action.IsVisible = false;
            action.IsVisible = false;
            orderentrytime.IsVisible = false;
            setLabelTextAndStye(symbol, "SYMBOL");
            setLabelTextAndStye(product, "Product");
            setLabelTextAndStye(status, "Status");
            setLabelTextAndStye(price, "Price");
            setLabelTextAndStye(pendignTotalLbl, "Pend / Qty");
        }

        /// <summary>
        /// Font size is a dynamic resource and follows resource changes, but the colour is read
        /// once here.
        /// </summary>
        private void setLabelTextAndStye(Label lbl, string val)
        {
            lbl.Text = val;
            lbl.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            lbl.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
        }

        /// <summary>
        /// The context is set before the bindings, which resolve against it. A null order only
        /// clears the context.
        /// </summary>
        public void SetupCell(OrderModel orderModel)
        {
            this.BindingContext = orderModel;
            if (orderModel != null)
            {
                // These two are assigned, not bound, so later changes on the model do not reach
                // them.
                symbol.Text = orderModel.DisplaySymbol;
                Company.Text = orderModel.SymbolDetail;
                pendignTotalLbl.SetBinding(Label.FormattedTextProperty, "PendingTotalQty");
                exchange.SetBinding(Label.TextProperty, "Exchange");
                action.SetBinding(Button.TextProperty, new Binding("Action", converter: new TransactionFontByKey()));
                action.SetBinding(Button.TextColorProperty, new Binding("TransTypeColor"));
                status.SetBinding(Label.TextProperty, "ClippedStatus");
                // The converter keeps the Decprec this order has now, so a later change to it is
                // not picked up.
                price.SetBinding(Label.TextProperty, new Binding("Price", converter: new CurrencyConverter(orderModel.Decprec)));
                orderentrytime.SetBinding(Label.TextProperty, "orderentrytime");
                status.SetBinding(Label.TextColorProperty, "StatusColor");
                product.SetBinding(Label.TextProperty, "ProductCode");
            }

        }
    }

}

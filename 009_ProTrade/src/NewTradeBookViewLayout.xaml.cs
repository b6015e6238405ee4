/*
 * Fills one executed-trade row from a trade model, or turns the same row into column titles. A
 * host creates the view, then calls SetupCell with a model or SetupHeader. Both methods write to
 * labels defined in the XAML, and CellLayout exposes the root stack.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class NewTradeBookViewLayout : ContentView
    {
        public StackLayout CellLayout
        {
            get
            {
                return cellLayout;
            }
        }

        public NewTradeBookViewLayout ()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Hides the buy/sell badge, time and company labels, then restyles the remaining four
        /// labels as titles.
        /// </summary>
        public void SetupHeader()
        {
            TranTypeLbl.IsVisible = false;
            ExchTimeLbl.IsVisible = false;
            Company.IsVisible = false;
            setLabelTextAndStye(TSymLbl, "SYMBOL");
            setLabelTextAndStye(product, "Product");
            setLabelTextAndStye(PriceLbl, "Price");
            setLabelTextAndStye(totalQty, "Qty");
        }

        private void setLabelTextAndStye(Label lbl, string val)
        {
            lbl.Text = val;
            // A dynamic resource keeps the font size following PROTRADE_MEDIUM if that resource
            // changes.
            lbl.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            lbl.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
        }

        public void SetupCell(TradeModel tradeModel)
        {
            // Bindings resolve against this context. With a null model, the directly assigned
            // symbol and company text keep their old values.
            BindingContext = tradeModel;

            if (tradeModel != null)
            {
                TSymLbl.Text = tradeModel.DisplaySymbol;
                Company.Text = tradeModel.SymbolDetail;

                // The converter captures this model's precision when it is created, so a reused
                // row needs SetupCell again.
                totalQty.SetBinding(Label.TextProperty, new Binding("FillQty", BindingMode.Default, new NumberFormatConverter(tradeModel.DecimalPrecision), "NoDecimal"));
                ExchangeLbl.SetBinding(Label.TextProperty, new Binding("Exchange"));
                TranTypeLbl.SetBinding(Button.TextProperty, new Binding("TranType", BindingMode.Default, new TransactionFontByKey()));

                TranTypeLbl.SetBinding(Button.TextColorProperty, new Binding("TransTypeColor"));

                ExchTimeLbl.SetBinding(Label.TextProperty, new Binding("Tradetime"));
                PriceLbl.SetBinding(Label.TextProperty, "Price", Xamarin.Forms.BindingMode.Default, new CurrencyConverter(tradeModel.DecimalPrecision));
                product.SetBinding(Label.TextProperty, new Binding("Pcode"));
            }
        }
    }
}

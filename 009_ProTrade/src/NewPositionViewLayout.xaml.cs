/*
 * Fills one row of the positions list in one of two ways: SetupHeader writes fixed captions in the
 * medium secondary style, and SetupCell attaches a position model. In SetupCell, symbol and
 * company detail are copied once. The other labels are bound, so they follow later changes on the
 * model.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class NewPositionViewLayout : ContentView
    {
        public StackLayout CellLayout
        {
            get { return cellLayout; }
        }

        public NewPositionViewLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both resource lookups throw if the key is missing or holds a different type.
        /// </summary>
        private void setLabelTextAndStye(Label lbl, string val)
        {
            lbl.Text = val;
            lbl.FontSize = (double)Application.Current.Resources["PROTRADE_MEDIUM"];
            lbl.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
        }
        public void SetupHeader()
        {
            setLabelTextAndStye(symbol, "SYMBOL");
            setLabelTextAndStye(LTPLbl, L10n.Localize("LTP", ""));
            setLabelTextAndStye(product, "Product");
            setLabelTextAndStye(MtoMLbl, "MTM");
            setLabelTextAndStye(NetQtyLbl, "Net Qty");
            setLabelTextAndStye(Company, " ");
            setLabelTextAndStye(BPLLbl, "Booked P/L");
        }

		public void SetupCell(PositionModel positionModel)
		{
			// The context is set before the bindings so their paths resolve against this model. A
			// null model clears the context and adds no bindings.
			BindingContext = positionModel;

			if (positionModel != null)
			{
                var decimalConverter = new NumberFormatConverter(positionModel.DecimalPrecision);

				symbol.Text = positionModel.DisplaySymbol;
				Company.Text = positionModel.SymbolDetail;

				exchange.SetBinding(Label.TextProperty, "Exchange");
				LTPLbl.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("LTPStr"));
                NetQtyLbl.SetBinding(Label.TextProperty, new Binding("NetQty", converter: decimalConverter, converterParameter: "NoDecimal"));
                MtoMLbl.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("MtoMStr"));
                // Both P/L labels take their colour as well as their text from the model.
                MtoMLbl.SetBinding(Label.TextColorProperty, new Xamarin.Forms.Binding("signalColor"));
                product.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("PCode"));
                BPLLbl.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("RealisedPLStr"));
                BPLLbl.SetBinding(Label.TextColorProperty, new Xamarin.Forms.Binding("BPLColor"));
			}
		}
	}
}

/*
 * Shows one holdings row, either as a header of fixed captions (SetupHeader) or as a data row
 * (SetupCell). In a data row, the labels are bound to a HoldingModel through a CurrencyConverter
 * set to the model's decimal precision. The symbol label is filled from one of the model's
 * per-exchange symbols.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Messaging;

namespace ProTrade
{
    public partial class NSEHoldingLayout : ContentView
    {
        public StackLayout CellLayout { get { return cellLayout; } }

        public NSEHoldingLayout()
        {
            InitializeComponent();
            // GainLoss starts hidden, and neither SetupHeader nor SetupCell changes IsVisible, so
            // it stays hidden in both header and data rows.
            GainLoss.IsVisible = false;
            // Set once at construction; SetupHeader replaces it with the small dynamic resource
            // for header rows.
            NSEValue.FontSize = (double)Application.Current.Resources["PROTRADE_EXTRA_LARGE"];
           
        }

        public void SetupHeader()
        {   
            setLabelTextAndStye(NsetsymLbl, "SYMBOL");
            setLabelTextAndStye(GainLoss, "DayPNL");
            setLabelTextAndStye(LTP, "LTP");
            setLabelTextAndStye(Qty, "AVL | USED Qty");
            setLabelTextAndStye(NSEValue, "Value");

        }

        private void setLabelTextAndStye(Label lbl, string val)
        {
            lbl.Text = val;
            // A dynamic resource keeps tracking later changes to PROTRADE_SMALL, while the text
            // colour below is read only once.
            lbl.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            lbl.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
        }

        public void SetupCell(HoldingModel holdingModel)
        {
            BindingContext = holdingModel;
            // A null model still clears BindingContext, but it leaves bindings and symbol text
            // untouched.
            if(holdingModel != null)
            {
                var converter = new CurrencyConverter(holdingModel.DecimalPrecision);
                GainLoss.SetBinding(Label.TextProperty,
                                      new Binding("DayPNL", converter: converter)); 
                 GainLoss.SetBinding(Label.TextColorProperty,
                                      "DayPNLColor");
                LTP.SetBinding(Label.TextProperty,
                                      new Binding("PreferedLTP", converter: converter));
                Qty.SetBinding(Label.TextProperty,
                                      "DisplayTotalQty");
                NSEValue.SetBinding(Label.TextProperty,
                                      new Binding("PreferedValue", converter: converter));
            // The calls run from Exch5 down to Exch1, and each non-blank exchange overwrites the
            // symbol, so the lowest-numbered one wins. For example, if Exch2 and Exch4 are set and
            // Exch1 is blank, Bsetsym is shown. If all are blank, the existing text stays.
            AddExchange(holdingModel.Exch5,5, holdingModel);
            AddExchange(holdingModel.Exch4,4, holdingModel);
            AddExchange(holdingModel.Exch3,3, holdingModel);
            AddExchange(holdingModel.Exch2,2, holdingModel);
            AddExchange(holdingModel.Exch1,1, holdingModel);
            }

        }



        void AddExchange(string exchangeName, int index, HoldingModel model)
        {
            if (!string.IsNullOrWhiteSpace(exchangeName))
            {
                switch (index)
                {
                    case 5:
                        NsetsymLbl.Text = model.Ysxtsym;
                        break;
                    case 4:
                        NsetsymLbl.Text = model.Csetsym;
                        break;
                    case 3:
                        NsetsymLbl.Text = model.Mcxsxcmsym;
                        break;
                    case 2:
                        NsetsymLbl.Text = model.Bsetsym;
                        break;
                    case 1:
                        {
                            NsetsymLbl.Text = model.Nsetsym;
                            break;
                        }


                }
            }
        }

    }
}

/*
 * Fills one holdings row in one of two modes. SetupHeader writes localized captions and a small
 * secondary style into the six labels. SetupCell makes a HoldingModel the binding context and
 * binds five labels to its display properties. The symbol label is not bound: SetupCell sets it
 * once by calling AddExchange for slots 5 down to 1.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class NewHoldingLayout : ContentView
    {
        public StackLayout CellLayout => cellLayout;

        public NewHoldingLayout()
        {
            InitializeComponent();
        }

        public void SetupHeader()
        {
            setLabelTextAndStye(NsetsymLbl, L10n.Localize("SYMBOl_TEXT", ""));
            setLabelTextAndStye(LTP, L10n.Localize("LTP", ""));
            setLabelTextAndStye(AvgPrice, L10n.Localize("AVG_PRC", ""));
            setLabelTextAndStye(Qty, L10n.Localize("AVL_USED_QTY", ""));
            setLabelTextAndStye(Valuation, L10n.Localize("VALUATION_NOCAPS", ""));
            setLabelTextAndStye(DayPnl, L10n.Localize("DAY_PNL_CAPS", ""));
        }

        private void setLabelTextAndStye(Label lbl, string val)
        {
            lbl.Text = val;
            // The font size follows PROTRADE_SMALL if that resource changes later, but the colour
            // is read once from the application resources.
            lbl.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            lbl.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
        }

        public void SetupCell(HoldingModel holdingModel)
        {
            BindingContext = holdingModel;

            // A null model only clears the binding context, and no bindings or symbol are set.
            if (holdingModel != null)
            {
                LTP.SetBinding(Label.TextProperty, new Binding("PrimaryLTPStr"));
                AvgPrice.SetBinding(Label.TextProperty, new Binding("PriceDisplay"));
                Qty.SetBinding(Label.TextProperty, "DisplayTotalQty");
                Valuation.SetBinding(Label.TextProperty, new Binding("PrimaryValuationStr"));
                DayPnl.SetBinding(Label.TextProperty, new Binding("DayPNLStr"));
                DayPnl.SetBinding(Label.TextColorProperty, new Binding("DayPNLColor"));

                //Multiple Exchange
                //Adding in order of priority
                AddExchange(holdingModel.Exch5, 5, holdingModel);
                AddExchange(holdingModel.Exch4, 4, holdingModel);
                AddExchange(holdingModel.Exch3, 3, holdingModel);
                AddExchange(holdingModel.Exch2, 2, holdingModel);
                AddExchange(holdingModel.Exch1, 1, holdingModel);
            }


        }

        /// <summary>
        /// Writes the symbol for one exchange slot when its name is not blank, so each later call
        /// overwrites the one before. For example, with Exch1 blank and Exch2 and Exch5 set, the
        /// call for 5 writes Ysxtsym and the call for 2 replaces it with Bsetsym. A blank name
        /// leaves the label unchanged.
        /// </summary>
        private void AddExchange(string exchangeName, int index, HoldingModel model)
        {
            if (!string.IsNullOrWhiteSpace(exchangeName))
            {
                switch (index)
                {
                    case 5: NsetsymLbl.Text = model.Ysxtsym; break;
                    case 4: NsetsymLbl.Text = model.Csetsym; break;
                    case 3: NsetsymLbl.Text = model.Mcxsxcmsym; break;
                    case 2: NsetsymLbl.Text = model.Bsetsym; break;
                    case 1: NsetsymLbl.Text = model.Nsetsym; break;
                }

            }
        }
    }
}

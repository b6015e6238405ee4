/*
 * Fills one row's labels either with localized column captions or with one holding's values;
 * SetupHeader and SetupCell write the same labels, so an instance serves as header or data row.
 * Both choose the middle-column quantity pair by market segment.
 */
using System;

using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCSIHoldingViewLayout : ContentView
    {
        public StackLayout CellLayout { get { return cellLayout; } }
        public SCSIHoldingViewLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only header captions get the small, secondary-colored style; data rows keep the fonts
        /// and colors set in the XAML.
        /// </summary>
        public void SetupHeader(bool IsCASHANDMTF)
        {
            SetLabelTextAndStye(symLbl,  L10n.Localize("SYMBOl_TEXT",""));
            SetLabelTextAndStye(totalqtylbl, L10n.Localize("TOTAL_QTY_CAPS", ""));
           
            // True gives available/used captions, matching SetupCell's "CASHANDMTF" branch; false
            // gives allocated/beneficiary captions.
            if (IsCASHANDMTF)
            {
                SetLabelTextAndStye(Qty1lbl, L10n.Localize("AVL_QTY", ""));
                SetLabelTextAndStye(Qty2lbl, L10n.Localize("USED_QTY", ""));
            }
            else
            {
                SetLabelTextAndStye(Qty1lbl, L10n.Localize("ALLOCATED_QTY", ""));
                SetLabelTextAndStye(Qty2lbl, L10n.Localize("BENIFICIARY_QTY", ""));
            }
            SetLabelTextAndStye(valuationlbl, L10n.Localize("VALUATION", ""));
            SetLabelTextAndStye(haircutlbl, L10n.Localize("HAIRCUT", ""));
        }

        private void SetLabelTextAndStye(Label lbl, String val)
        {
            lbl.Text = val;
            lbl.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            // The resource dictionary is indexed directly, so a missing "Dark_Secondary_Text" key
            // throws.
            lbl.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
        }

        public void SetupCell(SCSIHoldingModel model)
        {
            // With a null model, only the binding context changes and every label keeps its
            // earlier text.
            this.BindingContext = model;
            if (model != null)
            {
                // Exch1 is shown unless null or blank, otherwise Exch2.
                exchange.Text = String.IsNullOrWhiteSpace(model.HoldingModel.Exch1) ? model.HoldingModel.Exch2 : model.HoldingModel.Exch1;
                symLbl.Text = model.Symbol;
                totalqtylbl.Text = model.TotalQTY;
                // For any other segment value, neither quantity label is written.
                if (model.SegmentType.Equals("CASHANDMTF"))
                {
                    Qty1lbl.Text = model.AVLQTYDisplay;
                    Qty2lbl.Text = model.UsedQTY;
                }
                else if(model.SegmentType.Equals("CURORFO"))
                {
                    Qty1lbl.Text = model.AllocatedQTY;
                    Qty2lbl.Text = model.BenificiaryQTY;
                }
			    valuationlbl.Text = model.Valuation;
			    haircutlbl.Text = model.Haircut;
            }
        }
    }

}

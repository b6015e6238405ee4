/*
 * Computes a fair value from four text fields by compounding the index price continuously and then
 * subtracting a flat dividend. Reset clears the inputs. Calculate checks each field in turn, shows
 * a localized toast at the first failure and stops there; only if every check passes does it write
 * the result.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FairValueCalculator : WidgetView
    {
        /// <summary>
        /// N4 formats with four decimals and culture-dependent group separators.
        /// </summary>
        string formateString = "{0:N4}";
        public FairValueCalculator()
        {
            InitializeComponent();
            FairValue.Text = "0.00";
        }

        void OnResetClick(object Sender, EventArgs e)
        {
            FairValue.Text = "0.00";
            ContractDays.Text = "";
            Dividend.Text = "";
            InterestRate.Text="";
            IndexPrice.Text="";
        }

        void OnCalculateClick(object Sender, EventArgs e)
        {
            double TestDouble;

            if (IndexPrice.Text == "" || !Double.TryParse(IndexPrice.Text, out TestDouble))
            {
                Utility.MakeToast(L10n.Localize("FV_EnterIndexPrice"));
                return;
            }
            if (InterestRate.Text == "" || !Double.TryParse(InterestRate.Text, out TestDouble))
            {
                Utility.MakeToast(L10n.Localize("FV_EnterInterestRate"));
                return;
            }
            // This runs only after TryParse succeeded, so Parse cannot throw here; the rate is a
            // percentage in [0, 100).
            if (double.Parse(InterestRate.Text) < 0 || double.Parse(InterestRate.Text) >= 100)
            {
                Utility.MakeToast(L10n.Localize("EnterValidInterestRate"));
                return;
            }
            if (Dividend.Text == "" || !Double.TryParse(Dividend.Text, out TestDouble))
            {
                Utility.MakeToast(L10n.Localize("FV_EnterDividend"));
                return;
            }
            if (double.Parse(Dividend.Text) < 0 || double.Parse(Dividend.Text) >= 100)
            {
                Utility.MakeToast(L10n.Localize("EnterValidDividend"));
                return;
            }
            if (ContractDays.Text == "" || !Double.TryParse(ContractDays.Text, out TestDouble))
            {
                Utility.MakeToast(L10n.Localize("FV_EnterContractDay"));
                return;
            }
            // Example: index 1000, 365 days and 5% give 1000·e^0.05 = 1051.2711; a dividend of 10
            // gives 1041.2711.
            FairValue.Text = string.Format(formateString, ((double.Parse(IndexPrice.Text) * Math.Pow(Math.E, ((double.Parse(ContractDays.Text) / 365) * (double.Parse(InterestRate.Text) / 100))) - double.Parse(Dividend.Text))));
        }
    }
}

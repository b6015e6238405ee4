/*
 * Fills a two-column row either with localized header captions or with bindings to one
 * FundTransferModel, showing bank and references on the left and the amount on the right.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FundHoldingCell : ContentView
	{
		public Xamarin.Forms.StackLayout CellLayout => fundParent;
		public FundHoldingCell ()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Each label is restyled to medium secondary text, overriding the larger primary styling
		/// that the XAML gives BankName and TransactionAmount.
		/// </summary>
		public void SetupHeader()
		{
            setLabelTextAndStye(BankName, L10n.Localize("BANK_NAME",""));
            setLabelTextAndStye(mercentRef, L10n.Localize("MERCHANT_REF_HEADER",""));
            setLabelTextAndStye(status, L10n.Localize("STATUS",""));
            setLabelTextAndStye(TransactionAmount, L10n.Localize("AMOUNT",""));
            setLabelTextAndStye(bankRef, L10n.Localize("BANK_REF_HEADER",""));
		}
        void setLabelTextAndStye(Label lbl, string val)
        {
            lbl.Text = val;
            lbl.FontSize = (double)Application.Current.Resources["PROTRADE_MEDIUM"];
            lbl.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["Dark_Secondary_Text"];
        }
		/// <summary>
		/// When the model is null, no bindings or status colour are set here.
		/// </summary>
		public void SetupCell(FundTransferModel FundModel)
		{
			this.BindingContext = FundModel;
			if(FundModel !=null)
			{
				BankName.SetBinding(Label.TextProperty, "BankName");
            // The converter takes DecimalPrecision once per call, so a later precision change
            // needs another SetupCell.
            TransactionAmount.SetBinding(Label.TextProperty, new Binding("TransactionAmount",converter:new CurrencyConverter(FundModel.DecimalPrecision)));
				mercentRef.SetBinding(Label.TextProperty, "MerchantRefNumber");
				status.SetBinding(Label.TextProperty, "Status");
				bankRef.SetBinding(Label.TextProperty, "BankRefNumber");
				// Only an exact, case-sensitive "Success" gets the positive colour. The colour is
				// set once, so later Status changes update the text but not the colour.
				status.TextColor =FundModel.Status == "Success"? (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["PositiveTrand"] : (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["NegativeTrand"];
			}
		}
    }
}

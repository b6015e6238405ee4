/*
 * Fills one holding cell from a model: the model becomes the binding context, so the markup's
 * visibility and check-mark bindings resolve against it, and then each quantity label is either
 * bound or copied.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DPHoldingViewCellLayout : ContentView
	{
		public StackLayout CellLayout => mainView;
		public DPHoldingViewCellLayout()
		{
			InitializeComponent();
		}
		public void SetupCell(DPHoldingModel DPHoldingModel)
		{
			// Set even when the model is null, which clears the markup's bindings; the label texts
			// keep whatever they held before.
			BindingContext = DPHoldingModel;
			if (DPHoldingModel != null)
			{
				this.symbolname.SetBinding(Label.TextProperty, "SymbolName");
				// Copied once rather than bound, so later model changes don't update them; a null
				// quantity shows "0".
				cashText.Text = DPHoldingModel.CashDPQty != null ? Convert.ToString(DPHoldingModel.CashDPQty) : "0";
				foText.Text = DPHoldingModel.FoDPQty != null ? Convert.ToString(DPHoldingModel.FoDPQty) : "0";
				currtext.Text = DPHoldingModel.CurrDPQty != null ? Convert.ToString(DPHoldingModel.CurrDPQty) : "0";
				mtfText.SetBinding(Label.TextProperty, "MTFDPQty");
				this.mtfView.SetBinding(IsVisibleProperty, "IsMtfVisible");
				this.availableQty.SetBinding(Label.TextProperty, new Binding("AvailableQty"));
				this.freeQty.SetBinding(Label.TextProperty, "HoldingFreeQty");
				this.totalQty.SetBinding(Label.TextProperty, "TotalQty");
			}
		}
	}
}

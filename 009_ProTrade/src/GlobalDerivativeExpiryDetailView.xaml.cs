/*
 * Shows a list of global derivative expiry rows handed in by the caller and keeps the filter
 * values that produced that list so a retry can send them again. The full constructor stores the
 * filters, wraps the rows in a new view model, binds it and runs that view model's open command
 * with the code. The retry handler later passes the stored filters to a back-office form view
 * model.
 */
using System; using System.Collections.Generic; using System.Collections.ObjectModel; using System.Diagnostics; using System.Linq; using Xamarin.Forms; using Xamarin.Forms.Xaml; using System.Runtime.CompilerServices; [assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("ProTrade.Views.BackOffice.GlobalDerivativeExpiryDetailView.xaml", "Views/BackOffice/GlobalDerivativeExpiryDetailView.xaml", typeof(global::ProTrade.GlobalDerivativeExpiryDetailView))]
 namespace ProTrade { 
 [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("/Users/gitlab/builds/stBR5QL3/0/welvirix/protrade/ProTrade/Views/BackOffice/GlobalDerivativeExpiryDetailView.xaml")]
public partial class GlobalDerivativeExpiryDetailView : global::ProTrade.WidgetView {
	GlobalDerivativeExpiryDetailViewModel globalDerivativeExpiryDetailViewModel;
	int code;
	string TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct;
	/// <summary>
	/// Does not load the layout and leaves the code and every filter field unset; only the other
	/// constructor prepares the view.
	/// </summary>
	public GlobalDerivativeExpiryDetailView()
	{
	}
	public GlobalDerivativeExpiryDetailView(int Code, ObservableCollection<BOGlobalDeliveryModel> data, string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct)
	{
		// Runs first so the layout exists before the binding context is set below.
		InitializeComponent();
		code = Code;
		TCFinYear = tcFinYear;
		TCStartdate = tcStartdate;
		TCEnddate = tcEnddate;
		TCMarketdate = tcMarketdate;
		TCExchange = tcExchange;
		TCBooktype = tcBooktype;
		TCClientcode = tcClientcode;
		TCFirmfilter = tcFirmfilter;
		TCProduct = tcProduct;
		globalDerivativeExpiryDetailViewModel = new GlobalDerivativeExpiryDetailViewModel();
		// The rows are placed on the view model before it becomes the binding context, so the
		// first binding already sees them.
		globalDerivativeExpiryDetailViewModel.GlobalDerivativeExpiryCollection = data;
		BindingContext = globalDerivativeExpiryDetailViewModel;
		// Runs after binding so the command works on the bound view model; the stored code is its
		// parameter.
		globalDerivativeExpiryDetailViewModel.OpenPageCommand.Execute(code);
	}

	private void retryGraphDataClicked(object sender, EventArgs args)
		{
		// A separate instance from the view model bound to this page.
		BackOfficeFormPageViewModel backOfficeFormPageViewModel = new BackOfficeFormPageViewModel();
		// Sends the filters in the same order the constructor received them.
		backOfficeFormPageViewModel.GlobalDerivativeRetryClicked(TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct);
		}
}
}

/*
 * Holds a search panel and a results panel, and sets the results panel as the search panel's
 * delegate. Its public calls pass country, watchlist and appear or disappear settings on to the
 * panel that handles them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StocksPage : WidgetView
	{
		public StockSearchResultView getStockResultView => stockSearchResultView;

		public StocksPage()
		{
			InitializeComponent();
			// Named panels are only set after InitializeComponent, so the delegate link must come
			// after it.
			stockSearchView.stockSearchDelegate = stockSearchResultView;
		}

		public void EnableMultiCountry(bool value)
		{
			if (value)
			{
				// Country and currency lists are fetched only when no country is stored in the
				// application properties.
				if (!Application.Current.Properties.ContainsKey(Constants.COUNTRY))
				{
					//fetch Country
					Utility.fetchCountry();	
					Utility.fetchCurrency();
				}
					
			}
			else
			{
				stockSearchView.CountryBtnVisibility(value);
			}
		}

		public void SetDefaultCountry(string countryName)
		{
			stockSearchView.SetDefaultCountryForSearch(countryName);
		}

		public void WatchlistBtnNeeded(bool value)
		{
			stockSearchResultView.IsWatchlistBtnNeened(value);
		}

		public override void onAppearing()
		{
			base.onAppearing();
			if(stockSearchView != null)
				stockSearchView.onAppearing();
		}

		public override void onDisappearing()
		{
			base.onDisappearing();

			if (stockSearchView != null)
				stockSearchView.onDisappearing();
		}
	}
}

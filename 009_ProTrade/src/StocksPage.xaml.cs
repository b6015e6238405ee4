/*
 * Holds a search panel and a results panel, and sets the results panel as the search panel's
 * delegate. Its public calls pass country, watchlist and appear or disappear settings on to the
 * panel that handles them.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StocksPage : WidgetView, StockSearchNavDelegate
	{
		public StockSearchResultView getStockResultView => stockSearchResultView;

		public StocksPage()
		{
			InitializeComponent();
			// Named panels are only set after InitializeComponent, so the delegate link must come
			// after it.
			stockSearchView.stockSearchDelegate = stockSearchResultView;
			stockSearchResultView.stockSearchNavDelegate = this;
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

		public void stockSearchNav(object page, string name)
		{
			MainPage.ProTradeNavigation.OpenWidget(page, name);
		}

		/// <summary>
		/// The screener names a stock by its company name; the symbol search finds its scrip on
		/// the row's exchange, which opens as a toolbar search pick does.
		/// </summary>
		public void openStockDetailPage(string symbol, string exchange)
		{
			new GlobalSearchRest(false).GetGlobalSearchData(10, symbol, "ALL", null, null, null, (hits, status) =>
			{
				if (hits == null)
				{
					return;
				}
				// The hits are added after this call, so the first on the row's exchange is taken
				// as it comes.
				bool opened = false;
				hits.CollectionChanged += (sender, e) =>
				{
					StockSearchModel hit = e.NewItems?.OfType<StockSearchModel>().FirstOrDefault(h => h.exchange == exchange);
					if (hit != null && !opened)
					{
						opened = true;
						Device.BeginInvokeOnMainThread(() => MainPage.ProTradeNavigation.SelectedItem(AllStockSearchPage.ToScripModel(hit)));
					}
				};
			}, new Dictionary<string, StockSearchModel>());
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

namespace ProTrade
{
    /// <summary>
    /// The phone's page of stock search results, which StockSearchView opens once a search is sent.
    /// </summary>
    public class StockSearchMobileDetail : WidgetView
    {
        public readonly StockSearchResultView resultView = new StockSearchResultView();

        public StockSearchMobileDetail()
        {
            Content = resultView;
        }

        public override void onAppearing()
        {
            base.onAppearing();
            resultView.onAppearing();
        }
    }
}

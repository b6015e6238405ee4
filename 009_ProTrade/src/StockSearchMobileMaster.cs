using System.Collections.Generic;

namespace ProTrade
{
    /// <summary>
    /// The phone's stock search form as its own page; with scannerFlag it saves the filters as a
    /// custom scanner and hands the new scanner to getNewScannerData before closing.
    /// </summary>
    public class StockSearchMobileMaster : WidgetView, PopNewScannerPageDelegate, StockMobileNavDelegate
    {
        public GetNewScannerData getNewScannerData { get; set; }
        private readonly StockSearchView stockSearchView = new StockSearchView();

        public StockSearchMobileMaster(bool scannerFlag, List<string> scannerNames)
        {
            StockSearchMobileDetail detail = new StockSearchMobileDetail();
            stockSearchView.scannerFlag = scannerFlag;
            stockSearchView.scannerList = scannerNames;
            stockSearchView.callbackpage = this;
            stockSearchView.sDetailPage = detail;
            stockSearchView.stockSearchDelegate = detail.resultView;
            stockSearchView.stockMobileNavDelegate = this;
            Content = stockSearchView;
        }

        public override void onAppearing()
        {
            base.onAppearing();
            stockSearchView.onAppearing();
        }

        public override void onDisappearing()
        {
            base.onDisappearing();
            stockSearchView.onDisappearing();
        }

        public void pagePop(string id, Dictionary<string, object> dict, string name)
        {
            getNewScannerData?.scannerDate(id, dict, name);
            ProTradeNavigation.CloseWidget();
        }

        public void StockMobileNav(object page, string name)
        {
            ProTradeNavigation.OpenWidget(page, name);
        }
    }
}

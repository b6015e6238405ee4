/*
 * Declares callback interfaces, option enums and one struct for the app's views, pages and charts.
 * Views raise user actions through these interfaces, such as back buttons, chart retries,
 * chart-period requests, drop-down picks, sorting choices and web view loads. The enums name the
 * fixed choices for chart periods, chart types, graph modes, report modes and columns. Nothing
 * here holds state or runs code, so no call order is imposed.
 */
using System;
public interface AdvanceChartViewInterface
{
    void BackBtnClicked();
}
public interface ChartInterface
{
    void EnabelIndicatorButton();
}
public interface ChartViewInterface
{
    void RetryGraphDataClicked();
    void BackBtnClicked();
}
public interface SFChartViewInterface
{
    void GraphBackBtnClicked();
    void GetWeekChartData();
    void GetDayChartData();
    /// <summary>
    /// The period arrives as a string rather than as CHARTDAYS, so the caller and the implementer
    /// must agree on its format.
    /// </summary>
    void GetHistoricalChartData(string days);
}
namespace ProTrade
{
    /// <summary>
    /// Being a struct, assigning an ActionData copies all four fields; the object held in carried
    /// is still shared between copies if it is a reference type.
    /// </summary>
    public struct ActionData
    {
        public Xamarin.Forms.Color ButtonBgColor;
        public Xamarin.Forms.Color ButtontextColor;
        public string text;
        public object carried;
    }
    public enum BOMODE
    {
        /// <summary>
        /// No explicit values are given, so members count from 0 to 8 in declared order; reordering
        /// or inserting one shifts the number of every later member.
        /// </summary>
        FIN_STATEMENT, DIGITAL_CONTRACT, GLOBAL_TRANSACTION, CAPITAL_GAIN_STATEMENT, GLOBAL_DELIVERY_EXPIRY_EXPIRED, DEMAT_DETAILS, PROFILT_AND_LOSS, BILL_ENTIRE_YEAR, FORM_TENDB
    }
    public enum BasketTransactionType
    {
        /// <summary>
        /// The explicit values keep the int cast stable, with Buy_Basket as 0 and Sell_Basket as 1.
        /// </summary>
        Buy_Basket = 0,
        Sell_Basket = 1,
    }
    public interface BorderLessDropDownClicked
    {
        void onButtonClicked(BorderLessDropDown borderLessDropDownView);
    }
    public enum CHARTDAYS
    {
        /// <summary>
        /// DAY is 0 and the rest follow in order, so WEEK is 1 and FULL is 7.
        /// </summary>
        DAY = 0, WEEK, MONTH, THREEMONTH, HALFYEAR, YEAR, FIVEYEAR, FULL
    }
    public enum CHARTTYPE
    {
        LINE = 0,
        /// <summary>
        /// OHLC follows LINE as 1, counting up to AREA as 6.
        /// </summary>
        OHLC, CANDLESTICK, BUBBLECHART, BARCHART, COLUMNCHART, AREA
    }
    public enum COLUMN_NUMBER
    {
        /// <summary>
        /// FIRSTCOLUMN is 0 and FIVECOLUMN is 4.
        /// </summary>
        FIRSTCOLUMN, SECONDCOLUMN, THIRDCOLUMN, FOURTHCOLUMN, FIVECOLUMN
    }
    /// <summary>
    /// Handlers receive the whole PositionModel and return nothing, so any total must be kept by
    /// the handler itself.
    /// </summary>
    public delegate void CalculateTotalEventHandler(PositionModel positionModel);
    public enum CarouselViewOrientation
    {
        Horizontal, Vertical
    }
    public interface CellDeleteListener
    {
        void deleteItem(string symbolName, string exchangeName);
    }
    public interface ChartCallback
    {
        void ReloadChart(string data);
    }
    public interface ChartOrientationHandler
    {
        void ChartOrientationHandler();
    }
    public interface ClickedOnSortingList
    {
        void ClickedOnSortingName(SortingModel SelecteSortModel, bool isSelected);
    }
    public enum CustomAlertButtonType
    {
        PositiveButton, NegativeButton
    }
    public interface CustomNavigationBtnClicked
    {
        void OnNavigationBtnClicked(CustomNavigationButtonView navigationButtonView);
    }
    public interface CustomWebViewInterface
    {
        void InvokeAction(string data);
        void OnWebViewLoad();
        void OnLoadRequestFailed();
    }
    public interface DashboardViewListener
    {
        void OnWidgetViewCreate(int position, string title, WidgetView view);
        void OnWidgetViewAppear(int position, string title, WidgetView view);
        void OnWidgetViewDisappear(int position, string title, WidgetView view);
    }
    public interface DropDownButtonClicked
    {
        void onButtonClicked(DropDownButtonView dropDownButtonView);
    }
    public interface DropDownItemListener
    {
        void itemSelected();
    }
    public interface DropDownListener
    {
        void DropDownItemSelected(string watchlistname);
    }
    public interface EntryPopUpDelegate
    {
        void textChanged(string entryText, Xamarin.Forms.Entry entry, Xamarin.Forms.RelativeLayout parent, Xamarin.Forms.ActivityIndicator entryPopUpThrobber, string countryData);
        void saveBtnPressed(EntryPopup entryPopup);
        void closeBtnPressed();
    }
    public interface EntryPopupDelegate
    {
        void addWatchlist(string watchlistName);
    }
    /// <summary>
    /// Inherits the three web view callbacks and adds a second OnWebViewLoad overload, so
    /// implementers must supply both the parameterless and the string version.
    /// </summary>
    public interface ExCustomWebViewInterface : CustomWebViewInterface
    {
        void OnWebViewLoad(string pageName);
    }
    public interface ExpandableListListner
    {
        void ExpandListViewSectionSelected(int index, object option);
        void ExpandListViewItemSelected(int sectionindex, int itemIndex, object option);
    }
    public interface FundInfoDelegate
    {
        void FundValidationDetail();
    }
    public enum GRAPH_MODE
    {
        /// <summary>
        /// INTRADAY is fixed at 0 and HISTORICAL follows as 1.
        /// </summary>
        INTRADAY = 0,
        HISTORICAL
    }
    public enum GRAPH_ORIENTATION
    {
        PORTRAIT = 0,
        LANDSCAPE
    }
    public interface GetNewScannerData
    {
        void scannerDate(string id, System.Collections.Generic.Dictionary<string, object> dict, string name);
    }
    public interface GoogleSignIn
    {
        void googleLogin(Action<object> method);
    }
    public interface GraphOptionSelected
    {
        void graphTypeSelected(string type);
        void graphIndicatorsSelected(System.Collections.Generic.List<string> indicators);
        void graphIndicatorSelected(string indicator);
        /// <summary>
        /// The two graphIndicatorSelected overloads differ only by the bool, and the argument count
        /// picks which one is called.
        /// </summary>
        void graphIndicatorSelected(string indicator, bool isSelected);
    }
    public interface HSListViewDelegate
    {
        void OnSelectItemWithXY(object sender, object e, HSCellRect HSCellRect);
    }
}

/*
 * Declares callback contracts that views, cells and pages implement, so other code can notify them
 * without knowing their concrete types. The notifications cover scrolls, text edits, taps, filter
 * choices, navigation requests, retries and login steps. None of these interfaces holds state or
 * requires a call order. Each member only fixes the arguments passed, such as ScripModel,
 * WebModel, DropDownDataModel, Xamarin.Forms views or an OAuth2Authenticator from Xamarin.Auth.
 * Several members take optional parameters. In C# a default value comes from the declaration the
 * caller compiles against, so a call made through these interfaces uses the defaults written here.
 */
using System;
using System.Collections.Generic;

using Xamarin;
using Xamarin.Forms;
using Xamarin.Auth;

namespace ProTrade
{
	public interface NativeListScrollDelegate {
		void ScrollToTop(double offsetX, double offsetY);
	}

	public interface OnEntryTextChange {
		void OnTextChange(string text);
	}

	public interface IStockSearchCellListener {
		/// <summary>
		/// The callback defaults to null, so an implementation must check it before invoking it.
		/// </summary>
		void OnAddBtnClicked(ScripModel scripModel, Action<bool> callback = null);
		bool IsScripExist(ScripModel scripModel);
	}

	public interface ITamperingDetection {
		bool VerifyTampering();
	}

	public interface ITradeFilterDelegate {
		void OnFilterApplied(FilterDataModel filter);
	}

	public interface ITradingView {
		void ChartBackButton();
	}

	public interface IndexConstituentDelegate {
		void IndexConstituentViewListener(ScripModel scripModel, int index);
	}

	public interface ItemListener {
		void itemSelected(DropDownDataModel dropDownDataModel);
	}

	public interface ListViewListener {
		void itemSelected(WebModel model, int index);
	}

	public interface LoginInterface {
		void Login(OAuth2Authenticator auth);
		void DismissView();
	}

	public interface LongPressLableValueDelegate {
		void longPressValue(string value, string flag);
	}

	public interface NetworkServerDelegate {
		void getServerData(string url, string[] parameters, string data);
	}

	public interface NewsFilterListner {
		/// <summary>
		/// requestString defaults to null, so implementations must handle a call that carries only
		/// url and requestType.
		/// </summary>
		void FilterSearch(string url, string requestType, string requestString = null);
		void HideAndShowSearch(bool flag);
	}

	public interface NewsPopupDelegate {
		/// <summary>
		/// Receives the popup's own Label and ActivityIndicator instances, so the implementer
		/// writes into those views directly instead of returning data.
		/// </summary>
		void setDataInPopUp(Label dateLbl, Label headingLbl, ActivityIndicator activityIndicator, string storyId);
		void closePopUpPressed();
		void watchlistNavigationPage(InstrumentModel item, string companyname, bool flag);
	}

	public interface NextPrvListener {
		string nextButtonPressed(WebModel model);
		string prvButtonPressed(WebModel model);
	}

	public interface NoContentDelegate {
		void noContentView();
	}

	public interface NoNewsdataDelegate {
		void ShowNoDataNewsDeatilView();
	}

	public interface NodataDelegate {
		void changeView();
	}

	/// <summary>
	/// Same signature as ItemListener, so one public method can satisfy both interfaces.
	/// </summary>
	public interface OptionsItemListener {
		void itemSelected(DropDownDataModel dropDownDataModel);
	}

	public interface PlaceOrderPreLoginListener {
		void OpenPlaceOrder(string symbol, string exchange, int type);
	}

	public interface PopNewScannerPageDelegate {
		void pagePop(string id, Dictionary<string, object> dict, string name);
	}

	public interface ReportDetailListner {
		void OpenReportDetailPage(DetailPage page);
	}

	public interface ReportDetailPopupDelegate {
		void setDataInDetailPopUp(Label dateLbl, Label headingLbl, ActivityIndicator activityIndicator);
		void closeDetailPopUpPressed();
	}

	public interface ScannerDetailPageDelegate {
		void scannerDetailListSelected(ScripModel scripModel, int selectedEvent);
	}

	public interface SigDevMobileCheckboxDelegate {
		void EnableCheckBoxes();
		void HideCheckBoxes();
	}

	public interface SigDevMobileNavigationDelegate {
		void OpenWidgetDetail(DetailPage view, string viewName);
	}

	public interface StockMobileNavDelegate {
		void StockMobileNav(object page, string name);
	}

	public interface StockSearchNavDelegate {
		void stockSearchNav(object page, string name);
		void openStockDetailPage(string symbol, string exchange);
	}

	public interface TwoLabelListViewListener {
		void itemSelected(WebModel model, int index);
	}

	public interface UrlFlagDataInterface {
		void retryHitServer();
	}

	/// <summary>
	/// Same single member as UrlFlagDataInterface, so a class implementing both needs only one
	/// public retryHitServer method.
	/// </summary>
	public interface UrlFlagInterface {
		void retryHitServer();
	}

	public interface UserAgreementDelegate {
		void Accepted();
	}

	public interface UserCompliantDelegate {
		void LoginProcessCall();
	}

	public interface WebSocketInitializer {
		void Initialize();
	}

	public interface ZoomInOutListener {
		string zoomInOut(int clicked);
	}
}

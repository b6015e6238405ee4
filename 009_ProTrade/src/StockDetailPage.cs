/*
 * Builds a stock detail screen from a JSON dashboard config and hands the selected scrip to each
 * widget. The constructor loads and patches the config, creates the widgets, requests quotes and
 * sets up each widget by its type. loadData then feeds the news and chart widgets. OnAppearing and
 * OnDisappearing attach and detach TradingView widgets from the scrip's ValueChanged event, and
 * buy or sell taps open the order screen.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Timers;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Interfaces;


namespace ProTrade
{
	 public partial class StockDetailPage : ContentPage
	{
		public ScripModel scripModel;

		IStockDataService sdr;
		public bool isFromWatchlist = false;
		
		CustomAlert customAlert = new CustomAlert();

		List<WidgetView> wigdetList = null;

		public StockDetailPage(ScripModel item)
		{
			InitializeComponent();

			dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
			dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
			dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
			dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));

			// filterJson rewrites the first widget_config entry before loading, so that widget is
			// built as a TradingView.
			var jobj = readFile("Config.StockDetailPage.json");
			jobj = filterJson(jobj);
			dbView.loadConfig(jobj, GetType().Namespace ,this);

			// Widgets exist only after loadConfig, so the list is taken here; loadData and the
			// lifecycle overrides share it.
			wigdetList = dbView.GetAllDashboardWidgets();

			// Assigned before the widget loop and checkModules because both read scripModel.
			scripModel = item;


			sdr = RestClient.Instance.GetStockDataService();
			sdr.ShowQuotes(scripModel);
		

			// Uses is checks, so the first matching branch wins and a derived widget takes its
			// base type's branch; chart and trading widgets are set to landscape here.
			foreach(WidgetView widget in wigdetList)
			{
				if (widget is StockChartInfoView)
				{
					StockChartInfoView view=(StockChartInfoView)widget;
					view.setScriptModel(scripModel);
				}else if(widget is StockQuoteView){
					StockQuoteView view=(StockQuoteView)widget;
					view.setScriptModelLL(scripModel);
				}else if(widget is BaikaiOldView){
					BaikaiOldView view=(BaikaiOldView)widget;
					view.setScriptModel(scripModel);
				}else if(widget is StockInfoView){
					StockInfoView view=(StockInfoView)widget;
					view.setScriptModel(scripModel);
				}else if(widget is SyncFusionChartView){
					SyncFusionChartView view=(SyncFusionChartView)widget;
					view.SetOrientation(GRAPH_ORIENTATION.LANDSCAPE);
				}else if(widget is TradingView){
					TradingView view=(TradingView)widget;	
					view.mode="landscape";
					view.backBtn=false;
					view.SetScriptModel(this.scripModel);
					view.orientationButton.IsVisible=false;
				}
			}

			checkModules(item);

		}

		void checkModules(ScripModel item)
		{

			bool isStockFlag = false;

			isStockFlag = true;

			// The flag is set true just above, so loadData runs for every scrip.
			if (isStockFlag)
			{
				loadData();
			}
		}

		//read file
		JObject readFile(string fileName){
			string data = Utility.ReadFile(fileName);
			return JObject.Parse(data);
		}

		void loadData(){
			for (int count = 0; count < wigdetList.Count; count++)
			{
				Type type = wigdetList[count].GetType();
				// Matches the exact runtime type name, so subclasses of these views fall through
				// to the log branch.
				if (type.ToString().Equals("ProTrade.StockNewsView"))
				{
					StockNewsView view = (StockNewsView)wigdetList[count];
					view.SetScripModel(scripModel);

				}
				else if (type.ToString().Equals("ProTrade.SyncFusionChartView"))
				{
					SyncFusionChartView view = (SyncFusionChartView)wigdetList[count];
					view.setSymbolName(scripModel.DisplaySymbol, scripModel.SymbolDescription, scripModel.ExchangeName);
					view.loadData(scripModel, Keys.Stock);
				}
				else {
					Log.print("INVALID : " + type.ToString());
				}
			}
		}

		JObject filterJson(JObject jObj) {
			// Throws if widget_config is missing or its first entry is not an object; the entry is
			// changed in place, so returning jObj carries the edit.
			JObject obj = ((jObj.GetValue("widget_config") as JArray)[0] as JObject);

			obj["className"] = "ProTrade.TradingView";

			return jObj;
		}

		public void btnTapped(Object sender, EventArgs e)
		{
			// The button text decides the side: SELL passes S, BUY passes B, and any other text
			// does nothing.
			if (((Xamarin.Forms.Button)sender).Text.Equals("SELL"))
			{
				prepareNavForPlaceOrder("S");

			}
			else if (((Xamarin.Forms.Button)sender).Text.Equals("BUY"))
			{
				prepareNavForPlaceOrder("B");
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			
			for (int count = 0; count < wigdetList.Count; count++)
			{
				Type type = wigdetList[count].GetType();
				if (type.ToString().Equals("ProTrade.SyncFusionChartView"))
				{
					SyncFusionChartView view = (SyncFusionChartView)wigdetList[count];	
					view.SetLoadChart(true);
				}else if(type.ToString().Equals("ProTrade.TradingView")){
					TradingView view=(TradingView)wigdetList[count];
					// Subscribed on each appearance and removed in OnDisappearing, so a page shown
					// again does not collect duplicate handlers.
					scripModel.ValueChanged += view.OnValueChanged;
				}
			}
		}
		protected override void OnDisappearing(){
			for (int count = 0; count < wigdetList.Count; count++)
			{
				Type type = wigdetList[count].GetType();
				if(type.ToString().Equals("ProTrade.TradingView")){
					TradingView view=(TradingView)wigdetList[count];
					scripModel.ValueChanged -= view.OnValueChanged;
				}
			}
		}
		 
		private void addToWatchlist()
		{
			// A public flag that defaults to false; when true, only a toast is shown and no
			// selection dialog opens.
			if (isFromWatchlist)
			{
				Utility.MakeToast(L10n.Localize("ALREADY_IN_WATCHLIST"));
			}
			else {
				Utility.OpenWatchListSelection(scripModel, AddToWatchListCallback);
			}
		}

		void AddToWatchListCallback(int code, string message) {
			// Code 1 is taken as success and shows nothing; any other code shows the returned
			// message.
			if (code != 1) {
				Utility.MakeToast(message);
			}
		}

		private void prepareNavForPlaceOrder(String transactionType)
		{
			Utility.OpenPlaceOrder(L10n.Localize("PLACE_ORDER_CAPS_OFF"), scripModel, transactionType);
		}

	}
}

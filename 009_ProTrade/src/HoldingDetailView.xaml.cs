/*
 * Builds the detail screen for one holding, from the summary labels to the two tables. The
 * constructor first fills the available/total, BTST and series labels from the holding, then
 * builds a field table from a JSON config and places it below the header. It then builds an
 * exchange table whose rows come from matching a second config's keys against the holding's five
 * exchange slots. Each match fetches a ScripModel, overwrites its symbol and price from the
 * holding and appends it to holdingList. The exchange rows bind their cells while the screen is
 * visible and unbind when it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class HoldingDetailView : WidgetView
	{
        /// <summary>
        /// Field table; it shows holdingModel's values in the rows described by the
        /// NewHoldingsDetail config.
        /// </summary>
        HSTableView<HoldingModel, VerticalDetailCell> HSTableView;
        /// <summary>
        /// Exchange table; its rows come from holdingList and it is disabled, so its rows take no
        /// input.
        /// </summary>
        HSTableView<ScripModel, WatchlistCustomCell> TopHSTableView;
        HoldingModel holdingModel;
      


        /// <summary>
        /// Rows for TopHSTableView; this list is filled only during construction and is handed to
        /// the table in onAppearing.
        /// </summary>
        ObservableCollection<ScripModel> holdingList;
      
        /// <summary>
        /// InitializeComponent must run first because the labels, MainGrid and HoldingSymbolDatas
        /// come from the XAML. holdingModel and holdingList must be set before ProcessTable, which
        /// reads the first and appends to the second.
        /// </summary>
        public HoldingDetailView(HoldingModel item)
		{
			InitializeComponent();
			holdingModel = item;
            holdingList = new ObservableCollection<ScripModel>();
            ProcessTopData();
            ProcessTable();

        }

        private void callback(JObject data, int code, string msg)
        {
            Log.print(data.ToString());
        }

        #region Table related methods

        private void ProcessTable()
        {
            // RecycleElement reuses cell instances as rows scroll instead of creating one per row.
            HSTableView = new HSTableView<HoldingModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);
            String JSON = Utility.ReadFile("Config.NewHoldingsDetail.json");
            List<HSTableCellConfigModel> list = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(JSON);
           
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetNoDataLabelStyle((Style)App.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)App.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)App.Current.Resources["HST_RetryButtonStyle"]);
            HSTableView.DisableRefresh();
            // Column 0, row 1 is the star-sized row, so the field table fills the space under the
            // header row.
            MainGrid.Children.Add(HSTableView, 0, 1);
            HSTableView.LoadModel(holdingModel, list,true);

            String symbolsJSON = Utility.ReadFile("Config.HoldingSymbols.json");
            // The config maps an exchange key to an object that must have "symbol" and "ltp"
            // entries; each key is checked against the holding's exchanges.
            Dictionary<String, JObject> symbolsDictionary = JsonConvert.DeserializeObject<Dictionary<string, JObject>>(symbolsJSON);

            foreach (KeyValuePair<String, JObject> keyValuePair in symbolsDictionary)
            {
                checkForSymbols(keyValuePair.Key, keyValuePair.Value);
            }

            TopHSTableView = new HSTableView<ScripModel, WatchlistCustomCell>(ListViewCachingStrategy.RecycleElement);
            TopHSTableView.SetBackGroundColor(Color.Transparent);
            TopHSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            TopHSTableView.SetNoDataLabelStyle((Style)App.Current.Resources["HST_NoDataLabelStyle"]);
            TopHSTableView.SetInfoLabelStyle((Style)App.Current.Resources["HST_NoDataLabelStyle"]);
            TopHSTableView.SetRetryButtonText("Try Again");
            TopHSTableView.SetRetryButtonStyle((Style)App.Current.Resources["HST_RetryButtonStyle"]);
            int threelabelSize = (int)App.Current.Resources["App_ThreeLabelCellSize"];
            TopHSTableView.SetRowHeight(threelabelSize);
            TopHSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            TopHSTableView.BackgroundColor = Color.Transparent;
            TopHSTableView.DisableRefresh();
            TopHSTableView.IsEnabled = false;
            HoldingSymbolDatas.Children.Add(TopHSTableView);
            // This must follow the loop, since the row count is only known once it has run. For
            // example, two matching exchanges with a cell size of 60 request a height of 120.
            HoldingSymbolDatas.HeightRequest = holdingList.Count * threelabelSize;
           
        }

        private void checkForSymbols(String key, JObject obj)
        {
            // Only the first matching slot is used, so a key that equals two slots yields one row.
            // Blank slots never match. If "symbol" or "ltp" is missing from the config object, the
            // indexer returns null and ToString throws.
            if (!String.IsNullOrWhiteSpace(holdingModel.Exch1) && key.Equals(holdingModel.Exch1))
            {
                AddSymbolData(holdingModel.Exch1, obj["symbol"].ToString(), obj["ltp"].ToString(), holdingModel.Token1, holdingModel.ExchSeg1);
       
            }
            else if (!String.IsNullOrWhiteSpace(holdingModel.Exch2) && key.Equals(holdingModel.Exch2))
            {
                AddSymbolData(holdingModel.Exch2, obj["symbol"].ToString(), obj["ltp"].ToString(), holdingModel.Token2, holdingModel.ExchSeg2);
                
            }
            else if (!String.IsNullOrWhiteSpace(holdingModel.Exch3) && key.Equals(holdingModel.Exch3))
            {
                AddSymbolData(holdingModel.Exch3, obj["symbol"].ToString(), obj["ltp"].ToString(), holdingModel.Token3, holdingModel.ExchSeg3);
          
            }
            else if (!String.IsNullOrWhiteSpace(holdingModel.Exch4) && key.Equals(holdingModel.Exch4))
            {
                AddSymbolData(holdingModel.Exch4, obj["symbol"].ToString(), obj["ltp"].ToString(), holdingModel.Token4, holdingModel.ExchSeg4);
       
            }
            else if (!String.IsNullOrWhiteSpace(holdingModel.Exch5) && key.Equals(holdingModel.Exch5))
            {
                AddSymbolData(holdingModel.Exch5, obj["symbol"].ToString(), obj["ltp"].ToString(), holdingModel.Token5, holdingModel.ExchSeg5);

            }
        
        }

        private void AddSymbolData(String exchangeName, string symbolName, String lastTradePrice, string token, string exchangeSegment)
        {
            ScripModel sModel = null;
            // The feeder model is looked up by token and segment. Its exchange name is replaced so
            // the row shows the holding's exchange key.
            sModel = RestClient.Instance.OmneFeeder.GetScripModels(token, exchangeSegment, true);
            sModel.ExchangeName = exchangeName;
            getSymbolName(symbolName, sModel);
            // Symbol and price are set before the quote request and before the model joins the
            // list the table displays.
            RestClient.Instance.GetStockDataService().ShowQuotes(sModel);
            holdingList.Add(sModel);

        }

        void getSymbolName(string symbolName, ScripModel sModel)
        {

            // symbolName is the config's "symbol" value and names which holding fields to copy.
            // For example, "Bsetsym" copies Bsetsym and LTbse. Any unrecognised name falls through
            // to the Ysxtsym and LTysx pair.
            if (symbolName.Equals("Nsetsym"))
            {
                sModel.TradingSymbol = holdingModel.Nsetsym;
                sModel.LastTradePrice = holdingModel.LTnse;
            }
            else if (symbolName.Equals("Bsetsym"))
            {
                sModel.TradingSymbol = holdingModel.Bsetsym;
                sModel.LastTradePrice = holdingModel.LTbse;
            }
            else if (symbolName.Equals("Mcxsxcmsym"))
            {
                sModel.TradingSymbol = holdingModel.Mcxsxcmsym;
                sModel.LastTradePrice = holdingModel.LTmcxsxcm;
            }
            else if (symbolName.Equals("Csetsym"))
            {
                sModel.TradingSymbol = holdingModel.Csetsym;
                sModel.LastTradePrice = holdingModel.LTcse;
            }
            else
            {
                sModel.TradingSymbol = holdingModel.Ysxtsym;
                sModel.LastTradePrice = holdingModel.LTysx;
            }

        }

        #endregion

        #region Data related methods

        private void ProcessTopData()
        {
            // Both quantities are formatted with the "NoDecimal" option and joined by a slash. For
            // example, 40 available out of 100 held reads as 40/100.
            AvailTotalLbl.Text = NumberFormatConverter.FormatNumberValue(holdingModel.DecimalPrecision, holdingModel.AvailableQty, "NoDecimal") + "/" + NumberFormatConverter.FormatNumberValue(holdingModel.DecimalPrecision, holdingModel.TotalHoldingQty, "NoDecimal");
            BtstLbl.Text = NumberFormatConverter.FormatNumberValue(holdingModel.DecimalPrecision, holdingModel.Btst, "NoDecimal");
            SeriesLbl.Text = holdingModel.Series;
        }

        #endregion

        #region Widget View Events

        /// <summary>
        /// Apart from appearing and disappearing, these lifecycle hooks do nothing.
        /// </summary>
        public override void onAdd()
        {
            
        }

        public override void onMaximize()
        {
           
        }

        public override void onMinimize()
        {
          
        }

        public override void onPause()
        {
            
        }

        public override void onRemove()
        {
           
        }

        public override void onResize()
        {
            
        }

        public override void onResume()
        {
            
        }

        public override void onLandscapeChange()
        {

        }

        public override void onPotraitChange()
        {

        }

        public override void onAppearing()
        {
            // The rows are loaded and bound each time the screen appears, so their cells follow
            // live price updates while it is visible.
            MainPage.MenuItems.NormalPageIcon();
            TopHSTableView.LoadData(holdingList);
            TopHSTableView.AttachCellBinding();
        }

        public override void onDisappearing()
        {
            
            // Unbinding stops cell updates while the screen is hidden. holdingList is kept, so the
            // next appearance reloads the same rows.
            TopHSTableView.ClearCellBinding();
        }
        #endregion
    }
}

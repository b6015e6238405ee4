/*
 * Shows a row of market index cells whose count depends on screen width. The constructor reads an
 * exchange-to-index mapping file and keeps only the exchanges listed in the "exarr" user
 * parameter. For each of those exchanges, it fetches one feeder model per index token into
 * dataDict, sends one REST detail request, and then subscribes the feeder once. CreateLayout turns
 * the dictionary into cells sized from FitItem and ItemWidth. The orientation handlers recompute
 * those two values before rebuilding the cells.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexWidget : WidgetView
    {
        /// <summary>
        /// Maps an index token to its model; each model also serves as the binding context of its
        /// cell, so updates to it reach the displayed cell.
        /// </summary>
        private Dictionary<string, IndexModel> dataDict;
        /// <summary>
        /// Smallest width a cell may take; it sets how many cells fit across the page.
        /// </summary>
        private double MinWidth = 150;
        private IIndexService indexRest;
        /// <summary>
        /// FitItem and ItemWidth are written by the constructor and by MeasureItems, and
        /// CreateLayout reads both.
        /// </summary>
        private int FitItem ;
        private double ItemWidth ;

        public IndexWidget()
        {
            InitializeComponent();
            dataDict = new Dictionary<string, IndexModel>();
            indexRest = RestClient.Instance.GetIndexService();

            try
            {
                string jsonString = Utility.ReadFile("Config.ExchangeToIndexMap.json");
                JObject jObject = JObject.Parse(jsonString);

                JArray indexArray = (JArray)jObject.GetValue("Mapping");
              
                // Only exchanges named in this list get indexes loaded; the others in the mapping
                // are skipped.
                JArray indexDetail = (JArray)RestClient.Instance.UserParameter.GetUserParameter("exarr");
                
                List<string> exHidden = indexDetail.ToObject<List<string>>();

                foreach (JObject indexMapping in indexArray)
                {
                    string exchange = indexMapping["Exchange"].ToString();
                    string segment = Utility.ExchangeToSegment(exchange);
                    if (exHidden.Contains(exchange))
                    {
                        JArray indexies = (JArray)indexMapping.GetValue("Index");
                        foreach (var index in indexies)
                        {
                            // The segment comes from the exchange, and the feeder is looked up by
                            // token plus segment.
                            IndexModel indexModel = RestClient.Instance.OmneFeeder.GetIndex(index["Token"].ToString(), segment);
                            indexModel.Exchange = indexMapping["ExchangeCode"].ToString();
                            indexModel.Name = index["Name"].ToString();
                            indexModel.Token = index["Token"].ToString();
                            // A token repeated in the mapping makes Add throw; the catch below
                            // then skips the subscription and the layout.
                            dataDict.Add(indexModel.Token, indexModel);
                        }

                        // One detail request per included exchange; LoadIndexDetailResponse copies
                        // the returned values into the models already stored.
                        indexRest.GetIndexDetail(indexMapping["Exchange"].ToString(), LoadIndexDetailResponse);
                    }
                }
                // The subscription is made once, after every index model has been requested.
                RestClient.Instance.OmneFeeder.SubscribeIndexNow();

                double appWidth = Application.Current.MainPage.Width ;
                Log.print("appWidth: " + appWidth);
                // For example, a width of 400 gives FitItem 2 (400 / 150 truncated) and ItemWidth
                // 200.
                FitItem = (int) (appWidth / MinWidth);
                ItemWidth = appWidth / FitItem ;
                Log.print("ItemWidth: " + ItemWidth);

                if (dataDict.Count > 0)
                {
                    CreateLayout();
                }
            }
            catch( Exception e)
            {
                Log.print(e.ToString());
                Log.print(e.Message);
            }
        }


        private void LoadIndexDetailResponse(ObservableCollection<IndexModel> modelList, int code, String message)
        {
            // The activity indicator is hidden before the list is read, so it also closes when
            // processing fails.
            CustomActivityIndicatorManager.Hide(false);
            try
            {
                foreach (IndexModel indexModel in modelList)
                {
                    // Tokens that are not in dataDict are ignored, and the code and message
                    // arguments are not read.
                    if (dataDict.ContainsKey(indexModel.Token))
                    {
                        IndexModel temp = dataDict[indexModel.Token];
                        temp.IndexValue = indexModel.IndexValue;
                        temp.Change = indexModel.Change;
                    }
                }
            }
            catch (Exception e)
            {
                Log.print(" Exception " + e.Message);
            }
        }

        public void CreateLayout()
        {
            try
            {
                IndexLayout.Children.Clear();
                // The count falls by one per cell, so at most FitItem cells are added, in
                // dictionary enumeration order.
                int item = FitItem;
                foreach (var entry in dataDict)
                {
                    IndexCell indexCell = new IndexCell();
                    indexCell.setWidth(ItemWidth);
                    indexCell.BindingContext = entry.Value;
                    IndexLayout.Children.Add(indexCell);
                    item--; 
                    if(item == 0)            
                        break;
                }
            }
            catch( Exception e)
            {
                Log.print(e.Message);
            }
        }
        

        public override void onAdd()
        {
            
        }

        public override void onAppearing()
        {
           
        }

        public override void onDisappearing()
        {
          
        }

        public override void onLandscapeChange()
        {
            // The page width changes with orientation, so the items are measured again before the
            // cells are rebuilt.
            Log.print("onLandscapeChange");
            MeasureItems();
            CreateLayout();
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

        public override void onPotraitChange()
        {
            Log.print("onPotraitChange");
            MeasureItems();
            CreateLayout();
        }

        /// <summary>
        /// The width is measured again so FitItem and ItemWidth match the new orientation.
        /// </summary>
        private void MeasureItems()
        {
            double appWidth = Application.Current.MainPage.Width;
            FitItem = (int) (appWidth / MinWidth);
            ItemWidth = appWidth / FitItem;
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
    }
}

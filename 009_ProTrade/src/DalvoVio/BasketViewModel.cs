/*
 * Serves the theme basket screens: each command bound by the view checks connectivity, shows the
 * shared activity indicator and sends a request through the theme trade service, passing one of
 * the private response methods as callback. Each callback hides the indicator and then either
 * raises the matching public event with the data or shows the server message as a toast. Success
 * is judged by status 1 for basket details but by 200 for the basket list and benchmark data. Only
 * the latter callbacks move to the main thread before raising events. Both benchmark callbacks
 * write the same graphModel field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;



namespace DalvoVio
{
    /// <summary>
    /// Basket view model.
    /// </summary>
    public class BasketViewModel : BaseViewModel
    {
        /// <summary>
        /// Fetched once in the constructor from the RestClient singleton; every request below goes
        /// through it with a callback.
        /// </summary>
        IThemeTradeService themeTradeRest;
        public ICommand BasketnewsCommand;
        
        /// <summary>
        /// model list.
        /// </summary>
        private ObservableCollection<BasketModel> basketModelList;

        /// <summary>
        /// benchmark data.
        /// </summary>
        private ObservableCollection<SplineAreaSeriesModel> graphModel;


        /// <summary>
        /// loads the basket list.
        /// </summary>
        /// <value>The load basket list command.</value>
        public ICommand LoadBasketListCommand { get; private set; }

        /// <summary>
        /// Gets the on item selected command.
        /// </summary>
        /// <value>The on item selected command.</value>
        public ICommand OnItemSelectedCommand { get; private set; }

        /// <summary>
        /// Gets the selected stock data.
        /// </summary>
        /// <value>The load stock data.</value>
        public ICommand LoadBenchmarkDataCommand { get; set; }

		/// <summary>
        /// Gets the selected stock data to compair model.
        /// </summary>
        /// <value>The load stock data to compair model.</value>
        public ICommand LoadBenchmarkDataToCompairCommand { get; set; }

        /// <summary>
        /// delegate for basket list.
        /// </summary>
       	/// <param name="status"></param>
        /// <param name="message"></param>
        /// <param name="basketList"></param>
        public delegate void LoadBasketListEventHandler(int status, string message, ObservableCollection<BasketModel> basketList);
        /// <summary>
        /// Raised only for status 200, on the main thread, with the list just stored in
        /// basketModelList.
        /// </summary>
        public event LoadBasketListEventHandler LoadBasketListEvent;

		/// <summary>
        /// delegate for basket details.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="message"></param>
        /// <param name="model"></param>
        /// <param name="basketList"></param>
        public delegate void LoadBasketDetailEventHandler(int status, string message, BasketModel model, ObservableCollection<BasketStockModel> basketList);
        /// <summary>
        /// Raised only for status 1 and, unlike the other events, on whichever thread runs the
        /// service callback.
        /// </summary>
        public event LoadBasketDetailEventHandler LoadBasketDetailEvent;

		/// <summary>
        /// delegate for basket benchmark.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="message"></param>
        /// <param name="graphModel"></param>
        public delegate void LoadBenchmarkData(int status, string message, ObservableCollection<SplineAreaSeriesModel> graphModel);
        /// <summary>
        /// Both events share one delegate type: this one answers LoadBenchmarkDataCommand and
        /// LoadBenchmarkModelDataToCompair answers LoadBenchmarkDataToCompairCommand, so a view can
        /// keep the base series and a comparison series apart.
        /// </summary>
        public event LoadBenchmarkData LoadBenchmarkModelData;
		public event LoadBenchmarkData LoadBenchmarkModelDataToCompair;

		/// <summary>
        /// Initializes a new instance of the <see cref="T:DalvoVio.BasketViewModel"/> class.
        /// </summary>
        public BasketViewModel()
        {
            LoadBasketListCommand = new Command(LoadBasketList);
            // Command<T> casts the command parameter to T, so a binding must pass a BasketModel
            // here and a ProTradeBundle for the compare command, or execution fails.
            OnItemSelectedCommand = new Command<BasketModel>(OnitemSelected);
            LoadBenchmarkDataCommand = new Command<BasketModel>(BenchmarkDataLoad);
            LoadBenchmarkDataToCompairCommand = new Command<ProTradeBundle>(BenchmarkDataLoadToCompair);
            themeTradeRest = RestClient.Instance.GetThemeTradeService();
        }

    

       

        /// <summary>
        /// Request for the details of the selected basket.
        /// </summary>
        /// <param name="item">Selected basket.</param>
        private void OnitemSelected(BasketModel item)
        {
            // The offline check returns before Show, so no Hide call is needed on this path.
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
                return;
            }
            CustomActivityIndicatorManager.Show();
            themeTradeRest.GetBasketDetails(item, BasketDeatilResponse);
        }

        private void BasketDeatilResponse(int status, string message, BasketModel model, ObservableCollection<BasketStockModel> BasketDeatilList)
        {
            // Hides the indicator before checking status, so it is cleared on success and on
            // failure alike.
            CustomActivityIndicatorManager.Hide(false);
            // This endpoint counts 1 as success, while the list and benchmark callbacks require
            // 200.
            if (status == 1)
            {
                LoadBasketDetailEvent?.Invoke(status, message, model, BasketDeatilList);
            }
            else {
                Utility.MakeToast(message);
            }
        }

		/// <summary>
        /// Request for the list of Basket.
        /// </summary>
        private void LoadBasketList()
        {
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
                return;
            }
            CustomActivityIndicatorManager.Show();
            themeTradeRest.GetAllBasket(LoadBasketListResponse);

        }

        /// <summary>
        /// Response for the list of Basket.
        /// </summary>
        /// <param name="status"> Status ,if API response is success.</param>
        /// <param name="message"> Message , error message.</param>
        /// <param name="basketList">List of Basket .</param>
        private void LoadBasketListResponse(int status, string message, ObservableCollection<BasketModel> basketList)
        {
            CustomActivityIndicatorManager.Hide(false);
            // Any status other than 200 toasts the message and raises no event, so subscribers
            // never learn of the failure.
            if (status == 200)
            {
                // Marshals to the UI thread because subscribers bind the list to views; the field
                // write happens there too, so reads on the main thread see it in order with the
                // event.
                Device.BeginInvokeOnMainThread(() =>
                {
                    basketModelList = basketList;
                    FindUniqueCategory(basketModelList);
                    LoadBasketListEvent?.Invoke(status, message, basketModelList);
                });
            }
            else
            {
                Utility.MakeToast(message);
            }
        }

		/// <summary>
        /// Find the unique category.
        /// </summary>
        /// <param name="basketList">Basket list.</param>
        private void FindUniqueCategory(ObservableCollection<BasketModel> basketList)
        {
            // Collects categories in first-seen order, skipping repeats; a null Category is kept
            // once. Contains is a linear scan, so the loop costs n² comparisons in the worst case.
            ObservableCollection<string> uniqueCategory = new ObservableCollection<string>();
            for (int i = 0; i < basketList.Count; i++)
            {
                if (!uniqueCategory.Contains(basketList[i].Category))
                {
                    uniqueCategory.Add(basketList[i].Category);
                }
            }
        }

		/// <summary>
        /// Request for the benchmark data.
        /// </summary>
        /// <param name="basket">Basket.</param>
        private void BenchmarkDataLoad(BasketModel basket)
        {
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
                return;
            }
            CustomActivityIndicatorManager.Show();
            // The plain load always sends type "basket", an empty index name, the basket's
            // CreationTime as date and yearly data switched on; the compare command supplies all
            // of these from a bundle instead.
            themeTradeRest.GetBenchmarkData(basket.Id, "basket", "",  basket.CreationTime,true, GetBenchmarkDataResponse);

        }

		/// <summary>
        /// Response for the benchmark data.
        /// </summary>
        /// <param name="status"> Status ,if API response is success.</param>
        /// <param name="message"> Message , error message.</param>
        /// <param name="Gdata">Graph data .</param>
        private void GetBenchmarkDataResponse(int status, string message, ObservableCollection<SplineAreaSeriesModel> Gdata)
        {
            CustomActivityIndicatorManager.Hide(false);
            if (status == 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    graphModel = Gdata;
                    LoadBenchmarkModelData?.Invoke(status, message, graphModel);
                });
            }
            else
            {
                Utility.MakeToast(message);
            }
        }
        
		/// <summary>
        /// Request for the benchmark data.
        /// </summary>
        /// <param name="bundle">Bundle data.</param>
        private void BenchmarkDataLoadToCompair(ProTradeBundle bundle)
        {
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
                return;
            }
            CustomActivityIndicatorManager.Show();
            // Reads the keys "basket_id", "type", "indexname", "date" and "yearlydataflag" from
            // the bundle; the (bool) cast throws if the flag is missing or not a bool, before any
            // request is sent and after Show has already displayed the indicator.
            themeTradeRest.GetBenchmarkData(bundle.GetString("basket_id"),bundle.GetString("type"),bundle.GetString("indexname"),bundle.GetString("date") ,(bool)bundle.GetData("yearlydataflag"), GetBenchmarkDataResponseToCompair);
        }

        /// <summary>
        /// Response for the benchmark data.
        /// </summary>
        /// <param name="status"> Status ,if API response is success.</param>
        /// <param name="message"> Message , error message.</param>
        /// <param name="Gdata">Graph data .</param>
        private void GetBenchmarkDataResponseToCompair(int status, string message, ObservableCollection<SplineAreaSeriesModel> Gdata)
        {
            CustomActivityIndicatorManager.Hide(false);
            if (status == 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Shares graphModel with GetBenchmarkDataResponse, so the field holds
                    // whichever benchmark response was handled last, not a fixed base or
                    // comparison series.
                    graphModel = Gdata;
                    LoadBenchmarkModelDataToCompair?.Invoke(status, message, graphModel);
                });
            }
            else
            {
                Utility.MakeToast(message);
            }
        }
    }
}

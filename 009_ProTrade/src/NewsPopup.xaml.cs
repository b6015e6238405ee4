/*
 * Shows a news article popup whose date and headline labels are filled by the delegate, and turns
 * messages from the embedded web view into either an article reload or a stock quote lookup. The
 * constructor makes the popup the web view's listener, and on phones it drops the layout margin.
 * OnAppearing reads the per-country currency table from the application properties before asking
 * the delegate to fill the labels. A "QuoteRef" message closes the popup and requests the quote.
 * The response callback builds an InstrumentModel, formats its prices with the stored currency
 * entry and hands it to the delegate on the main thread.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Pages;

namespace ProTrade
{
    public partial class NewsPopup : PopupPage, CustomWebViewInterface
    {
        string companyname;
        /// <summary>
        /// Set only in OnAppearing, and only when the application properties hold the
        /// CURRENCY_COUNTRY entry; response indexes it by the quote's country to format every price
        /// string.
        /// </summary>
        JObject fileDataJObj;
        CustomAlert customAlert;
        /// <summary>
        /// Used without a null check in OnAppearing, InvokeAction and the close button, so it must
        /// be assigned before the popup is shown.
        /// </summary>
        public NewsPopupDelegate newsPopupDelegate { get; set; }

        public CustomWebView webView { get => dtlWebView; }

        public NewsPopup()
        {
            InitializeComponent();
            customAlert = new CustomAlert();

            // Registering as listener is what routes the web view's InvokeAction and OnWebViewLoad
            // calls back to this popup.
            webView.listner = this;
            webView.InitGraph("StockNewsView", "", "Content");

            // On phones the zero margin lets the popup fill the screen; other idioms keep the
            // 200,80 margins set in XAML.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                MainLayout.Margin = new Thickness(0, 0, 0, 0);
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Application.Current.Properties.ContainsKey(Constants.CURRENCY_COUNTRY))
            {
                fileDataJObj = (JObject)Application.Current.Properties[Constants.CURRENCY_COUNTRY];
            }

            // Runs on every appearance, after fileDataJObj is loaded, with an empty value
            // argument; InvokeAction later passes the web view's value instead.
            newsPopupDelegate.setDataInPopUp(dateLbl,headingLbl,actIndicator,"");
            
        }

        protected override void OnDisappearing()
        {

            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            //Disable Back Button
            return true;
        }

        // Invoked when background is clicked
        protected override bool OnBackgroundClicked()
        {
            // Return false if don't want to close.
            return false;
        }

        public void OnCloseButtonClicked(object sender, EventArgs e)
        {
            newsPopupDelegate.closePopUpPressed();
        }

        /// <summary>
        /// Messages are ignored unless NewsPage.istrkd is set. Malformed JSON or a missing "type"
        /// key throws inside the try and is only logged. For example,
        /// {"type":"QuoteRef","value":"X"} closes the popup and requests the quote URL ending in X.
        /// </summary>
        public void InvokeAction(string data)
        {
            if (NewsPage.istrkd)
            {
                Log.print("Detail view invoke action: " + data);
                try
                {
                    JObject jsonObj = JObject.Parse(data);

                        Dictionary<string, object> headers = new Dictionary<string, object> { };
                        string type = jsonObj["type"].ToString();
                        if (type.Equals("QuoteRef"))
                    {
                            // PopAsync is not awaited, so the quote request below starts while the
                            // popup is still closing.
                            Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
                            NetworkManager.GetDataThirdParty(ServerUrl.GET_STOCKQUOTE_BY_RIC + jsonObj["value"]?.ToString(), headers, response, false);
                        }
                        else
                        {
                            newsPopupDelegate.setDataInPopUp(dateLbl,headingLbl,actIndicator, jsonObj["value"].ToString());
                            
                        }
                }
                catch (Exception e)
                {
                    Log.print("Parsing Error: " + e.Message);
                }


            }
        }
        /// <summary>
        /// Receives the quote request's result as a JObject. Any exception while building the model
        /// is logged and the "No Data" alert is shown instead of navigation.
        /// </summary>
        void response(object data)
        {
            InstrumentModel model = new InstrumentModel();
            JObject jObj = (JObject)data;
            try
            {
                // When the "data" token's text is empty, the "No Data" alert is shown instead of
                // building a model.
                if (jObj["data"].ToString() != "")
                {

                model.id = jObj["data"]["id"].ToString();
                    model.instrument_type = jObj["data"]["instrument_id"].ToString();
                        model.low_price = (double)jObj["data"]["low_price"];
                    model.high_price = (double)jObj["data"]["high_price"];
                            model.open_price = (double)jObj["data"]["open_price"];
                    model.close_price = (double)jObj["data"]["close_price"];
                    model.last_price = (double)jObj["data"]["last_price"];
                    // The country from the quote selects its entry in the currency table, and that
                    // entry is passed to the formatter for each of the five prices.
                    model.LastPriceString = CurrencyConverter.FormatCurrencyValue(null, model.last_price, fileDataJObj[jObj["data"]["country"].ToString()]);
                    model.HighPriceString = CurrencyConverter.FormatCurrencyValue(null, model.high_price, fileDataJObj[jObj["data"]["country"].ToString()]);
                    model.LowPriceString = CurrencyConverter.FormatCurrencyValue(null, model.low_price, fileDataJObj[jObj["data"]["country"].ToString()]);
                    model.OpenPriceString = CurrencyConverter.FormatCurrencyValue(null, model.open_price, fileDataJObj[jObj["data"]["country"].ToString()]);
                    model.ClosePriceString = CurrencyConverter.FormatCurrencyValue(null, model.close_price, fileDataJObj[jObj["data"]["country"].ToString()]);
                    model.country = jObj["data"]["country"].ToString();
                    model.update_time = jObj["data"]["update_time"].ToString();
                    // The nullable casts let bid, ask, sizes, volume and yield be null; the fields
                    // after them keep the model's default value when missing or null.
                    model.bid = (double?)jObj["data"]["bid"];
                    model.ask = (double?)jObj["data"]["ask"];
                    model.bidSize = (double?)jObj["data"]["bidSize"];
                    model.askSize = (double?)jObj["data"]["askSize"];
                    model.volume = (double?)jObj["data"]["volume"];
                    model.yield = (double?)jObj["data"]["yield"];
                    model.netChange = (double?)jObj["data"]["netChange"] ?? model.netChange;
                    model.peRatio = (double?)jObj["data"]["peRatio"] ?? model.peRatio;
                    model.earnings = (double?)jObj["data"]["earnings"] ?? model.earnings;
                    model.highestClose = (double?)jObj["data"]["highestClose"] ?? model.highestClose;
                    model.perChange = (double?)jObj["data"]["perChange"] ?? model.perChange;
                    model.dividend = (double?)jObj["data"]["dividend"] ?? model.dividend;
                    model.yearHigh = (double?)jObj["data"]["yearHigh"] ?? model.yearHigh;
                    model.yearLow = (double?)jObj["data"]["yearLow"] ?? model.yearLow;
                    model.turnover = (double?)jObj["data"]["turnover"] ?? model.turnover;

                    model.company_name = jObj["data"]["company_name"].ToString();

                        companyname = jObj["data"]["company_name"].ToString();

                        if (newsPopupDelegate != null)
                        {
                            // Navigation is posted to the main thread so the UI work does not
                            // depend on which thread invoked this callback.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The last argument is true only for tablets; phones and every
                                // other idiom pass false.
                                if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                                {
                                    newsPopupDelegate.watchlistNavigationPage(model,companyname, true);
                                }
                                else
                                {
                                    newsPopupDelegate.watchlistNavigationPage(model, companyname, false);
                                }
                            });
                        }


                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            customAlert.ShowAlert("No Data", (obj) => { }, "Alert", "Ok");
                        });

                    }
                }
                catch (Exception e)
                {
                Log.Println("Exception :" + e.Message);
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlert("No Data", (obj) => { }, "Alert", "Ok");
                });
                }

            


        }


        /// <summary>
        /// Hides the indicator, which XAML starts with IsRunning set, once the article has loaded.
        /// </summary>
        public void OnWebViewLoad()
        {
            actIndicator.IsVisible = false;
        }

        public void OnLoadRequestFailed()
        {
        
        }


    }
}

/*
 * Abstract base for a news detail panel that shows a story in the web view and leaves filling the
 * content to subclasses through setData. The constructor loads a blank 14px page and registers the
 * view as the web view's listener, so taps inside the page come back through InvokeAction.
 * Prev/next taps go to nxtPrvListener, whose string reply decides which buttons stay visible, and
 * zoom taps pass a step from 0 to 9 to zoomInOutListener. Story references are handed to
 * HtmlListener, while stock references start a quote request whose reply responseData turns into
 * an InstrumentModel for newDetailPageDelegate.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Log = ProTrade.Log;

namespace ProTrade
{
    public abstract partial class DetailView : WidgetView, CustomWebViewInterface
    {
        public abstract void setData(WebModel model);
        protected WebModel model;
        private WebModel firstModel { get; set; }
        private WebModel lastModel { get; set; }
        public StackLayout btnLayout => buttonLayout;
        public Label headingLbl => dtlHeadingLbl;
        public Label dateLbl => dtlDateLbl;
        public Label companyLbl => companyNameLbl;
        public Button zoomInFont => zoomInBtn;
        public Button zoomOutFont => zoomOutBtn;
        public Label sendEmailBtn => ShareBtn;
        public Label printBtn => PrintBtn;
        public CustomWebView webView => dtlWebView;
        public ActivityIndicator activityIndicator => actIndicator;
        public Button previousBtn => prvBtn;
        public NewDetailPageDelegate newDetailPageDelegate { get; set; }
        public NextPrvListener nxtPrvListener { get; set; }
        public ZoomInOutListener zoomInOutListener { get; set; }
        public HtmlListener HtmlListener { get; set; }

        /// <summary>
        /// Currency formats keyed by country code, read by InvokeAction just before the quote
        /// request and used by responseData to format prices, so a reply must only arrive after
        /// InvokeAction has set it.
        /// </summary>
        JObject fileDataJObj;
        private string companyName;
        CustomAlert customAlert;
        public event EventHandler SendEmailCLicked;
        public event EventHandler PrintWebviewClicked;
        /// <summary>
        /// Current zoom step, kept between 0 and 9 and starting at 3, which sits three steps above
        /// the smallest size.
        /// </summary>
        private int clicked = 3;

        public DetailView() {
            InitializeComponent();

            // Zoom and previous buttons start hidden; callers reach them through zoomInFont,
            // zoomOutFont and previousBtn to show them.
            zoomOutBtn.IsVisible = false;
            zoomInBtn.IsVisible = false;
            prvBtn.IsVisible = false;

            customAlert = new CustomAlert();
            // GetType returns the runtime subclass, so the web view is set up under the concrete
            // panel's type name.
            string str = Utility.GetHTMLToDisplay("14px", "");
            String type = this.GetType().Name;
            Log.print("type: "+ type);
            // The listener is set before InitGraph, so load and action callbacks from the first
            // page already reach this view.
            dtlWebView.listner = this;
            dtlWebView.InitGraph(type, str, "Content");

            FontIcon fi = FontIcon.getInstance();
            fi.setIcon(zoomInBtn, FontIcon.SIZE_UP);
            fi.setIcon(zoomOutBtn, FontIcon.SIZE_DOWN);
            fi.setIcon(ShareBtn, FontIcon.SEND_EMAIL);
            fi.setIcon(PrintBtn, FontIcon.PRINT);

            // The share and print icons are labels, which have no Clicked event, so taps are
            // caught with gesture recognizers instead.
            CustomTapGestureRecognizer sendEmailRecog = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer printRecog = new CustomTapGestureRecognizer();

            sendEmailRecog.Tapped += (s, e) =>
            {
                OnSendEmailCLicked(e);
            };
            ShareBtn.GestureRecognizers.Add(sendEmailRecog.TapGestureRecognizer);

            printRecog.Tapped += (s, e) =>
            {
                OnPrintCLicked(e);
            };
            PrintBtn.GestureRecognizers.Add(printRecog.TapGestureRecognizer);
        }

        /// <summary>
        /// Both buttons share this handler and the sender tells them apart. With no listener set,
        /// taps do nothing. The reply "hide prev" hides only Prev and "hide next" hides only Next,
        /// leaving the other button as it was. Any other reply, null included, shows both.
        /// </summary>
        protected void OnButtonClicked(object sender, EventArgs args) {
            if(nxtPrvListener == null)
                return;

            if (sender == prvBtn) {
                var result = nxtPrvListener.prvButtonPressed(model);
                if (result == "hide prev") {
                    prvBtn.IsVisible = false;
                } else if (result == "hide next") {
                    nxtBtn.IsVisible = false;
                } else {
                    prvBtn.IsVisible = true;
                    nxtBtn.IsVisible = true;
                }
            } else if (sender == nxtBtn) {
                var result = nxtPrvListener.nextButtonPressed(model);
                if (result == "hide prev") {
                    prvBtn.IsVisible = false;
                } else if (result == "hide next") {
                    nxtBtn.IsVisible = false;
                } else {
                    prvBtn.IsVisible = true;
                    nxtBtn.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Each tap moves one step. Starting at 3, six zoom-in taps send 4 through 9 to the
        /// listener. A seventh tap at 9 only dims zoom-in to half opacity and sends nothing.
        /// Zoom-out works the same way down to 0.
        /// </summary>
        protected void ZoomInOutOnButtonClicked(object sender, EventArgs agrs) {
            if (zoomInOutListener == null)
                return;

            if (sender == zoomInBtn) {
                if (clicked < 9) {
                    clicked++;
                    zoomOutBtn.Opacity = 1;
                    zoomInOutListener.zoomInOut(clicked);
                } else if (clicked == 9) {
                    zoomInBtn.Opacity = 0.5;
                    zoomOutBtn.Opacity = 1;
                }

            } else if (sender == zoomOutBtn) {
                if (clicked > 0) {
                    clicked--;
                    zoomInBtn.Opacity = 1;
                    zoomInOutListener.zoomInOut(clicked);
                } else if (clicked == 0) {
                    zoomInBtn.Opacity = 1;
                    zoomOutBtn.Opacity = 0.5;
                }
            }
        }



        /// <summary>
        /// The payload is JSON with "type" and "value". Without an HtmlListener nothing happens,
        /// even for stock references.
        /// </summary>
        public void InvokeAction(string data) {
            Log.print("Detail view invoke action: "+data);
            if (this.HtmlListener != null) {
                JObject dataObject = JObject.Parse(data);
                Log.print(dataObject.ToString());
                if (dataObject["type"].ToString() == "StoryRef") {
                    // The raw string is forwarded rather than the parsed object.
                    this.HtmlListener.InvokeAction(data);
                } else {
                fileDataJObj = (JObject)Xamarin.Forms.Application.Current.Properties[Constants.CURRENCY_COUNTRY];
                var dictionary = new System.Collections.Generic.Dictionary<string, object>();
                // The reference's value is appended to the quote URL, and the reply is delivered
                // to responseData.
                NetworkManager.GetDataThirdParty(ServerUrl.GET_STOCKQUOTE_BY_RIC + dataObject["value"]?.ToString(), dictionary, responseData, false);
                }
            }
        }

        /// <summary>
        /// Maps the quote reply's "data" object onto a new InstrumentModel and opens the instrument
        /// page. An empty "data" shows a "No Data" alert instead.
        /// </summary>
        void responseData(object data) {
            InstrumentModel model = new InstrumentModel();
            JObject dataObject = (JObject)data;

            try {
                if (dataObject["data"].ToString() != "") {
                    model.id = dataObject["data"]["id"].ToString();
                    model.instrument_type = dataObject["data"]["instrument_id"].ToString();
                    model.low_price = (double)dataObject["data"]["low_price"];
                    model.high_price = (double)dataObject["data"]["high_price"];
                    model.open_price = (double)dataObject["data"]["open_price"];
                    model.close_price = (double)dataObject["data"]["close_price"];
                    model.last_price = (double)dataObject["data"]["last_price"];
                    // Each price string is formatted with the currency entry that matches the
                    // quote's country.
                    model.LastPriceString = CurrencyConverter.FormatCurrencyValue(null, model.last_price, fileDataJObj[dataObject["data"]["country"].ToString()]);
                    model.HighPriceString = CurrencyConverter.FormatCurrencyValue(null, model.high_price, fileDataJObj[dataObject["data"]["country"].ToString()]);
                    model.LowPriceString = CurrencyConverter.FormatCurrencyValue(null, model.low_price, fileDataJObj[dataObject["data"]["country"].ToString()]);
                    model.OpenPriceString = CurrencyConverter.FormatCurrencyValue(null, model.open_price, fileDataJObj[dataObject["data"]["country"].ToString()]);
                    model.ClosePriceString = CurrencyConverter.FormatCurrencyValue(null, model.close_price, fileDataJObj[dataObject["data"]["country"].ToString()]);
                    model.country = dataObject["data"]["country"].ToString();
                    model.update_time = dataObject["data"]["update_time"].ToString();
                    // These nullable casts accept missing or null values. The casts below keep
                    // the model's default value when a field is missing or null.
                    model.bid = (double?)dataObject["data"]["bid"];
                    model.ask = (double?)dataObject["data"]["ask"];
                    model.bidSize = (double?)dataObject["data"]["bidSize"];
                    model.askSize = (double?)dataObject["data"]["askSize"];
                    model.volume = (double?)dataObject["data"]["volume"];
                    model.yield = (double?)dataObject["data"]["yield"];
                    model.netChange = (double?)dataObject["data"]["netChange"] ?? model.netChange;
                    model.peRatio = (double?)dataObject["data"]["peRatio"] ?? model.peRatio;
                    model.earnings = (double?)dataObject["data"]["earnings"] ?? model.earnings;
                    model.highestClose = (double?)dataObject["data"]["highestClose"] ?? model.highestClose;
                    model.perChange = (double?)dataObject["data"]["perChange"] ?? model.perChange;
                    model.dividend = (double?)dataObject["data"]["dividend"] ?? model.dividend;
                    model.yearHigh = (double?)dataObject["data"]["yearHigh"] ?? model.yearHigh;
                    model.yearLow = (double?)dataObject["data"]["yearLow"] ?? model.yearLow;
                    model.turnover = (double?)dataObject["data"]["turnover"] ?? model.turnover;
                    model.company_name = dataObject["data"]["company_name"].ToString();
                    companyName = dataObject["data"]["company_name"].ToString();

                    // Marshalled to the main thread so the delegate can build UI whichever thread
                    // delivers the reply. Its third argument is true only on tablets.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (newDetailPageDelegate != null) {
                            if (DeviceInfo.Idiom == DeviceIdiom.Tablet) {
                                newDetailPageDelegate.detailViewNavigationPage(model, companyName, true);
                            } else {
                                newDetailPageDelegate.detailViewNavigationPage(model, companyName, false);

                            }
                        }
                    });
                }
                else {
                    Device.BeginInvokeOnMainThread(() => {
                        customAlert.ShowAlert("No Data", obj => { }, "Alert", "Ok", null, null, false, false, false);
                    });
                }

            } catch (Exception e) {
                ProTrade.Log.Println("Exception :" + e.Message);
            }
        }

        /// <summary>
        /// The handler is copied to a local first so an unsubscribe between the null check and the
        /// call cannot leave it null.
        /// </summary>
        protected virtual void OnSendEmailCLicked(EventArgs e) {
            var handler = SendEmailCLicked;
            handler?.Invoke(this, e);
        }

        protected virtual void OnPrintCLicked(EventArgs e) {
            var handler = PrintWebviewClicked;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// The indicator runs from the start, as set in the layout, and is hidden once the page has
        /// loaded.
        /// </summary>
        public void OnWebViewLoad() {
            activityIndicator.IsVisible = false;
            
        }


        

        public void OnLoadRequestFailed() {
            
        }
    }
}

/*
 * Lists research reports for one instrument and opens the chosen report's document in a popup web
 * view. loadInstrument points reportMasterView at the reports URL for the instrument and fetches
 * the list, which calls itemSelected when a row is picked. itemSelected stores the model and
 * pushes the popup, which then calls setDataInDetailPopUp to build the document URL from that
 * model and a login token and load it. closeDetailPopUpPressed blanks the web view, pops the popup
 * and allows the next one to open.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class StockReportView : WidgetView, TwoLabelListViewListener ,ReportDetailPopupDelegate , CustomWebViewInterface
        {
        private ReportDetailPopUp reportDetailPopUp;
        private WebModel model;
        private ActivityIndicator loader;
        private string instrumentId;
        /// <summary>
        /// The first load callback only sets this flag; every later load or failure callback hides
        /// the loader.
        /// </summary>
        private bool StopThrobber;

        /// <summary>
        /// Blocks a second push while the popup is open: cleared after a push, set again in
        /// closeDetailPopUpPressed.
        /// </summary>
        private bool openDetailPage = true;

        public StockReportView()
        {
            InitializeComponent();
            // Registering as listener is how itemSelected gets called for list rows.
            reportMasterView.listener = this;
            reportMasterView.isStockDetailReport = true;
        }

        // Load research report for particular instrument
        public void loadInstrument(string instrumentId)
        {
            this.instrumentId = instrumentId;
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                // On phones the header row is collapsed to zero height, not just hidden.
                NewsHeader.IsVisible = false;
                NewsHeaderRow.Height = 0;
            }
            var url = ServerUrl.REPORTS_FOR_STOCK;
            reportMasterView.url = url;
            reportMasterView.ins_id = instrumentId;
            reportMasterView.fetchData(false);
        }
        
        public void itemSelected(WebModel model, int index)
        {
            if (model != null)
            {
                // The model is stored even when no popup is pushed, so setDataInDetailPopUp always
                // reads the latest selection and must run only after a selection.
                this.model = model;
                    if (openDetailPage)
                    {
                        showResearchReportPopup();
                        openDetailPage = false;
                    }
            }
        }

        // Display Research report popup
        public void showResearchReportPopup()
        {
            Log.print("Show NewsPopUp Called");
            // The popup is created once and reused, so the web view listener is attached only on
            // creation.
            if (reportDetailPopUp == null)
            {
                reportDetailPopUp = new ReportDetailPopUp();
                reportDetailPopUp.webView.listner = this;
            }
            reportDetailPopUp.ReportDetailPopupDelegate = this;
            PopupNavigation.Instance.PushAsync(reportDetailPopUp, true);
        }
        public void noContentView()
        {
            var message = "No Data Available";
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                Content = new DataUnavailableView(message, "REPORT", false);
            }
            else
            {
                Content = new DataUnavailableView(message, "REPORT", true);
            }
        }

        public void setDataInDetailPopUp(Label dateLbl, Label headingLbl, ActivityIndicator activityIndicator)
        {
            loader = activityIndicator;

            // URL string to fetch the document for a stock
            ReportsModel reportData = (ReportsModel)model;
            // If either field is null, nothing loads and the loader is left untouched.
            if (reportData.document_name != null && reportData.id != null)
            {
                var token = AnonymousLogin.token;
                // For example, document_id 42 and name "Q1 Report.pdf" give
                // REPORTS_FILE_URL/42/Q1%20Report.pdf/token.
                var url = string.Format("{0}/{1}/{2}/{3}", ServerUrl.REPORTS_FILE_URL, reportData.document_id, Uri.EscapeDataString(reportData.document_name), token);
              
                // If on android
                if (Device.OS == TargetPlatform.Android)
                {
                    // Embed it in a Google doc viewer
                    var googleDocsBasePath = "https://drive.google.com/viewerng/viewer?embedded=true&url=";
                    // The whole file URL is escaped because it becomes a single query value of the
                    // viewer URL.
                    url = googleDocsBasePath + Uri.EscapeDataString(url);
                    url += "&overridemobile=true";
                }

                // The token is masked in both raw and escaped forms, since on Android the URL
                // holds the escaped one.
                Log.print("URL ::" + (string.IsNullOrEmpty(token) ? url : url.Replace(token, "***").Replace(Uri.EscapeDataString(token), "***")));
              
                // Label and web view changes are marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    loader.IsRunning = true;
                    loader.IsVisible = true;
                    reportDetailPopUp.webView.LoadRequest(url);

                    headingLbl.Text = reportData.heading;
                    dateLbl.Text = reportData.details;
                });
             }

        }
        public void closeDetailPopUpPressed()
        {
            openDetailPage = true;
            // The reused popup's web view is reset to an empty black page before the popup is
            // popped.
            string initialString = "<html><head><style type=\"text/css\">a:link {color: #FF9600}</style></head><body style=\"font-size:%ldpx;width:100%%;height:100%%;background-color:black;color:#ffffff;\"></body></html>";
            reportDetailPopUp.webView.InitGraph("StockReportView", initialString, "Content");
           PopupNavigation.PopAsync(true);
        }

        public void InvokeAction(string data)
        {
           
        }

        public void OnWebViewLoad()
        {
            if (StopThrobber)
            {
                loader.IsRunning = false;
                loader.IsVisible = false;
            }
            else
            {
                StopThrobber = true;
            }
        }

        public void OnLoadRequestFailed()
        {
            // A failed load counts as a load event, so the loader can still stop.
            OnWebViewLoad();
        }
    }
}

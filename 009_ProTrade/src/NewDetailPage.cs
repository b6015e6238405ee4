/*
 * Shows a news story's headline, date and body inside a detail view's web view. setData takes a
 * NewsModel and passes its story id to setWebViewData. That method either loads the id as an
 * external page when SearchFilterView.RSS_FEED is set, or posts it to the news-detail URL. The
 * reply arrives in response, is kept in jsonObject and is rendered by response_data, which wraps
 * the story in HTML at the current font size. zoomInOut re-renders that stored reply. A web-view
 * callback through InvokeAction fetches another story with dataFlag set, so that reply also
 * replaces the headline and date, or raises a "No Data" alert.
 */
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace ProTrade
{
    public class NewDetailPage : DetailView, ZoomInOutListener, HtmlListener
    {
        string font = "18px";
        String storyId;
        JObject jsonObject;
        bool dataFlag;
        JObject fileDataJObj;
        string companyName;
        /// <summary>
        /// These arrays run in parallel: index i gives the label size and the matching CSS size, so
        /// the default "18px" is index 5. Valid indexes are 0–9.
        /// </summary>
        double[] headerFontSize = { 8, 10, 12, 14, 16, 18, 20, 22, 24, 26 };
        string[] size_font = { "8px", "10px", "12px", "14px", "16px", "18px", "20px", "22px", "24px", "26px" };
        CustomAlert customAlert;
        public NewDetailPage()
        {

        }

        public NewDetailDelegate newDetailDelegate { get; set; }

        /// <summary>
        /// clicks is used directly as an index into both arrays, so it must be 0–9. The page is
        /// then rebuilt from the stored jsonObject without a new request.
        /// </summary>
        public string zoomInOut(int clicks)
        {
            font = size_font[clicks];
            headingLbl.FontSize = headerFontSize[clicks];
            response_data();

            return font;
        }

        public override void setData(WebModel model)
        {
            zoomInOutListener = this;
            webView.IsVisible = false;
            if (model == null)
            {
                dateLbl.Text = "";
                headingLbl.Text = "";
                setWebViewData(null);
                this.model = null;
                btnLayout.IsVisible = false;
                return;
            }
            // Cleared so that the reply to this fetch renders only the body and keeps the labels
            // just set from the model.
            dataFlag = false;
            NewsModel newsModel = (NewsModel)model;
            dateLbl.Text = newsModel.details;
            headingLbl.Text = newsModel.headline;
           
             
            setWebViewData(newsModel.storyId);
            this.model = newsModel;
            btnLayout.IsVisible = true;
        }

        private void setWebViewData(string storyId)
        {
            // In this branch the story id is handed to the web view as a URL and no network
            // request is made.
            if (SearchFilterView.RSS_FEED)
            {
                HtmlListener = this;
                this.storyId = storyId;
                // This local object only carries the Zoom option. It leaves the jsonObject field
                // that response_data reads untouched.
                JObject jsonObject = new JObject();
                activityIndicator.IsVisible = true;
                jsonObject["Zoom"] = "true";
                webView.BackgroundColor = Color.Transparent;
                webView.BackgroundColor = (Color)Application.Current.Resources["WebView_Background_Color"];
                webView.InitGraph("ExternalNewsDetailPage", storyId,"URL", jsonObject);
                webView.IsVisible = true;
            }
            else
            {
                // This alert is assigned only here and is used by response_data's failure branch.
                customAlert = new CustomAlert();
                HtmlListener = this;
                if (storyId == null)
                {
                    string content = "<p>Story not available</p>";
                    string html = Utility.GetHTMLToDisplay(font, content);
                    // The web view and indicator are UI elements, so they are updated on the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        webView.InitGraph("NewDetailPage", html, "Content");
                        activityIndicator.IsVisible = false;
                        webView.IsVisible = true;
                    });
                }
                else
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("storyid", storyId);
                    activityIndicator.IsVisible = true;
                    // response receives the reply, and response_data moves the UI work back onto
                    // the main thread.
                    NetworkManager.ProNorriVanPostRequest(ServerUrl.NEWS_DETAIL_URL, param, response);
                }
            }
        }

        private void response_data()
        {
            string html = "";
            string dataToShow = "";
            if (jsonObject != null && jsonObject["status"] != null && ((String)jsonObject["status"]).ToString().Equals("SUCCESS")
                   && jsonObject["data"]["story"] != null)
            {
                // Example: a story of "A    B" (four spaces) becomes "<p>A</p><p>B</p>". Without a
                // four-space run the content is used unchanged.
                string conetnt = jsonObject["data"]["story"]?.ToString() ?? "";
                string[] stringSeparators = new string[] { "    " };
                conetnt = conetnt.Replace("<pre>", "");
                conetnt = conetnt.Replace("</pre>", "");
                string[] all = conetnt.Split(stringSeparators, StringSplitOptions.None);
                if (all != null && all.Length > 1)
                {
                    for (int i = 0; i < all.Length; i++)
                    {
                        dataToShow = dataToShow + "<p>" + all[i].Trim() + "</p>";
                    }
                }
                else
                {
                    dataToShow = conetnt;
                }
            }
            else
            {
                // A reply without a SUCCESS status or a story shows this prompt instead.
                dataToShow = "<p>Please select a headline to view detailed article</p>";
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                if (dataFlag == true)
                {
                    // A missing jsonObject or "status" is treated like a non-SUCCESS status and
                    // shows the alert.
                    if (jsonObject != null && jsonObject["status"] != null && ((String)jsonObject["status"]).ToString().Equals("SUCCESS"))
                    {
                        dataFlag = false;
                        string heading = jsonObject["headline"]?.ToString() ?? "";
                        heading = heading.Replace("<Origin Href=\"QuoteRef\">", "");
                        heading = heading.Replace("</Origin>", "");
                        headingLbl.Text = heading;
                        dateLbl.Text = jsonObject["update_time"].ToString();
                        html = Utility.GetHTMLToDisplay(font, dataToShow);
                        webView.InitGraph("NewDetailPage", html, "Content");
                        activityIndicator.IsVisible = false;
                        webView.IsVisible = true;
                    }
                    else
                    {
                        dataFlag = false;
                        activityIndicator.IsVisible = false;
                        customAlert.ShowAlert("No Data", (CustomAlertButtonType obj) => { }, "Alert");
                    }
                }
                else
                {
                    // Used after setData and zoomInOut: only the body is redrawn, and the labels
                    // keep their current text.
                    html = Utility.GetHTMLToDisplay(font, dataToShow);
                    webView.InitGraph("NewDetailPage", html, "Content");
                    activityIndicator.IsVisible = false;
                    webView.IsVisible = true;
                }


            });
        }
        private void response(object data)
        {
            // The reply is stored so that zoomInOut can re-render it at a new font size.
            jsonObject = (JObject)data;
            Log.print("json data is: " + jsonObject);
            response_data();
        }

        /// <summary>
        /// data must be JSON with a "value" field, which is fetched as the next story. A parse
        /// failure or a missing "value" is caught and logged, and the page is left as it was.
        /// </summary>
        void HtmlListener.InvokeAction(string data) {
            if (NewsPage.istrkd) {
                Log.print("New Detail view invoke action: " + data);
                try{
                        JObject Object = JObject.Parse(data);
                        Log.print(Object.ToString());
                        dataFlag = true;
                        setWebViewData(Object["value"].ToString());
                }catch(Exception e){
                    Log.print("Parsing Error: " + e.Message);
                }
            }
        }

    }
}

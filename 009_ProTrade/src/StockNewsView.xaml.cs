/*
 * Shows the news list for one scrip and opens a detail popup for the chosen headline. A selected
 * item is stored and the lazily created NewsPopup is pushed, with this view as its delegate.
 * setDataInPopUp then posts the story id to the news detail endpoint. response turns the returned
 * story into HTML and loads it into the popup's web view on the main thread. closePopUpPressed
 * blanks the web view and reopens the gate that allows the next popup.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class StockNewsView : WidgetView, ListViewListener, NewsPopupDelegate, NoContentDelegate
    {
        /// <summary>
        /// Created on first use and then reused, so the same popup instance is pushed each time.
        /// </summary>
        NewsPopup newsPopUp = null;
        WebModel model = null;
        ActivityIndicator loader;
        /// <summary>
        /// Gate against stacking popups: cleared after a push and set again only in
        /// closePopUpPressed, so later selections just replace model.
        /// </summary>
        bool openDetailPage = true;
        bool dataFlag = false;
        /// <summary>
        /// Kept so the asynchronous response can fill the popup's date and heading labels.
        /// </summary>
        Label dateLblNew, headingNew;

        public StockNewsDelegate stockNewsDelegate { get; set; } = null;

        public StockNewsView()
        {
            InitializeComponent();
            newsView.nocontentDelegate = this;
            newsView.listener = this;
        }

        /// <summary>
        /// The url must be set before SetScripModel and fetchData(false) so the fetch uses the
        /// instrument news endpoint; on phones the header row collapses to zero height.
        /// </summary>
        public void SetScripModel(ScripModel sripModel)
        {
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                NewsHeader.IsVisible = false;
                NewsHeaderRow.Height = 0;
            }
            string url = ServerUrl.INST_NEWS_URL;
            newsView.url = url;
            newsView.SetScripModel(sripModel);
            newsView.fetchData(false);
        }

        public void resetTiming()
        {
            newsView.resetUpdateTimes("");
        }

        /// <summary>
        /// Phone and tablet differ only in the third DataUnavailableView argument.
        /// </summary>
        public void noContentView()
        {
            string text = "No Data Available";
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                Content = new DataUnavailableView(text, "NEWS", false);
            }
            else
            {
                Content = new DataUnavailableView(text, "NEWS", true);
            }
        }

        /// <summary>
        /// Null selections are ignored, and index is not used.
        /// </summary>
        public void itemSelected(WebModel model, int index)
        {
            if (model != null)
            {
                this.model = model;
                if (openDetailPage)
                {
                    showNewsPopup();
                    openDetailPage = false;
                }
            }
        }

        public void showNewsPopup()
        {
            if (newsPopUp == null)
            {
                newsPopUp = new NewsPopup();
            }
            newsPopUp.newsPopupDelegate = this;
            PopupNavigation.Instance.PushAsync(newsPopUp, true);
        }
        /// <summary>
        /// An empty storyId means the selected list item, which must be a NewsModel. Its details
        /// and headline are shown at once and its own storyId is fetched. A null storyId throws on
        /// Equals.
        /// </summary>
        public void setDataInPopUp(Label dateLbl, Label headingLbl, ActivityIndicator activityIndicator, string storyId)
        {
            loader = activityIndicator;
            dateLblNew = dateLbl; headingNew = headingLbl;
            if (storyId.Equals(""))
            {
                dataFlag = false;
                NewsModel newsModel = (NewsModel)model;
                dateLbl.Text = newsModel.details;
                headingLbl.Text = newsModel.headline;
                setWebViewData(newsModel.storyId);
            }
            else
            {
                dataFlag = true;
                setWebViewData(storyId);
            }
        }

        void setWebViewData(string storyId)
        {

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("storyid", storyId);
            // The loader is shown before the post, and response runs as the request's callback.
            loader.IsVisible = true;
            NetworkManager.ProNorriVanPostRequest(ServerUrl.NEWS_DETAIL_URL, param, response);
        }

        void response(object data)
        {
            JObject result = (JObject)data;
            string cleanData = "";
            JToken newsData = result["data"];
            // Both the "SUCCESS" status and a story field are required; otherwise the prompt text
            // below is shown.
            if (result["status"].ToString().Equals("SUCCESS") && newsData["story"] != null)
            {
                String[] spearator = { "    " };
                string rawText = newsData["story"]?.ToString() ?? "";

                // Remove <pre></pre> to Display News
                rawText = rawText.Replace("<pre>", "");
                rawText = rawText.Replace("</pre>", "");

                // The story is split on runs of four spaces. For example, "A    B" gives two parts
                // and so two 30px-line paragraphs, each preceded by the viewport meta tag. A story
                // with no such run is used unchanged.
                String[] strlist = rawText.Split(spearator, StringSplitOptions.None);

                if (strlist != null && strlist.Length > 1)
                {
                    for (int i = 0; i < strlist.Length; i++)
                    {
                        cleanData += "<meta name='viewport' content='width=device-width, initial-scale=1'/>" + "<p style='line-height: 30px; margin-left: 8px; '>" + strlist[i].Trim() + "</p>";
                    }
                }
                else
                {
                    cleanData = rawText;
                }
            }
            else
            {
                cleanData = "<p>Please select a headline to view detailed article</p>";
            }

            // The body text is set at 14px; closing the popup uses 18px with empty content.
            string html = Utility.GetHTMLToDisplay("14px", cleanData);
            Device.BeginInvokeOnMainThread(() =>
            {
                // dataFlag is set only when a story id was passed in, and it is cleared when the
                // selected headline is loaded, so those loads keep the heading and date from the list.
                if (dataFlag)
                {
                    string newsHeadlineText = newsData["headline"]?.ToString() ?? "";
                    // The Origin QuoteRef tags are stripped so only the plain headline text shows.
                    newsHeadlineText = newsHeadlineText.Replace("<Origin Href=\"QuoteRef\">", "");
                    newsHeadlineText = newsHeadlineText.Replace("</Origin>", "");
                    headingNew.Text = newsHeadlineText;
                    // A missing newsData["update_time"] field gives an empty date.
                    dateLblNew.Text = newsData["update_time"]?.ToString() ?? "";
                }
                newsPopUp.webView.InitGraph("StockNewsView", html, "Content");
                newsPopUp.webView.IsVisible = true;
            });
        }

        public void closePopUpPressed()
        {
            openDetailPage = true;
            // Loading empty HTML keeps the previous story from flashing when the reused popup
            // opens again.
            string html = Utility.GetHTMLToDisplay("18px", "");
            newsPopUp.webView.InitGraph("StockNewsView", html, "Content");
            newsPopUp.webView.IsVisible = true;
            PopupNavigation.PopAsync(true);
        }

        public void watchlistNavigationPage(InstrumentModel item, string companyname, bool flag)
        {
            // Forwards to the host delegate, which throws NullReferenceException if it was never
            // set.
            stockNewsDelegate.stockNewsNavigationPage(item, companyname, flag);
        }
    }
}

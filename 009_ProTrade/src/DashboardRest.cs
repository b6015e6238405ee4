/*
 * Fetches dashboard news and recommendations by posting an empty body to a server endpoint, then
 * reduces the JSON reply to a status, message and collection for the caller's callback. The
 * request passes its reply to ProcessResponse, which reads the "code", "status" and "data.emsg"
 * fields.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using ModernHttpClient;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Auth;
using ProTrade.Droid;

namespace ProTrade
{
    public class DashboardRest : IDashboardService
    {
        private Crypto Crypto;
        public DashboardRest()
        {
            Crypto = new Crypto();
        }

        public void GetDashboardNewsAndRecommandation(Action<ObservableCollection<NewsRecommendationModel>,
            JArray, int, string> responseCallback)
        {

            NetworkManager.ProNorriVanPostRequest(ServerUrl.GET_DASHBOARD_NEWS_RECOMMENDATION, "", (data) => ProcessResponse(data, responseCallback));
        }

        private void ProcessResponse(object data, Action<ObservableCollection<NewsRecommendationModel>,
            JArray, int, string> responseCallback)
        {
            JObject dataContent = (JObject)data;
            var message = "";
            // A code other than 200 skips the later checks, so the callback gets a null collection
            // and an empty message.
            var status = Convert.ToInt32(dataContent["code"].ToString());
            // DataArray stays empty in every path.
            JArray DataArray = new JArray();
            ObservableCollection<NewsRecommendationModel> dashboardNewsRecommendation = null;
            if (status == 200)
            {
                var actualStatus = dataContent["status"].ToString();
                if(actualStatus == "SUCCESS")
                {
                    dashboardNewsRecommendation = new ObservableCollection<NewsRecommendationModel>();
                    message = "Ok";
                }
                else
                {
                    // A failure whose emsg is not one of the two known messages keeps status -1, a
                    // null collection and the server's message.
                    status = -1;
                    message = dataContent["data"]["emsg"].ToString();
                    // These two messages count as an empty but successful result, with status 1
                    // rather than 200.
                    if(message == "No Data" || message == "Not able to Retrieve News")
                    {
                        status = 1;
                        message = "Ok";
                        dashboardNewsRecommendation = new ObservableCollection<NewsRecommendationModel>();
                    }
                }
            }
            // With a null callback the result is simply dropped.
            if (responseCallback != null)
                responseCallback(dashboardNewsRecommendation, DataArray, status, message);
        }
    }
}

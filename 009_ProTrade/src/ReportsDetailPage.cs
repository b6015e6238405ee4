using System;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xamarin.Essentials;
#if __ANDROID__
using Android.Views;
using Android.Graphics;
using Android.OS;
#endif

namespace ProTrade
{
    public class ReportsDetailPage : DetailView , CustomWebViewInterface
    {
        String url;
        private bool StopThrobber;

        public ReportsDetailPage()
        {
            webView.listner = this;
        }

        public override void setData(WebModel model)
        {
            ReportsModel rmodel = (ReportsModel)model;
            if(rmodel.document_name != null && rmodel.id != null)
            {
                String usertoken = AnonymousLogin.token;
                String totalData = ServerUrl.REPORTS_FILE_URL + "/" + rmodel.document_id + "/" + rmodel.document_name + "/" + usertoken;

                if (Device.RuntimePlatform == Device.Android)
                {

                    String googleURL = "https://drive.google.com/viewerng/viewer?embedded=true&url=";
                    totalData = googleURL + totalData;
                    totalData = totalData + "&overridemobile=true";

                }

                Log.print("URL ::" + totalData);


                StopThrobber = false;

                this.activityIndicator.IsRunning = true;
                this.activityIndicator.IsVisible = true;

                Random rd = new Random();
                JObject obj = new JObject();
                obj["Zoom"] = "true";

                webView.InitGraph("ReportsDetailPage" + rd.Next(1, 1000), totalData, "URL", obj);

                this.headingLbl.Text = rmodel.heading;
                this.dateLbl.Text = rmodel.details;

                this.zoomInFont.IsVisible = false;
                this.zoomOutFont.IsVisible = false;
                OnWebViewLoad();
            }
            this.model = (ReportsModel)model;
        }


        public override void onAppearing()
        {
            base.onAppearing();
            Log.print("onAppearing is called " + url);
            Random rd = new Random();
            if (url != null)
            {
                JObject obj = new JObject();
                obj["Zoom"] = "true";
                webView.InitGraph("ReportsDetailPage" + rd.Next(1, 1000), url, "URL", obj);
            }

        }

        public void InvokeAction(string data)
        {

        }


        public void OnWebViewLoad()
        {
            if (StopThrobber)
            {
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
                return;
            }
            else
            {

                this.StopThrobber = true;
            }

        }

        public void OnLoadRequestFailed()
        {
            OnWebViewLoad();
        }
    }
}

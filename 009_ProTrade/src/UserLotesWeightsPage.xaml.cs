/*
 * Shows the current user's lot weights as a table of name and value rows. The constructor builds
 * and styles the table view, adds it to stackLayout and registers this page as its listener. Each
 * appearance, retry or refresh clears modelList, shows the activity indicator and requests the
 * data for the stored user id. LotWeightResponse hides the indicator, turns each key of data.LtWt
 * into a row and hands the list to the table. The other widget lifecycle hooks are empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class UserLotesWeightsPage : WidgetView, HSTableViewListener<LotsWeightsModel>
    {
        /// <summary>
        /// Each load clears and refills this same instance, and that instance is what the table
        /// receives.
        /// </summary>
        ObservableCollection<LotsWeightsModel> modelList = new ObservableCollection<LotsWeightsModel>();
        ILoginService Login;

        HSTableView<LotsWeightsModel, UserLotsWeightsCell> HSTableView;

        public UserLotesWeightsPage()
		{
			InitializeComponent();

			Login = RestClient.Instance.GetLoginService();

            HSTableView = new HSTableView<LotsWeightsModel, UserLotsWeightsCell>(ListViewCachingStrategy.RecycleElement);
            // Routes retry, refresh and row selection from the table back to the methods of this
            // page.
            HSTableView.listener = this;

            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetRowHeight(Convert.ToInt16(50));

            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            stackLayout.Children.Add(HSTableView);
        }

        void LoadLotesData()
        {
            // Clearing happens before the request, so a failed response leaves the table with an
            // empty list rather than old rows.
            modelList.Clear();
            var parameters = new JObject();
            parameters.Add("uid", RestClient.Instance.LoginParameter.getUserId());
            CustomActivityIndicatorManager.Show();
            this.Login.GetLotWeight(parameters, LotWeightResponse);
        }

        void LotWeightResponse(object data)
        {
            // The indicator is hidden before any parsing, so a parse error later on does not leave
            // it showing.
            CustomActivityIndicatorManager.Hide(false);
            JObject result = (JObject)data;
            JObject LtWtdata = result["data"] as JObject;
            JObject LtWt = LtWtdata?["LtWt"] as JObject;
            // If LtWt is missing or is not an object, jdict is null, and the check below skips the
            // rows.
            var jdict = (IDictionary<string, JToken>)LtWt;

            // Rows are built only when status is 1, data.stat is "Ok" and LtWt is an object. For
            // example, {"status":1,"data":{"stat":"Ok","LtWt":{"A":"10"}}} gives one row with Name
            // "A" and LotValue "10".
            if ((Convert.ToInt32(result["status"].ToString()) == 1) && (LtWtdata?["stat"]?.ToString() == "Ok") && jdict != null)
            {
                // If an entry throws, the rows added before it stay in the list.
                try
                {
                    foreach (KeyValuePair<string, JToken> keyValuePair in jdict)
                    {
                        Log.print(keyValuePair.Key + " : " + keyValuePair.Value?.ToString());
                        LotsWeightsModel model = new LotsWeightsModel();
                        model.Name = keyValuePair.Key;
                        model.LotValue = keyValuePair.Value.ToString();
                        modelList.Add(model);
                    }
                }
                catch (Exception ex)
                {
                    Log.print("-----Exception---------" + ex.Message);
                }
            }
            // The table is loaded in every case, with whatever modelList now holds.
            HSTableView.LoadData(modelList);
        }

        public void OnItemSelected(int selectedItemIndex, LotsWeightsModel item)
        {
            Log.print("------selectedItemIndex-------" + selectedItemIndex.ToString() + "+ item: " + item.Name + ", LotValue: " + item.LotValue);
        }
        public void getClickedValue()
        {
        }
        #region Widget Events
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

        /// <summary>
        /// The data is fetched again each time the page appears, not only the first time.
        /// </summary>
        public override void onAppearing()
        {
            MainPage.MenuItems.NormalPageIcon();
            LoadLotesData();
        }
        public override void onDisappearing()
        {
        }

        #endregion

        #region HSTableView Listener method

        public void OnRetryButtonClicked()
        {
            LoadLotesData();
        }

        public void OnTableRefreshSelected()
        {
            LoadLotesData();
        }

        public void ScrollToIndex(double x, double y)
        {

        }
        #endregion
    }
}

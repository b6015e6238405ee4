/*
 * Builds a full-screen dashboard page whose widget container is colored from the app's theme and
 * laid out from the bundled PreLoginDashboard JSON config. LoadData then walks the container's
 * widgets and starts each recognised widget type's own loading call. The static isFirst flag,
 * cleared by LoadData, makes OnAppearing reload the widgets only after LoadData has run once.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreLoginDashboard : ContentPage
	{
        List<WidgetView> wigdetList;
        /// <summary>
        /// Static, so it is shared by every instance of this page, not reset per page.
        /// </summary>
        public static bool isFirst = true;
        public PreLoginDashboard ()
		{
			InitializeComponent ();

            NavigationPage.SetHasNavigationBar(this, false);

            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));

            string JsonData = Utility.ReadFile("Config.PreLoginDashboard.json");
            var jsonObject = JObject.Parse(JsonData);
            // The namespace and this page are passed along with the parsed config.
            dbView.loadConfig(jsonObject, GetType().Namespace, this, 0, false);
		}


        public JObject FilterJson(JObject dbData)
        {
            JArray jr = dbData.GetValue("widget_config") as JArray;
            // Removing index 2 twice drops the original third and fourth entries; for
            // [A,B,C,D,E,F] the array becomes [A,B,E,F], so the array needs at least six entries.
            jr.RemoveAt(2);
            jr.RemoveAt(2);

            // After the removals, indices 2 and 3 hold the original fifth and sixth entries, which
            // get their position and padding replaced below.
            JObject NewsObj = jr[2] as JObject;
            JObject LastVistedObj = jr[3] as JObject;

            NewsObj["position"] = new JArray() { 0.5, 0, 0.33, 1 };
            NewsObj["padding"] = new JArray() { 5, 5, 0, 5 };
            LastVistedObj["position"] = new JArray() { 1, 0, 0.33, 1 };
            LastVistedObj["padding"] = new JArray() { 0, 5, 0, 5 };
            return dbData;
        }

        public void LoadData()
        {
            wigdetList = dbView.GetAllDashboardWidgets();

            foreach (WidgetView view in wigdetList)
            {
                if (view is PreLoginTopView)
                {
                    PreLoginTopView TVview = view as PreLoginTopView;
                    TVview.indexData();
                }
                if (view is MostActiveView)
                {
                    MostActiveView AcView = view as MostActiveView;
                    AcView.OnSegmentSelect(0);
                }
                if (view is DailyGainerLoserView)
                {
                    DailyGainerLoserView DlView = view as DailyGainerLoserView;
                    DlView.OnSegmentSelect(0);
                }
                if (view is IndicesView)
                {
                    IndicesView IdView = view as IndicesView;
                    IdView.getUpdateData(IdView.selectDropdown);
                }
                if (view is PreLoginNewsView)
                {
                    PreLoginNewsView NView = view as PreLoginNewsView;
                    NView.LoadNews();
                }
                if (view is LastVisitedExchange)
                {
                    LastVisitedExchange LView = view as LastVisitedExchange;
                    LView.TabViewLoad();
                }
            }
            // Cleared after the first pass so that later OnAppearing calls trigger a reload.
            isFirst = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!isFirst)
            {
                LoadData();
            }
        }
    }
}

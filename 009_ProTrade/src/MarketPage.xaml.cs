/*
 * Builds the market dashboard from the bundled configuration, then goes over the loaded widgets so
 * each top-movers widget shows gainers or losers according to its configured title. It also fills
 * the bottom tab bar with four buttons, each carrying an item tag. When a tab is clicked,
 * onTabClicked uses that tag to pick a view and opens it through the app-wide navigation. The
 * constructor loads the dashboard before it sets the modes, so the widget list is already filled
 * when the loop reads it.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketPage : ContentPage, ICustomTabView
    {
        public MarketPage()
        {
            InitializeComponent();
            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));
            JObject widgetsJson = JObject.Parse(Utility.ReadFile("Config.MarketDashboard.json"));
            // The configuration passes through filterJson, which hands back the same object it
            // received, so the dashboard loads it unchanged.
            widgetsJson = filterJson(widgetsJson);
            dbView.loadConfig(widgetsJson, this.GetType().Namespace, this, 0);
            // This loop only finds widgets because loadConfig has already built them from the
            // configuration.
            foreach(WidgetView widget in dbView.GetAllDashboardWidgets()){
                if(widget is TopMarketView){
                    TopMarketView topView = widget as TopMarketView;
                    // Only a title exactly equal to "Top Gainer" selects Gainer; any other title,
                    // such as "Top Losers", selects Loser. Each widget config must carry a title,
                    // because ToString is called on the value with no null check.
                    topView.setMode(widget.WidgetConfig.GetValue("title").ToString().Equals("Top Gainer")?Mode.Gainer:Mode.Loser);
                }
            }
            prepareNavigationBtn();
            tabView.SetTabBGColor((Color)Application.Current.Resources["Accent"]);
        }

        private void prepareNavigationBtn()
        {
            // The page registers itself as the tab view's ICustomTabView, so its onTabClicked
            // receives the taps.
            tabView.customTabView = this;
            List < TabButtonData > tabButtons = new List<TabButtonData>();
            TabButtonData _element = new TabButtonData();
            _element.title = L10n.Localize("EXCHANGE_MESSAGE");
            _element.icon = FontIcon.NAV_EXCHANGE_MESSAGE;
            _element.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            // The itemTag values 1 to 4 set here must match the case labels in onTabClicked; a tag
            // with no matching case opens nothing.
            _element.itemTag = 1;
            tabButtons.Add(_element);
            _element = new TabButtonData();
            _element.title = L10n.Localize("EXCHANGE_STATUS");
            _element.icon = FontIcon.NAV_MARKET_STATUS;
            _element.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            _element.itemTag = 2;
            tabButtons.Add(_element);
            _element = new TabButtonData();
            _element.title = L10n.Localize("PAYINPAYOUT");
            _element.icon = FontIcon.NAV_EXTERNAL_LINK;
            _element.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            _element.itemTag = 3;
            tabButtons.Add(_element);
            _element = new TabButtonData();
            _element.title = L10n.Localize("Message");
            _element.icon = FontIcon.NAV_MESSAGE;
            _element.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            _element.itemTag = 4;
            tabButtons.Add(_element);
            tabView.prepareTabs(tabButtons);
        }

        private JObject filterJson(JObject jObj){
            JArray jArr = jObj.GetValue("widget_config") as JArray;
            return jObj;
        }

        private void OpenWidget(WidgetView widgetView, String title) {
            // Opening is handed to the shared MainPage.ProTradeNavigation, so the pushed view is
            // not owned by this page.
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title);
        }

        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            // A new view is created on every click, so no view state survives between openings.
            switch(navigationButtonView.TabButtonData.itemTag){
                case 0:
                    OpenWidget(new ResearchCategories(), L10n.Localize("RECOMMENDATION"));
                    break;
                case 1:
                    OpenWidget(new ExchangeMessageView(), L10n.Localize("EXCHANGE_MESSAGE"));
                    break;
                case 2:
                    OpenWidget(new MarketStatusView(), L10n.Localize("EXCHANGE_STATUS"));
                    break;
                case 3:
                    OpenWidget(new ExternalLinksView(), L10n.Localize("PAYINPAYOUT"));
                    break;
                case 4:
                    OpenWidget(new MessageView(), L10n.Localize("Message"));
                    break;
                case 5:
                    OpenWidget(new BasketView(), L10n.Localize("BASKET_TRADING"));
                    break;
                case 6:
                    OpenWidget(new ContactUsPage(), L10n.Localize("Contact Us"));
                    break;
            }
        }
    }
}

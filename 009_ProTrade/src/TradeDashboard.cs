/*
 * Builds the trade dashboard page. The constructor themes the DashboardView from app colour
 * resources and loads its widget layout from a config file. It then fills the CustomTabView with
 * buttons, each carrying an itemTag number. The page registers itself as the tab view's
 * ICustomTabView, so a tap reaches onTabClicked. That method switches on the tag and opens the
 * matching widget through the shared ProTradeNavigation, passing this page along.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
	public partial class TradeDashboard : ContentPage, IPopupClose, ICustomTabView
	{
		public TradeDashboard()
		{
            InitializeComponent();
            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));

            // The file name is appended directly to the resource path, so that path must already
            // end with any separator it needs.
            dbView.loadConfig(Dependency.GetResourcePath() + "Config.TradeDashboard.json", this.GetType().Namespace, this);

           // Tabs are built only after the dashboard exists, and this call also makes this page
           // the tab click handler.
           prepareNavigationBtn();


            tabView.SetTabBGColor((Color)Application.Current.Resources["Accent"]);
		}


        void prepareNavigationBtn()
        {
            // This must be set before any tap, or onTabClicked never receives the button presses.
            tabView.customTabView = this;
            List<TabButtonData> tabData = new List<TabButtonData>();

            TabButtonData tbdata = new TabButtonData();
            tbdata.title = L10n.Localize("TRADE_BOOK", "");
            tbdata.icon = FontIcon.TRADE_BOOK;
            tbdata.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            // itemTag is the only key onTabClicked switches on, so each tag here must match the
            // case that opens the same widget.
            tbdata.itemTag = 0;
            tabData.Add(tbdata);

            tbdata = new TabButtonData();
            tbdata.title = L10n.Localize("HOME_LIMIT","");
            tbdata.icon = FontIcon.LIMITS;
            tbdata.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            tbdata.itemTag = 1;
            tabData.Add(tbdata);

            tbdata = new TabButtonData(); 
            tbdata.title = L10n.Localize("SPREAD_ORDER", "");
            tbdata.icon = FontIcon.ORDER;
            tbdata.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            tbdata.itemTag = 2;
            tabData.Add(tbdata);

            // Without MCX the bar has three buttons with tags 0 to 2; with it, a fourth with tag 3
            // is added.
            if (RestClient.Instance.UserParameter.isExchangeAvailable("MCX"))
            {
                tbdata = new TabButtonData();
                tbdata.title = L10n.Localize("EXERCISE_ORDER", "");
                tbdata.icon = FontIcon.ORDER;
                tbdata.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tbdata.itemTag = 3;
                tabData.Add(tbdata);
            }

            tabView.prepareTabs(tabData);
        }

        void OpenWidget(WidgetView widgetView, string title)
        {
            // This logs the concrete type name, for example ProTrade.LimitsView, before
            // navigation.
            DebugInfo.Log(widgetView.GetType().ToString());
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false, this, false);
        }

        /// <summary>
        /// This is empty, so closing a popup triggers no action on this page.
        /// </summary>
        public void OnPopupClose()
        {
        }

        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            // A tag with no matching case does nothing, and every tap builds a new widget
            // instance.
            switch (navigationButtonView.TabButtonData.itemTag)
            {
                case 0:
                    OpenWidget(new TradeBookView(), L10n.Localize("TRADE_BOOK", ""));
                    break;
                case 1:
                    OpenWidget(new LimitsView(), L10n.Localize("HOME_LIMIT", ""));
                    break;
                case 2:
                    OpenWidget(new SpreadOrderView(), L10n.Localize("SPREAD_ORDER", ""));
                    break;
                case 3:
                    OpenWidget(new ExerciseOrderView(), L10n.Localize("EXERCISE_ORDER", ""));
                    break;
                case 4:
                    OpenWidget(new ResearchCategories(), L10n.Localize("RECOMMENDATION", ""));
                    break;
                case 5:
                    OpenWidget(new ContactUsPage(), L10n.Localize("Contact Us", ""));
                    break;
                case 6:
                    OpenWidget(new BackOfficeView(), "Back Office");
                    break;
            }
        }
	}
}

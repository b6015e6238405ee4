/*
 * Builds a home screen from two parts: a bottom tab bar and a widget dashboard loaded from a JSON
 * config. After the dashboard loads, the page keeps references to any order and position widgets
 * it produced. Tab taps come back through onTabClicked, which maps each button's itemTag to a
 * newly created view and opens it through the shared navigation, passing this page along.
 * OnPopupClose then re-runs onAppearing on the cached order and position widgets so they refresh.
 * The tags set in prepareNavigationBtn must match the switch cases for a tab to open anything.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Localization;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, IPopupClose, ICustomTabView
    {

        /// <summary>
        /// Set only by the scan in the constructor, and stays null when the dashboard config has no
        /// such widget, which OnPopupClose checks for.
        /// </summary>
        OrderView OrderView;
        PositionView PositionView;


        public HomePage()
        {
            InitializeComponent();

            prepareNavigationBtn();

            tabView.SetTabBGColor((Color)Application.Current.Resources["Accent"]);
            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));

            // Dashboard widgets exist only after loadConfig returns, so the widget scan below must
            // come after this call.
            dbView.loadConfig(Dependency.GetResourcePath() + "Config.HomeDashboard.json", this.GetType().Namespace, this, 0, false);


            // If the config holds several order or position widgets, only the last of each type
            // found is kept and refreshed.
            foreach (WidgetView widget in dbView.GetAllDashboardWidgets())
            {
                if (widget is OrderView)
                {
                    OrderView = widget as OrderView;
                }
                else if (widget is PositionView)
                {
                    PositionView = widget as PositionView;
                }
            }
        }

        private void prepareNavigationBtn()
        {
            // Registers this page as the tab handler before the tabs are built, so taps reach
            // onTabClicked.
            tabView.customTabView = this;
            List<TabButtonData> tabItems = new List<TabButtonData>();
            tabItems.Add(new TabButtonData
            {
                title = L10n.Localize("TRADE_BOOK", ""),
                icon = FontIcon.TRADE_BOOK,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
                itemTag = 0
            });
            tabItems.Add(new TabButtonData
            {
                title = L10n.Localize("HOME_LIMIT", ""),
                icon = FontIcon.LIMITS,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
                itemTag = 1
            });
            tabItems.Add(new TabButtonData
            {
                title = L10n.Localize("HOLDINGS", ""),
                icon = FontIcon.HOLDINGS,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
                itemTag = 2,
            });
            tabItems.Add(new TabButtonData
            {
                title = L10n.Localize("SPREAD_ORDER", ""),
                icon = FontIcon.ORDER,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
                itemTag = 3
            });

            // The fifth tab, tag 4, is added only when the user has the MCX exchange. Without it,
            // tag 4 never reaches onTabClicked.
            if (RestClient.Instance.UserParameter.isExchangeAvailable("MCX"))
            {
                tabItems.Add(new TabButtonData
                {
                    title = L10n.Localize("EXERCISE_ORDER", ""),
                    icon = FontIcon.ORDER,
                    iconColor = (Color)Application.Current.Resources["TBIconColor"],
                    itemTag = 4
                });
            }

            tabView.prepareTabs(tabItems);

        }

        private void OpenWidget(WidgetView widgetView, string title)
        {
            DebugInfo.Log(widgetView.GetType().ToString());
            // Passes this page, which implements IPopupClose, along with the widget and title.
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false, this, false, true);
        }

        /// <summary>
        /// Refreshes the dashboard's order and position widgets in place. The null checks cover
        /// configs that contain neither widget.
        /// </summary>
        public void OnPopupClose()
        {
            if (OrderView != null)
            {
                OrderView.onAppearing();
            }
            if (PositionView != null)
            {
                PositionView.onAppearing();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #region ICustomTabView implementation

        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            // Tags 0 to 4 match those built in prepareNavigationBtn. A tag with no case opens
            // nothing.
            switch (navigationButtonView.TabButtonData.itemTag)
            {
                case 0:
                    OpenWidget(new TradeBookView(), L10n.Localize("TRADE_BOOK", ""));
                    break;
                case 1:
                    OpenWidget(new LimitsView(), L10n.Localize("HOME_LIMIT", ""));
                    break;
                case 2:
                    OpenWidget(new HoldingsView(), L10n.Localize("HOLDINGS", ""));
                    break;
                case 3:
                    OpenWidget(new SpreadOrderView(), L10n.Localize("SPREAD_ORDER", ""));
                    break;
                case 4:
                    OpenWidget(new ExerciseOrderView(), L10n.Localize("EXERCISE_ORDER", ""));
                    break;
                // No tab built in prepareNavigationBtn carries tag 5.
                case 5:
                    OpenWidget(new ContactUsPage(), "Contact Us");
                    break;
                
            }
        }


        #endregion
    }
}

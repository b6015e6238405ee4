/*
 * Shows the pre-login title bar with the app logo and a profile icon, and a menu that opens only
 * when a user email or name is saved. The handler at the bottom reads both preference values and,
 * if either is non-empty, shows an options popup with this view as its listener. The popup reports
 * the chosen label back to itemSelected, which opens a page or widget, or clears the saved
 * credentials on logout.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class PreLoginTitleBar : WidgetView, OptionsItemListener, IPopupClose
    {
        FontIcon font = FontIcon.getInstance();
        public PreLoginTitleBar()
        {
            InitializeComponent();
            TitleImageView.Source = Theme.Icon_AppLogo;
            font.setIcon(userButton, FontIcon.PROFILE);
        }
        
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            
            // Matching is by exact English label text, so these cases must stay identical to the
            // strings passed to showOptions; any other label does nothing.
            switch (dropDownDataModel.topLblString)
            {
                case "Member Login":
                    Navigation.PushAsync(new LoginPage());
                    break;
                case "Guest Login":
                    Navigation.PushAsync(new GuestLoginPage());
                    break;
                case "Open An Account":
                    PreLoginOpenAccountView preLoginOpenAccountView = new PreLoginOpenAccountView();
                    ProTradeNavigation.OpenWidget(preLoginOpenAccountView, L10n.Localize("OpenAnAccount", ""), false);
                    break;
                case "Logout":
                    // Writing empty strings instead of removing the keys works because
                    // OpenHomePage treats an empty value as logged out.
                    pref.GetInstance().SaveData(Keys.UserName, "", null);
                    pref.GetInstance().SaveData(Keys.UserEmail, "", null);
                    Navigation.PushAsync(new GuestLoginPage());
                    break;
                case "Open Account":
                    PronorriVanOpenAccountPageView pronorriVanOpenAccountPageView = new PronorriVanOpenAccountPageView();
                    ProTradeNavigation.OpenWidget(pronorriVanOpenAccountPageView, L10n.Localize("ONLINE_REGISTRATION", ""), false);
                    break;
            }

        }

        public void OnPopupClose()
        {

        }

        /// <summary>
        /// A field initializer, so it is set before the constructor body runs and before any
        /// handler reads it.
        /// </summary>
        IPlatformPreferences pref = DependencyService.Get<IPlatformPreferences>();

        private void OpenHomePage(object sender, EventArgs e)
        {

            PreLoginParameter.ClearPreLoginParameter();

            Boolean isLoggedIn = false;

            // Either a non-empty email or a non-empty user name counts as logged in; null and ""
            // both count as absent.
            if (pref.GetInstance().GetData(Keys.UserEmail, null) != null && pref.GetInstance().GetData(Keys.UserEmail, null).Length > 0)
            {
                isLoggedIn = true;

            }

            if (pref.GetInstance().GetData(Keys.UserName, null) != null && pref.GetInstance().GetData(Keys.UserName, null).Length > 0)
            {
                isLoggedIn = true;
            }

            OptionsMenuPopup optionsMenuPopup = new OptionsMenuPopup();
            // Registering this view routes the popup's selection into itemSelected.
            optionsMenuPopup.listner = this;
            // When not logged in, the popup is created but never shown, so the tap has no visible
            // effect.
            if (isLoggedIn == true)
            {

                optionsMenuPopup.showOptions(new string[] { "Member Login", "Open An Account", "Logout", "Open Account" });
                return;

            }
            
        }


    }
}

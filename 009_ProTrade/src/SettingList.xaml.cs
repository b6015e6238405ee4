/*
 * Shows a settings menu: the constructor fills a transparent, borderless, non-refreshing table
 * with six localized entries and places it in tab_section. This view is registered as the table's
 * listener, so each tap arrives in OnItemSelected. That method matches the tapped entry's name
 * against the same localized strings and opens the matching screen. Most screens open through
 * OpenWidget on MainPage.ProTradeNavigation; the profile screen is instead pushed as a WidgetPage
 * on this view's Navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ProTrade;

namespace ProTrade
{
	public partial class SettingList : WidgetView, HSTableViewListener<SettingModel>
    {
        public ObservableCollection<SettingModel> settingItems;
        HSTableView<SettingModel, SettingCell> HSTableView;

        public SettingList()
        {
            InitializeComponent();
            HSTableView = new HSTableView<SettingModel, SettingCell>(ListViewCachingStrategy.RecycleElement);
            // The table calls back into this instance for selection, retry, refresh and scroll
            // events.
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.DisableRefresh();
            HSTableView.SetBackGroundColor(Color.Transparent);
            // Rows appear in the order added here, and each name is the localized text that
            // OnItemSelected later compares, so the keys used here and there must stay the same.
            settingItems = new ObservableCollection<SettingModel>();
            settingItems.Add(new SettingModel { name = L10n.Localize("GENERAL", "") });
            settingItems.Add(new SettingModel { name = L10n.Localize("PROFILE", "") });
            settingItems.Add(new SettingModel { name = L10n.Localize("LOG", "") });
            settingItems.Add(new SettingModel { name = L10n.Localize("ChangePassword", "") });
            settingItems.Add(new SettingModel { name = L10n.Localize("ChangeQuestion", "") });
            settingItems.Add(new SettingModel { name = L10n.Localize("LOTANDWEIGHT", "") });

            // The data is loaded before the table is attached to tab_section.
            HSTableView.LoadData(settingItems);
            tab_section.Children.Add(HSTableView);
        }

        /// <summary>
        /// Dispatch compares display strings, not selectedItemIndex. Any name that matches no
        /// branch, including the LOTANDWEIGHT entry, falls to the final else and opens the lots and
        /// weights page. Being async void, an exception from PushAsync is not returned to the
        /// table.
        /// </summary>
        public async void OnItemSelected(int selectedItemIndex, SettingModel item)
        {
            if(item.name.Equals(L10n.Localize("GENERAL", "")))
            {
                OpenGeneralSettings();
            }
            else if (item.name.Equals(L10n.Localize("PROFILE", "")))
            {
                var itemPage = new UserSettings();
                // Unlike the other entries, the profile screen is wrapped in a WidgetPage, logged
                // through DebugInfo and pushed with animation.
                var page = new WidgetPage(itemPage,true,true);
                page.Title = L10n.Localize("PROFILE_SETTINGS", "");
                DebugInfo.Log(page, "PAsc");
                await Navigation.PushAsync(page, true);
            }
            else if (item.name.Equals(L10n.Localize("LOG", "")))
            {
                OpenUserLog();
            }
            else if (item.name.Equals(L10n.Localize("ChangePassword", "")))
            {
                OpenChangePassword();
            }
            else if (item.name.Equals(L10n.Localize("ChangeQuestion", "")))
            {
                OpenChangeQus();
            }
            else if (item.name.Equals(L10n.Localize("TrustedDevices", "")))
            {
                OpenTrustedDevices();
            }
            else
                OpenUserLWeight();
        }

        /// <summary>
        /// These members are required by HSTableViewListener; refresh is already disabled on the
        /// table in the constructor.
        /// </summary>
        public void OnRetryButtonClicked()
        {
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }
        /// <summary>
        /// Each time the view appears, the alert icon in the main menu is updated.
        /// </summary>
        public override void onAppearing()
        {
            MainPage.MenuItems.AlertPageIcon();
        }

        public void OpenUserLog()
        {
			OpenWidget(new UserLogView(), L10n.Localize("USER_LOG", ""));
        }
        public void OpenUserLWeight()
        {
			OpenWidget(new UserLotesWeightsPage(), L10n.Localize("USER_LOTS_WEIGHTS", ""));
        }
        public void OpenChangePassword()
        {
            OpenWidget(new ChangePasswordPage(), L10n.Localize("ChangePassword", ""));
        }
        public void OpenChangeQus()
        {
            OpenWidget(new LoginQuestionPage(), L10n.Localize("ChangeQuestion", ""));
        }
        public void OpenGeneralSettings()
        {
            // The title uses the key "General Settings", not the "GENERAL" key shown in the list.
            OpenWidget(new SettingsView(), L10n.Localize("General Settings", ""));
        }
        public void OpenTrustedDevices()
        {
			OpenWidget(new LoginDevices(), L10n.Localize("TrustedDevices", ""));
        }
		/// <summary>
		/// Every settings screen opened here passes the same fixed flags and a null argument,
		/// differing only in view and title.
		/// </summary>
		private void OpenWidget(WidgetView widgetView, string title)
		{
			MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false, null, false, true);
		}
    }
}

/*
 * Fetches the two headline indices from the pre-login service into the index header, and switches
 * which of six stacked market views is visible when a tab is tapped. Each fetch shows a busy
 * indicator that the response callback hides. The first response also builds the tab bar and opens
 * the first view. Each view's onAppearing runs only the first time it is shown, and retry events
 * from the header and views all lead back to the same fetch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;


namespace ProTrade
{
	public partial class PreLoginHomePage : ContentPage, UrlFlagDataInterface, ICustomTabView, OptionsItemListener, IPopupClose
    {
        public int segCurrentIndex { get; private set; }
		ObservableCollection<PLScripModel> wList = new ObservableCollection<PLScripModel>();

		FontIcon font = FontIcon.getInstance();
		IPreLoginService preLoginService;

		int StartOffset = -1;
        String[] indexs = { "NIFTY", "SENSEX" };
		IPlatformPreferences pref = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
		private PreLoginOpenAccountView PreLoginOpenAccountView;


		List<TabButtonData> array = new List<TabButtonData>();

		/// <summary>
		/// Both hold child positions in the parent stack: 0 last visited, 1 gainers and losers, 2
		/// most active, 3 indices, 4 news, 5 contact.
		/// </summary>
		int SelectedView;
        int PreviousSelectedView;
        /// <summary>
        /// One flag per view, so that view's onAppearing runs only once while the page exists.
        /// </summary>
        bool IsLastVisitedExchangeCalled;
		bool IsDailyGainerLoserViewCalled;
		bool IsMostActiveViewCalled;
		bool IsIndicesViewCalled;
		bool IsPreLoginNewsViewCalled;
        bool IsContactUsViewCalled;
		/// <summary>
		/// Set after the first index response, so the tab bar is built only once.
		/// </summary>
		bool IsTabPrepared;


		public PreLoginHomePage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			preLoginService = PreLoginRest.GetInstance();
			// This handler stays attached for the page's whole life; OnDisappearing does not
			// remove it.
			NewLayout._RETRY.Clicked += (sender, e) => { indexData(); };
        }

		void prepareTabs()
        {
            tabView.customTabView = this;
            // Tabs are built and highlighted only when there are at least two entries; with fewer,
            // nothing is prepared.
            if (array.Count >= 2)
            {
                tabView.prepareTabs(array);
                tabView.setTabColor(1);
            }
		}


		public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
		{
			// Every tab tap also refetches the header indices.
			indexData();
			
			// itemTag picks the child view to show, while tag is the button's position in the bar;
			// tapping the view already showing changes nothing.
			int selectedTabType = navigationButtonView.TabButtonData.itemTag;
			PreviousSelectedView = SelectedView;

			if(PreviousSelectedView != selectedTabType) {
				show(selectedTabType, navigationButtonView.tag);
			}
		}

		public void show(int selctedItemIndex, int navigationButtonIndex = 0)
		{
            if (array.Count >= 2)
            {
                // Button positions start at 0 but colour positions start at 1, so tag 0 highlights
                // position 1, matching prepareTabs.
                tabView.setTabColor(navigationButtonIndex + 1);
            }
            this.SelectedView = selctedItemIndex;
            CustomActivityIndicatorManager.Show();
            // PreviousSelectedView is set by onTabClicked just before this call. For example,
            // moving from most active to news hides child 2 and shows child 4.
            parent.Children[PreviousSelectedView].IsVisible = false;
            parent.Children[this.SelectedView].IsVisible = true;
            makeViewAppear(SelectedView);

			CustomActivityIndicatorManager.Hide();
		}


		public void OnItemSelected(int selectedItemIndex, PLScripModel item)
		{
           
		}

		public void OnRetryButtonClicked()
		{
			
		}

		public void OnTableRefreshSelected()
		{
			
		}
		/// <summary>
		/// Hides the indicator that indexData showed. Because of its flag, makeViewAppear(0) has an
		/// effect only on the first response.
		/// </summary>
		void GetTopIndexResponse(ObservableCollection<IndexModel> topIndexData, int code, String msg)
		{
            CustomActivityIndicatorManager.Hide();
			if (IsTabPrepared == false)
			{
				prepareTabs();
				IsTabPrepared = true;
			}
            makeViewAppear(0);
			// Code 1 means success, and the list must then hold at least two entries, first
			// primary and second secondary; any other code keeps the old values and shows retry.
			if (code == 1)
			{
				NewLayout._RETRY.IsVisible = false;

				NewLayout.SetPrimaryExchangeData(topIndexData[0].Name, topIndexData[0].IndexValue.ToString(),
				   topIndexData[0].PerCng.ToString(), topIndexData[0].Change.ToString());

				NewLayout.SetSecondaryExchangeData(topIndexData[1].Name, topIndexData[1].IndexValue.ToString(),
								   topIndexData[1].PerCng.ToString(), topIndexData[1].Change.ToString());
			}
			else
			{
				NewLayout._RETRY.IsVisible = true;
			}


		}
		public void indexData()
		{
			CustomActivityIndicatorManager.Show();
			preLoginService.GetTopIndexData(GetTopIndexResponse);
		}

		private void makeViewAppear(int select)
        {
            switch (select)
            {
                case 0:
                    {
                        if (IsLastVisitedExchangeCalled == false)
                        {
                            LastVisitedExchange.onAppearing();
                            // All views start hidden, so only this first view is made visible
                            // here; the other views become visible through show.
                            LastVisitedExchange.urlflag = this;
                            IsLastVisitedExchangeCalled = true;
                            LastVisitedExchange.IsVisible = true;
                        }
                        break;
                    }
				case 1:
					{
						if (IsDailyGainerLoserViewCalled == false)
						{
							DailyGainerLoserView.onAppearing();
							IsDailyGainerLoserViewCalled = true;
						}
						break;
					}
				case 2:
					{
						if (IsMostActiveViewCalled == false)
						{
							MostActiveView.onAppearing();

							IsMostActiveViewCalled = true;
						}
						break;
					}


				case 3:
					{
						if (IsIndicesViewCalled == false)
						{
							IndicesView.onAppearing();

							IsIndicesViewCalled = true;
						}
						break;
					}
				case 4:
					{
						if (IsPreLoginNewsViewCalled == false)
						{
							PreLoginNewsView.onAppearing();

							IsPreLoginNewsViewCalled = true;
						}
						break;
					}
                case 5:
                    {
                        if (IsContactUsViewCalled == false)
                        {
                            
                            ContactUsPageView.onAppearing();


                            IsContactUsViewCalled = true;
                        }
                        break;
                    }
			}
		}


		protected override void OnAppearing()
		{
			base.OnAppearing();
			// These handlers are removed again in OnDisappearing, so repeated appearances do not
			// stack duplicates. The contact view has no retry event.
			LastVisitedExchange.LastVisitedIndexRetryclick += indexData;
			DailyGainerLoserView.DailyGainerLoserViewIndexRetryclick += indexData;
			MostActiveView.MostActiveViewIndexRetryclick += indexData;
			IndicesView.IndicesViewIndexRetryclick += indexData;
			PreLoginNewsView.PreLoginNewsViewIndexRetryclick += indexData;

			Utility.HasNotch = DependencyService.Get<IStatusBar>(DependencyFetchTarget.GlobalInstance).HasTopNotch();

            tabView.OnAppearing();
		}


        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
			// Matching is on exact label text, so any other label does nothing.
			switch (dropDownDataModel.topLblString)
			{
				case "Member Login":
					Navigation.PushAsync(new LoginPage());

					break;
				case "Guest Login":
					Navigation.PushAsync(new GuestLoginPage());


					break;
				case "Open An Account":
					// Created once and reused on later selections.
					if (PreLoginOpenAccountView == null)
					{
						PreLoginOpenAccountView = new PreLoginOpenAccountView();

					}
					ProTradeNavigation.OpenWidget(PreLoginOpenAccountView, L10n.Localize("OpenAnAccount"));



					break;
				case "Logout":
					// Overwrites the stored name and email with empty values, then opens guest
					// login.
					pref.GetInstance().SaveData(Keys.UserName, "", null);
					pref.GetInstance().SaveData(Keys.UserEmail, "", null);
					Navigation.PushAsync(new GuestLoginPage());
					break;

			}
		}

		protected override bool OnBackButtonPressed()
		{
			
			return base.OnBackButtonPressed();
		}

		public void OnPopupClose()
		{
			
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			NewLayout.RemoveBinding();
			LastVisitedExchange.LastVisitedIndexRetryclick -= indexData;
			DailyGainerLoserView.DailyGainerLoserViewIndexRetryclick -= indexData;
			MostActiveView.MostActiveViewIndexRetryclick -= indexData;
			IndicesView.IndicesViewIndexRetryclick -= indexData;
			PreLoginNewsView.PreLoginNewsViewIndexRetryclick -= indexData;
		}

		/// <summary>
		/// Runs the same fetch as the header retry button.
		/// </summary>
		public void retryHitServer()
		{
			indexData();
		}
	}
}

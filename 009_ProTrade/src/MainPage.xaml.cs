/*
 * Routes navigation for the app's master-detail shell. On phones, pages are pushed onto
 * homeNavPage or Detail navigation; on tablets and desktops, WidgetView content is shown in
 * WidgetPopup popups, and the close methods undo each path the same way. The class also resets the
 * toolbar icons for each screen type and keeps viewIndexMap, which maps class names to child
 * indexes of homeTabPage. The stock context-menu flow stores its chosen index, symbol, exchange
 * and model in shared fields, and OpenSelectedItem later acts on them, sometimes after an async
 * scrip lookup. The IsStockSearchOpened flag stops a second stock search from opening, and
 * IsOpenForPlaceOrder decides whether a picked search result opens an order form or a detail page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class MainPage : MasterDetailPage, ExpandableListListner , IStockSearchListener  , HSTableViewListener<LoginAccountModel>  , NewsDetailListner , IPopupClose , ScannerPageDelegate
	{
        /// <summary>
        /// Callback for a scrip picked in stock search. Tablets and desktops get StockDetailPage
        /// through OpenWidget, and phones get StockDetailLazyLoadPage pushed on homeNavPage. Any
        /// other idiom only clears the search flag.
        /// </summary>
        public async void SelectedItem(ScripModel scripModel)
        {
            // Cleared first because OpenSearchView returns early while this flag is true, so
            // another search can open after this pick.
            IsStockSearchOpened = false;
           
            if (DeviceInfo.Idiom == DeviceIdiom.Desktop|| DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                // IsOpenForPlaceOrder was stored by OpenSearchView. It is reset after use so the
                // next plain search opens a detail page instead of an order form.
                if (IsOpenForPlaceOrder)
                {
                    // "B" is the same code that OpenSelectedItem passes to
                    // PrepareNavigationForPlaceOrder for context-menu index 0, the buy action.
                    Utility.OpenPlaceOrder(L10n.Localize("PLACE_ORDER_CAPS_OFF"), scripModel, "B");
                    IsOpenForPlaceOrder = false;
                }
                else
                {
                    StockDetailPage detailPage = new StockDetailPage(scripModel);
                    detailPage.Title = scripModel.TradingSymbol;
                    detailPage.isFromWatchlist=false;
                    DebugInfo.Log(detailPage, "OW");
                    // isNavigateInPopup is false and addBottomPadding is true, so on these idioms
                    // OpenWidget never stacks this page into an already open popup.
                    ProTradeNavigation.OpenWidget(detailPage,scripModel.TradingSymbol, false, null,false, true);
                }
            }
            else if(DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                StockDetailLazyLoadPage detailMobilePage = new StockDetailLazyLoadPage(scripModel, 0);
                if (IsOpenForPlaceOrder)
                {
                    Utility.OpenPlaceOrder(L10n.Localize("PLACE_ORDER_CAPS_OFF"), scripModel, "B");
                    IsOpenForPlaceOrder = false;
                }
                else
                {
                    detailMobilePage.Title = scripModel.TradingSymbol;
                    
                    // StockDetailPageIcons clears MainPage's toolbar and leaves only the search
                    // icon before the detail page adds its own icons.
                    ProTradeNavigation.StockDetailPageIcons();
                    detailMobilePage.AddAddToWatchlistIcon();
                    detailMobilePage.AddAlertMenuIcon();
                    
                    await homeNavPage.Navigation.PushAsync(detailMobilePage);

                    // Runs only after PushAsync has completed, so this helper sees homeNavPage
                    // with the detail page already on its stack.
                    Utility.removePreviousStockSearchPage(homeNavPage);
                }
            }
        }
       
        /// <summary>
        /// isScripAdded is not read; backing out of search only releases the guard that
        /// OpenSearchView checks.
        /// </summary>
        public void OnBackClicked(bool isScripAdded)
        {
            IsStockSearchOpened = false;
        }



        #region ProTradeNavigation Implementation methods

        /// <summary>
        /// Central open routine that dispatches on the runtime type of page. ContentPage and
        /// WidgetPage are titled and pushed as they are. A WidgetView is wrapped in a WidgetPage on
        /// phones, or shown in a WidgetPopup on tablets and desktops. An object of any other type
        /// only changes Detail's background.
        /// </summary>
        public async void OpenWidget(Object page, string title, bool isNavigateInPopup = false, IPopupClose iPopupClose = null, bool closeOnBackgroundClicked = false, bool addBottomPadding = true)
        {
            DebugInfo.Log(page, "PAsc");
            // Set before the type checks, so it applies even when no branch below runs.
            Detail.BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["Accent"];
            if (page is ContentPage)
            {
                ContentPage pa = page as ContentPage;
                pa.Title = title;
                // On notched devices the page gets the Accent background and bottom padding unless
                // the caller passes addBottomPadding false. The resource is stored as
                // OnPlatform<Thickness>, and the cast to Thickness picks the current platform's
                // value.
                if (Utility.HasNotch && addBottomPadding)
                {
					pa.BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["Accent"];
                    pa.Padding = (Thickness)(OnPlatform<Thickness>)Application.Current.Resources["App_BottomPadding"];
                }
                await homeNavPage.Navigation.PushAsync(pa);
            }
            else if (page is WidgetPage)
            {
                WidgetPage pa = page as WidgetPage;
                pa.Title = title;
                if (Utility.HasNotch && addBottomPadding)
                {
					pa.BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["Accent"];
                    pa.Padding = (Thickness)(OnPlatform<Thickness>)Application.Current.Resources["App_BottomPadding"];
                }
                await homeNavPage.Navigation.PushAsync(pa);
            }
            else if(page is WidgetView)
            {
                 WidgetView pageResource = page as WidgetView;
                // Phones have no popup stack, so the view gets its own WidgetPage and always goes
                // on homeNavPage.
                if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
                {
                    WidgetPage widgetPage = new WidgetPage(pageResource, true, true);
                    widgetPage.Title = title;
                    // The comparison is exact and case-sensitive. "Add Alert" gets the empty
                    // toolbar from AlertPageIcon, while "alert" falls through to NormalPageIcon
                    // and shows the alert icon.
                    if (title.Equals("Alert") || title.Equals("Add Alert") || title.Equals("Modify Alert"))
                    {
                        ProTradeNavigation.AlertPageIcon();
                    }
                    else
                    {
                        ProTradeNavigation.NormalPageIcon();
                    }
                    if (Utility.HasNotch && addBottomPadding)
                    {
						widgetPage.BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["Accent"];
                        widgetPage.Padding = (Thickness)(OnPlatform<Thickness>)Application.Current.Resources["App_BottomPadding"];
                    }

                    await homeNavPage.Navigation.PushAsync(widgetPage,true);
                }
                else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                { 
                    // A caller that asks for isNavigateInPopup while a popup is showing gets the
                    // view stacked inside that popup. Otherwise a fresh popup is created below.
                    if (WidgetPopup.Current != null && isNavigateInPopup)
                    {
                        WidgetPopup.Current.Push(pageResource , title);
                    }
                    else
                    {
                        // The popup is built and pushed later on the main thread, so this method
                        // returns before the popup exists.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // When the caller passes no listener, MainPage itself is used. Its
                            // OnPopupClose calls ProTradeNavigation.CloseWidget on non-phone
                            // idioms.
                            WidgetPopup widgetPage = new WidgetPopup(pageResource, ModelType.Form, title , iPopupClose == null ? this : iPopupClose, closeOnBackgroundClicked);
                            widgetPage.popupView.GetTitleHeader().BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["BarBackgroundColor"];
                            widgetPage.popupView.GetSeperatorView().BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["Divider"];
                            widgetPage.Title = title;

                            await PopupNavigation.Instance.PushAsync(widgetPage, true);
                        });
                        
                    }
                }
            }
            
        }

        public void MovePopupViewAtIndex(int index)
        {
            // WidgetPopup.Current is read inside the callback, so the null check sees the popup as
            // it is when the main thread runs. When no popup exists, nothing happens.
            Device.BeginInvokeOnMainThread(() => {
            if (WidgetPopup.Current != null)
                {
                    WidgetPopup.Current.MovePopupViewAtIndex(index);
                }
            });
        }
        public void ClearPopupStack()
        {
            // Runs on the calling thread. With no popup, or an empty stack, it does nothing.
            if (WidgetPopup.Current != null && WidgetPopup.Current.PopupStackCount > 0)
            {
                WidgetPopup.Current.ClearStack();
            }
        }
        /// <summary>
        /// Closes one level. Phones pop Detail navigation. Every other idiom pops the top popup,
        /// whereas most sibling methods test only Desktop and Tablet.
        /// </summary>
        public async void CloseWidget()
        {
            IsStockSearchOpened = false;

            DebugInfo.Log("CloseWidget" );

             if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                await Detail.Navigation.PopAsync();
            }
            else
            {
                await PopupNavigation.PopAsync(true);
            }
        }
        /// <summary>
        /// Phones lose only the top page, while tablets and desktops lose every popup at once,
        /// dispatched to the main thread.
        /// </summary>
        public async void CloseAllWidgetPopup()
        {
            if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                await Detail.Navigation.PopAsync();
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PopupNavigation.PopAllAsync(true);
                    
                });
               
            }
        }
        /// <summary>
        /// Returns a Task so callers can wait until both the popups and the Detail stack are back
        /// at the root.
        /// </summary>
        public async Task PopToHomePage()
        {
            if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {

                await Detail.Navigation.PopToRootAsync();
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                // page is used only if it is a HomePage. Otherwise the null-conditional call is
                // skipped and the popups are still cleared.
                var homePage = page as HomePage;
                // The home page is told before the popups are removed, then Detail is popped to
                // its root.
                homePage?.OnPopupClose();
                await PopupNavigation.PopAllAsync(true);
                await Detail.Navigation.PopToRootAsync();
            }
        }
        /// <summary>
        /// Steps back one widget. On tablets and desktops, a given widgetView with
        /// ISRemoveWithoutAnim removes that exact view from the current popup. Otherwise the
        /// popup's top view is popped.
        /// </summary>
        public async void BackWidget(WidgetView widgetView, bool ISRemoveWithoutAnim = false)
        {
            IsStockSearchOpened = false;
            if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                await Detail.Navigation.PopAsync();
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                // The catch covers only the synchronous part. If WidgetPopup.Current is null,
                // binding its Pop method group throws NullReferenceException here, and the handler
                // falls back to CloseWidget to pop the popup itself.
                try {
                    if ((widgetView != null) && ISRemoveWithoutAnim)
                    {
                        Device.BeginInvokeOnMainThread(() => {
                            WidgetPopup.Current.Pop(widgetView);
                        });
                        return;
                    }
               
                    Device.BeginInvokeOnMainThread(WidgetPopup.Current.Pop);
                } catch (Exception ex) {
                    Log.print (ex.Message);
                    this.CloseWidget();
                }
            }
        }
        /// <summary>
        /// Phones get a modal WidgetPage on Detail navigation, and title is not applied there.
        /// Tablets and desktops always get a new popup, pushed on the calling thread.
        /// </summary>
        public async void OpenWidgetInModel(WidgetView widgetView, string title, bool isNavigateInPopup = false, IPopupClose iPopupClose = null, bool closeOnBackgroundClicked = false)
        {            
            if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                DebugInfo.Log(widgetView,"OWInModel");
                WidgetPage widgetPage = new WidgetPage(widgetView, true, true);
                await Detail.Navigation.PushModalAsync(widgetPage, true);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                    // iPopupClose is passed through as given, possibly null. Unlike OpenWidget,
                    // MainPage is not substituted here.
                    WidgetPopup widgetPage = new WidgetPopup(widgetView, ModelType.Form, title , iPopupClose , closeOnBackgroundClicked);
                    widgetPage.popupView.GetTitleHeader().BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["BarBackgroundColor"];
                    widgetPage.popupView.GetSeperatorView().BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["Divider"];
                    widgetPage.Title = title;

                    DebugInfo.Log(widgetView, "PopupNav.PushAsc");
                    await PopupNavigation.Instance.PushAsync(widgetPage, true);
            }
        }
        /// <summary>
        /// Popup-close listener. Phones never open popups through this class, so only other idioms
        /// close the widget.
        /// </summary>
        public void OnPopupClose()
        {
            if (DeviceIdiom.Phone != Xamarin.Essentials.DeviceInfo.Idiom)
            {
                ProTradeNavigation.CloseWidget();
            }
        }
        #endregion



        #region ToolBar Handling


        /// <summary>
        /// The item is created once and reused. Its priority comes from the first call only. For
        /// example, HomePageIcon on a phone creates it with priority 3, and a later
        /// StockDetailPageIcons call passing 2 still adds the item with priority 3.
        /// </summary>
        void AddSearchMenuIcon(int priority)
        {
            if (SearchbarItem == null)
            {
                // Add does not check for an existing entry, so every public icon method clears the
                // toolbar first with RemoveAllToolBar.
                SearchbarItem = new ToolbarItem("", Theme.Icon_Search, ShowSearchPage, ToolbarItemOrder.Primary,priority);
            }
            ((IList<ToolbarItem>)this.ToolbarItems).Add(SearchbarItem);
        }

        /// <summary>
        /// Removing an item that is absent, or never created, leaves the toolbar unchanged.
        /// </summary>
        void RemoveSearchMenuIcon()
        {            
            ((IList<ToolbarItem>)this.ToolbarItems).Remove(SearchbarItem);
        }

        /// <summary>
        /// Same lazy, create-once pattern as the search icon, so only the first priority passed
        /// sticks.
        /// </summary>
        void AddAlertMenuIcon(int priority)
        {
            if (AlertIcon == null)
            {
                AlertIcon = new ToolbarItem("", Theme.Icon_Alert, OpenAlertPage, ToolbarItemOrder.Primary , priority);
            }
            ((IList<ToolbarItem>)this.ToolbarItems).Add(AlertIcon);
        }

        public void RemoveAlertMenuIcon()
        {            
            ((IList<ToolbarItem>)this.ToolbarItems).Remove(AlertIcon);  
        }



        /// <summary>
        /// Lazily created like the other icons. OpenHomePage runs when it is tapped.
        /// </summary>
        void AddHomeMenuIcon(int priority)
        {
            if (HomeIcon == null)
            {
                HomeIcon = new ToolbarItem("", Theme.Icon_Home, OpenHomePage, ToolbarItemOrder.Primary,priority);
            }
            ((IList<ToolbarItem>)this.ToolbarItems).Add(HomeIcon);
        }
        //Add Scanner Icon
        void AddScannerMenuIcon(int priority)
        {
            // Created once. openScanner runs when the item is tapped.
            if (ScannerIcon == null)
            {
                ScannerIcon = new ToolbarItem("", Theme.Icon_Scanner, openScanner, ToolbarItemOrder.Primary,priority);
            }
            ((IList<ToolbarItem>)this.ToolbarItems).Add(ScannerIcon);
        }
        /// <summary>
        /// Without internet, only a toast is shown. Otherwise the side menu's "Scanners" entry is
        /// selected, which leaves the navigation to the menu's selection handling.
        /// </summary>
        private void openScanner()
        {
            
            if (Utility.IsInternetAvailable())
            {
                // Reaches the menu through Application.Current.MainPage rather than this, so the
                // cast fails if the app's main page is no longer a MainPage.
                MainPage mp = (MainPage)Application.Current.MainPage;
                mp.expandableListView.SelectItem("Scanners");


            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
            }
        }

        void AddNewsMenuIcon(int priority)
        {
            if (NewsIcon == null)
            {
                NewsIcon = new ToolbarItem("", Theme.Icon_news, openNews, ToolbarItemOrder.Primary,priority);
            }
            ((IList<ToolbarItem>)this.ToolbarItems).Add(NewsIcon);
        }


        /// <summary>
        /// Checks connectivity first, then selects the "News" menu entry; offline it only shows a
        /// toast.
        /// </summary>
        public void openNews()
        {
            if (Utility.IsInternetAvailable())
            {
                var detailpage = new DetailPage(new NewDetailPage(), "News Detail");

                var topContent = new NewsMasterView();
                var panelView = new NewsMobilePage(topContent, detailpage, "NEWS", false);

                MainPage menuPage = (MainPage)Application.Current.MainPage;
                // The "News" entry of the menu drives the actual navigation.
                menuPage.expandableListView.SelectItem("News");
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
            }
        }

        void RemoveOrderMenuIcon()
        {            
            ((IList<ToolbarItem>)this.ToolbarItems).Remove(OrderIcon);  
        }

        /// <summary>
        /// Lazily created. openPosition runs when it is tapped.
        /// </summary>
        void AddPositionMenuIcon(int priority)
        {
            if (PositionIcon == null)
            {
                PositionIcon = new ToolbarItem("", Theme.Icon_Position, openPosition, ToolbarItemOrder.Primary,priority);
            }
            ((IList<ToolbarItem>)this.ToolbarItems).Add(PositionIcon);
        }

        void RemovePositionMenuIcon()
        {            
            ((IList<ToolbarItem>)this.ToolbarItems).Remove(PositionIcon);  
        }


        void RemoveAllToolBar()
        {
            // Removed if there is any Icons present in Pages
            ((IList<ToolbarItem>)this.ToolbarItems).Clear();
        }

        /// <summary>
        /// Toolbar set for the home screen. Phones get news, alert and search at priorities 1, 2
        /// and 3. Tablets and desktops get alert and search at 0 and 1.
        /// </summary>
        public void HomePageIcon()
        {
            RemoveAllToolBar();
            if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                AddNewsMenuIcon(1);
                AddAlertMenuIcon(2);
                AddSearchMenuIcon(3);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                AddAlertMenuIcon(0);
                AddSearchMenuIcon(1);
            }
        }

        /// <summary>
        /// Leaves only the alert icon on the toolbar.
        /// </summary>
        public void NormalPageIcon()
        {
            RemoveAllToolBar();
            AddAlertMenuIcon(0);
        }

        /// <summary>
        /// Alert and search, requested at priorities 1 and 2, which only take effect if these items
        /// do not exist yet.
        /// </summary>
        public void HomeMainPageIcon()
        {
            RemoveAllToolBar();
            AddAlertMenuIcon(1);
            AddSearchMenuIcon(2);
        }

        /// <summary>
        /// Only search remains, because callers such as SelectedItem let the detail page add its
        /// own icons afterwards.
        /// </summary>
        public void StockDetailPageIcons()
        {
            RemoveAllToolBar();
            AddSearchMenuIcon(2);
        }

        /// <summary>
        /// Alert screens show an empty toolbar.
        /// </summary>
        public void AlertPageIcon()
        {
            RemoveAllToolBar();
        }




        /// <summary>
        /// Selects the "Trade" menu group with its "OrderView" sub-item.
        /// </summary>
        public void openOrder()
        {
            MainPage menuPage = (MainPage)Application.Current.MainPage;
            menuPage.expandableListView.SelectItem("Trade","OrderView");

        }
        /// <summary>
        /// Same as openOrder but with the "PositionView" sub-item.
        /// </summary>
        public void openPosition()
        {
            MainPage menuPage = (MainPage)Application.Current.MainPage;
            menuPage.expandableListView.SelectItem("Trade","PositionView");
        }



        void addToWatchlist()
        {
        }
        #endregion



       


        #region NavigationListener methods
        /// <summary>
        /// Each listener below routes through OpenWidget with isNavigateInPopup false, so on
        /// tablets and desktops each one opens a new popup rather than stacking.
        /// </summary>
        public void OpenDetailPage(DetailPage detailPage)
        {
            ProTradeNavigation.OpenWidget(detailPage, "Detail", false, null, false, true);
        }


        public void OpenWidgetDetail(DetailPage view, string viewName)
        {
            ProTradeNavigation.OpenWidget(view, viewName, false, null, false, true);
        }
        public void OpenReportDetailPage( DetailPage page)
        {
            ProTradeNavigation.OpenWidget(page,"Report",false,null,false,true);
        }
        public void StockMobileNav(Object page , String name)
        {
            ProTradeNavigation.OpenWidget(page,name,false, null, false, true);
        }
        #endregion

        #region StockNavigationListener methods
        /// <summary>
        /// name is not used; the title is always "STOCK SEARCH".
        /// </summary>
        public void stockSearchNav(object page, string name)
        {
            ProTradeNavigation.OpenWidget(page, "STOCK SEARCH", false, null, false, true);
        }
        #endregion

        #region Scanner Listener methods
        /// <summary>
        /// Uses OpenWidget's defaults: a new popup, no custom close listener, and bottom padding on
        /// notched devices.
        /// </summary>
        public void scannerPageNavigation(WidgetView view, string title)
        {
            ProTradeNavigation.OpenWidget(view, title);
        }

        #endregion

        #region HomeTab methods

        /// <summary>
        /// Appends a tab, wrapping it in PageWithFooter on phones, and records its index under
        /// classname. Example: with two children present, the new page gets index 2, and
        /// viewIndexMap[classname] = 2. Re-adding a known classname overwrites its entry and leaves
        /// the earlier child in place.
        /// </summary>
        void addPage(String classname, Page page)
        {
            if (this.CanShowFooterView())
            {
                var pageFooter = new PageWithFooter(page);
                pageFooter.Title = page.Title;
                homeTabPage.Children.Add(pageFooter);
            }
            else
            {
                homeTabPage.Children.Add(page);
            }
            // Read after the Add, so Count - 1 is the new child's position.
            var index = homeTabPage.Children.Count - 1;
            viewIndexMap[classname] = index;
            homeTabPage.RemoveNavigationBar();
            homeTabPage.SelectedItem = homeTabPage.Children[index];
            homeTabPage.Title = page.Title;
        }

        /// <summary>
        /// Footers are used on phones only.
        /// </summary>
        private Boolean CanShowFooterView()
        {
            return DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom;
        }
        /// <summary>
        /// Expects classname to have been registered by addPage. The stored index must still be
        /// valid for homeTabPage.Children.
        /// </summary>
        void showPage(String classname)
        {
            var index = (int)viewIndexMap[classname];
            var page = homeTabPage.Children[index];
            homeTabPage.SelectedItem = page;
            homeTabPage.Title = page.Title;
        }

        #endregion


        #region stockListner
        /// <summary>
        /// Scanner rows carry a full ScripModel, so OpenSelectedItem runs straight away without the
        /// EquityScripSearch lookup used by the context menu.
        /// </summary>
        public void scannerDetailListSelected(ScripModel scripModel, int selectedItemIndex)
        {
            selectedExchange = scripModel.ExchangeName;
            selectedIndexInContextMenu = selectedItemIndex;
            selectedModel = scripModel;

            OpenSelectedItem();
        }

        /// <summary>
        /// Same direct path as scannerDetailListSelected, used for index constituents.
        /// </summary>
        public void IndexConstituentViewListener(ScripModel scripModel, int selectedItemIndex)
        {
            selectedExchange = scripModel.ExchangeName;
            selectedIndexInContextMenu = selectedItemIndex;
            selectedModel = scripModel;

            OpenSelectedItem();
        }

        /// <summary>
        /// The list order fixes the indexes that OpenSelectedItem acts on: 0 buy, 1 sell, 2 stock
        /// detail, 3 add to watchlist.
        /// </summary>
        void showContextMenu(string symbol)
        {
            List<ActionData> actionlist = new List<ActionData>();

            actionlist.Add(new ActionData()
            {
                ButtonBgColor = (Xamarin.Forms.Color)Application.Current.Resources["CMButtonBGColor"],
                ButtontextColor = (Xamarin.Forms.Color)Application.Current.Resources["PositiveTrand"],
                text = L10n.Localize("BUY_STOCK"),
            });
            actionlist.Add(new ActionData()
            {
                ButtonBgColor = (Xamarin.Forms.Color)Application.Current.Resources["CMButtonBGColor"],
                ButtontextColor = (Xamarin.Forms.Color)Application.Current.Resources["NegativeTrand"],
                text = L10n.Localize("SELL_STOCK"),
            });
            actionlist.Add(new ActionData()
            {
                ButtonBgColor = (Xamarin.Forms.Color)Application.Current.Resources["CMButtonBGColor"],
                ButtontextColor = (Xamarin.Forms.Color)Application.Current.Resources["CMButtonTextColor"],
                text = L10n.Localize("STOCK_DETAIL"),
            });
            actionlist.Add(new ActionData()
            {
                ButtonBgColor = (Xamarin.Forms.Color)Application.Current.Resources["CMButtonBGColor"],
                ButtontextColor = (Xamarin.Forms.Color)Application.Current.Resources["CMButtonTextColor"],
                text = L10n.Localize("ADD_TO_WATCHLIST").ToUpper(),
            });

            // ActionSelected is handed in as the callback that receives the chosen index.
            CustomContextMenu popup = new CustomContextMenu(actionlist, ActionSelected,  symbol);
        }
        /// <summary>
        /// The index is stored even when it is -1, which is treated as no choice and skips the
        /// lookup. Any other value fetches the scrip for the symbol and exchange stored by
        /// openStockDetailPage or OpenPlaceOrder.
        /// </summary>
        public void ActionSelected(int index)
        {
            selectedIndexInContextMenu = index;
            if (index != -1)
            {
                getScripResponse(selectedSymbol, selectedExchange);
            }
        }

        /// <summary>
        /// The activity indicator shown here is hidden again in ScripResponse.
        /// </summary>
        void getScripResponse(string symbol, string exchange)
        {
            CustomActivityIndicatorManager.Show();
            RestClient.Instance.GetSearchService().EquityScripSearch(symbol, exchange, ScripResponse);
        }

        /// <summary>
        /// code and message are not read. A null model shows a toast on the main thread. A non-null
        /// model replaces selectedModel and runs the action stored earlier.
        /// </summary>
        private void ScripResponse(ScripModel model, int code, string message)
        {
            CustomActivityIndicatorManager.Hide(false);
            if (model != null)
            {
                selectedModel = model;
                OpenSelectedItem();
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => {
                    Utility.MakeToast("No detail available");
                });
            }
        }
        /// <summary>
        /// Acts on selectedIndexInContextMenu using selectedModel. Values outside 0 to 3 do
        /// nothing.
        /// </summary>
        private void OpenSelectedItem()
        {
            if (selectedIndexInContextMenu == 3)
            {
                Utility.OpenWatchListSelection(selectedModel, AddToWatchListCallback);
            }
            else if (selectedIndexInContextMenu == 2)
            {
                // The phone path resets the toolbar to stock-detail icons before the page adds its
                // own, then opens through OpenWidget.
                if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
                {
                    StockDetailLazyLoadPage detailMobilePage = new StockDetailLazyLoadPage(selectedModel , 0);
                    detailMobilePage.Title = "";
                    detailMobilePage.isFromWatchlist=true;

                    ProTradeNavigation.StockDetailPageIcons();
                    detailMobilePage.AddAddToWatchlistIcon();
                    detailMobilePage.AddAlertMenuIcon();
                    ProTradeNavigation.OpenWidget(detailMobilePage, selectedModel.TradingSymbol,false,null,false , true);
                }
                else
                {
                    // Only tablets close the currently open widget first. Desktops open the detail
                    // page on top of whatever is showing.
                    if (DeviceInfo.Idiom.Equals(DeviceIdiom.Tablet))
                    {
                        //Closing already opened widget
                        ProTradeNavigation.CloseWidget();
                    }
                    StockDetailPage detailPage = new StockDetailPage(selectedModel);
                    detailPage.Title = selectedModel.TradingSymbol;
                    detailPage.isFromWatchlist=true;
                    ProTradeNavigation.OpenWidget(detailPage, selectedModel.TradingSymbol, false, null,false , true);
                }
            }
            else if (selectedIndexInContextMenu == 0)
            {
                PrepareNavigationForPlaceOrder("B");
            }
            else if (selectedIndexInContextMenu == 1)
            {
                PrepareNavigationForPlaceOrder("S");
            }
        }

        /// <summary>
        /// A code of 1 is treated as success and is silent. Any other code shows the returned
        /// message.
        /// </summary>
        void AddToWatchListCallback(int code, string message)
        {
            if (code != 1)
            {
                Utility.MakeToast(message);
            }
        }

        /// <summary>
        /// isNavigateInPopup is true, so on tablets and desktops the order form stacks into an open
        /// popup if there is one.
        /// </summary>
        void PrepareNavigationForPlaceOrder(string transactionType)
        {
            PlaceOrderWidget closePosition = new PlaceOrderWidget();
            closePosition.setTransactionType(transactionType, true);
            closePosition.setScript(selectedModel);
            ProTradeNavigation.OpenWidget(closePosition, L10n.Localize("PLACE_ORDER_CAPS_OFF"),true , null, false , true);
        }
        #endregion


        #region StockSearchView Listener


        /// <summary>
        /// The exchange passes through Utility.SegmentToExchange before being stored. The stored
        /// symbol and exchange are used when a menu action is picked.
        /// </summary>
        public void openStockDetailPage(string symbol, string exchange)
        {

            string segment = Utility.SegmentToExchange(exchange);
            
            selectedExchange = segment;
            selectedSymbol = symbol;
            showContextMenu(symbol);
        }
        #endregion

        public void newsDetailNavigationPage(InstrumentModel item, string companyname, bool flag)
        {

        }
        /// <summary>
        /// type is used directly as a context-menu index, for example 0 for buy and 1 for sell.
        /// This skips the menu but still does the scrip lookup.
        /// </summary>
        public void OpenPlaceOrder(string ins, string exc, int type)
        {
            selectedSymbol = ins;
            selectedExchange = exc;
            ActionSelected(type);
        }


        #region IWatchListListener
        /// <summary>
        /// Watchlistname is forwarded as given, including null. Failures surface through
        /// AddToWatchListCallback.
        /// </summary>
        public void OnAddClicked(List<ScripModel> ScripModelList, string Watchlistname = null)
        {
            Utility.AddToMultiWatchList(ScripModelList, AddToWatchListCallback, Watchlistname);
        }
        #endregion
        #region ExpandableListListner
        /// <summary>
        /// The label and the AccountId user parameter are updated even when the account is already
        /// selected. Only after that does the early return skip the rest.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, LoginAccountModel item)
        {
            accountIDLabel.Text = L10n.Localize("ACCOUNT_ID") + item.AccountId;
            RestClient.Instance.UserParameter.SetUserParameter(Keys.AccountId, item.AccountId);
           
            if (item.IsSelected)
            {
                return;
            }
            item.IsSelected = true;
            // Deselects by comparing AccountId. Entries that share the selected id keep their
            // current flag.
            foreach (LoginAccountModel list in AccountList)
            {
                if (!item.AccountId.Equals(list.AccountId))
                {
                    list.IsSelected = false;
                }
            }
            // Once the new selection is in place, the list layout is refreshed, the app goes to
            // the home page, and a toast names the new account.
            IsAccountListVisible = true;
            HandleAccountListLayout();
            OpenHomePage();
            Utility.MakeToast(string.Format(L10n.Localize("ACCOUNT_ID_CHNAGED"), item.AccountId));
        }
        #endregion
        #region HSTableViewListener

        /// <summary>
        /// Retry simply repeats the account-type request, with AccountTypeResponse as the callback.
        /// </summary>
        public void OnRetryButtonClicked()
        {
            var loginService = RestClient.Instance.GetLoginService();
            loginService.AccountType(AccountTypeResponse);
        }
        public void OnTableRefreshSelected()
        {
        }
        #endregion


        #region ScrollPage
        public void ScrollToIndex(double x, double y)
        {
        }
        #endregion

       
        /// <summary>
        /// The parameter shadows the field and is stored before any check, even when offline or
        /// when a search is already open. In that case the call returns without opening another
        /// one.
        /// </summary>
        void OpenSearchView(bool IsOpenForPlaceOrder = false)
        {
            this.IsOpenForPlaceOrder = IsOpenForPlaceOrder;
            if (Utility.IsInternetAvailable())
            {
                if(IsStockSearchOpened){return;}
                IsStockSearchOpened = true;
                AllStockSearchPage stockSearch = new AllStockSearchPage(!IsOpenForPlaceOrder, null, null, null, IsOpenForPlaceOrder);
                
                stockSearch.stockSearchListener = this;
                // MainPage is both the search listener and the popup-close listener.
                OpenWidgetInModel(stockSearch, L10n.Localize("STOCK_SEARCH"),false,this ,false);

            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
            }

        }


        /// <summary>
        /// Keeps only the selected tab. Example: viewIndexMap {A:0, B:1, C:2} with C selected
        /// becomes {C:0}, with C as the only child.
        /// </summary>
        public void ClearCachedTabsView()
        {
            string selectedView = null;
            object selectedObject = null;
            int index = -1;
            foreach (String classname in viewIndexMap.Keys)
            {
                int pageIndex = (int)viewIndexMap[classname];
                var page = homeTabPage.Children[pageIndex];
                if (page == homeTabPage.SelectedItem)
                {
                    index = pageIndex;
                    selectedView = classname;
                    selectedObject = page;
                }
            }

            // When the selected tab is already at index 0, or no mapped tab is selected (index
            // -1), nothing is cleared.
            if (index > 0)
            {
                viewIndexMap.Clear();
                homeTabPage.Children.Clear();
                index = 0;
                viewIndexMap[selectedView] = index;
                homeTabPage.Children.Add((Page)selectedObject);
            }
        }
    }

}

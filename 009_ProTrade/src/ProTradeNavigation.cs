/*
 * Routes screen navigation by device idiom. On phones, screens go onto the current main page's
 * Xamarin.Forms navigation stack, either pushed or modal. On tablets and desktops, screens go into
 * Rg.Plugins.Popup popups whose header and separator colours come from application resources. Each
 * open method pairs with a close method on the same stack: OpenWidget with CloseWidget or
 * BackWidget, and OpenWidgetInModel with CloseWidgetInModel. Only PopToHomePage returns a Task;
 * the other methods are async void, so callers cannot await them.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Holds no state of its own; every static member reads the main page, the device idiom and the
    /// resource dictionary at the time it is called.
    /// </summary>
    public class ProTradeNavigation
    {
        /// <summary>
        /// Sample Usage:-
        ///   ProTradeNavigation.OpenWidget(new TestPage1(),"Test 1");
        /// </summary>
        public static async void OpenWidget(object page, string title, bool isNavigateInPopup = false, IPopupClose iPopupClose = null, bool closeOnBackgroundClicked = false)
        {
            DebugInfo.Log(page, "ProTradeNavigation OpenWidget");
            // The page is typed object so one entry point accepts three kinds; the first matching
            // branch wins, and any other type is only logged.
            if (page is ContentPage contentPage)
            {
                contentPage.Title = title;
                // On notched screens the page is tinted with Accent and padded with
                // App_BottomPadding, which is stored as OnPlatform<Thickness> and cast twice to
                // resolve the per-platform value.
                if (Utility.HasNotch)
                {
                    contentPage.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                    contentPage.Padding = (Thickness)(OnPlatform<Thickness>)Xamarin.Forms.Application.Current.Resources["App_BottomPadding"];
                }

                await Application.Current.MainPage.Navigation.PushAsync(contentPage);
            }
            else if (page is WidgetPage widgetPageView)
            {
                widgetPageView.Title = title;
                if (Utility.HasNotch)
                {
                    widgetPageView.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                    widgetPageView.Padding = (Thickness)(OnPlatform<Thickness>)Xamarin.Forms.Application.Current.Resources["App_BottomPadding"];
                }

                await Application.Current.MainPage.Navigation.PushAsync(widgetPageView);
            }
            else if (page is WidgetView widgetView)
            {
                // A bare WidgetView needs a host, and this branch alone depends on the idiom. On
                // phones it is wrapped in a new WidgetPage and given the same title and notch
                // styling as the branches above.
                if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                {
                    WidgetPage widgetPageView1 = new WidgetPage(widgetView);

                    widgetPageView1.Title = title;
                    if (Utility.HasNotch)
                    {
                        widgetPageView1.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                        widgetPageView1.Padding = (Thickness)(OnPlatform<Thickness>)Xamarin.Forms.Application.Current.Resources["App_BottomPadding"];
                    }

                    await Application.Current.MainPage.Navigation.PushAsync(widgetPageView1, true);
                }
                else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    // isNavigateInPopup only matters while a popup is showing: the view is then
                    // pushed inside WidgetPopup.Current with its title instead of stacking another
                    // popup. With no current popup the flag has no effect.
                    if (WidgetPopup.Current != null && isNavigateInPopup)
                    {
                        WidgetPopup.Current.Push(widgetView, title);
                    }
                    else
                    {
                        // The popup is built and pushed through the main thread dispatcher, so
                        // OpenWidget can return before the popup is shown.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            WidgetPopup popupPage = new WidgetPopup(widgetView, closeButtonType: ModelType.Form, title: title, iPopupClose, closeOnBackgroundClicked);
                            // Header and separator colours come from the BarBackgroundColor and
                            // Divider resources; a missing key makes the indexer throw here.
                            popupPage.popupView.GetTitleHeader().BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["BarBackgroundColor"];
                            popupPage.popupView.GetSeperatorView().BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Divider"];
                            popupPage.Title = title;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupPage, true);
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Sample Usage:-
        ///    ProTradeNavigation.CloseWidget();
        /// </summary>
        public static async void CloseWidget()
        {
            DebugInfo.Log("ProTradeNavigation CloseWidget");
            // On phones this pops one stack page. On every other idiom it removes the whole top
            // popup, including any views pushed into it with isNavigateInPopup.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
                });
            }
        }

        public static async void CloseAllWidgetPopup()
        {
            // On phones only one page is popped. All popups are cleared only on tablets and
            // desktops, and other idioms do nothing.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                    });
                }
            }
        }

        /// <summary>
        /// Use it before you worry anything before opening a App Level Popup
        /// </summary>
        public async static Task PopToHomePage()
        {
            // On phones this leaves only the root page, and modal pages stay open. On tablets and
            // desktops it clears all popups, but pages pushed onto the stack by OpenWidget stay.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                await Application.Current.MainPage.Navigation.PopToRootAsync();
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
            }
        }

        public static async void BackWidget(WidgetView widgetView)
        {
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            else
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    // A failure while scheduling the step back, such as WidgetPopup.Current being
                    // null, falls back to closing the whole top popup. Pop itself runs later on
                    // the main thread, outside this try.
                    try
                    {
                        Device.BeginInvokeOnMainThread(WidgetPopup.Current.Pop);
                    }
                    catch (System.Exception ex)
                    {
                        Log.print(ex.Message);
                        CloseWidget();
                    }
                }
            }
        }

        public static async void OpenWidgetInModel(WidgetView widgetView, string title, bool isNavigateInPopup = false, IPopupClose iPopupClose = null, bool closeOnBackgroundClicked = false)
        {
            // Phones show the view as a modal page outside the normal stack, so CloseWidgetInModel
            // must close it. Unlike OpenWidget, this path sets no title or notch styling.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                DebugInfo.Log(widgetView, "ProTradeNavigation OWInModel");
                await Application.Current.MainPage.Navigation.PushModalAsync(new WidgetPage(widgetView), true);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                // Tablets and desktops get the same styled popup as OpenWidget, built without the
                // dispatcher. A new popup always opens here, even when one is showing.
                WidgetPopup popupPage = new WidgetPopup(widgetView, closeButtonType: ModelType.Form, title: title, iPopupClose, closeOnBackgroundClicked);
                popupPage.popupView.GetTitleHeader().BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["BarBackgroundColor"];
                popupPage.popupView.GetSeperatorView().BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Divider"];
                popupPage.Title = title;

                DebugInfo.Log(widgetView, "ProTradeNavigation PopupNav.PushAsc");
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupPage, true);
            }
        }

        public static async void CloseWidgetInModel()
        {
            // Pops the modal page on phones. On tablets and desktops it clears every popup, not
            // only the one OpenWidgetInModel opened.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
            else
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                    });
                }
            }
        }
    }
}

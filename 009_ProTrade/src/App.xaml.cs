/*
 * Sets up the app: it picks the dark theme, flags Android API level 19 or lower as a low-end
 * phone, and wires connectivity events to two reactions. A logged-in user's feed websocket is
 * reconnected or disconnected, and a snackbar popup reports the internet status. Both reactions
 * are gated by IsAppInForeground, which OnSleep clears and OnStart or OnResume set again through
 * ProcessInternetHandle. The first page depends on a stored preference: the user agreement page
 * with this App as its delegate, or a call to PerformAfterAgreement once the agreement has been
 * accepted. IsSnackBarVisible is shared state, set in InternetHandle and cleared in
 * RemoveSnackbarPopup.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using System.Collections.Generic;

namespace ProTrade
{
    public partial class App : Application, UserAgreementDelegate
    {
        public static float density;
        Theme theme;
        public static int ScreenHeight;
        Page pre;
        /// <summary>
        /// Tracks whether a snackbar was pushed, so InternetHandle does not stack a second one.
        /// </summary>
        public bool IsSnackBarVisible = false;
        public static bool isAndroidLowPhone = false;
        public static string AdminAcccessToken;
        /// <summary>
        /// While false, ConnectivityChanged and ConnectivityTypeChanged events neither touch the
        /// socket nor show a snackbar.
        /// </summary>
        bool IsAppInForeground = true;
        public App()
        {
            InitializeComponent();
            string themeName = Theme.DarkTheme;
            theme = new Theme(themeName);
            initializeUiConstants();
            if (Device.RuntimePlatform == "Android")
            {
                // ParseInt yields a nullable int; if it is null, the comparison below is false and
                // the phone is not flagged.
                int? apiLevel = Utility.ParseInt(DependencyService.Get<IDeviceVersion>().GetAPILevel().ToString());
                if (apiLevel <= 19)
                    isAndroidLowPhone = true;
            }
            // The socket is handled on the event's thread, while the popup work is marshalled to
            // the main thread because it touches UI.
            CrossConnectivity.Current.ConnectivityChanged += delegate (object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs args)
            {
                if (IsAppInForeground)
                {
                    Log.print("Connectivity Changed IsConnected: " + args.IsConnected);
                    HandleSocketConnection(args.IsConnected);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        InternetHandle(args.IsConnected);
                    });
                }
            };
            // A type change only reconnects or drops the socket; it never shows a snackbar, and it
            // logs even in the background.
            CrossConnectivity.Current.ConnectivityTypeChanged += delegate (object sender, Plugin.Connectivity.Abstractions.ConnectivityTypeChangedEventArgs args)
            {
                Log.print("Connectivity Type Changed: " + args.IsConnected);

                if (IsAppInForeground)
                {
                    HandleSocketConnection(args.IsConnected);
                }
            };
            // The stored value for the AgreementAccepted key must equal the key string itself to
            // count as accepted.
            if (DependencyService.Get<IPlatformPreferences>().GetInstance().GetData(Keys.AgreementAccepted) == Keys.AgreementAccepted)
            {
                PerformAfterAgreement();
            }
            else
            {
                MainPage = new UserAgreementPage { agreementDelegate = this };
            }
        }
        public void PreLoginPages()
        {
            // Sets a shared static token to a fixed value.
            AnonymousLogin.token = "ANONYMOUS_TOKEN_PLACEHOLDER";
        }

        protected override void OnStart()
        {
            ProcessInternetHandle();
        }

        protected override void OnSleep()
        {
            // if the main page is shown, clear its cached tab contents
            if (Application.Current.MainPage is MainPage) {
                (Application.Current.MainPage as MainPage)?.ClearCachedTabsView();
                GC.Collect();
            }
            HandleSocketConnection(false);
            // From here on, connectivity events are ignored until OnStart or OnResume runs
            // ProcessInternetHandle.
            IsAppInForeground = false;
        }

        protected override void OnResume()
        {
            HandleSocketConnection(true);
            ProcessInternetHandle();
        }

        void ProcessInternetHandle()
        {
            IsAppInForeground = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                // Only the offline bar is shown here; being online on start or resume shows
                // nothing. Availability is checked again for the value passed.
                if (!Utility.IsInternetAvailable())
                {
                    InternetHandle(Utility.IsInternetAvailable());
                }
            });
        }

        private void HandleSocketConnection(Boolean connectionStatus)
        {
            // Does nothing when there is no client or no logged-in user.
            if (RestClient.Instance != null && RestClient.Instance.LoginParameter != null && RestClient.Instance.LoginParameter.IsLoggedIn)
            {
                try
                {
                    Log.print("SSO sta : " + connectionStatus);

                    if (connectionStatus)
                    {
                        RestClient.Instance.OmneFeeder.ReconnectWS();
                    }
                    else
                    {
                        RestClient.Instance.OmneFeeder.DisconnectWS();
                    }
                }
                catch (Exception e)
                {
                    // Socket errors are logged and swallowed, so lifecycle and connectivity
                    // handlers never throw.
                    Log.print("HandleSocketConnection: " + e.Message);
                }
            }
        }

        private async void InternetHandle(bool isInternetAvl)
        {
            try
            {
                // A fresh snackbar is built on every call; the online label and the offline block
                // are mutually exclusive.
                var snack = new SnackBar();
                var lblInternetCame = snack.FindByName<Label>("InternetCame");
                var stackInternetGone = snack.FindByName<StackLayout>("InternetGone");
                var retryInternetLbl = snack.FindByName<FontButton>("RetryInternetConnection");
                retryInternetLbl.Clicked += RetryInternetConnClicked;
                lblInternetCame.IsVisible = isInternetAvl;
                stackInternetGone.IsVisible = !isInternetAvl;
                // The online notice can be dismissed by tapping outside it, but the offline one
                // cannot.
                snack.CloseWhenBackgroundIsClicked = isInternetAvl;
                // Nothing shown: push, and if online, close it after 2000 ms. Shown and online:
                // replace it with the online version. Shown and offline: the new snackbar is
                // discarded.
                if (!IsSnackBarVisible)
                {
                    IsSnackBarVisible = true;
                    await PopupNavigation.Instance.PushAsync(snack, true);
                    if (isInternetAvl)
                    {
                        // Declared before it is assigned so the callback can dispose of it;
                        // Timeout.Infinite makes it fire only once.
                        Timer timer = null;
                        timer = new Timer((obj) =>
                        {
                            Device.BeginInvokeOnMainThread(() => {
                                RemoveSnackbarPopup();
                            });
                            timer.Dispose();
                        }, null, 2000, Timeout.Infinite);
                    }
                }
                else if (isInternetAvl && IsSnackBarVisible)
                {
                    RemoveSnackbarPopup();
                    // RemoveSnackbarPopup clears IsSnackBarVisible before its first await, so this
                    // recursive call takes the push branch.
                    InternetHandle(isInternetAvl);
                }
            }
            catch (Exception e)
            {
                Log.print("Unable to add snackbar " + e.Message);
            }
        }

        private async void RemoveSnackbarPopup()
        {
            IsSnackBarVisible = false;
            // Matching popups are collected first so PopupStack is not changed while it is being
            // enumerated; non-snackbar popups stay.
            List<Rg.Plugins.Popup.Pages.PopupPage> pops = new List<Rg.Plugins.Popup.Pages.PopupPage>();
            foreach (var p in PopupNavigation.Instance.PopupStack)
            {
                if (p is SnackBar)
                {
                    pops.Add(p);
                }
            }
            foreach (var p in pops)
            {
                await PopupNavigation.Instance.RemovePageAsync(p, true);
            }
        }

        void RetryInternetConnClicked(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // InternetHandle is not awaited, so Hide runs once InternetHandle reaches its
                // first await, not when the popup has finished.
                CustomActivityIndicatorManager.Show();
                InternetHandle(Utility.IsInternetAvailable());
                CustomActivityIndicatorManager.Hide(false);
            });
        }

        public void ShowNoInternetBar()
        {
            // Ignored while a snackbar is up; if the device is online, the online notice shows and
            // closes itself after 2000 ms.
            if (!IsSnackBarVisible)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    InternetHandle(Utility.IsInternetAvailable());
                });
            }
        }
    }
}

/*
 * Shows a trading chart in landscape: the device is forced to landscape while the view is shown
 * and back to portrait when it is hidden. With the constructor flag set, the view also acts as the
 * screen and sensor orientation handler. It registers those listeners on appearing and unregisters
 * them on disappearing or when the screen turns portrait. Every close path cleans up the chart's
 * web view first and then calls closeTradingViewLandscapeMode, which must be assigned before any
 * close can happen.
 */
#pragma warning disable 105
using Xamarin.Essentials;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning restore 105

namespace ProTrade {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradingViewLandscapeView : WidgetView, IScreenOrientation, ISensorOrientation, ITradingView {
        public bool chartLandscape = false;
        /// <summary>
        /// Set only from the constructor argument; it decides whether orientation handlers are
        /// installed and registered, and whether rotation stays allowed.
        /// </summary>
        bool sensorLandscape = false;
        private StockDetailLazyLoadPage stockDetailLazyLoadPage { get; set; }
        public ICloseTradingViewLandscape closeTradingViewLandscapeMode { get; set; }

        public TradingViewLandscapeView(Boolean ChartOrientation = false) {
            InitializeComponent();
            // Routes the chart's own back button to ChartBackButton on this view.
            tradingView.tradingViewBackButton = this;
            sensorLandscape = ChartOrientation;
            if (sensorLandscape) {
                DependencyService.Get<IHandleScreenOrientation>().SetScreenOrientatonHandler(this);
                DependencyService.Get<IHandleSensorOrientation>().SetSensorOrientationHandler(this);

            }
            tradingView.mode = "landscape";
        }

        public override void onAppearing() {
            base.onAppearing();
            // The chart's orientation toggle is hidden because this view is already the landscape
            // mode.
            tradingView.orientationButton.IsVisible = false;
            if (sensorLandscape) {
                DependencyService.Get<IHandleScreenOrientation>().Register(this);
                DependencyService.Get<IHandleSensorOrientation>().Register();
            }
            DependencyService.Get<IOrientationHandler>().ForceLandscape();
            // Landscape is forced in both modes, but only sensor mode re-enables rotation, which
            // lets a turn to portrait reach OnScreenPortrait.
            if (sensorLandscape) {
                DependencyService.Get<IOrientationHandler>().shouldRotate(true);
            }

        }

        public override void onDisappearing() {
            base.onDisappearing();
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
            if (sensorLandscape) {
                DependencyService.Get<IHandleScreenOrientation>().UnRegister(this);
                DependencyService.Get<IHandleSensorOrientation>().UnRegister();
            }
        }

        public void OnScreenLandscape() {
        }

        public void OnScreenPortrait() {
            // In sensor mode a portrait turn closes the view with false, unlike the back-button
            // paths, which pass true.
            if (sensorLandscape) {
                DependencyService.Get<IHandleScreenOrientation>().UnRegister(this);
                DependencyService.Get<IHandleSensorOrientation>().UnRegister();
                tradingView.CleanUpCustomWebView();
                closeTradingViewLandscapeMode.CloseTradingViewLandscape(false);
            }
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
            if (sensorLandscape) {
                DependencyService.Get<IOrientationHandler>().shouldRotate(true);
            } else {
                DependencyService.Get<IOrientationHandler>().shouldRotate(false);
            }

        }

        public void OnSensorLanscape() {

        }

        public void OnSensorPortrait() {

        }

        public void SetScriptModel(ScripModel model) {
            tradingView.SetScriptModel(model);
        }

        public void ChartBackButton() {
            tradingView.CleanUpCustomWebView();
            closeTradingViewLandscapeMode.CloseTradingViewLandscape(true);
        }

        /// <summary>
        /// Uses the same close path as ChartBackButton, then returns true.
        /// </summary>
        public override bool OnBackButtonPressed() {
            tradingView.CleanUpCustomWebView();
            closeTradingViewLandscapeMode.CloseTradingViewLandscape(true);
            return true;
        }

    }
}

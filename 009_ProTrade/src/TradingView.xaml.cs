/*
 * The scrip's intraday chart as the quote tab and the landscape screens show it. In "landscape"
 * mode a back button hands control to tradingViewBackButton; the orientation button turns the
 * screen to open the landscape chart. Ticks received through OnValueChanged reload the chart once
 * a new minute has begun.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class TradingView : WidgetView
    {
        private string _mode;
        private bool _backBtn = true;
        private ScripModel scripModel;
        private DateTime loadedMinute;
        private FontIcon icon = FontIcon.getInstance();

        public ITradingView tradingViewBackButton;

        public bool IsOrientationButtonClicked;

        public TradingView()
        {
            InitializeComponent();
            icon.setIcon(backButton, FontIcon.BACK_BOLD);
            icon.setIcon(orientationButton, FontIcon.FULL_SCREEN);
        }

        public string mode
        {
            get { return _mode; }
            set { _mode = value; ShowBackButton(); }
        }

        public bool backBtn
        {
            get { return _backBtn; }
            set { _backBtn = value; ShowBackButton(); }
        }

        private void ShowBackButton()
        {
            backButton.IsVisible = _backBtn && "landscape".Equals(_mode);
        }

        public void SetScriptModel(ScripModel scripModel)
        {
            this.scripModel = scripModel;
            chart.setSymbolName(scripModel.DisplaySymbol);
            Load();
        }

        private void Load()
        {
            loadedMinute = Minute(DateTime.Now);
            chart.loadData(scripModel, Keys.Stock);
        }

        private static DateTime Minute(DateTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
        }

        public void OnValueChanged(ScripModel scripModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (this.scripModel != null && Minute(DateTime.Now) > loadedMinute)
                {
                    Load();
                }
            });
        }

        public void CleanUpCustomWebView()
        {
            chart.FindByName<ChartViewContainer>("chartView").chart.Cleanup();
        }

        void BackButtonClicked(object sender, EventArgs e)
        {
            tradingViewBackButton?.ChartBackButton();
        }

        void OrientationButtonClicked(object sender, EventArgs e)
        {
            IsOrientationButtonClicked = true;
            DependencyService.Get<IOrientationHandler>().ForceLandscape();
        }
    }
}

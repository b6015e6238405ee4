/*
 * Hosts an embedded web view whose address comes from a view model built in SetInitialData, which
 * must run before OnAppearing. OnAppearing binds the view model, subscribes LoadData to its load
 * event and runs its fetch command. OnDisappearing removes that subscription, and the retry button
 * reruns the same command.
 */
using System;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SSOCustomWebPage : ContentView
    {
        private SSOCustomWebViewModel SSOCustomWebViewModel;
        private string PreferedURL;

        public SSOCustomWebPage()
        {
            InitializeComponent();
        }
        public void SetInitialData(string PreferedURL)
        {
            this.PreferedURL = PreferedURL;
            SSOCustomWebViewModel = new SSOCustomWebViewModel(PreferedURL);
        }
        public void OnAppearing()
        {

           this.BindingContext = SSOCustomWebViewModel;
            SSOCustomWebViewModel.LoadDataHandler += new SSOCustomWebViewModel.LoadDataEvent(LoadData);
            SSOCustomWebViewModel.GetWebViewCommand.Execute(this);
        }
        private void LoadData(string URL)
        {
            // Raised through the view model's event, so the address loaded here is the one the
            // view model supplies.
            BuyingPowerWebView.InitGraph("ComplaintPage", URL, "URL");
          

        }
        public void OnDisappearing()
        {
            // A new delegate still removes the earlier subscription, because delegates compare
            // equal by target and method.
            SSOCustomWebViewModel.LoadDataHandler -= new SSOCustomWebViewModel.LoadDataEvent(LoadData);
        }
        private void SetWebPage(string URL)
        {
            BuyingPowerWebView.InitGraph("ComplaintPage", URL, "URL");
        }
        void retryGraphDataClicked(Object Sender, System.EventArgs e)
        {
            SSOCustomWebViewModel.GetWebViewCommand.Execute(this);
        }
    }
}

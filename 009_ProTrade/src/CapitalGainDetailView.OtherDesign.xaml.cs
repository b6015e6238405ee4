/*
 * Fetches capital gain detail rows from a REST endpoint and shows them in a data grid, or shows a
 * no-data label when the response is null, lacks details, is empty, or the request throws.
 * Appearing and the retry button both post the same load onto the main thread. An isLoading flag
 * drops a load that starts while one is running, and Busy is on for its duration.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ProTrade.Localization;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        /// <summary>
        /// Set and cleared only inside LoadCapitalGain, which always runs via the main thread.
        /// </summary>
        private bool isLoading;

        public CapitalGainDetailView()
        {
            Title = AppResources.Header_CapitalGain;
            InitializeComponent();

            NoDataLabel.IsVisible = false;
            retry.Clicked += Retry_Clicked;
            retry.Text = AppResources.retry;
        }

        private void Retry_Clicked(object sender, EventArgs e)
        {
            // Started without awaiting, so the click handler returns at once. A click while a load
            // is running is ignored.
            Device.BeginInvokeOnMainThread(async () => { await LoadCapitalGain(); });
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(async () => { await LoadCapitalGain(); });
        }

        private async Task LoadCapitalGain()
        {
            if (isLoading)
                return;
            isLoading = true;
            try
            {
                Busy = true;

                // The response text is deserialized into CapitalGainModel, and a null result or
                // null CapDetail falls to the no-data branch.
                CapitalGainModel obj = JsonConvert.DeserializeObject<CapitalGainModel>(await RestActions.GetRequest(this, ApiEndpoints.GetCapitalGainDetail, 60));

                if (obj is null || obj.CapDetail is null)
                {
                    NoDataLabel.IsVisible = true;
                }
                else
                {
                    if (obj.CapDetail.Count > 0)
                    {
                        NoDataLabel.IsVisible = false;

                        dataGrid.ItemsSource = obj.CapDetail;
                    }
                    else
                    {
                        NoDataLabel.IsVisible = true;
                    }
                }

            }
            catch (Exception e)
            {
                NoDataLabel.IsVisible = true;
            }
            finally
            {
                Busy = false;
                // Cleared in finally so a thrown request cannot block every later load.
                isLoading = false;
            }
        }
    }
}

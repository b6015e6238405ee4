/*
 * Shows details for one scrip in a table whose cell layout comes from the bundled
 * Config.ScripInfo.json file. The constructor builds the table to fill rLayout, styles it from
 * application resources and registers itself as the table's listener. setScriptModel stores the
 * scrip and starts a request. The response caches the result, hides the activity indicator and
 * loads the table. onAppearing loads the cached result back into the table and onDisappearing
 * clears the cell bindings. The retry and refresh callbacks send the same request again.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StockInfoView : WidgetView , HSTableViewListener<ScripInformationModel>
    {
		IStockDataService StockService;
		ScripModel ScripModel;
		HSTableView<ScripInformationModel, VerticalDetailCell> HSTableView;
		List<HSTableCellConfigModel> HSConfigModelList;
		ScripInformationModel ScripInformationModel;
		public StockInfoView ()
		{
			InitializeComponent ();
			this.StockService = RestClient.Instance.GetStockDataService();
			// Uses RecycleElement caching, so cells are reused and rebound as rows scroll.
			this.HSTableView = new HSTableView <ScripInformationModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);
			this.HSTableView.listener = this;
			this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
			this.HSTableView.SetBackGroundColor(Color.Transparent);
			this.HSTableView.SetHasUnevenRows(true);
			this.HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			this.HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetRetryButtonText("Try Again");
			this.HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
			// Constraints place the table at the parent's origin and size it to the parent's full
			// width and height.
			rLayout.Children.Add(HSTableView,
			                    Constraint.RelativeToParent((parent) => { return 0; }),
							   Constraint.RelativeToParent((parent) => { return 0; }),
							   Constraint.RelativeToParent((parent) => { return parent.Width; }),
							   Constraint.RelativeToParent((parent) => { return parent.Height; }) );
			// The cell configuration is read once here and reused for every LoadModel call.
			HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.ScripInfo.json"));

            
		}
		public void setScriptModel (ScripModel sModel)
		{
			ScripModel = sModel;
			SecurityInformation();
		}
		public void SecurityInformation()
		{

		// Uses the ScripModel stored by setScriptModel; the retry and refresh callbacks send the
		// request again with that same model.
		CustomActivityIndicatorManager.Show();
		StockService.SecurityInformation(ScripModel, SecurityInformationResponse);	
		}
		private void SecurityInformationResponse(ScripInformationModel data, int statusCode, string errorMessage)
		{
			// The result is cached and loaded as it arrives; statusCode and errorMessage are not
			// checked, so null data also goes to the table.
			this.ScripInformationModel = data;
			CustomActivityIndicatorManager.Hide(false);
			this.HSTableView.LoadModel (data, HSConfigModelList, true, null);
		}
		public override void onAdd()
		{
			
		}
		public override void onMaximize()
		{
			
		}
		public override void onMinimize()
		{
			
		}
		public override void onPause()
		{
			
		}
		public override void onRemove()
		{
			
		}
		public override void onResize()
		{
			
		}
		public override void onResume()
		{
			
		}

        public override void onLandscapeChange()
        {
            
        }

        public override void onPotraitChange()
        {
            
        }

        public override void onAppearing()
        {
			// Rebinds only when an earlier response produced a model, since onDisappearing cleared
			// the cell bindings.
			if ( this.ScripInformationModel != null){
			this.HSTableView.LoadModel (this.ScripInformationModel, HSConfigModelList, true, null);
			}

		}
		public override void onDisappearing ()
		{
			this.HSTableView.ClearCellBinding();
		}
		public void OnItemSelected(int selectedItemIndex, ScripInformationModel item)
		{
			
		}
		public void OnRetryButtonClicked()
		{
			SecurityInformation();
		}
		public void OnTableRefreshSelected() 
		{
			SecurityInformation();
		}

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}

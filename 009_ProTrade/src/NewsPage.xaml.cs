/*
 * Coordinates a news screen made of a master list, a detail view, a no-data view and a search
 * filter, with this page registered as the listener for each. A filter choice reaches
 * FilterSearch, which passes the URL and request to the master list and starts a fetch. Picking an
 * item in the list calls itemSelected, which shows it in the detail view. The detail view's next
 * and previous buttons are answered by the master list. An empty result switches to the no-data
 * view, and navigation requests from the detail view go to newsPageDelegate.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class NewsPage : WidgetView,ListViewListener,
    NextPrvListener,NoNewsdataDelegate,NewsFilterListner,NewDetailPageDelegate
    {
        WebModel model;
        private NewDetailPage newDetailPage;
        private Button selectedFilterBtn;
        List<CustomNewsFilterModel> customNewsFilterModelList;
        public static bool istrkd = true;
        private string GLOBAL = "Global";
        private string WATCHLIST = "Watchlist";

        /// <summary>
        /// Each child view gets this page as its listener or delegate here, so callbacks from the
        /// filter, list and detail views reach this instance.
        /// </summary>
        public NewsPage()
        {
            InitializeComponent();
			Log.print("initialise");
			searchfilter.IsVisible = false;
			searchfilter.listner = this;
			searchfilter.setParentLayout(this.parentLayout);
			detailView.newDetailPageDelegate = this;
			this.masterView.listener = this;
			this.masterView.nodataDelegate = this;
			this.detailView.nxtPrvListener = this;
            

        }
        /// <summary>
        /// istrkd is static, so this changes the flag for every NewsPage.
        /// </summary>
        public static void Init() {
            istrkd = false;
        }
        private string url { get; set; }

        private SearchFilterView searchFilterView
        {
            get { return searchfilter; }
        }


        /// <summary>
        /// The model is stored for onAppearing to restore later. A null model still goes to
        /// setData, but the visibility is left unchanged.
        /// </summary>
        public void itemSelected(WebModel model, int index)
        {
            this.model = model; //setting the globale variable with the selected news model
            if (model != null)
            {
                NoDataView.IsVisible = false;
                detailView.IsVisible = true;
            }

            this.detailView.setData(model);
			// Index 0 is the first item, so there is nothing before it to move back to.
			if(index == 0) {
				this.detailView.previousBtn.IsVisible = false;
			} else {
				this.detailView.previousBtn.IsVisible = true;
			}
        }

        public string nextButtonPressed(WebModel model)
        {
            return this.masterView.selectNext(model);
        }

        public string prvButtonPressed(WebModel model)
        {
            return this.masterView.selectPrevious(model);
        }

        /// <summary>
        /// The URL and request string are assigned before resetUpdateTimes and fetchData(true), so
        /// the fetch uses the new request.
        /// </summary>
        private void setNewsUrl(string url,string requestType,string requestString)
        {
            this.url = url;
            this.masterView.url = url;
            this.masterView.requestString = requestString;
            this.masterView.resetUpdateTimes(requestType);
            this.masterView.fetchData(true); 
        }
        public NewsPageDelegate newsPageDelegate { get; set; }

        //delegate method defination of NoNewsdataDelegate
        public void ShowNoDataNewsDeatilView()
        {
            this.detailView.IsVisible = false;
            this.NoDataView.IsVisible = true;
        }
        /// <summary>
        /// Shows the last selected item again, then puts the filter back to its global default.
        /// </summary>
        public override void onAppearing()
		{
            if (model != null)
            {
                this.NoDataView.IsVisible = false;
                this.detailView.IsVisible = true;
                this.detailView.setData(model);
            }
            this.searchfilter.makeGlobalSelected();
            this.searchfilter.loadDefaultFilter();
        }

        public void FilterSearch(string url, string requestType, string requestString)
        {

			Log.print(url);
			Log.print(requestType);
			Log.print(requestString);
			setNewsUrl(url, requestType, requestString);
		}
        public void HideAndShowSearch(bool flag)
		{
			// not in use
		}


        /// <summary>
        /// newsPageDelegate is used without a null check, so it must be assigned before the detail
        /// view asks for navigation.
        /// </summary>
        public void detailViewNavigationPage(InstrumentModel item,string companyname,bool flag)
        {
            newsPageDelegate.newsPageNavigation(item,companyname,flag);
        }
    }
}

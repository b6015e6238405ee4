/*
 * Builds a news screen that, after a platform-dependent delay, adds a search filter bar and a news
 * list below it, then registers itself as the listener for the filter, the list and the detail
 * view. Filter choices pass through setNewsUrl, which points the list at a new URL and request
 * body and then refetches. Next and previous presses from the detail view move the list's
 * selection. Choosing an item passes its storyId to Utility.OpenURL, and instrument navigation
 * requests go to an externally assigned listener.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class NewsMobilePage : WidgetView, ListViewListener, NextPrvListener, NewsFilterListner, NewDetailPageDelegate
    {
        /// <summary>
        /// Must be assigned before detailViewNavigationPage runs, because that method calls it
        /// without checking.
        /// </summary>
        NewsDetailListner _listener;
        public NewsDetailListner listener
        {
            get => _listener;
            set => _listener = value;
        }
        DetailPage detailPage;
        NewsMasterView listView;
        SearchFilterView searchfilter;
        bool isWatchlistFilterVisible = false;
        /// <summary>
        /// Delay in milliseconds before LoadView runs: 1000 on Android, 100 on iOS, and the 1000
        /// default on any other platform.
        /// </summary>
        long time = 1000;
        public NewsMobilePage(NewsMasterView listView, DetailPage page, string pageTitle, bool isWatchlistFilterVisible = true)
        {
            InitializeComponent();
            this.listView = listView;
            detailPage = page;
            this.isWatchlistFilterVisible = isWatchlistFilterVisible;
            if (Device.RuntimePlatform == "Android")
            {
                time = 1000;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                time = 100;
            }
            this.LoadUIWithDelay();
        }
        void LoadUIWithDelay()
        {
            Log.Println("loadUI function " + time, null);
            // Returning false makes the timer fire only once; the view building is posted to the
            // main thread because it changes layout.
            Device.StartTimer(TimeSpan.FromMilliseconds(time), () =>
            {
                Log.Println("loadUI Started", null);
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.LoadView();
                });
                return false;
            });
        }
        void LoadView()
        {
            searchfilter = new SearchFilterView(isWatchlistFilterVisible);
            topLayout.Children.Add(searchfilter);
            // Country and currency are fetched only when no COUNTRY value is stored yet in the
            // application properties.
            if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(Constants.COUNTRY))
            {
                Utility.fetchCountry();
                Utility.fetchCurrency();
            }
            searchfilter.listner = this;
            searchfilter.setParentLayout(parentLayout);
            detailPage.detailView.nxtPrvListener = this;
            detailPage.detailView.newDetailPageDelegate = this;
            listView.listener = this;
            listView.VerticalOptions = LayoutOptions.FillAndExpand;
            var layout = new RelativeLayout();
            // The inner layout starts just below topLayout and takes the remaining height; with a
            // parent 800 high and a top bar 120 high, it gets 680.
            parentLayout.Children.Add(layout,
                   null,
                   Constraint.RelativeToView(topLayout, (parent, sibling) => { return topLayout.Height; }),
                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                Constraint.RelativeToParent((parent) => { return parent.Height - topLayout.Height; }));
            layout.Children.Add(listView, Constraint.RelativeToParent((parent) => { return 0; }),
           Constraint.RelativeToParent((parent) => { return 0; }),
            Constraint.RelativeToParent((parent) => { return parent.Width; }),
            Constraint.RelativeToParent((parent) => { return parent.Height; }));

            // Runs after the listeners and layouts are attached, and only then is the loading
            // indicator hidden.
            searchfilter.loadDefaultFilter();
            searchfilter.makeGlobalSelected();
            this.actIndicator.IsVisible = false;
        }
        public override void onAppearing()
        {
            if (Xamarin.Essentials.DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Phone)
            {
                MainPage.MenuItems.HomeMainPageIcon();
            }
        }
        public void itemSelected(WebModel model, int index)
        {
            // The cast throws InvalidCastException if the list passes anything other than a
            // NewsModel.
            NewsModel mdl = (NewsModel)model;
            Utility.OpenURL(mdl.storyId);
        }
        public string nextButtonPressed(WebModel model)
        {
            // Marks that this selection came from the next and previous buttons rather than from a
            // direct choice.
            selectedManually = false;
            return listView.selectNext(model);
        }
        public string prvButtonPressed(WebModel model)
        {
            selectedManually = false;
            return listView.selectPrevious(model);
        }
        bool selectedManually = true;
        void setNewsUrl(string url, string requestType, string requestString = null)
        {
            // The url and requestString are set before the reset and fetch, so the forced fetch
            // uses the new request.
            listView.url = url;
            listView.requestString = requestString;

            listView.resetUpdateTimes(requestType);
            listView.fetchData(true);
        }
        public void FilterSearch(string url, string requestType, string requestString = null)
        {
            setNewsUrl(url, requestType, requestString);
        }
        /// <summary>
        /// Required by the filter listener; nothing happens here.
        /// </summary>
        public void HideAndShowSearch(bool flag)
        {
        }
        public void detailViewNavigationPage(InstrumentModel item, string companyname, bool flag)
        {
            _listener.newsDetailNavigationPage(item, companyname, flag);
        }
    }
}

/*
 * Shows a list of WebModel items in a table view that fills its parent layout, and tracks which
 * item is selected. The table calls back into OnItemSelected, which scrolls to and highlights the
 * item on tablets and hands it, with its index, to the external listener. selectPrevious and
 * selectNext step from a given item to its neighbour, select it through that same callback, and
 * return a string telling the caller which navigation control to hide. Retry and refresh both go
 * to fetchData, which subclasses override to load data.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace ProTrade
{
    public partial class NewsListView : WidgetView, HSTableViewListener<WebModel>
    {
        protected ObservableCollection<WebModel> dataList;
        protected HSTableView<WebModel, TwoLabelCellView> hsTableView;
        /// <summary>
        /// Last item passed on to the listener, kept so its tablet highlight can be cleared when
        /// another item is chosen.
        /// </summary>
        private WebModel selectedItem;

        public string url { get; set; }
        public ListViewListener listener { get; set; }

        private StackLayout listViewContainer;
        public StackLayout listView
        {
            get { return listViewContainer; }
        }

        public ActivityIndicator activityIndicator
        {
            get { return actIndicator; }
        }

        public StackLayout stacklayoutBottom
        {
            get { return stackloaderbottom; }
        }

        public StackLayout stackNodataView {
            get { return nodataView; }
        }

        public StackLayout stackNoServerdataView
        {
            get { return noserverDataView; }
        }

        public void threeLabelCellView()
        {
            
        }
        public NewsListView()
        {
            InitializeComponent();

            hsTableView = new HSTableView<WebModel, TwoLabelCellView>(ListViewCachingStrategy.RecycleElement);
            // Registering this view routes the table's selection, retry and refresh callbacks to
            // OnItemSelected, OnRetryButtonClicked and OnTableRefreshSelected below.
            hsTableView.listener = this;
            hsTableView.SetSelectionHighLight(true);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSeparatorColor(Color.FromHex("#2E2E2E"));
            hsTableView.SetHasUnevenRows(true);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            hsTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            hsTableView.SetRetryButtonText("Try Again");
            hsTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            listViewContainer = new StackLayout();
            listViewContainer.Children.Add(hsTableView);
            // The container is pinned to the parent's position and size, so the list fills the
            // whole relative layout.
            relativeLayout.Children.Add(listViewContainer, Constraint.RelativeToParent(parent => parent.X), Constraint.RelativeToParent(parent => parent.Y), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Height));
        }

        public void loadDataHSTable(ObservableCollection<WebModel> dataList)
        {
            // Hands the collection straight to the table view, which renders it.
            hsTableView.LoadData(dataList);
        }

        /// <summary>
        /// Example: for a model at index 3, id becomes 2, so item 2 is selected and "show" is
        /// returned. At index 1 it selects item 0 and returns "hide prev" because nothing lies
        /// before it. At index 0 it selects nothing.
        /// </summary>
        public string selectPrevious(WebModel model)
        {
            var id = select(model);
            id--;
            if (id < 0)
            {
                return "hide prev";
            }
            else if (id == 0)
            {
                // The table's listener is this view, so this call runs OnItemSelected for the new
                // item.
                hsTableView.listener.OnItemSelected(id, dataList[id]);
                return "hide prev";
            }
            else if (id >= dataList.Count)
            {
                return "hide next";
            }
            else
            {
                hsTableView.listener.OnItemSelected(id, dataList[id]);
                return "show";
            }
        }

        /// <summary>
        /// Example with five items: a model at index 3 gives id 4, which selects the last item and
        /// returns "show". A model at index 4 gives id 5, which is past the end, so nothing is
        /// selected and "hide next" is returned.
        /// </summary>
        public string selectNext(WebModel model)
        {
            var id = select(model);
            id++;
            if (id < 0)
            {
                return "hide prev";
            }
            else if (id == 0)
            {
                hsTableView.listener.OnItemSelected(id, dataList[id]);
                return "hide prev";
            }
            else if (id >= dataList.Count)
            {
                return "hide next";
            }
            else
            {
                hsTableView.listener.OnItemSelected(id, dataList[id]);
                return "show";
            }
        }

        /// <summary>
        /// Linear search comparing with ==. It returns the first matching index, or 0 when the
        /// model is absent, so callers cannot tell a missing model from a match at index 0.
        /// </summary>
        private int select(WebModel model)
        {
            int size = dataList.Count;
            int i = 0;
            for (int j = 0; j < size; j++)
            {
                WebModel q = dataList[j];
                if (model == q)
                {
                    i = j;
                    break;
                }
            }

            Log.print("sel : " + i);

            return i;
        }

        private void response(JObject jobject)
        {
  
   
        }

        public virtual void fetchData(bool selected = true)
        {

        }

        public virtual void SetScripModel(ScripModel scripModel)
        {

        }

        public void stopLoader()
        {
  
        }

        public void OnItemSelected(int selectedItemIndex, WebModel item)
        {
            // On tablets the chosen item is scrolled to the centre, posted to the main thread so
            // the scroll runs on the UI thread.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                if (dataList.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() => {
                        if (item != null)
                        {
                            hsTableView.scrollToPosition(item, ScrollToPosition.Center, true);
                        }
                    });
                }
            }

            // Without an external listener, nothing is highlighted, forwarded or remembered.
            if (listener != null)
            {
                if (selectedItem != null)
                {
                    if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                    {
                        selectedItem.SetColors(false);
                    }
                }

                if (item != null)
                {
                    // The index is recomputed by search rather than taken from selectedItemIndex.
                    var selectedIndex = select(item);
                    listener.itemSelected(item, selectedIndex);
                    if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                    {
                        item.SetColors(true);
                    }
                    selectedItem = item;
                }

                // On phones the table's own highlight is switched off once a selection has been
                // forwarded.
                if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                {
                    hsTableView.SetSelectionHighLight(false);
                }
            }
        }

        public void OnRetryButtonClicked()
        {
            // Both retry and refresh call fetchData with its default argument, true.
            fetchData();
        }

        public void OnTableRefreshSelected()
        {
            fetchData();
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}

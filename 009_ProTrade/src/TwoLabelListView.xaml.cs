/*
 * Shows WebModel rows in an HSTableView of TwoLabelCellView cells, placed so it fills a relative
 * layout, and registers itself as the table's listener so that row taps arrive in OnItemSelected.
 * OnItemSelected scrolls and recolors rows on tablets, then passes the item and its position to an
 * outside listener. selectPrevious and selectNext find the current model, step one row, select the
 * neighbour through that same path, and return a string telling the caller which navigation
 * control to hide. OnItemAppearing calls the virtual reachedTop and reachedBottom hooks so
 * subclasses can page in more rows. The dataList field is the shared state that selection, paging
 * and getDataCount read.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class TwoLabelListView : WidgetView , HSTableViewListener<WebModel>
    {
        /// <summary>
        /// Position lookups, the paging test and getDataCount all read this collection, so rows
        /// missing here cannot be found or counted.
        /// </summary>
        protected ObservableCollection<WebModel> dataList = new ObservableCollection<WebModel>();
        protected HSTableView<WebModel, TwoLabelCellView> hsTableView;
        public string url { get; set; }
        /// <summary>
        /// Remembers the last item chosen so that, on tablets, its highlight colors can be cleared
        /// when another row is picked.
        /// </summary>
        WebModel selectedItem = null;
        /// <summary>
        /// Receives each selected item with its index; while it is null, OnItemSelected only
        /// scrolls.
        /// </summary>
        public TwoLabelListViewListener listener { get; set; }
        private StackLayout listViewContainer;

        public StackLayout listView
        {
            get => listViewContainer;
        }
        public ActivityIndicator activityIndicator { get => actIndicator; }

        public StackLayout stacklayoutBottom { get => stackloaderbottom; }

        public StackLayout stackNodataView { get => nodataView; }

        public StackLayout stackNoServerdataView { get => noserverDataView; }

        public void threeLabelCellView()
        {

        }
        public TwoLabelListView()
        {

            InitializeComponent();
            hsTableView = new HSTableView<WebModel, TwoLabelCellView>(ListViewCachingStrategy.RecycleElement);
            // Selections made in the table come back to this view's OnItemSelected.
            hsTableView.listener = this;
            hsTableView.SetSelectionHighLight(true);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSeparatorColor(Color.White);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetHasUnevenRows(true);
            hsTableView.SetRetryButtonText("Try Again");
            listViewContainer = new StackLayout();
            listViewContainer.Children.Add(hsTableView);
            // All four constraints copy the parent's values, so the container takes the layout's
            // full position and size.
            relativeLayout.Children.Add(listViewContainer,
                        Constraint.RelativeToParent((parent) =>
                        {
                            return parent.X;
                        }),
                      Constraint.RelativeToParent((parent) =>
                      {
                          return parent.Y;
                      }),
                      Constraint.RelativeToParent((parent) =>
                      {
                          return parent.Width;
                      }),
                      Constraint.RelativeToParent((parent) =>
                      {
                          return parent.Height;
                      })
                );

            hsTableView.setOnItemAppearing(OnItemAppearing);
        }

        public void loadDataHSTable(ObservableCollection<WebModel> dataList)
        {
            // The parameter hides the dataList field, so the list goes only to the table and the
            // field is left as it is.
            hsTableView.LoadData(dataList);

        }

        /// <summary>
        /// Trace: model at 3 becomes 2, which is selected, returning "show"; model at 1 becomes 0,
        /// which selects the first row and returns "hide prev"; model at 0 becomes -1, which
        /// returns "hide prev" with no selection.
        /// </summary>
        public string selectPrevious(WebModel model)
        {
            int index = select(model);
            index--;
            if (index < 0)
            {
                return "hide prev";
            }
            else if (index == 0)
            {
                // hsTableView.listener is this view, so the neighbour goes through OnItemSelected
                // like a tap.
                hsTableView.listener.OnItemSelected(index, dataList[index]);
                return "hide prev";
            }
            else if (index >= dataList.Count)
            {
                return "hide next";
            }
            else
            {
                hsTableView.listener.OnItemSelected(index, dataList[index]);
                return "show";
            }
        }

        /// <summary>
        /// Trace with 5 rows: model at 2 becomes 3, returning "show"; model at 3 selects the last
        /// row and still returns "show"; model at 4 becomes 5, which returns "hide next" without
        /// selecting. An empty list gives 1, which also returns "hide next".
        /// </summary>
        public string selectNext(WebModel model)
        {
            int index = select(model);
            index++;
            if (index < 0)
            {
                return "hide prev";
            }
            else if (index == 0)
            {
                hsTableView.listener.OnItemSelected(index, dataList[index]);
                return "hide prev";
            }
            else if (index >= dataList.Count)
            {
                return "hide next";
            }
            else
            {
                hsTableView.listener.OnItemSelected(index, dataList[index]);
                return "show";
            }
        }

        /// <summary>
        /// Linear search using ==. An item that is not found gives 0, the same as the first row.
        /// </summary>
        private int select(WebModel model)
        {
            int count = dataList.Count;
            int position = 0;
            for (int i = 0; i < count; i++)
            {
                WebModel element = dataList[i];
                if (model == element)
                {
                    position = i;
                    break;
                }
            }

            Log.print("sel : " + position);
            return position;
        }

        private void response(JObject jobject)
        {

        }



        void OnItemAppearing(object Sender, ItemVisibilityEventArgs e)
        {
            WebModel item = (WebModel)e.Item;
            // A count that is a multiple of 20 is read as a full page, so reaching either end asks
            // for more. With 40 rows, showing row 0 or row 39 fires a load; with 37 rows neither
            // does. An empty list has count 0, which passes the modulo test, so it is skipped
            // before any row is read.
            if (dataList.Count > 0 && dataList.Count % 20 == 0 && dataList[0] == item)
            {
                reachedTop();
            }
            else if (dataList.Count > 0 && dataList.Count % 20 == 0 && dataList[dataList.Count - 1] == item)
            {
                reachedBottom();
            }
        }

        /// <summary>
        /// Base hooks only log, and subclasses override them to load more rows.
        /// </summary>
        public virtual void reachedTop()
        {
            Log.print("Reached Top");
        }

        public virtual void reachedBottom()
        {
            Log.print("Reached Bottom");
        }

        public int getDataCount()
        {
            return dataList.Count;
        }

        /// <summary>
        /// Left empty here for subclasses to override.
        /// </summary>
        public virtual void fetchData(bool selected = true)
        {

        }

        /// <summary>
        /// Calls DisableRefresh on the table once loading has finished.
        /// </summary>
        public void stopLoader()
        {
            hsTableView.DisableRefresh();

        }

        public void OnItemSelected(int selectedItemIndex, WebModel item)
        {
            // On tablets the chosen row is scrolled to the centre, with animation.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet && dataList.Count > 0 && item != null)
            {
                hsTableView.scrollToPosition(item, ScrollToPosition.Center, true);
            }

            if (listener != null)
            {
                // The old item's colors are reset before the new item is colored.
                if (selectedItem != null && DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    selectedItem.SetColors(false);
                }
                if (item != null)
                {
                    // The index is found again by searching dataList, not taken from
                    // selectedItemIndex.
                    int index = select(item);
                    listener.itemSelected(item, index);
                    if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                    {
                        item.SetColors(true);
                    }
                    selectedItem = item;
                }
                // On phones the selection highlight is turned off after the first selection that
                // reaches the listener.
                if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                    hsTableView.SetSelectionHighLight(false);
            }
        }
        /// <summary>
        /// Retry, refresh and scroll events from the table have no effect in this view.
        /// </summary>
        public void OnRetryButtonClicked()
        {
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}

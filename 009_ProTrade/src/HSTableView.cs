/*
 * A list of rows of model T1, each drawn by a new cell of type T2, with a no-data label, an info
 * label and a retry button in place of the rows when there is nothing to show. LoadData shows a
 * collection (null means the load failed and offers the retry button); LoadModel shows one model
 * as rows of title and value, one row per cell configuration. Taps, retry, pull to refresh and
 * scrolling go to the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class HSTableView<T1, T2> : ContentView, ScrollDelegate
    {
        public HSTableViewListener<T1> listener;

        protected readonly HSListView listView;
        private readonly Label noDataLabel;
        protected readonly Label infoLabel;
        private readonly Button retryButton;
        private bool selectionHighLight = true;
        private bool scrollingDelegate;

        public HSTableView() : this(ListViewCachingStrategy.RetainElement)
        {
        }

        public HSTableView(ListViewCachingStrategy cachingStrategy)
        {
            listView = new HSListView(cachingStrategy)
            {
                ItemTemplate = new DataTemplate(CreateCell),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RefreshCommand = new Command(OnRefresh)
            };
            listView.ItemTapped += OnItemTapped;
            listView.Scrolled += (sender, e) => listView.getScrolledPoition(e.ScrollX, e.ScrollY);

            noDataLabel = new Label { Text = "No Data", IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.CenterAndExpand };
            infoLabel = new Label { IsVisible = false, HorizontalOptions = LayoutOptions.Center };
            retryButton = new Button { Text = "Retry", IsVisible = false, HorizontalOptions = LayoutOptions.Center };
            retryButton.Clicked += (sender, e) => listener?.OnRetryButtonClicked();

            var emptyLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand, Children = { noDataLabel, infoLabel, retryButton } };
            var grid = new Grid { RowSpacing = 0 };
            grid.Children.Add(listView);
            grid.Children.Add(emptyLayout);
            Content = grid;
        }

        public void LoadData(IEnumerable<T1> data)
        {
            listView.IsRefreshing = false;
            if (listView.ItemsSource is INotifyCollectionChanged bound)
            {
                bound.CollectionChanged -= OnItemsChanged;
            }
            IList items = data == null ? null : data as IList ?? data.ToList();
            listView.ItemsSource = items;
            ShowRows(items);
            listView.CallTableViewDataLoaded(items);
            if (items is INotifyCollectionChanged changing)
            {
                changing.CollectionChanged += OnItemsChanged;
            }
        }

        private void ShowRows(IList items)
        {
            bool empty = items == null || items.Count == 0;
            noDataLabel.IsVisible = empty;
            retryButton.IsVisible = items == null;
            infoLabel.IsVisible = items == null && !string.IsNullOrEmpty(infoLabel.Text);
            listView.IsVisible = !empty;
        }

        // A collection bound once and then filled or emptied in place shows its rows or the no-data label as it goes.
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowRows((IList)sender);
        }

        /// <summary>
        /// One row per configuration, each showing its titles and the model's properties they name.
        /// callback runs for each row whose configuration asks for it (DoCallback), after the row is
        /// filled. multiColumn also fills the second and third title/value pairs.
        /// </summary>
        public void LoadModel(T1 model, List<HSTableCellConfigModel> configs, bool multiColumn = false, Action<HSTModelBaseCell, HSTableCellConfigModel, object> callback = null)
        {
            var rows = new List<HSTModelRow>();
            foreach (HSTableCellConfigModel config in configs ?? new List<HSTableCellConfigModel>())
            {
                rows.Add(new HSTModelRow(model, config, multiColumn, callback));
            }
            listView.IsRefreshing = false;
            listView.ItemsSource = rows;
            noDataLabel.IsVisible = rows.Count == 0;
            retryButton.IsVisible = false;
            listView.IsVisible = rows.Count > 0;
        }

        protected virtual object CreateCell()
        {
            return Activator.CreateInstance(typeof(T2));
        }

        protected virtual void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!selectionHighLight)
            {
                listView.SelectedItem = null;
            }
            if (e.Item is T1 item)
            {
                listener?.OnItemSelected(IndexOf(e.Item), item);
            }
        }

        protected int IndexOf(object item)
        {
            IList items = listView.ItemsSource as IList;
            return items == null ? -1 : items.IndexOf(item);
        }

        private void OnRefresh()
        {
            if (listener != null)
            {
                listener.OnTableRefreshSelected();
            }
            else
            {
                listView.IsRefreshing = false;
            }
        }

        public void setScrollPositions(double xPosition, double yPosition)
        {
            if (scrollingDelegate)
            {
                listener?.ScrollToIndex(xPosition, yPosition);
            }
        }

        public void EnableSrollingDelegate(bool enable)
        {
            scrollingDelegate = enable;
            listView.sDelegate = enable ? this : null;
        }

        public void setOnItemAppearing(EventHandler<ItemVisibilityEventArgs> handler)
        {
            listView.ItemAppearing += handler;
        }

        public void scrollToPosition(object item, ScrollToPosition position, bool animated)
        {
            listView.ScrollTo(item, position, animated);
        }

        public void DisableRefresh()
        {
            listView.IsPullToRefreshEnabled = false;
        }

        public void EnableRefresh()
        {
            listView.IsPullToRefreshEnabled = true;
        }

        public void SetSelectionHighLight(bool highLight)
        {
            selectionHighLight = highLight;
        }

        public void SetSeparatorVisibility(SeparatorVisibility visibility)
        {
            listView.SeparatorVisibility = visibility;
        }

        public void SetSeparatorColor(Color color)
        {
            listView.SeparatorColor = color;
        }

        public void SetBackGroundColor(Color color)
        {
            listView.BackgroundColor = color;
        }

        public void SetHasUnevenRows(bool hasUnevenRows)
        {
            listView.HasUnevenRows = hasUnevenRows;
        }

        public void SetRowHeight(int rowHeight)
        {
            listView.RowHeight = rowHeight;
        }

        public void SetNoDataLabelText(string text)
        {
            noDataLabel.Text = text;
        }

        public void SetNoDataLabelStyle(Style style)
        {
            noDataLabel.Style = style;
        }

        public void SetInfoLabelText(string text)
        {
            infoLabel.Text = text;
            infoLabel.IsVisible = !string.IsNullOrEmpty(text);
        }

        public void SetInfoLabelStyle(Style style)
        {
            infoLabel.Style = style;
        }

        public void SetRetryButtonText(string text)
        {
            retryButton.Text = text;
        }

        public void SetRetryButtonStyle(Style style)
        {
            retryButton.Style = style;
        }

        public void ClearCellBinding()
        {
            listView.ClearCellBinding();
        }

        public void AttachCellBinding()
        {
            listView.AttachCellBinding();
        }
    }
}

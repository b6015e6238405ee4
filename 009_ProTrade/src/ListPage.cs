/*
 * Builds a page that shows a list view and passes the user's choices on to a detail page,
 * registering itself as the listener of both. The constructor wires the list, starts the first
 * fetch, and for the "REPORTS" title adds a search bar and, when report options are enabled, a
 * two-segment filter that switches the list's url between the global and watchlist report feeds. A
 * search swaps in a search url, and the clear button restores the feed of the last chosen segment
 * through the shared isWl flag. Next/previous presses in the detail view clear selectedManually,
 * so the selection they cause refreshes the detail data without opening the detail page again.
 */
using System;
using Xamarin.Forms;
using ProTrade;
using Xamarin.Forms.Shapes;

namespace ProTrade
{
    public class ListPage : TRKDContentPage, TwoLabelListViewListener, NextPrvListener
    {

        /// <summary>
        /// Each model chosen in the list is pushed into this page's detailView by itemSelected, and
        /// that view's next/previous presses come back to this page.
        /// </summary>
        DetailPage detailPage;
        TwoLabelListView listView;
        public ReportDetailListner reportlistener { get; set; }
        public ListPage(TwoLabelListView listView, DetailPage page, string pageTitle, bool isReportOptionsVisible = true)
        {
            var content = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ParentLayoutColor"]
            };
            this.listView = listView;
            detailPage = page;
            isReportOptionsAvailable = isReportOptionsVisible;
            // Registering here lets the detail view ask this page to move the list selection
            // through nextButtonPressed and prvButtonPressed.
            detailPage.detailView.nxtPrvListener = this;
            showLogoutOnBackPress = true;
            listView.listener = this;
            // The first fetch uses whatever url the list view was created with, because the
            // constructor sets no url before this call.
            listView.fetchData(true);
            listView.HorizontalOptions = LayoutOptions.FillAndExpand;
            listView.VerticalOptions = LayoutOptions.FillAndExpand;
            StackLayout src = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["SearchLayoutColor"],
                Spacing = 0,
                HeightRequest = 50
            };
            var searchentry = new SearchEntry
            {
                BackgroundColor = (Color)Application.Current.Resources["SearchBGColor"],
                Placeholder = "Search",
                PlaceholderColor = (Color)Application.Current.Resources["ReportSearchPlacHolColor"],
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var clrbtn = new FontLabel
            {
                BackgroundColor = (Color)Application.Current.Resources["ClearBtnBGColor"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 35,
                TextColor = Color.White,
                IsVisible = false
            };
            // Android listens to the entry's SearchPressed event and other platforms to Completed.
            // Both build the same search url and show the clear button, but only the Android
            // branch also unfocuses the entry and sets the clear button's font size.
            if (Device.OS == TargetPlatform.Android)
            {
                searchentry.SearchPressed += () =>
                {
                    clrbtn.FontSize = 20;
                    searchentry.Unfocus();
                    string txt = searchentry.Text;
                    // An empty or null query keeps the current list and leaves the clear button
                    // hidden.
                    if (!string.IsNullOrEmpty(txt))
                    {
                        // The text is escaped before it is appended to the search url.
                        listView.url = ServerUrl.REPORTS_SEARCH_URL + Uri.EscapeDataString(txt);
                        listView.fetchData(true);
                        clrbtn.IsVisible = true;
                    }
                };
            }
            else
            {
                searchentry.Completed += (s, e) =>
                {
                    string txt = searchentry.Text;
                    if (!string.IsNullOrEmpty(txt))
                    {
                        listView.url = ServerUrl.REPORTS_SEARCH_URL + Uri.EscapeDataString(txt);
                        listView.fetchData(true);
                        clrbtn.IsVisible = true;
                    }
                };
            }
            var tapGestureRecognizerReportSearchCloseImage = new CustomTapGestureRecognizer();
            // Clearing returns to the list of the segment selected before the search.
            tapGestureRecognizerReportSearchCloseImage.Tapped += (s, e) =>
            {
                searchentry.Text = "";
                clrbtn.IsVisible = false;
                // isWl picks the feed to restore: false (its initial value, or segment 0) gives
                // REPORTS_URL, and true (segment 1) gives REPORTS_FOR_WATCHLIST. Without the
                // segment control, isWl stays false.
                listView.url = isWl ? ServerUrl.REPORTS_FOR_WATCHLIST : ServerUrl.REPORTS_URL;
                listView.fetchData(true);
            };
            clrbtn.GestureRecognizers.Add(tapGestureRecognizerReportSearchCloseImage.TapGestureRecognizer);
            var searchLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The entry fills the whole search layout, and the clear button is added after it, so
            // it sits over the entry's right end.
            searchLayout.Children.Add
                (
                    searchentry, Constraint.RelativeToParent((parent) =>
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
                Constraint.RelativeToParent((parent) => { return parent.Height; })
                );
            // The clear button's x is width - 50, its width is 50, its top is 10 below the
            // parent's Y and its height is height - 20. On a 360 by 50 layout at Y 0, it spans x
            // 310 to 360 and y 10 to 40.
            searchLayout.Children.Add
                (
                clrbtn, Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width - 50;
                }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Y + 10;

                    }
                        ), Constraint.RelativeToParent((parent) =>
                        {
                            return 50;

                        }), Constraint.RelativeToParent((parent) =>
                        {
                            return parent.Height - 20;

                        })
                );
            src.Children.Add(searchLayout);
            var control = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            // The clear label shows the close glyph from the shared FontIcon instance instead of
            // text.
            FontIcon fontIcon = FontIcon.getInstance();
            fontIcon.setIcon(clrbtn, FontIcon.CLOSE);

            // Only a page titled exactly "REPORTS" gets the search bar and the optional filter;
            // any other title shows just the list view.
            if (pageTitle == "REPORTS")
            {
                if (isReportOptionsAvailable)
                {
                    var filterGrid = new Grid()
                    {
                        RowDefinitions = {
                        new RowDefinition() { Height = UIConstants.filterHeight}
                    },
                        ColumnDefinitions = {
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star)}
                    },
                        ColumnSpacing = 2,
                        BackgroundColor = (Color)Application.Current.Resources["GridLayoutColor"],
                    };
                    var segments = new SegmentControl();
                    segments.Padding = new Thickness(0, 0, 0, 0);
                    segments.HorizontalOptions = LayoutOptions.FillAndExpand;
                    segments.VerticalOptions = LayoutOptions.FillAndExpand;

                    segments.AddSegment("GLOBAL");
                    segments.AddSegment("WATCHLIST");

                    // Index 0 selects the global feed and index 1 the watchlist feed. Each change
                    // records isWl for the clear handler and refetches; any other index does
                    // nothing.
                    segments.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                    {
                        switch (segmentIndex)
                        {
                            case 0:
                                isWl = false;
                                listView.url = ServerUrl.REPORTS_URL;
                                listView.fetchData(true);
                                break;
                            case 1:
                                isWl = true;
                                listView.url = ServerUrl.REPORTS_FOR_WATCHLIST;
                                listView.fetchData(true);
                                break;
                        }
                    };
                    filterGrid.Children.Add(segments);
                    // GLOBAL starts selected, which matches isWl's initial false.
                    segments.SelectedSegment = 0;
                    control.Children.Add(filterGrid);
                }
                control.BackgroundColor = (Color)Application.Current.Resources["ParentLayoutColor"];
                control.Children.Add(src);
            }
            control.Children.Add(listView);
            Content = control;
        }

        public override void onAppearing()
        {
        }
        /// <summary>
        /// isWl is written by the segment handler and read by the clear handler, so a cleared
        /// search returns to the feed of the last chosen segment.
        /// </summary>
        bool isWl , isGlobal, isReportOptionsAvailable;
        /// <summary>
        /// True means the next itemSelected comes from a tap in the list; the next and previous
        /// handlers set it false before they move the selection.
        /// </summary>
        bool selectedManually = true;

        /// <summary>
        /// On a manual pick it opens the detail page through reportlistener. On a pick caused by
        /// next or previous it only resets the flag to true, so the detail page already on screen
        /// is reused. Either way the detail view then receives the model.
        /// </summary>
        public void itemSelected(WebModel model, int index)
        {

            if (selectedManually)
                reportlistener.OpenReportDetailPage(detailPage);
            else
                selectedManually = true;
            detailPage.detailView.setData(model);
        }

        /// <summary>
        /// The flag is cleared before the list selects the next item, so any itemSelected call this
        /// causes updates the shown detail page instead of opening it again. The list view's string
        /// result goes back to the detail view.
        /// </summary>
        public string nextButtonPressed(WebModel model)
        {
            selectedManually = false;
            return listView.selectNext(model);
        }

        /// <summary>
        /// The mirror of nextButtonPressed: it clears the flag the same way, then moves the
        /// selection back one item through the list view.
        /// </summary>
        public string prvButtonPressed(WebModel model)
        {
            selectedManually = false;
            return listView.selectPrevious(model);
        }
    }
}

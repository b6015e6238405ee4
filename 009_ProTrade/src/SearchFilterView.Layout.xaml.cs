/*
 * Builds the search filter widget's layout in code as one vertical stack: a filter row with a
 * segment control and add/close buttons, a search row with a horizontally scrolling grid, entry
 * and action buttons, then a hidden options row. Colors and the filter row height come from
 * dynamic resources, so they follow resource changes.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class SearchFilterView : WidgetView
    {
        private StackLayout filterView;
        private StackLayout filterStack;
        private SegmentControl filterBtnSegment;
        private FontButton addFilterBtn;
        private FontButton closeFilterBtn;
        private BoxView newsFilterSeparator;
        private StackLayout newsFilterView;
        private ScrollView filterSearchScrollView;
        private Grid filterGridView;
        private StackLayout ButtonsLayout;
        private BottomLineEntry defaultEntry;
        private BoxView searchSeperator;
        private FontButton searchBtn;
        private BoxView saveSeperator;
        private FontButton saveBtn;
        private BoxView deleteSeperator;
        private FontButton deleteBtn;
        private BoxView saveAsSeperator;
        private FontButton saveAsBtn;
        private BoxView editSeperator;
        private FontButton editBtn;
        private BoxView closeSeperator;
        private FontButton closeEdit;
        /// <summary>
        /// Hidden at start; its buttons share the save, delete and save-as click handlers with the
        /// search row.
        /// </summary>
        private StackLayout optionsLayout;
        private FontButton saveBtn2;
        private FontButton deleteBtn2;
        private FontButton saveAsBtn2;
        private FontButton closeOptionsBtn;
        private BoxView optionsFilterSeparator;

        /// <summary>
        /// Every field stays null until this runs, and it ends by making the stack the view's
        /// Content.
        /// </summary>
        private void InitializeComponent()
        {
            StackLayout root = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            root.SetDynamicResource(VisualElement.BackgroundColorProperty, "NewsFilterBG");

            #region Filter row
            filterView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            filterView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            filterView.SetDynamicResource(VisualElement.HeightRequestProperty, "filterHeight");

            filterStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            filterStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            filterBtnSegment = new SegmentControl
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            filterStack.Children.Add(filterBtnSegment);
            filterView.Children.Add(filterStack);

            addFilterBtn = new FontButton
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40,
                FontSize = 18
            };
            addFilterBtn.Clicked += OpenNewsFilterView;
            addFilterBtn.SetDynamicResource(Button.TextColorProperty, "Dark_Secondary_Text");
            addFilterBtn.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            filterView.Children.Add(addFilterBtn);

            closeFilterBtn = new FontButton
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40,
                IsVisible = false,
                FontSize = 18
            };
            closeFilterBtn.Clicked += CloseNewsFilterView;
            closeFilterBtn.SetDynamicResource(Button.TextColorProperty, "Dark_Secondary_Text");
            closeFilterBtn.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            filterView.Children.Add(closeFilterBtn);

            root.Children.Add(filterView);
            #endregion

            newsFilterSeparator = new BoxView
            {
                HeightRequest = 1
            };
            newsFilterSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            root.Children.Add(newsFilterSeparator);

            #region Search row
            newsFilterView = new StackLayout
            {
                Spacing = 10,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 44
            };
            newsFilterView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            filterSearchScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };
            filterSearchScrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            filterGridView = new Grid
            {
                VerticalOptions = LayoutOptions.Fill
            };
            filterSearchScrollView.Content = filterGridView;
            newsFilterView.Children.Add(filterSearchScrollView);

            ButtonsLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0
            };

            defaultEntry = new BottomLineEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = "Search",
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 120,
                HeightRequest = 40
            };
            defaultEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "NewsFilterEntryBG");
            defaultEntry.SetDynamicResource(Entry.TextColorProperty, "NewsFilterEntryTextColor");
            defaultEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "NewsFilterPlaceholderColor");
            ButtonsLayout.Children.Add(defaultEntry);

            searchSeperator = new BoxView
            {
                WidthRequest = 1
            };
            searchSeperator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Light_Secondary_Text");
            ButtonsLayout.Children.Add(searchSeperator);

            searchBtn = new FontButton
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                FontSize = 20
            };
            searchBtn.Clicked += onSerachClicked;
            searchBtn.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            ButtonsLayout.Children.Add(searchBtn);

            saveSeperator = new BoxView
            {
                WidthRequest = 1,
                IsVisible = false
            };
            saveSeperator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Light_Secondary_Text");
            ButtonsLayout.Children.Add(saveSeperator);

            saveBtn = new FontButton
            {
                ClassId = "Save",
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                IsVisible = false,
                FontSize = 20
            };
            saveBtn.Clicked += onSaveClicked;
            saveBtn.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            ButtonsLayout.Children.Add(saveBtn);

            deleteSeperator = new BoxView
            {
                WidthRequest = 1,
                IsVisible = false
            };
            deleteSeperator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Light_Secondary_Text");
            ButtonsLayout.Children.Add(deleteSeperator);

            deleteBtn = new FontButton
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false,
                FontSize = 20
            };
            deleteBtn.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            deleteBtn.Clicked += onDeleteClicked;
            ButtonsLayout.Children.Add(deleteBtn);

            saveAsSeperator = new BoxView
            {
                WidthRequest = 1,
                IsVisible = false
            };
            saveAsSeperator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Light_Secondary_Text");
            ButtonsLayout.Children.Add(saveAsSeperator);

            saveAsBtn = new FontButton
            {
                ClassId = "SaveAs",
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 20,
                IsVisible = false
            };
            saveAsBtn.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            saveAsBtn.Clicked += onSaveClicked;
            ButtonsLayout.Children.Add(saveAsBtn);

            editSeperator = new BoxView
            {
                WidthRequest = 1,
                IsVisible = false
            };
            editSeperator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Light_Secondary_Text");
            ButtonsLayout.Children.Add(editSeperator);

            editBtn = new FontButton
            {
                ClassId = "Edit",
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                IsVisible = false,
                FontSize = 20
            };
            editBtn.Clicked += onEditClicked;
            editBtn.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            ButtonsLayout.Children.Add(editBtn);

            closeSeperator = new BoxView
            {
                WidthRequest = 1,
                IsVisible = false
            };
            closeSeperator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Light_Secondary_Text");
            ButtonsLayout.Children.Add(closeSeperator);

            closeEdit = new FontButton
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                IsVisible = false,
                FontSize = 20
            };
            closeEdit.Clicked += CloseOptionsFilterView;
            closeEdit.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            ButtonsLayout.Children.Add(closeEdit);

            newsFilterView.Children.Add(ButtonsLayout);
            root.Children.Add(newsFilterView);
            #endregion

            #region Options row
            optionsLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                Spacing = 10
            };

            saveBtn2 = new FontButton
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
            saveBtn2.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            saveBtn2.Clicked += onSaveClicked;
            optionsLayout.Children.Add(saveBtn2);

            deleteBtn2 = new FontButton
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
            deleteBtn2.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            deleteBtn2.Clicked += onDeleteClicked;
            optionsLayout.Children.Add(deleteBtn2);

            saveAsBtn2 = new FontButton
            {
                ClassId = "SaveAs",
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
            saveAsBtn2.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            saveAsBtn2.Clicked += onSaveClicked;
            optionsLayout.Children.Add(saveAsBtn2);

            closeOptionsBtn = new FontButton
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            closeOptionsBtn.SetDynamicResource(Button.TextColorProperty, "NewsFilterTextColor");
            closeOptionsBtn.Clicked += CloseOptionsFilterView;
            optionsLayout.Children.Add(closeOptionsBtn);

            root.Children.Add(optionsLayout);
            #endregion

            optionsFilterSeparator = new BoxView
            {
                HeightRequest = 1,
                IsVisible = false
            };
            optionsFilterSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "NewsFilterEntryBG");
            root.Children.Add(optionsFilterSeparator);

            Content = root;
        }
    }
}

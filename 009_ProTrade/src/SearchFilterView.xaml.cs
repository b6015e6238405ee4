/*
 * A news search bar for selecting and building news filters. A segmented control offers Global, an
 * optional Watchlist segment, and one segment per saved filter fetched from the server. Typing
 * three or more characters filters a topic list, loaded at construction, into a drop-down. Picking
 * a topic, or completing the entry, appends a NewsFilterView chip as a new grid column, and each
 * chip carries an AND/OR/NOT operator picked from the same drop-down. Search, save and delete turn
 * the chips into NewsSearchModel lists sent through NetworkManager, and server replies reach the
 * UI on the main thread. The handlers dereference dropDownView and listner, so setParentLayout
 * must be called and listner set before the user interacts.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static ProTrade.Constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class SearchFilterView : WidgetView, NewsFilterDelegate, ItemListener, EntryPopUpDelegate
	{
        private Button selectedFilterBtn;
        /// <summary>
        /// Saved filters in segment order: entry i sits at segment i + 2 when the watchlist segment
        /// exists, and i + 1 otherwise.
        /// </summary>
        private List<CustomNewsFilterModel> customNewsFilterModelList;
        public NewsMobilePage mobilefilter;
        public NewsFilterListner listner;
        private string url { get; set; }
        /// <summary>
        /// The saved filter whose chips are loaded. Null means the chips are unsaved, so Save asks
        /// for a name instead of editing.
        /// </summary>
        CustomNewsFilterModel customNewsFilter;
        private EntryPopup entryPopup;
        private int SEPARATOR_HEIGHT = 1;
        /// <summary>
        /// Horizontal scroll offset captured when the operator menu opens. It is subtracted from
        /// the chip's X so the menu lines up with what is on screen.
        /// </summary>
        private double scrollX;
        /// <summary>
        /// Built by setParentLayout and shared by topic suggestions and the operator menu;
        /// isEntryDropDown tells itemSelected which one is open.
        /// </summary>
        public DropDownView dropDownView;
        public RelativeLayout parent;
        /// <summary>
        /// Operator button that opened the current menu; itemSelected writes the chosen operator
        /// into its text.
        /// </summary>
        private Button andOrBtn;
        private string GLOBAL = "Global";
        private string WATCHLIST = "Watchlist";
        private int FontSize = 12;
        Button button;
        /// <summary>
        /// Segment titles in display order: Global, Watchlist when enabled, then saved filter
        /// names. addButtonSegment rebuilds every segment from this array.
        /// </summary>
        private JArray filterArray = new JArray();
        /// <summary>
        /// True while the drop-down lists topic suggestions, false while it lists operators.
        /// </summary>
        private bool isEntryDropDown = false;
      
        private readonly List<string> OPERATOR_LIST = new List<string> {
                
                "AND",
                "OR",
                "NOT"
            };
        /// <summary>
        /// Parameterless construction includes the Watchlist segment.
        /// </summary>
        public SearchFilterView() : this(true)
        {
                   
        }
        /// <summary>
        /// Stays null until FetchAllTopicResponse succeeds; EntryTextChanged requests it again
        /// while it is null.
        /// </summary>
        List<NewsTopicModel> newsTopicModelList;
        private bool IsSaveAsFilterClicked = false;
        /// <summary>
        /// Text of the lone row shown when no topic matches; itemSelected ignores a pick of this
        /// row.
        /// </summary>
        private const string NO_DATA = "No Data";
        private const string META_DATA_CONST = "MetaDataConstraint";
        private const string FREE_TEXT_CONST = "FreeTextConstraint";


        List<NewsSearchModel> newsSearchModelList;
        public bool isWatchlistFilterEnable;
        /// <summary>
        /// Static, so the value is shared by every instance; selecting segment 0 sets it.
        /// </summary>
        public static bool RSS_FEED = false;

        /// <summary>
        /// Requests topics first so suggestions are ready when typing starts, then builds the fixed
        /// segments before the saved filters arrive from the GET_FILTERS call.
        /// </summary>
        public SearchFilterView(bool iswatchlistFilterEnable)
        {
            InitializeComponent();
            isWatchlistFilterEnable = iswatchlistFilterEnable;
            FetchTopicFromServer();
            HideFilterOptions();
            filterBtnSegment.setSegmentDefaultWidth(120);
            
            filterArray.Add(GLOBAL);
            if (iswatchlistFilterEnable)
            {
                filterArray.Add(WATCHLIST);
            }
            // With isDelete false the name is not read; this only turns filterArray into segments
            // and selects the first.
            addButtonSegment("", false);
                       
            newsSearchModelList = new List<NewsSearchModel>();
            customNewsFilterModelList = new List<CustomNewsFilterModel>();

            FontIcon fontIcon = FontIcon.getInstance();
            fontIcon.setIcon(deleteBtn, FontIcon.DELETE);
            fontIcon.setIcon(saveAsBtn, FontIcon.SAVE_AS);
            fontIcon.setIcon(saveBtn, FontIcon.SAVE);
            fontIcon.setIcon(saveBtn2, FontIcon.SAVE);
            fontIcon.setIcon(deleteBtn2, FontIcon.DELETE);
            fontIcon.setIcon(saveAsBtn2, FontIcon.SAVE_AS);
            fontIcon.setIcon(searchBtn, FontIcon.SEARCH);
            fontIcon.setIcon(closeFilterBtn, FontIcon.CLOSE);
            fontIcon.setIcon(closeOptionsBtn, FontIcon.CLOSE);
            fontIcon.setIcon(editBtn, FontIcon.EDIT);
            fontIcon.setIcon(closeEdit, FontIcon.CLOSE);

            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                defaultEntry.WidthRequest = 200;
                ButtonsLayout.Spacing = 5;
            }
            else
            {
                searchSeperator.IsVisible = false;
                saveSeperator.IsVisible = false;
                deleteSeperator.IsVisible = false;
                saveAsSeperator.IsVisible = false;
                editSeperator.IsVisible = false;
            }

            defaultEntry.Completed += completed;
            defaultEntry.Focused += defaultEntryFocused;
            // Trimmed text shorter than three characters closes suggestions: "ab" closes them,
            // "abc" searches.
            defaultEntry.TextChanged += (sender, e) =>
            {
                string searchText = defaultEntry.Text.Trim();

                if (searchText.Length < 3)
                {
                    CloseDropDown();
                    return;
                }
                // Uses the button row's position and height with the entry's width, so the list
                // appears under the row.
                EntryTextChanged(ButtonsLayout.X, ButtonsLayout.Y, defaultEntry.Width, ButtonsLayout.Height, searchText);
            };
            // The drop-down is placed at fixed coordinates in the parent layout and would not
            // follow the chips, so any scroll closes it.
            filterSearchScrollView.Scrolled += (sender, e) =>
            {
                if (!dropDownView.isHidden())
                {
                    dropDownView.hideDropDown();
                }
            };
            fontIcon.setIcon(addFilterBtn, FontIcon.ADD);
            NetworkManager.GetDataThirdParty(ServerUrl.GET_FILTERS, "", GetAllFilterResponse);
           
            filterBtnSegment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                if (!dropDownView.isHidden())
                {
                    dropDownView.hideDropDown();
                }
                
                // Global and Watchlist each clear the chips and the loaded filter, pick a news
                // URL, and run an unfiltered search at the end of the handler.
                if (segmentIndex == 0)
                {
                    customNewsFilter = null;
                    HideFilterOptions();
                    DeleteAllTopics();
                    RSS_FEED = true;
                    if (RSS_FEED)
                    {
                        url = ServerUrl.GET_BUSINESS_NEWS;
                    }
                    else
                    {
                        url = ServerUrl.NEWS_URL;
                    }
                    
                }else if(segmentIndex == 1 && iswatchlistFilterEnable)
                {
                    customNewsFilter = null;
                    HideFilterOptions();
                    DeleteAllTopics();
                    url = ServerUrl.NEWS_URL_WATCHLIST;
                }
                else
                {
                    // Maps the segment to a saved filter. With Watchlist shown, segment 3 gives 3
                    // - 2 = 1, the second saved filter; without it, segment 1 gives 0.
                    int clickedIndex = (int)segmentIndex - (isWatchlistFilterEnable ? 2 : 1);
                    CustomNewsFilterModel cfilter = customNewsFilterModelList[clickedIndex];

                    if (cfilter != null)
                    {
                        setCustomFilter(cfilter);
                        ShowAndHideAddFilterView(true, false);
                    }
                    // A saved filter runs its own search through setCustomFilter, so the GLOBAL
                    // search below is skipped.
                    return;
                }
                listner.FilterSearch(url, "GLOBAL", null);
            };
        }

        /// <summary>
        /// When isDelete is true, name is a segment index as text, for example "3" removes the
        /// fourth title. Either way every segment is rebuilt and segment 0 is selected.
        /// </summary>
        private void addButtonSegment(string name, bool isDelete = false)
        {
            if (isDelete)
            {
                int removeIndex = int.Parse(name);
                filterArray.RemoveAt(removeIndex);
            }
            string[] segments = filterArray.ToObject<string[]>();
            filterBtnSegment.clearSegments();
            filterBtnSegment.AddSegments(segments, 100);
            filterBtnSegment.SelectedSegment = 0;
        }

        /// <summary>
        /// Leaves edit mode by hiding save, delete and save-as (inline buttons on tablet,
        /// optionsLayout on phone) and showing the edit button. ChangeFilterEditView reads
        /// editBtn.IsVisible, so the visibility must change before it runs.
        /// </summary>
        void CloseOptionsFilterView(object sender, EventArgs e)
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                SetTabletEditOptions(false);
            }
            else
            {
                optionsLayout.IsVisible = false;
            }
            editBtn.IsVisible = true;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                editSeperator.IsVisible = true;
            }
            defaultEntry.IsVisible = false;
            searchBtn.IsVisible = false;
            searchSeperator.IsVisible = false;
            ChangeFilterEditView();
            if (!dropDownView.isHidden())
            {
                dropDownView.hideDropDown();
            }
        }

        /// <summary>
        /// Enters edit mode, the reverse of CloseOptionsFilterView: the action buttons and the
        /// entry appear and editBtn hides, which ChangeFilterEditView reads as edit mode on.
        /// </summary>
        void onEditClicked(object sender, EventArgs e)
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                SetTabletEditOptions(true);
            }
            else
            {
                optionsLayout.IsVisible = true;
            }
            editBtn.IsVisible = false;
            editSeperator.IsVisible = false;

            defaultEntry.IsVisible = true;
            searchBtn.IsVisible = true;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                searchSeperator.IsVisible = true;
            }
            ChangeFilterEditView();
        }

        /// <summary>
        /// On tablet the actions are inline buttons, each with a separator; phones show them in
        /// optionsLayout instead.
        /// </summary>
        public void SetTabletEditOptions(bool isVisible)
        {
            saveBtn.IsVisible = isVisible;
            saveSeperator.IsVisible = isVisible;
            deleteBtn.IsVisible = isVisible;
            deleteSeperator.IsVisible = isVisible;
            saveAsBtn.IsVisible = isVisible;
            saveAsSeperator.IsVisible = isVisible;
            closeEdit.IsVisible = isVisible;
            closeSeperator.IsVisible = isVisible;
        }

        public void makeGlobalSelected()
        {
            
        }
        public void loadDefaultFilter()
        {
            filterBtnSegment.SetSelectedSegment(0);
        }

        /// <summary>
        /// Edit mode is on exactly when editBtn is hidden, and each chip is switched to match. Only
        /// the chip whose running count reaches Children.Count gets its addOrBtn changed: shown in
        /// edit mode, hidden otherwise.
        /// </summary>
        public void ChangeFilterEditView()
        {
            int columnCount = 0;
            foreach (var child in filterGridView.Children)
            {
                if (child.GetType() == typeof(NewsFilterView))
                {
                    columnCount++;
                    NewsFilterView filterView = (NewsFilterView)child;
                    filterView.ChangeEditMode(!(editBtn.IsVisible));
                    if (filterGridView.Children.Count == columnCount)
                    {
                        if (editBtn.IsVisible)
                        {
                            filterView.addOrBtn.IsVisible = false;
                        }
                        else
                        {
                            filterView.addOrBtn.IsVisible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// isNew sets up an unsaved filter: save is shown and edit and add are hidden. Otherwise a
        /// saved filter is being viewed: edit and add return and the entry hides. Hiding the panel
        /// also clears the chips, and listner is told either way.
        /// </summary>
        private void ShowAndHideAddFilterView(bool showAddFilterView, bool isNew)
        {
            if (isNew)
            {
                saveBtn.IsVisible = true;
                if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    saveSeperator.IsVisible = true;
                }
                editBtn.IsVisible = false;
                editSeperator.IsVisible = false;
                addFilterBtn.IsVisible = false;
                closeFilterBtn.IsVisible = true;
            }
            else
            {
                saveBtn.IsVisible = false;
                saveSeperator.IsVisible = false;
                editBtn.IsVisible = true;
                if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    editSeperator.IsVisible = true;
                }
                addFilterBtn.IsVisible = true;
                closeFilterBtn.IsVisible = false;
                defaultEntry.IsVisible = false;
                searchBtn.IsVisible = false;
                searchSeperator.IsVisible = false;
                ChangeFilterEditView();
            }

            if (showAddFilterView)
            {
                // The panel takes the current measured height of filterView.
                newsFilterView.HeightRequest = filterView.Height;
                newsFilterView.IsVisible = true;
                optionsFilterSeparator.IsVisible = true;
            }
            else
            {
                newsFilterView.HeightRequest = 0;
                newsFilterView.IsVisible = false;
                optionsFilterSeparator.IsVisible = false;
                DeleteAllTopics();
            }
            listner.HideAndShowSearch(showAddFilterView);
        }

        /// <summary>
        /// Starts an unsaved filter. Clearing customNewsFilter makes a later Save ask for a name
        /// rather than edit a saved filter.
        /// </summary>
        void OpenNewsFilterView(object sender, EventArgs arg)
        {
            customNewsFilter = null;
            DeleteAllTopics();
            addFilterBtn.IsVisible = false;
            closeFilterBtn.IsVisible = true;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                SetTabletEditOptions(false);
            }
            else
            {
                optionsLayout.IsVisible = false;
            }
            defaultEntry.IsVisible = true;
            searchBtn.IsVisible = true;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                searchSeperator.IsVisible = true;
            }
            if (selectedFilterBtn != null)
            {
                selectedFilterBtn.TextColor = UIConstants.Primary_text;
                selectedFilterBtn = null;
                setCustomFilter(null);
            }

            ShowAndHideAddFilterView(true, true);
        }

        /// <summary>
        /// Selecting segment 0 also runs its handler, which loads Global news.
        /// </summary>
        void CloseNewsFilterView(object sender, EventArgs arg)
        {
            HideFilterOptions();
            loadDefaultFilter();
            DeleteAllTopics();

        }

        void HideFilterOptions()
        {
            addFilterBtn.IsVisible = true;
            closeFilterBtn.IsVisible = false;
            newsFilterView.IsVisible = false;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                SetTabletEditOptions(false);
            }
            else
            {
                optionsLayout.IsVisible = false;
            }
            optionsFilterSeparator.IsVisible = false;
        }

        /// <summary>
        /// The model is always appended and its title is added only if not already present. The
        /// segments are rebuilt with segment 0 selected, and selectBtn is not read.
        /// </summary>
        public void AddNewFilter(CustomNewsFilterModel customNewsFilter, bool selectBtn = true)
        {
            customNewsFilterModelList.Add(customNewsFilter);
            if (!filterArray.Contains(customNewsFilter.name))
            {
                filterArray.Add(customNewsFilter.name);
            }
            addButtonSegment(customNewsFilter.name, false);
        }

        /// <summary>
        /// The segment index is the list index plus the fixed segments. With Watchlist shown, list
        /// index 0 removes segment 2.
        /// </summary>
        public void DeleteNewFilter(CustomNewsFilterModel customNewsFilter)
        {
            int? index = customNewsFilterModelList.IndexOf(customNewsFilter);
            if (index != null)
            {
                int Index = (int)index;
                customNewsFilterModelList.RemoveAt(Index);
                
                addButtonSegment((Index + (isWatchlistFilterEnable ? 2 : 1)).ToString(), true);
                filterBtnSegment.SetSelectedSegment(0);
                
            }
        }

        /// <summary>
        /// Status is read on the callback thread; segment changes run on the main thread. Null JSON
        /// values are ignored, and entries without a name are skipped.
        /// </summary>
        void GetAllFilterResponse(Object data)
        {
            JObject Response = (JObject)data;
            string status = Response["status"].ToString();
            Device.BeginInvokeOnMainThread(() =>
            {
                if (status.Equals("SUCCESS"))
                {
                    if (Response["data"] != null)
                    {
                        List<CustomNewsFilterModel> customNewsFilterModels = JsonConvert.DeserializeObject<List<CustomNewsFilterModel>>(Response["data"].ToString(), new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        foreach (CustomNewsFilterModel custom in customNewsFilterModels)
                        {
                            if (custom.name != null)
                            AddNewFilter(custom, false);
                        }
                    }
                }
            });
        }

        private void MoveScroller(Button button)
        {
           
        }

        /// <summary>
        /// Sends an empty header dictionary; FetchAllTopicResponse stores the result.
        /// </summary>
        private void FetchTopicFromServer()
        {
            Dictionary<string, object> header = new Dictionary<string, object>();
            NetworkManager.GetDataThirdParty(ServerUrl.GET_ALL_TOPICS, header, FetchAllTopicResponse, false);
        }


        /// <summary>
        /// Without internet the entry gives up focus at once; otherwise any open drop-down closes.
        /// </summary>
        private void defaultEntryFocused(object sender, EventArgs e)
        {
            if (!Utility.IsInternetAvailable())
            {
                defaultEntry.Unfocus();
                return;
            }
           
                dropDownView.hideDropDown();
        }

        /// <summary>
        /// The drop-down attaches to the given layout and reports picks to itemSelected through its
        /// listner.
        /// </summary>
        public void setParentLayout(RelativeLayout parent)
        {
            dropDownView = new DropDownView(parent, true);
            dropDownView.listner = this;
            this.parent = parent;
        }

        /// <summary>
        /// If topics are not loaded yet it only requests them, so suggestions appear on a later
        /// keystroke after the reply.
        /// </summary>
        public void EntryTextChanged(double entX, double entY, double width, double height, string searchText)
        {
            if (newsTopicModelList == null)
            {
                NetworkManager.GetDataThirdParty(ServerUrl.GET_ALL_TOPICS, new Dictionary<string, object>(), FetchAllTopicResponse, false);
                return;
            }
            FilterAndShowNewsTopicDropDown(entX, entY, width, height, searchText);
        }

        /// <summary>
        /// Case-insensitive substring match, tried on Name, then Code, then ClassType. The else-if
        /// chain adds each topic at most once; "usd" matches Code "USD" even when the name lacks
        /// it. The second line reads "Code | ClassType".
        /// </summary>
        private void FilterAndShowNewsTopicDropDown(double entX, double entY, double width, double height, string searchText)
        {
            ObservableCollection<DropDownDataModel> dataModels = new ObservableCollection<DropDownDataModel>();

            foreach (NewsTopicModel newsTopicModel in newsTopicModelList)
            {
                if (newsTopicModel.Name.IndexOf(searchText, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    dataModels.Add(new DropDownDataModel
                    {
                        topLblString = newsTopicModel.Name,
                        bottomLblString = string.Format("{0} | {1}", newsTopicModel.Code, newsTopicModel.ClassType),
                        topicModel = newsTopicModel
                    });
                }
                else if (newsTopicModel.Code.IndexOf(searchText, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    dataModels.Add(new DropDownDataModel
                    {
                        topLblString = newsTopicModel.Name,
                        bottomLblString = string.Format("{0} | {1}", newsTopicModel.Code, newsTopicModel.ClassType),
                        topicModel = newsTopicModel
                    });
                }
                else if (newsTopicModel.ClassType.IndexOf(searchText, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    dataModels.Add(new DropDownDataModel
                    {
                        topLblString = newsTopicModel.Name,
                        bottomLblString = string.Format("{0} | {1}", newsTopicModel.Code, newsTopicModel.ClassType),
                        topicModel = newsTopicModel
                    });
                }

            }
            isEntryDropDown = true;
            // An empty result still opens the list with one "No Data" row.
            if(dataModels.Count < 1)
            {
                dataModels.Add(new DropDownDataModel
                {
                    topLblString = NO_DATA
                }); 
            }
            // Opened one row height below the given Y, under the button row.
            dropDownView.showEntryDropDown(entX, entY + height, width, height , dataModels);

        }

        /// <summary>
        /// Return adds the typed text as a free-text chip with no topic model, with the same
        /// three-character minimum as suggestions.
        /// </summary>
        public void completed(object sender, EventArgs e)
        {
            string topicName = defaultEntry.Text.Trim();
            if (topicName.Length > 2)
            {
                AddTopic(topicName);
                MoveScroller();
            }
            CloseDropDown();
            return;
        }

        /// <summary>
        /// The new chip's column equals the current child count, so chips append at the right in
        /// auto-width columns. It starts in the bar's current edit mode, and operatorString
        /// restores a saved chip's condition.
        /// </summary>
        public void AddTopic(string topicName, NewsTopicModel newsTopicModel = null, string operatorString = null)
        {
            NewsFilterView filterView = new NewsFilterView(newsTopicModel);
            filterView.newsFilterDelegate = this;
            filterView.insertTextInEntry(topicName, operatorString);

            Grid.SetColumn(filterView, filterGridView.Children.Count);
            filterGridView.Children.Insert(filterGridView.Children.Count, filterView);
            filterGridView.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            // Clears the entry once the chip holds the text.
            defaultEntry.Text = "";
            filterView.ChangeEditMode(!(editBtn.IsVisible));
        }

        /// <summary>
        /// Toggles the operator menu. X minus scrollX gives the visible position: a chip at 300 in
        /// a bar scrolled by 120 opens the menu at 180.
        /// </summary>
        public void andOrBtnClicked(double X, double Y1, double width, double height, object sender)
        {
            if (dropDownView.isHidden())
            {
                isEntryDropDown = false;
                andOrBtn = (Button)sender;
                scrollX = filterSearchScrollView.ScrollX;
                double tempX = X - scrollX;
                ObservableCollection<DropDownDataModel> dropDownDataModels = new ObservableCollection<DropDownDataModel>();
                foreach (string name in OPERATOR_LIST)
                {
                    dropDownDataModels.Add(new DropDownDataModel { topLblString = name });
                }
                dropDownView.showBtnDropDown(tempX, Y1 + height, width, height, dropDownDataModels);
            }
            else
            {
                dropDownView.hideDropDown();
            }

        }
        /// <summary>
        /// The chip's column is read three parents above the delete button and used as the child
        /// index. This works because children stay in column order. Later columns then shift left:
        /// removing column 1 of 0, 1, 2 makes 2 into 1.
        /// </summary>
        public void deleteColumnPressed(object sender, Button deleteColumnBtn)
        {
            Button deletebtn = (Button)sender;
            var xPosition = deletebtn.Parent.Parent.Parent.GetValue(Grid.ColumnProperty);
            filterGridView.Children.RemoveAt((int)xPosition);
            if (!dropDownView.isHidden())
            {
                dropDownView.hideDropDown();
            }
            foreach (View view in filterGridView.Children)
            {
                if (Grid.GetColumn(view) > (int)xPosition)
                {
                    Grid.SetColumn(view, Grid.GetColumn(view) - 1);
                }
            }
        }

        /// <summary>
        /// Closes any drop-down before removing every chip from the grid.
        /// </summary>
        public void DeleteAllTopics()
        {
            if (!dropDownView.isHidden())
            {
                dropDownView.hideDropDown();
                isEntryDropDown = false;
            }
            filterGridView.Children.Clear();
        }


        /// <summary>
        /// Topic mode adds a chip bound to the picked topic and ignores the "No Data" row; operator
        /// mode writes the choice onto the button that opened the menu. The list closes in both
        /// cases.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            string text = dropDownDataModel.topLblString;
            if (isEntryDropDown)
            {
                if (text != NO_DATA)
                {
                    defaultEntry.Text = text;
                    AddTopic(text, dropDownDataModel.topicModel);
                    MoveScroller();
                }
            }
            else
            {
                andOrBtn.Text = text;
            }
            dropDownView.hideDropDown();
        }

        /// <summary>
        /// Also resets isEntryDropDown so the next pick is not handled as a topic.
        /// </summary>
        private void CloseDropDown()
        {
            if (!dropDownView.isHidden())
            {
                dropDownView.hideDropDown();
                isEntryDropDown = false;
            }
        }

        /// <summary>
        /// Scrolls the first child into view; callers run it right after AddTopic, so at least one
        /// chip exists.
        /// </summary>
        private void MoveScroller()
        {
            filterSearchScrollView.ScrollToAsync((View)filterGridView.Children.ElementAt(0), ScrollToPosition.MakeVisible, true);
        }

        /// <summary>
        /// Needs internet and at least one chip. Save As always asks for a name. Plain Save edits
        /// the loaded filter in place, or asks for a name when none is loaded.
        /// </summary>
        void onSaveClicked(object sender, EventArgs args)
        {

            FontButton button = (FontButton)sender;
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast("No internet connection, please try again.");
                return;
            }
            RefreshNewsSearchModelList();
            if (newsSearchModelList.Count < 1)
            {
                Utility.MakeToast("No data to add in filter.");
                return;
            }
            IsSaveAsFilterClicked = false;
            if (button.ClassId == "SaveAs")
            {
                IsSaveAsFilterClicked = true;
            }
            else
            {
                if (customNewsFilter != null)
                {
                    ProcessFilterInServer(customNewsFilter, ServerUrl.EDIT_FILTER, EditFilterResponse);
                    return;
                }
            }
            ShowAddFilterPopup();
        }

        /// <summary>
        /// Works only while a saved filter is loaded; its id goes as a request parameter, and
        /// DeleteFilterResponse updates the segments.
        /// </summary>
        void onDeleteClicked(object sender, EventArgs args)
        {
            if (customNewsFilter == null)
            {
                return;
            }
            NetworkManager.GetDataThirdParty(ServerUrl.DELETE_FILTER, new String[] { customNewsFilter.id.ToString() }, "", DeleteFilterResponse);
        }



        /// <summary>
        /// Sends the chips as JSON with mode "FILTER"; an empty bar sends nothing.
        /// </summary>
        void onSerachClicked(object sender, EventArgs args)
        {
            RefreshNewsSearchModelList();
            if (newsSearchModelList.Count < 1)
            {
                return;
            }
            listner.FilterSearch(ServerUrl.SEARCH_NEWS_BY_FILTER, "FILTER", JsonConvert.SerializeObject(newsSearchModelList));
        }

        /// <summary>
        /// Rebuilds the search from the chips in column order: a chip with a topic is a
        /// MetaDataConstraint, one without is free text; each carries its AND/OR/NOT operator.
        /// </summary>
        private void RefreshNewsSearchModelList()
        {
            // A chip's condition becomes selectedPosition, which setCustomFilter later passes back
            // to AddTopic as operatorString.
            newsSearchModelList = filterGridView.Children.OfType<NewsFilterView>().OrderBy(chip => Grid.GetColumn(chip)).Select(chip => new NewsSearchModel
            {
                text = chip.entry.Text,
                isFreeText = chip.newsTopicModel == null,
                selectedPosition = chip.condition,
                newsTopicModel = chip.newsTopicModel
            }).ToList();
        }

        /// <summary>
        /// A saved filter's chips replace those in the bar; null only clears the bar.
        /// </summary>
        private void setCustomFilter(CustomNewsFilterModel filter)
        {
            customNewsFilter = filter;
            DeleteAllTopics();
            if (filter?.filter == null)
            {
                return;
            }
            foreach (NewsSearchModel model in filter.filter)
            {
                AddTopic(model.text, model.newsTopicModel, model.selectedPosition);
            }
            // Loaded chips are searched at once; a filter with no models returns above without
            // searching.
            onSerachClicked(null, EventArgs.Empty);
        }

        /// <summary>
        /// Sends the last list built by RefreshNewsSearchModelList, as onSaveClicked builds it
        /// first. The passed filter is changed in place, and null fields are left out of the JSON.
        /// </summary>
        private void ProcessFilterInServer(CustomNewsFilterModel filter, string url, Action<object> responseCallback)
        {
            filter.filter = newsSearchModelList;
            NetworkManager.GetDataThirdParty(url, JsonConvert.SerializeObject(filter, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), responseCallback);
        }

        /// <summary>
        /// The popup reports back through saveBtnPressed or closeBtnPressed.
        /// </summary>
        private void ShowAddFilterPopup()
        {
            entryPopup = new EntryPopup("1");
            entryPopup.entryPopUpDelegate = this;
            entryPopup.TitleLbl.Text = L10n.Localize("Save");
            Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(entryPopup);
        }

        /// <summary>
        /// Runs on the callback thread and only assigns the list; a failed reply leaves it null, so
        /// typing requests it again.
        /// </summary>
        void FetchAllTopicResponse(Object data)
        {
            JObject Response = (JObject)data;
            if (Response["status"].ToString().Equals("SUCCESS") && Response["data"] != null)
            {
                newsTopicModelList = JsonConvert.DeserializeObject<List<NewsTopicModel>>(Response["data"].ToString());
            }
        }

        /// <summary>
        /// The server's copy, with its id, becomes the loaded filter, so a later Save edits it and
        /// Delete can send its id.
        /// </summary>
        void AddFilterResponse(Object data)
        {
            FilterResponse(data, saved =>
            {
                AddNewFilter(saved);
                customNewsFilter = saved;
            });
        }

        /// <summary>
        /// The loaded filter takes the chips the server stored.
        /// </summary>
        void EditFilterResponse(Object data)
        {
            FilterResponse(data, saved => customNewsFilter.filter = saved.filter);
        }

        /// <summary>
        /// The reply's filter is not used. The loaded filter's segment is removed, Global is
        /// selected, and the panel closes with its chips cleared.
        /// </summary>
        void DeleteFilterResponse(Object data)
        {
            FilterResponse(data, saved =>
            {
                DeleteNewFilter(customNewsFilter);
                customNewsFilter = null;
                ShowAndHideAddFilterView(false, false);
            });
        }

        /// <summary>
        /// On the server's SUCCESS the saved filter goes to onSaved on the main thread; otherwise
        /// its message shows as a toast.
        /// </summary>
        private void FilterResponse(Object data, Action<CustomNewsFilterModel> onSaved)
        {
            JObject Response = (JObject)data;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Response["status"].ToString().Equals("SUCCESS"))
                {
                    onSaved(Response["data"].ToObject<CustomNewsFilterModel>());
                }
                else
                {
                    Utility.MakeToast(Response["message"]?.ToString() ?? Response["status"].ToString());
                }
            });
        }

        /// <summary>
        /// Required by EntryPopUpDelegate; nothing happens here.
        /// </summary>
        public void textChanged(string entryText, Entry entry, RelativeLayout parent, ActivityIndicator entryPopUpThrobber, string countryData)
        {
        }

        /// <summary>
        /// The name typed in the popup saves the chips as a new filter.
        /// </summary>
        public void saveBtnPressed(EntryPopup entryPopup)
        {
            // The popup closes first; the new filter carries only the typed name and the current
            // chips.
            Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            ProcessFilterInServer(new CustomNewsFilterModel { name = entryPopup.entryText }, ServerUrl.ADD_FILTER, AddFilterResponse);
        }

        /// <summary>
        /// Dismisses the name popup without saving.
        /// </summary>
        public void closeBtnPressed()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }
    }
}

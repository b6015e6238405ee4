/*
 * Shows a pick list as an overlay on a host RelativeLayout, placed next to an anchor control. The
 * show methods build a new collection of DropDownDataModel rows, bind it to the list, work out
 * where the anchor sits and add the list (bare or in a bordered StackLayout) to the host. Two of
 * them first add a transparent full-size background whose tap hides the list. hideDropDown takes
 * out whichever of these overlay pieces are present. List taps are debounced and passed to the
 * item listener, and an autocomplete button's full list is kept so that typing re-shows a filtered
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Linq;

namespace ProTrade
{
    public partial class DropDownView : ContentView, OnEntryTextChange
    {
        /// <summary>
        /// Replaced on every show, either by a new collection or by the caller's collection, and
        /// then set as the list's ItemsSource.
        /// </summary>
        private ObservableCollection<DropDownDataModel> listViewData = new ObservableCollection<DropDownDataModel>();
        /// <summary>
        /// OnItemSelected calls this without a null check, so it must be set before any list tap
        /// when the constructor attached the tap handler.
        /// </summary>
        public ItemListener listner { get; set; }
        /// <summary>
        /// Host layout that every show method adds overlay children to and that hideDropDown
        /// removes them from.
        /// </summary>
        private RelativeLayout parentLayout;
        public ListView listView;
        public ContentView bgTapView;
        private bool hidden;
        private Button dropDownBtn;
        private Entry entryDrop;
        public DataTemplate datatemplate;
        /// <summary>
        /// Set only by the autocomplete path of the DropDownButtonView showDropDown; OnTextChange
        /// reuses it as the anchor and OnItemSelected clears its entry text.
        /// </summary>
        private DropDownButtonView AutoCompleteButton;
        private StackLayout listContainer;

        /// <summary>
        /// Full unfiltered list of the autocomplete button, which OnTextChange filters on each text
        /// change.
        /// </summary>
        private string[] originalItem;
        /// <summary>
        /// Unix milliseconds of the last accepted tap, or of the last rapid repeat tap, used by the
        /// debounce in OnItemSelected.
        /// </summary>
        private long LastClickTime;
        private ScrollView autoCompleteScrollView;
        /// <summary>
        /// These defaults match showDropDown's parameter defaults and are overwritten when an
        /// autocomplete button is registered.
        /// </summary>
        private int autoCompleteMultiLineSize = 1;
        private int autoCompleteButtonCount = 4;


        /// <summary>
        /// Passing false for addListner leaves list taps without a handler, so the caller can
        /// attach its own.
        /// </summary>
        public DropDownView(RelativeLayout parentLayout, Boolean addListner = true)
        {
            this.parentLayout = parentLayout;
            InitializeComponent();


            listView = listViewRef;
            // The background is stretched over the whole host by the show methods, so a tap
            // anywhere outside the list closes it.
            bgTapView = new ContentView();
            bgTapView.BackgroundColor = Color.Transparent;
            CustomTapGestureRecognizer background_SingleTap = new CustomTapGestureRecognizer();
            background_SingleTap.Tapped += (s, e) => { hideDropDown();
            };
            bgTapView.GestureRecognizers.Add(background_SingleTap.TapGestureRecognizer);
            hidden = true;

            if (addListner == true)
            {
                listView.ItemTapped += this.OnItemSelected;
            }
        }

        void OnItemSelected(System.Object sender, System.EventArgs e)
        {
            lock (this)
            {
                // A tap counts only if more than 700 ms have passed. A tap 200 ms after the last
                // one is dropped, and because 200 < 300 the timestamp moves forward, so a fast
                // burst keeps being blocked. A tap 500 ms after is dropped without moving the
                // timestamp, so a tap 710 ms after the accepted one passes.
                var diff = DateTimeOffset.Now.ToUnixTimeMilliseconds() - LastClickTime;
                var clickable = (diff > 700); //avoid double tab
                if (diff < 300)
                {
                    LastClickTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                }
                if (!clickable)
                {
                    return;
                }
                LastClickTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            }


            // Before the listener is told, an autocomplete button is taken out of autocomplete
            // mode and its entry text is blanked.
            if (AutoCompleteButton != null && AutoCompleteButton.isAutoComplete)
            {
                AutoCompleteButton.IsSetAutoComplete(false);
                AutoCompleteButton.dropDownEntry.Text = "";
            }

            // SelectedItem can be null, and then the listener is not called.
            DropDownDataModel item = (DropDownDataModel)((ListView)sender).SelectedItem;

            if (item != null)
            {

                listner.itemSelected(item);
            }
        }

        /// <summary>
        /// Each call makes a new container and moves listViewRef into it. The resource colour shows
        /// through the 2-unit margin set on the list, which gives the outline.
        /// </summary>
        private StackLayout GetDropDownView()
        {
            listContainer = new StackLayout();

            listContainer.BackgroundColor = (Color)Application.Current.Resources["Dropdown_List_Outline_Color"]; ;
            listContainer.Children.Add(listViewRef);
            return listContainer;
        }

        /// <summary>
        /// Places the bare list under a plain Button, four button-heights tall, using only the
        /// button's own offset plus its direct parent's offset. For example, a button at Y 10 and
        /// height 40 in a parent at Y 100 gives a list top of 150 and a height of 160.
        /// </summary>
        public void showDropDown(Button dropBtn, string[] listItem)
        {
            // Clearing first stops repeated calls from adding the background and list twice.
            hideDropDown();
            // The background is added before the list so the list lies above it and still receives
            // its own taps.
            parentLayout.Children.Add(bgTapView,
                                       Constraint.RelativeToParent((parent) =>
                                            ( 0
                                            )
                                       ),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            0
                                        )),
                                          Constraint.RelativeToParent((parent) =>
                                        (
                                            parent.Width
                                        )),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            parent.Height
                                        )));



            listViewData = new ObservableCollection<DropDownDataModel>();
            if (datatemplate != null)
            {
                listView.ItemTemplate = datatemplate;
            }

            var index = 0;

            foreach (var item in listItem)
            {
                // position is the item's index in the passed array.
                listViewData.Add(new DropDownDataModel { topLblString = item, position = index });
                index++;
            }
            listView.ItemsSource = listViewData;

            dropDownBtn = dropBtn;

            var btnY = dropDownBtn.Y;
            var btnX = dropDownBtn.X;
            var btnWidth = dropDownBtn.Width;
            var btnHeight = dropDownBtn.Height;
            VisualElement parent = (VisualElement)dropDownBtn.Parent;
            var space = parent.Y;
            var y = btnY + parent.Y;
            var x = btnX + parent.X;

            parentLayout.Children.Add(listView,
                                        Constraint.RelativeToParent((parent) =>
                                            ( x
                                            )
                                        ),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            y + btnHeight
                                        )),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            btnWidth
                                        )
                                        ),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            btnHeight * 4
                                        )));

            hidden = false;

        }

        /// <summary>
        /// Case-insensitive substring filter over the stored full list. Empty text matches every
        /// item, and a filter with no matches closes the dropdown through the early return in
        /// showDropDown.
        /// </summary>
        public void OnTextChange(string text)
        {
            List<string> listItem = new List<string>();
            foreach (var item in originalItem)
            {
                if (item.ToUpper().Contains(text.ToUpper()))
                {
                    listItem.Add(item);
                }
            }

            var itemArray = listItem.ToArray();
            // Passing the text as autocomplete sends showDropDown down its filtered branch, so the
            // stored full list and settings stay unchanged.
            showDropDown(AutoCompleteButton, itemArray, autoCompleteScrollView, text, autoCompleteMultiLineSize, autoCompleteButtonCount);
        }

        /// <summary>
        /// Anchors a bordered list to a DropDownButtonView. Its position is found relative to the
        /// host, adjusted for an optional scroll view, and the list is placed below the button or
        /// flipped above it when there is too little room.
        /// </summary>
        public void showDropDown(DropDownButtonView dropBtn, string[] listItem, ScrollView scrollView = null, string autocomplete = null, int MultiLineSize = 1, int buttonCount = 4)
        {
            hideDropDown();

            // With no items the method has already hidden any open dropdown, so an empty list just
            // closes it.
            if (listItem.Length < 1) { return; }
            parentLayout.Children.Add(bgTapView,
                                       Constraint.RelativeToParent((parent) =>
                                            (0
                                            )
                                       ),
                                        Constraint.RelativeToParent((parent) =>
                                        (0
                                        )),
                                          Constraint.RelativeToParent((parent) =>
                                        (
                                            parent.Width
                                        )),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            parent.Height
                                        )));


            listViewData = new ObservableCollection<DropDownDataModel>();
            if (datatemplate != null)
            {
                listView.ItemTemplate = datatemplate;
            }

            // A non-null autocomplete value marks a call from OnTextChange, and only a call
            // without it can register the button for autocomplete.
            if (autocomplete != null)
            {
                var index = 0;

                foreach (var item in listItem)
                {
                    // Each label is looked up under a "DROPDOWN_" prefixed key, and the prefix
                    // text is stripped from the result. key keeps the raw item for the listener.
                    string localizedText = L10n.Localize("DROPDOWN_" + item, "").Replace("DROPDOWN_", "");
                    listViewData.Add(new DropDownDataModel { topLblString = localizedText.Replace("DROPDOWN_", ""), position = index , key = item, MultiLineSize = MultiLineSize });
                    index++;
                }
            }
            else
            {
                // The first open of an autocomplete button stores the full list and display
                // settings and registers this view for text changes, so later typing calls
                // OnTextChange.
                if (dropBtn.isAutoComplete)
                {
                    originalItem = listItem;
                    AutoCompleteButton = dropBtn;
                    AutoCompleteButton.TextChangeListener = this;
                    autoCompleteScrollView = scrollView;
                    autoCompleteMultiLineSize = MultiLineSize;
                    autoCompleteButtonCount = buttonCount;
                }

                var index = 0;

                foreach (var item in listItem)
                {
                    string localizedText = L10n.Localize("DROPDOWN_" + item, "").Replace("DROPDOWN_", "");
                    listViewData.Add(new DropDownDataModel { topLblString = localizedText.Replace("DROPDOWN_", ""), position = index, key = item , MultiLineSize = MultiLineSize });
                    index++;
                }
            }
            listView.ItemsSource = listViewData;

            double btnX = 0; 
            double btnY = 0;
            var btnWidth = dropBtn.Width;
            var btnHeight = dropBtn.Height;

            //Traverse up the tree to the enclosing RelativeLayout to get the relative position.
            var coordinates = GetScreenCoordinates(dropBtn);

            //One Cords per layer
            btnY += coordinates.Item2;
            btnX += coordinates.Item1;

            //This is the parent scrollView 
            if(scrollView != null)
            {
                // Scroll offsets are subtracted so the list lines up with where the button is
                // actually drawn inside a scrolled ScrollView.
                btnX -= scrollView.ScrollX;
                btnY -= scrollView.ScrollY;
            }

            // With a host height of 800, a button at Y 700 and height 40, and 4 rows, the list
            // would need 160, and 900 > 800. Three rows would reach 860, which does not fit, but
            // 700 > 160, so the list flips above: 740 - 40 - 160 = 540, ending at the button's
            // top. A button at Y 620 instead keeps three rows (120) below it.
            var YCoordinate = btnY + btnHeight; //Below the dropdown button
            var rowSetting = 3; //MinRows if screen is Larger
            // Caps the row count at the number of items, so two items give a list two rows tall.
            buttonCount = listItem.Length < buttonCount ? listItem.Length : buttonCount; //Not use more than the total size
            var directionChanged = false; //Whether the position changed
            var ListHeight = btnHeight * buttonCount;
            if (parentLayout.Height < btnY + btnHeight + ListHeight)
            {
                if (buttonCount > rowSetting && parentLayout.Height > btnY + btnHeight+ btnHeight * rowSetting)
                {
                    //max display rowsetting buttons
                    ListHeight = btnHeight * rowSetting;
                }
                else if (btnY > ListHeight)
                {
                    directionChanged = true;
                }
                //MinRows Condition: if Height is smaller than Minrows*Button Use Initial
                else if(btnY > btnHeight * rowSetting){
                    // When there is neither room below nor room above for the full list, but more
                    // than three rows fit above, the list shrinks to three rows and goes above. If
                    // none of the branches apply, the list stays below at full height.
                    ListHeight = btnHeight * rowSetting;
                    directionChanged = true;
                }

                //Reposition when screen change
                if (directionChanged)
                {
                    // Moves the top from below the button to the button's top, and then up by the
                    // list height.
                    YCoordinate -= btnHeight;
                    YCoordinate -= ListHeight;
                }
            }

            var margin = listViewRef.Margin;
            // The 2-unit gap goes on the side away from the button, so the outline colour shows
            // only there.
            margin.Top = directionChanged ? 2 : 0;
            margin.Bottom = directionChanged ? 0 : 2;

            listViewRef.Margin = margin;

            // The container is added rather than the list itself, so hideDropDown removes it
            // through listContainer.
            parentLayout.Children.Add(GetDropDownView(),
                                        Constraint.RelativeToParent((parent) =>
                                            (btnX
                                            )
                                        ),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            YCoordinate
                                        )),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            btnWidth
                                        )
                                        ),
                                        Constraint.RelativeToParent((parent) =>
                                        (
                                            ListHeight
                                        )));

            hidden = false;
        }

        /// <summary>
        /// Adds the X and Y of the view and its ancestors, stopping after the ancestor whose own
        /// parent is a RelativeLayout or App. For example, a button at (10,5) in a StackLayout at
        /// (0,200) in a Grid at (20,0) under a RelativeLayout gives (30,205). The type checks match
        /// the exact type only.
        /// </summary>
        private (double, double) GetScreenCoordinates(VisualElement view)
        {
            double x = view.X;
            double y = view.Y;

            var parent = view.Parent;
            //If parent is Root Layout -> Ignore
            if(parent.GetType() != typeof(App) && parent.GetType() != typeof(RelativeLayout))
            {
                for (var child = (VisualElement)(view.Parent); child != null; child = (VisualElement)(child.Parent))
                {
                    x += child.X;
                    y += child.Y;
                    var isRelative = (child.Parent.GetType() == typeof(RelativeLayout))
                            || (child.Parent.GetType() == typeof(App));
                    //If parant is RelativeLayout -> Stop
                    if (isRelative)
                    {
                        child = null;
                        break;
                    }
                }
            }

            return (x, y);
        }

        /// <summary>
        /// It can be called when nothing is shown, because each piece is removed only if the host
        /// contains it.
        /// </summary>
        public void hideDropDown()
        {
            Log.print("hideDropDown");
            if (bgTapView != null && parentLayout.Children.Contains(bgTapView))
            {
                parentLayout.Children.Remove(bgTapView);
            }

            if (listContainer != null && parentLayout.Children.Contains(listContainer))
            {
                parentLayout.Children.Remove(listContainer);
            }

            if (listView != null && parentLayout.Children.Contains(listView))
            {
                parentLayout.Children.Remove(listView);
            }

            hidden = true;
        }

        /// <summary>
        /// Unlike showDropDown, this neither hides first nor adds the tap background, and the list
        /// is six entry-heights tall. An empty list takes the list off the host and marks it
        /// hidden.
        /// </summary>
        public void showEntryDropDown(Entry entry, string[] listItem)
        {
            Log.print($"====showEntryDropDown====");
            listViewData = new ObservableCollection<DropDownDataModel>();
            var index = 0;


            foreach (var item in listItem)
            {
                listViewData.Add(new DropDownDataModel { topLblString = item, position = index });
                index++;
            }

            if (listViewData.Count != 0)
            {
                listView.ItemsSource = listViewData;
                entryDrop = entry;

                var btnY = entryDrop.Y;
                var btnX = entryDrop.X;
                var btnWidth = entryDrop.Width;
                var btnHeight = entryDrop.Height;
                VisualElement parent = (VisualElement)entryDrop.Parent;
                var space = parent.Y;
                var y = btnY + parent.Y;
                var x = btnX + parent.X;

                parentLayout.Children.Add(listView,
                        Constraint.RelativeToParent((parent) =>
                        (x
                        )
                    ),
                    Constraint.RelativeToParent((parent) =>
                    (
                        y + btnHeight
                    )),
                    Constraint.RelativeToParent((parent) =>
                    (
                        btnWidth
                    )
                    ),
                    Constraint.RelativeToParent((parent) =>
                    (
                        btnHeight * 6
                    )));

                hidden = false;
            }
            else
            {
                parentLayout.Children.Remove(listView);
                hidden = true;
            }
        }

        /// <summary>
        /// Reflects the last show or hide call, not whether the list is actually in the host.
        /// </summary>
        public bool isHidden()
        {
            return hidden;
        }


        /// <summary>
        /// x and y must already be relative to parentLayout. The list goes at y plus btnHeight, six
        /// rows tall, and no tap background is added.
        /// </summary>
        public void showBtnDropDown(double x, double y,
                                    double btnWidth, double btnHeight,
                                    ObservableCollection<DropDownDataModel> dropDownDataModelCollection)
        {
            // The caller's collection replaces the internal one; later show calls start a new
            // collection instead of clearing it.
            listViewData = dropDownDataModelCollection;
            listView.ItemsSource = listViewData;

            parentLayout.Children.Add(listView,
                    Constraint.RelativeToParent((parent) =>
                    (x
                    )
                ),
                Constraint.RelativeToParent((parent) =>
                (
                    y + btnHeight
                )),
                Constraint.RelativeToParent((parent) =>
                (
                    btnWidth
                )
                ),
                Constraint.RelativeToParent((parent) =>
                (
                    btnHeight * 6
                )));

            hidden = false;
        }

        /// <summary>
        /// Does the same as showBtnDropDown and is kept under the entry-oriented name.
        /// </summary>
        public void showEntryDropDown(double x, double y,
                                    double btnWidth, double btnHeight,
                                    ObservableCollection<DropDownDataModel> dropDownDataModelCollection)
        {
            listViewData = dropDownDataModelCollection;
            listView.ItemsSource = listViewData;

            parentLayout.Children.Add(listView,
                    Constraint.RelativeToParent((parent) =>
                    (x
                    )
                ),
                Constraint.RelativeToParent((parent) =>
                (
                    y + btnHeight
                )),
                Constraint.RelativeToParent((parent) =>
                (
                    btnWidth
                )
                ),
                Constraint.RelativeToParent((parent) =>
                (
                    btnHeight * 6
                )));

            hidden = false;
        }
    }
}

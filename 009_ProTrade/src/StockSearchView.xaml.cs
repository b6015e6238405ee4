/*
 * Builds stock filter conditions and runs them, either as a keyword-plus-filter stock search
 * handed to stockSearchDelegate, or, when scannerFlag is set, as a named custom scanner saved
 * through ScannersDetailViewModel. Filter definitions arrive asynchronously through LoadListData
 * and fill valueList, temp and andOrOperators. Picking a field in the list popup appends a
 * StockField, and drawFilterOnUi rebuilds the whole filter panel from stockSearchFieldsArray after
 * every change. data() then turns those StockFields into a request dictionary with a where clause,
 * columns, country and optional aggregate. Keyword typing is debounced by a timer and fills a
 * suggestion drop-down from instrument search responses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockSearchView : WidgetView, ListPopupDelegate, ItemListener, EntryPopUpDelegate
    {
        /// <summary>
        /// Debounce delay in seconds for the keyword box; the constructor passes it to
        /// ScheduleTimer.
        /// </summary>
        int TimerDelay = 1;
        ScannersDetailViewModel scannersDetailViewModel;
        /// <summary>
        /// Receives search parameters and is told to clear or re-enable its entry point when a
        /// non-scanner search runs.
        /// </summary>
        public StockSearchViewDelegate stockSearchDelegate { set; get; }
        /// <summary>
        /// Receives the new scanner id, the request dictionary and the scanner name once the custom
        /// scanner command answers.
        /// </summary>
        public PopNewScannerPageDelegate callbackpage { set; get; }
        /// <summary>
        /// Switches the view between creating a named scanner (true) and running a one-off stock
        /// search (false); most methods branch on it.
        /// </summary>
        public bool scannerFlag { set; get; }
        /// <summary>
        /// Existing scanner names; saveBtnPressed compares the typed name against each entry to
        /// reject duplicates.
        /// </summary>
        public List<string> scannerList { set; get; }
        List<Button> list = new List<Button>();
        List<string> drop = new List<string>();
        /// <summary>
        /// Cleared at the start of data() and set to the request dictionary when a scanner is sent.
        /// </summary>
        Dictionary<string, object> dict = new Dictionary<string, object>();
        /// <summary>
        /// Maps a country display name to its code; filled in onAppearing and cleared in
        /// onDisappearing so a later onAppearing can add the same names again without Add failing.
        /// </summary>
        Dictionary<string, string> countryDict = new Dictionary<string, string>();
        JArray countryJArray;
        /// <summary>
        /// Country display names in countryDict key order, shown by the country drop-down.
        /// </summary>
        List<String> countryList;
        private const string FILE_NAME = "Config.Country.json";
        /// <summary>
        /// Country code chosen in the drop-down; data() sends it only while buttonValueflag is
        /// true.
        /// </summary>
        private string buttonValue;
        /// <summary>
        /// Fallback country for data() when none was picked; if this is also null, data() sends
        /// "in".
        /// </summary>
        private string defaultcountryName;
        bool buttonValueflag;
        /// <summary>
        /// Set and reset together with hasMinMax whenever an aggregate filter is added or removed.
        /// </summary>
        bool needMaxMin = true;
        /// <summary>
        /// True while the first entry of stockSearchFieldsArray holds a MIN or MAX operation;
        /// data() then sends it as the aggregate instead of as a condition.
        /// </summary>
        bool hasMinMax = false;
        /// <summary>
        /// Static, so it is shared by every instance; it selects which instrument search URL
        /// checkProj calls and is passed on with the search parameters.
        /// </summary>
        public static bool isTrkd = false;
 
        /// <summary>
        /// Scanner-name popup, created once by ShowAddScannerPopup and reused after cleanData.
        /// </summary>
        private EntryPopup entryPopup;
        /// <summary>
        /// Field picker popup; its selected index is resolved against temp in onPopupItemSelected.
        /// </summary>
        private ListPopup listPopUp;
        /// <summary>
        /// True while the shared drop-down shows keyword suggestions, so itemSelected fills the
        /// keyword box instead of treating the pick as a country.
        /// </summary>
        private bool isEntryDropDownActive = false;
        /// <summary>
        /// Set when a drop-down item is picked, so the text change caused by writing the pick into
        /// the keyword box skips one search.
        /// </summary>
        private bool isDropDownSelected = false;

        /// <summary>
        /// Restarted on each keystroke; OnEntryTextChanged runs only once typing pauses for the
        /// delay.
        /// </summary>
        private ScheduleTimer timer;

        /// <summary>
        /// Drop-down anchored in parentLayout and shared by the country button and the keyword
        /// suggestions.
        /// </summary>
        private DropDownView dropDownView;

        private List<string> popupItems = new List<string>();
        private List<DropdownOptionModel> Items = new List<DropdownOptionModel>();
        /// <summary>
        /// Columns requested besides exchange_segment; drawFilterOnUi rebuilds it from each
        /// filter's chosen comparison field.
        /// </summary>
        private List<string> columsArray = new List<string>();
        private List<string> popupItemKeys = new List<string>();
        /// <summary>
        /// Always "AND" then "OR" after LoadListData, so index 0 or 1 matches both the segment
        /// index of the join control and StockField.andOrOperator.
        /// </summary>
        private List<string> andOrOperators = new List<string>();
        private List<JArray> operatorjarry = new List<JArray>();
        private List<JArray> compairwith = new List<JArray>();
        private List<string> temp = new List<string>();
        private List<string> conditionOperator = new List<string>();
        /// <summary>
        /// Ordered filters the user built; index 0 is the aggregate filter while hasMinMax is true.
        /// </summary>
        private List<StockField> stockSearchFieldsArray = new List<StockField>();
        private Dictionary<string, Dictionary<string, string>> searchFields = new Dictionary<string, Dictionary<string, string>>();
        private Dictionary<string, JObject> allInstrumentDict = new Dictionary<string, JObject>();
        /// <summary>
        /// Request dictionary of the scanner being saved, kept so CustomScannerLoadData can pass it
        /// back with the new id.
        /// </summary>
        private Dictionary<string, object> sdict;
        /// <summary>
        /// Where clause and name of the scanner being saved, copied out of sdict.
        /// </summary>
        string scond = "";
        string sname = "";
        /// <summary>
        /// Filter definitions from the view model; null until LoadListData first runs.
        /// </summary>
        private List<CustomScannerDataModel> valueList;
        Dictionary<string, string> dropdownDictionary = new Dictionary<string, string>();
        /// <summary>
        /// False while the field picker is waiting for definitions; LoadListData then reopens it.
        /// </summary>
        private bool isValue = true;
        public StockSearchMobileDetail sDetailPage { set; get; }
        public StockMobileNavDelegate stockMobileNavDelegate { set; get; }

        /// <summary>
        /// Sets the view to the empty state: hint label shown, filter panel hidden, the country
        /// drop-down built and the keyword debounce timer created.
        /// </summary>
        public StockSearchView()
        {
            InitializeComponent();
            scannersDetailViewModel = new ScannersDetailViewModel();
            searchFieldText.Text = "";
            scrollview.IsVisible = false;
            useAddFilterLabel.IsVisible = true;
            dropDownView = new DropDownView(parentLayout, true);
            FontIcon fontIcon = FontIcon.getInstance();
            fontIcon.prefixIcon(AddFilterBtn, FontIcon.FILTER);
            fontIcon.prefixIcon(CancelBtn, FontIcon.CLOSE);
            timer = new ScheduleTimer(TimeSpan.FromSeconds(TimerDelay), OnEntryTextChanged);
        }

        /// <summary>
        /// Shows or hides the country selection button.
        /// </summary>
        public void CountryBtnVisibility(bool value)
        {
            iButton.IsVisible = value;
        }
        /// <summary>
        /// Stores the country that data() uses when the user has not chosen one.
        /// </summary>
        public void SetDefaultCountryForSearch(string countryName)
        {
            defaultcountryName = countryName;
        }
        /// <summary>
        /// Handler for the add-filter button: it resets the keyword and button colour, prepares the
        /// field picker over temp and opens it.
        /// </summary>
        public void addFilterClicked(object sender, EventArgs args)
        {
            searchFieldText.Text = "";
            changeButtonColor("OFF");
            // The popup is built only once and reuses the temp list filled by LoadListData.
            if (listPopUp == null)
            {
                listPopUp = new ListPopup();
                listPopUp.setPopUpData(temp);
                listPopUp.entryPopUpDelegate = this;
            }
            if (listPopUp.entryPopUpDelegate == null)
                listPopUp.entryPopUpDelegate = this;
            // Without definitions, isValue is cleared and a load is requested; openfilterview then
            // does nothing, and LoadListData opens the picker when the data arrives.
            if(valueList == null)
            {
                isValue = false;
                scannersDetailViewModel.loadDropdownDataCommand.Execute(null);
            }
            openfilterview();
               
        }
        /// <summary>
        /// Pushes the field picker only when definitions are loaded; otherwise it waits for
        /// LoadListData to call it again.
        /// </summary>
        private void openfilterview()
        {
            if (isValue)
            {
                searchFieldText.Text = "";
                changeButtonColor("OFF");

                // Fallback build of the popup from valueList display names when no popup exists
                // yet.
                if (listPopUp == null)
                {
                    listPopUp = new ListPopup();
                    
                    List<string> dropdownArray = new List<string>();

                    foreach (CustomScannerDataModel data in valueList)
                    {
                        dropdownArray.Add(data.DisplayName);
                    }
                    listPopUp.setPopUpData(dropdownArray);
                    listPopUp.entryPopUpDelegate = this;
                }
                if (listPopUp.entryPopUpDelegate == null)
                    listPopUp.entryPopUpDelegate = this;

                // Exceptions from pushing the popup are caught and ignored.
                try
                {
                    PopupNavigation.PushAsync(listPopUp, animate: true);
                }
                catch (System.Exception)
                {

                }
            }
        }
        /// <summary>
        /// Opens the country drop-down under the country button, with this view as listener so
        /// itemSelected handles the pick.
        /// </summary>
        void onDropDownClick(object sender, EventArgs arg)
        {
            Log.print("value :" + iButton.Text);
            dropDownView.listner = this;
            dropDownView.hideDropDown();
            dropDownView.showDropDown(iButton, countryList.ToArray());
        }

        /// <summary>
        /// Turns the picked field into a new StockField with default comparison, operator and
        /// value, adds it at the end of the filter list, redraws, closes the picker and scrolls to
        /// show the new card.
        /// </summary>
        public async void onPopupItemSelected(int position)
        {
            StockField stockSearchField = new StockField();
            stockSearchField.display_name = temp[position];
            stockSearchField.CompairPopupItems = new List<string>();
            stockSearchField.operators = new List<string>();
            stockSearchField.CompairPopupKeys = new List<string>();
            stockSearchField.CompairPopupKeys.Clear();

            // Links the filter to its definition by display name; the first match wins.
            foreach (var data in valueList)
            {
                if(stockSearchField.display_name == data.DisplayName)
                {
                    stockSearchField.model = data;
                    break;
                }
            }

            // Offers as comparison targets every other field whose non-empty Unit equals this
            // field's unit; fields without a unit never match.
            foreach (var data in valueList)
            {
                if (stockSearchField.model.DisplayName != data.DisplayName && stockSearchField.model.Unit == data.Unit)
                {
                    if (!string.IsNullOrEmpty(data.Unit) || !string.IsNullOrWhiteSpace(data.Unit))
                        stockSearchField.CompairPopupKeys.Add(data.DisplayName);
                }
            }
            // "Custom" lets the user type a value; it is added for custom fields, or when no other
            // field shares the unit, so the list is never empty.
            if (stockSearchField.model.IsCustom || stockSearchField.CompairPopupKeys.Count == 0)
            {
                stockSearchField.CompairPopupKeys.Add("Custom");
            }
            // The comparison popup items start as every field display name in temp order.
            if (stockSearchField.CompairPopupItems.Count == 0)
            {
                for (int i = 0; i < temp.Count; i++)
                {
                    stockSearchField.CompairPopupItems.Add(temp[i].ToString());
                }
            }
            // The first comparison key is the default value source and is kept in
            // compair_first_value, so the value card can later revert to it.
            stockSearchField.customvalue = stockSearchField.CompairPopupKeys[0];
            stockSearchField.compair_first_value = stockSearchField.CompairPopupKeys[0];
            // conditionOperator is a scratch list, cleared and refilled for each new filter and
            // then copied into operators.
            conditionOperator.Clear();
            stockSearchField.operators.Clear();
            // Numeric and date fields get six comparison operators, string fields only equality
            // and inequality; operators[0] below becomes the default, so DataType must be one of
            // these four.
            if (stockSearchField.model.DataType == "int" || stockSearchField.model.DataType == "double" || stockSearchField.model.DataType == "date")
            {
                conditionOperator.Add(">=");
                conditionOperator.Add("<=");
                conditionOperator.Add(">");
                conditionOperator.Add("<");
                conditionOperator.Add("==");
                conditionOperator.Add("!=");
            }
            else if (stockSearchField.model.DataType == "string")
            {
                conditionOperator.Add("==");
                conditionOperator.Add("!=");
            }
            for (int j = 0; j < conditionOperator.Count; j++)
            {
                stockSearchField.operators.Add(conditionOperator[j].ToString());
            }
            // Number of comparison choices; drawFilterOnUi shows a revert-to-field control only
            // when it is above one.
            stockSearchField.sizeofcompair = stockSearchField.CompairPopupKeys.Count;
            stockSearchField.field_name = temp[position];
            // Default operation: ">=" for numbers and dates, "==" for strings.
            stockSearchField.field_operation = stockSearchField.operators[0];
            // A Custom value starts blank so the user must type it, while a field comparison
            // stores the field's display name, which data() later maps to its Value.
            if (stockSearchField.customvalue == "Custom")
            {
                stockSearchField.field_value = "";
            }
            else
            {
                stockSearchField.field_value = stockSearchField.CompairPopupKeys[0];
            }
            // A new filter starts with no group break and the AND join; drawFilterOnUi recomputes
            // hasLine on every redraw.
            stockSearchField.hasLine = 0;
            stockSearchField.andOrOperator = 0;
            stockSearchFieldsArray.Add(stockSearchField);
            drawFilterOnUi();
            await PopupNavigation.PopAsync(false);
            await scrollview.ScrollToAsync(scrollview, ScrollToPosition.End, true);
        }

        /// <summary>
        /// Handler for the main button: in scanner mode it validates the filters and asks for a
        /// scanner name, otherwise it runs the search at once.
        /// </summary>
        public void searchFilterClicked(object sender, EventArgs args)
        {
            // data(false) checks for blank values and then opens the name popup instead of
            // sending.
            if (scannerFlag == true)
            {
                if (stockSearchFieldsArray.Count > 0)
                {
                    data(false);
                }
                else
                    Utility.MakeToast("Add atleast one filter");
            }
            else
            {
                saveData();
            }
        }

        /// <summary>
        /// Runs a search, or saves a scanner once a name was entered; the button is disabled during
        /// the call and re-enabled and recoloured afterwards.
        /// </summary>
        public void saveData()
        {
            SearchBtn.IsEnabled = false;
            // The delegate is reset before any new parameters are sent.
            if (stockSearchDelegate != null)
            {
                stockSearchDelegate.enableEntryPoint();
                stockSearchDelegate.clearData();
            }
            if (scannerFlag == true)
            {
                // A scanner is sent only when the name popup holds non-blank text.
                if (!entryPopup.Entry.Text.Trim().Equals(""))
                    data(true);
            }
            else
            {
                string keyWord = searchFieldText.Text.Trim();
                // A search needs either a keyword or at least one filter; with neither, only a
                // toast is shown.
                if (!keyWord.Equals("") || stockSearchFieldsArray.Count > 0)
                {
                    data(true);
                }
                else
                {
                    Utility.MakeToast("Nothing to search");
                }
            }
            SearchBtn.IsEnabled = true;
            changeButtonColor("OFF");
        }

        /// <summary>
        /// "ON" gives the search button the Primary background and Accent text; any other string
        /// restores the Accent background and Primary_text colour.
        /// </summary>
        void changeButtonColor(string str)
        {
            Xamarin.Forms.Color color = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["Accent"];
            Xamarin.Forms.Color color1 = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["Primary_text"];
            if (str.Equals("ON"))
            {
                color = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                color1 = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["Accent"];
            }

            SearchBtn.BackgroundColor = color;
            SearchBtn.TextColor = color1;
        }

        /// <summary>
        /// Builds the request dictionary from the filters; flag true sends it, flag false only
        /// validates and then opens the scanner-name popup.
        /// </summary>
        void data(bool flag)
        {
            dict.Clear();
            Dictionary<string, object> param = new Dictionary<string, object>();

            // A new list over the same StockField objects: removing the aggregate does not touch
            // stockSearchFieldsArray, but the field_name and field_value rewrites below change the
            // shared objects.
            List < StockField > filterArray = new List<StockField>(stockSearchFieldsArray);
            // The aggregate filter, kept at index 0 by the operator drop-down, becomes aggregate =
            // its MIN or MAX operation and aggregate_col = its field_name, and is not part of the
            // where clause.
            if (hasMinMax)
            {
                StockField stockSearchField = filterArray[0];
                param["aggregate"] = stockSearchField.field_operation;
                param["aggregate_col"] = stockSearchField.field_name;
                filterArray.RemoveAt(0);
            }
            else
            {
                param["aggregate"] = "";
                param["aggregate_col"] = "";
            }
            string whereClause = "";
            // Holds the first blank-value error message rather than a country; a non-empty value
            // stops the request.
            string countryValue = "";
            string colums = "";

            if (filterArray.Count > 0)
            {
                int k = 0;
                foreach (StockField searchField in filterArray)
                {
                    // Display names are mapped to server column values, both for the filtered
                    // field and for a comparison field chosen as the value.
                    foreach (CustomScannerDataModel temp in valueList)
                    {
                        if (searchField.display_name == temp.DisplayName)
                        {
                            searchField.field_name = temp.Value;
                        }
                        if (searchField.field_value == temp.DisplayName)
                        {
                            searchField.field_value = temp.Value;
                        }
                    }
                    // Groups are wrapped in parentheses: "(" opens the clause, hasLine closes a
                    // group and opens the next, and the final filter closes it.
                    if (k == 0)
                    {
                        whereClause += "(";
                    }

                    // The join operator is written as the URL-encoded form of "&&" or as "||".
                    string action = andOrOperators[searchField.andOrOperator];
                    if (action == "AND")
                    {
                        action = action.Replace("AND", "%26%26");
                    }
                    else if (action == "OR")
                    {
                        action = action.Replace("OR", "||");
                    }
                    // For example A >= 10, then B < 5 joined by AND, then C == 3 joined by OR with
                    // hasLine 1, gives "( A >= 10 %26%26  B < 5) || ( C == 3)".
                    if (searchField.hasLine == 1)
                    {
                        whereClause = whereClause + ") " + action + " (";
                    }
                    else if (k > 0)
                    {
                        whereClause = whereClause + " " + action + " ";
                    }
                    // Only the first blank value is reported; the clause still gets its join but
                    // no condition for that filter.
                    if (searchField.field_value == "")
                    {
                        if (countryValue == "")
                            countryValue = searchField.display_name + " can't be blank. Please enter the value";
                    }
                    else
                    {
                        // Date filters use formatedDate (yyyy-MM-dd) in single quotes instead of
                        // the displayed value.
                        if (searchField.field_type == "Date")
                        {
                            whereClause = whereClause + " " + searchField.field_name + " " + searchField.field_operation;
                            whereClause = whereClause + " '" + searchField.formatedDate + "' ";
                        }
                        else
                        {
                            whereClause = whereClause + " " + searchField.field_name + " " + searchField.field_operation + " " + searchField.field_value;
                        }
                    }
                    k++;
                    if (k == filterArray.Count)
                    {
                        whereClause += ")";
                    }
                }
                // Chosen comparison fields are joined with " ,"; this runs only when some
                // non-aggregate filter exists.
                foreach (String colName in columsArray)
                {
                    if (colums == "")
                    {
                        colums = colName;
                    }
                    else
                    {
                        colums = colums + " ," + colName;
                    }
                }
            }
            // exchange_segment is always requested, alone or after the other columns.
            if (colums == "")
            {
                colums = "exchange_segment";
            }
            else
            {
                colums = colums + ", exchange_segment";
            }
            if (!searchFieldText.Text.Trim().Equals(""))
            {
                param["keywordSearch"] = searchFieldText.Text.Trim(); ;
            }
            param["column"] = colums;
            param["where"] = whereClause;
            // The scanner name is included only when a scanner is actually being sent.
            if (scannerFlag && flag)
            {
                param["name"] = entryPopup.Entry.Text.Trim();
            }
            // Country priority: user pick from the drop-down, then "in" when no default was set,
            // else the default.
            if (buttonValueflag == true)
            {
                param["country"] = buttonValue;
            }
            else if (defaultcountryName == null)
            {
                param["country"] = "in";
            }
            else
            {
                param["country"] = defaultcountryName;
            }

            Log.print("param dict :" + param.ToString());
            // With no blank values the request is sent or the name popup opened; otherwise the
            // stored message is toasted and nothing is sent.
            if (countryValue.Equals(""))
            {
                if (flag)
                {
                    sendSearchFilterToServer(param);
                    searchFieldText.Text = "";
                    changeButtonColor("ON");
                }
                else
                    ShowAddScannerPopup();
            }
            else
            {
                Utility.MakeToast(countryValue);
            }
        }

        /// <summary>
        /// Opens the scanner-name popup, building it on first use with a width that depends on
        /// phone or tablet, and clearing the previous entry on reuse.
        /// </summary>
        public void ShowAddScannerPopup()
        {
			if (entryPopup == null)
			{
				entryPopup = new EntryPopup("1");
                entryPopup.Entry.Placeholder = "Enter Scanner Name";
				if (DeviceIdiom.Phone == DeviceInfo.Idiom)
					entryPopup.Entry.WidthRequest = 290; 
				else
					entryPopup.Entry.WidthRequest = 390;
                entryPopup.IButton.IsVisible = false;
                entryPopup.entryPopUpDelegate = this;
                
            }
            else
            {
                entryPopup.cleanData();
            }
            entryPopup.TitleLbl.Text = "Add Scanner";
            entryPopup.SetHeight(150);
            PopupNavigation.PushAsync(entryPopup);
        }

        /// <summary>
        /// Handler for the clear button.
        /// </summary>
        public void clearFilterCleared(object sender, EventArgs args)
        {
            clearData();
        }

        /// <summary>
        /// Scanner mode only drops the filters and their cards; search mode also resets the
        /// keyword, columns, aggregate flags, button colour and panel visibility, and clears the
        /// delegate.
        /// </summary>
        void clearData()
        {
            if(scannerFlag == true)
            {
                initialStackLayout.Children.Clear();
                stockSearchFieldsArray.Clear();
                useAddFilterLabel.IsVisible = true;

            }
            else
            {
                columsArray.Clear();
                initialStackLayout.Children.Clear();
                stockSearchFieldsArray.Clear();
                searchFieldText.Text = "";
                needMaxMin = true;
                hasMinMax = false;
                changeButtonColor("OFF");
                scrollview.IsVisible = false;
                useAddFilterLabel.IsVisible = true;
                stockSearchDelegate?.clearData();
            }

        }

        /// <summary>
        /// Rebuilds the filter panel from stockSearchFieldsArray in order, recomputing columsArray
        /// and each filter's hasLine; every handler inside ends by calling it again, so the UI
        /// always mirrors the list.
        /// </summary>
        void drawFilterOnUi()
        {
            initialStackLayout.Children.Clear();
            // i counts filters after the aggregate and gates the AND/OR control, k counts all
            // filters, and j is the value of k at which the first join seeds selectOperator.
            int i = 0;
            int selectOperator = 0;
            int j = 1;
            int k = 0;
            // ischange is true right after a group break, so an immediate second change of
            // operator joins the new group instead of starting another.
            bool ischange = false;
            columsArray.Clear();
            foreach (StockField stockSearchField in stockSearchFieldsArray)
            {
                {
                    // Comparison field names go into the requested columns; Custom values do not.
                    string value = stockSearchField.customvalue;
                    if (stockSearchField.customvalue != "Custom")
                    {
                        columsArray.Add(value);
                    }
                    if (i > 0)
                    {
                        double divider = 0;
                        // The first joined filter seeds selectOperator with its own operator, so
                        // it never starts a group.
                        if (k == j)
                        {
                            selectOperator = stockSearchField.andOrOperator;
                        }
                        stockSearchField.hasLine = 0;
                        // Operators (after the first filter) AND, OR, AND give a line only before
                        // the OR filter: the later AND sees ischange true, so the result groups as
                        // (f1 AND f2) OR (f3 AND f4).
                        if (selectOperator == stockSearchField.andOrOperator)
                        {
                            divider = 0;
                            ischange = false;
                        }
                        else
                        {
                            selectOperator = stockSearchField.andOrOperator;
                            if (ischange)
                            {
                                divider = 0;
                                ischange = false;
                            }
                            else
                            {
                                stockSearchField.hasLine = 1;
                                divider = 1;
                                ischange = true;
                            }
                        }

                        // Join row: the AND/OR segment control between two BoxViews that are one
                        // pixel tall only at a group break, drawing the visible divider.
                        StackLayout stackLayoutForImage = new StackLayout();
                        stackLayoutForImage.Orientation = StackOrientation.Vertical;
                        stackLayoutForImage.Spacing = 0;

                        BoxView boxView = new BoxView
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = divider,
                            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"]
                        };

                        SegmentControl button = new SegmentControl();
                        button.TintColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"]; ;
                        button._deselectBGColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                        button._deselectTextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                        button._selectedTextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                        button.AddSegment(andOrOperators[0]);
                        button.AddSegment(andOrOperators[1]);
                        // Changing the join stores the new index and redraws so group breaks are
                        // recomputed.
                        button.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                        {
                            stockSearchField.andOrOperator = segmentIndex;
                            drawFilterOnUi();

                        };
                        button.SelectedSegment = stockSearchField.andOrOperator;
                        button.HeightRequest = 50;
                        button.HorizontalOptions = LayoutOptions.FillAndExpand;

                        BoxView boxView2 = new BoxView
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = divider,
                            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"]
                        };

                        stackLayoutForImage.Children.Add(boxView);
                        stackLayoutForImage.Children.Add(button);
                        stackLayoutForImage.Children.Add(boxView2);

                        initialStackLayout.Children.Add(stackLayoutForImage);
                    }
                    // Card for one filter: a header with the name and a remove icon, then a row
                    // with operator, divider and value control.
                    StackLayout stackLayoutVertical = new StackLayout();
                    stackLayoutVertical.HorizontalOptions = LayoutOptions.FillAndExpand;
                    stackLayoutVertical.Orientation = StackOrientation.Vertical;
                    stackLayoutVertical.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["StockSearchParentBGColor"];
                    stackLayoutVertical.Padding = new Thickness(1, 1, 1, 0);
                    stackLayoutVertical.Spacing = 0;
                    {
                        StackLayout stackLayout = new StackLayout();
                        stackLayout.Orientation = StackOrientation.Horizontal;
                        stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                        stackLayout.Padding = new Thickness(0, 2, 0, 2);
                        stackLayout.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];

                        Label label = new Label
                        {
                            FontSize = 15,
                            HeightRequest = 25,
                            Text = "  " + stockSearchField.display_name,
                            TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"],
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        };

                        stackLayout.Children.Add(label);

                        FontLabel cancelLabel = new FontLabel
                        {
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            FontSize = 15
                        };
                        FontIcon fontIcon = FontIcon.getInstance();
                        fontIcon.prefixIcon(cancelLabel, FontIcon.CLOSE);
                        cancelLabel.TextColor = Color.Gray;
                        cancelLabel.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                        // Removing a filter also clears the aggregate flags if it was the MIN or
                        // MAX filter, then redraws.
                        CustomTapGestureRecognizer canceltapGestureRecognizer = new CustomTapGestureRecognizer();
                        canceltapGestureRecognizer.Tapped += (s, e) =>
                        {
                            i--;
                            k--;
                            if (stockSearchField.isMaxMinSelected == 1)
                            {
                                needMaxMin = true;
                                hasMinMax = false;
                            }
                            stockSearchFieldsArray.Remove(stockSearchField);
                            columsArray.Remove(stockSearchField.field_name);
                            initialStackLayout.Children.Remove(stackLayoutVertical);
                            drawFilterOnUi();
                        };
                        cancelLabel.GestureRecognizers.Add(canceltapGestureRecognizer.TapGestureRecognizer);
                        stackLayout.Children.Add(cancelLabel);

                        // The relative layout holds the value row at full parent width and anchors
                        // the operator and comparison drop-downs.
                        RelativeLayout rLayout = new RelativeLayout();
                        rLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                        StackLayout stackLayoutsearch = new StackLayout();
                        stackLayoutsearch.HorizontalOptions = LayoutOptions.Fill;
                        stackLayoutsearch.Padding = new Thickness(0, 2, 0, 2);

                        StackLayout stackLayout1 = new StackLayout();
                        stackLayout1.Orientation = StackOrientation.Horizontal;
                        stackLayout1.HorizontalOptions = LayoutOptions.FillAndExpand;
                        stackLayout1.VerticalOptions = LayoutOptions.FillAndExpand;
                        stackLayout1.Spacing = 2;
                        stackLayout1.HeightRequest = 40;
                        stackLayout1.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];

                        Button dropdown = new Button();
                        dropdown.HeightRequest = 30;
                        dropdown.HorizontalOptions = LayoutOptions.FillAndExpand;
                        dropdown.Text = stockSearchField.field_operation;
                        dropdown.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"];
                        dropdown.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                        dropdown.BorderWidth = 0;
                        // Columns: operator (1 star), a 2-pixel divider, value (1 star) and 30
                        // pixels for the revert icon.
                        Grid grid = new Grid
                        {
                            VerticalOptions = LayoutOptions.Fill,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(2, GridUnitType.Absolute)},
                            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(30, GridUnitType.Absolute)}
                        }
                        };

                        // A new drop-down over this filter's operators is created on each tap.
                        dropdown.Clicked += (sender, e) =>
                        {
                            DropDownView dropDownView = new DropDownView(rLayout, false);
                            dropDownView.showDropDown(dropdown, stockSearchField.operators.ToArray());
                            dropDownView.listView.ItemSelected += (s, evt) =>
                            {
                                // Any new pick first clears the aggregate flags; picking MIN or
                                // MAX sets them again and moves this filter to the front for
                                // data().
                                if (stockSearchField.isMaxMinSelected == 1)
                                {
                                    needMaxMin = true;
                                    hasMinMax = false;
                                }
                                DropDownDataModel data = (DropDownDataModel)((ListView)s).SelectedItem;
                                if (data.topLblString.Equals("MIN") || data.topLblString.Equals("MAX"))
                                {
                                    stockSearchField.isMaxMinSelected = 1;
                                    stockSearchFieldsArray.Remove(stockSearchField);
                                    stockSearchFieldsArray.Insert(0, stockSearchField);
                                    needMaxMin = false;
                                    hasMinMax = true;
                                }
                                else
                                {
                                    stockSearchField.isMaxMinSelected = 0;
                                }

                                // The button text is set directly and the whole panel is redrawn.
                                stockSearchField.field_operation = data.topLblString;
                                dropdown.Text = data.topLblString;
                                drawFilterOnUi();
                            };
                        };

                        grid.Children.Add(dropdown, 0, 0);

                        BoxView boxView1 = new BoxView
                        {
                            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Divider"],
                            VerticalOptions = LayoutOptions.Center,
                            WidthRequest = 2
                        };
                        grid.Children.Add(boxView1, 1, 0);

                        // Aggregate filters show no value control, since data() uses only their
                        // field and operation.
                        if (stockSearchField.isMaxMinSelected == 0)
                        {
                            if (stockSearchField.customvalue == "Custom")
                            {
                                // Custom date values use a picker; the stored value is displayed
                                // as "dd MMM yyyy" and sent as formatedDate in "yyyy-MM-dd".
                                if (stockSearchField.field_type == "Date")
                                {
                                    DatePicker datepicker = new DatePicker
                                    {
                                        Format = "dd MMM yyyy",
                                        MinimumDate = DateTime.MinValue,
                                        MaximumDate = DateTime.MaxValue,
                                        BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"],
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalOptions = LayoutOptions.CenterAndExpand

                                    };
                                    // A stored value is parsed back with Convert.ToDateTime so the
                                    // picker keeps the chosen date across redraws.
                                    if (!stockSearchField.field_value.Equals(""))
                                    {
                                        String field_value = stockSearchField.field_value;
                                        DateTime dept = Convert.ToDateTime(field_value);
                                        datepicker.Date = dept;
                                    }
                                    datepicker.HorizontalOptions = LayoutOptions.Fill;
                                    datepicker.VerticalOptions = LayoutOptions.Fill;
                                    datepicker.MinimumHeightRequest = 20;
                                    datepicker.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                                    datepicker.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"];
                                    datepicker.DateSelected += (dateSender, dateEvent) =>
                                    {
                                        stockSearchField.field_value = dateEvent.NewDate.Date.ToString("dd MMM yyyy");
                                        stockSearchField.formatedDate = dateEvent.NewDate.Date.ToString("yyyy-MM-dd");
                                    };
                                    StackLayout stackLayoutdata = new StackLayout();
                                    stackLayoutdata.HorizontalOptions = LayoutOptions.FillAndExpand;
                                    stackLayoutdata.VerticalOptions = LayoutOptions.FillAndExpand;
                                    stackLayoutdata.Children.Add(datepicker);
                                    StackLayout boxView2 = stackLayoutdata;
                                    // Both fields are filled from the picker's current date at
                                    // once, so a date filter is not blank even before any
                                    // selection.
                                    stockSearchField.field_value = datepicker.Date.ToString("dd MMM yyyy");
                                    stockSearchField.formatedDate = datepicker.Date.ToString("yyyy-MM-dd");
                                    grid.Children.Add(boxView2, 2, 0);
                                }
                                else
                                {
                                    // Custom non-date values are typed in a numeric entry whose
                                    // text is copied into field_value on each change.
                                    Entry entry = new Entry();
                                    entry.HeightRequest = 30;
                                    entry.Text = stockSearchField.field_value;
                                    entry.Placeholder = "Enter Value";
                                    entry.PlaceholderColor = Color.Gray;
                                    entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                                    entry.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"];
                                    entry.Keyboard = Keyboard.Numeric;
                                    entry.FontSize = 12;
                                    entry.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];

                                    entry.TextChanged += (textSender, textEvent) =>
                                    {
                                        stockSearchField.field_value = textEvent.NewTextValue;
                                    };
                                    grid.Children.Add(entry, 2, 0);

                                    // With more than one comparison choice, a tap control switches
                                    // the card back to the first comparison field by restoring
                                    // compair_first_value and redrawing.
                                    if (stockSearchField.sizeofcompair > 1)
                                    {
                                        FontLabel canceLabel = new FontLabel();
                                        canceLabel.VerticalTextAlignment = TextAlignment.Center;
                                        canceLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                                        canceLabel.FontSize = 15;
                                        FontIcon fontcanceLabelIcon = FontIcon.getInstance();
                                        canceLabel.TextColor = Color.Gray;
                                        canceLabel.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                                        CustomTapGestureRecognizer canceltapValueGestureRecognizer = new CustomTapGestureRecognizer();
                                        canceltapValueGestureRecognizer.Tapped += (s, e) =>
                                        {
                                            stockSearchField.customvalue = stockSearchField.compair_first_value;
                                            drawFilterOnUi();
                                        };
                                        canceLabel.GestureRecognizers.Add(canceltapValueGestureRecognizer.TapGestureRecognizer);
                                        grid.Children.Add(canceLabel, 3, 0);
                                    }
                                }
                            }
                            else
                            {
                                // Field comparison: a drop-down lists CompairPopupKeys; choosing
                                // Custom clears the value so an entry appears, any other choice
                                // stores that field's display name.
                                Button compairdropdown = new Button();
                                compairdropdown.HeightRequest = 30;
                                compairdropdown.HorizontalOptions = LayoutOptions.FillAndExpand;
                                compairdropdown.Text = stockSearchField.customvalue;
                                compairdropdown.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"];
                                compairdropdown.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Accent"];
                                compairdropdown.BorderWidth = 0;
                                compairdropdown.Clicked += (sender, e) =>
                                {
                                    DropDownView dropDownViewM = new DropDownView(rLayout, false);
                                    dropDownViewM.showDropDown(compairdropdown, stockSearchField.CompairPopupKeys.ToArray());
                                    dropDownViewM.listView.ItemSelected += (s, evt) =>
                                    {
                                        DropDownDataModel data = (DropDownDataModel)((ListView)s).SelectedItem;
                                        stockSearchField.customvalue = data.topLblString;
                                        compairdropdown.Text = data.topLblString;
                                        if (data.topLblString != "Custom")
                                        {
                                            stockSearchField.field_value = data.topLblString;
                                        }
                                        else
                                        {
                                            stockSearchField.field_value = "";
                                        }
                                        drawFilterOnUi();
                                    };
                                };

                                grid.Children.Add(compairdropdown, 2, 0);
                            }
                        }
                        stackLayoutsearch.Children.Add(stackLayout1);

                        rLayout.Children.Add(stackLayoutsearch,
                                             null,
                                             null,
                                             Constraint.RelativeToParent(parent => parent.Width));

                        stackLayout1.Children.Add(grid);



                        stackLayoutVertical.Children.Add(stackLayout);
                        stackLayoutVertical.Children.Add(rLayout);

                        initialStackLayout.Children.Add(stackLayoutVertical);
                    }
                    // An aggregate first filter gets an empty horizontal layout instead of a join
                    // row; i = -1 and j = 2 make the next filter act as the first, so joins start
                    // after it.
                    if (i == 0)
                    {
                        if (stockSearchField.isMaxMinSelected == 1)
                        {
                            StackLayout stackLayoutForImage = new StackLayout();
                            stackLayoutForImage.Orientation = StackOrientation.Horizontal;
                            stackLayoutForImage.Spacing = 0;
                            initialStackLayout.Children.Add(stackLayoutForImage);
                            i = -1;
                            j = 2;
                        }
                    }
                    i++;
                    k++;

                }
            }
            // The hint label shows only when the panel has no cards.
            if (initialStackLayout.Children.Count > 0)
            {
                useAddFilterLabel.IsVisible = false;
                scrollview.IsVisible = true;
            }
            else
            {
                scrollview.IsVisible = false;
                useAddFilterLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// Scanner mode saves the condition under the scanner name and user id through the view
        /// model; search mode hands the parameters and columns to the delegate and, on phones,
        /// opens the detail page.
        /// </summary>
        private void sendSearchFilterToServer(Dictionary<string, object> paramDict)
        {
            if (scannerFlag == true)
            {
                sdict = paramDict;
                // sdict holds "name" here because data() adds it whenever it sends in scanner
                // mode.
                scond = sdict["where"].ToString();
                sname = sdict["name"].ToString();
                ProTradeBundle proTradeBundle = new ProTradeBundle();
                proTradeBundle.PutData("scanner_name", sname);
                proTradeBundle.PutData("condition", scond);
                proTradeBundle.PutData("name", RestClient.Instance.LoginParameter.getUserId());
                dict = paramDict;
                scannersDetailViewModel.CustomScannerCommand.Execute(proTradeBundle);
            }
            else
            {

                if (stockSearchDelegate != null)
                {
                    stockSearchDelegate.sendParameter(paramDict, columsArray, isTrkd);
                    SearchBtn.IsEnabled = true;
                }

                if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                {
                    stockMobileNavDelegate.StockMobileNav(sDetailPage, "STOCK DISCOVERY");
                }
            }
        }

        /// <summary>
        /// Answer to the scanner save: the first returned model's id is passed, on the main thread,
        /// to callbackpage with the saved request and name; any exception, including an empty
        /// result, is only logged.
        /// </summary>
        void CustomScannerLoadData(ObservableCollection<CustomScannerModel> customScannerModel)
        {
            try
            {
                var scannerId = customScannerModel[0].id;
                Device.BeginInvokeOnMainThread(() =>
                {
                    callbackpage.pagePop(scannerId, sdict, sname);
                });
            }
            catch (Exception e)
            {
                Log.Println(e.Message, null);
            }
        }
        /// <summary>
        /// Shared drop-down listener: a keyword suggestion goes into the search box, otherwise the
        /// pick is taken as a country name and its code looked up in countryDict.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            // Setting searchFieldText below restarts the debounce; this flag makes that next run
            // skip the search.
            isDropDownSelected = true;
            if (isEntryDropDownActive)
            {
                isEntryDropDownActive = false;
                searchFieldText.Text = dropDownDataModel.topLblString;
            }
            else
            {
                buttonValueflag = true;
                iButton.Text = dropDownDataModel.topLblString;
                buttonValue = countryDict[dropDownDataModel.topLblString];
            }
            dropDownView.hideDropDown();
        }

        /// <summary>
        /// Stores the definitions, rebuilds temp and the AND/OR list in that fixed order, and opens
        /// the field picker if a click was waiting for this data.
        /// </summary>
        public void LoadListData(List<CustomScannerDataModel> value)
        {  // load Multiple dropdown date  
            valueList = value;
            temp.Clear();
            andOrOperators.Clear();
            foreach (var data in value)
            {
               
                temp.Add(data.DisplayName);
            }
            andOrOperators.Add("AND");
            andOrOperators.Add("OR");
           if(isValue == false)
            {
                isValue = true;
                openfilterview();
            }
        }
        

        /// <summary>
        /// Subscribes to the view-model callbacks and reloads definitions, sets the button text for
        /// the mode, and loads countries from the application properties.
        /// </summary>
        public override void onAppearing()
        {
            base.onAppearing();
            // These handlers are removed in onDisappearing, keeping one subscription per
            // appearance.
            scannersDetailViewModel.LoadDropdownHandler += LoadListData;
            scannersDetailViewModel.CustomScannerHandler += CustomScannerLoadData;
            scannersDetailViewModel.loadDropdownDataCommand.Execute(null);

            if (scannerFlag == true)
            {
                searchSection.IsVisible = false;
                SearchBtn.Text = "ADD SCANNER";
            }
            else
            {
                searchSection.IsVisible = true;
                SearchBtn.Text = "SEARCH";
            }
            // The COUNTRY property is a JSON array of objects with "name" and "code"; a repeated
            // name would make Add throw.
            if (Application.Current.Properties.ContainsKey(Constants.COUNTRY))
            {
                countryJArray = ((JArray)Application.Current.Properties[Constants.COUNTRY]);
                dropDownView = new DropDownView(parentLayout, true);
                for (var i = 0; i < countryJArray.Count; i++)
                {
                    countryDict.Add(countryJArray[i]["name"].ToString(), countryJArray[i]["code"].ToString());
                }

                countryList = new List<string>(countryDict.Keys);
                if (Application.Current.Properties.ContainsKey(Constants.COUNTRY_NAME))
                {
                    iButton.Text = Application.Current.Properties[Constants.COUNTRY_NAME] as string;

                }
            }
        }

        /// <summary>
        /// Clears the filters and country map and removes the handlers added in onAppearing.
        /// </summary>
        public override void onDisappearing()
        {
            base.onDisappearing();
            clearData();
            scannersDetailViewModel.CustomScannerHandler -= CustomScannerLoadData;
            scannersDetailViewModel.LoadDropdownHandler -= LoadListData;
            countryDict.Clear();
        }

        /// <summary>
        /// Restarting the timer on every keystroke makes OnEntryTextChanged run once typing pauses.
        /// </summary>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Start();
            }
        }

        /// <summary>
        /// Debounced keyword search: three or more characters query instruments, shorter text hides
        /// the suggestions.
        /// </summary>
        private void OnEntryTextChanged()
        {
            if (dropDownView == null)
                dropDownView = new DropDownView(parentLayout, true);
            if (searchFieldText.Text.Length <= 2)
            {
                dropDownView.hideDropDown();
                
            }
            else
            {
                // Skips exactly one run, the one caused by writing a picked suggestion into the
                // box.
                if (isDropDownSelected == true)
                {
                    isDropDownSelected = false;
                    return;
                }
                else
                {
                    isEntryDropDownActive = true;
                    dropDownView.listner = this;
                }
                var param  = new Dictionary<string, object>();
                // A first query is always sent, then checkProj sends one more; both answers reach
                // textChangedResponse and each rebuilds the list, so the later answer is what
                // stays shown.
                NetworkManager.GetDataThirdParty(ServerUrl.SEARCH_INSTRUMENT_URL + "/" + searchFieldText.Text + "/all/all/IN", param, textChangedResponse,false);
                checkProj();
            }
        }
        /// <summary>
        /// Sends an instrument search chosen by isTrkd: the IN-market URL when true, otherwise the
        /// ProTrade URL over all markets.
        /// </summary>
        public void checkProj()
        {
            Dictionary<string, object> param1 = new Dictionary<string, object>();
            if (isTrkd)
            {
                NetworkManager.GetDataThirdParty(ServerUrl.SEARCH_INSTRUMENT_URL + "/" + searchFieldText.Text + "/all/all/IN", param1, textChangedResponse, false);
            }
            else
            {
                NetworkManager.GetDataThirdParty(ServerUrl.SEARCH_INSTRUMENT_URL_PROTRADE + "/" + searchFieldText.Text + "/all/all/all", param1, textChangedResponse, false);
            }
        }
        /// <summary>
        /// Turns an instrument array into suggestions: each company_name is listed, and only the
        /// first object for a name is kept in allInstrumentDict.
        /// </summary>
        private void textChangedResponse(Object data)
        {
            JArray jarry = (JArray)data;
            Device.BeginInvokeOnMainThread(() =>
            {
                // Runs on the main thread because it changes UI, and replaces the previous
                // suggestions each time.
                allInstrumentDict.Clear();
                List<string> companyNameList = new List<string>();

                // check for data from server
                foreach (var item in jarry.Children<JObject>())
                { 
                    foreach (JProperty outputProperty in item.Properties())
                    {    

                        if (outputProperty.Name.Equals("company_name"))
                        {
                            companyNameList.Add((string)outputProperty.Value);
                            if (!allInstrumentDict.ContainsKey((string)outputProperty.Value))
                            {
                                allInstrumentDict.Add((string)outputProperty.Value, item);
                            }
                        }
                    }
                }

                string[] companyNameArray = companyNameList.ToArray();
                dropDownView.showEntryDropDown(searchFieldText, companyNameArray);
            });
        }

        /// <summary>
        /// Text changes in the popups need no handling in this view.
        /// </summary>
        public void textChanged(String entryText, Entry entry, RelativeLayout parent, ActivityIndicator entryPopUpThrobber, String countryData)
        {

        }

        /// <summary>
        /// Name popup save: an exact match with an existing scanner name (after trimming) is
        /// rejected with a toast, otherwise the scanner is saved and the popup closed.
        /// </summary>
        public void saveBtnPressed(EntryPopup entryPopup)
        {
            Boolean flag = true;
            for (int i=0; i<scannerList.Count; i++)
            {
                if (scannerList[i].Equals(entryPopup.Entry.Text.Trim()))
                {
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                saveData();
                PopupNavigation.PopAsync(true);
            }
            else
                Utility.MakeToast("Name Already Exists");
        }

        /// <summary>
        /// Closes the top popup without saving.
        /// </summary>
        public void closeBtnPressed()
        {
            PopupNavigation.PopAsync(true);
        }
    }
}

/*
 * Shows a settings page where the user can turn real-time updates on or off and pick a default
 * order type and a product type for each trading segment. The constructor creates one shared
 * drop-down and makes this view its listener. It then calls InitiateView, which loads the option
 * lists, wires the buttons and hooks up the toggle. Last, SetDefaultValues fills every control
 * from stored preferences. A tap on a drop-down button opens the shared list and records the
 * button in activeDropDownBtn, and itemSelected uses that field to decide which preference key
 * receives the chosen value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ProTrade;
using Xamarin.Forms;

namespace ProTrade
{ 
    public partial class SettingsView : WidgetView, ItemListener,DropDownButtonClicked
    {
        /// <summary>
        /// The preference store is reached through GetInstance() on every read and write, and it is
        /// resolved once per view as a global instance.
        /// </summary>
        IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);

        /// <summary>
        /// Holds "True" or "False" as a string, since that is the form the toggle handler writes
        /// and SetDefaultValues compares against.
        /// </summary>
        private string isRealTimeUpdateOn = "";

        private Button orderTypeButton;
        private Button equityTypeButton;
        private Button currencyTypeButton;
        private Button derivativeTypeButton;
        private Button commodityTypeButton;
        private Button orderTypeIcon;
        /// <summary>
        /// The button whose list is currently open. It is set in onButtonClicked only when a list
        /// is actually shown, and itemSelected matches it by reference to route the selection.
        /// </summary>
        private Button activeDropDownBtn;
        private Button themesTypeButton;

        /// <summary>
        /// Keys of the latest choice per control, each set in itemSelected just before the same
        /// value is saved to preferences.
        /// </summary>
        private string selectedOrderKey="";
        private string selectedthemesKey= "";
        private string equityKey = "";
        private string currencyKey = "";
        private string derivativeKey = "";
        private string commodityKey = "";

        DropDownView dropDownView;

        /// <summary>
        /// The order list is rebuilt from a user parameter, while the four segment lists come from
        /// Utility and may be null or empty, which hides the matching row.
        /// </summary>
        String[] orderList;
        List<String> equityList;
        List<String> currencyList;
        List<String> derivativeList;
        List<String> commodityList;

        public SettingsView()
        {

            InitializeComponent();

            // Builds the shared drop-down over relView and registers this view through listner, so
            // every selection comes back to itemSelected.
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relView, true);
            }
            dropDownView.listner = this;
            // InitiateView must run first, because SetDefaultValues reads the segment lists and
            // the dropButton references that InitiateView assigns.
            InitiateView();
            SetDefaultValues();
        }
        /// <summary>
        /// Method to set the default values to display in settings page.
        /// </summary>
        private void SetDefaultValues()
        {

            // Each value may be null if it was never saved. The branches below treat null, and for
            // product types also an empty string, as "use the default".
            string realTimeUpdate = prefs.GetInstance().GetData(Keys.DefaultIsRealTimeUpdateOn);
            string orderType = prefs.GetInstance().GetData(Keys.DefaultOrderType);
            string equityProductType = prefs.GetInstance().GetData(Keys.EquityProductType);
            string currencyProductType = prefs.GetInstance().GetData(Keys.CurrencyProductType);
            string derivativeProductType = prefs.GetInstance().GetData(Keys.DerivativeProductType);
            string commodityProductType = prefs.GetInstance().GetData(Keys.CommodityProductType);

            // Segment 0 is ON and segment 1 is OFF, matching the title order built in
            // InitiateView. A stored "True" or no stored value gives 0, and any other stored
            // string, such as "False", gives 1.
            int defaultValue;
            if (realTimeUpdate != null)
            {
                if (realTimeUpdate.Equals("True"))
                {
                    defaultValue = 0;

                }
                else
                {
                    defaultValue = 1;
                }
            }
            else
            {
                defaultValue = 0;
            }

            segementControls.SelectedSegment = defaultValue;





            // Without a saved order type the label comes from key "L". Otherwise the saved key is
            // looked up with the "DROPDOWN_" prefix and the prefix is stripped from the result.
            if (orderType == null || orderType.Equals(""))
            {
                orderTypeButton.Text = L10n.Localize("DROPDOWN_L", "").Replace("DROPDOWN_", "");
            }
            else
            {
                orderTypeButton.Text = L10n.Localize("DROPDOWN_"+orderType, "").Replace("DROPDOWN_", "");
            }


            // A segment with no products hides both its button and its label. Otherwise a saved
            // type is shown only if it is still in the list. For example, with list ["A","B"] and
            // saved "C", the button shows "A" and nothing is rewritten to preferences.
            if ((equityList == null || equityList.Count == 0))
            {
                EquityButtonView.IsVisible = false;
                equityLabel.IsVisible = false;
            }
            else
            {
                if (String.IsNullOrEmpty(equityProductType))
                {
                    equityTypeButton.Text = equityList.ElementAt(0);
                }
                else
                {
                    if (equityList.Contains(equityProductType))
                    {
                        equityTypeButton.Text = L10n.Localize("DROPDOWN_"+equityProductType, "").Replace("DROPDOWN_", "");
                    }
                    else
                    {
                        equityTypeButton.Text = equityList.ElementAt(0);
                    }
                }
            }

            // Same rule as the equity row, applied to the currency list and preference.
            if (currencyList == null || currencyList.Count == 0)
            {
                CurrencyButtonView.IsVisible = false;
                currencyLabel.IsVisible = false;
            }
            else
            {
                if (String.IsNullOrEmpty(currencyProductType))
                {
                    currencyTypeButton.Text = currencyList.ElementAt(0);
                }
                else
                {
                    if (currencyList.Contains(currencyProductType))
                    {
                        currencyTypeButton.Text = L10n.Localize("DROPDOWN_"+currencyProductType, "").Replace("DROPDOWN_", "");
                    }
                    else
                    {
                        currencyTypeButton.Text = currencyList.ElementAt(0);
                    }
                }
            }



            // Same rule as the equity row, applied to the derivative list and preference.
            if (derivativeList == null || derivativeList.Count == 0)
            {
                DerivativeButtonView.IsVisible = false;
                derivativeLabel.IsVisible = false;
            }
            else
            {
                if (String.IsNullOrEmpty(derivativeProductType))
                {
                    derivativeTypeButton.Text = derivativeList.ElementAt(0);
                }
                else
                {
                    if (derivativeList.Contains(derivativeProductType))
                    {
                        derivativeTypeButton.Text = L10n.Localize("DROPDOWN_"+derivativeProductType, "").Replace("DROPDOWN_", "");
                    }
                    else
                    {
                        derivativeTypeButton.Text = derivativeList.ElementAt(0);
                    }
                }
            }


            // Same rule as the equity row, applied to the commodity list and preference.
            if (commodityList == null || commodityList.Count == 0)
            {
                CommodityButtonView.IsVisible = false;
                commodityLabel.IsVisible = false;
            }
            else
            {
                if (String.IsNullOrEmpty(commodityProductType))
                {
                    commodityTypeButton.Text = commodityList.ElementAt(0);
                }
                else
                {
                    if (commodityList.Contains(commodityProductType))
                    {
                        commodityTypeButton.Text = L10n.Localize("DROPDOWN_"+commodityProductType, "").Replace("DROPDOWN_", "");
                    }
                    else
                    {
                        commodityTypeButton.Text = commodityList.ElementAt(0);
                    }
                }
            }


        }
        /// <summary>
        /// Method to initialize all the button click.
        /// </summary>
        private void InitiateView()
        {

            // Products are fetched by segment name, and the result decides both row visibility and
            // the drop-down contents.
            equityList = Utility.GetAllProductForSegment("EQUITY");
            currencyList = Utility.GetAllProductForSegment("CURRENCY");
            derivativeList = Utility.GetAllProductForSegment("DERIVATIVE");
            commodityList = Utility.GetAllProductForSegment("COMMODITY");


            // The "orarr" parameter is cast to a JArray, and each token's string form becomes one
            // order-type option, so three tokens give a three-item orderList.
            JArray arr = (JArray)RestClient.Instance.UserParameter.GetUserParameter("orarr");
            orderList = new string[arr.Count];

            for (int i = 0; i < arr.Count; i++)
            {
                orderList[i] = arr[i].ToString();
            }
            // ON comes first so that segment index 0 means real-time updates are on, which both
            // the handler below and SetDefaultValues rely on.
            string[] titles = { L10n.Localize("ON", ""), L10n.Localize("OFF", "") };

            segementControls.TintColor = Color.Black;
            segementControls._deselectBGColor = (Color)(Application.Current.Resources["Accent"]);
            segementControls._deselectTextColor = (Color)(Application.Current.Resources["Dark_Secondary_Text"]);
            segementControls._selectedTextColor = (Color)(Application.Current.Resources["Primary"]);
            segementControls.AddSegments(titles, 1);

            // Each change is saved at once and the live feed is connected or disconnected
            // immediately, with no separate save step.
            segementControls.SelectedSegmentChanged += (object senderObj, int segmentIndex) =>
                {
                    if (segmentIndex == 0)
                    {
                        isRealTimeUpdateOn = "True";
                        prefs.GetInstance().SaveData(Keys.DefaultIsRealTimeUpdateOn, isRealTimeUpdateOn);
                        RestClient.Instance.OmneFeeder.ConnectWS();
                    }
                    else
                    {
                        isRealTimeUpdateOn = "False";
                        prefs.GetInstance().SaveData(Keys.DefaultIsRealTimeUpdateOn, isRealTimeUpdateOn);
                        RestClient.Instance.OmneFeeder.DisconnectWS();
                    }
                };

            // A height of zero collapses the theme row so it takes no space on the page.
            ThemeRow.Height = 0;

            // Each DropDownButtonView reports taps back through onButtonClicked. Its dropButton is
            // kept so itemSelected and SetDefaultValues can set its text.
            OrderTypeButtonView.DropDownButtonClicked = this;
            orderTypeButton = OrderTypeButtonView.dropButton;
            // This placeholder label is replaced by SetDefaultValues once the stored order type is
            // read.
            orderTypeButton.Text = L10n.Localize("DROPDOWN_L", "").Replace("DROPDOWN_", "");
            orderTypeIcon = OrderTypeButtonView.iconButton;

            // Both the text button and its icon follow IsOrderChangeEnabled on the binding
            // context, so they are enabled or disabled together.
            orderTypeButton.SetBinding(VisualElement.IsEnabledProperty, "IsOrderChangeEnabled");
            orderTypeIcon.SetBinding(VisualElement.IsEnabledProperty, "IsOrderChangeEnabled");

            EquityButtonView.DropDownButtonClicked = this;
            equityTypeButton = EquityButtonView.dropButton;

            CurrencyButtonView.DropDownButtonClicked = this;
            currencyTypeButton = CurrencyButtonView.dropButton;

            DerivativeButtonView.DropDownButtonClicked = this;
            derivativeTypeButton = DerivativeButtonView.dropButton;

            CommodityButtonView.DropDownButtonClicked = this;
            commodityTypeButton = CommodityButtonView.dropButton;
        }

        /// <summary>
        /// Called by the shared drop-down when a row is picked. It closes the list, shows the row's
        /// topLblString on the active button and saves the row's key under the preference for that
        /// button. The label shown and the value stored can differ, and SetDefaultValues rebuilds
        /// the label from the stored key.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            dropDownView.hideDropDown();
            string selectedValue = dropDownDataModel.topLblString;
            activeDropDownBtn.Text = selectedValue;

            // Buttons are compared by reference, so the branch taken depends only on which button
            // onButtonClicked last recorded.
            if (orderTypeButton == activeDropDownBtn)
            {
                orderTypeButton.Text = selectedValue;
                selectedOrderKey = dropDownDataModel.key;
                prefs.GetInstance().SaveData(Keys.DefaultOrderType, selectedOrderKey);
            }
            else if (equityTypeButton == activeDropDownBtn)
            {
                equityTypeButton.Text = selectedValue;
                equityKey = dropDownDataModel.key;
                prefs.GetInstance().SaveData(Keys.EquityProductType, equityKey);
            }
            else if (currencyTypeButton == activeDropDownBtn)
            {
                currencyTypeButton.Text = selectedValue;
                currencyKey = dropDownDataModel.key;
                prefs.GetInstance().SaveData(Keys.CurrencyProductType, currencyKey);
            }
            else if (derivativeTypeButton == activeDropDownBtn)
            {
                derivativeTypeButton.Text = selectedValue;
                derivativeKey = dropDownDataModel.key;
                prefs.GetInstance().SaveData(Keys.DerivativeProductType, derivativeKey);
            }
            else if (commodityTypeButton == activeDropDownBtn)
            {
                commodityTypeButton.Text = selectedValue;
                commodityKey = dropDownDataModel.key;
                prefs.GetInstance().SaveData(Keys.CommodityProductType, commodityKey);
            }
        }
        /// <summary>
        /// Opens the shared drop-down anchored to the tapped view and filled with that view's list.
        /// If a segment list is null or empty, nothing opens and activeDropDownBtn keeps its
        /// previous value.
        /// </summary>
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (dropDownButtonView == OrderTypeButtonView)
            {
                if (orderList != null)
                {
                    // orderList is checked only for null, so an order parameter array with no
                    // entries still opens an empty list.
                    dropDownView.showDropDown(OrderTypeButtonView, orderList, (ScrollView)null, (string)null, 1, 4);
                    activeDropDownBtn = orderTypeButton;
                }
            }
            else if (dropDownButtonView == EquityButtonView)
            {
                if (equityList != null && equityList.Count != 0)
                {
                    dropDownView.showDropDown(EquityButtonView, equityList.ToArray(), (ScrollView)null, (string)null, 1, 4);
                    activeDropDownBtn = equityTypeButton;
                }
            }
            else if (dropDownButtonView == CurrencyButtonView)
            {
                if (currencyList != null && currencyList.Count != 0)
                {
                    dropDownView.showDropDown(CurrencyButtonView, currencyList.ToArray(), (ScrollView)null, (string)null, 1, 4);
                    activeDropDownBtn = currencyTypeButton;
                }
            }
            else if (dropDownButtonView == DerivativeButtonView)
            {
                if (derivativeList != null && derivativeList.Count != 0)
                {
                    dropDownView.showDropDown(DerivativeButtonView, derivativeList.ToArray(), (ScrollView)null, (string)null, 1, 4);
                    activeDropDownBtn = derivativeTypeButton;
                }
            }
            else if (dropDownButtonView == CommodityButtonView)
            {
                if (commodityList != null && commodityList.Count != 0)
                {
                    dropDownView.showDropDown(CommodityButtonView, commodityList.ToArray(), (ScrollView)null, (string)null, 1, 4);
                    activeDropDownBtn = commodityTypeButton;
                }
            }
        }

        /// <summary>
        /// The widget lifecycle hooks below have no work to do for this page, except onAppearing.
        /// </summary>
        public override void onAdd()
        {

        }

        public override void onMaximize()
        {

        }

        public override void onMinimize()
        {

        }

        public override void onPause()
        {

        }

        public override void onRemove()
        {

        }

        public override void onResize()
        {

        }

        public override void onResume()
        {

        }

        public override void onLandscapeChange()
        {

        }

        public override void onPotraitChange()
        {

        }

        public override void onAppearing()
        {
            // Sets the main menu icon back to its normal-page state each time the settings page
            // appears.
            MainPage.MenuItems.NormalPageIcon();
        }

        public override void onDisappearing()
        {

        }
    }
}

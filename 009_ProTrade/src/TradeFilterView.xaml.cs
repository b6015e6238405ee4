/*
 * Shows a popup where the user narrows a trade list by exchange, product type and buy/sell action,
 * then passes the choice to a listener. The constructor builds three option lists, each starting
 * with "ALL", and sets all three buttons and the shared FilterDataModel to "ALL". A drop-down
 * button click opens the one shared DropDownView and records which button is active. itemSelected
 * uses that record to pick the model field to write. Apply and Reset both end in
 * OnFilterClickEvent, which notifies TradeFilterListener and closes the popup.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Enums;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TradeFilterView : PopupPage, DropDownButtonClicked, ItemListener
    {
        /// <summary>
        /// Must be assigned before Apply or Reset is pressed, because OnFilterClickEvent calls it
        /// without a check.
        /// </summary>
        public ITradeFilterDelegate TradeFilterListener;
        /// <summary>
        /// One drop-down is shared by all three buttons, so only one list can be open at a time.
        /// </summary>
        private DropDownView dropDownView = null;
        /// <summary>
        /// activeDropDownBtn holds the button whose list was opened last, which is how itemSelected
        /// knows which field to update.
        /// </summary>
        private Button exchangeButton, activeDropDownBtn, productButton, transactionButton, transactionIcon, exchangeBtnIcon, productIcon;
        List<string> ExchangeList = new List<string>();
        List<string> ProductList = new List<string>();
        List<string> TransactionList = new List<string>();
        /// <summary>
        /// Mutated in place and handed to the listener on every apply. Status is set to "ALL" once
        /// and is not changed again here.
        /// </summary>
        FilterDataModel FilterDataModel = new FilterDataModel();
        public TradeFilterView()
        {
            InitializeComponent();
            // Setting listner to this routes the user's picks back into itemSelected.
            dropDownView = new DropDownView(parentLayout, true);
            dropDownView.listner = this;
            PrepareDropDowns();
            GetExchangeDetails();
            LoadProductTypes();
            LoadTransactionStatus();
            FilterDataModel.Exchange = "ALL";
            FilterDataModel.ProductType = "ALL";
            FilterDataModel.Status = "ALL";
            FilterDataModel.Action = "ALL";

        }

        private void GetExchangeDetails()
        {
            ExchangeList.Clear();
            ExchangeList.Add("ALL");
            // Reads the "exarr" user parameter as a list of strings. For example, ["A","B"]
            // produces ["ALL","A","B"].
            JArray ExchangeJArray = RestClient.Instance.UserParameter.GetUserParameter("exarr") as JArray;
            List<string> ExchangeList1 = ((JToken)ExchangeJArray).ToObject<List<string>>();
            for (int i = 0; i < ExchangeList1.Count; i++)
            {
                ExchangeList.Add(ExchangeList1[i]);
            }
        }
        private void LoadProductTypes()
        {
            ProductList.Clear();
            ProductList.Add("ALL");
            // Same pattern as the exchange list, using the "prarr" parameter.
            JArray ExchangeJArray = (JArray)RestClient.Instance.UserParameter.GetUserParameter("prarr");
            List<string> ProductList1 = ((JToken)ExchangeJArray).ToObject<List<string>>();
            for (int i = 0; i < ProductList1.Count; i++)
            {
                ProductList.Add(ProductList1[i]);
            }
        }

        private void LoadTransactionStatus()
        {
            TransactionList.Clear();
            TransactionList.Add("ALL");
            // These entries are localized text, so the later mapping to "B" or "S" depends on the
            // selected key being exactly "BUY" or "SELL".
            TransactionList.Add(L10n.Localize("BUY_STOCK", ""));
            TransactionList.Add(L10n.Localize("SELL_STOCK", ""));
        }

        public void PrepareDropDowns()
        {
            exchangeButtonView.DropDownButtonClicked = this;
            exchangeButton = exchangeButtonView.dropButton;
            exchangeBtnIcon = exchangeButtonView.iconButton;
            exchangeButton.Text = "ALL";


            productButtonView.DropDownButtonClicked = this;
            productButton = productButtonView.dropButton;
            productIcon = productButtonView.iconButton;
            productButton.Text = "ALL";


            TransactionButtonView.DropDownButtonClicked = this;
            transactionButton = TransactionButtonView.dropButton;
            transactionIcon = TransactionButtonView.iconButton;
            transactionButton.Text = "ALL";

        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            // Matches by reference against the three XAML views. A click while a list is already
            // open does nothing, because each branch first checks isHidden.
            if (dropDownButtonView == exchangeButtonView)
            {
                if (dropDownView.isHidden())
                {
                    string[] items = ExchangeList.ToArray();
                    dropDownView.showDropDown(exchangeButtonView, items, null);
                    activeDropDownBtn = exchangeButton;
                }
            }
            else if (dropDownButtonView == productButtonView)
            {
                if (dropDownView.isHidden())
                {
                    string[] items = ProductList.ToArray();
                    dropDownView.showDropDown(productButtonView, items, null);
                    activeDropDownBtn = productButton;
                }
            }
            else if (dropDownButtonView == TransactionButtonView)
            {
                if (dropDownView.isHidden())
                {
                    string[] items = TransactionList.ToArray();
                    dropDownView.showDropDown(TransactionButtonView, items, null);
                    activeDropDownBtn = transactionButton;
                }
            }

        }
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            // Sets the label first, but each matching branch then overwrites the text with the
            // key. If no branch matches, the label remains and the drop-down stays open.
            activeDropDownBtn.Text = dropDownDataModel.topLblString;
            if (activeDropDownBtn == exchangeButton)
            {
                FilterDataModel.Exchange = dropDownDataModel.key;
                exchangeButton.Text = FilterDataModel.Exchange;
                dropDownView.hideDropDown();
            }
            else if (activeDropDownBtn == productButton)
            {
                FilterDataModel.ProductType = dropDownDataModel.key;
                productButton.Text = FilterDataModel.ProductType;
                dropDownView.hideDropDown();
            }
            else if (activeDropDownBtn == transactionButton)
            {
                FilterDataModel.Action = dropDownDataModel.key;
                transactionButton.Text = FilterDataModel.Action;
                dropDownView.hideDropDown();
            }
        }


        private void OnApplyClick(object Sender, EventArgs e)
        {
            // Choosing "ALL" for all three fields is treated like a reset. Status is not part of
            // this check.
            if (FilterDataModel.Exchange.Equals("ALL") && FilterDataModel.ProductType.Equals("ALL") && FilterDataModel.Action.Equals("ALL"))
            {
                OnFilterClickEvent(null);
            }
            else
            {
                OnFilterClickEvent(FilterDataModel);
            }
        }
        private void OnResetClick(object Sender, EventArgs e)
        {
                OnFilterClickEvent(null);
        }

        /// <summary>
        /// This is async void, so Apply and Reset handlers return before the popup is closed.
        /// </summary>
        private async void OnFilterClickEvent(FilterDataModel filterData)
        {
            // On reset, the buttons and fields return to "ALL", and the model itself, not null, is
            // still sent to the listener.
            if(filterData == null)
            {
                exchangeButton.Text = "ALL";
                productButton.Text = "ALL";
                transactionButton.Text = "ALL";
                FilterDataModel.Exchange = "ALL";
                FilterDataModel.ProductType = "ALL";
                FilterDataModel.Action = "ALL";
            }

            else
            {

                // The mapping rewrites the shared model. After one apply, Action holds "B" or "S"
                // while the button still shows the key, and a second apply keeps the code
                // unchanged.
                if (FilterDataModel.Action.Equals("BUY"))
                {
                    FilterDataModel.Action = "B";
                }
                if (FilterDataModel.Action.Equals("SELL"))
                {
                    FilterDataModel.Action = "S";
                }
            }
            this.TradeFilterListener.OnFilterApplied(FilterDataModel);
            // Closes this popup with animation after the listener has been told.
            await PopupNavigation.PopAsync(true);
        }

    }
}

/*
 * Collects the add-alert form's inputs, checks them, and sends create or modify requests for
 * stock, index and order alerts. Each builder validates the fields and puts them into a JObject.
 * It then shows the busy indicator and passes the object to AlertRest, with CreateAlertResponse or
 * ModifyAlertResponse as the callback. Those callbacks hide the indicator. On a no-internet or
 * server-issue code they offer a retry that reruns the builder chosen by CurrentAlertTypeIndex.
 * onButtonClicked opens a list and records the matching button in ActiveDropDownButton, and
 * itemSelected reads that field to decide which alert field the pick fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class AddAlertView : WidgetView, IStockSearchListener, ItemListener, DropDownButtonClicked, ICheckBoxClicked
    {
        /// <summary>
        /// Checks run in a fixed order: an index is chosen, the value is not blank, the value
        /// parses as a double, then IsCommonFieldsValidate passes. The first failure shows a toast
        /// and returns before any request is built. The parsed number is thrown away and the
        /// trimmed text is sent, so " 105.5 " goes out as "105.5".
        /// </summary>
        void CreateIndexAlert()
        {
            if (_SelectedIndexDetailModel == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_INDEX"));
                return;
            }
            else if (string.IsNullOrWhiteSpace(ValueEntry.Text))
            {
                Utility.MakeToast(L10n.Localize("ENTER_A_VALUE"));
                return;
            }
            else if (!double.TryParse(ValueEntry.Text.Trim(), out _))
            {
                Utility.MakeToast(L10n.Localize("ENTER_A_VALID_VALUE"));
                return;
            }
            if (!IsCommonFieldsValidate())
            {
                return;
            }

            JObject jObject = new JObject();
            jObject.Add(Keys.Exchange, _SelectedIndexDetailModel.Exchange);
            jObject.Add(Keys.Symbol, _SelectedIndexDetailModel.Token);
            // Index alerts always send this fixed source, while CreateStockAlert sends the
            // based-on type picked from the dropdown.
            jObject.Add(Keys.Source, "indxalrt");
            jObject.Add("Value", ValueEntry.Text.Trim());
            // _AlertActionType 0 maps to "l=" and any other value maps to "g=".
            if (_AlertActionType == 0)
            {
                jObject.Add("Direction", "l=");
            }
            else
            {
                jObject.Add("Direction", "g=");
            }
            // Channel names are joined with no separator, so both ticked gives "EMAILSMS" and
            // neither gives an empty string that is still sent. A ticked box adds nothing when its
            // stored email or phone string is blank.
            string SendOnString = string.Empty;
            if (MailCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_EmailString))
            {
                SendOnString = SendOnString + "EMAIL";
            }
            if (PhoneCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_PhoneNumberString))
            {
                SendOnString = SendOnString + "SMS";
            }
            jObject.Add("SendOn", SendOnString);
            // The indicator stays up until CreateAlertResponse hides it, whatever the result code.
            CustomActivityIndicatorManager.Show();
            AlertRest.CreateSecTradeAlert(jObject, CreateAlertResponse);
        }

        /// <summary>
        /// Code 1 is success. A non-null alertId replaces the message with the localized success
        /// text and closes the widget. The toast then shows whichever message is left. Codes other
        /// than 1, NoInternet and ServerIssue only hide the indicator.
        /// </summary>
        void ModifyAlertResponse(string alertId, int code, string message)
        {
            CustomActivityIndicatorManager.Hide(false);
            if (code == 1)
            {
                if (alertId != null)
                {
                    message = L10n.Localize("ALERT_MODIFYED_SUCCESSFULLY");
                    MainPage.ProTradeNavigation.CloseWidget();
                }
                Utility.MakeToast(message);
            }
            else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                // The retry dialog is shown through Device.BeginInvokeOnMainThread, so it is
                // raised on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlertNoInternet((obj) =>
                    {
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            // Stock (0) and index (1) alerts share one modify path, because the
                            // modify payload identifies the alert by ATMNumbr and does not carry
                            // exchange or symbol. Index 2 reruns the order-alert modify.
                            if (CurrentAlertTypeIndex == 0 || CurrentAlertTypeIndex == 1)
                            {
                                ModifyIndexOrStockAlert();
                            }
                            else if (CurrentAlertTypeIndex == 2)
                            {
                                ModifyOrderAlert();
                            }
                        }
                    }, code, message, true);
                });
            }
        }

        /// <summary>
        /// This handler is async so it can await PopToHomePage. On success with an id, the id is
        /// formatted into the message. Phones close the widget. Tablets open a fresh AlertView and
        /// then pop to the home page. Other idioms do neither, but the toast still shows.
        /// </summary>
        async void CreateAlertResponse(string alertId, int code, string message)
        {
            CustomActivityIndicatorManager.Hide(false);
            if (code == 1)
            {
                if (alertId != null)
                {
                    message = string.Format(L10n.Localize("ALERT_CREATED_SUCCESSFULLY"), alertId);
                    if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                    {
                        MainPage.ProTradeNavigation.CloseWidget();
                    }
                    else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                    {
                        MainPage.ProTradeNavigation.OpenWidget(new AlertView(null), L10n.Localize("ADD_ALERT"));
                        await MainPage.ProTradeNavigation.PopToHomePage();
                    }
                }
                Utility.MakeToast(message);
            }
            else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlertNoInternet((obj) =>
                    {
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            // The retry reruns the create builder for the tab that is current now,
                            // so validation and the payload are rebuilt from the form's current
                            // field values.
                            if (CurrentAlertTypeIndex == 0)
                            {
                                CreateStockAlert();
                            }
                            else if (CurrentAlertTypeIndex == 1)
                            {
                                CreateIndexAlert();
                            }
                            else if (CurrentAlertTypeIndex == 2)
                            {
                                CreateOrderAlert();
                            }
                        }
                    }, code, message, true);
                });
            }
        }

        /// <summary>
        /// No stock or index selection is checked here, because the alert being edited is named by
        /// AlertHistoryModel. The keys also differ from the create payload: "Target", "Operation"
        /// and "Senton" replace "Value", "Direction" and "SendOn".
        /// </summary>
        void ModifyIndexOrStockAlert()
        {
            if (string.IsNullOrWhiteSpace(ValueEntry.Text))
            {
                Utility.MakeToast(L10n.Localize("ENTER_A_VALUE"));
                return;
            }
            else if (!double.TryParse(ValueEntry.Text.Trim(), out _))
            {
                Utility.MakeToast(L10n.Localize("ENTER_A_VALID_VALUE"));
                return;
            }
            if (!IsCommonFieldsValidate())
            {
                return;
            }

            JObject jObject = new JObject();
            // AlertHistoryModel must be set, which is the case when the view holds an existing
            // alert for editing.
            jObject.Add(Keys.ATMNumbr, AlertHistoryModel.ATMNumbr);
            jObject.Add("Target", ValueEntry.Text.Trim());
            if (_AlertActionType == 0)
            {
                jObject.Add("Operation", "l=");
            }
            else
            {
                jObject.Add("Operation", "g=");
            }
            string SendOnString = string.Empty;
            if (MailCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_EmailString))
            {
                SendOnString = SendOnString + "EMAIL";
            }
            if (PhoneCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_PhoneNumberString))
            {
                SendOnString = SendOnString + "SMS";
            }
            jObject.Add("Senton", SendOnString);
            CustomActivityIndicatorManager.Show();
            AlertRest.ModifySecTradeAlert(jObject, ModifyAlertResponse);
        }

        /// <summary>
        /// The stock must first be chosen through SelectedItem and the based-on type through the
        /// dropdown. Only then do the same value and common-field checks as the index alert apply.
        /// </summary>
        void CreateStockAlert()
        {
            if (_StockScripModel == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_STOCK"));
                return;
            }
            else if (_BasedOnType == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_ALERT_BASED_ON"));
                return;
            }
            if (string.IsNullOrWhiteSpace(ValueEntry.Text))
            {
                Utility.MakeToast(L10n.Localize("ENTER_A_VALUE"));
                return;
            }
            else if (!double.TryParse(ValueEntry.Text.Trim(), out _))
            {
                Utility.MakeToast(L10n.Localize("ENTER_A_VALID_VALUE"));
                return;
            }
            if (!IsCommonFieldsValidate())
            {
                return;
            }

            JObject jObject = new JObject();
            // The exchange comes from ScripModel.ExchangeName, whereas the index alert uses the
            // index model's Exchange.
            jObject.Add(Keys.Exchange, _StockScripModel.ExchangeName);
            jObject.Add(Keys.Symbol, _StockScripModel.Token);
            jObject.Add(Keys.Source, _BasedOnType);
            jObject.Add("Value", ValueEntry.Text.Trim());
            if (_AlertActionType == 0)
            {
                jObject.Add("Direction", "l=");
            }
            else
            {
                jObject.Add("Direction", "g=");
            }
            string SendOnString = string.Empty;
            if (MailCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_EmailString))
            {
                SendOnString = SendOnString + "EMAIL";
            }
            if (PhoneCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_PhoneNumberString))
            {
                SendOnString = SendOnString + "SMS";
            }
            jObject.Add("SendOn", SendOnString);
            CustomActivityIndicatorManager.Show();
            AlertRest.CreateSecTradeAlert(jObject, CreateAlertResponse);
        }

        /// <summary>
        /// Both StockScripModel and _StockScripModel are set; CreateStockAlert checks only
        /// _StockScripModel. The label shows the trading symbol.
        /// </summary>
        public void SelectedItem(ScripModel scripModel)
        {
            StockScripModel = scripModel;
            _StockScripModel = scripModel;
            SelectStockLabel.Text = scripModel.TradingSymbol;
        }

        /// <summary>
        /// When an existing alert is being edited (AlertHistoryModel set), only picks from the
        /// order condition list take effect, and every other pick is ignored. Each branch also
        /// needs the active button to match the current tab and the position or key to be in range,
        /// so a mismatched pick changes nothing.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            if (AlertHistoryModel == null || ActiveDropDownButton == OrderAlertConditionButton)
            {
                if (CurrentAlertTypeIndex == 0 && ActiveDropDownButton == BasedOnDropDownButton && StockAlertRest.SourceDict.ContainsKey(dropDownDataModel.topLblString))
                {
                    _BasedOnType = StockAlertRest.SourceDict[dropDownDataModel.topLblString];
                    BasedOnDropDownButton.Text = dropDownDataModel.topLblString;
                }
                else if (CurrentAlertTypeIndex == 1 && ActiveDropDownButton == IndexDropDownButton && IndexDetailModelList.Count > dropDownDataModel.position)
                {
                    _SelectedIndexDetailModel = IndexDetailModelList[dropDownDataModel.position];
                    IndexDropDownButton.Text = dropDownDataModel.topLblString;
                }
                else if (CurrentAlertTypeIndex == 2)
                {
                    if (ActiveDropDownButton == ExchangeDropDownButton)
                    {
                        // The order data resets only when a different exchange is picked. The
                        // order list becomes null, the chosen order and its label clear, and open
                        // orders are fetched again through GetAllOpenOrders. Picking the same
                        // exchange again keeps the current order.
                        if (_CurrentExchange == null || _CurrentExchange != dropDownDataModel.topLblString)
                        {
                            _CurrentExchange = dropDownDataModel.topLblString;
                            ExchangeDropDownButton.Text = _CurrentExchange;
                            OpenOrderModelList = null;
                            _SelectedOpenStock = null;
                            OrderDropDownButton.Text = _SelectString;
                            CustomActivityIndicatorManager.Show();
                            AlertRest.GetOpenOrders(_CurrentExchange, GetAllOpenOrders);
                        }
                    }
                    else if (ActiveDropDownButton == OrderDropDownButton)
                    {
                        // This branch runs only after onButtonClicked opened the order list, which
                        // it does only when OpenOrderModelList is non-null and not empty. The
                        // position indexes the same list the labels were built from.
                        if (OpenOrderModelList.Count > dropDownDataModel.position)
                        {
                            _SelectedOpenStock = OpenOrderModelList[dropDownDataModel.position];
                            OrderDropDownButton.Text = string.Format("{0} | {1} ", _SelectedOpenStock.Trsym, _SelectedOpenStock.Nstordno);
                        }
                    }
                    else if (ActiveDropDownButton == OrderAlertConditionButton && StockAlertRest.TergetIdArray.Length > dropDownDataModel.position)
                    {
                        // The position into TergetIdArray is stored as the condition, not the
                        // label text.
                        _OrderAlertType = dropDownDataModel.position;
                        OrderAlertConditionButton.Text = StockAlertRest.TergetIdArray[dropDownDataModel.position];
                    }
                }
            }
            // This is cleared after every pick, even an ignored one, so the next pick needs the
            // list opened again through onButtonClicked.
            ActiveDropDownButton = null;
            dropDownView.hideDropDown();
        }

        /// <summary>
        /// The dropdown works as a toggle: a tap while it is open just closes it. A tap while it is
        /// closed fills the list for the tapped button and records the matching button in
        /// ActiveDropDownButton. In edit mode only the order condition dropdown opens.
        /// </summary>
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (AlertHistoryModel != null && dropDownButtonView != OrderAlertConditionDropDown)
            {
                return;
            }

            // It is reset first so that a check that fails below leaves no stale target for
            // itemSelected.
            ActiveDropDownButton = null;

            if (dropDownView.isHidden())
            {
                if (dropDownButtonView == BasedOnDropDown)
                {
                    // The keys are shown in dictionary enumeration order. itemSelected maps the
                    // pick back by label through SourceDict, not by position.
                    string[] values = new string[StockAlertRest.SourceDict.Keys.Count];
                    StockAlertRest.SourceDict.Keys.CopyTo(values, 0);
                    dropDownView.showDropDown(BasedOnDropDown, values, scrollView, null, 1, 4);
                    ActiveDropDownButton = BasedOnDropDownButton;
                }
                else if (dropDownButtonView == IndexDropDown)
                {
                    // A null or empty index list shows a generic error toast and opens nothing.
                    if (IndexDetailModelList == null || IndexDetailModelList.Count <= 0)
                    {
                        Utility.MakeToast(L10n.Localize("SOMETHING_WENT_WRONG"));
                        return;
                    }
                    // Names keep IndexDetailModelList order, so the picked position indexes
                    // straight back into that list.
                    var items = IndexDetailModelList.Select(x => x.Name).ToArray();
                    dropDownView.showDropDown(IndexDropDown, items, scrollView, null, 1, 4);
                    ActiveDropDownButton = IndexDropDownButton;
                }
                else if (dropDownButtonView == ExchangeDropDown)
                {
                    // The exchange list is read from the user parameters and cast to JArray. A
                    // null or empty array shows a toast instead of the list.
                    JArray jArray = (JArray)RestClient.Instance.UserParameter.GetUserParameter(Keys.Exarr);
                    if (jArray == null || jArray.Count <= 0)
                    {
                        Utility.MakeToast(L10n.Localize("EXCHANGE_LIST_IS_EMPTY"));
                        return;
                    }
                    dropDownView.showDropDown(ExchangeDropDown, jArray.ToObject<string[]>(), scrollView, null, 1, 4);
                    ActiveDropDownButton = ExchangeDropDownButton;
                }
                else if (dropDownButtonView == OrderDropDown)
                {
                    // An exchange must be chosen first. A null list means no fetch has filled it
                    // since the exchange changed, and an empty list means that exchange has no
                    // open orders.
                    if (string.IsNullOrWhiteSpace(_CurrentExchange))
                    {
                        Utility.MakeToast(L10n.Localize("SELECT_EXCHANGE"));
                        return;
                    }
                    else if (OpenOrderModelList == null)
                    {
                        Utility.MakeToast(L10n.Localize("ERROR_SELECT_EXCHANGE_AGAIN"));
                        return;
                    }
                    else if (OpenOrderModelList.Count == 0)
                    {
                        Utility.MakeToast(L10n.Localize("NO_OPEN_ORDER_FOUND"));
                        return;
                    }
                    var items = OpenOrderModelList.Select(x => string.Format("{0} | {1}", x.Trsym, x.Nstordno)).ToArray();
                    dropDownView.showDropDown(OrderDropDown, items, scrollView, null, 2, 4);
                    ActiveDropDownButton = OrderDropDownButton;
                }
                else if (dropDownButtonView == OrderAlertConditionDropDown)
                {
                    dropDownView.showDropDown(OrderAlertConditionDropDown, StockAlertRest.TergetIdArray, scrollView, null, 1, 4);
                    ActiveDropDownButton = OrderAlertConditionButton;
                }
            }
            else
            {
                dropDownView.hideDropDown();
            }
        }

        /// <summary>
        /// The lifecycle overrides from here through onPotraitChange do no work in this view.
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

        /// <summary>
        /// Stock search is turned back on whenever the view appears. Width stays -1 until
        /// Xamarin.Forms lays out ValueEntry, so the second column of StockLayoutTwo is matched to
        /// it only after it has a real width.
        /// </summary>
        public override void onAppearing()
        {
            enableStockSearch = true;
            if (ValueEntry.Width > 0)
            {
                StockLayoutTwo.ColumnDefinitions[1].Width = ValueEntry.Width;
            }
        }

        public override void onDisappearing()
        {

        }

        public void HideStockSearch()
        {

        }

        public void OnBackClicked(bool isScripAdded)
        {

        }

        /// <summary>
        /// The isChecked flag is not passed on; only the checkbox view goes to CheckboxSelected.
        /// </summary>
        public void checkBoxSelected(bool isChecked, CustomCheckBoxView customCheckBoxView)
        {
            CheckboxSelected(customCheckBoxView);
        }

        public void OnAddClicked(List<ScripModel> ScripModelList, string WatchListname = null)
        {

        }
    }
}

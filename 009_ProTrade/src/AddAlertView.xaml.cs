/*
 * A form for creating, editing or deleting alerts of three kinds (stock, index and order), picked
 * with a segment control whose index is kept in CurrentAlertTypeIndex. The constructor wires the
 * drop-downs, checkboxes and segments and starts a profile fetch that fills the phone and email
 * shown beside the delivery checkboxes. A non-null alert history model puts the form in edit mode:
 * Delete and Save replace Close and Submit, the fields are filled from the model, and the type
 * segment is locked. An order model instead loads that exchange's open orders and preselects the
 * matching one. Selections and service callbacks fill shared fields that the Create and Modify
 * methods read to build the request JSON; each callback hides the activity indicator and, on
 * no-internet or server codes, offers a retry that repeats the same call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class AddAlertView : WidgetView, IStockSearchListener, ItemListener, DropDownButtonClicked, ICheckBoxClicked
    {
        /// <summary>
        /// Service handed in by the caller; every alert call (open orders, index list, create,
        /// modify, cancel) goes through it.
        /// </summary>
        private IStockAlertService AlertRest;
        private IUserDetailService UserDetail;
        private DropDownView dropDownView;

        /// <summary>
        /// 0 is stock, 1 is index and 2 is order, in the order the segments are added in the
        /// constructor. OnSubmitClicked and SelectAlertTypeSegment switch on it.
        /// </summary>
        private int CurrentAlertTypeIndex;
        /// <summary>
        /// Mirrors the action segment: 0 for "&lt;=" and 1 for "&gt;=".
        /// </summary>
        private int _AlertActionType = 0;
        /// <summary>
        /// Placeholder shown on drop-down buttons until a value is chosen.
        /// </summary>
        private const string _SelectString = "Select";

        Button ActiveDropDownButton, BasedOnDropDownButton, IndexDropDownButton, ExchangeDropDownButton,
               OrderDropDownButton, OrderAlertConditionButton;

        private string _PhoneNumberString, _EmailString;
        private CustomAlert _CustomAlert;
        /// <summary>
        /// True from the profile request until its result is applied on the main thread. While it
        /// is set, CheckboxSelected leaves ticks alone even if no contact detail is known yet.
        /// </summary>
        private bool loadingUserDetail;

        /// <summary>
        /// Index list fetched by GetAlertIndex and kept. It is fetched again only while it is null
        /// or empty.
        /// </summary>
        ObservableCollection<IndexModel> IndexDetailModelList = null;
        IndexModel _SelectedIndexDetailModel = null;

        ScripModel _StockScripModel = null;
        string _BasedOnType = null;

        /// <summary>
        /// Rebuilt on each GetAllOpenOrders call and holds only orders whose status still allows an
        /// alert.
        /// </summary>
        List<OpenOrderModel> OpenOrderModelList;

        string _CurrentExchange = null;
        OpenOrderModel _SelectedOpenStock = null;
        /// <summary>
        /// Position of the chosen condition in StockAlertRest.TergetIdArray; null means no
        /// condition is chosen yet.
        /// </summary>
        int? _OrderAlertType = null;

        /// <summary>
        /// Non-null means the form edits an existing alert. Many branches check it to choose
        /// between filling fields from the alert and resetting them.
        /// </summary>
        AlertHistoryModel AlertHistoryModel;
        CustomAlert customAlert;
        /// <summary>
        /// Keeps the last stock search result across segment switches, while _StockScripModel is
        /// cleared on a switch and restored from this field.
        /// </summary>
        ScripModel StockScripModel;
        OrderModel orderModel;
        bool enableStockSearch;

        /// <summary>
        /// selectedIndex picks the starting alert type, alertId only adds a label, and orderModel
        /// preselects an open order when no alert history model is given.
        /// </summary>
        public AddAlertView(IStockAlertService alertRest, AlertHistoryModel alertHistoryModel = null, int selectedIndex = 0, string alertId = null, OrderModel orderModel = null)
        {
            InitializeComponent();
            this.orderModel = orderModel;
            if (alertId != null)
            {
                alertIdParent.IsVisible = true;
                alertIdLabel.Text = "Alert Id: " + alertId;
            }

            // A new instance starts with dropDownView null, so this setup block runs once for each
            // construction.
            if (dropDownView == null)
            {
                customAlert = new CustomAlert();
                // Set before TapGestures runs, because TapGestures attaches the stock search tap
                // only when no alert is being edited.
                AlertHistoryModel = alertHistoryModel;

                dropDownView = new DropDownView(ParentLayout, true)
                {
                    listner = this
                };

                AlertRest = alertRest;

                UserDetail = RestClient.Instance.GetUserDetailService();

                MailCheckbox.checkBoxClicked = this;
                MailCheckbox.PrepareCheckbox((Color)Application.Current.Resources["Checkbox_Color"],
                                             (double)Application.Current.Resources["PROTRADE_EXTRA_LARGE"]);

                PhoneCheckbox.checkBoxClicked = this;
                PhoneCheckbox.PrepareCheckbox((Color)Application.Current.Resources["Checkbox_Color"],
                                              (double)Application.Current.Resources["PROTRADE_EXTRA_LARGE"]);

                TapGestures();
                // Starts the asynchronous profile fetch. The "--" labels set below stay until
                // AccDetailResponse replaces them on the main thread.
                GetUserDetail();

                //For Alert type Titles
                string[] alertTypes = {
                    L10n.Localize("ALERT_STOCK", ""),
                    L10n.Localize("ALERT_INDEX", ""),
                    L10n.Localize("ALERT_ORDER", "")
                };

                // AddSegments selects segment 0 after adding; the order of this array defines the
                // indexes used by CurrentAlertTypeIndex.
                AddSegments(AlertTypeSegment, alertTypes);
                AlertTypeSegment.SelectedSegmentChanged += (object senderObj, int segmentIndex) => {
                    OnAlertTypeValueChanged();
                };

                //For Action Types
                string[] actionTypes = { "<=", ">=" };
                AddSegments(ActionSegmentController, actionTypes);
                ActionSegmentController.SelectedSegmentChanged += (object senderObj, int segmentIndex) =>
                {
                    OnActionValueChanged();
                };

                // For Stock
                BasedOnDropDown.DropDownButtonClicked = this;
                // The inner buttons are kept so their text can be set directly when a segment is
                // shown or an order is matched.
                BasedOnDropDownButton = BasedOnDropDown.dropButton;

                IndexDropDown.DropDownButtonClicked = this;
                IndexDropDownButton = IndexDropDown.dropButton;

                ExchangeDropDown.DropDownButtonClicked = this;
                ExchangeDropDownButton = ExchangeDropDown.dropButton;

                OrderDropDown.DropDownButtonClicked = this;
                OrderDropDownButton = OrderDropDown.dropButton;

                OrderAlertConditionDropDown.DropDownButtonClicked = this;
                OrderAlertConditionButton = OrderAlertConditionDropDown.dropButton;

                Utility.ShowGuideLines(Keys.AlertGuideLines);
            }

            MailCheckbox.CheckBoxLabelText = "--";
            PhoneCheckbox.CheckBoxLabelText = "--";

            CurrentAlertTypeIndex = selectedIndex;

            // Three start modes: edit an alert, create an order alert for a given order, or create
            // a fresh alert.
            if (AlertHistoryModel != null)
            {
                CloseButton.Text = L10n.Localize("DELETE", "");
                SubmitButton.Text = L10n.Localize("SAVE", "");
                // OnAlertTypeValueChanged ignores changes in edit mode, so SelectAlertTypeSegment
                // is called directly to fill the form. The segment is then locked so the alert's
                // type cannot change.
                AlertTypeSegment.SetSelectedSegment(CurrentAlertTypeIndex);
                SelectAlertTypeSegment();
                AlertTypeSegment.SetUserInteractionEnable(false);
            }
            else if(orderModel != null)
            {
                AlertTypeSegment.SetSelectedSegment(CurrentAlertTypeIndex);
                // GetAllOpenOrders receives the list and preselects the order whose Nstordno
                // equals orderModel.Id.
                AlertRest.GetOpenOrders(orderModel.Exchange, GetAllOpenOrders);
                SelectAlertTypeSegment();
            }
            else
            {
                AlertTypeSegment.SetSelectedSegment(CurrentAlertTypeIndex);
            }
        }

        /// <summary>
        /// Marks the profile as loading and asks for it; AccDetailResponse handles the reply. The
        /// retry in that callback calls this method again.
        /// </summary>
        private void GetUserDetail()
        {
            JObject postParameters = new JObject
            {
                { Keys.AccountID, RestClient.Instance.UserParameter.getAccountId() }
            };

            CustomActivityIndicatorManager.Show();
            loadingUserDetail = true;
            UserDetail.GetUserProfile(AccDetailResponse);
        }

        void AccDetailResponse(object data)
        {
            CustomActivityIndicatorManager.Hide(false);
            if (data != null)
            {
                JObject Response = (JObject)data;
                // Status arrives as a string and is parsed to an int; 1 means success and supplies
                // the cell and email addresses.
                int code = int.Parse((string)Response["status"]);
                if (code == 1)
                {
                    JObject DataArray = (JObject)Response["data"];
                    _PhoneNumberString = (string)DataArray["cellAddr"];
                    _EmailString = (string)DataArray["emailAddr"];
                }
                else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
                {
                    // On a no-internet or server code, a retry dialog is shown on the main thread,
                    // and its positive button requests the profile again.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        customAlert.ShowAlertNoInternet((obj) =>
                        {
                            if (obj.Equals(CustomAlertButtonType.PositiveButton))
                            {
                                GetUserDetail();
                            }
                        }, Convert.ToInt32((Response["status"]).ToString()), (Response["error_message"]).ToString(), true);
                    });
                }
            }

            // Runs on success, on error and on null data alike, so loadingUserDetail is always
            // cleared. A missing contact shows as "--", and the phone is passed through
            // Utility.MaskUserInfo.
            Device.BeginInvokeOnMainThread(() =>
            {
                PhoneCheckbox.CheckBoxLabelText = Utility.MaskUserInfo((_PhoneNumberString != null) ?
                    _PhoneNumberString : "--", 3);

                MailCheckbox.CheckBoxLabelText = _EmailString != null ?
                    _EmailString : "--";

                loadingUserDetail = false;
            });
        }

        /// <summary>
        /// Adds one segment per name, then selects the first one and stretches the control.
        /// </summary>
        private void AddSegments(SegmentControl segment, string[] segmentNameArray)
        {
            foreach (string alertType in segmentNameArray)
            {
                segment.AddSegment(alertType);
            }
            segment.SetSelectedSegment(0);
            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Builds the tap that opens the stock search page. The page reports its pick to
        /// getSelectedScripModel because this view is set as its listener.
        /// </summary>
        void TapGestures()
        {
            CustomTapGestureRecognizer tapStockSearchLayout = new CustomTapGestureRecognizer();
            tapStockSearchLayout.Tapped += (svm, e) =>
            {
                AllStockSearchPage allStockSearchPage = new AllStockSearchPage(false,null,null);
                allStockSearchPage.stockSearchListener = this;
                allStockSearchPage.ChangeDetailButtonTitle(L10n.Localize("SELECT", ""));

                if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                {
                    // On phones the page opens only while enableStockSearch is true. The flag is
                    // cleared before the push, so a repeated tap does not push a second modal
                    // page.
                    if (enableStockSearch)
                    {
                        enableStockSearch = false;
                        var widgetPage = new WidgetPage(allStockSearchPage, true);

                        DebugInfo.Log(allStockSearchPage, "PMAsync");
                        Navigation.PushModalAsync(widgetPage);
                    }
                }
                else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    // Desktop and tablet open the search as a widget instead of a modal page.
                    MainPage.ProTradeNavigation.OpenWidget(allStockSearchPage, L10n.Localize("STOCK_SEARCH", ""), true, null, false);
                }
            };

            // In edit mode the stock cannot be changed, so no tap is attached.
            if (AlertHistoryModel == null)
            {
                this.SelectStockLayout.GestureRecognizers.Add(tapStockSearchLayout.TapGestureRecognizer);
            }
        }

        /// <summary>
        /// Called when a checkbox is ticked. Once the profile has loaded, ticking a channel with no
        /// contact detail is undone with a toast. While loading, the tick stays; the submit checks
        /// ignore it later if the detail turns out blank.
        /// </summary>
        void CheckboxSelected(CustomCheckBoxView checkBox)
        {
            if (checkBox == PhoneCheckbox)
            {
                if (_PhoneNumberString == null && !loadingUserDetail)
                {
                    PhoneCheckbox.ResetCheckbox();
                    Utility.MakeToast(L10n.Localize("MOBLIE_NUMBER_IS_NOT_REGISTERED", ""));
                }
            }

            if (checkBox == MailCheckbox)
            {
                if (_EmailString == null && !loadingUserDetail)
                {
                    MailCheckbox.ResetCheckbox();
                    Utility.MakeToast(L10n.Localize("EMAIL_IS_NOT_REGISTERED", ""));
                }
            }
        }

        /// <summary>
        /// Callback from the stock search page. A null result keeps the earlier choice; a real one
        /// fills both stock fields and the label.
        /// </summary>
        public void getSelectedScripModel(ScripModel scriptModels)
        {
            if (scriptModels != null)
            {
                StockScripModel = scriptModels;
                _StockScripModel = scriptModels;
                SelectStockLabel.Text = scriptModels.TradingSymbol;
            }
        }

        #region Add and Modify

        /// <summary>
        /// Passes only if at least one channel is both ticked and has a non-blank contact. For
        /// example, with mail ticked, an empty email and phone unticked, it shows the toast and
        /// returns false.
        /// </summary>
        private bool IsCommonFieldsValidate()
        {
            // A ticked channel counts only with its contact detail, as the requests send it.
            if (!(MailCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_EmailString)) &&
                !(PhoneCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_PhoneNumberString)))
            {
                Utility.MakeToast(L10n.Localize("SELECT_PHONE_NUMBER_OR_EMAIL", ""));
                return false;
            }
            return true;
        }

        /// <summary>
        /// In edit mode, restores the alert's operation and target. Otherwise it defaults to
        /// "&lt;=" and an empty value. An operation other than the two symbols also leaves segment
        /// 0.
        /// </summary>
        void ResetIndexAndOrderCommonFields()
        {
            int selectedSegment = 0;
            string inputValue = "";

            if (AlertHistoryModel != null)
            {
                if (AlertHistoryModel.Operation == "<=")
                    selectedSegment = 0;
                else if (AlertHistoryModel.Operation == ">=")
                    selectedSegment = 1;

                inputValue = AlertHistoryModel.Target;
            }

            ActionSegmentController.SetSelectedSegment(selectedSegment);
            ValueEntry.Text = inputValue;
            ResetCommonFilds();
        }

        /// <summary>
        /// Unticks both channels, then in edit mode ticks them again from the alert's Senton value.
        /// "EMAILSMS" ticks both, and any other value leaves both unticked.
        /// </summary>
        void ResetCommonFilds()
        {
            // This branch runs only when the drop-down is showing; it clears the active button
            // and hides it.
            if (!dropDownView.isHidden())
            {
                ActiveDropDownButton = null;
                dropDownView.hideDropDown();
            }

            PhoneCheckbox.ResetCheckbox();
            MailCheckbox.ResetCheckbox();

            if (AlertHistoryModel != null)
            {
                if (AlertHistoryModel.Senton == "EMAILSMS")
                {
                    PhoneCheckbox.checkBoxTapped();
                    MailCheckbox.checkBoxTapped();
                }
                else if (AlertHistoryModel.Senton == "SMS")
                {
                    PhoneCheckbox.checkBoxTapped();
                }
                else if (AlertHistoryModel.Senton == "EMAIL")
                {
                    MailCheckbox.checkBoxTapped();
                }
            }

        }

        /// <summary>
        /// Result of the delete confirmation. Only the positive button in edit mode starts the
        /// cancel request.
        /// </summary>
        void OnDeleteAlertSelected(CustomAlertButtonType buttonType)
        {
            if (buttonType == CustomAlertButtonType.PositiveButton)
            {
                if (AlertHistoryModel != null)
                {
                    CustomActivityIndicatorManager.Show();
                    DeleteAlert();
                }
            }
        }

        /// <summary>
        /// Cancels by the alert's ATMNumbr. The retry dialog in DeleteAlertResponse calls it again.
        /// </summary>
        void DeleteAlert()
        {
          AlertRest.CancelAlert(AlertHistoryModel.ATMNumbr, DeleteAlertResponse);
        }

        /// <summary>
        /// On code 1 a non-null successString replaces the message and the view navigates away.
        /// Phones close the widget; tablets open a fresh AlertView and pop to the home page. The
        /// toast shows the message in both cases.
        /// </summary>
        async void DeleteAlertResponse(string successString,int code ,string message)
        {
            CustomActivityIndicatorManager.Hide(false);
            if (code == 1)
            {
                if(successString != null)
                {
                    message = successString;
                    if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                    {
                        MainPage.ProTradeNavigation.CloseWidget();
                    }
                    else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                    {
                        MainPage.ProTradeNavigation.OpenWidget(new AlertView(), L10n.Localize("ADD_ALERT", ""), false, null, false);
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
                            DeleteAlert();
                        }
                    }, code, message, true);
                });
            }
        }

        #endregion

        #region Click Event Methods

        /// <summary>
        /// Chooses the request from the alert type and the mode. For example, index 2 with no alert
        /// history model calls CreateOrderAlert, and with one it calls ModifyOrderAlert.
        /// </summary>
        void OnSubmitClicked(object sender, EventArgs args)
        {
            switch (CurrentAlertTypeIndex)
            {
                case 0:
                    if(AlertHistoryModel != null)
                    ModifyIndexOrStockAlert();
                    else
                    CreateStockAlert();
                    break;

                case 1:
                    if (AlertHistoryModel != null)
                        ModifyIndexOrStockAlert();
                    else
                        CreateIndexAlert();
                    break;

                case 2:
                    if (AlertHistoryModel != null)
                        ModifyOrderAlert();
                    else
                        CreateOrderAlert();
                    break;
            }
        }

        /// <summary>
        /// In edit mode this button reads Delete and asks for confirmation through a CustomAlert
        /// that is created once and reused. In create mode it simply closes the widget.
        /// </summary>
        async void OnCloseClicked(object sender, EventArgs args)
        {
            if (AlertHistoryModel != null)
            {
                if (_CustomAlert == null)
                {
                    _CustomAlert = new CustomAlert();
                }
                _CustomAlert.ShowAlert(L10n.Localize("ARE_YOU_SURE",""), OnDeleteAlertSelected, 
                                       L10n.Localize("DELETE_ALERT", ""), 
                                       L10n.Localize("Ok",""),
                                       L10n.Localize("Cancel", ""));
            }
            else
            {
                MainPage.ProTradeNavigation.CloseWidget();
            }
        }

        void OnActionValueChanged()
        {
            _AlertActionType = ActionSegmentController.SelectedSegment;
        }


        /// <summary>
        /// Ignored in edit mode, which keeps the locked alert type from being changed.
        /// </summary>
        void OnAlertTypeValueChanged()
        {
            if (AlertHistoryModel != null)
            {
                return;
            }

            CurrentAlertTypeIndex = AlertTypeSegment.SelectedSegment;
            SelectAlertTypeSegment();
        }

        /// <summary>
        /// Stock and index reset the action segment, the value and the channels. Order resets only
        /// the drop-down and the channels, since it has no action or value fields.
        /// </summary>
        void SelectAlertTypeSegment()
        {
            switch (CurrentAlertTypeIndex)
            {
                case 0:
                    ResetIndexAndOrderCommonFields();
                    StockSegmentSelected();
                    break;

                case 1:
                    ResetIndexAndOrderCommonFields();
                    IndexSegmentSelected();
                    break;

                case 2:
                    ResetCommonFilds();
                    OrderSegmentSelected();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Shows only the index layouts. In edit mode the button shows the alert's symbol.
        /// Otherwise the selection is cleared and the list is fetched if none is cached.
        /// </summary>
        void IndexSegmentSelected()
        {
            OrderLayoutOne.IsVisible = false;
            OrderLayoutTwo.IsVisible = false;
            OrderLayoutThree.IsVisible = false;
            StockLayoutOne.IsVisible = false;
            StockLayoutTwo.IsVisible = false;

            IndexLayout.IsVisible = true;
            IndexAndTradeLayout.IsVisible = true;

            if (AlertHistoryModel != null)
            {
                IndexDropDownButton.Text = AlertHistoryModel.Tsym;
            }
            else
            {
                _SelectedIndexDetailModel = null;
                IndexDropDownButton.Text = _SelectString;
                if (IndexDetailModelList == null || IndexDetailModelList.Count == 0)
                {
                    GetAlertIndex();
                }
            }

        }

        void StockSegmentSelected()
        {
            OrderLayoutOne.IsVisible = false;
            OrderLayoutTwo.IsVisible = false;
            OrderLayoutThree.IsVisible = false;
            IndexLayout.IsVisible = false;

            StockLayoutOne.IsVisible = true;
            StockLayoutTwo.IsVisible = true;


            IndexAndTradeLayout.IsVisible = true;

            string _basedOnText = _SelectString;
            string _stockScripText = _SelectString;

            if (AlertHistoryModel != null)
            {
                _basedOnText = AlertHistoryModel.Field;
                _stockScripText = AlertHistoryModel.Tsym;
			}
			else
			{
                _BasedOnType = null;
                _StockScripModel = null;
			}

            BasedOnDropDownButton.Text = _basedOnText;
            if (StockScripModel != null)
			{
                _StockScripModel = StockScripModel;
				SelectStockLabel.Text = StockScripModel.TradingSymbol;
			}
			else 
			{
				SelectStockLabel.Text = _stockScripText;
			}
		}

        /// <summary>
        /// Shows only the order layouts and clears any earlier exchange, order and condition. In
        /// edit mode the alert's Target is looked up in TergetIdArray. If it is the third entry,
        /// for example, _OrderAlertType becomes 2; if it is not found, it stays null and
        /// ModifyOrderAlert asks for a condition.
        /// </summary>
        void OrderSegmentSelected()
        {
            IndexLayout.IsVisible = false;
            StockLayoutOne.IsVisible = false;
            StockLayoutTwo.IsVisible = false;
            IndexAndTradeLayout.IsVisible = false;
            OrderLayoutOne.IsVisible = true;
            OrderLayoutTwo.IsVisible = true;
            OrderLayoutThree.IsVisible = true;

            string _exchangeText = _SelectString;
            string _orderText = _SelectString;
            string _conditionText = _SelectString;

            _CurrentExchange = null;
            _SelectedOpenStock = null;
            _OrderAlertType = null;

            if (AlertHistoryModel != null)
            {
                _exchangeText = AlertHistoryModel.Exchange;
                _orderText = AlertHistoryModel.Tsym;

                int index = Array.IndexOf(StockAlertRest.TergetIdArray, AlertHistoryModel.Target);
                if (index != -1)
                {
                    _conditionText = StockAlertRest.TergetIdArray[index];
                    _OrderAlertType = index;
                }
            }

            ExchangeDropDownButton.Text = _exchangeText;
            OrderDropDownButton.Text = _orderText;
            OrderAlertConditionButton.Text = _conditionText;
        }

        /// <summary>
        /// Keeps only orders with status "open", "after market order req received" or "trigger
        /// pending". On failure the list stays empty.
        /// </summary>
        void GetAllOpenOrders(ObservableCollection<OpenOrderModel> openOrderModelList, int code, string message)
        {
            CustomActivityIndicatorManager.Hide(false);

            OpenOrderModelList = new List<OpenOrderModel>();
            if (code == 1)
            {
                bool ordersAvaliable = true;
                foreach (var orderModel in openOrderModelList)
                {
                    if (orderModel.Status == "open" ||
                        orderModel.Status == "after market order req received" ||
                        orderModel.Status == "trigger pending")
                    {
                        OpenOrderModelList.Add(orderModel);
                        // ordersAvaliable turns false after the first match, so only the first
                        // kept order with the given id fills the exchange, order and condition
                        // buttons.
                        if (this.orderModel != null && ordersAvaliable && orderModel.Nstordno.Equals(this.orderModel.Id))
                        {
                            _SelectedOpenStock = orderModel;
                            ExchangeDropDownButton.Text = _SelectedOpenStock.Exchange;
                            _CurrentExchange = ExchangeDropDownButton.Text;
                            OrderDropDownButton.Text = _SelectedOpenStock.Trsym + " | " + _SelectedOpenStock.Nstordno + " ";
                            OrderAlertConditionButton.Text = _SelectString;
                            ordersAvaliable = false;
                        }
                    }
                }
            }
            else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlertNoInternet((obj) =>
                    {
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            // Retries with _CurrentExchange, or with the exchange of the order
                            // passed in when no order was matched on the first attempt.
                            AlertRest.GetOpenOrders(_CurrentExchange ?? this.orderModel?.Exchange, GetAllOpenOrders);
                        }
                    }, code, message, true);
                });
            }
        }

        /// <summary>
        /// Checks in order: exchange, then order, then condition, then channels, stopping at the
        /// first failure with its own toast. The order's Symbol goes out as Token, its Nstordno as
        /// Comment, and Target comes from the condition index.
        /// </summary>
        void CreateOrderAlert()
        {
            if (_CurrentExchange == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_EXCHANGE",""));
                return;
            }

            if (_SelectedOpenStock == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_ORDER",""));
                return;
            }

            if (_OrderAlertType == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_ALERT_IF", ""));
                return;
            }

            if (!IsCommonFieldsValidate()) return;

            JObject postParameters = new JObject
            {
                { Keys.Exchange, _SelectedOpenStock.Exchange },
                { "Token", _SelectedOpenStock.Symbol},
                { "Comment", _SelectedOpenStock.Nstordno},
                { "Target", StockAlertRest.TergetIdArray[(int)_OrderAlertType] },
            };

            // Senton is built by concatenation: "EMAIL", "SMS" or "EMAILSMS", which matches the
            // values ResetCommonFilds reads back. A ticked channel whose contact detail is blank
            // is dropped; IsCommonFieldsValidate has made sure one is left.
            string alertType = string.Empty;

            if (MailCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_EmailString))
            {
                alertType = alertType + "EMAIL";
            }
            if (PhoneCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_PhoneNumberString))
            {
                alertType = alertType + "SMS";
            }
            postParameters.Add("Senton", alertType);

            CustomActivityIndicatorManager.Show();
            AlertRest.CreateOrderTradeAlert(postParameters, CreateAlertResponse);
        }

        /// <summary>
        /// The alert is identified by its ATMNumbr and keeps its Comment. Only the condition and
        /// the delivery channels are sent as new values.
        /// </summary>
        void ModifyOrderAlert()
        {
            if (_OrderAlertType == null)
            {
                Utility.MakeToast(L10n.Localize("SELECT_ALERT_IF", ""));
                return;
            }

            if (!IsCommonFieldsValidate()) return;

            JObject postParameters = new JObject
            {
                { "Comment", AlertHistoryModel.Comment },
                { Keys.ATMNumbr, AlertHistoryModel.ATMNumbr },
                { "Target", StockAlertRest.TergetIdArray[(int)_OrderAlertType]},
            };

            string sendon = string.Empty;

            if (MailCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_EmailString))
                sendon = sendon + "EMAIL";
            if (PhoneCheckbox.GetCheckBoxStatus() && !string.IsNullOrWhiteSpace(_PhoneNumberString))
                sendon = sendon + "SMS";

            postParameters.Add("Senton", sendon);

            CustomActivityIndicatorManager.Show();
            AlertRest.ModifyPerTradeAlert(postParameters, ModifyAlertResponse);
        }

        /// <summary>
        /// On success, caches the list so IndexSegmentSelected does not fetch it again. The retry
        /// dialog calls GetAlertIndex.
        /// </summary>
        void GetAlertIndexResponse(ObservableCollection<IndexModel> indexDetailModelList, int code, string error)
        {
            CustomActivityIndicatorManager.Hide(false);

            if (code == 1)
            {
                IndexDetailModelList = indexDetailModelList;
            }
            else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlertNoInternet((obj) =>
                    {
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            GetAlertIndex();
                        }
                    }, code, error, true);
                });
            }
        }

        /// <summary>
        /// The exchanges sent come from the stored user parameter under Keys.Exarr. The indicator
        /// is hidden in GetAlertIndexResponse.
        /// </summary>
        void GetAlertIndex()
        {
            JArray exchangeArray = (JArray)RestClient.Instance.UserParameter.GetUserParameter(Keys.Exarr);
            CustomActivityIndicatorManager.Show();
            AlertRest.GetAlertIndex(exchangeArray, GetAlertIndexResponse);
        }
    }
}

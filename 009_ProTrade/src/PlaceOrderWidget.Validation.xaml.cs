/*
 * Checks a place-order form and then opens either the order confirmation page or the brokerage
 * view. ConfirmOrder runs local checks one after another, and the first one that fails shows a
 * toast and stops. If circuit, GTD or SL-M checks are needed, it starts server requests instead.
 * Each request raises a shared request count and each response lowers it. The response that brings
 * the count to zero calls ValidatePage, which acts on the validationMessage and
 * circuitPriceValidationMessage fields that ConfirmOrder reset at its start. The rest of the file
 * handles drop-down choices, binds the cover-order trigger range, builds the context menu, and
 * re-enables the confirm button on each appearance.
 */
using System;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Size = Xamarin.Forms.Size;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Plugin.Connectivity.Abstractions;
using Newtonsoft.Json;
using System.Linq;

namespace ProTrade
{
    public partial class PlaceOrderWidget : WidgetView , ItemListener , DropDownButtonClicked ,IExpandableContextMenu , ITradingView
    {
        /// <summary>
        /// Closes the order widget without running any validation.
        /// </summary>
        private void CancelClicked(object sender, EventArgs e)
        {
            CloseWidget();
        }
        /// <summary>
        /// Clears the brokerage flag so that ValidatePage, once every check has passed, opens the
        /// confirmation page.
        /// </summary>
        private void ConfirmOrderClicked(object sender, EventArgs e)
        {
            IsCalledFromBrokerage = false;
            ConfirmOrder();
        }
        /// <summary>
        /// Sets the brokerage flag so that ValidatePage, once every check has passed, calls
        /// GetBrokerageInfo instead of opening the confirmation page.
        /// </summary>
        private void BrokerageClicked(object sender, EventArgs e)
        {
            IsCalledFromBrokerage = true;
            ConfirmOrder();
        }

        /// <summary>
        /// Inside this method the parameter hides the field of the same name. ValidatePage reads
        /// the field, which the click handlers set just before calling this method.
        /// </summary>
        private void ConfirmOrder(bool IsCalledFromBrokerage = false)
        {
            // Since && binds tighter than ||, this is true for every new cover order, and for an
            // edited cover order whose status is "trigger pending" in either letter case. Only
            // this flag gates the trigger-range check below.
            var IsCOAvailableforSquareoff = viewModel.ProductType.Equals("CO") && ! viewModel.IsEditMode || viewModel.ProductType.Equals("CO") && viewModel.IsEditMode && (viewModel.OrderStatus.Equals("trigger pending") || viewModel.OrderStatus.Equals("TRIGGER PENDING"));
            // Both result fields are set back to "success" so that a message left over from an
            // earlier confirmation cannot block or warn on this one. The server responses
            // overwrite them only when a check fails.
            if (!validationMessage.Equals("success"))
            {
                validationMessage = "success";
            }
            if (!circuitPriceValidationMessage.Equals("success"))
            {
                circuitPriceValidationMessage = "success";
            }
            double doubleDummy;
            int intDummy;
            int boardLotQuantity = scriptModel.BodLotQuantity.GetValueOrDefault();
            // A board lot of 0 is treated as 1. The modulo checks on quantity then never divide by
            // zero, and every whole quantity passes them.
            if (boardLotQuantity == 0)
            {
                boardLotQuantity = 1;
            }
            double tickSize = scriptModel.TickSize.GetValueOrDefault();
            int multiplier = scriptModel.Multiplier.GetValueOrDefault();
            int decimalPrecision = scriptModel.DecimalPrecision.GetValueOrDefault();

            // This value is used only in the "should be multiple of" toasts. The check itself uses
            // the raw tick size, multiplier and precision.
            double tickSizeToShow = Utility.TickSizeToDisplay(tickSize, multiplier, decimalPrecision);

            // An entry left ending in a decimal point gets a zero appended, so "12." becomes
            // "12.0" before it is parsed and sent on.
            viewModel.Price = viewModel.Price.EndsWith(".") ? viewModel.Price + "0" : viewModel.Price;
            viewModel.TriggerPrice = viewModel.TriggerPrice.EndsWith(".") ? viewModel.TriggerPrice + "0" : viewModel.TriggerPrice;
            viewModel.MarketProtectionPer = viewModel.MarketProtectionPer.EndsWith(".") ? viewModel.MarketProtectionPer + "0" : viewModel.MarketProtectionPer;

            if (viewModel.ProductType.Equals("BO"))
            {
                viewModel.SLvalue = viewModel.SLvalue.EndsWith(".") ? viewModel.SLvalue + "0" : viewModel.SLvalue;
                viewModel.SquareOffValue = viewModel.SquareOffValue.EndsWith(".") ? viewModel.SquareOffValue + "0" : viewModel.SquareOffValue;
            }

            // Limit and stop-loss orders carry no market protection. Forcing "0" here also keeps
            // the SL-M server check below from running for them.
            if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
            {
                viewModel.MarketProtectionPer = "0";
            }

            /* price validation */
            if (viewModel.IsPriceCheck)
            {
                if (viewModel.Price == null || viewModel.Price.Equals("") || !double.TryParse(viewModel.Price, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
                    return;
                }
            }

            if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) <= 0)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
                return;
            }

            /* secondray check of price tick size */
            if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) > 0)
            {
                 // A price that is positive but rejected by PriceValidation stops the order with a
                 // message naming the displayed tick size.
                 var priceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.Price),tickSize,multiplier,decimalPrecision);
                 if(!priceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("PRICE_TICK_SIZE", "Price should be multiple of") + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }

            
            /* trigger Price validation */
            if (viewModel.IsTriggerPriceCheck)
            {
                // Trigger price gets the same three steps as price: it must parse, be above zero,
                // and pass the tick check.
                if (viewModel.TriggerPrice == null || viewModel.TriggerPrice.Equals("") || !double.TryParse(viewModel.TriggerPrice, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
                    return;
                }
            }

            if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) <= 0)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
                return;
            }

            /* secondray check of trigger price tick size */
            if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) > 0)
            {
                 var priceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.TriggerPrice),tickSize,multiplier,decimalPrecision);
                 if(!priceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_TICK_SIZE", "Trigger Price should be multiple of") + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }
            if (IsCOAvailableforSquareoff)
            {
                // The bounds are read from the text of the range labels that updateCORange binds,
                // so the check depends on those bindings being in place. For example, with a range
                // of 100 to 105, a trigger of 106 is rejected, while 100 and 105 are both
                // accepted.
                if (Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(rangeStart.Text) || Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(rangeEnd.Text))
                {
                    Utility.MakeToast(L10n.Localize("TRIGGER_PRICE_SHOULD", "Trigger price should be in trigger range."));
                    return;
                }
            }

            // Because of precedence, this test covers cover-order limit orders and stop-loss
            // orders of any product. For a buy, a trigger above the price is rejected: with price
            // 100, a trigger of 101 fails and a trigger of 100 passes.
            if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") 
                || viewModel.OrderType.Equals("SL"))
            {
                if (viewModel.TransactionType.Equals("B") 
                    && Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(viewModel.Price))
                {
                    Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_LT_PRICE", "Trigger price should be less than buy price."));
                    return;
                }
            }

            if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") 
                || viewModel.OrderType.Equals("SL"))
            {
                // This is the mirror rule for sells: with price 100, a trigger of 99 is rejected
                // and a trigger of 100 is accepted.
                if (viewModel.TransactionType.Equals("S") 
                    && Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(viewModel.Price))
                {
                    Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_GT_PRICE", "Trigger price should be greater than sell price"));
                    return;
                }
            }

            // Bracket-order stop loss and target are checked only when placing a new order, never
            // when editing one. "Absolute" values must parse as positive doubles on the tick grid,
            // and "Ticks" values must parse as positive integers.
            if(!viewModel.IsEditMode &&  viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute"))
            {
                if (viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !double.TryParse(viewModel.SLvalue, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
                    return;
                }
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks"))
            {
                // In Ticks mode a decimal entry such as "2.5" fails int.TryParse and is rejected.
                if(viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !int.TryParse(viewModel.SLvalue,out intDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
                    return;
                }
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks")
            && Convert.ToInt32(viewModel.SLvalue) <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SLvalue) <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SLvalue) > 0) 
            {
                 var stoplossPriceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.SLvalue),tickSize,multiplier,decimalPrecision);
                 if(!stoplossPriceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("SL_MULTIPLE_TICKS", "Stop loss Price should be multiple of ")  + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }

            // The target value goes through the same Absolute and Ticks steps as the stop loss
            // above, with target-specific messages.
            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute"))
            {
                if (viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !double.TryParse(viewModel.SquareOffValue, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
                    return;
                }
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks"))
            {
                if(viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !int.TryParse(viewModel.SquareOffValue,out intDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
                    return;
                }
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks")
            && Convert.ToInt32(viewModel.SquareOffValue)  <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SquareOffValue) <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SquareOffValue) > 0) 
            {
                 var targetPriceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.SquareOffValue),tickSize,multiplier,decimalPrecision);
                 if(!targetPriceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("TARGET_MULTIPLE_TICKS", "Target Price should be multiple of ")  + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }


            /*quantity validation*/
            if (viewModel.Quantity == null || viewModel.Quantity.Equals("") 
            || !int.TryParse(viewModel.Quantity, out intDummy) || Convert.ToInt32(viewModel.Quantity) < 1) {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY", ""));
                return;
            }

            // Unless quantity is entered in lots, it must be a whole multiple of the board lot.
            // With a lot of 25, a quantity of 60 leaves 10 and is rejected, while 75 passes.
            if(!viewModel.IsItLot && Convert.ToInt32(viewModel.Quantity) % boardLotQuantity != 0) {
                Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_QUANTITY", "Quantitiy should be multiple of") + " " + boardLotQuantity.ToString() );
                return;
            }

            // Disclosed quantity must be filled in and parse as an integer only while its field is
            // visible.
            if (viewModel.IsDiscQuantityVisible) {
                if (viewModel.DiscQuantity == null || viewModel.DiscQuantity.Equals("") || !int.TryParse(viewModel.DiscQuantity, out intDummy)) {
                    Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_DISC_QUANTITY", ""));
                    return;
                }
            }

            // This check runs whenever the disclosed quantity parses, whether or not its field is
            // visible. intDummy holds the parsed value; with a lot of 25, a disclosed quantity of
            // 30 is rejected.
            if (!viewModel.IsItLot && int.TryParse(viewModel.DiscQuantity, out intDummy) && intDummy % boardLotQuantity != 0) {
                Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_DISC_QUANTITY", "Disclosed Quantitiy should be multiple of") + " " + boardLotQuantity.ToString() );
                return;
            }

            // The upper limit applies only when the view model turns on the maximum-quantity
            // check.
            if (viewModel.IsMaxQuantityCheck && Convert.ToInt32(viewModel.Quantity) > viewModel.AllowedMaxQuantity) {
                Utility.MakeToast(L10n.Localize("MAXIMUM_AVILABLE_QUENTITY_IS", "") + " " + viewModel.AllowedMaxQuantity.ToString());
                return;
            }

            // Any result other than "success" from the view model's disclosed-quantity rule is
            // shown as the toast text.
            if(! viewModel.ProcessDiscQuantityCheck().Equals("success")) {
                Utility.MakeToast(viewModel.ProcessDiscQuantityCheck());
                return;
            }

            if (viewModel.IsMarketProtectionEnabled) {
                if (viewModel.MarketProtectionPer == null || viewModel.MarketProtectionPer.Equals("") || !double.TryParse(viewModel.MarketProtectionPer, out doubleDummy)) {
                    Utility.MakeToast(L10n.Localize("ENTER_VALID_MARKET_PROTECTION", ""));
                    return;
                }
            }

            if (viewModel.IsMarketProtectionEnabled) {
                // Market protection must lie between 0 and 100, both ends included, so 100 passes
                // and 100.5 fails.
                if (Convert.ToDouble(viewModel.MarketProtectionPer) > 100 || Convert.ToDouble(viewModel.MarketProtectionPer) < 0) {
                    Utility.MakeToast(L10n.Localize("MARKET_PROTECTION", ""));
                    return;
                }
            }

            // If a server check is needed, this branch only starts the requests, and ValidatePage
            // runs later from the response that brings the request count to zero. Otherwise
            // ValidatePage is called right away with both results still "success".
            if (viewModel.IsCircuitCheck || viewModel.IsGTDCheck 
            || (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out doubleDummy) 
            && double.Parse(viewModel.MarketProtectionPer) > 0))
            {
                if(viewModel.IsCircuitCheck) {
                    CheckCrktPriceRange();
                }

                if(viewModel.IsGTDCheck ) {
                    ValidateGTD();
                }

                // The SL-M check is sent only when a positive market protection is entered. The
                // same condition is repeated here because the outer test also lets in the circuit
                // and GTD cases.
                if (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out doubleDummy) && double.Parse(viewModel.MarketProtectionPer) > 0)
                {
                    ValidateSLMPrice();
                }
            } else {
                ValidatePage();
            }
        }

        /// <summary>
        /// A failed GTD or SL-M check (validationMessage) blocks the order with a toast. A failed
        /// circuit check only leads to the warning dialog below. With both at "success", the
        /// brokerage flag decides between the confirmation page and GetBrokerageInfo.
        /// </summary>
        public void ValidatePage()
        {
            if (validationMessage.Equals("success"))
            {
                if (circuitPriceValidationMessage.Equals("success"))
                {
                    if (!IsCalledFromBrokerage)
                    {
                        this.IsCalledFromBrokerage = false;
                        OpenConfirmationPage();
                    }
                    else
                    {
                        GetBrokerageInfo();
                    }
                }
                else
                {
                    // A failed circuit check is only a warning. Choosing Continue opens the
                    // confirmation page or the brokerage view, as the pressed button asked, while
                    // any other choice leaves the order on this screen.
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(circuitPriceValidationMessage, obj =>
                    {
                        if (obj.ToString().Equals("PositiveButton"))
                        {
                            if (IsCalledFromBrokerage)
                            {
                                GetBrokerageInfo();
                            }
                            else
                            {
                                OpenConfirmationPage();
                            }
                        }
                    }, L10n.Localize("WARNING", ""), L10n.Localize("Continue", ""), L10n.Localize("Cancel", ""));
                }
            }
            else {
                Utility.MakeToast(validationMessage);
            }
        }

        /// <summary>
        /// Fills the display-only fields of the view model and then opens the confirmation widget.
        /// Orders with no stop loss or target show "NA" for those fields.
        /// </summary>
        private void OpenConfirmationPage()
        {
            if (viewModel.ProductType.Equals("BO")) {
                viewModel.SquareOffValueStr = viewModel.SquareOffValue;
                viewModel.SLvalueStr = viewModel.SLvalue;
            } else {
                viewModel.SquareOffValueStr = "NA";
                viewModel.SLvalueStr = "NA";
            }

            viewModel.MarketProtectionPerStr = viewModel.MarketProtectionPer;

            // Limit and stop-loss orders show "NA" for market protection. A limit order sends a
            // trigger of "0", except for a cover order, whose trigger is still needed.
            if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL")) {
                viewModel.MarketProtectionPerStr = "NA";
                if(viewModel.OrderType.Equals("L") && !viewModel.ProductType.Equals("CO")) {
                    viewModel.TriggerPrice = "0";
                }
            } else if (viewModel.OrderType.Equals("MKT") || viewModel.OrderType.Equals("SL-M")) {
                viewModel.Price = "0";
                if(viewModel.MarketProtectionPer.Equals("")) {
                    viewModel.MarketProtectionPerStr = "NA";
                }
            }

            // For date-based retentions, the validity shown is the formatted DateDays, which
            // ValidateGTDResponse may have filled from the server. For any other retention, the
            // retention name itself is shown and DateDays becomes "NA".
            if (viewModel.Retention.Equals("GTD") || viewModel.Retention.Equals("GTDys") || viewModel.Retention.Equals("GTT")) {
                viewModel.DisplayValidity = Utility.FormatDateTime(viewModel.DateDays + "", Utility.DateType.GENERALDATE);
            } else {
                viewModel.DisplayValidity = viewModel.Retention;
                viewModel.DateDays = "NA";
            }

            // The button is tested and disabled inside the lock, so only the first call that finds
            // it enabled goes on to open a confirmation widget. onAppearing enables it again when
            // this widget is shown once more.
            lock (this) 
            {
                if(! ConfirmOrderButton.IsEnabled) {
                    return;
                }
                ConfirmOrderButton.IsEnabled = false;
            }

            ConfirmOrderWidget confirmOrderWidget = new ConfirmOrderWidget(getConfirmPageData());
            this.OpenWidget(confirmOrderWidget, "Confirm Order");
        }

        /// <summary>
        /// Copies the fields the confirmation page needs into a new PlaceOrderModel. Any view-model
        /// field not listed here does not reach that page.
        /// </summary>
        private PlaceOrderModel getConfirmPageData()
        {
            PlaceOrderModel confirmPageData = new PlaceOrderModel();
            confirmPageData.Symbol = viewModel.Symbol;
            confirmPageData.Exchange = viewModel.Exchange;
            confirmPageData.TransactionTypeStr = viewModel.TransactionTypeStr;
            confirmPageData.OrderTypeValue = viewModel.OrderTypeValue;
            confirmPageData.ProductType = viewModel.ProductType;
            confirmPageData.Quantity = viewModel.Quantity;
            confirmPageData.DiscQuantity = viewModel.DiscQuantity;
            confirmPageData.Price = viewModel.Price;
            confirmPageData.TriggerPrice = viewModel.TriggerPrice;
            confirmPageData.SLvalueStr = viewModel.SLvalueStr;
            confirmPageData.SquareOffValueStr = viewModel.SquareOffValueStr;
            confirmPageData.MarketProtectionPerStr = viewModel.MarketProtectionPerStr;
            confirmPageData.DisplayValidity = viewModel.DisplayValidity;
            confirmPageData.Amo = viewModel.Amo;
            confirmPageData.NestOrderNo = viewModel.NestOrderNo;
            confirmPageData.ExchangeOrderNo = viewModel.ExchangeOrderNo;
            confirmPageData.TransactionType = viewModel.TransactionType;
            confirmPageData.IsEditMode = viewModel.IsEditMode;
            confirmPageData.OrderType = viewModel.OrderType;
            confirmPageData.Retention = viewModel.Retention;
            confirmPageData.CompanyName = viewModel.CompanyName;
            confirmPageData.SymbolName = viewModel.SymbolName;
            confirmPageData.OrderStatus = viewModel.OrderStatus;
            confirmPageData.FilledQuantity = viewModel.FilledQuantity;
            confirmPageData.DateDays = viewModel.DateDays;
            confirmPageData.RequestID = viewModel.RequestID;
            confirmPageData.TokenNo = viewModel.TokenNo;            
            confirmPageData.TargetType = viewModel.TargetType;
            confirmPageData.SLType = viewModel.SLType;
            confirmPageData.PriceType = viewModel.PriceType;
            confirmPageData.PosSquareFlg = viewModel.PosSquareFlg;
            confirmPageData.MinQuantity = viewModel.MinQuantity;
            confirmPageData.BrokerClient = viewModel.BrokerClient;
            confirmPageData.ScripModel = viewModel.ScripModel;
            confirmPageData.ordergenerationtype = viewModel.ordergenerationtype;
            confirmPageData.IsSquareOff = viewModel.IsSquareOff;
            confirmPageData.IsItLot = viewModel.IsItLot;
            confirmPageData.LotSize = viewModel.LotSize;

            return confirmPageData;
        }

        /// <summary>
        /// Handles a choice from the shared drop-down. It hides the list, puts the chosen label on
        /// whichever button opened it, and stores the chosen key in the view model field that
        /// belongs to that button.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            dropDownView.hideDropDown();
            string topLblString = dropDownDataModel.topLblString;
            activeDropDownBtn.Text = topLblString;
            if (activeDropDownBtn == productButton)
            {
                viewModel.ProductType = dropDownDataModel.key;
                // A cover order gets its retention label set to the localized "day" text with any
                // "DROPDOWN_" text removed. Its trigger range is then bound.
                if (viewModel.ProductType.Equals("CO")) {
                    retentionButton.Text = L10n.Localize("DROPDOWN_DAY","").Replace("DROPDOWN_","");
                }
                if (viewModel.ProductType.Equals("CO")) {
                    updateCORange();
                }
                // Retention choices are refreshed only once the retention list has been loaded.
                if(retentionList != null) {
                    updateRetentionType();
                }
            }
            else if (activeDropDownBtn == retentionButton)
            {
                // A new retention can change which order types are offered, so the order-type list
                // is reloaded.
                viewModel.Retention = dropDownDataModel.key;
                LoadOrderTypes();
            }
            else if (activeDropDownBtn == orderTypeButton)
            {
                viewModel.OrderType = dropDownDataModel.key;
            }
        }

        /// <summary>
        /// Binds the trigger-range labels to the scrip model, formatting them with its decimal
        /// precision. ConfirmOrder later reads these labels to bound a cover order's trigger.
        /// </summary>
        public void updateCORange() {
            triggerRangeLayout.BindingContext = scriptModel;
            coverPercentage.SetBinding(Label.TextProperty, "CoverPercentageData");
            NumberFormatConverter formatConverter = new NumberFormatConverter(scriptModel.DecimalPrecision);   

            // Unlike the flag in ConfirmOrder, this one is true only for an edited cover order in
            // trigger-pending status, which is the case where it is being squared off.
            bool IsCOAvailableforSquareoff = false;
            if(viewModel.IsEditMode && viewModel.ProductType.Equals("CO")) {
                if(viewModel.OrderStatus.Equals("trigger pending") || viewModel.OrderStatus.Equals("TRIGGER PENDING")) {
                    IsCOAvailableforSquareoff = true;
                }
            }

            // For a sell, the range is TriggerPriceBuy to COLTP when squaring off, and
            // BestBuyPrice to TriggerPriceSell otherwise. For a buy, it is COLTP to
            // TriggerPriceSell when squaring off, and TriggerPriceBuy to BestSellPrice otherwise.
            if(viewModel.TransactionType.Equals("S")) {
                rangeStart.SetBinding(Label.TextProperty,new Binding(IsCOAvailableforSquareoff? "TriggerPriceBuy": "BestBuyPrice",BindingMode.Default,formatConverter));
                rangeEnd.SetBinding(Label.TextProperty, new Binding(IsCOAvailableforSquareoff ? "COLTP" : "TriggerPriceSell",BindingMode.Default,formatConverter));
            } else {
                rangeStart.SetBinding(Label.TextProperty,new Binding(IsCOAvailableforSquareoff? "COLTP": "TriggerPriceBuy",BindingMode.Default,formatConverter));
                rangeEnd.SetBinding(Label.TextProperty,new Binding(IsCOAvailableforSquareoff? "TriggerPriceSell": "BestSellPrice",BindingMode.Default,formatConverter));
            }
        }

        /// <summary>
        /// Asks the order service whether the price lies within the circuit range. The request
        /// count is raised before sending, so that ValidatePage waits for this answer.
        /// </summary>
        public void CheckCrktPriceRange()
        {
            JObject circuitObject = new JObject();
            circuitObject.Add("Exchange", viewModel.Exchange);
            circuitObject.Add("Token", viewModel.TokenNo);
            circuitObject.Add("Price", viewModel.Price);

            IncreaseReqCount();
            orderService.CheckCrktPriceRange(circuitObject, CheckCrktPriceRangeResponse);
        }

        /// <summary>
        /// Runs on the main thread, where it lowers the request count. A failure only stores the
        /// message as a circuit warning, so the user may still continue. Only the last outstanding
        /// response calls ValidatePage.
        /// </summary>
        void CheckCrktPriceRangeResponse(JObject data, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    Log.print(data.ToString());
                }
                else
                {
                    circuitPriceValidationMessage = message;
                    Log.print(circuitPriceValidationMessage);
                }
                if (viewModel.RequestCount == 0)
                {
                    ValidatePage();
                }
            });

        }

        /// <summary>
        /// Sends the exchange, expiry date, retention and requested validity to the order service
        /// so it can validate the good-till-date choice.
        /// </summary>
        public void ValidateGTD() {
            JObject gtdObject = new JObject();
            gtdObject.Add("Exchange", viewModel.Exchange);
            gtdObject.Add("Expdate", viewModel.ExpiryDate);
            gtdObject.Add("Retention", viewModel.Retention);
            gtdObject.Add("Gtdval", viewModel.ValidateDateDays);

            IncreaseReqCount();
            orderService.ValidateGTD(gtdObject, ValidateGTDResponse);
        }

        void ValidateGTDResponse(JObject data, int responseCode, string message)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                // On success, the server's "Date" becomes DateDays. ValidateDateDays is read first
                // and written back afterwards, so it ends with the value it had before the
                // assignment. On failure, the server message becomes a blocking validation
                // message.
                if (responseCode == 1)
                {
                    Log.print(data.ToString());
                    string ValidateDays = viewModel.ValidateDateDays;
                    viewModel.DateDays = data["Date"].ToString();
                    viewModel.ValidateDateDays = ValidateDays;
                }
                else
                {
                    validationMessage = message;
                }

                if (viewModel.RequestCount == 0)
                {
                    ValidatePage();
                }
            });
        }

        /// <summary>
        /// Sends the trigger price, the buy or sell side, and the market protection percent for the
        /// server's SL-M price check.
        /// </summary>
        public void ValidateSLMPrice() {
            JObject SLMObject = new JObject();
            SLMObject.Add("sExchange", viewModel.Exchange);
            SLMObject.Add("sToken", viewModel.TokenNo);
            SLMObject.Add("sSLPrice", viewModel.TriggerPrice);
            SLMObject.Add("sOrderType", viewModel.TransactionType);
            SLMObject.Add("sMarketProtection", viewModel.MarketProtectionPer + "");

            IncreaseReqCount();
            orderService.ValidateSLMPrice(SLMObject, ValidateSLMPriceResponse);
        }

        void ValidateSLMPriceResponse(JObject data, int responseCode, string message)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                Log.print("ValidateSLMPriceResponse - Output ");
                if (responseCode == 1)
                {
                    // A successful reply still fails the check when its "msg" is anything other
                    // than "Y". In that case the returned text becomes the blocking message.
                    string msg = data["msg"].ToString();
                    if (!msg.Equals("Y"))
                    {
                        validationMessage = msg;
                    }
                    Log.print(data.ToString());
                }
                else
                {
                    validationMessage = message;
                }

                if (viewModel.RequestCount == 0)
                {
                    ValidatePage();
                }
            });
        }

        /// <summary>
        /// These lifecycle hooks do nothing for this widget.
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
        /// Runs each time the widget is shown. The context menu is built only on the first
        /// appearance, because the flag is cleared after building it.
        /// </summary>
        public override void onAppearing()
        {
            MainPage.MenuItems.NormalPageIcon();
            scripLayout.SetupCell(scriptModel);
            if (prepareContextMenu)
            {
                ExpContextMenu.IsVisible = true;
                PrepareContextMenu();
                prepareContextMenu = false;
            }

            ExpContextMenu.MakeMenuItemsClickable();
            
            // The trigger-range binding is set again for a cover order, because onDisappearing
            // clears the range layout's binding context.
            if (viewModel.ProductType != null && viewModel.ProductType.Equals("CO")) {
                 updateCORange();
            }

            // Restores the confirm button that OpenConfirmationPage disabled, and rebinds its
            // background to the view model's TransactionColor.
            if(! ConfirmOrderButton.IsEnabled) {
                ConfirmOrderButton.IsEnabled = true;
                ConfirmOrderButton.RemoveBinding(VisualElement.BackgroundColorProperty);
                ConfirmOrderButton.SetBinding(VisualElement.BackgroundColorProperty, "TransactionColor");
            }
        }

        /// <summary>
        /// Builds five menu options that share the same colours and font size. Each Identifier
        /// matches its Text.
        /// </summary>
        private void PrepareContextMenu()
        {
            var menuList = new List<MenuOption>{
              new MenuOption {
                  Text = "Chart",
                  Identifier = "Chart",
                  Icon = FontIcon.CHART,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Detail",
                  Identifier = "Detail",
                  Icon = FontIcon.DETAIL,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Depth",
                  Identifier = "Depth",
                  Icon = FontIcon.DEPTH,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Order",
                  Identifier = "Order",
                  Icon = FontIcon.NAV_BOOK_ORDER,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Position",
                  Identifier = "Position",
                  Icon = FontIcon.NAV_POSITION,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              }
          };



            Device.BeginInvokeOnMainThread(() =>
            {
                // Each item gets an equal share of the content width less 30. For example, a width
                // of 380 leaves 350, which gives items of 70 across the five options.
                ExpContextMenu.SetItemSize((int)((Content.Width - 30) / menuList.Count()));
                ExpContextMenu.RenderContextMenu(menuList);
                ExpContextMenu.Listner = this;
            });
        }

        /// <summary>
        /// Drops the range and scrip bindings while the widget is hidden. onAppearing binds the
        /// scrip cell again, and binds the range again for cover orders.
        /// </summary>
        public override void onDisappearing()
        {
            triggerRangeLayout.BindingContext = null;
            scripLayout.removeBinding();
        }
    }
}

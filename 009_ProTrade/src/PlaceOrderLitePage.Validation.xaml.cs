/*
 * Lets a user pick and check an order before it goes to a confirmation popup. It first chooses
 * default product and order types from the exchange's lists and saved preferences, and dropdown
 * picks update the dependent lists. On confirm, it validates prices, trigger prices, bracket stop
 * loss and target, quantities and market protection locally. Any failure shows a toast and stops.
 * It may then send circuit, GTD and SL-M checks to the server, whose callbacks write into
 * validationMessage or circuitPriceValidationMessage. When RequestCount drops to zero,
 * ValidatePage either opens the confirmation widget with a PlaceOrderModel copy of the view model
 * or shows the stored message.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class PlaceOrderLitePage : WidgetView, ItemListener, DropDownButtonClicked, IExpandableContextMenu
    {
        /// <summary>
        /// Sets viewModel.ProductType from the exchange's product list and returns false, after a
        /// close alert, when the list is empty. In edit or max-quantity mode a non-empty
        /// selectedPCode wins. Otherwise the saved preference for the exchange's segment is used if
        /// the list contains it, then DELIVERY, then the first entry. For example, in segment
        /// EQUITY with a saved product absent from ["CNC","DELIVERY"], the result is DELIVERY.
        /// </summary>
        bool LoadProductTypes()
        {
            List<String> productList = Utility.GetAllProductForExchange(scriptModel.ExchangeName);
            String segment = Utility.GetSegmentForExchange(scriptModel.ExchangeName);
            productsList = productList.ToArray();

            // An empty product list leaves ProductType unchanged and tells the caller to stop.
            if (productsList.Count() < 1)
            {
                ShowCloseAlert(L10n.Localize("UNABLE_TO_FETCH_PRODUCT_TYPES"));
                return false;
            }

            if (viewModel.IsEditMode || viewModel.IsMaxQuantityCheck)
            {
                // selectedPCode is consulted only in this branch; outside edit and max-quantity
                // mode it has no effect on the choice.
                if (!selectedPCode.Equals(""))
                {
                    viewModel.ProductType = selectedPCode;
                }
                else if (segment == "EQUITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.EquityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.EquityProductType, null);
                }
                else if (segment == "CURRENCY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CurrencyProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CurrencyProductType, null);
                }
                else if (segment == "DERIVATIVE" && productsList.Contains(prefs.GetInstance().GetData(Keys.DerivativeProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.DerivativeProductType, null);
                }
                else if (segment == "COMMODITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CommodityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CommodityProductType, null);
                }
                else if (productsList.Contains("DELIVERY"))
                {
                    viewModel.ProductType = "DELIVERY";
                }
                else
                {
                    viewModel.ProductType = productsList[0];
                }
            }
            else
            {
                // Same preference order as above, minus the selectedPCode step.
                if (segment == "EQUITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.EquityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.EquityProductType, null);
                }
                else if (segment == "CURRENCY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CurrencyProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CurrencyProductType, null);
                }
                else if (segment == "DERIVATIVE" && productsList.Contains(prefs.GetInstance().GetData(Keys.DerivativeProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.DerivativeProductType, null);
                }
                else if (segment == "COMMODITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CommodityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CommodityProductType, null);
                }
                else if (productsList.Contains("DELIVERY"))
                {
                    viewModel.ProductType = "DELIVERY";
                }
                else
                {
                    viewModel.ProductType = productsList[0];
                }
            }

			// Looks up the localized "DROPDOWN_" label and strips the prefix, so if Localize hands
			// back the key unchanged, e.g. "DROPDOWN_CO", the button still shows "CO".
			productButton.Text = L10n.Localize("DROPDOWN_" + viewModel.ProductType).Replace("DROPDOWN_","");

			// CO orders need the trigger range labels bound, because ConfirmOrderClicked reads
			// them back when checking the trigger price.
			if(viewModel.ProductType.Equals("CO")){
				updateCORange();		
			}

            // Retention options depend on the product, so they are refreshed only once a retention
            // list exists.
            if (retentionList != null)
            {
                updateRetentionType();
			}

			return true;
    }

		/// <summary>
		/// Fills ordersList from the order types the service returns for the current product,
		/// retention and script, and picks viewModel.OrderType. An empty result shows a close alert
		/// and leaves OrderType as it was.
		/// </summary>
		void LoadOrderTypes()
		{
			JArray orderTypesData = orderService.GetOrderTypeForProduct(viewModel.ProductType, viewModel.Retention, scriptModel);

			if (orderTypesData.Count < 1)
			{
				ShowCloseAlert(L10n.Localize("UNABLE_TO_FETCH_ORDER_TYPES"));
				return;
			}

			List<String> orderList = new List<string>();

			foreach (JToken orderType in orderTypesData)
			{
				// Each JSON token is stored as its string form, which is what the filters and
				// preference lookup below compare against.
				orderList.Add(orderType.ToString());
			}

			ordersList = orderList.ToArray();

			Log.print("LoadOrderTypes - Output " + orderTypesData);

			// In edit mode, on the listed exchanges, an order that was L or MKT cannot be switched
			// to SL or SL-M, so those two types are dropped. In max-quantity mode they are always
			// dropped.
			if (viewModel.IsEditMode)
			{
				if ((viewModel.Exchange.Equals("MCXSX") || viewModel.Exchange.Equals("MCX") || viewModel.Exchange.Equals("BSE")
					|| viewModel.Exchange.Equals("BFO") || viewModel.Exchange.Equals("BCD"))
					&& (selectedOrderType.Equals("L") || selectedOrderType.Equals("MKT")))
				{
					List<String> orderList1 = new List<string>();
					foreach (JToken orderType in orderTypesData)
					{
						if (!orderType.ToString().Equals("SL") && !orderType.ToString().Equals("SL-M"))
							orderList1.Add(orderType.ToString());
					}

					ordersList = orderList1.ToArray();
				}
			}
			else if (viewModel.IsMaxQuantityCheck)
			{
				List<String> orderList1 = new List<string>();
				foreach (JToken orderType in orderTypesData)
				{
					if (!orderType.ToString().Equals("SL") && !orderType.ToString().Equals("SL-M"))
						orderList1.Add(orderType.ToString());
				}

				ordersList = orderList1.ToArray();
			}

			// The carried-over selectedOrderType is used once and then cleared, so a later reload,
			// e.g. after a retention change, falls back to the saved default or the first entry.
			if (!selectedOrderType.Equals("") && (viewModel.IsEditMode || viewModel.IsMaxQuantityCheck))
			{
				viewModel.OrderType = selectedOrderType;
				selectedOrderType = "";
			}
			else if (ordersList.Contains(prefs.GetInstance().GetData(Keys.DefaultOrderType, null)))
			{
				viewModel.OrderType = prefs.GetInstance().GetData(Keys.DefaultOrderType, null);
			}
			else
			{
				viewModel.OrderType = ordersList[0];
			}

			// The button shows the view model's display form of the order type rather than the raw
			// code.
			orderTypeButton.Text = viewModel.OrderTypeValue;
		}

		/// <summary>
		/// The side is set before reloading products because updateCORange, reached from
		/// LoadProductTypes for CO, chooses its range bindings by TransactionType.
		/// </summary>
		bool OnSell()
		{
			viewModel.TransactionType = "S";
			return LoadProductTypes();
		}

		bool OnBuy()
		{
			viewModel.TransactionType = "B";
			return LoadProductTypes();
		}

        /// <summary>
        /// Closes the widget without running any validation.
        /// </summary>
        void CancelClicked(object sender, EventArgs e)
		{
            CloseWidget();
        }

		/// <summary>
		/// Runs the client-side checks in a fixed order; the first failure shows a toast and
		/// returns. Only when all pass does it start the server checks or call ValidatePage.
		/// addRange is true for a new CO order, or for a CO order being edited whose status is
		/// "trigger pending" in either casing.
		/// </summary>
		void ConfirmOrderClicked(object sender, EventArgs e)
		{
			Boolean addRange = (viewModel.ProductType.Equals("CO") && !viewModel.IsEditMode 
			|| (viewModel.ProductType.Equals("CO") && viewModel.IsEditMode && ((viewModel.OrderStatus.Equals("trigger pending")||(viewModel.OrderStatus.Equals("TRIGGER PENDING"))))));
			// Clears any message left by an earlier confirm's server responses, so an old failure
			// cannot block this attempt.
			if (!validationMessage.Equals("success")) { validationMessage = "success"; }
            if (!circuitPriceValidationMessage.Equals("success")) { circuitPriceValidationMessage = "success"; }
            // A missing or zero board lot becomes 1, so the modulo checks below never divide by
            // zero and any whole quantity passes.
            Int32 bocolo = (scriptModel.BodLotQuantity == null || scriptModel.BodLotQuantity == 0) ? 1 : (Int32)scriptModel.BodLotQuantity;

			double ticksize = scriptModel.TickSize.GetValueOrDefault();
			Int32 multiplier = scriptModel.Multiplier.GetValueOrDefault();
			Int32 noDecimal = scriptModel.DecimalPrecision.GetValueOrDefault();
			// Only used to word the tick-size error messages.
			double tickSizeToDisplay = Utility.TickSizeToDisplay(ticksize,multiplier,noDecimal);

			// A value ending in "." is completed, e.g. "101." becomes "101.0", before parsing and
			// before it is shown on the confirmation page.
			viewModel.Price = viewModel.Price.EndsWith(".")?viewModel.Price+"0":viewModel.Price;
			viewModel.TriggerPrice = viewModel.TriggerPrice.EndsWith(".")?viewModel.TriggerPrice+"0":viewModel.TriggerPrice;
			viewModel.MarketProtectionPer = viewModel.MarketProtectionPer.EndsWith(".")?viewModel.MarketProtectionPer+"0":viewModel.MarketProtectionPer;
			if(viewModel.ProductType.Equals("BO")){
				viewModel.SLvalue = viewModel.SLvalue.EndsWith(".")?viewModel.SLvalue+"0":viewModel.SLvalue;
				viewModel.SquareOffValue = viewModel.SquareOffValue.EndsWith(".")?viewModel.SquareOffValue+"0":viewModel.SquareOffValue;
			}

			// Limit and stop-limit orders carry no market protection, so it is forced to "0". The
			// later protection checks, and the SL-M condition that requires a value above 0, then
			// see 0.
			if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				viewModel.MarketProtectionPer = "0";
			}

			if (viewModel.IsPriceCheck && (viewModel.Price == null || viewModel.Price.Equals("") || !double.TryParse(viewModel.Price, out double _)))
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
				return;
			}
			else if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) <= 0)
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
				return;
			}
			else if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) > 0 
			&& !Utility.PriceValidation(Convert.ToDouble(viewModel.Price),ticksize,multiplier,noDecimal)){
				Utility.MakeToast(L10n.Localize("PRICE_TICK_SIZE", "Price should be multiple of") +" "+ tickSizeToDisplay.ToString());
				return;
			}
			// Trigger price gets the same three-step check as price when IsTriggerPriceCheck is
			// set.
			if (viewModel.IsTriggerPriceCheck && (viewModel.TriggerPrice == null || viewModel.TriggerPrice.Equals("") || !double.TryParse(viewModel.TriggerPrice, out double _))){
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
				return;
			}
			else if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) <= 0){
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
				return;
			}
			else if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) > 0 
			&& !Utility.PriceValidation(Convert.ToDouble(viewModel.TriggerPrice), ticksize, multiplier, noDecimal)){
				Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_TICK_SIZE", "Trigger Price should be multiple of") +" "+ tickSizeToDisplay.ToString());
				return;
			}
			// The trigger must lie inside the range shown in the rangeStart and rangeEnd labels,
			// bounds included. For example, with a range of 98.50 to 100.00, a trigger of 97 is
			// rejected.
			if (addRange)
			{
				if (Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(rangeStart.Text)
				|| Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(rangeEnd.Text))
				{
					Utility.MakeToast(L10n.Localize("TRIGGER_PRICE_SHOULD", "Trigger price should be in trigger range."));
					return;
				}
			}

			// Since && binds tighter than ||, this block runs for CO limit orders and for every SL
			// order whatever the product. A buy trigger above the price is rejected: with price
			// 100 and trigger 101 it fails, while equal values pass.
			if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				if (viewModel.TransactionType.Equals("B") && Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(viewModel.Price))
				{
					Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_LT_PRICE", "Trigger price should be less than buy price."));
					return;
				}
			}

			if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				// The mirror rule for sells: with price 100, a trigger of 99 is rejected.
				if (viewModel.TransactionType.Equals("S") && Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(viewModel.Price))
				{
					Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_GT_PRICE", "Trigger price should be greater than sell price"));
					return;
				}
			}

			// Bracket stop loss is checked for new orders only. An Absolute value must parse as a
			// double, be above 0 and be a tick multiple. A Ticks value must parse as an int and be
			// above 0.
			if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute") && (viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !double.TryParse(viewModel.SLvalue, out double _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks") && (viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !int.TryParse(viewModel.SLvalue, out int _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks") && Convert.ToInt32(viewModel.SLvalue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute") && Convert.ToDouble(viewModel.SLvalue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute") 
			&& (!Utility.PriceValidation(Convert.ToDouble(viewModel.SLvalue),ticksize,multiplier,noDecimal))){
				Utility.MakeToast(L10n.Localize("SL_MULTIPLE_TICKS", "Stop loss Price should be multiple of ") + " " + tickSizeToDisplay.ToString());
				return;
			}

			// Bracket target follows the same rules as the stop loss, using TargetType and
			// SquareOffValue.
			if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute") 
				&& (viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !double.TryParse(viewModel.SquareOffValue, out double _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks") 
				&& (viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !int.TryParse(viewModel.SquareOffValue, out int _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks") 
				&& Convert.ToInt32(viewModel.SquareOffValue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute") 
			&& Convert.ToDouble(viewModel.SquareOffValue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute") 
			&& Convert.ToDouble(viewModel.SquareOffValue) > 0 && !Utility.PriceValidation(Convert.ToDouble(viewModel.SquareOffValue),ticksize,multiplier,noDecimal))
			{
				Utility.MakeToast(L10n.Localize("TARGET_MULTIPLE_TICKS", "Target Price should be multiple of ") + " " + tickSizeToDisplay.ToString());
				return;
			}

			// Quantity must be a whole number of at least 1. When it is not entered in lots, it
			// must also be a multiple of the board lot: with a lot of 50, 120 leaves 20 and is
			// rejected.
			if (viewModel.Quantity == null || viewModel.Quantity.Equals("") || !int.TryParse(viewModel.Quantity, out int _) || Convert.ToInt32(viewModel.Quantity) < 1)
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY"));
				return;
			}
			else if (!viewModel.IsItLot && Convert.ToInt32(viewModel.Quantity) % bocolo != 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_QUANTITY", "Quantitiy should be multiple of") + " " + bocolo.ToString());
				return;
			}

			// The format check applies only when the field is visible, but the board-lot check
			// runs whenever DiscQuantity parses as an int; an empty value skips it.
			if (viewModel.IsDiscQuantityVisible && (viewModel.DiscQuantity == null || viewModel.DiscQuantity.Equals("") || !int.TryParse(viewModel.DiscQuantity, out int _)))
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_DISC_QUANTITY"));
				return;
			}
			else if (!viewModel.IsItLot && int.TryParse(viewModel.DiscQuantity, out int discQty) && discQty % bocolo != 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_DISC_QUANTITY", "Disclosed Quantitiy should be multiple of") + " " + bocolo.ToString());
				return;
			}

			// In max-quantity mode the order cannot exceed AllowedMaxQuantity.
			if (viewModel.IsMaxQuantityCheck && Convert.ToInt32(viewModel.Quantity) > viewModel.AllowedMaxQuantity)
			{
				Utility.MakeToast(L10n.Localize("MAXIMUM_AVILABLE_QUENTITY_IS") + " " + viewModel.AllowedMaxQuantity.ToString());
				return;
			}

			// The view model returns "success" or the message to display, which is shown as is.
			if(!viewModel.ProcessDiscQuantityCheck().Equals("success")){
				Utility.MakeToast(viewModel.ProcessDiscQuantityCheck());
				return;
			}
			// When protection is enabled it must parse and lie within 0 to 100 inclusive.
			if (viewModel.IsMarketProtectionEnabled && (viewModel.MarketProtectionPer == null || viewModel.MarketProtectionPer.Equals("") 
			|| !double.TryParse(viewModel.MarketProtectionPer, out double _))){
				Utility.MakeToast(L10n.Localize("ENTER_VALID_MARKET_PROTECTION"));
				return;
			}
			if (viewModel.IsMarketProtectionEnabled && (Convert.ToDouble(viewModel.MarketProtectionPer) > 100 
			|| Convert.ToDouble(viewModel.MarketProtectionPer) < 0)){
				Utility.MakeToast(L10n.Localize("MARKET_PROTECTION"));
				return;
			}
			// If any server check is needed, each one is started and increments RequestCount.
			// Whichever response brings the count to zero calls ValidatePage. With no server
			// checks, ValidatePage runs at once with both messages still "success".
			if (viewModel.IsCircuitCheck || viewModel.IsGTDCheck || (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out double _) && double.Parse(viewModel.MarketProtectionPer) > 0))
			{
				if (viewModel.IsCircuitCheck)
				{
					CheckCrktPriceRange();
				}

				if (viewModel.IsGTDCheck)
				{
					ValidateGTD();
				}

				if (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out double _) && double.Parse(viewModel.MarketProtectionPer) > 0)
				{
					ValidateSLMPrice();
				}
			}
			else
			{
				ValidatePage();
			}
		}

		/// <summary>
		/// A failed validationMessage blocks the order with a toast. A failed
		/// circuitPriceValidationMessage is only a warning: the user can continue to the
		/// confirmation page or cancel.
		/// </summary>
		public void ValidatePage()
		{
			if (validationMessage.Equals("success"))
			{
				if (circuitPriceValidationMessage.Equals("success"))
				{
					OpenConfirmationPage();
				}
				else
				{
					CustomAlert alert = new CustomAlert();
					alert.ShowAlert(circuitPriceValidationMessage, delegate (CustomAlertButtonType obj)
					{
						// The pressed button is recognized by the enum value's name.
						if (obj.ToString().Equals("PositiveButton"))
						{
							OpenConfirmationPage();
						}
					}, L10n.Localize("WARNING"), L10n.Localize("Continue"), L10n.Localize("Cancel"), null, false, false, false);
				}
			}
			else
			{
				Utility.MakeToast(validationMessage);
			}
		}

		/// <summary>
		/// Normalizes display fields before the confirmation popup. Non-BO orders show "NA" for
		/// stop loss and target. L and SL show "NA" for protection, and a non-CO L order has its
		/// trigger set to "0". MKT and SL-M orders have price "0". These assignments change the
		/// view model itself, not just the copy sent to the popup.
		/// </summary>
		private void OpenConfirmationPage()
		{
			if (viewModel.ProductType.Equals("BO"))
			{
				viewModel.SquareOffValueStr = viewModel.SquareOffValue;
				viewModel.SLvalueStr = viewModel.SLvalue;
			}
			else
			{
				viewModel.SLvalueStr = "NA";
				viewModel.SquareOffValueStr = "NA";
			}

			viewModel.MarketProtectionPerStr = viewModel.MarketProtectionPer;
			if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				viewModel.MarketProtectionPerStr = "NA";
				if (viewModel.OrderType.Equals("L") && !viewModel.ProductType.Equals("CO"))
				{
					viewModel.TriggerPrice = "0";
				}

			}
			else if (viewModel.OrderType.Equals("MKT") || viewModel.OrderType.Equals("SL-M"))
			{
				viewModel.Price = "0";
				// An empty protection value is shown as "NA" instead of a blank.
				if(viewModel.MarketProtectionPer.Equals(""))
				{
					viewModel.MarketProtectionPerStr = "NA";
				}
			}


			// For date-based retentions the validity shown is DateDays, which ValidateGTDResponse
			// may have replaced with the server's date. Other retentions show the retention code
			// and mark DateDays "NA".
			if(viewModel.Retention.Equals("GTD")
				|| viewModel.Retention.Equals("GTDys") 
				|| viewModel.Retention.Equals("GTT"))
			{
				viewModel.DisplayValidity = viewModel.DateDays;
			}else{
				viewModel.DisplayValidity = viewModel.Retention;
				viewModel.DateDays = "NA";
			}

			// The popup receives a PlaceOrderModel built from the view model after the
			// normalization above.
			ConfirmOrderWidget popupPage = new ConfirmOrderWidget(getConfirmPageData());
			OpenWidget(popupPage, "Confirm Order");
		}

		/// <summary>
		/// Copies the view model fields the confirmation widget needs into a new PlaceOrderModel. A
		/// field not assigned here keeps its default in the popup, so any new confirmation field
		/// must be added here as well.
		/// </summary>
		PlaceOrderModel  getConfirmPageData(){
			PlaceOrderModel pageData = new PlaceOrderModel();
			pageData.Symbol = viewModel.Symbol;
			pageData.Exchange = viewModel.Exchange;
			pageData.TransactionTypeStr = viewModel.TransactionTypeStr;
			pageData.OrderTypeValue = viewModel.OrderTypeValue;
			pageData.ProductType = viewModel.ProductType;
			pageData.Quantity = viewModel.Quantity;
			pageData.DiscQuantity = viewModel.DiscQuantity;
			pageData.Price = viewModel.Price;
			pageData.TriggerPrice = viewModel.TriggerPrice;
			pageData.SLvalueStr = viewModel.SLvalueStr;
			pageData.SquareOffValueStr = viewModel.SquareOffValueStr;
			pageData.MarketProtectionPerStr = viewModel.MarketProtectionPerStr;
			pageData.DisplayValidity = viewModel.DisplayValidity;
			pageData.Amo = viewModel.Amo;
			pageData.NestOrderNo = viewModel.NestOrderNo;
			pageData.ExchangeOrderNo = viewModel.ExchangeOrderNo;
			pageData.TransactionType = viewModel.TransactionType;
			pageData.IsEditMode = viewModel.IsEditMode;
			pageData.OrderType = viewModel.OrderType;
			pageData.Retention = viewModel.Retention;
			pageData.CompanyName = viewModel.CompanyName;
			pageData.SymbolName = viewModel.SymbolName;
			pageData.OrderStatus = viewModel.OrderStatus;
			pageData.FilledQuantity = viewModel.FilledQuantity;
			pageData.DateDays = viewModel.DateDays;
			pageData.RequestID = viewModel.RequestID;
			pageData.TokenNo = viewModel.TokenNo;
			pageData.TargetType = viewModel.TargetType;
			pageData.SLType = viewModel.SLType;
			pageData.PriceType = viewModel.PriceType;
			pageData.PosSquareFlg = viewModel.PosSquareFlg;
			pageData.MinQuantity = viewModel.MinQuantity;
			pageData.BrokerClient = viewModel.BrokerClient;
			pageData.ScripModel = viewModel.ScripModel;
			pageData.ordergenerationtype = viewModel.ordergenerationtype;
			return pageData;
		}

		/// <summary>
		/// Handles a pick from whichever dropdown activeDropDownBtn points to; the button text is
		/// set from topLblString first for every dropdown. A product pick refreshes the retention
		/// options, and for CO it also forces the retention label to DAY and rebinds the trigger
		/// range. A retention pick reloads order types because they depend on product and
		/// retention. An order-type pick only stores the key.
		/// </summary>
		public void itemSelected(DropDownDataModel dropDownDataModel){
			dropDownView.hideDropDown();
			String displayValue = dropDownDataModel.topLblString;
			activeDropDownBtn.Text = displayValue;
			if (activeDropDownBtn == productButton){
				viewModel.ProductType = dropDownDataModel.key;
				if(viewModel.ProductType.Equals("CO")){
					retentionButton.Text = L10n.Localize("DROPDOWN_DAY").Replace("DROPDOWN_","");
				}
				if(viewModel.ProductType.Equals("CO")){
					updateCORange();
				}
				updateRetentionType();
			}
			else if (activeDropDownBtn == retentionButton){
				viewModel.Retention = dropDownDataModel.key;
				LoadOrderTypes();
			}
			else if (activeDropDownBtn == orderTypeButton)
			{
				viewModel.OrderType = dropDownDataModel.key;
			}
		}
		/// <summary>
		/// Binds the trigger range labels to scriptModel properties, formatted to the script's
		/// decimal precision. For a CO order being edited in trigger pending status the bounds come
		/// from other properties. For a sell the range is TriggerPriceBuy to COLTP when pending,
		/// and BestBuyPrice to TriggerPriceSell otherwise. For a buy it is COLTP to
		/// TriggerPriceSell when pending, and TriggerPriceBuy to BestSellPrice otherwise.
		/// </summary>
		public void updateCORange(){
			triggerRangeLayout.BindingContext = scriptModel;
			coverPercentage.SetBinding(Label.TextProperty,new Binding("CoverPercentageData"));
			NumberFormatConverter nfc = new NumberFormatConverter(scriptModel.DecimalPrecision);
			Boolean triggerPending = false;
			if(viewModel.IsEditMode && viewModel.ProductType.Equals("CO"))
			{
				if(viewModel.OrderStatus.Equals("trigger pending")||(viewModel.OrderStatus.Equals("TRIGGER PENDING")))
				{
					triggerPending = true;
				}
			}


			if(viewModel.TransactionType.Equals("S")){
				rangeStart.SetBinding(Label.TextProperty,new Binding(triggerPending?"TriggerPriceBuy":"BestBuyPrice", converter: nfc));
				rangeEnd.SetBinding(Label.TextProperty,new Binding(triggerPending?"COLTP":"TriggerPriceSell", converter: nfc));
			}else{
				rangeStart.SetBinding(Label.TextProperty,new Binding(triggerPending?"COLTP":"TriggerPriceBuy", converter: nfc));
				rangeEnd.SetBinding(Label.TextProperty,new Binding(triggerPending?"TriggerPriceSell":"BestSellPrice", converter: nfc));
			}
			
		}
		/// <summary>
		/// Sends exchange, token and price to the circuit-range check. The request count is raised
		/// before the call so the response cannot see zero too early.
		/// </summary>
		public void CheckCrktPriceRange()
		{
			JObject reqParams = new JObject();
			reqParams.Add("Exchange",viewModel.Exchange);
			reqParams.Add("Token",viewModel.TokenNo);
			reqParams.Add("Price",viewModel.Price);
			IncreaseReqCount();
			orderService.CheckCrktPriceRange(reqParams,CheckCrktPriceRangeResponse);
		}

		/// <summary>
		/// Runs on the main thread. A response code other than 1 stores the server message as a
		/// circuit warning, which ValidatePage lets the user override.
		/// </summary>
		void CheckCrktPriceRangeResponse(JObject data, int responseCode, String message)
		{
			Device.BeginInvokeOnMainThread(() => {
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
				if (viewModel.RequestCount == 0) { ValidatePage(); }
			});
		}

		/// <summary>
		/// Sends exchange, expiry date, retention and ValidateDateDays to the GTD validity check.
		/// </summary>
		public void ValidateGTD()
		{
			JObject reqParams = new JObject();
			reqParams.Add("Exchange", viewModel.Exchange);
			reqParams.Add("Expdate", viewModel.ExpiryDate);
			reqParams.Add("Retention", viewModel.Retention);
			reqParams.Add("Gtdval",viewModel.ValidateDateDays);
			IncreaseReqCount();
			orderService.ValidateGTD(reqParams, ValidateGTDResponse);
		}

		/// <summary>
		/// On success DateDays takes the server's "Date" value. ValidateDateDays is captured before
		/// and written back after that assignment, so it keeps its value even if the DateDays
		/// setter changes it. Any other response code makes the server message a blocking
		/// validation error.
		/// </summary>
		void ValidateGTDResponse(JObject data, int responseCode, String message)
		{
			Device.BeginInvokeOnMainThread(() => {
				DecreaseReqCount();
				if (responseCode.Equals(1))
				{
					Log.print(data.ToString());
					var vgtdValue = viewModel.ValidateDateDays;
					viewModel.DateDays = data["Date"].ToString();
					viewModel.ValidateDateDays = vgtdValue;
				}
				else { validationMessage = message; }
				if (viewModel.RequestCount == 0) { ValidatePage(); }
			});
		}

		/// <summary>
		/// Sends the trigger price as the SL price, the transaction side as sOrderType, and the
		/// market protection to the SL-M price check.
		/// </summary>
		public void ValidateSLMPrice()
		{
			JObject reqParams = new JObject();
			reqParams.Add("sExchange", viewModel.Exchange);
			reqParams.Add("sToken", viewModel.TokenNo);
			reqParams.Add("sSLPrice", viewModel.TriggerPrice);
			reqParams.Add("sOrderType", viewModel.TransactionType);
			reqParams.Add("sMarketProtection", viewModel.MarketProtectionPer.ToString());
			IncreaseReqCount();
			orderService.ValidateSLMPrice(reqParams, ValidateSLMPriceResponse);
		}

		/// <summary>
		/// On success a "msg" other than "Y" becomes the blocking validation error. A failed call
		/// stores the server message instead. Either way the last outstanding response calls
		/// ValidatePage.
		/// </summary>
		void ValidateSLMPriceResponse(JObject data, int responseCode, String message)
		{
			Device.BeginInvokeOnMainThread(() => {
				DecreaseReqCount();
				Log.print("ValidateSLMPriceResponse - Output ");
				if (responseCode.Equals(1))
				{
					String res = data["msg"].ToString();
					if (!res.Equals("Y")) { validationMessage = res; }
					Log.print(data.ToString());
				}
				else { validationMessage = message;}
				if (viewModel.RequestCount == 0) { ValidatePage(); }
			});
		}
	}
}

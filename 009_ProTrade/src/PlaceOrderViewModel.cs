/*
 * Backs an order-entry form. String inputs for quantity, disclosed quantity, price, trigger price
 * and percentages are cleaned on every set by ValidatedNumber, ValidatedPrice and
 * ValidatedPercentage. The ProductType, OrderType, Retention and TransactionType setters rewrite
 * many visibility and enablement flags from the exchange, order status and edit mode, and several
 * flag setters also invoke the callback delegate with an OrderViewType tag. Choosing the CO
 * product asks the order service for a cover percentage; LTPCoverPercentageResponse receives it,
 * updates the shared ScripModel and, for new orders, fills TriggerPrice. Because the setters read
 * each other's state, IsEditMode, Exchange, OrderStatus, ScripModel, Remark and the buy and sell
 * rates must be in place before ProductType, OrderType, Retention or TransactionType are assigned.
 * Changing those inputs afterwards does not rerun the earlier setters.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Every setter raises OnPropertyChanged with the property name as a literal string, so
    /// renaming a property means updating that string too, or bindings stop refreshing.
    /// </summary>
    public class PlaceOrderViewModel : BaseViewModel
    {
        /// <summary>
        /// Obtained once in the constructor from RestClient.Instance and used here only for the
        /// cover percentage request made when ProductType becomes CO.
        /// </summary>
        IOrderService orderService;

        private string symbol;
        public string Symbol
        {
            get { return symbol; }
            set
            {
                symbol = value;
                OnPropertyChanged("Symbol");
            }
        }

        public string ExgSegment { get; set; }

        public string ExpiryDate { get; set; }

        /// <summary>
        /// Written by the DateDays setter each time DateDays changes, so it always holds the last
        /// DateDays value, but it raises no change notification of its own.
        /// </summary>
        public string ValidateDateDays { get; set; }

        public int BrokerClient { get; set; }

        public string ProductAlias { get; set; }

        public string PosSquareFlg { get; set; }

        /// <summary>
        /// Overwritten by the TransactionType setter with SellRate for a buy and BuyRate otherwise,
        /// so those two rates must be set before TransactionType if Price is to be seeded from the
        /// right side.
        /// </summary>
        public double MarketPrice { get; set; }

        public int Multiplier { get; set; }

        public int TickSize { get; set; }

        public double BuyRate { get; set; }

        public double SellRate { get; set; }

        public int FilledQuantity { get; set; }

        public string Validity { get; set; }

        public string RequestID { get; set; }

        public int MarketProtectionFlag { get; set; }

        public int AllowedMaxQuantity { get; set; }

        public int LotSize { get; set; }

        public double[] COTriggerRange { get; set; }

        /// <summary>
        /// Of the check flags below, this class reads only IsMaxQuantityCheck; IsCircuitCheck,
        /// IsSLMCheck, IsGTDCheck, IsPriceCheck, IsTriggerPriceCheck and IsMarketProtectionCheck
        /// are written by the setters here as order type, retention and trigger visibility change,
        /// and IsDiscQuantityCheck is neither read nor written.
        /// </summary>
        public bool IsCircuitCheck { get; set; }

        public bool IsDiscQuantityCheck { get; set; }

        public bool IsSLMCheck { get; set; }

        public bool IsGTDCheck { get; set; }

        public bool IsPriceCheck { get; set; }

        public bool IsTriggerPriceCheck { get; set; }

        public bool IsMarketProtectionCheck { get; set; }

        /// <summary>
        /// When true, the Retention and ProductType setters keep the AMO toggle hidden, except that
        /// Retention still shows it when PosSquareFlg is "N"; the constructor starts it at false.
        /// </summary>
        public bool IsMaxQuantityCheck { get; set; }

        public bool IsSquareOff { get; set; }

        public string ordergenerationtype { get; set; }

        public string IsTrailingSL { get; set; }

        public string SLType { get; set; }

        public string TargetType { get; set; }

        public string PriceType { get; set; }

        public string OrderValidityDate { get; set; }

        /// <summary>
        /// Read and cast to double by LTPCoverPercentageResponse in edit mode, either when the
        /// CoFlag switch is off or when the best price is near zero for a trigger-pending CO, so it
        /// must hold a value in those cases.
        /// </summary>
        public double? RefLmtPrice { get; set; }

        private string exchange;
        public string Exchange
        {
            get { return exchange; }
            set
            {
                exchange = value;
                OnPropertyChanged("Exchange");
            }
        }

        private string dateDays;
        public string DateDays
        {
            get { return dateDays; }
            set
            {
                dateDays = value;
                // Mirroring happens before the notification, so anything that reacts to the
                // DateDays change already sees the same value in ValidateDateDays.
                ValidateDateDays = dateDays;
                OnPropertyChanged("DateDays");
            }
        }

        /// <summary>
        /// The retention code drives the AMO toggle, disclosed quantity visibility and which
        /// validity picker is shown; its setter reads productType, exchange, orderStatus and
        /// IsEditMode, so these must be set first because Equals is called on them.
        /// </summary>
        private string retention;
        public string Retention
        {
            get { return retention; }
            set
            {
                retention = value;
                OnPropertyChanged("Retention");

                // DateDays first takes the raw retention code; the GTD, GTDys and GTT branches
                // below overwrite it with a formatted date, a day count or a time.
                DateDays = retention;

                // Cleared up front and turned back on only inside the GTD family branch, so every
                // other retention ends with the validity area hidden.
                IsValidityVisible = false;

                // IOC hides the disclosed quantity; the AMO toggle shows only for a new, non-BO,
                // non-CO order that is not under the max quantity check.
                if (retention.Equals("IOC"))
                {
                    IsDiscQuantityVisible = false;
                    IsAmoVisible = (!productType.Equals("BO") && !productType.Equals("CO") && !IsEditMode && !IsMaxQuantityCheck);
                    // Writes the backing field directly, so the DiscQuantity setter's validation,
                    // change notification and lot label update do not run for this reset.
                    discQuantity = "0";
                }
                else
                {
                    // For non-IOC retentions, AMO is offered only on the listed exchanges for a
                    // new order that is neither CO nor BO and not under the max quantity check;
                    // everywhere else it is hidden.
                    if ((exchange.Equals("NSE") || exchange.Equals("BSE") || exchange.Equals("NFO") || exchange.Equals("BFO") || exchange.Equals("CDS") ||
                         exchange.Equals("BCD") || exchange.Equals("MCX") || exchange.Equals("NCDEX")) &&
                        !IsEditMode && !IsMaxQuantityCheck && !productType.Equals("CO") && !productType.Equals("BO"))
                    {
                        IsAmoVisible = true;
                    }
                    else
                    {
                        IsAmoVisible = false;
                    }

                    // Overrides the result just computed: under the max quantity check,
                    // PosSquareFlg "N" shows the AMO toggle whatever the exchange or product is.
                    if (IsMaxQuantityCheck)
                    {
                        if (PosSquareFlg == "N")
                        {
                            IsAmoVisible = true;
                        }
                    }

                    // Disclosed quantity visibility is adjusted only for exchanges other than NFO,
                    // BFO and MCXSXFO; on those three it keeps whatever value it already had.
                    if (!exchange.Equals("NFO") && !exchange.Equals("BFO") && !exchange.Equals("MCXSXFO"))
                    {
                        // Hides the field for a trigger-pending CO or BO, for any CO being edited,
                        // and for a BO being edited that carries a non-empty SyomOrderId; other BO
                        // or CO cases leave the flag unchanged.
                        if ((((orderStatus.Equals("trigger pending") || orderStatus.Equals("TRIGGER PENDING")) && (ProductType.Equals("CO") || ProductType.Equals("BO"))) ||
                            (IsEditMode && ProductType.Equals("CO") || (IsEditMode && ProductType.Equals("BO") && SyomOrderId != null && !SyomOrderId.Equals("")))))
                        {
                            IsDiscQuantityVisible = false;
                        }
                        else if (!ProductType.Equals("BO") && !ProductType.Equals("CO"))
                        {
                            IsDiscQuantityVisible = true;
                        }
                    }
                }

                // GTD, GTDys and GTT all raise IsGTDCheck and show the validity area, then each
                // picks exactly one of the date, days or time pickers.
                if (retention.Equals("GTD") || retention.Equals("GTDys") || retention.Equals("GTT"))
                {
                    IsGTDCheck = true;
                    IsValidityVisible = true;

                    if (retention.Equals("GTD"))
                    {
                        IsValidityDateVisible = true;
                        IsValidityDaysVisible = false;
                        IsValidityTimeVisible = false;

                        string month;
                        // Builds the same zero-padded month/day/year text as the ValidityDate
                        // setter, so month 7 and day 3 become "07/03/" followed by the year.
                        if (validityDate.Month >= 10)
                            month = validityDate.Month.ToString() + "";
                        else
                            month = "0" + validityDate.Month.ToString();

                        string day;
                        if (validityDate.Day >= 10)
                            day = validityDate.Day.ToString() + "";
                        else
                            day = "0" + validityDate.Day.ToString();

                        DateDays = month + "/" + day + "/" + validityDate.Year.ToString();
                    }
                    else if (retention.Equals("GTDys"))
                    {
                        IsValidityDaysVisible = true;
                        IsValidityDateVisible = false;
                        IsValidityTimeVisible = false;

                        // A days-based validity always starts at one day here; later changes come
                        // through the ValidityDays setter, which keeps the value between 1 and 7.
                        DateDays = "1";
                    }
                    else if (retention.Equals("GTT"))
                    {
                        // The chosen validityTime is written in TimeSpan text form, the same form
                        // the ValidityTime setter produces.
                        DateDays = validityTime.ToString();
                        IsValidityTimeVisible = true;
                        IsValidityDaysVisible = false;
                        IsValidityDateVisible = false;
                    }
                }
                else
                {
                    // Any other retention clears the GTD check and hides every validity control,
                    // so switching away from GTD leaves no picker visible.
                    IsGTDCheck = false;
                    IsValidityVisible = false;
                    IsValidityDaysVisible = false;
                    IsValidityDateVisible = false;
                    IsValidityTimeVisible = false;
                }

                // In edit mode a COL retention on CDS or NFO locks the retention picker; nothing
                // here unlocks it again for that case.
                if (isEditMode && retention.Equals("COL"))
                {
                    if (exchange.Equals("CDS") || exchange.Equals("NFO"))
                    {
                        IsRetentionChangeEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// The product type sets trigger, retention, AMO and BO controls. CO also starts the
        /// asynchronous cover percentage request, so ScripModel, Exchange, TokenNo,
        /// TransactionType, OrderStatus and IsEditMode must already be set.
        /// </summary>
        private string productType;
        public string ProductType
        {
            get { return productType; }
            set
            {
                productType = value;
                OnPropertyChanged("ProductType");

                if (productType.Equals("CO"))
                {
                    IsAmoVisible = false;
                    IsBO = false;
                    // scripModel is dereferenced in all three branches, so ScripModel has to be
                    // assigned before ProductType.
                    scripModel.TriggerFlag = true;
                    // Assigning Retention runs that setter in full, including its AMO and
                    // disclosed quantity rules, before the lines below override the parts that
                    // differ for CO.
                    Retention = "DAY";
                    IsRetentionChangeEnabled = false;

                    // A trigger-pending CO in edit mode may change only its trigger price: order
                    // type, quantity and market protection are locked, and the trigger price and
                    // its range stay visible.
                    if (IsEditMode && (OrderStatus.Equals("trigger pending") || orderStatus.Equals("TRIGGER PENDING")))
                    {
                        IsOrderChangeEnabled = false;
                        IsTriggerPriceVisible = true;
                        IsTriggerPriceRangeVisible = true;
                        IsQtyEnabled = false;
                        IsMarketProtectionEnabled = false;
                    }
                    else if (IsEditMode && (OrderStatus.Equals("open") || orderStatus.Equals("OPEN")))
                    {
                        IsOrderChangeEnabled = true;
                        IsTriggerPriceVisible = false;
                        IsTriggerPriceRangeVisible = false;
                        IsQtyEnabled = false;
                        IsMarketProtectionEnabled = false;
                    }
                    else
                    {
                        // For a new CO, the quantity and market protection enable flags are left
                        // as they were, so their constructor defaults of true still apply.
                        IsOrderChangeEnabled = true;
                        IsTriggerPriceVisible = true;
                        IsTriggerPriceRangeVisible = true;
                    }
                    IsAmoVisible = false;

                    // In edit mode the side sent with the request is flipped: "B" becomes "S" and
                    // any other value becomes "B"; a new order sends its own side.
                    string tran = TransactionType;

                    if (IsEditMode)
                    {
                        if (TransactionType == "B")
                        {
                            tran = "S";
                        }
                        else
                        {
                            tran = "B";
                        }
                    }

                    IsDiscQuantityVisible = false;
                    // The loader shown here is hidden only inside LTPCoverPercentageResponse,
                    // which the order service calls back with the JSON result.
                    CustomActivityIndicatorManager.Show();
                    orderService.LTPCoverPercentage(Exchange, TokenNo, tran, LTPCoverPercentageResponse);
                }
                else if (productType.Equals("BO"))
                {
                    // BO forces DAY retention through the Retention setter, which also
                    // re-evaluates AMO and disclosed quantity before this branch hides both.
                    IsBO = true;
                    IsAmoVisible = false;
                    Retention = "DAY";
                    if (IsEditMode)
                    {
                        IsRetentionChangeEnabled = false;
                        // A BO being edited that carries a non-empty SyomOrderId has its quantity
                        // and market protection locked.
                        if (SyomOrderId != null && !SyomOrderId.Equals(""))
                        {
                            IsQtyEnabled = false;
                            IsMarketProtectionEnabled = false;
                        }
                    }
                    else
                    {
                        IsRetentionChangeEnabled = true;
                    }
                    scripModel.TriggerFlag = false;
                    IsTriggerPriceRangeVisible = false;
                    // The comparison is against lowercase "trigger pending" only, unlike the CO
                    // branch, which also accepts the uppercase form.
                    if (IsEditMode && OrderStatus.Equals("trigger pending"))
                    {
                        IsTriggerPriceVisible = true;
                    }
                    else
                    {
                        IsTriggerPriceVisible = false;
                    }
                    IsDiscQuantityVisible = false;
                    IsAmoVisible = false;
                }
                else
                {
                    IsBO = false;
                    scripModel.TriggerFlag = false;
                    // Remark is dereferenced here, so it must be set before ProductType takes any
                    // value other than CO or BO; editing a GTD-remarked order locks both retention
                    // and order type.
                    IsRetentionChangeEnabled = (IsEditMode && Remark.ToString().Equals("GTD")) ? false : true;
                    IsOrderChangeEnabled = (IsEditMode && Remark.ToString().Equals("GTD")) ? false : true;
                    IsTriggerPriceRangeVisible = false;
                    IsTriggerPriceVisible = false;

                    // AMO is shown for listed exchanges on new orders outside the max quantity
                    // check; in every other case this branch leaves IsAmoVisible as it was.
                    if (exchange.Equals("NSE") || exchange.Equals("BSE") || exchange.Equals("NFO") || exchange.Equals("BFO") || exchange.Equals("CDS") ||
                        exchange.Equals("BCD") || exchange.Equals("MCX") || exchange.Equals("NCDEX"))
                    {
                        if (!IsEditMode && !IsMaxQuantityCheck)
                        {
                            IsAmoVisible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the display text for the order type; it is set only by the OrderType setter and
        /// raises no change notification.
        /// </summary>
        private string orderTypeValue;
        public string OrderTypeValue
        {
            get { return orderTypeValue; }
            set
            {
                orderTypeValue = value;
            }
        }

        private string orderType;
        public string OrderType
        {
            get { return orderType; }
            set
            {
                // For a new order that is neither CO nor BO, any order type change unlocks the
                // retention picker, undoing an earlier lock.
                if (!IsEditMode && !ProductType.Equals("CO") && !ProductType.Equals("BO"))
                {
                    IsRetentionChangeEnabled = true;
                }
                orderType = value;
                // The localization key is "DROPDOWN_" plus the code, and any "DROPDOWN_" left in
                // the returned text is stripped, so a result that still echoes the key shows only
                // the code.
                OrderTypeValue = L10n.Localize("DROPDOWN_"+orderType, "").Replace("DROPDOWN_", "");

                // SL-M raises IsSLMCheck for products other than CO and BO, and also for a BO in
                // edit mode; a new BO or any CO leaves the flag as it was.
                if (orderType.Equals("SL-M") && !productType.Equals("CO"))
                {
                    if (!productType.Equals("BO") || (IsEditMode && productType.Equals("BO")))
                    {
                        IsSLMCheck = true;
                    }
                }
                else
                {
                    IsSLMCheck = false;
                }

                // The circuit check applies only to L and SL orders on MCX, NSEL and MCXSXCMFO;
                // every other combination clears it.
                if ((orderType.Equals("L") || orderType.Equals("SL")) &&
                    (exchange.Equals("MCX") || exchange.Equals("NSEL") || exchange.Equals("MCXSXCMFO")))
                {
                    IsCircuitCheck = true;
                }
                else
                {
                    IsCircuitCheck = false;
                }

                // L and SL need a typed price, so the price field and its check turn on and market
                // protection turns off.
                if (orderType.Equals("L") || orderType.Equals("SL"))
                {
                    IsPriceVisible = true;
                    IsMarketProtectionVisible = false;
                    IsPriceCheck = true;
                    IsMarketProtectionCheck = false;

                    // When previousPrice holds a value, it goes back into Price, passing through
                    // ValidatedPrice again.
                    if (previousPrice != null)
                    {
                        Price = previousPrice;
                        previousPrice = null;
                    }
                }

                // MKT and SL-M carry no limit price: Price becomes "0", the price check turns off,
                // and market protection takes its place except for CO.
                if (orderType.Equals("MKT") || orderType.Equals("SL-M"))
                {
                    previousPrice = IsPriceVisible ? Price : previousPrice;
                    IsPriceVisible = false;
                    IsPriceCheck = false;

                    // A new order gets an empty market protection value for CO and "0" for other
                    // products; both pass through ValidatedPercentage, which leaves them
                    // unchanged.
                    if (!isEditMode)
                    {
                        if (ProductType.Equals("CO"))
                        {
                            MarketProtectionPer = "";
                        }
                        else
                        {
                            MarketProtectionPer = "0";
                        }
                    }
                    else if (isEditMode)
                    {
                        // When editing, an empty or "NA" protection value becomes "0" for non-CO
                        // products; a value already present is kept.
                        if (MarketProtectionPer.Equals("") || MarketProtectionPer.Equals("NA"))
                        {
                            if (!ProductType.Equals("CO"))
                            {
                                MarketProtectionPer = "0";
                            }
                        }
                    }

                    Price = "0";

                    if (ProductType.Equals("CO"))
                    {
                        IsMarketProtectionVisible = false;
                        IsMarketProtectionCheck = false;
                        IsMarketProtectionEnabled = false;
                    }
                    else
                    {
                        IsMarketProtectionVisible = true;
                        IsMarketProtectionCheck = true;
                        IsMarketProtectionEnabled = true;
                    }
                }

                // The && in the first operand binds first: CO on a new order, or CO being edited
                // while trigger pending, shows the trigger price and locks retention.
                if (ProductType.Equals("CO") && !IsEditMode || (ProductType.Equals("CO") && IsEditMode && (OrderStatus.Equals("trigger pending") || orderStatus.Equals("TRIGGER PENDING"))))
                {
                    IsTriggerPriceVisible = true;
                    IsRetentionChangeEnabled = false;
                }
                else if (IsEditMode && OrderStatus.Equals("trigger pending") && ProductType.Equals("BO") || (orderType.Equals("SL") || orderType.Equals("SL-M")))
                {
                    IsTriggerPriceVisible = true;
                }
                else
                {
                    IsTriggerPriceVisible = false;
                }
                // The OrderType notification fires only after all the dependent flags have
                // changed, so a listener sees the final state.
                OnPropertyChanged("OrderType");
            }
        }

        private string priceRange;
        public string PriceRange
        {
            get { return priceRange; }
            set
            {
                priceRange = value;
                OnPropertyChanged("PriceRange");
            }
        }

        /// <summary>
        /// Starts as "0" and is always passed through ValidatedNumber, so the stored text is either
        /// empty or a whole number of at most nine digits.
        /// </summary>
        private string quantity = "0";
        public string Quantity
        {
            get { return quantity; }
            set
            {
                quantity = value;
                quantity = ValidatedNumber(quantity);
                OnPropertyChanged("Quantity");

                // Lot labels apply only when LotSize exceeds 1; otherwise the label is hidden and
                // the quantity is taken as units.
                if (LotSize > 1)
                {
                    if (IsItLot)
                    {
                        if (quantity.Length > 0)
                        {
                            // In lot mode the entry counts lots: with LotSize 25 an entry of "4"
                            // gives the label "100 Units".
                            long qty = LotSize * long.Parse(quantity);
                            QuantityLotSizeLabel = qty.ToString() + " Units";
                            IsLotSizeLabelVisible = true;
                        }
                        else
                        {
                            IsLotSizeLabelVisible = false;
                        }
                    }
                    else
                    {
                        if (quantity.Length > 0)
                        {
                            // In unit mode the label counts whole lots by integer division: with
                            // LotSize 25, "75" reads "3 Lots" and "25" reads "1 Lot".
                            long qty = long.Parse(quantity) / LotSize;
                            string label = " Lots";
                            if (qty == 1)
                            {
                                label = " Lot";
                            }
                            QuantityLotSizeLabel = qty.ToString() + label;
                            IsLotSizeLabelVisible = false;
                            // The lot label is shown only for an exact multiple: with LotSize 25,
                            // "80" still sets "3 Lots" but keeps it hidden.
                            if (long.Parse(quantity) % LotSize == 0)
                            {
                                IsLotSizeLabelVisible = true;
                            }
                        }
                        else
                        {
                            IsLotSizeLabelVisible = false;
                        }
                    }
                }
                else
                {
                    IsLotSizeLabelVisible = false;
                }
            }
        }

        /// <summary>
        /// Follows the same lot and unit rules as Quantity, but each label is shown only while the
        /// disclosed quantity field itself is visible.
        /// </summary>
        private string discQuantity;
        public string DiscQuantity
        {
            get { return discQuantity; }
            set
            {
                discQuantity = value;
                discQuantity = ValidatedNumber(discQuantity);
                OnPropertyChanged("DiscQuantity");

                if (LotSize > 1)
                {
                    if (IsItLot)
                    {
                        if (discQuantity.Length > 0)
                        {
                            long qty = LotSize * long.Parse(discQuantity);
                            DiscQuantityLotSizeLabel = qty.ToString() + " Units";
                            // Unlike Quantity, the lot mode branch never hides the label for a
                            // non-empty entry, so a hidden field leaves the earlier label state in
                            // place.
                            if (IsDiscQuantityVisible)
                            {
                                IsDiscLotSizeLabelVisible = true;
                            }
                        }
                        else
                        {
                            IsDiscLotSizeLabelVisible = false;
                        }
                    }
                    else
                    {
                        if (discQuantity.Length > 0)
                        {
                            long qty = long.Parse(discQuantity) / LotSize;
                            string label = " Lots";
                            if (qty == 1)
                            {
                                label = " Lot";
                            }
                            DiscQuantityLotSizeLabel = qty.ToString() + label;
                            IsDiscLotSizeLabelVisible = false;
                            if (long.Parse(discQuantity) % LotSize == 0 && IsDiscQuantityVisible)
                            {
                                IsDiscLotSizeLabelVisible = true;
                            }
                        }
                        else
                        {
                            IsDiscLotSizeLabelVisible = false;
                        }
                    }
                }
                else
                {
                    IsDiscLotSizeLabelVisible = false;
                }
            }
        }

        /// <summary>
        /// Returns "success" or a user-facing message. The check runs only while the disclosed
        /// quantity field is visible, and a zero disclosed quantity passes every rule.
        /// </summary>
        public string ProcessDiscQuantityCheck()
        {
            string check = "success";
            if (IsDiscQuantityVisible)
            {
                int discQty;
                // An empty or non-integer value fails here, including an empty field, because
                // int.TryParse rejects it.
                if (!int.TryParse(DiscQuantity, out discQty))
                {
                    check = "Please enter valid disc quantity.";
                }
                else if (Utility.ParseInt(DiscQuantity) > 0)
                {
                    // A disclosed quantity larger than the quantity fails on every exchange; an
                    // equal value passes.
                    if (Utility.ParseInt(DiscQuantity) > Utility.ParseInt(Quantity))
                    {
                        check = "Disc quantity should be less than the quantity.";
                    }
                    else if (Exchange.Equals("NSE") || Exchange.Equals("BSE") ||
                               Exchange.Equals("CDS") || Exchange.Equals("BCD") || Exchange.Equals("MCXSX") || Exchange.Equals("NCDEX"))
                    {
                        // On these exchanges the minimum is a tenth of the quantity: with quantity
                        // 200, a disclosed 15 fails against 20, while 20 passes.
                        Double? discQty1 = Utility.ParseDouble(DiscQuantity);
                        Double? qty1 = Utility.ParseDouble(Quantity);
                        Double percent1 = 10.0;
                        Double? qtyToCompare1 = qty1 / percent1;

                        if (discQty1 < qtyToCompare1)
                        {
                            check = "Minimum Disc quantity should be 10 % of quantity.";
                        }
                    }
                    else if (Exchange.Equals("MCXSXCM"))
                    {
                        Double? discQty1 = Utility.ParseDouble(DiscQuantity);
                        Double? qty1 = Utility.ParseDouble(Quantity);
                        // Dividing by 5 sets a minimum of one fifth: with quantity 200, anything
                        // under 40 fails.
                        Double percent1 = 5.0;
                        Double? qtyToCompare1 = qty1 / percent1;

                        if (discQty1 < qtyToCompare1)
                        {
                            check = "Minimum Disc quantity should be 20 % of quantity.";
                        }
                    }
                    else if (Exchange.Equals("MCX"))
                    {
                        Double? discQty1 = Utility.ParseDouble(DiscQuantity);
                        Double? qty1 = Utility.ParseDouble(Quantity);
                        // Dividing by 4 sets a minimum of one quarter: with quantity 200, anything
                        // under 50 fails.
                        Double percent1 = 4.0;
                        Double? qtyToCompare1 = qty1 / percent1;

                        if (discQty1 < qtyToCompare1)
                        {
                            check = "Minimum Disc quantity should be 25 % of quantity.";
                        }
                    }
                }
            }

            return check;
        }

        /// <summary>
        /// Starts empty and is filtered by ValidatedPercentage on every set, so stored values stay
        /// below 100 with at most two decimals when entered one keystroke at a time.
        /// </summary>
        private string marketProtectionPer = "";
        public string MarketProtectionPer
        {
            get { return marketProtectionPer; }
            set
            {
                marketProtectionPer = value;
                marketProtectionPer = ValidatedPercentage(marketProtectionPer);
                OnPropertyChanged("MarketProtectionPer");
            }
        }

        private string marketProtectionPerStr;
        public string MarketProtectionPerStr
        {
            get { return marketProtectionPerStr; }
            set
            {
                marketProtectionPerStr = value;
                OnPropertyChanged("MarketProtectionPerStr");
            }
        }

        private bool amoFlag;
        public bool AmoFlag
        {
            get { return amoFlag; }
            set
            {
                amoFlag = value;
                OnPropertyChanged("AmoFlag");
                // Keeps the Amo text in step with the flag: true gives "YES" and false gives "NO";
                // Amo has no other writer here.
                if (amoFlag)
                {
                    Amo = "YES";
                }
                else
                {
                    Amo = "NO";
                }
            }
        }

        /// <summary>
        /// The side picks the market price, label, color and review text; the setter raises no
        /// notification for TransactionType itself, and the displayed side changes through
        /// TransactionTypeStr.
        /// </summary>
        private string transactionType;
        public string TransactionType
        {
            get { return transactionType; }
            set
            {
                transactionType = value;

                // Only "B" counts as a buy and takes SellRate; any other value, not just "S", is
                // treated as a sell and takes BuyRate.
                if (transactionType.Equals("B"))
                {
                    MarketPrice = SellRate;
                    TransactionTypeStr = "BUY";
                    // The color comes from the application resource dictionary, so the
                    // "PositiveTrand" and "NegativeTrand" keys must exist or the cast and lookup
                    // fail.
                    TransactionColor = ((Color)Application.Current.Resources["PositiveTrand"]);
                    ReviewOrderText = L10n.Localize("REVIEW_BUY_ORDER", "REVIEW BUY ORDER");
                }
                else
                { 
                    TransactionTypeStr = "SELL";
                    MarketPrice = BuyRate;
                    TransactionColor = ((Color)Application.Current.Resources["NegativeTrand"]);
                    ReviewOrderText = L10n.Localize("REVIEW_SELL_ORDER", "REVIEW SELL ORDER");
                }
                // Only a new order has its price seeded from the market price; an order being
                // edited keeps its existing price.
                if (!IsEditMode)
                {
                    Price = MarketPrice.ToString();
                    previousPrice = null;
                }
            }
        }

        private string transactionTypeStr;
        public string TransactionTypeStr
        {
            get { return transactionTypeStr; }
            set
            {
                transactionTypeStr = value;
                OnPropertyChanged("TransactionTypeStr");
            }
        }

        /// <summary>
        /// Set only through AmoFlag and raises no notification, so bindings on Amo do not refresh
        /// by themselves.
        /// </summary>
        private string amo;
        public string Amo
        {
            get { return amo; }
            set { amo = value; }
        }

        private string tokenNo;
        public string TokenNo
        {
            get { return tokenNo; }
            set { tokenNo = value; }
        }

        private string coverPercentage;
        /// <summary>
        /// Saved when the order type becomes MKT or SL-M while the price is shown, cleared when a
        /// new order's side is set or once restored; when it holds a value, the OrderType setter
        /// restores it into Price.
        /// </summary>
        private string previousPrice;

        private string price = "0";
        public string Price
        {
            get { return price; }
            set
            {
                price = value;
                // Every assignment, including those from code such as market price seeding, passes
                // through ValidatedPrice, which uses the scrip's decimal precision, so ScripModel
                // must be set before any price with a decimal point is assigned.
                price = ValidatedPrice(price);
                OnPropertyChanged("Price");
            }
        }

        private string triggerPrice = "0";
        public string TriggerPrice
        {
            get { return triggerPrice; }
            set
            {
                triggerPrice = value;
                // The formatted value from LTPCoverPercentageResponse is filtered here like typed
                // input, so it is cut to the scrip's decimal precision.
                triggerPrice = ValidatedPrice(triggerPrice);
                OnPropertyChanged("TriggerPrice");
            }
        }

        private int minQuantity;
        public int MinQuantity
        {
            get { return minQuantity; }
            set { minQuantity = value; }
        }

        private bool isPriceVisible;
        public bool IsPriceVisible
        {
            get { return isPriceVisible; }
            set
            {
                isPriceVisible = value;
                OnPropertyChanged("IsPriceVisible");
            }
        }

        private bool isTriggerPriceVisible;
        public bool IsTriggerPriceVisible
        {
            get { return isTriggerPriceVisible; }
            set
            {
                isTriggerPriceVisible = value;
                // Visibility also sets IsTriggerPriceCheck, so hiding the trigger field always
                // switches off its check and showing it always switches the check on.
                IsTriggerPriceCheck = isTriggerPriceVisible;
                callback(OrderViewType.IsTriggerPriceVisible, value);
                OnPropertyChanged("IsTriggerPriceVisible");
            }
        }

        private bool isMarketProtectionVisible;
        public bool IsMarketProtectionVisible
        {
            get { return isMarketProtectionVisible; }
            set
            {
                isMarketProtectionVisible = value;
                callback(OrderViewType.IsMarketProtectionVisible, value);
                OnPropertyChanged("IsMarketProtectionVisible");
            }
        }

        private bool isDiscQuantityVisible;
        public bool IsDiscQuantityVisible
        {
            get { return isDiscQuantityVisible; }
            set
            {
                isDiscQuantityVisible = value;
                OnPropertyChanged("IsDiscQuantityVisible");
            }
        }

        private bool isRetentionEnable;
        public bool IsRetentionEnable
        {
            get { return isRetentionEnable; }
            set
            {
                isRetentionEnable = value;
                OnPropertyChanged("IsRetentionEnable");
            }
        }

        private bool isAmoVisible;
        public bool IsAmoVisible
        {
            get { return isAmoVisible; }
            set
            {
                isAmoVisible = value;
                // Hiding the AMO toggle also clears AmoFlag, which sets Amo to "NO", so a hidden
                // toggle can never leave an AMO request behind.
                if (!isAmoVisible)
                {
                    AmoFlag = false;
                }
                callback(OrderViewType.IsAmoVisible, value);
                OnPropertyChanged("IsAmoVisible");
            }
        }

        private bool isTriggerPriceRangeVisible;
        public bool IsTriggerPriceRangeVisible
        {
            get { return isTriggerPriceRangeVisible; }
            set
            {
                isTriggerPriceRangeVisible = value;
                callback(OrderViewType.IsTriggerPriceRangeVisible, value);
                OnPropertyChanged("IsTriggerPriceRangeVisible");
            }
        }

        /// <summary>
        /// Defaults to the moment of construction; the constructor assigns it again and copies its
        /// time of day into validityTime.
        /// </summary>
        private DateTime validityDate = DateTime.Now;
        public DateTime ValidityDate
        {
            get { return validityDate; }
            set
            {
                validityDate = value;
                OnPropertyChanged("ValidityDate");

                // Months and days below 10 get a leading zero, giving month/day/year text such as
                // "07/03/" followed by the year, the same format the Retention setter builds for
                // GTD.
                string month;
                if (validityDate.Month >= 10)
                {
                    month = validityDate.Month.ToString() + "";
                }
                else
                {
                    month = "0" + validityDate.Month.ToString();
                }

                string day;
                if (validityDate.Day >= 10)
                {
                    day = validityDate.Day.ToString() + "";
                }
                else
                {
                    day = "0" + validityDate.Day.ToString();
                }

                DateDays = month + "/" + day + "/" + validityDate.Year.ToString();
                Log.print("ValidityDate  : " + DateDays);
            }
        }

        private TimeSpan validityTime;
        public TimeSpan ValidityTime
        {
            get { return validityTime; }
            set
            {
                validityTime = value;
                OnPropertyChanged("ValidityTime");
                // The time is stored in DateDays as TimeSpan text, matching the GTT branch of the
                // Retention setter.
                DateDays = validityTime.ToString();
                Log.print("ValidityTime  : " + DateDays);
            }
        }

        private bool isValidityVisible;
        public bool IsValidityVisible
        {
            get { return isValidityVisible; }
            set
            {
                isValidityVisible = value;
                callback(OrderViewType.IsValidityVisible, value);
                OnPropertyChanged("IsValidityVisible");
            }
        }

        private bool isValidityDateVisible;
        public bool IsValidityDateVisible
        {
            get { return isValidityDateVisible; }
            set
            {
                isValidityDateVisible = value;
                OnPropertyChanged("IsValidityDateVisible");
            }
        }

        private bool isValidityTimeVisible;
        public bool IsValidityTimeVisible
        {
            get { return isValidityTimeVisible; }
            set
            {
                isValidityTimeVisible = value;
                OnPropertyChanged("IsValidityTimeVisible");
            }
        }

        private bool isValidityDaysVisible;
        public bool IsValidityDaysVisible
        {
            get { return isValidityDaysVisible; }
            set
            {
                isValidityDaysVisible = value;
                OnPropertyChanged("IsValidityDaysVisible");
            }
        }

        private int validityDays;
        public int ValidityDays
        {
            get { return validityDays; }
            set
            {
                validityDays = value;
                // Values are clamped to the range 1 to 7 before being written into DateDays: 0
                // becomes 1 and 9 becomes 7.
                if (validityDays < 1)
                {
                    validityDays = 1;
                }
                else if (validityDays > 7)
                {
                    validityDays = 7;
                }
                DateDays = validityDays.ToString();
                OnPropertyChanged("ValidityDays");
            }
        }

        /// <summary>
        /// Only stored here; no code in this class reads or changes it.
        /// </summary>
        private int requestCount;
        public int RequestCount
        {
            get { return requestCount; }
            set
            {
                requestCount = value;
            }
        }

        private bool isLoaderVisible;
        public bool IsLoaderVisible
        {
            get { return isLoaderVisible; }
            set
            {
                isLoaderVisible = value;
                OnPropertyChanged("IsLoaderVisible");
            }
        }

        private bool isEditMode;
        public bool IsEditMode
        {
            get { return isEditMode; }
            set
            {
                isEditMode = value;
                // Edit mode locks the side and product pickers and relabels quantity as the
                // pending quantity; the other setters read IsEditMode at the time they run, so it
                // should be set before them.
                IsTransactionChangeEnabled = (!isEditMode);
                IsTransactionChangeDisabled = (isEditMode);
                IsProdcutChangeEnabled = (!isEditMode);
                if (isEditMode)
                {
                    QtyLabel = "Pending Qty";
                }
                else
                {
                    QtyLabel = "Qty";
                }
                // The callback fires before the notification, so code that assigns callback sees
                // the new mode before bound views refresh.
                callback(OrderViewType.IsEditMode, value);
                OnPropertyChanged("IsEditMode");
            }
        }

        private bool isTransactionChangeEnabled;
        public bool IsTransactionChangeEnabled
        {
            get { return isTransactionChangeEnabled; }
            set
            {
                isTransactionChangeEnabled = value;
                OnPropertyChanged("IsTransactionChangeEnabled");
            }
        }

        private bool isTransactionChangeDisabled;
        public bool IsTransactionChangeDisabled
        {
            get { return isTransactionChangeDisabled; }
            set
            {
                isTransactionChangeDisabled = value;
                callback(OrderViewType.IsTransactionChangeDisabled, value);
                OnPropertyChanged("IsTransactionChangeDisabled");
            }
        }

        private bool isProdcutChangeEnabled;
        public bool IsProdcutChangeEnabled
        {
            get { return isProdcutChangeEnabled; }
            set
            {
                isProdcutChangeEnabled = value;
                OnPropertyChanged("IsProdcutChangeEnabled");
            }
        }

        private bool isRetentionChangeEnabled;
        public bool IsRetentionChangeEnabled
        {
            get { return isRetentionChangeEnabled; }
            set
            {
                isRetentionChangeEnabled = value;
                OnPropertyChanged("IsRetentionChangeEnabled");
            }
        }

        private string companyName;
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        private string nestOrderNo;
        public string NestOrderNo
        {
            get { return nestOrderNo; }
            set
            {
                nestOrderNo = value;
                OnPropertyChanged("NestOrderNo");
            }
        }

        private string exchangeOrderNo;
        public string ExchangeOrderNo
        {
            get { return exchangeOrderNo; }
            set
            {
                exchangeOrderNo = value;
                OnPropertyChanged("ExchangeOrderNo");
            }
        }

        private string qtyLabel;
        public string QtyLabel
        {
            get { return qtyLabel; }
            set
            {
                qtyLabel = value;
                OnPropertyChanged("QtyLabel");
            }
        }

        private string symbolName;
        public string SymbolName
        {
            get { return symbolName; }
            set { symbolName = value; }
        }

        private string lotLabel = "";
        private string lastTradedPrice;
        public string LastTradedPrice
        {
            get { return lastTradedPrice; }
            set
            {
                lastTradedPrice = value;
                OnPropertyChanged("LastTradedPrice");
            }
        }

        private string priceChange;
        public string PriceChange
        {
            get { return priceChange; }
            set
            {
                priceChange = value;
                OnPropertyChanged("PriceChange");
            }
        }

        private string signal;
        public string Signal
        {
            get { return signal; }
            set
            {
                signal = value;
                OnPropertyChanged("Signal");
            }
        }

        private bool isBO;
        public bool IsBO
        {
            get { return isBO; }
            set
            {
                isBO = value;
                // The BO controls are enabled only for a new BO order; a BO in edit mode, or any
                // other product, disables them.
                if (isBO && IsEditMode)
                {
                    IsBOEnabled = false;
                }
                else if (isBO)
                {
                    IsBOEnabled = true;
                }
                else
                {
                    IsBOEnabled = false;
                }
                OnPropertyChanged("IsBO");
            }
        }

        private Color signalColor;
        public Color SignalColor
        {
            get { return signalColor; }
            set
            {
                signalColor = value;
                OnPropertyChanged("SignalColor");
            }
        }

        private string bestBuyPrice;
        public string BestBuyPrice
        {
            get { return bestBuyPrice; }
            set
            {
                bestBuyPrice = value;
                OnPropertyChanged("BestBuyPrice");
            }
        }

        private string bestSellPrice;
        public string BestSellPrice
        {
            get { return bestSellPrice; }
            set
            {
                bestSellPrice = value;
                OnPropertyChanged("BestSellPrice");
            }
        }

        private string askSize;
        public string AskSize
        {
            get { return askSize; }
            set
            {
                askSize = value;
                OnPropertyChanged("AskSize");
            }
        }

        private string bidSize;
        public string BidSize
        {
            get { return bidSize; }
            set
            {
                bidSize = value;
                OnPropertyChanged("BidSize");
            }
        }

        /// <summary>
        /// Shared with LTPCoverPercentageResponse and ValidatedPrice, which read its decimal
        /// precision and write its trigger data; the setter raises no notification.
        /// </summary>
        private ScripModel scripModel;
        public ScripModel ScripModel
        {
            get { return scripModel; }
            set { scripModel = value; }
        }

        private bool isOrderChangeEnabled;
        public bool IsOrderChangeEnabled
        {
            get { return isOrderChangeEnabled; }
            set
            {
                isOrderChangeEnabled = value;
                OnPropertyChanged("IsOrderChangeEnabled");
            }
        }

        private string squareOffValue = "";
        public string SquareOffValue
        {
            get { return squareOffValue; }
            set
            {
                squareOffValue = value;

                // An "Absolute" target is entered as a price with decimals; any other target type
                // is taken as a whole number, and TargetType must be non-null, which the
                // constructor ensures.
                if (TargetType.Equals("Absolute"))
                {
                    squareOffValue = ValidatedPrice(squareOffValue);
                }
                else
                {
                    squareOffValue = ValidatedNumber(squareOffValue);
                }

                OnPropertyChanged("SquareOffValue");
            }
        }

        private string squareOffValueStr = "NA";
        public string SquareOffValueStr
        {
            get { return squareOffValueStr; }
            set
            {
                squareOffValueStr = value;
                OnPropertyChanged("SquareOffValueStr");
            }
        }

        private string sLvalue = "";
        public string SLvalue
        {
            get { return sLvalue; }
            set
            {
                sLvalue = value;

                // Uses the same rule as SquareOffValue, keyed on SLType, which the constructor
                // starts at "Absolute".
                if (SLType.Equals("Absolute"))
                {
                    sLvalue = ValidatedPrice(sLvalue);
                }
                else
                {
                    sLvalue = ValidatedNumber(sLvalue);
                }
                OnPropertyChanged("SLvalue");
            }
        }

        private string sLvalueStr = "NA";
        public string SLvalueStr
        {
            get { return sLvalueStr; }
            set
            {
                sLvalueStr = value;
                OnPropertyChanged("SLvalueStr");
            }
        }

        private string tSLticks = "";
        private string tSLticksStr = "NA";

        private bool isBOEnabled;
        public bool IsBOEnabled
        {
            get { return isBOEnabled; }
            set
            {
                isBOEnabled = value;
                callback(OrderViewType.IsBOEnabled, isBOEnabled);
                OnPropertyChanged("IsBOEnabled");
            }
        }

        private bool isSegementsEnabled;
        public bool IsSegementsEnabled
        {
            get { return isSegementsEnabled; }
            set
            {
                isSegementsEnabled = value;
                OnPropertyChanged("IsSegementsEnabled");
            }
        }

        /// <summary>
        /// Raises no notification. The setters compare it against both "trigger pending" and
        /// "TRIGGER PENDING" in most places, so either case is accepted there.
        /// </summary>
        private string orderStatus = "";
        public string OrderStatus
        {
            get { return orderStatus; }
            set
            {
                orderStatus = value;
            }
        }

        /// <summary>
        /// Starts empty; a non-empty value marks a BO in edit mode, which locks its quantity,
        /// market protection and disclosed quantity.
        /// </summary>
        private string syomOrderId = "";
        public string SyomOrderId
        {
            get { return syomOrderId; }
            set
            {
                syomOrderId = value;
            }
        }

        private bool isQtyEnabled;
        public bool IsQtyEnabled
        {
            get { return isQtyEnabled; }
            set
            {
                isQtyEnabled = value;
                OnPropertyChanged("IsQtyEnabled");
            }
        }

        private bool isMarketProtectionEnabled;
        public bool IsMarketProtectionEnabled
        {
            get { return isMarketProtectionEnabled; }
            set
            {
                isMarketProtectionEnabled = value;
                OnPropertyChanged("IsMarketProtectionEnabled");
            }
        }

        /// <summary>
        /// The initializer reads the application resources when the object is constructed, so
        /// Application.Current and its "PositiveTrand" entry must exist before this view model is
        /// created.
        /// </summary>
        private Color transactionColor = (Color)Application.Current.Resources["PositiveTrand"];
        public Color TransactionColor
        {
            get { return transactionColor; }
            set
            {
                transactionColor = value;
                OnPropertyChanged("TransactionColor");
            }
        }

        private string reviewOrderText;
        public string ReviewOrderText
        {
            get { return reviewOrderText; }
            set
            {
                reviewOrderText = value;
                OnPropertyChanged("ReviewOrderText");
            }
        }

        private string displayValidity;
        public string DisplayValidity
        {
            get { return displayValidity; }
            set
            {
                displayValidity = value;
                OnPropertyChanged("DisplayValidity");
            }
        }

        private bool isItLot;
        public bool IsItLot
        {
            get { return isItLot; }
            set
            {
                // Changing the lot mode does not recompute the lot labels; they refresh only on
                // the next Quantity or DiscQuantity assignment.
                isItLot = value;
                OnPropertyChanged("IsItLot");
            }
        }

        private bool isLotSizeLabelVisible;
        public bool IsLotSizeLabelVisible
        {
            get { return isLotSizeLabelVisible; }
            set
            {
                isLotSizeLabelVisible = value;
                callback(OrderViewType.IsLotSizeLabelVisible, value);
                OnPropertyChanged("IsLotSizeLabelVisible");
            }
        }

        private string quantityLotSizeLabel;
        public string QuantityLotSizeLabel
        {
            get { return quantityLotSizeLabel; }
            set
            {
                quantityLotSizeLabel = value;
                OnPropertyChanged("QuantityLotSizeLabel");
            }
        }

        private string discQuantityLotSizeLabel;
        public string DiscQuantityLotSizeLabel
        {
            get { return discQuantityLotSizeLabel; }
            set
            {
                discQuantityLotSizeLabel = value;
                OnPropertyChanged("DiscQuantityLotSizeLabel");
            }
        }

        private bool isDiscLotSizeLabelVisible;
        public bool IsDiscLotSizeLabelVisible
        {
            get { return isDiscLotSizeLabelVisible; }
            set
            {
                isDiscLotSizeLabelVisible = value;
                callback(OrderViewType.IsDiscLotSizeLabelVisible, value);
                OnPropertyChanged("IsDiscLotSizeLabelVisible");
            }
        }

        private string remark;
        public string Remark
        {
            get { return remark; }
            set
            {
                remark = value;
                // A GTD remark in edit mode disables the disclosed quantity; nothing in this class
                // sets IsDiscQuantityEnabled back to true, so it stays off afterwards.
                if (Remark.Equals("GTD") && IsEditMode)
                {
                    IsDiscQuantityEnabled = false;
                }
            }
        }

        private bool isDiscQuantityEnabled = true;
        public bool IsDiscQuantityEnabled
        {
            get { return isDiscQuantityEnabled; }
            set
            {
                isDiscQuantityEnabled = value;
                OnPropertyChanged("IsDiscQuantityEnabled");
            }
        }

        /// <summary>
        /// Many flag setters call this with an OrderViewType tag and the new value; it must never
        /// be null, which the constructor ensures by assigning the empty modelCallback before any
        /// setter runs.
        /// </summary>
        internal Action<OrderViewType, bool> callback;

        public PlaceOrderViewModel()
        {
            // The callback is assigned first because later property setters may invoke it.
            callback = modelCallback;
            orderService = RestClient.Instance.GetOrderService();
            // Both validity fields are seeded from a single clock read, so the date and time
            // pickers start at the same instant.
            validityDate = DateTime.Now;
            validityTime = validityDate.TimeOfDay;
            IsQtyEnabled = true;
            IsMarketProtectionEnabled = true;
            IsMaxQuantityCheck = false;
            IsCircuitCheck = false;
            IsSquareOff = false;
            // These defaults matter because the SLvalue and SquareOffValue setters call Equals on
            // SLType and TargetType and would fail on null.
            SLType = "Absolute";
            TargetType = "Absolute";
            PriceType = "LTP";
        }

        /// <summary>
        /// The default callback ignores every notification; assembly code that needs those events
        /// replaces the callback field.
        /// </summary>
        void modelCallback(OrderViewType s, bool t)
        {

        }

        /// <summary>
        /// Cleans a percentage typed one character at a time, usually by dropping only the last
        /// character, so the value stays under 100 with no more than two decimals; null or empty
        /// input is returned unchanged.
        /// </summary>
        private string ValidatedPercentage(string percent)
        {
            if (percent != null && percent.Length > 0)
            {
                double percent1;
                bool isValidDouble = double.TryParse(percent, out percent1);
                // Leading zeros go from whole numbers only, so "05" becomes "5" while "0.5" keeps
                // its zero.
                if (!percent.Contains(".") && percent.Length > 1)
                {
                    percent = percent.TrimStart('0');
                }

                // Text that is not a number loses its last character, so "12x" becomes "12".
                if (!isValidDouble)
                {
                    percent = percent.Remove(percent.Length - 1);
                }
                else if (percent1 >= 100)
                {
                    percent = percent.Remove(percent.Length - 1);
                }
                else if ((percent.Length > 1) && !percent.Contains(".") && percent1 <= 0)
                {
                    percent = percent.Remove(percent.Length - 1);
                }
                else if (percent.Contains("."))
                {
                    string beforeDecimalChar = "";
                    string afterDecimalChar = "";
                    string[] values = percent.Split('.');
                    beforeDecimalChar = values[0];
                    afterDecimalChar = values[1];

                    // A missing whole part becomes "0", so ".5" is returned as "0.5"; a zero whole
                    // part written with several digits, such as "00", collapses to "0".
                    if (beforeDecimalChar.Length == 0)
                    {
                        beforeDecimalChar = "0";
                    }
                    else if (beforeDecimalChar.Length > 1)
                    {
                        if (Convert.ToInt32(beforeDecimalChar) == 0)
                        {
                            beforeDecimalChar = "0";
                        }
                        else
                        {
                            beforeDecimalChar = beforeDecimalChar.TrimStart('0');
                        }
                    }

                    if (Convert.ToDouble(beforeDecimalChar) > 100)
                    {
                        beforeDecimalChar = beforeDecimalChar.Remove(beforeDecimalChar.Length - 1);
                    }
                    else if (Convert.ToInt32(beforeDecimalChar) == 100 && afterDecimalChar.Length > 0 && Convert.ToInt32(afterDecimalChar) > 0)
                    {
                        afterDecimalChar = "00";
                    }
                    else if (afterDecimalChar.Length > 2)
                    {
                        afterDecimalChar = afterDecimalChar.Remove(afterDecimalChar.Length - 1);
                    }

                    percent = beforeDecimalChar + "." + afterDecimalChar;
                }
            }

            return percent;
        }

        /// <summary>
        /// Keeps only whole numbers of up to nine digits, which stay inside the int range; empty
        /// input is returned as is.
        /// </summary>
        private string ValidatedNumber(string number)
        {
            if (number.Length > 0)
            {
                int num;
                bool isValidInteger = int.TryParse(number, out num);
                // A tenth digit is dropped from the end and any non-digit is removed, so
                // "1234567890" becomes "123456789" and "1a2" becomes "12".
                if (number.Length > 9 || !isValidInteger)
                {
                    if (!isValidInteger)
                    {
                        number = new string(Array.FindAll(number.ToCharArray(), c => c >= '0' && c <= '9'));
                    }
                    number = number.Length > 9 ? number.Substring(0, 9) : number;
                }
                else
                {
                    // Valid input is rewritten from the parsed int, which removes leading zeros,
                    // so "007" becomes "7".
                    number = num.ToString() + "";
                }
            }

            return number;
        }

        /// <summary>
        /// Cleans a typed price to at most seven whole digits and no more decimals than the scrip's
        /// DecimalPrecision, usually by dropping one trailing character; empty input is returned
        /// unchanged.
        /// </summary>
        private string ValidatedPrice(string prc)
        {
            if (prc.Length > 0)
            {
                // A leading dot gets a zero in front before parsing, so ".5" becomes "0.5".
                if (prc.StartsWith("."))
                {
                    prc = "0" + prc;
                }
                double num;
                bool isValidDouble = double.TryParse(prc, out num);
                // Leading zeros are trimmed from whole numbers, so "0012" becomes "12".
                if (!prc.Contains(".") && prc.Length > 1)
                {
                    prc = prc.TrimStart('0');
                }
                // Unparseable text loses its last character, which undoes the keystroke that broke
                // the format.
                if (!isValidDouble)
                {
                    prc = prc.Remove(prc.Length - 1);
                }
                else if ((prc.Length > 1) && !prc.Contains(".") && num <= 0)
                {
                    prc = prc.Remove(prc.Length - 1);
                }
                else if (!prc.Contains(".") && prc.Length > 7)
                {
                    prc = prc.Remove(prc.Length - 1);
                }
                else if (prc.Contains("."))
                {
                    string beforeDecimalChar = "";
                    string afterDecimalChar = "";
                    string[] values = prc.Split('.');
                    beforeDecimalChar = values[0];
                    afterDecimalChar = values[1];

                    // The whole part of a decimal gets the same treatment: empty becomes "0",
                    // leading zeros are trimmed, and an eighth digit is dropped.
                    if (beforeDecimalChar.Length == 0)
                    {
                        beforeDecimalChar = "0";
                    }
                    else if (beforeDecimalChar.Length > 1)
                    {
                        beforeDecimalChar = beforeDecimalChar.TrimStart('0');
                    }

                    if (beforeDecimalChar.Length > 1 && Convert.ToDouble(beforeDecimalChar) <= 0)
                    {
                        beforeDecimalChar = beforeDecimalChar.Remove(beforeDecimalChar.Length - 1);
                    }
                    else if (beforeDecimalChar.Length > 7)
                    {
                        beforeDecimalChar = beforeDecimalChar.Remove(beforeDecimalChar.Length - 1);
                    }

                    // GetValueOrDefault makes a missing precision count as 0; with precision 2,
                    // "10.125" becomes "10.12", and only one trailing digit is removed per call.
                    if (afterDecimalChar.Length > scripModel.DecimalPrecision.GetValueOrDefault())
                    {
                        afterDecimalChar = afterDecimalChar.Remove(afterDecimalChar.Length - 1);
                    }

                    prc = beforeDecimalChar + "." + afterDecimalChar;
                }
            }

            return prc;
        }

        /// <summary>
        /// Callback for the cover percentage request made by the CO branch of ProductType. It
        /// stores the percentage on ScripModel, works out the cover reference price in edit mode,
        /// and has ScripModel compute the trigger price for the order's side.
        /// </summary>
        void LTPCoverPercentageResponse(JObject data, int responseCode, string message)
        {
            // All work is moved to the main thread because it hides the loader and sets bound
            // properties such as TriggerPrice.
            Device.BeginInvokeOnMainThread(() => {
                CustomActivityIndicatorManager.Hide(false);
                Log.print("LTPCoverPercentageResponse - data : " + data?.ToString());

                // A response code of 1 means success; any other code is only logged, so the
                // trigger price keeps its old value once the loader is hidden.
                if (responseCode == 1)
                {
                    // The "Coverprc" field is read twice, once as a number and once as label text:
                    // a value of 3.5 gives CoverPercentage 3.5 and the label "(3.5%)".
                    scripModel.CoverPercentage = (double)data["Coverprc"];
                    scripModel.CoverPercentageData = "(" + ((double)data["Coverprc"]).ToString() + "%)";

                    bool isOrderModify = false;

                    // Only a CO being edited while trigger pending counts as a modification; it
                    // also clears TriggerFlag so the trigger is recomputed from the reference
                    // price.
                    if (IsEditMode && ProductType.Equals("CO"))
                    {
                        if (OrderStatus.Equals("trigger pending") || OrderStatus.Equals("TRIGGER PENDING"))
                        {
                            isOrderModify = true;
                            scripModel.TriggerFlag = false;
                        }
                    }

                    if (IsEditMode)
                    {
                        // With CoFlag set, a buy takes BestBuyPrice and any other side takes
                        // BestSellPrice; a trigger-pending CO whose price is below 0.001 falls
                        // back to RefLmtPrice.
                        if (RestClient.Instance.CoFlag)
                        {
                            scripModel.COLTP = TransactionType.Equals("B") ? (double)scripModel.BestBuyPrice : (double)scripModel.BestSellPrice;

                            if (System.Math.Abs(scripModel.COLTP) < 0.001 && ProductType.Equals("CO") && (OrderStatus.Equals("trigger pending") || OrderStatus.Equals("TRIGGER PENDING")))
                            {
                                scripModel.COLTP = (double)RefLmtPrice;
                            }
                        }
                        else
                        {
                            scripModel.COLTP = (double)RefLmtPrice;
                        }
                    }

                    // Only "S" is treated as a sell here, while every other value takes the buy
                    // path.
                    if (TransactionType.Equals("S"))
                    {
                        if (!isOrderModify)
                        {
                            scripModel.CalculateTriggerPriceSell();
                        }
                        else
                        {
                            // A modified order passes the opposite side to
                            // CalculateTriggerPriceEdit, "B" for a sell, matching the flipped side
                            // sent with the request.
                            scripModel.CalculateTriggerPriceEdit(scripModel.COLTP, "B");
                        }

                        // Only new orders get TriggerPrice filled in, formatted without grouping
                        // commas to the scrip's precision; orders being edited keep their entered
                        // trigger price.
                        if (!IsEditMode)
                        {
                            TriggerPrice = NumberFormatConverter.FormatNumberValue(scripModel.DecimalPrecision, scripModel.TriggerPriceSell, "NoComma");
                        }
                    }
                    else
                    {
                        if (!isOrderModify)
                        {
                            scripModel.CalculateTriggerPriceBuy();
                        }
                        else
                        {
                            scripModel.CalculateTriggerPriceEdit(scripModel.COLTP, "S");
                        }

                        if (!IsEditMode)
                        {
                            TriggerPrice = NumberFormatConverter.FormatNumberValue(scripModel.DecimalPrecision, scripModel.TriggerPriceBuy, "NoComma");
                        }
                    }
                }
                else
                {
                    Log.print("LTPCoverPercentageResponse - Error : " + message);
                }
            });
        }

        /// <summary>
        /// Converts both ways between order type codes and display names, so "L" gives "LIMIT" and
        /// "LIMIT" gives "L"; "SL-M" maps to itself.
        /// </summary>
        public string GetOrderTypeValue(string key)
        {
            // The dictionary is rebuilt on every call, and its key lookups are case-sensitive.
            Dictionary<string, string> dictValues = new Dictionary<string, string>
            {
                { "L", "LIMIT" },
                { "MKT", "MARKET" },
                { "SL", "SL-L" },
                { "SL-M", "SL-M" },
                { "SP", "SPREAD" },
                { "SP-M", "SPREAD MARKET" },
                { "2L", "TWO LEG" },
                { "3L", "THREE LEG" },
                { "4L", "FOUR LEG" },
                { "LIMIT", "L" },
                { "MARKET", "MKT" },
                { "SL-L", "SL" },
                { "SPREAD", "SP" },
                { "SPREAD MARKET", "SP-M" },
                { "TWO LEG", "2L" },
                { "THREE LEG", "3L" },
                { "FOUR LEG", "4L" }
            };

            if (dictValues.ContainsKey(key))
            {
                return dictValues[key];
            }

            // Keys not in the table are returned unchanged, so an unknown code shows as itself
            // rather than failing.
            return key;
        }
    }
}

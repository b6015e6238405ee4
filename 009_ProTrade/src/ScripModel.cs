using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// One tradable scrip: its static details from search and quote replies and its live values
    /// from the feed. The feed keeps one model per token and segment, so every screen showing a
    /// scrip binds to the same object and sees each tick through PropertyChanged.
    /// </summary>
    public class ScripModel : ObservableModel
    {
        /// <summary>
        /// Raised with the new price whenever LastTradePrice changes.
        /// </summary>
        public event LTPAutoUpdateForHoldingsDelegate LTPAutoUpdateForHoldingsHandler;

        public event LTPAutoUpdateForPositionsDelegate LTPAutoUpdateForPositionsHandler;

        /// <summary>
        /// Raised after each change of LastTradePrice.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        public string Token { get; set; }
        public string ExchangeSegment { get; set; }
        public string UniqueKey { get; set; }

        private string exchangeName;
        public string ExchangeName
        {
            get { return exchangeName; }
            set { Set(ref exchangeName, value, nameof(ExchangeName), nameof(ExchangeData)); }
        }

        public string ExchangeData
        {
            get { return ExchangeName; }
        }

        private string tradingSymbol;
        public string TradingSymbol
        {
            get { return tradingSymbol; }
            set { Set(ref tradingSymbol, value, nameof(TradingSymbol)); }
        }

        private string displaySymbol;
        public string DisplaySymbol
        {
            get { return displaySymbol ?? TradingSymbol; }
            set { Set(ref displaySymbol, value, nameof(DisplaySymbol)); }
        }

        public string SymbolName { get; set; }
        public string ScripName { get; set; }
        public string CombinedSymbol { get; set; }
        public string CompanyName { get; set; }

        private string symbolDescription;
        public string SymbolDescription
        {
            get { return symbolDescription; }
            set { Set(ref symbolDescription, value, nameof(SymbolDescription)); }
        }

        public string SymbolDescriptionTopN { get; set; }
        public string InstrumentName { get; set; }
        public string Series { get; set; }
        public string ExpiryDate { get; set; }
        public string ExpiryDateDisplayValue { get; set; }
        public string OptionType { get; set; }
        public string StrikePrice { get; set; }

        public int? DecimalPrecision { get; set; }

        /// <summary>
        /// In price units of 1 / (Multiplier * 10^DecimalPrecision).
        /// </summary>
        public int? TickSize { get; set; }
        public int? Multiplier { get; set; }
        public int? BodLotQuantity { get; set; }
        public int? MinQty { get; set; }
        public string MaxQty { get; set; }
        public string DiscQty { get; set; }
        public int? MarketProtection { get; set; }
        public int? DefaultMarketProtectionValue { get; set; }
        public int? NoMarketProtectionFlag { get; set; }

        private double? lastTradePrice;
        public double? LastTradePrice
        {
            get { return lastTradePrice; }
            set
            {
                if (Set(ref lastTradePrice, value, nameof(LastTradePrice), nameof(LastTradePriceString)))
                {
                    if (TriggerFlag)
                    {
                        CalculateTriggerPriceBuy();
                        CalculateTriggerPriceSell();
                    }
                    LTPAutoUpdateForHoldingsHandler?.Invoke(value);
                    LTPAutoUpdateForPositionsHandler?.Invoke(value);
                    ValueChanged?.Invoke(this);
                }
            }
        }

        public string LastTradePriceString
        {
            get { return FormatPrice(LastTradePrice); }
        }

        private double? change;
        public double? Change
        {
            get { return change; }
            set { Set(ref change, value, nameof(Change), nameof(ChangeString), nameof(Price), nameof(SignalColor), nameof(signal), nameof(signColor)); }
        }

        public string ChangeString
        {
            get { return FormatPrice(Change); }
        }

        private double? percentageChange;
        public double? PercentageChange
        {
            get { return percentageChange; }
            set { Set(ref percentageChange, value, nameof(PercentageChange), nameof(PercentageChangeString), nameof(Price), nameof(HeatMapColor)); }
        }

        public string PercentageChangeString
        {
            get { return PercentageChange.GetValueOrDefault().ToString("0.00", CultureInfo.InvariantCulture) + "%"; }
        }

        /// <summary>
        /// Change and percentage change together, as "1.25 (0.50%)".
        /// </summary>
        public string Price
        {
            get { return ChangeString + " (" + PercentageChangeString + ")"; }
        }

        public Color SignalColor
        {
            get { return TrendColor(Change); }
        }

        public Color HeatMapColor
        {
            get { return TrendColor(PercentageChange); }
        }

        public string signal
        {
            get { return Change < 0 ? FontIcon.DOWN_ARROW : FontIcon.UP_ARROW; }
        }

        public Color signColor
        {
            get { return SignalColor; }
        }

        private double? prvClose;
        public double? PrvClose
        {
            get { return prvClose; }
            set { Set(ref prvClose, value, nameof(PrvClose)); }
        }

        private double? bestBuyPrice;
        public double? BestBuyPrice
        {
            get { return bestBuyPrice; }
            set { Set(ref bestBuyPrice, value, nameof(BestBuyPrice), nameof(BestBuyPriceString)); }
        }

        public string BestBuyPriceString
        {
            get { return FormatPrice(BestBuyPrice); }
        }

        private double? bestSellPrice;
        public double? BestSellPrice
        {
            get { return bestSellPrice; }
            set { Set(ref bestSellPrice, value, nameof(BestSellPrice), nameof(BestSellPriceString)); }
        }

        public string BestSellPriceString
        {
            get { return FormatPrice(BestSellPrice); }
        }

        private int? bestBuySize;
        public int? BestBuySize
        {
            get { return bestBuySize; }
            set { Set(ref bestBuySize, value, nameof(BestBuySize), nameof(BidSize)); }
        }

        public int? BidSize
        {
            get { return BestBuySize; }
        }

        private int? bestSellSize;
        public int? BestSellSize
        {
            get { return bestSellSize; }
            set { Set(ref bestSellSize, value, nameof(BestSellSize), nameof(AskSize)); }
        }

        public int? AskSize
        {
            get { return BestSellSize; }
        }

        private string tradeVolume;
        public string TradeVolume
        {
            get { return tradeVolume; }
            set { Set(ref tradeVolume, value, nameof(TradeVolume)); }
        }

        private string lastTradedTime;
        public string LastTradedTime
        {
            get { return lastTradedTime; }
            set { Set(ref lastTradedTime, value, nameof(LastTradedTime)); }
        }

        private string lastTradeQuantity;
        public string LastTradeQuantity
        {
            get { return lastTradeQuantity; }
            set { Set(ref lastTradeQuantity, value, nameof(LastTradeQuantity)); }
        }

        private string totalBuy;
        public string TotalBuy
        {
            get { return totalBuy; }
            set { Set(ref totalBuy, value, nameof(TotalBuy)); }
        }

        private string totalSell;
        public string TotalSell
        {
            get { return totalSell; }
            set { Set(ref totalSell, value, nameof(TotalSell)); }
        }

        private string yearlyHighPrice;
        public string YearlyHighPrice
        {
            get { return yearlyHighPrice; }
            set { Set(ref yearlyHighPrice, value, nameof(YearlyHighPrice)); }
        }

        private string yearlyLowPrice;
        public string YearlyLowPrice
        {
            get { return yearlyLowPrice; }
            set { Set(ref yearlyLowPrice, value, nameof(YearlyLowPrice)); }
        }

        private string hCircuitLimit;
        public string HCircuitLimit
        {
            get { return hCircuitLimit; }
            set { Set(ref hCircuitLimit, value, nameof(HCircuitLimit)); }
        }

        private string lCircuitLimit;
        public string LCircuitLimit
        {
            get { return lCircuitLimit; }
            set { Set(ref lCircuitLimit, value, nameof(LCircuitLimit)); }
        }

        private string low;
        public string Low
        {
            get { return low; }
            set { Set(ref low, value, nameof(Low)); }
        }

        private string high;
        public string High
        {
            get { return high; }
            set { Set(ref high, value, nameof(High)); }
        }

        private string openPrice;
        public string OpenPrice
        {
            get { return openPrice; }
            set { Set(ref openPrice, value, nameof(OpenPrice)); }
        }

        private string vwapAveragePrice;
        public string VwapAveragePrice
        {
            get { return vwapAveragePrice; }
            set { Set(ref vwapAveragePrice, value, nameof(VwapAveragePrice)); }
        }

        private string flashIcon;
        public string FlashIcon
        {
            get { return HideFlashIcon ? "" : flashIcon; }
            set { Set(ref flashIcon, value, nameof(FlashIcon)); }
        }

        private Color flashIconColor;
        public Color FlashIconColor
        {
            get { return flashIconColor; }
            set { Set(ref flashIconColor, value, nameof(FlashIconColor)); }
        }

        private bool hideFlashIcon;
        public bool HideFlashIcon
        {
            get { return hideFlashIcon; }
            set { Set(ref hideFlashIcon, value, nameof(HideFlashIcon), nameof(FlashIcon)); }
        }

        private bool isCheckedOn;
        public bool IsCheckedOn
        {
            get { return isCheckedOn; }
            set { Set(ref isCheckedOn, value, nameof(IsCheckedOn)); }
        }

        private bool isCheckedOff;
        public bool IsCheckedOff
        {
            get { return isCheckedOff; }
            set { Set(ref isCheckedOff, value, nameof(IsCheckedOff)); }
        }

        private bool isEditEnabled;
        public bool IsEditEnabled
        {
            get { return isEditEnabled; }
            set { Set(ref isEditEnabled, value, nameof(IsEditEnabled)); }
        }

        private bool isDragLayout;
        public bool IsDragLayout
        {
            get { return isDragLayout; }
            set { Set(ref isDragLayout, value, nameof(IsDragLayout)); }
        }

        private bool isCheckLayout;
        public bool IsCheckLayout
        {
            get { return isCheckLayout; }
            set { Set(ref isCheckLayout, value, nameof(IsCheckLayout)); }
        }

        private bool secondColumnVisiblity = true;
        public bool SecondColumnVisiblity
        {
            get { return secondColumnVisiblity; }
            set { Set(ref secondColumnVisiblity, value, nameof(SecondColumnVisiblity)); }
        }

        private bool thirdColumnVisiblity = true;
        public bool ThirdColumnVisiblity
        {
            get { return thirdColumnVisiblity; }
            set { Set(ref thirdColumnVisiblity, value, nameof(ThirdColumnVisiblity)); }
        }

        private GridLength secondColumnWidth;
        public GridLength SecondColumnWidth
        {
            get { return secondColumnWidth; }
            set { Set(ref secondColumnWidth, value, nameof(SecondColumnWidth)); }
        }

        private GridLength thirdColumnWidth;
        public GridLength ThirdColumnWidth
        {
            get { return thirdColumnWidth; }
            set { Set(ref thirdColumnWidth, value, nameof(ThirdColumnWidth)); }
        }

        /// <summary>
        /// Cover-order percentage from the server and its label text.
        /// </summary>
        public double CoverPercentage { get; set; }
        public string CoverPercentageData { get; set; }

        /// <summary>
        /// While set, the cover-order trigger prices follow every new LastTradePrice.
        /// </summary>
        public bool TriggerFlag { get; set; }

        private double coltp;
        /// <summary>
        /// Reference price of a cover order being modified.
        /// </summary>
        public double COLTP
        {
            get { return coltp; }
            set { Set(ref coltp, value, nameof(COLTP)); }
        }

        private double triggerPriceBuy;
        public double TriggerPriceBuy
        {
            get { return triggerPriceBuy; }
            set { Set(ref triggerPriceBuy, value, nameof(TriggerPriceBuy)); }
        }

        private double triggerPriceSell;
        public double TriggerPriceSell
        {
            get { return triggerPriceSell; }
            set { Set(ref triggerPriceSell, value, nameof(TriggerPriceSell)); }
        }

        /// <summary>
        /// Lowest trigger price of a cover buy at the last traded price.
        /// </summary>
        public void CalculateTriggerPriceBuy()
        {
            TriggerPriceBuy = CoverRange(LastTradePrice.GetValueOrDefault(), Keys.BUY_K)[0];
        }

        /// <summary>
        /// Highest trigger price of a cover sell at the last traded price.
        /// </summary>
        public void CalculateTriggerPriceSell()
        {
            TriggerPriceSell = CoverRange(LastTradePrice.GetValueOrDefault(), Keys.SELL_K)[1];
        }

        /// <summary>
        /// The trigger bound of the given side, worked out from a reference price instead of the
        /// last traded price.
        /// </summary>
        public void CalculateTriggerPriceEdit(double price, string transactionType)
        {
            if (transactionType == Keys.BUY_K)
            {
                TriggerPriceBuy = CoverRange(price, Keys.BUY_K)[0];
            }
            else
            {
                TriggerPriceSell = CoverRange(price, Keys.SELL_K)[1];
            }
        }

        private double[] CoverRange(double price, string transactionType)
        {
            return new OrderRest().TriggerRangeForCoverOrder(price, CoverPercentage, Multiplier.GetValueOrDefault(1), DecimalPrecision.GetValueOrDefault(2), Math.Max(1, TickSize.GetValueOrDefault(1)), price, transactionType);
        }

        private string FormatPrice(double? value)
        {
            if (value == null)
            {
                return "-";
            }
            return value.Value.ToString("N" + DecimalPrecision.GetValueOrDefault(2), CultureInfo.InvariantCulture);
        }
    }
}

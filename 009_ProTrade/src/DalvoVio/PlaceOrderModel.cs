/*
 * Holds an order's details as plain settable properties with no validation or logic, so callers
 * may fill and read them in any order. Most numeric values, such as quantity and prices, are
 * stored as strings, while filled quantity, minimum quantity, lot size and BrokerClient are ints.
 */
using System;
namespace DalvoVio
{
    public class PlaceOrderModel
    {
        /// <summary>
        /// The empty constructor leaves every string and ScripModel null, every int zero and both
        /// bools false until a caller sets them.
        /// </summary>
        public PlaceOrderModel()
        {
        }
        public string Symbol { get; set; }
        public string Exchange { get; set; }
        /// <summary>
        /// TransactionTypeStr and TransactionType, like OrderTypeValue and OrderType, are separate
        /// fields that nothing here keeps in step.
        /// </summary>
        public string TransactionTypeStr { get; set; }
        public string OrderTypeValue { get; set; }
        public string ProductType { get; set; }
        /// <summary>
        /// Quantity is a string while MinQuantity and LotSize are ints, so comparing them means
        /// parsing Quantity first.
        /// </summary>
        public string Quantity { get; set; }
        public string DiscQuantity { get; set; }
        public string Price { get; set; }
        public string TriggerPrice { get; set; }
        public string SLvalueStr { get; set; }
        public string SquareOffValueStr { get; set; }
        public string MarketProtectionPerStr { get; set; }
        public string DisplayValidity { get; set; }
        public string Amo { get; set; }
        public string NestOrderNo { get; set; }
        public string ExchangeOrderNo { get; set; }
        public string ordergenerationtype { get; set; }
        public string TransactionType { get; set; }
        public Boolean IsEditMode { get; set; }
        public string OrderType { get; set; }
        public string Retention { get; set; }
        public string CompanyName { get; set; }
        public string SymbolName { get; set; }
        public string OrderStatus { get; set; }
        public int FilledQuantity { get; set; }
        public string DateDays { get; set; }
        public string RequestID { get; set; }
        public string TokenNo { get; set; }
        public string TargetType { get; set; }
        public string SLType { get; set; }
        public string PriceType { get; set; }
        public String PosSquareFlg { get; set; }
        public int MinQuantity { get; set; }
        public int BrokerClient { get; set; }
        public int LotSize { get; set; }
        public ScripModel ScripModel { get; set; }
        public bool IsSquareOff { get; set; } 
        public bool IsItLot { get; set; }
    }
}

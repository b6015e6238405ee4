namespace ProTrade
{
    /// <summary>
    /// A bank account of the user with its balances and the references of the last transfer.
    /// </summary>
    public class BankInfoModel
    {
        public double? AvailableBalance { get; set; }
        public string AccountNumber { get; set; }
        public string MerchantRefNumber { get; set; }
        public double? AccountBalance { get; set; }
        public string BankRefNumber { get; set; }
        public double? MarginUsed { get; set; }
        public double? MaxUnlienAMT { get; set; }
        public double? TransactionAmount { get; set; }
        public double? AmountOnHold { get; set; }
        public string DisplayAccountNumber { get; set; }
        public string Name { get; set; }
        public double? UnlienBuffer { get; set; }
        public string Address { get; set; }
    }
}

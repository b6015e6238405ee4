namespace ProTrade
{
    /// <summary>
    /// A fund hold on a bank account, as entered and as the server keeps it.
    /// </summary>
    public class FundTransferModel
    {
        public string AmountOnHold { get; set; }
        public string AvailableBalance { get; set; }
        public string BankAcountNumber { get; set; }
        public double? TransactionAmount { get; set; }
        public string AddOrReduceAmount { get; set; }
        public string BankName { get; set; }
        public int DecimalPrecision { get; set; }
        public bool IsModify { get; set; }
        public string AddOrReduce { get; set; }
        public string BankRemark { get; set; }
        public string MarginUsed { get; set; }
        public string Status { get; set; }
    }
}

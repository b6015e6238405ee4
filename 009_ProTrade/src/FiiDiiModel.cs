namespace ProTrade
{
    /// <summary>
    /// A day's equity and debt buying and selling of foreign or domestic institutions.
    /// </summary>
    public class FiiDiiModel
    {
        public string date { get; set; }
        public string graphdate { get; set; }
        public double eqGrossPurchase { get; set; }
        public double eqGrossSales { get; set; }
        public double EqNetpurchaseSales { get; set; }
        public double debtGrossPurchase { get; set; }
        public double debtGrossSales { get; set; }
        public double DebtNetpurchaseSales { get; set; }
    }
}

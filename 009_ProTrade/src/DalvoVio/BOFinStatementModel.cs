/*
 * Data holder of nine string properties; amounts and balances are kept as text, so whoever reads
 * them has to handle a null or unparsable value.
 */
namespace DalvoVio
{
    public class BOFinStatementModel
    {
        public BOFinStatementModel()
        {
        }

        public string DDTOFTRAN { get; set; }

        public string CVOUCHER { get; set; }

        public string NDAMOUNT { get; set; }

        public string NCAMOUNT { get; set; }

        public string NRUNNINGBALANCE { get; set; }

        public string CDESCRIPT { get; set; }

        public string CEXCHANGE { get; set; }

        public string CCHEQUE { get; set; }

        public string CBANKCODE { get; set; }

    }
}

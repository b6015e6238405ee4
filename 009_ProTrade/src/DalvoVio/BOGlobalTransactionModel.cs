/*
 * Data holder of eighteen string auto-properties with an empty constructor; every field, including
 * the numbers and times, is text and starts null.
 */
namespace DalvoVio
{
    public class BOGlobalTransactionModel
    {
        public BOGlobalTransactionModel()
        {
        }

        public string CSCRIPCODE { get; set; }

        public string CPRODUCTDESCRIPTION { get; set; }

        public string CEXCHCODE { get; set; }

        public string CBOOKTYPE { get; set; }

        public string NVALLAN { get; set; }

        public string DDTOFTRAN { get; set; }

        public string CSCRIPNAME { get; set; }

        public string COPERATION { get; set; }

        /// <summary>
        /// NQUANTITY, NAMOUNT and the two rates below are not checked against each other here, so
        /// any mismatch is kept as given.
        /// </summary>
        public string NQUANTITY { get; set; }

        public string NAMOUNT { get; set; }

        public string NMARKETRATE { get; set; }

        public string NFINALRATE { get; set; }

        public string STERMINAL { get; set; }

        /// <summary>
        /// Order and trade numbers and times are strings, so sorting them compares text character
        /// by character: "10" sorts before "9".
        /// </summary>
        public string CORDERNUMBER { get; set; }

        public string CORDERTIME { get; set; }

        public string CTRADENUMBER { get; set; }

        public string CTRADETIME { get; set; }

        public string CCTCLTERMINALID { get; set; }

    }
}

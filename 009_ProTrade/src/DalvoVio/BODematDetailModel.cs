/*
 * Plain data holder whose properties are all strings with public getters and setters; the empty
 * constructor leaves each one null until it is set.
 */
namespace DalvoVio
{
    public class BODematDetailModel
    {
        public BODematDetailModel()
        {
        }

        public string DTRANSFERDATE { get; set; }

        public string CEXCHCODE { get; set; }

        public string CBOOKTYPE { get; set; }

        public string NSETTLEMENTNUMBER { get; set; }

        public string CISINCODE { get; set; }

        public string CSCRIPNAME { get; set; }

        public string CDPCODE { get; set; }

        public string CDPID { get; set; }

        /// <summary>
        /// NRECQTY and NGIVQTY are text, so code that adds or compares them must parse each value
        /// first.
        /// </summary>
        public string NRECQTY { get; set; }

        public string CSCRIPCODE { get; set; }

        public string CTRANSFERFLAG { get; set; }

        public string NSERIAL { get; set; }

        public string CGIVDEPOSITORY { get; set; }

        public string NGIVQTY { get; set; }
    }
}

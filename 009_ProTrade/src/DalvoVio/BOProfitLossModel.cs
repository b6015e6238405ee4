/*
 * Data holder of fifteen string auto-properties; values such as NPROFITLOSS are stored as given
 * and never computed from the buy and sell fields.
 */
namespace DalvoVio
{
    public class BOProfitLossModel
    {
        public BOProfitLossModel()
        {
        }

        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string DBUYDATE { get; set; }
        public string NSALESAMT { get; set; }
        public string NSELLNETRATE { get; set; }
        public string NSELLQUANTITY { get; set; }
        public string NSTOCKQUANTITY { get; set; }
        public string NBOUGHTAMT { get; set; }
        public string NBUYNETRATE { get; set; }
        public string NBUYQUANTITY { get; set; }
        public string NPROFITLOSS { get; set; }
        /// <summary>
        /// Nothing here requires NSTRIKEPRICE, COPTIONTYPE or DEXPIRYDATE to be set, so for any row
        /// they may stay null.
        /// </summary>
        public string NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string DEXPIRYDATE { get; set; }
        public string DSELLDATE { get; set; }
    }
}

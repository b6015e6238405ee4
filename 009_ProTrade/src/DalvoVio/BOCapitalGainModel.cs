/*
 * Plain data holder with an empty constructor and only string auto-properties, so every quantity,
 * rate, amount and date is carried as text and must be parsed before any arithmetic or date
 * comparison.
 */
namespace DalvoVio
{
    public class BOCapitalGainModel
    {
        public BOCapitalGainModel()
        {
        }

        public string CSCRIPCODE { get; set; }

        public string CSCRIPNAME { get; set; }

        public string DBUYDATE { get; set; }

        public string NBUYQUANTITY { get; set; }

        public string NBUYNETRATE { get; set; }

        public string NBOUGHTAMT { get; set; }

        public string DSELLDATE { get; set; }

        public string NSELLQUANTITY { get; set; }

        public string NSELLNETRATE { get; set; }

        public string NSALESAMT { get; set; }

        public string NSHORTPRLO { get; set; }

        public string NLONGPRLO { get; set; }

        public string NSTOCKQUANTITY { get; set; }

    }
}

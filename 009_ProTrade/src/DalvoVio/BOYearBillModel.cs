/*
 * Data holder of eleven string auto-properties; amounts, quantities and rates are text, so totals
 * need parsing, and any value left unset is null.
 */
namespace DalvoVio
{
    public class BOYearBillModel
    {
        public BOYearBillModel()
        {
        }

        public string CEXCHCODE { get; set; }

        public string CBOOKTYPE { get; set; }

        public string NCRAMOUNT { get; set; }

        public string NCRQUANTITY { get; set; }

        public string NCRRATE { get; set; }

        public string DCREDITDATE { get; set; }

        public string CSCRIPCODE { get; set; }

        public string CSCRIPNAME { get; set; }

        public string NDRAMOUNT { get; set; }

        public string NDRQUANTITY { get; set; }

        public string NSETTLEMENT { get; set; }

    }
}

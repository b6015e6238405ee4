/*
 * Plain data holders: FinTableModel keeps a row label and six year values as strings, and
 * FinTableModels wraps an array of rows.
 */
namespace ProTrade
{
    public class FinTableModel
    {
        public FinTableModel() { }

        public string name { get; set; }

        public string year1 { get; set; }

        public string year2 { get; set; }

        public string year3 { get; set; }

        public string year4 { get; set; }

        public string year5 { get; set; }

        public string year6 { get; set; }
    }

    public class FinTableModels
    {
        public FinTableModels() { }

        /// <summary>
        /// Without an access modifier this property is private, so only FinTableModels itself can
        /// read or set it.
        /// </summary>
        FinTableModel[] models { get; set; }
    }


}

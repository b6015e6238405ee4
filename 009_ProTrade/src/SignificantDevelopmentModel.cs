namespace ProTrade
{
    /// <summary>
    /// A significant development of a company ("1" high, "2" medium, "3" low significance).
    /// </summary>
    public class SignificantDevelopmentModel : WebModel
    {
        public string headline { get; set; }
        public string significance { get; set; }
        public string description { get; set; }
        public string company_name { get; set; }
        public string country { get; set; }
        public string date { get; set; }

        protected override string getHeading()
        {
            return headline;
        }

        protected override string getDetails()
        {
            return Utility.formatDate(date);
        }
    }
}

using Newtonsoft.Json;

namespace ProTrade
{
    /// <summary>
    /// One research report of the data server; its document opens by id and file name.
    /// </summary>
    public class ReportsModel : WebModel
    {
        public string id { get; set; }
        public string document_id { get; set; }
        public string document_name { get; set; }
        public string company_name { get; set; }
        public string arrivalDate { get; set; }

        [JsonProperty("heading")]
        public string title { get; set; }

        protected override string getHeading()
        {
            return title;
        }

        protected override string getDetails()
        {
            return Utility.formatDate(arrivalDate);
        }
    }
}

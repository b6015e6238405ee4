using System.Collections.Generic;

namespace ProTrade
{
    /// <summary>
    /// One filter row of the stock search: the field, its operator and the value or field it is
    /// compared with, as StockSearchView builds the query from it.
    /// </summary>
    public class StockField
    {
        public CustomScannerDataModel model { get; set; }
        public string display_name { get; set; }
        public string field_name { get; set; }
        public string field_type { get; set; }
        public string field_operation { get; set; }
        public string field_value { get; set; }
        public string formatedDate { get; set; }
        public string customvalue { get; set; }
        public string compair_first_value { get; set; }
        public int sizeofcompair { get; set; }
        public int hasLine { get; set; }
        public int andOrOperator { get; set; }
        public int isMaxMinSelected { get; set; }
        public List<string> operators { get; set; }
        public List<string> CompairPopupItems { get; set; }
        public List<string> CompairPopupKeys { get; set; }
    }
}

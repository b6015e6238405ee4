namespace ProTrade
{
    /// <summary>
    /// One state change of a spread order with the fills and prices of its legs.
    /// </summary>
    public class SpreadOrderHistoryModel
    {
        public string Status { get; set; }
        public string AvgPrice1 { get; set; }
        public string AvgPrice2 { get; set; }
        public string AvgPrice3 { get; set; }
        public string AvgPrice4 { get; set; }
        public string ExchOrderUpdateTime { get; set; }
        public string FillQtypStr1 { get; set; }
        public string FillQtypStr2 { get; set; }
        public string FillQtypStr3 { get; set; }
        public string FillQtypStr4 { get; set; }
        public string Price1 { get; set; }
        public string Price2 { get; set; }
        public string Price3 { get; set; }
        public string Price4 { get; set; }
    }
}

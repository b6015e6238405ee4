using System;

namespace ProTrade
{
    /// <summary>
    /// One point of a basket's value chart: its date (and display text) and the values plotted.
    /// </summary>
    public class SplineAreaSeriesModel
    {
        public DateTime Date { get; set; }
        public string date { get; set; }
        public double XValue { get; set; }
        public double YValue { get; set; }
    }
}

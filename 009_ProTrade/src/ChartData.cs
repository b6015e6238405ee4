/*
 * One point of a price chart: time, open, high, low, close and volume, with the texts the chart's
 * trackball shows for it.
 */
using System;

namespace ProTrade
{
    public class ChartData
    {
        public DateTime Date { get; set; }

        public double Open { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Close { get; set; }

        public long Volume { get; set; }

        public string FormattedDate { get; set; }

        public string FormattedClose { get; set; }
    }
}

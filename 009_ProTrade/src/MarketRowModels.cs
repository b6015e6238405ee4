using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// An Indian market index or equity row: name, last price, net change and quote time.
    /// </summary>
    public class IndianMarketModel
    {
        public string Name { get; set; }
        public string date { get; set; }
        public double? last_price { get; set; }
        public double? netchange { get; set; }

        public double change
        {
            get { return netchange.GetValueOrDefault(); }
        }

        public double netChangeStr
        {
            get { return netchange.GetValueOrDefault(); }
        }

        public Color BackgroundColor { get; set; } = Color.Transparent;
    }

    /// <summary>
    /// A global market row (index, currency or commodity).
    /// </summary>
    public class GlobalMarketModel
    {
        public string Name { get; set; }
        public string date { get; set; }
        public double? last_price { get; set; }
        public double? netchange { get; set; }
        public bool currencyFlag { get; set; }
        public bool commodityFlag { get; set; }

        public double change
        {
            get { return netchange.GetValueOrDefault(); }
        }

        public Color BackgroundColor { get; set; } = Color.Transparent;
    }

    /// <summary>
    /// One index of a global index group.
    /// </summary>
    public class IndexMarketSubModel
    {
        public string Name { get; set; }
        public string date { get; set; }
        public double? last_price { get; set; }
        public double netchange { get; set; }

        public double change
        {
            get { return netchange; }
        }

        public Color BackgroundColor { get; set; } = Color.Transparent;
    }

    /// <summary>
    /// The global indices of one region, listed under its GroupKey.
    /// </summary>
    public class IndexMarketModel : ObservableCollection<IndexMarketSubModel>
    {
        public string GroupKey { get; set; }
    }
}

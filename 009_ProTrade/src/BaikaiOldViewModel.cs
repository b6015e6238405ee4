/*
 * One level of the market depth: best buy and sell price, quantity and number of orders. The feed
 * rewrites these in place, so each change is announced to the bound cell.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ProTrade
{
    public class BaikaiOldViewModel : INotifyPropertyChanged
    {
        private string buyPrice, buyQuantity, buyOrder, sellPrice, sellQuantity, sellOrder;

        public event PropertyChangedEventHandler PropertyChanged;

        public int? DecimalPrecision { get; set; }

        public string BuyPrice { get { return buyPrice; } set { buyPrice = value; Changed(); } }

        public string BuyQuantity { get { return buyQuantity; } set { buyQuantity = value; Changed(); } }

        public string BuyOrder { get { return buyOrder; } set { buyOrder = value; Changed(); } }

        public string SellPrice { get { return sellPrice; } set { sellPrice = value; Changed(); } }

        public string SellQuantity { get { return sellQuantity; } set { sellQuantity = value; Changed(); } }

        public string SellOrder { get { return sellOrder; } set { sellOrder = value; Changed(); } }

        private void Changed([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

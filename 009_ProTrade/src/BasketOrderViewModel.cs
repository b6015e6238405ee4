/*
 * The basket order form's own state: side, product, retention and order type applied to every
 * stock of the basket, the review button's text and colour, and the count of pending requests.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class BasketOrderViewModel : BaseViewModel
    {
        private string productType;
        private string retentionType;
        private string reviewOrderText;
        private Color transactionColor;

        public string TransactionType { get; set; }
        public string OrderType { get; set; }
        public int RequestCount { get; set; }

        public bool IsPriceCheck
        {
            get { return OrderType != "MKT" && OrderType != "SL-M"; }
        }

        public string ProductType
        {
            get { return productType; }
            set { productType = value; OnPropertyChanged("ProductType"); }
        }

        public string RetentionType
        {
            get { return retentionType; }
            set { retentionType = value; OnPropertyChanged("RetentionType"); }
        }

        public string ReviewOrderText
        {
            get { return reviewOrderText; }
            set { reviewOrderText = value; OnPropertyChanged("ReviewOrderText"); }
        }

        public Color TransactionColor
        {
            get { return transactionColor; }
            set { transactionColor = value; OnPropertyChanged("TransactionColor"); }
        }
    }
}

/*
 * Exposes the row's XAML-named labels as read-only properties, so a caller sets their text
 * directly; nothing here formats values.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class BasketOrderView : ContentView
    {
        public Label QtyLbl
        {
            get { return qtyLbl; }
        }

        public Label PerChange
        {
            get { return perchangeLbl; }
        }

        public Label PriceLbl
        {
            get { return priceLbl; }
        }

        public Label FinalAmountLbl
        {
            get { return finalAmtLbl; }
        }

        public Label StockNameLbl
        {
            get { return stockNameLbl; }
        }

        public Label Exchange
        {
            get { return exchangeLbl; }
        }
       
        public BasketOrderView()
        {
            // Creates and assigns the named label fields; the properties return null until this
            // has run.
            InitializeComponent();
        }
    }
}

/*
 * A row of the market depth: buy quantity and orders, bid, ask, sell quantity and orders.
 */
namespace ProTrade
{
    public partial class BaikaiBidViewCell : CustomCell
    {
        public BaikaiBidViewCell()
        {
            InitializeComponent();
        }
    }
}

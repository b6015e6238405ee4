/*
 * One row of the contract note list: the file's link, which a tap opens.
 */
namespace ProTrade
{
    public partial class ContractNoteCellView : CustomCell
    {
        public ContractNoteCellView()
        {
            InitializeComponent();
        }
    }
}

/*
 * One row of the Form 10DB list: the file's link.
 */
namespace ProTrade
{
    public partial class FormDBCellView : CustomCell
    {
        public FormDBCellView()
        {
            InitializeComponent();
        }
    }
}

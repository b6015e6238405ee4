/*
 * Builds a two-column detail row from its XAML, passes the title and value labels to the base
 * cell's fields, then colours and styles both labels from application-wide resources.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class DetailCell : HSTModelBaseCell
    {               
        public DetailCell ()
        {
            InitializeComponent ();

            // The named labels exist only after InitializeComponent, so these assignments must
            // follow it.
            _TitleLabel = TitleLabel;
            _ValueLabel = ValueLabel;
            
            _TitleLabel.TextColor = (Color)Application.Current.Resources["Detail_Cell_Title_TextColor"];
            _ValueLabel.TextColor = (Color)Application.Current.Resources["Detail_Cell_Value_TextColor"];
            
            _TitleLabel.Style = (Style)Application.Current.Resources ["CellDetail_LabelStyle"];
            _ValueLabel.Style = (Style)Application.Current.Resources ["CellDetail_LabelStyle"];
        }
    }
}

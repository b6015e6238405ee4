/*
 * Gives a cell's title and value labels their colors and shared font style from application-wide
 * resources.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ProfileDetailViewCell : HSTModelBaseCell
    {
        public ProfileDetailViewCell()
        {
            // Required to initialize the properties, do not remove.
            InitializeComponent();

            // This must follow InitializeComponent, because TitleLabel and ValueLabel exist only
            // once the XAML has loaded.
            _TitleLabel = TitleLabel;
            _ValueLabel = ValueLabel;

            // The casts throw if a resource key is missing or holds another type.
            _TitleLabel.TextColor = (Color)Application.Current.Resources["Detail_Cell_Title_TextColor"];
            _ValueLabel.TextColor = (Color)Application.Current.Resources["Detail_Cell_Value_TextColor"];

            //Apply Font style
            _TitleLabel.Style = (Style)Application.Current.Resources["CellDetail_LabelStyle"];
            _ValueLabel.Style = (Style)Application.Current.Resources["CellDetail_LabelStyle"];

        }
    }
}

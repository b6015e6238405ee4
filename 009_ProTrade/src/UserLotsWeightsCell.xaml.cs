/*
 * Code side of the name-and-lot-value row; the constructor builds its layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserLotsWeightsCell : CustomCell
    {
        public UserLotsWeightsCell()
        {
            // Named elements such as nameLabel stay null until this builds the tree.
            InitializeComponent();
        }
    }

}

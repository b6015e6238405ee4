/*
 * Builds a message list row whose layout comes from its companion XAML.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class MessageViewCell : CustomCell
    {
        public MessageViewCell()
        {
            // Must run first, because it creates the bound labels and sets the Separator field.
            InitializeComponent();
        }
    }
}

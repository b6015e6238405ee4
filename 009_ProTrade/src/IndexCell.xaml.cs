/*
 * Loads the card's compiled XAML layout and lets a caller set its width on the outer stack layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexCell : ContentView
    {
        public IndexCell()
        {
            // This must run before setWidth, because it is what assigns IndexItemLayout.
            InitializeComponent();
        }
        public void setWidth(double itemWidth)
        {
            IndexItemLayout.WidthRequest = itemWidth;
        }
    }
}

/*
 * Fills the message label and either sets the header title or hides the header, depending on the
 * flag.
 */
namespace ProTrade
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]


    public partial class DataUnavailableView : ContentView
    {
        public DataUnavailableView(string msg,string title,bool value)
        {
            InitializeComponent();
            if(value)
            {
                titlelabel.Text = title;
                dataunavaillbl.Text = msg;

            }
            else
            {
                Header.IsVisible = false;
                // Hiding the header still leaves its 35-unit row reserved, so zeroing the height
                // lets the message row fill the panel.
                HeaderRow.Height = 0;
                dataunavaillbl.Text = msg;
            }
        }
    }
}

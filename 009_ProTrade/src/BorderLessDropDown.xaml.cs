/*
 * Copies the XAML-named controls into public fields, puts the down-arrow glyph on the icon label,
 * and passes taps on the covering button to the registered listener.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class BorderLessDropDown : ContentView
    {
        public BorderLessDropDownClicked BorderLessDropDownCLicked { get; set; }
        public Label textLabel;
        public Label iconLabel;
        public Button dropDownBtn;

        FontIcon icon = FontIcon.getInstance();  

        public BorderLessDropDown()
        {
            // Must run first, because the named XAML elements used below are null until it
            // returns.
            InitializeComponent();
            textLabel = TextLabel;
            iconLabel = IconLabel;
            icon.setIcon(IconLabel, FontIcon.DOWN);
            dropDownBtn = DropDownButton;
                     
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
          // With no listener set, a tap does nothing.
          if (BorderLessDropDownCLicked != null)
             BorderLessDropDownCLicked.onButtonClicked(this);

        }
    }

}

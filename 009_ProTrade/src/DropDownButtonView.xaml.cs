/*
 * A drop-down control that shows either a button or a text entry, one at a time. Clicks on the
 * icon are passed to the DropDownButtonClicked handler with this view as argument. Calling
 * IsSetAutoComplete(true) swaps in the entry and focuses it, and text typed there is forwarded to
 * TextChangeListener.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class DropDownButtonView : ContentView
    {
        public BottomLineEntry dropDownEntry;
        public Button dropButton;
        public StackLayout MainLayout;
        public Button iconButton;
        public DropDownButtonClicked DropDownButtonClicked { get; set; }
        public OnEntryTextChange TextChangeListener { get; set; }


        private FontIcon icon = FontIcon.getInstance();
        public bool isAutoComplete;
        public DropDownButtonView()
        {

            InitializeComponent();

            // The shared FontIcon instance puts the down glyph on the icon button.
            icon.setIcon(IconLabel, FontIcon.DOWN);


            dropButton = DropDownButton;
            iconButton = IconLabel;
            dropDownEntry = DropDownEntry;
            MainLayout = mainView;

            mainView.Margin = new Thickness(0, 0, 0, 1);

            // The key must exist in the application resources, or this lookup fails while the view
            // is being built.
            IconLabel.TextColor = (Color) Xamarin.Forms.Application.Current.Resources["Dark_Secondary_Text"];
            IconLabel.Clicked += ButtonClicked;

            // Losing focus always brings the button back, whatever isAutoComplete holds, so entry
            // mode lasts only while the entry keeps focus.
            DropDownEntry.Unfocused += (sender, evt) =>
            {
                DropDownEntry.IsVisible = false;
                DropDownButton.IsVisible = true;
            };
        }

        public void hideBorder()
        {
            this.BackgroundColor = Color.Transparent;
        }

        public void ButtonClicked(object sender, EventArgs args)
        {
            // With no handler attached, clicks are ignored.
            if (DropDownButtonClicked != null)
            {
                DropDownButtonClicked.onButtonClicked(this);
            }
        }
        public void IsSetAutoComplete(bool isAutoComplete)
        {
            this.isAutoComplete = isAutoComplete;
            if (isAutoComplete)
            {
                DropDownEntry.IsVisible = true;
                DropDownButton.IsVisible = false;
                // Focus is requested after the entry is made visible.
                DropDownEntry.Focus();
            }
            else
            {
                DropDownEntry.IsVisible = false;
                DropDownButton.IsVisible = true;
            }
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the new text is passed on; the old value is dropped.
            if (TextChangeListener != null)
                TextChangeListener.OnTextChange(e.NewTextValue);
        }

    }
}

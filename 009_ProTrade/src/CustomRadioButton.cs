/*
 * A radio button drawn as an icon glyph beside a label; the group it belongs to hears its taps.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomRadioButton : ContentView
    {
        internal ICustomRadioButtonListner listner;

        private readonly FontLabel iconLabel;
        private readonly Label textLabel;

        public CustomRadioButton()
        {
            iconLabel = new FontLabel { Text = FontIcon.RADIOBOX_OFF, VerticalOptions = LayoutOptions.Center };
            textLabel = new Label { VerticalOptions = LayoutOptions.Center };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => listner?.OnRadioButtonSelected(this);
            GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { iconLabel, textLabel } };
        }

        public string RadioButtonLabelText
        {
            get { return textLabel.Text; }
            set { textLabel.Text = value; }
        }

        public void PrepareRadioButton(Color color, int iconSize, int height, Style labelStyle)
        {
            iconLabel.TextColor = color;
            iconLabel.FontSize = iconSize;
            HeightRequest = height;
            textLabel.Style = labelStyle;
        }

        internal void SetChecked(bool isChecked)
        {
            iconLabel.Text = isChecked ? FontIcon.RADIBOX_ON : FontIcon.RADIOBOX_OFF;
        }
    }
}

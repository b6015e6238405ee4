/*
 * A check box drawn as an icon glyph beside a label. A tap toggles it and tells checkBoxClicked;
 * SetSelected ticks it without telling anyone.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomCheckBoxView : ContentView
    {
        public ICheckBoxClicked checkBoxClicked;

        private readonly FontLabel iconLabel;
        private readonly Label textLabel;
        private bool isChecked;

        public CustomCheckBoxView()
        {
            iconLabel = new FontLabel { Text = FontIcon.CHECKBOX_OFF, VerticalOptions = LayoutOptions.Center };
            textLabel = new Label { VerticalOptions = LayoutOptions.Center };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => checkBoxTapped();
            GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { iconLabel, textLabel } };
        }

        public string CheckBoxLabelText
        {
            get { return textLabel.Text; }
            set { textLabel.Text = value; }
        }

        public void PrepareCheckbox(Color color, double iconSize, double labelSize = 0, Style labelStyle = null)
        {
            iconLabel.TextColor = color;
            iconLabel.FontSize = iconSize;
            if (labelStyle != null)
            {
                textLabel.Style = labelStyle;
            }
            if (labelSize > 0)
            {
                textLabel.FontSize = labelSize;
            }
        }

        public void SetSelected()
        {
            isChecked = true;
            iconLabel.Text = FontIcon.CHECKBOX_ON;
        }

        public void ResetCheckbox()
        {
            isChecked = false;
            iconLabel.Text = FontIcon.CHECKBOX_OFF;
        }

        public void checkBoxTapped()
        {
            isChecked = !isChecked;
            iconLabel.Text = isChecked ? FontIcon.CHECKBOX_ON : FontIcon.CHECKBOX_OFF;
            checkBoxClicked?.checkBoxSelected(isChecked, this);
        }

        public bool GetCheckBoxStatus()
        {
            return isChecked;
        }
    }
}

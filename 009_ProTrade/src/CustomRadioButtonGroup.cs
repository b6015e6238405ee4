/*
 * Radio buttons of which one is checked. A tap checks the button, records its text in Chackedtext
 * and its position in SelectedIndex, and tells listner; SetSelectedButton checks one without
 * telling anyone. ItemsSource builds a button per text.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomRadioButtonGroup : ContentView, ICustomRadioButtonListner
    {
        public static string Chackedtext = "";

        internal ICustomRadioGropupListner listner;

        private readonly StackLayout buttonsLayout;
        private readonly List<CustomRadioButton> buttons = new List<CustomRadioButton>();

        public CustomRadioButtonGroup()
        {
            buttonsLayout = new StackLayout();
            Content = buttonsLayout;
        }

        public int SelectedIndex { get; private set; } = -1;

        public List<string> ItemsSource
        {
            set
            {
                RemoveAllButtons();
                foreach (string text in value)
                {
                    AddRadioButton(new CustomRadioButton { RadioButtonLabelText = text, ClassId = text });
                }
            }
        }

        public void IsOrientationHorizontal(bool isHorizontal)
        {
            buttonsLayout.Orientation = isHorizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
        }

        public void AddRadioButton(CustomRadioButton radioButton)
        {
            radioButton.listner = this;
            buttons.Add(radioButton);
            buttonsLayout.Children.Add(radioButton);
        }

        public void RemoveAllButtons()
        {
            buttons.Clear();
            buttonsLayout.Children.Clear();
            SelectedIndex = -1;
        }

        public void SetSelectedButton(CustomRadioButton radioButton)
        {
            SelectedIndex = buttons.IndexOf(radioButton);
            foreach (CustomRadioButton button in buttons)
            {
                button.SetChecked(button == radioButton);
            }
        }

        public void OnRadioButtonSelected(CustomRadioButton radioButton)
        {
            SetSelectedButton(radioButton);
            Chackedtext = radioButton.RadioButtonLabelText;
            listner?.OnRadioButtonSelected(SelectedIndex, radioButton);
        }
    }
}

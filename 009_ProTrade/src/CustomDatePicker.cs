/*
 * A date field of the back-office form: shows the chosen date, keeps it inside the financial year
 * it is given, and can draw a line under itself.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomDatePicker : ContentView
    {
        private readonly DatePicker picker;
        private readonly BoxView line;

        public DateTime? SelectedDateTime { get; private set; }

        public CustomDatePicker()
        {
            picker = new DatePicker { Format = "dd/MM/yyyy", HorizontalOptions = LayoutOptions.FillAndExpand };
            picker.SetDynamicResource(DatePicker.TextColorProperty, "Primary_text");
            picker.DateSelected += (sender, e) => SelectedDateTime = e.NewDate;
            line = new BoxView { HeightRequest = 1, IsVisible = false, HorizontalOptions = LayoutOptions.FillAndExpand };
            line.SetDynamicResource(BackgroundColorProperty, "Divider");
            Content = new StackLayout { Spacing = 0, Children = { picker, line } };
        }

        public void DisplayDatePickerText(DateTime date)
        {
            picker.Date = date;
            SelectedDateTime = date;
        }

        /// <summary>
        /// A picker refuses a minimum above its maximum, so a later year (direction true) moves the
        /// maximum first and an earlier one the minimum first. Moving them pulls the date into range,
        /// which DateSelected takes for a pick, so the wanted date is read first and put back afterwards.
        /// </summary>
        public void SetStartMaxMinDate(DateTime maxDate, DateTime minDate, bool direction, bool showHorizontalLine, bool startDate)
        {
            DateTime? wanted = SelectedDateTime;
            if (direction)
            {
                picker.MaximumDate = maxDate;
                picker.MinimumDate = minDate;
            }
            else
            {
                picker.MinimumDate = minDate;
                picker.MaximumDate = maxDate;
            }
            line.IsVisible = showHorizontalLine;
            if (wanted != null)
            {
                picker.Date = wanted.Value;
                SelectedDateTime = picker.Date;
            }
        }
    }
}

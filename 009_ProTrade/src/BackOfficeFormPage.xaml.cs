/*
 * Runs a back-office report form where the user picks a report type, a financial year and a date
 * range, then sends the choices to the view model. The constructor sets which labels are shown for
 * the mode and hooks both drop-down buttons to this page. onAppearing rebuilds the year list,
 * restores earlier picks or defaults, sets the date bounds and creates the one DropDownView that
 * both buttons share. onButtonClicked opens that view and records the active button, itemSelected
 * writes the choice back to it, and SubmitClicked packs every value into a dictionary. onAppearing
 * must run before any button click, since it creates both the year list and the drop-down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackOfficeFormPage : WidgetView, DropDownButtonClicked, ItemListener
    {
        /// <summary>
        /// Financial-year labels such as "2024-2025", newest first; null until InitiateYears runs
        /// in onAppearing.
        /// </summary>
        List<string> list = null;
        /// <summary>
        /// Report types offered in DEMAT_DETAILS mode; on submit, the chosen entry's index becomes
        /// the "Type" value in every mode except PROFILT_AND_LOSS.
        /// </summary>
        List<string> arrayOfStrings = new List<string>() { "RECD FROM CLIENT", "INTER SETTLEMENT TRANSFER", "POOL TO POOL", "PAYIN TO BENEFICIARY", "PAYOUT TO BENEFICIARY", "BENEFICIARY TO CLIEN", "HOLDING DETAIL" };
        List<string> array = new List<string>() { "CASH", "DERIVATIVE" };
        /// <summary>
        /// One drop-down shared by both buttons, created on the first onAppearing and reused after
        /// that.
        /// </summary>
        DropDownView dropDownView = null;

        Button headerButton = null;
        Button YearDropDownButton = null;
        /// <summary>
        /// Button whose text itemSelected replaces; set each time onButtonClicked opens the
        /// drop-down.
        /// </summary>
        Button activeDropDownBtn = null;
        BOMODE mode;
        /// <summary>
        /// List index of the last chosen year; it starts at 0, the newest year, and itemSelected
        /// compares against it to pick the date pickers' direction.
        /// </summary>
        int selectedIndex;

        DateTime? Startdateformat;
        DateTime? Enddateformat;
        /// <summary>
        /// These three strings outlive a single appearance, so returning to the page restores the
        /// last year and the last submitted dates.
        /// </summary>
        string SelectedYear;
        string SelectedStartDate;
        string SelectedEndDate;
        BackOfficeFormPageViewModel backOfficeFormPageViewModel;
        public BackOfficeFormPage(BOMODE mode)
        {

            InitializeComponent();
            backOfficeFormPageViewModel = new BackOfficeFormPageViewModel(mode);
            BindingContext = backOfficeFormPageViewModel;
            this.mode = mode;
            // Only these two modes change the first row's visibility and height; other modes leave
            // them as the layout sets them.
            if (mode == BOMODE.DEMAT_DETAILS)
            {
                FirstDropDownView.IsVisible = true;
                dematlabel.IsVisible = true;
                segmentlabel.IsVisible = false;
                firstRow.Height = GridLength.Auto;
            }
            else if (mode == BOMODE.PROFILT_AND_LOSS)
            {
                FirstDropDownView.IsVisible = true;
                dematlabel.IsVisible = false;
                segmentlabel.IsVisible = true;
                firstRow.Height = GridLength.Auto;
            }
            headerDropDownButtonView.DropDownButtonClicked = this;
            headerButton = headerDropDownButtonView.dropButton;
            headerButton.Text = "Select";

            YearDropDownButtonView.DropDownButtonClicked = this;
            YearDropDownButton = YearDropDownButtonView.dropButton;
            YearDropDownButton.Text = "Select Financial Year";



        }
        /// <summary>
        /// The toggle checks the shared drop-down's state, not the button's own, so tapping the
        /// other button while the list is open only closes it.
        /// </summary>
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (dropDownButtonView == headerDropDownButtonView)
            {
                if (dropDownView.isHidden())
                {
                    if (mode == BOMODE.DEMAT_DETAILS)
                    {
                        dropDownView.showDropDown(headerDropDownButtonView, arrayOfStrings.ToArray(),
                                                null,
                                                null,
                                                1,
                                                4);
                    }
                    else
                    {
                        dropDownView.showDropDown(headerDropDownButtonView, array.ToArray(),
                                               null,
                                                null,
                                                1,
                                                4);
                    }


                    // Recorded so that itemSelected knows which button's text to replace.
                    activeDropDownBtn = headerButton;
                }
                else
                {
                    dropDownView.hideDropDown();
                }
            }
            else if (dropDownButtonView == YearDropDownButtonView)
            {
                if (dropDownView.isHidden())
                {
                    // list is filled by InitiateYears, so this branch needs onAppearing to have
                    // run first.
                    dropDownView.showDropDown(YearDropDownButtonView, list.ToArray(),
                                                 null,
                                                null,
                                                1,
                                                4);
                    activeDropDownBtn = YearDropDownButton;
                }
                else
                {
                    dropDownView.hideDropDown();
                }
            }
        }

        public override void onAppearing()
        {
            base.onAppearing();
            // The list is rebuilt on every appearance, so its newest entry follows the current
            // date.
            InitiateYears();
            if (SelectedYear != null)
            {
                YearDropDownButton.Text = SelectedYear;
            }
            else
            {
                YearDropDownButton.Text = list[0];
            }
            // A label like "2024-2025" splits into ["2024","2025"], which gives a default start of
            // 1 Apr 2024 and a default end of 2 Apr 2024.
            string[] DateArray = YearDropDownButton.Text.Split('-');
            DateTime DefaultStartDate = new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 1);
            DateTime DefaultEndDate = new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 2);
            if (SelectedStartDate != null)
            {
                // The saved dates come from DateTime.ToString in SubmitClicked and are parsed back
                // with the same current culture.
                startDatePicker.DisplayDatePickerText(DateTime.Parse(SelectedStartDate));
            }
            else
            {
                startDatePicker.DisplayDatePickerText(DefaultStartDate);
            }
            if (SelectedEndDate != null)
            {
                endDatePicker.DisplayDatePickerText(DateTime.Parse(SelectedEndDate));
            }
            else
            {
                endDatePicker.DisplayDatePickerText(DefaultEndDate);
            }
            // For "2024-2025" the start picker runs from 1 Apr 2024 to 30 Mar 2025 and the end
            // picker from 2 Apr 2024 to 31 Mar 2025, so each end bound is one day past the
            // matching start bound.
            startDatePicker.SetStartMaxMinDate(maxDate: new DateTime(Utility.ParseInt(DateArray[1]).Value, 03, 30), minDate: new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 1), direction: false, showHorizontalLine: false, startDate: true);
            endDatePicker.SetStartMaxMinDate(maxDate: new DateTime(Utility.ParseInt(DateArray[1]).Value, 03, 31), minDate: new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 2), direction: false, showHorizontalLine: true, startDate: true);











            // After the first appearance the existing view is kept; the listener is set again and
            // the view hidden so the page always opens with the list closed.
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relView, true);
            }
            dropDownView.listner = this;
            dropDownView.hideDropDown();


        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {

            dropDownView.hideDropDown();

            activeDropDownBtn.Text = dropDownDataModel.topLblString;
            // Only year labels contain a hyphen, so only a year pick resets the dates; a
            // report-type pick just changes the button text.
            if (activeDropDownBtn.Text.Contains("-"))
            {
                SelectedYear = activeDropDownBtn.Text;
                string[] DateArray = activeDropDownBtn.Text.Split('-');

                // As in onAppearing, choosing a year discards any dates set before and returns to
                // 1 and 2 April of that year's first half.
                DateTime defautStartDate = new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 1);
                startDatePicker.DisplayDatePickerText(defautStartDate);
                DateTime defaultEndDate = new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 2);
                endDatePicker.DisplayDatePickerText(defaultEndDate);
                int index = list.IndexOf(activeDropDownBtn.Text);
                bool Back;
                // The list runs newest first, so a larger index is an older year: moving from
                // index 0 to index 2 gives Back false, and choosing the same or a newer year gives
                // true.
                if (index > selectedIndex)
                    Back = false;
                else
                    Back = true;
                selectedIndex = index;
                // These calls pass startDate false, while onAppearing passes true for the same
                // pickers.
                startDatePicker.SetStartMaxMinDate(maxDate: new DateTime(Utility.ParseInt(DateArray[1]).Value, 03, 30), minDate: new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 1), direction: Back, showHorizontalLine: false, startDate: false);


                endDatePicker.SetStartMaxMinDate(maxDate: new DateTime(Utility.ParseInt(DateArray[1]).Value, 03, 31), minDate: new DateTime(Utility.ParseInt(DateArray[0]).Value, 04, 2), direction: Back, showHorizontalLine: true, startDate: false);

            }







        }

        void SubmitClicked(System.Object sender, System.EventArgs e)
        {
            Startdateformat = startDatePicker.SelectedDateTime;
            // A null date formats as an empty string, and a set one as, for example, "01/04/2024".
            var startselected = String.Format("{0:dd/MM/yyyy}", Startdateformat);
            Enddateformat = endDatePicker.SelectedDateTime;
            var Endselected = String.Format("{0:dd/MM/yyyy}", Enddateformat);

            Dictionary<string, object> obj = new Dictionary<string, object>();
            // The header value is added only in these two modes.
            if (mode == BOMODE.PROFILT_AND_LOSS || mode == BOMODE.DEMAT_DETAILS)
            {
                obj.Add("HeaderDropDownValue", headerButton.Text);
            }
            // Saved as strings so that onAppearing can show these dates again next time.
            SelectedStartDate = startDatePicker.SelectedDateTime.ToString();
            SelectedEndDate = endDatePicker.SelectedDateTime.ToString();


            obj.Add("FinancialDropDownValue", YearDropDownButton.Text);
            obj.Add("StartDate", startselected);
            obj.Add("EndDate", Endselected);
            obj.Add("StartDateTime", Startdateformat);
            obj.Add("EndDateTime", Enddateformat);
            // IndexOf gives -1 when the header still reads "Select" or holds text from neither
            // list.
            obj.Add("Type", mode == BOMODE.PROFILT_AND_LOSS ? array.IndexOf(headerButton.Text) : arrayOfStrings.IndexOf(headerButton.Text));
            backOfficeFormPageViewModel.SubmitClickedCommand.Execute(obj);
        }

        public override void onDisappearing()
        {
            base.onDisappearing();


        }

        /// <summary>
        /// Builds year labels from the current financial year back to "2016-2017". For 15 Mar 2025
        /// the year starts at 2024, yearCount is 2025, and the loop runs 2025 − 2016 = 9 times,
        /// from "2024-2025" down to "2016-2017".
        /// </summary>
        void InitiateYears()
        {
            list = new List<string>();
            string minYear = "2016";
            String year;
            string monthDayConcat;
            DateTime firstYear;
            int startYear = 0;
            Int32 yearCount;
            year = DateTime.Now.Year.ToString();
            monthDayConcat = "Apr 01, ";

            // This is midnight at the start of 1 April, so any moment on 31 March still counts
            // as the previous financial year.
            firstYear = DateTime.Parse(monthDayConcat + year, CultureInfo.InvariantCulture);

            if (DateTime.Now >= firstYear)
            {
                startYear = Utility.ParseInt(year).Value;
            }
            else
            {
                startYear = (Utility.ParseInt(year) - 1).Value;
            }

            // yearCount minus 2016 equals the number of labels, and the same count of years is
            // stepped back from startYear.
            yearCount = startYear + 1;

            for (var i = 0; i < (yearCount - Utility.ParseInt(minYear)); i++)
            {

                list.Add(startYear + "-" + (startYear + 1));
                startYear--;
            }

        }
    }
}

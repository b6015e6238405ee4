/*
 * Chooses a row's text colour for grouped financial figures: the value "Fiscal Period" gets the
 * primary colour, and any other value gets the secondary one. Rows carry a title and figures as
 * strings, and GroupedModel gathers them under a long name.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    public class FinancialTabCell : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The match is ordinal and case-sensitive, so "fiscal period" gets the secondary
            // colour.
            if("Fiscal Period".Equals(value?.ToString())){
                return UIConstants.Primary_text;
            }
            else
            {
                return UIConstants.Dark_Secondary_Text;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            throw new NotImplementedException();
        }
    }
    public class Sectionaltems
    {
        public string Title { get; set; }
        public string Figures { get; set; }
    }
    public class GroupedModel : System.Collections.ObjectModel.ObservableCollection<Sectionaltems>
    {
        public string LongName { get; set; }
    }

}

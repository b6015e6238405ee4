/*
 * An inbox row of MailBoxView: the message on two lines at most, its date and time below.
 */
using ProTrade;
using Xamarin.Forms;

namespace DalvoVio
{
    public class MailBoxCellView : CustomCell
    {
        public MailBoxCellView()
        {
            var message = new Label { MaxLines = 2, LineBreakMode = LineBreakMode.TailTruncation };
            message.SetBinding(Label.TextProperty, nameof(MailBoxModel.Message));
            var date = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            date.SetBinding(Label.TextProperty, nameof(MailBoxModel.Date));
            var time = new Label { HorizontalOptions = LayoutOptions.End };
            time.SetBinding(Label.TextProperty, nameof(MailBoxModel.Time));
            View = new StackLayout
            {
                Padding = new Thickness(10, 5),
                Children = { message, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { date, time } } }
            };
        }
    }
}

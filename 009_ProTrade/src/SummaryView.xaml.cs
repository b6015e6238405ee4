/*
 * Displays an uppercased title and a text summary in a widget, hiding the summary layout on
 * phones.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
	public partial class SummaryView : WidgetView
	{
		public SummaryView()
		{
			InitializeComponent();
			if (DeviceIdiom.Phone == DeviceInfo.Idiom)
			{
				this.summaryLayout.IsVisible = false;
			}
		}

		public void setHeader(string title)
		{
			stocktitle.Text = title.ToUpper();
		}

		public void loadData(string value,string title)
		{
			// A null value or the "No Data Available" placeholder gets centered text.
			if (value == null || value.Equals("No Data Available"))
			{
				businessSum.VerticalTextAlignment = TextAlignment.Center;
				businessSum.HorizontalTextAlignment = TextAlignment.Center;
			}
			businessSum.Text = value;


			// The title must not be null, because ToUpper is called on it.
			stocktitle.Text = title.ToUpper();
		}
	}
}

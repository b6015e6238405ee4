/*
 * Shows one quote field as a caption and a value bound to the instrument. AddBinding does nothing
 * until hSTableCellConfigModel is set, and it binds only when the context is a ScripModel.
 * RemoveBinding then detaches the value label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class StockQuoteModelCell : ContentView
	{

		public HSTableCellConfigModel hSTableCellConfigModel;

		private NumberFormatConverter numberFormater;

		public Label _TitleLabel => TitleLabel;
		public Label _ValueLabel => ValueLabel;

		public StockQuoteModelCell()
		{
			InitializeComponent();

		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
		}

		public void AddBinding(object b)
		{
			// A null argument or a missing config leaves any earlier binding in place.
			if (b != null && hSTableCellConfigModel != null)
			{
				BindingContext = b;
				var scrip = BindingContext as ScripModel;
				if (scrip != null)
				{
					numberFormater = new NumberFormatConverter(scrip.DecimalPrecision);
					_TitleLabel.Text = hSTableCellConfigModel.Title;
					// The check reads the label's current text, so a cell already showing "NA"
					// takes the format-string path.
					if (hSTableCellConfigModel.DoCallback && _ValueLabel.Text != "NA")
					{
						_ValueLabel.SetBinding(Label.TextProperty, new Binding(hSTableCellConfigModel.PropertyName, converter: numberFormater));

						return;
					}
					_ValueLabel.SetBinding(Label.TextProperty, hSTableCellConfigModel.PropertyName, stringFormat: hSTableCellConfigModel.Formatter);
				}
			}

		}

		public void RemoveBinding()
		{
			_ValueLabel.RemoveBinding(Label.TextProperty);
			BindingContext = null;
		}
	}
}

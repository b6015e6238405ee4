/*
 * Fills one exercise-order row, copying some model values directly and binding the rest to the
 * model set as binding context, or turns the same row into a column header with fixed captions and
 * styling.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ProTrade
{
	public partial class ExerciseOrderBookViewLayout : ContentView
	{
		public StackLayout CellLayout { get { return cellLayout; } }

		public ExerciseOrderBookViewLayout()
		{
			InitializeComponent();
		}

		public void SetupHeader()
		{
			// In header mode the button and time label are hidden, so the "Date" caption set below
			// is never seen.
			action.IsVisible = false;
			orderentrytime.IsVisible = false;
			setLabelTextAndStye(symbol, "SYMBOL");
			setLabelTextAndStye(orderentrytime, "Date");
			setLabelTextAndStye(status, "Status");
			setLabelTextAndStye(pendignTotalLbl, "Qty");
		}

		private void setLabelTextAndStye(Label lbl, string val)
		{
			lbl.Text = val;
            lbl.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            // Font size tracks later changes to its resource, but the colour is read once here.
            lbl.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Dark_Secondary_Text"];	
		}

		public void SetupCell(ExerciseOrderModel exerciseOrderModel)
		{

			// Set before the null check, so the bindings below resolve against this model.
			BindingContext = exerciseOrderModel;
			if (exerciseOrderModel != null)
			{
				symbol.Text = exerciseOrderModel.DisplaySymbol;
				Company.Text = exerciseOrderModel.SymbolDetail;
				exchange.SetBinding(Label.TextProperty, "Exchange");
				action.SetBinding(Button.TextProperty, new Binding("TransactionType", BindingMode.Default, new TransactionFontByKey()));
				action.SetBinding(Button.TextColorProperty, nameof(exerciseOrderModel.TransTypeColor));
				orderentrytime.SetBinding(Label.TextProperty, "Ordertime");
				status.SetBinding(Label.TextProperty, "Status");
				// Colour is computed once from the current status, so it won't follow later status
				// changes the bound text shows.
				status.TextColor = Utility.GetStatusColor(exerciseOrderModel.Status);
				pendignTotalLbl.SetBinding(Label.TextProperty, "QtyToFill");
			}
		}
	}
}

/*
 * Shows a ScripModel in a reusable watch-list row by binding the row's labels to named properties
 * of that model. SetupCell sets the context and binds, and removeBinding undoes this so a later
 * SetupCell binds afresh.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class NewScriptModelLayoutContentView : ContentView
	{
		ScripModel scriptModel;
		/// <summary>
		/// True after the first non-null SetupCell until removeBinding; while set, later calls only
		/// replace the binding context.
		/// </summary>
		bool isInitialised;

		public NewScriptModelLayoutContentView()
		{
			InitializeComponent();

		}

		public void SetSeparatorVisiblity(bool isVisible)
		{
			Separator.IsVisible = isVisible;
		}

		public void SetupCell (ScripModel scriptModel)
		{
			// Set before the null check, so a null model still clears what the existing bindings
			// read.
			BindingContext = scriptModel;
		
			if (scriptModel != null)
			{		

				symbol.SetBinding(Label.TextProperty,"DisplaySymbol");
				company.SetBinding(Label.TextProperty,"SymbolDescription");
				if (!isInitialised) {
					this.scriptModel = scriptModel;
					exchange.SetBinding(Label.TextProperty,"ExchangeData");
					lastTradePrice.SetBinding(Label.TextProperty,"LastTradePriceString");
					lastTradePrice.SetBinding(Label.TextColorProperty,"SignalColor");
					price.SetBinding(Label.TextProperty,"Price");
					FlashIcon.SetBinding(Label.TextColorProperty, "FlashIconColor");
					FlashIcon.SetBinding(Label.TextProperty, "FlashIcon");
					isInitialised = true;
				}
			}
		}
        
	

		public void removeBinding ()
		{
			lastTradePrice.RemoveBinding(Label.TextProperty);
			lastTradePrice.RemoveBinding(Label.TextColorProperty);
			price.RemoveBinding(Label.TextProperty);
			company.RemoveBinding(Label.TextProperty);
			exchange.RemoveBinding(Label.TextProperty);
			FlashIcon.RemoveBinding(Label.TextProperty);
			FlashIcon.RemoveBinding(Label.TextColorProperty);
			BindingContext = null;
			isInitialised = false;
		}

	}
}

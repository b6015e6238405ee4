/*
 * Builds a two-column quote panel. The constructor reads two JSON lists of cell configurations,
 * and CreateDynamicLayout turns each entry into a StockQuoteModelCell stacked in a column placed
 * in grid row 1, columns 0 and 2. A quote model passed to setScriptModelLL, or the one already
 * held when onAppearing runs, is bound to every cell, and onDisappearing removes those bindings.
 * Both walks assume every child of a StackLayout in controlGrid is a StockQuoteModelCell.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace ProTrade
{
	public partial class StockQuoteView : WidgetView
	{
		ScripModel ScriptModel;
		List<HSTableCellConfigModel> HSConfigModelListL;
		List<HSTableCellConfigModel> HSConfigModelListR;

		/// <summary>
		/// Reads a public property by name through reflection and casts it to T; GetProperty
		/// returns null for an unknown name, so GetValue is then called on null and throws
		/// NullReferenceException.
		/// </summary>
		public static T GetPropertyValue<T>(object obj, string propName)
		{
			return (T)obj.GetType().GetProperty(propName).GetValue(obj, null);
		}

		public StockQuoteView()
		{
			InitializeComponent();
			// Both config lists must be loaded before CreateDynamicLayout runs, because it
			// iterates them to create the cells.
			HSConfigModelListL = JsonConvert.DeserializeObject
				<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.ScriptDetail-1.json"));
			HSConfigModelListR = JsonConvert.DeserializeObject
				<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.ScriptDetail-2.json"));
			CreateDynamicLayout();
		}

		/// <summary>
		/// Stores the model without binding it; the cells receive it only when onAppearing calls
		/// LoadQuoteData.
		/// </summary>
		public void setScriptModel(ScripModel sModel)
		{
			ScriptModel = sModel;
		}

		public void setScriptModelLL(ScripModel sModel)
		{
			ScriptModel = sModel;
			LoadQuoteData();
		}

		void LoadQuoteData()
		{
			foreach (View view in controlGrid.Children)
			{
				// This is an exact type comparison, so a subclass of StackLayout in the grid would
				// be skipped.
				if (view.GetType() == typeof(StackLayout))
				{
					StackLayout layout = (StackLayout)view;
					foreach (View layoutChild in layout.Children)
					{
						((StockQuoteModelCell)layoutChild).AddBinding(ScriptModel);
					}
				}
			}
		}

		void CreateDynamicLayout()
		{
			StackLayout leftColumnLayout = new StackLayout { Spacing = 0, Orientation = StackOrientation.Vertical };
			leftColumnLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			leftColumnLayout.VerticalOptions = LayoutOptions.Fill;
			foreach (HSTableCellConfigModel config in HSConfigModelListL)
			{
				var stqModel = new StockQuoteModelCell();
				// The indexer throws if the resource key is absent, and the cast requires the
				// stored value to be a double.
				stqModel.MinimumHeightRequest = (double)Application.Current.Resources["Quote_Cell_Height"];
				stqModel.hSTableCellConfigModel = config;
				leftColumnLayout.Children.Add(stqModel);
			}
			controlGrid.Children.Add(leftColumnLayout, 0, 1);

			StackLayout rightColumnLayout = new StackLayout { Spacing = 0, Orientation = StackOrientation.Vertical };
			rightColumnLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			rightColumnLayout.VerticalOptions = LayoutOptions.Fill;
			foreach (HSTableCellConfigModel config in HSConfigModelListR)
			{
				var stqModel = new StockQuoteModelCell();
				stqModel.MinimumHeightRequest = (double)Application.Current.Resources["Quote_Cell_Height"];
				stqModel.hSTableCellConfigModel = config;
				rightColumnLayout.Children.Add(stqModel);
			}
			controlGrid.Children.Add(rightColumnLayout, 2, 1);
		}

		void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, Object model)
		{
			// Formats the passed model's LastTradePrice with the precision of the held
			// ScriptModel, so ScriptModel must already be set.
			cell._ValueLabel.Text = NumberFormatConverter.FormatNumberValue(ScriptModel.DecimalPrecision, ((ScripModel)model).LastTradePrice, null);
		}

		public override void onAppearing() {
			LoadQuoteData();
		}

		/// <summary>
		/// Walks the same grid structure as LoadQuoteData and detaches each cell's binding.
		/// </summary>
		public override void onDisappearing() {
			foreach (View view in controlGrid.Children)
			{
				if (view.GetType() == typeof(StackLayout))
				{
					StackLayout layout = (StackLayout)view;
					foreach (View layoutChild in layout.Children)
					{
						((StockQuoteModelCell)layoutChild).RemoveBinding();
					}
				}
			}
		}
	}
}

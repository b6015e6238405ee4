/*
 * Fills one market overview row from a MarketOverviewModel. SetupCell sets the binding context,
 * copies the name, price and change texts into labels, builds the coloured breadth texts, and
 * passes the breadth data to the ProgressBarPage control, which draws the bar.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewMarketCellViewLayout : ContentView
	{
		/// <summary>
		/// Exposes the root StackLayout, which holds both the row content and the divider below it.
		/// </summary>
		public StackLayout CellLayout
		{
			get { return listView; }
		}

		public NewMarketCellViewLayout()
		{
			InitializeComponent();
		}

		public void SetupCell(MarketOverviewModel model)
		{
			// This is set even when the model is null, but the labels and bar are then left
			// untouched and keep any earlier text.
			BindingContext = model;
			if (model != null)
			{
				// Each breadth label is built from two spans: a secondary-coloured caption, then
				// the percent in its trend colour.
				FormattedString sourceAdvance = new FormattedString();
				sourceAdvance.Spans.Add(new Span
				{
					Text = "Adv: ",
					ForegroundColor = UIConstants.Dark_Secondary_Text
				});
				sourceAdvance.Spans.Add(new Span
				{
					Text = model.advancePercent,
					ForegroundColor = UIConstants.PositiveTrand
				});
				showadvance.FormattedText = sourceAdvance;

				FormattedString sourceDecline = new FormattedString();
				sourceDecline.Spans.Add(new Span
				{
					Text = "Dec: ",
					ForegroundColor = UIConstants.Dark_Secondary_Text
				});
				sourceDecline.Spans.Add(new Span
				{
					Text = model.declinePercent,
					ForegroundColor = UIConstants.NegativeTrand
				});
				showdecline.FormattedText = sourceDecline;

				FormattedString sourceNeutral = new FormattedString();
				sourceNeutral.Spans.Add(new Span
				{
					Text = "Unchanged: ",
					ForegroundColor = UIConstants.Dark_Secondary_Text
				});
				sourceNeutral.Spans.Add(new Span
				{
					Text = model.neutralPercent,
					ForegroundColor = UIConstants.NeutralTrand
				});
				showneutral.FormattedText = sourceNeutral;

				nameLbl.Text = model.displayName;
				lastLbl.Text = model.lastTradePrice;
				netChangeLbl.Text = model.formatedNetChange;
				percentChangeSignLbl.Text = model.formatedPerChange;

				// Passes progressData unchanged; the bar itself is drawn inside ProgressBarPage.
				ProgressBarPage.DrowProgressBar(model.progressData);
			}
		}
	}
}

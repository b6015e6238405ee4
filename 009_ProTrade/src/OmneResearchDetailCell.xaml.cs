/*
 * Fills a research-call cell from its binding context on every context change: the company name
 * and the labels' visibility are bound, other texts are copied from the model, and trade-only
 * fields are filled only for trade calls.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class OmneResearchDetailCell : ExpandableHSCell
    {
        public OmneResearchDetailCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetupCell();
        }

        private void SetupCell()
        {
            // Any other context type leaves the cell unchanged.
            OmneResearchCallModel eventModel = (BindingContext as OmneResearchCallModel);

            if (eventModel != null)
            {
                Company.SetBinding(Label.TextProperty, "scripModel.CompanyName");

                Description.Text = eventModel.description;
                Time.Text = eventModel.time;
                if (eventModel.IsTrade == true)
                {
                    Subject.Text = eventModel.subject;
                    // "B" shows BUY in the gain colour and "S" shows SELL in the loss colour.
                    TransactionType.Text = eventModel.transactionType.Equals("B") ? "BUY" : "SELL";
                    TransactionType.TextColor = eventModel.transactionType.Equals("S") ? (Color)Application.Current.Resources["NegativeTrand"]: (Color)Application.Current.Resources["PositiveTrand"];
                    var validTillformattedText = new FormattedString();
                    validTillformattedText.Spans.Add(new Span { Text = "Valid Till: ", ForegroundColor = (Color)Application.Current.Resources["Primary"] });
                    validTillformattedText.Spans.Add(new Span { Text = eventModel.defaultDateValidity, ForegroundColor = (Color)Application.Current.Resources["Dark_Secondary_Text"] });
                    ValidTill.FormattedText = validTillformattedText;
                }
                // Non-trade calls hide these labels through this binding rather than clearing
                // them.
                Subject.SetBinding(Label.IsVisibleProperty, "IsTrade");
                TransactionType.SetBinding(Label.IsVisibleProperty, "IsTrade");
                ValidTill.SetBinding(Label.IsVisibleProperty, "IsTrade");
            }

        }

		public override void AttachContextMenu(ExpandableContextMenu menu)
		{
            // The layout starts with two children, content and separator, so the menu lands
            // between them; a repeat call finds three children and does nothing.
            if (cellLayout.Children.Count == 2)
            {
                cellLayout.Children.Insert(1, menu);
            }
		}
    }
}

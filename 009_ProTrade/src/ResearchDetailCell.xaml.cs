/*
 * Fills one recommendation cell from its binding context and can place an expandable context menu
 * inside its layout. Every binding context change rebuilds the labels from the ResearchModel,
 * colouring the action and percentage by its TransactionTypeColor and formatting numbers to two
 * decimals.
 */
using System;

using Xamarin.Forms;

namespace ProTrade
{
    public partial class ResearchDetailCell : ExpandableHSCell
    {
        public ResearchDetailCell()
        {
            InitializeComponent ();
        }


        /// <summary>
        /// Runs on every rebind, so a reused cell shows the new recommendation instead of the
        /// previous one.
        /// </summary>
        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            SetupCell ();
        }

        void SetupCell()
        {
            // Any other binding context, including null, leaves the labels showing their earlier
            // text.
            ResearchModel research = BindingContext as ResearchModel;

            if (research != null)
            {
                var converter = new NumberFormatConverter ();
                string setprice = CurrencyConverter.FormatCurrencyValue (2, research.price, null);
               var prefixString = new FormattedString ();
                prefixString.Spans.Add (new Span{ Text = research.transaction_type+ " ", ForegroundColor = research.TransactionTypeColor});
                prefixString.Spans.Add (new Span{ Text = research.symbol, ForegroundColor = (Color)Application.Current.Resources["Primary_text"] });
                prefixString.Spans.Add (new Span{ Text = " @ " , ForegroundColor = (Color)Application.Current.Resources["Primary_text"] });
                prefixString.Spans.Add (new Span{ Text = setprice, ForegroundColor = (Color)Application.Current.Resources["Primary_text"] });
                transactionType.FormattedText = prefixString;
                percentLbl.Text = NumberFormatConverter.FormatNumberValue (2, research.expected_result_per, null) + "%";
                percentLbl.TextColor = research.TransactionTypeColor;
                StopLossLbl.Text = CurrencyConverter.FormatCurrencyValue (2, research.stoploss, null);
                TGTPrice.Text = CurrencyConverter.FormatCurrencyValue (2, research.target_price, null);
                TGTDate.Text = research.TargetDate;
            }
        }
        public override void AttachContextMenu (ExpandableContextMenu menu)
        {
            // The layout starts with the grid and the divider, so the menu goes between them;
            // after that the count is three and later calls add nothing.
            if (cellLayout.Children.Count == 2) {
                cellLayout.Children.Insert (1, menu);
            }
        }

    }
}

/*
 * A spread order row under SpreadOrderView's header: exchange, time and symbol; order type and
 * price; product, status and filled quantity of the first leg.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class SpreadOrderBookViewCell : CustomCell
    {
        public SpreadOrderBookViewCell() : this(new[] { "exchange", "exchOrderUpdateTime", "exchangeSymbol" },
                                                new[] { "priceType", "orderDuration", "leg1.priceToFill" },
                                                new[] { "product", "status", "leg1.filledShares" })
        {
        }

        protected SpreadOrderBookViewCell(params string[][] columns)
        {
            var grid = new Grid { ColumnSpacing = 0, Padding = new Thickness(10, 5) };
            for (int column = 0; column < columns.Length; column++)
            {
                var stack = new StackLayout { Spacing = 2 };
                foreach (string path in columns[column])
                {
                    var label = new Label { HorizontalTextAlignment = column == 0 ? TextAlignment.Start : TextAlignment.End };
                    label.SetBinding(Label.TextProperty, path);
                    label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                    label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
                    stack.Children.Add(label);
                }
                grid.Children.Add(stack, column, 0);
            }
            View = grid;
        }
    }
}

/*
 * A row of IndexDetailView's table: the index name, its value and its change with the percentage,
 * bound to the row's IndexModel; an opened row shows its context menu under the values.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class NewIndexDetailViewCell : ExpandableHSCell
    {
        readonly StackLayout cellLayout;

        public NewIndexDetailViewCell()
        {
            var name = new Label { HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.TailTruncation };
            name.SetBinding(Label.TextProperty, nameof(IndexModel.DisplayName));
            var value = new Label { HorizontalTextAlignment = TextAlignment.End };
            value.SetBinding(Label.TextProperty, nameof(IndexModel.IndexValue), stringFormat: "{0:N2}");
            value.SetBinding(Label.TextColorProperty, nameof(IndexModel.IndexValueColor));
            var change = new Label { HorizontalTextAlignment = TextAlignment.End };
            change.SetBinding(Label.TextProperty, nameof(IndexModel.Change), stringFormat: "{0:+0.00;-0.00;0.00}");
            var perChange = new Label { HorizontalTextAlignment = TextAlignment.End };
            perChange.SetBinding(Label.TextProperty, nameof(IndexModel.PerCngStr));

            var grid = new Grid { Padding = new Thickness(10, 5) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(name, 0, 0);
            grid.Children.Add(value, 1, 0);
            grid.Children.Add(new StackLayout { Spacing = 0, Children = { change, perChange } }, 2, 0);
            cellLayout = new StackLayout { Spacing = 0, Children = { grid } };
            View = cellLayout;
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            if (cellLayout.Children.Count == 1)
            {
                cellLayout.Children.Add(menu);
            }
        }
    }
}

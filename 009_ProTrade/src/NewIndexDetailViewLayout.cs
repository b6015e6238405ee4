/*
 * The header row above the index table of IndexDetailView: name, value and change captions in the
 * columns of NewIndexDetailViewCell.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class NewIndexDetailViewLayout : ContentView
    {
        readonly Label name = new Label { HorizontalTextAlignment = TextAlignment.Start };
        readonly Label value = new Label { HorizontalTextAlignment = TextAlignment.End };
        readonly Label change = new Label { HorizontalTextAlignment = TextAlignment.End };

        public NewIndexDetailViewLayout()
        {
            var grid = new Grid { Padding = new Thickness(10, 5) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(name, 0, 0);
            grid.Children.Add(value, 1, 0);
            grid.Children.Add(change, 2, 0);
            Content = grid;
        }

        public void SetupHeader()
        {
            name.Text = L10n.Localize("COL_NAME", "");
            value.Text = L10n.Localize("COL_VALUE", "");
            change.Text = L10n.Localize("COL_CHANGE", "");
        }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using global::ProTrade;
using global::ProTrade.Host;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    public class HSTableViewTests
    {
        static HSTableViewTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        public class Row
        {
            public string Name { get; set; }
        }

        public class RowCell : CustomCell
        {
            public RowCell()
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, "Name");
                View = label;
            }
        }

        class Listener : HSTableViewListener<Row>
        {
            public readonly List<(int, Row)> Selected = new List<(int, Row)>();
            public int Retries;
            public void OnItemSelected(int selectedItemIndex, Row item) => Selected.Add((selectedItemIndex, item));
            public void OnRetryButtonClicked() => Retries++;
            public void ScrollToIndex(double x, double y) { }
            public void OnTableRefreshSelected() { }
        }

        [Fact]
        public void RowsComeFromTheItemsThroughTheCellTemplateAndTapsReachTheListener()
        {
            var table = new HSTableView<Row, RowCell>(ListViewCachingStrategy.RecycleElement);
            var listener = new Listener();
            table.listener = listener;
            var rows = new ObservableCollection<Row> { new Row { Name = "NIFTY" }, new Row { Name = "SENSEX" } };

            table.LoadData(rows);

            var list = ((Grid)table.Content).Children.OfType<ListView>().Single();
            Assert.Same(rows, list.ItemsSource);
            var cell = (RowCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = rows[1];
            Assert.Equal("SENSEX", ((Label)cell.View).Text);

            list.NotifyRowTapped(1, cell);
            Assert.Equal(new[] { (1, rows[1]) }, listener.Selected);
        }

        [Fact]
        public void AFailedLoadOffersRetryAndAnEmptyOneOnlySaysNoData()
        {
            var table = new HSTableView<Row, RowCell>(ListViewCachingStrategy.RecycleElement);
            var listener = new Listener();
            table.listener = listener;
            var empty = (StackLayout)((Grid)table.Content).Children[1];
            var noData = (Label)empty.Children[0];
            var retry = (Button)empty.Children[2];

            table.LoadData(null);
            Assert.True(noData.IsVisible);
            Assert.True(retry.IsVisible);
            ((IButtonController)retry).SendClicked();
            Assert.Equal(1, listener.Retries);

            table.LoadData(new List<Row>());
            Assert.True(noData.IsVisible);
            Assert.False(retry.IsVisible);
        }
    }
}

using System.Collections.Generic;
using global::ProTrade;
using global::ProTrade.Host;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    public class ContextMenuTests
    {
        static ContextMenuTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        class Screen : IExpandableContextMenu
        {
            public readonly List<string> Chosen = new List<string>();

            public void OnExpandableItemSelected(MenuOption item, int SelectedIndex, ExpandableContextMenu ExpandableContextMenu)
            {
                Chosen.Add(SelectedIndex + ":" + item.Identifier);
            }
        }

        static void Tap(ExpandableContextMenu menu, int index)
        {
            var item = (View)((StackLayout)menu.Content).Children[index];
            foreach (var tap in item.GestureRecognizers)
            {
                ((TapGestureRecognizer)tap).SendTapped(item);
            }
        }

        [Fact]
        public void OrderScreenMenuReportsOneTapUntilTheScreenMakesItClickableAgain()
        {
            var screen = new Screen();
            var menu = new ExpandableContextMenu { Listner = screen };
            menu.SetItemSize(70);
            menu.RenderContextMenu(new List<MenuOption>
            {
                new MenuOption { Text = "Chart", Identifier = "Chart" },
                new MenuOption { Text = "Detail", Identifier = "Detail" }
            });

            Tap(menu, 1);
            Tap(menu, 0);
            menu.MakeMenuItemsClickable();
            Tap(menu, 0);

            Assert.Equal(new[] { "1:Detail", "0:Chart" }, screen.Chosen);
            Assert.Equal(70, ((View)((StackLayout)menu.Content).Children[0]).WidthRequest);
        }
    }
}

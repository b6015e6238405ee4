/*
 * The row of actions that opens inside a tapped row of an ExpandableHSTableView. Each MenuOption
 * is a button of icon over text; a tap reports the option and its index.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public class ExpandableContextMenu : ContentView
    {
        internal event Action<MenuOption, int> OptionSelected;

        private readonly StackLayout itemsLayout;

        public ExpandableContextMenu(List<MenuOption> options, int height)
        {
            itemsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
            if (height > 0)
            {
                HeightRequest = height;
            }
            for (int i = 0; i < options.Count; i++)
            {
                MenuOption option = options[i];
                int index = i;
                var icon = new FontLabel { Text = option.Icon, TextColor = option.IconColor, HorizontalOptions = LayoutOptions.Center };
                var text = new Label { Text = option.Text, TextColor = option.TextColor, HorizontalOptions = LayoutOptions.Center };
                if (option.FontSize > 0)
                {
                    text.FontSize = option.FontSize;
                }
                var item = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, Children = { icon, text } };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => OptionSelected?.Invoke(option, index);
                item.GestureRecognizers.Add(tap);
                itemsLayout.Children.Add(item);
            }
            Content = itemsLayout;
        }

        public void SetMenuItemVisibility(int index, bool isVisible)
        {
            if (index >= 0 && index < itemsLayout.Children.Count)
            {
                itemsLayout.Children[index].IsVisible = isVisible;
            }
        }
    }
}

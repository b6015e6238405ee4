/*
 * The row of actions shown inside a tapped row of an ExpandableHSTableView or on the order screens. Each MenuOption
 * is a button of icon over text; a tap reports the option and its index (to OptionSelected and to the
 * screen set as Listner).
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
        private int itemSize = -1;
        private bool itemsClickable = true;

        public IExpandableContextMenu Listner { get; set; }

        public ExpandableContextMenu()
        {
            itemsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
            Content = itemsLayout;
        }

        public ExpandableContextMenu(List<MenuOption> options, int height) : this()
        {
            if (height > 0)
            {
                HeightRequest = height;
            }
            RenderContextMenu(options);
        }

        /// <summary>
        /// The width each option takes; a size of 0 or less leaves the options sharing the row.
        /// </summary>
        public void SetItemSize(int size)
        {
            itemSize = size;
        }

        /// <summary>
        /// Shows the options in place of any shown before. A tap reports the option and its index
        /// once; the options take taps again after MakeMenuItemsClickable.
        /// </summary>
        public void RenderContextMenu(List<MenuOption> options)
        {
            itemsLayout.Children.Clear();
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
                if (itemSize > 0)
                {
                    item.WidthRequest = itemSize;
                }
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    if (!itemsClickable)
                    {
                        return;
                    }
                    itemsClickable = false;
                    OptionSelected?.Invoke(option, index);
                    Listner?.OnExpandableItemSelected(option, index, this);
                };
                item.GestureRecognizers.Add(tap);
                itemsLayout.Children.Add(item);
            }
            itemsClickable = true;
        }

        public void MakeMenuItemsClickable()
        {
            itemsClickable = true;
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

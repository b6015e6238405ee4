/*
 * A bar of tab buttons, scrolling when they do not fit. prepareTabs builds one button per
 * TabButtonData in order; a tap on a button goes to customTabView with the button and this bar.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomTabView : ScrollView
    {
        public ICustomTabView customTabView;

        private readonly StackLayout tabLayout;
        private Color selectedColor = Color.Default;
        private int selectedPosition;

        public CustomTabView()
        {
            Orientation = ScrollOrientation.Horizontal;
            tabLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
            Content = tabLayout;
        }

        public StackOrientation ContentOrientation
        {
            get { return tabLayout.Orientation; }
            set { tabLayout.Orientation = value; }
        }

        public void prepareTabs(List<TabButtonData> tabs)
        {
            tabLayout.Children.Clear();
            for (int i = 0; i < tabs.Count; i++)
            {
                var button = new CustomNavigationButtonView(tabs[i], i) { HorizontalOptions = LayoutOptions.FillAndExpand };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => customTabView?.onTabClicked(button, this);
                button.GestureRecognizers.Add(tap);
                tabLayout.Children.Add(button);
            }
        }

        public void SetTabBGColor(Color color)
        {
            BackgroundColor = color;
            tabLayout.BackgroundColor = color;
        }

        /// <summary>
        /// Marks the tab at this position (counted from 1) as the selected one.
        /// </summary>
        public void setTabColor(int position)
        {
            if (selectedColor == Color.Default)
            {
                selectedColor = Application.Current?.Resources.TryGetValue("Primary", out object primary) == true && primary is Color color ? color : Color.Accent;
            }
            selectedPosition = position;
            for (int i = 0; i < tabLayout.Children.Count; i++)
            {
                var button = (CustomNavigationButtonView)tabLayout.Children[i];
                bool selected = i == position - 1;
                button.headerlabel.TextColor = selected ? selectedColor : Color.Default;
                button.iconLabel.TextColor = selected ? selectedColor : button.TabButtonData.iconColor;
            }
        }

        /// <summary>
        /// Called when the page showing the bar appears again: the selected tab is marked anew.
        /// </summary>
        public void OnAppearing()
        {
            if (selectedPosition > 0)
            {
                setTabColor(selectedPosition);
            }
        }

        public int GetChildrenCount(CustomTabView tabView)
        {
            return tabView.tabLayout.Children.Count;
        }

        public void increaseTabSize(CustomTabView tabView, int height)
        {
            tabView.HeightRequest = height;
            tabView.tabLayout.HeightRequest = height;
        }
    }
}

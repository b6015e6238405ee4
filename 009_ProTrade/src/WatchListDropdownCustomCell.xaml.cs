/*
 * Shows one dropdown row made of a label and a delete button. Each constructor builds the XAML,
 * sets the delete glyph and keeps the listener, and DeleteWatchlist later sends the label text to
 * that listener. OnAppearing hides the button on the add-new row.
 */
using System;

using Xamarin.Forms;

namespace ProTrade
{
    public partial class WatchListDropdownCustomCell : ViewCell
    {
        FontIcon icon;

        public DropDownListener listner { get; set; }

        public WatchListDropdownCustomCell(DropDownListener watchListner)
        {
            InitializeComponent();
            icon = new FontIcon();
            icon.setIcon(deleteButton, FontIcon.DELETE);
            listner = watchListner;
            deleteButton.IsVisible = true;
        }

        /// <summary>
        /// Styled variant: it uses a different glyph, the given colour, tighter margins and a
        /// 48-unit height. Its font sizes are tied to the PROTRADE_MEDIUM resource, so they follow
        /// any change to it.
        /// </summary>
        public WatchListDropdownCustomCell(DropDownListener watchListner, Color delIconColor)
        {
            InitializeComponent();
            icon = new FontIcon();
            icon.setIcon(deleteButton, FontIcon.DELETE_ICON);
            listner = watchListner;
            deleteButton.IsVisible = true;
            deleteButton.TextColor = delIconColor;
            topLabel.Margin = new Thickness(12, 0, 0, 0);
            deleteButton.Margin = new Thickness(0);
            topLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            deleteButton.SetDynamicResource(Button.FontSizeProperty, "PROTRADE_MEDIUM");
            cStackLayout.HeightRequest = 48;
            deleteButton.WidthRequest = 50;
            topLabel.HorizontalTextAlignment = TextAlignment.Start;
        }

        /// <summary>
        /// Rows are told apart only by their text, so two identical labels look the same to the
        /// listener.
        /// </summary>
        public void DeleteWatchlist(object sender, EventArgs e)
        {
            string selectedItemText = topLabel.Text;
            listner.DropDownItemSelected(selectedItemText);
        }

        protected override void OnAppearing()
        {
            var selectedItemText = topLabel.Text;
            if (selectedItemText != null)
            {
                // Exact, case-sensitive match; other rows keep the visible button the constructor
                // set.
                if (selectedItemText.Equals("+ Add New Watchlist"))
                {
                    deleteButton.IsVisible = false;
                }
            }
        }
    }
}

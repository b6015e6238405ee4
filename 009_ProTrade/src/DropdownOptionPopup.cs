/*
 * The list a Dropdown opens: one row per option, icon and name. A picked row goes to the
 * DropdownDelegate with its index, and the popup closes.
 */
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade
{
    public interface DropdownDelegate
    {
        void OnItemSelected(int selectedItemIndex, DropdownOptionModel item);
    }

    public class DropdownOptionPopup : PopupPage
    {
        private readonly ListView optionsList;

        public DropdownDelegate DropdownDelegate { get; set; }

        /// <summary>
        /// The list is width wide and at most height high (the row count times the row height when
        /// that is less); maximized leaves it the whole page.
        /// </summary>
        public DropdownOptionPopup(View button, bool isMaximized, double width, double height, int count)
        {
            optionsList = new ListView
            {
                RowHeight = 40,
                ItemTemplate = new DataTemplate(() =>
                {
                    var icon = new FontLabel { VerticalTextAlignment = TextAlignment.Center };
                    icon.SetBinding(Label.TextProperty, "Icon");
                    var name = new Label { VerticalTextAlignment = TextAlignment.Center };
                    name.SetBinding(Label.TextProperty, "Name");
                    return new ViewCell { View = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0), Children = { icon, name } } };
                })
            };
            optionsList.SetDynamicResource(BackgroundColorProperty, "Accent");
            optionsList.ItemTapped += async (sender, e) =>
            {
                var options = (ObservableCollection<DropdownOptionModel>)optionsList.ItemsSource;
                DropdownDelegate?.OnItemSelected(options.IndexOf((DropdownOptionModel)e.Item), (DropdownOptionModel)e.Item);
                await PopupNavigation.Instance.RemovePageAsync(this);
            };
            if (!isMaximized)
            {
                optionsList.WidthRequest = width;
                optionsList.HeightRequest = System.Math.Min(height, count * optionsList.RowHeight);
                optionsList.HorizontalOptions = LayoutOptions.Center;
                optionsList.VerticalOptions = LayoutOptions.Center;
            }
            Content = optionsList;
        }

        public void LoadOptions(ObservableCollection<DropdownOptionModel> options)
        {
            optionsList.ItemsSource = options;
        }
    }
}

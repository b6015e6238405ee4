/*
 * Hosts widgets in a popup on tablets: a title bar with a close button over a stack of widgets,
 * of which the top one shows. Push adds a widget with its title, Pop goes back one (closing the
 * popup when only one is left), MovePopupViewAtIndex goes back to the widget at that index.
 * Current is the popup on top; closing it tells the IPopupClose given.
 */
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade
{
    public class WidgetPopup : PopupPage
    {
        private static readonly List<WidgetPopup> openPopups = new List<WidgetPopup>();

        public static WidgetPopup Current
        {
            get { return openPopups.LastOrDefault(); }
        }

        public readonly WidgetPopupView popupView;
        private readonly IPopupClose popupClose;
        private readonly List<KeyValuePair<WidgetView, string>> stack = new List<KeyValuePair<WidgetView, string>>();

        public WidgetPopup(WidgetView widgetView, ModelType closeButtonType, string title, IPopupClose popupClose, bool closeOnBackgroundClicked)
        {
            this.popupClose = popupClose;
            CloseWhenBackgroundIsClicked = closeOnBackgroundClicked;
            popupView = new WidgetPopupView(closeButtonType != ModelType.Default);
            popupView.CloseClicked += async () =>
            {
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this);
                }
            };
            Content = popupView;
            Push(widgetView, title);
        }

        public int PopupStackCount
        {
            get { return stack.Count; }
        }

        public void Push(WidgetView widgetView, string title)
        {
            stack.LastOrDefault().Key?.onDisappearing();
            stack.Add(new KeyValuePair<WidgetView, string>(widgetView, title));
            Show();
            if (openPopups.Contains(this))
            {
                widgetView.OnAppearing();
            }
        }

        public void Pop()
        {
            if (stack.Count <= 1)
            {
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
                return;
            }
            Remove(stack.Count - 1);
        }

        public void Pop(WidgetView widgetView)
        {
            int index = stack.FindIndex(entry => entry.Key == widgetView);
            if (index >= 0)
            {
                Remove(index);
            }
        }

        public void MovePopupViewAtIndex(int index)
        {
            while (stack.Count > index + 1 && stack.Count > 1)
            {
                Remove(stack.Count - 1);
            }
        }

        /// <summary>
        /// Drops every widget above the first one.
        /// </summary>
        public void ClearStack()
        {
            MovePopupViewAtIndex(0);
        }

        private void Remove(int index)
        {
            WidgetView removed = stack[index].Key;
            bool wasTop = index == stack.Count - 1;
            stack.RemoveAt(index);
            if (wasTop)
            {
                removed.onDisappearing();
                Show();
                stack.Last().Key.OnAppearing();
            }
        }

        private void Show()
        {
            KeyValuePair<WidgetView, string> top = stack.Last();
            popupView.Show(top.Key, top.Value);
            Title = top.Value;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            openPopups.Add(this);
            stack.Last().Key.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            openPopups.Remove(this);
            stack.Last().Key.onDisappearing();
            // MainPage, the listener when none is given, reads the call as a close request: this one is closed already.
            if (popupClose != MainPage.ProTradeNavigation)
            {
                popupClose?.OnPopupClose();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (!stack.Last().Key.OnBackButtonPressed())
            {
                Pop();
            }
            return true;
        }
    }

    /// <summary>
    /// The frame of a WidgetPopup: title bar, separator and the widget shown.
    /// </summary>
    public class WidgetPopupView : ContentView
    {
        internal event System.Action CloseClicked;

        private readonly StackLayout titleHeader;
        private readonly Label titleLabel;
        private readonly BoxView separator;
        private readonly ContentView body;

        public WidgetPopupView(bool hasCloseButton)
        {
            titleLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center };
            var closeButton = new FontButton { Text = FontIcon.CLOSE, IsVisible = hasCloseButton, HorizontalOptions = LayoutOptions.End };
            closeButton.Clicked += (sender, e) => CloseClicked?.Invoke();
            titleHeader = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 5), Children = { titleLabel, closeButton } };
            separator = new BoxView { HeightRequest = 1 };
            body = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };
            Content = new StackLayout { Spacing = 0, Margin = new Thickness(40), Children = { titleHeader, separator, body } };
        }

        public StackLayout GetTitleHeader()
        {
            return titleHeader;
        }

        public BoxView GetSeperatorView()
        {
            return separator;
        }

        internal void Show(WidgetView widgetView, string title)
        {
            titleLabel.Text = title;
            body.Content = widgetView;
        }
    }
}

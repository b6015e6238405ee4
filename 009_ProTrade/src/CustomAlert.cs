/*
 * The app's alert: a popup with a title, a message and one or two buttons. ShowAlert shows it
 * above the current screen; a button hands its type to the callback, which finds the alert still
 * on the popup stack, then closes it (unless ShouldHideAlert is false or the callback popped it).
 * ShowAlertNoInternet is the alert for a failed request, whose first button retries.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomAlert : PopupPage
    {
        public bool ShouldHideAlert = true;

        private readonly Label titleLabel;
        private readonly Label subTitleLabel;
        private readonly Label messageLabel;
        private readonly Button positiveButton;
        private readonly Button negativeButton;
        private Action<CustomAlertButtonType> callback;

        public CustomAlert()
        {
            titleLabel = new Label { FontAttributes = FontAttributes.Bold };
            subTitleLabel = new Label { IsVisible = false };
            messageLabel = new Label();
            positiveButton = new Button();
            negativeButton = new Button();
            positiveButton.Clicked += (sender, e) => OnButton(CustomAlertButtonType.PositiveButton);
            negativeButton.Clicked += (sender, e) => OnButton(CustomAlertButtonType.NegativeButton);
            Content = new Frame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20),
                Content = new StackLayout
                {
                    Children =
                    {
                        titleLabel, subTitleLabel, messageLabel,
                        new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, Children = { negativeButton, positiveButton } }
                    }
                }
            };
        }

        /// <summary>
        /// Without negativeButtonText only the positive button shows. isHtmlMessage reads the
        /// message as HTML, isMessageLeftAligned aligns it left instead of centred, and
        /// isNotCancelable keeps a tap outside the alert from closing it.
        /// </summary>
        public void ShowAlert(string message, Action<CustomAlertButtonType> callback, string title = null, string positiveButtonText = null, string negativeButtonText = null, string subTitle = null, bool isHtmlMessage = false, bool isMessageLeftAligned = false, bool isNotCancelable = false)
        {
            this.callback = callback;
            titleLabel.Text = title;
            titleLabel.IsVisible = !string.IsNullOrEmpty(title);
            subTitleLabel.Text = subTitle;
            subTitleLabel.IsVisible = !string.IsNullOrEmpty(subTitle);
            messageLabel.Text = message;
            messageLabel.TextType = isHtmlMessage ? TextType.Html : TextType.Text;
            messageLabel.HorizontalTextAlignment = isMessageLeftAligned ? TextAlignment.Start : TextAlignment.Center;
            positiveButton.Text = string.IsNullOrEmpty(positiveButtonText) ? "OK" : positiveButtonText;
            negativeButton.Text = negativeButtonText;
            negativeButton.IsVisible = !string.IsNullOrEmpty(negativeButtonText);
            if (isNotCancelable)
            {
                CloseWhenBackgroundIsClicked = false;
            }
            Device.BeginInvokeOnMainThread(async () => await PopupNavigation.Instance.PushAsync(this));
        }

        /// <summary>
        /// code is the request's status (HttpClientRest.NoInternet or ServerIssue); withCancel
        /// adds a Cancel button beside Retry.
        /// </summary>
        public void ShowAlertNoInternet(Action<CustomAlertButtonType> callback, int code, string message, bool withCancel = false)
        {
            string title = code == HttpClientRest.NoInternet ? "No Internet" : "Error";
            ShowAlert(message, callback, title, "Retry", withCancel ? "Cancel" : null);
        }

        private async void OnButton(CustomAlertButtonType type)
        {
            callback?.Invoke(type);
            if (ShouldHideAlert && PopupNavigation.Instance.PopupStack.Contains(this))
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
    }
}

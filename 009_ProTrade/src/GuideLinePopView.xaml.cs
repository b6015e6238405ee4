/*
 * Shows a full-screen guidance image as a popup. The constructor uses the caller's key to pick an
 * image name from the JSON settings file, and makes a tap on the image close the popup. PushAlert
 * then shows that image and opens the popup.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class GuideLinePopView : Rg.Plugins.Popup.Pages.PopupPage
    {
        private const string GUIDE_LINE_FILE_NAME = "Config.GuideLines.json";
        CustomTapGestureRecognizer ImageTap = new CustomTapGestureRecognizer();
        string ImageName;
        public GuideLinePopView(string CallingFrom)
        {
            InitializeComponent();
            JObject GuideLine = JObject.Parse(Utility.ReadFile(GUIDE_LINE_FILE_NAME));
            // When CallingFrom is not a key in the file, the lookup yields null and ImageName
            // stays null.
            ImageName = (string)GuideLine[CallingFrom];
            TapGesture();
        }
        void TapGesture()
        {
            ImageTap.Tapped += OnImageTapped;
            LogoImage.GestureRecognizers.Add(ImageTap.TapGestureRecognizer);
        }
        private void OnImageTapped(object s, EventArgs e)
        {
            HideAlert();
        }
        async void HideAlert()
        {
            ImageTap.Tapped -= OnImageTapped;
            // Popping only when a popup is on the stack keeps a tap from popping when nothing is
            // shown.
            if (PopupNavigation.PopupStack.Count > 0)
            {
                await PopupNavigation.PopAsync();
            }
        }
        public async void PushAlert()
        {
            try
            {
                LogoImage.Source = ImageName;
                ImageTap.Tapped -= OnImageTapped;
                ImageTap.Tapped += OnImageTapped;
                await PopupNavigation.Instance.PushAsync(this);
            }
            catch (Exception ex)
            {
                // A failed push is only logged, so the popup simply does not appear.
                Log.print(ex.Message);
            }
        }
    }
}

/*
 * Shows a list of significant developments for one scrip, filtered by High, Medium and Low
 * checkboxes, and opens a popup with the details of a tapped item. setDefaultPriority stores the
 * three flags, and SetScripModel then ticks the matching checkboxes and passes the flags, URL and
 * scrip to the inner sigDevView before fetching. A checkbox change updates its flag, disables the
 * checkbox group and runs SetScripModel again. Tapping an item stores its model and opens the
 * popup, which calls back into setDataInPopUp to fill its labels and web view; closing the popup
 * clears that content and pops it.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class StockSigDevView : WidgetView, TwoLabelListViewListener, SigDevPopupDelegate, ICheckBoxClicked, SigDevMobileCheckboxDelegate
    {
        private SigDevPopup sigDevPopUp;
        private WebModel model;
        private ActivityIndicator loader;
        /// <summary>
        /// Each priority flag is 1 when selected and 0 otherwise, and SetScripModel treats only the
        /// value 1 as selected.
        /// </summary>
        private int isHigh;
        private int isLow;
        private int isMedium;
        /// <summary>
        /// Stops the same popup from being pushed twice; closePopUpPressed sets it back to true.
        /// </summary>
        private bool openDetailPage = true;
        private ScripModel ScripModel;

        public StockSigDevView()
        {
            InitializeComponent();
            var dateStyle = (Style)Application.Current.Resources["DateLabelStyle"];
            highCheckBoxView.checkBoxClicked = this;
            highCheckBoxView.CheckBoxLabelText = "High";
            highCheckBoxView.PrepareCheckbox((Color)Application.Current.Resources["SegDevCheckBoxColor"], 18, 16, dateStyle);
            
            mediumCheckBoxView.checkBoxClicked = this;
            mediumCheckBoxView.CheckBoxLabelText = "Medium";
            mediumCheckBoxView.PrepareCheckbox((Color)Application.Current.Resources["SegDevCheckBoxColor"], 18, 16, dateStyle);
            
            lowCheckBoxView.checkBoxClicked = this;
            lowCheckBoxView.CheckBoxLabelText = "Low";
            lowCheckBoxView.PrepareCheckbox((Color)Application.Current.Resources["SegDevCheckBoxColor"], 18, 16, dateStyle);
            checkboxView.IsEnabled = false;
            
            sigDevView.SigDevMobileCheckboxDelegate = this;
            sigDevView.listener = this;
        }

        /// <summary>
        /// Call this before SetScripModel, because that method reads these flags to tick checkboxes
        /// and build the request.
        /// </summary>
        public void setDefaultPriority(int isHigh, int isMedium, int isLow)
        {

            this.isHigh = isHigh;
            this.isMedium = isMedium;
            this.isLow = isLow;
        }

        public void SetScripModel(ScripModel scripModel)
        {
            // This only selects checkboxes, so a flag of 0 never clears a checkbox that is already
            // ticked.
            if (isHigh == 1)
            {
                highCheckBoxView.SetSelected();
            }
            if (isMedium == 1)
            {
                mediumCheckBoxView.SetSelected();
            }
            if (isLow == 1)
            {
                lowCheckBoxView.SetSelected();
            }

            this.ScripModel = scripModel;
            // On phones the news header is hidden and its grid row is collapsed to zero height so
            // it takes no space.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                NewsHeader.IsVisible = false;
                NewsHeaderRow.Height = new GridLength(0, GridUnitType.Absolute);
            }

            string url = ServerUrl.SIGNIFICANT_DEVELOPMENT_FOR_STOCK;
            sigDevView.url = url;
            sigDevView.isLow = isLow;
            sigDevView.isMedium = isMedium;
            sigDevView.isHigh = isHigh;
            sigDevView.ScripModel = scripModel;
            sigDevView.fetchData(false);
        }

        public void GetSigDevData()
        {
            sigDevView.getData();
            // The activity indicator is hidden right after getData is called.
            sigDevView.activityIndicator.IsVisible = false;
            sigDevView.activityIndicator.IsRunning = false;
        }

        public void itemSelected(WebModel model, int index)
        {
            if (model != null)
            {
                this.model = model;
                // For example, the first tap opens the popup and clears the flag. A second tap
                // before closing only replaces the stored model, and the popup content is not
                // refreshed.
                if (openDetailPage)
                {
                    showSigDevPopup();
                    openDetailPage = false;
                }
            }
        }

        public void showSigDevPopup()
        {
            Log.print("Show NewsPopUp Called");
            if (sigDevPopUp == null)
            {
                sigDevPopUp = new SigDevPopup();
            }

            sigDevPopUp.SigDevPopupDelegate = this;
            PopupNavigation.Instance.PushAsync(sigDevPopUp, true);
        }

        public void setDataInPopUp(Label dateLbl, Label headingLbl, Label company, ActivityIndicator activityIndicator)
        {
            loader = activityIndicator;
            // The cast assumes the selected item is a SignificantDevelopmentModel; any other type
            // throws InvalidCastException.
            SignificantDevelopmentModel model = (SignificantDevelopmentModel)this.model;
            dateLbl.Text = model.details;
            var category = "";
            // Significance "1", "2" and "3" map to High, Medium and Low. Any other value leaves
            // the category empty, so the company line ends with " | ". A null significance throws
            // NullReferenceException.
            if (model.significance.Equals("1"))
            {
                category = "High";
            }
            else if (model.significance.Equals("2"))
            {
                category = "Medium";
            }
            else if (model.significance.Equals("3"))
            {
                category = "Low";
            }

            headingLbl.Text = model.headline;
            company.Text = model.company_name + " | " + model.country + " | " + category;
            string html = Utility.GetHTMLToDisplay("14px", "<meta name='viewport' content='width=device-width, initial-scale=1'/><p style='line-height: 30px;margin-left: 8px;'>" + model.description + @"</p>");
            // Loading the web view is posted to the main thread because this callback may run off
            // it.
            Device.BeginInvokeOnMainThread(() =>
            {
                sigDevPopUp.webView.InitGraph("StockSigDevView", html, "Content");
            });
        }

        public void closePopUpPressed()
        {
            openDetailPage = true;
            // Loads an empty body so the next popup does not briefly show the previous
            // description.
            string html = Utility.GetHTMLToDisplay("14px", "");
            sigDevPopUp.webView.InitGraph("StockSigDevView", html, "Content");
            PopupNavigation.PopAsync(true);
        }

        public void checkBoxSelected(bool isChecked, CustomCheckBoxView customCheckBoxView)
        {
            // The checkboxes stay disabled while data reloads, until EnableCheckBoxes runs or
            // every checkbox is unchecked.
            checkboxView.IsEnabled = false;
            if (customCheckBoxView == highCheckBoxView)
            {
                if (isChecked)
                {
                    isHigh = 1;
                }
                else
                {
                    isHigh = 0;
                }
            }
            if (customCheckBoxView == mediumCheckBoxView)
            {
                if (isChecked)
                {
                    isMedium = 1;
                }
                else
                {
                    isMedium = 0;
                }
            }
            if (customCheckBoxView == lowCheckBoxView)
            {
                if (isChecked)
                {
                    isLow = 1;
                }
                else
                {
                    isLow = 0;
                }
            }

            // For example, unchecking Low while High and Medium are already 0 makes all three
            // flags 0. The view then shows its no-selection state, re-enables the checkboxes and
            // skips fetching.
            if (isHigh == 0 && isMedium == 0 && isLow == 0)
            {
                sigDevView.NoSignificanceSelected();
                checkboxView.IsEnabled = true;
                return;
            }

            // Runs SetScripModel again to push the new flags and refetch, then asks sigDevView to
            // update its data.
            SetScripModel(this.ScripModel);
            sigDevView.UpdateSigDevData();
        }

        public void EnableCheckBoxes()
        {
            checkboxView.IsEnabled = true;
        }

        /// <summary>
        /// Hides the checkbox group and the significance element together.
        /// </summary>
        public void HideCheckBoxes()
        {
            checkboxView.IsVisible = false;
            significance.IsVisible = false;
        }
    }
}

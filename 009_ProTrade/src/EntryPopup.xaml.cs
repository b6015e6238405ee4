/*
 * Shows a popup with a text entry and a country button, working either as a save dialog or as a
 * search box depending on the id passed to the constructor. Each keystroke cancels any pending
 * lookup and starts a new one that waits 500 ms. If no newer keystroke has cancelled it by then,
 * it hands the text, the entry, the layout, the throbber and a country code to the delegate on the
 * main thread. Choosing a country from the drop-down fixes the code used from then on and clears
 * the entry, which starts a fresh lookup.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class EntryPopup : PopupPage, ItemListener
    {
        /// <summary>
        /// Public so the delegate can read the latest text after saveBtnPressed passes it this
        /// popup.
        /// </summary>
        public string entryText;
        string buttonValue;
        string countryData;
        /// <summary>
        /// Becomes true once a country is picked and is never reset, so from then on getData sends
        /// buttonValue instead of the stored COUNTRY_CODE.
        /// </summary>
        bool buttonValueflag;
        Dictionary<string, string> countryDict = new Dictionary<string, string>();
        /// <summary>
        /// Belongs to the most recent keystroke and is replaced on every text change.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        readonly TimeSpan _interval = TimeSpan.FromMilliseconds(500);
        DropDownView dropDownView;
        List<string> countryList;

        public EntryPopUpDelegate entryPopUpDelegate { get; set; }

        public BottomLineEntry Entry
        {
            get { return entry; }
        }

        public BorderButton IButton
        {
            get { return iButton; }
        }

        public Label TitleLbl
        {
            get { return headLabel; }
        }
        /// <param name="id">The id to differentiate between the different usage of entry popup.</param>
        public EntryPopup(string id)
        {
            InitializeComponent();
            dropDownView = new DropDownView(parentLayout, true);

            if (Application.Current.Properties.ContainsKey(Constants.COUNTRY_NAME))
            {
                iButton.Text = Application.Current.Properties[Constants.COUNTRY_NAME] as string;
            }
				
			// An id of "1" shows a Save button; any other id sets the title to "Search" and blanks
			// the save button's text.
			if (id == "1")
            {
                closeBtn.IsVisible = true;
                saveBtn.IsVisible = true;
                saveBtn.IsEnabled = true;
                saveBtn.Text = "Save";
            }
            else
            {
                headLabel.Text = "Search";
                closeBtn.IsVisible = true;
                saveBtn.Text = "";
            }

            entryPopUpThrobber.IsVisible = false;
        }
        /// <summary>
        /// Set the height the entry popup
        /// </summary>
        /// <param name="height">height to be set for entry popup</param>
        public void SetHeight(int height)
        {
            mainlayout.HeightRequest = height;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            //To open the keyboard when pop up is opened
            entry.Focus();
            // Read again each time the page appears, because the stored country name may have
            // changed while the popup was hidden.
            if (Application.Current.Properties.ContainsKey(Constants.COUNTRY_NAME))
            {
                iButton.Text = Application.Current.Properties[Constants.COUNTRY_NAME] as string;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the popup closes only through the
        /// close button's delegate call.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {   
            return true;
        }

        public void closePopUpPressed(object sender, EventArgs e)
        {
			entryPopUpDelegate.closeBtnPressed();
        }

        /// <summary>
        /// Returning false keeps the popup open when the user taps outside it.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return false;
        }
		private void saveBtnPressed(object sender, EventArgs e)
        {
            // With no delegate set, the handler does nothing and shows no toast.
            if (entryPopUpDelegate != null)
            {
                entryText = entry.Text;

                if (!String.IsNullOrWhiteSpace(entryText))
                {
                    // The whole text must be letters and start with a capital: "Apple" and "A"
                    // pass, while "apple", "Apple Inc" and "A1" fail.
                    Match patternMatchResult = Regex.Match(entryText, "^[A-Z][a-zA-Z]*$");
                    if (patternMatchResult.Success)
                    {
                        entryPopUpDelegate.saveBtnPressed(this);
                    }
                    else
                    {
                        Utility.MakeToast("Please enter valid name");
                    }
                }
                else
                {
                    Utility.MakeToast("Field cannot be left blank");
                }
            }
        }

        private void entryTextChanged(object sender, TextChangedEventArgs e)
        {
            Log.print("Text Changed");
            entryText = entry.Text;


            // Cancels the previous pending lookup, so only the last keystroke in a 500 ms burst
            // reaches the delegate. Typing "a" then "b" quickly cancels the lookup for "a", and
            // "ab" is sent 500 ms after the "b".
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }

            cancellationTokenSource = new CancellationTokenSource();
            Task.Factory.StartNew(getData, cancellationTokenSource.Token);

        }

        private async void getData()
        {
            // Captures the source that is current when this run starts; a keystroke during the
            // delay cancels it, and this run then returns without calling the delegate.
            var token = cancellationTokenSource;
            await Task.Delay(_interval);

            if (token.IsCancellationRequested)
            {
                return;
            }

            Log.print("\t\t\t\tGet data " + entry.Text);
            // The delegate receives UI elements, so the call is posted to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (entryPopUpDelegate != null)
                {
                    // A picked country takes precedence over the stored code. If neither exists,
                    // countryData keeps its earlier value, which may be null.
                    if (buttonValueflag)
                    {
                        countryData = buttonValue;
                    }
                    else
                    {
                        if (Application.Current.Properties.ContainsKey(Constants.COUNTRY_CODE))
                        {
                            countryData = Application.Current.Properties[Constants.COUNTRY_CODE] as string;
                        }
                    }
                    entryPopUpDelegate.textChanged(entry.Text, entry, parentLayout, entryPopUpThrobber, countryData);
                }
            });
        }

        void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            Log.print("Handle_Unfocused");
        }

        void entryCompleted(object sender, System.EventArgs e)
        {
            Log.print("Entry Completed");
        }

        public void cleanData()
        {
			// Clearing the text fires entryTextChanged, so the delegate later receives an empty
			// string.
			entry.Text = "";
        }

        private void onDropDownClick(object sender, EventArgs arg)
        {
            Log.print("value :" + iButton.Text);

            // Only registers this popup as the listener, so the drop-down calls itemSelected back
            // when an item is chosen.
            dropDownView.listner = this;
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            buttonValueflag = true;
            iButton.Text = dropDownDataModel.topLblString;

            buttonValue = countryDict[dropDownDataModel.topLblString];
            // Clearing the entry starts a debounced lookup that carries the newly chosen country
            // code.
            entry.Text = "";

            dropDownView.hideDropDown();
        }
    }
}

/*
 * Collects an account-opening request on a form: name, email, mobile number, city, product type
 * and acceptance of terms. The view validates the fields and hands a JSON object to the view
 * model's open-account command. The constructor builds the city dropdown from a bundled JSON file
 * and sets defaults, while onAppearing subscribes to view-model events and requests product types,
 * which arrive through Initiateproductview. Both dropdowns share one DropDownView: onButtonClicked
 * records which button is active, and itemSelected writes the chosen text back to that button.
 * Picking "Other" as the city reveals a free-text city entry.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Refractored.XamForms.PullToRefresh;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class PronorriVanOpenAccountPageView : WidgetView, DropDownButtonClicked, ItemListener, ICheckBoxClicked
    {
		private PronorriVanOpenAccountViewModel pronorriVanOpenAccountPageViewModel;
        private List<string> CityList = new List<string>();
        private List<string> producttypeList = new List<string>();
		private const string EmailRegex = "^([0-9a-zA-Z]([-\\.\\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\\w]*[0-9a-zA-Z]\\.)+[a-zA-Z]{2,9})$";
        /// <summary>
        /// Exactly ten digits and nothing else, so "98765 43210" or "+919876543210" is rejected.
        /// </summary>
        private const string PhoneRegex = "^[0-9]{10}$";
        DropDownView dropDownView;
        private Button CityButton;
        private Button ProductButton;
        /// <summary>
        /// Set by onButtonClicked and read by itemSelected to know which button receives the picked
        /// text; it is null until a dropdown has been opened.
        /// </summary>
        Button activeDropDownBtn;
        Button citytypeicon, producttypeicon;
        string[] ProductDropDownList;
        string[] CityDropDownList;
		Dictionary<string, string> dict = new Dictionary<string, string>();
		/// <summary>
		/// Mirrors the terms checkbox and is checked by OnRegisterClick before anything is sent.
		/// </summary>
		bool isChecked;

        public PronorriVanOpenAccountPageView()
        {
            InitializeComponent();

			pronorriVanOpenAccountPageViewModel = new PronorriVanOpenAccountViewModel();
			BindingContext = pronorriVanOpenAccountPageViewModel;

			if(dropDownView == null){
				// The dropdown list is drawn inside relLayout, so it can overlay the form rather
				// than sit in the scroll view.
				dropDownView = new DropDownView(relLayout,true);
			}
			dropDownView.listner = this;
			// Order matters: SetDefaultValues writes CityButton and reads CityList, both of which
			// InitiateView fills first.
			KeyBoardAction();
            InitiateView();
            SetDefaultValues();
			checkboxView.checkBoxClicked = this;
			checkboxView.PrepareCheckbox((Color)Application.Current.Resources["Checkbox_Color"], (double)Application.Current.Resources["PROTRADE_EXTRA_LARGE"]);
			// Runs the same toggle-and-read path as a user tap, so isChecked ends up equal to
			// whatever the checkbox reports.
			checkboxImageHandle(true);
        }

		public override void onAppearing()
		{
			// Subscribing before executing the command lets a product list that loads immediately
			// still reach Initiateproductview.
			pronorriVanOpenAccountPageViewModel.LoadDataHandler += Initiateproductview;
			pronorriVanOpenAccountPageViewModel.GetProductTypeCommand.Execute(this);
			pronorriVanOpenAccountPageViewModel.OnRegisterClickedHandler += OnRegisterClick;
			pronorriVanOpenAccountPageViewModel.OnClickHandler += OpenAccountSuccess;
		}

		public override void onDisappearing()
		{
			// Each removal matches an addition in onAppearing, so repeated appearances do not
			// stack duplicate handlers.
			pronorriVanOpenAccountPageViewModel.LoadDataHandler -= Initiateproductview;
			pronorriVanOpenAccountPageViewModel.OnRegisterClickedHandler -= OnRegisterClick;
			pronorriVanOpenAccountPageViewModel.OnClickHandler -= OpenAccountSuccess;
		}

        void InitiateView()
        {
            // The file must hold a JSON array, and each element's text becomes one city;
            // SetDefaultValues needs at least one entry.
            string contents = Utility.ReadFile("Config.CityList.json");
            JArray result = JArray.Parse(contents);
            for (int i = 0; i < result.Count; i++)
            {
                CityList.Add(result[i].ToString());
            }

			CityDropDownList = CityList.ToArray();
			CityDropDownButtonView.DropDownButtonClicked = this;
			CityButton = CityDropDownButtonView.dropButton;
			// Gives the button placeholder text with any "DROPDOWN_" text stripped;
			// SetDefaultValues replaces it right afterwards.
			CityButton.Text = L10n.Localize("DROPDOWN_", "").Replace("DROPDOWN_", "");
            citytypeicon = CityDropDownButtonView.iconButton;
          
        }

		/// <summary>
		/// Clears producttypeList before filling it, so every appearance replaces the list with
		/// the loaded products.
		/// </summary>
		void Initiateproductview(List<string> ProductList)
		{
			producttypeList.Clear();
			for (int i = 0; i < ProductList.Count; i++)
			{
				producttypeList.Add(ProductList[i]);
			}
			ProductDropDownList = producttypeList.ToArray();
			ProductDropDownButtonView.DropDownButtonClicked = this;

			ProductButton = ProductDropDownButtonView.dropButton;
			ProductButton.Text = L10n.Localize("DROPDOWN_", "").Replace("DROPDOWN_", "");

			producttypeicon = ProductDropDownButtonView.iconButton;

			// Needs at least one product. "3-IN-1 Account" is shown verbatim, while any other
			// first product is looked up under a prefixed key; "Equity", for example, is localized
			// via "DROPDOWN_Equity".
			if (producttypeList[0] == "3-IN-1 Account")
			{
				ProductButton.Text = producttypeList[0];
			}
			else
			{
				ProductButton.Text = L10n.Localize("DROPDOWN_" + producttypeList[0], "").Replace("DROPDOWN_", "");
			}
		}

        void SetDefaultValues()
        {
            // "Agra" is the preferred default whenever the file lists it; otherwise the first
            // city, localized under its "DROPDOWN_" key, is shown.
            if (CityList.Contains("Agra"))
            {
                CityButton.Text = "Agra";
            }
            else
            {
                CityButton.Text = L10n.Localize("DROPDOWN_"+CityList[0], "").Replace("DROPDOWN_", "");
            }
        }

        void KeyBoardAction()
        {
            // Android wires the entries' NextPressed events and other platforms wire Completed,
            // but both chain Name to Email to Contact. Contact and City only dismiss the keyboard.
            if (Device.OS == TargetPlatform.Android)
            {
                NameEntry.NextPressed += (object s, EventArgs e) =>
                                   {
                                       NameEntry.Unfocus();
                                       EmailEntry.Focus();
                                   };
                EmailEntry.NextPressed += (object s, EventArgs e) =>
                                   {
                                       EmailEntry.Unfocus();
                                       ContactEntry.Focus();
                                   };
                ContactEntry.NextPressed += (object s, EventArgs e) =>
                                    {
                                        ContactEntry.Unfocus();
                                    };
                CityEntry.NextPressed += (object s, EventArgs e) =>
                                    {
                                        CityEntry.Unfocus();
                                    };

            }
            else
            {
                NameEntry.Completed += (object s, EventArgs e) =>
                                    {
                                        NameEntry.Unfocus();
                                        EmailEntry.Focus();
                                    };
                EmailEntry.Completed += (object s, EventArgs e) =>
                                    {
                                        EmailEntry.Unfocus();
                                        ContactEntry.Focus();
                                    };
                ContactEntry.Completed += (object s, EventArgs e) =>
                                     {
                                         ContactEntry.Unfocus();
                                     };
                
                CityEntry.Completed += (object s, EventArgs e) =>
                                    {
                                        CityEntry.Unfocus();
                                    };
            }
        }

        /// <summary>
        /// The checks run in a fixed order: empty fields, email format, phone format, a city when
        /// "Other" is chosen, then terms. The first failure shows a toast and returns, so the
        /// command runs only when all of them pass.
        /// </summary>
        private void OnRegisterClick(object sender, EventArgs args)
        {
			if (string.IsNullOrWhiteSpace(NameEntry.Text)
						 || string.IsNullOrWhiteSpace(EmailEntry.Text) || string.IsNullOrWhiteSpace(ContactEntry.Text))
			{
				Utility.MakeToast(L10n.Localize("FieldsEmpty", ""));
				return;
			}

			if (!Regex.IsMatch(EmailEntry.Text, EmailRegex))
			{
				Utility.MakeToast(L10n.Localize("EnterValidEmail", ""));
				return;
			}

			if (!Regex.IsMatch(ContactEntry.Text, PhoneRegex))
            {
                Utility.MakeToast(L10n.Localize("EnterValidPhone", ""));
                return;
            }

            // An exact text comparison is used, so the free-text city is required only while the
            // city button reads "Other".
            if (CityButton.Text == "Other")
            {
                if(string.IsNullOrWhiteSpace(CityEntry.Text))
                {
                    Utility.MakeToast(L10n.Localize("City_Empty", ""));
                    return;
                }
            }

			if (!isChecked)
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ACCEPT_TERMS", ""));
				return;
			} 

			// The request carries the visible field values, an empty "date" and a "status" of
			// "unread".
			JObject jsonObject = new JObject();
            jsonObject.Add("name", NameEntry.Text);
            jsonObject.Add("mobile_number", ContactEntry.Text);
            jsonObject.Add("email", EmailEntry.Text);
            jsonObject.Add("product_type", ProductButton.Text);
            // With "Other" the typed city is sent; otherwise the button's text is sent.
            if (CityButton.Text == "Other")
            {
                jsonObject.Add("city", CityEntry.Text);
            }
            else if (CityButton.Text != "Other")
            {
                jsonObject.Add("city", CityButton.Text);
            }
            jsonObject.Add("date", "");
            jsonObject.Add("status", "unread");
            
            // The activity indicator is shown before the command starts; nothing in this method
            // hides it.
            CustomActivityIndicatorManager.Show ();
            pronorriVanOpenAccountPageViewModel.GetOpenAccountCommand.Execute (jsonObject);
        }
        /// <summary>
        /// Only the two known dropdown views respond. A null item array, such as products before
        /// Initiateproductview has run, means no list is shown.
        /// </summary>
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (dropDownButtonView == ProductDropDownButtonView)
            {
                if (ProductDropDownList != null)
                {
                    dropDownView.showDropDown(ProductDropDownButtonView, ProductDropDownList, scrollView, null, 1, 4);
                    activeDropDownBtn = ProductButton;
                }
            }
            else if (dropDownButtonView == CityDropDownButtonView)
            {
                if (CityDropDownList != null)
                {
                    // Only the city dropdown turns on autocomplete.
                    CityDropDownButtonView.IsSetAutoComplete(true);
                    dropDownView.showDropDown(CityDropDownButtonView, CityDropDownList, scrollView, null, 1, 4);
                    activeDropDownBtn = CityButton;
                }
            }
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            // The list is hidden before its selection is applied.
            dropDownView.hideDropDown();
            String menuFroDropDownData = dropDownDataModel.topLblString;
			// activeDropDownBtn must already have been set by onButtonClicked for this write to
			// succeed.
			activeDropDownBtn.Text = menuFroDropDownData;

            if (activeDropDownBtn == ProductButton)
            {
                ProductButton.Text = menuFroDropDownData;
            }
            else if (activeDropDownBtn == CityButton)
            {
                // CityLabel and CityEntry are visible only while "Other" is the selected city,
                // which keeps the form in step with the check in OnRegisterClick.
                if (menuFroDropDownData != "Other")
                {
                    CityLabel.IsVisible = false;
                    CityEntry.IsVisible = false;
					CityButton.Text = menuFroDropDownData;
                }
                else if (menuFroDropDownData == "Other")
                {
                    CityLabel.IsVisible = true;
                    CityEntry.IsVisible = true;
					CityButton.Text = menuFroDropDownData;
                }
            }
        }

        private void OpenAccountSuccess()
        { 
			CustomAlert customAlert = new CustomAlert();
			// Choosing the alert's OK button pops this page off the navigation stack.
			customAlert.ShowAlert(L10n.Localize("Open_AC_Success_Message", ""), obj => {
				Navigation.PopAsync();

			}, L10n.Localize("Message", ""), L10n.Localize("Ok", ""), null, null, false, false, true);
        }

		/// <summary>
		/// The field is flipped first, and the checkbox is tapped only when isTapped is true.
		/// Finally the checkbox's own status overwrites isChecked, so the stored value always ends
		/// up matching the control.
		/// </summary>
		private void checkboxImageHandle(bool isTapped)
		{
			if (isChecked)
				{
				isChecked = false;
			}
			else {
				isChecked = true;
			}

			if (isTapped)
			{
				checkboxView.checkBoxTapped();
			}

			isChecked = checkboxView.GetCheckBoxStatus();
		}
		public void checkBoxSelected(bool isChecked, CustomCheckBoxView customCheckBoxView)
		{
			// The isChecked argument shadows the field and is not read. Passing false keeps
			// checkBoxTapped from being called again from within the checkbox's own callback.
			checkboxImageHandle(false);
		}
	}

}

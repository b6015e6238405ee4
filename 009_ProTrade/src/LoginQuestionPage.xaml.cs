/*
 * Collects a user's answers to security questions and sends them to the server as index/answer
 * pairs. Questions come from the caller's JObject in the login flow, or from the server in the
 * profile flow. If there are exactly MinSQCount of them, all are shown at once with answer fields.
 * Otherwise a tappable header opens a list where picked questions move into the answer area and
 * deleted ones move back. AnswerList mirrors the rows in AnswerLayout, and Validate enables saving
 * only once MinSQCount questions are present.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace ProTrade
{
	[System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
	public partial class LoginQuestionPage : WidgetView, HSTableViewListener<QuestionModel>
	{
        /// <summary>
        /// Picker list of questions still available; this page is its listener, and it is hosted
        /// inside QuestionLayout, which starts hidden.
        /// </summary>
        private HSTableView<QuestionModel, QuestionsCustomCell> HSTableView;
        /// <summary>
        /// Questions that currently have an answer row, kept in the same order as the children of
        /// AnswerLayout; OnContinueClick pairs answer i with AnswerList[i] by that order.
        /// </summary>
        private List<QuestionModel> AnswerList = new List<QuestionModel>();
        private string tradingUserID = "";
        private ILoginService Login;
        /// <summary>
        /// Questions still offered in the picker; each one sits either here or in AnswerList, moved
        /// by OnItemSelected and by a row's delete button.
        /// </summary>
        private ObservableCollection<QuestionModel> questionList = new ObservableCollection<QuestionModel>();
        /// <summary>
        /// True while the picker panel replaces the answer scroll view; flipped by the header tap
        /// and cleared when an item is picked.
        /// </summary>
        private bool isOpen;
        /// <summary>
        /// Built by splitting pipe-delimited strings and read in parallel with indexArray: position
        /// k of each describes the same question, and loops bound by questionArray's length also
        /// index indexArray.
        /// </summary>
        string[] questionArray;
        string[] indexArray;
        private FontIcon fontIcon = FontIcon.getInstance();
        /// <summary>
        /// "Profile" for the parameterless constructor, otherwise whatever the caller passes; it
        /// decides back-button, cancel and post-save navigation.
        /// </summary>
        private string calledFrom = "";
        CustomAlert customAlert = new CustomAlert();
        /// <summary>
        /// Incremented for every answer entry created, giving AutomationIds "AutoID0", "AutoID1"
        /// and so on across the page's life.
        /// </summary>
        private int automationIdForEntry = 0;

        /// <summary>
        /// Profile flow: the user ID comes from the REST client's login parameters and the question
        /// set is fetched from the server.
        /// </summary>
        public LoginQuestionPage()
		{
			InitializeComponent();
            SetupHSTableView();
            fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
            fontIcon.setIcon(WaringLabel, FontIcon.INFO2);
            NavigationPage.SetHasNavigationBar(this, false);
            calledFrom = "Profile";
            Login = RestClient.Instance.GetLoginService();
            tradingUserID = RestClient.Instance.LoginParameter.getUserId();
            // With MinSQCount = 5 this reads "(" + localized TOTAL + "5)".
            MINIMUM.Text = "(" + L10n.Localize("TOTAL", "") + ClientConstants.MinSQCount.ToString() + ")";
            // Collapses the cancel column to zero width and lets Save span both columns, so the
            // profile flow offers no cancel.
            CancelButtonCol.Width = new GridLength(0);
            Grid.SetColumnSpan(ContinueButton, 2);
            CancelButton.IsVisible = false;
            ContinueButton.IsEnabled = false;
            MainGridlayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            MainGridlayout.Margin = new Thickness(0, 0, 0, 0);
            // Does nothing without internet, leaving the page with no questions and Save disabled.
            displayQuestions();

        }

        /// <summary>
        /// Attaches the header tap that opens or closes the picker; opening is refused with a toast
        /// once MinSQCount questions are already chosen.
        /// </summary>
        private void tapGesture()
        {
            CustomTapGestureRecognizer tapGestureRecognizer = new CustomTapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                if (AnswerList.Count < ClientConstants.MinSQCount)
                {
                    if (isOpen)
                    {
                        fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
                        // Closing the picker shows the "no question selected" message only if
                        // nothing has been picked yet.
                        if (AnswerList.Count == 0)
                        {
                            messageLayout.IsVisible = true;
                        }
                        else
                        {
                            messageLayout.IsVisible = false;
                        }
                        isOpen = false;
                        QuestionLayout.IsVisible = false;
                        AnswerScrollView.IsVisible = true;
                    }
                    else
                    {
                        fontIcon.setIcon(DropdownArrowLabel, FontIcon.UP);
                        messageLayout.IsVisible = false;
                        QuestionLayout.IsVisible = true;
                        AnswerScrollView.IsVisible = false;
                        isOpen = true;
                    }
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("Selected_Five_Question", ""));
                }

            };
            SelectQuestionLayout.GestureRecognizers.Add(tapGestureRecognizer.TapGestureRecognizer);
        }

        /// <summary>
        /// Login flow: the JSON keys depend on calledFrom, "sQuestions"/"sIndex" for "Password" and
        /// "questions"/"index" for "Image". Any other value leaves both strings empty, and
        /// splitting "" yields one empty element.
        /// </summary>
        public LoginQuestionPage(string loginId, JObject questionJobject, string calledFrom)
        {
            InitializeComponent();
            SetupHSTableView();
            fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
            fontIcon.setIcon(WaringLabel, FontIcon.INFO2);
            NavigationPage.SetHasNavigationBar(this, false);

            Login = RestClient.Instance.GetLoginService();
            tradingUserID = loginId;
            this.calledFrom = calledFrom;
            string Questions = "";
            string Index = "";
            if (calledFrom.Equals("Password"))
            {
                Questions = questionJobject["sQuestions"].ToString();
                Index = questionJobject["sIndex"].ToString();
            }
            else if (calledFrom.Equals("Image"))
            {
                Questions = questionJobject["questions"].ToString();
                Index = questionJobject["index"].ToString();
            }
            // Reads the "Login_LayoutWidth" application resource, which must hold a double or the
            // cast throws; unlike the profile flow, the layout is centered at that width.
            MainGridlayout.WidthRequest = (double)Application.Current.Resources["Login_LayoutWidth"];
            MainGridlayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
            questionArray = Questions.Split('|');
            indexArray = Index.Split('|');
            // When the counts match, the label is left alone here because drawLayout clears it
            // anyway.
            if (ClientConstants.MinSQCount != questionArray.Length)
            {
                MINIMUM.Text = "("+ L10n.Localize("TOTAL", "") + ClientConstants.MinSQCount.ToString()+")";
            }
            // Exactly MinSQCount questions means every question must be answered, so there is
            // nothing to pick. Otherwise the user chooses from the list.
            if (ClientConstants.MinSQCount == questionArray.Length)
            {
                drawLayout();
            }
            else
            {
                tapGesture();
                DropdownArrowLabel.IsVisible = true;
                for (int index = 0; index < questionArray.Length; index++)
                {
                    QuestionModel question = new QuestionModel();
                    question.Question = questionArray[index];
                    question.Index = indexArray[index];
                    questionList.Add(question);

                }
                this.HSTableView.LoadData(questionList);
            }
            // Sets the initial button and message state; after drawLayout, AnswerList already
            // holds MinSQCount items, so Save starts enabled.
            Validate();
        }

        /// <summary>
        /// Requests the question set with an empty parameter object; QuestionResponse handles the
        /// reply and hides the loader shown here.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
        private void displayQuestions()
        {
            if (Utility.IsInternetAvailable())
            {
                //Show Progress loader
                CustomActivityIndicatorManager.Show();

                JObject paramObject = new JObject();

                Login.DisplayQuestions(paramObject, this.QuestionResponse);
            }
        }

        /// <summary>
        /// Handles the server reply; UI changes are marshalled to the main thread, and the loader
        /// is hidden whether "stat" is "Ok" or not. A non-Ok reply only shows its "Emsg" as a
        /// toast.
        /// </summary>
        private void QuestionResponse(object data)
        {
            JObject response = (JObject)data;
            JObject QuestionResult = (JObject)response["data"];
            if (QuestionResult["stat"].ToString().Equals("Ok"))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    string Questions = "";
                    string Index = "";
                    Questions = QuestionResult["questions"].ToString();
                    Index = QuestionResult["index"].ToString();
                    questionArray = Questions.Split('|');
                    indexArray = Index.Split('|');
                    if (ClientConstants.MinSQCount == questionArray.Length)
                    {
                        drawLayout();
                    }
                    else
                    {
                        tapGesture();
                        DropdownArrowLabel.IsVisible = true;
                        for (int index = 0; index < questionArray.Length; index++)
                        {
                            QuestionModel question = new QuestionModel();
                            question.Question = questionArray[index];
                            question.Index = indexArray[index];
                            questionList.Add(question);
                        }
                        this.HSTableView.LoadData(questionList);
                        // Nothing is picked yet at this point, so the empty-state message is shown
                        // beneath the closed picker.
                        messageLayout.IsVisible = true;
                    }
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Utility.MakeToast(QuestionResult["Emsg"].ToString());
                });
            }
            CustomActivityIndicatorManager.Hide(false);

        }

        /// <summary>
        /// Shows every question directly with an answer field, retitles the header, and hides the
        /// picker and dropdown arrow. Each addAnswerToLayout call revalidates, so Save becomes
        /// enabled after the last row.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
        private void drawLayout()
        {
            SelectQuestion.Text = L10n.Localize("AnswerQuestion", "");
            MINIMUM.Text = "";
            DropdownArrowLabel.IsVisible = false;
            QuestionLayout.IsVisible = false;
            AnswerScrollView.IsVisible = true;
            for (int index = 0; index < ClientConstants.MinSQCount; index++)
            {

                QuestionModel question = new QuestionModel();
                question.Question = questionArray[index];
                question.Index = indexArray[index];

                addAnswerToLayout(question, false);
            }
        }

        /// <summary>
        /// Builds one answer row: a horizontal bar with the question text and a delete button, then
        /// the entry. Appends it to AnswerLayout and records the model in AnswerList.
        /// </summary>
        private void addAnswerToLayout(QuestionModel model, bool visibility)
        {
            StackLayout MainLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            MainLayout.SetDynamicResource(StackLayout.MarginProperty, "PROTRADE_CELLMARGIN_ROW");
            MainLayout.SetDynamicResource(StackLayout.BackgroundColorProperty, "Accent");

            StackLayout l = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            l.SetDynamicResource(StackLayout.BackgroundColorProperty, "Accent");

            var quesLabel = new Label
            {
                Text = model.Question,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            quesLabel.TextColor = Color.White;
            quesLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            quesLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");


            FontButton deletebutton = new FontButton()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = visibility,
            };
            deletebutton.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
            deletebutton.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            fontIcon.setIcon(deletebutton, FontIcon.CLOSE);
            l.Children.Add(quesLabel);
            l.Children.Add(deletebutton);
            MainLayout.Children.Add(l);

            // The entry must stay the last child of MainLayout; OnContinueClick reads each row's
            // answer from Children[Count - 1].
            var answerEntry = new BottomLineEntry { AutomationId = "AutoID" + automationIdForEntry++, Placeholder = L10n.Localize("ANSWER", ""), Keyboard = Keyboard.Plain, HorizontalOptions = LayoutOptions.FillAndExpand };
            MainLayout.Children.Add(answerEntry);
            AnswerLayout.Children.Add(MainLayout);
            // Appended right after the row so the AnswerLayout and AnswerList orders stay aligned.
            AnswerList.Add(model);
            // Removing a row returns its question to the end of the picker list, not its former
            // position, and re-runs Validate so Save disables again below the minimum.
            deletebutton.Clicked += (s, e) =>
            {
                AnswerLayout.Children.Remove(MainLayout);
                questionList.Add(model);
                AnswerList.Remove(model);
                Validate();
            };
            Validate();
        }

        /// <summary>
        /// Example with MinSQCount = 5: zero picked shows the empty message and disables Save; four
        /// picked hides the message but keeps Save disabled; five enables it.
        /// </summary>
        private void Validate()
        {
            if(AnswerList.Count == 0)
            {
                messageLayout.IsVisible = true;
            }
            else
            {
                messageLayout.IsVisible = false;
            }
            if(AnswerList.Count < ClientConstants.MinSQCount)
            {
                ContinueButton.IsEnabled = false;
            }
            else
            {
                ContinueButton.IsEnabled = true;
            }
        }
        /// <summary>
        /// With internet available, it reads every row's entry in order. The first empty or
        /// whitespace-only answer raises an alert and returns before the loader appears or any
        /// model is changed.
        /// </summary>
        private void OnContinueClick(object Sender, System.EventArgs e)
        {
            if (Utility.IsInternetAvailable())
            {
                var Answer = new List<String>();
                if (AnswerList.Count >= ClientConstants.MinSQCount)
                {
                    var count = AnswerLayout.Children.Count;
                    for (int i = 0; i < count; i++)
                    {
                        string Ans = "";
                        if (AnswerLayout.Children[i] is StackLayout mainLayout)
                        {
                            var entry = (BottomLineEntry)mainLayout.Children[mainLayout.Children.Count - 1];
                            Ans = entry.Text;
                            if (Ans == null || Ans.Trim().Length == 0)
                            {
                                CustomAlert customAlert = new CustomAlert();
                                customAlert.ShowAlert(L10n.Localize("FillAnsers", ""), (obj) =>
                                {
                                }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                                return;
                            }
                            Answer.Add(Ans);
                        }
                        
                    }

                    CustomActivityIndicatorManager.Show();
                    var QAlist = new List<String>();
                    // Example: questions with indexes 3 and 7 answered "a" and "b" give qa =
                    // "3|a|7|b". The Answer list must have as many items as AnswerList, which
                    // holds while both mirror the rows.
                    for (int i = 0; i < AnswerList.Count; i++)
                    {
                        QuestionModel model = AnswerList[i];
                        model.Answer = Answer[i];
                        QAlist.Add(model.Index + "|" + model.Answer);
                    }
                    JObject paramObject = new JObject();
                    paramObject.Add("uid", tradingUserID);
                    paramObject.Add("qa", String.Join("|", QAlist));
                    Login.SaveAnswers(paramObject, QuestionAnswerResponse);
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("CheckInternet", ""));
            }
 
        }
        /// <summary>
        /// Hides the loader before switching to the main thread. Success requires "status" parsing
        /// to 1 and data.stat equal to "Ok".
        /// </summary>
        private void QuestionAnswerResponse(object data)
        {
            JObject Response = (JObject)data;


            CustomActivityIndicatorManager.Hide(false);
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Convert.ToInt32(Response["status"].ToString()) == 1)
                {
                    JObject helpJObject = (JObject)Response["data"];
                    if (helpJObject["stat"].ToString().Equals("Ok"))
                    {
                        customAlert.ShowAlert(helpJObject["Result"].ToString(), (obj) =>
                        {
                            // After a successful save, phones always return to the login root.
                            // Tablets do the same except in the profile flow, where open widget
                            // popups are closed instead.
                            if (Xamarin.Essentials.DeviceIdiom.Phone == DeviceInfo.Idiom)
                            {
                                Utility.PopToLoginRoot(Navigation);
                            }
                            else if(DeviceInfo.Idiom == DeviceIdiom.Tablet)
                            {
                                if (!calledFrom.Equals("Profile"))
                                {
                                    Utility.PopToLoginRoot(Navigation);
                                }
                                else
                                {
                                    MainPage.ProTradeNavigation.CloseAllWidgetPopup();
                                }
                            }
                        }, L10n.Localize("Alert", ""), L10n.Localize("Ok", ""));
                    }
                    else
                    {
                        customAlert.ShowAlert(helpJObject["Emsg"].ToString(), (obj) =>
                        {
                            // On a failed save the login flow still returns to the login root,
                            // while the profile flow keeps the page open.
                            if (!calledFrom.Equals("Profile"))
                            {
                                Utility.PopToLoginRoot(Navigation);
                            }
                        }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                    }
                }
                else
                {

                    customAlert.ShowAlert(Response["error_message"].ToString(), (obj) =>
                    {
                        if (!calledFrom.Equals("Profile"))
                        {
                            Utility.PopToLoginRoot(Navigation);
                        }
                    }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                }

            });

        }

        /// <summary>
        /// Only reachable in the login flow, since the profile constructor hides the cancel button.
        /// </summary>
        private void OnCancelClick(object Sender, System.EventArgs e)
        {
            BackEvent();
        }


        /// <summary>
        /// Navigates back to the login root unless opened from the profile, where it does nothing.
        /// </summary>
        private async void BackEvent()
        {
            if (!calledFrom.Equals("Profile"))
            {
                Utility.PopToLoginRoot(Navigation);
            }
        }

        /// <summary>
        /// The profile flow gets default back handling. Otherwise it returns to the login root and
        /// returns true to mark the press as handled.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (calledFrom.Equals("Profile"))
            {
                return base.OnBackButtonPressed();
            }
            else
            {
                BackEvent();
            }
            return true;
        }

        /// <summary>
        /// Called by HSTableView when a question is tapped: closes the picker and moves the
        /// question from the picker list into a new answer row. Each opening of the picker
        /// therefore allows one pick.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, QuestionModel item)
        {
            fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
            var model = item;
            QuestionLayout.IsVisible = false;
            AnswerScrollView.IsVisible = true;
            isOpen = false;
            questionList.Remove(model);

            addAnswerToLayout(model, true);
        }

        /// <summary>
        /// Must run after InitializeComponent because it adds the list to QuestionLayout. It uses
        /// recycled cells, no pull-to-refresh and no separators.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = false, Feature = "-rename")]
        private void SetupHSTableView()
        {
            HSTableView = new HSTableView<QuestionModel, QuestionsCustomCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.DisableRefresh();
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetBackGroundColor((Color)Application.Current.Resources["SelectQuestion_BG_Color"]);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            QuestionLayout.Children.Add(HSTableView);
        }

        /// <summary>
        /// Required by HSTableViewListener; has no effect on this page.
        /// </summary>
        public void OnRetryButtonClicked()
        {

        }

        public void OnTableRefreshSelected()
        {

        }

        public void ScrollToIndex(double x, double y)
        {
        }

        /// <summary>
        /// In the profile flow only, asks the main menu to show its normal page icon whenever the
        /// page appears.
        /// </summary>
        public override void onAppearing()
        {
            if (calledFrom.Equals("Profile"))
            {
                MainPage.MenuItems.NormalPageIcon();
            }
        }
    }
}

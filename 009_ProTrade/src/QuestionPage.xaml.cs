/*
 * Shows the server's security questions as label and hidden-entry pairs and sends the typed
 * answers for verification. The constructor splits the "|"-separated questions and adds a label
 * and a BottomLineEntry to QuestionLayout for each one. Labels end up at even child indices and
 * entries at odd ones, and every later loop relies on that layout. OnAppearing collects the
 * entries, links them so that Next moves focus and the last one submits, and sets focus margins. A
 * successful answer check saves the returned session data and passes control to LoginManager; any
 * failure shows an alert and keeps the user on this page or sends them back to the login root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class QuestionPage : ContentPage
    {
        private IPlatformPreferences pref = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
        LoginManager loginManager;
        ILoginService Login;
        JObject LoginResult;
        string loginId, answers;
        bool changePasswordFlag = false;
        public Entry questionEntry;
        /// <summary>
        /// Number of questions after splitting "sQuestions" on "|"; for example "A|B|C" gives 3,
        /// and setLayout builds 3 label and entry pairs.
        /// </summary>
        int QuestionCount;
        /// <summary>
        /// Set by SetActionOnEntries before its first await, so HandleUI, which runs right after it
        /// in OnAppearing, already sees the final count.
        /// </summary>
        int EntriesCount;
        string[] question;

        /// <summary>
        /// Answer entries in display order, taken from the odd child indices of QuestionLayout;
        /// ClassId on each entry holds its index in this list.
        /// </summary>
        ObservableCollection<BottomLineEntry> QuestionEntries = new ObservableCollection<BottomLineEntry>();
        public QuestionPage(string loginId, JObject LoginResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            LogoImage.Source = (ImageSource)Theme.Icon_AppLogoWithName;
            this.loginId = loginId;
            Login = RestClient.Instance.GetLoginService();
            this.LoginResult = LoginResult;
            // Throws if "sQuestions" is missing; a value with no "|" gives one question.
            question = LoginResult["sQuestions"].ToString().Split(new char[] { '|' });
            QuestionCount = question.Length;
            setLayout();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Entries and their handlers are set up only on the first appearance.
            if (QuestionEntries.Count > 0)
            {
                return;
            }
            int count = QuestionLayout.Children.Count;
            // Steps by two from index 1 to pick only the entries; with 3 questions the children
            // are 0 to 5 and entries 1, 3 and 5 are added.
            for (int i = 1; i < count;i++,i++)
            {
                QuestionEntries.Add((BottomLineEntry)QuestionLayout.Children[i]);
            }
            SetActionOnEntries();
            // The margins used while an entry has focus depend on screen height; at exactly 600
            // neither branch runs, so no focus handlers are attached.
            if (Application.Current.MainPage.Height > 600)
            {
                HandleUI(40, 40);
            }
            else if (Application.Current.MainPage.Height < 600)
            {
                HandleUI(5, 5);
            }
        }

        private async void SetActionOnEntries()
        {
            EntriesCount = QuestionEntries.Count;
            if (EntriesCount > 0)
            {
                // Delays focus by 500 ms so the first entry receives focus after the page has
                // appeared.
                await Task.Run(() => { return Task.Delay(500); });
                QuestionEntries[0].Focus();

                for (int i = 0; i < EntriesCount; i++)
                {
                    QuestionEntries[i].ClassId = i.ToString();

                    // Android raises NextPressed from the keyboard action key, and other platforms
                    // use Completed; both go to the same handler.
                    if (Device.RuntimePlatform == "Android")
                    {
                        QuestionEntries[i].NextPressed += (s, e) => { NextPressEventHanlder((Entry)s); };
                    }

                    else
                    {
                        QuestionEntries[i].Completed += (s, e) => { NextPressEventHanlder((Entry)s); };
                    }
                }
            }
            else
            {
                CustomAlert customAlert = new CustomAlert();
                customAlert.ShowAlert(L10n.Localize("ErrorMessage", ""), obj => { Utility.PopToLoginRoot(Navigation); }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
            }
        }

        private void NextPressEventHanlder(Entry entry)
        {
            // Reads the index stored in ClassId and targets the next entry; from the last of 3
            // entries nid is 3, which is not below EntriesCount, so the answers are submitted.
            int nid = (Utility.ParseInt(entry.ClassId) + 1).Value;
            if (nid < EntriesCount)
            {
                QuestionEntries[nid].Focus();
            }
            else
            {
                OnQuestionByNextButton();
            }
        }

        /// <summary>
        /// While any entry has focus, the logo and question block move up to the given top margins,
        /// and they return to 70 on unfocus.
        /// </summary>
        private void HandleUI(double LayoutTopMargin, double ImageTopMargin)
        {
            for (int i = 0; i < EntriesCount; i++)
            {
                QuestionEntries[i].Focused += (sender, e) =>
                {
                    LogoImage.Margin = new Thickness(0, ImageTopMargin, 0, 0);
                    QuestionLayout.Margin = new Thickness(0, LayoutTopMargin, 0, 0);
                };

                QuestionEntries[i].Unfocused += (sender, e) =>
                {
                    LogoImage.Margin = new Thickness(0, 70, 0, 0);
                    QuestionLayout.Margin = new Thickness(0, 70, 0, 0);
                };
            }
        }

        private void setLayout()
        {
            // Questions are indented 5 on every platform except iOS, where the indent is 0.
            int lefttTopMargin = 0;
            if (Device.RuntimePlatform == "iOS")
                lefttTopMargin = 0;
            else
                lefttTopMargin = 5;

            for (int i = 0; i < QuestionCount; i++)
            {
                var questionInfoLabel = new Label()
                {
                    Text = question[i],
                    Margin = new Thickness(lefttTopMargin, 5, 0, 0),
                };
                questionInfoLabel.SetDynamicResource(Label.TextColorProperty, "Primary");
                questionInfoLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
                QuestionLayout.Children.Add(questionInfoLabel);
                // IsPassword hides the typed answer.
                questionEntry = new BottomLineEntry()
                {
                    Placeholder = L10n.Localize("ENTER_ANSWER", ""),
                    Keyboard = Keyboard.Plain,
                    IsPassword = true,
                    Margin = new Thickness(0, 0, 0, 10),
                    AutomationId = "AutoIdAnswer" + i
                };
                QuestionLayout.Children.Add(questionEntry);
            }
        }

        private void OnCancelClick(Object Sender, EventArgs e)
        {
            Utility.PopToLoginRoot(Navigation);
        }

        private void QuestionAuthentication(object sender, EventArgs args)
        {
            OnQuestionByNextButton();
        }

        private void OnQuestionByNextButton()
        {
            if (Utility.IsInternetAvailable())
            {
                int count = QuestionLayout.Children.Count;
                List<string> list = new List<string>();
                // The i++ at the top plus the loop's own i++ visit only odd indices, so only
                // entries are read; with 4 children it reads indices 1 and 3 and then stops at 4.
                for (int i = 0; i < count; i++)
                {
                    i++;
                    string Question = "";
                    BottomLineEntry entry;
                    entry = (BottomLineEntry)QuestionLayout.Children[i];
                    Question = entry.Text;
                    // A blank or whitespace-only answer stops the submit with an alert, and no
                    // request is sent.
                    if (Question == null || Question.Trim().Length == 0)
                    {
                        CustomAlert customAlert = new CustomAlert();
                        customAlert.ShowAlert(L10n.Localize("FillAnsers", ""), obj => { }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                        return;
                    }
                    else
                    {
                        list.Add(entry.Text);
                    }
                }

                // Answers are joined with "-", so "red" and "blue" become "red-blue", in the same
                // order as the questions.
                answers = string.Join("-", list); 
                // If the earlier login result did not report "Ok", nothing is sent and no message
                // is shown.
                if (LoginResult["stat"].ToString().Equals("Ok"))
                {
                    CustomActivityIndicatorManager.Show();
                    // The question indexes are sent with "-" instead of "|", matching the
                    // separator used for the answers; for example "2|5" becomes "2-5".
                    string sIndex = LoginResult["sIndex"].ToString().Replace("|", "-");
                    JObject jObject = new JObject();
                    jObject.Add("uid", loginId);
                    jObject.Add("Count", LoginResult["scount"].ToString());
                    jObject.Add("as", answers);
                    jObject.Add("is", sIndex);
                    jObject.Add("Source", "MOB");
                    // The reply arrives in QuestionAuthenticationResponse.
                    Login.QuestionAuthentication(jObject, QuestionAuthenticationResponse);
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("CheckInternet", ""));
            }
        }

        private void QuestionAuthenticationResponse(object data)
        {
            JObject Response = (JObject)data;
            // Status 1 means the call succeeded; the inner "stat" and "tdata" fields then decide
            // whether the answers were accepted.
            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {
                JObject dataObject = (JObject)Response["data"];

                if (dataObject["stat"].ToString().Equals("Ok"))
                {
                    // The match is case-sensitive: "stat" must be "Ok" while "tdata" must be "OK".
                    if (dataObject["tdata"].ToString().Equals("OK"))
                    {
                        // A "Y" here makes LoginManager take the password-change path.
                        if (dataObject["sPasswordReset"].ToString() == "Y")
                        {
                            changePasswordFlag = true;
                        }
                        else
                        {
                            changePasswordFlag = false;
                        }

                        var pfs = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
                        // The whole returned data object is stored as the default login data
                        // before the login continues.
                        pfs.GetInstance().SaveData(Keys.DefaultLoginData, dataObject.ToString(), null);

                        var crypt = new Crypto();
                        pfs.GetInstance().SaveData(Keys.TomcatName, crypt.getTomcatName(), null);

                        // RestClient's login parameters and user ID are set before DefaultLogin so
                        // that later requests can use the new session.
                        RestClient.Instance.LoginParameter.SetLoginParameter(dataObject);
                        RestClient.Instance.LoginParameter.setUserId(loginId);
                        loginManager = new LoginManager(loginId, changePasswordFlag, this);
                        loginManager.DefaultLogin();
                    }
                    else
                    {
                        // Wrong answers: the server text is shown, and every entry at an odd index
                        // is cleared so the user must type all answers again.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CustomActivityIndicatorManager.Hide();
                            CustomAlert customAlert = new CustomAlert();
                            customAlert.ShowAlert(dataObject["tdata"].ToString(), obj => { }, L10n.Localize("Error!", ""), L10n.Localize("Ok", ""));
                            int count = QuestionLayout.Children.Count;
                            for (int i = 0; i < count; i++)
                            {
                                i++;
                                BottomLineEntry entry;
                                entry = (BottomLineEntry)QuestionLayout.Children[i];
                                entry.Text = "";
                            }
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CustomActivityIndicatorManager.Hide();
                        CustomAlert customAlert = new CustomAlert();
                        // Every "Emsg" is shown, but only a message containing the blocked-user
                        // text sends the user back to the login root after OK.
                        customAlert.ShowAlert(dataObject["Emsg"].ToString(), async obj => { if (dataObject["Emsg"].ToString().Contains("User Blocked Contact System Administrator")) { Utility.PopToLoginRoot(Navigation); } }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                    });
                }
            }
            else if (Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet || Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide();
                    CustomAlert customAlert = new CustomAlert();
                    // For no-internet or server errors, the alert's retry runs
                    // OnQuestionByNextButton again, which reads the answers again from the
                    // entries.
                    customAlert.ShowAlertNoInternet(obj => { OnQuestionByNextButton(); }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString());
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide();
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(Response["error_message"].ToString(), obj => { }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                });
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Utility.PopToLoginRoot(Navigation);
            // Returning true stops the default back navigation; the page instead returns to the
            // login root.
            return true;
        }
    }
}

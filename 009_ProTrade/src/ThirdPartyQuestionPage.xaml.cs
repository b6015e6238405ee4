/*
 * Shows one security question with a masked answer field for a third-party login and submits the
 * typed answer. The constructor stores the question and its id, gets the shared third-party
 * service and builds the label and entry. The submit handler checks for internet and a non-blank
 * answer, then sends the answer with the question id and platform name. The reply callback runs on
 * the main thread. On status 1 with a "Success" result it stores the returned session values in
 * static fields of SSOLoginPage and makes that page the root; another result shows the server's
 * message.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Auth;

namespace ProTrade
{
    public partial class ThirdPartyQuestionPage : ContentPage
    {
        int questionId;
        string question = "";
        IThirdPartyService Login;
        string platform = "";

        /// <summary>
        /// qus becomes the label text, and qusId is sent back with the answer.
        /// </summary>
        public ThirdPartyQuestionPage(int qusId, string qus)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            LogoImage.Source = Theme.Icon_AppLogoWithName;

            Login = ThirdPartyRest.GetInstance();

            question = qus;
            questionId = qusId;

            setLayout();
        }

        private void setLayout()
        {
            int margin = 0;

            // On iOS the label gets no left margin, while other platforms get 5. platform keeps
            // the OS name that goes out with the answer.
            if (Device.OS == TargetPlatform.iOS)
            {
                margin = 0;
                platform = TargetPlatform.iOS.ToString();
            }
            else
            {
                margin = 5;
                platform = Device.OS.ToString();
            }

            Label label = new Label();
            label.Text = question;
            label.Margin = new Thickness(margin, 5, 0, 0);
            label.SetDynamicResource(Label.TextColorProperty, "Primary");
            label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            QuestionLayout.Children.Add(label);

            // The entry is added right after the label, so it sits at the next index in
            // QuestionLayout, and PasswordByKeyBoard relies on this order to find it.
            Entry answer = new BottomLineEntry
            {
                Placeholder =L10n.Localize("ENTER_ANSWER", ""),
                Keyboard = Keyboard.Plain,
                IsPassword = true,
                Margin = new Thickness(0, 0, 0, 10)
            };

            QuestionLayout.Children.Add(answer);
        }

        void OnCancelClick(object Sender, EventArgs e)
        {
            Utility.PopToLoginRoot(Navigation);
        }

        void PasswordAuthentication(object sender, EventArgs args)
        {
            PasswordByKeyBoard();
        }

        void PasswordByKeyBoard()
        {
            if (Utility.IsInternetAvailable())
            {
                int count = QuestionLayout.Children.Count;
                List<string> answersList = new List<string>();
                string ans = "";

                // i is advanced once in the body and once by the loop, so only indexes 1, 3 and so
                // on are read. With one label and one entry (count 2), only index 1, the entry, is
                // read. The cast expects each of these children to be a BottomLineEntry.
                for (int i = 0; i < count; i++)
                {
                    i++;

                    BottomLineEntry currentTextbox = (BottomLineEntry)QuestionLayout.Children[i];
                    ans = currentTextbox.Text;

                    // A null or whitespace-only answer shows an error and returns before any
                    // request is made.
                    if ((ans == null) || (ans.Trim().Length == 0))
                    {
                        CustomAlert alert = new CustomAlert();
                        alert.ShowAlert(L10n.Localize("FillAnsers", ""), (obj) => { }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                        return;
                    }

                    answersList.Add(currentTextbox.Text);
                }

                // ans holds the text of the last entry read.
                Login.DoThirdPartyQuestion(questionId, ans, platform, QuestionAuthenticationResponse);

            } else
            {
                Utility.MakeToast(L10n.Localize("CheckInternet", ""));
            }
        }

        void QuestionAuthenticationResponse(object data)
        {
            Device.BeginInvokeOnMainThread(() => {
				JObject response = (JObject)data;

				// When status is not 1, nothing is shown to the user.
				if (Convert.ToInt32(response["status"].ToString()) == 1)
				{
					JArray rxData = (JArray)response["data"];
					JObject rxData0 = (JObject)rxData[0];

					string result = rxData0["result"].ToString();

					if (result.Equals("Success"))
					{
                        // These static values are set before the new SSOLoginPage is created and
                        // made the root page.
                        SSOLoginPage.UserId = rxData0["encUcc"].ToString();
                        SSOLoginPage.SSOToken = rxData0["encSessionId"].ToString();
                        SSOLoginPage.CM = rxData0["encCM"].ToString();
                        SSOLoginPage.ISThirdPartyLogin = true;

                        Application.Current.MainPage = Utility.GetNavigationPage(new SSOLoginPage());
					}
					else
					{
						string msg = rxData0["msg"].ToString();

						CustomAlert alert = new CustomAlert();
						alert.ShowAlert(msg, (obj) => { }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
					}
				}
			});
		}
    }
}

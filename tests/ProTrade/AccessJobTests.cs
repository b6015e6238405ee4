using System;
using System.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// Log in, the main screen, session and settings, each run as a user runs them: the host against
    /// the trading stand-in, one command at a time.
    /// </summary>
    public class AccessJobTests
    {
        /// <summary>
        /// Password, then the one-time password from the user's mail, up to the home screen.
        /// </summary>
        static AppRun LogIn()
        {
            var app = new AppRun();
            app.LogIn();
            app.Do("wait LongPosition", "LongPosition");
            return app;
        }

        /// <summary>
        /// A form in a popup sent, then OK on its answer: every popup closes, with no exception on the way;
        /// returns the screen left.
        /// </summary>
        static string SubmitClosesThePopups(AppRun app, string answer)
        {
            Assert.Contains(answer, app.Do("tap SubmitButton", "messageLabel"));
            app.Do("tap positiveButton");
            string left = app.Settled(screen => !screen.Contains("-- popup"));
            Assert.DoesNotContain("-- popup", left);
            Assert.DoesNotContain("Exception", app.Text);
            return left;
        }

        [Fact]
        public void LogInWithTheMailedPasswordShowsHomeAndDrawerAndTheNextStartLogsInAgainUntilLogout()
        {
            using (var app = LogIn())
            {
                string home = app.Do("wait bankBalanceLabel: 500000", "bankBalanceLabel");
                Assert.Contains("LongPosition: 0", home);
                string drawer = app.Do("menu", "-- drawer --");
                Assert.Contains("userIDLabel: TEST1", drawer);
                Assert.Contains("emailLabel: test1@mail.example", drawer);
                Assert.Contains("label*: Dashboard", drawer);
                Assert.Contains("sUserToken", app.Saved("DefaultLoginData"));
                OrderJobTests.Rest(app, 5, 1800);

                app.Restart();
                app.Do("wait LongPosition", "LongPosition");
                app.Do("menu");
                Assert.Contains("INFY-EQ | NSE | INFOSYS LIMITED | CNC | OPEN | 5/5", app.Do("tap Order Book", "OPEN | 5/5"));
                app.Do("menu", "-- drawer --");
                app.Do("tap logoutLayout", "messageLabel: Do you want to log out?");
                app.Do("tap positiveButton", "== ");
                app.Do("wait LoginPage", "== LoginPage");
                Assert.Equal("", app.Saved("DefaultLoginData"));
            }
        }

        [Fact]
        public void DrawerSwitchesTheAccountHomeTilesOpenTheirBooksAndBackOnHomeAsksToLogOut()
        {
            using (var app = LogIn())
            {
                app.Do("menu", "-- drawer --");
                Assert.Contains("2. NROPIS", app.Do("tap DropDownIconLayout", "NROPIS"));
                Assert.Contains("toast: Account changed to TEST13.", app.Do("row NROPIS", "toast"));
                Assert.Contains("accountIDLabel: Account ID: TEST13", app.Do("menu", "accountIDLabel"));
                app.Do("menu", "LongPosition");
                Assert.Contains("> PageWithFooter (PositionView) \"Positions\"", app.Do("tap PositionLayout", "== "));
                app.Do("back", "LongPosition");
                Assert.Contains("Do you want to log out?", app.Do("back", "messageLabel"));
            }
        }

        [Fact]
        public void OneTimePasswordMustBeTypedAndRight()
        {
            using (var app = new AppRun())
            {
                app.Do("type loginIDEntry TEST2", "loginIDEntry");
                app.Do("type passwordEntry Pass@456", "passwordEntry");
                app.Do("tap LoginButton", "== ");
                app.Do("wait OTPInfoLabel", "OTPInfoLabel");
                Assert.Contains("messageLabel: Enter the OTP you received", app.Do("tap SigninButton", "messageLabel"));
                app.Do("tap positiveButton", "== ");
                app.Do("type OTPEntry 000000x", "OTPEntry");
                Assert.Contains("messageLabel: Invalid OTP. 2 attempt(s) left", app.Do("tap SigninButton", "messageLabel"));
            }
        }

        [Fact]
        public void AnExpiredSessionReturnsToTheLoginPage()
        {
            using (var app = LogIn())
            {
                lock (app.Backend.Store.Sync)
                    app.Backend.Store.Sessions.Clear();
                app.Do("menu", "-- drawer --");
                app.Do("tap settingsBtn", "listView");
                app.Do("row Log", "== ");
                app.Do("wait LoginPage", "== LoginPage");
                Assert.Equal("", app.Saved("DefaultLoginData"));
            }
        }

        [Fact]
        public void ChangePasswordChecksTheFieldsThenTheServerTakesTheNewPassword()
        {
            using (var app = LogIn())
            {
                app.Do("menu", "-- drawer --");
                app.Do("tap settingsBtn", "listView");
                app.Do("row Change password", "CurrentPasswordEntry");
                Assert.Contains("Please fill in all fields.", app.Do("tap SubmitButton", "messageLabel"));
                app.Do("tap positiveButton", "== ");
                app.Do("type CurrentPasswordEntry Test@123", "CurrentPasswordEntry");
                app.Do("type NewPasswordEntry abc1@x", "NewPasswordEntry");
                app.Do("type ConfirmPasswordEntry abc1@y", "ConfirmPasswordEntry");
                Assert.Contains("The passwords do not match.", app.Do("tap SubmitButton", "messageLabel"));
                app.Do("tap positiveButton", "== ");
                app.Do("type NewPasswordEntry abcdef", "NewPasswordEntry");
                app.Do("type ConfirmPasswordEntry abcdef", "ConfirmPasswordEntry");
                Assert.Contains("password policy", app.Do("tap SubmitButton", "messageLabel"));
                app.Do("tap positiveButton", "== ");
                app.Do("type NewPasswordEntry abc1@x", "NewPasswordEntry");
                app.Do("type ConfirmPasswordEntry abc1@x", "ConfirmPasswordEntry");
                Assert.Contains("Password changed successfully", app.Do("tap SubmitButton", "messageLabel"));
                Assert.Equal("abc1@x", app.Backend.Store.Users["TEST1"].Password);
            }
        }

        [Fact]
        public void DesktopBackFromAMenuScreenOpensHomeAsksToLogOutOnHomeAndTheChangedPasswordClosesItsPopup()
        {
            using (var app = new AppRun("desktop"))
            {
                JobSteps.LogIn(app);
                app.Do("menu", "-- drawer --");
                JobSteps.Shows(app, "tap Order Book", "(OrderView)");
                JobSteps.Shows(app, "back", "== MainPage > HomePage");
                Assert.Contains("Do you want to log out?", app.Do("back", "messageLabel"));
                app.Do("tap negativeButton");
                app.Do("menu", "-- drawer --");
                app.Do("tap settingsBtn", "listView");
                app.Do("row Change password", "CurrentPasswordEntry");
                app.Do("type CurrentPasswordEntry Test@123");
                app.Do("type NewPasswordEntry abc1@x");
                app.Do("type ConfirmPasswordEntry abc1@x");
                Assert.Contains("(SettingList) \"Settings\"", SubmitClosesThePopups(app, "Password changed successfully"));
            }
        }

        [Fact]
        public void SettingsShowTheLogLotsProfileAndKeepTheGeneralChoicesAndNewQuestions()
        {
            using (var app = LogIn())
            {
                app.Do("menu", "-- drawer --");
                app.Do("tap settingsBtn", "listView");
                // A log the server fails to give offers a retry, which shows it once it answers.
                var user = app.Backend.Store.Users["TEST1"];
                var log = user.Log;
                lock (app.Backend.Store.Sync)
                {
                    user.Log = null;
                }
                app.Do("row Log", "Try Again");
                lock (app.Backend.Store.Sync)
                {
                    user.Log = log;
                }
                Assert.Contains("Logged in on device", app.Do("tap Try Again", "Logged in"));
                app.Do("back", "Settings");
                Assert.Contains("NFO | L", app.Do("row Lots and Weights", "NFO"));
                app.Do("back", "Settings");
                string profile = app.Do("row Profile", "label: DP Account");
                Assert.Contains("loginIDLabel: Login ID: TEST1", profile);
                // PAN and bank account masked, the exchanges by name and the device's id, each under its section.
                Assert.Contains("label: PAN\nlabel: XXXXXXX34F\n", profile);
                Assert.Contains("label: Exchanges\nlabel: NSE, BSE, NFO, MCX, CDS\nlabel: Device ID\nlabel: " + app.Saved("Guid") + "\n", profile);
                Assert.Contains("label: Bank Details\nlabel: Bank\nlabel: Bank of Test One\nlabel: Account Number\nlabel: XXXXXXXXXXX678\n", profile);
                app.Do("back", "Settings");
                app.Do("row General", "equityTypeButton");
                app.Do("tap equityTypeButton", "MIS");
                Assert.Contains("equityTypeButton: MIS", app.Do("row MIS", "equityTypeButton"));
                app.Do("back", "Settings");
                app.Do("row Change question", "SelectQuestionLayout");
                app.Do("tap SelectQuestionLayout", "Your pet's name?");
                app.Do("row Your pet's name?", "AutoID0");
                app.Do("tap SelectQuestionLayout", "Your birth city?");
                app.Do("row Your birth city?", "AutoID1");
                app.Do("type AutoID0 rex", "AutoID0");
                app.Do("type AutoID1 agra", "AutoID1");
                Assert.Contains("saved successfully", app.Do("tap ContinueButton", "messageLabel"));
                Assert.Equal("MIS", app.Saved("EquityProductType"));
                Assert.Equal("rex", app.Backend.Store.Users["TEST1"].Answers["2"]);
            }
        }

        [Fact]
        public void LoginPageLinksRecoverThePasswordAndUserIdAndShowTheBrokersInformation()
        {
            using (var app = new AppRun())
            {
                app.Do("tap ForgotPasswordLayout", "UIDEntry");
                app.Do("type UIDEntry test2", "UIDEntry");
                app.Do("type EmailIDEntry test2@mail.example", "EmailIDEntry");
                app.Do("type PANEntry ABCDE1234F", "PANEntry");
                Assert.Contains("do not match our records", app.Do("tap SubmitButton", "messageLabel"));
                app.Do("tap positiveButton", "== ");
                app.Do("type PANEntry FGHIJ5678K", "PANEntry");
                Assert.Contains("Please check your email.", app.Do("tap SubmitButton", "messageLabel"));
                app.Do("tap positiveButton", "== LoginPage");
                app.Do("tap ForgotUsernameLayout", "MobileRadioOptions");
                app.Do("type EmailIDEntry 9000000001", "EmailIDEntry");
                app.Do("type PANEntry ABCDE1234F", "PANEntry");
                Assert.Contains("Please check your mobile.", app.Do("tap SubmitButton", "messageLabel"));
                app.Do("tap positiveButton", "== LoginPage");
                Assert.Contains("SEBI Registration No:", app.Do("tap SEBIInfoLayout", "SEBI Registration No"));
                app.Do("back", "== LoginPage");
                Assert.Contains("ContactLabel", app.Do("tap ContactUsLbl", "ContactLabel"));
                Assert.Contains("Your new password is", (string)app.Backend.Store.Outbox.Last(m => (string)m["uid"] == "TEST2")["body"]);
            }
        }

        [Fact]
        public void APastedTaxIdTooLongAndNotFittingIsClearedAndTheFormGoesOn()
        {
            using (var app = new AppRun())
            {
                app.Do("tap ForgotPasswordLayout", "UIDEntry");
                Assert.Contains("entry PANEntry: \"\"", app.Do("type PANEntry ABCDE12345X", "PANEntry"));
                Assert.Contains("entry PANEntry: \"FGHIJ5678K\"", app.Do("type PANEntry FGHIJ5678K", "PANEntry"));
            }
        }

        [Fact]
        public void TabletUserIdMailedReturnsToTheLoginPage()
        {
            using (var app = new AppRun("tablet"))
            {
                app.Do("tap ForgotUsernameLayout", "EmailRadioOptions");
                app.Do("tap EmailRadioOptions");
                app.Do("type EmailIDEntry test2@mail.example");
                app.Do("type PANEntry FGHIJ5678K");
                Assert.Contains("== LoginPage", SubmitClosesThePopups(app, "Please check your email."));
                Assert.Equal("Your login id is TEST2", (string)app.Backend.Store.Outbox.Last()["body"]);
            }
        }
    }
}

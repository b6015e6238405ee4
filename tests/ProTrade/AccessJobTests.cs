using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Sdk;

namespace Tests.ProTrade
{
    /// <summary>
    /// Log in, the main screen, session and settings, each run as a user runs them: the host against
    /// the trading stand-in, one command at a time.
    /// </summary>
    public class AccessJobTests : IDisposable
    {
        readonly Tests.TradeServer.Backend backend = new Tests.TradeServer.Backend();
        readonly string preferences = Path.Combine(Path.GetTempPath(), "protrade-access-" + Guid.NewGuid().ToString("N") + ".json");

        public void Dispose()
        {
            backend.Dispose();
            File.Delete(preferences);
        }

        /// <summary>
        /// The host process. Do sends a command and returns what it printed from its echo on, once
        /// the expected text shows there; after 40 seconds it fails with the whole output.
        /// </summary>
        sealed class Host : IDisposable
        {
            readonly Process process;
            readonly StringBuilder output = new StringBuilder();

            public Host(string root, string preferences)
            {
                var start = new ProcessStartInfo("dotnet", HostDll()) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
                foreach (var setting in new[] { ("PROTRADE_TRADE_URL", root), ("PROTRADE_PREFERENCES", preferences), ("PROTRADE_IDIOM", "phone") })
                    start.Environment[setting.Item1] = setting.Item2;
                process = Process.Start(start);
                process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            /// <summary>
            /// The host as its own build left it (with its device stand-ins), beside the tests' output
            /// in either build layout; else the copy among the tests.
            /// </summary>
            static string HostDll()
            {
                string tests = AppContext.BaseDirectory;
                foreach (string own in new[] { tests.Replace("/bin/Tests/", "/bin/ProTrade.Host/"), tests.Replace("/tests/bin/", "/stubs/ProTrade.Host/bin/") })
                    if (own != tests && File.Exists(Path.Combine(own, "ProTrade.Host.dll")))
                        return Path.Combine(own, "ProTrade.Host.dll");
                return Path.Combine(tests, "ProTrade.Host.dll");
            }

            public string Do(string command, string expect)
            {
                int from;
                lock (output) from = output.Length;
                if (command != null)
                    process.StandardInput.WriteLine(command);
                for (var until = DateTime.UtcNow.AddSeconds(40); DateTime.UtcNow < until; Thread.Sleep(50))
                {
                    string seen;
                    lock (output) seen = output.ToString(from, output.Length - from);
                    int echo = command == null ? 0 : seen.IndexOf("> " + command + "\n", StringComparison.Ordinal);
                    if (echo >= 0 && seen.IndexOf(expect, echo + (command?.Length + 3 ?? 0), StringComparison.Ordinal) >= 0)
                        return seen.Substring(echo);
                }
                lock (output) throw new XunitException("no '" + expect + "' after '" + command + "':\n" + output);
            }

            public void Dispose()
            {
                try
                {
                    process.StandardInput.WriteLine("quit");
                    if (!process.WaitForExit(10000))
                        process.Kill(true);
                }
                catch (Exception e) when (e is InvalidOperationException || e is IOException)
                {
                }
                process.Dispose();
            }
        }

        string Saved(string key)
        {
            return (string)JObject.Parse(File.ReadAllText(preferences))[key];
        }

        Host Start()
        {
            var host = new Host(backend.Root, preferences);
            host.Do(null, "== ");
            return host;
        }

        /// <summary>
        /// Password, then the one-time password from the user's mail, up to the home screen.
        /// </summary>
        Host LogIn(string uid = "TEST1", string password = "Test@123")
        {
            var host = Start();
            host.Do("type loginIDEntry " + uid, "loginIDEntry: \"" + uid);
            host.Do("type passwordEntry " + password, "passwordEntry");
            host.Do("tap LoginButton", "== ");
            host.Do("wait OTPInfoLabel", "OTPInfoLabel: OTP sent");
            string otp = ((string)backend.Store.Outbox.Last(m => (string)m["uid"] == uid)["body"]).Split(' ').Last();
            host.Do("type OTPEntry " + otp, "OTPEntry");
            host.Do("tap SigninButton", "== ");
            host.Do("wait LongPosition", "LongPosition");
            return host;
        }

        [Fact]
        public void LogInWithTheMailedPasswordShowsHomeAndDrawerAndTheNextStartLogsInAgainUntilLogout()
        {
            using (var host = LogIn())
            {
                string home = host.Do("wait bankBalanceLabel: 500000", "bankBalanceLabel");
                Assert.Contains("LongPosition: 0", home);
                string drawer = host.Do("menu", "-- drawer --");
                Assert.Contains("userIDLabel: TEST1", drawer);
                Assert.Contains("emailLabel: test1@mail.example", drawer);
                Assert.Contains("label*: Dashboard", drawer);
            }
            Assert.Contains("sUserToken", Saved("DefaultLoginData"));

            using (var host = Start())
            {
                host.Do("wait LongPosition", "LongPosition");
                host.Do("menu", "-- drawer --");
                host.Do("tap logoutLayout", "messageLabel: Do you want to log out?");
                host.Do("tap positiveButton", "== ");
                host.Do("wait LoginPage", "== LoginPage");
            }
            Assert.Equal("", Saved("DefaultLoginData"));
        }

        [Fact]
        public void DrawerSwitchesTheAccountHomeTilesOpenTheirBooksAndBackOnHomeAsksToLogOut()
        {
            using (var host = LogIn())
            {
                host.Do("menu", "-- drawer --");
                Assert.Contains("2. NROPIS", host.Do("tap DropDownIconLayout", "NROPIS"));
                Assert.Contains("toast: Account changed to TEST13.", host.Do("row NROPIS", "toast"));
                Assert.Contains("accountIDLabel: Account ID: TEST13", host.Do("menu", "accountIDLabel"));
                host.Do("menu", "LongPosition");
                Assert.Contains("> PageWithFooter (PositionView) \"Positions\"", host.Do("tap PositionLayout", "== "));
                host.Do("back", "LongPosition");
                Assert.Contains("Do you want to log out?", host.Do("back", "messageLabel"));
            }
        }

        [Fact]
        public void OneTimePasswordMustBeTypedAndRight()
        {
            using (var host = Start())
            {
                host.Do("type loginIDEntry TEST2", "loginIDEntry");
                host.Do("type passwordEntry Pass@456", "passwordEntry");
                host.Do("tap LoginButton", "== ");
                host.Do("wait OTPInfoLabel", "OTPInfoLabel");
                Assert.Contains("messageLabel: Enter the OTP you received", host.Do("tap SigninButton", "messageLabel"));
                host.Do("tap positiveButton", "== ");
                host.Do("type OTPEntry 000000x", "OTPEntry");
                Assert.Contains("messageLabel: Invalid OTP. 2 attempt(s) left", host.Do("tap SigninButton", "messageLabel"));
            }
        }

        [Fact]
        public void AnExpiredSessionReturnsToTheLoginPage()
        {
            using (var host = LogIn())
            {
                lock (backend.Store.Sync)
                    backend.Store.Sessions.Clear();
                host.Do("menu", "-- drawer --");
                host.Do("tap settingsBtn", "listView");
                host.Do("row Log", "== ");
                host.Do("wait LoginPage", "== LoginPage");
            }
            Assert.Equal("", Saved("DefaultLoginData"));
        }

        [Fact]
        public void ChangePasswordChecksTheFieldsThenTheServerTakesTheNewPassword()
        {
            using (var host = LogIn())
            {
                host.Do("menu", "-- drawer --");
                host.Do("tap settingsBtn", "listView");
                host.Do("row Change password", "CurrentPasswordEntry");
                Assert.Contains("Please fill in all fields.", host.Do("tap SubmitButton", "messageLabel"));
                host.Do("tap positiveButton", "== ");
                host.Do("type CurrentPasswordEntry Test@123", "CurrentPasswordEntry");
                host.Do("type NewPasswordEntry abc1@x", "NewPasswordEntry");
                host.Do("type ConfirmPasswordEntry abc1@y", "ConfirmPasswordEntry");
                Assert.Contains("The passwords do not match.", host.Do("tap SubmitButton", "messageLabel"));
                host.Do("tap positiveButton", "== ");
                host.Do("type NewPasswordEntry abcdef", "NewPasswordEntry");
                host.Do("type ConfirmPasswordEntry abcdef", "ConfirmPasswordEntry");
                Assert.Contains("password policy", host.Do("tap SubmitButton", "messageLabel"));
                host.Do("tap positiveButton", "== ");
                host.Do("type NewPasswordEntry abc1@x", "NewPasswordEntry");
                host.Do("type ConfirmPasswordEntry abc1@x", "ConfirmPasswordEntry");
                Assert.Contains("Password changed successfully", host.Do("tap SubmitButton", "messageLabel"));
            }
            Assert.Equal("abc1@x", backend.Store.Users["TEST1"].Password);
        }

        [Fact]
        public void SettingsShowTheLogLotsProfileAndKeepTheGeneralChoicesAndNewQuestions()
        {
            using (var host = LogIn())
            {
                host.Do("menu", "-- drawer --");
                host.Do("tap settingsBtn", "listView");
                Assert.Contains("Logged in on device", host.Do("row Log", "Logged in"));
                host.Do("back", "Settings");
                Assert.Contains("NFO | L", host.Do("row Lots and Weights", "NFO"));
                host.Do("back", "Settings");
                Assert.Contains("loginIDLabel: Login ID: TEST1", host.Do("row Profile", "loginIDLabel"));
                host.Do("back", "Settings");
                host.Do("row General", "equityTypeButton");
                host.Do("tap equityTypeButton", "MIS");
                Assert.Contains("equityTypeButton: MIS", host.Do("row MIS", "equityTypeButton"));
                host.Do("back", "Settings");
                host.Do("row Change question", "SelectQuestionLayout");
                host.Do("tap SelectQuestionLayout", "Your pet's name?");
                host.Do("row Your pet's name?", "AutoID0");
                host.Do("tap SelectQuestionLayout", "Your birth city?");
                host.Do("row Your birth city?", "AutoID1");
                host.Do("type AutoID0 rex", "AutoID0");
                host.Do("type AutoID1 agra", "AutoID1");
                Assert.Contains("saved successfully", host.Do("tap ContinueButton", "messageLabel"));
            }
            Assert.Equal("MIS", Saved("EquityProductType"));
            Assert.Equal("rex", backend.Store.Users["TEST1"].Answers["2"]);
        }

        [Fact]
        public void LoginPageLinksRecoverThePasswordAndUserIdAndShowTheBrokersInformation()
        {
            using (var host = Start())
            {
                host.Do("tap ForgotPasswordLayout", "UIDEntry");
                host.Do("type UIDEntry test2", "UIDEntry");
                host.Do("type EmailIDEntry test2@mail.example", "EmailIDEntry");
                host.Do("type PANEntry ABCDE1234F", "PANEntry");
                Assert.Contains("do not match our records", host.Do("tap SubmitButton", "messageLabel"));
                host.Do("tap positiveButton", "== ");
                host.Do("type PANEntry FGHIJ5678K", "PANEntry");
                Assert.Contains("Please check your email.", host.Do("tap SubmitButton", "messageLabel"));
                host.Do("tap positiveButton", "== LoginPage");
                host.Do("tap ForgotUsernameLayout", "MobileRadioOptions");
                host.Do("type EmailIDEntry 9000000001", "EmailIDEntry");
                host.Do("type PANEntry ABCDE1234F", "PANEntry");
                Assert.Contains("Please check your mobile.", host.Do("tap SubmitButton", "messageLabel"));
                host.Do("tap positiveButton", "== LoginPage");
                Assert.Contains("SEBI Registration No:", host.Do("tap SEBIInfoLayout", "SEBI Registration No"));
                host.Do("back", "== LoginPage");
                Assert.Contains("ContactLabel", host.Do("tap ContactUsLbl", "ContactLabel"));
            }
            Assert.Contains("Your new password is", (string)backend.Store.Outbox.Last(m => (string)m["uid"] == "TEST2")["body"]);
        }
    }
}

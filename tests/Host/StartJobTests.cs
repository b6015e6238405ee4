using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Tests.Host
{
    public class StartJobTests
    {
        // The host as the start command runs it, against the trading stand-in, driven by a script on its standard input.
        static string RunHost(string root, string script)
        {
            string preferences = Path.Combine(Path.GetTempPath(), "protrade-host-" + Guid.NewGuid().ToString("N") + ".json");
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "ProTrade.Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["PROTRADE_TRADE_URL"] = root;
            start.Environment["PROTRADE_PREFERENCES"] = preferences;
            try
            {
                using (var host = Process.Start(start))
                {
                    Task<string> output = host.StandardOutput.ReadToEndAsync();
                    Task<string> errors = host.StandardError.ReadToEndAsync();
                    host.StandardInput.Write(script);
                    host.StandardInput.Close();
                    if (!host.WaitForExit(90000))
                    {
                        host.Kill(true);
                        throw new TimeoutException("the host did not finish: " + output.Result);
                    }
                    return output.Result + errors.Result;
                }
            }
            finally
            {
                File.Delete(preferences);
            }
        }

        [Fact]
        public void LoginPageSendsThePasswordStepAndTheNextPageShows()
        {
            using (var backend = new Tests.TradeServer.Backend())
            {
                string output = RunHost(backend.Root, "tap AcceptButton\ntype loginIDEntry TEST1\ntype passwordEntry Test@123\ntap LoginButton\nwait OTPSignInPage\nquit\n");

                Assert.StartsWith("== UserAgreementPage", output);
                Assert.Contains("> tap AcceptButton\n== LoginPage", output);
                int typed = output.IndexOf("> tap LoginButton");
                Assert.True(typed > 0, output);
                Assert.Contains("== OTPSignInPage", output.Substring(typed));
                Assert.DoesNotContain("\n? ", output);
                Assert.DoesNotContain("\n! ", output);
            }
        }

        [Fact]
        public void CommandsTheScreenCannotTakeAreRefused()
        {
            using (var backend = new Tests.TradeServer.Backend())
            {
                string output = RunHost(backend.Root, "swipe left\ntap NoSuchButton\ntype NoSuchField x\nanswer Ok\nquit\n");

                Assert.Contains("? unknown command 'swipe'", output);
                Assert.Contains("? nothing to tap called 'NoSuchButton'", output);
                Assert.Contains("? no field called 'NoSuchField'", output);
                Assert.Contains("? no alert to answer", output);
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// The app as the start command runs it: the host process on the given idiom against an
    /// in-process stand-in, driven one command at a time; each step returns the screen it printed.
    /// </summary>
    sealed class AppRun : IDisposable
    {
        public Tests.TradeServer.Backend Backend;
        readonly string idiom;
        Process host;
        readonly StringBuilder output = new StringBuilder();
        readonly string preferences = Path.Combine(Path.GetTempPath(), "protrade-jobs-" + Guid.NewGuid().ToString("N") + ".json");

        public AppRun(string idiom = "phone")
        {
            this.idiom = idiom;
            Open();
            Start("== UserAgreementPage");
            Do("tap AcceptButton", "== LoginPage");
        }

        // The stand-in over a state file beside the preferences, as the start command runs it; started and stopped off the
        // test thread, which may carry a headless platform's main-thread context.
        string State => Path.ChangeExtension(preferences, ".server.json");

        void Open()
        {
            Backend = Task.Run(() => new Tests.TradeServer.Backend(0, State)).Result;
        }

        void Stop()
        {
            Task.Run(() => Backend.Dispose()).Wait();
        }

        void Start(string first)
        {
            int from = Text.Length;
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "ProTrade.Host.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            string root = Backend.Base;
            foreach (string[] setting in Tests.TradeServer.Backend.Roots)
            {
                start.Environment["PROTRADE_" + setting[0] + "_URL"] = root + setting[1];
            }
            start.Environment["PROTRADE_IDIOM"] = idiom;
            start.Environment["PROTRADE_PREFERENCES"] = preferences;
            host = Process.Start(start);
            host.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            host.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            Until(() => Text.IndexOf(first, from, StringComparison.Ordinal) >= 0, first);
        }

        /// <summary>
        /// The app closed and opened again on the same device, with what it saved; as with the start command, the
        /// stand-in stops with it and starts again over what it kept.
        /// </summary>
        public void Restart()
        {
            Quit();
            Stop();
            Open();
            Start("== ");
        }

        /// <summary>
        /// A value the app saved in its preferences.
        /// </summary>
        public string Saved(string key)
        {
            return (string)JObject.Parse(File.ReadAllText(preferences))[key];
        }

        public string Text
        {
            get { lock (output) return output.ToString(); }
        }

        void Until(Func<bool> done, string what)
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < end && !host.HasExited, "waited for " + what + ":\n" + Text);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// One command; returns what the host printed for it (the echo, any toast, the screen), once it shows expect:
        /// a reply that lands after the screen shows on the screen printed again each second, for up to 20 s.
        /// </summary>
        public string Do(string command, string expect = "\n== ")
        {
            // A screen still loading has nothing yet to tap: the step is tried again, as a user tries again a moment later.
            for (int i = 0; ; i++)
            {
                string printed = Once(command, expect);
                if (i == 20 || !Missed(printed))
                {
                    return printed;
                }
                Thread.Sleep(1000);
            }
        }

        static bool Missed(string printed)
        {
            return printed.Contains("\n? nothing to ") || printed.Contains("\n? no row ") || printed.Contains("\n? no field ");
        }

        string Once(string command, string expect)
        {
            int from = Text.Length;
            host.StandardInput.WriteLine(command);
            host.StandardInput.Flush();
            string echo = "> " + command.Trim();
            Until(() => Text.IndexOf(echo, from, StringComparison.Ordinal) >= 0 && Text.IndexOf("\n== ", Text.IndexOf(echo, from, StringComparison.Ordinal), StringComparison.Ordinal) >= 0, echo);
            Thread.Sleep(300);
            int start = Text.IndexOf(echo, from, StringComparison.Ordinal);
            for (int i = 0; i < 20 && !Missed(Text.Substring(start)) && Text.IndexOf(expect, start + echo.Length, StringComparison.Ordinal) < 0; i++)
            {
                Do("wait 1");
            }
            // The echo and a wait's note that it gave up both name the text waited for: only what the host showed counts.
            return Regex.Replace(Text.Substring(start + echo.Length), "\n\\? still waiting[^\n]*", "");
        }

        /// <summary>
        /// The screen once done holds for it, read again each second for up to 20 s: a reply may land after a command's screen.
        /// </summary>
        public string Settled(Func<string, bool> done)
        {
            string screen = Do("wait 1");
            for (int i = 0; i < 20 && !done(screen); i++)
            {
                screen = Do("wait 1");
            }
            return screen;
        }

        /// <summary>
        /// TEST1 signs in with the one-time password the stand-in mailed; returns once the main page shows.
        /// </summary>
        public string LogIn()
        {
            Do("type loginIDEntry TEST1");
            Do("type passwordEntry Test@123");
            Do("tap LoginButton");
            Do("wait OTPSignInPage");
            string otp;
            lock (Backend.Store.Sync)
            {
                otp = ((string)Backend.Store.Outbox.Last()["body"]).Split(' ').Last();
            }
            Do("type OTPEntry " + otp);
            return Do("tap SigninButton", "== MainPage");
        }

        void Quit()
        {
            if (!host.HasExited)
            {
                host.StandardInput.WriteLine("quit");
                host.StandardInput.Close();
                if (!host.WaitForExit(10000))
                {
                    host.Kill(true);
                }
            }
        }

        public void Dispose()
        {
            try
            {
                Quit();
            }
            finally
            {
                Stop();
                File.Delete(preferences);
                File.Delete(State);
            }
        }
    }
}

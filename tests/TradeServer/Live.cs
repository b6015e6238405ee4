using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using global::ProTrade;
using global::ProTrade.Host;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Tests.TradeServer
{
    /// <summary>
    /// The app's own services against the stand-ins in this process. ServerUrl reads its roots once,
    /// so before any test runs they are pointed at a loopback port held for the stand-in, and the
    /// settings are cleared again (host processes and other tests see none).
    /// </summary>
    static class LiveRoots
    {
        internal static TcpListener Held;
        internal static readonly string Preferences = Path.Combine(Path.GetTempPath(), "protrade-live-" + Guid.NewGuid().ToString("N") + ".json");

        [ModuleInitializer]
        internal static void Point()
        {
            Held = new TcpListener(IPAddress.Loopback, 0);
            Held.Start();
            string root = "http://127.0.0.1:" + ((IPEndPoint)Held.LocalEndpoint).Port + "/";
            string[][] settings = Backend.Roots;
            foreach (string[] setting in settings)
            {
                Environment.SetEnvironmentVariable("PROTRADE_" + setting[0] + "_URL", root + setting[1]);
            }
            Environment.SetEnvironmentVariable("PROTRADE_PREFERENCES", Preferences);
            RuntimeHelpers.RunClassConstructor(typeof(ServerUrl).TypeHandle);
            new PlatformPreferences().GetInstance();
            foreach (string[] setting in settings)
            {
                Environment.SetEnvironmentVariable("PROTRADE_" + setting[0] + "_URL", null);
            }
            Environment.SetEnvironmentVariable("PROTRADE_PREFERENCES", null);
        }
    }

    [CollectionDefinition("live", DisableParallelization = true)]
    public class LiveCollection : ICollectionFixture<Live>
    {
    }

    /// <summary>
    /// The stand-in on the port ServerUrl names, the headless platform the services post their
    /// replies to, and the device services they ask (network, device id, preferences).
    /// </summary>
    public sealed class Live : IDisposable
    {
        public readonly Backend Backend;
        private readonly HeadlessPlatform platform;

        public Live()
        {
            int port = ((IPEndPoint)LiveRoots.Held.LocalEndpoint).Port;
            LiveRoots.Held.Stop();
            Backend = Task.Run(() => new Backend(port)).Result;
            // The platform's main-thread context stays off xunit's thread, whose own awaits would
            // otherwise wait for a queue that only a test pumps.
            SynchronizationContext runner = SynchronizationContext.Current;
            platform = HeadlessPlatform.Init(TargetIdiom.Phone);
            SynchronizationContext.SetSynchronizationContext(runner);
            DeviceServices.Register();
            // The feed and the books colour a price move in the app's trend colours.
            Application.Current = Application.Current ?? new Application();
            Application.Current.Resources["PositiveTrand"] = Color.Green;
            Application.Current.Resources["NegativeTrand"] = Color.Red;
            Application.Current.Resources["NeutralTrand"] = Color.Gray;
        }

        /// <summary>
        /// Starts a call and runs the main thread's queue until its callback has answered.
        /// </summary>
        public T Await<T>(Action<Action<T>> call) where T : class
        {
            T result = null;
            call(r => result = r);
            Assert.True(platform.RunUntil(() => result != null, TimeSpan.FromSeconds(15)), "no reply");
            return result;
        }

        public Tuple<T1, int, string> Await<T1>(Action<Action<T1, int, string>> call)
        {
            return Await<Tuple<T1, int, string>>(done => call((a, b, c) => done(Tuple.Create(a, b, c))));
        }

        public Tuple<T1, T2, int, string> Await<T1, T2>(Action<Action<T1, T2, int, string>> call)
        {
            return Await<Tuple<T1, T2, int, string>>(done => call((a, b, c, d) => done(Tuple.Create(a, b, c, d))));
        }

        /// <summary>
        /// Runs the main thread's queue until the condition holds (false after 15 seconds).
        /// </summary>
        public bool Pump(Func<bool> done)
        {
            return platform.RunUntil(done, TimeSpan.FromSeconds(15));
        }

        /// <summary>
        /// The user signs in as the login and OTP pages do it (password, mailed one-time password,
        /// the session kept in LoginParameter), then the default login stores the user parameters.
        /// </summary>
        public JObject LogIn(string uid = "TEST1", string password = "Test@123")
        {
            // Each test starts from the market at its close, whatever the tests before moved.
            foreach (var scrip in Backend.Store.Scrips)
            {
                Backend.Store.Trade(scrip, scrip.Close);
            }
            RestClient.Instance.Disconnect();
            LoginRest.PublicKey3Str = null;
            LoginRest login = new LoginRest();
            JObject pwd = Await<JObject>(done => login.PasswordAuthentication(new JObject { ["uid"] = uid, ["pwd"] = new Crypto().password(password), ["Imei"] = "guid", ["Source"] = "MOB" }, o => done((JObject)o)));
            Assert.Equal("Ok", (string)pwd["data"]["stat"]);
            Await<JObject>(done => login.SendOTP(uid, o => done((JObject)o)));
            string otp;
            lock (Backend.Store.Sync)
            {
                otp = ((string)Backend.Store.Outbox.Last()["body"]).Split(' ').Last();
            }
            JObject session = Await<JObject>(done => login.VerifyOTP(uid, otp, o => done((JObject)o)));
            RestClient.Instance.LoginParameter.SetLoginParameter((JObject)session["data"]);
            RestClient.Instance.LoginParameter.setUserId(uid);
            JObject user = Await<JObject>(done => login.DefaultLogin(new JObject { ["uid"] = uid, ["imei"] = "guid" }, o => done((JObject)o)));
            RestClient.Instance.UserParameter.SetUserParameter((JObject)user["data"]);
            return (JObject)user["data"];
        }

        public void Dispose()
        {
            RestClient.Instance.OmneFeeder.DisconnectWS();
            Task.Run(() => Backend.Dispose()).Wait();
            File.Delete(LiveRoots.Preferences);
        }
    }
}

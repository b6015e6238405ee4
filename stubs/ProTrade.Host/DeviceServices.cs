// Stands in for the Android head's DependencyService implementations (preferences, device identity, network, toast, orientation, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using DalvoVio;
using Localization;
using Newtonsoft.Json.Linq;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ProTrade.Host
{
    public static class DeviceServices
    {
        public static void Register()
        {
            DependencyService.Register<IPlatformPreferences, PlatformPreferences>();
            DependencyService.Register<IDeviceVersion, DeviceVersion>();
            DependencyService.Register<IDeviceInternet, DeviceInternet>();
            DependencyService.Register<ILocalize, Localize>();
            DependencyService.Register<IDownloader, Downloader>();
            DependencyService.Register<LoginInterface, WebLogin>();
            DependencyService.Register<GoogleSignIn, GoogleAccount>();
            DependencyService.Register<IDeviceToast, DeviceToast>();
            DependencyService.Register<IStatusBar, StatusBar>();
            DependencyService.Register<IDeserializer, AppProperties>();
            var orientation = new Orientation();
            DependencyService.RegisterSingleton<IOrientationHandler>(orientation);
            DependencyService.RegisterSingleton<IHandleScreenOrientation>(orientation);
            DependencyService.RegisterSingleton<IHandleSensorOrientation>(orientation);
        }
    }

    // The app's preferences file: PROTRADE_PREFERENCES names it, else the user's application data folder.
    public class PlatformPreferences : IPlatformPreferences
    {
        static readonly Lazy<Droid.Preferences> store = new Lazy<Droid.Preferences>(() =>
        {
            string path = Environment.GetEnvironmentVariable("PROTRADE_PREFERENCES");
            return string.IsNullOrEmpty(path) ? new Droid.Preferences() : new Droid.Preferences(path);
        });

        public Droid.Preferences GetInstance() => store.Value;
    }

    // The app's Properties dictionary, kept with the preferences as the Android head keeps it in the app's storage.
    public class AppProperties : IDeserializer
    {
        const string Key = "Xamarin.Forms.Application.Properties";

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            string saved = new PlatformPreferences().GetInstance().GetData(Key);
            IDictionary<string, object> properties = string.IsNullOrEmpty(saved) ? new Dictionary<string, object>()
                : JObject.Parse(saved).Properties().ToDictionary(p => p.Name, p => p.Value is JValue v ? v.Value : (object)p.Value);
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            new PlatformPreferences().GetInstance().SaveData(Key, JObject.FromObject(properties).ToString(Newtonsoft.Json.Formatting.None));
            return Task.CompletedTask;
        }
    }

    // The device the host presents: an Android of API level 30 running this app build.
    public class DeviceVersion : IDeviceVersion
    {
        const int ApiLevel = 30;
        public string VersionName => Constants.AppDisplayVersion;
        public string BuildNumber => ApiLevel.ToString();
        public string PackageName => typeof(App).Assembly.GetName().Name;
        public string AppName => typeof(App).Assembly.GetName().Name;
        public int GetAPILevel() => ApiLevel;
        public string GetDeviceInfo() => Environment.MachineName + " " + RuntimeInformation.OSDescription;

        // Made once per installation and kept in the preferences.
        public string GetGUID()
        {
            var prefs = new PlatformPreferences().GetInstance();
            string guid = prefs.GetData(Keys.Guid);
            if (string.IsNullOrEmpty(guid))
            {
                guid = Guid.NewGuid().ToString();
                prefs.SaveData(Keys.Guid, guid);
            }
            return guid;
        }
    }

    public class DeviceInternet : IDeviceInternet
    {
        public InternetReachabilityStatus getReachability() => NetworkInterface.GetIsNetworkAvailable() ? InternetReachabilityStatus.Reachable : InternetReachabilityStatus.NotReachable;
    }

    public class Localize : ILocalize
    {
        public string GetText(string key) => L10n.Localize(key);
    }

    // Saves into a folder of that name under the user's downloads, as the download manager would.
    public class Downloader : IDownloader
    {
        static readonly HttpClient http = new HttpClient();
        public event EventHandler<DownLoadFileEvent> OnFileDownloaded;

        public async void DownloadFile(string url, string folder)
        {
            bool saved = false;
            try
            {
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", folder);
                Directory.CreateDirectory(dir);
                byte[] bytes = await http.GetByteArrayAsync(url);
                File.WriteAllBytes(Path.Combine(dir, Path.GetFileName(new Uri(url).LocalPath)), bytes);
                saved = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("download failed: " + e.Message);
            }
            Device.BeginInvokeOnMainThread(() => OnFileDownloaded?.Invoke(this, new DownLoadFileEvent(saved)));
        }
    }

    // No web view here: the provider's sign-in page opens in the browser, and nothing signs in from there.
    public class WebLogin : LoginInterface
    {
        public async void Login(OAuth2Authenticator auth) => Device.OpenUri(await auth.GetInitialUrlAsync());
        public void DismissView() { }
    }

    // The device has no Google account, so the sign-in ends without one.
    public class GoogleAccount : GoogleSignIn
    {
        public void googleLogin(Action<object> method) => method(new JObject { ["code"] = "failed" });
    }

    public class DeviceToast : IDeviceToast
    {
        public void ShowToast(string message) => Console.WriteLine("toast: " + message);
    }

    public class StatusBar : IStatusBar
    {
        public void HideStatusBar() { }
        public void ShowStatusBar() { }
        public bool HasTopNotch() => false;
    }

    // The screen turns only when the app forces it: there is no sensor to tilt, so sensor handlers never hear from it.
    public class Orientation : IOrientationHandler, IHandleScreenOrientation, IHandleSensorOrientation
    {
        IScreenOrientation screenHandler;
        bool listening;

        public void shouldRotate(bool b) { }
        public void ForceLandscape() => Turn(DeviceOrientation.Landscape);
        public void ForcePortrait() => Turn(DeviceOrientation.Portrait);

        void Turn(DeviceOrientation to)
        {
            if (Device.Info.CurrentOrientation == to)
                return;
            Device.Info.CurrentOrientation = to;
            Console.WriteLine("(the screen turns " + to.ToString().ToLowerInvariant() + ")");
            if (listening && screenHandler != null)
            {
                if (to == DeviceOrientation.Landscape)
                    screenHandler.OnScreenLandscape();
                else
                    screenHandler.OnScreenPortrait();
            }
        }

        public void Register(IScreenOrientation orientationHandler)
        {
            screenHandler = orientationHandler;
            listening = true;
        }

        public void UnRegister(IScreenOrientation orientationHandler) => listening = false;
        public DeviceOrientation GetOrientation() => Device.Info.CurrentOrientation;
        public void SetScreenOrientatonHandler(IScreenOrientation orientationHandler) => screenHandler = orientationHandler;
        public void Register() { }
        public void UnRegister() { }
        public void SetSensorOrientationHandler(ISensorOrientation sensorOrientationHandler) { }
    }
}

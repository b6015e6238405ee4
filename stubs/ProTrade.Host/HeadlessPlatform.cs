// Stands in for the Android platform that Forms.Init sets up: main-thread dispatcher, timers, device info, system resources.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ProTrade.Host
{
    public class HeadlessPlatform : IPlatformServices
    {
        readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();
        readonly Thread mainThread = Thread.CurrentThread;
        static readonly HttpClient http = new HttpClient();

        public static HeadlessPlatform Init(TargetIdiom idiom)
        {
            var platform = new HeadlessPlatform();
            SynchronizationContext.SetSynchronizationContext(new MainContext(platform));
            Device.PlatformServices = platform;
            Device.Info = new HeadlessDeviceInfo(idiom);
            Device.SetIdiom(idiom);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            return platform;
        }

        public void Post(Action action) => actions.Add(action);

        public BlockingCollection<Action> Queue => actions;

        // Runs queued work on the main thread until `done` holds or the time is up.
        public bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (!done())
            {
                var left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return false;
                if (actions.TryTake(out var action, left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50)))
                    Run(action);
            }
            return true;
        }

        // Runs queued work until nothing has been queued for `quiet`.
        public void RunIdle(TimeSpan quiet, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (DateTime.UtcNow < end && actions.TryTake(out var action, quiet))
                Run(action);
        }

        // An exception on the main thread is printed and the app goes on, where Android would stop it.
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + Describe(e));
            }
        }

        public static string Describe(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            var frames = e.StackTrace?.Split('\n').Select(f => f.Trim()).ToList();
            var frame = frames?.FirstOrDefault(f => !f.StartsWith("at Xamarin.") && !f.StartsWith("at System.")) ?? frames?.FirstOrDefault();
            return e.GetType().Name + ": " + e.Message + (frame != null ? " " + frame : "");
        }

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Post(action);

        public Ticker CreateTicker() => new HeadlessTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

        public void OpenUriAction(Uri uri) => Console.WriteLine("browser: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        class MainContext : SynchronizationContext
        {
            readonly HeadlessPlatform platform;
            public MainContext(HeadlessPlatform platform) { this.platform = platform; }
            public override void Post(SendOrPostCallback d, object state) => platform.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (platform.IsInvokeRequired)
                {
                    using (var done = new ManualResetEventSlim())
                    {
                        platform.Post(() => { d(state); done.Set(); });
                        done.Wait();
                    }
                }
                else
                    d(state);
            }
            public override SynchronizationContext CreateCopy() => this;
        }

        // Animations jump to their end: there is nothing to draw the frames on.
        class HeadlessTicker : Ticker
        {
            readonly HeadlessPlatform platform;
            Timer timer;
            public HeadlessTicker(HeadlessPlatform platform) { this.platform = platform; }
            public override bool SystemEnabled => false;
            protected override void EnableTimer() => timer = new Timer(_ => platform.Post(() => SendSignals()), null, 16, 16);
            protected override void DisableTimer() => timer?.Dispose();
        }

        class HeadlessDeviceInfo : DeviceInfo
        {
            public HeadlessDeviceInfo(TargetIdiom idiom)
            {
                ScaledScreenSize = idiom == TargetIdiom.Phone ? new Size(360, 640) : idiom == TargetIdiom.Tablet ? new Size(800, 1280) : new Size(1366, 768);
                ScalingFactor = idiom == TargetIdiom.Desktop ? 1 : 2;
                PixelScreenSize = new Size(ScaledScreenSize.Width * ScalingFactor, ScaledScreenSize.Height * ScalingFactor);
                CurrentOrientation = ScaledScreenSize.Width > ScaledScreenSize.Height ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
            }
            public override Size PixelScreenSize { get; }
            public override Size ScaledScreenSize { get; }
            public override double ScalingFactor { get; }
        }

        // The app's own file store (UriImageSource keeps its image cache there): a folder under the machine's temp folder.
        class FolderStore : IIsolatedStorageFile
        {
            static readonly string root = Path.Combine(Path.GetTempPath(), "protrade-host-store");
            static string At(string path) => Path.Combine(root, path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(At(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(At(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(At(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(At(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(At(path), mode, access, share));
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

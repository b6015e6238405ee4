// Stands in for the Android head's activity: Forms on the headless platform, the device services, then App and its lifecycle.
using System;
using System.Runtime.Loader;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // As on a device, the app runs with Essentials' platform assembly in place of the one it was built against.
            AssemblyLoadContext.Default.Resolving += (context, name) => name.Name == "Xamarin.Essentials" ? context.LoadFromStream(typeof(Program).Assembly.GetManifestResourceStream("Xamarin.Essentials.dll")) : null;
            string idiom = Environment.GetEnvironmentVariable("PROTRADE_IDIOM") ?? "phone";
            if (!Enum.TryParse(idiom, true, out TargetIdiom target) || target != TargetIdiom.Phone && target != TargetIdiom.Tablet && target != TargetIdiom.Desktop)
            {
                Console.Error.WriteLine("PROTRADE_IDIOM must be phone, tablet or desktop, not '" + idiom + "'");
                return 2;
            }
            var platform = HeadlessPlatform.Init(target);
            DeviceServices.Register();
            App.density = (float)Device.Info.ScalingFactor;
            App.ScreenHeight = (int)Device.Info.ScaledScreenSize.Height;
            var screen = new Screen { Popups = () => PopupNavigation.Instance.PopupStack };
            var touch = new Touch(platform, screen, Console.Out) { PopPopup = p => PopupNavigation.Instance.RemovePageAsync((Rg.Plugins.Popup.Pages.PopupPage)p) };
            touch.Start(() => new App());
            touch.Loop(Console.In);
            return 0;
        }
    }
}

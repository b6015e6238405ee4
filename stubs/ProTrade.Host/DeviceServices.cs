// Stands in for the Android head's DependencyService implementations (toast, status bar, orientation, ...).
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ProTrade.Host
{
    public static class DeviceServices
    {
        public static void Register()
        {
            DependencyService.Register<IDeviceToast, DeviceToast>();
            DependencyService.Register<IStatusBar, StatusBar>();
            var orientation = new Orientation();
            DependencyService.RegisterSingleton<IOrientationHandler>(orientation);
            DependencyService.RegisterSingleton<IHandleScreenOrientation>(orientation);
            DependencyService.RegisterSingleton<IHandleSensorOrientation>(orientation);
        }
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

using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IDeviceService
    {
        void GetDeviceIMEI(Action<ObservableCollection<DeviceModel>, int, string> responseCallback);
        void SetDeviceIMEI(JObject sendJson, Action<object, int, string> responseCallback);
        void SetDeviceIMEI(JObject jsonObj, Action<object> responseCallback);
    }
}

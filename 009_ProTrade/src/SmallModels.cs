using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// A device the user has logged in from; IsCurrentDevice marks this one.
    /// </summary>
    public class DeviceModel
    {
        public string DeviceName { get; set; }
        public string Guid { get; set; }
        public bool IsCurrentDevice { get; set; }
        public LoginDevices listner { get; set; }
    }

    /// <summary>
    /// A news topic the news filter can search by.
    /// </summary>
    public class NewsTopicModel
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string ClassType { get; set; }
    }

    /// <summary>
    /// A news filter the user has saved.
    /// </summary>
    public class CustomNewsFilterModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public List<NewsSearchModel> filter { get; set; }
    }

    /// <summary>
    /// A scanner the user has saved.
    /// </summary>
    public class CustomScannerModel
    {
        public string id { get; set; }
        [JsonProperty("scanner_name")]
        public string name { get; set; }
        [JsonProperty("condition")]
        public string conditions { get; set; }
    }

    /// <summary>
    /// A chart indicator the user can switch on.
    /// </summary>
    public class IndicatorModel
    {
        public string name { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// An entry of a dropdown with its icon.
    /// </summary>
    public class DropdownOptionModel
    {
        public string Name { get; set; }
        public string Icon { get; set; }
    }

    /// <summary>
    /// A recommendation tile of the dashboard.
    /// </summary>
    public class NewsRecommendationModel
    {
    }

    /// <summary>
    /// A bulk or block deal.
    /// </summary>
    public class BulkBlockModel
    {
    }

    /// <summary>
    /// A corporate action.
    /// </summary>
    public class CorporateModel
    {
    }

    /// <summary>
    /// Result codes of the service callbacks.
    /// </summary>
    public enum StatusCode
    {
        Failed = -1,
        Success = 1
    }
}

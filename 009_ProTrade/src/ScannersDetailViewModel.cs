using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Loads the fields a custom scanner can filter on, saves a custom scanner for the user, and
    /// fetches the scrips a scanner finds.
    /// </summary>
    public class ScannersDetailViewModel : BaseViewModel
    {
        public event LoadDropdownEvent LoadDropdownHandler;
        public delegate void LoadDropdownEvent(List<CustomScannerDataModel> data);

        public event CustomScannerEvent CustomScannerHandler;
        public delegate void CustomScannerEvent(ObservableCollection<CustomScannerModel> data);

        public event ScannerDataEvent ScannerDataHandler;
        public delegate void ScannerDataEvent(ObservableCollection<ScannersDetailModel> data, string message);

        public ICommand loadDropdownDataCommand { private set; get; }
        public ICommand CustomScannerCommand { private set; get; }
        public ICommand GetScannerDataCommand { private set; get; }

        public ScannersDetailViewModel()
        {
            loadDropdownDataCommand = new Command(LoadDropdownData);
            CustomScannerCommand = new Command<ProTradeBundle>(CreateCustomScanner);
            GetScannerDataCommand = new Command<ProTradeBundle>(GetScannerData);
        }

        void LoadDropdownData()
        {
            NetworkManager.GetDataThirdParty(ServerUrl.STOCKSEARCH_CONFIG_JSON, "", (object o) =>
            {
                JObject response = (JObject)o;
                if (!"SUCCESS".Equals(response["status"]?.ToString()) || !(response["data"] is JArray))
                {
                    return;
                }
                List<CustomScannerDataModel> list = new List<CustomScannerDataModel>();
                foreach (JToken field in (JArray)response["data"])
                {
                    list.Add(new CustomScannerDataModel
                    {
                        DisplayName = field["display_name"]?.ToString(),
                        Unit = field["unit"]?.ToString(),
                        Value = field["field_name"]?.ToString(),
                        DataType = field["data_type"]?.ToString(),
                        IsCustom = (bool?)field["is_custom"] ?? false
                    });
                }
                LoadDropdownHandler?.Invoke(list);
            });
        }

        void CreateCustomScanner(ProTradeBundle bundle)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["scanner_name"] = bundle.GetString("scanner_name");
            param["condition"] = bundle.GetString("condition");
            param["name"] = bundle.GetString("name");
            NetworkManager.ProNorriVanPostRequest(ServerUrl.CREATE_USER_SCANNER, param, (object o) =>
            {
                JObject response = (JObject)o;
                if ("SUCCESS".Equals(response["status"]?.ToString()) && response["data"] != null)
                {
                    ObservableCollection<CustomScannerModel> created = new ObservableCollection<CustomScannerModel>();
                    created.Add(response["data"].ToObject<CustomScannerModel>());
                    CustomScannerHandler?.Invoke(created);
                }
                else
                {
                    Utility.MakeToast(response["message"]?.ToString());
                }
            });
        }

        /// <summary>
        /// A default scanner goes by its name, a custom one by its conditions.
        /// </summary>
        void GetScannerData(ProTradeBundle bundle)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["scanner"] = bundle.GetString("scanner");
            if (bundle.GetString("condition") != null)
            {
                param["condition"] = bundle.GetString("condition");
            }
            NetworkManager.ProNorriVanPostRequest(ServerUrl.GET_SCANNER_DATA, param, (object o) =>
            {
                JObject response = (JObject)o;
                ObservableCollection<ScannersDetailModel> rows = new ObservableCollection<ScannersDetailModel>();
                if (!"SUCCESS".Equals(response["status"]?.ToString()) || !(response["data"] is JArray))
                {
                    ScannerDataHandler?.Invoke(rows, response["message"]?.ToString());
                    return;
                }
                foreach (JToken scrip in (JArray)response["data"])
                {
                    string description = scrip["description"]?.ToString() ?? "";
                    double change = (double)scrip["change"];
                    rows.Add(new ScannersDetailModel
                    {
                        tSymbol = scrip["symbol"]?.ToString(),
                        typeOFScanner = scrip["scanner"]?.ToString(),
                        description = description,
                        threeline = description.Length > 0,
                        last = scrip["ltp"]?.ToString(),
                        change = scrip["change"]?.ToString(),
                        perChange = scrip["per_change"] + "%",
                        volume = scrip["volume"]?.ToString(),
                        lastTextColor = (Color)Application.Current.Resources[change < 0 ? "NegativeTrand" : "PositiveTrand"]
                    });
                }
                ScannerDataHandler?.Invoke(rows, "SUCCESS");
            });
        }
    }
}

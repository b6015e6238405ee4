using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// The scanner tiles: the default scanners the view adds, the user's custom scanners from the
    /// server, and both together (defaults first) for the ALL segment.
    /// </summary>
    public class ScannersViewModel : BaseViewModel
    {
        public event MakeUIEvent MakeUIHandler;
        public delegate void MakeUIEvent(List<string> scannerAry, Enum type);

        public event ScannerListenerEvent ScannerListenerHandler;
        public delegate void ScannerListenerEvent(ScannersDetailView scannerDetailView, List<string> defaultScannerAry, int index);

        public event ScannerPageNavigationEvent ScannerPageNavigationHandler;
        public delegate void ScannerPageNavigationEvent(ScannersDetailView scannerDetailView, CustomScannerModel model);

        public List<string> DefaultScannerAry { get; } = new List<string>();
        public List<string> DefaultScannerIcon { get; } = new List<string>();
        public List<string> CustomScannerAry { get; } = new List<string>();
        public List<string> CustomScannerIcon { get; } = new List<string>();
        public List<string> AllScannerAry { get; } = new List<string>();
        public List<string> AllScannerIcon { get; } = new List<string>();
        public ObservableCollection<CustomScannerModel> CustomScannerModelProperty { get; } = new ObservableCollection<CustomScannerModel>();
        public CustomScannerModel Bean { get; set; }

        /// <summary>
        /// Set once the custom scanners have been fetched, so an empty list means none.
        /// </summary>
        public bool IsExecute { get; private set; }
        public int SegCurrentIndex { get; private set; }

        public ICommand GetScannerCommand { private set; get; }
        public ICommand GetUpdateDataCommand { private set; get; }
        public ICommand GridTappedCommand { private set; get; }
        public ICommand OpenCustomScannerCommand { private set; get; }
        public ICommand LongPressValueCommand { private set; get; }

        public ScannersViewModel()
        {
            GetScannerCommand = new Command(GetScanners);
            GetUpdateDataCommand = new Command<int>(UpdateData);
            GridTappedCommand = new Command<int>(GridTapped);
            OpenCustomScannerCommand = new Command<int>(OpenCustomScanner);
            LongPressValueCommand = new Command<Dictionary<string, object>>(LongPressValue);
        }

        void GetScanners()
        {
            CustomActivityIndicatorManager.Show();
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["name"] = RestClient.Instance.LoginParameter.getUserId();
            NetworkManager.ProNorriVanPostRequest(ServerUrl.GET_USER_SCANNER, param, (object o) =>
            {
                JObject response = (JObject)o;
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomScannerModelProperty.Clear();
                    CustomScannerAry.Clear();
                    CustomScannerIcon.Clear();
                    if ("SUCCESS".Equals(response["status"]?.ToString()) && response["data"] is JArray)
                    {
                        foreach (JToken scanner in (JArray)response["data"])
                        {
                            CustomScannerModel model = scanner.ToObject<CustomScannerModel>();
                            CustomScannerModelProperty.Add(model);
                            CustomScannerAry.Add(model.name);
                            CustomScannerIcon.Add(FontIcon.ROUND);
                        }
                    }
                    else
                    {
                        Utility.MakeToast(response["message"]?.ToString());
                    }
                    AllScannerAry.Clear();
                    AllScannerAry.AddRange(DefaultScannerAry);
                    AllScannerAry.AddRange(CustomScannerAry);
                    AllScannerIcon.Clear();
                    AllScannerIcon.AddRange(DefaultScannerIcon);
                    AllScannerIcon.AddRange(CustomScannerIcon);
                    IsExecute = true;
                    UpdateData(SegCurrentIndex);
                });
            });
        }

        /// <summary>
        /// Segments in order: ALL, DEFAULT, CUSTOM.
        /// </summary>
        void UpdateData(int segmentIndex)
        {
            SegCurrentIndex = segmentIndex;
            if (segmentIndex == 1)
            {
                MakeUIHandler?.Invoke(DefaultScannerAry, ScannerType.Default);
            }
            else if (segmentIndex == 2)
            {
                MakeUIHandler?.Invoke(CustomScannerAry, ScannerType.Custom);
            }
            else
            {
                MakeUIHandler?.Invoke(AllScannerAry, ScannerType.All);
            }
        }

        /// <summary>
        /// A tile of the ALL or DEFAULT segment; in ALL the custom scanners follow the defaults.
        /// </summary>
        void GridTapped(int index)
        {
            if (index >= DefaultScannerAry.Count)
            {
                OpenCustomScanner(index - DefaultScannerAry.Count);
                return;
            }
            ScannerListenerHandler?.Invoke(new ScannersDetailView(DefaultScannerAry[index]), DefaultScannerAry, index);
        }

        void OpenCustomScanner(int index)
        {
            CustomScannerModel model = CustomScannerModelProperty[index];
            ScannerPageNavigationHandler?.Invoke(new ScannersDetailView(model.name, model.conditions), model);
        }

        /// <summary>
        /// Value is the tile's index in the shown segment. A press opens the tile; a long press on a
        /// custom scanner deletes it.
        /// </summary>
        void LongPressValue(Dictionary<string, object> passDict)
        {
            int index = int.Parse(passDict["Value"].ToString());
            if ("Press".Equals(passDict["Flag"]))
            {
                if (SegCurrentIndex == 2)
                {
                    OpenCustomScanner(index);
                }
                else
                {
                    GridTapped(index);
                }
                return;
            }
            int customIndex = SegCurrentIndex == 2 ? index : index - DefaultScannerAry.Count;
            if (SegCurrentIndex == 1 || customIndex < 0)
            {
                return;
            }
            CustomScannerModel model = CustomScannerModelProperty[customIndex];
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["id"] = model.id;
            param["name"] = RestClient.Instance.LoginParameter.getUserId();
            NetworkManager.ProNorriVanPostRequest(ServerUrl.DELETE_USER_SCANNER, param, (object o) =>
            {
                JObject response = (JObject)o;
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!"SUCCESS".Equals(response["status"]?.ToString()))
                    {
                        Utility.MakeToast(response["message"]?.ToString());
                        return;
                    }
                    int at = CustomScannerModelProperty.IndexOf(model);
                    CustomScannerModelProperty.RemoveAt(at);
                    CustomScannerAry.RemoveAt(at);
                    CustomScannerIcon.RemoveAt(at);
                    AllScannerAry.RemoveAt(DefaultScannerAry.Count + at);
                    AllScannerIcon.RemoveAt(DefaultScannerAry.Count + at);
                    UpdateData(SegCurrentIndex);
                });
            });
        }
    }
}

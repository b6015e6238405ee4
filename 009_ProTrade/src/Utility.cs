/*
 * Static helpers used across the app's screens. A watchlist add goes through AddToMultiWatchList,
 * which parks the caller's callback in a static field; AddMultiScripCallback and
 * InsetMultiIntoWatchList later invoke that callback and clear it, so only one add is tracked at a
 * time. Session expiry and logout both run UnsubscribeWS first, which shuts down feeds, user
 * parameters and the cached order tables, and then reset the UI to a login page on the main
 * thread. PrepareOrderData must run after user parameters are loaded, because it fills the
 * segment, exchange and product dictionaries that the lookups below copy from and ClearOrderData
 * empties. Bundled JSON config is read from embedded resources through ReadFile each time a lookup
 * needs it.
 */
using ProTrade;
using Plugin.Messaging;
using System;
using System.Collections.Generic;
using System.Text;
using Rg.Plugins.Popup.Services;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using Point = Xamarin.Forms.Point;
using Xamarin.Forms.PlatformConfiguration;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection.Emit;
using static ProTrade.Dependency;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public static class Utility
    {

        /// <summary>
        /// Callback for the watchlist add in flight. Each AddToMultiWatchList call replaces it, and
        /// it is set to null once a result is delivered. After a network failure it is kept, so the
        /// retry can pass it on.
        /// </summary>
        private static Action<int, string> AddToWatchListCallback;
        /// <summary>
        /// Selects the parse and output patterns used by FormatDateTime. Values without a case
        /// there leave the text unchanged.
        /// </summary>
        public enum DateType { DATE, DATETIME, ORDERDATE, DATETIMEWITHOUTSECOND, PORTFOLIODATE, RESEARCHDATE, SSBOETODATE, DATETIMEWITHAMPM, CORPACTIONDATE, EXCHANGEDATE, YEAR , GTDDATE, GENERALDATE , BACKOFFICEDATE};
        public enum LimitType {ALL,CASH,FO,COM,CUR };
        public enum PositionType { DAY, NET};
        public enum GraphType { OHLC, Line, Area, CandleStick }
        public enum MarketStatus { OPEN, CLOSE, UNKNOWN};
        /// <summary>
        /// Case-insensitive alternation of the three-letter month abbreviations, spliced into both
        /// symbol regexes below. The inline (?i) applies from where it stands to the end of the
        /// group that encloses it.
        /// </summary>
        private static string MonthRegex = @"((?i)JAN|FEB|MAR|APR|MAY|JUN|JUL|AUG|SEP|OCT|NOV|DEC)";
        /// <summary>
        /// Maps the single-character month codes captured by the last SpreadRegex alternative to
        /// abbreviations: digits 1 to 9 for the first nine months, and O, N and D for the last
        /// three. Keys are uppercase only.
        /// </summary>
        private static Dictionary<string, string> MonthDict = new Dictionary<string, string>() { { "1", "JAN" }, { "2", "FEB" }, { "3", "MAR" }, { "4", "APR" }, { "5", "MAY" }, { "6", "JUN" }, { "7", "JUL" }, { "8", "AUG" }, { "9", "SEP" }, { "O", "OCT" }, { "N", "NOV" }, { "D", "DEC" } };
        /// <summary>
        /// Five alternatives, tried left to right, each anchored at both ends with a lazy symbol
        /// prefix; ExtractCompanyNameFromSymbol checks which outer group captured.
        /// "ABC24JAN24FEBFUT" fails the first alternative, which needs a two-digit year before FUT,
        /// and matches spreadfut with symbol ABC, year 24, month JAN, year2 24 and month2 FEB. Some
        /// group names repeat across alternatives, which .NET allows; only the alternative that
        /// matched fills them.
        /// </summary>
        private static System.Text.RegularExpressions.Regex SpreadRegex = new System.Text.RegularExpressions.Regex(@"(?<spreadfutt2>(^(?<spreadfutsymbolt2>.+?)(?<spreadfutdatet2>\d{2})(?<spreadfutmontht2>" + MonthRegex + @")(?<spreadfutyeart2>\d{2})(?<spreadfutdatet22>\d{2})(?<spreadfutmontht22>" + MonthRegex + @")(?<spreadfutyeart22>\d{2})(?<spreadfuttypet2>FUT)$))|(?<spreadfut>(^(?<spreadfutsymbol>.+?)(?<spreadfutyear>\d{2})(?<spreadfutmonth>" + MonthRegex + @")(?<spreadfutyear2>\d{2})(?<spreadfutmonth2>" + MonthRegex + @")(?<spreadfuttype>FUT)$))|(?<spreadfutt3>(^(?<spreadfutsymbolt3>.+?)(?<spreadmontht3>" + MonthRegex + @")(?<spreadyeart3>\d{2})(?<spreadmontht22>" + MonthRegex + @")(?<spreadyeart23>\d{2})(?<spreadtypet3>FUT)$))|(?<spreadfutt4>(^(?<spreadfutsymbolt4>.+?)(?<spreadmontht4>" + MonthRegex + @")(?<spreadmontht42>" + MonthRegex + @")(?<spreadyeart4>\d{4})$))|(?<spreadfutt5>(^(?<spreadfutsymbolt5>.+?)(?<spreadmontht>\d{1}|((?i)O|N|D))(?<spreadmontht2>\d{1}|((?i)O|N|D))(?<spreadyeart4>\d{2})(?<spreadfuttype>S)$))");
        /// <summary>
        /// Matches an option on a future: symbol, two-digit day, month, two-digit year, CE or PE, a
        /// strike with optional decimals, one uppercase letter, then the future's month and
        /// two-digit year. "ABC25JAN24CE100.5FFEB24" yields symbol ABC, strike 100.5 and future
        /// month FEB with year 24.
        /// </summary>
        private static System.Text.RegularExpressions.Regex OptionTypeRegex = new System.Text.RegularExpressions.Regex(@"(?<option2>(^(?<optionsymbol2>.+?)(?<optiondate2>\d{2})(?<optionmonth2>" + MonthRegex + @")(?<optionyear2>\d{2})(?<optiontype2>CE|PE)(?<optionstrikeprice2>\d+(\.\d+)?)(?<optfut2>[A-Z]{1})(?<optfutmonth2>" + MonthRegex + @")(?<optfutyear2>\d{2})$))");
        /// <summary>
        /// Short labels for order statuses, looked up by exact, case-sensitive status text in
        /// GetClippedInstrumentStatus. Statuses not listed are shown as they are.
        /// </summary>
        public static Dictionary<string, string> CustomStatusDict = new Dictionary<string, string>() { { "OPEN", "OPEN" }, { "COMPLETE", "COMP" }, { "PENDING", "PEND" }, { "CANCELLED", "CANC" }, { "REJECTED", "REJC" }, { "TRIGGER PENDING", "TRIG PEND" }, { "VALIDATION PENDING", "VALD PEND" }, { "OPEN PENDING", "OPEN PEND" }, { "MODIFY PENDING", "MDFY PEND" }, { "CANCEL PENDING", "CANC PEND" }, {"CANCELLED AFTER MARKET ORDER","CANC AMO" },{ "PUT ORDER REQ RECEIVED","REQ RCVD"} };
        /// <summary>
        /// Maps raw login error text to messages for the user. Keys must match exactly, including
        /// case and trailing punctuation, because the dictionary uses the default string comparer.
        /// </summary>
        public static Dictionary<string, string> QuickLoginResponseDict = new Dictionary<string, string> { { "Error occurred : User Blocked User Is Blocked", "Login failed, password has been locked. In case of assistance, please click on the Unlock Password link." }, { "uid details is not available.", "Uid details is not available." }, { "Not able to retrieve quickLogin", "Invalid Credentials, Please enter valid Credentials. In case of assistance, please click on the forgot password link." }, { "Not able to Retrieve DefaultLogin", "Invalid Credentials, Please enter valid Credentials. In case of assistance, please click on the forgot password link." }, { "Not able to Retrieve LoginMode", "Not able to retrieve LoginMode." }, { "error occurred", "Error occurred." }, { "Not able to Retrieve OM Session Token", "Not able to retrieve OM Session Token." }, { "Session Expired", "Session Expired due to idle time out, kindly re-login" }, { "Not able to set LotWeight", "Invalid Credentials, Please enter valid Credentials. In case of assistance, please click on the forgot password link." }, { "Not able to retrieve AccountInfo", "Not able to retrieve Account information." }, { "Not able to retrieve AccountInfoService", "Not able to retrieve AccoutntInfo service." }, { "Not able to Retrieve UnblockUser", "Not able to retrieve UnblockUser." }, { "Session Expiry", "Session Expired due to idle time out, kindly re-login." } };
        /// <summary>
        /// Name of the list targeted by the latest add. AddToMultiWatchList sets it, and the
        /// success toast reads it after the asynchronous reply.
        /// </summary>
        public static string WatchlistName = "";
        public static bool HasNotch { get; set; }

        public static void MakeToast(string message)
        {
            DependencyService.Get<IDeviceToast>().ShowToast(message);
        }

        public static int screenWidth, screenWidthPX;
        /// <summary>
        /// True only when the platform service reports Reachable. Any other status counts as
        /// offline.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            if (DependencyService.Get<IDeviceInternet>().getReachability() == InternetReachabilityStatus.Reachable)
                return true;
            return false;
        }

        /// <summary>
        /// Loads the assembly by name and creates the type through its public parameterless
        /// constructor. An unknown type name makes GetType return null, and
        /// Activator.CreateInstance then throws ArgumentNullException; an unknown assembly makes
        /// Assembly.Load throw.
        /// </summary>
        public static object GetClassInstance(string namespaceName, string assemblyName, string className)
        {
            string fullyQualifiedTypeName = namespaceName + "." + className;
            var assemblyToLookIn = new AssemblyName(assemblyName);
            Assembly asm = Assembly.Load(assemblyToLookIn);
            return Activator.CreateInstance(asm.GetType(fullyQualifiedTypeName));
        }

        /// <summary>
        /// Deep copy by a Newtonsoft.Json round trip, so only members the serializer writes
        /// survive, and a type that cannot be rebuilt throws. A null source returns default(T)
        /// without serializing.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            if (ReferenceEquals(source, null))
            {
                return default(T);
            }
            var ser = Newtonsoft.Json.JsonConvert.SerializeObject(source);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(ser);
        }

        /// <summary>
        /// Reads a resource embedded in the assembly that holds ServerUrl. The resource name is
        /// GetResourcePath() followed by the file name, such as "Config.ExchangeConverter.json".
        /// GetManifestResourceStream returns null for an unknown name, and the StreamReader
        /// constructor then throws.
        /// </summary>
        public static string ReadFile(string fileName)
        {
            var assembly = typeof(ServerUrl).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream(Dependency.GetResourcePath() + fileName);
            string text = "";

            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            return text;
        }

        public static double? ParseDouble(string val)
        {
            double? n = null;
            try
            {
                n = Convert.ToDouble(val);
            }
            catch (System.Exception) { }
            return n;
        }

        public static long? ParseLong(string val)
        {
            long? n = null;
            try
            {
                n = Convert.ToInt64(val);
            }
            catch (System.Exception) { }
            return n;
        }

        public static int? ParseInt(string val)
        {
            int? n = null;
            try
            {
                n = Convert.ToInt32(val);
            }
            catch (System.Exception) { }
            return n;
        }

        /// <summary>
        /// Returns false for blank text, or when the Uri constructor or Device.OpenUri throws,
        /// after logging the message. True means the open request reached the platform.
        /// </summary>
        public static bool OpenURL(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                try
                {
                    Device.OpenUri(new Uri(url));
                    return true;
                }
                catch (Exception e)
                {
                    Log.print("Error: " + e.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Wraps one scrip in a list and hands it to AddToMultiWatchList, so single and multiple
        /// adds share one callback field and one completion path.
        /// </summary>
        public static void AddToWatchList(ScripModel scripModel, Action<int, string> AddToWatchListCallback, string WatchListName = null)
        {
            List<ScripModel> scriptModelList = new List<ScripModel>();
            scriptModelList.Add(scripModel);
            Utility.AddToMultiWatchList(scriptModelList, AddToWatchListCallback, WatchListName);
        }

        private static void AddScripCallback(ScripModel scriptModel, int code, string message)
        {
            if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                CustomAlert alert = new CustomAlert();
                alert.CloseWhenBackgroundIsClicked = true;
                alert.ShowAlertNoInternet((CustomAlertButtonType obj) =>
                {
                    Utility.AddToWatchList(scriptModel, Utility.AddToWatchListCallback);
                }, code, message, false);
                return;
            }
            else if (code == 1)
            {
                if (message.Equals("OK"))
                {
                    InsetIntoWatchList(scriptModel, code, message);
                }
                else if(AddToWatchListCallback != null)
                {
                    AddToWatchListCallback.Invoke(code, message);
                }
            }
            else
            {
                if (AddToWatchListCallback != null)
                {
                    AddToWatchListCallback.Invoke(code, message);
                }
            }
            AddToWatchListCallback = null;
        }

        /// <summary>
        /// Lets the user pick the target list in a popup. The popup receives the scrip and the
        /// callback and is pushed without awaiting.
        /// </summary>
        public static void OpenWatchListSelection(ScripModel scripModel, Action<int, string> callback)
        {
            WatchlistSelectionPopup watchlistSelectionPopup = new WatchlistSelectionPopup(null);
            watchlistSelectionPopup.ScripModel = scripModel;
            watchlistSelectionPopup.AddToWatchListCallback = callback;
            PopupNavigation.PushAsync(watchlistSelectionPopup);
        }

        private static void InsetIntoWatchList(ScripModel scriptModel, int code, string message) 
        {
            RestClient.Instance.GetWatchListService().getWatchListArray().Add(scriptModel);
            if (AddToWatchListCallback != null)
            {
                AddToWatchListCallback.Invoke(code, message);
            }
            AddToWatchListCallback = null;
            MakeToast(L10n.Localize("WATCHLIST_ADDED_SUCCESSFULLY", ""));
        }

        /// <summary>
        /// Stores the callback before sending the request, so the completion handler can find it.
        /// When no list name is given, the user parameter "dmw" supplies it, and "Marketwatch" is
        /// used when that parameter is empty.
        /// </summary>
        public static void AddToMultiWatchList(List<ScripModel> scripModelList, Action<int, string> AddToWatchListCallback, string WatchListName = null)
        { 
            Utility.AddToWatchListCallback = AddToWatchListCallback;
            if (WatchListName == null)
            {
                WatchListName = RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString();
                if (WatchListName == null || WatchListName.Equals(""))
                {
                    WatchListName = "Marketwatch";
                }
            }
            // Kept in a static because the success toast is built after the asynchronous reply and
            // must name the list.
            WatchlistName = WatchListName;

            RestClient.Instance.GetWatchListService().AddMultiScripToMarketWatch(WatchListName, scripModelList, Utility.AddMultiScripCallback);
        }

        /// <summary>
        /// Completion handler for the service call. No internet or a server issue shows a retry
        /// alert and returns early, leaving the stored callback in place so the retry can pass it
        /// on; the retry sends the same scrips and resolves the list name again. Code 1 with
        /// message "OK" means success and updates the local list. Every other outcome hands the
        /// code and message to the caller's callback.
        /// </summary>
        private static void AddMultiScripCallback(List<ScripModel> scriptModelList, int code, string message)
        {
            if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                CustomAlert alert = new CustomAlert();
                alert.CloseWhenBackgroundIsClicked = true;
                alert.ShowAlertNoInternet((CustomAlertButtonType obj) =>
                {
                    Utility.AddToMultiWatchList(scriptModelList, Utility.AddToWatchListCallback);
                }, code, message, false);
                return;
            }
            else if (code == 1)
            {
                if (message.Equals("OK"))
                {
                    InsetMultiIntoWatchList(scriptModelList, code, message);
                }
                else if(AddToWatchListCallback != null)
                {
                    AddToWatchListCallback.Invoke(code, message);
                }
            }
            else
            {
                if (AddToWatchListCallback != null)
                {
                    AddToWatchListCallback.Invoke(code, message);
                }
            }
            // Cleared after every outcome except the retry, so a later reply cannot reach an old
            // caller.
            AddToWatchListCallback = null;
        }

        /// <summary>
        /// Adds the scrips to the in-memory watchlist held by the watch list service before
        /// notifying the caller, so the caller already sees the updated list. The toast chooses
        /// singular or plural by list size: one scrip gives "Scrip is " followed by the localized
        /// text and the quoted list name.
        /// </summary>
        private static void InsetMultiIntoWatchList(List<ScripModel> scriptModelList, int code, string message)
        {
            foreach (ScripModel scriptModel in scriptModelList)
            {
                RestClient.Instance.GetWatchListService().getWatchListArray().Add(scriptModel);
            }
            if (AddToWatchListCallback != null)
            {
                AddToWatchListCallback.Invoke(code, message);
            }
            AddToWatchListCallback = null;
            MakeToast((scriptModelList.Count > 1 ? "Scrips are " : "Scrip is ") + L10n.Localize("ADDED_SUCCESSFULLY_IN_WATCHLIST", "") +" \""+ WatchlistName +"\"" );
        }

        /// <summary>
        /// Writes text to a file in the Personal special folder, replacing any existing content.
        /// ReadEnvironmentFile and IsFileExists resolve the same folder, so all three agree on
        /// where a file name lives.
        /// </summary>
        public static void CreateFile(string filename, string text)
        {
            var libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var pathToFile = Path.Combine(libraryPath, filename);
            File.WriteAllText(pathToFile, text);
        }

        public static string ReadEnvironmentFile(string filename)
        {
            var libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var pathToFile = Path.Combine(libraryPath, filename);
            return File.ReadAllText(pathToFile);
        }

        public static bool IsFileExists(string filename)
        {
            var libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var pathToFile = Path.Combine(libraryPath, filename);
            return File.Exists(pathToFile);
        }
        /// <summary>
        /// Abbreviates a volume by its order of magnitude, the floor of log10 of its absolute
        /// value. 12345 gives 4 and so "12.345k"; 2500000 gives 6 and so "2.5M". The sign is kept,
        /// and magnitudes below 1 return "0" before the switch is reached. Parsing uses the current
        /// culture, and Convert throws on non-numeric text.
        /// </summary>
        public static string VolumeToK(string vol)
        {
            double volume = Convert.ToDouble(vol);
            double logVal = Math.Log10(Math.Abs(volume));
            string alphaVol;
            if (Math.Abs(volume) < 1)
            {
                return "0";
            }
            else
            {
                switch ((int)Math.Floor(logVal))
                {
                    case 0:
                    case 1:
                    case 2:
                        alphaVol = volume.ToString();
                        break;
                    case 3:
                    case 4:
                    case 5:
                        alphaVol = (volume / 1000) + "k";
                        break;
                    case 6:
                    case 7:
                    case 8:
                        alphaVol = (volume / 1000000).ToString() + "M";
                        break;
                    case 9:
                    case 10:
                    case 11:
                        alphaVol = (volume / 1000000000).ToString() + "B";
                        break;
                    case 12:
                    case 13:
                    case 14:
                        alphaVol = (volume / 1000000000000).ToString() + "T";
                        break;
                    case 15:
                    case 16:
                    case 17:
                    // Magnitudes from 10^15 up, including anything beyond the listed cases, all
                    // use the Q suffix.
                    default:
                        alphaVol = (volume / 1000000000000000.0).ToString() + "Q";
                        break;

                }

            }
            return alphaVol;

        }

        /// <summary>
        /// Checks that a price lies on the tick grid by scaling it to whole units. 100.05 with
        /// multiplier 1 and 2 decimals becomes 10005, which a tick of 5 divides but a tick of 10
        /// does not. The tick is converted to a whole number first. Any exception returns true,
        /// including the divide-by-zero from a tick that rounds to 0.
        /// </summary>
        public static bool PriceValidation(double num, double tk, int mul, int dp)
        {
            //convert num to tick size 
            try
            {
                double q = num * mul * Math.Pow(10, dp);
                // Rounding absorbs floating-point error from the scaling; 100.05 * 100 is not
                // exactly 10005 as a double.
                q = Math.Round(q);
                if (Convert.ToInt64(q) % Convert.ToInt64(tk) != 0)
                {
                    return false;
                }
                return true;
            }catch(System.Exception e)
            {
                return true;
            }
        }

        /// <summary>
        /// Reverses the scaling in PriceValidation: a tick of 5 with multiplier 1 and 2 decimals
        /// displays as 0.05.
        /// </summary>
        public static double TickSizeToDisplay(double tk, int mul, int dp)
        {
            return tk / (mul * Math.Pow(10, dp));
        }

        /// <summary>
        /// Shuts down feeds and session state synchronously, then queues the UI reset on the main
        /// thread. The expiry flag is set without waiting for the queued work. Popups are cleared
        /// inside a try, so a failure there still lets the login page replace the main page.
        /// </summary>
        public static void SessionExpired()
        {
            UnsubscribeWS();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CustomActivityIndicatorManager.Hide(true);
                    await PopupNavigation.PopAllAsync();
                }
                catch (System.Exception e)
                {
                    Log.print(e.ToString());
                }

                // Pops one modal page, and only when the modal stack has entries.
                if (MainPage.ProTradeNavigation != null && MainPage.ProTradeNavigation.Navigation.ModalStack.Count > 0)
                {
                    await MainPage.ProTradeNavigation.Navigation.PopModalAsync();
                }
                // Replacing the main page drops the old navigation stack. The stored default login
                // data and the VSItemId and VSSectionId entries are then overwritten with empty
                // strings.
                Application.Current.MainPage = GetNavigationPage(new LoginPage());
                MakeToast("Session Expired, Please Re-login");
                IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
                prefs.GetInstance().SaveData(Keys.DefaultLoginData, string.Empty);
                prefs.GetInstance().SaveData(Keys.VSItemId, string.Empty);
                prefs.GetInstance().SaveData(Keys.VSSectionId, string.Empty);

            });
            HttpClientRest.isSessionExpire = true;
        }

        /// <summary>
        /// Same teardown and reset as SessionExpired, but without the toast or the expiry flag.
        /// Popups are popped only when the popup stack has entries.
        /// </summary>
        public static void Logout()
        {
            UnsubscribeWS();
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (PopupNavigation.PopupStack.Count > 0)
                {
                    await PopupNavigation.PopAllAsync();
                }
                if (MainPage.ProTradeNavigation != null && MainPage.ProTradeNavigation.Navigation.ModalStack.Count > 0)
                {
                    await MainPage.ProTradeNavigation.Navigation.PopModalAsync();
                }
                Application.Current.MainPage = GetNavigationPage(new LoginPage());
                IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
                prefs.GetInstance().SaveData(Keys.DefaultLoginData, string.Empty);
                prefs.GetInstance().SaveData(Keys.VSItemId, string.Empty);
                prefs.GetInstance().SaveData(Keys.VSSectionId, string.Empty);
            });
        }

        /// <summary>
        /// Unsubscribes the depth, scrip, index and order streams before closing the socket. It
        /// then clears login and user parameters and the order lookup tables, and disconnects the
        /// client last. Afterwards the segment and product lookups return empty results until
        /// PrepareOrderData runs again.
        /// </summary>
        public static void UnsubscribeWS()
        {
            RestClient.Instance.ZenberixFeeder.UnsubscribeScripDepth();
            RestClient.Instance.ZenberixFeeder.UnsubscribeScrip();
            RestClient.Instance.ZenberixFeeder.UnsubscribeIndex();
            RestClient.Instance.ZenberixFeeder.UnsubscribeOrder();
            RestClient.Instance.ZenberixFeeder.DisconnectWS();
            RestClient.Instance.LoginParameter.ClearLoginParameter();
            RestClient.Instance.UserParameter.ClearUserParameter();
  
            Utility.ClearOrderData();
            RestClient.Instance.Disconnect();
        }

        /// <summary>
        /// Colors come from application resources, so the keys Primary, PositiveTrand,
        /// NegativeTrand and Light_Secondary_Text must exist. Unknown statuses get Primary, the
        /// same as OPEN.
        /// </summary>
        public static Color GetStatusColor(string statusString)
        {
            switch (statusString)
            {
                case "OPEN":
                    return (Color)Application.Current.Resources["Primary"];
                case "COMPLETE":
                    return (Color)Application.Current.Resources["PositiveTrand"];
                case "REJECTED":
                    return (Color)Application.Current.Resources["NegativeTrand"];
                case "CANCELLED":
                case "CANCELLED AFTER MARKET ORDER":
                    return (Color)Application.Current.Resources["Light_Secondary_Text"];
                default:
                    return (Color)Application.Current.Resources["Primary"];
            }
        }

        /// <summary>
        /// Each DateType names an input pattern and an output pattern. The fixed patterns are
        /// parsed with invariant culture; the other types go through Convert.ToDateTime with the
        /// current culture. Any exception, and any type without a case, returns the input text
        /// unchanged.
        /// </summary>
        public static string FormatDateTime(string date, DateType type)
        {
            try
            {
                switch (type)
                {
                    case DateType.DATETIME:
                        // Turns dd/MM/yyyy HH:mm:ss into dd-MMM-yyyy HH:mm:ss. ToString has no
                        // culture argument, so the month name comes from the current culture.
                        var inputDate = DateTime.ParseExact(date, "dd/MM/yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                        return inputDate.ToString("dd-MMM-yyyy HH:mm:ss");

                    case DateType.DATE:
                        var date_ = DateTime.ParseExact(date, "dd/MM/yyyy", DateTimeFormatInfo.InvariantInfo);
                        return date_.ToString("dd-MMM-yyyy");

                    case DateType.GTDDATE:
                        // Input is month first and output day first with dashes. ORDERDATE goes
                        // from dd-MM-yyyy to MM/dd/yyyy; its slashes are quoted so the culture's
                        // date separator is not substituted.
                        var gtddate_ = DateTime.ParseExact(date, "MM/dd/yyyy", DateTimeFormatInfo.InvariantInfo);
                        return gtddate_.ToString("dd-MM-yyyy");

                    case DateType.ORDERDATE:
                        var orderdate = DateTime.ParseExact(date, "dd-MM-yyyy", DateTimeFormatInfo.InvariantInfo);
                        return orderdate.ToString("MM'/'dd'/'yyyy");

                    case DateType.RESEARCHDATE:
                        var researchDate = DateTime.ParseExact(date, "yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                        return researchDate.ToString("dd-MMM-yyyy");

                    case DateType.BACKOFFICEDATE:
                        var backofficeDate = DateTime.ParseExact(date, "yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                        return backofficeDate.ToString("dd/MM/yyyy");

                    case DateType.DATETIMEWITHAMPM:
                        // The Convert.ToDateTime cases accept any text the current culture can
                        // parse, and their output month names also follow that culture.
                        var dateTime = Convert.ToDateTime(date);
                        return String.Format("{0:dd MMM, yyyy}", dateTime);
                    case DateType.DATETIMEWITHOUTSECOND:
                        var dateAndTime = Convert.ToDateTime(date);
                        return String.Format("{0:dd-MMM-yyyy HH:mm}", dateAndTime);
                    case DateType.PORTFOLIODATE:
                        var portfolioDate = Convert.ToDateTime(date);
                        return String.Format("{0:dd MMM, yyyy}", portfolioDate);
                    case DateType.SSBOETODATE:
                        var ssboeToDDate = Convert.ToDateTime(date);
                        return String.Format("{0:dd MMM yy}", ssboeToDDate);
                    case DateType.CORPACTIONDATE:
                        var corpActionDate = Convert.ToDateTime(date);
                        return String.Format("{0:dd MMM yyyy}", corpActionDate);
                    case DateType.EXCHANGEDATE:
                        var exchangeDate = Convert.ToDateTime(date);
                        return String.Format("{0:MMM dd yyyy HH:mm:ss}", exchangeDate);

                    case DateType.YEAR:
                        // Shortens a four-digit year to its last two digits.
                        // ExtractCompanyNameFromSymbol uses this for one spread pattern.
                        var year = DateTime.ParseExact(date, "yyyy", DateTimeFormatInfo.InvariantInfo);
                        return year.ToString("yy");

                    case DateType.GENERALDATE:
                        var genDate = Convert.ToDateTime(date);
                        return String.Format("{0:dd MMM, yyyy}", genDate);
                }
                return date;
            }
            catch (Exception e)
            {
                return date;
            }
        }

        /// <summary>
        /// Splits on every dash, treats the last piece as the exchange and rejoins the rest with
        /// dashes: "ABC-XYZ-EX" gives ("ABC-XYZ", "EX"). Text without a dash gives an empty scrip
        /// name and the whole text as the exchange. Null text throws.
        /// </summary>
        public static (string scripName, string exchange) GetScripNExchange(string str)
        {
            string[] strArray = str.Split('-');
            string exchange = strArray[strArray.Length - 1];
            string scripName = string.Empty;
            for (int i = 0; i < strArray.Length - 1; i++)
            {
                scripName += strArray[i] + (i == strArray.Length - 2 ? string.Empty : "-");
            }
            return (scripName, exchange);
        }

        /// <summary>
        /// Reads and parses the converter config on every call and returns the mapped value as
        /// text. An exchange with no key is returned as given. SegmentToExchange does the same
        /// lookup against its own config file.
        /// </summary>
        public static string ExchangeToSegment(string Exchange)
        {
            string configPath = "Config.ExchangeConverter.json";
            string jsonContent = Utility.ReadFile(configPath);
            Newtonsoft.Json.Linq.JObject jsonObj = Newtonsoft.Json.Linq.JObject.Parse(jsonContent);
            if (jsonObj[Exchange] != null)
            {
                return jsonObj[Exchange].ToString();
            }
            return Exchange;
        }

        public static string SegmentToExchange(string ExchangeSeg)
        {
            string configPath = "Config.ExchangeSegmentConverter.json";
            string jsonContent = Utility.ReadFile(configPath);
            Newtonsoft.Json.Linq.JObject jsonObj = Newtonsoft.Json.Linq.JObject.Parse(jsonContent);
            if (jsonObj[ExchangeSeg] != null)
            {
                return jsonObj[ExchangeSeg].ToString();
            }
            return ExchangeSeg;
        }

        /// <summary>
        /// Builds the limit segment choices: a localized ALL entry first, then each config value
        /// whose key also appears in the user's "exchDeatil" object, in config order. The user
        /// parameter must already be loaded; a missing or non-object value makes the inner loop
        /// throw.
        /// </summary>
        public static string[] GetLimitSegment()
        {
            string configPath = "Config.LimitConversion.json";
            string jsonContent = Utility.ReadFile(configPath);
            Newtonsoft.Json.Linq.JObject jsonObj = Newtonsoft.Json.Linq.JObject.Parse(jsonContent);
            Newtonsoft.Json.Linq.JObject userExchDetail = RestClient.Instance.UserParameter.GetUserParameter("exchDeatil") as Newtonsoft.Json.Linq.JObject;
            List<string> limitSegmentList = new List<string>();
            limitSegmentList.Add(L10n.Localize("ALL",""));
            foreach (Newtonsoft.Json.Linq.JProperty url in jsonObj.Properties())
            {
                foreach (Newtonsoft.Json.Linq.JProperty url1 in userExchDetail.Properties())
                {
                    if (url.Name.Equals(url1.Name))
                    {
                        limitSegmentList.Add(url.Value.ToString());
                        break;
                    }
                }

            }
            return limitSegmentList.ToArray();
        }

        /// <summary>
        /// Uppercases the text, splits it on single spaces and cases each word by rule. Listed
        /// minor words become lowercase, listed abbreviations stay uppercase, and other words get a
        /// capital first letter. "shares in the us" becomes "Shares in the US". Repeated spaces
        /// produce empty words, which stay empty.
        /// </summary>
        public static string ToTitleCase(this string s)
        {
            string upperCaseString = s.ToUpper();
            string[] strArr = upperCaseString.Split(' ');
            string[] strLower = { "ON", "IN", "AT", "OFF", "WITH", "TO", "AS", "BY", "THE", "A", "OTHER", "ANOTHER", "AND", "BUT", "ALSO", "ELSE", "FOR", "IF" };
            string[] strUpper = { "UK", "USA", "US", "BBC", "TV" };

            if (strUpper.Contains(strArr[0]))
            {
                strArr[0] = strArr[0].ToUpper();
            }
            else
            {
                strArr[0] = ToPascalCase(strArr[0]);
            }
            for (int i = 1; i < strArr.Length; i++)
            {
                if (strLower.Contains(strArr[i]))
                {
                    strArr[i] = strArr[i].ToLower();
                }
                else if (strUpper.Contains(strArr[i]))
                {
                    strArr[i] = strArr[i].ToUpper();
                }
                else
                {
                    strArr[i] = ToPascalCase(strArr[i]);
                }
            }
            return string.Join(" ", strArr);
        }

        /// <summary>
        /// "hELLO" gives "Hello". Null or empty text gives an empty string.
        /// </summary>
        public static string ToPascalCase(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            else
            {
                return s.Substring(0, 1).ToUpper() + s.Substring(1).ToLower();
            }

        }
        /// <summary>
        /// Wraps a page with the bar and background colors from resources. SessionExpired and
        /// Logout use it to rebuild the root around a login page.
        /// </summary>
        public static NavigationPage GetNavigationPage(Xamarin.Forms.Page page)
        {
            NavigationPage navigationPage = new NavigationPage(page);
            navigationPage.BarTextColor = (Color)Application.Current.Resources["BarTextColor"];
            navigationPage.BarBackgroundColor = (Color)Application.Current.Resources["BarBackgroundColor"];
            navigationPage.BackgroundColor = (Color)Application.Current.Resources["Accent"];
            return navigationPage;
        }

        /// <summary>
        /// Looks up a color resource by key and formats it as #RRGGBB, dropping alpha. Each channel
        /// is scaled from the 0 to 1 range up to 0 to 255 and truncated.
        /// </summary>
        public static string ColorToHexCode(string ColorName)
        {
            var color = (Color)Application.Current.Resources[ColorName];
            int red = (int)(color.R * 255);
            int green = (int)(color.G * 255);
            int blue = (int)(color.B * 255);
            string hex = String.Format("#{0:X2}{1:X2}{2:X2}", red, green, blue);
            return hex;
        }

        /// <summary>
        /// Text that parses as a whole number is taken as seconds after the start of 1980, so 86400
        /// moves one day forward. The result goes through DateTime.ToString and back through
        /// FormatDateTime, so both steps use the current culture. The output is uppercased in the
        /// SSBOETODATE form dd MMM yy. Other non-empty text is formatted directly, and null or
        /// empty text returns an empty string.
        /// </summary>
        public static string ServerSSBOETODDateFormate(string time)
        {
            long timestamp = 0;
            bool isSeconds = Int64.TryParse(time, out timestamp);
            if (!isSeconds)
            {
                try
                {
                    if (time != null && !time.Equals(string.Empty))
                        return FormatDateTime(time, Utility.DateType.SSBOETODATE).ToUpper();
                    else
                        return string.Empty;
                }
                catch (Exception e)
                {
                    Log.Println(e.Message);
                    return string.Empty;
                }
            }

            TimeSpan time_span = TimeSpan.FromSeconds(timestamp);
            DateTime converted_date = new DateTime(1980, 1, 1, 0, 0, 0);
            converted_date = converted_date.Add(time_span);
            return FormatDateTime(converted_date.ToString(), Utility.DateType.SSBOETODATE).ToUpper();

        }

        /// <summary>
        /// Declared async void, so a failure in PopToRootAsync cannot be observed through a
        /// returned task.
        /// </summary>
        public static async void PopToLoginRoot(INavigation Navigation)
        {
            await Navigation.PopToRootAsync();

        }
        /// <summary>
        /// A null status makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public static string GetClippedInstrumentStatus(string status)
        {
            if (!CustomStatusDict.ContainsKey(status))
                return status;
            return CustomStatusDict[status];
        }

        /// <summary>
        /// Shortens an order time stamp given as dd-MMM-yyyy HH:mm:ss in invariant culture. A stamp
        /// from today shows only a 12-hour time with AM/PM; one from another year shows month, year
        /// and time. One from earlier this year is returned unchanged, as is unparsable text. The
        /// comparisons use DateTime.Now, so they follow the device clock and time zone.
        /// </summary>
        public static string GetRequiredDateTime(string datetime)
        {
            try
            {
                var date = DateTime.ParseExact(datetime, "dd-MMM-yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                string orderDate = date.ToString("dd-MMM-yyyy");
                date = DateTime.ParseExact(datetime, "dd-MMM-yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                string orderYear = date.ToString("yyyy");
                date = DateTime.Now;
                string currentDate = date.ToString("dd-MMM-yyyy");

                if (currentDate.Equals(orderDate))
                {
                    date = DateTime.ParseExact(datetime, "dd-MMM-yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                    return date.ToString("hh:mm:ss tt");
                }
                else if (!orderYear.Equals(DateTime.Now.Year.ToString()))
                {
                    date = DateTime.ParseExact(datetime, "dd-MMM-yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                    return date.ToString("MMM-yyyy hh:mm:ss tt");
                }
                return datetime;

            }
            catch (Exception e)
            {
                return datetime;
            }

        }

        /// <summary>
        /// Removes every page on the stack whose type name matches, except the top page; the loop
        /// bound leaves it out so the page on screen stays. The match uses ToString, which for a
        /// page returns its full type name unless the page overrides it.
        /// </summary>
        public static void removePreviousStockSearchPage(NavigationPage homeNavPage)
        {
            string sStockDetailLazyLoadPage = "ProTrade.StockDetailLazyLoadPage";
            int lastPageIndex = homeNavPage.Navigation.NavigationStack.Count;
            for (int i = lastPageIndex - 2; i >= 0; i--)
            {
                if (homeNavPage.Navigation.NavigationStack[i].ToString().Equals(sStockDetailLazyLoadPage))
                {
                    homeNavPage.Navigation.RemovePage(homeNavPage.Navigation.NavigationStack[i]);
                }
            }
        }
        /// <summary>
        /// Returns true when the user taps the first button, which DisplayAlert treats as accept,
        /// and false for the second.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> showAlert(Page page, String header, String message, String firstBtn, String secondBtn)
        {
            bool answer;
            var result = await page.DisplayAlert(header, message, firstBtn, secondBtn);
            answer = result;
            Log.print("Answer: " + answer);
            return answer;
        }

        /// <summary>
        /// Parses yyyy-MM-dd HH:mm:ss with the current culture's format info. It renders day, month
        /// name and year, then a bar, then the hour without a leading zero and the minutes. Text
        /// that does not match gives an empty string.
        /// </summary>
        public static string formatDate(string dateValue)
        {
            var format = "yyyy-MM-dd HH:mm:ss";
            DateTime dt;
            string date = "";
            Log.print(string.Format("Converting :: '{0}'", dateValue));
            if (DateTime.TryParseExact(dateValue, format, null, DateTimeStyles.None, out dt))
            {
                date = string.Format("{0:dd-MMM-yyyy | H:mm}", dt);
            }
            return date;
        }

        /// <summary>
        /// Unlike the string overload, adds alpha as the last pair, #RRGGBBAA: opaque red gives
        /// #FF0000FF. getHexColorValue produces the same format.
        /// </summary>
        public static string ColorToHexCode(Color ColorName)
        {
            string hex = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", (int)(ColorName.R * 255), (int)(ColorName.G * 255), (int)(ColorName.B * 255), (int)(ColorName.A * 255));
            return hex;
        }

        public static string ColorToHexCodeWithoutAlpha(Color ColorName)
        {
            string hex = string.Format("#{0:X2}{1:X2}{2:X2}", (int)(ColorName.R * 255), (int)(ColorName.G * 255), (int)(ColorName.B * 255));
            return hex;
        }

        /// <summary>
        /// Wraps a content fragment in a full HTML page styled with the theme's accent, primary
        /// text and primary colors and the given font size. An inline script runs after the body is
        /// in place. It rewrites Origin and origin tags so that a click calls showresult.
        /// </summary>
        public static string GetHTMLToDisplay(string font, string dataToDisplay)
        {
            string sAccent = ColorToHexCodeWithoutAlpha(UIConstants.Accent);
            string sPrimaryText = ColorToHexCodeWithoutAlpha(UIConstants.Primary_text);
            string sPrimary = ColorToHexCodeWithoutAlpha(UIConstants.Primary);

            string htmlString = "";
            htmlString += "<html>";
            htmlString += "<head>";
            htmlString += "<style type = 'text/css'>";
            htmlString += "body { line-space:1.0; white-space: pre-wrap; white-space: -moz-pre-wrap; white-space: -pre-wrap; white-space: -o-pre-wrap; word-wrap: break-word; font-family:Helvetica !important;font-size:" + font + " !important; background-color:" + sAccent + "; color: " + sPrimaryText + " ;margin: 4px;}";
            htmlString += "a:link {color: "+ sPrimary +" }";
            htmlString += "p {margin-bottom:7px; font-size:" + font + " !important; }";
            htmlString += "Origin {color: " + sPrimary + ";cursor: pointer;} origin {color: " + sPrimary + "; cursor: pointer;}";
            htmlString += "</style>";
            htmlString += "</head>";
            htmlString += "<body id =\"page\">";
            htmlString += dataToDisplay;
            htmlString += "<script type =\"text/javascript\">";
            htmlString += "var txt=document.getElementById(\"page\").innerHTML;";
            htmlString += "var pos = txt.replace(/<Origin/g, \"<Origin onclick ='showresult(this)'\");";
            htmlString += "pos = pos.replace(/<origin/g, \"<origin onclick ='showresult(this)'\");";
            //using RE to remove multipal linebreak with one and using space instead of <br/>
            htmlString += "pos = pos.replace(/\\n\\n/g, \"<br/>\");";
            // The double-newline replacement must run before this one; otherwise each pair would
            // become two spaces instead of a break.
            htmlString += "pos = pos.replace(/\\n/g, \" \");";
            htmlString += "document.getElementById(\"page\").innerHTML = pos;";
            // Forwards a click only when the element's href contains QuoteRef or StoryRef. The
            // payload is JSON with the element's inner HTML as value and the href as type. It is
            // passed to jsBridgeGraph.invokeAction, which the hosting web view must expose.
            htmlString += "function showresult(e){";
            htmlString += "    var val = String(e.getAttribute(\"href\"));";
            htmlString += "    var isquote = val.indexOf(\"QuoteRef\");";
            htmlString += "    var isstory = val.indexOf(\"StoryRef\");";
            htmlString += "    var data = e.innerHTML;";
            htmlString += "    var response = { 'value': e.innerHTML, 'type': val};";
            htmlString += "    if(isquote >= 0)";
            htmlString += "    {";
            htmlString += "        invokeActionListener(JSON.stringify(response));";
            htmlString += "    }";
            htmlString += "    if(isstory >= 0)";
            htmlString += "    {";
            htmlString += "        invokeActionListener(JSON.stringify(response));";
            htmlString += "    }";
            htmlString += "}";
            htmlString += "function invokeActionListener(data){ jsBridgeGraph.invokeAction(data); }";
            htmlString += "</script>";
            htmlString += "</body>";
            htmlString += "</html>";
            return htmlString;
        }
        /// <summary>
        /// Keeps ASCII letters, digits, dots and underscores and drops everything else, including
        /// spaces and non-ASCII letters: "a-b c.d" gives "abc.d".
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
        public static string getHexColorValue(Color color)
        {
            int red = (int)(color.R * 255);
            int green = (int)(color.G * 255);
            int blue = (int)(color.B * 255);
            int alpha = (int)(color.A * 255);
            string hex = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", red, green, blue, alpha);
            return hex;
        }
        /// <summary>
        /// Requests currency data with a callback that stores the reply in application properties.
        /// fetchCountry works the same way for the country list.
        /// </summary>
        public static void fetchCurrency()
        {
            NetworkManager.GetDataThirdParty(ServerUrl.GET_COUNTRY_CURRENCY_DATA,"", getCurrency);
         }

        /// <summary>
        /// The reply is cast to JObject on the main thread. A reply whose status is "ERROR" is
        /// replaced by a one-entry fallback mapping before saving; any other reply is saved as
        /// received.
        /// </summary>
        private static void getCurrency(object data)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                JObject json = (JObject)data;
                String status = "";
                if(json["status"] != null)
                {
                    status = json["status"].ToString();
                }

                if (!status.Equals("ERROR"))
                {
                    Application.Current.Properties[Constants.CURRENCY_COUNTRY] = data;
                    await Application.Current.SavePropertiesAsync();
                }
                else {
                    JObject j = JObject.Parse("{'IN':'hi-IN'}");
                    Application.Current.Properties[Constants.CURRENCY_COUNTRY] = j; 
                    await Application.Current.SavePropertiesAsync();
                }
            });
        }
        public static void fetchCountry()
        {
            NetworkManager.GetDataThirdParty(ServerUrl.GET_COUNTRY_DATA,"", getCountry);
        }
        /// <summary>
        /// Accepts the reply only when its runtime type, compared by full type name, is JArray. Any
        /// other result is replaced by a fallback list holding an "all" entry and one country
        /// before saving.
        /// </summary>
        private static void getCountry(object data)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (data.GetType().ToString().Equals("Newtonsoft.Json.Linq.JArray"))
                {
                    Application.Current.Properties[Constants.COUNTRY] = data;
                    await Application.Current.SavePropertiesAsync();
                }
                else
                {
                    JArray j = JArray.Parse("[{'code':'all','name':'All'},{'code':'IN','name':'India'}]");
                    Application.Current.Properties[Constants.COUNTRY] = j;
                    await Application.Current.SavePropertiesAsync();
                }
            });
        }
        /// <summary>
        /// Does nothing when the device cannot send email. The parts are joined into an HTML body
        /// between a fixed greeting and sign-off and inserted as given, without HTML escaping.
        /// </summary>
        public static void SendMail(string subject, string message, string title, string link, string appName)
        {
            var messenger = CrossMessaging.Current.EmailMessenger;
            if (messenger.CanSendEmail)
            {
                var email = new EmailMessageBuilder()
                  .Subject(subject)
                  .BodyAsHtml("Hi,<br/><br/>\n" + message + "<br/>\n" + title + "<br/>\n" + link + "<br/><br/>\nThanks & Regards<br/><br/>\n" + appName)
                  .Build();

                messenger.SendEmail(email);
            }
        }

        /// <summary>
        /// Multiplies by the density held in App: 10 dp at density 2.75 gives 27.5 pixels.
        /// </summary>
        public static double ConvertDpToPixels(double dp)
        {
            return dp * App.density;
        }

        /// <summary>
        /// Compares the installed version with the minimum and latest versions as System.Version
        /// values. Below the minimum, it shows an alert that ShouldHideAlert false keeps open, with
        /// only an update button label. Below the latest, and not skipped before, it shows an
        /// update-or-ignore alert; ignoring stores the latest version, so that prompt stays away
        /// until a different latest version arrives. Any exception, such as a version string
        /// Version cannot parse, ends the check with no prompt.
        /// </summary>
        public static void VersionCheck(string min_version, string letest_version)
        {
            bool isSkipped = false;
            IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
            string skippedversion = prefs.GetInstance().GetData(Keys.SkippedVersion);
            try
            {
                // The skip check is plain string equality, so "1.5" and "1.5.0" count as different
                // versions here.
                if (skippedversion != null && skippedversion.Equals(letest_version.ToString()))
                {
                    isSkipped = true;
                }

                // The device's version name is uppercased and the word VERSION removed before
                // parsing, so "Version 2.1" becomes " 2.1".
                Version appVersion = new Version(DependencyService.Get<IDeviceVersion>().VersionName.ToUpper().Replace("VERSION", ""));

                Version min_app_version = new Version(min_version);
                Version latest_app_version = new Version(letest_version);

                // A negative CompareTo result means the installed version is older: 1.2 against a
                // minimum of 1.3 triggers the forced prompt. Missing components compare lower, so
                // 1.2 is older than 1.2.0.
                int resultmin = appVersion.CompareTo(min_app_version);
                int resultlatest = appVersion.CompareTo(latest_app_version);

                CustomAlert customAlert = new CustomAlert();
                string StoreName = "";
                string OpenLink = "";

                // On Android the link is a store page URL built from the package name. Other
                // platforms use the fixed link in Constants.
                if (Device.RuntimePlatform == "Android")
                {
                    StoreName = L10n.Localize("PLAY_STORE", "");
                    OpenLink = "https://play.google.com/store/apps/details?id=" + DependencyService.Get<IDeviceVersion>().PackageName;
                }
                else
                {
                    StoreName = L10n.Localize("APP_STORE","");
                    OpenLink = Constants.AppStoreLink;
                }

                if (resultmin < 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        customAlert.ShouldHideAlert = false;
                        customAlert.ShowAlert(L10n.Localize("NEW_VERSION_AVAILABLE", "") + StoreName, (CustomAlertButtonType obj) =>
                        {
                            if (obj.Equals(CustomAlertButtonType.PositiveButton))
                            {
                                Utility.OpenURL(OpenLink);
                            }
                        }, L10n.Localize("WARNING", ""), L10n.Localize("UPDATE_VERSION", ""));
                    });
                }
                else if (resultlatest < 0 && !isSkipped)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        customAlert.ShowAlert(L10n.Localize("UPDATE_AVAILABLE", ""), (CustomAlertButtonType obj) =>
                        {
                            if (obj.Equals(CustomAlertButtonType.PositiveButton))
                            {
                                Utility.OpenURL(OpenLink);
                            }
                            else
                            {
                                prefs.GetInstance().SaveData(Keys.SkippedVersion, latest_app_version.ToString());
                            }
                        }, L10n.Localize("ALERT","") , L10n.Localize("UPDATE_VERSION", ""),L10n.Localize("IGNORE", ""));
                    });
                }
            }
            catch (System.Exception e)
            {

            }

        }

        public static string GetVendorCode(string Exchange)
        {
            string Search = string.Empty;

            return Search;
        }

        /// <summary>
        /// Instruments whose name starts with "SP-", compared ordinally, are spread orders. They
        /// open the spread widget only when the spread order service supports the exchange, and
        /// otherwise show a toast. All other scrips open the regular order widget with the given
        /// title and transaction type.
        /// </summary>
        public static void OpenPlaceOrder(string Title, ScripModel ScripModel, string transactionType)
        {
            if (ScripModel.InstrumentName != null && ScripModel.InstrumentName.StartsWith("SP-", StringComparison.Ordinal))
            {
                ISpreadOrderService spreadOrderService = RestClient.Instance.GetSpreadOrderService();
                if (spreadOrderService.IsExchangeSupportSpreadOrder(ScripModel.ExchangeName))
                {
                    PlaceSpreadOrder placeOrderWidget = new PlaceSpreadOrder();
                    placeOrderWidget.SetSpreadScrip(ScripModel, transactionType);
                    MainPage.ProTradeNavigation.OpenWidget(placeOrderWidget, L10n.Localize("PLACE_SPREAD_ORDER", ""), true);
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("CAN_NOT_PLACE_SPREAD_ORDER_ON_THIS_SCRIP", ""));
                }
            }
            else
            {
                PlaceOrderWidget placeOrderWidget = new PlaceOrderWidget();
                placeOrderWidget.setScript(ScripModel);
                placeOrderWidget.setTransactionType(transactionType);
                MainPage.ProTradeNavigation.OpenWidget(placeOrderWidget, Title, false);
            }
        }

        /// <summary>
        /// Trims price text as it is typed. A lone "-" is kept so a negative price can be started,
        /// and a leading dot gets a zero, so "." becomes "0.". Without a dot, text longer than
        /// seven characters loses its last character. With a dot, the integer part loses leading
        /// zeros and is cut to seven digits, and the fraction is cut when longer than dp. Text that
        /// does not parse loses its last character.
        /// </summary>
        public static string ValidatedNegativePrice(string prc, int? dp)
        {
            if (prc.Length > 0)
            {
                if (prc.StartsWith("."))
                {
                    prc = "0" + prc;
                }
                double output;
                if ((prc.StartsWith("-") && prc.Length == 1) || double.TryParse(prc, out output))
                {
                    if (!prc.Contains(".") && prc.Length > 7)
                    {
                        prc = prc.Remove(prc.Length - 1);
                    }
                    else if (prc.Contains("."))
                    {
                        string beforeDecimal = "";
                        string afterDecimal = "";
                        var splitStr = prc.Split('.');
                        beforeDecimal = splitStr[0];
                        afterDecimal = splitStr[1];

                        if (beforeDecimal.Length == 0)
                        {
                            beforeDecimal = "0";
                        }
                        else if (beforeDecimal.Length > 1)
                        {
                            // Leading zeros are removed only when the integer part has more than
                            // one character, so "0.5" keeps its zero while "007.5" becomes "7.5".
                            beforeDecimal = beforeDecimal.TrimStart('0');
                        }
                        if (beforeDecimal.Length > 7)
                        {
                            beforeDecimal = beforeDecimal.Remove(beforeDecimal.Length - 1);
                        }
                        // A null dp makes this comparison false, so the fraction stays as typed.
                        // With dp 2, "1.234" becomes "1.23". Only one character is removed per
                        // call.
                        if (afterDecimal.Length > dp)
                        {
                            afterDecimal = afterDecimal.Remove(afterDecimal.Length - 1);
                        }
                        prc = beforeDecimal + "." + afterDecimal;
                    }
                }
                else
                {
                    prc = prc.Remove(prc.Length - 1);
                }
            }
            return prc;
        }

        /// <summary>
        /// Removes the last character when the text is longer than nine characters or is not a
        /// valid int, so "12a" becomes "12". int.TryParse accepts a leading sign, so "-5" is kept.
        /// </summary>
        public static string ValidatedQuantity(string number)
        {
            if (number.Length > 0)
            {
                int output;
                if (number.Length > 9 || !int.TryParse(number, out output))
                {
                    number = number.Remove(number.Length - 1);
                }
            }
            return number;
        }

        /// <summary>
        /// Cache for GetExchange, filled on the first call that finds the user parameter and reused
        /// by later calls.
        /// </summary>
        static List<string> exchangeList = new List<string>();
        private static readonly object exchangeListLock = new object();
        /// <summary>
        /// Runs on a thread-pool task and invokes the callback on that thread, so UI callers must
        /// move back to the main thread themselves. The list is the user's "exarr" array reordered
        /// by the bundled priority list. If the parameter is missing, the callback is not called.
        /// </summary>
        public static async void GetExchange(Action<List<string>> ExchangeListCallback)
        {
            await Task.Run(() =>
            {
                    lock (exchangeListLock)
                    {
                        if (exchangeList.Count > 0)
                        {
                            ExchangeListCallback.Invoke(exchangeList);
                        }
                        else
                        {
                            var indexPriority = Newtonsoft.Json.Linq.JArray.Parse(Utility.ReadFile("Config.IndexPriority.json"));
                            Newtonsoft.Json.Linq.JArray exchArr = RestClient.Instance.UserParameter.GetUserParameter("exarr") as Newtonsoft.Json.Linq.JArray;
                            if (exchArr != null)
                            {
                                exchangeList = exchArr.ToObject<List<string>>();

                                // Walking the priority list backwards and moving each hit to the
                                // front leaves the hits in priority order. With priority [A, B]
                                // and list [C, B, A], the first step gives [B, C, A] and the
                                // second [A, B, C]. Entries not in the priority list keep their
                                // order after them.
                                for (int i = indexPriority.Count - 1; i >= 0; i--)
                                {
                                    string item = indexPriority[i].ToString();
                                    if (exchangeList.Contains(item))
                                    {
                                        exchangeList.Remove(item);
                                        exchangeList.Insert(0, item);
                                    }
                                }
                                // The callback receives the cached list itself, not a copy.
                                ExchangeListCallback.Invoke(exchangeList);
                            }
                        }
                    }
            });
        }
        /// <summary>
        /// Builds the display symbol and company text for a scrip. Only series "XX" is parsed:
        /// option type "XX" tries the spread patterns, and any other option type tries the option
        /// pattern. A symbol matching neither falls back to the expiry as dd MMM yy in upper case,
        /// followed by " FUT" or by the strike and option type, with the scrip name as display
        /// symbol. Other series keep the given company name and trading symbol.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject ExtractCompanyNameFromSymbol(string tradingSymbol, string companyName, string scripname, string expiryDate, string strikePrice, string optionType, string series)
        {
            Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject();

            if (series != null && series.Equals("XX"))
            {
                if (optionType.Equals("XX"))
                {
                    var group = SpreadRegex.Match(tradingSymbol);
                    // A failed match leaves every group empty, so each check falls through and the
                    // last else handles symbols that match no pattern.
                    if (group.Groups["spreadfut"].Value != string.Empty)
                    {
                        json["DisplaySymbol"] = group.Groups["spreadfutsymbol"].Value;
                        json["CompanyName"] = group.Groups["spreadfutmonth"].Value + " " + group.Groups["spreadfutyear"].Value + " " + group.Groups["spreadfutmonth2"].Value + " " + group.Groups["spreadfutyear2"].Value + " " + group.Groups["spreadfuttype"].Value;
                    }
                    else if (group.Groups["spreadfutt2"].Value != string.Empty)
                    {
                        json["DisplaySymbol"] = group.Groups["spreadfutsymbolt2"].Value;
                        // This alternative leaves the years out: "ABC25JAN2429FEB24FUT" shows "25
                        // JAN 29 FEB FUT".
                        json["CompanyName"] = group.Groups["spreadfutdatet2"].Value + " " + group.Groups["spreadfutmontht2"].Value + " " + group.Groups["spreadfutdatet22"].Value + " " + group.Groups["spreadfutmontht22"].Value + " " + group.Groups["spreadfuttypet2"].Value;
                    }
                    else if (group.Groups["spreadfutt3"].Value != string.Empty)
                    {
                        json["DisplaySymbol"] = group.Groups["spreadfutsymbolt3"].Value;
                        json["CompanyName"] = group.Groups["spreadmontht3"].Value + " " + group.Groups["spreadyeart3"].Value + " " + group.Groups["spreadmontht22"].Value + " " + group.Groups["spreadyeart23"].Value + " " + group.Groups["spreadtypet3"].Value;
                    }
                    else if (group.Groups["spreadfutt4"].Value != string.Empty)
                    {
                        // The four-digit year is shortened through FormatDateTime: "ABCJANFEB2024"
                        // shows "JAN FEB 24 FUT".
                        json["DisplaySymbol"] = group.Groups["spreadfutsymbolt4"].Value;
                        //month1 month2 year format
                        json["CompanyName"] = group.Groups["spreadmontht4"].Value + " " + group.Groups["spreadmontht42"].Value + " " + Utility.FormatDateTime(group.Groups["spreadyeart4"].Value, Utility.DateType.YEAR) + " FUT";
                    }
                    else if (group.Groups["spreadfutt5"].Value != string.Empty)
                    {
                        json["DisplaySymbol"] = group.Groups["spreadfutsymbolt5"].Value;
                        // Single-character month codes go through MonthDict: "ABC1224S" shows "JAN
                        // FEB 24 S".
                        json["CompanyName"] = MonthDict[group.Groups["spreadmontht"].Value] + " " + MonthDict[group.Groups["spreadmontht2"].Value] + " " + group.Groups["spreadyeart4"].Value + " S";
                    }
                    else
                    {
                        json["CompanyName"] = Utility.FormatDateTime(expiryDate, Utility.DateType.SSBOETODATE).ToUpper() + " FUT";
                        json["DisplaySymbol"] = scripname;
                    }
                }
                else
                {
                    var group = OptionTypeRegex.Match(tradingSymbol);
                    if (group.Groups["option2"].Value != string.Empty)
                    {
                        json["DisplaySymbol"] = group.Groups["optionsymbol2"].Value;
                        // The letter after the strike is dropped and the literal FUT is shown
                        // instead: "ABC25JAN24CE100.5FFEB24" shows "25 JAN 24 CE 100.5 FUT FEB
                        // 24".
                        json["CompanyName"] = group.Groups["optiondate2"].Value + " " + group.Groups["optionmonth2"].Value + " " + group.Groups["optionyear2"].Value + " " + group.Groups["optiontype2"].Value + " " + group.Groups["optionstrikeprice2"].Value + " FUT " + group.Groups["optfutmonth2"].Value + " " + group.Groups["optfutyear2"].Value;

                    }
                    else
                    {
                        json["CompanyName"] = (Utility.FormatDateTime(expiryDate, Utility.DateType.SSBOETODATE).ToUpper()) + " " + strikePrice + " " + optionType;
                        json["DisplaySymbol"] = scripname;
                    }
                }
            }
            else
            {
                json["CompanyName"] = companyName;
                json["DisplaySymbol"] = tradingSymbol;
            }
            return json;
        }

        /// <summary>
        /// Inserts a space before each uppercase letter that follows a word character, then
        /// capitalizes the first letter. "orderType" becomes "Order Type", and "ABC" becomes "A B
        /// C". Empty text makes Substring throw.
        /// </summary>
        public static string ToProperCase(string the_string)
        {
            string the_result = System.Text.RegularExpressions.Regex.Replace(the_string, "(?<=\\w)(?=[A-Z])", " ");
            return the_result.Substring(0, 1).ToUpper() +
                the_result.Substring(1);
        }

        public static void ShowGuideLines(string GuideLinesFor)
        {

        }
        /// <summary>
        /// Compares case-insensitively against four statuses that count as still open, including
        /// both after-market request statuses. A null status throws.
        /// </summary>
        public static bool IsOrderOpen(OrderModel orderModel)
        {
            if (orderModel.Status.ToLower().Equals("open") || orderModel.Status.ToLower().Equals("trigger pending")
                || orderModel.Status.ToLower().Equals("after market order req received") || orderModel.Status.ToLower().Equals("modify after market order req received"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the user detail service whether quantities on this exchange are counted in lots.
        /// </summary>
        public static bool IsLot(string exchange)
        {
            return RestClient.Instance.GetUserDetailService().IsInLot(exchange);
        }

        /// <summary>
        /// Order lookup tables that PrepareOrderData fills from the user's exchange details and
        /// ClearOrderData empties. Segment keys come from the "exchDeatil" object, and exchange
        /// keys from each entry's "exch" field.
        /// </summary>
        static List<string> segmentList = new List<string>();
        static Dictionary<string, List<string>> segmentToProductDict = new Dictionary<string, List<string>>();
        static Dictionary<string, List<string>> segmentToExchDict = new Dictionary<string, List<string>>();
        static Dictionary<string, List<string>> segmentToExchsegDict = new Dictionary<string, List<string>>();
        static Dictionary<string, List<string>> exchangeToProductDict = new Dictionary<string, List<string>>();
        static Dictionary<string, string> exchangeToSegmentDict = new Dictionary<string, string>();

        /// <summary>
        /// An unknown exchange gives an empty string rather than an exception.
        /// </summary>
        public static string GetSegmentForExchange(string exchange)
        {
            if (exchangeToSegmentDict.ContainsKey(exchange))
            {
                return exchangeToSegmentDict[exchange];
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns a copy, so callers can change the result without touching the cache; an unknown
        /// segment gives a new empty list. The next three lookups behave the same way.
        /// </summary>
        public static List<string> GetAllExchsegForSegment(string segment)
        {
            if (segmentToExchsegDict.ContainsKey(segment))
            {
                return new List<string>(segmentToExchsegDict[segment]);
            }
            return new List<string>();
        }

        public static List<string> GetAllExchangeForSegment(string segment)
        {
            if (segmentToExchDict.ContainsKey(segment))
            {
                return new List<string>(segmentToExchDict[segment]);
            }
            return new List<string>();
        }

        public static List<string> GetAllProductForExchange(string exchange)
        {
            if (exchangeToProductDict.ContainsKey(exchange))
            {
                return new List<string>(exchangeToProductDict[exchange]);
            }
            return new List<string>();
        }


        public static List<string> GetAllProductForSegment(string segment)
        {
            if (segmentToProductDict.ContainsKey(segment))
            {
                return new List<string>(segmentToProductDict[segment]);
            }
            return new List<string>();
        }

        /// <summary>
        /// Unlike the lookups above, returns the cached list itself, so a caller holding it sees it
        /// emptied by ClearOrderData and refilled by PrepareOrderData.
        /// </summary>
        public static List<string> GetAllSegments()
        {
            return segmentList;
        }

        /// <summary>
        /// Rebuilds every lookup table from the user's "exchDeatil" parameter, where each segment
        /// key holds entries with "exch", "exchseg" and "product". Products are ordered by the
        /// segment's list in the bundled ProductTypeOrder config, and products missing from that
        /// list are appended in their original order. The parameter must be loaded first; a null
        /// value throws when the loop starts.
        /// </summary>
        public static void PrepareOrderData()
        {
            segmentToProductDict.Clear();
            segmentToExchDict.Clear();
            segmentToExchsegDict.Clear();
            exchangeToProductDict.Clear();
            exchangeToSegmentDict.Clear();
            segmentList.Clear();

            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(Utility.ReadFile("Config.ProductTypeOrder.json"));

            Newtonsoft.Json.Linq.JArray products = new Newtonsoft.Json.Linq.JArray();
            Newtonsoft.Json.Linq.JObject userExchDetail = (Newtonsoft.Json.Linq.JObject)RestClient.Instance.UserParameter.GetUserParameter("exchDeatil");
            Newtonsoft.Json.Linq.JArray segments = new Newtonsoft.Json.Linq.JArray();
            Newtonsoft.Json.Linq.JArray product = new Newtonsoft.Json.Linq.JArray();

            foreach (var url in userExchDetail)
            {
                List<string> orderProductList = new List<string>();
                List<string> product1 = new List<string>();
                List<string> exchSeg = new List<string>();
                List<string> exch = new List<string>();

                if (!segmentList.Contains(url.Key.ToString()))
                {
                    segmentList.Add(url.Key.ToString());
                }

                // Each segment's value must be a JSON array, or the cast throws.
                segments = (Newtonsoft.Json.Linq.JArray)userExchDetail[url.Key.ToString()];
                foreach (Newtonsoft.Json.Linq.JToken stat in segments)
                {
                    List<string> productList = new List<string>();
                    List<string> exchProductList = new List<string>();
                    exchSeg.Add(stat["exchseg"].ToString());
                    exch.Add(stat["exch"].ToString());
                    product = stat["product"] as Newtonsoft.Json.Linq.JArray;
                    productList = product.ToObject<List<string>>();
                    product1.AddRange(product.ToObject<List<string>>());
                    // Orders one exchange's products. With configured order [P2, P1] and exchange
                    // products [P1, P3, P2], P2 and P1 move to the front and P3 follows, giving
                    // [P2, P1, P3].
                    if (jsonObj.ContainsKey(url.Key.ToString()))
                    {
                        products = (Newtonsoft.Json.Linq.JArray)jsonObj[url.Key.ToString()];
                        foreach (string prod in products)
                        {
                            if (productList.Contains(prod))
                            {
                                exchProductList.Add(prod);
                                productList.Remove(prod);
                            }
                        }
                    }
                    if (productList.Count != 0)
                    {
                        exchProductList.AddRange(productList);
                    }

                    // Dictionary.Add throws if the same exch value appears twice, within a segment
                    // or across segments, and the tables are left partly filled.
                    exchangeToProductDict.Add(stat["exch"].ToString(), exchProductList);
                    exchangeToSegmentDict.Add(stat["exch"].ToString(), url.Key.ToString());
                }
                // The segment's product list is the distinct union of its exchanges' products,
                // ordered by the same rule as each exchange's list.
                product1 = product1.Distinct().ToList();
                if (jsonObj.ContainsKey(url.Key.ToString()))
                {
                    products = (Newtonsoft.Json.Linq.JArray)jsonObj[url.Key.ToString()];
                    foreach (string prod in products)
                    {
                        if (product1.Contains(prod))
                        {
                            orderProductList.Add(prod);
                            product1.Remove(prod);
                        }
                    }
                }
                if (product1.Count != 0)
                {
                    orderProductList.AddRange(product1);
                }
                segmentToExchDict.Add(url.Key.ToString(), exch);
                segmentToExchsegDict.Add(url.Key.ToString(), exchSeg);
                segmentToProductDict.Add(url.Key.ToString(), orderProductList);

            }
        }

        public static void ClearOrderData()
        {
            segmentToProductDict.Clear();
            segmentToExchDict.Clear();
            segmentToExchsegDict.Clear();
            exchangeToProductDict.Clear();
            exchangeToSegmentDict.Clear();
            segmentList.Clear();
        }

        /// <summary>
        /// Replaces all but the last visibleCharLength characters with X and keeps the length:
        /// "ABCDEFG" gives "XXXXEFG". Text no longer than the visible length is returned unmasked,
        /// and null throws.
        /// </summary>
        public static string MaskUserInfo(string userData, int visibleCharLength = 3)
        {
            if(userData.Length > visibleCharLength)
            {
                return userData.Substring(userData.Length - visibleCharLength).PadLeft(userData.Length, 'X');
            }
            else
            {
                return userData;
            }
        }

        /// <summary>
        /// Chooses the primary and secondary top-bar exchanges, stores each as an index-exchange
        /// entry, then loads both index models. A saved selection is kept only while the user still
        /// has that exchange, reusing the index name from its stored entry. Otherwise
        /// GetEnabledExchange supplies the first available exchange and its default index. Both
        /// models get Name and Exchange set and a request for their close values, and the chosen
        /// exchanges are saved last for the next call.
        /// </summary>
        public static (IndexModel, IndexModel) SetTopExchangesIndices()
        {
            IndexModel primaryIndex = null, secondaryIndex = null;
            IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
            UserParameter userParameter = RestClient.Instance.UserParameter;
            // A missing preference leaves the local null, which sends the choice to the fallback
            // branch below.
            string primaryExchange = prefs.GetInstance().GetExchange(Keys.SelectedPrimaryExchange) != null ? prefs.GetInstance().GetExchange(Keys.SelectedPrimaryExchange).ToString() : null;
            string secondaryExchange = prefs.GetInstance().GetExchange(Keys.SelectedSecondaryExchange) != null ? prefs.GetInstance().GetExchange(Keys.SelectedSecondaryExchange).ToString() : null;

            string primaryIndexName;

            if (primaryExchange != null && userParameter.isExchangeAvailable(primaryExchange))
            {
                // The stored entry has the form index-exchange, so GetScripNExchange splits off
                // the index name, which may itself contain dashes. The entry is then saved again
                // with the selected exchange.
                var (primIndexName, primExchange) = Utility.GetScripNExchange(prefs.GetInstance().GetExchange("primaryExchange"));
                primaryIndexName = primIndexName;
                prefs.GetInstance().SaveExchanges(primaryIndexName, primaryExchange, "primaryExchange");
            }
            else
            {
                var enabledExchangeDict = GetEnabledExchange();
                primaryExchange = enabledExchangeDict["ExchangeName"];
                primaryIndexName = enabledExchangeDict["primaryIndex"];
                prefs.GetInstance().SaveExchanges(primaryIndexName, primaryExchange, "primaryExchange");
            }
            string secondaryIndexName;
            if (secondaryExchange != null && userParameter.isExchangeAvailable(secondaryExchange))
            {
                var (secIndexName, secExchange) = Utility.GetScripNExchange(prefs.GetInstance().GetExchange("secondryExchange"));
                secondaryIndexName = secIndexName;
                prefs.GetInstance().SaveExchanges(secondaryIndexName, secondaryExchange, "secondryExchange");
            }
            else
            {
                var enabledExchangeDict = GetEnabledExchange();
                secondaryExchange = enabledExchangeDict["ExchangeName"];
                secondaryIndexName = enabledExchangeDict["secondaryIndex"];
                prefs.GetInstance().SaveExchanges(secondaryIndexName, secondaryExchange, "secondryExchange");
            }

            // The entries are read back from preferences rather than taken from the locals, so the
            // index models follow what was actually saved.
            var currentPrimaryExchange = prefs.GetInstance().GetExchange("primaryExchange");
            var currentSecondaryExchange = prefs.GetInstance().GetExchange("secondryExchange");
            if (currentPrimaryExchange != null)
            {
                var (index, ex) = Utility.GetScripNExchange(currentPrimaryExchange);
                string indexName = index;
                string exchange = ex;
                // The feeder is queried by segment, so the exchange is first mapped through the
                // converter config.
                primaryIndex = RestClient.Instance.ZenberixFeeder.GetIndex(indexName, Utility.ExchangeToSegment(exchange));
                primaryIndex.Name = indexName;
                primaryIndex.Exchange = exchange;
                RestClient.Instance.GetIndexService().GetIndexData(indexName, exchange, null);// to get close values of primary indices
            }
            if (currentSecondaryExchange != null)
            {
                var (index, ex) = Utility.GetScripNExchange(currentSecondaryExchange);
                string indexName = index;
                string exchange = ex;
                secondaryIndex = RestClient.Instance.ZenberixFeeder.GetIndex(indexName, Utility.ExchangeToSegment(exchange));
                secondaryIndex.Name = indexName;
                secondaryIndex.Exchange = exchange;
                RestClient.Instance.GetIndexService().GetIndexData(indexName, exchange, null);// to get close values of secondary indices
            }

            prefs.GetInstance().SaveData(Keys.SelectedPrimaryExchange, primaryExchange);
            prefs.GetInstance().SaveData(Keys.SelectedSecondaryExchange, secondaryExchange);
            return (primaryIndex, secondaryIndex);
        }

        /// <summary>
        /// Picks the first exchange the user has, checked in a fixed order, together with its
        /// default primary and secondary index names. The keys ExchangeName, primaryIndex and
        /// secondaryIndex are always present; when no listed exchange is available, all three hold
        /// string.Empty.
        /// </summary>
        public static Dictionary<string, string> GetEnabledExchange()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            string primaryIndex = string.Empty;
            string secondaryIndex = string.Empty;
            string exchangeName = string.Empty;
            UserParameter userParameter = RestClient.Instance.UserParameter;
            if (userParameter.isExchangeAvailable("NSE"))
            {
                exchangeName = "NSE";
                primaryIndex = "Nifty 50";
                secondaryIndex = "Nifty 100";
            }
            else if (userParameter.isExchangeAvailable("BSE"))
            {
                exchangeName = "BSE";
                primaryIndex = "SENSEX";
                secondaryIndex = "BSE-100";
            }
            else if (userParameter.isExchangeAvailable("MCX"))
            {
                exchangeName = "MCX";
                primaryIndex = "MCXMETAL";
                secondaryIndex = "MFGLOBALCI";
            }
            else if (userParameter.isExchangeAvailable("NCDEX"))
            {
                exchangeName = "NCDEX";
                primaryIndex = "AGRIDEX";
                secondaryIndex = "DHAANYA";
            }
            else if (userParameter.isExchangeAvailable("NFO"))
            {
                exchangeName = "NFO";
                primaryIndex = ".NGSEINDEX";
                secondaryIndex = ".NGSE30";
            }
            else if (userParameter.isExchangeAvailable("BFO"))
            {
                exchangeName = "BFO";
                primaryIndex = "";
                secondaryIndex = "";
            }
            else if (userParameter.isExchangeAvailable("CDS"))
            {
                exchangeName = "CDS";
                primaryIndex = "";
                secondaryIndex = "";
            }

            dict.Add("ExchangeName", exchangeName);
            dict.Add("primaryIndex", primaryIndex);
            dict.Add("secondaryIndex", secondaryIndex);
            return dict;
        }
    }
}

/*
 * Maps readable names to characters in the private-use range, which the "icomoon" icon font draws
 * as icons, so text controls can show an icon as a single character. Callers either read a static
 * field directly or pass its exact field name to GetFontByName, which finds it by reflection;
 * GetFontIconDict offers a small fixed name-to-glyph map. The setIcon, prefixIcon and sufixIcon
 * helpers, reached through the lazily created getInstance object, switch a Label or Button to the
 * icon font and then replace, prepend or append glyph text. A glyph only renders as an icon while
 * the control's FontFamily is that font, which is why every helper sets it before touching Text.
 */
using System.Reflection;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Holds no per-instance state: every glyph is static, so the one instance from getInstance
    /// exists only to call the instance helper methods.
    /// </summary>
    public class FontIcon
    {
        /// <summary>
        /// Lazily filled by getInstance on first use; the public constructor still lets other code
        /// create separate instances.
        /// </summary>
        private static FontIcon fontIcon = null;
        /// <summary>
        /// FontFamily value that every helper and FontLabel assign; it has to match the font family
        /// name the platform registers, or the glyphs below draw as unknown characters.
        /// </summary>
        public const string Typeface = "icomoon";

        // Basic icons
        public static readonly string ADD = "\ue97d";
        /// <summary>
        /// Glyphs are static readonly rather than const, so GetFontByName reads them through
        /// FieldInfo.GetValue at run time, and field names double as lookup keys.
        /// </summary>
        public static readonly string ADD_NOTI = "\ue97e";
        public static readonly string ATTACHED = "\ue97f";
        public static readonly string BACK = "\ue980";
        public static readonly string CALENDER = "\ue981";
        public static readonly string CHECK = "\ue982";
        public static readonly string CHECK_CIRCLE = "\ue983";
        public static readonly string CLOCK = "\ue984";
        public static readonly string CLOSE = "\ue985";
        public static readonly string CLOSE_WINDOW = "\ue986";
        public static readonly string COMPANY_INFO = "\ue987";
        public static readonly string DELETE = "\ue988";
        public static readonly string DOCUMENT = "\ue989";
        public static readonly string DOWN = "\ue98a";
        public static readonly string EDIT = "\ue98b";
        public static readonly string FILTER = "\ue98c";
        public static readonly string SIZE_DOWN = "\ue98d";
        public static readonly string SIZE_UP = "\ue98e";
        public static readonly string FULL_SCREEN = "\ue98f";
        public static readonly string CANDLE_GRAPH = "\ue990";
        public static readonly string GRAPH = "\ue991";
        public static readonly string HELP = "\ue992";
        public static readonly string LEFT = "\ue993";
        public static readonly string LINE_GRAPH = "\ue994";
        /// <summary>
        /// MAXIMIZE and MINIMIZE are also exposed under the keys "MaximizeIcon" and "MinimizeIcon"
        /// by GetFontIconDict, so changing them changes that map too.
        /// </summary>
        public static readonly string MAXIMIZE = "\ue9c1";
        public static readonly string MINIMIZE = "\ue9c2";
        public static readonly string NOTIFICATION = "\ue997";
        public static readonly string OPEN_WINDOW = "\ue998";
        public static readonly string PLUG = "\ue999";
        public static readonly string PROFILE_PIC = "\ue99a";
        public static readonly string RIGHT = "\ue99b";
        public static readonly string SEARCH = "\ue99c";
        public static readonly string SEND_EMAIL = "\ue99d";
        public static readonly string SWQ_GRAPH = "\ue99e";
        public static readonly string SETTING = "\ue99f";
        public static readonly string SAHRE_PART = "\ue9a0";
        public static readonly string SAHRE_PART2 = "\ue9a1";
        public static readonly string EXERCISE = "\ue9c3";
        public static readonly string UP = "\ue9a2";
        public static readonly string ADD_THIN = "\ue9a3";
        public static readonly string INFO = "\ue9a4";

        public static readonly string EXPAND = "\ue979";
        public static readonly string COLLAPSE = "\ue97a";
        public static readonly string WATCHLIST = "\ue97b";
        public static readonly string COMPARE = "\ue97c";
        public static readonly string CANCEL = "\ue94a";

        public static readonly string CHART = "\ue93b";
        public static readonly string NEWS = "\ue974";
        public static readonly string RESEARCH_REPORT = "\ue975";
        public static readonly string WATCHLIST_NEW = "\ue976";

        public static readonly string SEARCH_STOCK = "\ue977";
        public static readonly string LOGOUT = "\ue978";

        public static readonly string RUPEE = "\ue971";

        // Dashboard
        public static readonly string SELL = "\ue964";
        public static readonly string SELL_DETAIL = "\ue93a";
        public static readonly string DELETE_DETAIL = "\ue93E";
        public static readonly string BUY = "\ue963";
        public static readonly string BUY_DETAIL = "\ue939";
        public static readonly string INFO2 = "\ue96D";

        public static readonly string PNL = "\ue965";
        public static readonly string ORDER = "\ue967";
        public static readonly string WATCHLISTICON = "\ue968";
        public static readonly string TOPGL = "\ue969";
        public static readonly string ORDERICON = "\ue96a";
        public static readonly string DEPTH = "\ue93c";
        public static readonly string DETAIL = "\ue93d";
        public static readonly string DROP_DOWN_OFF = "\ue962";
        public static readonly string PHONE = "\ue960";
        public static readonly string MAIL = "\ue961";
        public static readonly string ADD_ALERT = "\ue95e";
        public static readonly string Alert = "\ue95f";
        public static readonly string FAVE = "\ue95d";

        public static readonly string POSITION = "\ue952";
        public static readonly string TRADE_BOOK = "\ue951";
        public static readonly string ORDER_BOOK = "\ue950";
        public static readonly string HOLDINGS = "\ue94f";
        public static readonly string LIMITS = "\ue966";
        public static readonly string OPEN_WEB = "\ue953";
        public static readonly string WEB = "\ue954";
        public static readonly string CHECKBOX_ON = "\ue94d";
        public static readonly string CHECKBOX_OFF = "\ue94e";
        public static readonly string RADIBOX_ON = "\ue94b";
        public static readonly string RADIOBOX_OFF = "\ue94c";
        public static readonly string ICON_LOT = "\ue955";
        public static readonly string ICON_QUESTION = "\ue956";
        public static readonly string ICON_PASSWORD = "\ue957";
        public static readonly string ICON_LOG = "\ue958";
        public static readonly string BACK_BOLD = "\ue959";
        public static readonly string POWER = "\ue95c";
        public static readonly string DELETE_ICON = "\ue95a";
        /// <summary>
        /// CONVERSION and POSITION_CONVERSION hold the same character, so both names draw the same
        /// icon.
        /// </summary>
        public static readonly string CONVERSION = "\ue900";
        public static readonly string CIRTIFICATE = "\ue9a7";
        public static readonly string BROKER_WEBSITE = "\ue9a6";
        public static readonly string ADD_WATCHLIST = "\ue9a8";
        public static readonly string PARTIAL_POSITION = "\ue9ab";
        public static readonly string SQUARE_OFF = "\ue9a5";

        public static readonly string POSITION_CONVERSION = "\ue900";

        //login
        public static readonly string LOCK = "\ue903";
        public static readonly string ICON_SHILD = "\ue909";
        public static readonly string ACTIVE = "\ue90a";
        public static readonly string VISITED = "\ue908";
        public static readonly string PROFILE = "\ue90c";

        //Menu
        public static readonly string NAV_BASKET = "\ue911";
        public static readonly string NAV_BULK_DEAL = "\ue912";
        public static readonly string NAV_CORPORATE_ACTION = "\ue913";
        public static readonly string NAV_EXCHANGE = "\ue914";
        public static readonly string NAV_EXCHANGE_MESSAGE = "\ue915";
        public static readonly string NAV_EXTERNAL_LINK = "\ue916";
        public static readonly string NAV_HOLDING = "\ue917";
        public static readonly string NAV_HOME = "\ue918";
        public static readonly string NAV_INDEX_DETAIL = "\ue919";
        public static readonly string NAV_MARKET = "\ue91a";
        public static readonly string NAV_MARKET_STATUS = "\ue91b";
        public static readonly string NAV_MESSAGE = "\ue91c";
        public static readonly string NAV_NEWS = "\ue91d";
        public static readonly string NAV_BOOK_ORDER = "\ue91e";
        public static readonly string NAV_PORTFOLIO = "\ue91F";
        public static readonly string NAV_POSITION = "\ue920";
        public static readonly string NAV_REPORT = "\ue921";
        public static readonly string NAV_RESEARCH = "\ue922";
        public static readonly string NAV_SEARCH_PERSON = "\ue923";
        public static readonly string NAV_STOCK_SEARCH = "\ue924";
        public static readonly string NAV_THEME_TRADE = "\ue925";
        public static readonly string NAV_TRADE = "\ue926";
        public static readonly string NAV_TRADE_BOOK = "\ue927";
        public static readonly string NAV_WATCHLIST = "\ue928";
        public static readonly string NAV_ABOUT = "\ue929";

        public static readonly string OPEN_HIGH_LOW = "\ue90E";
        public static readonly string BREAKING = "\ue90F";
        public static readonly string HIGH_LOW_YEAR = "\ue910";

        public static readonly string STOCK_SCANNER_SMA200 = "\ue92D";
        public static readonly string STOCK_SCANNER_SMA50 = "\ue92E";
        /// <summary>
        /// LTP_HIGH_LOW holds this same character, so both names draw one icon.
        /// </summary>
        public static readonly string STOCK_SCANNER_LTP = "\ue930";
        public static readonly string STOCK_SCANNER_YEAR = "\ue931";
        public static readonly string STOCK_SCANNER_OPEN = "\ue92F";
        public static readonly string STOCK_SCANNER_CIRCUIT = "\ue932";
        public static readonly string PRINT = "\ue90d";
        public static readonly string NAV_TOP_MARKET = "\ue92C";
        public static readonly string NAV_FII_DII = "\ue92a";
        public static readonly string NAV_OVERVIEW = "\ue92b";

        public static readonly string DOTS = "\ue945";
        /// <summary>
        /// The only glyph typed as char; it is the same code point as NAV_ABOUT. GetFontByName
        /// converts field values to string, so asking it for "UPChar" returns the glyph as a
        /// one-character string.
        /// </summary>
        public static readonly char UPChar = '\ue929';
        public static readonly string WATCHLISTADD = "\ue944";
        public static readonly string DRAG = "\ue941";
        public static readonly string WATCHLISTCANCEL = "\ue946";
        public static readonly string UP_ARROW = "\ue9bb";
        public static readonly string DOWN_ARROW = "\ue9ba";
        public static readonly string UpSignal = "\ue906";
        public static readonly string DownSignal = "\ue907";
        public static readonly string MARKET_WATCH = "\ue9b7";
        public static readonly string LTP_HIGH_LOW = "\ue930";
        public static readonly string TECHNICAL_SCANNER = "\ue943";

        public static readonly string RESISTENCE_SUPPORT = "\ue940";

        public static readonly string ROUND = "\ue905";
        public static readonly string SAVE = "\ue973";
        public static readonly string SAVE_AS = "\ue972";
        public static readonly string FUND_TRANSFER = "\ue9be";
        public static readonly string FORWARD_ARROW = "\ue9c0";

        public static readonly string REFRESH = "\ue95b";
        public static readonly string ORIENTATION = "\ue9c4";
        public static readonly string DROPDOWN = "\ue96b";

        public static readonly string FORGOT_PASSWORD = "\ue9c5";
        public static readonly string FORGOT_USER_NAME = "\ue9c6";
        public static readonly string USER_BLOCKED = "\ue9c7";
        public static readonly string SEBI_INFOMATION = "\ue9c8";
        public static readonly string DOWNLOAD = "\ue9ca";
        public static readonly string MY_QUERY = "\ue9cb";
        public static readonly string PLACE_ORDER = "\ue9c9";
        public static readonly string USER_OPTION = "\ue9cc";

        public static readonly string SORTING = "\ue90b";

        public static readonly string CALL = "\ue9cf";

        public FontIcon()
        {
            
        }

        /// <summary>
        /// Creates the shared instance on first call and returns the same object afterwards; there
        /// is no locking, so the check and the assignment are not atomic.
        /// </summary>
        public static FontIcon getInstance()
        {
            if ( fontIcon == null)
            {
                fontIcon = new FontIcon();
            }
            return fontIcon;
        }

        /// <summary>
        /// Returns the glyph stored in the public field whose name matches exactly and
        /// case-sensitively, e.g. "SEARCH" gives the SEARCH glyph while "search" or "Search" gives
        /// null. Private members such as fontIcon are not found, so they also give null, and a null
        /// name makes GetField throw ArgumentNullException.
        /// </summary>
        public static string GetFontByName(string name)
        {
            string result = null;
            // Type.GetField without binding flags searches public static and instance fields,
            // which includes the const Typeface, so "Typeface" returns the font name rather than a
            // glyph.
            FieldInfo field = typeof(FontIcon).GetField(name);
            if (field != null)
            {
                // Every matched field is static, so GetValue ignores the instance argument;
                // calling getInstance here only creates the shared object if it does not exist
                // yet.
                result = field.GetValue(FontIcon.getInstance())?.ToString();
            }
            return result;
        }

        /// <summary>
        /// Replaces the label's whole text with the glyph; with the default null argument the Text
        /// becomes null and the label shows nothing.
        /// </summary>
        public void setIcon(Label label, string fontIcon = null)
        {
            
            
            label.FontFamily = Typeface;
            label.Text = fontIcon;
            
        }

        /// <summary>
        /// Prepends the glyph and a space, e.g. Text "Buy" becomes the BUY glyph + " Buy". Because
        /// FontFamily is switched to the icon font, the existing words are drawn in that font too.
        /// A null glyph leaves a leading space, since C# treats null as empty in concatenation.
        /// </summary>
        public void prefixIcon(Label label, string fontIcon = null)
        {
            label.FontFamily = Typeface;
            // Nothing checks for an earlier prefix, so each call adds another glyph and space in
            // front.
            label.Text = fontIcon + " " + label.Text;
        }

        /// <summary>
        /// Mirror of prefixIcon: appends a space and the glyph, e.g. "Filter" becomes "Filter " +
        /// FILTER glyph; repeated calls keep appending, and a null glyph leaves a trailing space.
        /// </summary>
        public void sufixIcon(Label label, string fontIcon = null)
        {
            label.FontFamily = Typeface;
            label.Text = label.Text + " " + fontIcon;
        }

        /// <summary>
        /// Button overloads repeat the Label behaviour, because Label and Button each define their
        /// own FontFamily and Text properties.
        /// </summary>
        public void setIcon(Xamarin.Forms.Button label, string fontIcon = null)
        {
            label.FontFamily = Typeface;
            label.Text = fontIcon;
        }

        public void prefixIcon(Xamarin.Forms.Button label, string fontIcon = null)
        {
            label.FontFamily = Typeface;
            label.Text = fontIcon + " " + label.Text;
        }

        public void sufixIcon(Xamarin.Forms.Button label, string fontIcon = null)
        {
            label.FontFamily = Typeface;
            label.Text = label.Text + " " + fontIcon;
        }

        /// <summary>
        /// Builds a new dictionary on every call, so callers may change their copy without
        /// affecting later calls.
        /// </summary>
        public static Dictionary<string, string> GetFontIconDict()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // Dictionary.Add throws on a duplicate key, so any entry added here needs a key not
            // used above.
            dic.Add("MaximizeIcon", MAXIMIZE);
            dic.Add("MinimizeIcon", MINIMIZE);

            return dic;
        }
    }
}

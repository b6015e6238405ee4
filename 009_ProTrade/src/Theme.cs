/*
 * Builds one of two colour themes from a theme name and applies it to the whole app. The
 * constructor picks a palette of base colours and a set of icon file names, then writes those base
 * colours into Application.Current.Resources under many screen- and control-specific keys. Views
 * look those keys up to get their colours. Many keys share one base colour, so changing a base
 * value in a switch case changes every key mapped to it. The icon names are static, and every
 * resource write goes to the one application dictionary, so the most recently constructed Theme
 * decides what the app shows.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Construction is the only operation. Every instance member is private, so a Theme object is
    /// useful only for what its constructor writes into shared state: the resource dictionary and
    /// the static icon properties.
    /// </summary>
    public class Theme
    {
        /// <summary>
        /// Theme name for the dark palette. The constructor's switch compares against the literal
        /// "DARK", not against this field. The match is exact and case-sensitive, so "dark" selects
        /// nothing, and reassigning this writable static would stop it from matching that case.
        /// </summary>
        public static string DarkTheme = "DARK";
        /// <summary>
        /// Theme name for the light palette. It matches the literal "LIGHT" case below under the
        /// same exact, case-sensitive rule as DarkTheme.
        /// </summary>
        public static string LightTheme = "LIGHT"; 

        /// <summary>
        /// True only after the "DARK" case runs. It stays false for "LIGHT" and for any unmatched
        /// name. The later if/else blocks read it to choose between Primary_text and Primary_text2,
        /// or between Nav_Background and Divider, for a few keys.
        /// </summary>
        bool IsPrimaryThemeSelected;

        /// <summary>
        /// File names of the icons for the chosen theme. The setters are private, so only this
        /// constructor assigns them. Because they are static, every reader sees the values from the
        /// latest construction, and they stay null until a matching theme has been built once.
        /// Light-theme names carry a _secondary suffix.
        /// </summary>
        public static string Icon_AppLogoWithName { get; private set; }
        public static string Icon_AppLogo { get; private set; }
        public static string Icon_Search { get; private set; }
        public static string Icon_Alert { get; private set; }
        public static string Icon_Order { get; private set; }
        public static string Icon_Position { get; private set; }
        public static string Icon_Home { get; private set; }
        public static string Icon_Done { get; private set; }
        public static string Icon_AddToWatchList { get; private set; }
        public static string Icon_Sidedrawer { get; private set; }
        public static string Icon_CompanyLogo { get; private set; }
        public static string Icon_Scanner { get; private set; }
        public static string Icon_news { get; private set; }


		#region All Colors
		/// <summary>
		/// Base palette. These private properties are set by one switch case and then read only by
		/// the resource writes below. Color is a struct, so each resource entry stores a copy made
		/// at write time, and later changes to a property would not reach the dictionary.
		/// </summary>
		Color Accent { get; set; }
        Color Divider { get; set; }

        /// <summary>
        /// Dark_Secondary_Text is "#757575" in both themes. It feeds placeholders, disabled button
        /// text and secondary labels, so those keys do not change between themes.
        /// </summary>
        Color Dark_Secondary_Text { get; set; }
        Color Light_Secondary_Text { get; set; }

		/// <summary>
		/// Main highlight colour. It feeds most "selected", title, border and checkbox keys as well
		/// as several chart series, so it is the most widely shared value in the palette.
		/// </summary>
		Color Primary { get; set; }
        /// <summary>
        /// Graded trend colours. Only PositiveTrand and NegativeTrand feed buttons, alerts and
        /// chart series. The More and Less variants are published only under their own key names.
        /// </summary>
        Color MorePositiveTrand { get; set; }
        Color PositiveTrand { get; set; }
        Color LessPositiveTrand { get; set; }

        Color MoreNegativeTrand { get; set; }
        Color NegativeTrand { get; set; }
        Color LessNegativeTrand { get; set; }

        /// <summary>
        /// In DARK, Primary_text and Primary_text2 are both "#FFFFFF". In LIGHT, Primary_text is
        /// "#171717" and Primary_text2 is "#FFFFFF". The theme-dependent branches below pick
        /// between these two only where the light theme needs the other one.
        /// </summary>
        Color Primary_text { get; set; }
        Color NeutralTrand { get; set; }
        /// <summary>
        /// Nav_Background is "#2E2E2E" in both themes. Keys mapped to it look the same whichever
        /// theme is chosen.
        /// </summary>
        Color Nav_Background { get; set; }

        /// <summary>
        /// PopupBG has the same value in both themes and is also reused for
        /// Loader_Background_Color. Its eight-digit hex form carries an alpha pair ahead of the
        /// colour digits.
        /// </summary>
        Color PopupBG { get; set; } 
        Color EntryBG { get; set; }
        Color Primary2 { get; set; }
        Color Primary_text2 { get; set; }
        Color StatusBarColor { get; set; }
        /// <summary>
        /// This value is also published as Simple_Positive_Disabled_BorderColor, so the disabled
        /// border and the disabled background always match.
        /// </summary>
        Color Simple_Positive_Disabled_BackgroundColor { get; set; }
        Color Simple_Positive_Enabled_BackgroundColor { get; set; }
        /// <summary>
        /// Holds Color.Transparent in both themes so that keys wanting no fill go through the same
        /// property-to-key writes as the rest.
        /// </summary>
        Color Transparent { get; set; }
        /// <summary>
        /// In each theme this holds the same hex as Divider ("#2E2E2E" dark, "#EEEEEE" light). It
        /// is a separate property and feeds only SelectQuestion_BG_Color and
        /// Total_Buy_Sell_BG_Color.
        /// </summary>
        Color SpecificElementBackgroundColor { get; set; }

        #endregion

        /// <summary>
        /// Fills the palette and icon names for the given theme, then writes every resource key.
        /// Application.Current must already exist, because every write goes through
        /// Application.Current.Resources. Each write replaces an entry with the same key. Views
        /// bound with DynamicResource restyle at once, while values already read through
        /// StaticResource keep the old colour.
        /// </summary>
        public Theme(string themes) 
         {
            // A null or unknown name matches no case and throws nothing. The Color properties then
            // keep default(Color), the static icon names keep whatever an earlier construction
            // set, and the flag-driven branches take their light-theme path.
            switch (themes)
            {
                case "DARK":
                    {
                        // Set before the palette so the flag-driven key choices after the switch
                        // follow the dark rules.
                        IsPrimaryThemeSelected = true;
                        #region All Colors
                        // Accent is the main surface colour in most key groups. In DARK it holds
                        // the same hex as Primary2 and StatusBarColor ("#171717").
                        Accent = Color.FromHex("#171717");
                        
                        Divider = Color.FromHex("#2E2E2E");

                        Dark_Secondary_Text = Color.FromHex("#757575");
                        Light_Secondary_Text = Color.FromHex("#BDBDBD");
                        
                        // In DARK, Primary and Simple_Positive_Enabled_BackgroundColor share
                        // "#05c3ec". In LIGHT they differ ("#E89005" against "#005192").
                        Primary = Color.FromHex("#05c3ec");

                        MorePositiveTrand = Color.FromHex("#2E7D32");
                        PositiveTrand = Color.FromHex("#4CAF50");
                        LessPositiveTrand = Color.FromHex("#81C784");
                        MoreNegativeTrand = Color.FromHex("#C62828");
                        NegativeTrand = Color.FromHex("#F44336");
                        LessNegativeTrand = Color.FromHex("#E57373");

                        Primary_text = Color.FromHex("#FFFFFF");
                        NeutralTrand = Color.FromHex("#FFFFFF");
                        Nav_Background = Color.FromHex("#2E2E2E");

                        // Popup and entry backgrounds. EntryBG also becomes Page_Background,
                        // Bottom_Background_Color and InvestmentDetailView_DarkBGColor later.
                        PopupBG = Color.FromHex("#45000000");
                        EntryBG = Color.FromHex("#000000");
                        Primary2 = Color.FromHex("#171717");
                        Primary_text2 = Color.FromHex("#FFFFFF");
                        StatusBarColor = Color.FromHex("#171717");
                        Simple_Positive_Disabled_BackgroundColor = Color.FromHex("#1E1E1E");
                        Simple_Positive_Enabled_BackgroundColor = Color.FromHex("#05c3ec");

                        Transparent = Color.Transparent;

                        SpecificElementBackgroundColor = Color.FromHex("#2E2E2E");

                        // Dark-theme icon files use the unsuffixed names.
                        Icon_AppLogoWithName = "applogo_name.png";
                        Icon_AppLogo = "applogo.png";
                        Icon_Search = "search_image.png";
                        Icon_Alert = "alert_icon.png";
                        Icon_Order = "order.png";
                        Icon_Position = "position.png";
                        Icon_Home = "home.png";
                        Icon_Done = "done.png";
                        Icon_AddToWatchList = "addToWatchlist.png";
                        Icon_Sidedrawer = "slide_drawer_logo.png";
                        Icon_CompanyLogo = "welvirix.png";
                        Icon_Scanner = "scanner.png";
                        Icon_news = "news.png";

                        #endregion
                    }
                   break;
               // The light palette keeps Nav_Background, Dark_Secondary_Text, PopupBG and the
               // More/Less trend values the same as DARK, and changes the rest.
               case "LIGHT":
                    {
                        // Same value an unmatched name leaves, so every flag-driven key below
                        // follows the light path.
                        IsPrimaryThemeSelected = false;
                        #region All Colors
                        Accent = Color.FromHex("#FFFFFF");
                        
						Divider = Color.FromHex("#EEEEEE");

                        Dark_Secondary_Text = Color.FromHex("#757575");
                        Light_Secondary_Text = Color.FromHex("#808080");

                        // In LIGHT, Primary also serves as StatusBarColor ("#E89005").
                        Primary = Color.FromHex("#E89005");
                        MorePositiveTrand = Color.FromHex("#2E7D32");
                        PositiveTrand = Color.FromHex("#09D209");
                        LessPositiveTrand = Color.FromHex("#81C784");

                        MoreNegativeTrand = Color.FromHex("#C62828");
                        NegativeTrand = Color.FromHex("#D83135");
                        LessNegativeTrand = Color.FromHex("#E57373");

                        Primary_text = Color.FromHex("#171717");
                        NeutralTrand = Color.FromHex("#171717");
                        // Nav_Background keeps "#2E2E2E" here, so ClearBtnBGColor,
                        // StockReportViewColor, ReportSearchPlacHolColor and
                        // Border_Button_BorderColor look the same in both themes.
                        Nav_Background = Color.FromHex("#2E2E2E");

                        PopupBG = Color.FromHex("#45000000");
                        EntryBG = Color.FromHex("#EEEEEE");
                        Primary2 = Color.FromHex("#FFFFFF");
						Primary_text2 = Color.FromHex("#FFFFFF");
						StatusBarColor = Color.FromHex("#E89005");
                        Simple_Positive_Disabled_BackgroundColor = Color.FromHex("#EEEEEE");
                        Simple_Positive_Enabled_BackgroundColor = Color.FromHex("#005192");
                        Transparent = Color.Transparent;

                        SpecificElementBackgroundColor = Color.FromHex("#EEEEEE");

                        // Light-theme icon files add the _secondary suffix to the dark names.
                        Icon_AppLogoWithName = "applogo_name_secondary.png";
                        Icon_AppLogo = "applogo_secondary.png";
                        Icon_Search = "search_image_secondary.png";
                        Icon_Alert = "alert_icon_secondary.png";
                        Icon_Order = "order_secondary.png";
                        Icon_Position = "position_secondary.png";
                        Icon_Home = "home_secondary.png";
                        Icon_Done = "done_secondary.png";
                        Icon_AddToWatchList = "addToWatchlist_secondary.png";
                        Icon_Sidedrawer = "slide_drawer_logo_secondary.png";
                        Icon_CompanyLogo = "welvirix_secondary.png";
                        Icon_Scanner = "scanner_secondary";
                        Icon_news = "news_secondary";

                        #endregion
                    }
                    break;
            }
            // From here on, the same sequence of writes runs after either case, so a view finds
            // each key whichever theme is active. Order matters only where a key is written twice,
            // and there the later write wins.
            Application.Current.Resources["Accent"] = Accent;
            Application.Current.Resources["Divider"] = Divider;
            Application.Current.Resources["Dark_Secondary_Text"] = Dark_Secondary_Text;
            Application.Current.Resources["Light_Secondary_Text"] = Light_Secondary_Text;
            Application.Current.Resources["Primary"] = Primary;
            Application.Current.Resources["MorePositiveTrand"] = MorePositiveTrand;
            Application.Current.Resources["PositiveTrand"] = PositiveTrand;
            Application.Current.Resources["LessPositiveTrand"] = LessPositiveTrand;
            Application.Current.Resources["MoreNegativeTrand"] = MoreNegativeTrand;
            Application.Current.Resources["NegativeTrand"] = NegativeTrand;
            Application.Current.Resources["LessNegativeTrand"] = LessNegativeTrand;
            Application.Current.Resources["Primary_text"] = Primary_text;
            Application.Current.Resources["NeutralTrand"] = NeutralTrand;
            Application.Current.Resources["Nav_Background"] = Nav_Background;
            // Seprator is a second key holding Divider, so lookups under either spelling get the
            // same colour.
            Application.Current.Resources["Seprator"] = Divider;

            Application.Current.Resources["PopupBG"] = PopupBG;
            Application.Current.Resources["EntryBG"] = EntryBG;
            Application.Current.Resources["Primary2"] = Primary2;
            Application.Current.Resources["Primary_text2"] = Primary_text2;
            Application.Current.Resources["StatusBarColor"] = StatusBarColor;
            Application.Current.Resources["Simple_Positive_Disabled_BackgroundColor"] = Simple_Positive_Disabled_BackgroundColor;
            Application.Current.Resources["Simple_Positive_Enabled_BackgroundColor"] = Simple_Positive_Enabled_BackgroundColor;
            // The disabled border key takes the disabled background colour.
            Application.Current.Resources["Simple_Positive_Disabled_BorderColor"] = Simple_Positive_Disabled_BackgroundColor;

            // This entry holds a bool, not a Color. A reader has to treat it as a boolean, and
            // casting it to Color would fail.
            Application.Current.Resources["TechIndicatorTickColorWhite"] = true;
			// The buy and sell indicators both take Primary, so these two keys never differ from
			// each other.
			Application.Current.Resources["BuyIndicatorColor"] = Primary;
            Application.Current.Resources["SellIndicatorColor"] = Primary;
            // CM keys: the title and title separator use Primary, while outlines and button
            // backgrounds use Divider.
            Application.Current.Resources["CMTitleTextColor"] = Primary;
            Application.Current.Resources["CMTitleBGColor"] = Divider;
            Application.Current.Resources["CMTitleSeperatorColor"] = Primary;
            Application.Current.Resources["CMOutlineColor"] = Divider;
            Application.Current.Resources["CMSeperatorColor"] = Accent;
            Application.Current.Resources["CMButtonTextColor"] = Primary_text;
            Application.Current.Resources["CMButtonBGColor"] = Divider;
            // SG keys: selected and deselected states share the Accent background. They differ
            // only in text and bottom-line colour: Primary when selected, Dark_Secondary_Text with
            // a Divider line when not.
            Application.Current.Resources["SGDeselectTextColor"] = Dark_Secondary_Text;
            Application.Current.Resources["SGDeselectBottomLineColor"] = Divider;
            Application.Current.Resources["SGDeselectBGColor"] = Accent;
            Application.Current.Resources["SGSelectTextColor"] = Primary;
            Application.Current.Resources["SGSelectBottomLineColor"] = Primary;
            Application.Current.Resources["SGSelectBGColor"] = Accent;


            // Example: in DARK this writes Primary_text2 = "#FFFFFF". In LIGHT it writes
            // Primary_text = "#171717", because Primary_text2 there is also "#FFFFFF" and would
            // match a light surface.
            if (IsPrimaryThemeSelected)
            {
                Application.Current.Resources["BarTextColor"] = Primary_text2;
            }
            else
            {
                Application.Current.Resources["BarTextColor"] = Primary_text;
            }
            // Slide menu keys: headers and icons take Primary_text, sub-items
            // Light_Secondary_Text, and small labels Dark_Secondary_Text.
            Application.Current.Resources["BarBackgroundColor"] = Accent;
            Application.Current.Resources["SlideBGColor"] = Divider;
            Application.Current.Resources["SlideMenuHeaderTextColor"] = Primary_text;
            Application.Current.Resources["SlideSubMenuTextColor"] = Light_Secondary_Text;
            Application.Current.Resources["SlideSubMenuIconColor"] = Light_Secondary_Text;
            Application.Current.Resources["SlideMenuHeaderIconColor"] = Primary_text;
            Application.Current.Resources["SlideTitleNameColor"] = Primary_text;
            Application.Current.Resources["SlideTitleEmailColor"] = Dark_Secondary_Text;
            Application.Current.Resources["SlideSettingsTabColor"] = Accent;
            Application.Current.Resources["SlideBranchIDTextColor"] = Dark_Secondary_Text;
            Application.Current.Resources["SlideBrokerTextColor"] = Dark_Secondary_Text;
            Application.Current.Resources["SlideSettingsIconColor"] = Dark_Secondary_Text;
            Application.Current.Resources["SlideDropdownIconColor"] = Dark_Secondary_Text;
            Application.Current.Resources["SlideLogoutTextColor"] = Primary_text;
            Application.Current.Resources["TBBGColor"] = Divider;
            Application.Current.Resources["TBIconColor"] = Light_Secondary_Text;

            // TBTextColor has no theme branch. It always takes Primary_text2, which is "#FFFFFF"
            // in both themes.
            Application.Current.Resources["TBTextColor"] = Primary_text2;
            
            Application.Current.Resources["WHIconColor"] = Light_Secondary_Text;
            Application.Current.Resources["OrderDetailTextColor"] = Light_Secondary_Text;
            Application.Current.Resources["IconBottomBar"] = Divider;
            Application.Current.Resources["AAElementBgColor"] = Transparent;
            Application.Current.Resources["AASearchBgColor"] = Divider;
            Application.Current.Resources["COEditButtonColor"] = Accent;

            // A positive button is filled and bordered with Primary.
            Application.Current.Resources["Positive_Button_BackgroundColor"] = Primary;
            Application.Current.Resources["Positive_Button_BorderColor"] = Primary;

            // Both branches give "#FFFFFF": in DARK, Primary_text is "#FFFFFF", and in LIGHT,
            // Primary_text2 is "#FFFFFF". The sell and buy text branches below work the same way.
            if (IsPrimaryThemeSelected)
            {
                Application.Current.Resources["Positive_Button_TextColor"] = Primary_text;
            }
            else
            {
                Application.Current.Resources["Positive_Button_TextColor"] = Primary_text2;
            }
            
            Application.Current.Resources["Positive_Button_DisabledTextColor"] = Dark_Secondary_Text;

            // A negative button is outlined instead: Accent fill with Primary border and text.
            Application.Current.Resources["Negative_Button_BackgroundColor"] = Accent;
            Application.Current.Resources["Negative_Button_BorderColor"] = Primary;
            Application.Current.Resources["Negative_Button_TextColor"] = Primary;
            Application.Current.Resources["Negative_Button_DisabledTextColor"] = Dark_Secondary_Text;

            // The sell button fill follows NegativeTrand, so it changes with the theme ("#F44336"
            // dark, "#D83135" light).
            Application.Current.Resources["Sell_Button_BackgroundColor"] = NegativeTrand;

            if (IsPrimaryThemeSelected)
			{
                Application.Current.Resources["Sell_Button_TextColor"] = Primary_text;
            }
            else
            {
                Application.Current.Resources["Sell_Button_TextColor"] = Primary_text2;
            }
			
            // The buy button fill follows PositiveTrand ("#4CAF50" dark, "#09D209" light).
            Application.Current.Resources["Buy_Button_BackgroundColor"] = PositiveTrand;

            if (IsPrimaryThemeSelected)
            {
                Application.Current.Resources["Buy_Button_TextColor"] = Primary_text;
            }
            else
            {
                Application.Current.Resources["Buy_Button_TextColor"] = Primary_text2;
            }
            
            // The disabled button keys reuse PositiveTrand, Primary_text and Primary. In each
            // theme their fill matches Buy_Button_BackgroundColor.
            Application.Current.Resources["Disabled_Button_BackgroundColor"] = PositiveTrand;
            Application.Current.Resources["Disabled_Button_TextColor"] = Primary_text;
            Application.Current.Resources["Disabled_Button_BorderColor"] = Primary;

            // Bordered buttons take the Accent fill with a Nav_Background border, and that border
            // is the same in both themes.
            Application.Current.Resources["Simple_Positive_TextColor"] = Primary_text;
            Application.Current.Resources["Border_Button_TextColor"] = Primary_text;
            Application.Current.Resources["Border_Button_BackgroundColor"] = Accent;
            Application.Current.Resources["Border_Button_BorderColor"] = Nav_Background;

            Application.Current.Resources["PlaceOrder_CellSymbol_TextColor"] = Primary_text;
            Application.Current.Resources["PlaceOrderLabelValue_TextColor"] = Primary_text;
            Application.Current.Resources["PlaceOrderLabel_TextColor"] = Light_Secondary_Text;

            Application.Current.Resources["UserSettings_MessageLabel_TextColor"] = Dark_Secondary_Text;

            // The base label text takes Primary_text, so labels that use this key switch with the
            // theme.
            Application.Current.Resources["BaseLabelStyle_TextColor"] = Primary_text;
            
            Application.Current.Resources["Login_FontOptionStyle_TextColor"] = Primary;
            Application.Current.Resources["Login_FontOptionStyle_BackgroundColor"] = Accent;

            // HST keys: the no-data label sits on a transparent background, and the retry button
            // uses a Primary fill with Primary_text text.
            Application.Current.Resources["HST_NoDataLabelStyle_BackgroundColor"] = Transparent;
            Application.Current.Resources["HST_NoDataLabelStyle_TextColor"] = Primary_text;
            Application.Current.Resources["HST_RetryButtonStyle_BackgroundColor"] = Primary;
            Application.Current.Resources["HST_RetryButtonStyle_TextColor"] = Primary_text;
            Application.Current.Resources["RetryLabelTextColor"] = Primary_text;

            // Alert dialogs colour their icon and heading with NegativeTrand. Both button
            // backgrounds and the dialog background are Accent, so the buttons differ only by text
            // colour: Primary for positive, Primary_text for negative.
            Application.Current.Resources["Alert_Icon_Color"] = NegativeTrand;
            Application.Current.Resources["Alert_Heading_TextColor"] = NegativeTrand;
            Application.Current.Resources["Alert_Message_TextColor"] = Primary_text;
            Application.Current.Resources["Alert_Positive_TextColor"] = Primary;
            Application.Current.Resources["Alert_Negative_TextColor"] = Primary_text;
            Application.Current.Resources["Alert_Separator_Color"] = Divider;
            Application.Current.Resources["Alert_Positive_Button_Background_Color"] = Accent;
            Application.Current.Resources["Alert_Negative_Button_Background_Color"] = Accent;
            Application.Current.Resources["Alert_Background_Color"] = Accent;

            Application.Current.Resources["Alert_Frame_Color"] = Divider;

            Application.Current.Resources["Checkbox_Color"] = Primary;

            Application.Current.Resources["Checkbox_Message_TextColor"] = Dark_Secondary_Text;

            // The same pattern as BarTextColor: "#FFFFFF" in DARK and "#171717" in LIGHT.
            if (IsPrimaryThemeSelected)
            {
                Application.Current.Resources["BottomLine_Entry_TextColor"] = Primary_text2;
            }
            else
            {
                Application.Current.Resources["BottomLine_Entry_TextColor"] = Primary_text;
            }
            Application.Current.Resources["BottomLine_Entry_Placeholder_Color"] = Dark_Secondary_Text;
            Application.Current.Resources["BottomLine_Entry_Line_Color"] = Divider;
            Application.Current.Resources["BottomLine_Entry_Line_BackgroundColor"] = Transparent;

            // The loader overlay reuses PopupBG, and its spinner uses Primary.
            Application.Current.Resources["Loader_Background_Color"] = PopupBG;
            Application.Current.Resources["Loader_Color"] = Primary;

            Application.Current.Resources["ScrollBackgroundColor"] = Accent;
            Application.Current.Resources["Detail_Cell_Title_TextColor"] = Light_Secondary_Text;
            Application.Current.Resources["Detail_Cell_Value_TextColor"] = Primary_text;

            // Selected and unselected dropdown entries share text and background colours, so these
            // keys do not tell a selected item apart by colour.
            Application.Current.Resources["Dropdown_List_Background_Color"] = Accent;
            Application.Current.Resources["Dropdown_List_TextColor"] = Primary_text;
            Application.Current.Resources["Dropdown_List_Outline_Color"] = Divider;
            Application.Current.Resources["Dropdown_List_Icon_Color"] = Primary_text;
            Application.Current.Resources["Dropdown_List_Icon_Background_Color"] = Accent;
            Application.Current.Resources["Dropdown_List_Selected_TextColor"] = Primary_text;
            Application.Current.Resources["Dropdown_List_Selected_Background_Color"] = Accent;

            // Report screen keys. Most surfaces are Accent, dividers and placeholders are Divider,
            // and the clear button and search placeholder use the fixed Nav_Background.
            Application.Current.Resources["ReportLabelTxtColor"] = Primary;
            Application.Current.Resources["SearchBGColor"] = Accent;
            Application.Current.Resources["SearchLayoutColor"] = Accent;
            Application.Current.Resources["GridLayoutColor"] = Accent;
            Application.Current.Resources["ParentLayoutColor"] = Accent;
            Application.Current.Resources["ReportTextColor"] = Primary_text;
            Application.Current.Resources["ClearBtnBGColor"] = Nav_Background;
            Application.Current.Resources["ReportPlaceHolderColor"] = Divider;
            Application.Current.Resources["CancelBtnText"] = Primary_text;
            Application.Current.Resources["BoxDevider"] = Light_Secondary_Text;
            Application.Current.Resources["ReportDevider"] = Divider;
            Application.Current.Resources["ReportIndecatorColor"] = Primary_text;
            Application.Current.Resources["ReportDateTxtColor"] = Light_Secondary_Text;
            Application.Current.Resources["ReportNoDataBGColor"] = Divider;
            Application.Current.Resources["ReportMasterViewBGColor"] = Light_Secondary_Text;
            Application.Current.Resources["StockReportViewColor"] = Nav_Background;
            Application.Current.Resources["ReportSearchPlacHolColor"] = Nav_Background;
            Application.Current.Resources["ReportStockParentBGColor"] = Accent;
            Application.Current.Resources["StockSearchChildBGColor"] = Accent;

            // DARK uses Nav_Background and LIGHT uses Divider. Both are "#2E2E2E" in DARK, so the
            // branch changes the result only in LIGHT, where it gives "#EEEEEE" instead of
            // "#2E2E2E".
            if (IsPrimaryThemeSelected)
            {
                Application.Current.Resources["StockSearchParentBGColor"] = Nav_Background;
            }
            else 
            {
                Application.Current.Resources["StockSearchParentBGColor"] = Divider;
            }
           

            Application.Current.Resources["SearchPlaceholderColor"] = Divider;
            Application.Current.Resources["SearchEntryTextColor"] = Primary_text;
            Application.Current.Resources["StockSearchCuntryBtnTxtColor"] = Primary_text;
            Application.Current.Resources["StockSearchFilterTxtColor"] = Primary_text;
            Application.Current.Resources["StockSearchBttomBgColor"] = Accent;
            Application.Current.Resources["StockSearchBottomBtnsTxtColor"] = Primary_text;

            // Same choice and result as StockSearchParentBGColor: "#2E2E2E" in DARK and "#EEEEEE"
            // in LIGHT.
            if (IsPrimaryThemeSelected)
            {
                Application.Current.Resources["StockSearchListPopupBGColor"] = Nav_Background;
            }
            else
            {
                Application.Current.Resources["StockSearchListPopupBGColor"] = Divider;
            }
          
            // The stock search list popup label uses Primary, while list labels use Primary_text.
            Application.Current.Resources["StockSearchListPopUpLabelTxtColor"] = Primary;
            Application.Current.Resources["StockSearchListBGColor"] = Accent;
            Application.Current.Resources["StockSearchListlabelTextColor"] = Primary_text;
            // SegDev keys alternate Accent and Divider for nested backgrounds, so each inner layer
            // contrasts with the one around it in either theme.
            Application.Current.Resources["SegDevPopUpTitleBGColor"] = Accent;
            Application.Current.Resources["SegDevPopUpTitleLabelTxtColor"] = Primary;
            Application.Current.Resources["SegDevPopUpBtnTxtColor"] = Primary_text;
            Application.Current.Resources["SegDevPopUpLabelColor"] = Light_Secondary_Text;
            Application.Current.Resources["SegDevDivider"] = Divider;
            Application.Current.Resources["SegDevActivityIndecator"] = Primary_text;
            Application.Current.Resources["SegDevPageParentBGColor"] = Divider;
            Application.Current.Resources["SegDevPageGridBGColor"] = Accent;
            Application.Current.Resources["SegDevPageInnerGridBGColor"] = Divider;
            Application.Current.Resources["SegDevInnerStackBgColor"] = Accent;
            Application.Current.Resources["SegDevInnerStackLabelTxtColor"] = Light_Secondary_Text;
            Application.Current.Resources["SegDevBoxViewSeparatorColor"] = Light_Secondary_Text;
            Application.Current.Resources["SegDevCheckBoxColor"] = Primary;
            Application.Current.Resources["SegDevCheckBoxLabelColor"] = Primary_text;
            Application.Current.Resources["SegDevMobilePageLayoutBGColor"] = Accent;
            Application.Current.Resources["SegDevMobileLabelTxtColor"] = Primary_text;
            Application.Current.Resources["SegDevStockParentBGColor"] = Accent;

            // The font button inverts the usual pairing: Accent text on a Primary fill.
            Application.Current.Resources["FontButton_Text_Color"] = Accent;
            Application.Current.Resources["FontButton_Background_Color"] = Primary;

            // The bottom area uses EntryBG, which is "#000000" in DARK and "#EEEEEE" in LIGHT.
            Application.Current.Resources["Bottom_Background_Color"] = EntryBG;
            Application.Current.Resources["Bottom_Text_Heading_Color"] = Dark_Secondary_Text;
            Application.Current.Resources["Bottom_Text_Color"] = Dark_Secondary_Text;

            // Segment control: unchecked Light_Secondary_Text, checked Primary, thumb
            // Primary_text.
            Application.Current.Resources["Segment_Unchecked_Color"] = Light_Secondary_Text;
            Application.Current.Resources["Segment_Checked_Color"] = Primary;
            Application.Current.Resources["Segment_Thumb_Color"] = Primary_text;

            // Both keys read SpecificElementBackgroundColor, which currently repeats Divider's hex
            // in each theme.
            Application.Current.Resources["SelectQuestion_BG_Color"] = SpecificElementBackgroundColor;
            Application.Current.Resources["Total_Buy_Sell_BG_Color"] = SpecificElementBackgroundColor;

            // In the FinTab segment, selected text is Accent and deselected text is Primary. The
            // time segment swaps these two, with Primary for selected and Accent for deselected.
            Application.Current.Resources["FinTabBGColor"] = Accent;
            Application.Current.Resources["FinTabTextColor"] = Primary_text;
            Application.Current.Resources["FinTabDividerColor"] = Divider;
            Application.Current.Resources["FinTabListViewColor"] = Accent;
            Application.Current.Resources["FinTabSegTintColor"] = Primary;
            Application.Current.Resources["FinTabSegSelectedTextColor"] = Accent;
            Application.Current.Resources["FinTabSegDeSelectedTextColor"] = Primary;
            Application.Current.Resources["FinTabSegDeSelectedBGColor"] = Accent;
            Application.Current.Resources["FinTabSegBorderColor"] = Primary;
            Application.Current.Resources["FinTabTimeSegSelectedTextColor"] = Primary;
            Application.Current.Resources["FinTabTimeSegDeSelectedTextColor"] = Accent;
            Application.Current.Resources["FinTabSegBGColor"] = Divider;
            Application.Current.Resources["FinTabListViewTextColor"] = Primary_text;

            // SummaryViewTitleTextColor has no branch and takes Primary_text2, which is "#FFFFFF"
            // in both themes, over a Divider title background.
            Application.Current.Resources["SummaryViewBGColor"] = Accent;
            Application.Current.Resources["SummaryViewTitleBG"] = Divider;
            Application.Current.Resources["SummaryViewTitleTextColor"] = Primary_text2;
            Application.Current.Resources["SummaryViewTextColor"] = Primary_text;
            // The password eye is Primary when enabled and Light_Secondary_Text when disabled.
            Application.Current.Resources["Password_Eye_Disabled_Color"] = Light_Secondary_Text;
            Application.Current.Resources["Password_Eye_Enabled_Color"] = Primary;

            // The news filter uses Accent backgrounds and Primary_text text. Its placeholder takes
            // Divider.
            Application.Current.Resources["NewsFilterBG"] = Accent;
            Application.Current.Resources["NewsFilterTextColor"] = Primary_text;
            Application.Current.Resources["NewsFilterEntryBG"] = Accent;
            Application.Current.Resources["NewsFilterEntryTextColor"] = Primary_text;
            Application.Current.Resources["NewsFilterPlaceholderColor"] = Divider;
            Application.Current.Resources["NewsFilterPlaceholderColor"] = Divider;
            Application.Current.Resources["NewsStockParentBGColor"] = Accent;

            // The web view background takes Primary_text: "#FFFFFF" in DARK and "#171717" in
            // LIGHT.
            Application.Current.Resources["WebView_Background_Color"] = Primary_text;

            // Pre-login keys. LoginBGColor and AlternatePositiveColor follow PositiveTrand, and
            // OpenBGColor and GuestLoginBtnBGColor follow Primary.
            Application.Current.Resources["LoginBGColor"] = PositiveTrand;
            Application.Current.Resources["OpenBGColor"] = Primary;
            Application.Current.Resources["PreLoginHeadBGColor"] = Accent;
            Application.Current.Resources["AlternatePositiveColor"] = PositiveTrand;
            Application.Current.Resources["AlternateNegativeColor"] = NegativeTrand;
            Application.Current.Resources["ExcahngeNameAndLoginSymbolColor"] = Primary_text;
            Application.Current.Resources["PreLoginTopIconColor"] = Primary_text;
            Application.Current.Resources["PreLoginDateTimeColor"] = Primary_text;
            Application.Current.Resources["OpenAnAccountBtnTextColor"] = Primary_text;
            Application.Current.Resources["OpenAnAccountBtnBGColor"] = Divider;
            Application.Current.Resources["GuestLoginBtnTextColor"] = Primary_text;
            Application.Current.Resources["GuestLoginBtnBGColor"] = Primary;
            Application.Current.Resources["OptionsPopUpBGColor"] = Divider;
            Application.Current.Resources["OptionsPopUpListBGColor"] = Accent;
            Application.Current.Resources["OptionsPopUpLabelTextColor"] = Primary_text;
            Application.Current.Resources["LoginHomeBtnIconTextColor"] = Primary_text;
            // The custom entry's placeholder and text share Primary_text, so placeholder text is
            // not dimmed through these keys.
            Application.Current.Resources["CustomEntry_Background_Color"] = Accent;
            Application.Current.Resources["CustomEntry_Text_Color"] = Primary_text;
            Application.Current.Resources["CustomEntry_Placeholder_Color"] = Primary_text;
            Application.Current.Resources["PreLogin_Exchange_Bottom_Line_Color"] = Divider;

            // TV keys: the top bar, active icon and selected text all take Primary.
            Application.Current.Resources["TVBGColor"] = Divider;
            Application.Current.Resources["TVTopBarColor"] = Primary;
            Application.Current.Resources["TVIconActivColor"] = Primary;
            Application.Current.Resources["TVTextSelectColor"] = Primary;

            // Deselected TV icon and text follow the BarTextColor pattern: "#FFFFFF" in DARK and
            // "#171717" in LIGHT.
            if (IsPrimaryThemeSelected)
            {
                Application.Current.Resources["TVIconDeSelectColor"] = Primary_text2;
                Application.Current.Resources["TVTextDeSelectColor"] = Primary_text2;
            }
            else
            {
                Application.Current.Resources["TVIconDeSelectColor"] = Primary_text;
                Application.Current.Resources["TVTextDeSelectColor"] = Primary_text;
            }
            Application.Current.Resources["RadioButtonTitle_TextColor"] = Primary_text;

            // Chart keys start here. The chart background is Accent, the same surface as most
            // screens.
            Application.Current.Resources["ChartBackgroundColor"] = Accent;

            // All eight axis keys, primary and secondary, take Light_Secondary_Text: "#BDBDBD" in
            // DARK and "#808080" in LIGHT.
            Application.Current.Resources["PrimaryAxisTextColor"] = Light_Secondary_Text;
            Application.Current.Resources["PrimaryAxisLineColor"] = Light_Secondary_Text;
            Application.Current.Resources["PrimaryAxisTickColor"] = Light_Secondary_Text;
            Application.Current.Resources["PrimaryAxisGridLineColor"] = Light_Secondary_Text;

            Application.Current.Resources["SecondaryAxisTextColor"] = Light_Secondary_Text;
            Application.Current.Resources["SecondaryAxisLineColor"] = Light_Secondary_Text;
            Application.Current.Resources["SecondaryAxisTickColor"] = Light_Secondary_Text;
            Application.Current.Resources["SecondaryAxisGridLineColor"] = Light_Secondary_Text;

            // Every trackball part except the label text gets the same colour. The label text uses
            // Accent so it contrasts with the label background.
            Application.Current.Resources["TrackballLineColor"] = Primary_text;
            Application.Current.Resources["TrackballLableBackgroundColor"] = Primary_text;
            Application.Current.Resources["TrackballLableTextColor"] = Accent;
            Application.Current.Resources["TrackballLableCircleColor"] = Primary_text;
            Application.Current.Resources["TrackballLableBorderColor"] = Primary_text;
            Application.Current.Resources["LegendTextColor"] = Primary_text;

            // The line series uses Primary, and a selected data point uses NeutralTrand, which
            // equals Primary_text in each theme.
            Application.Current.Resources["LineChartColor"] = Primary;
            Application.Current.Resources["LineChartDataPointSelectColor"] = NeutralTrand;

            // OHLC and candle series colour falling bars with NegativeTrand and rising bars with
            // PositiveTrand. A selected point takes Primary_text.
            Application.Current.Resources["OHLCBearFillColor"] = NegativeTrand;
            Application.Current.Resources["OHLCBullFillColor"] = PositiveTrand;
            Application.Current.Resources["OHLCSelectedDataPointColor"] = Primary_text;

            Application.Current.Resources["CandleBearFillColor"] = NegativeTrand;
            Application.Current.Resources["CandleBullFillColor"] = PositiveTrand;
            Application.Current.Resources["CandleSelectedDataPointColor"] = Primary_text;

            // Indicator series: SMA uses NegativeTrand.
            Application.Current.Resources["SMALineChartColor"] = NegativeTrand;

            // In STOCH, only the signal line is PositiveTrand. The period, upper and lower lines
            // share NegativeTrand.
            Application.Current.Resources["STOCHSignalLineColor"] = PositiveTrand;
            Application.Current.Resources["STOCHPeriodLineColor"] = NegativeTrand;
            Application.Current.Resources["STOCHUpperLineColor"] = NegativeTrand;
            Application.Current.Resources["STOCHLowerLineColor"] = NegativeTrand;

            // MACD: the main line is PositiveTrand, the signal line NegativeTrand, and the
            // histogram Primary.
            Application.Current.Resources["MACDLineColor"] = PositiveTrand;
            Application.Current.Resources["MACDSignalLineColor"] = NegativeTrand;
            Application.Current.Resources["MACDHistogramColor"] = Primary;

            // The BB upper and lower bands share PositiveTrand, and the signal line uses
            // NeutralTrand.
            Application.Current.Resources["BBUpperLineColor"] = PositiveTrand;
            Application.Current.Resources["BBLowerLineColor"] = PositiveTrand;
            Application.Current.Resources["BBSignalLineColor"] = NeutralTrand;

            // Signal lines for these indicators share NeutralTrand, which is "#FFFFFF" in DARK and
            // "#171717" in LIGHT.
            Application.Current.Resources["MMSignalLineColor"] = NeutralTrand;
            Application.Current.Resources["MMUpperLineColor"] = PositiveTrand;
            Application.Current.Resources["EMASignalLineColor"] = NeutralTrand;
            Application.Current.Resources["ADSignalLineColor"] = NeutralTrand;
            Application.Current.Resources["ATSignalLineColor"] = NeutralTrand;
            Application.Current.Resources["TMAignalLineColor"] = NeutralTrand;

            // The PSAR bubbles and the RSI bands use PositiveTrand, and the RSI signal line uses
            // NeutralTrand.
            Application.Current.Resources["PSARBubbleColor"] = PositiveTrand;
            Application.Current.Resources["RSIUpperLineColor"] = PositiveTrand;
            Application.Current.Resources["RSILowerLineColor"] = PositiveTrand;
            Application.Current.Resources["RSISignalLineColor"] = NeutralTrand;
            Application.Current.Resources["TechIndicatorLineColor"] = NeutralTrand;

            // Pie chart markers take Primary_text, and the legend text is Dark_Secondary_Text.
            Application.Current.Resources["PieChartDataMarkerColor"] = Primary_text;
            Application.Current.Resources["PieChartLegendTextColor"] = Dark_Secondary_Text;

            // The page background uses EntryBG, the same value as Bottom_Background_Color.
            Application.Current.Resources["Page_Background"] = EntryBG;
            

            // The area series line takes Primary.
            Application.Current.Resources["AreaLineColor"] = Primary;

            // This static flag is set to false on every construction, whichever theme is chosen.
            ChartUtilityConstants.EnableAnimation = false;

            Application.Current.Resources["AreaLineColor"] = Primary;
            // The area gradient runs between Dark_Secondary_Text as stop one and Primary as stop
            // two. Only stop two changes with the theme.
            Application.Current.Resources["AreaGradientStopTwo"] = Primary;
            Application.Current.Resources["AreaGradientStopOne"] = Dark_Secondary_Text;
            

           
            // The chart separator and the second chart's bars take Divider.
            Application.Current.Resources["ChartSeperatorColor"] = Divider;
            Application.Current.Resources["SecondChartBarColor"] = Divider;

            // The crosshair stroke is Primary and its label text is Primary_text.
            Application.Current.Resources["CrossHairStrokeColor"] = Primary;

            
            Application.Current.Resources["CrossHairLabelTextColor"] = Primary_text;
            
            // This key is written for both themes from EntryBG: "#000000" in DARK and "#EEEEEE" in
            // LIGHT.
            Application.Current.Resources["InvestmentDetailView_DarkBGColor"] = EntryBG;
            
        }
    }
}

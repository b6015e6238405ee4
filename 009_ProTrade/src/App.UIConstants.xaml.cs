/*
 * Copies entries from the application's XAML resource dictionary into static members of
 * UIConstants and DropdownUIConstants, so other code can read colors, font sizes, styles and
 * paddings without looking them up by key. initializeUiConstants reads each entry by key from
 * Application.Current.Resources and casts it to the member's type. A few members get fixed values
 * in code instead: transparent colors, the RestType choices and a disabled chart animation flag.
 * The custom font is chosen by the runtime platform. The method must run only after the dictionary
 * holds every key it reads, and each value is read once, so replacing a resource later does not
 * change what these members hold.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    /// <summary>
    /// Application class.
    /// </summary>
    public partial class App : Application, UserAgreementDelegate
    {
        /// <summary>
        /// Initializes the UI constants.
        /// </summary>
        protected void initializeUiConstants()
        {
            //Frequently Used Color
            UIConstants.Accent = (Color)Application.Current.Resources["Accent"];
            // Each lookup uses the dictionary indexer, which throws on an absent key rather than
            // returning null, and the cast unboxes a Color. A misspelled or missing key therefore
            // stops the method at that line and leaves every later member at its default value.
            UIConstants.Dark_Secondary_Text = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            UIConstants.Light_Secondary_Text = (Color)Application.Current.Resources["Light_Secondary_Text"];
            // Primary_text, Primary, Accent, Divider, Light_Secondary_Text and the three trend
            // entries are read again further down for dropdown, popup and chart members. Renaming
            // one of these keys means updating those later reads as well.
            UIConstants.Primary_text = (Color)Application.Current.Resources["Primary_text"];
            UIConstants.Primary = (Color)Application.Current.Resources["Primary"];
            // The key differs from the member name here: Page_Background is filled from the
            // "EntryBG" entry. A search by member name alone will not find the resource that sets
            // it.
            UIConstants.Page_Background = (Color)Application.Current.Resources["EntryBG"];
            UIConstants.PositiveTrand = (Color)Application.Current.Resources["PositiveTrand"];
            UIConstants.Divider = (Color)Application.Current.Resources["Divider"];
            // Nav_Background likewise takes the "Primary2" entry, not a key matching its own name.
            UIConstants.Nav_Background = (Color)Application.Current.Resources["Primary2"];
            UIConstants.NegativeTrand = (Color)Application.Current.Resources["NegativeTrand"];
            // PopupBG is a separate entry from the popup title colors set in the Popups region,
            // which read the bar color keys instead.
            UIConstants.PopupBG = (Color)Application.Current.Resources["PopupBG"];
            UIConstants.NeutralTrand = (Color)Application.Current.Resources["NeutralTrand"];

            //Segment Deselect UI Constants
            UIConstants.SGDeselectTextColor = (Color)Application.Current.Resources["SGDeselectTextColor"];
            // The deselected segment colors come in a set of three (text, bottom line,
            // background), and the selected set below mirrors it key for key. Adding a fourth
            // color to one set means adding the matching key to both the XAML and the other set.
            UIConstants.SGDeselectBottomLineColor = (Color)Application.Current.Resources["SGDeselectBottomLineColor"];
            UIConstants.SGDeselectBGColor = (Color)Application.Current.Resources["SGDeselectBGColor"];

            //Segment Select UI Constants
            UIConstants.SGSelectTextColor = (Color)Application.Current.Resources["SGSelectTextColor"];
            // The selected segment colors are read only if every deselect key above was found,
            // because a missing key throws before this point.
            UIConstants.SGSelectBottomLineColor = (Color)Application.Current.Resources["SGSelectBottomLineColor"];
            UIConstants.SGSelectBGColor = (Color)Application.Current.Resources["SGSelectBGColor"];

            //Frequently Used Resource
            UIConstants.ButtonFontFamily = (string)Application.Current.Resources["CustomFontRegularStyle"];
            // ButtonFontFamily takes the "CustomFontRegularStyle" entry, and both font entries are
            // cast to string. An entry declared as any other type, such as an OnPlatform value,
            // fails the cast with InvalidCastException.
            UIConstants.CustomFontLightStyle = (string)Application.Current.Resources["CustomFontLightStyle"];
            // These entries must be OnIdiom<double> objects; an entry declared as a plain double
            // fails this cast. The Cell_ sizes further down use the same resource type but add a
            // second conversion.
            UIConstants.TitleSize = (OnIdiom<double>)Application.Current.Resources["TitleSize"];
            UIConstants.SubTitleSize = (OnIdiom<double>)Application.Current.Resources["SubTitleSize"];
            UIConstants.NormalSize = (OnIdiom<double>)Application.Current.Resources["NormalSize"];
            UIConstants.LargeMediumSize = (OnIdiom<double>)Application.Current.Resources["LargeMediumSize"];
            UIConstants.MediumSize = (OnIdiom<double>)Application.Current.Resources["MediumSize"];
            // The remaining text sizes, from LargeMedium down to Micro, follow the same pattern,
            // one entry per member with the key equal to the member name.
            UIConstants.SmallSize = (OnIdiom<double>)Application.Current.Resources["SmallSize"];
            UIConstants.ExtraSmallSize = (OnIdiom<double>)Application.Current.Resources["ExtraSmallSize"];
            UIConstants.MicroSize = (OnIdiom<double>)Application.Current.Resources["MicroSize"];


            //Frequently Used Size
            UIConstants.filterHeight = (double)Application.Current.Resources["filterHeight"];
            // Casting an object to double only succeeds when the boxed value is exactly a double,
            // so these entries must be declared as doubles in XAML. An integer entry holding 1
            // throws InvalidCastException here rather than becoming 1.0.
            UIConstants.reportFilterHeight = (double)Application.Current.Resources["reportFilterHeight"];
            UIConstants.App_DividerHeight = (double)Application.Current.Resources["App_DividerHeight"];
            UIConstants.App_CheckboxSize = (double)Application.Current.Resources["App_CheckboxSize"];
            UIConstants.App_EntryTextSize = (double)Application.Current.Resources["App_EntryTextSize"];
            UIConstants.App_ButtonBorderWidth = (double)Application.Current.Resources["App_ButtonBorderWidth"];
            // These four are unboxed as int instead, so their entries must be integers. An entry
            // written as a double, for example 8.0, throws even though the number is whole.
            UIConstants.App_ButtonBorderRadius = (int)Application.Current.Resources["App_ButtonBorderRadius"];
            UIConstants.App_OneLabelCellSize = (int)Application.Current.Resources["App_OneLabelCellSize"];
            UIConstants.App_TwoLabelCellSize = (int)Application.Current.Resources["App_TwoLabelCellSize"];
            UIConstants.App_ThreeLabelCellSize = (int)Application.Current.Resources["App_ThreeLabelCellSize"];
            // Line and row spacing return to the double unboxing rule above.
            UIConstants.App_CellLineSpacing = (double)Application.Current.Resources["App_CellLineSpacing"];
            UIConstants.App_CellRowSpacing = (double)Application.Current.Resources["App_CellRowSpacing"];


            //Cell Custom Size
            UIConstants.Cell_TitleSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_TitleSize"];
            // Each cell size converts in two steps. The inner cast checks that the entry is an
            // OnIdiom<double>, and the outer explicit double conversion picks the value for the
            // current device idiom at this moment. For example, an entry with Phone set to 12 and
            // Tablet set to 16 stores 12 on a phone and 16 on a tablet.
            UIConstants.Cell_SubTitleSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_SubTitleSize"];
            UIConstants.Cell_NormalSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_NormalSize"];
            UIConstants.Cell_LargeMediumSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_LargeMediumSize"];
            UIConstants.Cell_MediumSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_MediumSize"];
            // Only the resolved number is kept, so the member no longer refers to the OnIdiom
            // object. An idiom left unset in the XAML entry yields that property's default of 0.
            UIConstants.Cell_SmallSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_SmallSize"];
            UIConstants.Cell_ExtraSmallSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_ExtraSmallSize"];
            UIConstants.Cell_MicroSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_MicroSize"];

            //Cell Custom Height
            UIConstants.Cell_TitleHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_TitleHeight"];
            // The cell heights use the same two-step conversion as the cell sizes. A height and
            // its matching size come from separate keys, so they are not linked by the code.
            UIConstants.Cell_SubTitleHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_SubTitleHeight"];
            UIConstants.Cell_NormalHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_NormalHeight"];
            UIConstants.Cell_LargeMediumHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_LargeMediumHeight"];
            UIConstants.Cell_MediumHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_MediumHeight"];
            UIConstants.Cell_SmallHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_SmallHeight"];
            UIConstants.Cell_ExtraSmallHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_ExtraSmallHeight"];
            UIConstants.Cell_MicroHeight = (double)(OnIdiom<double>)Application.Current.Resources["Cell_MicroHeight"];

            //App Cell Label Style
            UIConstants.App_TitleLabelStyle = (Style)Application.Current.Resources["App_TitleLabelStyle"];
            // Style is a reference type, so each member refers to the same Style instance the
            // dictionary holds rather than to a copy. A cast failure here means the key exists but
            // holds something other than a Style.
            UIConstants.App_SubTitleLabelStyle = (Style)Application.Current.Resources["App_SubTitleLabelStyle"];
            UIConstants.App_NormalLabelStyle = (Style)Application.Current.Resources["App_NormalLabelStyle"];
            UIConstants.App_LargeMediumLabelStyle = (Style)Application.Current.Resources["App_LargeMediumLabelStyle"];
            UIConstants.App_MediumLabelStyle = (Style)Application.Current.Resources["App_MediumLabelStyle"];
            UIConstants.App_SmallLabelStyle = (Style)Application.Current.Resources["App_SmallLabelStyle"];
            // The eight App_ label styles line up one for one with the eight text sizes read
            // earlier: Title, SubTitle, Normal, LargeMedium, Medium, Small, ExtraSmall and Micro.
            UIConstants.App_ExtraSmallLabelStyle = (Style)Application.Current.Resources["App_ExtraSmallLabelStyle"];
            UIConstants.App_MicroLabelStyle = (Style)Application.Current.Resources["App_MicroLabelStyle"];

            //Cell Label Style
            UIConstants.Cell_TitleLabelStyle = (Style)Application.Current.Resources["Cell_TitleLabelStyle"];
            // The Cell_ label styles follow the same order, with two extra members mixed in.
            UIConstants.Cell_SubTitleLabelStyle = (Style)Application.Current.Resources["Cell_SubTitleLabelStyle"];
            UIConstants.Cell_NormalLabelStyle = (Style)Application.Current.Resources["Cell_NormalLabelStyle"];
            // CellDetail_LabelStyle and SQCell_MediumLabelStyle sit among the Cell_ styles but are
            // read from their own keys in the same way.
            UIConstants.CellDetail_LabelStyle = (Style)Application.Current.Resources["CellDetail_LabelStyle"];
            UIConstants.Cell_LargeMediumLabelStyle = (Style)Application.Current.Resources["Cell_LargeMediumLabelStyle"];
            UIConstants.Cell_MediumLabelStyle = (Style)Application.Current.Resources["Cell_MediumLabelStyle"];
            UIConstants.Cell_SmallLabelStyle = (Style)Application.Current.Resources["Cell_SmallLabelStyle"];
            UIConstants.SQCell_MediumLabelStyle = (Style)Application.Current.Resources["SQCell_MediumLabelStyle"];
            UIConstants.Cell_ExtraSmallLabelStyle = (Style)Application.Current.Resources["Cell_ExtraSmallLabelStyle"];
            UIConstants.Cell_MicroLabelStyle = (Style)Application.Current.Resources["Cell_MicroLabelStyle"];

            //Frequently Used Button Style
            UIConstants.App_BottomPositiveButtonStyle = (Style)Application.Current.Resources["ThemePositiveButtonStyle"];
            // App_BottomPositiveButtonStyle and Login_ThemeButtonStyle are both read from
            // "ThemePositiveButtonStyle", so the two members refer to one Style instance.
            UIConstants.Login_ThemeButtonStyle = (Style)Application.Current.Resources["ThemePositiveButtonStyle"];
            UIConstants.SimplePositiveEnabledButtonStyle = (Style)Application.Current.Resources["SimplePositiveEnabledButtonStyle"];
            // Border_ButtonStyle is a separate entry from the Border_Button colors near the end of
            // the method. The code does not link the two.
            UIConstants.Border_ButtonStyle = (Style)Application.Current.Resources["Border_ButtonStyle"];

            //App Constant Padding
            UIConstants.App_CommonCellPadding = (OnPlatform<Thickness>)Application.Current.Resources["App_CommonCellPadding"];
            // These padding entries must be OnPlatform<Thickness> objects and are stored without
            // resolving. An entry declared as a plain Thickness fails the cast.
            UIConstants.App_OneLabelCellPadding = (OnPlatform<Thickness>)Application.Current.Resources["App_OneLabelCellPadding"];
            UIConstants.App_DividerMargin = (OnPlatform<Thickness>)Application.Current.Resources["App_DividerMargin"];
            UIConstants.App_ThreeLabelCellPadding = (OnPlatform<Thickness>)Application.Current.Resources["App_ThreeLabelCellPadding"];
            // App_CellSaperatorMargin is read by this exact spelling, and the XAML key has to
            // match it character for character.
            UIConstants.App_CellSaperatorMargin = (OnPlatform<Thickness>)Application.Current.Resources["App_CellSaperatorMargin"];

            //HomeScreenTemplates Constants
            UIConstants.HST_NoDataLabelStyle = (Style)Application.Current.Resources["HST_NoDataLabelStyle"];
            // The retry button style and the no-data label style are the only two
            // HomeScreenTemplates entries read.
            UIConstants.HST_RetryButtonStyle = (Style)Application.Current.Resources["HST_RetryButtonStyle"];

            //StockSearchChild&ParrentColorConstants 
            UIConstants.StockSearchParentBGColor = (Color)Application.Current.Resources["StockSearchParentBGColor"];
            UIConstants.SearchPlaceholderColor = (Color)Application.Current.Resources["SearchPlaceholderColor"];
            // The twelve stock search colors in this block are straight key-to-member copies, with
            // each key equal to its member name, including its spelling.
            UIConstants.SearchEntryTextColor = (Color)Application.Current.Resources["SearchEntryTextColor"];
            UIConstants.StockSearchCuntryBtnTxtColor = (Color)Application.Current.Resources["StockSearchCuntryBtnTxtColor"];
            UIConstants.StockSearchFilterTxtColor = (Color)Application.Current.Resources["StockSearchFilterTxtColor"];
            UIConstants.StockSearchBttomBgColor = (Color)Application.Current.Resources["StockSearchBttomBgColor"];
            UIConstants.StockSearchBottomBtnsTxtColor = (Color)Application.Current.Resources["StockSearchBottomBtnsTxtColor"];
            UIConstants.StockSearchListPopupBGColor = (Color)Application.Current.Resources["StockSearchListPopupBGColor"];
            UIConstants.StockSearchListPopUpLabelTxtColor = (Color)Application.Current.Resources["StockSearchListPopUpLabelTxtColor"];
            UIConstants.StockSearchListBGColor = (Color)Application.Current.Resources["StockSearchListBGColor"];
            UIConstants.StockSearchListlabelTextColor = (Color)Application.Current.Resources["StockSearchListlabelTextColor"];
            UIConstants.StockSearchChildBGColor = (Color)Application.Current.Resources["StockSearchChildBGColor"];

            // Color Constants for CustomEntry
            UIConstants.CustomEntry_Text_Color = (Color)Application.Current.Resources["CustomEntry_Text_Color"];
            // The three CustomEntry colors cover text, background and placeholder. Any of them
            // missing stops the method before the SegDev block.
            UIConstants.CustomEntry_Background_Color = (Color)Application.Current.Resources["CustomEntry_Background_Color"];
            UIConstants.CustomEntry_Placeholder_Color = (Color)Application.Current.Resources["CustomEntry_Placeholder_Color"];

            // SegmentChart&OtherDevideColorConstants
            UIConstants.SegDevPopUpTitleBGColor = (Color)Application.Current.Resources["SegDevPopUpTitleBGColor"];
            // The seventeen SegDev colors in this block are plain key-to-member copies. A key
            // spelled differently from its member fails at the indexer, not at compile time.
            UIConstants.SegDevPopUpTitleLabelTxtColor = (Color)Application.Current.Resources["SegDevPopUpTitleLabelTxtColor"];
            UIConstants.SegDevPopUpBtnTxtColor = (Color)Application.Current.Resources["SegDevPopUpBtnTxtColor"];
            UIConstants.SegDevPopUpLabelColor = (Color)Application.Current.Resources["SegDevPopUpLabelColor"];
            UIConstants.SegDevDivider = (Color)Application.Current.Resources["SegDevDivider"];
            UIConstants.SegDevActivityIndecator = (Color)Application.Current.Resources["SegDevActivityIndecator"];
            UIConstants.SegDevPageParentBGColor = (Color)Application.Current.Resources["SegDevPageParentBGColor"];
            UIConstants.SegDevPageGridBGColor = (Color)Application.Current.Resources["SegDevPageGridBGColor"];
            UIConstants.SegDevPageInnerGridBGColor = (Color)Application.Current.Resources["SegDevPageInnerGridBGColor"];
            UIConstants.SegDevInnerStackBgColor = (Color)Application.Current.Resources["SegDevInnerStackBgColor"];
            UIConstants.SegDevInnerStackLabelTxtColor = (Color)Application.Current.Resources["SegDevInnerStackLabelTxtColor"];
            UIConstants.SegDevBoxViewSeparatorColor = (Color)Application.Current.Resources["SegDevBoxViewSeparatorColor"];
            // The check box color and the check box label color come from separate entries, so
            // they can differ.
            UIConstants.SegDevCheckBoxColor = (Color)Application.Current.Resources["SegDevCheckBoxColor"];
            UIConstants.SegDevCheckBoxLabelColor = (Color)Application.Current.Resources["SegDevCheckBoxLabelColor"];
            UIConstants.SegDevMobilePageLayoutBGColor = (Color)Application.Current.Resources["SegDevMobilePageLayoutBGColor"];
            UIConstants.SegDevMobileLabelTxtColor = (Color)Application.Current.Resources["SegDevMobileLabelTxtColor"];
            UIConstants.SegDevStockParentBGColor = (Color)Application.Current.Resources["SegDevStockParentBGColor"];

            // DateLabelStyle
            UIConstants.DateLabelStyle = (Style)Application.Current.Resources["DateLabelStyle"];

            // Color Constants for search view in Reports
            UIConstants.SearchBGColor = (Color)Application.Current.Resources["SearchBGColor"];
            // The eighteen report search colors start here, each read from a key equal to its
            // member name.
            UIConstants.SearchLayoutColor = (Color)Application.Current.Resources["SearchLayoutColor"];
            UIConstants.GridLayoutColor = (Color)Application.Current.Resources["GridLayoutColor"];
            UIConstants.ParentLayoutColor = (Color)Application.Current.Resources["ParentLayoutColor"];
            UIConstants.ReportSearchPlacHolColor = (Color)Application.Current.Resources["ReportSearchPlacHolColor"];
            UIConstants.ClearBtnBGColor = (Color)Application.Current.Resources["ClearBtnBGColor"];
            UIConstants.ReportPlaceHolderColor = (Color)Application.Current.Resources["ReportPlaceHolderColor"];
            UIConstants.CancelBtnText = (Color)Application.Current.Resources["CancelBtnText"];
            UIConstants.BoxDevider = (Color)Application.Current.Resources["BoxDevider"];
            UIConstants.ReportLabelTxtColor = (Color)Application.Current.Resources["ReportLabelTxtColor"];
            // Member names with unusual spellings here, such as ReportIndecatorColor and
            // ReportDevider, are also the resource keys read, so both must change together.
            UIConstants.ReportIndecatorColor = (Color)Application.Current.Resources["ReportIndecatorColor"];
            UIConstants.ReportDevider = (Color)Application.Current.Resources["ReportDevider"];
            UIConstants.ReportDateTxtColor = (Color)Application.Current.Resources["ReportDateTxtColor"];
            UIConstants.ReportNoDataBGColor = (Color)Application.Current.Resources["ReportNoDataBGColor"];
            UIConstants.ReportMasterViewBGColor = (Color)Application.Current.Resources["ReportMasterViewBGColor"];
            UIConstants.StockReportViewColor = (Color)Application.Current.Resources["StockReportViewColor"];
            UIConstants.ReportTextColor = (Color)Application.Current.Resources["ReportTextColor"];
            // ReportStockParentBGColor is one of several per-screen stock parent background colors
            // read from separate keys, alongside SegDevStockParentBGColor and
            // NewsStockParentBGColor.
            UIConstants.ReportStockParentBGColor = (Color)Application.Current.Resources["ReportStockParentBGColor"];

            // Color Constants for tab Reports
            UIConstants.FinTabBGColor = (Color)Application.Current.Resources["FinTabBGColor"];
            // The thirteen FinTab colors follow, covering the tab, its list view and two segment
            // controls.
            UIConstants.FinTabTextColor = (Color)Application.Current.Resources["FinTabTextColor"];
            UIConstants.FinTabDividerColor = (Color)Application.Current.Resources["FinTabDividerColor"];
            UIConstants.FinTabListViewColor = (Color)Application.Current.Resources["FinTabListViewColor"];
            UIConstants.FinTabSegTintColor = (Color)Application.Current.Resources["FinTabSegTintColor"];
            UIConstants.FinTabSegSelectedTextColor = (Color)Application.Current.Resources["FinTabSegSelectedTextColor"];
            UIConstants.FinTabSegDeSelectedTextColor = (Color)Application.Current.Resources["FinTabSegDeSelectedTextColor"];
            UIConstants.FinTabSegDeSelectedBGColor = (Color)Application.Current.Resources["FinTabSegDeSelectedBGColor"];
            UIConstants.FinTabSegBorderColor = (Color)Application.Current.Resources["FinTabSegBorderColor"];
            // The time segment has its own selected and deselected text colors, separate from the
            // FinTabSeg pair above.
            UIConstants.FinTabTimeSegSelectedTextColor = (Color)Application.Current.Resources["FinTabTimeSegSelectedTextColor"];
            UIConstants.FinTabTimeSegDeSelectedTextColor = (Color)Application.Current.Resources["FinTabTimeSegDeSelectedTextColor"];
            UIConstants.FinTabSegBGColor = (Color)Application.Current.Resources["FinTabSegBGColor"];
            UIConstants.FinTabListViewTextColor = (Color)Application.Current.Resources["FinTabListViewTextColor"];

            //Summary Color Constants
            UIConstants.SummaryViewBGColor = (Color)Application.Current.Resources["SummaryViewBGColor"];
            // The four summary view colors cover the background, the title background, the title
            // text and the body text.
            UIConstants.SummaryViewTitleBG = (Color)Application.Current.Resources["SummaryViewTitleBG"];
            UIConstants.SummaryViewTitleTextColor = (Color)Application.Current.Resources["SummaryViewTitleTextColor"];
            UIConstants.SummaryViewTextColor = (Color)Application.Current.Resources["SummaryViewTextColor"];

            //Scroll Background
            UIConstants.ScrollBackgroundColor = (Color)Application.Current.Resources["ScrollBackgroundColor"];

            //Loader Color
            UIConstants.Loader_Color = (Color)Application.Current.Resources["Loader_Color"];

            //News Filter Color
            UIConstants.NewsFilterBG = (Color)Application.Current.Resources["NewsFilterBG"];
            // The six news filter colors are read here, ending with the news stock parent
            // background.
            UIConstants.NewsFilterTextColor = (Color)Application.Current.Resources["NewsFilterTextColor"];
            UIConstants.NewsFilterEntryBG = (Color)Application.Current.Resources["NewsFilterEntryBG"];
            UIConstants.NewsFilterEntryTextColor = (Color)Application.Current.Resources["NewsFilterEntryTextColor"];
            UIConstants.NewsFilterPlaceholderColor = (Color)Application.Current.Resources["NewsFilterPlaceholderColor"];
            UIConstants.NewsStockParentBGColor = (Color)Application.Current.Resources["NewsStockParentBGColor"];

            //WebView Color
            UIConstants.WebView_Background_Color = (Color)Application.Current.Resources["WebView_Background_Color"];

            //Dropdown Color
            UIConstants.Dropdown_List_Background_Color = (Color)Application.Current.Resources["Dropdown_List_Background_Color"];
            // The dropdown list colors cover the background, text, outline, icon and icon
            // background. The two selected-state colors below are read separately. These are
            // UIConstants members, distinct from the DropdownUIConstants members set later.
            UIConstants.Dropdown_List_TextColor = (Color)Application.Current.Resources["Dropdown_List_TextColor"];
            UIConstants.Dropdown_List_Outline_Color = (Color)Application.Current.Resources["Dropdown_List_Outline_Color"];
            UIConstants.Dropdown_List_Icon_Color = (Color)Application.Current.Resources["Dropdown_List_Icon_Color"];
            UIConstants.Dropdown_List_Icon_Background_Color = (Color)Application.Current.Resources["Dropdown_List_Icon_Background_Color"];

            UIConstants.Dropdown_List_Selected_TextColor = (Color)Application.Current.Resources["Dropdown_List_Selected_TextColor"];
            UIConstants.Dropdown_List_Selected_Background_Color = (Color)Application.Current.Resources["Dropdown_List_Selected_Background_Color"];

            //Border Button Constants
            UIConstants.Border_Button_TextColor = (Color)Application.Current.Resources["Border_Button_TextColor"];
            UIConstants.Border_Button_BackgroundColor = (Color)Application.Current.Resources["Border_Button_BackgroundColor"];
            UIConstants.Border_Button_BorderColor = (Color)Application.Current.Resources["Border_Button_BorderColor"];

            // ScannersFontSize is unboxed as a plain double, unlike the OnIdiom text sizes, so it
            // does not vary by device idiom.
            UIConstants.ScannersFontSize = (double)Application.Current.Resources["ScannersFontSize"];
            UIConstants.Login_OptionMessageLabelStyle = (Style)Application.Current.Resources["Login_OptionMessageLabelStyle"];

            // These six members are set from UIConstants.RestType values in code, not from
            // resources. They do not depend on any XAML entry and cannot fail the way the lookups
            // can.
            UIConstants.CorpActionAPI = UIConstants.RestType.TRKDCorpAction;
            UIConstants.FiiDiiAPI = UIConstants.RestType.TRKDFiidii;
            UIConstants.BBAPI = UIConstants.RestType.TRKDBB;
            UIConstants.GlobalMarketAPI = UIConstants.RestType.TRKDGlobalMarket;
            UIConstants.IndianMarketAPI = UIConstants.RestType.TRKDIndianMarket;
            UIConstants.MarketOverviewAPI = UIConstants.RestType.TRKDMarketOverview;
            // The bar chart colors re-read the "NegativeTrand" and "PositiveTrand" entries already
            // copied into NegativeTrand and PositiveTrand. They therefore match those members as
            // read during this call.
            UIConstants.BarChartNegativeColor = (Color)Application.Current.Resources["NegativeTrand"];
            UIConstants.BarChartPositiveColor = (Color)Application.Current.Resources["PositiveTrand"];

            #region Custom Dropdown Color

            // DDButtonColor and DDCellColor are fixed to Color.Transparent in code. The other
            // dropdown colors reuse the shared Primary_text, Accent and Divider entries, so
            // editing those entries also restyles the custom dropdown.
            DropdownUIConstants.DDButtonColor = Color.Transparent;
            DropdownUIConstants.DDButtonTextColor = (Color)Application.Current.Resources["Primary_text"];

            DropdownUIConstants.DDBGColor = (Color)Application.Current.Resources["Accent"];
            DropdownUIConstants.DDCellColor = Color.Transparent;
            DropdownUIConstants.DDCellIconColor = (Color)Application.Current.Resources["Primary_text"];
            DropdownUIConstants.DDCellTextColor = (Color)Application.Current.Resources["Primary_text"];
            DropdownUIConstants.DDDividerColor = (Color)Application.Current.Resources["Divider"];

            #endregion

            #region Popups

            // The popup title text and background come from "BarTextColor" and
            // "BarBackgroundColor", and the title separator reuses Accent.
            UIConstants.PopupTitleTextColor = (Color)Application.Current.Resources["BarTextColor"];
            UIConstants.PopupTitleBGColor = (Color)Application.Current.Resources["BarBackgroundColor"];
            UIConstants.PopupTitleSeperatorColor = (Color)Application.Current.Resources["Accent"];

            // ViewTitleColor and ViewIconColor both take "BarTextColor", the same entry as the
            // popup title text.
            UIConstants.ViewTitleColor = (Color)Application.Current.Resources["BarTextColor"];
            UIConstants.ViewIconColor = (Color)Application.Current.Resources["BarTextColor"];

            // The popup header is fixed to transparent in code rather than read from a resource.
            UIConstants.PopupHeaderColor = Color.Transparent;
            #endregion

            #region Chart Constant Color

            // The chart background reuses Accent, the same entry as the dropdown background.
            UIConstants.ChartBackgroundColor = (Color)Application.Current.Resources["Accent"];

            // All eight axis colors, primary and secondary, read "Light_Secondary_Text", so every
            // axis part shares one color. Giving any part its own color needs a new resource key.
            UIConstants.PrimaryAxisTextColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
            UIConstants.PrimaryAxisLineColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
            UIConstants.PrimaryAxisTickColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
            UIConstants.PrimaryAxisGridLineColor = (Color)Application.Current.Resources["Light_Secondary_Text"];

            UIConstants.SecondaryAxisTextColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
            UIConstants.SecondaryAxisLineColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
            UIConstants.SecondaryAxisTickColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
            UIConstants.SecondaryAxisGridLineColor = (Color)Application.Current.Resources["Light_Secondary_Text"];

            // The trackball uses Primary_text, the line series uses Primary, and a selected data
            // point uses NeutralTrand.
            UIConstants.TrackballLineColor = (Color)Application.Current.Resources["Primary_text"];
            UIConstants.LineChartColor = (Color)Application.Current.Resources["Primary"];
            UIConstants.LineChartDataPointSelectColor = (Color)Application.Current.Resources["NeutralTrand"];

            // The OHLC and candle series use the same rule as the bar chart: bear takes
            // NegativeTrand and bull takes PositiveTrand.
            UIConstants.OHLCBearFillColor = (Color)Application.Current.Resources["NegativeTrand"];
            UIConstants.OHLCBullFillColor = (Color)Application.Current.Resources["PositiveTrand"];

            UIConstants.CandleBearFillColor = (Color)Application.Current.Resources["NegativeTrand"];
            UIConstants.CandleBullFillColor = (Color)Application.Current.Resources["PositiveTrand"];

            // The stochastic and MACD lines are split between the two trend entries: signal and
            // MACD lines use PositiveTrand, while period and MACD signal lines use NegativeTrand.
            // The MACD histogram uses Primary.
            UIConstants.STOCHSignalLineColor = (Color)Application.Current.Resources["PositiveTrand"];
            UIConstants.STOCHPeriodLineColor = (Color)Application.Current.Resources["NegativeTrand"];

            UIConstants.MACDLineColor = (Color)Application.Current.Resources["PositiveTrand"];
            UIConstants.MACDSignalLineColor = (Color)Application.Current.Resources["NegativeTrand"];
            UIConstants.MACDHistogramColor = (Color)Application.Current.Resources["Primary"];

            // The eight indicator line colors in this block all read NeutralTrand.
            UIConstants.BBSignalLineColor = (Color)Application.Current.Resources["NeutralTrand"];
            UIConstants.MMSignalLineColor = (Color)Application.Current.Resources["NeutralTrand"];
            UIConstants.EMASignalLineColor = (Color)Application.Current.Resources["NeutralTrand"];
            UIConstants.ADSignalLineColor = (Color)Application.Current.Resources["NeutralTrand"];
            UIConstants.ATSignalLineColor = (Color)Application.Current.Resources["NeutralTrand"];
            UIConstants.TMAignalLineColor = (Color)Application.Current.Resources["NeutralTrand"];
            UIConstants.RSISignalLineColor = (Color)Application.Current.Resources["NeutralTrand"];
            UIConstants.TechIndicatorLineColor = (Color)Application.Current.Resources["NeutralTrand"];

            // The pie chart markers use Primary_text, and the legend text uses
            // Dark_Secondary_Text.
            UIConstants.PieChartDataMarkerColor = (Color)Application.Current.Resources["Primary_text"];
            UIConstants.PieChartLegendTextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            #endregion

            // Chart animation is turned off in code, and nothing in this method turns it back on.
            ChartUtilityConstants.EnableAnimation = false;

            // Device.RuntimePlatform is compared with the literal "Android". Every other platform,
            // not only iOS, takes the else branch.
            if (Xamarin.Forms.Device.RuntimePlatform == "Android") {
                UIConstants.CustomFont = ClientConstants.AndroidSecondaryFont;
            }
            else
            {
                // Any non-Android runtime gets the IOSSecondaryFont value from ClientConstants.
                UIConstants.CustomFont = ClientConstants.IOSSecondaryFont;
            }

        }
    }
}

namespace ProTrade
{
    using Xamarin.Forms;

    /// <summary>
    /// Every member except the constructor is static, so the whole app shares one set of look
    /// settings. Each setting keeps its type's default until startup code assigns it: null for the
    /// string, Style, OnIdiom and OnPlatform members, and zero for the numbers.
    /// </summary>
    public class UIConstants
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIConstants"/> class.
        /// </summary>
        public UIConstants()
        {
            // This instance constructor writes a static property. The pie chart marker colour is
            // therefore white only once a UIConstants object has been created, and every new
            // instance sets it back to white, overwriting any colour assigned in between.
            PieChartDataMarkerColor = Color.White;
        }

        /// <summary>
        /// Gets or sets the custom font.
        /// </summary>
        /// <value>The custom font.</value>
        public static string CustomFont { get; set; }

        /// <summary>
        /// Gets or sets the app name.
        /// </summary>
        /// <value>The app name.</value>
        public static string AppName { get; set; }


        /// <summary>
        /// Gets or sets the custom font light style.
        /// </summary>
        /// <value>The custom font light style.</value>
        public static string CustomFontLightStyle { get; set; }

        /// <summary>
        /// Gets or sets the color of the accent.
        /// </summary>
        /// <value>The color of the accent.</value>
        public static Color Accent { get; set; }

        /// <summary>
        /// Gets or sets the color of the primary.
        /// </summary>
        /// <value>The color of the primary.</value>
        public static Color Primary { get; set; }

        /// <summary>
        /// Gets or sets the color of the primary text.
        /// </summary>
        /// <value>The color of the primary text.</value>
        public static Color Primary_text { get; set; }

        /// <summary>
        /// Gets or sets the color of the dark secondary text.
        /// </summary>
        /// <value>The color of the dark secondary text.</value>
        public static Color Dark_Secondary_Text { get; set; }

        /// <summary>
        /// Gets or sets the color of the light secondary text.
        /// </summary>
        /// <value>The color of the light secondary text.</value>
        public static Color Light_Secondary_Text { get; set; }

        /// <summary>
        /// Gets or sets the color of the page background.
        /// </summary>
        /// <value>The color of the page background.</value>
        public static Color Page_Background { get; set; }

        /// <summary>
        /// Gets or sets the color of the divider.
        /// </summary>
        /// <value>The color of the divider.</value>
        public static Color Divider { get; set; }

        /// <summary>
        /// Gets or sets the color of the navigation background.
        /// </summary>
        /// <value>The color of the navigation background.</value>
        public static Color Nav_Background { get; set; }

        /// <summary>
        /// Gets or sets the color of the positive trand.
        /// </summary>
        /// <value>The color of the positive trand.</value>
        public static Color PositiveTrand { get; set; }

        /// <summary>
        /// Gets or sets the color of the negative trand.
        /// </summary>
        /// <value>The color of the negative trand.</value>
        public static Color NegativeTrand { get; set; }

        /// <summary>
        /// Gets or sets the color of the popup bg.
        /// </summary>
        /// <value>The color of the popup bg.</value>
        public static Color PopupBG { get; set; }

        /// <summary>
        /// Gets or sets the color of the neutral trand.
        /// </summary>
        /// <value>The color of the neutral trand.</value>
        public static Color NeutralTrand { get; set; }


        /// Grid Global Constant
        public static Color SearchBGColor { get; set; } 
        /// <summary>
        /// The grid layout colours below are plain static colours with no documentation. Each stays
        /// at its default until the theme setup assigns it.
        /// </summary>
        public static Color SearchLayoutColor { get; set; }   
        public static Color GridLayoutColor { get; set; }
        public static Color ParentLayoutColor { get; set; }

        /// <summary>
        /// Report colours are plain static settings. Setting one here changes every report screen
        /// that reads it.
        /// </summary>
        public static Color ReportSearchPlacHolColor { get; set; }
        public static Color ClearBtnBGColor { get; set; }
        public static Color ReportPlaceHolderColor { get; set; }
        public static Color CancelBtnText { get; set; }
        public static Color BoxDevider { get; set; }

        /// <summary>
        /// Report label and indicator colours are read wherever reports draw. Changing them affects
        /// all report screens together.
        /// </summary>
        public static Color ReportLabelTxtColor { get; set; }
        public static Color ReportIndecatorColor { get; set; }

        public static Color ReportDevider { get; set; }

        /// <summary>
        /// Report date text and the background shown when there is no data.
        /// </summary>
        public static Color ReportDateTxtColor { get; set; }
        public static Color ReportNoDataBGColor { get; set; }

        /// <summary>
        /// The background of the report master view.
        /// </summary>
        public static Color ReportMasterViewBGColor { get; set; }

        /// Stock Report Constant
        /// <summary>
        /// The stock report view color.
        /// </summary>
        public static Color StockReportViewColor { get; set; }
        /// <summary>
        /// Text and parent background colours for the stock report, next to StockReportViewColor.
        /// </summary>
        public static Color ReportTextColor { get; set; }
        public static Color ReportStockParentBGColor { get; set; }

        /// <summary>
        /// Gets or sets the button font family.
        /// </summary>
        /// <value>The button font family.</value>
        public static string ButtonFontFamily { get; set; }

        /// Segment And Dividend Constant
        
        /// <summary>
        /// Gets or sets the color of the sg deselect text.
        /// </summary>
        /// <value>The color of the sg deselect text.</value>
        public static Color SGDeselectTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the sg deselect bottom line.
        /// </summary>
        /// <value>The color of the sg deselect bottom line.</value>
        public static Color SGDeselectBottomLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the sg deselect bg.
        /// </summary>
        /// <value>The color of the sg deselect bg.</value>
        public static Color SGDeselectBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the sg select text.
        /// </summary>
        /// <value>The color of the sg select text.</value>
        public static Color SGSelectTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the sg select bottom line.
        /// </summary>
        /// <value>The color of the sg select bottom line.</value>
        public static Color SGSelectBottomLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the sg select bg.
        /// </summary>
        /// <value>The color of the sg select bg.</value>
        public static Color SGSelectBGColor { get; set; }


        #region Navigatio Title Size
        /// <summary>
        /// Gets the size of the title.
        /// </summary>
        /// <value>The size of the title.</value>
        public static OnIdiom<double> TitleSize { get; set; }
        /// <summary>
        /// Gets the size of the sub title.
        /// </summary>
        /// <value>The size of the sub title.</value>
        public static OnIdiom<double> SubTitleSize { get; set; }
        /// <summary>
        /// Gets the size of the normal.
        /// </summary>
        /// <value>The size of the normal.</value>
        public static OnIdiom<double> NormalSize { get; set; }
        /// <summary>
        /// Gets the size of the large medium.
        /// </summary>
        /// <value>The size of the large medium.</value>
        public static OnIdiom<double> LargeMediumSize { get; set; }
        /// <summary>
        /// Gets the size of the medium.
        /// </summary>
        /// <value>The size of the medium.</value>
        public static OnIdiom<double> MediumSize { get; set; }
        /// <summary>
        /// Gets the size of the small.
        /// </summary>
        /// <value>The size of the small.</value>
        public static OnIdiom<double> SmallSize { get; set; }
        /// <summary>
        /// Gets the size of the extra small.
        /// </summary>
        /// <value>The size of the extra small.</value>
        public static OnIdiom<double> ExtraSmallSize { get; set; }
        /// <summary>
        /// Gets the size of the micro.
        /// </summary>
        /// <value>The size of the micro.</value>
        public static OnIdiom<double> MicroSize { get; set; }
        #endregion

        /// <summary>
        /// Gets the height of the filter.
        /// </summary>
        /// <value>The height of the filter.</value>
        public static double filterHeight { get; set; }

        /// <summary>
        /// Gets the height of the report filter.
        /// </summary>
        /// <value>The height of the report filter.</value>
        public static double reportFilterHeight { get; set; }

        /// <summary>
        /// Gets or sets the app divider height.
        /// </summary>
        /// <value>The app divider height.</value>
        public static double App_DividerHeight { get; set; }

        /// <summary>
        /// Gets or sets the size of the app checkbox.
        /// </summary>
        /// <value>The size of the app checkbox.</value>
        public static double App_CheckboxSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the app entry text.
        /// </summary>
        /// <value>The size of the app entry text.</value>
        public static double App_EntryTextSize { get; set; }

        /// <summary>
        /// Gets or sets the width of the app button border.
        /// </summary>
        /// <value>The width of the app button border.</value>
        public static double App_ButtonBorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the app button border radius.
        /// </summary>
        /// <value>The app button border radius.</value>
        public static int App_ButtonBorderRadius { get; set; }

        /// <summary>
        /// Gets or sets the size of the app one label cell.
        /// </summary>
        /// <value>The size of the app one label cell.</value>
        public static int App_OneLabelCellSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the app two label cell.
        /// </summary>
        /// <value>The size of the app two label cell.</value>
        public static int App_TwoLabelCellSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the app three label cell.
        /// </summary>
        /// <value>The size of the app three label cell.</value>
        public static int App_ThreeLabelCellSize { get; set; }

        /// <summary>
        /// Gets or sets the height of the app cell line spacing.
        /// </summary>
        /// <value>The height of the app cell line spacing.</value>
        public static double App_CellLineSpacing { get; set; }

        /// <summary>
        /// Gets or sets the height of the app cell row spacing.
        /// </summary>
        /// <value>The height of the app cell row spacing.</value>
        public static double App_CellRowSpacing { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell title.
        /// </summary>
        /// <value>The size of the cell title.</value>
        public static double Cell_TitleSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell sub title.
        /// </summary>
        /// <value>The size of the cell sub title.</value>
        public static double Cell_SubTitleSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell normal.
        /// </summary>
        /// <value>The size of the cell normal.</value>
        public static double Cell_NormalSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell large medium.
        /// </summary>
        /// <value>The size of the cell large medium.</value>
        public static double Cell_LargeMediumSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell medium.
        /// </summary>
        /// <value>The size of the cell medium.</value>
        public static double Cell_MediumSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell small.
        /// </summary>
        /// <value>The size of the cell small.</value>
        public static double Cell_SmallSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell extra small.
        /// </summary>
        /// <value>The size of the cell extra small.</value>
        public static double Cell_ExtraSmallSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the cell micro.
        /// </summary>
        /// <value>The size of the cell micro.</value>
        public static double Cell_MicroSize { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell title.
        /// </summary>
        /// <value>The height of the cell title.</value>
        public static double Cell_TitleHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell sub title.
        /// </summary>
        /// <value>The height of the cell sub title.</value>
        public static double Cell_SubTitleHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell normal.
        /// </summary>
        /// <value>The height of the cell normal.</value>
        public static double Cell_NormalHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell large medium.
        /// </summary>
        /// <value>The height of the cell large medium.</value>
        public static double Cell_LargeMediumHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell medium.
        /// </summary>
        /// <value>The height of the cell medium.</value>
        public static double Cell_MediumHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell small.
        /// </summary>
        /// <value>The height of the cell small.</value>
        public static double Cell_SmallHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell extra small.
        /// </summary>
        /// <value>The height of the cell extra small.</value>
        public static double Cell_ExtraSmallHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the cell micro.
        /// </summary>
        /// <value>The height of the cell micro.</value>
        public static double Cell_MicroHeight { get; set; }

        /// <summary>
        /// Gets or sets the app title label style.
        /// </summary>
        /// <value>The app title label style.</value>
        public static Style App_TitleLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the app sub title label style.
        /// </summary>
        /// <value>The app sub title label style.</value>
        public static Style App_SubTitleLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the app normal label style.
        /// </summary>
        /// <value>The app normal label style.</value>
        public static Style App_NormalLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the app large medium label style.
        /// </summary>
        /// <value>The app large medium label style.</value>
        public static Style App_LargeMediumLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the app medium label style.
        /// </summary>
        /// <value>The app medium label style.</value>
        public static Style App_MediumLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the app small label style.
        /// </summary>
        /// <value>The app small label style.</value>
        public static Style App_SmallLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the app extra small label style.
        /// </summary>
        /// <value>The app extra small label style.</value>
        public static Style App_ExtraSmallLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the app micro label style.
        /// </summary>
        /// <value>The app micro label style.</value>
        public static Style App_MicroLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the login option message label style.
        /// </summary>
        /// <value>The login option message label style.</value>
        public static Style Login_OptionMessageLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell title label style.
        /// </summary>
        /// <value>The cell title label style.</value>
        public static Style Cell_TitleLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell sub title label style.
        /// </summary>
        /// <value>The cell sub title label style.</value>
        public static Style Cell_SubTitleLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell normal label style.
        /// </summary>
        /// <value>The cell normal label style.</value>
        public static Style Cell_NormalLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell detail label style.
        /// </summary>
        /// <value>The cell detail label style.</value>
        public static Style CellDetail_LabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell large medium label style.
        /// </summary>
        /// <value>The cell large medium label style.</value>
        public static Style Cell_LargeMediumLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell medium label style.
        /// </summary>
        /// <value>The cell medium label style.</value>
        public static Style Cell_MediumLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell small label style.
        /// </summary>
        /// <value>The cell small label style.</value>
        public static Style Cell_SmallLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell extra small label style.
        /// </summary>
        /// <value>The cell extra small label style.</value>
        public static Style Cell_ExtraSmallLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the cell micro label style.
        /// </summary>
        /// <value>The cell micro label style.</value>
        public static Style Cell_MicroLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the square cell medium label style.
        /// </summary>
        /// <value>The square cell medium label style.</value>
        public static Style SQCell_MediumLabelStyle { get; set; }

        #region Button Style

        /// <summary>
        /// Gets or sets the app bottom positive button style.
        /// </summary>
        /// <value>The app bottom positive button style.</value>
        public static Style App_BottomPositiveButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the login theme button style.
        /// </summary>
        /// <value>The login theme button style.</value>
        public static Style Login_ThemeButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the login theme-Entry style.
        /// </summary>
        /// <value>The login theme-entry style.</value>
        public static Style Login_ThemeEntryStyle { get; set; }

        /// <summary>
        /// Gets or sets the color of the bottom entry line.
        /// </summary>
        /// <value>The color of the bottom entry line.</value>
        public static Color BottomLine_Entry_Line_Color { get; set; }

        /// <summary>
        /// Gets or sets the theme negative button style.
        /// </summary>
        /// <value>The theme negative button style.</value>
        public static Style ThemeNegativeButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the theme positive button style.
        /// </summary>
        /// <value>The theme positive button style.</value>
        public static Style ThemePositiveButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the simple positive enabled button style.
        /// </summary>
        /// <value>The simple positive enabled button style.</value>
        public static Style SimplePositiveEnabledButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the simple negative button style.
        /// </summary>
        /// <value>The simple negative button style.</value>
        public static Style SimpleNegativeButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the simple positive disabled button style.
        /// </summary>
        /// <value>The simple positive disabled button style.</value>
        public static Style SimplePositiveDisabledButtonStyle { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the app common cell padding.
        /// </summary>
        /// <value>The app common cell padding.</value>
        public static OnPlatform<Thickness> App_CommonCellPadding { get; set; }

        /// <summary>
        /// Gets or sets the app one label cell padding.
        /// </summary>
        /// <value>The app one label cell padding.</value>
        public static OnPlatform<Thickness> App_OneLabelCellPadding { get; set; }

        /// <summary>
        /// Gets or sets the app divider margin.
        /// </summary>
        /// <value>The app divider margin.</value>
        public static OnPlatform<Thickness> App_DividerMargin { get; set; }

        /// <summary>
        /// Gets or sets the app three label cell padding.
        /// </summary>
        /// <value>The app three label cell padding.</value>
        public static OnPlatform<Thickness> App_ThreeLabelCellPadding { get; set; }


        /// <summary>
        /// Gets or sets the app cell saperator margin.
        /// </summary>
        /// <value>The app cell saperator margin.</value>
        public static OnPlatform<Thickness> App_CellSaperatorMargin { get; set; }


        /// <summary>
        /// Gets or sets the hst no data label style.
        /// </summary>
        /// <value>The hst no data label style.</value>
        public static Style HST_NoDataLabelStyle { get; set; }

        /// <summary>
        /// Gets or sets the hst retry button style.
        /// </summary>
        /// <value>The hst retry button style.</value>
        public static Style HST_RetryButtonStyle { get; set; }


        /// <summary>
        /// Gets or sets the color of the stock search parent background.
        /// </summary>
        /// <value>The color of the stock search parent background.</value>
        public static Color StockSearchParentBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the search placeholder.
        /// </summary>
        /// <value>The color of the search placeholder.</value>
        public static Color SearchPlaceholderColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the search entry text.
        /// </summary>
        /// <value>The color of the search entry text.</value>
        public static Color SearchEntryTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search cunty btn text.
        /// </summary>
        /// <value>The color of the stock search cunty btn text.</value>
        public static Color StockSearchCuntryBtnTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search filter text.
        /// </summary>
        /// <value>The color of the stock search filter text.</value>
        public static Color StockSearchFilterTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search bttom background.
        /// </summary>
        /// <value>The color of the stock search bttom background.</value>
        public static Color StockSearchBttomBgColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search bottom bts text.
        /// </summary>
        /// <value>The color of the stock search bottom bts text.</value>
        public static Color StockSearchBottomBtnsTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search list popup background.
        /// </summary>
        /// <value>The color of the stock search list popup background.</value>
        public static Color StockSearchListPopupBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search list pop up label text.
        /// </summary>
        /// <value>The color of the stock search list pop up label text.</value>
        public static Color StockSearchListPopUpLabelTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search list background.
        /// </summary>
        /// <value>The color of the stock search list background.</value>
        public static Color StockSearchListBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search listlabel text.
        /// </summary>
        /// <value>The color of the stock search listlabel text.</value>
        public static Color StockSearchListlabelTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stock search child background.
        /// </summary>
        /// <value>The color of the stock search child background.</value>
        public static Color StockSearchChildBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev pop up title background.
        /// </summary>
        /// <value>The color of the seg dev pop up title background.</value>
        public static Color SegDevPopUpTitleBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev pop up title label text.
        /// </summary>
        /// <value>The color of the seg dev pop up title label text.</value>
        public static Color SegDevPopUpTitleLabelTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev pop up button text.
        /// </summary>
        /// <value>The color of the seg dev pop up button text.</value>
        public static Color SegDevPopUpBtnTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev pop up label.
        /// </summary>
        /// <value>The color of the seg dev pop up label.</value>
        public static Color SegDevPopUpLabelColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev divider.
        /// </summary>
        /// <value>The color of the seg dev divider.</value>
        public static Color SegDevDivider { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev activity indecator.
        /// </summary>
        /// <value>The color of the seg dev activity indecator.</value>
        public static Color SegDevActivityIndecator { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev page parent background.
        /// </summary>
        /// <value>The color of the seg dev page parent background.</value>
        public static Color SegDevPageParentBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev page grid background.
        /// </summary>
        /// <value>The color of the seg dev page grid background.</value>
        public static Color SegDevPageGridBGColor { get; set; }
        /// <summary>
        /// This colour has no doc comment, unlike the seg dev colours around it. It belongs to the
        /// same page, one grid level inside SegDevPageGridBGColor.
        /// </summary>
        public static Color SegDevPageInnerGridBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev inner stack background.
        /// </summary>
        /// <value>The color of the seg dev inner stack background.</value>
        public static Color SegDevInnerStackBgColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev inner stack label text.
        /// </summary>
        /// <value>The color of the seg dev inner stack label text.</value>
        public static Color SegDevInnerStackLabelTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev box view separator.
        /// </summary>
        /// <value>The color of the seg dev box view separator.</value>
        public static Color SegDevBoxViewSeparatorColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev check box.
        /// </summary>
        /// <value>The color of the seg dev check box.</value>
        public static Color SegDevCheckBoxColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev check box label.
        /// </summary>
        /// <value>The color of the seg dev check box label.</value>
        public static Color SegDevCheckBoxLabelColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev mobile page layout background.
        /// </summary>
        /// <value>The color of the seg dev mobile page layout background.</value>
        public static Color SegDevMobilePageLayoutBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev mobile label text.
        /// </summary>
        /// <value>The color of the seg dev mobile label text.</value>
        public static Color SegDevMobileLabelTxtColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the seg dev stock parent background.
        /// </summary>
        /// <value>The color of the seg dev stock parent background.</value>
        public static Color SegDevStockParentBGColor { get; set; }

        /// <summary>
        /// Gets or sets the date label style.
        /// </summary>
        /// <value>The date label style.</value>
        public static Style DateLabelStyle { get; set; }

        #region Financial Color Codes

        /// <summary>
        /// Gets or sets the color of the fin tab bg.
        /// </summary>
        /// <value>The color of the fin tab bg.</value>
        public static Color FinTabBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab text.
        /// </summary>
        /// <value>The color of the fin tab text.</value>
        public static Color FinTabTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab divider.
        /// </summary>
        /// <value>The color of the fin tab divider.</value>
        public static Color FinTabDividerColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab list view.
        /// </summary>
        /// <value>The color of the fin tab list view.</value>
        public static Color FinTabListViewColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab seg tint.
        /// </summary>
        /// <value>The color of the fin tab seg tint.</value>
        public static Color FinTabSegTintColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab seg selected text.
        /// </summary>
        /// <value>The color of the fin tab seg selected text.</value>
        public static Color FinTabSegSelectedTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab seg deselected text.
        /// </summary>
        /// <value>The color of the fin tab seg deselected text.</value>
        public static Color FinTabSegDeSelectedTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab seg deselected background.
        /// </summary>
        /// <value>The color of the fin tab seg deselected background.</value>
        public static Color FinTabSegDeSelectedBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab seg border.
        /// </summary>
        /// <value>The color of the fin tab seg border.</value>
        public static Color FinTabSegBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab time seg selected text.
        /// </summary>
        /// <value>The color of the fin tab time seg selected text.</value>
        public static Color FinTabTimeSegSelectedTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab time seg de selected text.
        /// </summary>
        /// <value>The color of the fin tab time seg de selected text.</value>
        public static Color FinTabTimeSegDeSelectedTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab seg background.
        /// </summary>
        /// <value>The color of the fin tab seg background.</value>
        public static Color FinTabSegBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fin tab list view text.
        /// </summary>
        /// <value>The color of the fin tab list view text.</value>
        public static Color FinTabListViewTextColor { get; set; }
        /// <summary>
        /// Gets or sets the color of the summary view bg.
        /// </summary>
        /// <value>The color of the summary view bg.</value>
        public static Color SummaryViewBGColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the summary view title bg.
        /// </summary>
        /// <value>The color of the summary view title bg.</value>
        public static Color SummaryViewTitleBG { get; set; }

        /// <summary>
        /// Gets or sets the color of the summary view title text.
        /// </summary>
        /// <value>The color of the summary view title text.</value>
        public static Color SummaryViewTitleTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the summary view text.
        /// </summary>
        /// <value>The color of the summary view text.</value>
        public static Color SummaryViewTextColor { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the color of the scroll background.
        /// </summary>
        /// <value>The color of the scroll background.</value>
        public static Color ScrollBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the loader.
        /// </summary>
        /// <value>The color of the loader.</value>
        public static Color Loader_Color { get; set; }

        #region News Module Styles

        /// <summary>
        /// Gets or sets the color of the news filter.
        /// </summary>
        /// <value>The color of the news filter.</value>
        public static Color NewsFilterBG { get; set; }

        /// <summary>
        /// Gets or sets the color of the news filter text.
        /// </summary>
        /// <value>The color of the news filter text.</value>
        public static Color NewsFilterTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the news filter entry bg.
        /// </summary>
        /// <value>The color of the news filter entry bg.</value>
        public static Color NewsFilterEntryBG { get; set; }

        /// <summary>
        /// Gets or sets the color of the news filter entry text.
        /// </summary>
        /// <value>The color of the news filter entry text.</value>
        public static Color NewsFilterEntryTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the news filter placeholder.
        /// </summary>
        /// <value>The color of the news filter placeholder.</value>
        public static Color NewsFilterPlaceholderColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the news stock parent background.
        /// </summary>
        /// <value>The color of the news stock parent background.</value>
        public static Color NewsStockParentBGColor { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the color of the dropdown list background.
        /// </summary>
        /// <value>The color of the dropdown list background.</value>
        public static Color Dropdown_List_Background_Color { get; set; }

        /// <summary>
        /// Gets or sets the color of the dropdown list text.
        /// </summary>
        /// <value>The color of the dropdown list text.</value>
        public static Color Dropdown_List_TextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the dropdown list outline.
        /// </summary>
        /// <value>The color of the dropdown list outline.</value>
        public static Color Dropdown_List_Outline_Color { get; set; }

        /// <summary>
        /// Gets or sets the color of the dropdown list icon.
        /// </summary>
        /// <value>The color of the dropdown list icon.</value>
        public static Color Dropdown_List_Icon_Color { get; set; }

        /// <summary>
        /// Gets or sets the color of the dropdown list icon background.
        /// </summary>
        /// <value>The color of the dropdown list icon background.</value>
        public static Color Dropdown_List_Icon_Background_Color { get; set; }

        /// <summary>
        /// Gets or sets the color of the dropdown list selected text.
        /// </summary>
        /// <value>The color of the dropdown list selected text.</value>
        public static Color Dropdown_List_Selected_TextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the dropdown list selected background.
        /// </summary>
        /// <value>The color of the dropdown list selected background.</value>
        public static Color Dropdown_List_Selected_Background_Color { get; set; }

        #region Common Button Styles
        /// <summary>
        /// Gets or sets the color of the border button text.
        /// </summary>
        /// <value>The color of the border button text.</value>
        public static Color Border_Button_TextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the border button background.
        /// </summary>
        /// <value>The color of the border button background.</value>
        public static Color Border_Button_BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the border button border.
        /// </summary>
        /// <value>The color of the border button border.</value>
        public static Color Border_Button_BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the border button style.
        /// </summary>
        /// <value>The border button style.</value>
        public static Style Border_ButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the buy button style.
        /// </summary>
        /// <value>The buy button style.</value>
        public static Style Buy_ButtonStyle { get; set; }

        /// <summary>
        /// Gets or sets the sell button style.
        /// </summary>
        /// <value>The sell button style.</value>
        public static Style Sell_ButtonStyle { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the color of the web view background.
        /// </summary>
        /// <value>The color of the web view background.</value>
        public static Color WebView_Background_Color { get; set; }
        /// <summary>
        /// Gets or sets the color of the custom entry background.
        /// </summary>
        /// <value>The color of the custom entry background.</value>
        public static Color CustomEntry_Background_Color { get; set; }

        /// <summary>
        /// Gets or sets the color of the custom entry text.
        /// </summary>
        /// <value>The color of the custom entry text.</value>
        public static Color CustomEntry_Text_Color { get; set; }

        /// <summary>
        /// Gets or sets the color of the custom entry placeholder.
        /// </summary>
        /// <value>The color of the custom entry placeholder.</value>
        public static Color CustomEntry_Placeholder_Color { get; set; }
        /// <summary>
        /// Gets or sets the size of the scanners font.
        /// </summary>
        /// <value>The size of the scanners font.</value>
        public static double ScannersFontSize { get; set; }
        /// <summary>
        /// The data source type of a REST feed.
        /// </summary>
        public enum RestType
        {
            /// <summary>
            /// The first member is pinned to 0 and each later one takes the next integer in
            /// declaration order, so TRKDCorpAction is 0, ACCORDCorpAction is 1 and
            /// ACCORDMarketOverview is 17. Adding, removing or reordering members changes these
            /// numbers for everything after that point, which breaks any stored or compared integer
            /// form.
            /// </summary>
            TRKDCorpAction = 0,
            /// <summary>
            /// ACCORDCorpAction is 1, one past TRKDCorpAction.
            /// </summary>
            ACCORDCorpAction,
            /// <summary>
            /// CMOTSCorpAction is 2.
            /// </summary>
            CMOTSCorpAction,
            /// <summary>
            /// The FII/DII group starts at 3, right after the three corporate action providers.
            /// </summary>
            TRKDFiidii,
            ACCORDFiidii,
            /// <summary>
            /// CMOTSFiiDii is 5.
            /// </summary>
            CMOTSFiiDii,
            /// <summary>
            /// The BB group runs from 6 to 8.
            /// </summary>
            TRKDBB,
            ACCORDBB,
            CMOTSBB,
            /// <summary>
            /// The global market group runs from 9 to 11, in TRKD, ACCORD, CMOTS order.
            /// </summary>
            TRKDGlobalMarket,
            ACCORDGlobalMarket,
            CMOTSGlobalMarket,
            /// <summary>
            /// In this group CMOTS comes before ACCORD, so TRKDIndianMarket is 12,
            /// CMOTSIndianMarket is 13 and ACCORDIndianMarket is 14. Code cannot assume the same
            /// provider sits at the same position in every group.
            /// </summary>
            TRKDIndianMarket,
            CMOTSIndianMarket,
            ACCORDIndianMarket,
            /// <summary>
            /// The market overview group also puts CMOTS second, giving TRKD 15, CMOTS 16 and
            /// ACCORD 17.
            /// </summary>
            TRKDMarketOverview,
            CMOTSMarketOverview,
            /// <summary>
            /// A trailing comma after the last member is legal in C# and does not add a member.
            /// </summary>
            ACCORDMarketOverview,

        }
        /// <summary>
        /// Gets or sets the corporate action API.
        /// </summary>
        /// <value>The corporate action.</value>
        public static RestType CorpActionAPI { get; set; }
        /// <summary>
        /// Gets or sets the fii di i.
        /// </summary>
        /// <value>The fii di i.</value>
        public static RestType FiiDiiAPI { get; set; }
        /// <summary>
        /// Gets or sets the bb.
        /// </summary>
        /// <value>The bb.</value>
        public static RestType BBAPI { get; set; }
        /// <summary>
        /// Gets or sets the global market.
        /// </summary>
        /// <value>The global market.</value>
        public static RestType GlobalMarketAPI { get; set; }
        /// <summary>
        /// States the indian market API.
        /// </summary>
        /// <value>The indian market API.</value>
        public static RestType IndianMarketAPI { get; set; }
        /// <summary>
        /// Market overview API.
        /// </summary>
        public static RestType MarketOverviewAPI { get; set; }

        /// Popup Title Text Color
        public static Color PopupTitleTextColor { get; set; }

        ///Popup Title Background Color
        public static Color PopupTitleBGColor { get; set; }

        /// Popup Title Seperator Color
        public static Color PopupTitleSeperatorColor { get; set; }

        /// Color to set to TitleView's title
        public static Color ViewTitleColor { get; set; }
        /// Color to set to TitleView's Icon (Back button, and Info button)
        public static Color ViewIconColor { get; set; }

        ///Popup Header Color 
        public static Color PopupHeaderColor { get; set; }

        ///Chart Background Color 
        public static Color ChartBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the primary axis text.
        /// </summary>
        /// <value>The color of the primary axis text.</value>
        public static Color PrimaryAxisTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the primary axis line.
        /// </summary>
        /// <value>The color of the primary axis line.</value>
        public static Color PrimaryAxisLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the primary axis tick.
        /// </summary>
        /// <value>The color of the primary axis tick.</value>
        public static Color PrimaryAxisTickColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the primary axis grid line.
        /// </summary>
        /// <value>The color of the primary axis grid line.</value>
        public static Color PrimaryAxisGridLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the secondary axis text.
        /// </summary>
        /// <value>The color of the secondary axis text.</value>
        public static Color SecondaryAxisTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the secondary axis line.
        /// </summary>
        /// <value>The color of the secondary axis line.</value>
        public static Color SecondaryAxisLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the secondary axis tick.
        /// </summary>
        /// <value>The color of the secondary axis tick.</value>
        public static Color SecondaryAxisTickColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the secondary axis grid line.
        /// </summary>
        /// <value>The color of the secondary axis grid line.</value>
        public static Color SecondaryAxisGridLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the trackball line.
        /// </summary>
        /// <value>The color of the trackball line.</value>
        public static Color TrackballLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the trackball lable background.
        /// </summary>
        /// <value>The color of the trackball lable background.</value>
        public static Color TrackballLableBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the trackball lable text.
        /// </summary>
        /// <value>The color of the trackball lable text.</value>
        public static Color TrackballLableTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the trackball lable circle.
        /// </summary>
        /// <value>The color of the trackball lable circle.</value>
        public static Color TrackballLableCircleColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the trackball lable border.
        /// </summary>
        /// <value>The color of the trackball lable border.</value>
        public static Color TrackballLableBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the legend text.
        /// </summary>
        /// <value>The color of the legend text.</value>
        public static Color LegendTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the line chart.
        /// </summary>
        /// <value>The color of the line chart.</value>
        public static Color LineChartColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the line chart data point select.
        /// </summary>
        /// <value>The color of the line chart data point select.</value>
        public static Color LineChartDataPointSelectColor { get; set; }

        /// <summary>
        /// OHLC bar fills for falling (bear) and rising (bull) periods. They need contrasting
        /// values, or the direction of each bar can no longer be told apart.
        /// </summary>
        public static Color OHLCBearFillColor { get; set; }
        public static Color OHLCBullFillColor { get; set; }
        /// <summary>
        /// The highlight colour for a selected OHLC data point. It should differ from both fills so
        /// the selection stays visible.
        /// </summary>
        public static Color OHLCSelectedDataPointColor { get; set; }

        /// <summary>
        /// Candle fills for falling (bear) and rising (bull) periods, kept separate from the OHLC
        /// colours so the two chart types can be themed independently.
        /// </summary>
        public static Color CandleBearFillColor { get; set; }
        public static Color CandleBullFillColor { get; set; }
        /// <summary>
        /// The highlight colour for a selected candle.
        /// </summary>
        public static Color CandleSelectedDataPointColor { get; set; }

        #region Technical Indicator Color Parameters

        /// <summary>
        /// Gets or sets the color of the sma line chart.
        /// </summary>
        /// <value>The color of the sma line chart.</value>
        public static Color SMALineChartColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stoch signal line.
        /// </summary>
        /// <value>The color of the stoch signal line.</value>
        public static Color STOCHSignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stoch period line.
        /// </summary>
        /// <value>The color of the stoch period line.</value>
        public static Color STOCHPeriodLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stoch upper line.
        /// </summary>
        /// <value>The color of the stoch upper line.</value>
        public static Color STOCHUpperLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the stoch lower line.
        /// </summary>
        /// <value>The color of the stoch lower line.</value>
        public static Color STOCHLowerLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the macdline.
        /// </summary>
        /// <value>The color of the macdline.</value>
        public static Color MACDLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the macd signal line.
        /// </summary>
        /// <value>The color of the macd signal line.</value>
        public static Color MACDSignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the macd histogram indicator.
        /// </summary>
        /// <value>The color of the macd histogram indicator.</value>
        public static Color MACDHistogramColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the bb upper line.
        /// </summary>
        /// <value>The color of the bb upper line.</value>
        public static Color BBUpperLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the bb lower line.
        /// </summary>
        /// <value>The color of the bb lower line.</value>
        public static Color BBLowerLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the bb signal line.
        /// </summary>
        /// <value>The color of the bb signal line.</value>
        public static Color BBSignalLineColor { get; set; }


        /// <summary>
        /// Gets or sets the color of the mm signal line.
        /// </summary>
        /// <value>The color of the mm signal line.</value>
        public static Color MMSignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the mm upper line.
        /// </summary>
        /// <value>The color of the mm upper line.</value>
        public static Color MMUpperLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the ema signal line.
        /// </summary>
        /// <value>The color of the ema signal line.</value>
        public static Color EMASignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the ad signal line.
        /// </summary>
        /// <value>The color of the ad signal line.</value>
        public static Color ADSignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the at signal line.
        /// </summary>
        /// <value>The color of the at signal line.</value>
        public static Color ATSignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the t ma ignal line.
        /// </summary>
        /// <value>The color of the t ma ignal line.</value>
        public static Color TMAignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the PSAR bubble.
        /// </summary>
        /// <value>The color of the PSAR bubble.</value>
        public static Color PSARBubbleColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the rsi upper line.
        /// </summary>
        /// <value>The color of the rsi upper line.</value>
        public static Color RSIUpperLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the rsi lower line.
        /// </summary>
        /// <value>The color of the rsi lower line.</value>
        public static Color RSILowerLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the rsi signal line.
        /// </summary>
        /// <value>The color of the rsi signal line.</value>
        public static Color RSISignalLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the tech indicator line.
        /// </summary>
        /// <value>The color of the tech indicator line.</value>
        public static Color TechIndicatorLineColor { get; set; }

        /// <summary>
        /// The stroke and fill of area series. The line is drawn over the fill, so the two need
        /// enough contrast for the edge to show.
        /// </summary>
        public static Color AreaLineColor { get; set; }
        public static Color AreaColor { get; set; }

        /// <summary>
        /// This is the only setting the constructor gives a value. It is white once any instance
        /// exists and keeps its default value before that.
        /// </summary>
        public static Color PieChartDataMarkerColor { get; set; }
        /// <summary>
        /// The text colour of pie chart legends, separate from the general LegendTextColor.
        /// </summary>
        public static Color PieChartLegendTextColor { get; set; }

        /// <summary>
        /// Bar chart colours for positive and negative values. Like the trend colours, they are set
        /// separately, so keeping them consistent with PositiveTrand and NegativeTrand is up to the
        /// setup code.
        /// </summary>
        public static Color BarChartPositiveColor { get; set; }
        public static Color BarChartNegativeColor { get; set; }
        #endregion
    }
}

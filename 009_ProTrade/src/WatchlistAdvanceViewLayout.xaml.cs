/*
 * Connects the row's XAML controls to the shared base layout and switches the row between header
 * and data modes. The constructor sets icon glyphs, colors and sizes, then hands each named
 * control to a base-class property so base code can act on this row. setUpHeader writes fixed
 * captions, while SetupCell binds labels, colors and visibility flags to a ScripModel.
 * removeBinding undoes those bindings and clears the context before the row is reused.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ProTrade.FontIcon;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WatchlistAdvanceViewLayout : NewScripModelBaseLayout
    {
        private FontIcon fontIcon = FontIcon.getInstance();
        public ICheckBoxClicked checkBoxClicked { get; set; }
        public WatchlistAdvanceViewLayout() : base()
        {
            InitializeComponent();
            fontIcon.setIcon(checkboxOn, CHECKBOX_ON);
            fontIcon.setIcon(checkboxOff, CHECKBOX_OFF);
            fontIcon.setIcon(dragIcon, DRAG);
            // The resource casts throw if a key is missing or holds another type; OnIdiom<double>
            // converts to the value for the current device idiom.
            checkboxOn.TextColor = (Color)Application.Current.Resources["Checkbox_Color"];
            checkboxOn.FontSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_TitleSize"];
            checkboxOff.TextColor = (Color)Application.Current.Resources["Checkbox_Color"];
            checkboxOff.FontSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_TitleSize"];
            dragIcon.TextColor = (Color)Application.Current.Resources["Checkbox_Color"];
            dragIcon.FontSize = (double)(OnIdiom<double>)Application.Current.Resources["Cell_TitleSize"];
            // These assignments are what let base-class logic reach this row's controls.
            CellLayout = cellLayout;
            MainLayoutStack = MainLayout;
            HeatMap = heatMap;
            CheckLayout = checkLayout;
            CheckboxOn = checkboxOn;
            CheckboxOff = checkboxOff;
            Firstcolumn = firstcolumn;
            SecondcolumnStack = secondcolumn;
            Symbol = symbol;
            Exchange = exchange;
            Change = change;
            Company = company;
            // The XAML fields Separator and FlashIcon share names with base properties, so the
            // base prefix is needed to assign the base member rather than the field itself.
            base.Separator = Separator;
            DragLayout = dragLayout;
            DragIcon = dragIcon;
            base.FlashIcon = FlashIcon;
        }
        public override void SetSeparatorVisiblity(bool isVisible)
        {
            Separator.IsVisible = isVisible;
        }
        public override void setUpHeader(double layoutHeight)
        {
            // A header row has no price tick, so the heat map stripe and flash marker are hidden;
            // BID and ASK are literal text while the other captions are localized.
            FlashIcon.IsVisible = false;
            heatMap.IsVisible = false;
            setLabelTextAndStye(symbol, L10n.Localize("SYMBOl_TEXT", ""), "PROTRADE_MEDIUM");
            setLabelTextAndStye(BPrice, "BID", "PROTRADE_SMALL");
            setLabelTextAndStye(ltp, L10n.Localize("LTP", ""), "PROTRADE_MEDIUM");
            setLabelTextAndStye(change, L10n.Localize("CHANGE_TEXT", ""), "PROTRADE_SMALL");
            setLabelTextAndStye(Sprice, "ASK", "PROTRADE_SMALL");
        }
        public override void SetupCell(ScripModel scripModel)
        {
            // The base setup runs first, then the context is set, so every binding path below
            // resolves against this ScripModel and updates when it raises property changes.
            base.SetupCell(scripModel);
            BindingContext = scripModel;
            if (scripModel != null)
            {
                // Symbol and company are copied once rather than bound, so they do not follow
                // later changes to the model.
                symbol.Text = scripModel.DisplaySymbol;
                company.Text = scripModel.SymbolDescription;
                BPrice.SetBinding(Label.TextProperty, "BidPriceNQty");
                ltp.SetBinding(Label.TextProperty, "LastTradePriceString");
                ltp.SetBinding(Label.TextColorProperty, "SignalColor");
                change.SetBinding(Label.TextProperty, "NetChangePctChange");
                change.SetBinding(Label.TextColorProperty, "SignalColor");
                Sprice.SetBinding(Label.TextProperty, "AskPriceNQty");
                checkboxOff.SetBinding(IsVisibleProperty, "IsCheckedOff");
                checkboxOn.SetBinding(IsVisibleProperty, "IsCheckedOn");
                dragIcon.SetBinding(IsVisibleProperty, "IsEditEnabled");
                dragLayout.SetBinding(IsVisibleProperty, "IsDragLayout");
                checkLayout.SetBinding(IsVisibleProperty, "IsCheckLayout");
                // Column, checkbox and drag-handle visibility all come from model flags, so edit
                // mode is driven entirely by the ScripModel.
                secondcolumn.SetBinding(IsVisibleProperty, "ThirdColumnVisiblity");
                heatMap.SetBinding(BackgroundColorProperty, "HeatMapColor");
                exchange.SetBinding(Label.TextProperty, "ExchangeName");
                FlashIcon.SetBinding(Label.TextColorProperty, "FlashIconColor");
                FlashIcon.SetBinding(Label.TextProperty, "FlashIcon");
            }
        }
        private void setLabelTextAndStye(Label lbl, string val, string fontSize)
        {
            lbl.Text = val;
            // The font size is a dynamic resource and follows theme changes, but the color is read
            // once when this method is called.
            lbl.SetDynamicResource(Label.FontSizeProperty, fontSize);
            lbl.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
        }
        public override void setUpDummyCompany()
        {
            setLabelTextAndStye(company, "Exchange", "PROTRADE_EXTRA_SMALL");
        }
        public override void removeBinding()
        {
            TradeVolume.RemoveBinding(Label.TextProperty);
            PerChange.RemoveBinding(Label.TextProperty);
            change.RemoveBinding(Label.TextProperty);
            change.RemoveBinding(Label.TextColorProperty);
            ltp.RemoveBinding(Label.TextColorProperty);
            checkboxOff.RemoveBinding(IsVisibleProperty);
            checkboxOn.RemoveBinding(IsVisibleProperty);
            dragIcon.RemoveBinding(IsVisibleProperty);
            dragLayout.RemoveBinding(IsVisibleProperty);
            checkLayout.RemoveBinding(IsVisibleProperty);
            secondcolumn.RemoveBinding(IsVisibleProperty);
            exchange.RemoveBinding(Label.TextProperty);
            company.RemoveBinding(Label.TextProperty);
            FlashIcon.RemoveBinding(Label.TextProperty);
            FlashIcon.RemoveBinding(Label.TextColorProperty);
            heatMap.RemoveBinding(BackgroundColorProperty);
            // Clearing the context last stops a recycled row from still showing or reacting to the
            // previous model.
            BindingContext = null;
        }
    }
}

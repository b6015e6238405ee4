/*
 * Builds a stock header in code as a three-row grid: a hidden one-line scrip row, a two-column row
 * that setupScrip binds to a scrip model and reveals, and a hidden scanner row. Fonts, colours and
 * margins come from dynamic resources, so theme changes restyle it in place.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockDetailTopView : ContentView
    {
        private StackLayout scripLayout, newScripLayout, firstcolumn, secondcolumn, Scannericons;
        private FontLabel signtext, FlashIcon;
        private Label symbol, bestBuyPrice, asksize, exchange, lastTradePrice, price, bestSellPrice, bidSize, company_s;
        private BaseLabel symbol_s, exchange_s, Price_s, Change_s;

        public StockDetailTopView()
        {
            // Creates every child view; the label fields stay null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Shows the scrip in the two-column layout, bound to the model so ticks show at once.
        /// </summary>
        public void setupScrip(ScripModel scripModel, Page page)
        {
            // Set the context first; the flash icon bindings made during construction resolve
            // against it too.
            BindingContext = scripModel;
            symbol_s.SetBinding(Label.TextProperty, "DisplaySymbol");
            exchange_s.SetBinding(Label.TextProperty, "ExchangeData");
            company_s.SetBinding(Label.TextProperty, "SymbolDescription");
            Price_s.SetBinding(Label.TextProperty, "LastTradePriceString");
            Price_s.SetBinding(Label.TextColorProperty, "SignalColor");
            Change_s.SetBinding(Label.TextProperty, "Price");
            // The two-column row starts hidden, so nothing shows until here.
            newScripLayout.IsVisible = true;
        }

        public void removeBinding()
        {
            symbol_s.RemoveBinding(Label.TextProperty);
            exchange_s.RemoveBinding(Label.TextProperty);
            company_s.RemoveBinding(Label.TextProperty);
            Price_s.RemoveBinding(Label.TextProperty);
            Price_s.RemoveBinding(Label.TextColorProperty);
            Change_s.RemoveBinding(Label.TextProperty);
            // Clearing the context also detaches the flash icon bindings, which are never removed
            // one by one.
            BindingContext = null;
        }

        private void InitializeComponent()
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Row 0: classic scrip layout
            scripLayout = new StackLayout
            {
                StyleId = "scripLayout",
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                IsVisible = false
            };
            Grid.SetRow(scripLayout, 0);
            scripLayout.SetDynamicResource(View.MarginProperty, "App_CellMargin");
            scripLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "App_DividerMargin");

            signtext = new FontLabel
            {
                StyleId = "signtext",
                Margin = new Thickness(0, 4, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            signtext.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            scripLayout.Children.Add(signtext);

            var scripDetails = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            scripDetails.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            var topLine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 2,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            topLine.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            symbol = new Label
            {
                StyleId = "symbol",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            symbol.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            symbol.SetDynamicResource(Label.TextColorProperty, "BaseLabelStyle_TextColor");
            topLine.Children.Add(symbol);

            var topSpacer = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            topSpacer.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            topSpacer.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            topLine.Children.Add(topSpacer);

            bestBuyPrice = new Label
            {
                StyleId = "bestBuyPrice",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            bestBuyPrice.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            topLine.Children.Add(bestBuyPrice);

            asksize = new Label
            {
                StyleId = "asksize",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            asksize.SetDynamicResource(Label.TextColorProperty, "Primary");
            asksize.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            topLine.Children.Add(asksize);

            scripDetails.Children.Add(topLine);

            var bottomLine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 2,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            bottomLine.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            exchange = new Label
            {
                StyleId = "exchange",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            exchange.SetDynamicResource(Label.TextColorProperty, "BaseLabelStyle_TextColor");
            exchange.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            bottomLine.Children.Add(exchange);

            lastTradePrice = new Label
            {
                StyleId = "lastTradePrice",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End
            };
            lastTradePrice.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            lastTradePrice.SetDynamicResource(Label.TextColorProperty, "BaseLabelStyle_TextColor");
            bottomLine.Children.Add(lastTradePrice);

            price = new Label
            {
                StyleId = "price",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.End
            };
            price.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            price.SetDynamicResource(Label.TextColorProperty, "BaseLabelStyle_TextColor");
            bottomLine.Children.Add(price);

            var bottomSpacer = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            bottomSpacer.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            bottomSpacer.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            bottomLine.Children.Add(bottomSpacer);

            bestSellPrice = new Label
            {
                StyleId = "bestSellPrice",
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.End
            };
            bestSellPrice.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            bestSellPrice.SetDynamicResource(Label.TextColorProperty, "BaseLabelStyle_TextColor");
            bottomLine.Children.Add(bestSellPrice);

            bidSize = new Label
            {
                StyleId = "bidSize",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            bidSize.SetDynamicResource(Label.TextColorProperty, "Primary");
            bidSize.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            bottomLine.Children.Add(bidSize);

            scripDetails.Children.Add(bottomLine);
            scripLayout.Children.Add(scripDetails);
            grid.Children.Add(scripLayout);

            // Row 1: two-column scrip layout
            newScripLayout = new StackLayout
            {
                StyleId = "newScripLayout",
                IsVisible = false,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Spacing = 0
            };
            Grid.SetRow(newScripLayout, 1);

            var outerLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            outerLayout.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            var columnsLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.Transparent
            };
            columnsLayout.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_ROW");
            AbsoluteLayout.SetLayoutBounds(columnsLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(columnsLayout, AbsoluteLayoutFlags.All);
            columnsLayout.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            firstcolumn = new StackLayout
            {
                StyleId = "firstcolumn",
                Orientation = StackOrientation.Vertical
            };
            AbsoluteLayout.SetLayoutBounds(firstcolumn, new Rectangle(0, 0, 0.6, 1));
            firstcolumn.SetDynamicResource(StackLayout.SpacingProperty, "PROTRADE_LINE_SPACING");
            AbsoluteLayout.SetLayoutFlags(firstcolumn, AbsoluteLayoutFlags.All);
            firstcolumn.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_FIRST_COL");
            firstcolumn.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            var symbolLine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            symbolLine.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            symbol_s = new BaseLabel
            {
                StyleId = "symbol_s",
                IsResizable = true
            };
            symbol_s.SetValue(BaseLabel.AbsoluteWidthProperty, 0.5f);
            symbol_s.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            symbol_s.HorizontalOptions = LayoutOptions.Start;
            symbol_s.Text = " ";
            symbol_s.VerticalOptions = LayoutOptions.CenterAndExpand;
            symbol_s.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            symbolLine.Children.Add(symbol_s);

            exchange_s = new BaseLabel
            {
                StyleId = "exchange_s",
                IsResizable = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            exchange_s.SetValue(BaseLabel.AbsoluteWidthProperty, 0.1f);
            exchange_s.Text = " ";
            exchange_s.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            exchange_s.SetDynamicResource(Label.TextColorProperty, "Primary");
            symbolLine.Children.Add(exchange_s);

            firstcolumn.Children.Add(symbolLine);

            company_s = new Label
            {
                StyleId = "company_s",
                HorizontalOptions = LayoutOptions.Fill,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = " "
            };
            company_s.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            company_s.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            firstcolumn.Children.Add(company_s);

            columnsLayout.Children.Add(firstcolumn);

            secondcolumn = new StackLayout
            {
                StyleId = "secondcolumn",
                Orientation = StackOrientation.Vertical
            };
            AbsoluteLayout.SetLayoutBounds(secondcolumn, new Rectangle(1, 0, 0.4, 1));
            secondcolumn.SetDynamicResource(StackLayout.SpacingProperty, "PROTRADE_LINE_SPACING");
            secondcolumn.HorizontalOptions = LayoutOptions.EndAndExpand;
            AbsoluteLayout.SetLayoutFlags(secondcolumn, AbsoluteLayoutFlags.All);
            secondcolumn.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_LAST_COL");
            secondcolumn.SetDynamicResource(CompressedLayout.IsHeadlessProperty, "IS_COMPRESSED");

            Price_s = new BaseLabel
            {
                StyleId = "Price_s",
                IsResizable = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = " "
            };
            Price_s.SetValue(BaseLabel.AbsoluteWidthProperty, 0.4f);
            Price_s.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            Price_s.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            secondcolumn.Children.Add(Price_s);

            Change_s = new BaseLabel
            {
                StyleId = "Change_s",
                IsResizable = true,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Change_s.SetValue(BaseLabel.AbsoluteWidthProperty, 0.4f);
            Change_s.Text = " ";
            Change_s.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            Change_s.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            secondcolumn.Children.Add(Change_s);

            columnsLayout.Children.Add(secondcolumn);
            outerLayout.Children.Add(columnsLayout);

            FlashIcon = new FontLabel
            {
                StyleId = "FlashIcon"
            };
            AbsoluteLayout.SetLayoutBounds(FlashIcon, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(FlashIcon, AbsoluteLayoutFlags.All);
            FlashIcon.SetBinding(Label.TextProperty, "FlashIcon");
            FlashIcon.HorizontalOptions = LayoutOptions.End;
            FlashIcon.VerticalOptions = LayoutOptions.Center;
            FlashIcon.Margin = new Thickness(0, 0, 1, 0);
            FlashIcon.SetBinding(Label.TextColorProperty, "FlashIconColor");
            FlashIcon.SetDynamicResource(Label.FontSizeProperty, "FlashTickerSize");
            outerLayout.Children.Add(FlashIcon);

            newScripLayout.Children.Add(outerLayout);
            grid.Children.Add(newScripLayout);

            // Row 2: scanner icons
            Scannericons = new StackLayout
            {
                StyleId = "Scannericons",
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(Scannericons, 2);
            grid.Children.Add(Scannericons);

            Content = grid;
        }
    }
}

/*
 * Builds the basket order view in code: header rows, a scrollable stock list and an order button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade {
    public partial class BasketOrderWidget : WidgetView {
        private static string TranslateKey(string key)
        {
            // Calls the translate markup extension outside XAML, with no service provider.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "Accent");

            var root = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0d
            };

            transcationTypeSegement = new SegmentControl { IsVisible = false };
            root.Children.Add(transcationTypeSegement);

            // Header row: order type, product type, retention type
            var headerLayout = new AbsoluteLayout();
            headerLayout.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_ROW");

            headerfirstcolumn = new StackLayout { Orientation = StackOrientation.Vertical };
            AbsoluteLayout.SetLayoutBounds(headerfirstcolumn, new Rectangle(0d, 0d, 0.33, 1d));
            AbsoluteLayout.SetLayoutFlags(headerfirstcolumn, AbsoluteLayoutFlags.All);
            headerfirstcolumn.SetDynamicResource(StackLayout.SpacingProperty, "PROTRADE_LINE_SPACING");
            headerfirstcolumn.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "PROTRADE_CELLMARGIN_FIRST_COL");

            var orderTypeTitle = new BaseLabel
            {
                Text = TranslateKey("ORDER_TYPE"),
                HorizontalOptions = LayoutOptions.Start,
                IsResizable = true
            };
            orderTypeTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            orderTypeTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            headerfirstcolumn.Children.Add(orderTypeTitle);

            var orderTypeValue = new BaseLabel
            {
                Text = TranslateKey("LIMIT"),
                HorizontalOptions = LayoutOptions.Start,
                IsSecondaryFont = true
            };
            orderTypeValue.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            orderTypeValue.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            headerfirstcolumn.Children.Add(orderTypeValue);
            headerLayout.Children.Add(headerfirstcolumn);

            headersecondcolumn = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand };
            AbsoluteLayout.SetLayoutBounds(headersecondcolumn, new Rectangle(0.35, 0d, 0.33, 1d));
            AbsoluteLayout.SetLayoutFlags(headersecondcolumn, AbsoluteLayoutFlags.All);
            headersecondcolumn.SetDynamicResource(StackLayout.SpacingProperty, "PROTRADE_LINE_SPACING");
            headersecondcolumn.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "PROTRADE_CELLMARGIN_OTHER_COL");

            var productTypeTitle = new BaseLabel
            {
                IsResizable = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = TranslateKey("PRODUCT_TYPE"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            productTypeTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            productTypeTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            headersecondcolumn.Children.Add(productTypeTitle);

            var productTypeValue = new BaseLabel
            {
                IsSecondaryFont = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            productTypeValue.SetBinding(Label.TextProperty, new Binding("ProductType"));
            productTypeValue.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            productTypeValue.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            headersecondcolumn.Children.Add(productTypeValue);
            headerLayout.Children.Add(headersecondcolumn);

            headerthirdcolumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            headerthirdcolumn.SetDynamicResource(StackLayout.SpacingProperty, "PROTRADE_LINE_SPACING");
            AbsoluteLayout.SetLayoutBounds(headerthirdcolumn, new Rectangle(1d, 0d, 0.33, 1d));
            AbsoluteLayout.SetLayoutFlags(headerthirdcolumn, AbsoluteLayoutFlags.All);
            headerthirdcolumn.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "PROTRADE_CELLMARGIN_LAST_COL");

            var retentionTitle = new BaseLabel
            {
                IsResizable = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = TranslateKey("RETENTION_TYPE"),
                HorizontalTextAlignment = TextAlignment.End
            };
            retentionTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            retentionTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            headerthirdcolumn.Children.Add(retentionTitle);

            var retentionValue = new BaseLabel
            {
                IsResizable = true,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                IsSecondaryFont = true
            };
            retentionValue.SetBinding(Label.TextProperty, new Binding("RetentionType"));
            retentionValue.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            retentionValue.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            headerthirdcolumn.Children.Add(retentionValue);
            headerLayout.Children.Add(headerthirdcolumn);
            root.Children.Add(headerLayout);

            var headerDivider = new BoxView
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerDivider.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_DIVIDER");
            headerDivider.SetDynamicResource(VisualElement.BackgroundColorProperty, "Divider");
            headerDivider.SetDynamicResource(VisualElement.HeightRequestProperty, "App_DividerHeight");
            root.Children.Add(headerDivider);

            // Column titles: symbol / weight, price / shares, total
            var columnsLayout = new AbsoluteLayout();
            columnsLayout.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_ROW");

            firstcolumn = new StackLayout { Orientation = StackOrientation.Vertical };
            AbsoluteLayout.SetLayoutBounds(firstcolumn, new Rectangle(0d, 0d, 0.44, 1d));
            firstcolumn.SetDynamicResource(StackLayout.SpacingProperty, "PROTRADE_LINE_SPACING");
            AbsoluteLayout.SetLayoutFlags(firstcolumn, AbsoluteLayoutFlags.All);
            firstcolumn.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "PROTRADE_CELLMARGIN_FIRST_COL");

            var symbolTitle = new BaseLabel
            {
                Text = "SYMBOL",
                HorizontalOptions = LayoutOptions.Start,
                IsResizable = true
            };
            symbolTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            symbolTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            symbolTitle.SetValue(BaseLabel.AbsoluteWidthProperty, 0.29f);
            firstcolumn.Children.Add(symbolTitle);

            var weightTitle = new BaseLabel
            {
                Text = "% Weight",
                HorizontalOptions = LayoutOptions.Fill,
                IsSecondaryFont = true
            };
            weightTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            weightTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            firstcolumn.Children.Add(weightTitle);
            columnsLayout.Children.Add(firstcolumn);

            secondcolumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            secondcolumn.SetDynamicResource(StackLayout.SpacingProperty, "PROTRADE_LINE_SPACING");
            AbsoluteLayout.SetLayoutBounds(secondcolumn, new Rectangle(0.61, 0d, 0.28, 1d));
            AbsoluteLayout.SetLayoutFlags(secondcolumn, AbsoluteLayoutFlags.All);
            secondcolumn.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "PROTRADE_CELLMARGIN_OTHER_COL");

            var priceTitle = new BaseLabel
            {
                IsResizable = true,
                Text = "@ PRICE",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            priceTitle.SetValue(BaseLabel.AbsoluteWidthProperty, 0.28f);
            priceTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            priceTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            secondcolumn.Children.Add(priceTitle);

            var totalShareTitle = new BaseLabel
            {
                IsResizable = true,
                Text = "Total Share",
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                IsSecondaryFont = true
            };
            totalShareTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            totalShareTitle.SetValue(BaseLabel.AbsoluteWidthProperty, 0.27f);
            totalShareTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            secondcolumn.Children.Add(totalShareTitle);
            columnsLayout.Children.Add(secondcolumn);

            thirdcolumn = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(thirdcolumn, new Rectangle(1d, 0d, 0.27, 1d));
            AbsoluteLayout.SetLayoutFlags(thirdcolumn, AbsoluteLayoutFlags.All);
            thirdcolumn.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "PROTRADE_CELLMARGIN_LAST_COL");

            var totalTitle = new BaseLabel
            {
                IsResizable = true,
                Text = "TOTAL",
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            totalTitle.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            totalTitle.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            totalTitle.SetValue(BaseLabel.AbsoluteWidthProperty, 0.27f);
            thirdcolumn.Children.Add(totalTitle);
            columnsLayout.Children.Add(thirdcolumn);
            root.Children.Add(columnsLayout);

            Separator = new BoxView
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Separator.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_DIVIDER");
            Separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Divider");
            Separator.SetDynamicResource(VisualElement.HeightRequestProperty, "App_DividerHeight");
            root.Children.Add(Separator);

            // Basket stock rows
            scrollView = new ScrollView();
            scrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            StockDetailLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            scrollView.Content = StockDetailLayout;
            root.Children.Add(scrollView);

            placeOrderButton = new Button();
            placeOrderButton.SetBinding(Button.TextProperty, new Binding("ReviewOrderText"));
            placeOrderButton.SetDynamicResource(Button.FontSizeProperty, "SubTitleSize");
            placeOrderButton.Clicked += ConfirmOrderClicked;
            placeOrderButton.SetDynamicResource(Button.TextColorProperty, "Primary_text2");
            placeOrderButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TransactionColor"));
            placeOrderButton.SetValue(Button.BorderRadiusProperty, 0);
            placeOrderButton.SetValue(Button.BorderWidthProperty, 0d);
            placeOrderButton.VerticalOptions = LayoutOptions.EndAndExpand;
            root.Children.Add(placeOrderButton);

            Content = root;
        }
    }
}

/*
 * Builds the portfolio detail screen in code: a bound header, a hidden help banner, benchmark and
 * list containers, and a bottom bar with totals and sell button, then registers named elements for
 * lookup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using static ProTrade.DropDownButtonView;
using Refractored.XamForms.PullToRefresh;
using Rg.Plugins.Popup.Extensions;

namespace ProTrade
{
    public partial class PortfolioDetailView : WidgetView, HSTableViewListener<PortfolioDetailModel>, HSTableViewListener<PortfolioBenchmarkModel>, DropDownButtonClicked, ItemListener, IPortfolioDetailModelListner, IInvetmentTotalAmount
    {
        private void InitializeComponent()
        {
            var numberFormatter = new NumberFormatConverter();
            var stringConverter = new StringConverter();
            var currencyConverter = new CurrencyConverter();
            var getFont = new FontByKey();

            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            parentLayout = new RelativeLayout
            {
                BackgroundColor = Color.Transparent
            };

            ContainerLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ContainerLayout.Resources = new ResourceDictionary
            {
                { "NumberFormatter", numberFormatter },
                { "StringConverter", stringConverter },
                { "CurrencyConverter", currencyConverter },
                { "GetFont", getFont }
            };

            // Portfolio header
            PortfolioLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            PortfolioLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "App_OneLabelCellPadding");

            DisplayImage = new CircleImage
            {
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            DisplayImage.SetDynamicResource(VisualElement.HeightRequestProperty, "Portfolio_DetailImageHeightWidth");
            DisplayImage.SetDynamicResource(VisualElement.WidthRequestProperty, "Portfolio_DetailImageHeightWidth");
            PortfolioLayout.Children.Add(DisplayImage);

            var headerDetailsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Spacing = 0
            };

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 1,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            PortfolioName = new Label
            {
                AutomationId = "AutoIdSubTitleLabel",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            PortfolioName.SetBinding(Label.TextProperty, "PortfolioName");
            PortfolioName.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            titleLayout.Children.Add(PortfolioName);

            var changeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };

            Sign = new FontLabel
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 3, 0, 0),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.End
            };
            Sign.SetBinding(Label.TextColorProperty, "SignColor");
            Sign.SetBinding(Label.TextProperty, "Sign");
            Sign.SetDynamicResource(Label.FontSizeProperty, "NormalSize");
            Sign.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            changeLayout.Children.Add(Sign);

            Percent = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Percent.SetBinding(Label.TextProperty, new Binding("PerChange", converter: numberFormatter, converterParameter: "Percentage"));
            Percent.SetBinding(Label.TextColorProperty, "SignColor");
            Percent.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            changeLayout.Children.Add(Percent);

            titleLayout.Children.Add(changeLayout);
            headerDetailsLayout.Children.Add(titleLayout);

            TransactionID = new BaseLabel
            {
                IsSecondaryFont = true,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            TransactionID.SetBinding(Label.TextProperty, "TransactionID");
            TransactionID.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
            TransactionID.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            headerDetailsLayout.Children.Add(TransactionID);

            Description = new BaseLabel
            {
                IsSecondaryFont = true,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Description.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            Description.SetDynamicResource(VisualElement.StyleProperty, "App_LargeMediumLabelStyle");
            headerDetailsLayout.Children.Add(Description);

            CreationTime = new BaseLabel
            {
                IsSecondaryFont = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            CreationTime.SetBinding(Label.TextProperty, "CreationTime");
            CreationTime.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            CreationTime.SetDynamicResource(VisualElement.StyleProperty, "Cell_ExtraSmallLabelStyle");
            headerDetailsLayout.Children.Add(CreationTime);

            PortfolioLayout.Children.Add(headerDetailsLayout);
            ContainerLayout.Children.Add(PortfolioLayout);

            // Help banner
            ErrorLayout = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 5),
                IsVisible = false,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var errorMessageLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            InfoIcon = new FontLabel
            {
                Margin = new Thickness(0, 2, 0, 5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 30,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            InfoIcon.SetBinding(Label.TextProperty, new Binding(".", converter: getFont, converterParameter: "INFO2"));
            InfoIcon.SetDynamicResource(Label.TextColorProperty, "NegativeTrand");
            errorMessageLayout.Children.Add(InfoIcon);

            ErrorInfoLabel = new BaseLabel
            {
                IsSecondaryFont = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap
            };
            ErrorInfoLabel.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
            ErrorInfoLabel.SetDynamicResource(VisualElement.StyleProperty, "App_NormalLabelStyle");
            errorMessageLayout.Children.Add(ErrorInfoLabel);

            ErrorLayout.Children.Add(errorMessageLayout);

            var answerLayout = new StackLayout
            {
                Spacing = 10,
                Margin = new Thickness(0, 0, 10, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            YesLabel = new BaseLabel
            {
                Text = "Yes",
                IsSecondaryFont = true
            };
            YesLabel.SetDynamicResource(Label.TextColorProperty, "PositiveTrand");
            YesLabel.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            answerLayout.Children.Add(YesLabel);

            NoLabel = new BaseLabel
            {
                Text = "No"
            };
            NoLabel.SetDynamicResource(Label.TextColorProperty, "NegativeTrand");
            NoLabel.IsSecondaryFont = true;
            NoLabel.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            answerLayout.Children.Add(NoLabel);

            ErrorLayout.Children.Add(answerLayout);
            ContainerLayout.Children.Add(ErrorLayout);

            BasketBenchSegment = new SegmentControl
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ContainerLayout.Children.Add(BasketBenchSegment);

            // Benchmark heading
            BenchmarkTitleLayout = new Grid
            {
                Padding = new Thickness(7, 5),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                IsVisible = false
            };
            BenchmarkTitleLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            BenchmarkTitleLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            BenchmarkTitleLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            BenchmarkTitleLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });

            var currentHeadingLabel = new Label
            {
                Text = TranslateLayoutText("CURRENT"),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            currentHeadingLabel.SetDynamicResource(VisualElement.StyleProperty, "App_SubTitleLabelStyle");
            BenchmarkTitleLayout.Children.Add(currentHeadingLabel, 1, 0);

            var actualHeadingLabel = new Label
            {
                Text = TranslateLayoutText("ACTUAL"),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            actualHeadingLabel.SetDynamicResource(VisualElement.StyleProperty, "App_SubTitleLabelStyle");
            BenchmarkTitleLayout.Children.Add(actualHeadingLabel, 2, 0);

            NiftyDropdownButtonView = new DropDownButtonView
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            BenchmarkTitleLayout.Children.Add(NiftyDropdownButtonView, 3, 0);

            ContainerLayout.Children.Add(BenchmarkTitleLayout);

            BasketListLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ContainerLayout.Children.Add(BasketListLayout);

            CompareListLayout = new StackLayout
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ContainerLayout.Children.Add(CompareListLayout);

            // Bottom bar
            var bottomBarLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0)
            };
            bottomBarLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Bottom_Background_Color");

            bottom_layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 2
            };

            var bottomHeadingLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Spacing = 1
            };

            bottom_cost_market = new Label
            {
                Text = TranslateLayoutText("PURCHASE_CURRENT"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            bottom_cost_market.SetDynamicResource(VisualElement.StyleProperty, "Cell_MediumLabelStyle");
            bottom_cost_market.SetDynamicResource(Label.TextColorProperty, "Bottom_Text_Heading_Color");
            bottomHeadingLayout.Children.Add(bottom_cost_market);

            var percentHeadingLabel = new Label
            {
                Text = "(%)",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            percentHeadingLabel.SetDynamicResource(VisualElement.StyleProperty, "Cell_MediumLabelStyle");
            percentHeadingLabel.SetDynamicResource(Label.TextColorProperty, "Bottom_Text_Heading_Color");
            bottomHeadingLayout.Children.Add(percentHeadingLabel);

            bottom_layout.Children.Add(bottomHeadingLayout);

            bottom_value_layout = new StackLayout
            {
                Spacing = 1,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            bottom_purchase_cost = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            bottom_purchase_cost.SetBinding(Label.TextProperty, new Binding("PurchaseCost", converter: currencyConverter));
            bottom_purchase_cost.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            bottom_purchase_cost.SetDynamicResource(Label.TextColorProperty, "Bottom_Text_Color");
            bottom_value_layout.Children.Add(bottom_purchase_cost);

            var separatorLabel = new BaseLabel
            {
                IsSecondaryFont = true,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "/"
            };
            separatorLabel.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
            separatorLabel.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            bottom_value_layout.Children.Add(separatorLabel);

            var currentCostLabel = new BaseLabel
            {
                IsSecondaryFont = true,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            currentCostLabel.SetBinding(Label.TextProperty, new Binding("CurrentCost", converter: currencyConverter));
            currentCostLabel.SetBinding(Label.TextColorProperty, "CurrentCostColor");
            currentCostLabel.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            bottom_value_layout.Children.Add(currentCostLabel);

            var percentValueLabel = new BaseLabel
            {
                IsSecondaryFont = true,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            percentValueLabel.SetBinding(Label.TextProperty, new Binding("Percent", converter: numberFormatter, converterParameter: "Percentage", stringFormat: " ({0})"));
            percentValueLabel.SetBinding(Label.TextColorProperty, "CurrentCostColor");
            percentValueLabel.SetDynamicResource(VisualElement.StyleProperty, "Cell_NormalLabelStyle");
            bottom_value_layout.Children.Add(percentValueLabel);

            bottom_layout.Children.Add(bottom_value_layout);
            bottomBarLayout.Children.Add(bottom_layout);

            bottom_percent = new SellThemeButton
            {
                Text = TranslateLayoutText("SELL"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            bottom_percent.SetDynamicResource(VisualElement.WidthRequestProperty, "Portfolio_ButtonWidth");
            bottom_percent.Clicked += OnSellBasketClicked;
            bottomBarLayout.Children.Add(bottom_percent);

            ContainerLayout.Children.Add(bottomBarLayout);

            parentLayout.Children.Add(ContainerLayout,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            // Names used by FindByName
            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            RegisterLayoutName(nameScope, "parentLayout", parentLayout);
            RegisterLayoutName(nameScope, "ContainerLayout", ContainerLayout);
            RegisterLayoutName(nameScope, "PortfolioLayout", PortfolioLayout);
            RegisterLayoutName(nameScope, "DisplayImage", DisplayImage);
            RegisterLayoutName(nameScope, "PortfolioName", PortfolioName);
            RegisterLayoutName(nameScope, "Sign", Sign);
            RegisterLayoutName(nameScope, "Percent", Percent);
            RegisterLayoutName(nameScope, "TransactionID", TransactionID);
            RegisterLayoutName(nameScope, "Description", Description);
            RegisterLayoutName(nameScope, "CreationTime", CreationTime);
            RegisterLayoutName(nameScope, "ErrorLayout", ErrorLayout);
            RegisterLayoutName(nameScope, "InfoIcon", InfoIcon);
            RegisterLayoutName(nameScope, "ErrorInfoLabel", ErrorInfoLabel);
            RegisterLayoutName(nameScope, "YesLabel", YesLabel);
            RegisterLayoutName(nameScope, "NoLabel", NoLabel);
            RegisterLayoutName(nameScope, "BasketBenchSegment", BasketBenchSegment);
            RegisterLayoutName(nameScope, "BenchmarkTitleLayout", BenchmarkTitleLayout);
            RegisterLayoutName(nameScope, "NiftyDropdownButtonView", NiftyDropdownButtonView);
            RegisterLayoutName(nameScope, "BasketListLayout", BasketListLayout);
            RegisterLayoutName(nameScope, "CompareListLayout", CompareListLayout);
            RegisterLayoutName(nameScope, "bottom_layout", bottom_layout);
            RegisterLayoutName(nameScope, "bottom_cost_market", bottom_cost_market);
            RegisterLayoutName(nameScope, "bottom_value_layout", bottom_value_layout);
            RegisterLayoutName(nameScope, "bottom_purchase_cost", bottom_purchase_cost);
            RegisterLayoutName(nameScope, "bottom_percent", bottom_percent);

            Content = parentLayout;
        }

        void RegisterLayoutName(Xamarin.Forms.Internals.INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; the registered name is only copied in when none is set.
            if (element.StyleId == null)
                element.StyleId = name;
        }

        string TranslateLayoutText(string key)
        {
            // Runs the translate markup extension directly in code to turn a key into display
            // text.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}

/*
 * Builds the fund-management screen in code. A scroll area holds a hidden web view and a main
 * layout, which pairs a message-and-retry panel with a hidden seven-row details grid. Below it
 * sits a bottom bar with a status label and a hidden submit button. The helpers create themed
 * caption and value labels and place views in the grid by column and row.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class ManageFundView : WidgetView, ICustomRadioGropupListner
    {
        #region Layout
        StackLayout PageLayout;
        SSOCustomWebPage SSWebView;
        StackLayout MainLayout;
        StackLayout NoDataLayout;
        BaseLabel MessageLable;
        SimplePositiveButton RetryButton;
        Grid MainGrid;
        BaseLabel UserIdDisplayLable;
        BaseLabel AccountIdLabel;
        BaseLabel AccountNumberLabel;
        BaseLabel WithdrawableBlncLabel;
        BaseLabel AccountBlncLabel;
        BaseLabel TransactionAmount;
        BottomLineEntry TransactionEntry;
        BaseLabel ToSegment;
        CustomRadioButtonGroup SegmentOption;
        StackLayout ToSegmentLayout;
        CustomRadioButtonGroup ToSegmentOption;
        BaseLabel BottomBarLable;
        ThemePositiveButton SubmitButton;

        private void InitializeComponent()
        {
            this.SetDynamicResource(BackgroundColorProperty, "Accent");

            SSWebView = new SSOCustomWebPage
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            MessageLable = new BaseLabel { IsVisible = false };
            MessageLable.SetDynamicResource(Label.TextColorProperty, "Primary_text");

            RetryButton = new SimplePositiveButton
            {
                IsVisible = false,
                Text = Translate("TAP_TO_RETRY"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            RetryButton.Clicked += OnRetryClick;
            RetryButton.SetDynamicResource(BackgroundColorProperty, "Divider");
            RetryButton.SetDynamicResource(MarginProperty, "Continue_Button_Margin");

            NoDataLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { MessageLable, RetryButton }
            };

            MainGrid = new Grid
            {
                IsVisible = false,
                Padding = new Thickness(15, 10, 10, 0),
                ColumnSpacing = 1,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            for (int i = 0; i < 7; i++)
                MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            AddToGrid(CreateCaptionLabel("UID"), 0, 0);
            UserIdDisplayLable = CreateValueLabel("ID");
            AddToGrid(UserIdDisplayLable, 1, 0);

            AddToGrid(CreateCaptionLabel("ACCOUNT_ID_NO_COLUMN"), 0, 1);
            AccountIdLabel = CreateValueLabel("Account id");
            AddToGrid(AccountIdLabel, 1, 1);

            AddToGrid(CreateCaptionLabel("BANK_ACCOUNT_NO"), 0, 2);
            AccountNumberLabel = CreateValueLabel("--");
            AddToGrid(AccountNumberLabel, 1, 2);

            WithdrawableBlncLabel = CreateCaptionLabel(null);
            AddToGrid(WithdrawableBlncLabel, 0, 3);
            AccountBlncLabel = CreateValueLabel("0.00");
            AddToGrid(AccountBlncLabel, 1, 3);

            TransactionAmount = CreateCaptionLabel("TRANSACTION_AMOUNT");
            AddToGrid(TransactionAmount, 0, 4);
            TransactionEntry = new BottomLineEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric,
                Placeholder = "0.00"
            };
            TransactionEntry.SetDynamicResource(Entry.TextColorProperty, "Primary_text");
            TransactionEntry.SetDynamicResource(Entry.FontSizeProperty, "PROTRADE_LARGE");
            TransactionEntry.TextChanged += Handle_TextChanged;
            AddToGrid(TransactionEntry, 1, 4);

            ToSegment = CreateCaptionLabel("SEGMENT");
            SegmentOption = new CustomRadioButtonGroup { HorizontalOptions = LayoutOptions.FillAndExpand };
            var segmentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { ToSegment, SegmentOption }
            };
            AddToGrid(segmentLayout, 0, 5);
            Grid.SetColumnSpan(segmentLayout, 2);

            ToSegmentOption = new CustomRadioButtonGroup { HorizontalOptions = LayoutOptions.FillAndExpand };
            ToSegmentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { CreateCaptionLabel("TO_SEGMENT"), ToSegmentOption }
            };
            AddToGrid(ToSegmentLayout, 0, 6);
            Grid.SetColumnSpan(ToSegmentLayout, 2);

            MainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { NoDataLayout, MainGrid }
            };

            var contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { SSWebView, MainLayout }
            };

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = contentLayout
            };

            BottomBarLable = new BaseLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            BottomBarLable.SetDynamicResource(BackgroundColorProperty, "Accent");
            BottomBarLable.SetDynamicResource(Label.TextColorProperty, "MoreNegativeTrand");
            BottomBarLable.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");

            SubmitButton = new ThemePositiveButton
            {
                IsVisible = false,
                Text = Translate("Submit"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            SubmitButton.Clicked += OnSubmitClick;

            var bottomLayout = new StackLayout
            {
                Children = { BottomBarLable, SubmitButton }
            };

            PageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { scrollView, bottomLayout }
            };

            Content = PageLayout;
        }

        private BaseLabel CreateCaptionLabel(string textKey)
        {
            var label = new BaseLabel
            {
                IsSecondaryFont = true,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            // A null key leaves the caption without text, which is how WithdrawableBlncLabel is
            // created.
            if (textKey != null)
                label.Text = Translate(textKey);
            return label;
        }

        private BaseLabel CreateValueLabel(string text)
        {
            var label = new BaseLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = text
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            return label;
        }

        /// <summary>
        /// MainGrid must already exist, so InitializeComponent builds it before its first AddToGrid
        /// call. Note that the argument order is column first, then row.
        /// </summary>
        private void AddToGrid(View view, int column, int row)
        {
            view.SetDynamicResource(MarginProperty, "Fund_BottomMargin");
            MainGrid.Children.Add(view, column, row);
        }

        private static string Translate(string key)
        {
            // Resolves the key through TranslateExtension with no service provider and returns the
            // localized string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
        #endregion
    }
}

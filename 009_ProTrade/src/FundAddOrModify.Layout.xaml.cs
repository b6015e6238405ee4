/*
 * Builds the fund add-or-modify form in code: a vertically scrolling relative layout holds an
 * eight-row, two-column grid of captions and values, with a Clear/Submit bar pinned to the bottom.
 * Read-only value entries show properties of the binding context, while the amount and remark
 * entries send their text changes to handlers defined elsewhere in the class.
 */
using ProTrade;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class FundAddOrModify:WidgetView,DropDownButtonClicked,ItemListener, ICustomRadioGropupListner
    {
        private RelativeLayout relView;
        private Grid MainGrid;
        private DropDownButtonView BankDropdownView;
        private BottomLineEntry BankNameDisplayLable;
        private BottomLineEntry BankAccountNumberLabel;
        private BottomLineEntry AccountBlncLabel;
        private BaseLabel MarginUsedDisplayLabel;
        private BottomLineEntry MarginUsedLabel;
        private BaseLabel OnHoldDisplayLabel;
        private BottomLineEntry OnHoldLabel;
        private BottomLineEntry OnHoldField;
        private BaseLabel AddReduceDisplayLabel;
        private CustomRadioButtonGroup AddReduceOption;
        private BaseLabel AmountDisplayLabel;
        private BottomLineEntry AmountField;
        private BaseLabel RemarkDisplayLabel;
        private BottomLineEntry RemarkField;
        private SimpleNegativeButton CancelButton;
        private SimplePositiveButton SubmitButton;

        /// <summary>
        /// Both the grid and the button bar are sized against the same parent, so the 45-unit bar
        /// sits over the grid's bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "Accent");

            var scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            relView = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };

            MainGrid = new Grid
            {
                Padding = new Thickness(15, 10, 10, 0),
                ColumnSpacing = 1,
                RowSpacing = 5
            };
            for (int row = 0; row < 8; row++)
            {
                MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var bankAccountCaption = CreateCaption(0, "BANK_ACCOUNT");
            MainGrid.Children.Add(bankAccountCaption);

            BankDropdownView = new DropDownButtonView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(BankDropdownView, 0);
            Grid.SetColumn(BankDropdownView, 1);
            MainGrid.Children.Add(BankDropdownView);

            BankNameDisplayLable = CreateValueEntry(0, "BankName");
            BankNameDisplayLable.IsVisible = false;
            MainGrid.Children.Add(BankNameDisplayLable);

            var bankAccountNumberCaption = CreateCaption(1, "BANK_ACCOUNT_NO");
            MainGrid.Children.Add(bankAccountNumberCaption);

            BankAccountNumberLabel = CreateValueEntry(1, "BankAcountNumber");
            MainGrid.Children.Add(BankAccountNumberLabel);

            var availableBalanceCaption = CreateCaption(2, "AVAILABLE_BLNC");
            MainGrid.Children.Add(availableBalanceCaption);

            AccountBlncLabel = CreateValueEntry(2, "AccountBalance");
            MainGrid.Children.Add(AccountBlncLabel);

            MarginUsedDisplayLabel = CreateCaption(3, "MARGIN_USED");
            MarginUsedDisplayLabel.IsVisible = false;
            MainGrid.Children.Add(MarginUsedDisplayLabel);

            MarginUsedLabel = CreateValueEntry(3, "MarginUsed");
            MarginUsedLabel.IsVisible = false;
            MainGrid.Children.Add(MarginUsedLabel);

            OnHoldDisplayLabel = CreateCaption(4, null);
            MainGrid.Children.Add(OnHoldDisplayLabel);

            OnHoldLabel = CreateValueEntry(4, "AmountOnHold");
            OnHoldLabel.IsVisible = false;
            MainGrid.Children.Add(OnHoldLabel);

            OnHoldField = new BottomLineEntry
            {
                VerticalOptions = LayoutOptions.Center,
                Placeholder = Translate("ENTER_AMOUNT"),
                Keyboard = Keyboard.Numeric
            };
            OnHoldField.TextChanged += Handle_TextChanged;
            Grid.SetRow(OnHoldField, 4);
            Grid.SetColumn(OnHoldField, 1);
            MainGrid.Children.Add(OnHoldField);

            AddReduceDisplayLabel = CreateCaption(5, "ADD_REDUCE_AMOUNT");
            AddReduceDisplayLabel.IsVisible = false;
            MainGrid.Children.Add(AddReduceDisplayLabel);

            AddReduceOption = new CustomRadioButtonGroup
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(AddReduceOption, 5);
            Grid.SetColumn(AddReduceOption, 1);
            MainGrid.Children.Add(AddReduceOption);

            AmountDisplayLabel = CreateCaption(6, "AMOUNT_SMALL");
            AmountDisplayLabel.IsVisible = false;
            MainGrid.Children.Add(AmountDisplayLabel);

            AmountField = new BottomLineEntry
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Placeholder = Translate("ENTER_AMOUNT"),
                Keyboard = Keyboard.Numeric
            };
            AmountField.TextChanged += Handle_TextChanged;
            Grid.SetRow(AmountField, 6);
            Grid.SetColumn(AmountField, 1);
            MainGrid.Children.Add(AmountField);

            RemarkDisplayLabel = CreateCaption(7, null);
            MainGrid.Children.Add(RemarkDisplayLabel);

            RemarkField = new BottomLineEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Placeholder = Translate("ENTER_REMARK")
            };
            RemarkField.TextChanged += RemarkEntryTextChanged;
            Grid.SetRow(RemarkField, 7);
            Grid.SetColumn(RemarkField, 1);
            MainGrid.Children.Add(RemarkField);

            relView.Children.Add(MainGrid,
                Constraint.RelativeToParent(parent => parent.X),
                Constraint.RelativeToParent(parent => parent.Y),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height));

            var buttonBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            CancelButton = new SimpleNegativeButton
            {
                Text = Translate("CLEAR"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            CancelButton.Clicked += OnClearClick;
            buttonBar.Children.Add(CancelButton);

            SubmitButton = new SimplePositiveButton
            {
                AutomationId = "AutoIdSubmit",
                Text = Translate("Submit"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            SubmitButton.Clicked += OnSubmitClick;
            buttonBar.Children.Add(SubmitButton);

            relView.Children.Add(buttonBar,
                Constraint.RelativeToParent(parent => parent.X),
                Constraint.RelativeToParent(parent => parent.Height - 45),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(45));

            scrollView.Content = relView;
            Content = scrollView;
        }

        /// <summary>
        /// When the key is null, the caption starts with no text.
        /// </summary>
        private static BaseLabel CreateCaption(int row, string translationKey)
        {
            var label = new BaseLabel();
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            label.IsSecondaryFont = true;
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.VerticalTextAlignment = TextAlignment.Center;
            label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_MEDIUM");
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            if (translationKey != null)
            {
                label.Text = Translate(translationKey);
            }
            return label;
        }

        private static BottomLineEntry CreateValueEntry(int row, string bindingPath)
        {
            var entry = new BottomLineEntry();
            Grid.SetRow(entry, row);
            Grid.SetColumn(entry, 1);
            // Disabled entries only display their bound value and cannot be edited.
            entry.IsEnabled = false;
            entry.SetDynamicResource(Entry.TextColorProperty, "Primary_text");
            entry.SetDynamicResource(Entry.FontSizeProperty, "PROTRADE_LARGE");
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.SetBinding(Entry.TextProperty, bindingPath);
            return entry;
        }

        private static string Translate(string key)
        {
            // ProvideValue is called here with a null service provider, outside any XAML parsing.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}

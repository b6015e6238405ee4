/*
 * Builds the page's side drawer in code as a six-row grid: a header with logo, name, e-mail and
 * account plus a hidden dropdown; a hidden profile, mailbox and logout row; a hidden account-type
 * list; a branch and broker bar with a settings button; an expandable menu filling the star row;
 * and a logout row. Colors and font sizes are bound as dynamic resources, so a resource change
 * restyles them. Each control is registered by name in the page's name scope, the grid becomes the
 * Master page, and an empty NavigationPage becomes the Detail.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class MainPage : MasterDetailPage, ExpandableListListner, IStockSearchListener, HSTableViewListener<LoginAccountModel>,
        NewsDetailListner, IPopupClose
    {
        Grid MainGrid;
        Image SideDrawerLogo;
        Label userIDLabel;
        Label emailLabel;
        Label accountIDLabel;
        StackLayout DropDownIconLayout;
        FontLabel DropDownIcon;
        StackLayout ProfileLayout;
        StackLayout ProfileView;
        FontLabel ProfileIconLbl;
        BaseLabel Profile;
        StackLayout MailBoxView;
        FontLabel MailBoxIconLbl;
        BaseLabel MailBox;
        StackLayout LogoutView;
        FontLabel LogoutIconLbl;
        BaseLabel LogoutLabel;
        StackLayout AccountTypeListLayout;
        StackLayout UserSettingsLayout;
        Label branchIDLabel;
        Label brokerLabel;
        FontButton settingsBtn;
        ExpandableListView expandListView;
        StackLayout logoutLayout;
        FontLabel logoutIconLbl;

        /// <summary>
        /// Every field above is assigned only here, so this must run before any code reads them or
        /// looks controls up by name.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(BackgroundColorProperty, "SlideBGColor");

            // Header: logo, user name, e-mail and account
            SideDrawerLogo = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 50,
                WidthRequest = 50
            };

            userIDLabel = new Label
            {
                Text = Translate("NAME"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            userIDLabel.SetDynamicResource(Label.TextColorProperty, "SlideTitleNameColor");
            userIDLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");

            emailLabel = new Label
            {
                Text = Translate("INDIA"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            emailLabel.SetDynamicResource(Label.TextColorProperty, "SlideTitleEmailColor");
            emailLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");

            accountIDLabel = new Label
            {
                Text = Translate("INDIA"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            accountIDLabel.SetDynamicResource(Label.TextColorProperty, "SlideTitleEmailColor");
            accountIDLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");

            DropDownIcon = new FontLabel
            {
                VerticalOptions = LayoutOptions.Center
            };
            DropDownIcon.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
            DropDownIcon.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");

            DropDownIconLayout = new StackLayout
            {
                Padding = new Thickness(5, 5, 5, 5),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            DropDownIconLayout.Children.Add(DropDownIcon);

            var accountRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal
            };
            accountRow.Children.Add(accountIDLabel);
            accountRow.Children.Add(DropDownIconLayout);

            var titleLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            titleLayout.Children.Add(userIDLabel);
            titleLayout.Children.Add(emailLabel);
            titleLayout.Children.Add(accountRow);

            var headerLayout = new StackLayout
            {
                Margin = new Thickness(10),
                Spacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "SlideBGColor");
            headerLayout.Children.Add(SideDrawerLogo);
            headerLayout.Children.Add(titleLayout);
            Grid.SetRow(headerLayout, 0);

            // Profile, mailbox and logout row
            ProfileIconLbl = CreateIconLabel();
            Profile = CreateTextLabel("PROFILE", LayoutOptions.Start);
            ProfileView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            ProfileView.Children.Add(ProfileIconLbl);
            ProfileView.Children.Add(Profile);

            MailBoxIconLbl = CreateIconLabel();
            MailBox = CreateTextLabel("MAILBOX", LayoutOptions.Center);
            MailBoxView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            MailBoxView.Children.Add(MailBoxIconLbl);
            MailBoxView.Children.Add(MailBox);

            LogoutIconLbl = CreateIconLabel();
            LogoutLabel = CreateTextLabel("LOGOUT_CAPS_OFF", LayoutOptions.End);
            LogoutView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            LogoutView.Children.Add(LogoutIconLbl);
            LogoutView.Children.Add(LogoutLabel);

            ProfileLayout = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(10, 0, 10, 10)
            };
            ProfileLayout.Children.Add(ProfileView);
            ProfileLayout.Children.Add(MailBoxView);
            ProfileLayout.Children.Add(LogoutView);
            Grid.SetRow(ProfileLayout, 1);

            // Account type list
            AccountTypeListLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            AccountTypeListLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "SlideBGColor");
            Grid.SetRow(AccountTypeListLayout, 2);

            // Branch, broker and settings button
            branchIDLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            branchIDLabel.SetDynamicResource(Label.TextColorProperty, "SlideBranchIDTextColor");
            branchIDLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");

            brokerLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            brokerLabel.SetDynamicResource(Label.TextColorProperty, "SlideBrokerTextColor");
            brokerLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");

            var branchLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 2
            };
            branchLayout.Children.Add(branchIDLabel);
            branchLayout.Children.Add(brokerLabel);

            settingsBtn = new FontButton
            {
                AutomationId = "AutoIdSettingBtn",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                WidthRequest = 40
            };
            settingsBtn.Clicked += settingPressed;
            settingsBtn.SetDynamicResource(Button.TextColorProperty, "SlideSettingsIconColor");
            settingsBtn.SetDynamicResource(Button.FontSizeProperty, "PROTRADE_EXTRA_LARGE");

            UserSettingsLayout = new StackLayout
            {
                Padding = new Thickness(0, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal
            };
            UserSettingsLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "SlideSettingsTabColor");
            UserSettingsLayout.Children.Add(branchLayout);
            UserSettingsLayout.Children.Add(settingsBtn);
            Grid.SetRow(UserSettingsLayout, 3);

            // Menu list
            expandListView = new ExpandableListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(expandListView, 4);

            // Logout row
            logoutIconLbl = new FontLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red
            };
            logoutIconLbl.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_EXTRA_LARGE");

            var logoutTextLabel = new BaseLabel
            {
                Text = Translate("Logout"),
                IsSecondaryFont = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            logoutTextLabel.SetDynamicResource(Label.TextColorProperty, "SlideLogoutTextColor");
            logoutTextLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");

            logoutLayout = new StackLayout
            {
                Spacing = 10,
                VerticalOptions = LayoutOptions.End,
                AutomationId = "AutoIdLogout",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            logoutLayout.SetDynamicResource(View.MarginProperty, "PROTRADE_CELLMARGIN_ROW");
            logoutLayout.Children.Add(logoutIconLbl);
            logoutLayout.Children.Add(logoutTextLabel);
            Grid.SetRow(logoutLayout, 5);

            // Drawer grid
            MainGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : new Thickness(0, 0, 0, 0)
            };
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.Children.Add(headerLayout);
            MainGrid.Children.Add(ProfileLayout);
            MainGrid.Children.Add(AccountTypeListLayout);
            MainGrid.Children.Add(UserSettingsLayout);
            MainGrid.Children.Add(expandListView);
            MainGrid.Children.Add(logoutLayout);

            var masterPage = new ContentPage
            {
                IconImageSource = new FileImageSource { File = "menu.png" },
                Title = "Personal Organiser",
                Content = MainGrid
            };
            masterPage.SetDynamicResource(VisualElement.BackgroundColorProperty, "SlideBGColor");

            // Names looked up through FindByName
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, "MainGrid", MainGrid);
            RegisterElementName(nameScope, "SideDrawerLogo", SideDrawerLogo);
            RegisterElementName(nameScope, "userIDLabel", userIDLabel);
            RegisterElementName(nameScope, "emailLabel", emailLabel);
            RegisterElementName(nameScope, "accountIDLabel", accountIDLabel);
            RegisterElementName(nameScope, "DropDownIconLayout", DropDownIconLayout);
            RegisterElementName(nameScope, "DropDownIcon", DropDownIcon);
            RegisterElementName(nameScope, "ProfileLayout", ProfileLayout);
            RegisterElementName(nameScope, "ProfileView", ProfileView);
            RegisterElementName(nameScope, "ProfileIconLbl", ProfileIconLbl);
            RegisterElementName(nameScope, "Profile", Profile);
            RegisterElementName(nameScope, "MailBoxView", MailBoxView);
            RegisterElementName(nameScope, "MailBoxIconLbl", MailBoxIconLbl);
            RegisterElementName(nameScope, "MailBox", MailBox);
            RegisterElementName(nameScope, "LogoutView", LogoutView);
            RegisterElementName(nameScope, "LogoutIconLbl", LogoutIconLbl);
            RegisterElementName(nameScope, "LogoutLabel", LogoutLabel);
            RegisterElementName(nameScope, "AccountTypeListLayout", AccountTypeListLayout);
            RegisterElementName(nameScope, "UserSettingsLayout", UserSettingsLayout);
            RegisterElementName(nameScope, "branchIDLabel", branchIDLabel);
            RegisterElementName(nameScope, "brokerLabel", brokerLabel);
            RegisterElementName(nameScope, "settingsBtn", settingsBtn);
            RegisterElementName(nameScope, "expandListView", expandListView);
            RegisterElementName(nameScope, "logoutLayout", logoutLayout);
            RegisterElementName(nameScope, "logoutIconLbl", logoutIconLbl);

            Master = masterPage;
            Detail = new NavigationPage();
        }

        /// <summary>
        /// Returns an icon label with no text, shared by the profile, mailbox and logout entries.
        /// </summary>
        private static FontLabel CreateIconLabel()
        {
            var label = new FontLabel
            {
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_EXTRA_LARGE");
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            return label;
        }

        private static BaseLabel CreateTextLabel(string textKey, LayoutOptions horizontalOptions)
        {
            var label = new BaseLabel
            {
                Text = Translate(textKey),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = horizontalOptions,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
            return label;
        }

        /// <summary>
        /// Resolves a key through TranslateExtension as XAML markup would, passing a null service
        /// provider.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// StyleId takes the registered name only when it is still null, so an existing StyleId is
        /// kept.
        /// </summary>
        private static void RegisterElementName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}

/*
 * Builds a read-only profile screen from two bundled JSON configs and one profile request. At
 * construction it reads the configs, which list the fields for four sections and map exchange
 * codes to display names, and then asks the user-detail service for the profile. When the service
 * calls back, each section's field list is matched key by key against the response's data object,
 * and one caption/value row per field is added to the section's layout on the main thread. Some
 * identifiers are masked, and missing keys are shown as a dash. The section objects and the
 * exchange map are fields shared by the config load and the callback, so the configs must be read
 * before the request goes out.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using System.Collections.Generic; 
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms.PlatformConfiguration;
using System.ComponentModel.Design;

namespace ProTrade
{
    public partial class UserSettings : WidgetView
    {
        /// <summary>
        /// Shared user parameters from the REST client, read once when the view is created.
        /// </summary>
        UserParameter user = RestClient.Instance.UserParameter;

        /// <summary>
        /// Each of these holds one section of the user-detail config and is replaced in
        /// createKeyList. Each section must carry a Title string and a Data array whose entries
        /// have DataKey and Display properties.
        /// </summary>
        JObject userDetailObject = new JObject();
        JObject accountObject = new JObject();
        JObject bankObject = new JObject();
        JObject dpObject = new JObject();
        /// <summary>
        /// File names passed to Utility.ReadFile. The user file must hold Personal, Bank, Account
        /// and DP objects, and the exchange file must hold an Exchange array.
        /// </summary>
        const string USER_FILE_NAME = "Config.UserDetail.json";
        const string EXCHANGE_ENABLE_FILE_NAME = "Config.ExchangeEnableDataKey.json";
        /// <summary>
        /// Maps exchange codes (DataKey) to display text (Display). It turns the pipe-separated
        /// exchEnabled value from the response into readable names.
        /// </summary>
        Dictionary<string, string> exchangeDict = new Dictionary<string, string>();

        /// <summary>
        /// Platform preference store fetched as a global instance. The guid row reads the stored
        /// Keys.Guid value from it.
        /// </summary>
        IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
        private IUserDetailService UserDetail;
        /// <summary>
        /// The order matters. InitializeComponent creates the named layouts that the callback
        /// fills, createKeyList loads the section configs and exchange map that the callback reads,
        /// and UserDetail must be set before GetUserDetail issues the request.
        /// </summary>
        public UserSettings()
        {
            InitializeComponent();
            createKeyList();
            UserDetail = RestClient.Instance.GetUserDetailService();
            GetUserDetail();
        }

        /// <summary>
        /// Reads and parses both configs synchronously on the constructing thread. A missing
        /// section leaves its field null, and the callback then throws when it reads Data or Title
        /// from it.
        /// </summary>
        private void createKeyList() 
        {
            string UserDetailData = Utility.ReadFile(USER_FILE_NAME);
            string ExchangeEnableData = Utility.ReadFile(EXCHANGE_ENABLE_FILE_NAME);
            JObject UserDetailJson = JObject.Parse(UserDetailData);
            userDetailObject = (JObject)UserDetailJson["Personal"];
            accountObject = (JObject)UserDetailJson["Bank"];
            bankObject = (JObject)UserDetailJson["Account"];
            dpObject = (JObject)UserDetailJson["DP"];
            JObject ExchangeEnableDataJson = JObject.Parse(ExchangeEnableData);
            // Entries are copied in array order. Each one needs both DataKey and Display, or
            // ToString is called on a null token. A repeated DataKey makes Dictionary.Add throw,
            // so the codes in the exchange config must be unique.
            JArray exchangeArray = (JArray)ExchangeEnableDataJson["Exchange"];
            int exchangeCount = exchangeArray.Count;
            for (int i = 0; i < exchangeCount; i++)
            {
                exchangeDict.Add(exchangeArray[i]["DataKey"].ToString(), exchangeArray[i]["Display"].ToString());
            }
        }

        /// <summary>
        /// Shows the busy indicator and starts the profile request. The indicator stays up until
        /// AccDetailResponse has built every row and hides it.
        /// </summary>
        private void GetUserDetail()
        {
            CustomActivityIndicatorManager.Show();
            JObject postObject = new JObject();
            postObject.Add(Keys.AccountKeyID, user.GetUserParameter("sAccountId").ToString());
            // The service hands its response object to AccDetailResponse. Nothing here waits for
            // it, so the constructor returns before any rows exist.
            UserDetail.GetUserProfile(AccDetailResponse);
        }

        /// <summary>
        /// Expects data to be a JObject whose data property is a JObject of profile fields, keyed
        /// by the same names used as DataKey in the config. The config arrays and their counts are
        /// read first. All control creation then runs inside BeginInvokeOnMainThread, because
        /// Xamarin.Forms controls must be changed on the main thread.
        /// </summary>
        private void AccDetailResponse(Object data)
        {
            JArray userDataArray = (JArray)userDetailObject["Data"];
            JArray accountDataArray = (JArray)accountObject["Data"];
            JArray bankDataArray = (JArray)bankObject["Data"];
            JArray dpDataArray = (JArray)dpObject["Data"];

            JObject dataObject = (JObject)data;
            JObject AccountDetailResult = (JObject)dataObject["data"];
            // The same JObject, viewed as a dictionary so that ContainsKey and Add can be used on
            // the profile fields.
            IDictionary<string, JToken> result = AccountDetailResult;
            // Adds an empty guid entry so that a guid row in the personal config passes
            // ContainsKey and reaches the branch that shows the stored GUID. JObject.Add throws if
            // the response already has a guid property.
            result.Add("guid", "");
            int userDataCount = userDataArray.Count;
            int accountDataCount = accountDataArray.Count;
            int bankDataCount = bankDataArray.Count;
            int dpDataCount = dpDataArray.Count;
            Device.BeginInvokeOnMainThread(() =>
            {
                // Each header label is a localized prefix followed by the field value, or a dash
                // when the response lacks accountName or accountId. The login id comes from the
                // login parameters, not from the response.
                clientLabel.Text = L10n.Localize("CLIENT_CODE_WITH_COLUMN", "") + (result.ContainsKey("accountName") ? result["accountName"].ToString() : "-");
                loginIDLabel.Text = L10n.Localize("LOGIN_ID", "") + RestClient.Instance.LoginParameter.getUserId();
                accountIDLabel.Text = L10n.Localize("ACCOUNT_ID", "") + (result.ContainsKey("accountId") ? result["accountId"].ToString() : "-");

                // Each section begins with its config Title. Margin and font size are bound as
                // dynamic resources, so theme changes re-apply them.
                Label personalTitleLabel = new Label
                {
                    TextColor = (Color)Application.Current.Resources["Primary_text"],
                    Text = userDetailObject["Title"].ToString(),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                };
                personalTitleLabel.SetDynamicResource(Label.MarginProperty, "PROTRADE_CELLMARGIN_ROW");
                personalTitleLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
                PersonalDetailLayout.Children.Add(personalTitleLabel);

                // Adds one divider and one two-column row per config entry, in config order.
                // DataKey selects the response value, and Display becomes the left-hand caption.
                for (int i = 0; i < userDataCount; i++)
                {
                    // Two star columns of equal weight split the width evenly, with the caption in
                    // column 0 and the value in column 1.
                    Grid detailGrid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        ColumnDefinitions ={
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)}
                        },
                        RowDefinitions ={
                            new RowDefinition { Height = new GridLength(2.0, GridUnitType.Auto) },
                        }
                    };
                    detailGrid.SetDynamicResource(Grid.MarginProperty, "PROTRADE_CELLMARGIN_ROW");
                    // A BoxView one unit high, coloured by the Divider resource, serves as the
                    // separator line above each row.
                    BoxView line = new BoxView { HeightRequest = 1 };
                    line.SetDynamicResource(Label.MarginProperty, "PROTRADE_CELLMARGIN_DIVIDER");
                    line.SetDynamicResource(Label.BackgroundColorProperty, "Divider");
                    Label topLabel = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["UserSettings_MessageLabel_TextColor"],
                    };
                    topLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
                    Label bottomLabel = new BaseLabel
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        TextColor = (Color)Application.Current.Resources["UserSettings_MessageLabel_TextColor"],
                    };
                    bottomLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
                    // Branches on DataKey. exchEnabled is translated to names, the listed identity
                    // and phone fields are masked, guid shows the stored preference, and any other
                    // key is shown as returned. A key absent from the response gets the dash
                    // placeholder.
                    if (result.ContainsKey(userDataArray[i]["DataKey"].ToString()))
                    {
                        if (userDataArray[i]["DataKey"].ToString().Equals("exchEnabled"))
                        {
                            // Example: a value of "A|B|Z", where exchangeDict maps only A and B,
                            // splits into A, B and Z. Z has no entry and is dropped, so the label
                            // shows the Display names of A and B joined by a comma and space, in
                            // the response's order.
                            string[] exchArray = result[userDataArray[i]["DataKey"].ToString()].ToString().Split('|');
                            int exchArrayCount = exchArray.Length;
                            List<string> exchEnabledList = new List<string> ();
                            for (int j = 0; j < exchArrayCount; j++)
                            {
                                if (exchangeDict.ContainsKey(exchArray[j])) 
                                {
                                    exchEnabledList.Add(exchangeDict[exchArray[j]]);
                                }
                            }
                            topLabel.Text = userDataArray[i]["Display"].ToString();
                            bottomLabel.Text = string.Join(", ", exchEnabledList);
                        } 
                        else if (userDataArray[i]["DataKey"].ToString().Equals("panNo") || userDataArray[i]["DataKey"].ToString().Equals("residencePhone")||userDataArray[i]["DataKey"].ToString().Equals("cellAddr")||userDataArray[i]["DataKey"].ToString().Equals("officephone"))
                        {
                            topLabel.Text = userDataArray[i]["Display"].ToString();
                            // The value goes through Utility.MaskUserInfo with 3 rather than being
                            // shown in full.
                            bottomLabel.Text = Utility.MaskUserInfo(result[userDataArray[i]["DataKey"].ToString()].ToString(), 3);
                        }
                        else if (userDataArray[i]["DataKey"].ToString().Equals("guid") || userDataArray[i]["DataKey"].ToString().Equals("residencePhone") || userDataArray[i]["DataKey"].ToString().Equals("cellAddr") || userDataArray[i]["DataKey"].ToString().Equals("officephone"))
                        {
                            topLabel.Text = userDataArray[i]["Display"].ToString();
                            // The text comes from the preference store under Keys.Guid, not from
                            // the response, whose guid is the empty entry added above.
                            bottomLabel.Text = prefs.GetInstance().GetData(Keys.Guid);
                        }
                        else
                        {
                            topLabel.Text = userDataArray[i]["Display"].ToString();
                            bottomLabel.Text = result[userDataArray[i]["DataKey"].ToString()].ToString();
                        }
                    }
                    else
                    {
                        topLabel.Text = userDataArray[i]["Display"].ToString();
                        // Fields the response lacks still get a row, with a dash placeholder
                        // instead of being skipped.
                        bottomLabel.Text = "-         ";
                    }
                    // Caption and value go into row 0, columns 0 and 1. The divider is added to
                    // the section before the grid, so each row sits below its own line.
                    detailGrid.Children.Add(topLabel, 0, 0);
                    detailGrid.Children.Add(bottomLabel, 1, 0);
                    PersonalDetailLayout.Children.Add(line);
                    PersonalDetailLayout.Children.Add(detailGrid);
                }

                Label bankTitleLabel = new Label
                {
                    TextColor = (Color)Application.Current.Resources["Primary_text"],
                    Text = bankObject["Title"].ToString(),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                };
                bankTitleLabel.SetDynamicResource(Label.MarginProperty, "PROTRADE_CELLMARGIN_ROW");
                bankTitleLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
                BankDetailLayout.Children.Add(bankTitleLabel);

                // Rows in this section show every value exactly as returned, with no masking or
                // special keys.
                for (int i = 0; i < bankDataCount; i++)
                {
                    Grid detailGrid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        ColumnDefinitions ={
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)}
                        },
                        RowDefinitions ={
                            new RowDefinition { Height = new GridLength(2.0, GridUnitType.Auto) },
                        }
                    };
                    detailGrid.SetDynamicResource(Grid.MarginProperty, "PROTRADE_CELLMARGIN_ROW");

                    BoxView line = new BoxView { HeightRequest = 1 };
                    line.SetDynamicResource(Label.MarginProperty, "PROTRADE_CELLMARGIN_DIVIDER");
                    line.SetDynamicResource(Label.BackgroundColorProperty, "Divider");
                    Label topLabel = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["UserSettings_MessageLabel_TextColor"],
                    };
                    topLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
                    Label bottomLabel = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["UserSettings_MessageLabel_TextColor"],
                    };
                    bottomLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");


                    // The same lookup as in the personal section: a present key shows its value,
                    // and an absent one gets the dash placeholder.
                    if (result.ContainsKey(bankDataArray[i]["DataKey"].ToString()))
                    {
                            topLabel.Text = bankDataArray[i]["Display"].ToString();
                            bottomLabel.Text = result[bankDataArray[i]["DataKey"].ToString()].ToString();
                    }
                    else
                    {
                        topLabel.Text = bankDataArray[i]["Display"].ToString();
                        bottomLabel.Text = "-         ";
                    }
                    detailGrid.Children.Add(topLabel, 0, 0);
                    detailGrid.Children.Add(bottomLabel, 1, 0);
                    BankDetailLayout.Children.Add(line);
                    BankDetailLayout.Children.Add(detailGrid);
                }

                // This title uses a fixed margin instead of the row margin resource, so theme
                // changes do not alter its spacing.
                Label accountTitleLabel = new Label
                {
                    TextColor = (Color)Application.Current.Resources["Primary_text"],
                    Text = accountObject["Title"].ToString(),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(10d, 15d, 10d, 5d),
                };
                accountTitleLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
                AccountDetailLayout.Children.Add(accountTitleLabel);

                for (int i = 0; i < accountDataCount; i++)
                {
                    Grid detailGrid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        ColumnDefinitions ={
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)}
                        },
                        RowDefinitions ={
                            new RowDefinition { Height = new GridLength(2.0, GridUnitType.Auto) },
                        }
                    };
                    detailGrid.SetDynamicResource(Grid.MarginProperty, "PROTRADE_CELLMARGIN_ROW");

                    BoxView line = new BoxView { HeightRequest = 1 };
                    line.SetDynamicResource(Label.MarginProperty, "PROTRADE_CELLMARGIN_DIVIDER");
                    line.SetDynamicResource(Label.BackgroundColorProperty, "Divider");
                    // Here the caption and value also take a Style resource on top of the font
                    // size. The TextColor set directly on the value label takes precedence over
                    // any colour in that style.
                    Label topLabel = new Label();
                    topLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
                    topLabel.SetDynamicResource(Label.StyleProperty, "UserSettings_MessageLabelStyle");
                    Label bottomLabel = new Label()
                    {
                        TextColor = (Color)Application.Current.Resources["Primary_text"],
                    };
                    bottomLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
                    bottomLabel.SetDynamicResource(Label.StyleProperty, "UserSettings_MessageLabelStyle");
                    if (result.ContainsKey(accountDataArray[i]["DataKey"].ToString()))
                    {
                        // In this section only bankAccountNo is masked. Every other key is shown
                        // as returned.
                        if (accountDataArray[i]["DataKey"].ToString().Equals("bankAccountNo"))
                        {
                            topLabel.Text = accountDataArray[i]["Display"].ToString();
                            bottomLabel.Text = Utility.MaskUserInfo(result[accountDataArray[i]["DataKey"].ToString()].ToString(), 3);
                        }
                        else 
                        {
                            topLabel.Text = accountDataArray[i]["Display"].ToString();
                            bottomLabel.Text = result[accountDataArray[i]["DataKey"].ToString()].ToString();
                        }
                    }
                    else
                    {
                        topLabel.Text = accountDataArray[i]["Display"].ToString();
                        bottomLabel.Text = "-         ";
                    }
                    detailGrid.Children.Add(topLabel, 0, 0);
                    detailGrid.Children.Add(bottomLabel, 1, 0);
                    AccountDetailLayout.Children.Add(line);
                    AccountDetailLayout.Children.Add(detailGrid);
                }

                // Like the previous section's title, this one uses a fixed margin rather than the
                // row margin resource.
                Label DPTitleLabel = new Label
                {
                    TextColor = (Color)Application.Current.Resources["Primary_text"],
                    Text = dpObject["Title"].ToString(),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(10d, 15d, 10d, 5d),
                };
                DPTitleLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
                DPDetailLayout.Children.Add(DPTitleLabel);
                for (int i = 0; i < dpDataCount; i++)
                {
                    Grid detailGrid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        ColumnDefinitions ={
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(2.0, GridUnitType.Star)}
                        },
                        RowDefinitions ={
                            new RowDefinition { Height = new GridLength(2.0, GridUnitType.Auto) },
                        }
                    };
                    detailGrid.SetDynamicResource(Grid.MarginProperty, "PROTRADE_CELLMARGIN_ROW");

                    BoxView line = new BoxView { HeightRequest = 1 };
                    line.SetDynamicResource(Label.MarginProperty, "PROTRADE_CELLMARGIN_DIVIDER");
                    line.SetDynamicResource(Label.BackgroundColorProperty, "Divider");
                    Label topLabel = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["UserSettings_MessageLabel_TextColor"],
                    };
                    topLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");
                    Label bottomLabel = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["UserSettings_MessageLabel_TextColor"],
                    };
                    bottomLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_SMALL");

                    if (result.ContainsKey(dpDataArray[i]["DataKey"].ToString()))
                    {
                            // All three DP account number keys are masked. Other DP fields appear
                            // as returned.
                            if (dpDataArray[i]["DataKey"].ToString().Equals("dpAccountNumber") || dpDataArray[i]["DataKey"].ToString().Equals("dpAccountNumber2") || dpDataArray[i]["DataKey"].ToString().Equals("dpAccountNumber3"))
                            {
                                topLabel.Text = dpDataArray[i]["Display"].ToString();
                                bottomLabel.Text = Utility.MaskUserInfo(result[dpDataArray[i]["DataKey"].ToString()].ToString(), 3);
                            }
                            else
                            {
                                topLabel.Text = dpDataArray[i]["Display"].ToString();
                                bottomLabel.Text = result[dpDataArray[i]["DataKey"].ToString()].ToString();
                            }
                    }
                    else
                    {
                        topLabel.Text = dpDataArray[i]["Display"].ToString();
                        bottomLabel.Text = "-         ";
                    }
                    detailGrid.Children.Add(topLabel, 0, 0);
                    detailGrid.Children.Add(bottomLabel, 1, 0);
                    DPDetailLayout.Children.Add(line);
                    DPDetailLayout.Children.Add(detailGrid);
                }
                // The scroll view shows and the busy indicator goes once the rows above are added.
                ScrollerView.IsVisible = true;
                CustomActivityIndicatorManager.Hide(false);
            });
        }

        /// <summary>
        /// Handles a security-question response. When data.stat is exactly "Ok", it opens
        /// LoginQuestionPage with the login user id and the result, inside a new widget titled
        /// Profile. Any other stat pops this page off its navigation stack. Both actions run on the
        /// main thread, and a missing data or stat property makes the lookup throw.
        /// </summary>
        private void QuestionResponse(Object data)
        {
            JObject dataObject = (JObject)data;
            JObject QuestionResult = (JObject)dataObject["data"];
            if (QuestionResult["stat"].ToString() == "Ok")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var nextPage = new LoginQuestionPage(RestClient.Instance.LoginParameter.getUserId(), QuestionResult, "Profile");
                    var widgetPage = new WidgetPage(nextPage, true, true);
                    MainPage.ProTradeNavigation.OpenWidget(widgetPage, "Profile");
                });
               
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.Navigation.PopAsync();
                });
            }
        }

        public override void onAdd()
        {

        }

        public override void onMaximize()
        {

        }

        public override void onMinimize()
        {

        }

        public override void onPause()
        {

        }
        public override void onRemove()
        {

        }

        public override void onResize()
        {

        }

        public override void onResume()
        {

        }

        public override void onLandscapeChange()
        {
        }


        public override void onPotraitChange()
        {
        }

        /// <summary>
        /// Each time the view appears, the menu is reset to its normal page icon through
        /// MainPage.MenuItems.
        /// </summary>
        public override void onAppearing()
        {
            MainPage.MenuItems.NormalPageIcon();
        }

        public override void onDisappearing()
        {
        }

        /// <summary>
        /// Each Open method creates a fresh page and opens it through OpenWidget with a localized
        /// title, so every call shows a new instance.
        /// </summary>
        public void OpenUserLog()
        {
            OpenWidget(new UserLogView(), L10n.Localize("USER_LOG", ""));
        }

        public void OpenUserLWeight()
        {
            OpenWidget(new UserLotesWeightsPage(), L10n.Localize("USER_LOTS_WEIGHTS", ""));
        }

        public void OpenChangePassword()
        {
            OpenWidget(new ChangePasswordPage(), L10n.Localize("ChangePassword", ""));
        }
        public void OpenChangeQus()
        {
            OpenWidget(new LoginQuestionPage(), L10n.Localize("ChangeQuestion", ""));
        }

        /// <summary>
        /// Opens pages through the app-wide ProTradeNavigation rather than this view's own
        /// Navigation property.
        /// </summary>
        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title);
        }
    }
}

/*
 * Lets a guest share a name and email through Facebook, LinkedIn or Google, then hands them to the
 * server. Facebook and LinkedIn use an OAuth2Authenticator shown by the platform LoginInterface.
 * Their Completed handlers fetch the profile, store name and email in preferences, dismiss the
 * view and send a four-field JSON record. Google goes through the GoogleSignIn service, whose
 * callback stores the values and forwards the object it received. Every path ends in
 * sendDataToServer and SaveDataResponse, which returns to the start page on success. The home,
 * back and member-login actions replace MainPage outright.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Auth;

namespace ProTrade
{
public partial class GuestLoginPage : ContentPage, IPopupClose
{
IPreLoginService preLoginService;
/// <summary>
/// Resolved while fields are initialised, before the constructor body runs; saves always go through
/// pref.GetInstance().
/// </summary>
IPlatformPreferences pref = DependencyService.Get<IPlatformPreferences>();
FontIcon font = FontIcon.getInstance();
public GuestLoginPage()
	{
	InitializeComponent();
	NavigationPage.SetHasNavigationBar(this, false);

	LogoImage.Source = Theme.Icon_AppLogoWithName;
	LogoImage.Margin = new Thickness(0, 10, 0, 0);

	// Must be set here, because sendDataToServer relies on it for every provider.
	preLoginService = PreLoginRest.GetInstance();

	if (Device.OS == TargetPlatform.iOS)
		{
		userButton.Margin = new Thickness(20, 0, 0, 0);
		}

	font.setIcon(userButton, FontIcon.NAV_HOME);

	// The open-account button is hidden and its column collapsed to zero width, so the login
	// column, sized to the width of the current MainPage at construction time, spans the bottom
	// row alone.
	OpenAccountBtn.IsVisible = false;
	OpenAccountBtnCol.Width = 0;
	OpenLoginBtnCol.Width = Application.Current.MainPage.Width;
	}

void OpenHomePage(object Sender, EventArgs e)
	{
	Application.Current.MainPage = Utility.GetNavigationPage(new PreLoginHomePage());
	}

void OnLinkedClick(object Sender, EventArgs e)
	{
	Log.print("linkedin");

	var auth = new OAuth2Authenticator(
	"YOUR_LINKEDIN_CLIENT_ID",
	"YOUR_LINKEDIN_CLIENT_SECRET",
	"r_basicprofile r_emailaddress",
	new Uri("https://www.linkedin.com/uas/oauth2/authorization"),
	new Uri("https://www.linkedin.com/feed/"),
	new Uri("https://www.linkedin.com/uas/oauth2/accessToken"));

	// Attached before Login is called, so completion is handled however quickly the flow finishes.
	auth.Completed += LinkedInAuth_Completed;
	DependencyService.Get<LoginInterface>().Login(auth);

	}

void OnClickOpenLoginPage(object Sender, EventArgs e)
	{
	Application.Current.MainPage = Utility.GetNavigationPage(new LoginPage());
	}

void OnClickOpenAccount(object Sender, EventArgs e)
	{
	}

void OnGmailClick(object Sender, EventArgs e)
	{
	DependencyService.Get<GoogleSignIn>().googleLogin(this.GoogleAuthCompleted);
	Log.print("gmail");
	}

async void GoogleAuthCompleted(object data)
	{
	Log.print("GoogleAuth_Completed: " + data?.ToString());
	JObject googleUser = (JObject)data;
	Log.print("google User = " + googleUser);
	// Only a "success" code leads on; any other code stores nothing, sends nothing and shows no
	// message.
	if ((googleUser["code"]).ToString().Equals("success"))
		{
		//get user data
		string name = (googleUser["name"]).ToString();
		string email = (googleUser["email"]).ToString();

		pref.GetInstance().SaveData(Keys.UserEmail, email);
		pref.GetInstance().SaveData(Keys.UserName, name);

		// Unlike the other providers, the received object is sent as it is, so the payload carries
		// every field the sign-in service put in it, code included.
		sendDataToServer(googleUser);

		}
	}

void OnFBClick(object Sender, EventArgs e)
	{
	Log.print("FB");
	var auth = new OAuth2Authenticator("YOUR_FACEBOOK_APP_ID", "email",
	  new Uri("https://m.facebook.com/dialog/oauth/"),
	  new Uri("http://www.facebook.com/connect/login_success.html"));

	auth.Completed += FacebookAuth_Completed;
	DependencyService.Get<LoginInterface>().Login(auth);
	}

async void FacebookAuth_Completed(object sender, AuthenticatorCompletedEventArgs e)
	{
	Log.print("Completed = " + e.IsAuthenticated);
	string name = " - ";
	string email = " - ";
	string type = "Facebook";
	// Name and email are overwritten on success, but mobile is never filled, so the record always
	// sends " - " for it.
	string mobile = " - ";

	if (e.IsAuthenticated)
		{
		//get user data
		var request = new OAuth2Request("GET", new Uri("https://graph.facebook.com/me?fields=name,picture,cover,birthday,email"), null, e.Account);
		var response = await request.GetResponseAsync();

		JObject googleUser = JObject.Parse(response.GetResponseText());
		Log.print("fb user = " + googleUser);

		name = (googleUser["name"]).ToString();
		email = (googleUser["email"]).ToString();

		pref.GetInstance().SaveData(Keys.UserEmail, email);
		pref.GetInstance().SaveData(Keys.UserName, name);

		// The sign-in view closes only after name and email are saved.
		DependencyService.Get<LoginInterface>().DismissView();

		//make json
		JObject json = new JObject();
		json.Add("name", name);
		json.Add("email", email);
		json.Add("type", type);
		json.Add("mobile", mobile);
		sendDataToServer(json);
		Log.print("Final json = " + json);

		}
	else
		{
		// On failure nothing is stored or sent; the user sees a toast and the view closes.
		Utility.MakeToast("Authentication Failed");
		DependencyService.Get<LoginInterface>().DismissView();
		}
	}

async void LinkedInAuth_Completed(object sender, AuthenticatorCompletedEventArgs e)
	{
	Log.print("Completed = " + e.IsAuthenticated);

	string name = " - ";
	string email = " - ";
	string type = "LinkedIn";
	string mobile = " - ";

	if (e.IsAuthenticated)
		{
		//get user data

		var request = new OAuth2Request("GET", new Uri("https://api.linkedin.com/v1/people/~:(id,firstName,lastName,headline,picture-url,summary,educations,three-current-positions,honors-awards,site-standard-profile-request,location,api-standard-profile-request,phone-numbers,email-address)?format=json&oauth2_access_token=" + e.Account.Properties["access_token"]), null, e.Account);
		var response = await request.GetResponseAsync();
		// The access token from the completed account is also appended to the query string of the
		// request.
		var value = response.GetResponseText();
		var linkedInUser = JObject.Parse(value);

		Log.print("value =" + linkedInUser);

		// Both parts use null-conditional access, so a missing part becomes empty text; a
		// firstName of "Ana" with no lastName gives "Ana ".
		name = linkedInUser["firstName"]?.ToString() + " " + linkedInUser["lastName"]?.ToString();
		email = (linkedInUser["emailAddress"]).ToString();


		pref.GetInstance().SaveData(Keys.UserEmail, email);
		pref.GetInstance().SaveData(Keys.UserName, name);

		DependencyService.Get<LoginInterface>().DismissView();

		//name and email of the user from linkedin API

		JObject json = new JObject();
		json.Add("name", name);
		json.Add("email", email);
		json.Add("type", type);
		json.Add("mobile", mobile);
		sendDataToServer(json);
		Log.print("Final json = " + json);
		}
	else
		{
		Utility.MakeToast("Authentication Failed");
		DependencyService.Get<LoginInterface>().DismissView();
		}
	}

void sendDataToServer(JObject data)
	{
	// The indicator stays visible until the service invokes SaveDataResponse, the only place it is
	// hidden.
	CustomActivityIndicatorManager.Show();
	preLoginService.SaveGuestData(data, SaveDataResponse);
	}

void SaveDataResponse(object response)
	{
	CustomActivityIndicatorManager.Hide();
	JObject json = (JObject)response;

	// The reply's "data" string is parsed as XML and the root's text is compared. Root text
	// "Success" shows a thank-you toast and goes to the start page; any other text shows an error
	// toast and leaves this page open.
	var result = System.Xml.Linq.XDocument.Parse((string)json["data"]);
	var id = result.Root.Value;

	if (id.Equals("Success"))
		{
		Utility.MakeToast("Thank you for sharing your details. Our admin team will contact you soon");
		Application.Current.MainPage = Utility.GetNavigationPage(new PreLoginHomePage());
		}
	else
		Utility.MakeToast("Error receiving data");
	}

/// <summary>
/// Returning true marks the press as handled, so the default back navigation is replaced by
/// resetting MainPage to the start page.
/// </summary>
protected override bool OnBackButtonPressed()
	{
	Application.Current.MainPage = Utility.GetNavigationPage(new PreLoginHomePage());
	return true;
	}

public void OnPopupClose()
	{

	}
}
}

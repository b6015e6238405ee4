/*
 * Builds an information page that lists exchange links from a bundled JSON config, then appends
 * SEBI registration rows fetched through the login service, and adds a tab bar whose buttons open
 * links from a second config file. The constructor hides the main layout and fills the exchange
 * rows first. It then prepares the tabs, shows a busy indicator and requests the SEBI data.
 * SEBIResponse appends to the same DataList, binds it, reveals the layout and hides the indicator.
 * Tapping an exchange row opens its link, and a tab click looks up its link by position in
 * TabJsonDataArray.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExchangeInfoPage : WidgetView, ICustomTabView
    {
        const string EXCHANGE_DATA_FILE_NAME = "Config.ExchangeData.json";
        const string SSL_BROKER_DATA_FILE_NAME = "Config.SSLBrokerInfo.json";

        ILoginService Login;
        /// <summary>
        /// Shared by both sources: exchange rows are added synchronously in the constructor and
        /// SEBI rows later in the callback, so the exchange section always sits above the SEBI
        /// section.
        /// </summary>
        ObservableCollection<ExchangeModel> DataList = new ObservableCollection<ExchangeModel>();
        /// <summary>
        /// Kept after prepareNavigationBtn so that onTabClicked can resolve a tab's link by its
        /// position.
        /// </summary>
        JArray TabJsonDataArray;
        
        public ExchangeInfoPage ()
		{
			InitializeComponent ();
            // Stays hidden until SEBIResponse binds the list, so the page never shows a half-built
            // list.
            MainLayout.IsVisible = false;

            Login = RestClient.Instance.GetLoginService();

            initializeTable();
            prepareNavigationBtn();

            // Hidden again in SEBIResponse, on each path through it.
            CustomActivityIndicatorManager.Show();
            Login.GetSEBI(SEBIResponse);

            DataListView.ItemTapped += delegate (Object sender, ItemTappedEventArgs e)
            {
                // Captured before the selection is cleared below, because clearing SelectedItem
                // would lose the tapped row.
                ExchangeModel model = DataListView.SelectedItem as ExchangeModel;
                if (e.Item != null)
                {
                    ((ListView)sender).SelectedItem = null;
                }

                // Only exchange rows react; headings and SEBI rows carry Type "SEBI", so a tap on
                // them only clears the selection.
                if (model.Type.Equals("Exchange"))
                {
                    bool status = Utility.OpenURL(model.Link);
                    if (!status)
                    {
                        Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK", ""));
                    }

                    if (DataListView.SelectedItem != null)
                    {
                        DataListView.SelectedItem = null;
                    }                   
                }
            };
        }


        /// <summary>
        /// Expects a JObject whose "data" object holds "stat" and "sebi". When stat is not "Ok",
        /// the list is shown with the exchange rows only.
        /// </summary>
        private void SEBIResponse(Object result){
            JObject tmp = (JObject)result;
            JObject response = (JObject)tmp["data"];
            if (response["stat"].ToString() == "Ok")
            {
                // The value "xxx" means there are no SEBI entries, so the list is bound without
                // adding a SEBI heading.
                if(response["sebi"].ToString().Equals("xxx"))
                {
                    DataListView.ItemsSource = DataList;
                    MainLayout.IsVisible = true;

                    CustomActivityIndicatorManager.Hide(false);
                    return;
                }

                // The value is a pipe-separated list of "Label:Value" entries. For example,
                // "A:111|MCX:222 333" yields the two entries "A:111" and "MCX:222 333".
                string[] sebiList = response["sebi"].ToString().Split('|');

                List<ExchangeModel> Model = new List<ExchangeModel>();

                ExchangeModel header = new ExchangeModel();
                header.Heading = L10n.Localize("SebiRegistration", "");
                header.Type = "SEBI";
                header.IsExchangeInfoLabelVisible = true;
                header.IsDataLayoutVisible = false;

                Model.Add(header);
                DataList.Add(header);

                for (var i = 0; i < sebiList.Length; i++)
                {
                    // Only the first two parts are read, so text after a second colon in an entry
                    // is dropped.
                    string[] currentVal = sebiList[i].Split(':');
                    ExchangeModel data = new ExchangeModel();
                    
                    data.FName = currentVal[0] + ": ";
                    data.Type = "SEBI";
                    data.IsFNameVisible = true;
                    data.IsIconVisible = false;
                    data.IsLinkIconVisible = false;
                    data.IsExchangeInfoLabelVisible = false;
                    data.IsDataLayoutVisible = true;

                    // An MCX value is split at its last space. For "222 333", lastIndex is 3, so
                    // this row gets "222" and a second row gets "333" (start 4, length 7-3-1). A
                    // value with no space stays whole, and no second row is added.
                    if (data.FName == "MCX: ")
                    {
                        int lastIndex = currentVal[1].LastIndexOf(" ");
                        data.Name = (lastIndex == -1) ? currentVal[1] : currentVal[1].Substring(0, lastIndex);
                        data.Name = data.Name;
                        DataList.Add(data);

                        if (lastIndex != -1){
                            ExchangeModel data1 = new ExchangeModel();
                            // Labelled with the localized member-id text, so the trailing part of
                            // the value shows as its own row.
                            data1.FName = currentVal[0] + " " + L10n.Localize("MEMBER_ID","") + " ";
                            data1.Name = currentVal[1].Substring(lastIndex + 1, (currentVal[1].Length - lastIndex)-1);
                            data1.Type = "SEBI";
                            data1.IsFNameVisible = true;
                            data1.IsIconVisible = false;
                            data1.IsLinkIconVisible = false;
                            data1.IsExchangeInfoLabelVisible = false;
                            data1.IsDataLayoutVisible = true;

                            DataList.Add(data1);
                        }
                    }
                    else
                    {
                        data.Name = currentVal[1];
                        DataList.Add(data);
                    }
                }
                
                DataListView.ItemsSource = DataList;
                MainLayout.IsVisible = true;
            }
            else {
                DataListView.ItemsSource = DataList;
                MainLayout.IsVisible = true;
            }

            // Also reached when stat is not "Ok". The "xxx" path hides the indicator itself and
            // returns early.
            CustomActivityIndicatorManager.Hide(false);
        }

		/// <summary>
		/// Reads the bundled exchange config, which holds a "Data" array of objects with Name and
		/// Link. It adds a heading row typed "SEBI" so that the heading is not tappable, then adds
		/// one tappable row per entry.
		/// </summary>
		private void initializeTable()
		{
			// read data from file
			string text = Utility.ReadFile(EXCHANGE_DATA_FILE_NAME);
			JObject model = JObject.Parse(text);
            JArray tabJsonDataArray = (JArray)model["Data"];

			int count = tabJsonDataArray.Count;

            List<ExchangeModel> Model = new List<ExchangeModel>();

            ExchangeModel header = new ExchangeModel();
			header.Heading = L10n.Localize("Exchange", "");
            header.Type = "SEBI";
            header.IsExchangeInfoLabelVisible = true;
            header.IsDataLayoutVisible = false;

            Model.Add(header);
            DataList.Add(header);

            for (var i = 0; i < count; i++)
            {
                var currentVal = tabJsonDataArray[i];

                ExchangeModel data = new ExchangeModel();
                data.Heading = L10n.Localize("Exchange", "");
                data.Name = currentVal["Name"].ToString();
                data.Link = currentVal["Link"].ToString();
                data.Type = "Exchange";
                data.IsFNameVisible = true;
                data.IsIconVisible = true;
                data.IsLinkIconVisible = true;
                data.IsExchangeInfoLabelVisible = false;
                data.IsDataLayoutVisible = true;

                DataList.Add(data);
            }
		}


        /// <summary>
        /// Registers this page as the tab handler and builds one tab per entry in the broker
        /// config. By position, the first tab gets a certificate icon, the second a website icon
        /// and any later tab a help icon.
        /// </summary>
        private void prepareNavigationBtn()
        {
			tabView.customTabView = this;

			string data = Utility.ReadFile(SSL_BROKER_DATA_FILE_NAME);
            JObject model = JObject.Parse(data);
			TabJsonDataArray = (JArray)model["Data"];

			var tabDataList = new List<TabButtonData>();

			for (var i = 0; i < TabJsonDataArray.Count; i++)
            {
                var currentVal = TabJsonDataArray[i];

                TabButtonData item = new TabButtonData();
                item.title = currentVal["Name"].ToString();

                if (i == 0)
                {
                    item.icon = FontIcon.CIRTIFICATE;
                }

                else if (i == 1)
                {
                    item.icon = FontIcon.BROKER_WEBSITE;
                }
                else
                {
                    item.icon = FontIcon.HELP;
                }

                item.iconColor = (Color)Application.Current.Resources["TBIconColor"];

                tabDataList.Add(item);
            }

			// Tabs are built in array order, which is what lets onTabClicked use a tab's tag as an
			// array index.
			tabView.prepareTabs(tabDataList);
        }

        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            var position = navigationButtonView.tag;
			// Relies on the button's tag being the tab's zero-based position in TabJsonDataArray.
			bool status = Utility.OpenURL(TabJsonDataArray[position]["Link"].ToString());
			if (!status)
			{
				Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK", ""));
			}
		}

        /// <summary>
        /// The widget lifecycle hooks are all empty; the page keeps nothing that needs pausing,
        /// resizing or releasing.
        /// </summary>
        public override void onAdd(){}
        public override void onMaximize(){}
        public override void onMinimize(){}
        public override void onPause(){}
        public override void onRemove(){}
        public override void onResize(){}
        public override void onResume(){}
        public override void onLandscapeChange(){}
        public override void onPotraitChange(){}
        public override void onAppearing(){}
        public override void onDisappearing(){}
    }
}

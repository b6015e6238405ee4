/*
 * Builds the market overview page by styling dbView with colors looked up by resource key and then
 * loading an edited config rather than a file path. Getjobject reads the JSON config through
 * dbView and drops the FiiDiiView and BulkBlockView widgets. GetPosition then writes layout
 * positions onto the widgets that remain. The edited JObject goes to loadConfig together with the
 * namespace and the page.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketOverviewDashboard : ContentPage
    {
        public MarketOverviewDashboard()
        {
            InitializeComponent();
            var textColor = Utility.ColorToHexCode("Primary_text");
            var primaryColor = Utility.ColorToHexCode("Accent");
            var iconColor = Utility.ColorToHexCode("Primary_text");
            var containerColor = Utility.ColorToHexCode("Divider");

            dbView.SetTitleColor(primaryColor);
            dbView.SetTitleTextColor(textColor);
            dbView.SetIconColor(iconColor);
            dbView.SetContainerColor(containerColor);
            // Getjobject runs after InitializeComponent because it reads the file through dbView.
            dbView.loadConfig(Getjobject(), GetType().Namespace, this);
        }

        private JObject Getjobject()
        {
            JObject mainJObject = dbView.readFile(Dependency.GetResourcePath() + @"Config.MarketOverviewDashboard.json", GetType().Namespace);
            
            JArray newJArray = new JArray();
            // A config with no widget_config array gives null here, and the Count check below then
            // throws.
            JArray widget_config = mainJObject["widget_config"] as JArray;
            for (int i = 0; i < widget_config.Count; i++)
            {
                JToken childToken = widget_config[i];
                string className = childToken["className"].ToString();
                // Class names are compared exactly and case-sensitively, and every other widget is
                // kept in its original order.
                if (!className.Equals("ProTrade.FiiDiiView") && !className.Equals("ProTrade.BulkBlockView"))
                {
                    newJArray.Add(widget_config[i]);
                }
            }
            mainJObject["widget_config"] = GetPosition(newJArray);
            return mainJObject;
        }

        /// <summary>
        /// Positions depend only on how many widgets were kept. One widget gets [1, 1, 1, 1]. Two
        /// widgets get [0, 0, 0.5, 1] and [1, 0, 0.5, 1]. Three, zero or any other count keeps
        /// whatever positions the file held.
        /// </summary>
        private JArray GetPosition(JArray pJarray)
        {
            JArray position = new JArray();
            switch (pJarray.Count)
            {
                case 1:
                    {
                        position = JArray.Parse("[1, 1, 1, 1]");
                        pJarray[0]["position"] = position;
                        break;
                    }
                case 2:
                    {
                        position.Clear();
                        position = JArray.Parse("[0, 0, 0.5, 1]");
                        pJarray[0]["position"] = position;

                        JArray position1 = new JArray();
                        position1 = JArray.Parse("[1, 0, 0.5, 1]");
                        pJarray[1]["position"] = position1;
                        break;
                    }
                case 3:
                    {
                        break;
                    }
            }
            return pJarray;
        }
    }
}

/*
 * Hosts a financial table and passes the chosen ScripModel straight to its fintab child, which the
 * XAML stretches to fill the view.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace ProTrade
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class FinancialTableContainer : WidgetView
	{
		public FinancialTableContainer ()
		{
			InitializeComponent();            
        }

        public void loadData(ScripModel scripModel)
        {
            // fintab is set only once InitializeComponent has run in the constructor.
            fintab.loadData(scripModel);
        }
    }
}

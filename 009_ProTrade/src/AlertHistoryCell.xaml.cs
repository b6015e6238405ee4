/*
 * Code-behind whose only job is loading the compiled XAML layout for the alert row.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertHistoryCell : CustomCell
    {
        public AlertHistoryCell()
        {
            // Builds the controls and the GetFont converter that their bindings rely on.
            InitializeComponent();
        }
    }
}

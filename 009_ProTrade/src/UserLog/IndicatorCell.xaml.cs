/*
 * A list cell that gives its check-mark element a font icon and colors its name label by whether
 * the bound IndicatorModel is selected.
 */
using Xamarin.Forms;


namespace ProTrade.UserLog
{
    public partial class IndicatorCell : CustomCell
    {
        private FontIcon icon;

        public IndicatorCell()
        {
            InitializeComponent();
            icon = FontIcon.getInstance();
            icon.setIcon(indicatorCheckMark, FontIcon.CHECK);
            // Starts the icon width at zero.
            indicatorIconWidth.Width = 0;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context gives null here, so the label keeps its current color.
            var model = BindingContext as IndicatorModel;
            if (model != null)
            {
                indicatoreNameLabel.TextColor = model.IsSelected ? (Color)Application.Current.Resources["Light_Secondary_Text"] : (Color)Application.Current.Resources["Dark_Secondary_Text"];
            }
        }
    }
}

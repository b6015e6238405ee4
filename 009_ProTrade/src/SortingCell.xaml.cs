/*
 * Cell that puts the CHECK glyph on sortingCheckMark and collapses its indicator column to zero
 * width.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SortingCell : CustomCell
	{
		FontIcon icon;

        public SortingCell()
        {
            InitializeComponent();

            // InitializeComponent must run first, because it creates sortingCheckMark.
            icon = FontIcon.getInstance();
            icon.setIcon(sortingCheckMark, FontIcon.CHECK);

            // Zero absolute width hides the indicator column.
            indicatorIconWidth.Width = new GridLength(0, GridUnitType.Absolute);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}

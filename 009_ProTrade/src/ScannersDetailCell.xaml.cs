/*
 * Copies a ScannersDetailModel's text and colour into the XAML-named labels whenever the binding
 * context changes, and places a context menu between the row content and its divider.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class ScannersDetailCell : ExpandableHSCell
    {
        public ScannersDetailCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            setupCell();
        }

        void setupCell()
        {
            var scannersDetailModel = this.BindingContext as ScannersDetailModel;
            // Any other or null context leaves the labels holding their previous values.
            if (scannersDetailModel != null)
            {
                symbol.Text = scannersDetailModel.tSymbol;
                lastTradePrice.Text = scannersDetailModel.last;
                TradeVolume.Text = scannersDetailModel.volume;
                change.Text = scannersDetailModel.change;
                // Absolute and percent change share the model's single direction colour.
                change.TextColor = scannersDetailModel.lastTextColor;
                PerChange.Text = scannersDetailModel.perChange;
                PerChange.TextColor = scannersDetailModel.lastTextColor;
                openEqualHighLbl.Text = scannersDetailModel.typeOFScanner;
                description.IsVisible = scannersDetailModel.threeline;
                description.Text = scannersDetailModel.description;
            }
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            // Two children means only the content stack and Separator; inserting at 1 puts the
            // menu above the divider, and a third child blocks a repeat insert.
            if (cellLayout.Children.Count == 2)
            {
                cellLayout.Children.Insert(1, menu);
            }
        }
    }
}

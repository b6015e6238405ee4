/*
 * Fills a list cell's three labels from a WebModel each time its binding context changes, and
 * binds the heading colour and background to context properties.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class TwoLabelCellView : ViewCell
    {
        public TwoLabelCellView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            setupCell();  
        }

        void setupCell(){
            // A null context or one that is not a WebModel leaves the labels and bindings as they
            // were.
            WebModel model = BindingContext as WebModel;

            if (model != null)
            {
                headingLbl.Text = model.heading;
                this.headingLbl.SetBinding(Label.TextColorProperty, "HeadingTextColor");
                detailsLbl.Text = model.details;
                significanceLbl.Text = model.significanceLbl;
                this.parentLayout.SetBinding(StackLayout.BackgroundColorProperty, "BackgroundColor");
            }
         }
    }
}

/*
 * Copies a PreLoginNewsModel's title, caption and date into the row's labels whenever the cell's
 * binding context changes.
 */
namespace ProTrade
{
    public partial class PreLoginNewsCellView : CustomCell
    {
        public PreLoginNewsCellView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            PreLoginNewsModel newsModel = BindingContext as PreLoginNewsModel;
            // A null or other-typed context skips the assignments, so the labels keep their
            // previous text.
            if (newsModel != null)
            {
                titleLabel.Text = newsModel.Title;
                captionLabel.Text = newsModel.Caption;
                newsDateLbl.Text = newsModel.Newsdate;
            }
        }
    }
}

/*
 * Fills the row's layout from its exercise-order binding context and places the expand menu
 * between the layout's two children.
 */
namespace ProTrade
{
    public partial class ExerciseOrderBookViewCell : ExpandableHSCell
    {
        public ExerciseOrderBookViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var model = BindingContext as ExerciseOrderModel;

            this.exerciseOrderBoolCell.SetupCell(model);
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            // Once the menu is inserted the count becomes three, so a repeated attach adds
            // nothing.
            if (this.exerciseOrderBoolCell.CellLayout.Children.Count == 2)
                this.exerciseOrderBoolCell.CellLayout.Children.Insert(1, menu);
        }
    }
}

/*
 * Hands the cell's ScripModel to the ScriptView layout from the XAML on appearing and through
 * AttachBinding, and lets RemoveBinding release it.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class WatchlistCustomCell : CustomCell
    {
        public WatchlistCustomCell()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The as-cast gives null for a BindingContext that is not a ScripModel, and that null
            // still reaches SetupCell.
            ScripModel p = this.BindingContext as ScripModel;
            ScriptView.SetupCell(p);
        }

        public override void AttachBinding()
        {
            ScripModel p = this.BindingContext as ScripModel;
            ScriptView.SetupCell(p);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        public override void RemoveBinding()
        {
            // Leaves BindingContext set; only ScriptView's binding is released.
            ScriptView.removeBinding();
        }

        public void DeleteInstrument(Object sender, EventArgs e)
        {

        }

    }
}

/*
 * Chooses a row layout once, from the stored watchlist view preference, then hands it the bound
 * ScripModel on appearing or AttachBinding, and asks it to drop that binding on RemoveBinding.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
		[XamlCompilation(XamlCompilationOptions.Compile)]
		public partial class WatchListCell : ExpandableHSCell
		{
			NewScripModelBaseLayout ScriptView;
			IPlatformPreferences Viewprefs;
			string Type;
		public WatchListCell()
			{
				InitializeComponent ();
            Viewprefs = DependencyService.Get<IPlatformPreferences>();
           Type = Viewprefs.GetInstance().GetData(Keys.WatchlistviewType,null);
			// Only the exact string "Advance View" selects the advance layout; a null result or
			// any other value falls to the default layout.
			switch (Type) {
			case "Advance View":
                    ScriptView = new WatchlistAdvanceViewLayout();
                    break;
                default:
                    ScriptView = new NewScripModelLayout();
                    break;
            }

                this.View = ScriptView;
		}

			
			protected override void OnAppearing()
			{
            base.OnAppearing();
           // The as-cast gives null when the context is not a ScripModel, and that null is passed
           // to SetupCell.
           ScripModel model = BindingContext as ScripModel;
            ScriptView.SetupCell(model);
			}
           
            

            public override void AttachBinding()
			{
            ScripModel model = BindingContext as ScripModel;
            ScriptView.SetupCell(model);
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
            ScriptView.removeBinding();
        }

			

			public void DeleteInstrument(object sender, EventArgs e){ 
			}
            public override void AttachContextMenu(ExpandableContextMenu menu)
			{
			// The menu goes in only when the layout has exactly two children, between them; the
			// count then becomes three, so a repeat call inserts nothing.
			if (ScriptView.CellLayout.Children.Count == 2)
                {
                ScriptView.CellLayout.Children.Insert(1, menu);
            }
        }
   }
}

/*
 * Shows the maintenance notice bound to its own view model. The button handler clears pre-login
 * state, then navigates back.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UnderMaintenancePage : ContentView
	{
		public UnderMaintenanceViewModel viewModel;
		public UnderMaintenancePage()
		{
			InitializeComponent ();
			viewModel = new UnderMaintenanceViewModel();
			BindingContext = viewModel;
		}

		/// <summary>
		/// Wired to the button's Clicked event in the XAML.
		/// </summary>
		private async void PreLoginHome(object Sender, EventArgs e)
		{
			PreLoginParameter.ClearPreLoginParameter();
			await Navigation.PopAsync();
		}
	}
}

/*
 * Shows a popup menu of actions in one of two layouts: a bottom sheet with a two-column grid of
 * text buttons, built from ActionData, or a single row of icon buttons placed next to a screen
 * rectangle, built from SideMenuActionData. Each constructor builds its layout and then pushes the
 * page onto the popup stack through OpenContextMenu. Every click handler closes the popup first
 * and then passes the chosen item's index to the OnItemSelected callback.
 * ParentViewStack.IsVisible is shared state: when it is true, opening and closing also run the
 * slide and fade animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomContextMenu : PopupPage
	{
		Action<int> OnItemSelected;
		uint delay = 500;
		bool bottomMenuEnabled = false;
		double translation = 500;
		FontIcon icon = FontIcon.getInstance();
		public CustomContextMenu(List<ActionData> menuList, Action<int> OnItemSelected, String title = null)
		{
			InitializeComponent();
			BottomMenuParent.IsEnabled = true;
			BottomMenuParent.IsVisible = true;
			ParentViewStack.IsVisible = false;
			ParentViewStack.IsEnabled = false;
			animation.PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom;
			animation.PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Bottom;
			animation.DurationIn = 300;
			animation.DurationOut = 300;
			animation.HasBackgroundAnimation = true;
			if (title==null)
			{
				Title.IsVisible = false;
			}
			else
			{
				Title.IsVisible = true;
				Title.Text = title;	
			}

			this.OnItemSelected = OnItemSelected;


			// Rounds up to whole rows of two: 5 items give (1+5)/2 = 3 rows, and 4 items give
			// (0+4)/2 = 2 rows.
			int rowCount = ((menuList.Count % 2) + menuList.Count) / 2;

			for (int i = 0; i < rowCount; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					int actionPosition = (2 * i) + j;
					// A slot past the end of the list gets a blank button with no click handler,
					// so the last row stays filled. With 5 items, row 2, column 1 is position 5
					// and gets a blank.
					if (menuList.Count <= actionPosition)
					{

						BaseButton button = new BaseButton
						{
							Lines = 2, 
							Style = (Style)Application.Current.Resources["ContextMenu_ButtonStyle"],
							VerticalOptions = LayoutOptions.CenterAndExpand,
							AutomationId = "AutoIdMultiLineButton" + actionPosition
						};
						actionGrid.Children.Add(button, j, i);
						continue;
					}

					var action = menuList[actionPosition];
					BaseButton button1 = new BaseButton
					{
						Lines = 2,
						BackgroundColor = action.ButtonBgColor,
						TextColor = action.ButtontextColor,
						Style = (Style)Application.Current.Resources["ContextMenu_ButtonStyle"],
						VerticalOptions = LayoutOptions.CenterAndExpand,
						AutomationId = "AutoIdMultiLineButton" + actionPosition
					};
					button1.Clicked += actionPressed;

					 button1.Text = action.text;

					actionGrid.Children.Add(button1, j, i);
				}
			}
			OpenContextMenu(this);
		}

		public CustomContextMenu(List<SideMenuActionData> menuList, Action<int> OnItemSelected, String title, ScreenRect rect, Element parentView = null)
		{
			InitializeComponent();
			// The content starts fully transparent and the grid starts shifted right by
			// translation, so OpenContextMenu can slide and fade it into place.
			contentView.FadeTo(0, 0, null);
			actionGrid1.TranslateTo(translation, 0, 0);
			BottomMenuParent.IsEnabled = false;
			BottomMenuParent.IsVisible = false;
			ParentViewStack.IsVisible = true;
			ParentViewStack.IsEnabled = true;
			// The popup's own animation is switched off because this layout runs its own fade and
			// slide.
			animation.DurationIn = 0;
			animation.DurationOut = 0;
			animation.HasBackgroundAnimation = false;


			this.OnItemSelected = OnItemSelected;
			// y is the height of parentView and yy starts at its Y. The loop then adds the Y of
			// each ancestor to build a page-level offset. The casts mean parentView must not be
			// null and must be a VisualElement.
			var y = ((VisualElement)parentView).Height;
			var yy = ((VisualElement)parentView).Y;

			Element el = null;
			while (parentView.Parent != null)
			{
				el = parentView.Parent;
				parentView = el;
				// An ancestor that is not a VisualElement makes the cast throw. The error is
				// logged and that ancestor's offset is skipped.
				try
				{
					yy += ((VisualElement)el).Y;
				}
				catch (Exception ex)
				{
					Log.print("Ex: " + ex.Message);
				}
			}

			// Picks where the row goes relative to rect. For example, with y = 600 and rect.Height
			// = 50, a relative Y of 400 is less than 500, so the upper view is used. If rect is
			// null, neither branch runs.
			if (rect != null && rect.Y - yy < y - (rect.Height * 2))
			{
				LowerShowView.IsVisible = false;
				UpperShowView.IsVisible = true;
				UpperTransView.HeightRequest = rect.Y - 20;
				UpperShowView.HeightRequest = rect.Height;
				UpperShowView.TranslationY = rect.Y - 20;
				BtnView.HeightRequest = rect.Height;
			}
			else if (rect != null && rect.Y - yy >= y - (rect.Height * 2))
			{
				LowerShowView.IsVisible = true;
				UpperShowView.IsVisible = false;
				// When rect sits within one rect height of the screen bottom, the spacer height
				// comes from the screen height instead of from rect.Y, so the row stays on screen.
				if (App.ScreenHeight - rect.Height < rect.Y)
				{
					UpperTransView.HeightRequest = App.ScreenHeight - (rect.Height * 2) - 20;
					LowerShowView.HeightRequest = rect.Height;
					LowerShowView.TranslationY = UpperTransView.HeightRequest;
				}
				else
				{
					UpperTransView.HeightRequest = rect.Y - (rect.Height) - 20;
					LowerShowView.HeightRequest = rect.Height;
					LowerShowView.TranslationY = UpperTransView.HeightRequest;
				}
				BtnView.HeightRequest = rect.Height;
			}

			// k is the column in the single row of actionGrid1. Blank slots go to actionGrid and
			// skip k++, so each real item's column equals its list index.
			int k = 0;
			int rowCount = ((menuList.Count % 2) + menuList.Count) / 2;

			for (int i = 0; i < rowCount; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					int actionPosition = (2 * i) + j;
					if (menuList.Count <= actionPosition)
					{

						FontButton button = new FontButton
						{
							VerticalOptions = LayoutOptions.CenterAndExpand,
							AutomationId = "AutoIdMultiLineButton" + actionPosition
						};
						actionGrid.Children.Add(button, j, i);
						continue;
					}

					var action = menuList[actionPosition];
					FontButton button1 = new FontButton
					{
						BackgroundColor = action.ButtontextColor,
						TextColor = Color.White,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center,
						AutomationId = "AutoIdMultiLineButton" + actionPosition,
						BorderRadius = 15,
					};
					var btnText = new Label
					{
						TextColor = Color.White,
						FontSize = 10,
						HorizontalTextAlignment = TextAlignment.Center,
						HorizontalOptions = LayoutOptions.CenterAndExpand
					};

					button1.Clicked += openActions;
					button1.HeightRequest = 30;
					button1.WidthRequest = 30;

					btnText.Text = action.text;
					icon.setIcon(button1, action.fontIcon);
					var fStack = new StackLayout()
					{
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						BackgroundColor = Color.Transparent,
						Padding = new Thickness(0, 10, 0, 0)
					};
					fStack.Children.Add(button1);
					fStack.Children.Add(btnText);
					actionGrid1.Children.Add(fStack, k, 0);
					k++;
				}
			}
			OpenContextMenu(this);
		}

		/// <summary>
		/// Computes 2 * row + column, the reverse of the actionPosition formula. The popup closes
		/// before the callback runs.
		/// </summary>
		async void actionPressed(object sender, EventArgs e)
		{
			await CloseContextMenu();
			BaseButton button1 = (BaseButton)sender;
			object rowObject = button1.GetValue(Grid.RowProperty);
			object colObject = button1.GetValue(Grid.ColumnProperty);
			var clickedAction = 2 * (int)rowObject + (int)colObject;
			if (OnItemSelected != null)
			{
				OnItemSelected(clickedAction);
			}
		}

		async void openActions(object sender, EventArgs e)
		{
			await CloseContextMenu();
			FontButton button1 = (FontButton)sender;
			// Reads the column from the button's parent StackLayout, because the stack is the grid
			// child. That column equals the item's index, as set through k.
			object rowObject = button1.Parent.GetValue(Grid.ColumnProperty);
			if (OnItemSelected != null)
			{
				OnItemSelected((int)rowObject);
			}
		}

		async void OnFrameTapped(object sender, EventArgs e)
		{
			await CloseContextMenu();
		}

		protected override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		public async void CancelClicked(object sender, EventArgs args)
		{
			await CloseContextMenu();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		protected override bool OnBackgroundClicked()
		{
			return base.OnBackgroundClicked();
		}

		public async void OpenContextMenu(CustomContextMenu customContextMenu)
		{
			await PopupNavigation.Instance.PushAsync(customContextMenu, true);
			// Only the side layout runs the slide and fade. Task.WhenAny continues as soon as
			// either animation finishes.
			if (ParentViewStack.IsVisible)
			{
				actionGrid1.IsVisible = true;
				await Task.WhenAny(actionGrid1.TranslateTo(0, 0, delay), contentView.FadeTo(1, delay));
			}

		}

		public async Task CloseContextMenu()
		{
			if (ParentViewStack.IsVisible)
			{
				// Slides the row back out to the same offset it started from, so opening it again
				// animates the same way.
				await Task.WhenAny(contentView.FadeTo(0, delay), actionGrid1.TranslateTo(translation, 0, delay));
			}
			// Pops the top popup only when the popup stack is not empty.
			if (PopupNavigation.PopupStack.Count > 0)
			{
				await PopupNavigation.PopAsync(true);
			}
		}
	}
}

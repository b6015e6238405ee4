/*
 * Builds a two-row dashboard of six tappable tiles in code, and replaces the app's main page when
 * a tile is tapped. The view's setup calls one helper per tile, which stacks a round icon, a
 * translated caption and a full-size transparent button that takes the tap. The PNL and TOP_G/L
 * handlers open the same fullscreen Account page after setting different global flags.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ProTrade;
using ProTrade.TopGL;
namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountOverviewView : WidgetView
	{
		/// <summary>
		/// Each field holds the icon button that AddTile returned for one tile.
		/// </summary>
		BaseButton img1;
		BaseButton img2;
		BaseButton img3;
		BaseButton img4;
		BaseButton img5;
		BaseButton img6;

		public AccountOverviewView()
		{
			InitializeComponent();
		}

		void InitializeComponent()
		{
			SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

			var grid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 1,
				ColumnSpacing = 1,
				BackgroundColor = Color.Transparent
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			img1 = AddTile(grid, 0, 0, "PNL", PNLClicked, true);
			img2 = AddTile(grid, 0, 1, "LIMIT", LimitClicked, false);
			img3 = AddTile(grid, 0, 2, "ORDER", OrderClicked, false);
			img4 = AddTile(grid, 1, 0, "WATCH_LIST", WatchListClicked, false);
			img5 = AddTile(grid, 1, 1, "TOP_G/L", TopGLClicked, false);
			img6 = AddTile(grid, 1, 2, "ORDER", Order1Clicked, false);

			SetValue(ContentView.ContentProperty, grid);
		}

		BaseButton AddTile(Grid grid, int row, int column, string textKey, EventHandler clicked, bool accentTile)
		{
			var tile = new RelativeLayout();
			Grid.SetRow(tile, row);
			Grid.SetColumn(tile, column);
			// The accent flag swaps the colours: an accent tile gets the Accent background and a
			// transparent icon, and other tiles get the reverse.
			if (accentTile)
				tile.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
			else
				tile.BackgroundColor = Color.Transparent;

			var icon = new BaseButton
			{
				WidthRequest = 40,
				HeightRequest = 40
			};
			if (accentTile)
				icon.BackgroundColor = Color.Transparent;
			else
				icon.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
			icon.SetDynamicResource(Button.TextColorProperty, "Primary_text");
			icon.SetValue(Button.CornerRadiusProperty, 20);
			// A 40-unit icon placed at half the width minus 20 is centred across the tile. It sits
			// 30 above the vertical middle, so a 100-high tile puts it at y 20.
			tile.Children.Add(icon,
				Constraint.RelativeToParent(parent => parent.Width * 0.5 - 20),
				Constraint.RelativeToParent(parent => parent.Height * 0.5 - 30));

			var caption = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = textKey }).ProvideValue(null),
				HorizontalTextAlignment = TextAlignment.Center,
				IsEnabled = false
			};
			caption.SetDynamicResource(Label.TextColorProperty, "Primary");
			caption.SetDynamicResource(Label.FontSizeProperty, "NormalSize");
			// The caption starts 45 below the icon's top, 5 below its bottom: y 65 in a 100-high
			// tile.
			tile.Children.Add(caption,
				yConstraint: Constraint.RelativeToView(icon, (parent, view) => view.Y + 45),
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

			var overlay = new Button
			{
				CornerRadius = 0,
				BackgroundColor = Color.Transparent
			};
			overlay.Clicked += clicked;
			// The overlay is added last so it lies on top and receives taps across the whole tile.
			tile.Children.Add(overlay,
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

			grid.Children.Add(tile);
			return icon;
		}

		void PNLClicked(object sender, EventArgs e)
		{
			// PNL clears both flags, while TopGLClicked sets FS_LIMIT to 1 and TOP_GL_MODE to true
			// before opening the same Account page.
			GlobalVariables.FS_LIMIT = 0;
			GlobalVariables.TOP_GL_MODE = false;
			Application.Current.MainPage = new Account("Fullscreen");
		}
		void LimitClicked(object sender, EventArgs e)
		{
			Application.Current.MainPage = new LimitIfoFitter();
		}
		void OrderClicked(object sender, EventArgs e)
		{
			Application.Current.MainPage = new MarketOrderView("OrderEntry");
		}
		void WatchListClicked(object sender, EventArgs e)
		{
			Application.Current.MainPage = new WatchListMQL();
		}
		void TopGLClicked(object sender, EventArgs e)
		{
			GlobalVariables.FS_LIMIT = 1;
			GlobalVariables.TOP_GL_MODE = true;
			Application.Current.MainPage = new Account("Fullscreen");
		}
		void Order1Clicked(object sender, EventArgs e)
		{
			Application.Current.MainPage = new OrderView("OrderEntry");
		}
	}
}

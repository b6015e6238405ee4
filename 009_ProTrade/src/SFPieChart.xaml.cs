/*
 * Draws a list of figures as a pie chart whose legend, labels and slice colours are set up in the
 * paired markup. The constructor points the series at a private model and builds one label
 * template. SetPieData then fills that model with the slices and a matching colour list, which the
 * markup binds as items and brushes. The other methods toggle labels, tooltips and legend icons
 * and dock the legend.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace ProTrade
{
	public partial class SFPieChart : WidgetView
	{

		ObservableCollection<PieChartData> PieChartDataList;

		DataTemplate dataMarkerTemplate;

		PieChartModel pieChartModel = new PieChartModel();

		//Constructor
		public SFPieChart()
		{
			InitializeComponent();

			// Replaces the markup's binding context, so ItemsSource and CustomBrushes read from
			// this model.
			PieChart.BindingContext = pieChartModel;

			// One template serves both tooltips and data labels, stacking the bound Title above
			// FormatedValue.
			dataMarkerTemplate = new DataTemplate(() =>
			{
				StackLayout stackLayout = new StackLayout();
				stackLayout.Orientation = StackOrientation.Vertical;
				stackLayout.Spacing = 0;

				Label textBlock = new Label();
				textBlock.TextColor = UIConstants.Primary_text;
				textBlock.FontSize = 12;
				textBlock.SetBinding(Label.TextProperty, "Title");
				textBlock.VerticalTextAlignment = TextAlignment.Center;

				Label valueBlock = new Label();
				valueBlock.SetBinding(Label.TextProperty, "FormatedValue");
				valueBlock.TextColor = UIConstants.Primary_text;
				valueBlock.FontSize = 12;
				valueBlock.VerticalTextAlignment = TextAlignment.Center;

				stackLayout.Children.Add(textBlock);
				stackLayout.Children.Add(valueBlock);
				stackLayout.Margin = 0;
				stackLayout.Padding = 5;

				return stackLayout;
			});

			PieChart.TooltipTemplate = dataMarkerTemplate;
			PieChart.DataMarker.LabelTemplate = dataMarkerTemplate;
		}

		public void SetPieData(ObservableCollection<PieChartData> PieChartDataList)
		{
			this.PieChartDataList = PieChartDataList;

			pieChartModel.PieChartDataModelList = PieChartDataList;

			// Colours are collected in list order, so slice i is painted with item i's colour; a
			// null list throws here, after the model already holds null.
			List<Color> colors = new List<Color>();
			foreach (PieChartData data in PieChartDataList)
			{
				colors.Add(data.Color);
			}
			pieChartModel.Colors = colors;
		}

		public void ShowTitle(bool flag)
		{
			PieChart.DataMarker.ShowLabel = flag;
		}

		public void EnableTooltip(bool flag)
		{
			PieChart.EnableTooltip = flag;
		}

		public void IsLegendIconsVisible(bool flag = true)
		{
			LegendIcons.IsIconVisible = flag;
		}

		public void HanldeUI(PieChartLegendPlacement Placement, int AndroidAPI = 50)
		{
			// The default of 50 takes this branch; below 21 Placement is ignored, so HanldeUI(TOP,
			// 19) docks the legend left without scroll overflow.
			if (AndroidAPI >= 21)
			{
				LegendIcons.OverflowMode = ChartLegendOverflowMode.Scroll;
				switch (Placement)
				{
					case PieChartLegendPlacement.LEFT:
						LegendIcons.DockPosition = LegendPlacement.Left;
						break;
					case PieChartLegendPlacement.TOP:
						LegendIcons.DockPosition = LegendPlacement.Top;
						break;
					case PieChartLegendPlacement.RIGHT:
						LegendIcons.DockPosition = LegendPlacement.Right;
						break;
					case PieChartLegendPlacement.BOTTOM:
						LegendIcons.DockPosition = LegendPlacement.Bottom;
						break;
					// Any other enum value falls back to the bottom.
					default:
						LegendIcons.DockPosition = LegendPlacement.Bottom;
						break;
				}
			}
			else
			{
				LegendIcons.DockPosition = LegendPlacement.Left;
			}
		}
	}
}

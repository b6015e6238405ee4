using System;
using System.Collections.Generic;

using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class BackOfficeDetailView : WidgetView
	{
        /// <summary>
        /// Builds the view in code: error/empty notices above a ledger grid bound to
        /// LedgerReportCollection.
        /// </summary>
        private void InitializeComponent()
        {
            this.Resources = new ResourceDictionary();
            this.Resources.Add("SFGridTheme", new SFGridTheme());
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            var mainLayout = new StackLayout();
            var nodatalayout = new StackLayout();
            var NoDataLabel = new BaseLabel();
            NoDataLabel.StyleId = "NoDataLabel";
            var retrybutton = new SimplePositiveButton();
            retrybutton.StyleId = "retrybutton";
            var Nodatalabel = new BaseLabel();
            Nodatalabel.StyleId = "Nodatalabel";
            var gridLayout = new StackLayout();
            var dataGrid = new SfDataGrid();
            dataGrid.StyleId = "dataGrid";
            this.NoDataLabel = NoDataLabel;
            this.retrybutton = retrybutton;
            this.Nodatalabel = Nodatalabel;
            this.dataGrid = dataGrid;

            DataTemplate HeaderTemplate(string path)
            {
                return new DataTemplate(() =>
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, new Binding(path, converter: new AddSpace()));
                    label.Padding = new Thickness(5, 0, 0, 0);
                    label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                    return label;
                });
            }

            DataTemplate CellTemplate(Binding binding)
            {
                return new DataTemplate(() =>
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, binding);
                    label.Padding = new Thickness(5, 0, 0, 0);
                    label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                    label.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
                    return label;
                });
            }

            IEnumerable<GridTemplateColumn> __GetGridColumns()
            {
                var DDTOFTRAN = new GridTemplateColumn();
                DDTOFTRAN.MappingName = "DDTOFTRAN";
                DDTOFTRAN.LoadUIView = true;
                DDTOFTRAN.HeaderTemplate = HeaderTemplate("Filter.DDTOFTRAN");
                DDTOFTRAN.CellTemplate = CellTemplate(new Binding("DDTOFTRAN", converter: new FormatTextConverter() { Type = typeof(DateTime), FormatString = "{0:dd-MM-yyyy}" }));
                yield return DDTOFTRAN;
                var CVOUCHER = new GridTemplateColumn();
                CVOUCHER.MappingName = "CVOUCHER";
                CVOUCHER.LoadUIView = true;
                CVOUCHER.HeaderTemplate = HeaderTemplate("Filter.CVOUCHER");
                CVOUCHER.CellTemplate = CellTemplate(new Binding("CVOUCHER"));
                yield return CVOUCHER;
                var NDAMOUNT = new GridTemplateColumn();
                NDAMOUNT.MappingName = "NDAMOUNT";
                NDAMOUNT.LoadUIView = true;
                NDAMOUNT.HeaderTemplate = HeaderTemplate("Filter.NDAMOUNT");
                NDAMOUNT.CellTemplate = CellTemplate(new Binding("NDAMOUNT"));
                yield return NDAMOUNT;
                var NCAMOUNT = new GridTemplateColumn();
                NCAMOUNT.MappingName = "NCAMOUNT";
                NCAMOUNT.LoadUIView = true;
                NCAMOUNT.HeaderTemplate = HeaderTemplate("Filter.NCAMOUNT");
                NCAMOUNT.CellTemplate = CellTemplate(new Binding("NCAMOUNT"));
                yield return NCAMOUNT;
                var NRUNNINGBALANCE = new GridTemplateColumn();
                NRUNNINGBALANCE.MappingName = "NRUNNINGBALANCE";
                NRUNNINGBALANCE.LoadUIView = true;
                NRUNNINGBALANCE.HeaderTemplate = HeaderTemplate("Filter.NRUNNINGBALANCE");
                NRUNNINGBALANCE.CellTemplate = CellTemplate(new Binding("NRUNNINGBALANCE"));
                yield return NRUNNINGBALANCE;
                var CDESCRIPT = new GridTemplateColumn();
                CDESCRIPT.MappingName = "CDESCRIPT";
                CDESCRIPT.LoadUIView = true;
                CDESCRIPT.HeaderTemplate = HeaderTemplate("Filter.CDESCRIPT");
                CDESCRIPT.CellTemplate = CellTemplate(new Binding("CDESCRIPT"));
                yield return CDESCRIPT;
                var CEXCHANGE = new GridTemplateColumn();
                CEXCHANGE.MappingName = "CEXCHANGE";
                CEXCHANGE.LoadUIView = true;
                CEXCHANGE.HeaderTemplate = HeaderTemplate("Filter.CEXCHANGE");
                CEXCHANGE.CellTemplate = CellTemplate(new Binding("CEXCHANGE"));
                yield return CEXCHANGE;
                var CCHEQUE = new GridTemplateColumn();
                CCHEQUE.MappingName = "CCHEQUE";
                CCHEQUE.LoadUIView = true;
                CCHEQUE.HeaderTemplate = HeaderTemplate("Filter.CCHEQUE");
                CCHEQUE.CellTemplate = CellTemplate(new Binding("CCHEQUE"));
                yield return CCHEQUE;
                var CBANKCODE = new GridTemplateColumn();
                CBANKCODE.MappingName = "CBANKCODE";
                CBANKCODE.LoadUIView = true;
                CBANKCODE.HeaderTemplate = HeaderTemplate("Filter.CBANKCODE");
                CBANKCODE.CellTemplate = CellTemplate(new Binding("CBANKCODE"));
                yield return CBANKCODE;
            }

            mainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            nodatalayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
            nodatalayout.VerticalOptions = LayoutOptions.CenterAndExpand;
            nodatalayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoDataLayoutIsVisible"));

            NoDataLabel.HorizontalOptions = LayoutOptions.Center;
            NoDataLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            NoDataLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            NoDataLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            NoDataLabel.Text = "Error data loading Something went wrong !!";
            NoDataLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ErrorResponseLabel"));
            nodatalayout.Children.Add(NoDataLabel);

            retrybutton.SetDynamicResource(Button.TextColorProperty, "Primary_text");
            retrybutton.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "RETRY_BUTTON_TEXT" }).ProvideValue(null);
            retrybutton.SetDynamicResource(VisualElement.WidthRequestProperty, "Portfolio_ButtonWidth");
            retrybutton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            retrybutton.VerticalOptions = LayoutOptions.CenterAndExpand;
            retrybutton.SetDynamicResource(VisualElement.BackgroundColorProperty, "Divider");
            retrybutton.Clicked += new EventHandler(retryGraphDataClicked);
            retrybutton.SetBinding(VisualElement.IsVisibleProperty, new Binding("RetryButtonVisible"));
            nodatalayout.Children.Add(retrybutton);

            Nodatalabel.HorizontalOptions = LayoutOptions.Center;
            Nodatalabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            Nodatalabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoDataLabel"));
            Nodatalabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            Nodatalabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            Nodatalabel.Text = "No Records to Display";
            nodatalayout.Children.Add(Nodatalabel);

            mainLayout.Children.Add(nodatalayout);

            gridLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            gridLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("MainLayoutIsVisible"));
            gridLayout.Padding = new Thickness(5, 0, 0, 0);

            dataGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            dataGrid.GridStyle = (DataGridStyle)this.Resources["SFGridTheme"];
            dataGrid.Margin = new Thickness(0);
            dataGrid.FrozenRowsCount = 0;
            dataGrid.FrozenColumnsCount = 0;
            dataGrid.ColumnSizer = ColumnSizer.Auto;
            dataGrid.VerticalOverScrollMode = VerticalOverScrollMode.None;
            dataGrid.AutoGenerateColumns = false;
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("LedgerReportCollection"));
            dataGrid.SetValue(Layout.IsClippedToBoundsProperty, true);
            dataGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            dataGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            foreach (var column in __GetGridColumns())
                dataGrid.Columns.Add(column);
            gridLayout.Children.Add(dataGrid);

            mainLayout.Children.Add(gridLayout);

            this.Content = mainLayout;
        }
    }
}

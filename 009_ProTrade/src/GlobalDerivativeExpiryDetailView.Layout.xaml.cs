/*
 * Builds the view's layout in code: an error/empty panel with a retry button, and a data grid
 * bound to the binding context's collection, each shown or hidden by bound visibility flags.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        private BaseLabel NoDataLabel;
        private SimplePositiveButton retrybutton;
        private BaseLabel Nodatalabel;
        private SfDataGrid dataGrid;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("SFGridTheme", new SFGridTheme());
            SetDynamicResource(BackgroundColorProperty, "Accent");

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var noDataLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noDataLayout.SetBinding(IsVisibleProperty, "NoDataLayoutIsVisible");

            NoDataLabel = new BaseLabel
            {
                StyleId = "NoDataLabel",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Error data loading Something went wrong !!"
            };
            NoDataLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            NoDataLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            NoDataLabel.SetBinding(IsVisibleProperty, "ErrorResponseLabel");
            noDataLayout.Children.Add(NoDataLabel);

            retrybutton = new SimplePositiveButton
            {
                StyleId = "retrybutton",
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "RETRY_BUTTON_TEXT" }).ProvideValue(null),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            retrybutton.SetDynamicResource(Button.TextColorProperty, "Primary_text");
            retrybutton.SetDynamicResource(WidthRequestProperty, "Portfolio_ButtonWidth");
            retrybutton.SetDynamicResource(BackgroundColorProperty, "Divider");
            retrybutton.Clicked += retryGraphDataClicked;
            retrybutton.SetBinding(IsVisibleProperty, "RetryButtonVisible");
            noDataLayout.Children.Add(retrybutton);

            Nodatalabel = new BaseLabel
            {
                StyleId = "Nodatalabel",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "No Records to Display"
            };
            Nodatalabel.SetBinding(IsVisibleProperty, "NoDataLabel");
            Nodatalabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            Nodatalabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            noDataLayout.Children.Add(Nodatalabel);

            rootLayout.Children.Add(noDataLayout);

            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.SetBinding(IsVisibleProperty, "MainLayoutIsVisible");

            dataGrid = new SfDataGrid
            {
                StyleId = "dataGrid",
                GridStyle = (DataGridStyle)Resources["SFGridTheme"],
                Margin = new Thickness(0d),
                FrozenRowsCount = 0,
                FrozenColumnsCount = 0,
                ColumnSizer = ColumnSizer.Auto,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                AutoGenerateColumns = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            dataGrid.SetDynamicResource(BackgroundColorProperty, "Accent");
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "GlobalDerivativeExpiryCollection");
            dataGrid.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);

            dataGrid.Columns.Add(CreateTemplateColumn("CSCRIPCODE",
                new ScripCodeHeaderTemplate { root = this }.LoadDataTemplate,
                new ScripCodeCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("CSCRIPNAME",
                new ScripNameHeaderTemplate { root = this }.LoadDataTemplate,
                new ScripNameCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NSTRIKEPRICE",
                new StrikePriceHeaderTemplate { root = this }.LoadDataTemplate,
                new StrikePriceCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("DEXPIRYDATE",
                new ExpiryDateHeaderTemplate { root = this }.LoadDataTemplate,
                new ExpiryDateCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NPURCHQTY",
                PurchaseQuantityHeaderTemplate.CreateContent,
                PurchaseQuantityCellTemplate.CreateContent));
            dataGrid.Columns.Add(CreateTemplateColumn("NPURCHAVG",
                new PurchaseAverageHeaderTemplate { root = this }.LoadDataTemplate,
                new PurchaseAverageCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NPURCHVALUE",
                new PurchaseValueHeaderTemplate { root = this }.LoadDataTemplate,
                new PurchaseValueCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NSALESQTY",
                new SalesQuantityHeaderTemplate { root = this }.LoadDataTemplate,
                new SalesQuantityCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NSALESAVG",
                new SalesAverageHeaderTemplate { root = this }.LoadDataTemplate,
                new SalesAverageCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NSALESVALUE",
                new SalesValueHeaderTemplate { root = this }.LoadDataTemplate,
                new SalesValueCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NNETQTY",
                new NetQuantityHeaderTemplate { root = this }.LoadDataTemplate,
                new NetQuantityCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NNETAVERAGE",
                new NetAverageHeaderTemplate { root = this }.LoadDataTemplate,
                new NetAverageCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NNETVALUE",
                new NetValueHeaderTemplate { root = this }.LoadDataTemplate,
                new NetValueCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NMARKET",
                new MarketRateHeaderTemplate { root = this }.LoadDataTemplate,
                new MarketRateCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NMARKVALUE",
                new MarketValueHeaderTemplate { root = this }.LoadDataTemplate,
                new MarketValueCellTemplate { root = this }.LoadDataTemplate));
            dataGrid.Columns.Add(CreateTemplateColumn("NPROLOSS",
                new ProfitLossHeaderTemplate { root = this }.LoadDataTemplate,
                new ProfitLossCellTemplate { root = this }.LoadDataTemplate));

            mainLayout.Children.Add(dataGrid);
            rootLayout.Children.Add(mainLayout);

            Content = rootLayout;
        }

        /// <summary>
        /// The loaders are wrapped in DataTemplates, so the grid calls them to create each header
        /// or cell view it needs.
        /// </summary>
        private static GridTemplateColumn CreateTemplateColumn(string mappingName, Func<object> loadHeaderTemplate, Func<object> loadCellTemplate)
        {
            return new GridTemplateColumn
            {
                MappingName = mappingName,
                LoadUIView = true,
                HeaderTemplate = new DataTemplate(loadHeaderTemplate),
                CellTemplate = new DataTemplate(loadCellTemplate)
            };
        }
    }
}

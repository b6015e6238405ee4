/*
 * Builds the view in code: an error and empty-state panel with a retry button, above a data grid
 * whose columns all use templates.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        private BaseLabel NoDataLabel;
        private SimplePositiveButton retry;
        /// <summary>
        /// Differs from NoDataLabel only by case, and its visibility binds to the "NoDataLabel"
        /// property.
        /// </summary>
        private BaseLabel Nodatalabel;
        private SfDataGrid dataGrid;

        private void InitializeComponent()
        {
            var gridTheme = new SFGridTheme();
            var noDataLabel = new BaseLabel();
            var retryButton = new SimplePositiveButton();
            var noRecordsLabel = new BaseLabel();
            var grid = new SfDataGrid();
            var noDataLayout = new StackLayout();
            var gridLayout = new StackLayout();
            var rootLayout = new StackLayout();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("NoDataLabel", noDataLabel);
            if (noDataLabel.StyleId == null) noDataLabel.StyleId = "NoDataLabel";
            nameScope.RegisterName("retry", retryButton);
            if (retryButton.StyleId == null) retryButton.StyleId = "retry";
            nameScope.RegisterName("Nodatalabel", noRecordsLabel);
            if (noRecordsLabel.StyleId == null) noRecordsLabel.StyleId = "Nodatalabel";
            nameScope.RegisterName("dataGrid", grid);
            if (grid.StyleId == null) grid.StyleId = "dataGrid";
            this.NoDataLabel = noDataLabel;
            this.retry = retryButton;
            this.Nodatalabel = noRecordsLabel;
            this.dataGrid = grid;

            this.Resources = new ResourceDictionary();
            this.Resources.Add("SFGridTheme", gridTheme);
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            rootLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            rootLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            noDataLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
            noDataLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
            noDataLayout.SetBinding(VisualElement.IsVisibleProperty, "NoDataLayoutIsVisible");

            noDataLabel.HorizontalOptions = LayoutOptions.Center;
            noDataLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            noDataLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            noDataLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            noDataLabel.Text = "Error data loading Something went wrong !!";
            noDataLabel.SetBinding(VisualElement.IsVisibleProperty, "ErrorResponseLabel");
            noDataLayout.Children.Add(noDataLabel);

            retryButton.SetDynamicResource(Button.TextColorProperty, "Primary_text");
            retryButton.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "RETRY_BUTTON_TEXT" }).ProvideValue(null);
            retryButton.SetDynamicResource(VisualElement.WidthRequestProperty, "Portfolio_ButtonWidth");
            retryButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            retryButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            retryButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "Divider");
            retryButton.Clicked += this.retryGraphDataClicked;
            retryButton.SetBinding(VisualElement.IsVisibleProperty, "RetryButtonVisible");
            noDataLayout.Children.Add(retryButton);

            noRecordsLabel.HorizontalOptions = LayoutOptions.Center;
            noRecordsLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            noRecordsLabel.SetBinding(VisualElement.IsVisibleProperty, "NoDataLabel");
            noRecordsLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            noRecordsLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            noRecordsLabel.Text = "No Records to Display";
            noDataLayout.Children.Add(noRecordsLabel);
            rootLayout.Children.Add(noDataLayout);

            gridLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            gridLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            gridLayout.SetBinding(VisualElement.IsVisibleProperty, "MainLayoutIsVisible");

            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            grid.GridStyle = gridTheme;
            grid.Margin = new Thickness(0);
            grid.FrozenRowsCount = 0;
            grid.FrozenColumnsCount = 0;
            grid.ColumnSizer = ColumnSizer.Auto;
            grid.VerticalOverScrollMode = VerticalOverScrollMode.None;
            grid.AutoGenerateColumns = false;
            grid.SetBinding(SfDataGrid.ItemsSourceProperty, "CapitalGainDataCollection");
            grid.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.FillAndExpand;

            var scripCodeColumn = new GridTemplateColumn { MappingName = "CSCRIPCODE", LoadUIView = true };
            var scripCodeHeader = new ScripCodeHeaderTemplate { root = this };
            scripCodeColumn.HeaderTemplate = new DataTemplate(scripCodeHeader.LoadDataTemplate);
            scripCodeHeader.parentValues = new object[] { scripCodeColumn.HeaderTemplate, scripCodeColumn, grid, gridLayout, rootLayout, this };
            var scripCodeCell = new ScripCodeCellTemplate { root = this };
            scripCodeColumn.CellTemplate = new DataTemplate(scripCodeCell.LoadDataTemplate);
            scripCodeCell.parentValues = new object[] { scripCodeColumn.CellTemplate, scripCodeColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(scripCodeColumn);

            var scripNameColumn = new GridTemplateColumn { MappingName = "CSCRIPNAME", LoadUIView = true };
            var scripNameHeader = new ScripNameHeaderTemplate { root = this };
            scripNameColumn.HeaderTemplate = new DataTemplate(scripNameHeader.LoadDataTemplate);
            scripNameHeader.parentValues = new object[] { scripNameColumn.HeaderTemplate, scripNameColumn, grid, gridLayout, rootLayout, this };
            var scripNameCell = new ScripNameCellTemplate { root = this };
            scripNameColumn.CellTemplate = new DataTemplate(scripNameCell.LoadDataTemplate);
            scripNameCell.parentValues = new object[] { scripNameColumn.CellTemplate, scripNameColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(scripNameColumn);

            var buyDateColumn = new GridTemplateColumn { MappingName = "DBUYDATE", LoadUIView = true };
            var buyDateHeader = new BuyDateHeaderTemplate { root = this };
            buyDateColumn.HeaderTemplate = new DataTemplate(buyDateHeader.LoadDataTemplate);
            buyDateHeader.parentValues = new object[] { buyDateColumn.HeaderTemplate, buyDateColumn, grid, gridLayout, rootLayout, this };
            var buyDateCell = new BuyDateCellTemplate { root = this };
            buyDateColumn.CellTemplate = new DataTemplate(buyDateCell.LoadDataTemplate);
            buyDateCell.parentValues = new object[] { buyDateColumn.CellTemplate, buyDateColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(buyDateColumn);

            var buyQuantityColumn = new GridTemplateColumn { MappingName = "NBUYQUANTITY", LoadUIView = true };
            var buyQuantityHeader = new BuyQuantityHeaderTemplate { root = this };
            buyQuantityColumn.HeaderTemplate = new DataTemplate(buyQuantityHeader.LoadDataTemplate);
            buyQuantityHeader.parentValues = new object[] { buyQuantityColumn.HeaderTemplate, buyQuantityColumn, grid, gridLayout, rootLayout, this };
            var buyQuantityCell = new BuyQuantityCellTemplate { root = this };
            buyQuantityColumn.CellTemplate = new DataTemplate(buyQuantityCell.LoadDataTemplate);
            buyQuantityCell.parentValues = new object[] { buyQuantityColumn.CellTemplate, buyQuantityColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(buyQuantityColumn);

            var buyRateColumn = new GridTemplateColumn { MappingName = "NBUYNETRATE", LoadUIView = true };
            var buyRateHeader = new BuyRateHeaderTemplate { root = this };
            buyRateColumn.HeaderTemplate = new DataTemplate(buyRateHeader.LoadDataTemplate);
            buyRateHeader.parentValues = new object[] { buyRateColumn.HeaderTemplate, buyRateColumn, grid, gridLayout, rootLayout, this };
            var buyRateCell = new BuyRateCellTemplate { root = this };
            buyRateColumn.CellTemplate = new DataTemplate(buyRateCell.LoadDataTemplate);
            buyRateCell.parentValues = new object[] { buyRateColumn.CellTemplate, buyRateColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(buyRateColumn);

            var boughtAmountColumn = new GridTemplateColumn { MappingName = "NBOUGHTAMT", LoadUIView = true };
            var boughtAmountHeader = new BoughtAmountHeaderTemplate { root = this };
            boughtAmountColumn.HeaderTemplate = new DataTemplate(boughtAmountHeader.LoadDataTemplate);
            boughtAmountHeader.parentValues = new object[] { boughtAmountColumn.HeaderTemplate, boughtAmountColumn, grid, gridLayout, rootLayout, this };
            var boughtAmountCell = new BoughtAmountCellTemplate { root = this };
            boughtAmountColumn.CellTemplate = new DataTemplate(boughtAmountCell.LoadDataTemplate);
            boughtAmountCell.parentValues = new object[] { boughtAmountColumn.CellTemplate, boughtAmountColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(boughtAmountColumn);

            var sellDateColumn = new GridTemplateColumn { MappingName = "DSELLDATE", LoadUIView = true };
            var sellDateHeader = new SellDateHeaderTemplate { root = this };
            sellDateColumn.HeaderTemplate = new DataTemplate(sellDateHeader.LoadDataTemplate);
            sellDateHeader.parentValues = new object[] { sellDateColumn.HeaderTemplate, sellDateColumn, grid, gridLayout, rootLayout, this };
            var sellDateCell = new SellDateCellTemplate { root = this };
            sellDateColumn.CellTemplate = new DataTemplate(sellDateCell.LoadDataTemplate);
            sellDateCell.parentValues = new object[] { sellDateColumn.CellTemplate, sellDateColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(sellDateColumn);

            var sellQuantityColumn = new GridTemplateColumn { MappingName = "NSELLQUANTITY", LoadUIView = true };
            var sellQuantityHeader = new SellQuantityHeaderTemplate { root = this };
            sellQuantityColumn.HeaderTemplate = new DataTemplate(sellQuantityHeader.LoadDataTemplate);
            sellQuantityHeader.parentValues = new object[] { sellQuantityColumn.HeaderTemplate, sellQuantityColumn, grid, gridLayout, rootLayout, this };
            var sellQuantityCell = new SellQuantityCellTemplate { root = this };
            sellQuantityColumn.CellTemplate = new DataTemplate(sellQuantityCell.LoadDataTemplate);
            sellQuantityCell.parentValues = new object[] { sellQuantityColumn.CellTemplate, sellQuantityColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(sellQuantityColumn);

            var sellRateColumn = new GridTemplateColumn { MappingName = "NSELLNETRATE", LoadUIView = true };
            var sellRateHeader = new SellRateHeaderTemplate { root = this };
            sellRateColumn.HeaderTemplate = new DataTemplate(sellRateHeader.LoadDataTemplate);
            sellRateHeader.parentValues = new object[] { sellRateColumn.HeaderTemplate, sellRateColumn, grid, gridLayout, rootLayout, this };
            var sellRateCell = new SellRateCellTemplate { root = this };
            sellRateColumn.CellTemplate = new DataTemplate(sellRateCell.LoadDataTemplate);
            sellRateCell.parentValues = new object[] { sellRateColumn.CellTemplate, sellRateColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(sellRateColumn);

            var salesAmountColumn = new GridTemplateColumn { MappingName = "NSALESAMT", LoadUIView = true };
            var salesAmountHeader = new SalesAmountHeaderTemplate { root = this };
            salesAmountColumn.HeaderTemplate = new DataTemplate(salesAmountHeader.LoadDataTemplate);
            salesAmountHeader.parentValues = new object[] { salesAmountColumn.HeaderTemplate, salesAmountColumn, grid, gridLayout, rootLayout, this };
            var salesAmountCell = new SalesAmountCellTemplate { root = this };
            salesAmountColumn.CellTemplate = new DataTemplate(salesAmountCell.LoadDataTemplate);
            salesAmountCell.parentValues = new object[] { salesAmountColumn.CellTemplate, salesAmountColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(salesAmountColumn);

            var shortTermColumn = new GridTemplateColumn { MappingName = "NSHORTPRLO", LoadUIView = true };
            var shortTermHeader = new ShortTermHeaderTemplate { root = this };
            shortTermColumn.HeaderTemplate = new DataTemplate(shortTermHeader.LoadDataTemplate);
            shortTermHeader.parentValues = new object[] { shortTermColumn.HeaderTemplate, shortTermColumn, grid, gridLayout, rootLayout, this };
            var shortTermCell = new ShortTermCellTemplate { root = this };
            shortTermColumn.CellTemplate = new DataTemplate(shortTermCell.LoadDataTemplate);
            shortTermCell.parentValues = new object[] { shortTermColumn.CellTemplate, shortTermColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(shortTermColumn);

            var longTermColumn = new GridTemplateColumn { MappingName = "NLONGPRLO", LoadUIView = true };
            var longTermHeader = new LongTermHeaderTemplate { root = this };
            longTermColumn.HeaderTemplate = new DataTemplate(longTermHeader.LoadDataTemplate);
            longTermHeader.parentValues = new object[] { longTermColumn.HeaderTemplate, longTermColumn, grid, gridLayout, rootLayout, this };
            var longTermCell = new LongTermCellTemplate { root = this };
            longTermColumn.CellTemplate = new DataTemplate(longTermCell.LoadDataTemplate);
            longTermCell.parentValues = new object[] { longTermColumn.CellTemplate, longTermColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(longTermColumn);

            var stockQuantityColumn = new GridTemplateColumn { MappingName = "NSTOCKQUANTITY", LoadUIView = true };
            var stockQuantityHeader = new StockQuantityHeaderTemplate { root = this };
            stockQuantityColumn.HeaderTemplate = new DataTemplate(stockQuantityHeader.LoadDataTemplate);
            stockQuantityHeader.parentValues = new object[] { stockQuantityColumn.HeaderTemplate, stockQuantityColumn, grid, gridLayout, rootLayout, this };
            var stockQuantityCell = new StockQuantityCellTemplate { root = this };
            stockQuantityColumn.CellTemplate = new DataTemplate(stockQuantityCell.LoadDataTemplate);
            stockQuantityCell.parentValues = new object[] { stockQuantityColumn.CellTemplate, stockQuantityColumn, grid, gridLayout, rootLayout, this };
            grid.Columns.Add(stockQuantityColumn);

            gridLayout.Children.Add(grid);
            rootLayout.Children.Add(gridLayout);
            this.Content = rootLayout;
        }
    }
}

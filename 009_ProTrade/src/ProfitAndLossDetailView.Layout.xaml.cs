/*
 * Builds a view in code: a no-data panel with an error label, a retry button and a notice, plus a
 * grid of fixed template columns, each shown or hidden through bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Syncfusion.SfDataGrid.XForms;

namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        string startDate;
        string endDate;
        string domainUrl;
        private BaseLabel NoDataLabel;
        private SimplePositiveButton retry;
        private BaseLabel Nodatalabel;
        private SfDataGrid dataGrid;
         
        /// <summary>
        /// Each column's header and cell templates receive this view as root and a parentValues
        /// array of their template, column, grid, both layouts and the view.
        /// </summary>
        private void InitializeComponent()
        {
            var gridTheme = new SFGridTheme();
            Resources = new ResourceDictionary();
            Resources.Add("SFGridTheme", gridTheme);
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
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Error data loading Something went wrong !!"
            };
            NoDataLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            NoDataLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            NoDataLabel.SetBinding(IsVisibleProperty, "ErrorResponseLabel");
            noDataLayout.Children.Add(NoDataLabel);

            retry = new SimplePositiveButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            retry.SetDynamicResource(Button.TextColorProperty, "Primary_text");
            retry.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "RETRY_BUTTON_TEXT" }).ProvideValue(null);
            retry.SetDynamicResource(WidthRequestProperty, "Portfolio_ButtonWidth");
            retry.SetDynamicResource(BackgroundColorProperty, "Divider");
            retry.Clicked += retryGraphDataClicked;
            retry.SetBinding(IsVisibleProperty, "RetryButtonVisible");
            noDataLayout.Children.Add(retry);

            Nodatalabel = new BaseLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Nodatalabel.SetBinding(IsVisibleProperty, "NoDataLabel");
            Nodatalabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            Nodatalabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            Nodatalabel.Text = "No Records to Display";
            noDataLayout.Children.Add(Nodatalabel);

            rootLayout.Children.Add(noDataLayout);

            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.SetBinding(IsVisibleProperty, "MainLayoutIsVisible");

            dataGrid = new SfDataGrid();
            dataGrid.SetDynamicResource(BackgroundColorProperty, "Accent");
            dataGrid.GridStyle = gridTheme;
            dataGrid.Margin = new Thickness(0);
            dataGrid.FrozenRowsCount = 0;
            dataGrid.FrozenColumnsCount = 0;
            dataGrid.ColumnSizer = ColumnSizer.Auto;
            dataGrid.VerticalOverScrollMode = VerticalOverScrollMode.None;
            dataGrid.AutoGenerateColumns = false;
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "ProfitAndLossDetailCollection");
            dataGrid.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            dataGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            dataGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            var scripCodeColumn = new GridTemplateColumn { MappingName = "CSCRIPCODE", LoadUIView = true };
            var scripCodeHeader = new ScripCodeHeaderTemplate { root = this };
            scripCodeColumn.HeaderTemplate = new DataTemplate(scripCodeHeader.LoadDataTemplate);
            scripCodeHeader.parentValues = new object[] { scripCodeColumn.HeaderTemplate, scripCodeColumn, dataGrid, mainLayout, rootLayout, this };
            var scripCodeCell = new ScripCodeCellTemplate { root = this };
            scripCodeColumn.CellTemplate = new DataTemplate(scripCodeCell.LoadDataTemplate);
            scripCodeCell.parentValues = new object[] { scripCodeColumn.CellTemplate, scripCodeColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(scripCodeColumn);

            var scripNameColumn = new GridTemplateColumn { MappingName = "CSCRIPNAME", LoadUIView = true };
            var scripNameHeader = new ScripNameHeaderTemplate { root = this };
            scripNameColumn.HeaderTemplate = new DataTemplate(scripNameHeader.LoadDataTemplate);
            scripNameHeader.parentValues = new object[] { scripNameColumn.HeaderTemplate, scripNameColumn, dataGrid, mainLayout, rootLayout, this };
            var scripNameCell = new ScripNameCellTemplate { root = this };
            scripNameColumn.CellTemplate = new DataTemplate(scripNameCell.LoadDataTemplate);
            scripNameCell.parentValues = new object[] { scripNameColumn.CellTemplate, scripNameColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(scripNameColumn);

            var buyQuantityColumn = new GridTemplateColumn { MappingName = "NBUYQUANTITY", LoadUIView = true };
            var buyQuantityHeader = new BuyQuantityHeaderTemplate { root = this };
            buyQuantityColumn.HeaderTemplate = new DataTemplate(buyQuantityHeader.LoadDataTemplate);
            buyQuantityHeader.parentValues = new object[] { buyQuantityColumn.HeaderTemplate, buyQuantityColumn, dataGrid, mainLayout, rootLayout, this };
            var buyQuantityCell = new BuyQuantityCellTemplate { root = this };
            buyQuantityColumn.CellTemplate = new DataTemplate(buyQuantityCell.LoadDataTemplate);
            buyQuantityCell.parentValues = new object[] { buyQuantityColumn.CellTemplate, buyQuantityColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(buyQuantityColumn);

            var buyNetRateColumn = new GridTemplateColumn { MappingName = "NBUYNETRATE", LoadUIView = true };
            var buyNetRateHeader = new BuyNetRateHeaderTemplate { root = this };
            buyNetRateColumn.HeaderTemplate = new DataTemplate(buyNetRateHeader.LoadDataTemplate);
            buyNetRateHeader.parentValues = new object[] { buyNetRateColumn.HeaderTemplate, buyNetRateColumn, dataGrid, mainLayout, rootLayout, this };
            var buyNetRateCell = new BuyNetRateCellTemplate { root = this };
            buyNetRateColumn.CellTemplate = new DataTemplate(buyNetRateCell.LoadDataTemplate);
            buyNetRateCell.parentValues = new object[] { buyNetRateColumn.CellTemplate, buyNetRateColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(buyNetRateColumn);

            var boughtAmountColumn = new GridTemplateColumn { MappingName = "NBOUGHTAMT", LoadUIView = true };
            var boughtAmountHeader = new BoughtAmountHeaderTemplate { root = this };
            boughtAmountColumn.HeaderTemplate = new DataTemplate(boughtAmountHeader.LoadDataTemplate);
            boughtAmountHeader.parentValues = new object[] { boughtAmountColumn.HeaderTemplate, boughtAmountColumn, dataGrid, mainLayout, rootLayout, this };
            var boughtAmountCell = new BoughtAmountCellTemplate { root = this };
            boughtAmountColumn.CellTemplate = new DataTemplate(boughtAmountCell.LoadDataTemplate);
            boughtAmountCell.parentValues = new object[] { boughtAmountColumn.CellTemplate, boughtAmountColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(boughtAmountColumn);

            var sellQuantityColumn = new GridTemplateColumn { MappingName = "NSELLQUANTITY", LoadUIView = true };
            var sellQuantityHeader = new SellQuantityHeaderTemplate { root = this };
            sellQuantityColumn.HeaderTemplate = new DataTemplate(sellQuantityHeader.LoadDataTemplate);
            sellQuantityHeader.parentValues = new object[] { sellQuantityColumn.HeaderTemplate, sellQuantityColumn, dataGrid, mainLayout, rootLayout, this };
            var sellQuantityCell = new SellQuantityCellTemplate { root = this };
            sellQuantityColumn.CellTemplate = new DataTemplate(sellQuantityCell.LoadDataTemplate);
            sellQuantityCell.parentValues = new object[] { sellQuantityColumn.CellTemplate, sellQuantityColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(sellQuantityColumn);

            var sellNetRateColumn = new GridTemplateColumn { MappingName = "NSELLNETRATE", LoadUIView = true };
            var sellNetRateHeader = new SellNetRateHeaderTemplate { root = this };
            sellNetRateColumn.HeaderTemplate = new DataTemplate(sellNetRateHeader.LoadDataTemplate);
            sellNetRateHeader.parentValues = new object[] { sellNetRateColumn.HeaderTemplate, sellNetRateColumn, dataGrid, mainLayout, rootLayout, this };
            var sellNetRateCell = new SellNetRateCellTemplate { root = this };
            sellNetRateColumn.CellTemplate = new DataTemplate(sellNetRateCell.LoadDataTemplate);
            sellNetRateCell.parentValues = new object[] { sellNetRateColumn.CellTemplate, sellNetRateColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(sellNetRateColumn);

            var salesAmountColumn = new GridTemplateColumn { MappingName = "NSALESAMT", LoadUIView = true };
            var salesAmountHeader = new SalesAmountHeaderTemplate { root = this };
            salesAmountColumn.HeaderTemplate = new DataTemplate(salesAmountHeader.LoadDataTemplate);
            salesAmountHeader.parentValues = new object[] { salesAmountColumn.HeaderTemplate, salesAmountColumn, dataGrid, mainLayout, rootLayout, this };
            var salesAmountCell = new SalesAmountCellTemplate { root = this };
            salesAmountColumn.CellTemplate = new DataTemplate(salesAmountCell.LoadDataTemplate);
            salesAmountCell.parentValues = new object[] { salesAmountColumn.CellTemplate, salesAmountColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(salesAmountColumn);

            var profitLossColumn = new GridTemplateColumn { MappingName = "NPROFITLOSS", LoadUIView = true };
            var profitLossHeader = new ProfitLossHeaderTemplate { root = this };
            profitLossColumn.HeaderTemplate = new DataTemplate(profitLossHeader.LoadDataTemplate);
            profitLossHeader.parentValues = new object[] { profitLossColumn.HeaderTemplate, profitLossColumn, dataGrid, mainLayout, rootLayout, this };
            var profitLossCell = new ProfitLossCellTemplate { root = this };
            profitLossColumn.CellTemplate = new DataTemplate(profitLossCell.LoadDataTemplate);
            profitLossCell.parentValues = new object[] { profitLossColumn.CellTemplate, profitLossColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(profitLossColumn);

            var optionTypeColumn = new GridTemplateColumn { MappingName = "COPTIONTYPE", LoadUIView = true };
            var optionTypeHeader = new OptionTypeHeaderTemplate { root = this };
            optionTypeColumn.HeaderTemplate = new DataTemplate(optionTypeHeader.LoadDataTemplate);
            optionTypeHeader.parentValues = new object[] { optionTypeColumn.HeaderTemplate, optionTypeColumn, dataGrid, mainLayout, rootLayout, this };
            var optionTypeCell = new OptionTypeCellTemplate { root = this };
            optionTypeColumn.CellTemplate = new DataTemplate(optionTypeCell.LoadDataTemplate);
            optionTypeCell.parentValues = new object[] { optionTypeColumn.CellTemplate, optionTypeColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(optionTypeColumn);

            var strikePriceColumn = new GridTemplateColumn { MappingName = "NSTRIKEPRICE", LoadUIView = true };
            var strikePriceHeader = new StrikePriceHeaderTemplate { root = this };
            strikePriceColumn.HeaderTemplate = new DataTemplate(strikePriceHeader.LoadDataTemplate);
            strikePriceHeader.parentValues = new object[] { strikePriceColumn.HeaderTemplate, strikePriceColumn, dataGrid, mainLayout, rootLayout, this };
            var strikePriceCell = new StrikePriceCellTemplate { root = this };
            strikePriceColumn.CellTemplate = new DataTemplate(strikePriceCell.LoadDataTemplate);
            strikePriceCell.parentValues = new object[] { strikePriceColumn.CellTemplate, strikePriceColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(strikePriceColumn);

            var expiryDateColumn = new GridTemplateColumn { MappingName = "DEXPIRYDATE", LoadUIView = true };
            var expiryDateHeader = new ExpiryDateHeaderTemplate { root = this };
            expiryDateColumn.HeaderTemplate = new DataTemplate(expiryDateHeader.LoadDataTemplate);
            expiryDateHeader.parentValues = new object[] { expiryDateColumn.HeaderTemplate, expiryDateColumn, dataGrid, mainLayout, rootLayout, this };
            var expiryDateCell = new ExpiryDateCellTemplate { root = this };
            expiryDateColumn.CellTemplate = new DataTemplate(expiryDateCell.LoadDataTemplate);
            expiryDateCell.parentValues = new object[] { expiryDateColumn.CellTemplate, expiryDateColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(expiryDateColumn);

            var sellDateColumn = new GridTemplateColumn { MappingName = "DSELLDATE", LoadUIView = true };
            var sellDateHeader = new SellDateHeaderTemplate { root = this };
            sellDateColumn.HeaderTemplate = new DataTemplate(sellDateHeader.LoadDataTemplate);
            sellDateHeader.parentValues = new object[] { sellDateColumn.HeaderTemplate, sellDateColumn, dataGrid, mainLayout, rootLayout, this };
            var sellDateCell = new SellDateCellTemplate { root = this };
            sellDateColumn.CellTemplate = new DataTemplate(sellDateCell.LoadDataTemplate);
            sellDateCell.parentValues = new object[] { sellDateColumn.CellTemplate, sellDateColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(sellDateColumn);

            var buyDateColumn = new GridTemplateColumn { MappingName = "DBUYDATE", LoadUIView = true };
            var buyDateHeader = new BuyDateHeaderTemplate { root = this };
            buyDateColumn.HeaderTemplate = new DataTemplate(buyDateHeader.LoadDataTemplate);
            buyDateHeader.parentValues = new object[] { buyDateColumn.HeaderTemplate, buyDateColumn, dataGrid, mainLayout, rootLayout, this };
            var buyDateCell = new BuyDateCellTemplate { root = this };
            buyDateColumn.CellTemplate = new DataTemplate(buyDateCell.LoadDataTemplate);
            buyDateCell.parentValues = new object[] { buyDateColumn.CellTemplate, buyDateColumn, dataGrid, mainLayout, rootLayout, this };
            dataGrid.Columns.Add(buyDateColumn);

            mainLayout.Children.Add(dataGrid);
            rootLayout.Children.Add(mainLayout);

            Content = rootLayout;
        }
    }
}

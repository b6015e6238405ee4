/*
 * Builds the view in code: an error/no-records panel with retry and a fourteen-column templated
 * grid, each shown through bound visibility flags.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        private BaseLabel NoDataLabel;
        private SimplePositiveButton retry;
        /// <summary>
        /// Shows the no-records text, unlike NoDataLabel, which shows the error text.
        /// </summary>
        private BaseLabel Nodatalabel;
        private SfDataGrid dataGrid;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("SFGridTheme", new SFGridTheme());
            this.SetDynamicResource(BackgroundColorProperty, "Accent");

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true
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
                Text = (string)new TranslateExtension { Text = "RETRY_BUTTON_TEXT" }.ProvideValue(null),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            retry.SetDynamicResource(Button.TextColorProperty, "Primary_text");
            retry.SetDynamicResource(WidthRequestProperty, "Portfolio_ButtonWidth");
            retry.SetDynamicResource(BackgroundColorProperty, "Divider");
            retry.Clicked += retryGraphDataClicked;
            retry.SetBinding(IsVisibleProperty, "RetryButtonVisible");
            noDataLayout.Children.Add(retry);

            Nodatalabel = new BaseLabel
            {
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
                GridStyle = (DataGridStyle)Resources["SFGridTheme"],
                Margin = new Thickness(0d),
                FrozenRowsCount = 0,
                FrozenColumnsCount = 0,
                ColumnSizer = ColumnSizer.Star,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                AutoGenerateColumns = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            dataGrid.SetDynamicResource(BackgroundColorProperty, "Accent");
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "DematDetailViewModelCollection");
            dataGrid.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);

            object[] ParentValues(DataTemplate template, GridTemplateColumn column) =>
                new object[] { template, column, dataGrid, mainLayout, rootLayout, this };

            var transferDateColumn = new GridTemplateColumn { MappingName = "DTRANSFERDATE", LoadUIView = true };
            var transferDateHeader = new DataTemplate();
            ((IDataTemplate)transferDateHeader).LoadTemplate = new TransferDateHeaderTemplate { root = this, parentValues = ParentValues(transferDateHeader, transferDateColumn) }.LoadDataTemplate;
            transferDateColumn.HeaderTemplate = transferDateHeader;
            var transferDateCell = new DataTemplate();
            ((IDataTemplate)transferDateCell).LoadTemplate = new TransferDateCellTemplate { root = this, parentValues = ParentValues(transferDateCell, transferDateColumn) }.LoadDataTemplate;
            transferDateColumn.CellTemplate = transferDateCell;
            dataGrid.Columns.Add(transferDateColumn);

            var exchangeCodeColumn = new GridTemplateColumn { MappingName = "CEXCHCODE", LoadUIView = true };
            var exchangeCodeHeader = new DataTemplate();
            ((IDataTemplate)exchangeCodeHeader).LoadTemplate = new ExchangeCodeHeaderTemplate { root = this, parentValues = ParentValues(exchangeCodeHeader, exchangeCodeColumn) }.LoadDataTemplate;
            exchangeCodeColumn.HeaderTemplate = exchangeCodeHeader;
            var exchangeCodeCell = new DataTemplate();
            ((IDataTemplate)exchangeCodeCell).LoadTemplate = new ExchangeCodeCellTemplate { root = this, parentValues = ParentValues(exchangeCodeCell, exchangeCodeColumn) }.LoadDataTemplate;
            exchangeCodeColumn.CellTemplate = exchangeCodeCell;
            dataGrid.Columns.Add(exchangeCodeColumn);

            var bookTypeColumn = new GridTemplateColumn { MappingName = "CBOOKTYPE", LoadUIView = true };
            var bookTypeHeader = new DataTemplate();
            ((IDataTemplate)bookTypeHeader).LoadTemplate = new BookTypeHeaderTemplate { root = this, parentValues = ParentValues(bookTypeHeader, bookTypeColumn) }.LoadDataTemplate;
            bookTypeColumn.HeaderTemplate = bookTypeHeader;
            var bookTypeCell = new DataTemplate();
            ((IDataTemplate)bookTypeCell).LoadTemplate = new BookTypeCellTemplate { root = this, parentValues = ParentValues(bookTypeCell, bookTypeColumn) }.LoadDataTemplate;
            bookTypeColumn.CellTemplate = bookTypeCell;
            dataGrid.Columns.Add(bookTypeColumn);

            var settlementNumberColumn = new GridTemplateColumn { MappingName = "NSETTLEMENTNUMBER", LoadUIView = true };
            var settlementNumberHeader = new DataTemplate();
            ((IDataTemplate)settlementNumberHeader).LoadTemplate = new SettlementNumberHeaderTemplate { root = this, parentValues = ParentValues(settlementNumberHeader, settlementNumberColumn) }.LoadDataTemplate;
            settlementNumberColumn.HeaderTemplate = settlementNumberHeader;
            var settlementNumberCell = new DataTemplate();
            ((IDataTemplate)settlementNumberCell).LoadTemplate = new SettlementNumberCellTemplate { root = this, parentValues = ParentValues(settlementNumberCell, settlementNumberColumn) }.LoadDataTemplate;
            settlementNumberColumn.CellTemplate = settlementNumberCell;
            dataGrid.Columns.Add(settlementNumberColumn);

            var scripCodeColumn = new GridTemplateColumn { MappingName = "CSCRIPCODE", LoadUIView = true };
            var scripCodeHeader = new DataTemplate();
            ((IDataTemplate)scripCodeHeader).LoadTemplate = new ScripCodeHeaderTemplate { root = this, parentValues = ParentValues(scripCodeHeader, scripCodeColumn) }.LoadDataTemplate;
            scripCodeColumn.HeaderTemplate = scripCodeHeader;
            var scripCodeCell = new DataTemplate();
            ((IDataTemplate)scripCodeCell).LoadTemplate = new ScripCodeCellTemplate { root = this, parentValues = ParentValues(scripCodeCell, scripCodeColumn) }.LoadDataTemplate;
            scripCodeColumn.CellTemplate = scripCodeCell;
            dataGrid.Columns.Add(scripCodeColumn);

            var scripNameColumn = new GridTemplateColumn { MappingName = "CSCRIPNAME", LoadUIView = true };
            var scripNameHeader = new DataTemplate();
            ((IDataTemplate)scripNameHeader).LoadTemplate = new ScripNameHeaderTemplate { root = this, parentValues = ParentValues(scripNameHeader, scripNameColumn) }.LoadDataTemplate;
            scripNameColumn.HeaderTemplate = scripNameHeader;
            var scripNameCell = new DataTemplate();
            ((IDataTemplate)scripNameCell).LoadTemplate = new ScripNameCellTemplate { root = this, parentValues = ParentValues(scripNameCell, scripNameColumn) }.LoadDataTemplate;
            scripNameColumn.CellTemplate = scripNameCell;
            dataGrid.Columns.Add(scripNameColumn);

            var isinCodeColumn = new GridTemplateColumn { MappingName = "CISINCODE", LoadUIView = true };
            var isinCodeHeader = new DataTemplate();
            ((IDataTemplate)isinCodeHeader).LoadTemplate = new IsinCodeHeaderTemplate { root = this, parentValues = ParentValues(isinCodeHeader, isinCodeColumn) }.LoadDataTemplate;
            isinCodeColumn.HeaderTemplate = isinCodeHeader;
            var isinCodeCell = new DataTemplate();
            ((IDataTemplate)isinCodeCell).LoadTemplate = new IsinCodeCellTemplate { root = this, parentValues = ParentValues(isinCodeCell, isinCodeColumn) }.LoadDataTemplate;
            isinCodeColumn.CellTemplate = isinCodeCell;
            dataGrid.Columns.Add(isinCodeColumn);

            var dpCodeColumn = new GridTemplateColumn { MappingName = "CDPCODE", LoadUIView = true };
            var dpCodeHeader = new DataTemplate();
            ((IDataTemplate)dpCodeHeader).LoadTemplate = new DpCodeHeaderTemplate { root = this, parentValues = ParentValues(dpCodeHeader, dpCodeColumn) }.LoadDataTemplate;
            dpCodeColumn.HeaderTemplate = dpCodeHeader;
            var dpCodeCell = new DataTemplate();
            ((IDataTemplate)dpCodeCell).LoadTemplate = new DpCodeCellTemplate { root = this, parentValues = ParentValues(dpCodeCell, dpCodeColumn) }.LoadDataTemplate;
            dpCodeColumn.CellTemplate = dpCodeCell;
            dataGrid.Columns.Add(dpCodeColumn);

            var dpIdColumn = new GridTemplateColumn { MappingName = "CDPID", LoadUIView = true };
            var dpIdHeader = new DataTemplate();
            ((IDataTemplate)dpIdHeader).LoadTemplate = new DpIdHeaderTemplate { root = this, parentValues = ParentValues(dpIdHeader, dpIdColumn) }.LoadDataTemplate;
            dpIdColumn.HeaderTemplate = dpIdHeader;
            var dpIdCell = new DataTemplate();
            ((IDataTemplate)dpIdCell).LoadTemplate = new DpIdCellTemplate { root = this, parentValues = ParentValues(dpIdCell, dpIdColumn) }.LoadDataTemplate;
            dpIdColumn.CellTemplate = dpIdCell;
            dataGrid.Columns.Add(dpIdColumn);

            var transferFlagColumn = new GridTemplateColumn { MappingName = "CTRANSFERFLAG", LoadUIView = true };
            var transferFlagHeader = new DataTemplate();
            ((IDataTemplate)transferFlagHeader).LoadTemplate = new TransferFlagHeaderTemplate { root = this, parentValues = ParentValues(transferFlagHeader, transferFlagColumn) }.LoadDataTemplate;
            transferFlagColumn.HeaderTemplate = transferFlagHeader;
            var transferFlagCell = new DataTemplate();
            ((IDataTemplate)transferFlagCell).LoadTemplate = new TransferFlagCellTemplate { root = this, parentValues = ParentValues(transferFlagCell, transferFlagColumn) }.LoadDataTemplate;
            transferFlagColumn.CellTemplate = transferFlagCell;
            dataGrid.Columns.Add(transferFlagColumn);

            var serialColumn = new GridTemplateColumn { MappingName = "NSERIAL", LoadUIView = true };
            var serialHeader = new DataTemplate();
            ((IDataTemplate)serialHeader).LoadTemplate = new SerialHeaderTemplate { root = this, parentValues = ParentValues(serialHeader, serialColumn) }.LoadDataTemplate;
            serialColumn.HeaderTemplate = serialHeader;
            var serialCell = new DataTemplate();
            ((IDataTemplate)serialCell).LoadTemplate = new SerialCellTemplate { root = this, parentValues = ParentValues(serialCell, serialColumn) }.LoadDataTemplate;
            serialColumn.CellTemplate = serialCell;
            dataGrid.Columns.Add(serialColumn);

            var givingDepositoryColumn = new GridTemplateColumn { MappingName = "CGIVDEPOSITORY", LoadUIView = true };
            var givingDepositoryHeader = new DataTemplate();
            ((IDataTemplate)givingDepositoryHeader).LoadTemplate = new GivingDepositoryHeaderTemplate { root = this, parentValues = ParentValues(givingDepositoryHeader, givingDepositoryColumn) }.LoadDataTemplate;
            givingDepositoryColumn.HeaderTemplate = givingDepositoryHeader;
            var givingDepositoryCell = new DataTemplate();
            ((IDataTemplate)givingDepositoryCell).LoadTemplate = new GivingDepositoryCellTemplate { root = this, parentValues = ParentValues(givingDepositoryCell, givingDepositoryColumn) }.LoadDataTemplate;
            givingDepositoryColumn.CellTemplate = givingDepositoryCell;
            dataGrid.Columns.Add(givingDepositoryColumn);

            var receivedQuantityColumn = new GridTemplateColumn { MappingName = "NRECQTY", LoadUIView = true };
            var receivedQuantityHeader = new DataTemplate();
            ((IDataTemplate)receivedQuantityHeader).LoadTemplate = new ReceivedQuantityHeaderTemplate { root = this, parentValues = ParentValues(receivedQuantityHeader, receivedQuantityColumn) }.LoadDataTemplate;
            receivedQuantityColumn.HeaderTemplate = receivedQuantityHeader;
            var receivedQuantityCell = new DataTemplate();
            ((IDataTemplate)receivedQuantityCell).LoadTemplate = new ReceivedQuantityCellTemplate { root = this, parentValues = ParentValues(receivedQuantityCell, receivedQuantityColumn) }.LoadDataTemplate;
            receivedQuantityColumn.CellTemplate = receivedQuantityCell;
            dataGrid.Columns.Add(receivedQuantityColumn);

            var givenQuantityColumn = new GridTemplateColumn { MappingName = "NGIVQTY", LoadUIView = true };
            var givenQuantityHeader = new DataTemplate();
            ((IDataTemplate)givenQuantityHeader).LoadTemplate = new GivenQuantityHeaderTemplate { root = this, parentValues = ParentValues(givenQuantityHeader, givenQuantityColumn) }.LoadDataTemplate;
            givenQuantityColumn.HeaderTemplate = givenQuantityHeader;
            var givenQuantityCell = new DataTemplate();
            ((IDataTemplate)givenQuantityCell).LoadTemplate = new GivenQuantityCellTemplate { root = this, parentValues = ParentValues(givenQuantityCell, givenQuantityColumn) }.LoadDataTemplate;
            givenQuantityColumn.CellTemplate = givenQuantityCell;
            dataGrid.Columns.Add(givenQuantityColumn);

            mainLayout.Children.Add(dataGrid);
            rootLayout.Children.Add(mainLayout);

            Content = rootLayout;
        }
    }
}

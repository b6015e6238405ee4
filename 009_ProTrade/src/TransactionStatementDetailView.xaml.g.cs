namespace ProTrade {
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Syncfusion.SfDataGrid.XForms;

    public partial class TransactionStatementDetailView : WidgetView {
        private BaseLabel NoDataLabel;
        private SimplePositiveButton retry;
        private BaseLabel Nodatalabel;
        private SfDataGrid dataGrid;

        private void InitializeComponent() {
            NoDataLabel = new BaseLabel();
            retry = new SimplePositiveButton();
            Nodatalabel = new BaseLabel();
            dataGrid = new SfDataGrid();

            Resources = new ResourceDictionary();
            Resources.Add("SFGridTheme", new SFGridTheme());
            SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            var containerLayout = new StackLayout();
            containerLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            containerLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            var noDataLayout = new StackLayout();
            noDataLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
            noDataLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
            noDataLayout.SetBinding(VisualElement.IsVisibleProperty, "NoDataLayoutIsVisible");

            NoDataLabel.HorizontalOptions = LayoutOptions.Center;
            NoDataLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            NoDataLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            NoDataLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            NoDataLabel.Text = "Error data loading Something went wrong !!";
            NoDataLabel.SetBinding(VisualElement.IsVisibleProperty, "ErrorResponseLabel");
            noDataLayout.Children.Add(NoDataLabel);

            retry.SetDynamicResource(Button.TextColorProperty, "Primary_text");
            retry.Text = (string)new TranslateExtension { Text = "RETRY_BUTTON_TEXT" }.ProvideValue(null);
            retry.SetDynamicResource(VisualElement.WidthRequestProperty, "Portfolio_ButtonWidth");
            retry.HorizontalOptions = LayoutOptions.CenterAndExpand;
            retry.VerticalOptions = LayoutOptions.CenterAndExpand;
            retry.SetDynamicResource(VisualElement.BackgroundColorProperty, "Divider");
            retry.Clicked += retryGraphDataClicked;
            retry.SetBinding(VisualElement.IsVisibleProperty, "RetryButtonVisible");
            noDataLayout.Children.Add(retry);

            Nodatalabel.HorizontalOptions = LayoutOptions.Center;
            Nodatalabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            Nodatalabel.SetBinding(VisualElement.IsVisibleProperty, "NoDataLabel");
            Nodatalabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            Nodatalabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            Nodatalabel.Text = "No Records to Display";
            noDataLayout.Children.Add(Nodatalabel);

            containerLayout.Children.Add(noDataLayout);

            var mainLayout = new StackLayout();
            mainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            mainLayout.SetBinding(VisualElement.IsVisibleProperty, "MainLayoutIsVisible");

            dataGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            dataGrid.GridStyle = (DataGridStyle)Resources["SFGridTheme"];
            dataGrid.Margin = new Thickness(0);
            dataGrid.FrozenRowsCount = 0;
            dataGrid.FrozenColumnsCount = 0;
            dataGrid.ColumnSizer = ColumnSizer.Auto;
            dataGrid.VerticalOverScrollMode = VerticalOverScrollMode.None;
            dataGrid.AutoGenerateColumns = false;
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "TransactionStatementDetailCollection");
            dataGrid.IsClippedToBounds = true;
            dataGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            dataGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            var transactionDateColumn = new GridTemplateColumn { MappingName = "DDTOFTRAN", LoadUIView = true };
            var transactionDateHeader = new DataTemplate();
            ((IDataTemplate)transactionDateHeader).LoadTemplate = new TransactionDateHeaderTemplate { parentValues = new object[] { transactionDateHeader, transactionDateColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            transactionDateColumn.HeaderTemplate = transactionDateHeader;
            var transactionDateCell = new DataTemplate();
            ((IDataTemplate)transactionDateCell).LoadTemplate = new TransactionDateCellTemplate { parentValues = new object[] { transactionDateCell, transactionDateColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            transactionDateColumn.CellTemplate = transactionDateCell;
            dataGrid.Columns.Add(transactionDateColumn);

            var scripCodeColumn = new GridTemplateColumn { MappingName = "CSCRIPCODE", LoadUIView = true };
            var scripCodeHeader = new DataTemplate();
            ((IDataTemplate)scripCodeHeader).LoadTemplate = new ScripCodeHeaderTemplate { parentValues = new object[] { scripCodeHeader, scripCodeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            scripCodeColumn.HeaderTemplate = scripCodeHeader;
            var scripCodeCell = new DataTemplate();
            ((IDataTemplate)scripCodeCell).LoadTemplate = new ScripCodeCellTemplate { parentValues = new object[] { scripCodeCell, scripCodeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            scripCodeColumn.CellTemplate = scripCodeCell;
            dataGrid.Columns.Add(scripCodeColumn);

            var scripNameColumn = new GridTemplateColumn { MappingName = "CSCRIPNAME", LoadUIView = true };
            var scripNameHeader = new DataTemplate();
            ((IDataTemplate)scripNameHeader).LoadTemplate = new ScripNameHeaderTemplate { parentValues = new object[] { scripNameHeader, scripNameColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            scripNameColumn.HeaderTemplate = scripNameHeader;
            var scripNameCell = new DataTemplate();
            ((IDataTemplate)scripNameCell).LoadTemplate = new ScripNameCellTemplate { parentValues = new object[] { scripNameCell, scripNameColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            scripNameColumn.CellTemplate = scripNameCell;
            dataGrid.Columns.Add(scripNameColumn);

            var exchangeCodeColumn = new GridTemplateColumn { MappingName = "CEXCHCODE", LoadUIView = true };
            var exchangeCodeHeader = new DataTemplate();
            ((IDataTemplate)exchangeCodeHeader).LoadTemplate = new ExchangeCodeHeaderTemplate { parentValues = new object[] { exchangeCodeHeader, exchangeCodeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            exchangeCodeColumn.HeaderTemplate = exchangeCodeHeader;
            var exchangeCodeCell = new DataTemplate();
            ((IDataTemplate)exchangeCodeCell).LoadTemplate = new ExchangeCodeCellTemplate { parentValues = new object[] { exchangeCodeCell, exchangeCodeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            exchangeCodeColumn.CellTemplate = exchangeCodeCell;
            dataGrid.Columns.Add(exchangeCodeColumn);

            var bookTypeColumn = new GridTemplateColumn { MappingName = "CBOOKTYPE", LoadUIView = true };
            var bookTypeHeader = new DataTemplate();
            ((IDataTemplate)bookTypeHeader).LoadTemplate = new BookTypeHeaderTemplate { parentValues = new object[] { bookTypeHeader, bookTypeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            bookTypeColumn.HeaderTemplate = bookTypeHeader;
            var bookTypeCell = new DataTemplate();
            ((IDataTemplate)bookTypeCell).LoadTemplate = new BookTypeCellTemplate { parentValues = new object[] { bookTypeCell, bookTypeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            bookTypeColumn.CellTemplate = bookTypeCell;
            dataGrid.Columns.Add(bookTypeColumn);

            var valanColumn = new GridTemplateColumn { MappingName = "NVALLAN", LoadUIView = true };
            var valanHeader = new DataTemplate();
            ((IDataTemplate)valanHeader).LoadTemplate = new ValanHeaderTemplate { parentValues = new object[] { valanHeader, valanColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            valanColumn.HeaderTemplate = valanHeader;
            var valanCell = new DataTemplate();
            ((IDataTemplate)valanCell).LoadTemplate = new ValanCellTemplate { parentValues = new object[] { valanCell, valanColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            valanColumn.CellTemplate = valanCell;
            dataGrid.Columns.Add(valanColumn);

            var productDescriptionColumn = new GridTemplateColumn { MappingName = "CPRODUCTDESCRIPTION", LoadUIView = true };
            var productDescriptionHeader = new DataTemplate();
            ((IDataTemplate)productDescriptionHeader).LoadTemplate = new ProductDescriptionHeaderTemplate { parentValues = new object[] { productDescriptionHeader, productDescriptionColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            productDescriptionColumn.HeaderTemplate = productDescriptionHeader;
            var productDescriptionCell = new DataTemplate();
            ((IDataTemplate)productDescriptionCell).LoadTemplate = new ProductDescriptionCellTemplate { parentValues = new object[] { productDescriptionCell, productDescriptionColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            productDescriptionColumn.CellTemplate = productDescriptionCell;
            dataGrid.Columns.Add(productDescriptionColumn);

            var orderNumberColumn = new GridTemplateColumn { MappingName = "CORDERNUMBER", LoadUIView = true };
            var orderNumberHeader = new DataTemplate();
            ((IDataTemplate)orderNumberHeader).LoadTemplate = new OrderNumberHeaderTemplate { parentValues = new object[] { orderNumberHeader, orderNumberColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            orderNumberColumn.HeaderTemplate = orderNumberHeader;
            var orderNumberCell = new DataTemplate();
            ((IDataTemplate)orderNumberCell).LoadTemplate = new OrderNumberCellTemplate { parentValues = new object[] { orderNumberCell, orderNumberColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            orderNumberColumn.CellTemplate = orderNumberCell;
            dataGrid.Columns.Add(orderNumberColumn);

            var orderTimeColumn = new GridTemplateColumn { MappingName = "CORDERTIME", LoadUIView = true };
            var orderTimeHeader = new DataTemplate();
            ((IDataTemplate)orderTimeHeader).LoadTemplate = new OrderTimeHeaderTemplate { parentValues = new object[] { orderTimeHeader, orderTimeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            orderTimeColumn.HeaderTemplate = orderTimeHeader;
            var orderTimeCell = new DataTemplate();
            ((IDataTemplate)orderTimeCell).LoadTemplate = new OrderTimeCellTemplate { parentValues = new object[] { orderTimeCell, orderTimeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            orderTimeColumn.CellTemplate = orderTimeCell;
            dataGrid.Columns.Add(orderTimeColumn);

            var tradeNumberColumn = new GridTemplateColumn { MappingName = "CTRADENUMBER", LoadUIView = true };
            var tradeNumberHeader = new DataTemplate();
            ((IDataTemplate)tradeNumberHeader).LoadTemplate = new TradeNumberHeaderTemplate { parentValues = new object[] { tradeNumberHeader, tradeNumberColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            tradeNumberColumn.HeaderTemplate = tradeNumberHeader;
            var tradeNumberCell = new DataTemplate();
            ((IDataTemplate)tradeNumberCell).LoadTemplate = new TradeNumberCellTemplate { parentValues = new object[] { tradeNumberCell, tradeNumberColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            tradeNumberColumn.CellTemplate = tradeNumberCell;
            dataGrid.Columns.Add(tradeNumberColumn);

            var tradeTimeColumn = new GridTemplateColumn { MappingName = "CTRADETIME", LoadUIView = true };
            var tradeTimeHeader = new DataTemplate();
            ((IDataTemplate)tradeTimeHeader).LoadTemplate = new TradeTimeHeaderTemplate { parentValues = new object[] { tradeTimeHeader, tradeTimeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            tradeTimeColumn.HeaderTemplate = tradeTimeHeader;
            var tradeTimeCell = new DataTemplate();
            ((IDataTemplate)tradeTimeCell).LoadTemplate = new TradeTimeCellTemplate { parentValues = new object[] { tradeTimeCell, tradeTimeColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            tradeTimeColumn.CellTemplate = tradeTimeCell;
            dataGrid.Columns.Add(tradeTimeColumn);

            var terminalColumn = new GridTemplateColumn { MappingName = "STERMINAL", LoadUIView = true };
            var terminalHeader = new DataTemplate();
            ((IDataTemplate)terminalHeader).LoadTemplate = new TerminalHeaderTemplate { parentValues = new object[] { terminalHeader, terminalColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            terminalColumn.HeaderTemplate = terminalHeader;
            var terminalCell = new DataTemplate();
            ((IDataTemplate)terminalCell).LoadTemplate = new TerminalCellTemplate { parentValues = new object[] { terminalCell, terminalColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            terminalColumn.CellTemplate = terminalCell;
            dataGrid.Columns.Add(terminalColumn);

            var ctclTerminalIdColumn = new GridTemplateColumn { MappingName = "CCTCLTERMINALID", LoadUIView = true };
            var ctclTerminalIdHeader = new DataTemplate();
            ((IDataTemplate)ctclTerminalIdHeader).LoadTemplate = new CtclTerminalIdHeaderTemplate { parentValues = new object[] { ctclTerminalIdHeader, ctclTerminalIdColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            ctclTerminalIdColumn.HeaderTemplate = ctclTerminalIdHeader;
            var ctclTerminalIdCell = new DataTemplate();
            ((IDataTemplate)ctclTerminalIdCell).LoadTemplate = new CtclTerminalIdCellTemplate { parentValues = new object[] { ctclTerminalIdCell, ctclTerminalIdColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            ctclTerminalIdColumn.CellTemplate = ctclTerminalIdCell;
            dataGrid.Columns.Add(ctclTerminalIdColumn);

            var operationColumn = new GridTemplateColumn { MappingName = "COPERATION", LoadUIView = true };
            var operationHeader = new DataTemplate();
            ((IDataTemplate)operationHeader).LoadTemplate = new OperationHeaderTemplate { parentValues = new object[] { operationHeader, operationColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            operationColumn.HeaderTemplate = operationHeader;
            var operationCell = new DataTemplate();
            ((IDataTemplate)operationCell).LoadTemplate = new OperationCellTemplate { parentValues = new object[] { operationCell, operationColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            operationColumn.CellTemplate = operationCell;
            dataGrid.Columns.Add(operationColumn);

            var quantityColumn = new GridTemplateColumn { MappingName = "NQUANTITY", LoadUIView = true };
            var quantityHeader = new DataTemplate();
            ((IDataTemplate)quantityHeader).LoadTemplate = new QuantityHeaderTemplate { parentValues = new object[] { quantityHeader, quantityColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            quantityColumn.HeaderTemplate = quantityHeader;
            var quantityCell = new DataTemplate();
            ((IDataTemplate)quantityCell).LoadTemplate = new QuantityCellTemplate { parentValues = new object[] { quantityCell, quantityColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            quantityColumn.CellTemplate = quantityCell;
            dataGrid.Columns.Add(quantityColumn);

            var marketRateColumn = new GridTemplateColumn { MappingName = "NMARKETRATE", LoadUIView = true };
            var marketRateHeader = new DataTemplate();
            ((IDataTemplate)marketRateHeader).LoadTemplate = new MarketRateHeaderTemplate { parentValues = new object[] { marketRateHeader, marketRateColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            marketRateColumn.HeaderTemplate = marketRateHeader;
            var marketRateCell = new DataTemplate();
            ((IDataTemplate)marketRateCell).LoadTemplate = new MarketRateCellTemplate { parentValues = new object[] { marketRateCell, marketRateColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            marketRateColumn.CellTemplate = marketRateCell;
            dataGrid.Columns.Add(marketRateColumn);

            var finalRateColumn = new GridTemplateColumn { MappingName = "NFINALRATE", LoadUIView = true };
            var finalRateHeader = new DataTemplate();
            ((IDataTemplate)finalRateHeader).LoadTemplate = new FinalRateHeaderTemplate { parentValues = new object[] { finalRateHeader, finalRateColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            finalRateColumn.HeaderTemplate = finalRateHeader;
            var finalRateCell = new DataTemplate();
            ((IDataTemplate)finalRateCell).LoadTemplate = new FinalRateCellTemplate { parentValues = new object[] { finalRateCell, finalRateColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            finalRateColumn.CellTemplate = finalRateCell;
            dataGrid.Columns.Add(finalRateColumn);

            var amountColumn = new GridTemplateColumn { MappingName = "NAMOUNT", LoadUIView = true };
            var amountHeader = new DataTemplate();
            ((IDataTemplate)amountHeader).LoadTemplate = new AmountHeaderTemplate { parentValues = new object[] { amountHeader, amountColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            amountColumn.HeaderTemplate = amountHeader;
            var amountCell = new DataTemplate();
            ((IDataTemplate)amountCell).LoadTemplate = new AmountCellTemplate { parentValues = new object[] { amountCell, amountColumn, dataGrid, mainLayout, containerLayout, this }, root = this }.LoadDataTemplate;
            amountColumn.CellTemplate = amountCell;
            dataGrid.Columns.Add(amountColumn);

            mainLayout.Children.Add(dataGrid);
            containerLayout.Children.Add(mainLayout);
            Content = containerLayout;
        }
    }
}

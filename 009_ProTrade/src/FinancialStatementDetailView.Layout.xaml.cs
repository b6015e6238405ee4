/*
 * Builds the view in code: an error/empty panel with a retry button, and a ledger grid, each shown
 * by bound visibility flags.
 */
using System;
using System.Collections.Generic;

using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class BackOfficeDetailView : WidgetView
	{
        private BaseLabel NoDataLabel;
        private SimplePositiveButton retrybutton;
        /// <summary>
        /// Differs from NoDataLabel only by case; it holds the empty-records text.
        /// </summary>
        private BaseLabel Nodatalabel;
        private SfDataGrid dataGrid;

        /// <summary>
        /// Grid columns are added in the iterator's yield order.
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

            IEnumerable<GridTemplateColumn> __GetGridColumns()
            {
                var DDTOFTRAN = new GridTemplateColumn();
                DDTOFTRAN.MappingName = "DDTOFTRAN";
                DDTOFTRAN.LoadUIView = true;
                DDTOFTRAN.HeaderTemplate = DateHeaderTemplate;
                DDTOFTRAN.CellTemplate = DateCellTemplate;
                yield return DDTOFTRAN;
                var CVOUCHER = new GridTemplateColumn();
                CVOUCHER.MappingName = "CVOUCHER";
                CVOUCHER.LoadUIView = true;
                CVOUCHER.HeaderTemplate = CreateVoucherHeaderTemplate();
                CVOUCHER.CellTemplate = CreateVoucherCellTemplate();
                yield return CVOUCHER;
                var NDAMOUNT = new GridTemplateColumn();
                NDAMOUNT.MappingName = "NDAMOUNT";
                NDAMOUNT.LoadUIView = true;
                NDAMOUNT.HeaderTemplate = CreateDebitAmountHeaderTemplate();
                NDAMOUNT.CellTemplate = CreateDebitAmountCellTemplate();
                yield return NDAMOUNT;
                var NCAMOUNT = new GridTemplateColumn();
                NCAMOUNT.MappingName = "NCAMOUNT";
                NCAMOUNT.LoadUIView = true;
                NCAMOUNT.HeaderTemplate = CreateCreditAmountHeaderTemplate();
                NCAMOUNT.CellTemplate = CreateCreditAmountCellTemplate();
                yield return NCAMOUNT;
                var NRUNNINGBALANCE = new GridTemplateColumn();
                NRUNNINGBALANCE.MappingName = "NRUNNINGBALANCE";
                NRUNNINGBALANCE.LoadUIView = true;
                NRUNNINGBALANCE.HeaderTemplate = new DataTemplate(CreateBalanceHeaderTemplate);
                NRUNNINGBALANCE.CellTemplate = new DataTemplate(CreateRunningBalanceCellTemplate);
                yield return NRUNNINGBALANCE;
                var CDESCRIPT = new GridTemplateColumn();
                CDESCRIPT.MappingName = "CDESCRIPT";
                CDESCRIPT.LoadUIView = true;
                CDESCRIPT.HeaderTemplate = CreateDescriptionHeaderTemplate();
                CDESCRIPT.CellTemplate = CreateDescriptionCellTemplate();
                yield return CDESCRIPT;
                var CEXCHANGE = new GridTemplateColumn();
                CEXCHANGE.MappingName = "CEXCHANGE";
                CEXCHANGE.LoadUIView = true;
                CEXCHANGE.HeaderTemplate = new DataTemplate(new ExchangeHeaderTemplate().LoadDataTemplate);
                CEXCHANGE.CellTemplate = new DataTemplate(new ExchangeCellTemplate().LoadDataTemplate);
                yield return CEXCHANGE;
                var CCHEQUE = new GridTemplateColumn();
                CCHEQUE.MappingName = "CCHEQUE";
                CCHEQUE.LoadUIView = true;
                CCHEQUE.HeaderTemplate = CreateChequeHeaderTemplate();
                CCHEQUE.CellTemplate = CreateChequeCellTemplate();
                yield return CCHEQUE;
                var CBANKCODE = new GridTemplateColumn();
                CBANKCODE.MappingName = "CBANKCODE";
                CBANKCODE.LoadUIView = true;
                CBANKCODE.HeaderTemplate = new DataTemplate(LoadBankHeaderTemplate);
                CBANKCODE.CellTemplate = new DataTemplate(LoadBankCellTemplate);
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
            dataGrid.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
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

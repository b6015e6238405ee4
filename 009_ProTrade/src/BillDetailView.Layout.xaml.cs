/*
 * Builds the layout in code: a bound error/empty panel with a retry button, above a grid with
 * eleven templated columns.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class BillDetailView : WidgetView
    {
        private BaseLabel NoDataLabel;
        private SimplePositiveButton retry;
        private BaseLabel Nodatalabel;
        private SfDataGrid dataGrid;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("SFGridTheme", new SFGridTheme());
            this.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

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
            noDataLayout.SetBinding(VisualElement.IsVisibleProperty, "NoDataLayoutIsVisible");

            NoDataLabel = new BaseLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Error data loading Something went wrong !!"
            };
            NoDataLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            NoDataLabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            NoDataLabel.SetBinding(VisualElement.IsVisibleProperty, "ErrorResponseLabel");
            noDataLayout.Children.Add(NoDataLabel);

            retry = new SimplePositiveButton
            {
                Text = (string)new TranslateExtension { Text = "RETRY_BUTTON_TEXT" }.ProvideValue(null),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            retry.SetDynamicResource(Button.TextColorProperty, "Primary_text");
            retry.SetDynamicResource(VisualElement.WidthRequestProperty, "Portfolio_ButtonWidth");
            retry.SetDynamicResource(VisualElement.BackgroundColorProperty, "Divider");
            retry.Clicked += retryGraphDataClicked;
            retry.SetBinding(VisualElement.IsVisibleProperty, "RetryButtonVisible");
            noDataLayout.Children.Add(retry);

            Nodatalabel = new BaseLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "No Records to Display"
            };
            Nodatalabel.SetBinding(VisualElement.IsVisibleProperty, "NoDataLabel");
            Nodatalabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            Nodatalabel.SetDynamicResource(Label.FontSizeProperty, "PROTRADE_LARGE");
            noDataLayout.Children.Add(Nodatalabel);

            rootLayout.Children.Add(noDataLayout);

            var mainLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.SetBinding(VisualElement.IsVisibleProperty, "MainLayoutIsVisible");

            dataGrid = new SfDataGrid
            {
                GridStyle = (DataGridStyle)Resources["SFGridTheme"],
                Margin = new Thickness(0),
                FrozenRowsCount = 0,
                FrozenColumnsCount = 0,
                ColumnSizer = ColumnSizer.LastColumnFill,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                AutoGenerateColumns = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            dataGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "BillDetailViewModelCollections");
            dataGrid.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);

            foreach (var (mappingName, headerTemplate, cellTemplate) in new[]
            {
                ("NCRAMOUNT", BuildCreditAmountHeaderTemplate(), BuildCreditAmountCellTemplate()),
                ("NCRQUANTITY", new DataTemplate(CreateNcrQuantityHeader), new DataTemplate(CreateNcrQuantityCell)),
                ("NCRRATE", CreateRateHeaderTemplate(), CreateRateCellTemplate()),
                ("DCREDITDATE", new DataTemplate(new DateHeaderTemplate().LoadDataTemplate), new DataTemplate(new DateCellTemplate().LoadDataTemplate)),
                ("CSCRIPCODE", CreateScripCodeHeaderTemplate(), CreateScripCodeCellTemplate()),
                ("CSCRIPNAME", CreateScripNameHeaderTemplate(), CreateScripNameCellTemplate()),
                ("NDRAMOUNT", new DataTemplate(new DrAmountHeaderTemplate().LoadDataTemplate), new DataTemplate(new DrAmountCellTemplate().LoadDataTemplate)),
                ("NDRQUANTITY", CreateAddQuantityHeaderTemplate(), CreateAddQuantityCellTemplate()),
                ("CEXCHCODE", new DataTemplate(LoadExchangeHeaderTemplate), new DataTemplate(LoadExchangeCellTemplate)),
                ("CBOOKTYPE", new DataTemplate(new BookTypeHeaderTemplate().LoadDataTemplate), new DataTemplate(new BookTypeCellTemplate().LoadDataTemplate)),
                ("NSETTLEMENT", new DataTemplate(new SettlementHeaderTemplate().LoadDataTemplate), new DataTemplate(new SettlementCellTemplate().LoadDataTemplate))
            })
            {
                dataGrid.Columns.Add(new GridTemplateColumn
                {
                    MappingName = mappingName,
                    LoadUIView = true,
                    HeaderTemplate = headerTemplate,
                    CellTemplate = cellTemplate
                });
            }

            mainLayout.Children.Add(dataGrid);
            rootLayout.Children.Add(mainLayout);

            Content = rootLayout;
        }
    }
}

/*
 * Shows one account's transaction statement in a Syncfusion data grid and adds a totals row at the
 * bottom. The constructor sets up the grid's selection handling. It then has _connectGridProperty
 * fill DataColumns, which SFDataGridHandle copies into the grid in order. WidgetLoad asks
 * BackOfficeDataService for the rows of BOUserDetailModel.AcctNo. On success it rebuilds the
 * shared gridTable on the main queue from each row's CellStrings, appends the summed numeric
 * columns and binds the table's DefaultView. On failure it shows an alert.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// TransactionStatementDetailView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TransactionStatementDetailView : WidgetView
    {
        /// <summary>
        /// InitializeComponent must run first because dataGrid comes from the XAML. Localization
        /// must be assigned before _connectGridProperty, since the column headers are fetched
        /// through Localization.GetText during that call.
        /// </summary>
        public TransactionStatementDetailView()
        {
            InitializeComponent();

            CellPaddingRow =new Thickness(0,5,0,0); 

            // The SelectionChanged handler is attached to this controller instance, so replacing
            // SelectionController later would leave the highlighting handler detached.
            dataGrid.SelectionController = new DataGridSelectionControllerExt(dataGrid);
            // Any exception while attaching the handler is swallowed, so the view still builds,
            // but rows would then not change colour on selection.
            try
            {
                dataGrid.SelectionController.SelectionChanged += SelectionController_SelectionChanged;
            }
            catch { }
            dataGrid.ExpanderColumnIndex = -1;
            Localization = DependencyService.Get<ILocalize>();
            _connectGridProperty();
        }
        /// <summary>
        /// Acts only while dataGrid.SelectedItem is a ViewCellModel. For the first added item, the
        /// first StatementLists entry whose BindingContext is that same object gets the CardOutline
        /// colour. For the first removed item, the matching entry goes back to CellBGAlt2. Only
        /// index 0 of each list is examined, and each loop stops at its first match.
        /// </summary>
        private void SelectionController_SelectionChanged(System.Object sender, Syncfusion.SfDataGrid.XForms.GridSelectionChangedEventArgs e)
        {
            if (dataGrid.SelectedItem is ViewCellModel selectedRow)
            {
                if (e.AddedItems.Count > 0)
                {
                    // An empty StatementLists skips the search, so no colour changes.
                    if (StatementLists.Count > 0)
                    {
                        foreach (var item in StatementLists)
                        {
                            if(item.BindingContext == e.AddedItems[0])
                            {
                                item.BackgroundColor = (Color)Application.Current.Resources["CardOutline"];
                                break;
                            }
                        }

                    }



                }
                // Added and removed items are handled in the same event, so switching rows
                // restores the old row's colour as well as highlighting the new one.
                if (e.RemovedItems.Count > 0)
                {
                    if (StatementLists.Count > 0)
                    {
                        foreach (var item in StatementLists)
                        {
                            if (item.BindingContext == e.RemovedItems[0])
                            {
                                item.BackgroundColor = (Color)Application.Current.Resources["CellBGAlt2"];
                           
                                break;
                            }
                        }
                    }


                    // After any deselection the grid's selection is reset to null, so no row stays
                    // selected once a removal is reported.
                    dataGrid.SelectedItem = null;

                }
            }
        }
      
        /// <summary>
        /// Backing table for the grid, with 30 columns all typed as string; numeric totals assigned
        /// later are stored in their string form. The same instance is reused on every load and
        /// cleared before refilling. Its column names are the keys used by the row copy, the totals
        /// row and the column setup.
        /// </summary>
        DataTable gridTable = new DataTable
        {
            Columns =
            {   {"DDTOFTRAN", typeof(string)},
                {"SNOOFTRAN", typeof(string)},
                {"CRFC", typeof(string)},
                {"SCUSTIC", typeof(string)},
                {"SCSDCIND", typeof(string)},
                {"DNAVDATE", typeof(string)},
                {"NPROCUNT", typeof(string)},
                {"SSCCYCD", typeof(string)},
                {"Settlement Ccy", typeof(string)},
                {"SCSDCNO2", typeof(string)},
                {"NREQTRANG0M", typeof(string)},
                {"NREQTRANG1M", typeof(string)},
                {"NREQTRANG2M", typeof(string)},
                {"NREQTRANG3M", typeof(string)},
                {"NREQTRANG4M", typeof(string)},
                {"NREQTRANG5M", typeof(string)},
                {"NREQTRANG6M", typeof(string)},
                {"Net Amount", typeof(string)},
                {"Purchase Price", typeof(string)},
                {"Undivided Trust Assets at Average Purchase Price", typeof(string)},
                {"NPURNUNIT", typeof(string)},
                {"NSELNUNIT", typeof(string)},
                {"Redeem Units", typeof(string)},
                {"Sales Price", typeof(string)},
                {"Undivided Trust Assets at Average Sales Price", typeof(string)},
                {"Available Units", typeof(string)},
                {"Available Amount (Book)", typeof(string)},
                {"Amount (Book)_PellelorLevel", typeof(string)},
                {"Amount (Book)_FundLevel", typeof(string)},
                {"Amount (Book)_ClassLevel", typeof(string)},

            }
        };
        /// <summary>
        /// Hides the no-data and retry labels, then starts the back-office inquiry with two
        /// callbacks: one for a response and one for failure. The grid is only rebuilt inside the
        /// success callback, after dispatching to the main queue.
        /// </summary>
        protected override void WidgetLoad()
        {
            base.WidgetLoad();

            this.NoDataLabel.IsVisible = false;
            this.retry.IsVisible = false;

            BackOfficeDataService.TransactionFeeDetailInquiryBackOffice(BOUserDetailModel.AcctNo, (resp) =>
            {
                // Both labels are shown as soon as a response arrives and hidden again only after
                // the table has been bound. They stay visible if Datas is null or an exception is
                // thrown while building the table.
                this.NoDataLabel.IsVisible = true;
                this.retry.IsVisible = true;

                // Grid, table and label updates are marshalled onto the main queue before they
                // touch the UI.
                DispatchQueue.MainQueueDispatchAsync(() =>
                {
                    try
                    {

                        LogUtil.Debug(resp);

                        // A null Datas goes to the no-data branch. An empty list still passes,
                        // which gives a table holding only the totals row.
                        if (resp.Datas != null)
                        {
                            // clear data tables
                            gridTable.Rows.Clear();

                            // One running sum per numeric column, each starting at 0. Every cell
                            // goes through Utils.ConvertToDouble with 0 as the second argument.
                            // For example, two rows with "10" and "5.5" in CellStrings[6] give
                            // ToNPROCUNT = 15.5.
                            double ToNPROCUNT = 0, ToNREQTRANG0M = 0, TotNREQTRANG1M = 0, TotNREQTRANG2M = 0, TotNREQTRANG3M = 0, TotNREQTRANG4M = 0, TotNREQTRANG5M = 0, TotNREQTRANG6M = 0, TotNetAmount = 0, TotPurchasePrice = 0,
                                TotUndivTrustAssetAvePurPrice = 0, TotNPURNUNIT = 0, TotNSELNUNIT = 0, TotRedeemUnits = 0, TotsalesPrice = 0, TotUndivAmount = 0, TotBook = 0, TotFundBook = 0, TotClassBook = 0;

                            for (int i = 0; i < resp.Datas.Count; i++)
                            {
                                // Each element of Datas must be a ViewCellModel with at least 31
                                // CellStrings entries, since index 30 is read below. Otherwise the
                                // cast or index throws and the exception reaches the rethrow
                                // further down.
                                ViewCellModel viewCellModel = (ViewCellModel)resp.Datas[i];
                                ToNPROCUNT = ToNPROCUNT + Utils.ConvertToDouble(viewCellModel.CellStrings[6], 0);
                                ToNREQTRANG0M = ToNREQTRANG0M + Utils.ConvertToDouble(viewCellModel.CellStrings[10], 0);
                                TotNREQTRANG1M = TotNREQTRANG1M + Utils.ConvertToDouble(viewCellModel.CellStrings[11], 0);
                                TotNREQTRANG2M = TotNREQTRANG2M + Utils.ConvertToDouble(viewCellModel.CellStrings[12], 0);
                                TotNREQTRANG3M = TotNREQTRANG3M + Utils.ConvertToDouble(viewCellModel.CellStrings[13], 0);
                                TotNREQTRANG4M = TotNREQTRANG4M + Utils.ConvertToDouble(viewCellModel.CellStrings[14], 0);
                                TotNREQTRANG5M = TotNREQTRANG5M + Utils.ConvertToDouble(viewCellModel.CellStrings[15], 0);
                                TotNREQTRANG6M = TotNREQTRANG6M + Utils.ConvertToDouble(viewCellModel.CellStrings[16], 0);
                                TotNetAmount = TotNetAmount + Utils.ConvertToDouble(viewCellModel.CellStrings[17], 0);
                                TotPurchasePrice = TotPurchasePrice + Utils.ConvertToDouble(viewCellModel.CellStrings[18], 0);
                                TotUndivTrustAssetAvePurPrice = TotUndivTrustAssetAvePurPrice + Utils.ConvertToDouble(viewCellModel.CellStrings[19], 0);
                                TotNPURNUNIT = TotNPURNUNIT + Utils.ConvertToDouble(viewCellModel.CellStrings[20], 0);
                                TotNSELNUNIT = TotNSELNUNIT + Utils.ConvertToDouble(viewCellModel.CellStrings[21], 0);
                                TotRedeemUnits = TotRedeemUnits + Utils.ConvertToDouble(viewCellModel.CellStrings[22], 0);
                                TotsalesPrice = TotsalesPrice + Utils.ConvertToDouble(viewCellModel.CellStrings[23], 0);
                                TotUndivAmount = TotUndivAmount + Utils.ConvertToDouble(viewCellModel.CellStrings[24], 0);
                                TotBook = TotBook + Utils.ConvertToDouble(viewCellModel.CellStrings[28], 0);
                                TotFundBook = TotFundBook + Utils.ConvertToDouble(viewCellModel.CellStrings[29], 0);
                                TotClassBook = TotClassBook + Utils.ConvertToDouble(viewCellModel.CellStrings[30], 0);
                                // Copies CellStrings[0] through [29] into the 30 table columns in
                                // their declared order, as raw strings without conversion.
                                var newRow = gridTable.NewRow();
                                newRow["DDTOFTRAN"] = viewCellModel.CellStrings[0];
                                newRow["SNOOFTRAN"] = viewCellModel.CellStrings[1];
                                newRow["CRFC"] = viewCellModel.CellStrings[2];
                                newRow["SCUSTIC"] = viewCellModel.CellStrings[3];
                                newRow["SCSDCIND"] = viewCellModel.CellStrings[4];
                                newRow["DNAVDATE"] = viewCellModel.CellStrings[5];
                                newRow["NPROCUNT"] = viewCellModel.CellStrings[6];
                                newRow["SSCCYCD"] = viewCellModel.CellStrings[7];
                                newRow["Settlement Ccy"] = viewCellModel.CellStrings[8];
                                newRow["SCSDCNO2"] = viewCellModel.CellStrings[9];
                                newRow["NREQTRANG0M"] = viewCellModel.CellStrings[10];
                                newRow["NREQTRANG1M"] = viewCellModel.CellStrings[11];
                                newRow["NREQTRANG2M"] = viewCellModel.CellStrings[12];
                                newRow["NREQTRANG3M"] = viewCellModel.CellStrings[13];
                                newRow["NREQTRANG4M"] = viewCellModel.CellStrings[14];
                                newRow["NREQTRANG5M"] = viewCellModel.CellStrings[15];
                                newRow["NREQTRANG6M"] = viewCellModel.CellStrings[16];
                                newRow["Net Amount"] = viewCellModel.CellStrings[17];
                                newRow["Purchase Price"] = viewCellModel.CellStrings[18];
                                newRow["Undivided Trust Assets at Average Purchase Price"] = viewCellModel.CellStrings[19];
                                newRow["NPURNUNIT"] = viewCellModel.CellStrings[20];
                                newRow["NSELNUNIT"] = viewCellModel.CellStrings[21];
                                newRow["Redeem Units"] = viewCellModel.CellStrings[22];
                                newRow["Sales Price"] = viewCellModel.CellStrings[23];
                                newRow["Undivided Trust Assets at Average Sales Price"] = viewCellModel.CellStrings[24];
                                newRow["Available Units"] = viewCellModel.CellStrings[25];
                                newRow["Available Amount (Book)"] = viewCellModel.CellStrings[26];
                                newRow["Amount (Book)_PellelorLevel"] = viewCellModel.CellStrings[27];
                                newRow["Amount (Book)_FundLevel"] = viewCellModel.CellStrings[28];
                                newRow["Amount (Book)_ClassLevel"] = viewCellModel.CellStrings[29];
                                gridTable.Rows.Add(newRow);
                            }
                            // The totals row leaves the text columns (date, order, portfolio,
                            // currency and so on) unset, so they hold DBNull. Only the summed
                            // columns receive values.
                            var newRow1 = gridTable.NewRow();
                           
                            newRow1["NPROCUNT"] = ToNPROCUNT;
                          
                            newRow1["NREQTRANG0M"] = ToNREQTRANG0M;
                            newRow1["NREQTRANG1M"] = TotNREQTRANG1M;
                            newRow1["NREQTRANG2M"] = TotNREQTRANG2M;
                            newRow1["NREQTRANG3M"] = TotNREQTRANG3M;
                            newRow1["NREQTRANG4M"] = TotNREQTRANG4M;
                            newRow1["NREQTRANG5M"] = TotNREQTRANG5M;
                            newRow1["NREQTRANG6M"] = TotNREQTRANG6M;
                            newRow1["Net Amount"] = TotNetAmount;
                            newRow1["Purchase Price"] = TotPurchasePrice;
                            newRow1["Undivided Trust Assets at Average Purchase Price"] = TotUndivTrustAssetAvePurPrice;
                            newRow1["NPURNUNIT"] = TotNPURNUNIT;
                            newRow1["NSELNUNIT"] = TotNSELNUNIT;
                            newRow1["Redeem Units"] = TotRedeemUnits;
                            newRow1["Sales Price"] = TotsalesPrice;
                            newRow1["Undivided Trust Assets at Average Sales Price"] = TotUndivAmount;
                           
                            newRow1["Available Amount (Book)"] = TotBook;
                            newRow1["Amount (Book)_PellelorLevel"] = TotFundBook;
                            newRow1["Amount (Book)_FundLevel"] = TotClassBook;
                            newRow1["Amount (Book)_ClassLevel"] = TotNetAmount;
                            gridTable.Rows.Add(newRow1);
                        



                        // The count includes the appended totals row. Three returned records, for
                        // example, display "Data Count : 4".
                        DataCount = string.Format("Data Count : {0}", gridTable.Rows.Count);
                            dataGrid.LoadMoreCell.Text = Localization.GetText("ACLogloadMore");
                      
                            // Binding the DefaultView lets the grid read gridTable's rows; later
                            // Rows.Clear and Rows.Add calls on the same table go through the same
                            // view.
                            dataGrid.ItemsSource = gridTable.DefaultView;

                            // Both labels are hidden only on this path, after a successful bind.
                            retry.IsVisible = false;
                            this.NoDataLabel.IsVisible = false;
                        }
                        else { 
                            // Datas was null: the debug log records it and both no-data labels are
                            // made visible, while the grid keeps whatever ItemsSource it had
                            // before.
                            LogUtil.Debug("No Data");
                            NoDataLabel.IsVisible = true;
                            Nodatalabel.IsVisible = true;
                        }
                    }
                    catch (Exception)
                    {

                        // Any error while building the table is rethrown from inside the
                        // dispatched action rather than being handled here.
                        throw;
                    }
                });
            }, (resp) =>
            {

                // Failure callback. It shows the no-data and retry labels right away, then raises
                // the CE_00123 alert on the main queue with a localized title and OK button.
                this.NoDataLabel.IsVisible = true;
                this.retry.IsVisible = true;

                DispatchQueue.MainQueueDispatchAsync(() =>
                {

                    ProTradeApp.AlertBox(Errors.CE_00123, Localization.GetText("DialogTitleDone"), Localization.GetText("AlertBoxBtnOk"));

                });

            });

        }
        #region 데이타그리드 스타일링
        /// <summary>
        /// Defines the grid's columns. AutoGenerateColumns is turned off, so only the columns
        /// registered here appear, in the order of these calls. DataColumns is cleared first so
        /// repeated calls do not pile up duplicates. Each call passes a gridTable column name,
        /// header text from Localization or a literal string, a width scaled by DataAdaptivePixel,
        /// and false. At the end, SFDataGridHandle pushes the result into the grid.
        /// </summary>
        private void _connectGridProperty()
        {
            try
            {
                dataGrid.AutoGenerateColumns = false;
                // The date column asks the adaptive pixel helper for 120 units; every other column
                // asks for 100.
                var px = DataAdaptivePixel.GetInstance();
                DataColumns.Clear();

                Setup_ArrayCollection_DataColumn("DDTOFTRAN", Localization.GetText("Brokerage_Date"), px.Get(120), false);
                Setup_ArrayCollection_DataColumn("SNOOFTRAN", Localization.GetText("Brokerage_OrderID"), px.Get(100), false);
                Setup_ArrayCollection_DataColumn("CRFC", Localization.GetText("Get_PortfolioNo.Table_PortfolioNo"), px.Get(100), false);
                Setup_ArrayCollection_DataColumn("SCUSTIC", Localization.GetText("FashionHeader_Cus_Ref_No"), px.Get(100), false);
                Setup_ArrayCollection_DataColumn("SCSDCIND", Localization.GetText("Brokerage_Transaction"), px.Get(100), false);
                Setup_ArrayCollection_DataColumn("DNAVDATE", Localization.GetText("TT_Rates_Date"), px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NPROCUNT", Localization.GetText("SettleAvgX_Amount"), px.Get(100), false);
                Setup_ArrayCollection_DataColumn("SSCCYCD", Localization.GetText("Brokerage_StockCurrency"), px.Get(100), false);
                Setup_ArrayCollection_DataColumn("SCSDCNO2", "Settlement Ccy", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NREQTRANG0M", "Net Amount", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NREQTRANG1M", "Purchase Price", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NREQTRANG2M", "Undivided Trust Assets at Average Purchase Price", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NREQTRANG3M", "NPURNUNIT", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NREQTRANG4M", "NSELNUNIT", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NREQTRANG5M", "Redeem Units", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NREQTRANG6M", "Sales Price", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Net Amount", "Undivided Trust Assets at Average Sales Price", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Purchase Price", "Available Units", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Undivided Trust Assets at Average Purchase Price", "Available Amount (Book)", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NPURNUNIT", "Amount (Book)_PellelorLevel", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("NSELNUNIT", "Amount (Book)_FundLevel", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Redeem Units","Amount (Book)_ClassLevel", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Sales Price", "Available Units", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Undivided Trust Assets at Average Sales Price", "Available Amount (Book)", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Available Units", "Amount (Book)_PellelorLevel", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Available Amount (Book)", "Amount (Book)_FundLevel", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Amount (Book)_PellelorLevel", "Amount (Book)_ClassLevel", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Amount (Book)_FundLevel", "Redeem Units", px.Get(100), false);
                Setup_ArrayCollection_DataColumn("Amount (Book)_ClassLevel", Localization.GetText("SettleAvgX_Amount"), px.Get(100), false);
                // Must run after all the registrations above, because it copies DataColumns into
                // the grid in its current state.
                SFDataGridHandle();
            }
            
            catch (Exception ex)
            {
                // An exception is only logged, so the grid can be left with part of its columns
                // defined and the view still loads.
                LogUtil.Error(ex.Message);
            }
        }
        #endregion

        #region 그리드 핸들러
        /// <summary>
        /// Colours the headers and makes the grid fill its container. It sets SingleDeselect mode,
        /// in which tapping the selected row clears it again; that deselection feeds the colour
        /// reset in the selection handler. It then replaces the grid's columns with the DataColumns
        /// list, in list order.
        /// </summary>
        private void SFDataGridHandle()
        {
            try
            {
                ColorGridHeaders();
                

               dataGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                dataGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                dataGrid.SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.SingleDeselect;
                // Existing grid columns are removed before the list is added, so calling this
                // again does not duplicate columns.
                dataGrid.Columns.Clear();
                foreach (DataColumn col in DataColumns)
                {
                    dataGrid.Columns.Add(col);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so construction continues even when column
                // setup fails.
                LogUtil.Error(ex.Message);
            }
        }
        #endregion

        #region 템플릿
        #endregion
    }
}

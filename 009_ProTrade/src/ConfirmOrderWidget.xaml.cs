/*
 * Shows a confirmation screen for an order already filled into a PlaceOrderModel and sends it to
 * the order service once the user confirms. The table rows come from a JSON cell config, chosen by
 * whether the order is being modified or newly placed. On confirm, both buttons are disabled;
 * square-off orders first fetch security information and may split the quantity into freeze-limit
 * chunks held in PlaceOrderQtyList. The order service's confirmation message is then shown before
 * PlaceOrder builds the request. ValidateResponse consumes one chunk per successful reply and
 * calls PlaceOrder again until the list is empty, then returns to the root screen.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ConfirmOrderWidget : WidgetView
    {
        /// <summary>
        /// Set once from the user detail service for the order's exchange; when true,
        /// OnModelDataCallback appends " (Lots)" to the titles of non-price rows.
        /// </summary>
        private bool LotFlag = false;
        private PlaceOrderModel viewModel;
        private IOrderService orderService;
        private IStockDataService StockService;
        private HSTableView<PlaceOrderModel, DetailCell> hsTableView;
        private List<HSTableCellConfigModel> hsConfigModelList;
        /// <summary>
        /// Pending quantities for a split square-off order, stored as strings; the head is the
        /// quantity PlaceOrder sends next. Empty means a single order for viewModel.Quantity.
        /// </summary>
        private List<string> PlaceOrderQtyList = new List<string>();

        public ConfirmOrderWidget(PlaceOrderModel vm)
        {
            InitializeComponent();
            this.StockService = RestClient.Instance.GetStockDataService();
            this.orderService = RestClient.Instance.GetOrderService();
            this.viewModel = vm;            
            // Must be set before PrepareTableView runs, because the cell callback reads it while
            // the table loads.
            LotFlag = RestClient.Instance.GetUserDetailService().IsInLot(viewModel.Exchange);
            editButton.Text = L10n.Localize("ORDER_DETAIL_EDIT", "EDIT");
            // Only an exact match with Keys.BUY_K gets the buy text and positive colour; any other
            // transaction type gets the sell styling.
            if (viewModel.TransactionType.Equals(Keys.BUY_K))
            {
                placeOrderButton.Text = L10n.Localize("CONFIRM_BUY","");
                this.placeOrderButton.BackgroundColor = ((Color)Application.Current.Resources["PositiveTrand"]);
                this.placeOrderButton.BorderColor = ((Color)Application.Current.Resources["PositiveTrand"]);
            }
            else
            {
                placeOrderButton.Text = L10n.Localize("CONFIRM_SELL","");
                this.placeOrderButton.BackgroundColor = ((Color)Application.Current.Resources["NegativeTrand"]);
                this.placeOrderButton.BorderColor = ((Color)Application.Current.Resources["NegativeTrand"]);
            }
            
            // Runs last because loading the table invokes OnModelDataCallback, which depends on
            // viewModel and LotFlag set above.
            PrepareTableView();
        }

        void PrepareTableView()
        {
            hsTableView = new HSTableView<PlaceOrderModel, DetailCell>(ListViewCachingStrategy.RecycleElement);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.Default);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetHasUnevenRows(true);            
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSelectionHighLight(false);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.Default);
            // The table is pinned at the top-left with the parent's full width and 50 units less
            // than its height, leaving that strip below the table free.
            this.contentView.Children.Add(hsTableView, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Height - 50));
            hsTableView.DisableRefresh();
            LoadTableData();
        }

        void LoadTableData()
        {
            // The chosen config list decides which rows the table shows for the same view model.
            if (viewModel.IsEditMode)
            {
                hsConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.ModifyOrder.json"));
            }
            else
            {
                hsConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.PlaceOrder.json"));
            }
            // OnModelDataCallback is passed in so each cell can be adjusted after it is bound to
            // the model.
            hsTableView.LoadModel(viewModel, hsConfigModelList, true, OnModelDataCallback);
        }

        void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, object model)
        {
            // Titles are compared exactly and case-sensitively, so only rows titled "Price" or
            // "Trigger Price" have their already bound text re-parsed and reformatted to the
            // scrip's decimal precision.
            if (config.Title.Equals("Price") || config.Title.Equals("Trigger Price"))
            {
                cell._ValueLabel.Text = NumberFormatConverter.FormatNumberValue(viewModel.ScripModel.DecimalPrecision, Utility.ParseDouble(cell._ValueLabel.Text));  
            }
            else
            {
                // Applies to every row that is not a price row, not just quantity rows.
                if (LotFlag)
                {
                    cell._TitleLabel.Text = cell._TitleLabel.Text + " (Lots)";
                }
            }
        }

        void EditClicked(object sender, EventArgs e)
        {
            BackWidget(this);
        }

        void ConfirmOrderClicked(object sender, EventArgs e)
        {
            // The place button's enabled state serves as the submission guard: the first tap
            // disables it under the lock, so a repeated tap returns here instead of sending a
            // second request.
            lock (this)
            {
                if (!this.placeOrderButton.IsEnabled)
                {
                    return;
                }

                this.editButton.IsEnabled = false;
                this.placeOrderButton.IsEnabled = false;
            }

            // Square-off orders are checked against the scrip's freeze quantity before
            // confirmation; all other orders go straight to the confirmation request.
            if (viewModel.IsSquareOff)
            {
                ShowLoader();
                StockService.SecurityInformation(viewModel.ScripModel, SecurityInformationResponse);
            }
            else
            {
                ShowLoader();
                this.orderService.GetOrderConfirmation(viewModel.Exchange, viewModel.Symbol,  ConfirmOrderResponse);
            }

        }

        void ShowLoader()
        {
            CustomActivityIndicatorManager.Show();
        }

        void HideLoader()
        {
            CustomActivityIndicatorManager.Hide(false);
        }

        /// <summary>
        /// Builds the request body from the view model and sends it. ValidateResponse calls it
        /// again for each remaining chunk, and the alert and retry paths call it as well, so it
        /// disables both buttons again on every call.
        /// </summary>
        public void PlaceOrder()
        {
            this.placeOrderButton.IsEnabled = false;
            this.editButton.IsEnabled = false;
            JObject jObje = new JObject();
            // The modify payload sends quantity, disclosed quantity and filled quantity as strings
            // and includes the existing order number.
            if (viewModel.IsEditMode)
            {
                jObje.Add("Exchangeseg", viewModel.Exchange);
                jObje.Add("Tsym", viewModel.Symbol);
                jObje.Add("Nstordno", viewModel.NestOrderNo);
                jObje.Add("Transtype", viewModel.TransactionType);
                jObje.Add("Prctype", viewModel.OrderType);
                jObje.Add("Price", viewModel.Price);
                jObje.Add("Qty", viewModel.Quantity.ToString());
                jObje.Add("Dscqty", viewModel.DiscQuantity.ToString());
                jObje.Add("Trgprc", viewModel.TriggerPrice);
                jObje.Add("Validity", viewModel.Retention);
                jObje.Add("Scripname", viewModel.CompanyName);
                jObje.Add("Symbol", viewModel.SymbolName);
                jObje.Add("Filledqty", viewModel.FilledQuantity.ToString());
                jObje.Add("Pcode", viewModel.ProductType);
                jObje.Add("Mktpro", viewModel.MarketProtectionPerStr);
                jObje.Add("DateDays", viewModel.DateDays);
                Log.print("ModifyOrder :::" + jObje?.ToString());
                this.orderService.ModifyOrder(jObje, ModifyOrderResponse);
            }
            else
            {
                // Bracket orders, with product type "BO", send viewModel.Quantity as a number and
                // never read PlaceOrderQtyList. Trailing stop-loss is always sent as "N" with
                // ticks "NA".
                if (viewModel.ProductType.Equals("BO"))
                {
                    jObje.Add("TokenNo", viewModel.TokenNo);
                    jObje.Add("exch", viewModel.Exchange);
                    jObje.Add("Ttranstype", viewModel.TransactionType);
                    jObje.Add("Ret", viewModel.Retention);
                    jObje.Add("qty", viewModel.Quantity);
                    jObje.Add("discqty", viewModel.DiscQuantity);
                    jObje.Add("SqrOffvalue", viewModel.SquareOffValueStr);
                    jObje.Add("Price", viewModel.Price);
                    jObje.Add("SLvalue", viewModel.SLvalueStr);
                    jObje.Add("trailingSL", "N");
                    jObje.Add("tSLticks", "NA");
                    jObje.Add("SqrOffAbsOrticks", viewModel.TargetType);
                    jObje.Add("SLAbsOrticks", viewModel.SLType);
                    jObje.Add("ltpOratp", viewModel.PriceType);
                    jObje.Add("naicCode", Utility.GetVendorCode(viewModel.Exchange));

                    Log.print("PlaceBracketOreder :::" + jObje?.ToString());
                    this.orderService.PlaceBracketOreder(jObje, ValidateResponse);
                
                } else
                {
                    jObje.Add("Tsym", viewModel.Symbol);
                    jObje.Add("exch", viewModel.Exchange);
                    jObje.Add("Ttranstype", viewModel.TransactionType);
                    jObje.Add("Ret", viewModel.Retention);
                    jObje.Add("prctyp", viewModel.OrderType);
                    jObje.Add("discqty", viewModel.DiscQuantity.ToString());
                    jObje.Add("MktPro", viewModel.MarketProtectionPerStr.ToString());
                    jObje.Add("Price", viewModel.Price);
                    jObje.Add("TrigPrice", viewModel.TriggerPrice);
                    jObje.Add("Pcode", viewModel.ProductType);
                    jObje.Add("DateDays", viewModel.DateDays);
                    jObje.Add("AMO", viewModel.Amo);
                    jObje.Add("PosSquareFlg", viewModel.PosSquareFlg);
                    jObje.Add("MinQty", viewModel.MinQuantity.ToString());
                    jObje.Add("BrokerClient", viewModel.BrokerClient.ToString());
                    jObje.Add("naicCode", Utility.GetVendorCode(viewModel.Exchange));

                    // Only the head chunk is sent. It is removed in ValidateResponse after a
                    // successful reply, so a retry after a failure resends the same chunk.
                    if (PlaceOrderQtyList.Count == 0)
                    {
                        jObje.Add("qty", viewModel.Quantity);
                    }
                    else
                    {
                        jObje.Add("qty", PlaceOrderQtyList[0]);
                    }
                    Log.print("PlaceOrder :::" + jObje?.ToString());
                    this.orderService.PlaceOreder(jObje, this.ValidateResponse);
                }

            }

        }

        /// <summary>
        /// Handles place and bracket order replies on the main thread. For example, with chunks
        /// ["36","36","13"], each success removes the head and places the next order. After the
        /// third success the list is empty and the screen returns to root.
        /// </summary>
        void ValidateResponse(JObject response, int responseCode, string message)
        {
            HideLoader();
            Device.BeginInvokeOnMainThread(() =>
            {
                if (responseCode == 1)
                {
                    if (PlaceOrderQtyList.Count > 0)
                    {
                        PlaceOrderQtyList.RemoveAt(0);
                        if (PlaceOrderQtyList.Count != 0)
                        {
                            ShowLoader();
                            PlaceOrder();
                        }
                        else
                        {
                            PopToRootWidget();
                        }
                    }
                    else
                    {
                        PopToRootWidget();
                    }

                }
                else
                {
                    // The failed chunk is still at the head, so the count includes it. Example:
                    // after the first of three chunks succeeds and the second fails, the list
                    // holds 2, and the message reads "2 Orders are".
                    if (PlaceOrderQtyList.Count > 0)
                    {
                        CustomAlert customAlert = new CustomAlert();
                        string AlertMsg;
                        if (PlaceOrderQtyList.Count > 1)
                            AlertMsg = string.Format(L10n.Localize("COULD_NOT_PLACE_ORDER", ""), PlaceOrderQtyList.Count.ToString() + " Orders are");
                        else
                            AlertMsg = string.Format(L10n.Localize("COULD_NOT_PLACE_ORDER", ""), PlaceOrderQtyList.Count.ToString() + " Order is");
                        customAlert.ShowAlert(AlertMsg, (obj) =>
                        {
                            // Retry resends the current head chunk. Cancel leaves the remaining
                            // chunks unsent and returns to the root screen.
                            if (obj == CustomAlertButtonType.PositiveButton)
                            {
                                ShowLoader();
                                PlaceOrder();
                            }
                            else
                            {
                                PopToRootWidget();
                            }

                        }, L10n.Localize("Custom_Alert", ""), L10n.Localize("RETRY", ""), L10n.Localize("CANCEL_BUTTON", ""));
                    }
                    else
                    {
                        // A single order failed, so the buttons are re-enabled and the user can
                        // confirm again or go back to edit.
                        this.placeOrderButton.IsEnabled = true;
                        this.editButton.IsEnabled = true;
                        Log.print(message);
                        Utility.MakeToast(message);
                    }
                }

            });

        }

        /// <summary>
        /// On success it navigates to root before showing the modify toast. On failure it
        /// re-enables both buttons so the user can retry or edit.
        /// </summary>
        void ModifyOrderResponse(JObject response, int responseCode, string message)
        {
            HideLoader();
            Device.BeginInvokeOnMainThread(() =>
            {
                if (responseCode == 1)
                {
                    PopToRootWidget();
                    Utility.MakeToast(L10n.Localize("ORDER_MODIFY_MSG", ""));
                }
                else
                {
                    this.placeOrderButton.IsEnabled = true;
                    this.editButton.IsEnabled = true;
                    Log.print(message);
                    Utility.MakeToast(message);
                }
            });
        }

        /// <summary>
        /// Restores the normal menu icon each time this widget appears.
        /// </summary>
        public override void onAppearing()
        {
            MainPage.MenuItems.NormalPageIcon();
        }

        void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true, null, false, true);
        }

        void CloseWidget()
        {
            MainPage.ProTradeNavigation.CloseAllWidgetPopup();
        }

        /// <summary>
        /// Selects the order view on phones or the trade dashboard on tablets, then pops to home.
        /// Other device idioms select no menu item. viewModel is cleared before the await, so
        /// callbacks that run afterwards find it null.
        /// </summary>
        private async void PopToRootWidget()
        {
            MainPage mainPage = (MainPage)Application.Current.MainPage;
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                mainPage.expandableListView.SelectItem("Trade", "OrderView");
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                mainPage.expandableListView.SelectItem("TradeDashboard", null);
            }
            this.viewModel = null;
            await MainPage.ProTradeNavigation.PopToHomePage();
        }

        /// <summary>
        /// Clears viewModel before going back, the same way PopToRootWidget does.
        /// </summary>
        void BackWidget(WidgetView widgetView)
        {
            this.viewModel = null;
            MainPage.ProTradeNavigation.BackWidget(widgetView);
        }

        /// <summary>
        /// Runs with the security information for square-off orders. It waits one second on the
        /// calling thread before hiding the loader. The chunk list is cleared first, so each
        /// confirm attempt computes its split from scratch.
        /// </summary>
        void SecurityInformationResponse(ScripInformationModel response, int responseCode, string message)
        {
            Thread.Sleep(1000);
            HideLoader();
            PlaceOrderQtyList.Clear();
            
            if (responseCode == 1)
            {
                int FreezeQty = 0;
                // A non-numeric freeze value aborts the order: both buttons are re-enabled and a
                // toast is shown, and no confirmation is requested.
                bool isNumeric = int.TryParse(response.Freeze, out int answer);
                if (isNumeric)
                {
                    FreezeQty = answer;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.placeOrderButton.IsEnabled = true;
                        this.editButton.IsEnabled = true;
                        Utility.MakeToast(L10n.Localize("INVALID_FREEZE_QTY", ""));
                    });
                    return;
                }

                // The entered quantity is in lots or shares; the freeze quantity is converted
                // below to the same unit.
                int NoOfShares = (int)Utility.ParseInt(viewModel.Quantity);
                int Orders = 0;
                int RemainingReminder = 0;
                // Integer division turns the freeze limit from shares into lots. For example, a
                // freeze of 1800 with lot size 50 gives 36 lots. A freeze smaller than one lot
                // becomes 0, which the checks below treat as no limit.
                if (viewModel.IsItLot && viewModel.LotSize > 0)
                {
                    FreezeQty = FreezeQty / viewModel.LotSize;
                }

                // Splits the quantity into full freeze-size chunks plus one remainder chunk.
                // Example: quantity 85 with FreezeQty 36 gives Orders 2 and a remainder of 13, so
                // the list becomes ["36","36","13"]. Quantity 72 gives ["36","36"] with no
                // remainder.
                if (FreezeQty < NoOfShares && FreezeQty != 0)
                {
                    if (NoOfShares % FreezeQty == 0)
                    {
                        Orders = NoOfShares / FreezeQty;
                    }
                    else
                    {
                        Orders = NoOfShares / FreezeQty;
                        RemainingReminder = NoOfShares % FreezeQty;
                    }

                    for (int i = 0; i < Orders; i++)
                    {
                        PlaceOrderQtyList.Add(FreezeQty.ToString());
                    }
                    if (RemainingReminder != 0)
                    {
                        PlaceOrderQtyList.Add(RemainingReminder.ToString());
                    }
                }

                // No split is needed, so the list stays empty and PlaceOrder sends
                // viewModel.Quantity as one order.
                if (FreezeQty >= NoOfShares || FreezeQty == 0)
                {
                    ShowLoader();
                    this.orderService.GetOrderConfirmation(viewModel.Exchange, viewModel.Symbol, ConfirmOrderResponse);
                }
                else
                {
                    // Tells the user how many orders the split will create. Continue proceeds to
                    // the confirmation request. Cancel discards the split and re-enables the
                    // buttons.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CustomAlert customAlert = new CustomAlert();
                        string AlertMsg;
                        if (PlaceOrderQtyList.Count > 1)
                            AlertMsg = string.Format(L10n.Localize("MULTIPLE_ORDER_MESSAGE", ""), PlaceOrderQtyList.Count.ToString() + " Orders");
                        else
                            AlertMsg = string.Format(L10n.Localize("MULTIPLE_ORDER_MESSAGE", ""), PlaceOrderQtyList.Count.ToString() + " Order");

                        customAlert.ShowAlert(AlertMsg, (obj) =>
                        {
                            if (obj == CustomAlertButtonType.PositiveButton)
                            {
                                ShowLoader();
                                this.orderService.GetOrderConfirmation(viewModel.Exchange, viewModel.Symbol, ConfirmOrderResponse);
                            }
                            else
                            {
                                this.placeOrderButton.IsEnabled = true;
                                this.editButton.IsEnabled = true;
                                PlaceOrderQtyList.Clear();
                            }

                        }, L10n.Localize("Custom_Alert", ""), L10n.Localize("Continue", ""), L10n.Localize("CANCEL_BUTTON", ""));
                    });
                }
            }
            else
            {
                // Only the button re-enabling is sent to the main thread; the toast is shown
                // directly with the localized prefix added before the service message.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.placeOrderButton.IsEnabled = true;
                    this.editButton.IsEnabled = true;
                });
                Log.print(message);
                Utility.MakeToast(L10n.Localize("UNABLE_TO_PLACE_ORDER", "") + message);
            }
        }
        
        /// <summary>
        /// Handles the confirmation reply in this order of checks. Code 1 shows the server message
        /// in a Yes/No alert, and Yes places the order. Code -1 with "No Data" (case-insensitive)
        /// places the order without asking. Code -1 with any other non-empty message shows it as a
        /// toast. Otherwise, a status field of NoInternet or ServerIssue offers a retry, and
        /// anything else shows the message as a toast.
        /// </summary>
        void ConfirmOrderResponse(JObject response, int responseCode, string message)
        {
            HideLoader();
            if (responseCode == 1)
            {
                CustomAlert customAlert = new CustomAlert();
                Device.BeginInvokeOnMainThread(() => 
                {
                    customAlert.ShowAlert(message, (obj) =>
                    {
                        if (obj == CustomAlertButtonType.PositiveButton)
                        {
                            // This path calls PlaceOrder without ShowLoader, unlike the chunk and
                            // retry paths.
                            PlaceOrder();
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.placeOrderButton.IsEnabled = true;
                                this.editButton.IsEnabled = true;
                            });
                        }
                    }
                    , L10n.Localize("Custom_Alert", ""), L10n.Localize("Yes", ""), L10n.Localize("No", ""));
                });
            }
            else if (responseCode == -1 && message.Equals("No Data", StringComparison.OrdinalIgnoreCase))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PlaceOrder();
                });
            }
            else if (responseCode == -1 && !message.Equals(""))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.placeOrderButton.IsEnabled = true;
                    this.editButton.IsEnabled = true;
                });
                Utility.MakeToast(message);
            }
            else if (Convert.ToInt32(response["status"].ToString()) == HttpClientRest.NoInternet ||
                    Convert.ToInt32(response["status"].ToString()) == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlertNoInternet((obj) =>
                    {
                        // The positive button re-sends the confirmation request with this same
                        // handler; otherwise both buttons are re-enabled.
                        if (obj.Equals(CustomAlertButtonType.PositiveButton))
                        {
                            CustomActivityIndicatorManager.Show();
                            orderService.GetOrderConfirmation(viewModel.Exchange, viewModel.Symbol, ConfirmOrderResponse);
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.placeOrderButton.IsEnabled = true;
                                this.editButton.IsEnabled = true;
                            });
                        }
                    }, Convert.ToInt32(response["status"].ToString()), response["error_message"].ToString(), true);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.placeOrderButton.IsEnabled = true;
                    this.editButton.IsEnabled = true;
                });
                Log.print(message);
                Utility.MakeToast(message);
            }
        }

        
    }
}

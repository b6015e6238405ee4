/*
 * Builds the order form's optional rows on demand and routes context-menu choices to other
 * screens. The view model reports each optional section through orderModelCallback, which
 * dispatches it to a builder. Each builder runs its body only the first time its section is
 * reported visible, guarded by its own flag, and places labels and inputs at fixed rows of
 * gridView. Most inputs are bound by property name to the view model. The getLabel,
 * getBottomLineEntry and getSegment helpers give the rows a shared look. Separate methods parse a
 * built-in JSON account profile into the user parameters and open or close widgets through the
 * shared navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class PlaceOrderLitePage : WidgetView, ItemListener, DropDownButtonClicked, IExpandableContextMenu
    {
        /// <summary>
        /// Parses a fixed JSON profile and hands it to RestClient's user parameters, so the form
        /// can use the same settings a server login would supply. These include the exchanges,
        /// product types, order types and per-segment product lists. JObject.Parse throws if the
        /// literal is ever edited into invalid JSON.
        /// </summary>
        private void SetOfflineData()
        {
            string offlineData = "{  \"MaxMWCount\": \"10\",  \"sAccountId\": \"DUMMY2\",  \"exarr\": [    \"NSE\",    \"BSE\",    \"MCX\",    \"NFO\",    \"CDS\",    \"BCD\",    \"BFO\"  ],  \"prarr\": [    \"NRML\",    \"MIS\",    \"CNC\",    \"CO\"  ],  \"brkname\": \"PRIDEREN\",  \"ltwtEnable\": \"Y\",  \"Weblink\": [    {      \"name\": \"NCDEX\",      \"Secure\": \"N\",      \"url\": \"http://www.ncdex.com/\"    }  ],  \"brnchid\": \"NETMAGIC\",  \"dmw\": \"TEST\",  \"stat\": \"Ok\",  \"accountName\": \"dummy2\",  \"orarr\": [    \"L\",    \"MKT\"  ],  \"sTransFlg\": \"NO\",  \"email\": \"dummy2@mail.example\",  \"exchDeatil\": {    \"CURRENCY\": [      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"cde_fo\",        \"exch\": \"CDS\"      },      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"bcs_fo\",        \"exch\": \"BCD\"      }    ],    \"EQUITY\": [      {        \"product\": [          \"CO\",          \"CNC\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"nse_cm\",        \"exch\": \"NSE\"      },      {        \"product\": [          \"CO\",          \"CNC\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"bse_cm\",        \"exch\": \"BSE\"      }    ],    \"DERIVATIVE\": [      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"nse_fo\",        \"exch\": \"NFO\"      },      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"bse_fo\",        \"exch\": \"BFO\"      }    ],    \"COMMODITY\": [      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"mcx_fo\",        \"exch\": \"MCX\"      }    ]  },  \"s_prdt_ali\": \"NRML:NRML||MIS:MIS||CNC:CNC||CO:CO\",  \"pwdSplChar\": \"N\"}";
            RestClient.Instance.UserParameter.SetUserParameter(JObject.Parse(offlineData));
        }
        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true);
        }

        /// <summary>
        /// Zeroes the view model's pending request counter before closing, so a closed form is not
        /// left with a positive count. Negative counts are left as they are.
        /// </summary>
        private void CloseWidget()
        {
            if (viewModel.RequestCount > 0)
            {
                viewModel.RequestCount = 0;
            }
            MainPage.ProTradeNavigation.CloseWidget();
        }

        /// <summary>
        /// Receives visibility notices from the view model and sends each to the builder for its
        /// section. Types not listed here are ignored. Each builder acts only when isVisible is
        /// true and its section has not been built yet. A false notice never removes rows, so
        /// hiding relies on the IsVisible bindings some controls carry.
        /// </summary>
        private void orderModelCallback(OrderViewType type, bool isVisible)
        {
            switch (type)
            {
                case OrderViewType.IsEditMode:
                    IsEditModeFunc(isVisible);
                    break;
                case OrderViewType.IsTransactionChangeDisabled:
                    IsTrnsFunc(isVisible);
                    break;
                case OrderViewType.IsBOEnabled:
                    IsBOEnabledFunc(isVisible);
                    break;
                case OrderViewType.IsLotSizeLabelVisible:
                    IsLotSizeFunc(isVisible);
                    break;
                case OrderViewType.IsDiscLotSizeLabelVisible:
                    IsDiscLotSizeLblFunc(isVisible);
                    break;
                case OrderViewType.IsValidityVisible:
                    IsValidityFunc(isVisible);
                    break;
                case OrderViewType.IsMarketProtectionVisible:
                    ISMktFunc(isVisible);
                    break;
                case OrderViewType.IsTriggerPriceRangeVisible:
                    IsTriggerPriceRangeVisibleFunc(isVisible);
                    break;
                case OrderViewType.IsTriggerPriceVisible:
                    IsTriggerPrcFunc(isVisible);
                    break;
            }
        }

        /// <summary>
        /// Adds the trigger price label and numeric entry at row 23, with two-way binding to
        /// TriggerPrice. The flag makes repeated visible notices add nothing.
        /// </summary>
        private void IsTriggerPrcFunc(bool isVisible)
        {
            if (isVisible && !IsTriggerPrcFlag)
            {
                IsTriggerPrcFlag = true;
                Label lbl = getLabel(L10n.Localize("TRIGGER_PRICE"));
                gridView.Children.Add(lbl, 0, 23);
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "TriggerPrice", BindingMode.TwoWay);
                gridView.Children.Add(txtBox, 1, 23);
            }
        }

        /// <summary>
        /// Builds one horizontal strip for row 22 holding a caption, rangeStart, a dash, rangeEnd
        /// and coverPercentage. The strip's own visibility follows IsTriggerPriceRangeVisible, so
        /// it can hide later without being rebuilt.
        /// </summary>
        private void IsTriggerPriceRangeVisibleFunc(bool isVisible)
        {
            if (isVisible && !isTrigPriceRngFlag)
            {
                isTrigPriceRngFlag = true;
                triggerRangeLayout = new StackLayout();
                triggerRangeLayout.Orientation = StackOrientation.Horizontal;
                triggerRangeLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                triggerRangeLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                triggerRangeLayout.SetBinding(IsVisibleProperty, "IsTriggerPriceRangeVisible");
                triggerRangeLayout.Spacing = 0;
                Label lbl = getLabel(L10n.Localize("TRIGGER_RANGE"), "PlaceOrderLabel");
                lbl.Margin = new Thickness(0, 0, 5, 0);
                // The three value labels are kept in fields, not bound, so other code can write
                // the range and percentage into them after the strip exists.
                rangeStart = getLabel("", "PlaceOrderLabelValue", "Accent");
                rangeEnd = getLabel("", "PlaceOrderLabelValue", "Accent");
                coverPercentage = getLabel("", "PlaceOrderLabelValue", "Accent");
                triggerRangeLayout.Children.Add(lbl);
                triggerRangeLayout.Children.Add(getLabel(" ", "PlaceOrderLabel", "Accent"));
                triggerRangeLayout.Children.Add(rangeStart);
                triggerRangeLayout.Children.Add(getLabel("-", "PlaceOrderLabelValue", "Accent"));
                triggerRangeLayout.Children.Add(rangeEnd);
                triggerRangeLayout.Children.Add(coverPercentage);
                // Uses the Grid overload taking left, right, top and bottom. Columns 0 up to 2
                // make the strip span both columns, and rows 22 up to 23 confine it to row 22.
                gridView.Children.Add(triggerRangeLayout, 0, 2, 22, 23);
            }
        }

        /// <summary>
        /// Adds the market protection row at 21. The entry is two-way bound to MarketProtectionPer,
        /// and its enabled state follows IsMarketProtectionEnabled, so the row can stay visible but
        /// read-only.
        /// </summary>
        private void ISMktFunc(bool isVisible)
        {
            if (isVisible && !isMktPtrotectFlag)
            {
                isMktPtrotectFlag = true;
                Label lbl = getLabel(L10n.Localize("MARKET_PRO"));
                gridView.Children.Add(lbl, 0, 21);
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "MarketProtectionPer", BindingMode.TwoWay);
                txtBox.SetBinding(Entry.IsEnabledProperty, "IsMarketProtectionEnabled");
                gridView.Children.Add(txtBox, 1, 21);
            }
        }

        /// <summary>
        /// Places three alternative inputs in the same cell (column 1, row 20): a time picker, a
        /// date picker and a days entry. Each is bound to its own visibility property, so the view
        /// model chooses which validity form shows. If more than one were visible at once they
        /// would overlap in that cell.
        /// </summary>
        private void IsValidityFunc(bool isVisible)
        {
            if (isVisible && !isValidFlag)
            {
                isValidFlag = true;
                Label lbl = getLabel(L10n.Localize("VALIDITY"));
                gridView.Children.Add(lbl, 0, 20);
                TimePicker timePicker = new TimePicker();
                timePicker.SetBinding(TimePicker.TimeProperty, "ValidityTime", BindingMode.TwoWay);
                timePicker.Format = "HH:mm:ss";
                timePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Colours come from application resources by key. A missing key would throw when
                // indexed.
                timePicker.TextColor = (Color)App.Current.Resources["Primary_text"];
                timePicker.Margin = new Thickness(2);
                timePicker.SetBinding(IsVisibleProperty, "IsValidityTimeVisible");
                gridView.Children.Add(timePicker, 1, 20);
                DatePicker datePicker = new DatePicker();
                datePicker.SetBinding(IsVisibleProperty, "IsValidityDateVisible");
                datePicker.HeightRequest = (Double)App.Current.Resources["PlaceOrder_FieldHeight"];
                datePicker.SetBinding(DatePicker.DateProperty, "ValidityDate", BindingMode.TwoWay);
                datePicker.Format = "MM/dd/yyyy";
                datePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
                datePicker.VerticalOptions = LayoutOptions.CenterAndExpand;
                datePicker.TextColor = (Color)App.Current.Resources["Primary_text"];
                gridView.Children.Add(datePicker, 1, 20);
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(IsVisibleProperty, "IsValidityDaysVisible");
                txtBox.SetBinding(Entry.TextProperty, "ValidityDays", BindingMode.TwoWay);
                gridView.Children.Add(txtBox, 1, 20);
            }
        }

        /// <summary>
        /// Disclosed-quantity lot caption at row 19, through addLotView.
        /// </summary>
        private void IsDiscLotSizeLblFunc(bool isVisible)
        {
            if (isVisible && !isDiscLblFlag)
            {
                isDiscLblFlag = true;
                addLotView(19, "DiscQuantityLotSizeLabel");
            }
        }

        /// <summary>
        /// Quantity lot caption at row 17. This is two rows above the disclosed-quantity caption,
        /// so the two never share a cell.
        /// </summary>
        private void IsLotSizeFunc(bool isVisible)
        {
            if (isVisible && !isLotSizeFlag)
            {
                isLotSizeFlag = true;
                addLotView(17, "QuantityLotSizeLabel");
            }

        }

        /// <summary>
        /// Puts an empty styled label in column 0 as a spacer, and a label in column 1 whose text
        /// is bound to the given view model property. The caller passes both the row and the
        /// binding name. For example, (17, "QuantityLotSizeLabel") yields a lot-size note under the
        /// quantity field.
        /// </summary>
        private void addLotView(int row, string binding)
        {
            Label lbl = getLabel("", "Order_QuantityDesciptionStyle");
            gridView.Children.Add(lbl, 0, row);
            lbl = getLabel("", "Order_QuantityDesciptionStyle");
            lbl.SetBinding(Label.TextProperty, binding);
            lbl.Margin = new Thickness(2, 0, 0, 0);
            gridView.Children.Add(lbl, 1, row);
        }

        /// <summary>
        /// Builds the bracket-order rows in one pass. These are price type at row 10, stop-loss
        /// type at 12, stop-loss value at 13, target type at 14 and target value at 15. Every input
        /// binds IsVisible to IsBOEnabled, so all of them hide together when bracket orders are
        /// turned off. The labels carry no such binding and stay shown.
        /// </summary>
        private void IsBOEnabledFunc(bool isVisible)
        {
            if (isVisible && !boFlag)
            {
                boFlag = true;
                Label lbl = getLabel(L10n.Localize("PRICE_TYPE"));
                gridView.Children.Add(lbl, 0, 10);
                SegmentControl segment = getSegment("LTP", "ATP");
                segment.SetBinding(IsVisibleProperty, "IsBOEnabled");
                // Turns the selected segment index into the view model's text value. Index 0 maps
                // to the first caption and any other index to the second.
                segment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                {
                    if (segmentIndex == 0)
                    {
                        viewModel.PriceType = "LTP";
                    }
                    else
                    {
                        viewModel.PriceType = "ATP";
                    }
                };
                // The view model value is also set directly after selecting segment 0. This gives
                // it a defined default whether or not setting SelectedSegment raises
                // SelectedSegmentChanged.
                segment.SelectedSegment = 0;
                viewModel.PriceType = "LTP";
                gridView.Children.Add(segment, 1, 10);

                lbl = getLabel(L10n.Localize("SL_TYPE"));
                gridView.Children.Add(lbl, 0, 12);
                // The same pattern is used for the stop-loss type. It writes SLType, which
                // defaults to Absolute.
                segment = getSegment("Absolute", "Ticks");
                segment.SetBinding(IsVisibleProperty, "IsBOEnabled");
                segment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                {
                    if (segmentIndex == 0)
                    {
                        viewModel.SLType = "Absolute";
                    }
                    else
                    {
                        viewModel.SLType = "Ticks";
                    }
                };
                segment.SelectedSegment = 0;
                viewModel.SLType = "Absolute";
                gridView.Children.Add(segment, 1, 12);

                lbl = getLabel(L10n.Localize("SL"));
                gridView.Children.Add(lbl, 0, 13);
                // The stop-loss amount is two-way bound to SLvalue. How that number is read
                // depends on the SLType just chosen.
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "SLvalue", BindingMode.TwoWay);
                txtBox.SetBinding(IsVisibleProperty, "IsBOEnabled");
                gridView.Children.Add(txtBox, 1, 13);

                lbl = getLabel(L10n.Localize("TARGET_TYPE"));
                gridView.Children.Add(lbl, 0, 14);
                // The same pattern is used for the target type. It writes TargetType, which
                // defaults to Absolute.
                segment = getSegment("Absolute", "Ticks");
                segment.SetBinding(IsVisibleProperty, "IsBOEnabled");
                segment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                {
                    if (segmentIndex == 0)
                    {
                        viewModel.TargetType = "Absolute";
                    }
                    else
                    {
                        viewModel.TargetType = "Ticks";
                    }
                };
                segment.SelectedSegment = 0;
                viewModel.TargetType = "Absolute";
                gridView.Children.Add(segment, 1, 14);

                lbl = getLabel(L10n.Localize("TARGET"));
                gridView.Children.Add(lbl, 0, 15);
                // The target amount is two-way bound to SquareOffValue.
                txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "SquareOffValue", BindingMode.TwoWay);
                txtBox.SetBinding(IsVisibleProperty, "IsBOEnabled");
                gridView.Children.Add(txtBox, 1, 15);
            }
        }

        /// <summary>
        /// In edit mode, rows 3 to 5 show read-only pairs: a localized caption, plus a value label
        /// one-way bound to the company name, the internal order number and the exchange order
        /// number.
        /// </summary>
        private void IsEditModeFunc(bool isVisible)
        {
            if (isVisible && !IsEditFlag)
            {
                IsEditFlag = true;
                Label lbl = getLabel(L10n.Localize("Company_Name"));
                gridView.Children.Add(lbl, 0, 3);
                lbl = getLabel("");
                lbl.SetBinding(Label.TextProperty, "CompanyName");
                gridView.Children.Add(lbl, 1, 3);

                lbl = getLabel(L10n.Localize("NEST_ORDER_NO"));
                gridView.Children.Add(lbl, 0, 4);
                lbl = getLabel("");
                lbl.SetBinding(Label.TextProperty, "NestOrderNo");
                gridView.Children.Add(lbl, 1, 4);

                lbl = getLabel(L10n.Localize("EXCH_ORDER_NO"));
                gridView.Children.Add(lbl, 0, 5);
                lbl = getLabel("");
                lbl.SetBinding(Label.TextProperty, "ExchangeOrderNo");
                gridView.Children.Add(lbl, 1, 5);
            }
        }

        /// <summary>
        /// When the transaction side cannot be changed, row 6 shows it as a read-only label bound
        /// to TransactionTypeStr instead of an input.
        /// </summary>
        private void IsTrnsFunc(bool isVisible)
        {
            if (isVisible && !isTrans)
            {
                isTrans = true;
                Label lbl = getLabel(L10n.Localize("TRANSACTION_TYPE"));
                gridView.Children.Add(lbl, 0, 6);
                lbl = getLabel("", "PlaceOrderLabelValue");
                lbl.SetBinding(Label.TextProperty, "TransactionTypeStr");
                gridView.Children.Add(lbl, 1, 6);
            }
        }

        /// <summary>
        /// Creates a two-choice segment control that starts on the first choice. Callers rely on
        /// index 0 being val1 and index 1 being val2.
        /// </summary>
        private SegmentControl getSegment(string val1, string val2)
        {
            SegmentControl segment = new SegmentControl();
            segment.AddSegment(val1);
            segment.AddSegment(val2);
            segment.SelectedSegment = 0;
            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
            return segment;
        }

        /// <summary>
        /// Returns a numeric-capable entry with the given keyboard, full width and a 2-unit margin.
        /// Its text comes only from the binding the caller sets.
        /// </summary>
        private BottomLineEntry getBottomLineEntry(double defaulValue, Keyboard keyboard)
        {
            BottomLineEntry bottomLineEntry = new BottomLineEntry();
            bottomLineEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            bottomLineEntry.Keyboard = keyboard;
            bottomLineEntry.Margin = new Thickness(2);
            return bottomLineEntry;
        }

        /// <summary>
        /// Makes a BaseLabel in the secondary font, centred vertically and left-aligned, with the
        /// named style from application resources. An empty text leaves Text unset, so a later
        /// binding supplies it. The optional color key sets the background, not the text colour. A
        /// null text would throw at the Length check.
        /// </summary>
        private Label getLabel(string text, string style = "Login_OptionMessageLabelStyle", string color = null)
        {
            BaseLabel priceCircuitUpPerLabel = new BaseLabel();
            if (text.Length > 0)
            {
                priceCircuitUpPerLabel.Text = text;
            }
            priceCircuitUpPerLabel.IsSecondaryFont = true;
            priceCircuitUpPerLabel.VerticalTextAlignment = TextAlignment.Center;
            priceCircuitUpPerLabel.HorizontalOptions = LayoutOptions.Start;
            priceCircuitUpPerLabel.HorizontalTextAlignment = TextAlignment.Start;
            priceCircuitUpPerLabel.Style = (Style)App.Current.Resources[style];
            if (color != null)
            {
                priceCircuitUpPerLabel.BackgroundColor = (Color)App.Current.Resources[color];
            }
            return priceCircuitUpPerLabel;
        }

        /// <summary>
        /// Handles the context menu differently by device. On a tablet it first closes the current
        /// widget. Index 0, 1 or 2 then opens a StockDetailPage for scriptModel titled with its
        /// trading symbol, and any other index selects the TradeDashboard entry in the main menu.
        /// On other devices the choice is matched by the item's text. Text that matches none of the
        /// five cases does nothing.
        /// </summary>
        async void IExpandableContextMenu.OnExpandableItemSelected(MenuOption item, int SelectedIndex, ExpandableContextMenu ExpandableContextMenu)
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                MainPage.ProTradeNavigation.CloseWidget();
                if (SelectedIndex == 0 || SelectedIndex == 1 || SelectedIndex == 2)
                {
                    StockDetailPage widget = new StockDetailPage(scriptModel);
                    widget.Title = scriptModel.TradingSymbol;
                    widget.isFromWatchlist = true;
                    MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol);
                }
                else
                {
                    MainPage mainPage = (MainPage)App.Current.MainPage;
                    mainPage.expandableListView.SelectItem("TradeDashboard");
                }
            }
            else
            {
                if (item.Text == "Detail")
                {
                    ShowStockDetail();
                }
                else if (item.Text == "Order")
                {
                    // The order and position views are opened first, and then the navigation stack
                    // is popped back to the home page.
                    MainPage.ProTradeNavigation.openOrder();
                    await MainPage.ProTradeNavigation.PopToHomePage();
                }
                else if (item.Text == "Position")
                {
                    MainPage.ProTradeNavigation.openPosition();
                    await MainPage.ProTradeNavigation.PopToHomePage();
                }
                else if (item.Text == "Depth")
                {
                    ShowStockDepth();
                }
                else if (item.Text == "Chart")
                {
                    ShowStockChart();
                }
            }
        }

        /// <summary>
        /// Opens the lazy-loading stock page on tab 0 with watchlist and alert icons. The header
        /// icons are set up before the widget opens.
        /// </summary>
        void ShowStockDetail()
        {
            StockDetailLazyLoadPage widget = new StockDetailLazyLoadPage(scriptModel, 0);
            widget.Title = "";
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            widget.AddAddToWatchlistIcon();
            widget.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol);
        }

        void ShowStockDepth()
        {
            // The same as ShowStockDetail, except it opens on tab 1. It also passes whether the
            // device is a tablet as the third OpenWidget argument.
            StockDetailLazyLoadPage widget = new StockDetailLazyLoadPage(scriptModel, 1);
            widget.Title = "";
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            widget.AddAddToWatchlistIcon();
            widget.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol, DeviceInfo.Idiom == DeviceIdiom.Tablet);
        }

        void ShowStockChart()
        {
            // Opens the lazy-loading page on tab 0, like ShowStockDetail, and passes the tablet
            // flag the same way ShowStockDepth does.
            StockDetailLazyLoadPage widget = new StockDetailLazyLoadPage(scriptModel, 0);
            widget.Title = "";
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            widget.AddAddToWatchlistIcon();
            widget.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol, DeviceInfo.Idiom == DeviceIdiom.Tablet);
        }
    }
}

/*
 * Shows scanners as a two-column grid of tiles and lets a segment control switch between the ALL,
 * DEFAULT and CUSTOM lists. The constructor seeds the default names and icons into the view model
 * and runs GetScannerCommand. After that, segment changes run GetUpdateDataCommand, and the view
 * model answers through MakeUIHandler, which rebuilds the grid on the main thread. View-model
 * handlers are attached in onAppearing and detached in onDisappearing, so callbacks reach this
 * view only while it is shown. Taps, long presses and navigation requests are passed back to
 * view-model commands or to the main page, and scannerDate appends scanners that come back from
 * the custom-scanner search widget.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using System.Linq;

namespace ProTrade
{
	public partial class ScannersView : WidgetView, StockSearchNavDelegate, GetNewScannerData, LongPressLableValueDelegate, IPopupClose
	{
		/// <summary>
		/// Taken from Application.Current.MainPage with an `as` cast, so it stays null when the
		/// main page does not implement ScannerPageDelegate.
		/// </summary>
		public ScannerPageDelegate scannersListener { get; set; }
		private List<CustomScannerModel> CustomScannerModelList = new List<CustomScannerModel>();
		/// <summary>
		/// Despite the name, this holds the tile count of the last grid built by makeUI, and
		/// scannerDate uses it to estimate a scroll offset.
		/// </summary>
		private int gridheight = 0;
		private FontIcon fontIcon;
		private StockSearchMobileMaster stockSearchMobileMaster;
		private string[] arraySegmentsList;
		private ScannersViewModel scannersViewModel;
		private bool IsNoteVisible;
		/// <summary>
		/// When true, onAppearing selects segment 0; when false (set by AddCustomClicked), it
		/// restores the view model's SegCurrentIndex.
		/// </summary>
		private bool IsSegmentVisible = true;
		/// <summary>
		/// Set by scannerDate so the next onAppearing scrolls once to the end of the grid, where
		/// the new custom tile was appended.
		/// </summary>
		private bool IsScrollView;
		/// <summary>
		/// Built in code rather than XAML; makeUI puts controlGrid inside it and adds it to
		/// mainLayout on the first build.
		/// </summary>
		private ScrollView scroll_view = new ScrollView();
		public ScannersView()
		{
			InitializeComponent();

			scannersViewModel = new ScannersViewModel();
			BindingContext = scannersViewModel;
			scannersListener = Application.Current.MainPage as ScannerPageDelegate;

			fontIcon = FontIcon.getInstance();

			fontIcon.setIcon(addScannerBtn, FontIcon.ADD);

			arraySegmentsList = new string[] { "ALL", "DEFAULT", "CUSTOM" };

			scannersSegment.setSegmentDefaultWidth(100);
			// The order of arraySegmentsList fixes the index that OnSegmentChanged hands to the
			// view model.
			scannersSegment.AddSegments(arraySegmentsList, 80);

			//Default
			scannersViewModel.DefaultScannerAry.Add("Open = High/Low");
			scannersViewModel.DefaultScannerIcon.Add(FontIcon.OPEN_HIGH_LOW);

			scannersViewModel.DefaultScannerAry.Add("Price Shockers");
			scannersViewModel.DefaultScannerIcon.Add(FontIcon.LTP_HIGH_LOW);

			scannersViewModel.DefaultScannerAry.Add("Technical Scanners");
			scannersViewModel.DefaultScannerIcon.Add(FontIcon.TECHNICAL_SCANNER);

			scannersViewModel.DefaultScannerAry.Add("Resistance & Support");
			scannersViewModel.DefaultScannerIcon.Add(FontIcon.RESISTENCE_SUPPORT);

			scannersViewModel.DefaultScannerAry.Add("Rising/Falling");
			scannersViewModel.DefaultScannerIcon.Add(FontIcon.PNL);

			// Runs only after the five default name/icon pairs are added; the two lists are
			// parallel, because makeUI reads a name and its icon at the same index.
			scannersViewModel.GetScannerCommand.Execute(null);
		}

        private void OnSegmentChanged(object senderObj, int segmentIndex)
		{
			scannersViewModel.GetUpdateDataCommand.Execute(segmentIndex);
		}

		public override void onAppearing()
		{
			base.onAppearing();
			if (DeviceInfo.Idiom == DeviceIdiom.Phone)
			{
				MainPage.MenuItems.HomeMainPageIcon();
			}

			// Each subscription here is paired with a removal in onDisappearing, so repeated
			// appearances do not stack handlers and build the grid more than once.
			scannersViewModel.MakeUIHandler += MakeUIProcess;
			scannersViewModel.ScannerListenerHandler += ScannerListenerProcess;
			scannersViewModel.ScannerPageNavigationHandler += ScannerPageNavigationProcess;

			// Attached before the selection below, so a selection that raises
			// SelectedSegmentChanged reaches OnSegmentChanged and loads data.
			scannersSegment.SelectedSegmentChanged += OnSegmentChanged;

			if (!IsSegmentVisible)
			{
				scannersSegment.SetSelectedSegment(scannersViewModel.SegCurrentIndex);
			}
			else
			{
				scannersSegment.SetSelectedSegment(0);
			}

			// The flag is cleared before scrolling, so the jump to the end happens only once per
			// added scanner.
			if (IsScrollView)
			{
				IsScrollView = false;
				scroll_view.ScrollToAsync(controlGrid, ScrollToPosition.End, true);
			}
		}

		public override void onDisappearing()
		{
			base.onDisappearing();
			scannersViewModel.ScannerPageNavigationHandler -= ScannerPageNavigationProcess;
			scannersViewModel.ScannerListenerHandler -= ScannerListenerProcess;
			scannersViewModel.MakeUIHandler -= MakeUIProcess;
			scannersSegment.SelectedSegmentChanged -= OnSegmentChanged;
		}

		/// <summary>
		/// Anything other than Default or Custom, including ALL, builds from "allScannerAry"; the
		/// work goes to the main thread because it changes UI elements.
		/// </summary>
		private void MakeUIProcess(List<string> ScannerAry, Enum type)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				if (type.Equals(ScannerType.Default))
				{
					makeUI(ScannerAry, "defaultScannerAry");
				}
				else if (type.Equals(ScannerType.Custom))
				{
					makeUI(ScannerAry, "customScannerAry");
				}
				else
				{
					makeUI(ScannerAry, "allScannerAry");
				}
			});
		}

		private void ScannerListenerProcess(ScannersDetailView scannerDetailView, List<string> defaultScannerAry, int TempIndex)
		{
			// The tapped scanner's name is looked up by TempIndex in the list the view model
			// passes, and is used as the detail page title.
			scannersListener.scannerPageNavigation(scannerDetailView, defaultScannerAry[TempIndex]);
		}

		private void ScannerPageNavigationProcess(ScannersDetailView scannerDetailView, CustomScannerModel model)
		{
			scannersListener.scannerPageNavigation(scannerDetailView, model.name);
		}

		private void makeUI(List<string> array, string arrayName)
		{
			nodata.IsVisible = false;
			// The no-data label appears only for an empty list once the view model reports
			// IsExecute.
			if (array.Count == 0 && scannersViewModel.IsExecute)
			{
				nodata.IsVisible = true;
			}
			scroll_view.ScrollToAsync(0, 0, false);

			gridheight = 0;
			// Children, rows and columns are removed from the end backwards, so the remaining
			// indices stay valid during removal.
			for (int childIndex = controlGrid.Children.Count - 1; childIndex >= 0; childIndex--)
			{
				controlGrid.Children.RemoveAt(childIndex);
			}
			var RCount = controlGrid.RowDefinitions.Count;
			for (int i = RCount - 1; i >= 0; i--)
			{
				controlGrid.RowDefinitions.RemoveAt(i);
			}
			var CColumCount = controlGrid.ColumnDefinitions.Count;
			for (int i = CColumCount - 1; i >= 0; i--)
			{
				controlGrid.ColumnDefinitions.RemoveAt(i);
			}
			// The array argument supplies only the tile count and the odd-count padding; the texts
			// and icons come from the view-model list chosen by arrayName, so those lists must be
			// at least this long.
			gridheight = array.Count;

			for (int i = 0; i < array.Count; i++)
			{
				// A new row starts at every even index, so five tiles give three rows. Row height
				// is half the grid width, which makes tiles roughly square; before the grid has
				// been laid out Width is -1, so rows get no height until a later rebuild.
				if (i % 2 == 0)
				{
					controlGrid.RowDefinitions.Add(new RowDefinition()
					{
						Height = Math.Max(controlGrid.Width, 0) / 2
					});
				}

				FontLabel icon = new FontLabel
				{
					TextColor = (Color)Application.Current.Resources["Primary"],
					FontSize = (double)UIConstants.ScannersFontSize,
					VerticalOptions = LayoutOptions.EndAndExpand,
					HorizontalOptions = LayoutOptions.Center
				};

				Label labelText = new Label
				{
					Style = (Style)Application.Current.Resources["App_SubTitleLabelStyle"],
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalOptions = LayoutOptions.Center
				};

				LongPressLabel longPressLabel = new LongPressLabel()
				{
					longPressLableListener = this,
					TextColor = Color.Transparent,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.Transparent
				};

				FontLabel fontIcon1 = new FontLabel
				{
					TextColor = (Color)Application.Current.Resources["Accent"],
					FontSize = 24,
					VerticalOptions = LayoutOptions.EndAndExpand,
					HorizontalOptions = LayoutOptions.Center
				};

				if (arrayName.Equals("allScannerAry"))
				{
					fontIcon.setIcon(icon, scannersViewModel.AllScannerIcon[i]);
					labelText.Text = scannersViewModel.AllScannerAry[i];
					// The long-press label carries the tile's index as text; for example "Price
					// Shockers" gives "1". Because IndexOf returns the first match, two scanners
					// with the same name share one index.
					longPressLabel.Text = scannersViewModel.AllScannerAry.IndexOf(labelText.Text).ToString();
					// ROUND icons mark custom scanners added through scannerDate, and they get an
					// uppercased first-letter overlay, so "momentum" shows "M".
					if (scannersViewModel.AllScannerIcon[i] == FontIcon.ROUND)
					{
						fontIcon1.Text = scannersViewModel.AllScannerAry[i][0].ToString().ToUpper();
					}
				}
				else if (arrayName.Equals("customScannerAry"))
				{
					fontIcon.setIcon(icon, scannersViewModel.CustomScannerIcon[i]);
					labelText.Text = scannersViewModel.CustomScannerAry[i];
					longPressLabel.Text = scannersViewModel.CustomScannerAry.IndexOf(labelText.Text).ToString();
					if (scannersViewModel.CustomScannerIcon[i] == FontIcon.ROUND)
					{
						fontIcon1.Text = scannersViewModel.CustomScannerAry[i][0].ToString().ToUpper();
					}
				}
				else
				{
					// Default tiles get no letter overlay.
					fontIcon.setIcon(icon, scannersViewModel.DefaultScannerIcon[i]);
					labelText.Text = scannersViewModel.DefaultScannerAry[i];
					longPressLabel.Text = scannersViewModel.DefaultScannerAry.IndexOf(labelText.Text).ToString();
				}

				StackLayout stackLayout = new StackLayout()
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = (Color)Application.Current.Resources["Accent"]
				};

				CustomTapGestureRecognizer tapGesture = new CustomTapGestureRecognizer();

				// The index is resolved from the label text when the tap happens. ALL and DEFAULT
				// tiles go to GridTappedCommand, and CUSTOM tiles go to OpenCustomScannerCommand.
				tapGesture.Tapped += (s, e) =>
				{
					int TempIndex = 0;
					if (arrayName.Equals("allScannerAry"))
					{
						TempIndex = scannersViewModel.AllScannerAry.IndexOf(labelText.Text);
						scannersViewModel.GridTappedCommand.Execute(TempIndex);
					}
					else if (arrayName.Equals("customScannerAry"))
					{
						TempIndex = scannersViewModel.CustomScannerAry.IndexOf(labelText.Text);
						scannersViewModel.OpenCustomScannerCommand.Execute(TempIndex);
					}
					else
					{
						TempIndex = scannersViewModel.DefaultScannerAry.IndexOf(labelText.Text);
						scannersViewModel.GridTappedCommand.Execute(TempIndex);
					}
				};

				AbsoluteLayout absoluteLayout = new AbsoluteLayout();
				// The icon and letter overlay use fully proportional, centred rectangles. The
				// title is a 200x50 box at the bottom centre, and the long-press overlay is 180
				// wide and half the grid width tall.
				absoluteLayout.Children.Add(icon, new Rectangle(.5, .5f, .25f, .25f), AbsoluteLayoutFlags.All);
				absoluteLayout.Children.Add(fontIcon1, new Rectangle(.505, .475f, .2f, .2f), AbsoluteLayoutFlags.All);
				absoluteLayout.Children.Add(labelText, new Rectangle(.5, 1, 200, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
				absoluteLayout.Children.Add(longPressLabel, new Rectangle(0, 1f, 180, controlGrid.Width / 2), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

				stackLayout.Children.Add(absoluteLayout);

				stackLayout.GestureRecognizers.Add(tapGesture.TapGestureRecognizer);
				// Tile i goes to column i % 2 and row i / 2, so index 3 lands in column 1, row 1.
				controlGrid.Children.Add(stackLayout, i % 2, i / 2);
			}

			// With an odd count, a blank Accent tile fills the empty right cell; five tiles put
			// the blank at column 1, row 2.
			if (array.Count % 2 == 1)
			{
				StackLayout stackLayout = new StackLayout()
				{
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Fill,
					BackgroundColor = (Color)Application.Current.Resources["Accent"]
				};

				controlGrid.Children.Add(stackLayout, 1, array.Count / 2);
			}

			scroll_view.Orientation = ScrollOrientation.Vertical;
			scroll_view.Content = (controlGrid);

			// Places the scroll view in row 1 of the main layout the first time the grid is built.
			if (!mainLayout.Children.Contains(scroll_view))
				mainLayout.Children.Add(scroll_view, 0, 1);

			CustomActivityIndicatorManager.Hide(false);
		}

		/// <summary>
		/// Pages that are not WidgetView are ignored. On phones, the page is pushed as a titled
		/// WidgetPage, with bottom padding when the device has a notch. Elsewhere it is pushed onto
		/// the current popup when isNavigateInPopup is set and a popup is open; otherwise a new
		/// popup is opened with Nav_Background header colours, and this view is the default close
		/// target.
		/// </summary>
		public async void OpenWidget(object page, string title, bool isNavigateInPopup = false, IPopupClose iPopupClose = null, bool closeOnBackgroundClicked = false)
		{
			WidgetView widgetView;
			if (page is WidgetView)
			{
				widgetView = page as WidgetView;

				if (DeviceInfo.Idiom == DeviceIdiom.Phone)
				{
					WidgetPage widgetPage = new WidgetPage(widgetView, true, true)
					{
						Title = title
					};

					if (Utility.HasNotch)
					{
						widgetPage.Padding = (OnPlatform<Thickness>)Application.Current.Resources["App_BottomPadding"];
					}

					await Navigation.PushAsync(widgetPage);
				}
				else
				{
					if (WidgetPopup.Current != null && isNavigateInPopup)
					{
						WidgetPopup.Current.Push(widgetView, title);
					}
					else
					{
						Device.BeginInvokeOnMainThread(async () =>
						{
							WidgetPopup widgetPopup = new WidgetPopup(widgetView, ModelType.MobileSearch_scanner, title, iPopupClose ?? this, closeOnBackgroundClicked);
							widgetPopup.popupView.GetTitleHeader().BackgroundColor = (Color)Application.Current.Resources["Nav_Background"];
							widgetPopup.popupView.GetSeperatorView().BackgroundColor = (Color)Application.Current.Resources["Nav_Background"];
							widgetPopup.Title = title;

							DebugInfo.Log($"{this.GetType().ToString()}__OpenWidget_3 -> {widgetView.GetType().ToString()}");

							await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(widgetPopup);
						});
					}
				}
			}
		}

		void AddCustomClicked(System.Object sender, System.EventArgs e)
		{
			// Clearing this flag makes the next onAppearing restore the segment that was shown
			// before.
			IsSegmentVisible = false;
			stockSearchMobileMaster = new StockSearchMobileMaster(true, scannersViewModel.AllScannerAry);
			// The search widget gets the full scanner list, and the view registers itself to
			// receive the new scanner through scannerDate.
			stockSearchMobileMaster.getNewScannerData = this;
			OpenWidget(stockSearchMobileMaster, "Custom Scanner");
		}

		#region StockSearchDelegate
		/// <summary>
		/// StockSearchNavDelegate members that this view implements with empty bodies.
		/// </summary>
		public void enableEntryPoint()
		{

		}
		public void sendParameter(Dictionary<string, object> paramDict, List<string> columsArray, bool isTrkd)
		{

		}
		public void stockSearchNav(object page, string name)
		{
		}

		public void openStockDetailPage(string symbol, string exchange)
		{
		}
		#endregion

		/// <summary>
		/// Callback from the custom-scanner search. It records a CustomScannerModel whose
		/// conditions come from dict["where"], so a dictionary without that key throws
		/// KeyNotFoundException. It then appends the name with a ROUND icon to both the custom and
		/// all lists, since Insert at Count appends.
		/// </summary>
		public void scannerDate(string id, Dictionary<string, object> dict, string name)
		{
			// These flags make the next onAppearing select ALL and scroll to the end.
			IsSegmentVisible = true;
			IsScrollView = true;
			scannersViewModel.Bean = new CustomScannerModel();
			scannersViewModel.Bean.id = id;
			scannersViewModel.Bean.conditions = dict["where"].ToString();
			scannersViewModel.Bean.name = name;
			scannersViewModel.CustomScannerModelProperty.Add(scannersViewModel.Bean);

			scannersViewModel.CustomScannerAry.Insert(scannersViewModel.CustomScannerAry.Count, name);
			scannersViewModel.CustomScannerIcon.Insert(scannersViewModel.CustomScannerIcon.Count, FontIcon.ROUND);

			scannersViewModel.AllScannerAry.Insert(scannersViewModel.AllScannerAry.Count, name);
			scannersViewModel.AllScannerIcon.Insert(scannersViewModel.AllScannerIcon.Count, FontIcon.ROUND);

			// The offset uses the tile count from the previous build and assumes 180 per row: 8
			// tiles give (4 - 3) * 180 = 180, and 7 tiles give (3 - 2) * 180 = 180.
			if (gridheight % 2 == 0)
			{
				scroll_view.ScrollToAsync(0, ((gridheight / 2) - 3) * 180, false);
			}
			else
			{
				scroll_view.ScrollToAsync(0, ((gridheight / 2) - 2) * 180, false);
			}
		}

		public void longPressValue(string value, string flag)
		{
			// The value is the index string held on a tile's long-press label; it is sent with the
			// flag under the keys "Value" and "Flag".
			Dictionary<string, object> passDict = new Dictionary<string, object>();
			passDict.Add("Value", value);
			passDict.Add("Flag", flag);

			scannersViewModel.LongPressValueCommand.Execute(passDict);
		}

		/// <summary>
		/// OpenWidget uses this view as the default close target, so closing such a popup does
		/// nothing here.
		/// </summary>
		public void OnPopupClose()
		{
		}
	}
}

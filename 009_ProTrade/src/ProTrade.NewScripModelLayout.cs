/*
 * Fills one watchlist row from a quote model, either by copying values once or by attaching data
 * bindings so that later model changes update the labels. It can also turn the same row into a
 * column-header row. The constructor styles the icon labels and hands every named element to the
 * base layout's properties, so base-class code can reach them. The two ScripModel setup methods
 * share one isInitialised flag: the first call attaches the bindings, and later calls only swap
 * BindingContext and rewrite the symbol and company text. removeBinding detaches those bindings,
 * clears the context and resets the flag, so the next setup call binds again.
 */
namespace ProTrade {
	using System;
	using System.Xml.Serialization;
	using ProTrade;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	public partial class NewScripModelLayout : global::ProTrade.NewScripModelBaseLayout {
		
		public ICheckBoxClicked checkBoxClicked { get; set; }
		private FontIcon fontIcon = FontIcon.getInstance ();
		/// <summary>
		/// True once SetupCell(ScripModel) or SetupTopMarketCell has attached the bindings; only
		/// removeBinding sets it back to false.
		/// </summary>
		private bool isInitialised;
		private ScripModel scriptModel;
		
		public NewScripModelLayout ()
		{
			this.InitializeComponent ();
			fontIcon.setIcon (this.checkboxOn , FontIcon.CHECKBOX_ON);
			fontIcon.setIcon (this.checkboxOff , FontIcon.CHECKBOX_OFF);
			fontIcon.setIcon (this.dragIcon , FontIcon.DRAG);
			// These resources are read once here, so a later change to them does not restyle the
			// icons. Each cast requires the key to hold a Color or an OnIdiom<double>, and the
			// OnIdiom value converts to the size for the current device idiom.
			this.checkboxOn.TextColor = (Color)Xamarin.Forms.Application.Current.Resources ["Checkbox_Color"];
			this.checkboxOn.FontSize = (OnIdiom<double>)Xamarin.Forms.Application.Current.Resources ["Cell_TitleSize"];
			this.checkboxOff.TextColor = (Color)Xamarin.Forms.Application.Current.Resources ["Checkbox_Color"];
			this.checkboxOff.FontSize = (OnIdiom<double>)Xamarin.Forms.Application.Current.Resources ["Cell_TitleSize"];
			this.dragIcon.TextColor = (Color)Xamarin.Forms.Application.Current.Resources ["Checkbox_Color"];
			this.dragIcon.FontSize = (OnIdiom<double>)Xamarin.Forms.Application.Current.Resources ["Cell_TitleSize"];
			// Each named element is handed to the matching base-class property so shared base code
			// can work on it. For TradeVolume, PerChange, Separator and FlashIcon the element
			// field has the same name as the base property, which is why those lines write through
			// base explicitly.
			this.CellLayout = this.cellLayout;
			this.MainLayoutStack = this.MainLayout;
			this.HeatMap = this.heatMap;
			this.CheckLayout = this.checkLayout;
			this.CheckboxOn = this.checkboxOn;
			this.CheckboxOff = this.checkboxOff;
			this.Firstcolumn = this.firstcolumn;
			this.SecondcolumnStack = this.secondcolumn;
			this.ThirdcolumnStack = this.thirdcolumn;
			this.Symbol = this.symbol;
			this.Exchange = this.exchange;
			this.LastTradePrice = this.lastTradePrice;
			this.Change = this.change;
			this.Company = this.company;
			base.TradeVolume = this.TradeVolume;
			base.PerChange = this.PerChange;
			base.Separator = this.Separator;
			this.DragLayout = this.dragLayout;
			this.DragIcon = this.dragIcon;
			base.FlashIcon = this.FlashIcon;
		}
		
		public override void SetSeparatorVisiblity (bool isVisible)
		{
			this.Separator.IsVisible = isVisible;
		}
		
		/// <summary>
		/// Copies the PLScripModel text values into the labels, so price, volume and change keep
		/// the values from this call unless it is called again. Only the heat map, checkbox, drag
		/// and column visibility are bound, and only those track the model.
		/// </summary>
		public override void SetupCell (PLScripModel scriptModel)
		{
			// The context is set before the null check, so a null model still replaces the
			// previous row's context but leaves the copied label texts as they were.
			BindingContext = scriptModel;
			if ( scriptModel == null )
				return;
			this.symbol.Text = scriptModel.TradingSymbol;
			// The exchange label is blanked, and the company label shows ExchangeName instead.
			this.exchange.Text = "";
			this.company.Text = scriptModel.ExchangeName;
			this.lastTradePrice.Text = scriptModel.PriceToDisplay;
			this.lastTradePrice.TextColor = scriptModel.SignalColor;
			this.TradeVolume.Text = scriptModel.VolumeToDisplay;
			// When Change converts to an empty string, NetChangeString is shown; otherwise
			// ChangeString is shown.
			if ( scriptModel.Change.ToString ().Equals ("") ) {
				this.change.Text = scriptModel.NetChangeString;
			}
			
			else {
				this.change.Text = scriptModel.ChangeString;
			}
			this.PerChange.Text = scriptModel.PerChangeString;
			this.change.TextColor = scriptModel.SignalColor;
			this.PerChange.TextColor = scriptModel.SignalColor;
			// These bindings are set on every call, and each SetBinding replaces any earlier
			// binding on the same property rather than adding a second one.
			this.heatMap.SetBinding (BoxView.BackgroundColorProperty , "HeatMapColor");
			this.checkboxOff.SetBinding (Label.IsVisibleProperty , "IsCheckedOff");
			this.checkboxOn.SetBinding (Label.IsVisibleProperty , "IsCheckedOn");
			this.dragIcon.SetBinding  (Label.IsVisibleProperty , "IsEditEnabled");
			this.dragLayout.SetBinding  (Label.IsVisibleProperty , "IsDragLayout");
			this.checkLayout.SetBinding (Label.IsVisibleProperty , "IsCheckLayout");
			this.secondcolumn.SetBinding (Label.IsVisibleProperty , "SecondColumnVisiblity");
			this.thirdcolumn.SetBinding (Label.IsVisibleProperty , "ThirdColumnVisiblity");
			
		} public override void SetupCell (ScripModel scriptModel)
		{
			// For a ScripModel, symbol and company are copied on each call, while the other labels
			// are bound and follow property changes on whichever model is the current context.
			BindingContext = scriptModel;
			if ( scriptModel == null )
				return;
			
			this.symbol.Text = scriptModel.DisplaySymbol;
			this.company.Text = scriptModel.SymbolDescription;
			// Bindings are attached only on the first call after construction or after
			// removeBinding. Later calls reuse them, and because the bindings resolve against the
			// new BindingContext, recycling the row for another model needs no rebinding.
			if ( !this.isInitialised ) {
				this.lastTradePrice.SetBinding (Label.TextColorProperty , "SignalColor");
				this.lastTradePrice.SetBinding (Label.TextProperty , "LastTradePriceString");
				this.TradeVolume.SetBinding (Label.TextProperty , "TradeVolume");
				this.change.SetBinding (Label.TextProperty , "ChangeString");
				this.change.SetBinding (Label.TextColorProperty , "SignalColor");
				this.PerChange.SetBinding (Label.TextProperty , "PercentageChangeString");
				this.PerChange.SetBinding (Label.TextColorProperty , "SignalColor");
				this.checkboxOff.SetBinding (Label.IsVisibleProperty , "IsCheckedOff");
				this.checkboxOn.SetBinding (Label.IsVisibleProperty , "IsCheckedOn");
				this.dragIcon.SetBinding (Label.IsVisibleProperty , "IsEditEnabled");
				this.dragLayout.SetBinding (Label.IsVisibleProperty , "IsDragLayout");
				this.checkLayout.SetBinding (Label.IsVisibleProperty , "IsCheckLayout");
				this.secondcolumn.SetBinding (Label.IsVisibleProperty , "SecondColumnVisiblity");
				this.thirdcolumn.SetBinding (Label.IsVisibleProperty , "ThirdColumnVisiblity");
				this.heatMap.SetBinding (BoxView.BackgroundColorProperty , "HeatMapColor");
				// Unlike the PLScripModel path, this path binds the exchange label and the flash
				// tick.
				this.exchange.SetBinding (Label.TextProperty , "ExchangeName");
				this.FlashIcon.SetBinding (Label.TextColorProperty , "FlashIconColor");
				this.FlashIcon.SetBinding (Label.TextProperty , "FlashIcon");
				this.isInitialised = true;
			}
		}
		/// <summary>
		/// Follows the same flow as SetupCell(ScripModel), but the company label gets
		/// SymbolDescriptionTopN and volume is not bound. Because the flag is shared, if
		/// SetupCell(ScripModel) ran first, this call attaches nothing new and the volume binding
		/// from that call stays in place.
		/// </summary>
		public override void SetupTopMarketCell (ScripModel scriptModel)
		{
			BindingContext = scriptModel;
			if ( scriptModel == null ) {
				return;
			}
			this.symbol.Text = scriptModel.DisplaySymbol;
			this.company.Text = scriptModel.SymbolDescriptionTopN;
			if ( !this.isInitialised ) {
				this.lastTradePrice.SetBinding (Label.TextColorProperty , "SignalColor");
				this.lastTradePrice.SetBinding (Label.TextProperty , "LastTradePriceString");
				this.change.SetBinding (Label.TextProperty , "ChangeString");
				this.change.SetBinding (Label.TextColorProperty , "SignalColor");
				this.PerChange.SetBinding (Label.TextProperty , "PercentageChangeString");
				this.PerChange.SetBinding (Label.TextColorProperty , "SignalColor");
				this.checkboxOff.SetBinding (Label.IsVisibleProperty , "IsCheckedOff");
				this.checkboxOn.SetBinding (Label.IsVisibleProperty , "IsCheckedOn");
				this.dragIcon.SetBinding (Label.IsVisibleProperty , "IsEditEnabled");
				this.dragLayout.SetBinding (Label.IsVisibleProperty , "IsDragLayout");
				this.checkLayout.SetBinding (Label.IsVisibleProperty , "IsCheckLayout");
				this.secondcolumn.SetBinding (Label.IsVisibleProperty , "SecondColumnVisiblity");
				this.thirdcolumn.SetBinding (Label.IsVisibleProperty , "ThirdColumnVisiblity");
				this.heatMap.SetBinding (BoxView.BackgroundColorProperty , "HeatMapColor");
				this.exchange.SetBinding (Label.TextProperty , "ExchangeName");
				this.FlashIcon.SetBinding (Label.TextColorProperty , "FlashIconColor");
				this.FlashIcon.SetBinding (Label.TextProperty , "FlashIcon");
				this.isInitialised = true;
			}
		}
		
		
		/// <summary>
		/// Turns the row into column titles by hiding the flash tick, heat map and company line and
		/// giving each value label a localized caption. The texts are set directly, so a binding
		/// still attached from an earlier setup could overwrite them when its context raises a
		/// change; removeBinding detaches those bindings.
		/// </summary>
		public override void setUpHeader (double layoutHeight)
		{
			secondcolumn.IsVisible = true;
			thirdcolumn.IsVisible = true;
			FlashIcon.IsVisible = false;
			heatMap.IsVisible = false;
			company.IsVisible = false;
			setLabelTextAndStye (symbol , L10n.Localize ("SYMBOl_TEXT" , "") , "PROTRADE_MEDIUM");
			setLabelTextAndStye (lastTradePrice , L10n.Localize ("LTP" , "") , "PROTRADE_MEDIUM");
			setLabelTextAndStye (TradeVolume , L10n.Localize ("VOLUME_TEXT_SMALL" , "") , "PROTRADE_SMALL");
			setLabelTextAndStye (change , L10n.Localize ("CHANGE_TEXT" , "") , "PROTRADE_MEDIUM");
			setLabelTextAndStye (PerChange , L10n.Localize ("PER_CHANGE_TEXT_SMALL" , "") , "PROTRADE_SMALL");
		}
		/// <summary>
		/// Works like setUpHeader but also hides the volume label. The company and volume captions
		/// are still written, so they appear if those labels are made visible later.
		/// </summary>
		public override void SetupTopMarketHeader (double layoutHeight)
		{
			secondcolumn.IsVisible = true;
			thirdcolumn.IsVisible = true;
			FlashIcon.IsVisible = false;
			heatMap.IsVisible = false;
			company.IsVisible = false;
			TradeVolume.IsVisible = false;
			setLabelTextAndStye (symbol , L10n.Localize ("SYMBOl_TEXT" , "") , "PROTRADE_MEDIUM");
			setLabelTextAndStye (company , L10n.Localize ("COMPANY_TEXT_SMALL" , "") , "PROTRADE_SMALL");
			setLabelTextAndStye (lastTradePrice , L10n.Localize ("LTP" , "") , "PROTRADE_MEDIUM");
			setLabelTextAndStye (TradeVolume , L10n.Localize ("VOLUME_TEXT_SMALL" , "") , "PROTRADE_SMALL");
			setLabelTextAndStye (change , L10n.Localize ("CHANGE_TEXT" , "") , "PROTRADE_MEDIUM");
			setLabelTextAndStye (PerChange , L10n.Localize ("PER_CHANGE_TEXT_SMALL" , "") , "PROTRADE_SMALL");
		}
		/// <summary>
		/// Puts the fixed caption "Exchange" in the company label with the extra-small font key.
		/// </summary>
		public override void setUpDummyCompany ()
		{
			setLabelTextAndStye (company , "Exchange" , "PROTRADE_EXTRA_SMALL");
		}
		
		/// <summary>
		/// The text is set directly, and the font size is tied to the resource key through
		/// SetDynamicResource, so it follows later changes to that resource. The colour, by
		/// contrast, is read once.
		/// </summary>
		private void setLabelTextAndStye (Label lbl , string val , string fontSize)
		{
			lbl.Text = val;
			lbl.SetDynamicResource (Label.FontSizeProperty , fontSize);
			lbl.TextColor = (Color)Xamarin.Forms.Application.Current.Resources ["Dark_Secondary_Text"];
		}
		/// <summary>
		/// Undoes the bindings made by the setup methods, clears the context and resets
		/// isInitialised, so the next SetupCell or SetupTopMarketCell call binds again from
		/// scratch.
		/// </summary>
		public override void removeBinding ()
		{
			lastTradePrice.RemoveBinding (Label.TextProperty);
			lastTradePrice.RemoveBinding (Label.TextColorProperty);
			TradeVolume.RemoveBinding (Label.TextProperty);
			PerChange.RemoveBinding (Label.TextProperty);
			PerChange.RemoveBinding (Label.TextColorProperty);
			change.RemoveBinding (Label.TextProperty);
			change.RemoveBinding (Label.TextColorProperty);
			this.checkboxOff.RemoveBinding (Label.IsVisibleProperty);
			this.checkboxOn.RemoveBinding (Label.IsVisibleProperty);
			this.dragIcon.RemoveBinding (Label.IsVisibleProperty);
			this.dragLayout.RemoveBinding (Label.IsVisibleProperty);
			this.checkLayout.RemoveBinding (Label.IsVisibleProperty);
			secondcolumn.RemoveBinding (Label.IsVisibleProperty);
			thirdcolumn.RemoveBinding (Label.IsVisibleProperty);
			exchange.RemoveBinding (Label.TextProperty);
			company.RemoveBinding (Label.TextProperty);
			FlashIcon.RemoveBinding (Label.TextProperty);
			FlashIcon.RemoveBinding (Label.TextColorProperty);
			heatMap.RemoveBinding (BoxView.BackgroundColorProperty);
			BindingContext = null;
			isInitialised = false;
		}
	}
}

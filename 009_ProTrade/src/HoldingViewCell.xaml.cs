/*
 * Fills a list cell for a holding. Whenever the binding context changes to a HoldingModel, it
 * rebinds the quantity and last-price labels with converters built from that model's
 * DecimalPrecision, then rebuilds the exchange strip. AddExchange is called from index 5 down to
 * 1, and each call prepends a label and a separator, so the strip ends up in ascending index
 * order. A context that is not a HoldingModel leaves the previous bindings and strip as they were.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class HoldingViewCell : CustomCell
	{
		public HoldingViewCell ()
		{
			InitializeComponent ();
            // Gives grid row 2 a zero star height so that row takes no space.
            CellGridView.RowDefinitions[2].Height= new GridLength(0,GridUnitType.Star);
        }
		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();
			SetupCell ();
		}
		void SetupCell()
		{            
			var model= BindingContext as HoldingModel;
			if (model != null)
			{
				// New converters are built for each model because they capture that model's
				// DecimalPrecision; the binding paths resolve against the current binding context.
				AvaQty.SetBinding(Label.TextProperty,new Binding("AvailableQty",converter: new NumberFormatConverter(model.DecimalPrecision),converterParameter:"NoDecimal"));
				TotalQty.SetBinding(Label.TextProperty,new Binding("TotalHoldingQty",converter: new NumberFormatConverter(model.DecimalPrecision),converterParameter:"NoDecimal"));
				LtpLbl.SetBinding(Label.TextProperty,new Binding("Ltp",converter: new CurrencyConverter(model.DecimalPrecision)));
                // Clearing first keeps a reused cell from piling up exchange views left from
                // earlier items.
                ExcahngeLayout.Children.Clear();
				// The order 5 down to 1 matters. With only Exch1 and Exch3 set, the strip ends as
				// Exch1, separator, Exch3, separator. The symbol label ends bound to the
				// lowest-numbered non-blank exchange, because each call overwrites that binding.
				AddExchange (model.Exch5,5,model);
				AddExchange (model.Exch4,4,model);
				AddExchange (model.Exch3,3,model);
				AddExchange (model.Exch2,2,model);
				AddExchange (model.Exch1,1,model);
			}
		}

        private  void AddExchange (string exchangeName, int index , HoldingModel model)
        {
            // Null or blank names add no views and leave the symbol binding as an earlier call set
            // it.
            if (!string.IsNullOrWhiteSpace(exchangeName))
            {
                Label exhcngLbl = new Label()
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color) Application.Current.Resources["Light_Secondary_Text"],
                    Style = (Style) Application.Current.Resources["App_NormalLabelStyle"]
               
                };
                BoxView boxView=new BoxView()
                {
                    WidthRequest = 1,
                    HeightRequest = 14,
                    Margin =new Thickness(3,0),
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color) Application.Current.Resources["Seprator"],
                };
                
                switch (index)
                {
                    case 5:               
                        NsetsymLbl.SetBinding (Label.TextProperty, "Ysxtsym");
                        exhcngLbl.SetBinding (Label.TextProperty, "Exch5");
                        break;
                    case 4:                   
                        NsetsymLbl.SetBinding (Label.TextProperty, "Csetsym");
                        exhcngLbl.SetBinding (Label.TextProperty, "Exch4");
                        break;
                    case 3:         
                        NsetsymLbl.SetBinding (Label.TextProperty, "Mcxsxcmsym");
                        exhcngLbl.SetBinding (Label.TextProperty, "Exch3");
                        break;
                    case 2:                  
                        NsetsymLbl.SetBinding (Label.TextProperty, "Bsetsym");
                        exhcngLbl.SetBinding (Label.TextProperty, "Exch2");
                        break;
                    case 1:            
                        NsetsymLbl.SetBinding (Label.TextProperty, "Nsetsym");
                        exhcngLbl.SetBinding (Label.TextProperty, "Exch1");
                        break;    
                }
                // Inserting at 0 and 1 puts this pair ahead of the pairs added by earlier calls,
                // with the separator after its label.
                ExcahngeLayout.Children.Insert (0, exhcngLbl);
                ExcahngeLayout.Children.Insert(1,boxView);
            }
        }
	}
}

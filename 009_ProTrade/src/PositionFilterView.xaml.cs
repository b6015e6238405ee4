/*
 * A popup page that lets the user choose exchange, product type and outcome filters for positions
 * and hands the choice to PositionFilterListener. The constructor creates one shared drop-down,
 * wires the three button views to this page and fills the option lists. Tapping a button opens the
 * drop-down with that button's list and marks it active. Picking an item writes its key into Fdm
 * and onto the button. Apply or Reset sends Fdm to the listener and closes the popup.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;  
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PositionFilterView : PopupPage , DropDownButtonClicked, ItemListener
    {
        
        /// <summary>
        /// Must be assigned before Apply or Reset is tapped, because OnFilterClickEvent calls it
        /// with no null check.
        /// </summary>
        public IPositionFilterDelegate  PositionFilterListener;
        private IOrderService OrderService;
        private List<String> ExchangeList= new List<string>();
        private List<String> ProductList = new List<string>();
        private List<String> OutcomeList = new List<string>();  


        private string category;
        private string category1;
        private string category2;  
        private DropDownView dropDownView;  
        private Button exchangeButton;
        private Button activeDropDownBtn; 
        private Button productButton;
        private Button OutcomeButton;
        private Button OutcomeIcon;
        private Button exchangeBtnIcon;
        private Button productIcon;

        /// <summary>
        /// Holds the current selection. The same instance is passed to the listener on every apply,
        /// so later picks change the object the listener already holds.
        /// </summary>
        private FilterDataModel Fdm = new FilterDataModel{};  
         

        public PositionFilterView()
        {
            InitializeComponent();
             
            // One DropDownView serves all three buttons. Setting its listner to this makes it call
            // itemSelected here.
            dropDownView = new DropDownView(parentLayout,true);
            this.OrderService = RestClient.Instance.GetOrderService();
            dropDownView.listner = this;
            PrepareDropDowns();
            getExchangeDetails();
            LoadProductTypes();
            LoadOutcome();


            // These defaults match the "ALL" text that PrepareDropDowns puts on each button, so
            // the model and the UI start out agreeing.
            Fdm.Exchange = "ALL";
            Fdm.ProductType = "ALL";
            Fdm.Outcome = "ALL";

           
        }

        private void getExchangeDetails(){
            // Clear plus the leading "ALL" means a repeated call rebuilds the list rather than
            // appending duplicates. The remaining entries come from the "exarr" user parameter.
            ExchangeList.Clear();
            ExchangeList.Add("ALL");
            JArray ExchangeArray = RestClient.Instance.UserParameter.GetUserParameter("exarr") as JArray;
            foreach (var ex in ExchangeArray.ToObject<List<string>>())
            {
                ExchangeList.Add(ex);
            }
        }
        private void LoadProductTypes() {

            // Follows the same pattern as the exchange list, using the "prarr" user parameter.
            ProductList.Clear();
            ProductList.Add("ALL");
            JArray productarray = (JArray)RestClient.Instance.UserParameter.GetUserParameter("prarr");
            foreach (var pr in productarray.ToObject<List<string>>())
            {
                ProductList.Add(pr);
            }
        }
        private void LoadOutcome()
        {
            // This list has no Clear, so it relies on being filled once from the constructor. It
            // ends up with four fixed entries.
            OutcomeList.Add("ALL");
            OutcomeList.Add("GAIN");
            OutcomeList.Add("LOSS");
            OutcomeList.Add("EQUAL");
        }

        public void PrepareDropDowns() 
        {
            exchangeButtonView.DropDownButtonClicked = this;
            exchangeButton = (Button)exchangeButtonView.dropButton;
            exchangeBtnIcon = (Button)exchangeButtonView.iconButton;
            exchangeButton.Text = "ALL";
            

            productButtonView.DropDownButtonClicked = this;
            productButton = (Button)productButtonView.dropButton;
            productIcon = (Button)productButtonView.iconButton;
            productButton.Text = "ALL";

            OutcomeButtonView.DropDownButtonClicked = this;
            OutcomeButton = (Button)OutcomeButtonView.dropButton;
            OutcomeIcon = (Button)OutcomeButtonView.iconButton;
            OutcomeButton.Text = "ALL";  


        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        { 
            // Last argument to showDropDown for the outcome list. It is capped at the list length.
            // With four outcomes, 4 < 3 is false, so it stays 3.
            int id =3;
            if (dropDownButtonView == exchangeButtonView)
            {
                // The list opens only when isHidden() returns true; otherwise the tap is ignored.
                if (dropDownView.isHidden())
                {
                    // If a drop-down is already open, the tap returns early and activeDropDownBtn
                    // keeps pointing at the button that opened it.
                    String[] arr = ExchangeList.ToArray();
                    dropDownView.showDropDown(exchangeButtonView, arr, null, null, 1, 4);
                    activeDropDownBtn = exchangeButton;
                }
                else  
                    return;
            }  
            else if (dropDownButtonView == productButtonView)
            {
                if (dropDownView.isHidden())
                {
                    String[] arr = ProductList.ToArray();
                    dropDownView.showDropDown(productButtonView, arr, null, null, 1, 4);
                    activeDropDownBtn = productButton;
                }
                else
                    return;
            }
            else if (dropDownButtonView == OutcomeButtonView) {


                if (dropDownView.isHidden())
                {   
                    var arr = OutcomeList.ToArray();
                    id = arr.Length < id ? arr.Length : id;
                    dropDownView.showDropDown(OutcomeButtonView, arr, null, null, 1,id);
                    activeDropDownBtn = OutcomeButton; 
                }
                else 
                    return; 
 
            }
        }
 
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {  
            // The label text is set first. Each branch below then overwrites the text with the
            // item's key and stores that key in Fdm and the matching category field.
            activeDropDownBtn.Text = dropDownDataModel.topLblString;
            if (activeDropDownBtn == exchangeButton)
            {
                this.Fdm.Exchange = this.category = dropDownDataModel.key;
                exchangeButton.Text = category;
                dropDownView.hideDropDown();
            } else if (activeDropDownBtn == productButton)
            {
                this.Fdm.ProductType = this.category1 = dropDownDataModel.key;
                productButton.Text = category1;
                dropDownView.hideDropDown();
            } else if (activeDropDownBtn == OutcomeButton)
            {
                this.Fdm.Outcome = this.category2 = dropDownDataModel.key;
                OutcomeButton.Text = category2;
                dropDownView.hideDropDown();
            }
        }
 
        void OnApplyClick(object Sender, EventArgs e)
        {

            // When all three are "ALL", this takes the reset path. The listener still receives
            // Fdm, not null.
            if (Fdm.Exchange.Equals("ALL") && Fdm.ProductType.Equals("ALL") && Fdm.Outcome.Equals("ALL"))
            {
                this.OnFilterClickEvent(null);
                return;
            }
            this.OnFilterClickEvent(Fdm);
            return; 

        }
        void OnResetClick(object Sender, EventArgs e) 
        {

            this.OnFilterClickEvent(null);

        }
        /// <summary>
        /// Null means "reset": the buttons and model go back to "ALL" before the listener call. The
        /// listener always gets Fdm, and the popup is then popped with animation.
        /// </summary>
        private async void OnFilterClickEvent(FilterDataModel fiteredData)
        {
            if (fiteredData == null)
            {
                this.exchangeButton.Text = "ALL";
                this.productButton.Text = "ALL";
                this.OutcomeButton.Text = "ALL";
                this.Fdm.Exchange = "ALL";
                this.Fdm.ProductType = "ALL";
                this.Fdm.Outcome = "ALL";
            }
            this.PositionFilterListener.OnFilterApplied(Fdm);
            await PopupNavigation.PopAsync(true);

        }
    }
}

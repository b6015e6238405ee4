/*
 * Shows one stock search result whose button adds the bound scrip through a listener, with the
 * icon showing a check whenever the listener reports the scrip as present.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class StockSearchViewCell : ViewCell
    {
        /// <summary>
        /// Must be set before any context is bound or the button is pressed, since both paths call
        /// it.
        /// </summary>
        public IStockSearchCellListener stockSearchCellListener { get; set; }
       
       
        FontIcon font = FontIcon.getInstance();
        public StockSearchViewCell()
        {
            InitializeComponent();            
            font.setIcon(addStockBtn, FontIcon.ADD);
        }
        public void AddToStock(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            ScripModel scripModel = this.BindingContext as ScripModel;
            // The listener decides the outcome and reports it back through ActionCallback.
            stockSearchCellListener.OnAddBtnClicked(scripModel, ActionCallback);
        }
        public void ActionCallback(bool IsChecked)
        {
            font.setIcon(addStockBtn, IsChecked ? FontIcon.CHECK : FontIcon.ADD);
        }
        public void enableBtns(bool value)
        {
            btnSeprator.IsVisible = value;
            addStockBtn.IsVisible = value;
        }
        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // A tap runs the same add path as the button.
            AddToStock(addStockBtn, null);
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ScripModel scripModel = this.BindingContext as ScripModel;
            // The icon is reset for each newly bound scrip.
            font.setIcon(addStockBtn, stockSearchCellListener.IsScripExist(scripModel) ? FontIcon.CHECK : FontIcon.ADD);
        }
        
    }
}

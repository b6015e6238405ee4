/*
 * Wraps the XAML chart control advanceChartView as a dashboard widget and passes symbol headers,
 * flags, load requests and orientation changes through to it. The constructor registers this
 * widget as the chart's callback interface, so back-button presses from the chart come back here
 * and force portrait mode. SetGraphHeight stores a reduced height that is handed to the chart only
 * on a portrait change. Most lifecycle hooks do nothing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvanceStockChartView : WidgetView, AdvanceChartViewInterface
    {
        private bool loadJS = true;

        private double GraphHeight;

        FontIcon icon = FontIcon.getInstance();

        public DropDownCustomView vFormContainerGIndi;

        public DropDownNoMultiselectCustomView vFormContainerGType;
        public AdvanceStockChartView()
        {
            InitializeComponent ();

            // This must come after InitializeComponent, which builds advanceChartView from the
            // XAML. It routes the chart's callbacks, such as BackBtnClicked, to this widget.
            this.advanceChartView.advanceChartViewInterface = this;
        }

        public void setSymbolName(String symbolName)
        {
            this.advanceChartView.setHeader(symbolName);
        }
        private string getCode(string symbol)
        {
            if (symbol.Equals("2882"))
                return "reliance";
            else if (symbol.Equals("2882"))
                return "tata";
            else if (symbol.Equals("2882"))
                return "nifty";
            else
                return symbol;
        }

        public void setFlag(int flag)
        {
            this.advanceChartView.flag=flag;
        }

        public void loadData(string exchangeName, string name, string pageName)
        {
            this.advanceChartView.loadData(exchangeName, name, pageName);
        }

        public override void onAdd()
        {
           
        }

        public override void onMaximize()
        {
            
        }

        public override void onMinimize()
        {
        }

        public override void onPause()
        {
           
        }

        public override void onRemove()
        {
           
        }

        public override void onResize()
        {
           
        }

        public override void onResume()
        {
           

         
        }

        public override void onLandscapeChange()
        {
            // Unlike the portrait case, no height is passed here.
            this.advanceChartView.onLandscapeChange();

            

        }

        public override void onPotraitChange()
        {
            Log.print("OnpotraitgraphHeight: " + GraphHeight.ToString());
            // If SetGraphHeight was never called, GraphHeight is still its default of 0.
            this.advanceChartView.onPotraitChange(GraphHeight);
           
            
        }

        public void SetGraphHeight(double height)
        {
            // This logs before the assignment, so graphHeight shows the previous stored value.
            Log.print("Height: " + height.ToString() +" graphHeight: " + GraphHeight.ToString());
           // Reserves 40 units of the given height. For example, 500 becomes 460, and any height
           // under 40 gives a negative value.
           GraphHeight = height-40;
            
        }

        private void graphLayoutChanged()
        {
            
        }

        public override void onAppearing()
        {
        }

        public override void onDisappearing()
        {
        }

       

        #region AdvanceChartViewInterface implementation

        public void BackBtnClicked()
        {
            // The platform-specific orientation handler is resolved through DependencyService each
            // time this runs.
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        public void OnLoadRequestFailed()
        {
            
        }

        #endregion

 
        
    }
}

/*
 * Declares a row view whose layouts, labels and icons are public settable properties that the base
 * never assigns, plus virtual hooks with empty bodies. A subclass must create the controls, store
 * them in these properties and override the hooks; callers then reach the columns through the
 * getters, which return null for any property left unset.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class NewScripModelBaseLayout : Xamarin.Forms.ContentView
    {
        public ColumnDefinition SecWidth { get; set; }
        public ColumnDefinition ThWidth { get; set; }
        public FontLabel FlashIcon { get; set; }
        public BoxView HeatMap { get; set; }
        public StackLayout CheckLayout { get; set; }
        public FontLabel CheckboxOn { get; set; }
        public FontLabel CheckboxOff { get; set; }

        /// <summary>
        /// Two parallel sets of column containers exist: these AbsoluteLayout ones and the
        /// StackLayout ones below, each with its own getter.
        /// </summary>
        public AbsoluteLayout MainLayout { get; set; }
        public StackLayout Firstcolumn { get; set; }
        public AbsoluteLayout Secondcolumn { get; set; }        
        public AbsoluteLayout Thirdcolumn { get; set; }

        public Label Symbol { get; set; }

        public Label Exchange { get; set; }
        public Label LastTradePrice { get; set; }
        public Label Change { get; set; }

        public Label Company { get; set; }

        public Label TradeVolume { get; set; }

        public Label PerChange { get; set; }

        public BoxView Separator { get; set; }

        public StackLayout DragLayout { get; set; }
        public FontLabel DragIcon { get; set; }

        public StackLayout CellLayout { get; set; }

        public AbsoluteLayout MainLayoutStack { get; set; }
        public StackLayout SecondcolumnStack { get; set; }
        public StackLayout ThirdcolumnStack { get; set; }

        /// <summary>
        /// Adds no children and sets no Content; a subclass must build the row.
        /// </summary>
        public NewScripModelBaseLayout()
        {
        }

        /// <summary>
        /// Every hook below does nothing in the base, so calling one on an instance that does not
        /// override it leaves the row unchanged.
        /// </summary>
        public virtual void removeBinding()
        {
        }

        public virtual void SetupCell(ScripModel scriptModel)
        {
        }

        public virtual void SetupCell(PLScripModel scriptModel)
        {
        }

        public virtual void SetupTopMarketCell(ScripModel scriptModel)
        {
        }

        public virtual void SetSeparatorVisiblity(bool isVisible)
        {
        }

        public virtual void setUpHeader(double layoutHeight)
        {
        }

        public virtual void SetupTopMarketHeader(double layoutHeight)
        {
        }

        public virtual void setUpDummyCompany()
        {
        }


        /// <summary>
        /// The first column has only a StackLayout form, unlike the second and third.
        /// </summary>
        public StackLayout getFirstLayout()
        {
            return Firstcolumn;
        }

        /// <summary>
        /// Returns the StackLayout variant; getSecoundLayoutAbs returns the AbsoluteLayout one.
        /// </summary>
        public StackLayout getSecoundLayout()
        {
            return SecondcolumnStack;
        }

        public StackLayout getThirdLayout()
        {
            return ThirdcolumnStack;
        }

        public Label getCompanyLayout()
        {
            return Company;
        }

        public AbsoluteLayout getSecoundLayoutAbs()
        {
            return Secondcolumn;
        }

        public AbsoluteLayout getThirdLayoutAbs()
        {
            return Thirdcolumn;
        }
    }
}

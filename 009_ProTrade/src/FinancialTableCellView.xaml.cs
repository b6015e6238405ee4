/*
 * Fills a list cell's labels from a FinTableModel whenever its binding context changes, coloring
 * the three year labels by the row name through one shared converter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinancialTableCellView : ViewCell
    {
        public FinancialTableCellView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            setUpCell();
        }

        /// <summary>
        /// Shared by every cell instance and created when the first cell receives a model.
        /// </summary>
        static FinancialTabCell converter;

        void setUpCell()
        {
            FinTableModel data = BindingContext as FinTableModel;
            // A null or non-FinTableModel context leaves the labels unchanged.
            if (data != null)
            {
                if(converter == null)
                {
                    converter = new FinancialTabCell();
                }

                insName.Text = data.name;
                yr1.Text = data.year1;
                yr2.Text = data.year2;
                yr3.Text = data.year3;
                // The color is chosen from the name alone, not the year values, and the cast
                // requires a Color result.
                object color = converter.Convert(data.name, typeof(Color), null, CultureInfo.CurrentCulture);
                yr1.TextColor = (Color)color;
                yr2.TextColor = (Color)color;
                yr3.TextColor = (Color)color;
            }
        }
    }
}

/*
 * Hands the XAML-built title and value labels and the second and third grid columns to the base
 * cell's fields, then applies theme colours and one shared label style to each pair.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity.Abstractions;

namespace ProTrade
{
    public partial class VerticalDetailCell : HSTModelBaseCell
    {

        public VerticalDetailCell() : base()
        {
            // Must run first: the named XAML elements are null until it has built the layout.
            InitializeComponent();

            this._TitleLabel = TitleLabel;
            this._ValueLabel = ValueLabel;
            // XAML suffixes start one lower, so TitleLabel1 sits in grid column 1 and fills
            // _TitleLabel2.
            this._TitleLabel2 = TitleLabel1;
            this._ValueLabel2 = ValueLabel1;
            this._TitleLabel3 = TitleLabel2;
            this._ValueLabel3 = ValueLabel2;
            this._Col2 = Col2;
            this._Col3 = Col3;

            this.SetResourecesProperties(this._TitleLabel, this._ValueLabel);
            this.SetResourecesProperties(this._TitleLabel2, this._ValueLabel2);
            this.SetResourecesProperties(this._TitleLabel3, this._ValueLabel3);
        }

        private void SetResourecesProperties(Label tlbl, Label valLbl)
        {
            // A missing resource key throws, and so does a value of the wrong type for the cast.
            tlbl.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Detail_Cell_Title_TextColor"];
            valLbl.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Detail_Cell_Value_TextColor"];
            tlbl.Style = (Style)Xamarin.Forms.Application.Current.Resources["CellDetail_LabelStyle"];
            valLbl.Style = (Style)Xamarin.Forms.Application.Current.Resources["CellDetail_LabelStyle"];
        }

    }
}

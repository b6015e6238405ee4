/*
 * A filter row that shows filter text in a label, with an AND/OR operator button and a delete
 * button, and passes taps on those buttons to a NewsFilterDelegate. The delegate must be assigned
 * before either button is tapped, because both handlers call it without a null check. The chosen
 * operator is stored in condition and shown on the operator button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsFilterView : WidgetView
	{
        public DropDownView dropDownView;
        public NewsFilterDelegate newsFilterDelegate { get; set; }
        /// <summary>
        /// Starts as "AND" to match the button text set in the constructor; insertTextInEntry
        /// updates both together.
        /// </summary>
        public string condition = "AND";

        public NewsTopicModel newsTopicModel;

        public BaseLabel entry
        {
            get { return this.notesEntry; }
        }

        public Button addOrBtn
        {
            get { return this.andOrBtn; }
        }

        public NewsFilterView(NewsTopicModel newsTopicModel)
        {
            InitializeComponent();
            this.newsTopicModel = newsTopicModel;
            // On iOS the label height is fixed at 30, and on phones the operator button is also
            // narrowed to 40.
            if (Device.OS == TargetPlatform.iOS)
            {
                this.notesEntry.HeightRequest = 30;
                if(DeviceInfo.Idiom == DeviceIdiom.Phone)
                    this.andOrBtn.WidthRequest = 40;
            }

            FontIcon fonticon = FontIcon.getInstance();
            fonticon.setIcon(this.deleteColumnBtn, FontIcon.CLOSE);
            this.andOrBtn.Text = "AND";
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
         
            double andButtonYPos = andOrBtn.Y;
            double andButtonYXos = andOrBtn.X;
            double andButtonWidth = andOrBtn.Width;
            double andButtonHeight = andOrBtn.Height;
        
            var stackLayoutXPos = this.X;
            // The button's X is relative to entryParent, so the row's X and the grid's X are
            // added. For example, 100 + 20 + 50 + 10 gives 180 in the call below.
            var gridXPos = stackLayoutXPos + this.entryParent.X;

            this.newsFilterDelegate.andOrBtnClicked(gridXPos+andButtonYXos +10, this.Y + andButtonYPos + 25, andButtonWidth, andButtonHeight, sender);
        }

        public void ChangeEditMode(Boolean isEditMode)
        {
            if (isEditMode)
            {
                this.deleteColumnBtn.IsVisible = true;
                this.andOrBtn.IsEnabled = true;
            }
            else
            {
                this.deleteColumnBtn.IsVisible = false;
                this.andOrBtn.IsEnabled = false;
            }

        }

        private void deleteColumnBtnClicked(object sender, EventArgs e)
        {
            this.newsFilterDelegate.deleteColumnPressed(sender, this.deleteColumnBtn);
        }

        public void insertTextInEntry(String text, String operatorString = null) {
            this.notesEntry.Text = text;

            // With a null operator only the text changes, and condition and the button text stay
            // as they were.
            if (operatorString != null) {
                this.condition = operatorString;
                this.addOrBtn.Text = operatorString;
            }
        }
    }
}

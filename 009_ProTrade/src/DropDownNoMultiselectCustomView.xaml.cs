/*
 * Shows a single-choice list of plain strings under a button inside a shared RelativeLayout. A tap
 * reports the chosen string to graphOptionSelected as a chart type and then removes the list. The
 * items are replaced from listItem on every showDropDown, and hidden records whether the list is out
 * of the layout.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class DropDownNoMultiselectCustomView : ContentView
    {
        public DropDownItemListener listner { get; set; }
        RelativeLayout parentLayout;
        ListView listView;
        bool hidden;
        private Button dropDownBtn;
        public GraphOptionSelected graphOptionSelected;

        public DropDownNoMultiselectCustomView(RelativeLayout parentLayout)
        {
            this.parentLayout = parentLayout;
            InitializeComponent();
            listView = listViewRefNMS;
            listView.BackgroundColor = Color.White;
            listView.SeparatorColor = Color.Black;
            hidden = true;
            listView.ItemTapped += (sender, e) =>
            {
                // The items are the raw strings from listItem, so SelectedItem casts straight to
                // string.
                var selectedGraphType = (string)((ListView)sender).SelectedItem;

                if (graphOptionSelected != null)
                {
                    graphOptionSelected.graphTypeSelected(selectedGraphType.ToString());
                }

                // The list is hidden after every tap, whether or not a listener is set.
                hideDropDown();
            };
        }

        public void showDropDown(Button dropBtn, string[] listItem)
        {
            listView.ItemsSource = listItem;
            dropDownBtn = dropBtn;
            double btnY = dropDownBtn.Y;
            double btnX = dropDownBtn.X;
            double btnWidth = dropDownBtn.Width;
            double btnHeight = dropDownBtn.Height;
            var dropDownBtnParent = (VisualElement)dropDownBtn.Parent;
            var parentY = dropDownBtnParent.Y;
            var y = btnY + dropDownBtnParent.Y;
            var x = btnX + dropDownBtnParent.X;

            parentLayout.Children.Add(listView,
                Constraint.RelativeToParent((parent) =>
                {
                    // The list starts 130 left of the button's x, which adds only the immediate
                    // parent's offset.
                    return x-130;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return y + btnHeight;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    // The width is four button widths plus 10, so a 50-wide button gives 210.
                    return (btnWidth * 4)+10;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    // The height fits the items at one button height each: a 40-high button with 3
                    // items gives 40*3+20 = 140.
                    return (btnHeight * listItem.Length) + 20;
                })
            );
            hidden = false;
        }
        public void hideDropDown()
        {
            parentLayout.Children.Remove(listView);
            hidden = true;
        }
        public bool isHidden()
        {
            return hidden;
        }
    }
}

/*
 * Shows a multi-choice list of indicator names under a button by adding its ListView to a shared
 * RelativeLayout, and toggles a check icon on each tapped row. Checked names stay in indiList
 * across hide and show, so rows built later start checked. Each tap reports the name, whether the
 * row was just checked, and the full checked list to graphOptionSelected. Call showDropDown before
 * hideDropDown, and ClearDropDownSelection to reset everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class DropDownCustomView : ContentView
    {
        public DropDownItemListener listner { get; set; }
        RelativeLayout parentLayout;
        ListView listView;
        /// <summary>
        /// Rows are built once and reused by later showDropDown calls until ClearDropDownSelection
        /// empties this collection.
        /// </summary>
        ObservableCollection<DropDownItem> tempItems = new ObservableCollection<DropDownItem>();
        List<DropDownItem> compareList = new List<DropDownItem>();
        /// <summary>
        /// Names of checked rows; unlike compareList it survives hideDropDown.
        /// </summary>
        List<string> indiList = new List<string>();
        /// <summary>
        /// True while the list is out of the layout and false after showDropDown; isHidden returns
        /// it as is.
        /// </summary>
        bool hidden;
        private Button dropDownBtn;
        public GraphOptionSelected graphOptionSelected;
        public bool ShowWhiteIcon;
        public DropDownCustomView(RelativeLayout parentLayout)
        {
            this.parentLayout = parentLayout;
            InitializeComponent();
            listView = listViewRef;
            hidden = true;
            listView.ItemTapped += (sender, e) =>
            {
                var dropDownItem = (DropDownItem)((ListView)sender).SelectedItem;
                if (sender != null)
                {
                    ((ListView)sender).SelectedItem = null;
                }
                // An empty Icon marks an unchecked row, so isHidden is true when this tap checks
                // the row.
                var isHidden = dropDownItem.Icon.Equals("");
                if (dropDownItem.Icon.Equals(""))
                {
                    dropDownItem.Icon = ShowWhiteIcon ? "check_symbol_white.png" : "check_symbol.png";
                    this.compareList.Add(dropDownItem);
                    indiList.Add(dropDownItem.Name);
                }
                else
                {
                    dropDownItem.Icon = "";
                    indiList.Remove(dropDownItem.Name);
                    this.compareList.Remove(dropDownItem);
                }
                if (this.graphOptionSelected != null)
                {
                    // Three notifications go out in turn: the name, then the name with isHidden,
                    // then the whole checked list.
                    graphOptionSelected.graphIndicatorSelected(dropDownItem.Name);
                    graphOptionSelected.graphIndicatorSelected(dropDownItem.Name, isHidden);
                    graphOptionSelected.graphIndicatorsSelected(indiList);
                }
            };
        }
        public void showDropDown(Button dropBtn, string[] listItem)
        {
            // Only the first call, or the first after ClearDropDownSelection, reads listItem; each
            // row's check comes back from indiList.
            if(tempItems.Count == 0)
            {
                foreach(var item in listItem)
                {
                    tempItems.Add(new DropDownItem()
                    {
                        Name = item,
                        Icon = indiList.Contains(item) ? (ShowWhiteIcon ? "check_symbol_white.png" : "check_symbol.png") : ""
                    });
                }
                listView.ItemsSource = tempItems;
            }
            dropDownBtn = dropBtn;
            double btnY = dropDownBtn.Y;
            double btnX = dropDownBtn.X;
            double btnWidth = dropDownBtn.Width;
            // Width example: an 80-wide button gives (80-40)*4+40 = 200, and a 60-wide button
            // gives 60*3+10 = 190.
            if (btnWidth == 80)
            {
                btnWidth -= 40;
                btnWidth = (btnWidth * 4) + 40;
            }
            else
            {
                btnWidth = (btnWidth * 3)+10;
            }
            double btnHeight = dropDownBtn.Height;
            var dropDownBtnParent = (VisualElement)dropDownBtn.Parent;
            var parentY = dropDownBtnParent.Y;
            var y = btnY + dropDownBtnParent.Y;
            var x = btnX + dropDownBtnParent.X;
            var xPlusWidth = dropDownBtn.Width + x;
            // Puts the list's right edge 10 left of the button's right edge: x 300 with a width of
            // 80 and a list width of 200 gives 380-200-10 = 170. The x and y values add only the
            // immediate parent's offset.
            var UpdatedX = xPlusWidth - btnWidth - 10;
            parentLayout.Children.Add(listView,
                Constraint.RelativeToParent((parent) => {
                    return UpdatedX;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return y + btnHeight;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return btnWidth;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    // The list height is 85 percent of the layout's height, whatever the item
                    // count.
                    return (parent.Height*0.85);
                })
            );
            hidden = false;
        }
        public void hideDropDown()
        {
            hidden = true;
            parentLayout.Children.Remove(listView);
            // Clears compareList but keeps indiList, so the checks reappear on the next show.
            clearData();
        }
        public bool isHidden()
        {
            return hidden;
        }
        public void clearData()
        {
            compareList.Clear();
        }

        public void ClearDropDownSelection()
        {
            indiList.Clear();
            compareList.Clear();
            // With ItemsSource reset and tempItems emptied, the next showDropDown rebuilds the
            // rows from its listItem with no checks.
            listView.ItemsSource = null;
            tempItems.Clear();
        }
    }
}

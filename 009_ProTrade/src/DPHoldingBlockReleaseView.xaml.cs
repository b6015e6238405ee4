/*
 * Presents a block or release form for one DP holding, where the user picks a segment and sees the
 * quantity for that segment. The constructor reads the status string to choose between block and
 * release, sets up the view model and the segment drop-down, and fills the quantity labels. For
 * release, SetReleaseValues first caps the per-segment quantities on the holding model.
 * itemSelected then reads those capped values each time a segment is picked.
 */
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DPHoldingBlockReleaseView : WidgetView, DropDownButtonClicked, ItemListener
    {
        Button DPHoldingdropdownButton,DPHoldingdropdownIcon;
        Button activeDropDownBtn;
        /// <summary>
        /// Has three entries (CASH, FO, CUR), or four when MTF is included; it is sized from
        /// segmentCount.
        /// </summary>
        String[] segmentList;
        /// <summary>
        /// Holds the status string from the constructor; itemSelected compares it with "Release
        /// DPHolding" to decide whether a segment change should reload FreeQty.
        /// </summary>
        String actionSelected;
        int segmentCount;
        DropDownView dropDownView;
        DPHoldingBlockReleaseViewModel viewModel;
        /// <summary>
        /// The holding model passed to the constructor. SetReleaseValues writes its capped
        /// quantities here, and itemSelected reads them back for each segment.
        /// </summary>
        DPHoldingModel tempDataModel ;

        public DPHoldingBlockReleaseView(string status,DPHoldingModel dpHoldingModel, bool isMtf)
        {
            InitializeComponent();

            // The MTF segment is offered only when isMtf is true, which adds a fourth slot to
            // segmentList.
            if(isMtf)
            {
                segmentCount = 4;
            }
            else
            {
                segmentCount = 3;
            }

            actionSelected = status;
            dropDownView = new DropDownView(relView, true);
            dropDownView.listner = this;
            viewModel = new DPHoldingBlockReleaseViewModel(status);
            tempDataModel = dpHoldingModel;
            // Must run after tempDataModel is assigned, because SetReleaseValues reads it. It must
            // also run before FreeQty is set below, so the initial CASH quantity is the capped
            // one.
            if (status.Equals("Release DPHolding"))
            {
                SetReleaseValues();
            }
            BindingContext  = viewModel;
            segmentList = new String[segmentCount]; 
            segmentTypeDropdown.DropDownButtonClicked = this;
            DPHoldingdropdownButton = segmentTypeDropdown.dropButton;
            segmentList[0] = "CASH";
            segmentList[1] = "FO";
            segmentList[2] = "CUR";
            if (isMtf)
            {
                segmentList[3] = "MTF";
            }
            viewModel.Segmentname = segmentList[0];
            DPHoldingdropdownButton = segmentTypeDropdown.dropButton;
            DPHoldingdropdownButton.Text = segmentList[0];
            DPHoldingdropdownIcon = segmentTypeDropdown.iconButton;

            DPHoldingdropdownButton.SetBinding(VisualElement.IsEnabledProperty, "IsProdcutChangeEnabled");
            DPHoldingdropdownIcon.SetBinding(VisualElement.IsEnabledProperty, "IsProdcutChangeEnabled");


            viewModel.Isin = dpHoldingModel.Isin;
            viewModel.DPid = dpHoldingModel.dpId;
            viewModel.SymbolText = dpHoldingModel.SymbolName;
            // Block uses the parsed HoldingFreeQty. Any other status uses CashDPQty when it is
            // present and non-zero, otherwise 0. This matches CASH, the segment selected by
            // default.
            viewModel.FreeQty = status == "Block DPHolding" ? Utility.ParseInt(dpHoldingModel.HoldingFreeQty) : ((dpHoldingModel.CashDPQty.HasValue && dpHoldingModel.CashDPQty != 0)? dpHoldingModel.CashDPQty : 0);
            if (status.Equals("Block DPHolding"))
            {
                FreeLabel.Text = L10n.Localize("AVAILABLE_QTY", "");
                viewModel.TotalQty = dpHoldingModel.TotalQty.ToString();
                // Auto height shows the total-quantity row for block; the release branch sets
                // height 0 to hide it.
                TotalRow.Height = new GridLength(0, GridUnitType.Auto);
                QtyLabel.Text = L10n.Localize("TO_BE_BLOCKED", "");
            }
            else
            {
                TotalRow.Height = (GridLength)0 ;
                FreeLabel.Text = L10n.Localize("BLOCKED_QTY", "");
                QtyLabel.Text = L10n.Localize("TO_BE_RELEASED", "");
            }
        }

        /// <summary>
        /// Runs the view model's segment command before FreeQty is changed. For block, FreeQty
        /// keeps its first value whatever segment is chosen.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            viewModel.Segmentname = dropDownDataModel.topLblString;
            viewModel.OnSegmentSelectCommand.Execute(this);
            DPHoldingdropdownButton.Text = dropDownDataModel.topLblString;
            if (actionSelected=="Release DPHolding")
            {
                if (dropDownDataModel.topLblString.ToString() == "CASH")
                {
                    viewModel.FreeQty = tempDataModel.CashDPQty.HasValue ? tempDataModel.CashDPQty : 0;
                }
                else if (dropDownDataModel.topLblString.ToString() == "FO")
                {
                    viewModel.FreeQty = tempDataModel.FoDPQty.HasValue ? tempDataModel.FoDPQty : 0;
                }
                else if (dropDownDataModel.topLblString.ToString() == "CUR")
                {
                    viewModel.FreeQty = tempDataModel.CurrDPQty.HasValue ? tempDataModel.CurrDPQty : 0;
                }
                else if (dropDownDataModel.topLblString.ToString() == "MTF")
                {
                    viewModel.FreeQty = tempDataModel.MTFDPQty.HasValue ? tempDataModel.MTFDPQty: 0;
                }
                else
                {
                    viewModel.FreeQty = Utility.ParseInt(tempDataModel.HoldingBlockQty);
                }
            }
            dropDownView.hideDropDown();
        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {

            // segmentList is set in the constructor, so this check passes once construction has
            // finished.
            if (segmentList != null)
            {
                dropDownView.showDropDown(segmentTypeDropdown, segmentList,scrollview, null, 1, 4);
                // Records which button opened the drop-down.
                activeDropDownBtn = DPHoldingdropdownButton;
            }
        }

        void SetReleaseValues()
        {
            // If the map is missing or has no entry for this ISIN, the else branch sets cash, FO
            // and currency quantities to 0. MTFDPQty is not changed on either path. For example, a
            // map cashQty of 50 against a CashDPQty of 80 leaves 50.
            if (tempDataModel.HoldingISINMAP != null && tempDataModel.HoldingISINMAP.ContainsKey(tempDataModel.Isin))
            {
                JObject holdingMapObj = tempDataModel.HoldingISINMAP[tempDataModel.Isin];

                // Keeps, per segment, the smaller of the ISIN map's quantity (cashQty, foQty,
                // curQty) and the model's own blocked quantity, so release never offers more than
                // both sources allow.
                tempDataModel.CashDPQty = Utility.ParseInt(((holdingMapObj["cashQty"])).ToString()) < tempDataModel.CashDPQty ? Utility.ParseInt(((holdingMapObj["cashQty"])).ToString()) : tempDataModel.CashDPQty;
                tempDataModel.FoDPQty = Utility.ParseInt(((holdingMapObj["foQty"])).ToString()) < tempDataModel.FoDPQty ? Utility.ParseInt(((holdingMapObj["foQty"])).ToString()) : tempDataModel.FoDPQty;
                tempDataModel.CurrDPQty = Utility.ParseInt(((holdingMapObj["curQty"])).ToString()) < tempDataModel.CurrDPQty ? Utility.ParseInt(((holdingMapObj["curQty"])).ToString()) : tempDataModel.CurrDPQty;
            }
            else
            {
                tempDataModel.CashDPQty = 0;
                tempDataModel.CurrDPQty = 0;
                tempDataModel.FoDPQty = 0;
            }
        }
	}
}

/*
 * Holds one depository holding row: identifiers, block and free quantities as strings, per-segment
 * quantities as nullable integers, and view flags. IsSelected and the three quantity-column
 * visibility flags raise change notifications, so rows already on screen update when the view
 * model switches modes; the other properties do not notify.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using static ProTrade.Constants;
namespace ProTrade
{
    public class DPHoldingModel : ExpandableModel
    {
        public DPHoldingModel()
        {
        }

		public string dpId { get; set; }
		public string SymbolName { get; set; }
		public string HoldingFreeQty { get; set; }
        public string Isin { get; set; }

        public string MerchantRefNumber { get; set; }
        public string SecondsSinceBOE { get; set; }
        public string Usecs { get; set; }
        public string HoldingBlockQty { get; set; }
        public string Segment { get; set; }
        /// <summary>
        /// The nullable integers let a quantity be absent rather than zero.
        /// </summary>
        public int? CashDPQty { get; set; }
        public int? FoDPQty { get; set; }
        public int? CurrDPQty { get; set; }
        public int? MTFDPQty { get; set; }
        public int? AvailableCash { get; set; }
        public int? AvailableFo { get; set; }
        public int? AvailableCurr { get; set; }
        public Dictionary<string, JObject> HoldingISINMAP;
        public bool IsMtfVisible { get; set; }
        private bool isSelected;
        /// <summary>
        /// Notifying here lets a selection made in the list update the row's own bound controls.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// These private auto-properties only store values; the public wrappers below add the
        /// OnPropertyChanged call that UpdateUI depends on when it changes modes.
        /// </summary>
        private bool isAvailableQtyVisible { get; set; }
        private bool isTotalQtyVisible { get; set; }
        private bool isHoldingFreeQtyVisible { get; set; }

        public bool IsAvailableQtyVisible
        {
            get
            {
                return isAvailableQtyVisible;
            }
            set
            {
                isAvailableQtyVisible = value;
                OnPropertyChanged("IsAvailableQtyVisible");
            }
        }
        public bool IsTotalQtyVisible
        {
            get
            {
                return isTotalQtyVisible;
            }
            set
            {
                isTotalQtyVisible = value;
                OnPropertyChanged("IsTotalQtyVisible");
            }
        }
        public bool IsHoldingFreeQtyVisible
        {
            get
            {
                return isHoldingFreeQtyVisible;
            }
            set
            {
                isHoldingFreeQtyVisible = value;
                OnPropertyChanged("IsHoldingFreeQtyVisible");
            }
        }

        public int? TotalQty { get; set; }
        public int? AvailableQty { get; set; }

    }
}

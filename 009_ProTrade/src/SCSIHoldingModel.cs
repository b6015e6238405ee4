/*
 * Holds one holding's row data, with quantities, price and valuation kept as strings for display.
 */
namespace ProTrade
{
	public class SCSIHoldingModel : ExpandableModel
	{

		public string Symbol { get; set; }
		public string AllocatedQTY { get; set; }
		public string BenificiaryQTY { get; set; }
		public string ObligationQTY { get; set; }
		public string TotalQTY { get; set; }
		public string UsedQTY { get; set; }
		public string AVLQTY { get; set; }
		public string AVLQTYDisplay { get; set; }
		public string CMP { get; set; }
		public string Valuation { get; set; }
		public string Haircut { get; set; }
		public HoldingModel HoldingModel { get; set; }
		/// <summary>
		/// Selects the detail layout: "CASHANDMTF" or "CURORFO".
		/// </summary>
		public string SegmentType { get; set; }


	}
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IDPHoldingsService
    {
        void GetDPHoldings(string dpId, bool IsSelectedReleaseHolding, List<string> exhangeList, Action<int, string, string, ObservableCollection<DPHoldingModel>> responseCallback);
        void BlockDPHoldings(String dpId, String Segment, String blockQty, String isin, Action<int, string> responseCallback);
        void ReleaseDPHoldings(String dpId, String Segment, String freeQty, string isin, Action<int, string> responseCallback);
        void BlockOfflineDPHoldings(String dpId, String blockQty, Action<int, string> responseCallback);
        void ReleaseOfflineDPHoldings(String dpId, String freeQty, Action<int, string> responseCallback);
    }
}

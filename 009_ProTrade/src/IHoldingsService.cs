using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IHoldingsService
    {
        void GetAllHoldings(Action<Holdings, int, string> responseCallback);
        void StartHoldingsUpdate();
        void StopHoldingsUpdate();
        void GetHoldingVisualisationData(Action<ObservableCollection<PieChartData>, Holdings, int, string> responseCallback);
        void GetSCSIHoldings(string segmentType, Action<int, ObservableCollection<SCSIHoldingModel>> responseCallback);
        void SqureOfCollateral(Action<JObject, int, string> responseCallback);
    }
}

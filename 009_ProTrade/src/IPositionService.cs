using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IPositionService
    {
        void GetAllPositions(Utility.PositionType type, FilterDataModel PositionFilters, Action<System.Collections.ObjectModel.ObservableCollection<PositionModel>, int, string> responseCallback);
        void StartPositionsUpdate();
        void StopPositionsUpdate();
    }
}

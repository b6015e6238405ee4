using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public interface IResearchService
    {
        void GetResearchDetails(Action<Dictionary<string, ObservableCollection<ResearchModel>>, int, string> responseCallback);
    }
}

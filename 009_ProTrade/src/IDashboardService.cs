using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IDashboardService
    {
        void GetDashboardNewsAndRecommandation(Action<ObservableCollection<NewsRecommendationModel>, JArray, int, string> responseCallback);
    }
}

using System.Collections.Generic;
using System;

namespace ProTrade
{
    public interface IAdminUtilService
    {
        void UnderMaintenance(Action<Dictionary<string, string>, string> responseCallback);
        void IsUnderMaintenance(string Activity, string FromSegmentType, string TargetSegmentType, Action<Dictionary<string, string>, int, string> responseCallback);
    }
}

using System;

namespace ProTrade
{
    public interface ILimitService
    {
        void GetAllLimits(Utility.LimitType limitType, Action<LimitModel, int, string> responseCallback);
    }
}

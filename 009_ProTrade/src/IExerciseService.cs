using System;

namespace ProTrade
{
    public interface IExerciseService
    {
        void PlaceExerciseOrder(string exchange, string transactionType, string tradingSymbol, string exerciseType, int quantity, string demat, Action<string, int, string> responseCallback);
        void ModifyExerciseOrder(string exchange, string tradingSymbol, string exerciseOrderNumber, int quantity, Action<string, int, string> responseCallback);
        void CancelExerciseOrder(string exerciseOrderNumber, Action<string, int, string> responseCallback);
    }
}

using System;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Exercise and delivery requests on open derivative positions; each callback gets the
    /// server's result text (the exercise order number when placed).
    /// </summary>
    public class ExerciseRest : IExerciseService
    {
        public void PlaceExerciseOrder(string exchange, string transactionType, string tradingSymbol, string exerciseType, int quantity, string demat, Action<string, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add(Keys.Exchange, exchange);
            request.Add(Keys.Transtype, transactionType);
            request.Add(Keys.Tsym, tradingSymbol);
            request.Add("ExType", exerciseType);
            request.Add(Keys.Qty, quantity);
            request.Add("Demat", demat);
            Send(ServerUrl.PlaceExerciseOrder, request, responseCallback);
        }

        public void ModifyExerciseOrder(string exchange, string tradingSymbol, string exerciseOrderNumber, int quantity, Action<string, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add(Keys.Exchange, exchange);
            request.Add(Keys.Tsym, tradingSymbol);
            request.Add("ExOrdNo", exerciseOrderNumber);
            request.Add(Keys.Qty, quantity);
            Send(ServerUrl.ModifyExerciseOrder, request, responseCallback);
        }

        public void CancelExerciseOrder(string exerciseOrderNumber, Action<string, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add("ExOrdNo", exerciseOrderNumber);
            Send(ServerUrl.CancelExerciseOrder, request, responseCallback);
        }

        private static void Send(string url, JObject request, Action<string, int, string> responseCallback)
        {
            NetworkManager.GetData(url, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                responseCallback(data?["Result"]?.ToString(), code, message);
            });
        }
    }
}

/*
 * Sends a JSON payload through SebiRegistr and hands the untyped result to the callback.
 */
using Newtonsoft.Json.Linq;
using System;


namespace ProTrade
{
    public interface IInformationService
    {

        void SebiRegistr(JObject sendJson, Action<object> responseCallback);


    }



}

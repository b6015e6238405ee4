/*
 * Third-party login and question-answer calls; both hand an untyped object to their callback, so
 * handlers must cast it.
 */
using System;

namespace ProTrade
{
    //interfaz que contiene los metodos para conectarse a servicios de terceros
    public interface IThirdPartyService
    {
        void DoThirdPartyLogin(string loginID, string password, Action<object> responseCallback);
        void DoThirdPartyQuestion(int queid, string answer, string platform, Action<object> responseCallback);
    }
}

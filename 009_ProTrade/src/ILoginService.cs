using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface ILoginService
    {
        void LoginMode(JObject jsonObj, Action<object> responseCallback);
        void UnblockFlag(JObject jsonObj, Action<object> responseCallback);
        void PasswordAuthentication(JObject jsonObj, Action<object> responseCallback);
        void QuestionAuthentication(JObject jsonObj, Action<object> responseCallback);
        void DisplayQuestions(JObject jsonObj, Action<object> responseCallback);
        void SaveAnswers(JObject jsonObj, Action<object> responseCallback);
        void ForgotPassword(JObject jsonObj, Action<object> responseCallback);
        void UnblockUser(JObject jsonObj, Action<object> responseCallback);
        void DefaultLogin(JObject jsonObj, Action<object> responseCallback);
        void ChangePassword(JObject jsonObj, Action<object> responseCallback);
        void GetLotWeight(JObject jsonObj, Action<object> responseCallback);
        void GetSEBI(Action<object> responseCallback);
        void FCMRegistration(JObject jsonObj, Action<object> responseCallback);
        void OpenAnAccount(JObject UserDetailDict, Action<object> responseCallback);
        void GetDeviceIMEI(JObject jsonObj, Action<object> responseCallback);
        void ForgotUsername(string mode, string pan, string emailorcell, Action<object> responseCallback);
        void AccountType(Action<ObservableCollection<LoginAccountModel>, int, string> responseCallback);
        void Logout(JObject jsonObj, Action<object> responseCallback);
    }
}

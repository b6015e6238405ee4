/*
 * Fetches inbox messages for a date range from the admin server and turns the JSON reply into
 * display-ready MailBoxModel items. MailBoxRequest builds a JSON body from the range and the
 * logged-in user and account ids, then posts it. The network callback passes the reply to
 * MailBoxResponse. That method checks it, parses it and ends by invoking the caller's callback
 * once with the list (or null), a status and a message.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace DalvoVio
{
	public class MailBoxRest : IMailBoxService
	{
		public MailBoxRest()
		{
		}

		public void MailBoxRequest(string startDate, string endDate, Action<ObservableCollection<MailBoxModel>, Int32, String> responseCallback)
		{
			JObject MailDict = new JObject();
			MailDict.Add("msgType", "My Inbox");
			MailDict.Add("start_date", startDate);
			MailDict.Add("end_date", endDate);
			MailDict.Add("userid", RestClient.Instance.LoginParameter.getUserId());
            MailDict.Add("accountid", RestClient.Instance.UserParameter.getAccountId());

			// The reply arrives later through the lambda, and nothing is returned here.
			NetworkManager.PostDalvovioPlusAdminData(ServerUrl.MailUrl, MailDict.ToString(), true, obj => { MailBoxResponse((object)obj, responseCallback); });

		}

		public void MailBoxResponse(object data, Action<ObservableCollection<MailBoxModel>, Int32, String> responseCallback)
		{
			// Stays null unless the outer status is 1 and the nested code is 200, so callers
			// receive null on every failure path.
			ObservableCollection<MailBoxModel> dataObject = null;
			var respMsg = (JObject)data;
			string message = respMsg["error_message"].ToString();
			// Success needs two levels to pass: the outer status must be 1 and the nested
			// data.code must be 200.
			int response = Convert.ToInt32(respMsg["status"].ToString());
			JArray Data = null;
			if (response == 1)
			{
                var respData = (JObject)respMsg["data"];
                var code = Utility.ParseInt(respData["code"].ToString()).Value;
                if (code == 200)
                {
                    dataObject = new ObservableCollection<MailBoxModel>();
                    Data = (JArray)respData["data"];

                    foreach (JObject jsonData in Data)
                    {
                        MailBoxModel mailBox = new MailBoxModel();
                        mailBox.Message = jsonData["message"].ToString();                    
                        var date = jsonData["updatedAt"].ToString();                      
                        // ParseExact needs milliseconds and a zone designator (K); a value in any
                        // other shape throws FormatException. The parsed offset is applied, so
                        // dateTime is in local time.
                        var dateTime = DateTime.ParseExact(date, "yyyy-MM-dd HH:mm:ss.fff K", System.Globalization.CultureInfo.InvariantCulture);
                        mailBox.Date = Utility.FormatDateTime(dateTime.ToString("yyyy-MM-dd"),Utility.DateType.PORTFOLIODATE);
                        // 12-hour clock with the AM/PM designator, so 14:05 becomes "02:05 PM".
                        mailBox.Time = dateTime.ToString("hh:mm tt");
                        
                        dataObject.Add(mailBox);
                    }
                    
                  // The view model treats exactly "OK" as success, so this overwrites the server's
                  // error_message.
                  message = "OK";
                }
                else
                {
                    // A nested code other than 200 is reported as -1 with a localized generic
                    // error text.
                    response = -1;
                    message = L10n.Localize("ErrorMessage", "");
                }
            
		}
        else
        {
            // Outer status not 1: the server's error_message is kept, but the status is reported
            // as -1.
            response = -1;
        }

            responseCallback.Invoke(dataObject,response, message);
	}
}
}

/*
 * Fetches Indian market quotes from the third-party feed and turns them into IndianMarketModel
 * lists for the screens. GetIndianMarketData requests government securities, India government
 * securities and macro indicators together, and Response parses all three. GetIndianEquitiesData
 * requests equities separately, and EquitiesResponse parses them into their own list. Both Get
 * methods answer at once with code -1 when the network layer reports no connection; otherwise the
 * parser calls the callback with the lists, a code and a message. Every list is created once and
 * reused, and cleared before each refill.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public class TRKDIMImplementation : IIndianMarketService
    {
        /// <summary>
        /// Four collections held for the life of the instance: Response fills three of them
        /// together, and only EquitiesResponse fills the equities list.
        /// </summary>
        ObservableCollection<IndianMarketModel> IndianGovtSecurityListData;
        ObservableCollection<IndianMarketModel> GovtSecurityListData;
        ObservableCollection<IndianMarketModel> MacroIndicatorsListData;
        ObservableCollection<IndianMarketModel> IndiaEquitiesListData;

        public TRKDIMImplementation()
        {
            IndianGovtSecurityListData = new ObservableCollection<IndianMarketModel>();
            GovtSecurityListData = new ObservableCollection<IndianMarketModel>();
            MacroIndicatorsListData = new ObservableCollection<IndianMarketModel>();
            IndiaEquitiesListData = new ObservableCollection<IndianMarketModel>();
        }

        public void GetIndianMarketData(Action<ObservableCollection<IndianMarketModel>, ObservableCollection<IndianMarketModel>, ObservableCollection<IndianMarketModel>, int, string> responseCallBack)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            // Request and parsing are split: the lambda forwards the reply to Response, while the
            // returned status is checked straight after the call for the no-network case.
            var response = NetworkManager.GetDataThirdParty(ServerUrl.GET_INDIAN_MARKET_DATA, param, (object o) =>
            {
                Response(o, responseCallBack);
            },false);
            if (response == RequestStatus.NoNetwork)
            {
                responseCallBack(GovtSecurityListData, IndianGovtSecurityListData, MacroIndicatorsListData, -1, "Network not available");
            }
        }

        void Response(object obj, Action<ObservableCollection<IndianMarketModel>, ObservableCollection<IndianMarketModel>, ObservableCollection<IndianMarketModel>, int, string> responseCallBack)
        {
            JObject response = (JObject)obj;
            string strMessage = response["status"].ToString();
            if (strMessage.Equals("SUCCESS"))
            {
                // Kept for the else branch, where it becomes the result code; int.Parse needs the
                // code to be numeric.
                string strCode = response["code"].ToString();
                if(response["data"] != null)
                {
                    // All three lists are cleared whenever data is present, before any array is
                    // read, so each such reply fully replaces the previous rows.
                    GovtSecurityListData.Clear();
                    IndianGovtSecurityListData.Clear();
                    MacroIndicatorsListData.Clear();

                    // When data is present, all three arrays must be present too, because a
                    // missing one is null and its Count throws in the loop below.
                    JArray GovData = (JArray)response["data"]["GovtSecurities"];
                    JArray IndiaGovData = (JArray)response["data"]["IndiaGovtSecurities"];
                    JArray IndiaMacroData = (JArray)response["data"]["IndiaMacroIndicators"];

                    for (int i = 0; i < GovData.Count; i++)
                    {
                        IndianMarketModel indianMarketModel = new IndianMarketModel();
                        indianMarketModel.Name = (string)GovData[i]["name"];
                        // Date and time are joined with a space, and a missing part adds nothing,
                        // so a row with only a date yields that date followed by a trailing space.
                        indianMarketModel.date = (string)GovData[i]["date"] + " " + (string)GovData[i]["time"];
                        indianMarketModel.last_price =(double?) GovData[i]["last_price"];
                        // The feed marks a missing change with "-", which becomes null so the
                        // screen can tell it apart from a real 0. Any other value is converted to
                        // double?, so "0.25" gives 0.25.
                        indianMarketModel.netchange = (string)GovData[i]["net_change"] == "-" ?
                                                        null : (double?)GovData[i]["net_change"];
                        GovtSecurityListData.Add(indianMarketModel);
                    }

                    for (int i = 0; i < IndiaGovData.Count; i++)
                    {
                        IndianMarketModel indianMarketModel = new IndianMarketModel();
                        indianMarketModel.Name = (string)IndiaGovData[i]["name"];
                        indianMarketModel.date = (string)IndiaGovData[i]["date"] + " " + (string)IndiaGovData[i]["time"];
                        indianMarketModel.last_price = (double?)IndiaGovData[i]["last_price"];
                        indianMarketModel.netchange = (string)IndiaGovData[i]["net_change"] == "-" ?
                                                        null : (double?)IndiaGovData[i]["net_change"];
                        IndianGovtSecurityListData.Add(indianMarketModel);
                    }

                    for (int i = 0; i < IndiaMacroData.Count; i++)
                    {
                        IndianMarketModel indianMarketModel = new IndianMarketModel();
                        indianMarketModel.Name = (string)IndiaMacroData[i]["name"];
                        indianMarketModel.date = (string)IndiaMacroData[i]["date"] + " " + (string)IndiaMacroData[i]["time"];
                        indianMarketModel.last_price = (double?)IndiaMacroData[i]["last_price"];
                        indianMarketModel.netchange = (string)IndiaMacroData[i]["net_change"] == "-" ?
                                                        null : (double?)IndiaMacroData[i]["net_change"];
                       
                        MacroIndicatorsListData.Add(indianMarketModel);
                    }
                  
                    // The callback receives GovtSecurityListData first and
                    // IndianGovtSecurityListData second, with code 1.
                    responseCallBack(GovtSecurityListData, IndianGovtSecurityListData, MacroIndicatorsListData, 1, "SUCCESS");
                }
                else
                    responseCallBack(GovtSecurityListData, IndianGovtSecurityListData, MacroIndicatorsListData, int.Parse(strCode), response["message"].ToString());
            }
            else
                responseCallBack(GovtSecurityListData, IndianGovtSecurityListData, MacroIndicatorsListData, -1, response["message"] != null ? response["message"].ToString() : strMessage);
        }

        /// <summary>
        /// There are no parameters to send, so an empty dictionary is passed.
        /// </summary>
        public void GetIndianEquitiesData(Action<ObservableCollection<IndianMarketModel>, int, string> responseCallBack)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            var response = NetworkManager.GetDataThirdParty(ServerUrl.GET_INDIAN_EQUITIES_DATA, param, (object o) =>
            {
                EquitiesResponse(o, responseCallBack);
            }, false);
            if (response == RequestStatus.NoNetwork)
            {
                responseCallBack(IndiaEquitiesListData, -1, "Network not available.");
            }
        }

        void EquitiesResponse(object obj, Action<ObservableCollection<IndianMarketModel>, int, string> responseCallBack)
        {

            JObject response = (JObject)obj;
            string strMessage = response["status"].ToString();
            if (strMessage.Equals("SUCCESS"))
            {
                 string strCode = response["code"].ToString();
                // An empty data array skips the clear and reports the server's code and message
                // along with the previous equities rows. A missing data array casts to null, and
                // its Count throws.
                var data = (JArray)response["data"];
                if (data.Count > 0)
                {
                    IndiaEquitiesListData.Clear();
                    int count = ((JArray)response["data"]).Count;
                    for (int i = 0; i < count; i++)
                    {
                        JObject IndexdiaData = (JObject)response["data"][i];
                        IndianMarketModel IndianMarketmodel = new IndianMarketModel();
                        IndianMarketmodel.Name = (string)IndexdiaData["name"];
                        IndianMarketmodel.date = (string)IndexdiaData["date"] + " " + (string)IndexdiaData["time"];
                        IndianMarketmodel.last_price = (double?)IndexdiaData["last_price"];
                        // Unlike Response, this treats an empty or missing net change as no value
                        // rather than checking for "-"; any other value is converted to double?.
                        IndianMarketmodel.netchange = string.IsNullOrEmpty((string)IndexdiaData["net_change"]) ? null : (double?)IndexdiaData["net_change"];
                        IndiaEquitiesListData.Add(IndianMarketmodel);
                    }
                    responseCallBack(IndiaEquitiesListData, 1, "SUCCESS");
                }
                else
                    responseCallBack(IndiaEquitiesListData, int.Parse(strCode), response["message"].ToString());
            }
            else
                responseCallBack(IndiaEquitiesListData, -1, response["message"] != null ? response["message"].ToString() : strMessage);

        }

    }
}

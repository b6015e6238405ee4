/*
 * Fetches an exchange's broadcast messages and its market-session status, and turns each reply
 * into a collection for the caller. Each Get method builds a one-field JSON request and encrypts
 * it with the session token. It then passes the request to NetworkManager.GetData, whose callback
 * hands the reply to the matching Process method. That method parses the reply and ends by calling
 * responseCallback with the collection, a status code (1 means the server accepted the request)
 * and a message text. Both requests share the single Crypto instance created in the constructor.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using static ProTrade.Utility;

namespace ProTrade
{
    public class MarketRest : IMarketService
    {
        Crypto Crypto;

        public MarketRest()
        {
            Crypto = new Crypto();
        }

        


        public void GetMarketMessage(string exchange, Action<ObservableCollection<ExchangeMessageModel>, int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add(Keys.ExchC, exchange);

            // Uses the token stored at login, so this must run after login parameters exist.
            string encryptedReq = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());

            NetworkManager.GetData(ServerUrl.ExchangeMessage, encryptedReq, (o) => {
                ProcessMarketMessage(o, responseCallback);
            });
        }

        public void ProcessMarketMessage(object data, Action<ObservableCollection<ExchangeMessageModel>, int, string> responseCallback)
        {
            JObject jobect = (JObject)data;
            Log.print("MarketMsg: " + jobect);

            string[] messages = null;

            ObservableCollection<ExchangeMessageModel> messageCollections = new ObservableCollection<ExchangeMessageModel>();
            // Starts as the server's error_message, so a reply whose status is not 1 reaches the
            // callback with an empty collection and that text.
            string stat = (jobect["error_message"]).ToString();
            int status = Convert.ToInt32(((JObject)jobect)["status"].ToString());
            if (status == 1)
            {
                string stats = ((JObject)((JObject)jobect)["data"])["stat"].ToString();
                if (stats == "Ok")
                {
                    var ss = ((JObject)((JObject)jobect)["data"])["Exchmsg"].ToString();
                    // A "No Data" reply leaves the collection empty but keeps status 1 and passes
                    // "No Data" on as the message.
                    if (ss != "No Data")
                    {
                        // Splits on the two-character sequence slash-n, not on a newline
                        // character.
                        messages = Regex.Split(ss, "/n");
                        foreach (var item in messages)
                        {
                            ExchangeMessageModel messageModel = new ExchangeMessageModel();
                            try
                            {
                                // Expects at least three "::" fields; the third holds a
                                // 20-character date-time, one skipped character, then the message
                                // text. For a third field of 30 characters, DateTime is characters
                                // 0 to 19 and Message is the 9 characters from index 21.
                                string[] name = Regex.Split(item, "::");
                                messageModel.Message = name[2].Substring(21, name[2].Length - 21);
                                messageModel.Exchange = name[1];
                                messageModel.DateTime = name[2].Substring(0, 20);
                            }
                            catch (Exception)
                            {
                                messageModel.Message = item;
                                messageModel.Exchange = "---";
                                messageModel.DateTime = "---";
                            }
                            messageCollections.Add(messageModel);                            
                        }
                        // Regex.Split always yields at least one piece, so this never empties an
                        // absent list; it drops the entry built from the text after the final
                        // separator.
                        messageCollections.RemoveAt(messageCollections.Count-1);
                        stat = "OK";
                    }
                    else
                    {
                        stat = ss;
                    }
                }
                else
                {
                    stat = ((JObject)((JObject)jobect)["data"])["Emsg"].ToString();
                    status = -1;
                }
            }

            responseCallback(messageCollections, status, stat);
        }

        public void GetMarketStatus(string exchange, Action<ObservableCollection<MarketStatusModel>, int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add(Keys.Exchange, exchange);

            string encryptedReq = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());

            NetworkManager.GetData(ServerUrl.MarketStatus, encryptedReq, (o) => {
                ProcessMarketStatus(o, responseCallback);
            });
        }

        public void ProcessMarketStatus(object data, Action<ObservableCollection<MarketStatusModel>, int, string> responseCallback)
        {
            JObject jobect = (JObject)data;
            Log.print("MarketStatus: " + jobect);

            ObservableCollection<MarketStatusModel> marketStatusCollections = new ObservableCollection<MarketStatusModel>();
            string stat = (jobect["error_message"]).ToString();
            int status = Convert.ToInt32(((JObject)jobect)["status"].ToString());
            if (status == 1)
            {
                // If the array is empty, the loop never runs and stat keeps the error_message text
                // even on success.
                foreach (JObject item in ((JObject)jobect)["data"]["Marketstaus"])
                {
                    stat = "OK";
                    // The reply-level stat is checked on the first item, before anything is added,
                    // so a non-Ok reply returns an empty collection with status -1 and the
                    // server's Emsg.
                    var ss = ((JObject)((JObject)jobect)["data"])["stat"].ToString();
                    if (ss != "Ok")
                    {
                        stat = ((JObject)((JObject)jobect)["data"])["Emsg"].ToString();
                        status = -1;
                        break;
                    }

                    MarketStatusModel marketStatus = new MarketStatusModel();
                    marketStatus.MarketStatus = item["MktStatus"].ToString();
                    marketStatus.MarketName = item["MarketMode"].ToString();
                    // A "--" mode falls back to the status text so the row still shows a name.
                    if (marketStatus.MarketName == "--")
                    {
                        marketStatus.MarketName = marketStatus.MarketStatus;
                    }

                    // Order matters: "preclose" must be tested before the general "close" match,
                    // and "preopen" before "open", since "x preopen" also ends with "open". For
                    // example, "Normal PreOpen" lowercases to end with "preopen" and becomes OPEN
                    // / "Pre Open", while "Market Close" falls to the Contains("close") branch.
                    if (marketStatus.MarketStatus.ToLower().EndsWith("preclose"))
                    {
                        marketStatus.MStatus = MarketStatus.CLOSE;
                        marketStatus.Status = "Pre Close";
                    }
                    else if (marketStatus.MarketStatus.ToLower().EndsWith("preopen end"))
                    {
                        marketStatus.MStatus = MarketStatus.CLOSE;
                        marketStatus.Status = "Pre Open End";
                    }
                    else if (marketStatus.MarketStatus.ToLower().EndsWith("preopen"))
                    {
                        marketStatus.MStatus = MarketStatus.OPEN;
                        marketStatus.Status = "Pre Open";
                    }
                    else if (marketStatus.MarketStatus.ToLower().EndsWith("open"))
                    {
                        marketStatus.MStatus = MarketStatus.OPEN;
                        marketStatus.Status = "Open";
                    }
                    else if (marketStatus.MarketStatus.ToLower().Contains("close"))
                    {
                        marketStatus.MStatus = MarketStatus.CLOSE;
                        marketStatus.Status = "Close";
                    }
                    else if (marketStatus.MarketStatus.ToLower().Contains(" start"))
                    {
                        marketStatus.MStatus = MarketStatus.OPEN;
                        marketStatus.Status = "Start";
                    }
                    else if (marketStatus.MarketStatus.ToLower().Contains(" end"))
                    {
                        marketStatus.MStatus = MarketStatus.CLOSE;
                        marketStatus.Status = "End";
                    }
                    else
                    {
                        marketStatus.MStatus = MarketStatus.UNKNOWN;
                        marketStatus.Status = "---";
                    }

                    marketStatusCollections.Add(marketStatus);
                }

                
            }

            responseCallback(marketStatusCollections, status, stat);
        }
    }
}

/*
 * Keeps one streaming socket connection open and keeps shared quote, index, order and depth models
 * current from what arrives on it. Callers get models through the Get methods, which create them
 * and cache them in hashtables keyed by token plus segment, or by order id; adding a new quote
 * model triggers a market-watch subscription. Every outgoing request is a JSON object with user,
 * account, channel, task and session token, where channel is a list of 'segment|token' entries
 * joined by '&'. Incoming JSON arrays reach printLog and are routed by their 'name' field to the
 * matching model updater. ConnectionOpen resends every subscription and starts the heartbeat
 * timer, while OnError retries the connection up to 15 times, 2 seconds apart.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Implements IPrintLog, so text handed to printLog is treated as a feed message and parsed by
    /// FillScripModels.
    /// </summary>
    public class OmneFeeder : IPrintLog
    {
        /// <summary>
        /// Rows of the depth screen currently shown; UpdateScripDepthModel writes into them in
        /// place. While this is null, depth messages are dropped.
        /// </summary>
        ObservableCollection<BaikaiOldViewModel> BaikaiModelList;

        /// <summary>
        /// Together with depthToken, remembers the last depth subscription so ConnectionOpen can
        /// resend it after a reconnect; UnsubscribeScripDepth clears both so a reconnect does not
        /// resubscribe.
        /// </summary>
        private string depthExchangeSegment;
        private string depthToken;
        /// <summary>
        /// Static, so it is shared by every instance; while true, ReconnectWS will not open another
        /// connection. ConnectionOpen, OnError and a failed ReconnectWS reset it to false.
        /// </summary>
        private static bool Connecting = false;

        /// <summary>
        /// Passed to the timer as its state object so the timer's own reference can be kept and
        /// later disposed by DisconnectWS.
        /// </summary>
        class TimerState
        {
            public Timer Timer;
        }
        /// <summary>
        /// Each table is guarded by locking the table object itself; the quote, index and
        /// information tables are keyed by token followed by segment or exchange.
        /// </summary>
        private Hashtable ScripModelTable = new Hashtable();
        private Hashtable ScripMarketPictureTable = new Hashtable();
        private Hashtable OrderModelTable = new Hashtable();
        private Hashtable IndexTable = new Hashtable();
        private Hashtable ScripInformationTable = new Hashtable();

        private int dueTime = 30000;       //Time to execute the HeartBeat after (ms).
        private int period = 30000;        //How often the HeartBeat will execute (ms) in this case once in 30 seconds.
        OmniWebSocket omniWebSocket;

        /// <summary>
        /// Field names and task codes for outgoing requests; an empty channel with a task code is
        /// what the Unsubscribe methods send.
        /// </summary>
        private const string USER = "user";
        private const string ACCOUNTID = "acctid";
        private const string CHANNEL = "channel";
        private const string TASK = "task";
        private const string TOKEN = "token";
        private const string CONNECTION = "cn";
        private const string DISCONNECTION = "dc";
        private const string RECONNECTION = "rcn";
        private const string MARKETWATCH = "mw";
        private const string INDEX = "sfi";
        private const string HEARTBEAT = "hb";
        private const string ORDER = "os";
        private const string ScripModelDepth = "dp";


        /// <summary>
        /// Feed codes for incoming items; FillScripModels compares each item's 'name' field against
        /// StockFeed, IndexFeed, DepthFeed and OrderFeed.
        /// </summary>
        private const string StockFeed = "sf";
        private const string OrderFeed = "osf";
        private const string IndexFeed = "if";
        private const string DepthFeed = "dp";
        private const string TimeFeed = "tm";
        private const string MarketWatchFeed = "mw";
        private const string ConnectFeed = "cn";
        private const string HeartBeatFeed = "hb";

        private const string EMPTYSTRING = "";
        private TimerState TimerStateObject;
        /// <summary>
        /// Only prepares the timer holder; no connection exists until ConnectWS or ReconnectWS
        /// runs.
        /// </summary>
        public OmneFeeder()
        {
            TimerStateObject = new TimerState();
        }
        /// <summary>
        /// Replaces the omniWebSocket field with a new socket, giving it this feeder as its
        /// IPrintLog; the earlier socket is not disposed here.
        /// </summary>
        private void CreateConnection()
        {
            omniWebSocket = new OmniWebSocket(this);
        }
        private void StartHB()
        {
            // Ensures a single heartbeat timer; DisconnectWS disposes it and sets it back to null,
            // so the next ConnectionOpen creates a fresh one.
            if (TimerStateObject.Timer == null)
            {
                TimerCallback timerDelegate = new TimerCallback(Heartbeat);
                // A System.Threading.Timer fires its callback on a thread-pool thread, so
                // Heartbeat does not run on the UI thread.
                Timer Timer = new Timer(timerDelegate, TimerStateObject, dueTime, period); //The timer becomes the value of the TimerState.
                TimerStateObject.Timer = Timer;
                Log.print("Timer is created. " + Timer.GetHashCode());
            }
        }

        /// <summary>
        /// Opens the first connection; subscriptions and the heartbeat are started from
        /// ConnectionOpen, not here. A failure is only logged.
        /// </summary>
        public void ConnectWS()
        {
            try
            {
                CreateConnection();
            }
            catch (Exception ex)
            {
                Log.print("ConnectWS: " + ex.Message);
            }
        }
        /// <summary>
        /// Stops the heartbeat and releases the socket; every exception is swallowed, so callers
        /// such as ReconnectWS always continue.
        /// </summary>
        public  void DisconnectWS()
        {
            try
            {
                // When the socket is still open, the server is sent a disconnection request before
                // disposal; otherwise the timer and socket are just released.
                if (omniWebSocket != null && omniWebSocket.SocketStatus())
                {
                    if (TimerStateObject != null && TimerStateObject.Timer != null)
                    {
                        TimerStateObject.Timer.Dispose();
                        TimerStateObject.Timer = null;
                    }
                    // Disconnection request: empty channel with task "dc" and the current session
                    // token.
                    JObject json = new JObject();
                    json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                    json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                    json.Add(CHANNEL, EMPTYSTRING);
                    json.Add(TASK, DISCONNECTION);
                    json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                    omniWebSocket.send(json.ToString());
                    omniWebSocket.Dispose();
                }
                else
                {
                    // Socket is absent or closed, so no message can be sent; only local resources
                    // are released.
                    if (TimerStateObject != null && TimerStateObject.Timer != null)
                    {
                        TimerStateObject.Timer.Dispose();
                        TimerStateObject.Timer = null;
                    }
                    if (omniWebSocket != null)
                    {
                        omniWebSocket.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Tears down the current socket and timer, then opens a new connection unless an attempt
        /// is already pending. Nothing is awaited, so the body runs straight through on the
        /// caller's thread.
        /// </summary>
        public async void ReconnectWS()
        {
            DisconnectWS();
            try
            {
                // Connecting stays true until ConnectionOpen or OnError clears it, so repeated
                // heartbeat failures do not stack up new sockets.
                if (!Connecting)
                {
                    Connecting = true;
                    CreateConnection();
                }
            }
            catch (Exception ex)
            {
                // Clears the flag so a later heartbeat or OnError can try again after construction
                // failed.
                Connecting = false;
            }
        }

        /// <summary>
        /// False both when no socket was created and when the socket reports itself not open.
        /// </summary>
        public bool SocketStatus()
        {
            return omniWebSocket != null && omniWebSocket.SocketStatus();
        }

        /// <summary>
        /// Sends one market-watch request listing every cached quote model. It runs on the thread
        /// pool, and GetScripModels calls it while holding the table lock, so the task waits until
        /// that lock is released.
        /// </summary>
        public void SubscribeNow()
        {


            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                string symbols = "";
                lock (ScripModelTable)
                {
                    // Skips the send when the table size equals the size last sent. For example,
                    // with 3 models already sent, a call that still finds 3 returns; adding a
                    // fourth model makes it resend all 4.
                    if (SubscribedScripModelCount == ScripModelTable.Count)
                        return;
                    SubscribedScripModelCount = ScripModelTable.Count;

                    foreach (DictionaryEntry entry in ScripModelTable)
                    {
                        ScripModel model = (ScripModel)entry.Value;
                        // Two models in segment A with tokens 1 and 2 build "A|1&A|2&", which the
                        // trim below turns into "A|1&A|2".
                        symbols = symbols +
                        model.ExchangeSegment +
                        "|" +
                        model.Token + "&";
                    }
                }
                // Drops only the trailing separator left by the loop.
                if (symbols.EndsWith("&"))
                {
                    symbols = symbols.Substring(0, symbols.Length - 1);
                }
                Log.print("channelData: " + symbols);
                // With an empty table nothing is sent, although the count has already been set to
                // 0.
                if (!symbols.Equals(""))
                {
                    json.Add(CHANNEL, symbols);
                    json.Add(TASK, MARKETWATCH);
                    json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                    omniWebSocket.send(json.ToString());
                }
            });
        }

        /// <summary>
        /// Sizes of the quote and index tables at their last subscription; ConnectionOpen and the
        /// Clear methods reset them to 0 to force a full resend.
        /// </summary>
        private int SubscribedScripModelCount = 0;
        private int SubscribedIndexModelCount = 0;

        /// <summary>
        /// Same count-gated scheme as SubscribeNow, but over IndexTable, using each index's name
        /// rather than its token and the "sfi" task.
        /// </summary>
        public void SubscribeIndexNow()
        {
            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                string symbols = "";
                lock (IndexTable)
                {
                    if (SubscribedIndexModelCount == IndexTable.Count)
                        return;
                    else
                        SubscribedIndexModelCount = IndexTable.Count;

                    foreach (DictionaryEntry entry in IndexTable)
                    {

                        IndexModel model = (IndexModel)entry.Value;
                        // '&' separates channel entries, so a name containing it would be split;
                        // such indices are left out of the request.
                        if (!model.Name.Contains("&"))
                            symbols = symbols +
                            model.ExchangeSegment +
                            "|" +
                            model.Name + "&";
                    }
                }
                if (symbols.EndsWith("&"))
                {
                    symbols = symbols.Substring(0, symbols.Length - 1);
                }
                Log.print("channelData: " + symbols);
                if (!symbols.Equals(""))
                {
                    json.Add(CHANNEL, symbols);
                    json.Add(TASK, INDEX);
                    json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                    omniWebSocket.send(json.ToString());
                }
            });
        }
        /// <summary>
        /// Stores the row collection before subscribing so depth updates have somewhere to go as
        /// soon as they arrive.
        /// </summary>
        public void SubscribeScripDepth(string ExchangeSegment, string Token, ObservableCollection<BaikaiOldViewModel> BaikaiModelList)
        {
            this.BaikaiModelList = BaikaiModelList;
            SubscribeDepthNow(ExchangeSegment, Token);
        }

        /// <summary>
        /// Local state is cleared first, even when the session has expired, so neither the updater
        /// nor a later reconnect uses the old depth subscription.
        /// </summary>
        public void UnsubscribeScripDepth()
        {
            depthExchangeSegment = null;
            depthToken = null;
            BaikaiModelList = null;
            // With an expired session no unsubscribe is sent at all.
            if (HttpClientRest.isSessionExpire)
            {
                return;
            }
            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                json.Add(CHANNEL, "");
                json.Add(TASK, ScripModelDepth);
                json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                if (omniWebSocket != null)
                {
                    omniWebSocket.send(json.ToString());
                }
            });
        }
        /// <summary>
        /// Sends an empty market-watch channel; cached quote models are kept, and
        /// SubscribedScripModelCount is reset so the next SubscribeNow sends them again.
        /// </summary>
        public void UnsubscribeScrip()
        {
            if (HttpClientRest.isSessionExpire)
            {
                return;
            }
            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                json.Add(CHANNEL, "");
                json.Add(TASK, MARKETWATCH);
                json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                if (omniWebSocket != null)
                {
                    omniWebSocket.send(json.ToString());
                }
                SubscribedScripModelCount = 0;
            });
        }
        /// <summary>
        /// Builds the channel from each index's Exchange field and sends immediately on the
        /// caller's thread, even when the list is empty; unlike SubscribeIndexNow, there is no
        /// count check or '&amp;' filter.
        /// </summary>
        private void SubscribeIndex(ArrayList indexList)
        {
            JObject json = new JObject();
            json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
            json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
            string symbols = "";
            foreach (IndexModel model in indexList)
            {
                symbols = symbols +
                model.Exchange +
                "|" +
                model.Name + "&";
            }
            if (symbols.EndsWith("&"))
            {
                symbols = symbols.Substring(0, symbols.Length - 1);
            }
            json.Add(CHANNEL, symbols);
            json.Add(TASK, INDEX);
            json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
            omniWebSocket.send(json.ToString());
        }
        /// <summary>
        /// Same empty-channel pattern and count reset as UnsubscribeScrip, for the "sfi" index task.
        /// </summary>
        public void UnsubscribeIndex()
        {
            if (HttpClientRest.isSessionExpire)
            {
                return;
            }
            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                json.Add(CHANNEL, "");
                json.Add(TASK, INDEX);
                json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                if (omniWebSocket != null)
                {
                    omniWebSocket.send(json.ToString());
                }
                SubscribedIndexModelCount = 0;
            });
        }
        /// <summary>
        /// Timer callback: every period it either sends a heartbeat or, if the socket has closed,
        /// starts a reconnect instead.
        /// </summary>
        private void Heartbeat(object state)
        {
            // No session id means the user is not logged in, so neither a heartbeat nor a
            // reconnect is attempted.
            if (RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID") != null)
            {
                // A closed socket is replaced rather than pinged; ReconnectWS disposes this timer,
                // and the next ConnectionOpen starts a new one.
                if (!omniWebSocket.SocketStatus())
                {
                    ReconnectWS();
                    return;
                }
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                json.Add(CHANNEL, "");
                json.Add(TASK, HEARTBEAT);
                json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                omniWebSocket.send(json.ToString());
            }
        }
        /// <summary>
        /// Sends every cached order as 'segment|token'. There is no count check, so each call
        /// resends the full list.
        /// </summary>
        public void SubscribeOrderNow()
        {

            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                string channel = string.Empty;
                // The lock covers only the iteration; the send happens outside it.
                lock (OrderModelTable)
                {
                    foreach (DictionaryEntry entry in OrderModelTable)
                    {
                        OrderModel model = (OrderModel)entry.Value;
                        channel = channel +
                        model.Exseg +
                        "|" +
                        model.Token + "&";
                    }
                }
                if (channel.EndsWith("&"))
                {
                    channel = channel.Substring(0, channel.Length - 1);
                }
                Log.print("channelData: " + channel);

                if (!channel.Equals(string.Empty))
                {
                    json.Add(CHANNEL, channel);
                    json.Add(TASK, ORDER);
                    json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                    omniWebSocket.send(json.ToString());
                }
            });
        }
        public void UnsubscribeOrder()
        {
            if (HttpClientRest.isSessionExpire)
            {
                return;
            }
            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                json.Add(CHANNEL, string.Empty);
                json.Add(TASK, ORDER);
                json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                if (omniWebSocket != null)
                {
                    omniWebSocket.send(json.ToString());
                }
            });
        }
        /// <summary>
        /// Parses one incoming message as a JSON array and routes each object by its 'name' field.
        /// Items for keys with no cached model are ignored, and an exception on one item stops the
        /// rest of that array.
        /// </summary>
        private void FillScripModels(string jArrayStr)
        {
            try
            {
                JArray jArray = JArray.Parse(jArrayStr);
                foreach (JToken item in jArray)
                {
                    JObject jsonObj = (JObject)item;
                    // Objects without a 'name' field are skipped.
                    if (jsonObj != null && jsonObj.GetValue("name") != null)
                    {
                        if (jsonObj.GetValue("name") != null && jsonObj.GetValue("name").ToString().Equals(StockFeed))
                        {
                            string Token = jsonObj.GetValue("tk").ToString();
                            string Segment = jsonObj.GetValue("e").ToString();
                            ScripModel model = null;
                            lock (ScripModelTable)
                            {
                                // Same token+segment key that GetScripModels uses; for example tk
                                // "22" and e "X" look up "22X".
                                model = (ScripModel)ScripModelTable[Token + Segment];
                            }
                            if (model != null)
                                UpdateScripModelModel(jsonObj, model);
                        }

                        else if (jsonObj.GetValue("name") != null && jsonObj.GetValue("name").ToString().Equals(IndexFeed))
                        {
                            string Token = jsonObj.GetValue("tk").ToString();
                            string Segment = jsonObj.GetValue("e").ToString();
                            IndexModel model = null;
                            lock (IndexTable)
                            {
                                model = (IndexModel)IndexTable[Token + Segment];
                            }
                            if (model != null)
                                UpdateIndexModel(jsonObj, model);
                        }

                        else if (jsonObj.GetValue("name") != null && jsonObj.GetValue("name").ToString().Equals(DepthFeed))
                        {
                            // Depth items carry no key lookup; they always go to the current
                            // BaikaiModelList.
                            UpdateScripDepthModel(jsonObj);
                        }

                        else if (jsonObj.GetValue("name") != null && jsonObj.GetValue("name").ToString().Equals(OrderFeed))
                        {
                            // Orders are looked up by the "non" value, so GetOrderModels must have
                            // been called with that same id for updates to land.
                            string Token = jsonObj.GetValue("non").ToString();

                            OrderModel model = null;
                            lock (OrderModelTable)
                            {
                                model = (OrderModel)OrderModelTable[Token];
                            }
                            if (model != null)
                                UpdateOrderModel(jsonObj, model);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Also catches exceptions thrown by UpdateIndexModel, UpdateScripDepthModel and
                // UpdateOrderModel, which have no handler of their own.
                Log.print("FillScripModels: " + e.ToString());
            }
        }
        /// <summary>
        /// Copies each field that appears in the tick onto the model, so a partial tick leaves
        /// missing fields at their earlier values. A failed cast stops the remaining fields for
        /// this tick.
        /// </summary>
        private void UpdateScripModelModel(JObject jObj, ScripModel s)
        {
            try
            {
                // "NA" marks a missing trade time, so the earlier LastTradedTime is kept.
                if (jObj.GetValue("ltt") != null && jObj.GetValue("ltt").ToString() != "NA")
                {
                    string longTimeInString = (string)jObj.GetValue("ltt");
                    s.LastTradedTime = Utility.FormatDateTime(longTimeInString, Utility.DateType.DATETIME);
                }
                if (jObj.GetValue("ltp") != null)
                {
                    var LTP = (double)jObj.GetValue("ltp");
                    // Flash direction is chosen before LastTradePrice is overwritten, so it
                    // compares the new price with the previous one.
                    ProcessTickerFlash(s, LTP);
                    s.LastTradePrice = LTP;
                }

                if (jObj.GetValue("c") != null)
                {
                    s.PrvClose = (double)jObj.GetValue("c");
                }
                if (jObj.GetValue("nc") != null)
                {
                    s.PercentageChange = (double)jObj.GetValue("nc");
                }
                if (jObj.GetValue("cng") != null)
                {
                    s.Change = (double)jObj.GetValue("cng");
                }

                if (jObj.GetValue("v") != null)
                {
                    // Volume is kept as the raw token text, while the best bid and ask sizes below
                    // are cast to int.
                    s.TradeVolume = jObj.GetValue("v").ToString();
                }

                if (jObj.GetValue("bq") != null)
                {
                    s.BestBuySize = (int)jObj.GetValue("bq");
                }

                if (jObj.GetValue("bp") != null)
                {
                    s.BestBuyPrice = (double)jObj.GetValue("bp");
                }

                if (jObj.GetValue("bs") != null)
                {
                    s.BestSellSize = (int)jObj.GetValue("bs");
                }

                if (jObj.GetValue("sp") != null)
                {
                    s.BestSellPrice = (double)jObj.GetValue("sp");
                }

                if (jObj.GetValue("ltq") != null)
                {
                    s.LastTradeQuantity = (string)jObj.GetValue("ltq");
                }

                if (jObj.GetValue("tsq") != null)
                {
                    s.TotalSell = (string)jObj.GetValue("tsq");
                }

                if (jObj.GetValue("tbq") != null)
                {
                    s.TotalBuy = (string)jObj.GetValue("tbq");
                }

                if (jObj.GetValue("yh") != null)
                {
                    s.YearlyHighPrice = (string)jObj.GetValue("yh");
                }

                if (jObj.GetValue("yl") != null)
                {
                    s.YearlyLowPrice = (string)jObj.GetValue("yl");
                }

                if (jObj.GetValue("ucl") != null)
                {
                    s.HCircuitLimit = (string)jObj.GetValue("ucl");
                }

                if (jObj.GetValue("lcl") != null)
                {
                    s.LCircuitLimit = (string)jObj.GetValue("lcl");
                }

                if (jObj.GetValue("lo") != null)
                {
                    s.Low = (string)jObj.GetValue("lo");
                }

                if (jObj.GetValue("h") != null)
                {
                    s.High = (string)jObj.GetValue("h");
                }

                if (jObj.GetValue("ap") != null)
                {
                    s.VwapAveragePrice = (string)jObj.GetValue("ap");
                }

                if (jObj.GetValue("op") != null)
                {
                    s.OpenPrice = (string)jObj.GetValue("op");
                }
            }
            catch (Exception e)
            {
                Log.print("UpdateScripModelModel: " + e.ToString());
            }
        }
        /// <summary>
        /// Sets an up or down arrow and colour when the price moves. An equal price leaves the
        /// previous arrow in place, and the first tick, with no earlier price, sets nothing.
        /// </summary>
        private void ProcessTickerFlash(ScripModel model, double? NewLTP)
        {
            if (model.LastTradePrice != null)
            {
                if (NewLTP > model.LastTradePrice)
                {
                    model.FlashIcon = FontIcon.UP_ARROW;
                    // Colours come from the application resources "PositiveTrand" and
                    // "NegativeTrand", which must exist or the lookup throws.
                    model.FlashIconColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["PositiveTrand"];
                }
                else if (NewLTP < model.LastTradePrice)
                {
                    model.FlashIcon = FontIcon.DOWN_ARROW;
                    model.FlashIconColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["NegativeTrand"];
                }
            }

        }

        /// <summary>
        /// Index version of the flash rule: it compares the new value with IndexValue before
        /// UpdateIndexModel replaces it.
        /// </summary>
        private void ProcessTickerFlash(IndexModel model, double? NewValue)
        {
            if (model.IndexValue != null)
            {
                if (NewValue > model.IndexValue.Value)
                {
                    model.FlashIcon = FontIcon.UP_ARROW;
                    model.FlashIconColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["PositiveTrand"];
                }
                else if (NewValue < model.IndexValue.Value)
                {
                    model.FlashIcon = FontIcon.DOWN_ARROW;
                    model.FlashIconColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["NegativeTrand"];
                }
            }
        }

        /// <summary>
        /// Fills depth rows in order, so the row count decides how many levels are read. JSON nulls
        /// and missing keys leave a row's old values untouched.
        /// </summary>
        private void UpdateScripDepthModel(JObject jObj)
        {
            // Count > 1 requires at least one field besides 'name'.
            if (jObj.Count > 1 && BaikaiModelList != null)
            {
                for (int i = 0; i < BaikaiModelList.Count; i++)
                {
                    // Row 0 reads unsuffixed keys and row i appends i; for example row 0 reads
                    // "bp", row 2 reads "bp2".
                    JToken buyPriceToken = jObj[i == 0 ? "bp" : "bp" + i];
                    JToken sellPriceToken = jObj[i == 0 ? "sp" : "sp" + i];
                    JToken buyQtyToken = jObj[i == 0 ? "bq" : "bq" + i];
                    JToken sellQtyToken = jObj[i == 0 ? "bs" : "bs" + i];
                    JToken buyOrderToken = jObj[i == 0 ? "bno" : "bno" + i];
                    JToken sellOrderToken = jObj[i == 0 ? "sno" : "sno" + i];

                    if (buyPriceToken != null && buyPriceToken.Type != JTokenType.Null)
                    {
                        BaikaiModelList[i].BuyPrice = buyPriceToken.ToString();
                    }
                    if (sellPriceToken != null && sellPriceToken.Type != JTokenType.Null)
                    {
                        BaikaiModelList[i].SellPrice = sellPriceToken.ToString();
                    }
                    if (buyQtyToken != null && buyQtyToken.Type != JTokenType.Null)
                    {
                        BaikaiModelList[i].BuyQuantity = buyQtyToken.ToString();
                    }
                    if (sellQtyToken != null && sellQtyToken.Type != JTokenType.Null)
                    {
                        BaikaiModelList[i].SellQuantity = sellQtyToken.ToString();
                    }
                    if (buyOrderToken != null && buyOrderToken.Type != JTokenType.Null)
                    {
                        BaikaiModelList[i].BuyOrder = buyOrderToken.ToString();
                    }
                    if (sellOrderToken != null && sellOrderToken.Type != JTokenType.Null)
                    {
                        BaikaiModelList[i].SellOrder = sellOrderToken.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes change and percentage from the stored close value each time a new index value
        /// arrives.
        /// </summary>
        private void UpdateIndexModel(JObject jObj, IndexModel i)
        {
            if (jObj.GetValue("iv") != null)
            {
                double? indexValue = (double)jObj.GetValue("iv");
                ProcessTickerFlash(i, indexValue);
                i.IndexValue = indexValue;
                // With IndexValue 105 and IndxCloseValue 100, Change is 5 and PerCng is 5 / 100 *
                // 100 = 5.
                i.Change = i.IndexValue - i.IndxCloseValue;
                var result = i.Change.Value / (double)i.IndxCloseValue * 100;
                // 0/0 yields NaN, which is shown as 0; a zero close with a non-zero change gives
                // infinity, which is not caught here.
                i.PerCng = double.IsNaN(result) ? 0 : result;
            }
            if (jObj.GetValue("tvalue") != null)
            {
                i.UpdTime = jObj.GetValue("tvalue").ToString();
            }
        }

        /// <summary>
        /// Copies each order field present in the message onto the model; missing keys keep their
        /// earlier values.
        /// </summary>
        private void UpdateOrderModel(JObject jObj, OrderModel Model)
        {
            if (jObj.GetValue("tt") != null)
            {
                Model.Action = jObj.GetValue("tt").ToString();
            }

            if (jObj.GetValue("ptf") != null)
            {
                Model.Price = Utility.ParseDouble(jObj.GetValue("ptf").ToString());
            }

            // The status text arrives under the same "os" key used as the order task code.
            if (jObj.GetValue(ORDER) != null)
            {
                Model.Status = jObj.GetValue(ORDER).ToString();
            }

            if (jObj.GetValue("qtf") != null)
            {
                Model.TotalQty = Utility.ParseInt(jObj.GetValue("qtf").ToString());
            }

            if (jObj.GetValue("pt") != null)
            {
                Model.OrderType = jObj.GetValue("pt").ToString();
            }

            if (jObj.GetValue("fs") != null)
            {
                Model.FilledShares = Utility.ParseInt(jObj.GetValue("fs").ToString());
            }

            if (jObj.GetValue("uf") != null)
            {
                Model.PendingQty = Utility.ParseInt(jObj.GetValue("uf").ToString());
            }
            if (jObj.GetValue("discqty") != null)
            {
                Model.DiscQty = Utility.ParseInt(jObj.GetValue("discqty").ToString());
            }
            if (jObj.GetValue("trigprc") != null)
            {
                Model.TriggerPrice = Utility.ParseDouble(jObj.GetValue("trigprc").ToString());
            }
            if (jObj.GetValue("ordgentype") != null)
            {
                Model.ordergenerationtype = jObj.GetValue("ordgentype").ToString();
            }
            if (jObj.GetValue("prod") != null)
            {
                Model.ProductCode = jObj.GetValue("prod").ToString();
            }
            if (jObj.GetValue("exchtim") != null)
            {
                Model.ExchangeTimeStamp = jObj.GetValue("exchtim").ToString();
            }
            if (jObj.GetValue("mu") != null)
            {
                Model.ModifiedBy = jObj.GetValue("mu").ToString();
            }
        }
        /// <summary>
        /// Get-or-create for quote models. A new key, unless subscribe is false, triggers
        /// SubscribeNow, whose count check then sees the table grown by one and resends the full
        /// list.
        /// </summary>
        public ScripModel GetScripModels(string token, string segment, bool subscribe = true)
        {
            string Key = token + segment;
            lock (ScripModelTable)
            {
                if (!ScripModelTable.ContainsKey(Key))
                {
                    ScripModel newModel = new ScripModel();
                    newModel.Token = token;
                    newModel.ExchangeSegment = segment;
                    ScripModelTable.Add(Key, newModel);
                    // Passing subscribe false lets a caller add several models and subscribe once
                    // afterwards.
                    if (subscribe)
                        SubscribeNow();
                }
                return (ScripModel)ScripModelTable[Key];
            }
        }
        /// <summary>
        /// Keyed by token alone and never subscribed; it only caches instances.
        /// </summary>
        public ScripMarketPictureModel GetScripMarketPictureModel(string token)
        {
            lock (ScripMarketPictureTable)
            {
                if (!ScripMarketPictureTable.ContainsKey(token))
                {
                    ScripMarketPictureModel newModel = new ScripMarketPictureModel();
                    newModel.Symbol = token;
                    ScripMarketPictureTable.Add(newModel.Symbol, newModel);
                }
                return (ScripMarketPictureModel)ScripMarketPictureTable[token];
            }
        }
        /// <summary>
        /// Removes under the same token+segment key and resets SubscribedScripModelCount, so the
        /// next SubscribeNow sends even when a new model brings the table back to the same size.
        /// </summary>
        private void RemoveScripModels(ScripModel scripModel)
        {
            lock (ScripModelTable)
            {
                ScripModelTable.Remove(scripModel.Token + scripModel.ExchangeSegment);
                SubscribedScripModelCount = 0;
            }
        }
        /// <summary>
        /// Returns the live table without a lock, so a caller that iterates it must lock the table
        /// itself.
        /// </summary>
        private Hashtable GetScripModelsTable()
        {
            return ScripModelTable;
        }

        /// <summary>
        /// Resets the count with the table, so the next SubscribeNow sends whenever any model
        /// exists.
        /// </summary>
        private void ClearScripModels()
        {
            lock (ScripModelTable)
            {
                ScripModelTable.Clear();
                SubscribedScripModelCount = 0;
            }
        }

        /// <summary>
        /// Get-or-create for index models; unlike GetScripModels, it does not subscribe, so
        /// SubscribeIndexNow must be called separately.
        /// </summary>
        public IndexModel GetIndex(string token, string segment)
        {
            string Key = token + segment;
            lock (IndexTable)
            {
                if (!IndexTable.ContainsKey(Key))
                {
                    IndexModel newModel = new IndexModel();
                    newModel.Token = token;
                    newModel.ExchangeSegment = segment;
                    IndexTable.Add(Key, newModel);
                }
                return (IndexModel)IndexTable[Key];
            }
        }

        /// <summary>
        /// Get-or-create keyed by token plus exchange; these models are cached only and never
        /// updated from the feed.
        /// </summary>
        public ScripInformationModel GetScripInformationModel(string token, string exchange)
        {
            string Key = token + exchange;
            lock (ScripInformationTable)
            {
                if (!ScripInformationTable.ContainsKey(Key))
                {
                    ScripInformationModel newModel = new ScripInformationModel();
                    newModel.Token = token;
                    newModel.Exchange = exchange;
                    ScripInformationTable.Add(Key, newModel);
                }
                return (ScripInformationModel)ScripInformationTable[Key];
            }
        }

        /// <summary>
        /// Overload that removes an index model from IndexTable by token+segment and resets
        /// SubscribedIndexModelCount.
        /// </summary>
        private void RemoveScripModels(IndexModel index)
        {
            lock (IndexTable)
            {
                IndexTable.Remove(index.Token + index.ExchangeSegment);
                SubscribedIndexModelCount = 0;
            }
        }

        /// <summary>
        /// Live table, returned without a lock.
        /// </summary>
        private Hashtable GetIndexTable()
        {
            return IndexTable;
        }

        /// <summary>
        /// Clears indices and resets their count so the next SubscribeIndexNow resends.
        /// </summary>
        private void ClearIndex()
        {
            lock (IndexTable)
            {
                IndexTable.Clear();
                SubscribedIndexModelCount = 0;
            }
        }
        /// <summary>
        /// Entry point for incoming feed text; the argument must be a JSON array for
        /// FillScripModels to use it.
        /// </summary>
        public void printLog(string logs)
        {
            FillScripModels(logs);
        }
        /// <summary>
        /// Runs once the socket is open: it registers the session, resends every subscription,
        /// starts the heartbeat and resets retry state.
        /// </summary>
        public void ConnectionOpen()
        {
            try
            {
                // Nothing is sent unless the socket is open and both ids are known; in that case
                // Connecting and RetryCount are left unchanged.
                if (omniWebSocket.SocketStatus() && RestClient.Instance.UserParameter.getAccountId() != null
                    && RestClient.Instance.LoginParameter.getUserId() != null)
                {

                    JObject json = new JObject();
                    json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                    json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                    json.Add(CHANNEL, EMPTYSTRING);
                    json.Add(TASK, CONNECTION);
                    json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                    omniWebSocket.send(json.ToString());

                    // Resetting both counts makes SubscribeNow and SubscribeIndexNow send their
                    // full lists to the new connection instead of returning early.
                    SubscribedScripModelCount = 0;
                    SubscribedIndexModelCount = 0;

                    SubscribeNow();
                    SubscribeIndexNow();
                    SubscribeOrderNow();
                    // Restores the depth subscription saved earlier; it does nothing when none is
                    // active.
                    SubscribeDepthNow(depthExchangeSegment, depthToken);
                    StartHB();
                    // Only a successful open clears the pending flag and restores the full retry
                    // budget of 15.
                    Connecting = false;
                    RetryCount = RETRYCOUNTVALUE;
                }
            }
            catch (Exception ex)
            {
                Log.print("ReconnectWS: " + ex.Message);
            }
        }
        /// <summary>
        /// Sends a single 'segment|token' depth channel and saves both values for a reconnect. A
        /// new depth subscription replaces the saved one.
        /// </summary>
        private void SubscribeDepthNow(string ExchangeSegment, string Token)
        {
            // Empty or null values come from ConnectionOpen when no depth screen is active, so
            // nothing is saved or sent.
            if (string.IsNullOrWhiteSpace(ExchangeSegment) || string.IsNullOrWhiteSpace(Token))
            {
                return;
            }
            depthExchangeSegment = ExchangeSegment;
            depthToken = Token;



            Task.Run(() =>
            {
                JObject json = new JObject();
                json.Add(USER, RestClient.Instance.LoginParameter.getUserId());
                json.Add(ACCOUNTID, RestClient.Instance.UserParameter.getAccountId());
                string symbols = ExchangeSegment + "|" + Token;

                Log.print("channelData: " + symbols);

                json.Add(CHANNEL, symbols);
                json.Add(TASK, ScripModelDepth);
                json.Add(TOKEN, RestClient.Instance.LoginParameter.GetLoginParameter("UserSessionID").ToString());
                omniWebSocket.send(json.ToString());
            });
        }

        /// <summary>
        /// Retry budget restored by ConnectionOpen; RetryCount counts down from it on each error.
        /// </summary>
        private static int RETRYCOUNTVALUE = 15;
        private int RetryCount = RETRYCOUNTVALUE;
        /// <summary>
        /// Each error uses one retry, waits 2000 ms, then reconnects. After 15 errors with no
        /// successful open in between, further errors only clear Connecting.
        /// </summary>
        public async void OnError()
        {
            Connecting = false;
            if (RetryCount > 0)
            {
                RetryCount--;
                await Task.Delay(2000);
                ReconnectWS();
            }
        }
        /// <summary>
        /// Get-or-create for order models keyed by order id, which must equal the "non" value in
        /// order updates. Adding one does not subscribe; SubscribeOrderNow does that.
        /// </summary>
        public OrderModel GetOrderModels(string nestOrderId)
        {
            lock (OrderModelTable)
            {
                if (!OrderModelTable.ContainsKey(nestOrderId))
                {
                    OrderModel newModel = new OrderModel();
                    newModel.Id = nestOrderId;
                    OrderModelTable.Add(newModel.Id, newModel);
                }
                return (OrderModel)OrderModelTable[nestOrderId];
            }
        }

        /// <summary>
        /// Removes by the model's Id, the same key used to add it.
        /// </summary>
        private void RemoveOrderModels(OrderModel orderModel)
        {
            lock (OrderModelTable)
            {
                OrderModelTable.Remove(orderModel.Id);
            }
        }
        /// <summary>
        /// Live order table, returned without a lock.
        /// </summary>
        private Hashtable GetOrderModelsTable()
        {
            return OrderModelTable;
        }

        /// <summary>
        /// Clears cached orders; no order count needs resetting because SubscribeOrderNow always
        /// resends everything.
        /// </summary>
        private void ClearOrderModels()
        {
            lock (OrderModelTable)
            {
                OrderModelTable.Clear();
            }
        }
        /// <summary>
        /// Forwards to the socket's InitializeIFEnable, doing nothing when no socket has been
        /// created yet.
        /// </summary>
        public void InitializeWebSocket()
        {
            if (omniWebSocket != null)
            {
                omniWebSocket.InitializeIFEnable();
            }
        }

        /// <summary>
        /// Disconnects only when a socket exists; DisconnectWS still sends a disconnect message
        /// only if that socket is open.
        /// </summary>
        public void CloseWebSocket()
        {
            if (omniWebSocket != null)
            {
                DisconnectWS();
            }
        }

    }
}

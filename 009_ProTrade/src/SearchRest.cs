using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using ProTrade;

namespace ProTrade
{
    /// <summary>
    /// Every result is delivered through a callback instead of a return value, because each request
    /// finishes in the NetworkManager.GetData continuation. The Process* methods are public, so a
    /// caller can also feed them an already-parsed reply envelope.
    /// </summary>
    public class SearchRest : ISearchService
    {
        /// <summary>
        /// A single Crypto instance, created in the constructor, prepares the request payload for
        /// every call on this object.
        /// </summary>
        Crypto Crypto;
        /// <summary>
        /// Cache of successful list replies, keyed by the request arguments joined with '~'. It is
        /// shared by every Loading* method and by LoadEquityGroup, and nothing in this class ever
        /// removes an entry, so a cached list lasts as long as this SearchRest instance.
        /// </summary>
        Dictionary<string, JArray> searchMap = new Dictionary<string, JArray>();
        public SearchRest()
        {
            Crypto = new Crypto();
        }


        /// <summary>
        /// Resolves one contract from the exchange, instrument, symbol, expiry, option type and
        /// strike chosen earlier in the selection flow. Exseg is not sent to the server; it is only
        /// passed on to build the ScripModel once the reply arrives. This call is not cached, so
        /// every call makes a network request.
        /// </summary>
        public void LoadingScripInformation(string Exchange, string Exseg, string InstrumentName, string SymbolName,
                                          string ExpiryDate, string OptionType, string StrikePrice, Action<ScripModel, int, string> responseCallback)
        {

            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            scripInformationParameters.Add(Keys.InstrumentName, InstrumentName);
            scripInformationParameters.Add(Keys.SymbolName, SymbolName);
            scripInformationParameters.Add(Keys.Expirydate, ExpiryDate);
            scripInformationParameters.Add(Keys.OptionType, OptionType);
            scripInformationParameters.Add(Keys.StrikePrice, StrikePrice);
            // The session token is read fresh on each call, so a request made after the login
            // parameters change uses the current token.
            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            // The continuation carries the caller's exchange, expiry and segment along, because
            // the reply does not echo them back and ProcessScripInformation needs them to fill in
            // the model.
            NetworkManager.GetData(ServerUrl.LoadingScripInformation, m_strChksum, (data) =>
            {

                ProcessScripInformation(data, responseCallback, Exchange, ExpiryDate, Exseg, InstrumentName);
            });

        }


        /// <summary>
        /// Converts a scrip-information reply into a ScripModel. The callback receives null when
        /// the outer status is not 1 or the inner stat is not "Ok". In those cases the message is
        /// the outer error_message or the inner Emsg, and the status is the server's value or -1.
        /// </summary>
        public void ProcessScripInformation(object data, Action<ScripModel, int, string> responseCallback, string exchange, string expiryDate, string Exseg, string InstrumentName)
        {
            JObject downloadData = (JObject)data;

            Log.print("LoadScripInfo: " + downloadData);

            // This is read before the status check, so a failed envelope still passes the server's
            // own error_message to the caller.
            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());


            ScripModel selectedScripModel = null;
            // Any outer status other than 1 skips every branch below, and the callback gets a null
            // model with the server's status unchanged.
            if (status == 1)
            {
                JObject dataObject = (JObject)downloadData["data"];

                errorMessage = "OK";

                // A reply can succeed at the transport level and still be refused by the inner
                // "stat". The status is then forced to -1 so that callers only have to test for 1.
                if (dataObject["stat"].ToString() != "Ok")
                {
                    errorMessage = dataObject["Emsg"].ToString();
                    status = -1;
                }
                else
                {
                    // GetScripModels is called with the flag set to true. The model it returns is
                    // then overwritten field by field from this reply.
                    selectedScripModel = RestClient.Instance.OmneFeeder.GetScripModels(dataObject["token"].ToString(), Exseg, true);
                    selectedScripModel.InstrumentName = InstrumentName;
                    selectedScripModel.ExchangeName = exchange;
                    selectedScripModel.StrikePrice = dataObject["strikePrice"].ToString();
                    // The precision, lot quantity, multiplier and tick size all come from the
                    // server here, unlike the equity searches below, which set DecimalPrecision to
                    // a fixed 2.
                    selectedScripModel.DecimalPrecision = Utility.ParseInt(dataObject["decimalPrecision"].ToString());
                    selectedScripModel.Token = dataObject["token"].ToString();
                    selectedScripModel.ExpiryDateDisplayValue = dataObject["expiryDate"].ToString();
                    // Two forms of the expiry are stored: ExpiryDateDisplayValue comes from the
                    // server, and ExpiryDate is the value the caller asked with. Later requests
                    // such as LoadingOptionChain send ExpiryDate.
                    selectedScripModel.ExpiryDate = expiryDate;
                    selectedScripModel.TradingSymbol = dataObject["tradingSymbol"].ToString();
                    selectedScripModel.BodLotQuantity = Utility.ParseInt(dataObject["bodlotqty"].ToString());
                    selectedScripModel.Multiplier = Utility.ParseInt(dataObject["multiplier"].ToString());
                    selectedScripModel.TickSize = Utility.ParseInt(dataObject["tickSize"].ToString());
                    selectedScripModel.ScripName = dataObject["tradingSymbol"].ToString();
                    // A missing CombinedSymbol and the literal "NA" are both stored as null. For
                    // example, {"CombinedSymbol":"NA"} gives null, and {"CombinedSymbol":"X1"}
                    // gives "X1".
                    var tempToken = dataObject["CombinedSymbol"];
                    selectedScripModel.CombinedSymbol = tempToken != null && !tempToken.ToString().Equals("NA") ? tempToken.ToString() : null;
                }
            }

            // The callback is invoked exactly once on every path through this method, including
            // both failure paths.
            responseCallback(selectedScripModel, status, errorMessage);
        }

        /// <summary>
        /// Returns the strike prices for one symbol, expiry and option type. It answers from
        /// searchMap when this exact five-part combination has already succeeded once.
        /// </summary>
        public void LoadingStrikePrice(string Exchange, string InstrumentName, string SymbolName, string ExpiryDate,
                                          string OptionType, Action<JArray, int, string> responseCallback)
        {

            // The key joins all five arguments with '~'. The separator keeps the parts apart, so
            // "A" + "BC" and "AB" + "C" give different keys ("A~BC" and "AB~C").
            string mapkey = Exchange + "~" + InstrumentName + "~" + SymbolName + "~" + ExpiryDate + "~" + OptionType;

            // On a cache hit the callback runs synchronously, before this method returns, always
            // with status 1 and "OK". A request that is already in flight is not detected, so two
            // quick calls with the same key both go to the network.
            if (searchMap.ContainsKey(mapkey))
            {
                responseCallback(searchMap[mapkey], 1, "OK");
                return;
            }

            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            scripInformationParameters.Add(Keys.InstrumentName, InstrumentName);
            scripInformationParameters.Add(Keys.SymbolName, SymbolName);
            scripInformationParameters.Add(Keys.Expirydate, ExpiryDate);
            scripInformationParameters.Add(Keys.OptionType, OptionType);
            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LoadingStrikePrice, m_strChksum, (data) =>
            {
                ProcessStrikePrice(data, mapkey, responseCallback);
            });

        }


        /// <summary>
        /// Pulls the StrikePrice array out of the reply. Only a fully successful reply is cached,
        /// so a failure never poisons the cache and the next call tries the network again.
        /// </summary>
        public void ProcessStrikePrice(object data, string mapkey, Action<JArray, int, string> responseCallback)
        {
            JObject downloadData = (JObject)data;
            JArray strikePriceArray = new JArray();

            Log.print("StrikePrices: " + downloadData);

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            // On failure the callback still receives a non-null, empty JArray, so callers can bind
            // to it without a null check.
            if (status == 1)
            {
                string stat = downloadData["data"]["stat"].ToString();
                if (stat == "Ok")
                {
                    strikePriceArray = (JArray)downloadData["data"]["StrikePrice"];
                    // Dictionary.Add is used here, so the key must not already be present when the
                    // reply arrives.
                    searchMap.Add(mapkey, strikePriceArray);
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = downloadData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }

            // The array passed on is the same instance stored in searchMap. Anything a caller
            // changes in it is seen by later cache hits.
            responseCallback(strikePriceArray, status, errorMessage);
        }


        /// <summary>
        /// Returns the expiry dates for an exchange, instrument and symbol, cached under the
        /// three-part key.
        /// </summary>
        public void LoadingExpiryDate(string Exchange, string InstrumentName, string SymbolName, Action<JArray, int, string> responseCallback)
        {

            // Example: Exchange "NFO", InstrumentName "FUTSTK", SymbolName "ABC" gives the key
            // "NFO~FUTSTK~ABC".
            string mapkey = Exchange + "~" + InstrumentName + "~" + SymbolName;

            if (searchMap.ContainsKey(mapkey))
            {
                responseCallback(searchMap[mapkey], 1, "OK");
                return;
            }

            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            scripInformationParameters.Add(Keys.InstrumentName, InstrumentName);
            scripInformationParameters.Add(Keys.SymbolName, SymbolName);

            // For the COMDTY instrument, an empty list is reported as success without any request.
            // This result is not stored in searchMap. The parameter object built just above goes
            // unused on this path.
            if (InstrumentName == "COMDTY")
            {
                responseCallback(new JArray(), 1, "OK");
                return;
            }

            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LoadingExpiryDate, m_strChksum, (data) =>
            {
                ProcessLoadingExpiryDate(data, mapkey, responseCallback);
            });
        }


        /// <summary>
        /// Same envelope handling as ProcessStrikePrice, but the list is read from "LoadExp".
        /// </summary>
        public void ProcessLoadingExpiryDate(object data, string mapkey, Action<JArray, int, string> responseCallback)
        {
            JObject downloadData = (JObject)data;
            JArray expiryDateArray = new JArray();

            Log.print("Symbols: " + downloadData);

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            if (status == 1)
            {
                string stat = downloadData["data"]["stat"].ToString();
                if (stat == "Ok")
                {
                    expiryDateArray = (JArray)downloadData["data"]["LoadExp"];
                    // Only a successful reply is cached. An empty COMDTY result never reaches this
                    // point.
                    searchMap.Add(mapkey, expiryDateArray);
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = downloadData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }

            responseCallback(expiryDateArray, status, errorMessage);
        }


        /// <summary>
        /// Returns the option types for a symbol and expiry, cached under a four-part key.
        /// </summary>
        public void LoadingOptionType(string Exchange, string InstrumentName, string SymbolName, string ExpiryDate, Action<JArray, int, string> responseCallback)
        {
            // This key has one part fewer than the strike-price key, so the two lists for the same
            // contract sit side by side in searchMap without clashing.
            string mapkey = Exchange + "~" + InstrumentName + "~" + SymbolName + "~" + ExpiryDate;
            if (searchMap.ContainsKey(mapkey))
            {
                responseCallback(searchMap[mapkey], 1, "OK");
                return;
            }

            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            scripInformationParameters.Add(Keys.InstrumentName, InstrumentName);
            scripInformationParameters.Add(Keys.SymbolName, SymbolName);
            scripInformationParameters.Add(Keys.Expirydate, ExpiryDate);
            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LoadingOptionType, m_strChksum, (data) =>
            {
                ProcessLoadingOptionType(data, mapkey, responseCallback);
            });
        }


        /// <summary>
        /// Same envelope handling as the other list loaders, reading the list from "Loadopt".
        /// </summary>
        public void ProcessLoadingOptionType(object data, string mapkey, Action<JArray, int, string> responseCallback)
        {
            JObject downloadData = (JObject)data;
            JArray optionTypeArray = new JArray();

            Log.print("OptionType : " + downloadData);
            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            if (status == 1)
            {
                string stat = downloadData["data"]["stat"].ToString();
                if (stat == "Ok")
                {
                    optionTypeArray = (JArray)downloadData["data"]["Loadopt"];
                    // The key must not already be present, because Dictionary.Add is used.
                    searchMap.Add(mapkey, optionTypeArray);
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = downloadData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }

            responseCallback(optionTypeArray, status, errorMessage);
        }


        /// <summary>
        /// Returns the symbol names for an exchange and instrument, cached under a two-part key.
        /// </summary>
        public void LoadingSymbolName(string Exchange, string InstrumentName, Action<JArray, int, string> responseCallback)
        {

            // Example: "NSE" and "EQ" give "NSE~EQ". An empty InstrumentName still produces
            // "NSE~", which is different from the bare exchange key used by LoadingInstrument.
            string mapkey = Exchange + "~" + InstrumentName;
            if (searchMap.ContainsKey(mapkey))
            {
                responseCallback(searchMap[mapkey], 1, "OK");
                return;
            }

            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            scripInformationParameters.Add(Keys.InstrumentName, InstrumentName);
            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LoadingSymbolName, m_strChksum, (data) =>
            {
                ProcessLoadingSymbol(data, mapkey, responseCallback);
            });
        }


        /// <summary>
        /// Same envelope handling as the other list loaders, reading the list from "Loadscrips".
        /// </summary>
        public void ProcessLoadingSymbol(object data, string mapkey, Action<JArray, int, string> responseCallback)
        {
            JObject downloadData = (JObject)data;
            JArray symbolNameArray = new JArray();

            Log.print("Symbols: " + downloadData);

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            if (status == 1)
            {
                string stat = downloadData["data"]["stat"].ToString();
                if (stat == "Ok")
                {
                    symbolNameArray = (JArray)downloadData["data"]["Loadscrips"];
                    // The cache entry is written before the callback runs, so a call made from
                    // inside the callback already gets a cache hit.
                    searchMap.Add(mapkey, symbolNameArray);
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = downloadData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }

            responseCallback(symbolNameArray, status, errorMessage);
        }


        /// <summary>
        /// Returns the instruments for an exchange. The cache key is the exchange name alone.
        /// </summary>
        public void LoadingInstrument(string Exchange, Action<JArray, int, string> responseCallback)
        {

            // Example: "NSE" is stored under "NSE".
            string mapkey = Exchange;

            if (searchMap.ContainsKey(mapkey))
            {
                responseCallback(searchMap[mapkey], 1, "OK");
                return;
            }

            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LoadingInstrument, m_strChksum, (data) =>
            {
                ProcessInstrument(data, mapkey, responseCallback);
            });
        }


        /// <summary>
        /// Like the other list loaders, except that an inner Emsg of "No Data" is reported as
        /// success.
        /// </summary>
        public void ProcessInstrument(object data, string mapkey, Action<JArray, int, string> responseCallback)
        {
            JObject downloadData = (JObject)data;
            JArray instrumentArray = new JArray();

            Log.print("Instruments: " + downloadData);

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            if (status == 1)
            {
                string stat = downloadData["data"]["stat"].ToString();
                if (stat == "Ok")
                {
                    instrumentArray = (JArray)downloadData["data"]["Loadinst"];
                    searchMap.Add(mapkey, instrumentArray);
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = downloadData["data"]["Emsg"].ToString();
                    status = -1;
                    // With "No Data", the callback receives status 1, an empty array and the
                    // message "No Data", not "OK". Nothing is cached, so the next call asks the
                    // server again.
                    if (errorMessage == "No Data")
                        status = 1;
                }
            }

            responseCallback(instrumentArray, status, errorMessage);
        }

        /// <summary>
        /// Searches equity scrips by free text within an exchange and group. The user id is
        /// included in the request. Results are not cached.
        /// </summary>
        public void EquityScripSearch(string Exchange, string SearchKey, string Group, Action<ObservableCollection<ScripModel>, int, string> responseCallback, Dictionary<string, ScripModel> SelectedScripDict)
        {
            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            scripInformationParameters.Add(Keys.SearchFor, SearchKey);
            scripInformationParameters.Add(Keys.Group, Group);
            // The parameters are built with the logged-in user's id, so this should only be called
            // after login parameters exist.
            scripInformationParameters.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.EquityScripSearch, m_strChksum, (data) =>
            {
                ProcessEquityScripSearch(data, responseCallback, SelectedScripDict);
            });

        }

        /// <summary>
        /// Converts every element of the reply's "data" array into a ScripModel and returns them as
        /// an ObservableCollection that can be bound directly.
        /// </summary>
        public void ProcessEquityScripSearch(object data, Action<ObservableCollection<ScripModel>, int, string> responseCallback, Dictionary<string, ScripModel> SelectedScripDict)
        {
            object downloadData = data;
            ObservableCollection<ScripModel> scripCollection = new ObservableCollection<ScripModel>();

            string errorMessage = ((JObject)downloadData)["error_message"].ToString();
            int status = Convert.ToInt32(((JObject)downloadData)["status"].ToString());

            if (status == 1)
            {
                // The loop walks the elements in server order, so the collection keeps the
                // server's ranking.
                foreach (JObject dataObject in (JArray)((JObject)downloadData)["data"])
                {
                    errorMessage = "OK";
                    // The first element whose stat is not "Ok" ends the loop, with status -1 and
                    // that element's Emsg. Scrips already added are still returned. With an empty
                    // array the message stays the server's error_message and the collection is
                    // empty.
                    if (dataObject["stat"].ToString() != "Ok")
                    {
                        errorMessage = dataObject["Emsg"].ToString();
                        status = -1;
                        break;
                    }
                    string key = dataObject["Symbol"].ToString() + dataObject["Exchange"].ToString();
                    SelectedScripDict.TryGetValue("", out ScripModel sp);
                    ScripModel scrip = sp;
                    if (scrip == null)
                    {
                        scrip = RestClient.Instance.OmneFeeder.GetScripModels(dataObject["Symbol"].ToString(), dataObject["Exchange"].ToString(), false);
                        scrip.ExchangeName = dataObject["Exch"].ToString();
                        scrip.ExchangeSegment = dataObject["Exchange"].ToString();
                        scrip.ScripName = dataObject["Scripname"].ToString();
                        scrip.Token = dataObject["Symbol"].ToString();
                        scrip.TradingSymbol = dataObject["Tsym"].ToString();
                        // When the model from GetScripModels has no DisplaySymbol yet, the trading
                        // symbol is used, so the list always has text to show. A DisplaySymbol
                        // that is already set is kept.
                        scrip.DisplaySymbol = scrip.DisplaySymbol != null ? scrip.DisplaySymbol : scrip.TradingSymbol;
                        // The precision is fixed at two decimals for every equity search result,
                        // not read from the reply.
                        scrip.DecimalPrecision = 2;
                    }
                    scripCollection.Add(scrip);
                }
            }

            // The collection is passed on even after a failure part-way through, together with the
            // status -1.
            responseCallback(scripCollection, status, errorMessage);
        }

        /// <summary>
        /// Returns the cash-segment groups for an exchange, cached with the bare exchange name as
        /// the key.
        /// </summary>
        public void LoadEquityGroup(string Exchange, Action<JArray, int, string> responseCallback)
        {
            string mapkey = Exchange;

            if (searchMap.ContainsKey(mapkey))
            {
                responseCallback(searchMap[mapkey], 1, "OK");
                return;
            }

            JObject scripInformationParameters = new JObject();
            scripInformationParameters.Add(Keys.Exchange, Exchange);
            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LoadEquityGroup, m_strChksum, (data) =>
            {
                ProcessEquityGroup(data, mapkey, responseCallback);
            });
        }

        /// <summary>
        /// Same envelope handling as the other list loaders, reading the list from "Groupcash".
        /// </summary>
        public void ProcessEquityGroup(object data, string mapkey, Action<JArray, int, string> responseCallback)
        {
            JObject downloadData = (JObject)data;
            JArray grouptArray = new JArray();

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            if (status == 1)
            {
                var stat = downloadData["data"]["stat"].ToString();
                if (stat == "Ok")
                {
                    // The cache is filled only on an "Ok" stat, so a failed group request is
                    // retried on the next call.
                    grouptArray = (JArray)downloadData["data"]["Groupcash"];
                    searchMap.Add(mapkey, grouptArray);
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = downloadData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }

            responseCallback(grouptArray, status, errorMessage);
        }

        /// <summary>
        /// Requests the option chain for an existing contract. It does this by asking the
        /// strike-price endpoint with a symbol and option type cut out of the model's trading
        /// symbol. The result is not cached.
        /// </summary>
        public void LoadingOptionChain(ScripModel model, Action<JArray, int, string> responseCallback)
        {

            // No request is made when the expiry is empty or the literal "NA", which
            // non-derivative scrips are expected to carry. A null ExpiryDate passes both tests and
            // enters the block.
            if (model.ExpiryDate !="" && model.ExpiryDate != "NA")
            {
                try
                {
                    JObject scripInformationParameters = new JObject();
                    // The regex matches two digits, three capital letters, then a number with an
                    // optional decimal part. Splitting on that match leaves the text before it and
                    // the text after it. Example: "ABC12XYZ150.5PE" gives ["ABC", "PE"].
                    var tempSymbol = System.Text.RegularExpressions.Regex.Split(model.TradingSymbol, @"\d{2}[A-Z]{3}\d+\.?\d*");

                    scripInformationParameters.Add(Keys.Exchange, model.ExchangeName);
                    scripInformationParameters.Add(Keys.InstrumentName, model.InstrumentName);
                    scripInformationParameters.Add(Keys.SymbolName, tempSymbol[0]);

                    scripInformationParameters.Add(Keys.Expirydate, model.ExpiryDate);
                    // When the trading symbol contains no such match, Split returns one element,
                    // and reading index 1 throws. The catch below turns that into a callback with
                    // status -1.
                    scripInformationParameters.Add(Keys.OptionType, tempSymbol[1]);
                    string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
                    // This uses the same endpoint as LoadingStrikePrice but goes through
                    // ProcessOptionChain, which does not touch searchMap.
                    NetworkManager.GetData(ServerUrl.LoadingStrikePrice, m_strChksum, (data) =>
                    {
                        ProcessOptionChain(data, responseCallback);
                    });
                }
                catch (Exception)
                {
                    // The callback is null-checked here and in ProcessOptionChain, unlike the
                    // other loaders, so a null callback is allowed on this path.
                    responseCallback?.Invoke(null, -1, "");
                }


            }
            responseCallback?.Invoke(null, -1, "");
        }
        /// <summary>
        /// Reads the StrikePrice array from the reply without caching it. On failure it reports an
        /// empty array with the server's message, or with Emsg and status -1.
        /// </summary>
        public void ProcessOptionChain(object data, Action<JArray, int, string> responseCallback)
        {
            JObject downloadData = (JObject)data;
            JArray optionChainArray = new JArray();

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            if (status == 1)
            {
                string stat = downloadData["data"]["stat"].ToString();
                if (stat == "Ok")
                {
                    // The same reply field as ProcessStrikePrice is read here, because both go to
                    // the same endpoint.
                    optionChainArray = (JArray)downloadData["data"]["StrikePrice"];
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = downloadData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }
            responseCallback?.Invoke(optionChainArray, status, errorMessage);
        }

        /// <summary>
        /// Resolves the scrip for one basket stock through the equity search endpoint. The model's
        /// OmnisysCode must have the form "search-group".
        /// </summary>
        public void EquityScripSearchForThemeTrading(BasketStockModel model, Action<ScripModel, int, string> responseCallback)
        {
            JObject scripInformationParameters = new JObject();
            // Example: OmnisysCode "ABC-EQ" sends SearchFor "ABC" and Group "EQ". A code with no
            // '-' throws at index 1 before any request is made.
            string[] Omnisarray = model.OmnisysCode.Split('-');
            scripInformationParameters.Add(Keys.Exchange, model.Exchange);
            scripInformationParameters.Add(Keys.SearchFor, Omnisarray[0]);
            scripInformationParameters.Add(Keys.Group, Omnisarray[1]);
            scripInformationParameters.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());

            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.EquityScripSearch, m_strChksum, (data) =>
            {
                ProcessEquityScripSearchForThemeTrading(data, model, responseCallback);
            });
        }

        /// <summary>
        /// Builds a ScripModel from the first search hit only. Any further elements in the reply
        /// are ignored.
        /// </summary>
        public void ProcessEquityScripSearchForThemeTrading(object data, BasketStockModel datamodel,
            Action<ScripModel, int, string> responseCallback)
        {
            var downloadData = (JObject)data;

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            ScripModel scrip = null;
            if (status == 1)
            {
                var tempToken = (JArray)downloadData["data"];
                // An empty data array, or a first element whose stat is not "Ok", leaves the scrip
                // null. The status still stays 1 with the server's error_message, so callers must
                // check the model for null as well as the status.
                if (tempToken.Count > 0)
                {

                    // Only the first element's stat is checked, because only that element is used.
                    var current = tempToken[0] as JObject;
                    var stat = current["stat"];
                    if (stat.ToString().Equals("Ok"))
                    {
                        scrip = RestClient.Instance.OmneFeeder.GetScripModels(tempToken[0]["Symbol"].ToString(), tempToken[0]["Exchange"].ToString(), false);
                        scrip.ExchangeName = tempToken[0]["Exch"].ToString();
                        scrip.ExchangeSegment = tempToken[0]["Exchange"].ToString();
                        scrip.ScripName = tempToken[0]["Scripname"].ToString();
                        scrip.Token = tempToken[0]["Symbol"].ToString();
                        scrip.TradingSymbol = tempToken[0]["Tsym"].ToString();
                        scrip.DecimalPrecision = 2;
                    }
                }

            }
            // The basket model is updated before the callback runs. A failed lookup overwrites any
            // earlier ScripModel with null.
            datamodel.ScripModel = scrip;
            responseCallback(scrip, status, errorMessage);
        }

        /// <summary>
        /// Same lookup as EquityScripSearchForThemeTrading, but for a portfolio item. The
        /// OmnisysCode must also be of the form "search-group".
        /// </summary>
        public void EquityScripSearchForTheme(PortfolioDetailModel model, Action<ScripModel, int, string> responseCallback)
        {
            JObject scripInformationParameters = new JObject();
            string[] Omnisarray = model.OmnisysCode.Split('-');
            scripInformationParameters.Add(Keys.Exchange, model.Exchange);
            scripInformationParameters.Add(Keys.SearchFor, Omnisarray[0]);
            scripInformationParameters.Add(Keys.Group, Omnisarray[1]);
            scripInformationParameters.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());

            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.EquityScripSearch, m_strChksum, (data) =>
            {
                ProcessEquityScripSearchForTheme(data, model, responseCallback);
            });
        }

        /// <summary>
        /// Mirrors ProcessEquityScripSearchForThemeTrading for PortfolioDetailModel: first hit
        /// only, null when nothing usable comes back.
        /// </summary>
        public void ProcessEquityScripSearchForTheme(object data, PortfolioDetailModel datamodel,
       Action<ScripModel, int, string> responseCallback)
        {
            var downloadData = (JObject)data;

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            ScripModel scrip = null;
            if (status == 1)
            {
                var tempToken = (JArray)downloadData["data"];
                if (tempToken.Count > 0)
                {
                    var current = tempToken[0] as JObject;
                    var stat = current["stat"];
                    if (stat.ToString().Equals("Ok"))
                    {
                        scrip = RestClient.Instance.OmneFeeder.GetScripModels(tempToken[0]["Symbol"].ToString(), tempToken[0]["Exchange"].ToString(), false);
                        scrip.ExchangeName = tempToken[0]["Exch"].ToString();
                        scrip.ExchangeSegment = tempToken[0]["Exchange"].ToString();
                        scrip.ScripName = tempToken[0]["Scripname"].ToString();
                        scrip.Token = tempToken[0]["Symbol"].ToString();
                        scrip.TradingSymbol = tempToken[0]["Tsym"].ToString();
                        scrip.DecimalPrecision = 2;
                    }
                }

            }
            // The portfolio model's ScripModel is replaced even when the lookup found nothing, so
            // a failure clears it.
            datamodel.ScripModel = scrip;
            responseCallback(scrip, status, errorMessage);
        }

        /// <summary>
        /// Looks up a research item's scrip. The exchange is always "NSE", and the full symbol is
        /// sent as the search text.
        /// </summary>
        public void EquityScripSearchForResearchDetail(ResearchModel model, Action<ScripModel, int, string> responseCallback)
        {
            JObject scripInformationParameters = new JObject();
            // The split is used only for the group. Example: symbol "ABC-EQ" sends SearchFor
            // "ABC-EQ" and Group "EQ". A symbol with no '-' throws before the request.
            string[] Omnisarray = model.symbol.Split('-');
            scripInformationParameters.Add(Keys.Exchange, "NSE");
            scripInformationParameters.Add(Keys.SearchFor, model.symbol);
            scripInformationParameters.Add(Keys.Group, Omnisarray[1]);
            scripInformationParameters.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());

            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.EquityScripSearch, m_strChksum, (data) =>
            {
                ProcessEquityScripSearchForResearchDetail(data, model, responseCallback);
            });
        }

        /// <summary>
        /// Unlike the theme variants, this writes straight into datamodel.ScripModel and passes
        /// GetScripModels the flag true.
        /// </summary>
        public void ProcessEquityScripSearchForResearchDetail(object data, ResearchModel datamodel,
            Action<ScripModel, int, string> responseCallback)
        {
            var downloadData = (JObject)data;

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());

            if (status == 1)
            {
                var tempToken = (JArray)downloadData["data"];
                if (tempToken.Count > 0)
                {
                    var current = tempToken[0] as JObject;
                    var stat = current["stat"];
                    if (stat.ToString().Equals("Ok"))
                    {
                        // The model is assigned first and then filled in, so the research item
                        // already holds the GetScripModels result while its fields are being set.
                        datamodel.ScripModel = RestClient.Instance.OmneFeeder.GetScripModels(tempToken[0]["Symbol"].ToString(), tempToken[0]["Exchange"].ToString(),true);
                        datamodel.ScripModel.ExchangeName = tempToken[0]["Exch"].ToString();
                        datamodel.ScripModel.ExchangeSegment = tempToken[0]["Exchange"].ToString();
                        datamodel.ScripModel.ScripName = tempToken[0]["Scripname"].ToString();
                        datamodel.ScripModel.Token = tempToken[0]["Symbol"].ToString();
                        datamodel.ScripModel.TradingSymbol = tempToken[0]["Tsym"].ToString();
                        datamodel.ScripModel.DecimalPrecision = 2;
                    }
                }
            }

            datamodel.ScripModel = datamodel.ScripModel;
            // When nothing usable is found, the research item keeps whatever ScripModel it had
            // before, and the callback receives that model, which may be null.
            responseCallback(datamodel.ScripModel, status, errorMessage);
        }
        /// <summary>
        /// Overload that resolves a single scrip from a "search-group" symbol on a given exchange.
        /// The whole symbol is sent as the search text, and the part after the first '-' is sent as
        /// the group.
        /// </summary>
        public void EquityScripSearch(string symbol, string exchange, Action<ScripModel, int, string> responseCallback)
        {
            JObject scripInformationParameters = new JObject();
            // Example: "ABC-EQ" gives the group "EQ". Text after a second '-' is not used, because
            // only index 1 is read.
            string[] Omnisarray = symbol.Split('-');
            scripInformationParameters.Add(Keys.Exchange, exchange);
            scripInformationParameters.Add(Keys.SearchFor, symbol);
            scripInformationParameters.Add(Keys.Group, Omnisarray[1]);
            scripInformationParameters.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());

            string m_strChksum = Crypto.prepareParameters(scripInformationParameters.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.EquityScripSearch, m_strChksum, (data) =>
            {
                ProcessEquityScripSearch(data, responseCallback);
            });
        }

        /// <summary>
        /// Single-result counterpart of the list overload above. It returns a ScripModel for the
        /// first hit, or null.
        /// </summary>
        public void ProcessEquityScripSearch(object data,Action<ScripModel, int, string> responseCallback)
        {
            var downloadData = (JObject)data;

            string errorMessage = downloadData["error_message"].ToString();
            int status = Convert.ToInt32(downloadData["status"].ToString());
            ScripModel scrip = null;

            if (status == 1)
            {
                var tempToken = (JArray)downloadData["data"];
                if (tempToken.Count > 0)
                {
                    var current = tempToken[0] as JObject;
                    var stat = current["stat"];
                    if (stat.ToString().Equals("Ok"))
                    {
                        // The flag is true here, while the list search passes false.
                        scrip = RestClient.Instance.OmneFeeder.GetScripModels(tempToken[0]["Symbol"].ToString(), tempToken[0]["Exchange"].ToString(), true);
                        scrip.ExchangeName = tempToken[0]["Exch"].ToString();
                        scrip.ExchangeSegment = tempToken[0]["Exchange"].ToString();
                        scrip.ScripName = tempToken[0]["Scripname"].ToString();
                        scrip.Token = tempToken[0]["Symbol"].ToString();
                        scrip.TradingSymbol = tempToken[0]["Tsym"].ToString();
                        scrip.DecimalPrecision = 2;
                    }
                }
               
            }
            
            // Status 1 with a null model means the server answered but returned no usable first
            // hit. Any other status means the request itself failed.
            responseCallback(scrip, status, errorMessage);
        }
    }
}

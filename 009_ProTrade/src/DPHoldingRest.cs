/*
 * Fetches depository holdings for a depository id and blocks or releases shares as collateral,
 * reporting every outcome to a callback on the main thread. GetDPHoldings first waits for the
 * regular holdings from the holding service, then requests the depository list. It merges both in
 * GetdpHoldingsResponse: each depository entry becomes a DPHoldingModel with per-segment blocked
 * quantities from FillTheModelData and a free quantity cut to whole shares by StringToInt. The
 * four block and release methods build a request object, prepare it with the session's sUserToken,
 * and share two parsers that map the server's stat and emsg fields to a status code and message.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class DPHoldingRest : IDPHoldingsService
    {
        Crypto Crypto;
        /// <summary>
        /// Rebuilt from scratch on every holdings response rather than accumulated across calls.
        /// </summary>
        ObservableCollection<DPHoldingModel> _dpHoldinglList;

        public DPHoldingRest()
        {
            Crypto = new Crypto();
        }
        public void GetDPHoldings(string dpId, bool IsSelectedReleaseHolding, List<string> exhangeList, 
            Action<int, string, string, ObservableCollection<DPHoldingModel>> responseCallback)
        {
            // The depository request is sent only from inside this callback, so it always follows
            // the regular holdings fetch; the holding service's code and message are ignored and
            // only the holdings object is carried into the merge.
            Action<Holdings, int, string> result = (
                Holdings h, int c, string m) =>
            {
                JObject requestObj = new JObject();
                requestObj.Add("dpId", dpId);
                String sParameter = Crypto.prepareParameters(requestObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
                NetworkManager.GetData(ServerUrl.GETDPHOLDINGS, sParameter, (o) =>
                {
                    GetdpHoldingsResponse(dpId, IsSelectedReleaseHolding, exhangeList, h, o, responseCallback);
                });
            };
            RestClient.Instance.GetHoldingService().GetAllHoldings(result);
        }

        private void GetdpHoldingsResponse(string dpId, bool IsSelectedReleaseHolding, List<string> exhangeList, Holdings holdings, object data, 
            Action<int, string, string, ObservableCollection<DPHoldingModel>> responseCallback)
        {
            JObject dataObj = (JObject)data;

            // When the outer status isn't 1 this message is returned with the server's status as
            // is and an empty list.
            String _Message = dataObj["error_message"].ToString();
            String _emptyMessage = null;
            var dpHoldingList = new ObservableCollection<DPHoldingModel>();
            _dpHoldinglList = dpHoldingList;

            Int32 _errorcode = Convert.ToInt32(dataObj["status"].ToString());
            if (_errorcode == 1)
            {
                var Dataarray = (JArray)dataObj["data"];
                string errorCode = null;
                if (Dataarray.Count > 0)
                {
                    // A stat field on the first entry marks an error reply; a normal holdings list
                    // carries no stat, so null here selects the success path.
                    errorCode = (Dataarray[0]["stat"] != null) ? Dataarray[0]["stat"].ToString() : null;
                }

                if (errorCode == null)
                {
                    // prarr is read as the user's permitted segments; if it contains MTF, the
                    // margin option is made visible on every model.
                    JArray jArray = (JArray)RestClient.Instance.UserParameter.GetUserParameter("prarr");
                    string[] allowedExchangeSegments = new string[jArray.Count];

                    for (int i = 0; i < jArray.Count; i++)
                    {
                        allowedExchangeSegments[i] = jArray[i].ToString();
                    }
                    bool isMarginExchangeAllowed = allowedExchangeSegments.Contains(Keys.MTF);
                    Dictionary<string, JObject> HoldingHashMap = new Dictionary<string, JObject>();

                    _Message = Keys.OK;
                    // Builds an ISIN lookup from the regular holdings. cashQty is held minus used
                    // quantity, which becomes null if either is null, and when an ISIN repeats
                    // only its first holding is kept.
                    foreach (HoldingModel h in holdings.HoldingsModel)
                    {
                        if (!HoldingHashMap.ContainsKey(h.Isin))
                        {
                            int? cashqty = (h.Holdqty - h.Usedqty);
                            JObject mapInfo = new JObject();
                            mapInfo.Add(Keys.cashQty, cashqty);
                            mapInfo.Add(Keys.Usedqty, h.Usedqty);
                            mapInfo.Add(Keys.foQty, h.HUqty);
                            mapInfo.Add(Keys.curQty, h.WHqty);
                            mapInfo.Add(Keys.availableQty, h.AvailableQty);
                            HoldingHashMap.Add(h.Isin, mapInfo);
                        }
                    }
                    if (Dataarray.Count > 0)
                    {
                        for (int i = 0; i < Dataarray.Count; i++)
                        {
                            JObject dataJson = (JObject)Dataarray[i];
                            DPHoldingModel model = new DPHoldingModel();
                            model.SymbolName = dataJson[Keys.symbolName].ToString();
                            model.Isin = dataJson[Keys.isin].ToString();
                            model.MerchantRefNumber = dataJson[Keys.merRefNo].ToString();
                            model.SecondsSinceBOE = dataJson[Keys.secondsSinceBoe].ToString();
                            model.Usecs = dataJson[Keys.usecs].ToString();
                            model.dpId = dpId;
                            model.IsMtfVisible = isMarginExchangeAllowed;
                            // Only entries with segment quantities go through FillTheModelData; in
                            // release mode, a model whose ISIN is in the lookup also receives the
                            // whole lookup, not just its own entry.
                            if (((JArray)dataJson["segQty"]).Count > 0)
                            {
                                if (IsSelectedReleaseHolding && HoldingHashMap.ContainsKey(model.Isin))
                                {
                                    model = FillTheModelData(model, dataJson);
                                    model.HoldingISINMAP = HoldingHashMap;
                                }
                                else
                                {
                                    model = FillTheModelData(model, dataJson);
                                }
                                // Segments absent from segQty leave their field null, so they are
                                // set to 0 here.
                                model.CashDPQty = (model.CashDPQty != null) ? model.CashDPQty : 0;
                                model.FoDPQty = (model.FoDPQty != null) ? model.FoDPQty : 0;
                                model.CurrDPQty = (model.CurrDPQty != null) ? model.CurrDPQty : 0;
                                model.MTFDPQty = (model.MTFDPQty != null) ? model.MTFDPQty : 0;
                                
                            }

                            // Free quantity is truncated to whole shares and added to the blocked
                            // total, e.g. free "10.000" with CASH 5 and FO 3 blocked gives
                            // HoldingFreeQty "10", AvailableQty 10 and TotalQty 18.
                            model.HoldingFreeQty = StringToInt(dataJson[Keys.holdingsFreeQty].ToString()).ToString();
                            model.AvailableQty = StringToInt(dataJson[Keys.holdingsFreeQty].ToString());
                            model.TotalQty = StringToInt(model.HoldingFreeQty) + model.TotalQty;
                            dpHoldingList.Add(model);
                        }
                    }
                }
                else
                {
                    // An emsg of exactly "No data" is not treated as a failure: the code returns
                    // to 1 with an empty list, and the message is also passed as the empty-state
                    // text. Any other emsg is returned with -1.
                    _errorcode = -1;
                    //Handling no data error 
                    _Message = Dataarray[0]["emsg"].ToString();
                    if (_Message.Equals("No data"))
                    {
                        _emptyMessage = Dataarray[0]["emsg"].ToString();
                        _errorcode = 1;
                    }
                }
            }

            // The callback always runs on the main thread, so callers can update bound UI directly
            // from it.
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(_errorcode, _Message, _emptyMessage, dpHoldingList);
            });

        }
        /// <summary>
        /// Returns the integer part before the first dot, e.g. "12.50" splits to ["12","50"] and
        /// gives 12; text without a dot is parsed whole.
        /// </summary>
        private int StringToInt(string data)
        {
            string[] array = null;
            if (data.Contains("."))
            {
                array = data.Split('.');
            }

            if (array != null && array.Length != 0)
            {
                return Utility.ParseInt(array[0]).Value;
            }

            return Utility.ParseInt(data).Value;
        }
        private DPHoldingModel FillTheModelData(DPHoldingModel model, JObject dataObj)
        {
            // Reset so TotalQty sums only this entry's blocked quantities across its segments.
            model.TotalQty = 0;
            foreach (JObject _data in (JArray)dataObj["segQty"])
            {
                // Each segment's blocked quantity goes to its own field; a segment other than
                // CASH, FO, CUR or MTF sets no field but still counts toward TotalQty.
                if (_data[Keys.segment].ToString().Equals(Keys.CASH))
                {
                    model.CashDPQty = StringToInt(_data["holdingsBlockQty"].ToString());
                }
                else if (_data[Keys.segment].ToString().Equals("FO"))
                {
                    model.FoDPQty = StringToInt(_data["holdingsBlockQty"].ToString());
                }
                else if (_data[Keys.segment].ToString().Equals(Keys.CUR))
                {
                    model.CurrDPQty = StringToInt(_data["holdingsBlockQty"].ToString());
                }
                else if (_data[Keys.segment].ToString().Equals(Keys.MTF))
                {
                    model.MTFDPQty = StringToInt(_data["holdingsBlockQty"].ToString());
                }
                // HoldingBlockQty and Segment are overwritten on each pass, so they keep the last
                // segment listed; e.g. [CASH 5, FO 3] leaves Segment FO, HoldingBlockQty "3",
                // CashDPQty 5, FoDPQty 3 and TotalQty 8.
                model.HoldingBlockQty = _data[Keys.holdingsBlockQty].ToString();
                model.TotalQty = model.TotalQty + StringToInt(model.HoldingBlockQty);
                model.Segment = _data[Keys.segment].ToString();
            }
            return model;
        }
        public void BlockDPHoldings(String dpId, String Segment, String blockQty, String isin, Action<int, string> responseCallback)
        {
            String collateral;
            // CUR and FO get collateral valuation "2" and everything else "1"; the comparison uses
            // Segment as passed, before it is upper-cased for the request.
            if (Segment.Equals(Keys.CUR) || Segment.Equals(Keys.FO))
            {
                collateral = "2";
            }
            else
            {
                collateral = "1";
            }
            JObject requestObj = new JObject();
            requestObj.Add(Keys.dpId, dpId);
            requestObj.Add(Keys.blockQty, blockQty);
            requestObj.Add(Keys.isin, isin);
            requestObj.Add(Keys.actid, RestClient.Instance.UserParameter.getAccountId());
            requestObj.Add(Keys.collateral, Keys.N);
            requestObj.Add(Keys.segment, Segment.ToUpper());
            requestObj.Add(Keys.collateralValuation, collateral);
            requestObj.Add(Keys.sourceUserId, RestClient.Instance.LoginParameter.getUserId());
            String sParameter = Crypto.prepareParameters(requestObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.BLOCKDPHOLDINGS, sParameter, (o) =>
            {
                BlockdpHoldingsResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Same request shape as a block, but it sends freeQty and no collateral valuation; it
        /// shares ReleasedpHoldingsResponse with the margin release.
        /// </summary>
        public void ReleaseDPHoldings(String dpId, String Segment, String freeQty, string isin, Action<int, string> responseCallback)
        {
            JObject requestObj = new JObject();
            requestObj.Add(Keys.dpId, dpId);
            requestObj.Add(Keys.freeQty, freeQty);
            requestObj.Add(Keys.isin, isin);
            requestObj.Add(Keys.actid, RestClient.Instance.UserParameter.getAccountId());
            requestObj.Add(Keys.collateral, Keys.N);
            requestObj.Add(Keys.segment, Segment.ToUpper());
            requestObj.Add(Keys.sourceUserId, RestClient.Instance.LoginParameter.getUserId());
            String sParameter = Crypto.prepareParameters(requestObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.RELEASEDPHOLDINGS, sParameter, (o) =>
            {
                ReleasedpHoldingsResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// The margin variant names the product as MTF instead of sending an ISIN and segment, and
        /// reuses the block endpoint and parser.
        /// </summary>
        public void BlockOfflineDPHoldings(String dpId, String blockQty, Action<int, string> responseCallback)
        {
            JObject requestObj = new JObject();
            requestObj.Add(Keys.dpId, dpId);
            requestObj.Add(Keys.blockQty, blockQty);
            requestObj.Add(Keys.actid, RestClient.Instance.UserParameter.getAccountId());
            requestObj.Add(Keys.collateral, Keys.N);
            requestObj.Add(Keys.sourceUserId, RestClient.Instance.LoginParameter.getUserId());
            requestObj.Add(Keys.product, Keys.MTF);
            String sParameter = Crypto.prepareParameters(requestObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.BLOCKDPHOLDINGS, sParameter, (o) =>
            {
                BlockdpHoldingsResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Margin release mirrors the margin block: it sends product MTF with freeQty and no ISIN
        /// or segment.
        /// </summary>
        public void ReleaseOfflineDPHoldings(String dpId, String freeQty, Action<int, string> responseCallback)
        {
            JObject requestObj = new JObject();
            requestObj.Add(Keys.dpId, dpId);
            requestObj.Add(Keys.freeQty, freeQty);
            requestObj.Add(Keys.product, Keys.MTF);
            requestObj.Add(Keys.actid, RestClient.Instance.UserParameter.getAccountId());
            requestObj.Add(Keys.collateral, Keys.N);
            requestObj.Add(Keys.sourceUserId, RestClient.Instance.LoginParameter.getUserId());
            String sParameter = Crypto.prepareParameters(requestObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.RELEASEDPHOLDINGS, sParameter, (o) =>
            {
                ReleasedpHoldingsResponse(o, responseCallback);
            });
        }

        private void BlockdpHoldingsResponse(object data, Action<int, string> responseCallback)
        {
            String _Message = "";
            JObject dataObj = (JObject)data;
            _Message = dataObj["error_message"].ToString();

            // Success needs outer status 1 and data.stat exactly "Ok". Any other stat turns the
            // code to -1 with emsg as the message, while any other outer status is passed through
            // with error_message.
            Int32 _errorcode = Convert.ToInt32(dataObj["status"].ToString());
            if (_errorcode == 1)
            {
                var errorCode = dataObj["data"]["stat"].ToString();
                if (errorCode == "Ok")
                {
                    _Message = Keys.OK;
                }
                else
                {
                    _Message = dataObj["data"]["emsg"].ToString();
                    _errorcode = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(_errorcode, _Message);
            });
        }

        private void ReleasedpHoldingsResponse(object data, Action<int, string> responseCallback)
        {
            String _Message = "";
            JObject dataObj = (JObject)data;
            _Message = dataObj["error_message"].ToString();

            Int32 _errorcode = Convert.ToInt32(dataObj["status"].ToString());
            if (_errorcode == 1)
            {
                var errorCode = dataObj["data"]["stat"].ToString();
                if (errorCode == "Ok")
                {
                    // With stat Ok the code stays 1 even when text isn't SUCCESS; text then
                    // becomes the message, so only Keys.OK as the message marks a plain success.
                    if (dataObj["data"]["text"].ToString().Equals(Keys.SUCCESS, StringComparison.OrdinalIgnoreCase))
                    {
                        _Message = Keys.OK;
                    }
                    else
                    {
                        _Message = dataObj["data"]["text"].ToString();
                    }

                }
                else
                {
                    _Message = dataObj["data"]["emsg"].ToString();
                    _errorcode = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(_errorcode, _Message);
            });
        }

    }
}

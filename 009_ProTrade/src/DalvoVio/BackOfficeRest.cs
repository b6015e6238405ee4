/*
 * Fetches back-office reports for the logged-in user from a SOAP service reached through
 * NetworkManager, and turns each reply into an ObservableCollection of row models for the UI. Each
 * public Get method builds an XML SOAP body with a matching Construct method and sends it with the
 * user id and a report-specific action constant. It routes the reply to a private parser, which
 * checks the status and pulls the result string out of the JSON-shaped SOAP envelope. The parser
 * splits that string on '~' and builds rows from the second piece, putting "-" in place of empty
 * values. The parsed list is stored in a per-report field and handed to the caller's callback on
 * the main thread, together with a code of 1 or -1 and a message.
 */
using System;
using System.Security;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace DalvoVio
{
    /// <summary>
    /// Implements IBackOfficeService. Every public method here returns void and reports its outcome
    /// only through the callback passed in, which receives the code, the message and the list.
    /// </summary>
    public class BackOfficeRest : IBackOfficeService
    {
        Crypto Crypto;
        /// <summary>
        /// Each collection field holds the list built by the latest parse of its report. A parser
        /// assigns a new collection before filling it, and the main-thread callback reads the field
        /// when it runs. A reply that fails before that assignment leaves the field as it was, so
        /// the list handed over with code -1 may come from an earlier reply, or be null if none was
        /// parsed yet. Callers should check the code, not the list, to tell success.
        /// </summary>
        ObservableCollection<BOFinStatementModel> FinStatementList;
        ObservableCollection<BOGlobalTransactionModel> GlobalTransactionList;
        ObservableCollection<BOCapitalGainModel> CapitalGainList;
        ObservableCollection<BOGlobalDeliveryModel> GlobalDeliveryList;
        ObservableCollection<BODematDetailModel> DematDetailList;
        ObservableCollection<BOProfitLossModel> ProfitAndLossList;
        ObservableCollection<BOYearBillModel> YearBillList;
        ObservableCollection<BOForm10Model> Form10List;
        ObservableCollection<BODigiContractModel> DigitalContractList;

        public BackOfficeRest()
        {
            Crypto = new Crypto();
        }

        #region call backoffice API

        /*GetFinStatement*/
        public void GetFinStatement(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter,
            int? tnIncludemargin, int? tnEconfirmation, Action<int, string, ObservableCollection<BOFinStatementModel>> responseCallback)
        {
            // The user id is read from the login parameters held by RestClient.Instance. It
            // travels to GetBackOfficeReport as its own argument, next to the SOAP body.
            var user = RestClient.Instance.LoginParameter.getUserId();
            // Both nullable ints are written straight into the XML. A null value produces an empty
            // element, and 0 is written as "0".
            var myIn = ConstructFinStatementSoapRequest(tcFinYear, tcClientcode, tcStartdate, tcEnddate, tcFirmfilter, tnIncludemargin, tnEconfirmation);
            // BACKOFFICEURL is shared by every report. The action constant passed here, together
            // with the operation element inside the body, picks which report the service builds.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.FINSTATEMENTACTION, (o) =>
            {
                // The reply object is passed to the parser unchanged, and the parser does all
                // status checking and error mapping.
                GetFinStatementResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// The reply is expected as a JObject holding "status" and "data", where "data" is a JSON
        /// string of the SOAP envelope. Convert.ToInt32 throws on a missing or non-numeric status,
        /// and JObject.Parse throws on a malformed envelope. In both cases the exception is caught
        /// and the callback receives -1 and "NOT OK".
        /// </summary>
        void GetFinStatementResponse(object data, Action<int, string, ObservableCollection<BOFinStatementModel>> responseCallback)
        {
            // If the reply is null the cast gives null. The first indexer inside the try then
            // throws, and the catch turns this into the -1 / "NOT OK" result.
            var xtxt = (JObject)data;

            // These start values matter when the status is 1 and the array is empty. The loop
            // never runs, so the callback gets code 1, an empty message and an empty list.
            string message = "";
            int code = -1;
            try
            {
                // The status token is read as text and then converted. For example, a status of 1
                // or "1" gives the text "1", which becomes 1.
                code = Convert.ToInt32(xtxt["status"].ToString());

                // Any status other than 1, such as 0 or 2, is folded into -1, so callers only ever
                // see 1 or -1.
                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    // The string cast reads the raw value of the "data" token. Keys in the parsed
                    // envelope keep their XML prefixes, so the path below must name "s:Envelope"
                    // and "s:Body" literally.
                    var xdatatxt = JObject.Parse((string)xdata);
                    // If any step of this path is missing, the indexer returns null and the next
                    // step throws. That lands in the catch, so a reply with a different envelope
                    // shape is reported as a plain failure.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getFinancialstmtResponse"]["getFinancialstmtResult"].ToString();
                    // The result text is split on '~' and only the piece at index 1 is read, as a
                    // JSON array of rows. For example, "X~[{...},{...}]" gives two pieces and two
                    // rows. Anything after a further '~' is not read.
                    var ztxt = ytxt1.Split('~');

                    // A result with no '~' at all gives one piece and counts as a failure, even
                    // though the status was 1.
                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        // JArray.Parse throws if the second piece is not a JSON array, for example
                        // an object or plain text. That also ends in the catch.
                        var ytxt = JArray.Parse(ztxt[1]);

                        // The new collection is assigned before the loop. If a row throws part way
                        // through, the field keeps the rows added so far while the callback gets
                        // -1.
                        FinStatementList = new ObservableCollection<BOFinStatementModel>();
                        foreach (var item in ytxt)
                        {
                            // Every key read below must be present in the row. A missing key gives
                            // a null token, and calling ToString on it throws, which fails the
                            // whole report instead of skipping that row. A JSON null or an empty
                            // string turns into "-", so no cell is ever blank.
                            var model = new BOFinStatementModel();
                            model.CBANKCODE = item["CBANKCODE"].ToString() == "" ? "-" : item["CBANKCODE"].ToString();
                            model.DDTOFTRAN = item["DDTOFTRAN"].ToString() == "" ? "-" : item["DDTOFTRAN"].ToString();
                            model.CVOUCHER = item["CVOUCHER"].ToString() == "" ? "-" : item["CVOUCHER"].ToString();

                            model.NDAMOUNT = item["NDAMOUNT"].ToString() == "" ? "-" : item["NDAMOUNT"].ToString();
                            model.NCAMOUNT = item["NCAMOUNT"].ToString() == "" ? "-" : item["NCAMOUNT"].ToString();
                            model.NRUNNINGBALANCE = item["NRUNNINGBALANCE"].ToString() == "" ? "-" : item["NRUNNINGBALANCE"].ToString();

                            model.CDESCRIPT = item["CDESCRIPT"].ToString() == "" ? "-" : item["CDESCRIPT"].ToString();
                            model.CEXCHANGE = item["CEXCHANGE"].ToString() == "" ? "-" : item["CEXCHANGE"].ToString();
                            model.CCHEQUE = item["CCHEQUE"].ToString() == "" ? "-" : item["CCHEQUE"].ToString();
                            model.CBANKCODE = item["CBANKCODE"].ToString() == "" ? "-" : item["CBANKCODE"].ToString();


                            // Rows are added in the order the array gives them. No sorting or
                            // grouping is done here.
                            FinStatementList.Add(model);
                            // "OK" is set inside the loop, so it is only reached when the array
                            // has at least one row.
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            // The callback is posted to the UI thread, so handlers can update bound views
            // directly. This point is reached both on success and after every caught failure.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The lambda reads FinStatementList when it runs on the main thread, not when it
                // is queued. It therefore passes whatever the field holds at that moment.
                responseCallback.Invoke(code, message, FinStatementList);

            });
        }

        /*END*/

        /*GetGlobalTransaction*/
        public void GetGlobalTransaction(string tcFinYear, string tcStartdate, string tcEnddate, string tcExchange, string tcBooktype, string tcClientcode,
            string tcFirmfilter, string tcProduct, Action<int, string, ObservableCollection<BOGlobalTransactionModel>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // tcProduct arrives as text and goes through Utility.ParseInt to an int? before it is
            // written as the xsd:Int32 tcProduct element.
            var myIn = ConstructGlobalTeransSoapRequest(tcFinYear, tcStartdate, tcEnddate, tcExchange, tcBooktype, tcClientcode, tcFirmfilter, Utility.ParseInt(tcProduct));
            // The GLOBALTRANSACTION action selects the transaction statement. The reply comes back
            // to GetGlobalTransResponse through the callback.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.GLOBALTRANSACTION, (o) =>
            {
                GetGlobalTransResponse(o, responseCallback);
            });
        }

        void GetGlobalTransResponse(object data, Action<int, string, ObservableCollection<BOGlobalTransactionModel>> responseCallback)
        {
            // Parsing follows GetFinStatementResponse step for step: status check, envelope path,
            // '~' split, JSON array, "-" for empty values, main-thread callback. Only the envelope
            // path and the row fields differ.
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getTranstatementResponse and then
                    // getTranstatementResult. A reply for another operation fails at this path.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getTranstatementResponse"]["getTranstatementResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    // As in the other parsers, fewer than two '~' pieces is reported as -1 / "NOT
                    // OK" even with status 1.
                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        var ytxt = JArray.Parse(ztxt[1]);

                        // This list is replaced on each parsed reply and is not merged with rows
                        // from earlier replies.
                        GlobalTransactionList = new ObservableCollection<BOGlobalTransactionModel>();
                        foreach (var item in ytxt)
                        {
                            var model = new BOGlobalTransactionModel();
                            // This report applies no date formatting. DDTOFTRAN and the order and
                            // trade times are passed on exactly as the service sends them, apart
                            // from the "-" substitution.
                            model.CBOOKTYPE = item["CBOOKTYPE"].ToString() == "" ? "-" : item["CBOOKTYPE"].ToString();
                            model.CEXCHCODE = item["CEXCHCODE"].ToString() == "" ? "-" : item["CEXCHCODE"].ToString();
                            model.COPERATION = item["COPERATION"].ToString() == "" ? "-" : item["COPERATION"].ToString();
                        
                            model.CPRODUCTDESCRIPTION = item["CPRODUCTDESCRIPTION"].ToString() == "" ? "-" : item["CPRODUCTDESCRIPTION"].ToString();
                            model.CSCRIPCODE = item["CSCRIPCODE"].ToString() == "" ? "-" : item["CSCRIPCODE"].ToString();
                            model.CSCRIPNAME = item["CSCRIPNAME"].ToString() == "" ? "-" : item["CSCRIPNAME"].ToString();
                        
                            model.DDTOFTRAN = item["DDTOFTRAN"].ToString() == "" ? "-" : item["DDTOFTRAN"].ToString();
                            model.NAMOUNT = item["NAMOUNT"].ToString() == "" ? "-" : item["NAMOUNT"].ToString();
                            model.NFINALRATE = item["NFINALRATE"].ToString() == "" ? "-" : item["NFINALRATE"].ToString();
                        
                            model.NMARKETRATE = item["NMARKETRATE"].ToString() == "" ? "-" : item["NMARKETRATE"].ToString();
                            model.NQUANTITY = item["NQUANTITY"].ToString() == "" ? "-" : item["NQUANTITY"].ToString();
                            model.NVALLAN = item["NVALLAN"].ToString() == "" ? "-" : item["NVALLAN"].ToString();
                        
                            model.STERMINAL = item["STERMINAL"].ToString() == "" ? "-" : item["STERMINAL"].ToString();
                            model.NQUANTITY = item["NQUANTITY"].ToString() == "" ? "-" : item["NQUANTITY"].ToString();
                            model.CORDERNUMBER = item["CORDERNUMBER"].ToString() == "" ? "-" : item["CORDERNUMBER"].ToString();
                        
                            model.CORDERTIME = item["CORDERTIME"].ToString() == "" ? "-" : item["CORDERTIME"].ToString();
                            model.CTRADENUMBER = item["CTRADENUMBER"].ToString() == "" ? "-" : item["CTRADENUMBER"].ToString();
                            model.CTRADETIME = item["CTRADETIME"].ToString() == "" ? "-" : item["CTRADETIME"].ToString();
                        
                            model.CCTCLTERMINALID = item["CCTCLTERMINALID"].ToString() == "" ? "-" : item["CCTCLTERMINALID"].ToString();

                            // Each row from the array becomes one model in array order, with no
                            // filtering.
                            GlobalTransactionList.Add(model);
                            // With an empty array this line is never reached, so the callback gets
                            // code 1 with an empty message.
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // The field is read when the main-thread action runs, so this matches the latest
                // assignment to GlobalTransactionList.
                responseCallback.Invoke(code, message, GlobalTransactionList);

            });
        }

        /*END*/

        /*GetCapitalGainStatement*/
        public void GetCapitalGainStatement(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype,
            string tcClientcode, string tcFirmfilter, string tcProduct, Action<int, string, ObservableCollection<BOCapitalGainModel>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // The market date is passed through as text, and tcProduct is turned into an int? by
            // Utility.ParseInt before it goes into the body.
            var myIn = ConstructCapGainSoapRequest(tcFinYear, tcStartdate, tcEnddate, tcMarketdate, tcExchange, tcBooktype, tcClientcode, tcFirmfilter, 
                Utility.ParseInt(tcProduct));
            // CAPITALGAINACTION selects the capital gain statement on the shared back-office URL.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.CAPITALGAINACTION, (o) =>
            {
                GetCapitalGainResponse(o, responseCallback);
            });
        }

        void GetCapitalGainResponse(object data, Action<int, string, ObservableCollection<BOCapitalGainModel>> responseCallback)
        {
            // Same steps as GetFinStatementResponse. What is different here is that the buy and
            // sell dates go through Utility.FormatDateTime with the BACKOFFICEDATE type.
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getCapitalgainstmtResponse and then
                    // getCapitalgainstmtResult.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getCapitalgainstmtResponse"]["getCapitalgainstmtResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        // The second '~' piece must be a JSON array of row objects, one per
                        // holding line.
                        var ytxt = JArray.Parse(ztxt[1]);

                        CapitalGainList = new ObservableCollection<BOCapitalGainModel>();
                        foreach (var item in ytxt)
                        {
                            var model = new BOCapitalGainModel();
                            // Rates, quantities and amounts are kept as the service's text and are
                            // not turned into numbers, so the UI shows them as sent.
                            model.NBUYNETRATE = item["NBUYNETRATE"].ToString() == "" ? "-" : item["NBUYNETRATE"].ToString();
                            model.NSTOCKQUANTITY = item["NSTOCKQUANTITY"].ToString() == "" ? "-" : item["NSTOCKQUANTITY"].ToString();
                            model.NSELLQUANTITY = item["NSELLQUANTITY"].ToString() == "" ? "-" : item["NSELLQUANTITY"].ToString();

                            model.NSHORTPRLO = item["NSHORTPRLO"].ToString() == "" ? "-" : item["NSHORTPRLO"].ToString();
                            model.NSELLNETRATE = item["NSELLNETRATE"].ToString() == "" ? "-" : item["NSELLNETRATE"].ToString();
                            model.NSALESAMT = item["NSALESAMT"].ToString() == "" ? "-" : item["NSALESAMT"].ToString();

                            model.NLONGPRLO = item["NLONGPRLO"].ToString() == "" ? "-" : item["NLONGPRLO"].ToString();
                            model.NBUYQUANTITY = item["NBUYQUANTITY"].ToString() == "" ? "-" : item["NBUYQUANTITY"].ToString();
                            model.NBOUGHTAMT = item["NBOUGHTAMT"].ToString() == "" ? "-" : item["NBOUGHTAMT"].ToString();

                            model.CSCRIPCODE = item["CSCRIPCODE"].ToString() == "" ? "-" : item["CSCRIPCODE"].ToString();
                            model.CSCRIPNAME = item["CSCRIPNAME"].ToString() == "" ? "-" : item["CSCRIPNAME"].ToString();
                            // FormatDateTime is only called on non-empty text, so an empty date
                            // stays "-" and never reaches the formatter. If the formatter throws
                            // on a value, the catch marks the whole report as failed.
                            model.DBUYDATE = item["DBUYDATE"].ToString() == "" ? "-" :
                                Utility.FormatDateTime(item["DBUYDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);
                            model.DSELLDATE = item["DSELLDATE"].ToString() == "" ? "-" :
                                Utility.FormatDateTime(item["DSELLDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);
                            // Rows are added only after both dates are handled, so a date that
                            // throws stops the loop before the row is added.
                            CapitalGainList.Add(model);
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // The callback gets CapitalGainList as it stands when the main-thread action runs.
                responseCallback.Invoke(code, message, CapitalGainList);

            });
        }

        /*END*/

        
        /*GetGlobalDeliveryExpiryExpired*/
        public void GetGlobalDeliveryExpiryExpired(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, 
            string tcClientcode, string tcFirmfilter, string tcProduct, Action<int, string, ObservableCollection<BOGlobalDeliveryModel>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // The request body is built by ConstructGlobalDeliverySoapRequest, and tcProduct is
            // turned from text into an int? first.
            var myIn = ConstructGlobalDeliverySoapRequest(tcFinYear, tcStartdate, tcEnddate, tcMarketdate, tcExchange, tcBooktype, tcClientcode, tcFirmfilter,
                Utility.ParseInt(tcProduct));
            // GLOBALDELIVACTION selects this report; GetGlobalDeliveryResponse parses the reply.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.GLOBALDELIVACTION, (o) =>
            {
                GetGlobalDeliveryResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Parses the derivatives expiry report. As in the other parsers, a non-1 status is mapped
        /// to -1 with "NOT OK", and "OK" is set when at least one row exists.
        /// </summary>
        void GetGlobalDeliveryResponse(object data, Action<int, string, ObservableCollection<BOGlobalDeliveryModel>> responseCallback)
        {
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getGlobalDeriExpResponse and then
                    // getGlobalDeriExpResult. Any other shape throws inside the try.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getGlobalDeriExpResponse"]["getGlobalDeriExpResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        // As in the other parsers, only the second '~' piece is read, and it must
                        // be a JSON array.
                        var ytxt = JArray.Parse(ztxt[1]);
                    
                        // A new collection is assigned before the loop, so rows from an earlier
                        // reply never mix with this one.
                        GlobalDeliveryList = new ObservableCollection<BOGlobalDeliveryModel>();
                        foreach (var item in ytxt)
                        {
                            var model = new BOGlobalDeliveryModel();
                            model.NMARKET = item["NMARKET"].ToString() == "" ? "-" : item["NMARKET"].ToString();
                            model.CSCRIPCODE = item["CSCRIPCODE"].ToString() == "" ? "-" : item["CSCRIPCODE"].ToString();
                            model.CSCRIPNAME = item["CSCRIPNAME"].ToString() == "" ? "-" : item["CSCRIPNAME"].ToString();

                            // DEXPIRYDATE is the only date in these rows. It is formatted with the
                            // BACKOFFICEDATE type only when it is not empty.
                            model.DEXPIRYDATE = item["DEXPIRYDATE"].ToString() == "" ? "-" :
                                Utility.FormatDateTime(item["DEXPIRYDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);
                            // Market, average, quantity and value fields stay text. Nothing here
                            // checks that purchase and sales figures add up to the net values.
                            model.NMARKVALUE = item["NMARKVALUE"].ToString() == "" ? "-" : item["NMARKVALUE"].ToString();
                            model.NNETAVERAGE = item["NNETAVERAGE"].ToString() == "" ? "-" : item["NNETAVERAGE"].ToString();

                            model.NNETQTY = item["NNETQTY"].ToString() == "" ? "-" : item["NNETQTY"].ToString();
                            model.NNETVALUE = item["NNETVALUE"].ToString() == "" ? "-" : item["NNETVALUE"].ToString();
                            model.NPURCHAVG = item["NPURCHAVG"].ToString() == "" ? "-" : item["NPURCHAVG"].ToString();

                            model.NPURCHQTY = item["NPURCHQTY"].ToString() == "" ? "-" : item["NPURCHQTY"].ToString();
                            model.NPURCHVALUE = item["NPURCHVALUE"].ToString() == "" ? "-" : item["NPURCHVALUE"].ToString();
                            model.NSALESAVG = item["NSALESAVG"].ToString() == "" ? "-" : item["NSALESAVG"].ToString();

                            model.NSALESQTY = item["NSALESQTY"].ToString() == "" ? "-" : item["NSALESQTY"].ToString();
                            model.NSALESVALUE = item["NSALESVALUE"].ToString() == "" ? "-" : item["NSALESVALUE"].ToString();
                            model.NSTRIKEPRICE = item["NSTRIKEPRICE"].ToString() == "" ? "-" : item["NSTRIKEPRICE"].ToString();

                            // Every field from NMARKET to NPROLOSS is a required key: if any is
                            // missing, the whole reply fails.
                            model.NPROLOSS = item["NPROLOSS"].ToString() == "" ? "-" : item["NPROLOSS"].ToString();

                            GlobalDeliveryList.Add(model);
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // The list passed here is whatever GlobalDeliveryList holds when the main-thread
                // action runs.
                responseCallback.Invoke(code, message, GlobalDeliveryList);

            });
        }

        /*END*/

        /*GetDematDetails*/
        public void GetDematDetails(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string SelectedType, string tcExchange, string tcClientcode, string tcProduct,
            string tcFirmfilter, Action<int, string, ObservableCollection<BODematDetailModel>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // SelectedType goes into the request together with the other filters. It is also kept,
            // and passed to the parser for filtering rows on this side.
            var myIn = ConstructDematDetailSoapRequest(tcFinYear, tcStartdate, tcEnddate, tcMarketdate, tcExchange, SelectedType, tcClientcode, tcFirmfilter,
                Utility.ParseInt(tcProduct));
            // DEMATDETAILACTION selects the demat details report.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.DEMATDETAILACTION, (o) =>
            {
                // SelectedType is captured in the lambda, so the parser filters with the value
                // given to this call.
                GetDematDetailResponse(o, SelectedType, responseCallback);
            });
        }

        void GetDematDetailResponse(object data, string SelectedType, Action<int, string, ObservableCollection<BODematDetailModel>> responseCallback)
        {
            // Same steps as the other parsers, plus a row filter on NDEMATTYPE.
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getDematDetailsResponse and then
                    // getDematDetailsResult.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getDematDetailsResponse"]["getDematDetailsResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        var ytxt = JArray.Parse(ztxt[1]);
                    
                        DematDetailList = new ObservableCollection<BODematDetailModel>();
                        foreach (var item in ytxt)
                        {
                            // A row is kept only when the text of its NDEMATTYPE equals
                            // SelectedType exactly, using an ordinal, case-sensitive comparison.
                            // For example, a SelectedType of "1" keeps rows whose NDEMATTYPE is 1
                            // or "1" but not "01". A null SelectedType matches nothing, so the
                            // list stays empty.
                            if (item["NDEMATTYPE"].ToString().Equals(SelectedType))
                            {
                                var model = new BODematDetailModel();
                                // Fields are read only for matching rows. A row of another type
                                // may lack these keys without failing the reply, but it must still
                                // have NDEMATTYPE.
                                model.DTRANSFERDATE = item["DTRANSFERDATE"].ToString() == "" ? "-" :
                                    Utility.FormatDateTime(item["DTRANSFERDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);
                                model.CBOOKTYPE = item["CBOOKTYPE"].ToString() == "" ? "-" : item["CBOOKTYPE"].ToString();
                                model.CDPCODE = item["CDPCODE"].ToString() == "" ? "-" : item["CDPCODE"].ToString();

                                model.CDPID = item["CDPID"].ToString() == "" ? "-" : item["CDPID"].ToString();
                                model.CEXCHCODE = item["CEXCHCODE"].ToString() == "" ? "-" : item["CEXCHCODE"].ToString();
                                model.CISINCODE = item["CISINCODE"].ToString() == "" ? "-" : item["CISINCODE"].ToString();

                                model.CSCRIPNAME = item["CSCRIPNAME"].ToString() == "" ? "-" : item["CSCRIPNAME"].ToString();
                                model.NRECQTY = item["NRECQTY"].ToString() == "" ? "-" : item["NRECQTY"].ToString();
                                model.NSETTLEMENTNUMBER = item["NSETTLEMENTNUMBER"].ToString() == "" ? "-" : item["NSETTLEMENTNUMBER"].ToString();

                                model.CTRANSFERFLAG = item["CTRANSFERFLAG"].ToString() == "" ? "-" : item["CTRANSFERFLAG"].ToString();
                                model.CGIVDEPOSITORY = item["CGIVDEPOSITORY"].ToString() == "" ? "-" : item["CGIVDEPOSITORY"].ToString();
                                model.NGIVQTY = item["NGIVQTY"].ToString() == "" ? "-" : item["NGIVQTY"].ToString();

                                model.NSERIAL = item["NSERIAL"].ToString() == "" ? "-" : item["NSERIAL"].ToString();
                                model.CSCRIPCODE = item["CSCRIPCODE"].ToString() == "" ? "-" : item["CSCRIPCODE"].ToString();

                                DematDetailList.Add(model);
                            }
                            // "OK" is set for every row, including rows the filter skipped. A
                            // reply whose rows all have another type therefore gives code 1, "OK"
                            // and an empty list.
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // The callback receives only the rows of the selected type, in array order.
                responseCallback.Invoke(code, message, DematDetailList);

            });
        }

        /*END*/

        /*GetBillEntireYear*/
        public void GetBillEntireYear(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcExchange, string tcbookType, string tcFirmfilter,
            Action<int, string, ObservableCollection<BOYearBillModel>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // Client code, dates, book type and firm filter go into the getGetBillDetails body
            // built by ConstructYearBillSoapRequest.
            var myIn = ConstructYearBillSoapRequest(tcFinYear, tcClientcode, tcStartdate, tcEnddate, tcExchange, tcbookType, tcFirmfilter);
            // BILLDETAILACTION selects the bill details report, and GetBillYearResponse handles
            // the reply.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.BILLDETAILACTION, (o) =>
            {
                GetBillYearResponse(o, responseCallback);
            });
        }

        void GetBillYearResponse(object data, Action<int, string, ObservableCollection<BOYearBillModel>> responseCallback)
        {
            // Same steps as GetFinStatementResponse. Only DCREDITDATE is reformatted in these
            // rows.
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getGetBillDetailsResponse and then
                    // getGetBillDetailsResult.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getGetBillDetailsResponse"]["getGetBillDetailsResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        var ytxt = JArray.Parse(ztxt[1]);
                    
                        YearBillList = new ObservableCollection<BOYearBillModel>();
                        foreach (var item in ytxt)
                        {
                            var model = new BOYearBillModel();
                            // The NCR fields hold the credit side and the NDR fields the debit
                            // side of each line. Both are kept as text, so no totals are worked
                            // out here.
                            model.NCRQUANTITY = item["NCRQUANTITY"].ToString() == "" ? "-" : item["NCRQUANTITY"].ToString();
                            model.NCRAMOUNT = item["NCRAMOUNT"].ToString() == "" ? "-" : item["NCRAMOUNT"].ToString();
                            model.NCRRATE = item["NCRRATE"].ToString() == "" ? "-" : item["NCRRATE"].ToString();
                            // An empty credit date becomes "-". Any other value goes through
                            // Utility.FormatDateTime with the BACKOFFICEDATE type.
                            model.DCREDITDATE = item["DCREDITDATE"].ToString() == "" ? "-" :
                                Utility.FormatDateTime(item["DCREDITDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);
                            model.CEXCHCODE = item["CEXCHCODE"].ToString() == "" ? "-" : item["CEXCHCODE"].ToString();
                            model.CBOOKTYPE = item["CBOOKTYPE"].ToString() == "" ? "-" : item["CBOOKTYPE"].ToString();
                            model.CSCRIPCODE = item["CSCRIPCODE"].ToString() == "" ? "-" : item["CSCRIPCODE"].ToString();
                            model.CSCRIPNAME = item["CSCRIPNAME"].ToString() == "" ? "-" : item["CSCRIPNAME"].ToString();
                            model.NDRQUANTITY = item["NDRQUANTITY"].ToString() == "" ? "-" : item["NDRQUANTITY"].ToString();
                            model.NDRAMOUNT = item["NDRAMOUNT"].ToString() == "" ? "-" : item["NDRAMOUNT"].ToString();
                            model.NSETTLEMENT = item["NSETTLEMENT"].ToString() == "" ? "-" : item["NSETTLEMENT"].ToString();

                            // Each array element gives exactly one model, with no filtering.
                            YearBillList.Add(model);
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // YearBillList is read when the main-thread action runs.
                responseCallback.Invoke(code, message, YearBillList);

            });
        }
        /*END*/

        /*GetForm10Db*/
        public void GetForm10Db(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter,
            Action<int, string, ObservableCollection<BOForm10Model>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // This report has no product, exchange or book-type filter. Only the year, client,
            // dates and firm filter are sent.
            var myIn = ConstructFormDBSoapRequest(tcFinYear, tcClientcode, tcStartdate, tcEnddate, tcFirmfilter);
            // FORM10ACTION selects the Form 10 report.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.FORM10ACTION, (o) =>
            {
                GetForm10Response(o, responseCallback);
            });
        }

        void GetForm10Response(object data, Action<int, string, ObservableCollection<BOForm10Model>> responseCallback)
        {
            // Same steps as the other parsers, but each row carries only a pdf_lik link.
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getForm10DbResponse and then getForm10DbResult.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getForm10DbResponse"]["getForm10DbResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        var ytxt = JArray.Parse(ztxt[1]);
                        // A new collection is assigned on every parsed reply, so links from an
                        // earlier request never carry over.
                        Form10List = new ObservableCollection<BOForm10Model>();
                        foreach (var item in ytxt)
                        {
                            var model = new BOForm10Model();
                            // An empty link becomes "-" here; the check below reads the raw link, so
                            // rows with an empty link are left out.
                            model.pdf_lik = item["pdf_lik"].ToString() == "" ? "-" : item["pdf_lik"].ToString();

                            if (!item["pdf_lik"].ToString().Equals(""))
                            {
                                Form10List.Add(model);
                            }
                            // "OK" is set even for rows skipped because of an empty link. A reply
                            // whose links are all empty gives code 1, "OK" and an empty list.
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // Form10List holds only models whose link was not empty.
                responseCallback.Invoke(code, message, Form10List);

            });
        }
        /*END*/

        /*GetDigitalContract*/
        public void GetDigitalContract(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string p_FirmNumber, int? Product, string tcExchange, 
            Action<int, string, ObservableCollection<BODigiContractModel>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // Product is already an int? here and goes into the body as given, unlike the reports
            // that parse a text product.
            var myIn = ConstructDigiContractSoapRequest(tcFinYear, tcClientcode, tcStartdate, tcEnddate, p_FirmNumber, Product, tcExchange);
            // DIGICONTRACTACTION selects the digital contract note report.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.DIGICONTRACTACTION, (o) =>
            {
                GetDigiContractResponse(o, responseCallback);
            });
        }

        void GetDigiContractResponse(object data, Action<int, string, ObservableCollection<BODigiContractModel>> responseCallback)
        {
            // The status and envelope handling match the other parsers. What follows the '~' split
            // is handled differently.
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getDigitalcontractnoteResponse and then
                    // getDigitalcontractnoteResult.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getDigitalcontractnoteResponse"]["getDigitalcontractnoteResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        // Unlike the other reports, the second '~' piece is not JSON. It is split
                        // on commas into file paths, so "X~dir\a.pdf,dir\b.pdf" gives two items.
                        var ytxt = ztxt[1].Split(',');

                        DigitalContractList = new ObservableCollection<BODigiContractModel>();
                        foreach (var item in ytxt)
                        {
                            // Each path is split on backslashes and NUL characters, and the last
                            // piece becomes the link. For example, "dir\sub\a.pdf" gives "a.pdf".
                            // Forward slashes are not split on, so "dir/a.pdf" is kept whole.
                            var url = item.Split('\\', '\0');
                            var model = new BODigiContractModel();
                            model.pdfLink = url?.Length > 0 ? url[url.Length - 1] : "-";

                            // An empty item, such as the one after a trailing comma, or a path
                            // that ends in a backslash, leaves an empty last piece. That item is
                            // dropped here.
                            if (!model.pdfLink.Equals(""))
                            {
                                DigitalContractList.Add(model);
                            }

                            // As with Form 10, "OK" is set for every item, including dropped ones.
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // DigitalContractList holds one model per non-empty file name, in the order the
                // paths appeared.
                responseCallback.Invoke(code, message, DigitalContractList);

            });
        }
        /*END*/

        /*GetProfitAndLoss*/
        public void GetProfitAndLoss(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, string tcClientcode,
            string tcFirmfilter, string tcProduct, string reporttype, Action<int, string, ObservableCollection<BOProfitLossModel>> responseCallback)
        {
            var user = RestClient.Instance.LoginParameter.getUserId();
            // reporttype is turned into an int? for the request body, but is also kept as text for
            // the parser. The parser converts it again with the same Utility.ParseInt.
            var myIn = ConstructPNLSoapRequest(tcFinYear, tcStartdate, tcEnddate, tcMarketdate, tcExchange, tcBooktype, tcClientcode, tcFirmfilter,
                Utility.ParseInt(tcProduct), Utility.ParseInt(reporttype));
            // PNLACTION selects the profit and loss report.
            NetworkManager.GetBackOfficeReport(ServerUrl.BACKOFFICEURL, user, myIn, ServerUrl.PNLACTION, (o) =>
            {
                // reporttype is captured, so the parser can decide whether to read the option
                // columns.
                GetPNLResponse(o, reporttype, responseCallback);
            });
        }

        void GetPNLResponse(object data, string reporttype, Action<int, string, ObservableCollection<BOProfitLossModel>> responseCallback)
        {
            // Same steps as the other parsers, except that which columns are read depends on
            // reporttype.
            var xtxt = (JObject)data;

            string message = "";
            int code = -1;
            try
            {
                code = Convert.ToInt32(xtxt["status"].ToString());

                if (code == 1)
                {
                    var xdata = xtxt["data"];
                    var xdatatxt = JObject.Parse((string)xdata);
                    // The result string sits under getProfitandlossResponse and then
                    // getProfitandlossResult.
                    var ytxt1 = xdatatxt["s:Envelope"]["s:Body"]["getProfitandlossResponse"]["getProfitandlossResult"].ToString();
                    var ztxt = ytxt1.Split('~');

                    if (ztxt.GetCount() < 2)
                    {
                        code = -1;
                        message = "NOT OK";
                    }
                    else
                    {
                        var ytxt = JArray.Parse(ztxt[1]);
                    
                        ProfitAndLossList = new ObservableCollection<BOProfitLossModel>();
                        foreach (var item in ytxt)
                        {
                            var model = new BOProfitLossModel();
                            // These columns are read for every report type, so each row must
                            // contain all of them.
                            model.NSALESAMT = item["NSALESAMT"].ToString() == "" ? "-" : item["NSALESAMT"].ToString();
                            model.CSCRIPCODE = item["CSCRIPCODE"].ToString() == "" ? "-" : item["CSCRIPCODE"].ToString();
                            model.CSCRIPNAME = item["CSCRIPNAME"].ToString() == "" ? "-" : item["CSCRIPNAME"].ToString();
                            model.DBUYDATE = item["DBUYDATE"].ToString() == "" ? "-" :
                                Utility.FormatDateTime(item["DBUYDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);
                            model.NBOUGHTAMT = item["NBOUGHTAMT"].ToString() == "" ? "-" : item["NBOUGHTAMT"].ToString();
                            model.NBUYNETRATE = item["NBUYNETRATE"].ToString() == "" ? "-" : item["NBUYNETRATE"].ToString();
                            model.NBUYQUANTITY = item["NBUYQUANTITY"].ToString() == "" ? "-" : item["NBUYQUANTITY"].ToString();
                            model.NSELLNETRATE = item["NSELLNETRATE"].ToString() == "" ? "-" : item["NSELLNETRATE"].ToString();
                            model.NSELLQUANTITY = item["NSELLQUANTITY"].ToString() == "" ? "-" : item["NSELLQUANTITY"].ToString();
                            model.NSTOCKQUANTITY = item["NSTOCKQUANTITY"].ToString() == "" ? "-" : item["NSTOCKQUANTITY"].ToString();
                            model.NPROFITLOSS = item["NPROFITLOSS"].ToString() == "" ? "-" : item["NPROFITLOSS"].ToString();
                            // The option columns start as "-", so rows of every report type have a
                            // value in them.
                            model.COPTIONTYPE = "-";
                            model.NSTRIKEPRICE = "-";
                            model.DEXPIRYDATE = "-";
                            // Only when reporttype parses to 1 are COPTIONTYPE, NSTRIKEPRICE and
                            // DEXPIRYDATE read. For example, "1" fills the option columns from the
                            // row, while "0" leaves them as "-" and does not need those keys to
                            // exist.
                            if (Utility.ParseInt(reporttype) == 1)
                            {
                                model.COPTIONTYPE = item["COPTIONTYPE"].ToString() == "" ? "-" : item["COPTIONTYPE"].ToString();
                                model.NSTRIKEPRICE = item["NSTRIKEPRICE"].ToString() == "" ? "-" : item["NSTRIKEPRICE"].ToString();
                                model.DEXPIRYDATE = item["DEXPIRYDATE"].ToString() == "" ? "-" :
                                    Utility.FormatDateTime(item["DEXPIRYDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);
                            }
                            // DSELLDATE is read and formatted for every report type, after the
                            // optional option columns.
                            model.DSELLDATE = item["DSELLDATE"].ToString() == "" ? "-" :
                                Utility.FormatDateTime(item["DSELLDATE"].ToString(), Utility.DateType.BACKOFFICEDATE);

                            ProfitAndLossList.Add(model);

                            // Reached once per row, so an empty array leaves code 1 with an empty
                            // message.
                            message = "OK";
                        }
                    }
                }
                else
                {
                    code = -1;
                    message = "NOT OK";
                }
            }
            catch (Exception)
            {
                code = -1;
                message = "NOT OK";
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // ProfitAndLossList is read when the main-thread action runs.
                responseCallback.Invoke(code, message, ProfitAndLossList);

            });
        }

        /*END*/

        #endregion

        #region construct soap request
        private string ConstructFinStatementSoapRequest(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter, int? tnIncludemargin, int? tnEconfirmation)
        {
            // Builds a SOAP envelope as one string: the operation element getFinancialstmt in the
            // ns1 namespace, with one child per parameter tagged by xsi:type. Strings go through
            // SecurityElement.Escape, which replaces <, >, &, " and ' with XML entities, so a
            // client code of "A&B" is sent as "A&amp;B". The int? values are concatenated
            // directly, and a null one leaves its element empty.
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:getFinancialstmt>" +
                "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                "<ns1:tcFirmfilter xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:tcFirmfilter>" +
                "<ns1:tnIncludemargin xsi:type=\"xsd:Int32\">" + tnIncludemargin + "</ns1:tnIncludemargin>" +
                "<ns1:tnEconfirmation xsi:type=\"xsd:Int32\">" + tnEconfirmation + "</ns1:tnEconfirmation>" +
                "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                "</ns1:getFinancialstmt>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getGetBillDetails body in the same layout as
        /// ConstructFinStatementSoapRequest. Book type and firm filter are escaped and written
        /// after the dates.
        /// </summary>
        private static string ConstructYearBillSoapRequest(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcExchange, string tcbookType, string tcFirmfilter)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                    "<SOAP-ENV:Body>" +
                    "<ns1:getGetBillDetails>" +
                    "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                    "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                    "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                    "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                    "<ns1:tcBooktype xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcbookType) + "</ns1:tcBooktype>" +
                    "<ns1:tcFirmfilter xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:tcFirmfilter>" +
                    "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                    "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                    "</ns1:getGetBillDetails>" +
                    "</SOAP-ENV:Body>" +
                    "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getCapitalgainstmt body. The market date is escaped like the other strings,
        /// and tcProduct is written as a bare number, or as nothing when null.
        /// </summary>
        private static string ConstructCapGainSoapRequest(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, 
            string tcClientcode, string tcFirmfilter, int? tcProduct)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:getCapitalgainstmt>" +
                "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                "<ns1:tcMarketdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcMarketdate) + "</ns1:tcMarketdate>" +
                "<ns1:tcExchange xsi:type=\"xsd:string\"></ns1:tcExchange>" +
                "<ns1:tcBooktype xsi:type=\"xsd:string\"></ns1:tcBooktype>" +
                "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                "<ns1:tcFirmfilter xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:tcFirmfilter>" +
                "<ns1:tcProduct xsi:type=\"xsd:Int32\">" + tcProduct + "</ns1:tcProduct>" +
                "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                "</ns1:getCapitalgainstmt>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getDigitalcontractnote body. The firm goes in a p_FirmNumber element, and
        /// tcExchange is written after Product.
        /// </summary>
        private static string ConstructDigiContractSoapRequest(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string p_FirmNumber, int? Product, string tcExchange)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:getDigitalcontractnote>" +
                "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                "<ns1:p_FirmNumber xsi:type=\"xsd:string\">" + SecurityElement.Escape(p_FirmNumber) + "</ns1:p_FirmNumber>" +
                "<ns1:Product xsi:type=\"xsd:Int32\">" + Product + "</ns1:Product>" +
                "<ns1:tcExchange xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcExchange) + "</ns1:tcExchange>" +
                "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                "</ns1:getDigitalcontractnote>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getTranstatement body. Here tcExchange and tcBooktype are escaped and written
        /// into their elements.
        /// </summary>
        private static string ConstructGlobalTeransSoapRequest(string tcFinYear, string tcStartdate, string tcEnddate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, int? tcProduct)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                "<SOAP-ENV:Body>" + 
                "<ns1:getTranstatement>" +
                "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                "<ns1:tcExchange xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcExchange) + "</ns1:tcExchange>" +
                "<ns1:tcBooktype xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcBooktype) + "</ns1:tcBooktype>" +
                "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                "<ns1:tcFirmfilter xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:tcFirmfilter>" +
                "<ns1:tcProduct xsi:type=\"xsd:Int32\">" + tcProduct + "</ns1:tcProduct>" +
                "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                "</ns1:getTranstatement>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getGlobalDeriExp body. The string fields are escaped the same way, and
        /// tcProduct is written as a bare number.
        /// </summary>
        private static string ConstructGlobalDeliverySoapRequest(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, 
            string tcClientcode, string tcFirmfilter, int? tcProduct)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:getGlobalDeriExp>" +
                "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                "<ns1:tcMarketdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcMarketdate) + "</ns1:tcMarketdate>" +
                "<ns1:tcExchange xsi:type=\"xsd:string\"></ns1:tcExchange>" +
                "<ns1:tcBooktype xsi:type=\"xsd:string\"></ns1:tcBooktype>" +
                "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                "<ns1:tcFirmfilter xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:tcFirmfilter>" +
                "<ns1:tcProduct xsi:type=\"xsd:Int32\">" + tcProduct + "</ns1:tcProduct>" +
                "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                "</ns1:getGlobalDeriExp>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getDematDetails body. The client code comes after the market-date, exchange
        /// and book-type elements, and before the firm filter and product.
        /// </summary>
        private static string ConstructDematDetailSoapRequest(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, 
            string tcClientcode, string tcFirmfilter, int? tcProduct)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:getDematDetails>" +
                "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                "<ns1:tcMarketdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcMarketdate) + "</ns1:tcMarketdate>" +
                "<ns1:tcExchange xsi:type=\"xsd:string\"></ns1:tcExchange>" +
                "<ns1:tcBooktype xsi:type=\"xsd:string\"></ns1:tcBooktype>" +
                "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                "<ns1:tcFirmfilter xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:tcFirmfilter>" +
                "<ns1:tcProduct xsi:type=\"xsd:Int32\">" + tcProduct + "</ns1:tcProduct>" +
                "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                "</ns1:getDematDetails>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getProfitandloss body. The layout matches the capital gain request, with an
        /// extra reporttype element after tcProduct; both are int? and are empty when null.
        /// </summary>
        private static string ConstructPNLSoapRequest(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, 
            string tcClientcode, string tcFirmfilter, int? tcProduct, int? reporttype)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                "<SOAP-ENV:Body>" +
                "<ns1:getProfitandloss>" +
                "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                "<ns1:tcMarketdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcMarketdate) + "</ns1:tcMarketdate>" +
                "<ns1:tcExchange xsi:type=\"xsd:string\"></ns1:tcExchange>" +
                "<ns1:tcBooktype xsi:type=\"xsd:string\"></ns1:tcBooktype>" +
                "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                "<ns1:tcFirmfilter xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:tcFirmfilter>" +
                "<ns1:tcProduct xsi:type=\"xsd:Int32\">" + tcProduct + "</ns1:tcProduct>" +
                "<ns1:reporttype xsi:type=\"xsd:Int32\">" + reporttype + "</ns1:reporttype>" +
                "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                "</ns1:getProfitandloss>" +
                "</SOAP-ENV:Body>" +
                "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }

        /// <summary>
        /// Builds the getForm10Db body. The firm filter is sent in an element named p_FirmNumber,
        /// and the client code is written after the dates.
        /// </summary>
        private static string ConstructFormDBSoapRequest(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter)
        {
            var SoapRequest = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ns1=\"http://tempuri.org/\">" +
                    "<SOAP-ENV:Body>" +
                    "<ns1:getForm10Db>" +
                    "<ns1:tcFinYear xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFinYear) + "</ns1:tcFinYear>" +
                    "<ns1:tcStartdate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcStartdate) + "</ns1:tcStartdate>" +
                    "<ns1:tcEnddate xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcEnddate) + "</ns1:tcEnddate>" +
                    "<ns1:tcClientcode xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcClientcode) + "</ns1:tcClientcode>" +
                    "<ns1:p_FirmNumber xsi:type=\"xsd:string\">" + SecurityElement.Escape(tcFirmfilter) + "</ns1:p_FirmNumber>" +
                    "<ns1:tcUserid xsi:type=\"xsd:string\">SERVICE_USER_ID</ns1:tcUserid>" +
                    "<ns1:tcUserpsw xsi:type=\"xsd:string\">SERVICE_PASSWORD</ns1:tcUserpsw>" +
                    "</ns1:getForm10Db>" +
                    "</SOAP-ENV:Body>" +
                    "</SOAP-ENV:Envelope>";
            return SoapRequest;
        }
        #endregion
    }
}

/*
 * Parses a request's reply into per-message callbacks: GetAllVwapDataStart, one GetAllVwapData per
 * reply message, then GetAllVwapDataEnd. Each message yields scrip and exchange codes, three
 * integer times and seven doubles. A missing field becomes -1, while a present but unparsable one
 * throws and aborts the remaining messages. Whatever the caller stored in sEcho beforehand, or
 * empty by default, is passed with every row. Error text in the first MessageText entry, and any
 * exception, is reported through ErrorNotify with code 0.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using com.prideren.omne.matching;
using System.Collections;
using System.Globalization;

namespace CSNestDotNet
{
    class GetAllVwapDataCB : RqCb
    {
        string _sClassName = "GetAllVwapDataCB";

        /// <summary>
        /// Passed through untouched to every GetAllVwapData call; the reply never sets it.
        /// </summary>
        public string sEcho = "";

        public GetAllVwapDataCB()
        {
        }

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
          
            try
            {
                string sScripCd = "";
                string sExchange = "";
                int nTime = 0;
                int nInterval = 0;
                int nStartTime = 0;
                int nEndTime = 0;
                // d holds the Price field. Like the other values it is reassigned on every pass,
                // so no value leaks from one message to the next.
                double d = 0, dClsRt = 0, dVwap = 0;
                double dOpen = 0, dHigh = 0, dLow = 0, dVolume = 0, dOpenInterest = 0;

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpNM;
                    oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) > 0)
                    {
                        if ((oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetAllVwapDataStart();

                            ArrayList rpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int i = 0; i < rpMsgs.Count; i++)
                            {
                                OMNM rpNM = (OMNM)rpMsgs[i];

                              sScripCd=(rpNM.OMgetDataString((int)BaseEnums.Tags.ScripCode, 0) ?? "").Trim();
                              sExchange =(rpNM.OMgetDataString((int)BaseEnums.Tags.ExchangeCode, 0) ?? "").Trim();

                                // Throughout the loop, -1 marks an absent numeric field.
                                string sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.StartTime, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              nStartTime = -1;
                                }
                                else if (!int.TryParse(sTmp, out nStartTime))
                                {
                                    throw new Exception("Invalid StartTime");
                                }
                              // nTime always equals nStartTime, including -1 when StartTime is
                              // absent.
                              nTime = nStartTime;

                                // Periodicity is stored in nInterval, which goes out as the
                                // interval argument.
                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.Periodicity, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              nInterval = -1;
                                }
                                else if (!int.TryParse(sTmp, out nInterval))
                                {
                                    throw new Exception("Invalid Periodicity");
                                }

                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.EndTime, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              nEndTime = -1;
                                }
                                else if (!int.TryParse(sTmp, out nEndTime))
                                {
                                    throw new Exception("Invalid EndTime");
                                }

                                // Prices parse with the invariant culture plus Float and
                                // AllowThousands, independent of the machine's locale. For
                                // example, '1,234.50' gives 1234.5 and '1e3' gives 1000, and a
                                // comma is always read as a thousands separator.
                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.Price, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              d = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                                {
                                    throw new Exception("Invalid Price");
                                }

                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.Open, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              dOpen = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dOpen))
                                {
                                    throw new Exception("Invalid Open");
                                }

                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.High, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              dHigh = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dHigh))
                                {
                                    throw new Exception("Invalid High");
                                }

                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.Low, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              dLow = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dLow))
                                {
                                    throw new Exception("Invalid Low");
                                }

                                // Volume and open interest are parsed as doubles, so fractional
                                // values are accepted.
                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.Volume, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              dVolume = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dVolume))
                                {
                                    throw new Exception("Invalid Volume");
                                }

                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.OpenInterest, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              dOpenInterest = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dOpenInterest))
                                {
                                    throw new Exception("Invalid OpenInterest");
                                }

                                // The close-rate field goes into dClsRt and the VWAP close field
                                // into dVwap. They are sent as the last two arguments, in that
                                // order.
                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.VwapCloseRate, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              dClsRt = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dClsRt))
                                {
                                    throw new Exception("Invalid VwapCloseRate");
                                }

                                sTmp = (rpNM.OMgetDataString((int)CGateway.CustomTags.VwapClose, 0) ?? "").Trim();
                                if (sTmp == "")
                                {
                              dVwap = -1;
                                }
                                else if (!double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dVwap))
                                {
                                    throw new Exception("Invalid Vwap");
                                }
                                
                                // Argument order matters: nInterval and sEcho sit between the
                                // price values and the start and end times, and nTime repeats
                                // nStartTime.
                                CGeneral.oINestRespCB.GetAllVwapData(
                                    sScripCd, sExchange, nTime,
                                    d, dOpen, dHigh, dLow, dVolume, dOpenInterest,
                                    nInterval, sEcho, nStartTime, nEndTime, dClsRt, dVwap
                                );
                            }
                            // End is sent only when every message parsed. A throw in the loop
                            // skips it, leaving the receiver with Start, some rows and an
                            // ErrorNotify.
                            CGeneral.oINestRespCB.GetAllVwapDataEnd();
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1); i++)
                            {
                                sMessage = sMessage + oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());

                            // Reported with the class prefix; for example, entries 'No data' and
                            // 'Retry' give '[GetAllVwapDataCB_notify]: No data|Retry'.
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }

    }
}

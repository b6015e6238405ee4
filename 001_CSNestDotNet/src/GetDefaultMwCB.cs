/*
 * Relays a request's reply as GetDefaultMwStart, then one SendDefaultMw per reply message with a
 * list name and index, then GetDefaultMwEnd. A non-empty first MessageText entry instead throws
 * the joined error text, which the catch reports through ErrorNotify with code 0.
 */
using System;
using com.prideren.omne.matching;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;


namespace CSNestDotNet
{
    class GetDefaultMwCB : RqCb
    {
        string _sClassName = "GetDefaultMwCB";

        #region RqCb Members

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
            try
            {
                string sWatchName = "";
                string sLstIndex = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpNM;
                    oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) > 0)
                    {
                        if ((oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, 0) ?? "") == "")
                        {
                            // Start is sent before the messages are read, so an empty reply gives
                            // Start then End.
                            CGeneral.oINestRespCB.GetDefaultMwStart();

                            ArrayList rpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();
                            foreach (OMNM rpNM in rpMsgs)
                            {
                                // WatchListName is preferred, and a missing or blank one falls
                                // back to ListName. A message holding both sends only
                                // WatchListName.
                                sWatchName = (rpNM.OMgetDataString((int)CGateway.CustomTags.WatchListName, 0) ?? "").Trim();
                                if (sWatchName == "")
                                {
                                    sWatchName = (rpNM.OMgetDataString((int)CGateway.CustomTags.ListName, 0) ?? "").Trim();
                                }
                                // Passed on as trimmed text without parsing; a missing index is
                                // sent as an empty string.
                                sLstIndex = (rpNM.OMgetDataString((int)CGateway.CustomTags.LstIndex, 0) ?? "").Trim();

                               CGeneral.oINestRespCB.SendDefaultMw(
                                    sWatchName, sLstIndex
                                    );
                            }

                            // Skipped if any message throws, for example when a non-OMNM item
                            // fails the foreach cast.
                            CGeneral.oINestRespCB.GetDefaultMwEnd();
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1); i++)
                            {
                                sMessage = sMessage + oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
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

        #endregion
    }
}

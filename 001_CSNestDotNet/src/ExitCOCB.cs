/*
 * Logs how many replies a request got, then inspects the first reply's code message. A non-empty
 * first MessageText entry causes all entries to be joined with '|' into sMessage and thrown, and
 * the catch reports the text through ErrorNotify with code 0. A clean reply raises no callback.
 */
using System;
using com.prideren.omne.matching;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class ExitCOCB : RqCb
    {
        string _sClassName = "ExitCOCB";
        /// <summary>
        /// Keeps the last failure text; a successful reply leaves it unchanged.
        /// </summary>
        public string sMessage;

        #region RqCb Members

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                int nRps;
                nRps = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine +
                    "   nRps: " + nRps.ToString().Trim()
                    );

                if (nRps > 0)
                {
                    OMNM oTmpNM;
                    oTmpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oTmpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) > 0)
                    {
                        // Only the first entry is tested, and the ?? fallback makes a null entry
                        // count as empty.
                        if ((oTmpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, 0) ?? "") != "")
                        {
                            sMessage = "";
                            for (int i = 0; i <= oTmpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1; i++)
                            {
                                sMessage = sMessage +
                                    oTmpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                            }
                            // TrimEnd removes every trailing '|', so entries 'X' and 'Y|' yield
                            // 'X|Y' rather than 'X|Y|'.
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the reply API land here too, so server error text and local
                // failures reach the receiver the same way.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " +
                    ex.Message);
            }
        }

        #endregion
    }
}

/*
 * Streams a request's reply to the receiver. It sends GetAllQuestionsStart, then one
 * GetAllQuestions call per reply message with its trimmed KbqId and Description, then
 * GetAllQuestionsEnd. When the first MessageText entry is non-empty, the joined error text is
 * thrown and reported through ErrorNotify with code 0 instead.
 */
using System;
using com.prideren.omne.matching;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;


namespace CSNestDotNet
{
    class GetAllQuestionsCB : RqCb
    {
        string _sClassName = "GetAllQuestionsCB";

        #region RqCb Members

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";

            try
            {
                string sKbqId = "";
                string sDescription = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpNM;
                    oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) > 0)
                    {
                        if ((oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, 0) ?? "") == "")
                        {
                            // Start precedes the loop, so an empty reply still yields Start
                            // followed directly by End.
                            CGeneral.oINestRespCB.GetAllQuestionsStart();

                            ArrayList rpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int i = 0; i < rpMsgs.Count; i++)
                            {
                                // The cast requires every item to be an OMNM. Any other object
                                // raises InvalidCastException, which skips End and reaches
                                // ErrorNotify.
                                OMNM rpNM = (OMNM)rpMsgs[i];

                                // Missing fields become empty strings rather than null.
                                sKbqId = (rpNM.OMgetDataString((int)BaseEnums.Tags.KbqId, 0) ?? "").Trim();
                                sDescription = (rpNM.OMgetDataString((int)BaseEnums.Tags.Description, 0) ?? "").Trim();

                                CGeneral.oINestRespCB.GetAllQuestions(
                                    sKbqId, sDescription
                                    );
                            }
                            CGeneral.oINestRespCB.GetAllQuestionsEnd();
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1); i++)
                            {
                                sMessage = sMessage + oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // Example: entries 'E1' and 'E2' are reported as
                            // '[GetAllQuestionsCB_notify]: E1|E2'.
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message); ;
            }
        }

        #endregion
    }
}

/*
 * Streams the image names in a get-all-images reply to the response callback. It calls
 * GetAllImagesStart, then GetAllImages once per reply message in list order, then GetAllImagesEnd.
 * A non-empty first reply code is thrown as an exception so that ErrorNotify receives the joined
 * codes, for example "[GetAllImagesCB_notify]: E1|E2". If there is no reply, or no code field,
 * nothing is called.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;

namespace CSNestDotNet
{
    class GetAllImagesCB : RqCb
    {
        private String _sClassName = "GetAllImagesCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sImageNameList = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM rpCodeMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)   //: If there's no Fix Rp_code: message
                    {
                        if ((rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetAllImagesStart();
                            ArrayList aRpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            for (int iCtr = 0; iCtr < aRpMsgs.Count; iCtr++)
                            {
                                // Only value 0 of field 53005 is read from each message. A message
                                // without it still produces a GetAllImages call with "".
                                sImageNameList = ((OMNM)aRpMsgs[iCtr]).OMgetDataString(53005, 0) ?? "";

                                CGeneral.oINestRespCB.GetAllImages(sImageNameList);
                            }
                            // Reached only after every message was delivered. An exception inside
                            // the loop jumps to the catch, and End is not sent.
                            CGeneral.oINestRespCB.GetAllImagesEnd();
                        }
                        else
                        {
                            for (int iCtr = 0; iCtr <= rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iCtr++)
                            {
                                sErrMsg = sErrMsg + rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, iCtr) + "|";
                            }

                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            // Throwing hands the joined codes to the catch block below, so a
                            // rejected request is reported only through ErrorNotify.
                            throw new Exception(sErrMsg);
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

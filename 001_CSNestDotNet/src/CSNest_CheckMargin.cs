using System;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest {
        public void CheckMargin(
            //These values are same like NEST place order values
            string sExchSeg,        //63001
            string sAccountId,      //54001
            string sProduct,        //64030
            string sOrdType,        //12008
            string sTransType,      //12003
            int iQuantity,          //12004
            double dPrice,          //10306
            double dTriggerPrice,   //49247
            string sToken,          //10100
            double dTickUpSqrOff,   //10031
            double dTickDownStopLoss,   //10032
            double dTrailingTickStopLoss,   //64768
            int iTickSize,
            string sSqrOffAbsOrTick,
            string sSLAbsOrTick,
            string sTrailTickYesNo
        )
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    string sSymbol = "";
                    string sExpiryDate="";
                    CheckMargin_PreValid(ref sExchSeg, ref sAccountId, ref sProduct, ref sOrdType,
                        ref sTransType, ref iQuantity, ref dPrice, ref dTriggerPrice, ref sToken,
                        ref dTickUpSqrOff, ref dTickDownStopLoss, ref dTrailingTickStopLoss, ref iTickSize, ref sSqrOffAbsOrTick,
                        ref sSLAbsOrTick, ref sTrailTickYesNo, ref sSymbol, ref sExpiryDate
                    );


                    CheckMarginCB oCB = new CheckMarginCB();
                    Object oEcho = new Object();
                    string sam = "om_check_margin";
                    
                    OMNM om = new OMNM(new OMRequest(sam).OMgetRqMsg());

					//logindID

                    om.OMaddData(31003, CGeneral.sLoginId);
					om.OMaddData(54247, CGeneral.sLoginId);

                    om.OMaddData(64056, CGeneral.sBroker);
                    om.OMaddData(64053, CGeneral.sBranchId);
                    
                    om.OMaddData(63001, sExchSeg);              //Exchange 
                    om.OMaddData(10101,sSymbol);                //symbol
                    om.OMaddData(63002, sExpiryDate);           //Expiry date


                    om.OMaddData(54001, sAccountId);
                    om.OMaddData(64030, sProduct);
                    om.OMaddData(12008, sOrdType);
                    om.OMaddData(12003, sTransType);
                    om.OMaddData(12004, iQuantity.ToString().Trim());
                    om.OMaddData(10306, dPrice.ToString().Trim());
                    om.OMaddData(10100, sToken);

                    if (sOrdType == "SL" || sOrdType == "SL-M" || sProduct == "CO")
                    {
                        om.OMaddData(64001, "CHECKMARGIN");
                        om.OMaddData(49247, dTriggerPrice.ToString().Trim());
                    }

					if (sProduct == "BO")
					{
						om.OMaddData(64001, "CHECKMARGIN");

						om.OMaddData(64010, sOrdType);

						switch (sSqrOffAbsOrTick)
						{
							case "Absolute":
								om.OMaddData(10031, ((long)(dTickUpSqrOff / iTickSize)).ToString().Trim());
								break;

							case "Ticks":
								om.OMaddData(10031, dTickUpSqrOff.ToString().Trim());
								break;

							default:
								break;
						}
						switch (sSLAbsOrTick)
						{
							case "Absolute":
								om.OMaddData(10032, ((long)(dTickDownStopLoss / iTickSize)).ToString().Trim());
								if (sTrailTickYesNo == "Y")
								{
									om.OMaddData(64768, ((long)(dTrailingTickStopLoss / iTickSize)).ToString().Trim());
								}
								break;

							case "Ticks":
								om.OMaddData(10032, dTickDownStopLoss.ToString().Trim());
								if (sTrailTickYesNo == "Y")
								{
									om.OMaddData(64768, dTrailingTickStopLoss.ToString().Trim());
								}
								break;

							default:
								break;
						}
					}

					COmne.oInterDDEngine.addRq(om, oCB, oEcho);
                    CGeneral.PushLog("Request sent: " + sam);
                }
                else
                    throw new Exception("Not yet logged in.");
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[CheckMargin]: " + ex.Message);
            }
        }
    }
}

/*
 * Builds and queues an "om_check_margin" request from an order's parameters. If the session is not
 * logged in, the method sends nothing. Otherwise the inputs first pass by reference through
 * CheckMargin_PreValid, and the message is filled from the adjusted values plus the broker and
 * branch held in CGeneral. Trigger price is sent for stop-loss order types and CO, and square-off
 * and stop-loss legs for BO. The request goes to the shared engine with a fresh CheckMarginCB. Any
 * exception, including the not-logged-in case, is reported through ErrorNotify and never reaches
 * the caller.
 */
using System;
using com.prideren.omne;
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
                    // Symbol and expiry start empty and are passed by reference so the
                    // pre-validation step can set them; they are sent under 10101 and 63002 even
                    // if they stay empty.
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

                    om.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
					// The login id goes out twice, once as the local id and once under 54247.
					om.OMaddData(54247, CGeneral.sLoginId);

                    om.OMaddData(64056, CGeneral.sBroker);
                    om.OMaddData(64053, CGeneral.sBranchId);
                    
                    om.OMaddData(OMNest.F_EXCH_SEG, sExchSeg);              //Exchange 
                    om.OMaddData(10101,sSymbol);                //symbol
                    om.OMaddData(63002, sExpiryDate);           //Expiry date


                    om.OMaddData(OMNest.F_CLIENT_ACCOUNT_ID, sAccountId);
                    om.OMaddData(OMNest.F_PRODUCT_TYPE, sProduct);
                    om.OMaddData(OMNest.F_ORDER_TYPE, sOrdType);
                    om.OMaddData(OMNest.F_BUY_SELL, sTransType);
                    om.OMaddData(OMNest.F_QUANTITY, iQuantity.ToString().Trim());
                    om.OMaddData(OMNest.F_PRICE, dPrice.ToString().Trim());
                    om.OMaddData(OMNest.F_TOKEN, sToken);

                    // Trigger price is sent only for "SL", "SL-M" or product "CO"; for other order
                    // types it is dropped even if non-zero.
                    if (sOrdType == "SL" || sOrdType == "SL-M" || sProduct == "CO")
                    {
                        om.OMaddData(64001, "CHECKMARGIN");
                        om.OMaddData(OMNest.F_TRIGGER_PRICE, dTriggerPrice.ToString().Trim());
                    }

					// For BO, each leg's unit decides what is sent: "Absolute" amounts become
					// whole ticks, "Ticks" values are sent as given, and any other value sends no
					// field for that leg.
					if (sProduct == "BO")
					{
						om.OMaddData(64001, "CHECKMARGIN");

						om.OMaddData(64010, sOrdType);

						switch (sSqrOffAbsOrTick)
						{
							case "Absolute":
								// The price distance is divided by tick size and truncated toward
								// zero by the long cast, e.g. 10 / 5 gives 2 and 7 / 5 gives 1.
								om.OMaddData(OMNest.F_TICK_UP_SQOFF, ((long)(dTickUpSqrOff / iTickSize)).ToString().Trim());
								break;

							case "Ticks":
								om.OMaddData(OMNest.F_TICK_UP_SQOFF, dTickUpSqrOff.ToString().Trim());
								break;

							default:
								break;
						}
						switch (sSLAbsOrTick)
						{
							case "Absolute":
								om.OMaddData(OMNest.F_TICK_DWN_SQOFF, ((long)(dTickDownStopLoss / iTickSize)).ToString().Trim());
								// The trailing stop-loss is added only when sTrailTickYesNo is
								// exactly "Y"; it is converted the same way as the stop-loss
								// distance.
								if (sTrailTickYesNo == "Y")
								{
									om.OMaddData(OMNest.F_TRAIL_SLTICKS, ((long)(dTrailingTickStopLoss / iTickSize)).ToString().Trim());
								}
								break;

							case "Ticks":
								om.OMaddData(OMNest.F_TICK_DWN_SQOFF, dTickDownStopLoss.ToString().Trim());
								if (sTrailTickYesNo == "Y")
								{
									om.OMaddData(OMNest.F_TRAIL_SLTICKS, dTrailingTickStopLoss.ToString().Trim());
								}
								break;

							default:
								break;
						}
					}

					// The response is handled by oCB; this method returns as soon as the request
					// is queued and a log line is written.
					COmne.oInterDDEngine.addRq(om, oCB, oEcho);
                    CGeneral.PushLog("Request sent: " + sam);
                }
                else
                    throw new Exception("Not yet logged in.");
            }
            catch (Exception ex)
            {
                // All failures become an ErrorNotify with code 0 and a "[CheckMargin]" prefix.
                CGeneral.oINestRespCB.ErrorNotify(0, "[CheckMargin]: " + ex.Message);
            }
        }
    }
}

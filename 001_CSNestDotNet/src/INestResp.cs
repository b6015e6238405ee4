using System;

namespace CSNestDotNet
{
    /// <summary>
    /// Implemented by the application: every result of a CSNest request and every message pushed by the
    /// server reaches it through these methods.
    /// </summary>
    public interface INestResp
    {
        void GetPositionsStart(object oEcho);
        void GetAllPositions(object oEcho, string sExch, string sExchSeg, string sEntCode, string sEp_ID,
            string sTrdAcct, double dFillBuyQty, double dFillSellQty, double dFillBuyAmount, double dFillSellAmount,
            double dCfBuyQty, double dCfSellQty, double dCfBuyAmount, double dCfSellAmount);
        void GetPositionsEnd(object oEcho);
        void ErrorNotify(int iCode, string sMessage);
        void GetRmsLimitsStart();
        void SendRmsLimits(string sExchTrdId, int iBoardLotLimit, double dCollateralValue, double dCollateral,
            double dRmsCollateral, double dAdhocMargin, double dNotionalCash, double dCdsSreadBenefit,
            double dAmountUtilizedPrsnt, double dUnrealizedMtomPrsnt, double dRealizedMtomPrsnt,
            double dExposureMarginPrsnt, double dSpanMarginPrsnt, double dNfoSpreadBenefit, double dPremiumPrsnt,
            double dMarginVarPrsnt, double dMarginScripBasketPrsnt, double dMtomWarningPrcntPrsnt,
            double dMarginWarningPrcntPrsnt, double dMtomSquareOffWarningPrcntPrsnt, double dMarginUsed,
            double dRmsPayInAmt, double dRmsPayOutAmt, double dAvailableMargin, double dBranchAdhoc,
            double dRmsIpoAmt, double dRmsMutualFundAmt, double dGrossColl, double dCNCSellCredPrsnt,
            double dCOMarginPrsnt, double dScripBsktMarginCustomPrsnt, double dT1GrossColl,
            double dGrossExposurePrsnt, double dTurnoverOrdLevelPrsnt, double dBranchAdhocToClnt,
            double dMarginELMPrsnt, double dAdhocScripMargin, double dScripMargin, string sRequestId,
            double dSpecialMargin, double dTenderMargin, double dAddPreExpiryMargin, double dAdditionalMargin,
            double dDeliveryMargin, double dRmsLienAmt, double dFinanceLimit, double dViewRealizedMTOM,
            double dViewUnrealizedMTOM, double dDaneLimit, double dBOMarginPrsnt, double dMtomSqroffPrcntWarn);
        void GetRmsLimitsEnd();
        void SendSessionId(string sUserReserved);
        void GetTopnKeysStart();
        void SendTopnKeys(string sTopnKey, string sTopnKeyValue);
        void GetTopnKeysEnd();
        void AuthForgotPassOTPResp(string sMessage);
        void AuthGeneralOTPResp(string sMessage);
        void AuthUnblockAccountOTPResp(string sMessage);
        void CancelAlertResp(string sAlertCancelMessage, string sAlertCancelID);
        void CancelSipOrderResp(string sMessage);
        void CancelOrderAlertResp(string sAlertCancelMessage, string sAlertCancelID);
        void ChangePasswordResponse(string sMessage);
        void CheckMarginResp(double fTotalCashAvail, double fTotalMarginUsed, double fMarginUsed,
            double fTotalAvbCrRev, string sErrRef, double fRequiredMargin, double fAvailMargin, double fShortfall);
        void GetMultiScripInfoStart(object Perst_oEcho);
        void GetMultiScripInfoResp(object Perst_oEcho, string sExchSeg, string sScripCode, string sTradSym,
            string sDispName, string sInsType, string sSmsd, string sSymbol, string sExpiry, string sOptionType,
            string sStrikePrc, string sScripSeries, string sCompanyName, string sMinLotSize, string sScripGrp,
            string sLastTradingDate, string sLastUpdatedDate, string sNoDelDays, string sTradMul, string sPriceTick,
            string sSequenceNo, string sLowerPriceBand, string sUpperPriceBand, string sExtraInfo1,
            string sExtraInfo2, string sExtraInfo3, string sExtraInfo4);
        void GetMultiScripInfoEnd(object Perst_oEcho);
        void GetScripInfoStart(object Perst_oEcho);
        void GetScripInfoResp(object Perst_oEcho, string sExchSeg, string sScripCode, string sTradSym,
            string sDispName, string sInsType, string sSmsd, string sSymbol, string sExpiry, string sOptionType,
            string sStrikePrc, string sScripSeries, string sCompanyName, string sMinLotSize, string sScripGrp,
            string sLastTradingDate, string sLastUpdatedDate, string sNoDelDays, string sTradMul, string sPriceTick,
            string sSequenceNo, string sLowerPriceBand, string sUpperPriceBand, string sExtraInfo1,
            string sExtraInfo2, string sExtraInfo3, string sMinPriceMove, string sLocalUpdateFlag,
            string sExtraInfo4);
        void GetScripInfoEnd(object Perst_oEcho);
        void SetNewPassCNTResp(string sMessage);
        void GeneralOTPResp(string sMessage);
        void GetUserProductExchRespStart();
        void GetUserProductExchResp(string sUserProductExch);
        void GetUserProductExchRespEnd();
        void ExtendedUserDtls(string sUserid, string sUserType, string sAccountID, string sUserProductExch,
            string sBranchCode, string sExtraList1, string sApplicationName, string sValidDate, string sAcType,
            string sOrderType, string sExtraList2, string sExtraList3, string sOrderCapability);
        void GetEqSipOrderStart();
        void GetEqSipOrderResp(string sSeqRefNo, string sOriPanNo, string sCacheSconAcc, string sPanNo,
            string sRqLocalDate, string sRqLocalTime, string sExchSeg, string sScripCode, string sScreenNum,
            string sQty, string sOrdDate, string sIsStartDateEqualToCurrDate, string sFrequency, string sRqDays,
            string sTriggerPrice, string sTradingSym, string sSeries, string sAmoOrdMFlag, string sLtpAverage,
            string sStopLossTrigger, string sTargetPrice, string sLimitPrice, string sSyomTriggerPrice,
            string sAudit, string sCCPFlag, string sPriceType, string sQtyDiscloseFlag, string sProductType,
            string sOrderType, string sAuction, string sAuctionPriceType, string sBoCoStatus,
            string sSmartOrderDelivery, string sBOCOType, string sExtraField1, string sExtraField2,
            string sExtraField3, string sExtraField4, string sExtraField5, string sExtraField6, string sError);
        void GetEqSipOrderEnd();
        void PlaceEquitySipOrderResp(string sSeqRefNo);
        void CheckTokenValidityResp(string successMessage, string Flname);
        void GetT1HoldingsStart(string sAccountIdPersist);
        void GetT1HoldingsResp(string sIsin, string sEdisFlg, string sCmExchSeg, string sFoExchSeg,
            string sCdExchSeg, string sCmToken, string sFoToken, string sCdToken, string sT1Qty, string sUsedQty,
            string sHoldQty);
        void GetT1HoldingsEnd(string sAccountIdPersist);
        void ViewHoldingsStart(string sAccountIdPersist);
        void ViewHoldings(string sCmExchSeg, string sFoExchSeg, string sCdExchSeg, string sCmToken, string sFoToken,
            string sCdToken, string sIsin, string sEdisFlg, string sColPricLtpInd, string sScripName,
            double dblHoldQty, double dblDpQty, double dblT1Qty, double dblPrice, double dblHairCut,
            double dblCollQty, double dblCollUpdQty, double dblHoldUpdQty, double dblWithheldHoldQty,
            double dblWithHeldColQty, double dblMaxCollVal);
        void ViewHoldingsEnd(string sAccountIdPersist);
        void GetNseIpoAsbaBanksStart();
        void GetNseIpoAsbaBanksResp(string sSymbol, string sBankName);
        void GetNseIpoAsbaBanksEnd();
        void IpoCancelOrderResp(string sNestOrderNo, string sExchCd, string sMessage);
        void GetImage(string sImage);
        void LoginTwoFactorResponse(string sMessage, int iStatus, string sLstQns_0, string sLstQns_1,
            string sLstIdx_0, string sLstIdx_1);
        void LoginOTPResponse(string sMessage, int iStatus);
        void LoginTwentyQuestionResponse(string sMessage, int iStatus, string sLstQns_0, string sLstQns_1,
            string sLstQns_2, string sLstQns_3, string sLstQns_4, string sLstQns_5, string sLstQns_6,
            string sLstQns_7, string sLstQns_8, string sLstQns_9, string sLstQns_10, string sLstQns_11,
            string sLstQns_12, string sLstQns_13, string sLstQns_14, string sLstQns_15, string sLstQns_16,
            string sLstQns_17, string sLstQns_18, string sLstQns_19, string sLstIdx_0, string sLstIdx_1,
            string sLstIdx_2, string sLstIdx_3, string sLstIdx_4, string sLstIdx_5, string sLstIdx_6,
            string sLstIdx_7, string sLstIdx_8, string sLstIdx_9, string sLstIdx_10, string sLstIdx_11,
            string sLstIdx_12, string sLstIdx_13, string sLstIdx_14, string sLstIdx_15, string sLstIdx_16,
            string sLstIdx_17, string sLstIdx_18, string sLstIdx_19);
        void LoginResponse(string sMessage, int iStatus, string sPwdReset, string sDaysLeft, string sLoginTime,
            string sTransPwdReset, string sUserCompliant);
        void LogoutResponse(int iStatus);
        void RetrieveImageStart();
        void RetrieveImage(byte[] aImage);
        void RetrieveImageEnd();
        void ExtMktReconNotify(string sExtMktRecon);
        void ExtMktNotify(string sExtMkt);
        void SetUserDefaultMWResp(string sMessage);
        void SendUserDefaultMw(string sContent);
        void SendGroupSettings(string sContent);
        void OfsHistoryOrderStart();
        void OfsHistoryOrderResp(string sAccount, string sExchange, string sExchMktID, string sInternalOrderID,
            string sOrderAckStep, string sTransactionCode, string sOrderType, string sBuySellType,
            string sAccountType, string sPriceType, string sPrice, string sActionStatus, string sCancelPending,
            string sReplacePending, string sCompleteIndicator, string sEntryDateTime, string sUpdateDateTime,
            string sAlgoPartyFreeText, string sOriginalOrderType, string sEntryMethod, string sOrderStatus,
            string sRemainingQty, string sFilledQty, string sCancelledQty, string sMessageText, string sSymbol,
            string sValidityCode, string sGoodTillDate, string sOrderQty, string sCustomerOrderFlow, string sAON,
            string sMatchedQty, string sFutSettDate, string sTriggerCondition, string sTriggerPrice,
            string sWorkingIndicator, string sOrderOwnerID, string sOrderOwnerName, string sMasterAccount,
            string sAvgPrice, string sTrailPointSign, string sTrailPointValue, string sTrailGainSign,
            string sTrailGainValue, string sDisclosedQty, string sOriginatorID);
        void OfsHistoryOrderEnd();
        void SaveImageResp(string sResp);
        void ConnectionStatus(int iChannel, short iType);
        void EvtMgrNotify(string sEvtType, string sEvtCtgryType, string sIsin);
        void ForgetPasswordResp(string sMessage);
        void ForgotLoginIdByPANResp(string sMessage, string strLoginId);
        void GetAccountsStart();
        void GetAllAccounts(string sAcctNo, string sAcctType, string sAcctMem, string sAcctName);
        void GetAccountsEnd();
        void GetAlertInfoStart();
        void SendAlertInfo(string sAlertId, string sDataType, string sValuesListed, string sUserId,
            string sAlertType, string sValueListed, string sTriggeredTime, string sAlertTriggerType,
            string sCreatedTime, string sEmail, string sCell, string sPriority);
        void GetAlertInfoEnd();
        void GetAllImagesStart();
        void GetAllImages(string sImageNameList);
        void GetAllImagesEnd();
        void GetAllQuestionsStart();
        void GetAllQuestions(string sKbqId, string sDescription);
        void GetAllQuestionsEnd();
        void GetAllSymbolsStart(string sExchSeg);
        void GetAllSymbols(string sExchSeg, string sExchange, string sToken, string sExchangeInstType,
            string sFullSymbol, string sShortSymbol, string sMoToken, double nStrike, int nLotSize, int nTickSize,
            int nMultiplier, int nPrecision, long nExpDt, string sOptionType, string sInstName, string sInstType,
            string sISIN, string sSeries, string sIndustry, string sBasicIndustry, string sUnderToken);
        void GetAllSymbolsEnd(string sExchSeg);
        void GetAllVwapDataStart();
        void GetAllVwapData(string sScripCd, string sExchange, int nTime, double d, double dOpen, double dHigh,
            double dLow, double dVolume, double dOpenInterest, int nInterval, string sEcho, int nStartTime,
            int nEndTime, double dClsRt, double dVwap);
        void GetAllVwapDataEnd();
        void LoginBypassResp(string sMessage);
        void GetDefaultMwStart();
        void SendDefaultMw(string sWatchName, string sLstIndex);
        void GetDefaultMwEnd();
        void GetExchangesStart();
        void GetExchanges(string sExchange);
        void GetExchangesEnd();
        void GetExchMessagesStart();
        void SendExchMessages(string sExch, string sMsgText);
        void GetExchMessagesEnd();
        void GetExerciseOrdersStart();
        void GetExerciseOrders(string sClOrderID, string sOrderSource, string sAccountID, string sUserID,
            string sContextParty, string sOMSOrderID, string sBucketID, string sExportDest, string sPosType,
            string sMaturityDate, string sExchange, string sSecurityID, string sProduct, string sCFI,
            string sOpenClose, string sHandInst, string sSide, string sPosEfect, string sOrderStatus,
            string sTransactTime, int FilledShares, int UnFilledSize, double AvgPrice, double StrikePrice,
            double Price, int Quantity, int DiscQuantity, double TriggerPrice);
        void GetExerciseOrdersEnd();
        void GetIndexNameStart();
        void GetIndexName(string sExch, string sIdxName);
        void GetIndexNameEnd();
        void GetMarketStatusStart();
        void MarketStatusNotify(string sSecurityID, string sExchange, string sMarketCondition, string sAdditionalInfo);
        void GetMarketStatusEnd();
        void OrderHistoryStart();
        void OrderHistory(double AvgPrice, double AvgPriceLeg2, double AvgPriceLeg3, double PriceToFill,
            double PriceToFillLeg2, double PriceToFillLeg3, string sExchange, string sBucketID, string sPosType,
            int FilledShares, int FilledSharesLeg2, int FilledSharesLeg3, int UnFilledSize, int UnFilledSizeLeg2,
            int UnFilledSizeLeg3, string sProduct, string sAlgoStrategyID, string sCFI, string sOrderType,
            string sMaturityDate, string sSide, string sExportDest, string sSecurityID, string sSymbol,
            string sHandInst, string sClOrderID, string sOrderSource, string sAccountID, string sOrgClOrderID,
            string sFillNo, string sUserID, string sOMSOrderID, string sTif2, string sTif3, string sContextParty,
            string sSideLeg2, string sSideLeg3, int QuanToFill, int QuanToFillLeg2, int QuanToFillLeg3,
            int OrdDiscQty, int OrdDiscQtyLeg2, int OrdDiscQtyLeg3, double TriggerPrice, string sStrategy,
            string sPosEfect, string sTIF, string sContraParty, string sProgram, string sAlgoInstruction,
            string sTargetStrategy, string sTransactType, string sStopLossPrice, string sTakeProfitPrice,
            string sOrderStatus, string sTransactTime, string sTwapIndex, string sWorkingIndicator,
            string sCCPStatus, string sCCPErrorMsg, string sEndTime);
        void OrderHistoryEnd();
        void GetOrderHistoryFinalStateStart();
        void GetOrderHistoryFinalState(double AvgPrice, double AvgPriceLeg2, double AvgPriceLeg3, double PriceToFill,
            string sExchange, string sBucketID, string sPosType, int FilledShares, int FilledSharesLeg2,
            int FilledSharesLeg3, int UnFilledSize, int UnFilledSizeLeg2, int UnFilledSizeLeg3, string sProduct,
            string sAlgoStrategyID, string sCFI, string sOrderType, string sMaturityDate, string sSide,
            string sExportDest, string sSecurityID, string sSymbol, string sHandInst, string sClOrderID,
            string sOrderSource, string sAccountID, string sOrgClOrderID, string sFillNo, string sUserID,
            string sOMSOrderID, string sTif2, string sTif3, string sContextParty, string sSideLeg2, string sSideLeg3,
            int QuanToFill, int QuanToFillLeg2, int QuanToFillLeg3, int OrdDiscQty, int OrdDiscQtyLeg2,
            int OrdDiscQtyLeg3, double TriggerPrice, string sStrategy, string sPosEfect, string sTIF,
            string sContraParty, string sProgram, string sAlgoInstruction, string sTargetStrategy,
            string sTransactType, string sStopLossPrice, string sTakeProfitPrice, string sOrderStatus,
            string sTransactTime, string sTwapIndex, string sWorkingIndicator, string sCCPStatus,
            string sCCPErrorMsg, string sBuyFillQty, string sSellFillQty, string sEndTime);
        void GetOrderHistoryFinalStateEnd();
        void GetIndexData(string sScripCode, string sIndexExchange, string sSymbol, int iValue, int iLowValue,
            int iHighValue, int iOpenValue, int iCloseValue, int iYearlyHigh, int iYearlyLow);
        void SnapQuote(string sScripCode, string sExchange, double dSPS_0, double dBPB_0, int aiSPS_0, int aiSPB_0,
            int aiSPQS_0, int aiSPQB_0, string sSymbol);
        void OrderBookSnapQuote(string sScripCode, string sExchange, string sSymbol, double dSPS_0, double dSPS_1,
            double dSPS_2, double dSPS_3, double dSPS_4, double dBPB_0, double dBPB_1, double dBPB_2, double dBPB_3,
            double dBPB_4, int aiSPS_0, int aiSPS_1, int aiSPS_2, int aiSPS_3, int aiSPS_4, int aiSPB_0, int aiSPB_1,
            int aiSPB_2, int aiSPB_3, int aiSPB_4, int aiSPQS_0, int aiSPQS_1, int aiSPQS_2, int aiSPQS_3,
            int aiSPQS_4, int aiSPQB_0, int aiSPQB_1, int aiSPQB_2, int aiSPQB_3, int aiSPQB_4);
        void GetMarketData(string sScripCode, string sExchange, string sInstrumentType, double dOpenPrice,
            double dHighPrice, double dLowPrice, double dClosePrice, double dTradePrice, double dPrevClose,
            double dLowPriceRange, double dHighPriceRange, double dVWAPAvgPrice, int iTotalTradedQuantity,
            int iMktDptBidQty, int iMktDptAskQty, double dImpVolatLTCM, double dImpVolatLTFO, double dImpVolatBuyCM,
            double dImpVolatBuyFO, double dImpVolatSellCM, double dImpVolatSellFO, double dOpenInt, int iLTPQty,
            int iYearlyHigh, int iYearlyLow, string sSymbol, double dLowTradeExecRange, double dHighTradeExecRange,
            string sTurnOverInLacs);
        void AuctionSnapQuote(string sScripCode, string sExchange, double dAuctSPS_0, double dAuctBPB_0,
            int aiAuctSPS_0, int aiAuctSPB_0, int aiAuctSPQS_0, int aiAuctSPQB_0, string sSymbol);
        void AuctionOrderBookSnapQuote(string sScripCode, string sExchange, string sSymbol, double dAuctSPS_0,
            double dAuctSPS_1, double dAuctSPS_2, double dAuctSPS_3, double dAuctSPS_4, double dAuctBPB_0,
            double dAuctBPB_1, double dAuctBPB_2, double dAuctBPB_3, double dAuctBPB_4, int aiAuctSPS_0,
            int aiAuctSPS_1, int aiAuctSPS_2, int aiAuctSPS_3, int aiAuctSPS_4, int aiAuctSPB_0, int aiAuctSPB_1,
            int aiAuctSPB_2, int aiAuctSPB_3, int aiAuctSPB_4, int aiAuctSPQS_0, int aiAuctSPQS_1, int aiAuctSPQS_2,
            int aiAuctSPQS_3, int aiAuctSPQS_4, int aiAuctSPQB_0, int aiAuctSPQB_1, int aiAuctSPQB_2,
            int aiAuctSPQB_3, int aiAuctSPQB_4);
        void AuctionGetMarketData(string sScripCode, string sExchange, string sInstrumentType, double dAuctOpenPrice,
            double dAuctHighPrice, double dAuctLowPrice, double dAuctFilledValue, double dAuctPrevClose,
            double dAuctLowPriceRange, double dAuctHighPriceRange, double dAuctAvg, double dAuctTradeVolume,
            string sSymbol);
        void GetTopnValuesStart();
        void SendTopnValues(string sExchange, string sSymbol, string sTop1NetOI, string sTop2NetOI,
            string sTop3NetOI, string sTop4NetOI, string sTop5NetOI, string sTop6NetOI, string sTop7NetOI,
            string sTop8NetOI, string sTop9NetOI, string sTop10NetOI, string sBot1NetOI, string sBot2NetOI,
            string sBot3NetOI, string sBot4NetOI, string sBot5NetOI, string sBot6NetOI, string sBot7NetOI,
            string sBot8NetOI, string sBot9NetOI, string sBot10NetOI, string sTop1LTQ, string sTop2LTQ,
            string sTop3LTQ, string sTop4LTQ, string sTop5LTQ, string sTop6LTQ, string sTop7LTQ, string sTop8LTQ,
            string sTop9LTQ, string sTop10LTQ, string sBot1LTQ, string sBot2LTQ, string sBot3LTQ, string sBot4LTQ,
            string sBot5LTQ, string sBot6LTQ, string sBot7LTQ, string sBot8LTQ, string sBot9LTQ, string sBot10LTQ,
            double dValueTopn1, double dValueTopn2, double dValueTopn3, double dValueTopn4, double dValueTopn5,
            double dValueTopn6, double dValueTopn7, double dValueTopn8, double dValueTopn9, double dValueTopn10,
            double dValueBotn1, double dValueBotn2, double dValueBotn3, double dValueBotn4, double dValueBotn5,
            double dValueBotn6, double dValueBotn7, double dValueBotn8, double dValueBotn9, double dValueBotn10,
            double dPrevCloseTopn1, double dPrevCloseTopn2, double dPrevCloseTopn3, double dPrevCloseTopn4,
            double dPrevCloseTopn5, double dPrevCloseTopn6, double dPrevCloseTopn7, double dPrevCloseTopn8,
            double dPrevCloseTopn9, double dPrevCloseTopn10, double dPrevCloseBotn1, double dPrevCloseBotn2,
            double dPrevCloseBotn3, double dPrevCloseBotn4, double dPrevCloseBotn5, double dPrevCloseBotn6,
            double dPrevCloseBotn7, double dPrevCloseBotn8, double dPrevCloseBotn9, double dPrevCloseBotn10);
        void GetTopnValuesEnd();
        void TradeHistoryStart();
        void TradeHistory(string sClientCode, int iFillSize, double dFillPrice, string sFillEPrice,
            string sFillBeyondPrice, string sFillAheadPrice, string sRequestType, string sExpiry, string sField64005,
            short sFillLegNo, string sIsSelectAllSegment, string sBranchCode, string sExchangeSeg, string sSymbol,
            string sProductType, string sMarketId, string sToken, string sTransactionType, string sOpt,
            string sOrderType, string sRemarks, string sAddiOrderDetails, string sField54055, string sPairId,
            string sAccountId, string sAlgoId, string sLocalOrderId, string sDiscloseQuantity, string sDateTime,
            string sField54205, string sField64631, string sField64775, string sField61103, string sField64916,
            string sField64027);
        void TradeHistoryEnd();
        void GetTriggerRangeForCOStart();
        void SendTriggerRangeForCO(double dTriggerPriceL, double dTriggerPriceH, double iPercent);
        void GetTriggerRangeForCOEnd();
        void GetUserDetailsStart();
        void SendUserDetails(string sBranchId, string sBroker, string sUserType, string sProductTypes);
        void GetUserDetailsEnd();
        void GetUserProfileStart();
        void SendUserProfile(string sUPStr_0, string sUPStr_1, string sUPStr_2, string sUPStr_3, string sUPStr_4,
            string sUPStr_5, string sUPStr_6, string sUPStr_7, string sUPStr_8, string sUPStr_9, string sUPStr_10,
            string sUPStr_11, string sUPStr_12, string sUPStr_13, string sUPStr_14, string sUPStr_15,
            string sUPStr_16, string sUPStr_17, string sUPStr_18, string sUPStr_19, string sUPStr_20,
            string sUPStr_21, string sUPStr_22, string sUPStr_23, string sUPStr_24, string sUPStr_25,
            string sUPStr_26, string sUPStr_27, string sUPStr_28, string sUPStr_29, string sUPStr_30,
            string sUPStr_31, string sUPStr_32, string sUPStr_33, string sUPStr_34, string sUPStr_35,
            string sUPStr_36);
        void GetUserProfileEnd();
        void IpoHistoryStart();
        void IpoHistoryResp(string sStat, string sRepType, string sResult, string sResultText, string sOrderString,
            string sConfNumber, string sOrigConfNumber, string sBasketName, string sInboxId, string sAssetCode,
            string sProduct, string sValidityType, string sOrderQty, string sOrderPrice, string sOrdDevice,
            string sDealerMisc, string sExpiryDate, string sOrderAckNumber, string sOrderAckTime,
            string sExchangeOrderTime, string sSrcOfOrder, string sRemarks, string sAvgPrice, string sPendQty,
            string sDealerId, string sExchange, string sSymbol, string sExpiry, string sStrikePrice,
            string sOptionType, string sSeriesExpiry, string sScripName, string sAmoFlag, string sPendQty1,
            string sDqQty, string sClOrderId, string sOrigClOrderId, string sOrdType, string sLoginId,
            string sPosSqOf, string sPosType, string sPParticipantCode, string sParticipantCode, string sProCli,
            string sTransactionId, string sExchangeOrderId, string sTentativeAvgTradePrice, string sLegAction,
            string sExpiryDate1, string sSelId, string sOrdDateTime, string sOrdStatus);
        void IpoHistoryEnd();
        void IpoListStart();
        void IpoListResp(string sStat, string sData, string sIpoCompanyName, string sIpoListingDate,
            string sIpoOpeningDate, string sIpoClosingDate, string sPriceRange, string sHigh, string sLow,
            string sBasketName, string sDebentureType, string sAssetCode, string sSymbol, string sExchange,
            string sIpoCode, string sInboxId, string sIpoDebentureType, string sSector, string sArea, string sIsin,
            string sTickSize, string sMaxPriceFreeze, string sLotSize, string sClientGroup,
            string sExchangeAssetCode, string sSpreadIncrement, string sPermittedFrequency, string sTradingSessionId,
            string sBillerId, string sProductType, string sSpreadPreferedBid);
        void IpoListEnd();
        void IpoModifyOrderResp(string sStat, string sRepType, string sResult);
        void IpoOrderBookStart();
        void IpoOrderBookResp(string sStat, string sRepType, string sResult, string sResultText, string sOrderString,
            string sConfNumber, string sOrigConfNumber, string sBasketName, string sInboxId, string sAssetCode,
            string sProduct, string sValidityType, string sOrderQty, string sOrderPrice, string sOrdDevice,
            string sDealerMisc, string sExpiryDate, string sOrderAckNumber, string sOrderAckTime,
            string sOrderExchangeAckTime, string sSrcOfOrder, string sRemarks, string sAvgPrice, string sPendQty,
            string sDealerId, string sExchange, string sSymbol, string sExpiry, string sStrikePrice,
            string sOptionType, string sSeriesExpiry, string sScripName, string sAmoFlag, string sPendQty1,
            string sDqQty, string sClOrderId, string sOrigClOrderId, string sOrdType, string sLoginId,
            string sPosSqOf, string sPosType, string sPParticipantCode, string sParticipantCode, string sProCli,
            string sTransactionId, string sExchangeOrderId, string sTentativeAvgTradePrice, string sLegAction,
            string sExpiryDate1, string sSelId, string sOrdDateTime, string sOrdStatus, string sTrigPriceType,
            string sTrigPrice, string sOrderValidity, string sOurRefNumber, string sSourceTime, string sErrorCode,
            string sOrderAckNum, string sExchOrderId);
        void IpoOrderBookEnd();
        void IpoPlaceOrderResp(string sStat, string sRepType, string sResult, string sExchangeOrderId,
            string sOurRefNo);
        void SendAlertResp(string sMessage, string sAlertId);
        void OfsCancelOrderResp(string sOrderID, string sOrderRefID);
        void OfsGetBSECustodianResp(string sScripName, string sCustodianShortName);
        void OfsListStart();
        void OfsListResp(string sScripName, string sStatus, string sOrderSeries, string sOrderTransCode,
            string sScripShortName, string sSymbolPerfix, string sOrderExchange, string sOrderExpiryDayStr,
            string sOrderExpiryDay, string sOrderExpiryDate, string sOrderExpiryMonthYear, string sMatchedHQty,
            string sMatchedHPrice, string sMatchClientCode, string sOrderNo, string sOrderMaxShowQty,
            string sOrderScripCode, string sOrderID, string sOrderSegment, string sUCC, string sAppOrderID,
            string sOrderBookType, string sOrderType, string sOrderSendDt, string sOrderPrice, string sOrderStatus,
            string sOrderTriggerPrice, string sOrderValidity, string sOrderQty, string sOrderValidityDt,
            string sOpenClose, string sStopLossTriggerPrice);
        void OfsListEnd();
        void OfsModifyOrderResp(string sOrderID, string sOrderRefID, string sTag);
        void OfsOrderBookStart();
        void OfsOrderBookResp(string sServiceName, string sStatus, string sListenerName, string sAlertId,
            string sAMO, string sFilledQty, string sRejReason, string sTag, string sStopLossVal, string sProCli,
            string sOrderDateTime, string sOrderValidUpto, string sClientId, string sTransactionType,
            string sAlgoCategory, string sAlgoID, string sGoodTillDate, string sStrategy, string sOrderVal,
            string sLegOrderFlg, string sOrderId, string sExch, string sSegment, string sSeries, string sScripCode,
            string sSymbol, string sBuySellIndi, string sOrderPrice, string sOrderQty, string sOrderType,
            string sPan, string sOrderStatus, string sOrderSecCategory, string sOnBehalfOf, string sAvgPrice,
            string sPendingQty, string sLegMultiplier, string sSpreadVal3, string sSpreadVal2, string sSpreadVal,
            string sTotalQty, string sConfirmStatus, string sPriceNumerator, string sPriceDenominator, string sUcc,
            string sAppOrderID);
        void OfsOrderBookEnd();
        void OfsPlaceOrderResp(string sCIORdrNo, string sCIOId);
        void FillReport(string sClOrdId, int iFillSize, double dFillPrice, string sFillId, string sFillTime,
            string sTradeType, string sResidualQty, string sReferExpiry, string sMarketType, short iFillLeg,
            string sOrderType, string status, string sExchange, string sSymbol, string sProductExpiry,
            string sSeries, string sOrderStatus, string sExchOrdNo, string sInstType, string sOrdNo,
            string sClientId, string sProductCode, string sTransType, string sOrderRoute, string sOrderTime,
            string sLastModified, string sExchTime, string sOrderSource, string sTraderId, string sGatewayOrdId,
            string sValidity, string sRemarks, string sAlgoId, string sScripToken);
        void MultiLegOrderUpdate(string sExchange, string sOrdNo, string sPriceType, string sClientId,
            string sInstType, string sLeg, string sProductExpiry, string sSeries, string sSymbol, string sSymbolLeg2,
            string sSymbolLeg3, string sOrderType, string sOrderTypeLeg2, string sOrderTypeLeg3, int iDisclosedVol,
            int iDisclosedVolLeg2, int iDisclosedVolLeg3, double dTriggerPrice, double dAvgPrice,
            double dAvgPriceLeg2, double dAvgPriceLeg3, string sClOrdId, string sResidualQty, string sOrigClOrdId,
            int iTradeQty, int iTradeQtyLeg2, int iTradeQtyLeg3, int iOrderQtyRemaining, int iOrderQtyRemainingLeg2,
            int iOrderQtyRemainingLeg3, string sExchOrdNo, string sOptionType, string sStrategyType,
            string sProductCode, string sStrikePrice, string sPositionType, string sReferExpiry, string sMarketType,
            string sTimeInForce, string sPositionType2, double dPrice, double dPriceLeg2, double dPriceLeg3,
            int iOrderQty, int iOrderQtyLeg2, int iOrderQtyLeg3, string sOrderStatus, string sOrderStatusLeg2,
            string sOrderStatusLeg3, string sValidity, string sRemarks, string sAlgoId, string sUserTag,
            string sSessionId, string sScripToken);
        void OrderUpdate(string sExchange, string sOrdNo, string sPriceType, string sClientId, string sInstType,
            string sLeg, string sSymbol, string sOrderType, int iDisclosedVol, double dTriggerPrice,
            double dAvgPrice, double dPrice, string sClOrdId, string sResidualQty, string sOrigClOrdId,
            int iTradeQty, int iOrderQtyRemaining, string sExchOrdNo, string sOptionType, string sStrategyType,
            string sProductCode, string sStrikePrice, string sPositionType, string sProductExpiry, string sSeries,
            string sReferExpiry, string sMarketType, string sTimeInForce, string sPositionType2, int iOrderQty,
            string sOrderTime, string sLastModified, string sExchTime, string sOrderStatus, int iCancelledOrdSize,
            string sValidity, string sProtectedPrice, int iMktProtPrice, string sOrderSource, string sTraderId,
            string sGatewayOrdId, string sTriggerStatus, string sRejectReason, string sAccountId, string sRemarks,
            string sAlgoId, string sUserTag, string sSessionId, string sScripToken);
        void GetSecurityInfoStart();
        void SendSecurityInfo(string sExchgSeg, string sExchTs, string sToken, string sISIN, string sTrdSym,
            string sSymName, string sExpDt, string sStrike, string sOptType, string sIssueStart, string sIssueEnd,
            string sMarketType, string sBackOfflineEq, string sBackOfflDer, string sMarginPer, string sIntRateFnO,
            string sIntRateEq, string sUppCKTLmt, string sLowCKTLmt, string sUnderToken, string sInstName,
            string sLastUpdTime, string sPriceBand, string sDisablePledge, string sRecordDate, string sRedmptDate,
            string sNdsConditionWord, int nMarginApplicability, int nLotSize, int nIssueRate, int nOI,
            int nUppPriceRange, int nLowPriceRange, int nTickSize, double nPriceDen, double nPriceNum,
            double nGenDen, double nGenNum, int nPriceQuotation, double nMaxOrderSize, double nWarnQty,
            double nFreezeQty, double nCapIssueSize, double nExpMarg, string sSegProdCodeList, string sYield,
            string sAsmRmkCode, int nLotsSize, string sIndustry, string sBasicIndustry, string sISTradesAsSecurity,
            string sSecurityType, string sProdType, double nMinRedQty, string sZeroCoupInd, int nTotalOI,
            string sExpiry);
        void GetSecurityInfoEnd();
        void SetGroupSettingsResp(string sRespMsg);
        void SendAlertUpdate(string sDeviceID, string sAccountID, string sAlertMsg);
        void DepthTwentySnapQuote(string sExchange, string sSymbol, string sAccountID, double lfSellPrice_0,
            double lfSellPrice_1, double lfSellPrice_2, double lfSellPrice_3, double lfSellPrice_4,
            double lfSellPrice_5, double lfSellPrice_6, double lfSellPrice_7, double lfSellPrice_8,
            double lfSellPrice_9, double lfSellPrice_10, double lfSellPrice_11, double lfSellPrice_12,
            double lfSellPrice_13, double lfSellPrice_14, double lfSellPrice_15, double lfSellPrice_16,
            double lfSellPrice_17, double lfSellPrice_18, double lfSellPrice_19, double lfBuyPrice_0,
            double lfBuyPrice_1, double lfBuyPrice_2, double lfBuyPrice_3, double lfBuyPrice_4, double lfBuyPrice_5,
            double lfBuyPrice_6, double lfBuyPrice_7, double lfBuyPrice_8, double lfBuyPrice_9, double lfBuyPrice_10,
            double lfBuyPrice_11, double lfBuyPrice_12, double lfBuyPrice_13, double lfBuyPrice_14,
            double lfBuyPrice_15, double lfBuyPrice_16, double lfBuyPrice_17, double lfBuyPrice_18,
            double lfBuyPrice_19, int liSellSize_0, int liSellSize_1, int liSellSize_2, int liSellSize_3,
            int liSellSize_4, int liSellSize_5, int liSellSize_6, int liSellSize_7, int liSellSize_8,
            int liSellSize_9, int liSellSize_10, int liSellSize_11, int liSellSize_12, int liSellSize_13,
            int liSellSize_14, int liSellSize_15, int liSellSize_16, int liSellSize_17, int liSellSize_18,
            int liSellSize_19, int liBuySize_0, int liBuySize_1, int liBuySize_2, int liBuySize_3, int liBuySize_4,
            int liBuySize_5, int liBuySize_6, int liBuySize_7, int liBuySize_8, int liBuySize_9, int liBuySize_10,
            int liBuySize_11, int liBuySize_12, int liBuySize_13, int liBuySize_14, int liBuySize_15,
            int liBuySize_16, int liBuySize_17, int liBuySize_18, int liBuySize_19, int liSellQuan_0,
            int liSellQuan_1, int liSellQuan_2, int liSellQuan_3, int liSellQuan_4, int liSellQuan_5,
            int liSellQuan_6, int liSellQuan_7, int liSellQuan_8, int liSellQuan_9, int liSellQuan_10,
            int liSellQuan_11, int liSellQuan_12, int liSellQuan_13, int liSellQuan_14, int liSellQuan_15,
            int liSellQuan_16, int liSellQuan_17, int liSellQuan_18, int liSellQuan_19, int liBuyQuan_0,
            int liBuyQuan_1, int liBuyQuan_2, int liBuyQuan_3, int liBuyQuan_4, int liBuyQuan_5, int liBuyQuan_6,
            int liBuyQuan_7, int liBuyQuan_8, int liBuyQuan_9, int liBuyQuan_10, int liBuyQuan_11, int liBuyQuan_12,
            int liBuyQuan_13, int liBuyQuan_14, int liBuyQuan_15, int liBuyQuan_16, int liBuyQuan_17,
            int liBuyQuan_18, int liBuyQuan_19);
        void UnblockAccountResp(string sMessage);
        void UnblockAccountOTPResp(string sMessage);
    }
}

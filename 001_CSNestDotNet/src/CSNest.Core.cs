/*
 * Wraps omne SDK requests and broadcast watches for a trading client behind string-based methods.
 * Initialize opens the SDK connection and LoginBypass sends the session request while resetting
 * the shared login flag. The remaining request methods refuse to build anything until
 * CGeneral.bLoginSuccess is true; GetIndexData does this through GetScripDetails. A typical
 * request trims its inputs, checks the required ones, builds an OMNM from an OMRequest of a fixed
 * type, adds tagged fields, queues it on the interactive engine with a new callback object, and
 * logs the request type. Subscriptions instead register watches on the broadcast engine and record
 * them in shared CGeneral collections so duplicates are skipped. Failures go to the shared
 * handler's ErrorNotify instead of being thrown, except in Initialize.
 */
using System;

using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
	/// <summary>
	/// Class containing all the public APIs to create a Nest-like app using the omne SDK
	/// </summary>
	public partial class CSNest
	{
		/// <summary>
		/// Handler given to this instance's constructor. It is kept so the finalizer can tell
		/// whether the shared static handler still belongs to this instance.
		/// </summary>
		private INestResp oOwnNestResp;

		/// <summary>
		/// Constructor
		/// </summary>
		public CSNest(INestResp oINestResp)
		{
			oOwnNestResp = oINestResp;
			// Every request method reports errors through this static handler, not through the
			// instance field. Constructing a second CSNest therefore sends error reports from all
			// instances to the newest handler.
			CGeneral.oINestRespCB = oINestResp;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~CSNest()
		{
			// Clears the shared handler only while it is still this instance's one. If a newer
			// CSNest has replaced it, that newer handler stays in place.
			if (ReferenceEquals(CGeneral.oINestRespCB, oOwnNestResp))
			{
				CGeneral.oINestRespCB = null;
			}
		}

		/// <summary>
		/// Use this function to connect to admin group and initialize all SDK interfaces
		/// </summary>
		/// <param name="sUser">OMNE User to connect to the admin group with</param>
		/// <param name="sLogType">Log type to be displayed. OFF, TCP or FILE</param>
		/// <param name="sLoggerAddr">Log server address to be used if sLogType was TCP</param>
		/// <param name="sLoggerFile">Log File name to use if sLogType was FILE</param>
		/// <param name="sDomainName">Name of your Exchange</param>
		/// <param name="sLocBrokerAddr">Address of the local broker - shortname of client as configured in mdstcl.cfg </param>
		/// <param name="sDmnSrvrAddr">Address of your domain server - server address as configured in DomainServer.cfg of DS server</param>
		/// <param name="sDS_FOAddr">fail over DS server addresses</param>
		/// <param name="sLicSrvrAddr">address of your license server - server address as configured in LicenseServer.cfg</param>
		/// <param name="sAdminSocket">Unique identifier for this instance of app running</param>
		/// <param name="sInteractiveDD">Method ID of exchange mdscfg.ini you wish to use for INTERACTIVE channel</param>
		/// <param name="sBcastDD">Method ID of exchange mdscfg.ini you wish to use for BROADCAST channel</param>
		/// <param name="sUserName">unused</param>
		/// <param name="sFilePath">File Path to the executable directory</param>
		/// <param name="sSslClntAuthFile">unused</param>
		/// <param name="sSslClntCertFile">unused</param>
		/// <param name="sSslClntKeyFile">unused</param>
		/// <param name="sIntType">Type of interactive connection client wants to initiate, SSL or NONSSL</param>
		/// <param name="sBrdType">Type of broadcast connection client wants to initiate, SSL or NONSSL</param>
		/// <param name="sCtclPro">Your CTCL id when placing PRO client orders</param>
		/// <param name="sCtclCli">Your CTCL id when place client orders</param>
		/// <param name="sSslCertCN">SSL certificate common name of the admin used for validation if using ssl</param>
		/// <returns>1 if login was successful, else 0 and an exception will be passed back</returns>
		public int Initialize(
			string sUser,
			string sLogType,
			string sLoggerAddr,
			string sLoggerFile,
			string sDomainName,
			string sLocBrokerAddr,
			string sDmnSrvrAddr,
			string sDS_FOAddr,
			string sLicSrvrAddr,
			string sAdminSocket,
			string sInteractiveDD,
			string sBcastDD,
			string sUserName,
			string sFilePath,
			string sSslClntAuthFile,
			string sSslClntCertFile,
			string sSslClntKeyFile,
			string sIntType,
			string sBrdType,
			string sCtclPro,
			string sCtclCli,
			string sSslCertCN)
		{
			int iRc = 1;

			try
			{
				sAdminSocket = "CSNestDotNet";
				// The connection call's result is returned unchanged. An exception from it is
				// rethrown to the caller rather than passed to ErrorNotify, which is the opposite
				// of how the other methods handle failure.
				iRc = COmne.InitOMNEConn(
					sUser,
					sLogType,
					sLoggerAddr,
					sLoggerFile,
					sDomainName,
					sLocBrokerAddr,
					sDmnSrvrAddr,
					sDS_FOAddr,
					sLicSrvrAddr,
					sAdminSocket,
					sInteractiveDD,
					sBcastDD,
					sUserName,
					sFilePath,
					sSslClntAuthFile,
					sSslClntCertFile,
					sSslClntKeyFile,
					sIntType,
					sBrdType,
					sCtclPro,
					sCtclCli,
					sSslCertCN);
			}
			catch (Exception ex)
			{
				iRc = 0;
				throw ex;
			}

			return iRc;
		}
		
		/// <summary>
		/// Use this function to Autologin with user credentials
		/// </summary>
		public void LoginBypass(
			string sUser,
			string sUserSessionId)
		{
			try
			{
				// Cleared before the request is sent, so every gated request method refuses work
				// until the flag is set true again. A repeated call therefore blocks requests that
				// previously worked.
				CGeneral.bLoginSuccess = false;
				// Stored at once, before any reply arrives. Later requests send this value as
				// their LOGIN_ID field.
				CGeneral.sLoginId = sUser;

				LoginBypassCB oLoginBypassResp = new LoginBypassCB();
				Object oLoginBypassCBData = new Object();

				string sLoginBypassRqType = "om_get_user_session_id";
				OMRequest oLoginBypassRq = new OMRequest(sLoginBypassRqType);
				OMNM oLoginBypassMsg = new OMNM(oLoginBypassRq.OMgetRqMsg());

				// The login id is the only field in the message. The session id is not added as a
				// tag here; it travels on the callback object instead.
				oLoginBypassMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, sUser);

				// The user and session id are attached to this callback instance, so each request
				// carries its own pair and the reply's handler does not have to look them up in
				// shared state.
				oLoginBypassResp.PERST_sUser = sUser;
				oLoginBypassResp.PERST_sUserSessionId = sUserSessionId;
				COmne.oInterDDEngine.addRq(oLoginBypassMsg, oLoginBypassResp, oLoginBypassCBData);
				CGeneral.PushLog("Request sent: " + sLoginBypassRqType);
			}
			catch (Exception ex)
			{
				// This method has no login check and does no trimming. An exception while building
				// or queuing the request is reported with code 0 and the method-name prefix.
				CGeneral.oINestRespCB.ErrorNotify(0, "[LoginBypass]: " + ex.Message);
			}
		}

		/// <summary>
		/// Register API to retrieve market watch data
		/// </summary>
		public void GetDefaultMw()
		{
			try
			{
				// This is the same gate used by the request methods below. Without a successful
				// login, the thrown exception becomes an ErrorNotify message and nothing is
				// queued.
				if (CGeneral.bLoginSuccess)
				{
					GetDefaultMwCB oGetDefaultMwCB = new GetDefaultMwCB();
					Object oGetDefaultMwCBData = new Object();

					// Unlike most requests here, this one carries no fields at all, not even the
					// login id.
					string sGetDefaultMwRqType = "mrv_mwg_show_tree_all";
					OMRequest oGetDefaultMwRq = new OMRequest(sGetDefaultMwRqType);
					OMNM oGetDefaultMwMsg = new OMNM(oGetDefaultMwRq.OMgetRqMsg());

					// The data object passed with each request is a new, empty Object with no
					// state of its own. The callback object supplies whatever per-request context
					// there is.
					COmne.oInterDDEngine.addRq(oGetDefaultMwMsg, oGetDefaultMwCB, oGetDefaultMwCBData);
					CGeneral.PushLog("Request sent: " + sGetDefaultMwRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetDefaultMw]: " + ex.Message);
			}
		}

		/// <summary>
		/// Register API to add/modify custom market watch
		/// </summary>
		public void SetGroupSettings(
			string sMWGroups)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					SetGroupSettingsCB oSetGroupSettingsCB = new SetGroupSettingsCB();
					Object oSetGroupSettingsCBData = new Object();

					string sSetGroupSettingsRqType = "om_set_group_settings";
					OMRequest oSetGroupSettingsRq = new OMRequest(sSetGroupSettingsRqType);
					OMNM oSetGroupSettingsMsg = new OMNM(oSetGroupSettingsRq.OMgetRqMsg());

					oSetGroupSettingsMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					// The group string is sent untrimmed and unchecked, unlike SetUserDefaultMW,
					// which trims its argument first.
					oSetGroupSettingsMsg.OMaddData((int)CGeneral.NestTags3.MW_INFO, sMWGroups);

					COmne.oInterDDEngine.addRq(oSetGroupSettingsMsg, oSetGroupSettingsCB, oSetGroupSettingsCBData);
					CGeneral.PushLog("Request sent: " + sSetGroupSettingsRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[SetGroupSettings]: " + ex.Message);
			}
		}

		/// <summary>
		/// Register API to retrieve custom market watch groups
		/// </summary>
		public void GetGroupSettings()
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetGroupSettingsCB oGetGroupSettingsCB = new GetGroupSettingsCB();
					Object oGetGroupSettingsCBData = new Object();

					string sGetGroupSettingsRqType = "om_get_group_settings";
					OMRequest oGetGroupSettingsRq = new OMRequest(sGetGroupSettingsRqType);
					OMNM oGetGroupSettingsMsg = new OMNM(oGetGroupSettingsRq.OMgetRqMsg());

					// Only the stored login id is sent; there is no filter on which groups are
					// returned.
					oGetGroupSettingsMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					
					COmne.oInterDDEngine.addRq(oGetGroupSettingsMsg, oGetGroupSettingsCB, oGetGroupSettingsCBData);
					CGeneral.PushLog("Request sent: " + sGetGroupSettingsRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetGroupSettings]: " + ex.Message);
			}
		}

		/// <summary>
		/// Register API to set user's default MW
		/// </summary>
		public void SetUserDefaultMW(
			string sMWGroups)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					// Trim runs inside the try, so a null argument raises an exception that ends
					// up in ErrorNotify instead of reaching the caller.
					sMWGroups = sMWGroups.Trim();

					SetUserDefaultMWCB oSetUserDefaultMWCB = new SetUserDefaultMWCB();
					Object oSetUserDefaultMWCBData = new Object();

					string sSetUserDefaultMWRqType = "om_set_default_mw_settings";
					OMRequest oSetUserDefaultMWRq = new OMRequest(sSetUserDefaultMWRqType);
					OMNM oSetUserDefaultMWMsg = new OMNM(oSetUserDefaultMWRq.OMgetRqMsg());

					oSetUserDefaultMWMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					// The value goes under MW_NAME_DISPLAY, whereas SetGroupSettings sends its
					// string under MW_INFO.
					oSetUserDefaultMWMsg.OMaddData((int)CGeneral.NestTags3.MW_NAME_DISPLAY, sMWGroups);

					COmne.oInterDDEngine.addRq(oSetUserDefaultMWMsg, oSetUserDefaultMWCB, oSetUserDefaultMWCBData);
					CGeneral.PushLog("Request sent: " + sSetUserDefaultMWRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[SetUserDefaultMW]: " + ex.Message);
			}
		}

		/// <summary>
		/// Register API to retrieve user's default MW
		/// </summary>
		public void GetUserDefaultMw()
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetUserDefaultMwCB oGetUserDefaultMwCB = new GetUserDefaultMwCB();
					Object oGetUserDefaultMwCBData = new Object();

					string sGetUserDefaultMwRqType = "om_get_default_mw_settings";
					OMRequest oGetUserDefaultMwRq = new OMRequest(sGetUserDefaultMwRqType);
					OMNM oGetUserDefaultMwMsg = new OMNM(oGetUserDefaultMwRq.OMgetRqMsg());

					// The stored login id is the only field, the same as in GetGroupSettings.
					oGetUserDefaultMwMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);

					COmne.oInterDDEngine.addRq(oGetUserDefaultMwMsg, oGetUserDefaultMwCB, oGetUserDefaultMwCBData);
					CGeneral.PushLog("Request sent: " + sGetUserDefaultMwRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetUserDefaultMw]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to retrieve the current offer for sale issues.
		/// </summary>
		public void OfsList(string sExchSeg)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					// A null segment makes Trim throw, and the catch reports it. Any other value
					// is accepted without being checked against CGeneral.dctExchSegs.
					sExchSeg = sExchSeg.Trim();
					
					OfsListCB oOfsListCB = new OfsListCB();
					Object oOfsListCBData = new Object();

					string sOfsListRqType = "get_current_ofs_issues";
					OMRequest oOfsListRq = new OMRequest(sOfsListRqType);
					OMNM oOfsListMsg = new OMNM(oOfsListRq.OMgetRqMsg());

					// When the trimmed segment equals CGeneral.STR_EMPTY, the EXCH_SEG field is
					// left out and the request goes without any fields.
					if (sExchSeg != CGeneral.STR_EMPTY)
					{
						oOfsListMsg.OMaddData((int)CGeneral.NestTags3.EXCH_SEG, sExchSeg);
					}

					COmne.oInterDDEngine.addRq(oOfsListMsg, oOfsListCB, oOfsListCBData);
					CGeneral.PushLog("Request sent: " + sOfsListRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[OfsList]: " + ex.Message);
			}
		}

		/// <summary>
		/// Queues a custodian lookup for one account. The trimmed account id is required and is the
		/// only field sent; even the login id is not added.
		/// </summary>
		public void OfsGetBSECustodian(
			string sAccountId)

		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					sAccountId = sAccountId.Trim();
					// The comparison runs on the trimmed value, so padding around an id that
					// equals CGeneral.STR_EMPTY is also rejected as an Invalid AccountId.
					if (sAccountId == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid AccountId");
					}

					OfsGetBSECustodianCB oOfsGetBSECustodianCB = new OfsGetBSECustodianCB();
					Object oOfsGetBSECustodianCBData = new Object();

					string sOfsGetBSECustodianRqType = "get_bse_custodian";
					OMRequest oOfsGetBSECustodianRq = new OMRequest(sOfsGetBSECustodianRqType);
					OMNM oOfsGetBSECustodianMsg = new OMNM(oOfsGetBSECustodianRq.OMgetRqMsg());

					oOfsGetBSECustodianMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_ID, sAccountId);

					COmne.oInterDDEngine.addRq(oOfsGetBSECustodianMsg, oOfsGetBSECustodianCB, oOfsGetBSECustodianCBData);
					CGeneral.PushLog("Request sent: " + sOfsGetBSECustodianRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch(Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[OfsGetBSECustodian]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to place an offer for sale order
		/// </summary>
		public void OfsPlaceOrder
		(
			string sAccountId,
			string sAccountName,
			string sAcctCategory,
			string sIssueId,
			string sTransType,
			string sQty,
			string sPrice,
			string sBidLot,
			string sMultQty,
			string sPANNo,
			string sCustFirm,
			string sCutoff,
			string sExchSeg,
			string sHighBand,
			string sPCode,
			string sBlockCollat,
			string sOrdType,
			string sPayGateFlag,
			string sMinBidAmt
		)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					// Required inputs are checked in this order: AccountId, then IssueId, then
					// ExchSeg. The first failure stops the method and is reported, so no message
					// is built or queued.
					sAccountId = sAccountId.Trim();
					if (sAccountId == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid AccountId");
					}

					// Optional inputs are only trimmed. If the trimmed value later equals
					// CGeneral.STR_EMPTY, that field is left out of the message.
					sAccountName = sAccountName.Trim();

					sAcctCategory = sAcctCategory.Trim();

					sIssueId = sIssueId.Trim();
					if (sIssueId == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid IssueId");
					}

					sTransType = sTransType.Trim();

					sQty = sQty.Trim();

					sPrice = sPrice.Trim();

					sBidLot = sBidLot.Trim();

					sMultQty = sMultQty.Trim();

					sPANNo = sPANNo.Trim();

					sCustFirm = sCustFirm.Trim();

					sCutoff = sCutoff.Trim();
					// The cutoff check is case-sensitive. Only "Y" turns the order into MKT and
					// replaces the given price with the trimmed high band. For example, cutoff "Y"
					// with price "100" and high band "105" sends PRICE 105 and ORDER_TYPE MKT,
					// while "y" sends PRICE 100 and ORDER_TYPE L.
					if (sCutoff == "Y")
					{
						sHighBand = sHighBand.Trim();
						// The high band is trimmed only on this path. If it equals
						// CGeneral.STR_EMPTY, the PRICE field is left out further down.
						sPrice = sHighBand;
						sCutoff = "MKT";
					}
					else
					{
						sCutoff = "L";
					}

					sExchSeg = sExchSeg.Trim();
					// The trimmed segment must be a key of CGeneral.dctExchSegs. The lookup uses
					// that dictionary's own comparer, so any case rules come from how the
					// dictionary was built.
					if (!CGeneral.dctExchSegs.ContainsKey(sExchSeg))
					{
						throw new Exception("Invalid ExchSeg");
					}

					sPCode = sPCode.Trim();

					sBlockCollat = sBlockCollat.Trim();
					// Only exactly "N" maps to NO. Every other value, such as "n", "No" or a
					// blank, sends YES.
					if (sBlockCollat != "N")
					{
						sBlockCollat = "YES";
					}
					else
					{
						sBlockCollat = "NO";
					}

					sOrdType = sOrdType.Trim();

					sPayGateFlag = sPayGateFlag.Trim();

					sMinBidAmt = sMinBidAmt.Trim();

					OfsPlaceOrderCB oOfsPlaceOrderCB = new OfsPlaceOrderCB();
					Object oOfsPlaceOrderCBData = new Object();

					string sOfsPlaceOrderRqType = "om_put_order_ofs";
					OMRequest oOfsPlaceOrderRq = new OMRequest(sOfsPlaceOrderRqType);
					OMNM oOfsPlaceOrderMsg = new OMNM(oOfsPlaceOrderRq.OMgetRqMsg());

					// These fields are always sent: the stored login id, the account, the issue id
					// under both SOURCE_ISIN_NO and ISIN_NO, the derived order type, the segment,
					// the collateral flag, zero values from CGeneral.STR_ZERO, and fixed
					// source-place and branch strings.
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_ID, sAccountId);

					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.SOURCE_ISIN_NO, sIssueId);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.ISIN_NO, sIssueId);

					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.ORDER_TYPE, sCutoff);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.EXCH_SEG, sExchSeg);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.BLOCK_COLLAT_FLAG, sBlockCollat);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.DISCL_QTY, CGeneral.STR_ZERO);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.DISCL_QTY, CGeneral.STR_ZERO);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.TRIGGER_PRICE, CGeneral.STR_ZERO);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.GTDDATE, CGeneral.STR_ZERO);
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.SOURCE_PLACE, "OFS");
					oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.BRANCH, "CNC");


					// A CTCL id is added only for the nse_ipo segment. Customer-firm "C" picks
					// CGeneral.sCTCLCli and any other value picks CGeneral.sCTCLPro. The tag is
					// omitted when the chosen id equals CGeneral.STR_EMPTY.
					if (sExchSeg == "nse_ipo")
					{
						if (sCustFirm == "C")
						{
							if (CGeneral.sCTCLCli != CGeneral.STR_EMPTY)
							{
								oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.CTCL, CGeneral.sCTCLCli);
							}
						}
						else
						{
							if (CGeneral.sCTCLPro != CGeneral.STR_EMPTY)
							{
								oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.CTCL, CGeneral.sCTCLPro);
							}
						}
					}

					// Each optional field is sent only when its trimmed value differs from
					// CGeneral.STR_EMPTY. Passing that value leaves the field out of the message
					// instead of sending it blank.
					if (sAccountName != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_NAME, sAccountName);
					}
					if (sAcctCategory != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_CATEGORY, sAcctCategory);
					}
					if (sTransType != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.TRANS_TYPE, sTransType);
					}
					if (sQty != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.QUANTITY, sQty);
					}
					if (sPrice != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.PRICE, sPrice);
					}
					if (sBidLot != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.BID_LOT, sBidLot);
					}
					if (sMultQty != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.MULT_QTY, sMultQty);
					}
					if (sPANNo != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.PAN_NO, sPANNo);
					}
					if (sCustFirm != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.CUST_FIRM, sCustFirm);
					}
					if (sPCode != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.PCODE, sPCode);
					}
					if (sOrdType != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.OFS_ORD_TYPE, sOrdType);
					}
					if (sPayGateFlag != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.PAYGATE_FLAG, sPayGateFlag);
					}
					if (sMinBidAmt != CGeneral.STR_EMPTY)
					{
						oOfsPlaceOrderMsg.OMaddData((int)CGeneral.NestTags3.OFS_MIN_BID_AMT, sMinBidAmt);
					}

					// The request is queued only after every check has passed, so a rejected order
					// never reaches the engine.
					COmne.oInterDDEngine.addRq(oOfsPlaceOrderMsg, oOfsPlaceOrderCB, oOfsPlaceOrderCBData);
					CGeneral.PushLog("Request sent: " + sOfsPlaceOrderRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch(Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[OfsPlaceOrder]: " + ex.Message);
			}
		}

		/// <summary>
		/// Sends the same fields as OfsPlaceOrder under the om_modify_order_ofs type, and also
		/// requires an order number and an application number. Validation runs in this order:
		/// AccountId, IssueId, ExchSeg, NestOrderNo, AppNo. The first failure is reported and
		/// nothing is queued.
		/// </summary>
		public void OfsModifyOrder
		(
			string sAccountId,
			string sAccountName,
			string sAcctCategory,
			string sIssueId,
			string sTransType,
			string sQty,
			string sPrice,
			string sBidLot,
			string sMultQty,
			string sPANNo,
			string sCustFirm,
			string sCutoff,
			string sExchSeg,
			string sHighBand,
			string sPCode,
			string sBlockCollat,
			string sOrdType,
			string sPayGateFlag,
			string sMinBidAmt,
			string sNestOrderNo, 
			string sAppNo
		)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					sAccountId = sAccountId.Trim();
					if (sAccountId == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid AccountId");
					}

					sAccountName = sAccountName.Trim();

					sAcctCategory = sAcctCategory.Trim();

					sIssueId = sIssueId.Trim();
					if (sIssueId == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid IssueId");
					}

					sTransType = sTransType.Trim();

					sQty = sQty.Trim();

					sPrice = sPrice.Trim();

					sBidLot = sBidLot.Trim();

					sMultQty = sMultQty.Trim();

					sPANNo = sPANNo.Trim();

					sCustFirm = sCustFirm.Trim();

					sCutoff = sCutoff.Trim();
					// As in OfsPlaceOrder, only "Y" switches the order to MKT. The price then
					// comes from the trimmed high band; for example, "Y" with high band " 105 "
					// sends PRICE 105.
					if (sCutoff == "Y")
					{
						sPrice = sHighBand.Trim();
						sCutoff = "MKT";
					}
					else
					{
						sCutoff = "L";
					}

					sExchSeg = sExchSeg.Trim();
					if (!CGeneral.dctExchSegs.ContainsKey(sExchSeg))
					{
						throw new Exception("Invalid ExchSeg");
					}

					sHighBand = sHighBand.Trim();

					sPCode = sPCode.Trim();

					sBlockCollat = sBlockCollat.Trim();
					// Same mapping as in OfsPlaceOrder: exactly "N" sends NO and anything else
					// sends YES.
					if (sBlockCollat != "N")
					{
						sBlockCollat = "YES";
					}
					else
					{
						sBlockCollat = "NO";
					}

					sOrdType = sOrdType.Trim();

					sPayGateFlag = sPayGateFlag.Trim();

					sMinBidAmt = sMinBidAmt.Trim();

					// Checked after all the other inputs, so an invalid segment is reported before
					// a missing order number.
					sNestOrderNo = sNestOrderNo.Trim();
					if (sNestOrderNo == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid NestOrderNo");
					}

					sAppNo = sAppNo.Trim();
					if (sAppNo == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid AppNo");
					}

					OfsModifyOrderCB oOfsModifyOrderCB = new OfsModifyOrderCB();
					Object oOfsModifyOrderCBData = new Object();

					string sOfsModifyOrderRqType = "om_modify_order_ofs";
					OMRequest oOfsModifyOrderRq = new OMRequest(sOfsModifyOrderRqType);
					OMNM oOfsModifyOrderMsg = new OMNM(oOfsModifyOrderRq.OMgetRqMsg());

					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_ID, sAccountId);

					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.SOURCE_ISIN_NO, sIssueId);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.ISIN_NO, sIssueId);

					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.ORDER_TYPE, sCutoff);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.EXCH_SEG, sExchSeg);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.BLOCK_COLLAT_FLAG, sBlockCollat);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.DISCL_QTY, CGeneral.STR_ZERO);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.DISCL_QTY, CGeneral.STR_ZERO);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.TRIGGER_PRICE, CGeneral.STR_ZERO);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.GTDDATE, CGeneral.STR_ZERO);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.SOURCE_PLACE, "OFS");
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.BRANCH, "CNC");

					// These two fields identify the order being changed. They are always sent,
					// unlike the optional fields below.
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.NEST_ORDER_NUMBER, sNestOrderNo);
					oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.APPNO, sAppNo);

					// The CTCL choice follows the same nse_ipo and customer-firm rule as in
					// OfsPlaceOrder.
					if (sExchSeg == "nse_ipo")
					{
						if (sCustFirm == "C")
						{
							if (CGeneral.sCTCLCli != CGeneral.STR_EMPTY)
							{
								oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.CTCL, CGeneral.sCTCLCli);
							}
						}
						else
						{
							if (CGeneral.sCTCLPro != CGeneral.STR_EMPTY)
							{
								oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.CTCL, CGeneral.sCTCLPro);
							}
						}
					}

					if (sAccountName != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_NAME, sAccountName);
					}
					if (sAcctCategory != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_CATEGORY, sAcctCategory);
					}
					if (sTransType != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.TRANS_TYPE, sTransType);
					}
					if (sQty != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.QUANTITY, sQty);
					}
					if (sPrice != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.PRICE, sPrice);
					}
					if (sBidLot != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.BID_LOT, sBidLot);
					}
					if (sMultQty != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.MULT_QTY, sMultQty);
					}
					if (sPANNo != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.PAN_NO, sPANNo);
					}
					if (sCustFirm != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.CUST_FIRM, sCustFirm);
					}
					if (sPCode != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.PCODE, sPCode);
					}
					if (sOrdType != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.OFS_ORD_TYPE, sOrdType);
					}
					if (sPayGateFlag != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.PAYGATE_FLAG, sPayGateFlag);
					}
					if (sMinBidAmt != CGeneral.STR_EMPTY)
					{
						oOfsModifyOrderMsg.OMaddData((int)CGeneral.NestTags3.OFS_MIN_BID_AMT, sMinBidAmt);
					}

					COmne.oInterDDEngine.addRq(oOfsModifyOrderMsg, oOfsModifyOrderCB, oOfsModifyOrderCBData);
					CGeneral.PushLog("Request sent: " + sOfsModifyOrderRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch(Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[OfsModifyOrder]: " + ex.Message);
			}
		}

		/// <summary>
		/// Queues a cancel request carrying only the login id and the trimmed order number, which
		/// is required.
		/// </summary>
		public void OfsCancelOrder(
			string sNestOrderNo)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					sNestOrderNo = sNestOrderNo.Trim();
					// An order number equal to CGeneral.STR_EMPTY after trimming is rejected
					// before any message is built.
					if (sNestOrderNo == CGeneral.STR_EMPTY)
					{
						throw new Exception("Invalid NestOrderNo");	
					}

					OfsCancelOrderCB oOfsCancelOrderCB = new OfsCancelOrderCB();
					Object oOfsCancelOrderCBData = new Object();

					string sOfsCancelOrderRqType = "om_cancel_order_ofs";
					OMRequest oOfsCancelOrderRq = new OMRequest(sOfsCancelOrderRqType);
					OMNM oOfsCancelOrderMsg = new OMNM(oOfsCancelOrderRq.OMgetRqMsg());

					oOfsCancelOrderMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					oOfsCancelOrderMsg.OMaddData((int)CGeneral.NestTags3.NEST_ORDER_NUMBER, sNestOrderNo);

					COmne.oInterDDEngine.addRq(oOfsCancelOrderMsg, oOfsCancelOrderCB, oOfsCancelOrderCBData);
					CGeneral.PushLog("Request sent: " + sOfsCancelOrderRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch(Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[OfsCancelOrder]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to get the order book
		/// </summary>
		public void OfsOrderBook(
			string sAccountid,
			string sIssueId,
			string sExchSeg,
			string sCustFirm,
			string sAppNum,
			string sFromDate,
			string sToDate)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					// All seven filters are optional. Each is trimmed and sent only when it
					// differs from CGeneral.STR_EMPTY, so passing that value for every filter
					// sends a request with just the login id. A null filter makes Trim throw, and
					// the catch reports it.
					sAccountid = sAccountid.Trim();
					sIssueId = sIssueId.Trim();
					sExchSeg = sExchSeg.Trim();
					sCustFirm = sCustFirm.Trim();
					sAppNum = sAppNum.Trim();
					sFromDate = sFromDate.Trim();
					sToDate = sToDate.Trim();

					OfsOrderBookCB oOfsOrderBookCB = new OfsOrderBookCB();
					Object oOfsOrderBookCBData = new Object();

					string sOfsOrderBookRqType = "om_order_report_ofs";
					OMRequest oOfsOrderBookRq = new OMRequest(sOfsOrderBookRqType);
					OMNM oOfsOrderBookMsg = new OMNM(oOfsOrderBookRq.OMgetRqMsg());

					oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					if (sAccountid != CGeneral.STR_EMPTY)
					{
						oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.ACCOUNT_ID, sAccountid);
					}
					if (sIssueId != CGeneral.STR_EMPTY)
					{
						// Here the issue id goes under ORDER_SEARCH_ISIN_NO, not under the two
						// ISIN tags used when placing or modifying orders.
						oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.ORDER_SEARCH_ISIN_NO, sIssueId);
					}
					if (sExchSeg != CGeneral.STR_EMPTY)
					{
						oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.EXCH_SEG, sExchSeg);
					}
					if (sCustFirm != CGeneral.STR_EMPTY)
					{
						oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.CUST_FIRM, sCustFirm);
					}
					if (sAppNum != CGeneral.STR_EMPTY)
					{
						oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.APP_NUMBER, sAppNum);
					}
					// The date strings are passed through as given, with no format or range check
					// between the from date and the to date.
					if (sFromDate != CGeneral.STR_EMPTY)
					{
						oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.FROM_DATE, sFromDate);
					}
					if (sToDate != CGeneral.STR_EMPTY)
					{
						oOfsOrderBookMsg.OMaddData((int)CGeneral.NestTags3.TO_DATE, sToDate);
					}

					COmne.oInterDDEngine.addRq(oOfsOrderBookMsg, oOfsOrderBookCB, oOfsOrderBookCBData);
					CGeneral.PushLog("Request sent: " + sOfsOrderBookRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[OfsOrderBook]: " + ex.Message);
			}
		}

		/// <summary>
		/// Queues an order-history request. Unlike cancel and modify, the order number here is
		/// optional and is omitted when it equals CGeneral.STR_EMPTY.
		/// </summary>
		public void OfsHistoryOrder(
			string sNestOrderNo)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					sNestOrderNo = sNestOrderNo.Trim();

					OfsHistoryOrderCB oOfsHistoryOrderCB = new OfsHistoryOrderCB();
					Object oOfsHistoryOrderCBData = new Object();

					string sOfsHistoryOrderRqType = "om_get_order_history_ofs";
					OMRequest oOfsHistoryOrderRq = new OMRequest(sOfsHistoryOrderRqType);
					OMNM oOfsHistoryOrderMsg = new OMNM(oOfsHistoryOrderRq.OMgetRqMsg());

					oOfsHistoryOrderMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);
					if (sNestOrderNo != CGeneral.STR_EMPTY)
					{
						oOfsHistoryOrderMsg.OMaddData((int)CGeneral.NestTags3.NEST_ORDER_NUMBER, sNestOrderNo);
					}

					COmne.oInterDDEngine.addRq(oOfsHistoryOrderMsg, oOfsHistoryOrderCB, oOfsHistoryOrderCBData);
					CGeneral.PushLog("Request sent: " + sOfsHistoryOrderRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[OfsHistoryOrder]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to retrieve accounts associated with the login id.
		/// </summary>
		public void GetAccounts()
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetAccountsCB oGetAllClientsCB = new GetAccountsCB();
					Object oGetAllClientsCBData = new Object();

					// Asks for all clients under the stored login id. The reply goes to a
					// GetAccountsCB instance.
					string sGetAllClientosRqType = "om_get_all_clients";
					OMRequest oGetAllClientsRq = new OMRequest (sGetAllClientosRqType);
					OMNM oGetAllClientsMsg = new OMNM(oGetAllClientsRq.OMgetRqMsg());

					oGetAllClientsMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);

					COmne.oInterDDEngine.addRq(oGetAllClientsMsg, oGetAllClientsCB, oGetAllClientsCBData);
					CGeneral.PushLog("Request sent: " + sGetAllClientosRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetAccounts]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to retrieve exchanges
		/// </summary>
		public void GetExchanges()
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetExchangesCB oGetExchangesCB = new GetExchangesCB();
					Object oGetExchangesCBData = new Object();

					// The request type used here is the user peer-data request, with only the
					// login id attached. The reply is handled by GetExchangesCB.
					string sGetUserPeerDataRqType = "om_get_user_peer_data";
					OMRequest oGetUserPeerDataRq = new OMRequest(sGetUserPeerDataRqType);
					OMNM oGetUserPeerDataMsg= new OMNM(oGetUserPeerDataRq.OMgetRqMsg());

					
					oGetUserPeerDataMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);

					COmne.oInterDDEngine.addRq(oGetUserPeerDataMsg, oGetExchangesCB, oGetExchangesCBData);
					CGeneral.PushLog("Request sent: " + sGetUserPeerDataRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetExchanges]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to retrieve list of symbols associated with an exchange
		/// </summary>
		public void GetSymbols(string sExchange, string sScripUpdateTime)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetAllSymbolsCB oGetAllSymbolsCB = new GetAllSymbolsCB();
					Object oGetAllSymbolsCBData = new Object();

					string sGetScripsRqType = "om_get_scrips";
					OMRequest oGetScripsRq = new OMRequest(sGetScripsRqType);
					OMNM oGetScripsMsg = new OMNM(oGetScripsRq.OMgetRqMsg());

					// Exchange and update time are sent as given, without trimming and without a
					// check against CGeneral.dctExchSegs.
					oGetScripsMsg.OMaddData((int)CGeneral.NestTags3.EXCH_SEG, sExchange);
					oGetScripsMsg.OMaddData((int)CGeneral.NestTags3.SCRIPT_UPDATE_TIME, sScripUpdateTime);

					// The callback instance carries the requested segment, so that value stays
					// paired with this particular request.
					oGetAllSymbolsCB.sExchSeg = sExchange;

					COmne.oInterDDEngine.addRq(oGetScripsMsg, oGetAllSymbolsCB, oGetAllSymbolsCBData);
					CGeneral.PushLog("Request sent: " + sGetScripsRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetSymbols]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to subscribe to a symbol on an exchange and receive market data updates
		/// </summary>
		public void Subscribe(string sExchange, string sSymbol, short siFlag)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					// The flag must be one of CGeneral.siSubscribeFlags. Any other value is
					// reported as an invalid flag, with its number, and nothing is registered.
					if (!CGeneral.siSubscribeFlags.Contains(siFlag))
					{
						throw new Exception("Invalid flag: " + siFlag);
					}
					// Created on first use. The same dictionary is shared by every CSNest
					// instance, so subscriptions are tracked per process rather than per object.
					if (CGeneral.dctSubscribe == null)
					{
						CGeneral.dctSubscribe = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<short>>();
					}

					sExchange = sExchange.Trim();
					sSymbol = sSymbol.Trim();

					// The key is built after trimming. For example, exchange " A" or "A " with
					// symbol "B" both give the key "A:B" and count as one subscription.
					string sKey = sExchange + ":" + sSymbol;

					// Only the first subscription for a key registers a broadcast watch. Later
					// calls with a new flag only extend that key's flag list, and repeating a flag
					// changes nothing apart from a log line.
					if (CGeneral.dctSubscribe.ContainsKey(sKey))
					{
						if (CGeneral.dctSubscribe[sKey].Contains(siFlag))
						{
							CGeneral.PushLog("Duplicate subscription and flag; nothing more to do");
						}
						else
						{
							CGeneral.dctSubscribe[sKey].Add(siFlag);
							CGeneral.PushLog("Flag added to existing subscription");
						}
					}
					else
					{
						Object oSubscribeCBData = null;
						
						int[] iWatchTags = { (int)CGeneral.NestTags3.EXCH_SEG, (int)CGeneral.NestTags3.SYMBOL };
						string[] sWatchValues = { sExchange, sSymbol };

						SubscribeWatch oSubscribeCBWatch = new SubscribeWatch();

						// The watch matches on segment and symbol and uses a null data object. The
						// remaining arguments are fixed options, identical to those in
						// SubscribeIndex.
						COmne.oBcastDDEngine.addWatch(iWatchTags, sWatchValues, oSubscribeCBWatch, oSubscribeCBData, false, 0, true, false, true, false);
						// The key is recorded only after addWatch returns. If addWatch throws, no
						// entry is kept, and a later call tries to register the watch again.
						CGeneral.dctSubscribe.Add(sKey, new System.Collections.Generic.List<short>() { siFlag });
						CGeneral.PushLog("Subscription added");
					}
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[Subscribe]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to subscribe to all the indices in an exhcange to receive updates
		/// </summary>
		public void SubscribeIndex(string sExchange)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					if (CGeneral.lstSubscribeIndex == null)
					{
						CGeneral.lstSubscribeIndex = new System.Collections.Generic.List<string>();
					}

					sExchange = sExchange.Trim();

					// The duplicate check is done per trimmed exchange. Index subscriptions track
					// no flags, so a second call for the same exchange only logs.
					if (CGeneral.lstSubscribeIndex.Contains(sExchange))
					{
						CGeneral.PushLog("Duplicate index subscription; nothing more to do");
					}
					else
					{
						Object oSubscribeCBData = null;

						int[] iWatchTags = { (int)CGeneral.NestTags3.EXCH_SEG, (int)CGeneral.NestTags3.NEST_T_INDEX_NAME };
						// Null is passed for the index-name value instead of a specific name, so
						// the only value this code fixes is the exchange.
						string[] sWatchValues = { sExchange, null };

						SubscribeIndexWatch oSubscribeCBWatch = new SubscribeIndexWatch();

						COmne.oBcastDDEngine.addWatch(iWatchTags, sWatchValues, oSubscribeCBWatch, oSubscribeCBData, false, 0, true, false, true, false);
						// As in Subscribe, the exchange is recorded only after addWatch succeeds,
						// so a failed registration can be retried.
						CGeneral.lstSubscribeIndex.Add(sExchange);
						CGeneral.PushLog("Index subscription added");
					}
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[SubscribeIndex]: " + ex.Message);
			}

		}

		/// <summary>
		/// Use this function to retrieve detailed symbol information
		/// </summary>
		public void GetScripDetails(string sExchange, string sSymbol)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetScripDetailsCB oGetScripSnapCB = new GetScripDetailsCB();
					Object oGetScripSnapCBData = new Object();

					string sMasterRqType = "mrv_master";
					OMRequest oMasterRq = new OMRequest(sMasterRqType);
					OMNM oMasterMsg = new OMNM(oMasterRq.OMgetRqMsg());

					// Exchange and symbol are sent untrimmed. GetIndexData reuses this method by
					// passing an index name in place of the symbol.
					oMasterMsg.OMaddData((int)CGeneral.NestTags3.EXCH_SEG, sExchange);
					oMasterMsg.OMaddData((int)CGeneral.NestTags3.SYMBOL, sSymbol);

					COmne.oInterDDEngine.addRq(oMasterMsg, oGetScripSnapCB, oGetScripSnapCBData);
					CGeneral.PushLog("Request sent: " + sMasterRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetScripDetails]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to retrieve detailed index information
		/// </summary>
		public void GetIndexData(string sExchange, string sIndexName)
		{
			try
			{
				// There is no login check here because GetScripDetails performs it and catches its
				// own errors. Failures from it therefore normally surface with the GetScripDetails
				// prefix, not this method's.
				CGeneral.PushLog("Redirecting to GetScripDetails");
				GetScripDetails(sExchange, sIndexName);
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetIndexData]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to retrieve list of all indices for an exchange
		/// </summary>
		public void GetIndexNames(string sExchange)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetIndexNamesCB oGetIndexNamesCB = new GetIndexNamesCB();
					Object oGetIndexNamesCBData = new Object();

					string sGetIndexNamesRqType = "mrv_index_names";
					OMRequest oGetIndexNamesRq = new OMRequest(sGetIndexNamesRqType);
					OMNM oGetIndexNamesMsg = new OMNM(oGetIndexNamesRq.OMgetRqMsg());

					// The exchange is sent untrimmed as the only field. The reply goes to a
					// GetIndexNamesCB instance.
					oGetIndexNamesMsg.OMaddData((int)CGeneral.NestTags3.EXCH_SEG, sExchange);

					COmne.oInterDDEngine.addRq(oGetIndexNamesMsg, oGetIndexNamesCB, oGetIndexNamesCBData);
					CGeneral.PushLog("Request sent: " + sGetIndexNamesRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetIndexNames]: " + ex.Message);
			}
		}

		/// <summary>
		/// Use this function to retrieve user details
		/// </summary>
		public void GetUserDetails()
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					GetUserDetailsCB oGetUserDetailsCB = new GetUserDetailsCB();
					Object oGetUserDetailsCBData = new Object();

					string sGetUserDetailsRqType = "om_get_user_info";
					OMRequest oGetUserDetailsRq = new OMRequest(sGetUserDetailsRqType);
					OMNM oGetUserDetailsMsg = new OMNM(oGetUserDetailsRq.OMgetRqMsg());

					// Only the stored login id is sent, so the details returned are those of the
					// user given to LoginBypass.
					oGetUserDetailsMsg.OMaddData((int)CGeneral.NestTags3.LOGIN_ID, CGeneral.sLoginId);

					COmne.oInterDDEngine.addRq(oGetUserDetailsMsg, oGetUserDetailsCB, oGetUserDetailsCBData);
					CGeneral.PushLog("Request sent: " + sGetUserDetailsRqType);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetUserDetails]: " + ex.Message);
			}
		}
	}
}

/*
 * Sets up two stream engines, one interactive and one broadcast, from a flat list of string
 * settings. InitOMNEConn trims and stores the settings in static fields and maps each type string
 * to a compression code and an SSL flag. It then derives a separate admin socket name for each
 * engine and calls SetEnvironment and StartEngines, in that order. All state is static and shared,
 * so a later call overwrites the fields and engine references of an earlier one. Any failure ends
 * as a logged message and a return of 0; a return of 1 means both start calls completed.
 */
using System;

namespace CSNestDotNet
{
    class COmne
    {
        /// <summary>
        /// Settings as stored by InitOMNEConn, always trimmed and never null. The "" defaults
        /// matter because SetEnvironment skips several values by comparing them with "".
        /// </summary>
        private static string _StrUser = "";
        private static string _StrLogType = "";
        private static string _StrLoggerAddr = "";
        private static string _StrLoggerFile = "";
        private static string _StrDomainName = "";
        private static string _StrLocBrokerAddr = "";
        private static string _StrDmnSrvrAddr = "";
        private static string _StrDS_FOAddr = "";
        private static string _StrLicSrvrAddr = "";
        private static string _StrAdminSocket = "";
        private static string _StrInteractiveDD = "";
        private static string _StrBcastDD = "";
        private static string _StrUserName = "";
        private static string _StrFilePath = "";
        private static string _StrSslClntAuthFile = "";
        private static string _StrSslClntCertFile = "";
        private static string _StrSslClntKeyFile = "";
        private static string _StrSslCertCN = "";
        /// <summary>
        /// Each SSL flag and type code pair is set together by InitOMNEConn from one type string
        /// and feeds the matching engine's constructor.
        /// </summary>
        private static bool _bIntUsingSSL = false;
        private static bool _bBrdUsingSSL = false;
        /// <summary>
        /// Objects for the interactive engine, created in StartEngines. The engine reference is
        /// public so other code can reach it after start.
        /// </summary>
        private static string _sInterDDAdSock;
        private static com.prideren.omne.om.OMNEVerse _oInterDDVerse;
        private static com.prideren.omne.omnechannel.OmneChannel _oInterChannel;
        private static com.prideren.omne.ose.OseEnc _oInterDDEnc;
        private static InterDDCnnListener _oInterDDCnnListener;
        /// <summary>
        /// Compression code passed to the engine: 1 for NORMAL or NORMSSL, 2 for COMPRESS or
        /// COMPSSL.
        /// </summary>
        private static int _iIntType = 1;
        public static com.prideren.omne.ose.OmneStreamEngine oInterDDEngine;
        /// <summary>
        /// Broadcast engine objects, mirroring the interactive group field for field.
        /// </summary>
        private static string _sBcastDDAdSock;
        private static com.prideren.omne.om.OMNEVerse _oBcastDDVerse;
        private static com.prideren.omne.omnechannel.OmneChannel _oBcastChannel;
        private static com.prideren.omne.ose.OseEnc _oBcastDDEnc;
        private static BcastDDCnnListener _oBcastDDCnnListener;
        private static int _iBrdType = 1;
        public static com.prideren.omne.ose.OmneStreamEngine oBcastDDEngine;


        /// <summary>
        /// Publishes the stored settings through OMsetEnv before any engine exists. Broker,
        /// license, domain, logger and user values are always set, even when empty; the others only
        /// when present. Any exception is rethrown with a method prefix, keeping only its message.
        /// </summary>
        private static void SetEnvironment()
        {
            try
            {
                CGeneral.PushLog("Setting environment...");
                com.prideren.omne.om.OMMisc.OMsetEnv("MML_LOC_BROK_ADDR", _StrLocBrokerAddr);
                com.prideren.omne.om.OMMisc.OMsetEnv("MML_LIC_SRVR_ADDR", _StrLicSrvrAddr);
                com.prideren.omne.om.OMMisc.OMsetEnv("MML_DMN_SRVR_ADDR", _StrDmnSrvrAddr);
                com.prideren.omne.om.OMMisc.OMsetEnv("MML_DOMAIN_NAME", _StrDomainName);

                com.prideren.omne.om.OMMisc.OMsetEnv("MML_LOGGER_ADDR", _StrLoggerAddr);
                com.prideren.omne.om.OMMisc.OMsetEnv("MML_LOG_TYPE", _StrLogType);
                com.prideren.omne.om.OMMisc.OMsetEnv("MML_LOGGER_FILE", _StrLoggerFile);

                com.prideren.omne.om.OMMisc.OMsetEnv("USER", _StrUser);

                // An empty value means the setting is not set at all, rather than set to "".
                if (_StrDS_FOAddr != "")
                {
                    com.prideren.omne.om.OMMisc.OMsetEnv("MML_DS_FO_ADDR", _StrDS_FOAddr);
                }

                if (_StrFilePath != "")
                {
                    com.prideren.omne.om.OMMisc.OMsetEnv("MML_FILES_DIR", _StrFilePath);
                }

                // SSL file settings are published only if at least one engine uses SSL. The cert
                // name is set in that case even when it is empty, while the three file paths still
                // need to be non-empty.
                if ((_bIntUsingSSL == true) |
                    (_bBrdUsingSSL == true))
                {
                    if (_StrSslClntAuthFile != "")
                    {
                        com.prideren.omne.om.OMMisc.OMsetEnv("MML_SSL_CLNT_AUTH_FILE", _StrSslClntAuthFile);
                    }
                    if (_StrSslClntCertFile != "")
                    {
                        com.prideren.omne.om.OMMisc.OMsetEnv("MML_SSL_CLNT_CERT_FILE", _StrSslClntCertFile);
                    }
                    if (_StrSslClntKeyFile != "")
                    {
                        com.prideren.omne.om.OMMisc.OMsetEnv("MML_SSL_CLNT_KEY_FILE", _StrSslClntKeyFile);
                    }
                    com.prideren.omne.om.OMMisc.OMsetEnv("MML_SSL_CERT_NAME", _StrSslCertCN);
                }

                CGeneral.PushLog("Environment set.");
            }
            catch (Exception ex)
            {
                throw new Exception("[SetEnvironment]: " + ex.Message);
            }
        }


        /// <summary>
        /// Builds and starts the interactive engine and then the broadcast engine. sPar records
        /// which engine is in progress, so the error text names it: for example "2 ~ NO_SSL ~ Comp:
        /// 1" means the broadcast engine with type NORMAL. If the broadcast engine fails, the
        /// interactive one has already been started and is left running.
        /// </summary>
        private static void StartEngines()
        {
            string sPar = "";
            try
            {
                CGeneral.PushLog("Starting InterDDEngine...");
                sPar = "1 ~ " + ((_bIntUsingSSL == true) ? "WITH_SSL" : "NO_SSL") + " ~ Comp: " + _iIntType.ToString();
                // The verse and the engine both get the derived socket name, for example
                // "ADM_INTER" for an admin socket of "ADM".
                _oInterDDVerse = new com.prideren.omne.om.OMNEVerse(_sInterDDAdSock);
                oInterDDEngine = new com.prideren.omne.ose.OmneStreamEngine(_oInterDDVerse, _sInterDDAdSock, _bIntUsingSSL, _StrInteractiveDD, _iIntType, true);
                _oInterChannel = oInterDDEngine.getOmneChannel();
                // The cert name is set between removing and re-adding the device, so the device
                // goes back onto the channel only once the name is in place.
                if (_bIntUsingSSL == true)
                {
                    _oInterChannel.removeDevice(_StrInteractiveDD);
                    oInterDDEngine.setCertName(_StrSslCertCN);
                    _oInterChannel.addDevice(_StrInteractiveDD);
                }
                // Both channels use the same heartbeat value.
                _oInterChannel.enableHeartbeat(4000L);
                // The listener reports this engine's status changes with channel code 1.
                _oInterDDCnnListener = new InterDDCnnListener();
                oInterDDEngine.setConnectionListener(_oInterDDCnnListener);
                _oInterDDEnc = oInterDDEngine.getEnc();
                _oInterDDEnc.OMaddPackage("CSNestDotNet");
                // Start comes last, after the heartbeat, listener and package are configured.
                oInterDDEngine.start();
                CGeneral.PushLog("InterDDEngine started.");

                CGeneral.PushLog("Starting BcastDDEngine...");
                // Same sequence as above, using the broadcast settings and channel code 2.
                sPar = "2 ~ " + ((_bBrdUsingSSL == true) ? "WITH_SSL" : "NO_SSL") + " ~ Comp: " + _iBrdType.ToString();
                _oBcastDDVerse = new com.prideren.omne.om.OMNEVerse(_sBcastDDAdSock);
                oBcastDDEngine = new com.prideren.omne.ose.OmneStreamEngine(_oBcastDDVerse, _sBcastDDAdSock, _bBrdUsingSSL, _StrBcastDD, _iBrdType, true);
                _oBcastChannel = oBcastDDEngine.getOmneChannel();
                if (_bBrdUsingSSL == true)
                {
                    _oBcastChannel.removeDevice(_StrBcastDD);
                    oBcastDDEngine.setCertName(_StrSslCertCN);
                    _oBcastChannel.addDevice(_StrBcastDD);
                }
                _oBcastChannel.enableHeartbeat(4000L);
                _oBcastDDCnnListener = new BcastDDCnnListener();
                oBcastDDEngine.setConnectionListener(_oBcastDDCnnListener);
                _oBcastDDEnc = oBcastDDEngine.getEnc();
                _oBcastDDEnc.OMaddPackage("CSNestDotNet");
                oBcastDDEngine.start();
                CGeneral.PushLog("BcastDDEngine started.");
            }
            catch (Exception ex)
            {
                throw new Exception("[StartEngines]: Engine: " + sPar + " ---> Message:" + ex.Message);
            }
        }



        /// <summary>
        /// Returns 1 on success and 0 on failure, and never throws, because every step is inside
        /// the try. Null string settings become "" before trimming. The two type strings and the
        /// two CTCL strings are not coalesced, so a null among them raises an exception that ends
        /// in the catch and a return of 0.
        /// </summary>
        internal static int InitOMNEConn(string StrUser, string StrLogType, string StrLoggerAddr, string StrLoggerFile,
            string StrDomainName, string StrLocBrokerAddr, string StrDmnSrvrAddr, string StrDS_FOAddr, string StrLicSrvrAddr, string StrAdminSocket,
            string StrInteractiveDD, string StrBcastDD, string StrUserName, string StrFilePath,
            string StrSslClntAuthFile, string StrSslClntCertFile, string StrSslClntKeyFile, string StrIntType, string StrBrdType,
            string StrCtclPro, string StrCtclCli, string StrSslCertCN)
        {
            int iProcess = 1;

            try
            {
                CGeneral.PushLog("Reading initialize params...");

                _StrUser = (StrUser ?? "").Trim();
                _StrLogType = (StrLogType ?? "").Trim();
                _StrLoggerAddr = (StrLoggerAddr ?? "").Trim();
                _StrLoggerFile = (StrLoggerFile ?? "").Trim();
                _StrDomainName = (StrDomainName ?? "").Trim();
                _StrLocBrokerAddr = (StrLocBrokerAddr ?? "").Trim();
                _StrDmnSrvrAddr = (StrDmnSrvrAddr ?? "").Trim();
                _StrDS_FOAddr = (StrDS_FOAddr ?? "").Trim();
                _StrLicSrvrAddr = (StrLicSrvrAddr ?? "").Trim();
                _StrAdminSocket = (StrAdminSocket ?? "").Trim();
                _StrInteractiveDD = (StrInteractiveDD ?? "").Trim();
                _StrBcastDD = (StrBcastDD ?? "").Trim();
                _StrUserName = (StrUserName ?? "").Trim();
                _StrFilePath = (StrFilePath ?? "").Trim();
                _StrSslClntAuthFile = (StrSslClntAuthFile ?? "").Trim();
                _StrSslClntCertFile = (StrSslClntCertFile ?? "").Trim();
                _StrSslClntKeyFile = (StrSslClntKeyFile ?? "").Trim();
                _StrSslCertCN = (StrSslCertCN ?? "").Trim();

                CGeneral.PushLog("Defining INTER DD connection params...");

                // The match is exact and case-sensitive after trimming: "COMPSSL" gives type 2
                // with SSL, while "compssl" throws and makes the method return 0.
                switch (StrIntType.Trim())
                {
                    case "NORMAL":
                        _iIntType = 1;
                        _bIntUsingSSL = false;
                        break;
                    case "COMPRESS":
                        _iIntType = 2;
                        _bIntUsingSSL = false;
                        break;
                    case "NORMSSL":
                        _iIntType = 1;
                        _bIntUsingSSL = true;
                        break;
                    case "COMPSSL":
                        _iIntType = 2;
                        _bIntUsingSSL = true;
                        break;
                    default:
                        throw new Exception("Unsupported INTDD_TYPE. Expected values: NORMAL / COMPRESS / NORMSSL / COMPSSL");
                }
                CGeneral.PushLog("INTER DD Type: " + _iIntType.ToString() + "; INTER DD SSL: " + _bIntUsingSSL.ToString());


                CGeneral.PushLog("Defining BCAST DD connection params...");

                switch (StrBrdType.Trim())
                {
                    case "NORMAL":
                        _iBrdType = 1;
                        _bBrdUsingSSL = false;
                        break;
                    case "COMPRESS":
                        _iBrdType = 2;
                        _bBrdUsingSSL = false;
                        break;
                    case "NORMSSL":
                        _iBrdType = 1;
                        _bBrdUsingSSL = true;
                        break;
                    case "COMPSSL":
                        _iBrdType = 2;
                        _bBrdUsingSSL = true;
                        break;
                    default:
                        throw new Exception("Unsupported BRDDD_TYPE. Expected values: NORMAL / COMPRESS / NORMSSL / COMPSSL");
                }
                CGeneral.PushLog("BCAST DD Type: " + _iBrdType.ToString() + "; BCAST DD SSL: " + _bBrdUsingSSL.ToString());


                // The two engines get distinct sockets from one admin socket; an empty admin
                // socket gives "_INTER" and "_BCAST".
                _sInterDDAdSock = _StrAdminSocket + "_INTER";
                _sBcastDDAdSock = _StrAdminSocket + "_BCAST";
                // These values are stored on CGeneral before the engines start.
                CGeneral.sCTCLPro = StrCtclPro.Trim();
                CGeneral.sCTCLCli = StrCtclCli.Trim();

                //Process 1
                SetEnvironment();
                //Process 2
                StartEngines();
            }
            catch (Exception ex)
            {
                // The failure is only logged; the error text carries the prefixes added by
                // SetEnvironment or StartEngines.
                iProcess = 0;
                CGeneral.PushLog("[InitOMNEConn_Exception]: " + ex.Message);
            }

            return iProcess;
        }
    }
}

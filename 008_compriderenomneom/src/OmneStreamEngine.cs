using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using com.prideren.omne.om;
using com.prideren.omne.omnechannel;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Class          :    OmneStreamEngine
	 * Description    :    One TCP connection to the broker address of
	 *                     setting MML_LOC_BROK_ADDR (host:port). Sends
	 *                     requests and hands each reply to the request's
	 *                     RqCb; hands each pushed message to the WatchCb
	 *                     of every watch it matches. Requests made while
	 *                     not connected wait for the connection. One
	 *                     thread reads and calls back; callbacks may
	 *                     send requests themselves.
	 +*****************************************************************/
	public class OmneStreamEngine : OMPrimal
	{
		private const int RECONNECT_MS = 1000;

		private class RqEntry
		{
			internal OMRequest oRq;
			internal RqCb      oCb;
			internal Object    oContext;
		}

		private OMNEVerse            PRI_oVerse;
		private String               PRI_sAdminSocket;
		private bool                 PRI_bUseSsl;
		private int                  PRI_iType;
		private bool                 PRI_bReconnect;
		private OmneChannel          PRI_oChannel;
		private OseEnc               PRI_oEnc;
		private String               PRI_sCertName;
		private OMConnectionListener PRI_oListener;
		private String               PRI_sHost;
		private int                  PRI_iPort;

		private Object                    PRI_oLock = new Object();
		private TcpClient                 PRI_oClient;
		private Stream                    PRI_oStream;
		private List<OMFrame>             PRI_lstQueued = new List<OMFrame>();
		private Dictionary<long, RqEntry> PRI_dctRqs = new Dictionary<long, RqEntry>();
		private List<WatchInfo>           PRI_lstWatches = new List<WatchInfo>();
		private long                      PRI_lLastId;
		private DateTime                  PRI_oLastHeard;
		private Thread                    PRI_oThread;
		private Timer                     PRI_oHeartbeat;

		/*****************************************************************
		 + Function    :    OmneStreamEngine
		 * Description : iType 1 = plain frames, 2 = compressed frames;
		 *               bReconnect: connect again whenever the
		 *               connection is lost or cannot be made
		 +*****************************************************************/
		public OmneStreamEngine(OMNEVerse oVerse, String sAdminSocket, bool bUseSsl, String sDevice, int iType, bool bReconnect)
		{
			PRI_oVerse = oVerse;
			PRI_sAdminSocket = sAdminSocket;
			PRI_bUseSsl = bUseSsl;
			PRI_iType = iType;
			PRI_bReconnect = bReconnect;
			PRI_oChannel = new OmneChannel();
			PRI_oChannel.addDevice(sDevice ?? "");
			PRI_oEnc = new OseEnc();
		}

		public OmneChannel getOmneChannel()
		{
			return PRI_oChannel;
		}

		public OseEnc getEnc()
		{
			return PRI_oEnc;
		}

		public void setCertName(String sCertName)
		{
			PRI_sCertName = sCertName;
		}

		public void setConnectionListener(OMConnectionListener oListener)
		{
			PRI_oListener = oListener;
		}

		/*****************************************************************
		 + Function    :    start
		 * Description : Reads the broker address and starts the thread
		 *               that connects, reads and calls back
		 +*****************************************************************/
		public void start()
		{
			String sAddr = OMMisc.OMgetEnv("MML_LOC_BROK_ADDR") ?? "";
			int iColon = sAddr.LastIndexOf(':');
			if (iColon <= 0 || !Int32.TryParse(sAddr.Substring(iColon + 1), out PRI_iPort))
				throw OMErrors.OMcreate(1006, PRI_sAdminSocket, "start");
			PRI_sHost = sAddr.Substring(0, iColon);

			lock (PRI_oLock)
			{
				if (PRI_oThread != null)
					return;
				PRI_oThread = new Thread(PRI_run);
				PRI_oThread.IsBackground = true;
				PRI_oThread.Name = "OmneStreamEngine " + PRI_oVerse.OMgetName();
				PRI_oThread.Start();
				long lBeat = PRI_oChannel.getHeartbeat();
				if (lBeat > 0)
					PRI_oHeartbeat = new Timer(PRI_beat, lBeat, lBeat, lBeat);
			}
		}

		public void addRq(OMNM oRqMsg, RqCb oCb, Object oContext)
		{
			RqEntry oEntry = new RqEntry();
			oEntry.oRq = new OMRequest(oRqMsg);
			oEntry.oCb = oCb;
			oEntry.oContext = oContext;
			lock (PRI_oLock)
			{
				long lId = ++PRI_lLastId;
				PRI_dctRqs[lId] = oEntry;
				PRI_send(OMFrame.OMrequest(lId, oRqMsg), true);
			}
		}

		/*****************************************************************
		 + Function    :    addWatch
		 * Description : Watches pushed messages carrying the given
		 *               fields and values (null value = any). The six
		 *               trailing options are accepted as callers give
		 *               them; matching is by the fields alone.
		 +*****************************************************************/
		public WatchInfo addWatch(int[] aiFieldIds, String[] asValues, WatchCb oCb, Object oContext,
			bool bOpt1, int iOpt2, bool bOpt3, bool bOpt4, bool bOpt5, bool bOpt6)
		{
			lock (PRI_oLock)
			{
				WatchInfo oWatch = new WatchInfo(++PRI_lLastId, aiFieldIds, asValues, oCb, oContext);
				PRI_lstWatches.Add(oWatch);
				PRI_send(new OMFrame(OMFrame.KIND_WATCH_ADD, oWatch.OMgetId(), false, oWatch.OMgetFilter()), false);
				return oWatch;
			}
		}

		public IList getWatchList()
		{
			lock (PRI_oLock)
			{
				return new ArrayList(PRI_lstWatches);
			}
		}

		public void removeWatch(WatchInfo oWatch)
		{
			lock (PRI_oLock)
			{
				if (PRI_lstWatches.Remove(oWatch))
					PRI_send(new OMFrame(OMFrame.KIND_WATCH_REMOVE, oWatch.OMgetId(), false), false);
			}
		}

		public void removeAllWatches()
		{
			lock (PRI_oLock)
			{
				foreach (WatchInfo oWatch in PRI_lstWatches)
					PRI_send(new OMFrame(OMFrame.KIND_WATCH_REMOVE, oWatch.OMgetId(), false), false);
				PRI_lstWatches.Clear();
			}
		}

		// Call with PRI_oLock held. A request that cannot go out now waits for the next connection.
		private void PRI_send(OMFrame oFrame, bool bQueue)
		{
			if (PRI_oStream != null)
			{
				try
				{
					OMWire.OMwrite(PRI_oStream, oFrame, PRI_iType == 2);
					return;
				}
				catch (Exception ex)
				{
					Trace.TraceWarning(PRI_sAdminSocket + ": send failed: " + ex.Message);
					PRI_oClient.Close();
					PRI_oStream = null;
				}
			}
			if (bQueue)
				PRI_lstQueued.Add(oFrame);
		}

		private void PRI_run()
		{
			while (true)
			{
				Stream oStream = null;
				try
				{
					oStream = PRI_connect();
				}
				catch (Exception ex)
				{
					Trace.TraceWarning(PRI_sAdminSocket + ": connect failed: " + ex.Message);
				}

				if (oStream != null)
				{
					PRI_status(OMConnectionEvent.OM_CONNECTED);
					PRI_read(oStream);
					lock (PRI_oLock)
					{
						PRI_oClient.Close();
						PRI_oClient = null;
						PRI_oStream = null;
					}
					PRI_status(OMConnectionEvent.OM_DISCONNECTED);
				}

				if (!PRI_bReconnect)
					break;
				Thread.Sleep(RECONNECT_MS);
			}
			if (PRI_oHeartbeat != null)
				PRI_oHeartbeat.Dispose();
		}

		/*****************************************************************
		 + Function    :    PRI_connect
		 * Description : Connects, says which device it wants, renews
		 *               the watches and sends the waiting requests
		 +*****************************************************************/
		private Stream PRI_connect()
		{
			TcpClient oClient = new TcpClient();
			oClient.NoDelay = true;
			oClient.Connect(PRI_sHost, PRI_iPort);
			Stream oStream = oClient.GetStream();
			if (PRI_bUseSsl)
			{
				SslStream oSsl = new SslStream(oStream, false);
				oSsl.AuthenticateAsClient(String.IsNullOrEmpty(PRI_sCertName) ? PRI_sHost : PRI_sCertName);
				oStream = oSsl;
			}

			String[] asPackages = PRI_oEnc.OMgetPackages();
			OMNM[] aoHello = new OMNM[asPackages.Length + 1];
			aoHello[0] = new OMNM(PRI_oChannel.getDevice());
			for (int i = 0; i < asPackages.Length; i++)
				aoHello[i + 1] = new OMNM(asPackages[i]);

			lock (PRI_oLock)
			{
				PRI_oClient = oClient;
				PRI_oStream = oStream;
				PRI_oLastHeard = DateTime.UtcNow;
				PRI_send(new OMFrame(OMFrame.KIND_HELLO, 0, false, aoHello), false);
				foreach (WatchInfo oWatch in PRI_lstWatches)
					PRI_send(new OMFrame(OMFrame.KIND_WATCH_ADD, oWatch.OMgetId(), false, oWatch.OMgetFilter()), false);
				List<OMFrame> lstQueued = PRI_lstQueued;
				PRI_lstQueued = new List<OMFrame>();
				foreach (OMFrame oFrame in lstQueued)
					PRI_send(oFrame, true);
				if (PRI_oStream == null)
					throw OMErrors.OMcreate(1001, PRI_sAdminSocket, "connect");
			}
			return oStream;
		}

		private void PRI_read(Stream oStream)
		{
			while (true)
			{
				OMFrame oFrame;
				try
				{
					oFrame = OMWire.OMread(oStream);
				}
				catch (Exception ex)
				{
					Trace.TraceWarning(PRI_sAdminSocket + ": read failed: " + ex.Message);
					return;
				}
				if (oFrame == null)
					return;
				lock (PRI_oLock)
				{
					PRI_oLastHeard = DateTime.UtcNow;
				}
				try
				{
					PRI_dispatch(oFrame);
				}
				catch (Exception ex)
				{
					Trace.TraceError(PRI_sAdminSocket + ": callback failed on " + oFrame + ": " + ex);
				}
			}
		}

		private void PRI_dispatch(OMFrame oFrame)
		{
			if (oFrame.OMgetKind() == OMFrame.KIND_REPLY)
			{
				RqEntry oEntry;
				lock (PRI_oLock)
				{
					if (!PRI_dctRqs.TryGetValue(oFrame.OMgetId(), out oEntry))
						return;
					if (!oFrame.OMgetMore())
						PRI_dctRqs.Remove(oFrame.OMgetId());
				}
				OMResponse oRp = oFrame.OMgetResponse();
				oEntry.oRq.OMaddRp(oRp);
				oEntry.oCb.notify(oEntry.oRq, oRp.OMgetRpCodeMsg(), oEntry.oContext);
			}
			else if (oFrame.OMgetKind() == OMFrame.KIND_PUSH && oFrame.OMgetMsgs().Length > 0)
			{
				OMNM oMsg = oFrame.OMgetMsgs()[0];
				foreach (WatchInfo oWatch in getWatchList())
				{
					if (!oWatch.OMmatches(oMsg))
						continue;
					try
					{
						oWatch.OMnotify(oMsg, OMFrame.KIND_PUSH);
					}
					catch (Exception ex)
					{
						Trace.TraceError(PRI_sAdminSocket + ": watch callback failed: " + ex);
					}
				}
			}
		}

		// Heartbeat timer: drops a connection that has been silent for three intervals.
		private void PRI_beat(Object oState)
		{
			long lBeat = (long)oState;
			lock (PRI_oLock)
			{
				if (PRI_oStream == null)
					return;
				if ((DateTime.UtcNow - PRI_oLastHeard).TotalMilliseconds > 3 * lBeat)
				{
					Trace.TraceWarning(PRI_sAdminSocket + ": peer silent, dropping the connection");
					PRI_oClient.Close();
					return;
				}
				PRI_send(new OMFrame(OMFrame.KIND_HEARTBEAT, 0, false), false);
			}
		}

		private void PRI_status(int iType)
		{
			OMConnectionListener oListener = PRI_oListener;
			if (oListener == null)
				return;
			try
			{
				oListener.statusChange(new OMConnectionEvent(iType));
			}
			catch (Exception ex)
			{
				Trace.TraceError(PRI_sAdminSocket + ": connection listener failed: " + ex);
			}
		}
	}
}

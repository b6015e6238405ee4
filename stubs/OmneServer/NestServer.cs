// Stand-in for the trading server that CSNest talks to: the 127.0.0.1 listener, its connections, watches and pushes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using com.prideren.omne.matching;

namespace OmneServer
{
    public class NestLink
    {
        public TcpClient oClient;
        public Stream oStream;
        public string sDevice = "", sUser, sPending;
        public List<string> lstAsked;
        public Dictionary<long, OMNM> dctWatches = new Dictionary<long, OMNM>();
        private readonly object _oWriteLock = new object();

        public void Send(OMFrame oFrame)
        {
            lock (_oWriteLock)
            {
                try
                {
                    OMWire.OMwrite(oStream, oFrame, false);
                }
                catch (Exception)
                {
                    oClient.Close();
                }
            }
        }

        // A message is delivered when one of the link's watches matches it.
        public bool Watches(OMNM oMsg)
        {
            lock (dctWatches)
            {
                return dctWatches.Values.Any(w => Matches(w, oMsg));
            }
        }

        // Each field of the filter is present in the message with the value among its values; a null value matches any.
        public static bool Matches(OMNM oFilter, OMNM oMsg)
        {
            return oFilter.OMgetFieldList().Cast<int>().All(iId => Enumerable.Range(0, oFilter.OMgetFieldCount(iId)).All(i => oMsg.OMgetFieldCount(iId) > 0
                && (oFilter.OMgetDataString(iId, i) == null || Enumerable.Range(0, oMsg.OMgetFieldCount(iId)).Any(j => oMsg.OMgetDataString(iId, j) == oFilter.OMgetDataString(iId, i)))));
        }
    }

    public class NestServer
    {
        public NestState State;
        public int Port;
        public static readonly int[] aiStatusIds = new[] { 32766, FIELDS.RP_CODE, OMField.MNM_RP_TEXT, (int)BaseEnums.Tags.MessageText, (int)ORSConstants.EFIXFldId.CODE_MSG }.Distinct().ToArray();
        private readonly NestHandlers _oHandlers = new NestHandlers();
        private readonly List<NestLink> _lstLinks = new List<NestLink>();
        private TcpListener _oListener;
        private Timer _oTicker;
        private readonly Random _oRandom = new Random(7);

        public NestServer(NestState oState)
        {
            State = oState;
        }

        public void Start(int iPort, int iTickMs)
        {
            _oListener = new TcpListener(IPAddress.Loopback, iPort);
            _oListener.Start();
            Port = ((IPEndPoint)_oListener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "OmneServer accept" }.Start();
            if (iTickMs > 0)
                _oTicker = new Timer(o => Tick(), null, iTickMs, iTickMs);
        }

        public void Stop()
        {
            _oTicker?.Dispose();
            _oListener.Stop();
            lock (_lstLinks)
            {
                foreach (NestLink oLink in _lstLinks)
                    oLink.oClient.Close();
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient oClient;
                try
                {
                    oClient = _oListener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                oClient.NoDelay = true;
                NestLink oLink = new NestLink { oClient = oClient, oStream = oClient.GetStream() };
                lock (_lstLinks)
                    _lstLinks.Add(oLink);
                new Thread(() => Serve(oLink)) { IsBackground = true, Name = "OmneServer link" }.Start();
            }
        }

        private void Serve(NestLink oLink)
        {
            try
            {
                OMFrame oFrame;
                while ((oFrame = OMWire.OMread(oLink.oStream)) != null)
                {
                    OMNM oMsg = oFrame.OMgetMsgs().FirstOrDefault();
                    switch (oFrame.OMgetKind())
                    {
                        case OMFrame.KIND_HELLO:
                            oLink.sDevice = oMsg?.OMgetName() ?? "";
                            break;
                        case OMFrame.KIND_HEARTBEAT:
                            oLink.Send(new OMFrame(OMFrame.KIND_HEARTBEAT, oFrame.OMgetId(), false));
                            break;
                        case OMFrame.KIND_REQUEST:
                            Dispatch(oLink, oFrame.OMgetId(), oMsg);
                            break;
                        case OMFrame.KIND_WATCH_ADD:
                            lock (oLink.dctWatches)
                                oLink.dctWatches[oFrame.OMgetId()] = oMsg;
                            Snapshot(oLink, oMsg);
                            break;
                        case OMFrame.KIND_WATCH_REMOVE:
                            lock (oLink.dctWatches)
                                oLink.dctWatches.Remove(oFrame.OMgetId());
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is OMException || ex is ObjectDisposedException))
                    Console.WriteLine("[link " + oLink.sDevice + "] " + ex);
            }
            finally
            {
                lock (_lstLinks)
                    _lstLinks.Remove(oLink);
                oLink.oClient.Close();
            }
        }

        private void Dispatch(NestLink oLink, long lRqId, OMNM oRq)
        {
            NestCtx oCtx = new NestCtx { Server = this, State = State, Link = oLink, Rq = oRq };
            lock (State.oLock)
            {
                try
                {
                    if (!_oHandlers.Run(oCtx))
                        oCtx.Fail("Unknown request " + oRq.OMgetName());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[" + oRq.OMgetName() + "] " + ex);
                    oCtx.Fail("Internal error: " + ex.Message);
                }
                foreach (int iStatusId in aiStatusIds)
                {
                    if (oCtx.lstErrors.Count == 0)
                        oCtx.oStatus.OMaddData(iStatusId, "");
                    foreach (string sError in oCtx.lstErrors)
                        oCtx.oStatus.OMaddData(iStatusId, sError);
                }
                oLink.Send(OMFrame.OMreply(lRqId, new OMResponse(oCtx.oStatus, new System.Collections.ArrayList(oCtx.lstRows)), false));
                foreach (Action oAfter in oCtx.lstAfter)
                    oAfter();
            }
        }

        // Sends a message to every connection that watches it; fnWho limits it to some connections.
        public void Push(OMNM oMsg, Func<NestLink, bool> fnWho = null)
        {
            List<NestLink> lstLinks;
            lock (_lstLinks)
                lstLinks = _lstLinks.Where(l => fnWho == null || fnWho(l)).ToList();
            foreach (NestLink oLink in lstLinks.Where(l => l.Watches(oMsg)))
                oLink.Send(OMFrame.OMpush(oMsg));
        }

        // Pushes to the sessions of a user, and of dealers overseeing the account, what happened to it.
        public void PushAccount(string sUser, string sAccount, OMNM oMsg)
        {
            Push(oMsg, l => l.sUser != null && (l.sUser == sUser || (sAccount != null && State.dctUsers[l.sUser].ClientOverview == "Y" && State.dctUsers[l.sUser].Accounts.Contains(sAccount))));
        }

        // Ends every other session of the user, then tells it why: a session that logs in again on the notice stays.
        public void EndSessions(NestLink oExcept, string sUser, OMNM oMsg)
        {
            List<NestLink> lstLinks;
            lock (_lstLinks)
                lstLinks = _lstLinks.Where(l => l != oExcept && l.sUser == sUser).ToList();
            foreach (NestLink oLink in lstLinks)
            {
                oLink.sUser = null;
                if (oLink.Watches(oMsg))
                    oLink.Send(OMFrame.OMpush(oMsg));
            }
        }

        // A new watch gets the present quote or index values at once, shortly after, when the client has noted its subscription.
        private void Snapshot(NestLink oLink, OMNM oFilter)
        {
            Task.Delay(100).ContinueWith(t =>
            {
                List<OMNM> lstMsgs;
                lock (State.oLock)
                    lstMsgs = NestMarket.Messages(State).Where(m => NestLink.Matches(oFilter, m)).ToList();
                foreach (OMNM oMsg in lstMsgs)
                    oLink.Send(OMFrame.OMpush(oMsg));
            });
        }

        // One market tick: prices move a little, resting orders and alerts are checked, and the watchers get the new quotes.
        public void Tick()
        {
            List<OMNM> lstMsgs;
            lock (State.oLock)
            {
                foreach (NestScrip oScrip in State.Seed.Scrips)
                {
                    int iSteps = _oRandom.Next(-2, 3);
                    NestMarket.Trade(State, oScrip, oScrip.Ltp + iSteps * oScrip.Tick / 100.0, _oRandom.Next(1, 20) * oScrip.Lot);
                }
                foreach (NestIndex oIndex in State.Seed.Indices)
                {
                    oIndex.Value = Math.Round(oIndex.Value * (1 + _oRandom.Next(-5, 6) / 10000.0), 2);
                    oIndex.High = Math.Max(oIndex.High, oIndex.Value);
                    oIndex.Low = Math.Min(oIndex.Low, oIndex.Value);
                }
                NestOrders.Match(this);
                NestMarket.CheckAlerts(this);
                lstMsgs = NestMarket.Messages(State);
            }
            foreach (OMNM oMsg in lstMsgs)
                Push(oMsg);
        }

    }
}

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using Xunit;

namespace Tests.Omne
{
    // Engines read their broker address from the process-wide MML_* settings, so tests that set them run one at a time.
    [CollectionDefinition("MML settings")]
    public class MmlSettingsCollection
    {
    }

    [Collection("MML settings")]
    public class OmneStreamEngineTests
    {
        private const int TIMEOUT_MS = 5000;

        private class Recorder : RqCb, WatchCb, OMConnectionListener
        {
            internal BlockingCollection<string> oEvents = new BlockingCollection<string>();
            internal Action<OMRequest> oOnReply;

            public void notify(OMRequest oRq, OMNM oNM, object oContext)
            {
                OMResponse oRp = oRq.OMgetRp(oRq.OMgetRpCount() - 1);
                oEvents.Add("reply " + oRq.OMgetRqMsg().OMgetName() + " [" + oRp.OMgetRpCodeMsg().OMgetDataString(32766, 0) + "] rows " + oRp.OMgetRpMsgs().Count);
                if (oOnReply != null)
                    oOnReply(oRq);
            }

            public void notify(OMNM oNM, int iType, WatchInfo oWatch, object oContext)
            {
                oEvents.Add(oContext + " " + oNM.OMgetName());
            }

            public void statusChange(OMConnectionEvent oEvent)
            {
                oEvents.Add(oEvent.getType() == OMConnectionEvent.OM_CONNECTED ? "connected" : "disconnected");
            }

            internal string Next()
            {
                string sEvent;
                Assert.True(oEvents.TryTake(out sEvent, TIMEOUT_MS), "no callback in time");
                return sEvent;
            }
        }

        private static OmneStreamEngine PRI_engine(TcpListener oListener, Recorder oRec)
        {
            OMMisc.OMsetEnv("MML_LOC_BROK_ADDR", "127.0.0.1:" + ((IPEndPoint)oListener.LocalEndpoint).Port);
            OmneStreamEngine oEngine = new OmneStreamEngine(new OMNEVerse("T_INTER"), "T_INTER", false, "DD_TEST", 1, false);
            oEngine.setConnectionListener(oRec);
            return oEngine;
        }

        private static NetworkStream PRI_accept(TcpListener oListener)
        {
            var oAccept = oListener.AcceptTcpClientAsync();
            Assert.True(oAccept.Wait(TIMEOUT_MS), "engine did not connect");
            NetworkStream oStream = oAccept.Result.GetStream();
            oStream.ReadTimeout = TIMEOUT_MS;
            return oStream;
        }

        private static OMNM PRI_msg(string sName, params object[] aoIdValue)
        {
            OMNM oNm = new OMNM(sName);
            for (int i = 0; i < aoIdValue.Length; i += 2)
                oNm.OMaddData((int)aoIdValue[i], (string)aoIdValue[i + 1]);
            return oNm;
        }

        [Fact]
        public void RequestGetsItsReplyAndAMatchingPushWhileCallbacksSendRequests()
        {
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            try
            {
                Recorder oRec = new Recorder();
                OmneStreamEngine oEngine = PRI_engine(oListener, oRec);
                oEngine.getEnc().OMaddPackage("CSNestDotNet");
                oEngine.addWatch(new[] { 54211, 31003 }, new[] { "user_pos", null }, oRec, "pos", false, 0, true, false, true, false);
                oRec.oOnReply = oRq =>
                {
                    if (oRq.OMgetRqMsg().OMgetName() == "om_login")
                        oEngine.addRq(new OMNM(new OMRequest("nlm_register").OMgetRqMsg()), oRec, null);
                };
                OMNM oLogin = new OMNM(new OMRequest("om_login").OMgetRqMsg());
                oLogin.OMaddData(31003, "u1");
                oEngine.addRq(oLogin, oRec, null);
                oEngine.start();

                NetworkStream oPeer = PRI_accept(oListener);
                OMFrame oHello = OMWire.OMread(oPeer);
                Assert.Equal(OMFrame.KIND_HELLO, oHello.OMgetKind());
                Assert.Equal("DD_TEST", oHello.OMgetMsgs()[0].OMgetName());
                Assert.Equal("CSNestDotNet", oHello.OMgetMsgs()[1].OMgetName());
                OMFrame oWatch = OMWire.OMread(oPeer);
                Assert.Equal(OMFrame.KIND_WATCH_ADD, oWatch.OMgetKind());
                Assert.Null(oWatch.OMgetMsgs()[0].OMgetDataString(31003, 0));
                OMFrame oRq1 = OMWire.OMread(oPeer);
                Assert.Equal("om_login", oRq1.OMgetMsgs()[0].OMgetName());
                Assert.Equal("u1", oRq1.OMgetMsgs()[0].OMgetDataString(31003, 0));

                OMWire.OMwrite(oPeer, OMFrame.OMpush(PRI_msg("other", 54211, "ext mkt", 31003, "u1")), false);
                OMWire.OMwrite(oPeer, OMFrame.OMpush(PRI_msg("position", 54211, "user_pos", 31003, "u1")), false);
                OMWire.OMwrite(oPeer, OMFrame.OMreply(oRq1.OMgetId(), new OMResponse(PRI_msg("code", 32766, ""), new ArrayList { PRI_msg("row") }), false), true);

                OMFrame oRq2 = OMWire.OMread(oPeer);
                Assert.Equal("nlm_register", oRq2.OMgetMsgs()[0].OMgetName());
                Assert.NotEqual(oRq1.OMgetId(), oRq2.OMgetId());
                OMWire.OMwrite(oPeer, OMFrame.OMreply(oRq2.OMgetId(), new OMResponse(PRI_msg("code", 32766, "user already logged in"), null), false), false);

                Assert.Equal("connected", oRec.Next());
                Assert.Equal("pos position", oRec.Next());
                Assert.Equal("reply om_login [] rows 1", oRec.Next());
                Assert.Equal("reply nlm_register [user already logged in] rows 0", oRec.Next());
                oPeer.Close();
                Assert.Equal("disconnected", oRec.Next());
            }
            finally
            {
                oListener.Stop();
            }
        }

        [Fact]
        public void WatchesMatchEveryFieldAndStopWhenRemoved()
        {
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            try
            {
                Recorder oRec = new Recorder();
                OmneStreamEngine oEngine = PRI_engine(oListener, oRec);
                WatchInfo oScrip = oEngine.addWatch(new[] { 63001, 10100 }, new[] { "nse_cm", "22" }, oRec, "scrip", false, 0, true, false, true, false);
                oEngine.addWatch(new[] { 63001, 63080 }, new[] { "nse_cm", null }, oRec, "index", false, 0, true, false, true, false);
                oEngine.start();
                NetworkStream oPeer = PRI_accept(oListener);
                for (int i = 0; i < 3; i++)
                    OMWire.OMread(oPeer);
                Assert.Equal("connected", oRec.Next());

                OMField[] aoSubs = ((WatchInfo)oEngine.getWatchList()[0]).getSubscriptions();
                Assert.Equal(10100, aoSubs[1].OMgetFieldId());
                Assert.Equal("22", aoSubs[1].OMgetDataString());

                OMNM oTick = PRI_msg("tick", 63001, "nse_cm", 10100, "21", 10100, "22");
                OMNM oIndex = PRI_msg("idx", 63001, "nse_cm", 63080, "NIFTY");
                OMWire.OMwrite(oPeer, OMFrame.OMpush(oTick), false);
                OMWire.OMwrite(oPeer, OMFrame.OMpush(PRI_msg("other", 63001, "bse_cm", 10100, "22", 63080, "SENSEX")), false);
                OMWire.OMwrite(oPeer, OMFrame.OMpush(oIndex), false);
                Assert.Equal("scrip tick", oRec.Next());
                Assert.Equal("index idx", oRec.Next());

                oEngine.removeWatch(oScrip);
                Assert.Equal(OMFrame.KIND_WATCH_REMOVE, OMWire.OMread(oPeer).OMgetKind());
                OMWire.OMwrite(oPeer, OMFrame.OMpush(oTick), false);
                OMWire.OMwrite(oPeer, OMFrame.OMpush(oIndex), false);
                Assert.Equal("index idx", oRec.Next());

                oEngine.removeAllWatches();
                Assert.Empty(oEngine.getWatchList());
                Assert.Equal(OMFrame.KIND_WATCH_REMOVE, OMWire.OMread(oPeer).OMgetKind());
                oPeer.Close();
                Assert.Equal("disconnected", oRec.Next());
            }
            finally
            {
                oListener.Stop();
            }
        }

        [Fact]
        public void HeartbeatsGoOutAndASilentPeerIsDropped()
        {
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            try
            {
                Recorder oRec = new Recorder();
                OmneStreamEngine oEngine = PRI_engine(oListener, oRec);
                oEngine.getOmneChannel().enableHeartbeat(1000);
                oEngine.start();
                NetworkStream oPeer = PRI_accept(oListener);
                Assert.Equal(OMFrame.KIND_HELLO, OMWire.OMread(oPeer).OMgetKind());
                Assert.Equal(OMFrame.KIND_HEARTBEAT, OMWire.OMread(oPeer).OMgetKind());
                Assert.Equal("connected", oRec.Next());
                Assert.Equal("disconnected", oRec.Next());
            }
            finally
            {
                oListener.Stop();
            }
        }
    }
}

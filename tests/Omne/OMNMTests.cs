using System;
using System.Collections;
using System.IO;
using System.Text;
using com.prideren.omne.cache;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using Xunit;

namespace Tests.Omne
{
    public class OMNMTests
    {
        [Fact]
        public void FieldsKeepTheirValuesInOrderAndMissingOnesReadAsNull()
        {
            OMNM oNm = new OMNM("om_login");
            oNm.OMaddData(43436, "a1");
            oNm.OMaddData(31003, "user");
            oNm.OMaddData(43436, "a2");
            oNm.OMaddData(32766, "");

            Assert.Equal(new ArrayList { 43436, 31003, 32766 }, oNm.OMgetFieldList());
            Assert.Equal(2, oNm.OMgetFieldCount(43436));
            Assert.Equal("a2", oNm.OMgetDataString(43436, 1));
            Assert.Equal("", oNm.OMgetDataString(32766, 0));
            Assert.Null(oNm.OMgetDataString(43436, 2));
            Assert.Null(oNm.OMgetDataString(10100, 0));
            Assert.Equal(0, oNm.OMgetFieldCount(10100));

            oNm.OMreplaceData(43436, 0, new OMField(43436, "b1"));
            oNm.OMdeleteField(31003);
            Assert.Equal(new ArrayList { 43436, 32766 }, oNm.OMgetFieldList());
            Assert.Equal("b1", oNm.OMgetDataString(43436, 0));
            Assert.Throws<OMException>(() => oNm.OMreplaceData(43436, 5, new OMField(43436, "x")));

            OMNM oCopy = new OMNM(new OMRequest("om_logout").OMgetRqMsg());
            Assert.Equal("om_logout", oCopy.OMgetName());
        }

        [Fact]
        public void FramesRoundTripWithBytesNullsAndCompression()
        {
            OMNM oCode = new OMNM("status");
            oCode.OMaddData(32766, "");
            OMNM oRow = new OMNM("row");
            oRow.OMaddData(65018, new byte[] { 0, 255, 10, 13 });
            oRow.OMaddData(20008, "Déjà vu | ok");
            oRow.OMaddData(10100, (string)null);

            foreach (bool bCompress in new[] { false, true })
            {
                MemoryStream oStream = new MemoryStream();
                OMWire.OMwrite(oStream, OMFrame.OMreply(42, new OMResponse(oCode, new ArrayList { oRow }), true), bCompress);
                OMWire.OMwrite(oStream, new OMFrame(OMFrame.KIND_HEARTBEAT, 0, false), bCompress);
                oStream.Position = 0;

                OMFrame oFrame = OMWire.OMread(oStream);
                Assert.Equal(OMFrame.KIND_REPLY, oFrame.OMgetKind());
                Assert.Equal(42, oFrame.OMgetId());
                Assert.True(oFrame.OMgetMore());
                OMResponse oRp = oFrame.OMgetResponse();
                Assert.Equal("", oRp.OMgetRpCodeMsg().OMgetDataString(32766, 0));
                OMNM oGot = (OMNM)oRp.OMgetRpMsgs()[0];
                Assert.Equal("row", oGot.OMgetName());
                Assert.Equal(new byte[] { 0, 255, 10, 13 }, oGot.OMgetDataItem(65018, 0).OMgetData());
                Assert.True(oGot.OMgetData(65018, 0).Equals(oRow.OMgetData(65018, 0)));
                Assert.Equal("Déjà vu | ok", oGot.OMgetDataString(20008, 0));
                Assert.Equal(1, oGot.OMgetFieldCount(10100));
                Assert.Null(oGot.OMgetDataString(10100, 0));

                Assert.Equal(OMFrame.KIND_HEARTBEAT, OMWire.OMread(oStream).OMgetKind());
                Assert.Null(OMWire.OMread(oStream));
            }
        }

        [Fact]
        public void BrokenFramesRaiseOMException()
        {
            byte[] abFrame = OMWire.OMencode(OMFrame.OMpush(new OMNM("tick")), false);
            MemoryStream oCut = new MemoryStream(abFrame, 0, abFrame.Length - 2);
            Assert.Equal("io error", Assert.Throws<OMException>(() => OMWire.OMread(oCut)).Message);

            MemoryStream oHuge = new MemoryStream(BitConverter.GetBytes(OMWire.MAX_FRAME_LEN + 1));
            Assert.Equal("message too big", Assert.Throws<OMException>(() => OMWire.OMread(oHuge)).Message);

            abFrame[abFrame.Length - 2] = 99;
            Assert.Equal("bad response error", Assert.Throws<OMException>(() => OMWire.OMread(new MemoryStream(abFrame))).Message);
        }

        [Fact]
        public void CacheKeepsOneEntryPerKeyAndMergesChangedValues()
        {
            OmneCache oCache = new OmneCache(new[] { 63001, 10100 });
            Assert.False(oCache.update(PRI_quote(null, "100")));
            Assert.True(oCache.update(PRI_quote("22", "100")));
            Assert.True(oCache.update(PRI_quote("22", "101")));
            Assert.True(oCache.update(PRI_quote("23", "50")));

            IList oChanged = oCache.getChanged();
            Assert.Equal(2, oChanged.Count);
            Assert.Equal("101", ((OMNM)oChanged[0]).OMgetDataString(6, 0));
            Assert.Equal("50", ((OMNM)oChanged[1]).OMgetDataString(6, 0));
            StringBuilder oDump = new StringBuilder();
            oCache.dump(oDump);
            Assert.Contains("Total keys : 2", oDump.ToString());

            Assert.True(oCache.update(PRI_quote("22", "102")));
            oChanged = oCache.getChanged();
            Assert.Equal(1, oChanged.Count);
            Assert.Equal("22|102", ((OMNM)oChanged[0]).OMgetDataString(10100, 0) + "|" + ((OMNM)oChanged[0]).OMgetDataString(6, 0));
            Assert.Empty(oCache.getChanged());
        }

        private static OMNM PRI_quote(string sToken, string sLtp)
        {
            OMNM oNm = new OMNM("tick");
            oNm.OMaddData(63001, "nse_cm");
            if (sToken != null)
                oNm.OMaddData(10100, sToken);
            oNm.OMaddData(6, sLtp);
            return oNm;
        }
    }
}

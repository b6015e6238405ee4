using System;
using System.Linq;
using System.Threading;
using OmneServer;
using Xunit;

namespace Tests.CSNest
{
    [Collection("CSNest")]
    public class MarketTests
    {
        private readonly NestFixture F;

        public MarketTests(NestFixture oFixture)
        {
            F = oFixture;
            F.Login();
        }

        [Fact]
        public void Subscriptions_push_quote_depth_and_index_values_until_unsubscribed()
        {
            NestScrip oScrip = F.State.Scrip("nse_cm", "102");
            int iMark = F.Rec.Mark();
            F.Nest.Subscribe("nse_cm", "102", 1);
            Call oSnap = F.Rec.Wait(iMark, "SnapQuote", c => c.S(1) == "102");
            Assert.Equal((Nest.P(oScrip.Ltp) + 5.0, Nest.P(oScrip.Ltp) - 5.0, "BETA-EQ"), (oSnap.D(2), oSnap.D(3), oSnap.S(8)));
            Assert.Equal(Nest.P(oScrip.Ltp), F.Rec.Wait(iMark, "GetMarketData", c => c.S(1) == "102").D(7));

            F.Nest.Subscribe("nse_cm", "102", 2);
            F.Nest.Subscribe("nse_cm", "102", 4);
            iMark = F.Rec.Mark();
            F.Order("CL001", "MIS", "MKT", "B", 1, sToken: "102");
            Call oDepth = F.Rec.Wait(iMark, "DepthTwentySnapQuote", c => c.S(1) == "102");
            Assert.Equal(Nest.P(oScrip.Ltp) + 20 * 5.0, oDepth.D(3 + 19));
            F.Rec.Wait(iMark, "OrderBookSnapQuote", c => c.S(1) == "102");
            F.Rec.Wait(iMark, "GetMarketData", c => c.S(1) == "102" && (int)c.Args[12] == oScrip.Volume);

            foreach (short iFlag in new short[] { 1, 2, 4 })
                F.Nest.Unsubscribe("nse_cm", "102", iFlag);
            Thread.Sleep(200);
            iMark = F.Rec.Mark();
            F.Order("CL001", "MIS", "MKT", "B", 1, sToken: "102");
            F.Rec.Wait(iMark, "FillReport");
            Thread.Sleep(300);
            Assert.Empty(F.Rec.Since(iMark, "GetMarketData"));

            iMark = F.Rec.Mark();
            F.Nest.SubscribeIndex("nse_cm");
            Call oIndex = F.Rec.Wait(iMark, "GetIndexData", c => c.Args.Contains("IDX BANK"));
            Assert.Contains(Nest.P(F.State.Index("nse_cm", "IDX BANK").Value), oIndex.Args.OfType<int>().Select(i => (long)i));
            F.Nest.Unsubscribe("nse_cm");
        }

        [Fact]
        public void Snapshot_requests_answer_from_the_scrip_master_and_quotes()
        {
            NestScrip oScrip = F.State.Scrip("nse_cm", "103");
            int iMark = F.Rec.Mark();
            F.Nest.GetScripDetails("nse_cm", "103");
            Assert.Equal(Nest.P(oScrip.PrevClose), F.Rec.Wait(iMark, "GetMarketData", c => c.S(1) == "103").D(8));
            F.Nest.GetIndexData("nse_cm", "IDX 50");
            F.Rec.Wait(iMark, "GetIndexData", c => c.Args.Contains("IDX 50"));
            F.Nest.GetIndexNames("nse_cm");
            Assert.Equal(new[] { "IDX 50", "IDX BANK" }, F.Rec.List(iMark, "GetIndexName", "GetIndexNameEnd").Select(c => c.S(1)));

            iMark = F.Rec.Mark();
            F.Nest.SecurityInfo("103", "nse_cm");
            Assert.Contains("GAMMA FINANCE LTD", F.Rec.Wait(iMark, "SendSecurityInfo").Args);
            F.Nest.GetSymbols("nse_cm", "0");
            Assert.Equal(new[] { "101", "102", "103" }, F.Rec.List(iMark, "GetAllSymbols", "GetAllSymbolsEnd").Select(c => c.S(2)));
            F.Nest.GetScripInfo("nse_cm", "103", "e1");
            Call oInfo = F.Rec.Wait(iMark, "GetScripInfoResp");
            Assert.Equal(("e1", "nse_cm", "103", "GAMMA-EQ"), (oInfo.Args[0], oInfo.S(1), oInfo.S(2), oInfo.S(3)));
            F.Nest.GetMultiScripInfo("nse_cm|nse_fo", "101|35001", "e2");
            Assert.Equal(new[] { "101", "35001" }, F.Rec.List(iMark, "GetMultiScripInfoResp", "GetMultiScripInfoEnd").Select(c => c.S(2)));

            iMark = F.Rec.Mark();
            F.Nest.GetTopnKeys();
            Assert.Contains(F.Rec.List(iMark, "SendTopnKeys", "GetTopnKeysEnd"), c => c.Args.Contains("GAINERS") && c.Args.Contains("nse_cm"));
            F.Nest.GetTopnValues("GAINERS", "nse_cm");
            string sBest = F.State.Seed.Scrips.Where(s => s.ExchSeg == "nse_cm").OrderByDescending(s => (s.Ltp - s.PrevClose) / s.PrevClose).First().Symbol;
            Assert.Equal(sBest, F.Rec.List(iMark, "SendTopnValues", "GetTopnValuesEnd").Single().S(22));
            F.Nest.GetAllVwapData("nse_cm", "ALPHA-EQ", "60", "0", "v");
            Assert.NotEmpty(F.Rec.List(iMark, "GetAllVwapData", "GetAllVwapDataEnd"));
            F.Nest.GetMarketStatus("nse_cm");
            Assert.Equal(new[] { "NORMAL|OPEN", "AMO|CLOSED" }, F.Rec.List(iMark, "MarketStatusNotify", "GetMarketStatusEnd").Select(c => c.S(2) + "|" + c.S(3)));
            F.Nest.GetExchMessages("nse_cm", "1");
            Assert.Equal(F.State.Seed.ExchangeMessages[0].Text, F.Rec.List(iMark, "SendExchMessages", "GetExchMessagesEnd").Single().S(1));
        }

        [Fact]
        public void Market_watch_groups_and_default_are_kept_per_user()
        {
            int iMark = F.Rec.Mark();
            F.Nest.GetDefaultMw();
            Assert.Equal(F.State.Seed.DefaultWatchLists.Select(w => w.Name), F.Rec.List(iMark, "SendDefaultMw", "GetDefaultMwEnd").Select(c => c.S(0)));
            F.Nest.SetGroupSettings("Mine:nse_cm|103");
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "SetGroupSettingsResp").S(0));
            F.Nest.GetGroupSettings();
            Assert.Equal("Mine:nse_cm|103", F.Rec.Wait(iMark, "SendGroupSettings").S(0));
            F.Nest.SetUserDefaultMW("Nope");
            Assert.Equal("[SetUserDefaultMWCB_notify]: No market watch Nope", F.Rec.Wait(iMark, "ErrorNotify").S(1));
            F.Nest.SetUserDefaultMW("Mine");
            F.Rec.Wait(iMark, "SetUserDefaultMWResp");
            F.Nest.GetUserDefaultMw();
            Assert.Equal("Mine", F.Rec.Wait(iMark, "SendUserDefaultMw").S(0));
        }

        [Fact]
        public void Market_and_order_alerts_are_set_listed_triggered_and_cancelled()
        {
            double dLtp = F.State.Scrip("nse_cm", "101").Ltp;
            string sBelow = (dLtp - 1).ToString(System.Globalization.CultureInfo.InvariantCulture), sAbove = (dLtp + 100).ToString(System.Globalization.CultureInfo.InvariantCulture);
            F.Nest.SubscribeAlertMsg();
            int iMark = F.Rec.Mark();
            F.Nest.SetAlert("nse_cm", "101", "SLTP", sAbove, ">", "EMAIL", "", "", "");
            Assert.Equal("[SetAlert]: EmailAddr required", F.Rec.Wait(iMark, "ErrorNotify").S(1));
            F.Nest.SetAlert("nse_cm", "101", "SLTP", sAbove, ">", "EMAIL", "", "me@example.com", "");
            string sId = F.Rec.Wait(iMark, "SendAlertResp").S(1);
            Thread.Sleep(200);
            Assert.Empty(F.Rec.Since(iMark, "SendAlertUpdate"));

            F.Nest.ModifyAlert("nse_cm", "101", "SLTP", sBelow, ">", "TWS", "", "", "", sId);
            Call oPush = F.Rec.Wait(iMark, "SendAlertUpdate");
            Assert.Equal((sId, "DEALER1"), (oPush.S(0), oPush.S(1)));
            Assert.StartsWith("Alert " + sId + ": ALPHA-EQ > " + sBelow, oPush.S(2));
            F.Nest.GetAlertInfo();
            Call oInfo = F.Rec.List(iMark, "SendAlertInfo", "GetAlertInfoEnd").Single(c => c.S(0) == sId);
            Assert.Equal(("SLTP", sBelow, "TWS"), (oInfo.S(4), oInfo.S(5), oInfo.S(7)));
            Assert.NotEqual("", oInfo.S(6));
            F.Nest.CancelAlert(sId);
            Assert.Equal(sId, F.Rec.Wait(iMark, "CancelAlertResp").S(1));
            iMark = F.Rec.Mark();
            F.Nest.CancelAlert(sId);
            Assert.Equal("Alert " + sId + " not found", F.Rec.Wait(iMark, "CancelAlertResp").S(0));

            iMark = F.Rec.Mark();
            F.Order("CL001", "CNC", "L", "B", 1, dLtp - 3);
            string sOrdNo = F.Rec.Wait(iMark, "OrderUpdate", c => c.S(33) == "open").S(12);
            F.Nest.SetOrderAlert(sOrdNo, "CANCEL", "TWS", "", "", "");
            string sOrderAlert = F.Rec.Wait(iMark, "SendAlertResp").S(1);
            F.Nest.CancelOrder(sOrdNo, "", "", "", "N");
            Assert.Equal("Alert " + sOrderAlert + ": order " + sOrdNo + " cancelled", F.Rec.Wait(iMark, "SendAlertUpdate").S(2));
            iMark = F.Rec.Mark();
            F.Nest.SetOrderAlert(sOrdNo, "FILL", "TWS", "", "", "");
            Assert.Equal(new object[] { "Order " + sOrdNo + " is already cancelled", "" }, F.Rec.Wait(iMark, "SendAlertResp").Args);
        }
    }
}

using System;
using System.Linq;
using OmneServer;
using Xunit;

namespace Tests.CSNest
{
    [Collection("CSNest")]
    public class FundsTests
    {
        private readonly NestFixture F;

        public FundsTests(NestFixture oFixture)
        {
            F = oFixture;
            F.Login();
        }

        [Fact]
        public void Margin_limits_and_cover_order_trigger_range_are_computed_from_the_account_and_quote()
        {
            NestScrip oScrip = F.State.Scrip("nse_cm", "101");
            int iMark = F.Rec.Mark();
            F.Nest.CheckMargin("nse_cm", "CL002", "MIS", "L", "B", 10, oScrip.Ltp, 0, "101", 0, 0, 0, 0, "", "", "N");
            Call oMargin = F.Rec.Wait(iMark, "CheckMarginResp");
            double dAvailable = F.State.Available("CL002");
            Assert.Equal((Math.Round(oScrip.Ltp * 10 * 0.2, 2), Math.Round(dAvailable, 2), "OK"), (oMargin.D(5), oMargin.D(6), oMargin.S(4)));
            F.Nest.CheckMargin("nse_cm", "CL002", "CNC", "L", "B", 1000, oScrip.Ltp, 0, "101", 0, 0, 0, 0, "", "", "N");
            Assert.Equal("NOT_OK", F.Rec.Wait(iMark, "CheckMarginResp", c => c != oMargin).S(4));

            F.Nest.GetRmsLimits("DEALER1", "CL002", "", "", "");
            Call oLimits = F.Rec.Wait(iMark, "SendRmsLimits");
            Assert.Equal((150000.0, Math.Round(dAvailable, 2)), (oLimits.D(6), Math.Round(oLimits.D(23), 2)));

            F.Nest.GetTriggerRangeForCO("nse_cm", "101", "B");
            Call oRange = F.Rec.Wait(iMark, "SendTriggerRangeForCO");
            double dBid = oScrip.Ltp - oScrip.Tick / 100.0;
            Assert.Equal((dBid, dBid * 1.03, 3.0), (Math.Round(oRange.D(0), 2), Math.Round(oRange.D(1), 4), oRange.D(2)));
        }

        [Fact]
        public void Holdings_and_t1_holdings_count_seeded_and_todays_delivery_buys()
        {
            int iMark = F.Rec.Mark();
            F.Nest.GetViewHoldings("CL001", "BRK01", "CNC", "");
            Assert.Equal("CL001", F.Rec.Wait(iMark, "ViewHoldingsStart").Args[0]);
            Call oAlpha = F.Rec.List(iMark, "ViewHoldings", "ViewHoldingsEnd").Single(c => c.S(6) == "INE000A01011");
            Assert.Equal(("NSE", "BSE", "101", "500101", 40.0, 30.0, 5.0), (oAlpha.S(0), oAlpha.S(1), oAlpha.S(3), oAlpha.S(4), oAlpha.D(10), oAlpha.D(11), oAlpha.D(12)));
            Call oBeta = F.Rec.List(iMark, "ViewHoldings", "ViewHoldingsEnd").Single(c => c.S(6) == "INE000B01022");
            Assert.Equal(("NSE", "", "102", ""), (oBeta.S(0), oBeta.S(1), oBeta.S(3), oBeta.S(4)));

            iMark = F.Rec.Mark();
            F.Order("CL001", "CNC", "MKT", "B", 4);
            F.Rec.Wait(iMark, "FillReport");
            double dT1 = 5 + F.State.lstPositions.Where(p => p.Account == "CL001" && p.Token == "101" && p.Product == "CNC").Sum(p => p.BuyQty);
            F.Nest.GetT1Holdings("CL001", "CNC");
            Assert.Contains(F.Rec.List(iMark, "GetT1HoldingsResp", "GetT1HoldingsEnd"), c => c.Args.Contains("INE000A01011") && c.Args.Contains(dT1.ToString()));
            F.Nest.GetT1Holdings("CL005", "");
            Assert.Equal("[GetT1HoldingsCB_notify]: Account CL005 is not mapped to user DEALER1", F.Rec.Wait(iMark, "ErrorNotify").S(1));
        }

        [Fact]
        public void Ipo_bids_are_placed_modified_listed_and_cancelled()
        {
            int iMark = F.Rec.Mark();
            F.Nest.IpoList("nse_ipo");
            Assert.Equal("DELTA FOODS LTD", F.Rec.List(iMark, "IpoListResp", "IpoListEnd").Single().S(2));
            F.Nest.GetNseIpoAsbaBanks();
            Assert.Equal(F.State.Seed.AsbaBanks, F.Rec.List(iMark, "GetNseIpoAsbaBanksResp", "GetNseIpoAsbaBanksEnd").Select(c => c.S(1)));

            F.Nest.IpoPlaceOrder("CL001", "IPO101", "NEW", "N", "N", "1", "", "B1", "", "nse_ipo", "", "", "", "Harbour Bank", "", "", "ELECTRONIC", 400, 0, 46, 46);
            Assert.Equal("[IpoPlaceOrderCB_notify]: Price 400 outside the band 310-326", F.Rec.Wait(iMark, "ErrorNotify").S(1));
            iMark = F.Rec.Mark();
            F.Nest.IpoPlaceOrder("CL001", "IPO101", "NEW", "N", "N", "1", "", "B1", "", "nse_ipo", "", "", "", "Harbour Bank", "", "", "ELECTRONIC", 320, 0, 46, 46);
            Call oPlaced = F.Rec.Wait(iMark, "IpoPlaceOrderResp");
            string sApp = oPlaced.S(2);
            Assert.Equal(("Ok", "NEW"), (oPlaced.S(0), oPlaced.S(1)));
            F.Nest.IpoModifyOrder("CL001", "IPO101", "MODIFY", "N", "Y", "1", "", "B1", "", "nse_ipo", "", "", "", "Harbour Bank", "", sApp, 0, 0, 92, 46);
            Assert.Equal(("MODIFY", sApp), (F.Rec.Wait(iMark, "IpoModifyOrderResp").S(1), F.Rec.Wait(iMark, "IpoModifyOrderResp").S(2)));
            Assert.Equal((92L, 326.0), (F.State.lstIpoOrders.Single(o => o.AppNo == sApp).Qty, F.State.lstIpoOrders.Single(o => o.AppNo == sApp).Price));

            F.Nest.IpoOrderBook("CL001", "IPO101", "", "", "", "");
            Assert.Contains(F.Rec.List(iMark, "IpoOrderBookResp", "IpoOrderBookEnd"), c => c.Args.Contains(sApp) && c.Args.Contains("MODIFIED"));
            F.Nest.IpoCancelOrder("CL001", "IPO101", "CANCEL", "N", "N", "1", "", "B1", "", "nse_ipo", "", "", "Harbour Bank", "", "", sApp, 0, 0, 92, 46);
            Assert.Equal(new object[] { sApp, "NSE", "Bid " + sApp + " cancelled" }, F.Rec.Wait(iMark, "IpoCancelOrderResp").Args);
            F.Nest.IpoHistoryOrder("CL001", "IPO101", "nse_ipo", sApp, "");
            Assert.Equal(new[] { "PLACED", "MODIFIED", "CANCELLED" }, F.Rec.List(iMark, "IpoHistoryResp", "IpoHistoryEnd").Select(c => new[] { "PLACED", "MODIFIED", "CANCELLED" }.First(s => c.Args.Contains(s))));
        }

        [Fact]
        public void Ofs_bids_and_equity_sips_are_kept_per_account()
        {
            int iMark = F.Rec.Mark();
            F.Nest.OfsList("nse_cm");
            Assert.Single(F.Rec.List(iMark, "OfsListResp", "OfsListEnd"));
            F.Nest.OfsGetBSECustodian("CL001");
            Assert.Equal(new object[] { "Asha Kulkarni", "CUST-ORBIT" }, F.Rec.Wait(iMark, "OfsGetBSECustodianResp").Args);
            F.Nest.OfsPlaceOrder("CL001", "Asha Kulkarni", "RETAIL", "OFS11", "B", "10", "245", "1", "1", "ABCDE1234F", "C", "N", "nse_cm", "250", "CNC", "N", "RETAIL", "N", "");
            Call oPlaced = F.Rec.Wait(iMark, "OfsPlaceOrderResp");
            F.Nest.OfsModifyOrder("CL001", "Asha Kulkarni", "RETAIL", "OFS11", "B", "20", "245", "1", "1", "ABCDE1234F", "C", "Y", "nse_cm", "250", "CNC", "N", "RETAIL", "N", "", oPlaced.S(1), "x");
            Assert.Equal(oPlaced.S(1), F.Rec.Wait(iMark, "OfsModifyOrderResp").S(1));
            Assert.Equal((20L, 250.0), (F.State.lstIpoOrders.Single(o => o.OrdNo == oPlaced.S(1)).Qty, F.State.lstIpoOrders.Single(o => o.OrdNo == oPlaced.S(1)).Price));
            F.Nest.OfsCancelOrder(oPlaced.S(1));
            F.Rec.Wait(iMark, "OfsCancelOrderResp");
            F.Nest.OfsHistoryOrder(oPlaced.S(1));
            Assert.Equal(3, F.Rec.List(iMark, "OfsHistoryOrderResp", "OfsHistoryOrderEnd").Count);
            F.Nest.OfsCancelOrder(oPlaced.S(1));
            Assert.Equal("[OfsCancelOrderCB_notify]: OFS bid " + oPlaced.S(1) + " is cancelled", F.Rec.Wait(iMark, "ErrorNotify").S(1));

            iMark = F.Rec.Mark();
            F.Nest.PlaceEquitySipOrder("CL001", "nse_cm", "101", "ALPHA-EQ", "B", "MKT", "CNC", "AMOUNT", "10000", "MONTHLY", "01/02/2026", "12", "C", "DAY", "BRK01", "HO", "", "");
            string sSeq = F.Rec.Wait(iMark, "PlaceEquitySipOrderResp").S(0);
            F.Nest.GetEquitySipOrder();
            Call oSip = F.Rec.List(iMark, "GetEqSipOrderResp", "GetEqSipOrderEnd").Single(c => c.S(0) == sSeq);
            Assert.Contains(Math.Floor(10000 / F.State.Scrip("nse_cm", "101").Ltp).ToString(), oSip.Args);
            F.Nest.CancelEquitySipOrder(sSeq);
            Assert.Equal("SUCCESS", F.Rec.Wait(iMark, "CancelSipOrderResp").S(0));
            F.Nest.CancelEquitySipOrder(sSeq);
            Assert.Equal("[CancelEquitySipOrderCB_notify]: No active SIP " + sSeq, F.Rec.Wait(iMark, "ErrorNotify").S(1));
        }
    }
}

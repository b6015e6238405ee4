using System;
using System.Linq;
using OmneServer;
using Xunit;

namespace Tests.CSNest
{
    [Collection("CSNest")]
    public class OrderTests
    {
        private readonly NestFixture F;

        public OrderTests(NestFixture oFixture)
        {
            F = oFixture;
            F.Login();
        }

        // The next order update of that status (OrderUpdate carries the status at 33, the order number at 12, the token at 48).
        private Call Update(int iMark, string sStatus, string sOrdNo = null, string sToken = null)
        {
            return F.Rec.Wait(iMark, "OrderUpdate", c => c.S(33) == sStatus && (sOrdNo == null || c.S(12) == sOrdNo) && (sToken == null || c.S(48) == sToken));
        }

        private double Ltp(string sToken, string sSeg = "nse_cm")
        {
            return F.State.Scrip(sSeg, sToken).Ltp;
        }

        [Fact]
        public void Market_order_fills_at_the_last_price_with_fill_and_position_pushes()
        {
            double dLtp = Ltp("103");
            double dBought = F.State.lstPositions.Where(p => p.Account == "CL002" && p.Token == "103" && p.Product == "MIS").Sum(p => p.BuyQty);
            int iMark = F.Rec.Mark();
            F.Order("CL002", "MIS", "MKT", "B", 5, sToken: "103");
            Call oDone = Update(iMark, "complete", sToken: "103");
            Assert.Equal(("CL002", "MIS", "B", 5, dLtp), (oDone.S(1), oDone.S(4), oDone.S(7), (int)oDone.Args[15], oDone.D(10)));
            Call oFill = F.Rec.Wait(iMark, "FillReport", c => c.S(0) == oDone.S(12));
            Assert.Equal((5, dLtp, "fill"), ((int)oFill.Args[1], oFill.D(2), oFill.S(11)));
            Call oPos = F.Rec.Wait(iMark, "GetAllPositions", c => c.Args[0] == null && c.S(2) == "103" && c.S(3) == "CL002" && c.S(4) == "MIS");
            Assert.Equal((dBought + 5, Math.Round((dBought + 5) * dLtp * 100)), (oPos.D(6), Math.Round(oPos.D(8))));
        }

        [Fact]
        public void Resting_orders_are_modified_into_a_fill_triggered_or_cancelled()
        {
            double dLtp = Ltp("102");
            int iMark = F.Rec.Mark();
            F.Order("CL001", "CNC", "L", "B", 2, dLtp - 1, sToken: "102");
            string sOrdNo = Update(iMark, "open", sToken: "102").S(12);
            F.Nest.ModifyOrder(sOrdNo, dLtp + 0.5, 3, 0, "L", 0, "DAY", "", "", "", 0, "", "N");
            Call oDone = Update(iMark, "complete", sOrdNo);
            Assert.Equal((3, dLtp), ((int)oDone.Args[29], oDone.D(10)));
            F.Nest.ModifyOrder(sOrdNo, dLtp, 3, 0, "L", 0, "DAY", "", "", "", 0, "", "N");
            Assert.Equal("[ModifyOrderCB_notify]: Order " + sOrdNo + " is complete and cannot be modified", F.Rec.Wait(iMark, "ErrorNotify").S(1));

            iMark = F.Rec.Mark();
            F.Order("CL001", "CNC", "SL", "B", 1, dLtp + 2, dLtp + 1, sToken: "102");
            sOrdNo = Update(iMark, "trigger pending", sToken: "102").S(12);
            F.Nest.ModifyOrder(sOrdNo, dLtp + 2, 1, 0, "SL", dLtp - 1, "DAY", "", "", "", 0, "", "N");
            Update(iMark, "open", sOrdNo);
            Update(iMark, "complete", sOrdNo);

            iMark = F.Rec.Mark();
            F.Order("CL001", "CNC", "L", "B", 1, dLtp - 2, sToken: "102");
            sOrdNo = Update(iMark, "open", sToken: "102").S(12);
            F.Nest.CancelOrder(sOrdNo, "", "", "", "N");
            Assert.Equal(1, (int)Update(iMark, "cancelled", sOrdNo).Args[29]);
            F.Nest.CancelOrder(sOrdNo, "", "", "", "N");
            Assert.Equal("[CancelOrderCB_notify]: Order " + sOrdNo + " is cancelled and cannot be cancelled", F.Rec.Wait(iMark, "ErrorNotify").S(1));
        }

        [Fact]
        public void Server_rejects_orders_breaking_exchange_or_rms_rules()
        {
            double dLtp = Ltp("101");
            int iMark = F.Rec.Mark();
            F.Order("CL001", "CNC", "L", "B", 1, dLtp + 0.01);
            Assert.Matches(@"^\[PutOrderCB_notify\]: Price [0-9.]+ must be a multiple of 0.05 within 1201.9 - 1802.8$", F.Rec.Wait(iMark, "ErrorNotify").S(1));
            iMark = F.Rec.Mark();
            F.Order("CL001", "CNC", "MKT", "B", 1, sToken: "999");
            Assert.Equal("[PutOrderCB_notify]: Scrip 999 not found in nse_cm", F.Rec.Wait(iMark, "ErrorNotify").S(1));
            iMark = F.Rec.Mark();
            F.Order("CL001", "NRML", "MKT", "B", 100, sToken: "35001", sSeg: "nse_fo");
            Assert.Equal("[PutOrderCB_notify]: Quantity 100 must be a multiple of the lot size 250", F.Rec.Wait(iMark, "ErrorNotify").S(1));

            iMark = F.Rec.Mark();
            F.Order("CL002", "CNC", "L", "B", 1000, dLtp);
            Assert.StartsWith("RMS: Margin Exceeds, Required: " + Math.Round(1000 * dLtp), Update(iMark, "rejected").S(42));
            iMark = F.Rec.Mark();
            F.Order("CL002", "CNC", "MKT", "S", 10, sToken: "103");
            Assert.StartsWith("RMS: Insufficient holdings of GAMMA-EQ", Update(iMark, "rejected", sToken: "103").S(42));
        }

        [Fact]
        public void After_market_orders_rest_until_modified_or_cancelled()
        {
            double dLtp = Ltp("101");
            int iMark = F.Rec.Mark();
            F.Nest.PlaceAfterMktOrder("nse_cm", "CL001", "DAY", "C", "CNC", "L", "ALPHA-EQ", "B", 1, dLtp - 5, 0, 0, "", "", "", "", "", "", "", "", "", 0, "", "", 0, "", "", "", "101", "", "N");
            string sOrdNo = Update(iMark, "after market order req received").S(12);
            F.Nest.ModifyOrder(sOrdNo, dLtp, 1, 0, "L", 0, "DAY", "", "", "", 0, "", "N");
            Assert.Equal("[ModifyOrderCB_notify]: Order " + sOrdNo + " is after market order req received, an after market order and cannot be modified", F.Rec.Wait(iMark, "ErrorNotify").S(1));
            F.Nest.AfterMktModifyOrder(sOrdNo, dLtp + 5, 4, 0, "L", 0, "DAY", "", "", "", 0, "", "101", "N");
            Call oModified = Update(iMark, "after market order req received", sOrdNo, "101");
            oModified = F.Rec.Wait(iMark, "OrderUpdate", c => c.S(12) == sOrdNo && (int)c.Args[29] == 4);
            Assert.Equal(dLtp + 5, oModified.D(11));
            F.Nest.AfterMktCancelOrder(sOrdNo, "", "", "", "N");
            Update(iMark, "cancelled", sOrdNo);
        }

        [Fact]
        public void Cover_and_bracket_orders_get_their_legs_and_are_exited()
        {
            double dLtp = Ltp("103");
            int iMark = F.Rec.Mark();
            F.Order("CL001", "CO", "MKT", "B", 2, 0, dLtp + 1, sToken: "103");
            Assert.Equal("[PutOrderCB_notify]: CO trigger price must be below the last price " + dLtp.ToString(System.Globalization.CultureInfo.InvariantCulture), F.Rec.Wait(iMark, "ErrorNotify").S(1));
            F.Order("CL001", "CO", "MKT", "B", 2, 0, dLtp - 10, sToken: "103");
            string sMain = Update(iMark, "complete", sToken: "103").S(12);
            Call oStop = Update(iMark, "trigger pending", sToken: "103");
            Assert.Equal((sMain, "S", dLtp - 10), (oStop.S(14), oStop.S(7), oStop.D(9)));
            F.Nest.ExitCoverOrder(sMain, "");
            Assert.Equal("S", Update(iMark, "complete", oStop.S(12)).S(7));

            iMark = F.Rec.Mark();
            F.Order("CL001", "BO", "L", "B", 1, dLtp, 0, "103", "nse_cm", 20, 10);
            sMain = Update(iMark, "complete", sToken: "103").S(12);
            Call oTarget = F.Rec.Wait(iMark, "OrderUpdate", c => c.S(14) == sMain && c.S(5) == "L");
            Call oStopLoss = F.Rec.Wait(iMark, "OrderUpdate", c => c.S(14) == sMain && c.S(5) == "SL-M");
            Assert.Equal((dLtp + 1, dLtp - 0.5), (oTarget.D(11), oStopLoss.D(9)));
            F.Nest.ExitBracketOrder(sMain, "");
            Update(iMark, "cancelled", oTarget.S(12));
            Update(iMark, "complete", oStopLoss.S(12));
            F.Nest.ExitBracketOrder(sMain, "");
            Assert.Equal("[ExitBOCB_notify]: Order " + sMain + " has nothing left to exit", F.Rec.Wait(iMark, "ErrorNotify").S(1));
        }
    }
}

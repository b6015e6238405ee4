using System.Linq;
using OmneServer;
using Xunit;

namespace Tests.CSNest
{
    [Collection("CSNest")]
    public class BookTests
    {
        private readonly NestFixture F;

        public BookTests(NestFixture oFixture)
        {
            F = oFixture;
            F.Login();
        }

        private string Filled(string sAccount, string sProduct, int iQty, string sToken = "101", string sSeg = "nse_cm")
        {
            int iMark = F.Rec.Mark();
            F.Order(sAccount, sProduct, "MKT", "B", iQty, sToken: sToken, sSeg: sSeg);
            return F.Rec.Wait(iMark, "OrderUpdate", c => c.S(33) == "complete" && c.S(48) == sToken).S(12);
        }

        [Fact]
        public void Order_book_history_trade_book_and_exercise_orders_list_what_was_traded()
        {
            string sOrdNo = Filled("CL001", "MIS", 1);
            string sFoOrdNo = Filled("CL002", "NRML", 250, "35001", "nse_fo");
            int iMark = F.Rec.Mark();
            F.Nest.GetOrderHistoryFinalState();
            var lstBook = F.Rec.List(iMark, "GetOrderHistoryFinalState", "GetOrderHistoryFinalStateEnd");
            Assert.Equal(F.State.lstOrders.Count(o => o.User == "DEALER1"), lstBook.Count);
            Assert.Contains(lstBook, c => c.Args.Contains(sOrdNo) && c.Args.Contains("complete") && c.Args.Contains("ALPHA-EQ"));

            iMark = F.Rec.Mark();
            F.Nest.GetOrderHistory(sOrdNo);
            var lstHistory = F.Rec.List(iMark, "OrderHistory", "OrderHistoryEnd");
            Assert.Equal(new[] { "open", "complete" }, lstHistory.Select(c => new[] { "open", "complete" }.First(s => c.Args.Contains(s))));

            iMark = F.Rec.Mark();
            F.Nest.GetTradeHistory();
            Call oTrade = F.Rec.List(iMark, "TradeHistory", "TradeHistoryEnd").Single(c => c.S(0) == sFoOrdNo);
            Assert.Equal((250, F.State.Scrip("nse_fo", "35001").Ltp), ((int)oTrade.Args[1], oTrade.D(2)));

            iMark = F.Rec.Mark();
            F.Nest.GetExerciseOrders("nse_fo");
            Assert.Contains(F.Rec.List(iMark, "GetExerciseOrders", "GetExerciseOrdersEnd"), c => c.Args.Contains(sFoOrdNo));
            F.Nest.GetOrderHistory("nope");
            Assert.Equal("[GetOrderHistoryCB_notify]: Order nope not found", F.Rec.Wait(iMark, "ErrorNotify").S(1));
        }

        [Fact]
        public void Positions_follow_fills_and_both_conversions_move_quantity_between_products()
        {
            Filled("CL002", "MIS", 3, "102");
            NestPosition oMis = F.State.lstPositions.Single(p => p.Account == "CL002" && p.Token == "102" && p.Product == "MIS");
            double dMis = oMis.BuyQty;
            int iMark = F.Rec.Mark();
            F.Nest.GetPositions("CL002", "nse_cm", "102", "MIS", "echo-1");
            Assert.Equal("echo-1", F.Rec.Wait(iMark, "GetPositionsStart").Args[0]);
            Call oRow = F.Rec.List(iMark, "GetAllPositions", "GetPositionsEnd").Single(c => c.Args[0] != null && c.S(3) == "CL002");
            Assert.Equal(("echo-1", "CL002", dMis, oMis.BuyAmt), (oRow.Args[0], oRow.S(3), oRow.D(6), oRow.D(8)));

            iMark = F.Rec.Mark();
            F.Nest.PosConv("CL002", "nse_cm", "MIS", "CNC", "102", "B", "", "", "HO", "BRK01", "C", "", "", "DAY", "BETA-EQ", "MKT", 0, 1, 1, 1);
            Assert.Equal("Position conversion success.", F.Rec.Wait(iMark, "ErrorNotify", c => (int)c.Args[0] == 1).S(1));
            Assert.Equal(dMis - 1, oMis.BuyQty);
            F.Rec.Wait(iMark, "GetAllPositions", c => c.S(4) == "CNC" && c.S(2) == "102" && c.S(3) == "CL002");
            F.Nest.PosConv("CL002", "nse_cm", "MIS", "CNC", "102", "B", "", "", "HO", "BRK01", "C", "", "", "DAY", "BETA-EQ", "MKT", 0, 1, 500, 1);
            Assert.Equal("Position conversion failed: Only " + (dMis - 1) + " bought in MIS to convert", F.Rec.Wait(iMark, "ErrorNotify", c => (int)c.Args[0] == 0).S(1));

            iMark = F.Rec.Mark();
            F.Nest.PartialPosConv("CL002", "102", "BETA-EQ", "nse_cm", "B", "MIS", "NRML", "HO", "BRK01", "DAY", "N", "C", 1);
            Assert.Equal("[PartPosConvCB_notify]: Partial Position Conversion success.", F.Rec.Wait(iMark, "ErrorNotify", c => (int)c.Args[0] == 1).S(1));
            Assert.Equal(dMis - 2, oMis.BuyQty);
            Assert.Equal(1, F.State.lstPositions.Single(p => p.Account == "CL002" && p.Token == "102" && p.Product == "NRML").BuyQty);
        }
    }
}

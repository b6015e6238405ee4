using System;
using System.Linq;
using Xunit;

namespace Tests.CSNest
{
    // The library's own checks: each bad argument ends in ErrorNotify(0, "[Method]: reason") at once, and nothing is sent.
    [Collection("CSNest")]
    public class PreValidTests
    {
        private readonly NestFixture F;

        public PreValidTests(NestFixture oFixture)
        {
            F = oFixture;
            F.Login();
        }

        private void Expect(params (Action fnCall, string sError)[] aCases)
        {
            foreach ((Action fnCall, string sError) in aCases)
            {
                int iMark = F.Rec.Mark();
                fnCall();
                Assert.Equal(new[] { "ErrorNotify(0, " + sError + ")" }, F.Rec.Since(iMark, "ErrorNotify").Select(c => c.ToString()));
            }
        }

        private Action Place(string seg = "nse_cm", string acct = "CL001", string dur = "DAY", string firm = "C", string prod = "CNC", string type = "L", string side = "B", int qty = 1,
            double price = 100, double trig = 0, int disc = 0, double up = 0, double down = 0, double trail = 0, int tick = 5, string ltp = "", string sqoff = "", string sl = "", string trailyn = "N", string crit = "N")
        {
            return () => F.Nest.PlaceOrder(seg, acct, dur, firm, prod, type, "ALPHA-EQ", side, qty, price, trig, disc, "", "", "", "", "", "", "", "", "", 0, "", "", 0,
                "101", up, down, trail, tick, ltp, sqoff, sl, trailyn, "", "", "", "", "", "", crit);
        }

        private Action Margin(string seg = "nse_cm", string acct = "CL001", string prod = "CNC", string type = "L", string side = "B", int qty = 1, double price = 100, double trig = 0,
            string token = "101", double up = 0, double down = 0, int tick = 5, string sqoff = "", string sl = "")
        {
            return () => F.Nest.CheckMargin(seg, acct, prod, type, side, qty, price, trig, token, up, down, 0, tick, sqoff, sl, "N");
        }

        [Fact]
        public void Place_order_rules()
        {
            Expect(
                (Place(qty: 0), "[PlaceOrder]: Invalid Quantity"), (Place(type: "XX"), "[PlaceOrder]: Invalid OrderType"), (Place(price: -1), "[PlaceOrder]: Invalid Price"),
                (Place(type: "SL", trig: -1), "[PlaceOrder]: Invalid TriggerPrice"), (Place(disc: -1), "[PlaceOrder]: Invalid DiscQuantity"), (Place(seg: "xyz"), "[PlaceOrder]: Invalid ExchSeg"),
                (Place(acct: " "), "[PlaceOrder]: Invalid AccountId"), (Place(dur: "WEEK"), "[PlaceOrder]: Invalid OrdDuration"), (Place(firm: "X"), "[PlaceOrder]: Invalid CustFirm"),
                (Place(acct: "CL005"), "[PlaceOrder]: AccountId (CL005) is not mapped to this dealer"), (Place(prod: "XYZ"), "[PlaceOrder]: Invalid Product"),
                (Place(side: "X"), "[PlaceOrder]: Invalid TransType"), (Place(up: -1), "[PlaceOrder]: Invalid TickUpSqrOff"), (Place(down: -1), "[PlaceOrder]: Invalid TickDownStopLoss"),
                (Place(trail: -1), "[PlaceOrder]: Invalid TrailingTickStopLoss"), (Place(tick: -1), "[PlaceOrder]: Invalid TickSize"), (Place(crit: "q"), "[PlaceOrder]: Invalid CriteriaFlag"),
                (Place(prod: "CO", type: "SL"), "[PlaceOrder]: Invalid OrderType for CO"), (Place(prod: "BO", ltp: "mid"), "[PlaceOrder]: Invalid LtpOrAtp for BO"),
                (Place(prod: "BO", ltp: "ltp", sqoff: "Absolute", tick: 0, up: 1), "[PlaceOrder]: Invalid TickUpSqrOff or TickSize for BO (SqrOffAbsOrTick=Absolute)"),
                (Place(prod: "BO", ltp: "LTP", sqoff: "Ticks"), "[PlaceOrder]: Invalid TickUpSqrOff for BO (SqrOffAbsOrTick=Ticks)"),
                (Place(prod: "BO", ltp: "ATP", sqoff: "Pct", up: 1), "[PlaceOrder]: Invalid SqrOffAbsOrTick for BO"),
                (Place(prod: "BO", ltp: "LTP", sqoff: "Ticks", up: 2, sl: "Absolute", down: 1, trailyn: "y"), "[PlaceOrder]: Invalid TrailingTickStopLoss or TickSize for BO (SLAbsOrTick=Absolute, TrailTickYesNo=Y)"),
                (Place(prod: "BO", ltp: "LTP", sqoff: "Ticks", up: 2, sl: "Ticks"), "[PlaceOrder]: Invalid TickDownStopLoss for BO (SLAbsOrTick=Ticks)"),
                (Place(prod: "BO", ltp: "LTP", sqoff: "Ticks", up: 2, sl: "", down: 1), "[PlaceOrder]: Invalid SLAbsOrTick for BO"));
        }

        [Fact]
        public void Modify_cancel_and_after_market_order_rules()
        {
            Expect(
                (() => F.Nest.ModifyOrder("1", 100, 0, 0, "L", 0, "DAY", "", "", "", 0, "", "N"), "[ModifyOrder]: Invalid Quantity"),
                (() => F.Nest.ModifyOrder("1", 100, 1, 0, "STOP", 0, "DAY", "", "", "", 0, "", "N"), "[ModifyOrder]: Invalid OrderType"),
                (() => F.Nest.ModifyOrder("1", -5, 1, 0, "L", 0, "DAY", "", "", "", 0, "", "N"), "[ModifyOrder]: Invalid Price"),
                (() => F.Nest.ModifyOrder("1", 100, 1, 0, "L", 0, "DAY", "", "", "", 0, "", "maybe"), "[ModifyOrder]: Invalid CriteriaFlag"),
                (() => F.Nest.CancelOrder("1", "", "", "", "x"), "[CancelOrder]: Invalid CriteriaFlag"),
                (() => F.Nest.AfterMktCancelOrder("1", "", "", "", "x"), "[AfterMktCancelOrder]: Invalid CriteriaFlag"),
                (() => F.Nest.AfterMktModifyOrder("1", 100, -1, 0, "L", 0, "DAY", "", "", "", 0, "", "101", "N"), "[AfterMktModifyOrder]: Invalid Quantity"),
                (() => F.Nest.PlaceAfterMktOrder("nse_cm", "CL001", "DAY", "C", "CO", "SL-M", "", "B", 1, 0, 0, 0, "", "", "", "", "", "", "", "", "", 0, "", "", 0, "", "", "", "101", "", "N"), "[PlaceAfterMktOrder]: Invalid OrderType for CO"),
                (() => F.Nest.PlaceAfterMktOrder("nse_cm", "CL009", "DAY", "C", "CNC", "L", "", "B", 1, 1, 0, 0, "", "", "", "", "", "", "", "", "", 0, "", "", 0, "", "", "", "101", "", "N"), "[PlaceAfterMktOrder]: AccountId (CL009) is not mapped to this dealer"),
                (() => F.Nest.ExitBracketOrder("", ""), "[ExitBracketOrder]: Invalid NestOrdNum"));
        }

        [Fact]
        public void Position_conversion_and_margin_rules()
        {
            Func<string, string, string, string, string, double, long, long, Action> Conv = (acct, seg, side, firm, type, fillPrice, fillQty, toFill) =>
                () => F.Nest.PosConv(acct, seg, "MIS", "CNC", "101", side, "", "", "", "", firm, "", "", "DAY", "ALPHA-EQ", type, fillPrice, fillQty, toFill, 1);
            Expect(
                (Conv("", "nse_cm", "B", "C", "L", 1, 1, 1), "[PosConv]: Invalid AccountId"), (Conv("CL001", "nse_xx", "B", "C", "L", 1, 1, 1), "[PosConv]: Invalid ExchSeg"),
                (Conv("CL001", "nse_cm", "Z", "C", "L", 1, 1, 1), "[PosConv]: Invalid TransType"), (Conv("CL001", "nse_cm", "B", "Z", "L", 1, 1, 1), "[PosConv]: Invalid CustomerFirm"),
                (Conv("CL004", "nse_cm", "B", "C", "L", 1, 1, 1), "[PosConv]: AccountId (CL004) is not mapped to this dealer"), (Conv("CL001", "nse_cm", "B", "C", "LIM", 1, 1, 1), "[PosConv]: Invalid OrderType"),
                (Conv("CL001", "nse_cm", "B", "C", "L", -1, 1, 1), "[PosConv]: Invalid FillPrice"), (Conv("CL001", "nse_cm", "B", "C", "L", 1, 0, 1), "[PosConv]: Invalid FillQuantity"),
                (Conv("CL001", "nse_cm", "B", "C", "L", 1, 1, 0), "[PosConv]: Invalid QuanToFill"),
                (() => F.Nest.PartialPosConv("CL001", "101", "", "nse_cm", "B", "MIS", "MIS", "", "", "DAY", "N", "C", 1), "[PartialPosConv]: NewProduct cannot be same as OldProduct"),
                (() => F.Nest.PartialPosConv("CL001", "101", "", "nse_cm", "b", "MIS", "CNC", "", "", "DAY", "N", "x", 1), "[PartialPosConv]: Invalid CustomerFirm"),
                (() => F.Nest.PartialPosConv("CL001", "101", "", "nse_cm", "B", "MIS", "CNC", "", "", "DAY", "N", "c", 0), "[PartialPosConv]: Invalid QuanToFill"),
                (Margin(prod: "XYZ"), "[CheckMargin]: Invalid Product"), (Margin(type: "SL", trig: -1), "[CheckMargin]: Invalid TriggerPrice"), (Margin(qty: 0), "[CheckMargin]: Invalid Quantity"),
                (Margin(token: ""), "[CheckMargin]: Invalid Token"), (Margin(prod: "CO", type: "SL-M"), "[CheckMargin]: Invalid OrderType for CO"),
                (Margin(prod: "BO", sqoff: "Ticks", up: 1, sl: "Absolute", down: 1, tick: 0), "[CheckMargin]: Invalid TickDownStopLoss or TickSize for BO (SLAbsOrTick=Absolute)"));
        }

        [Fact]
        public void Alert_rules()
        {
            Func<string, string, string, string, string, string, string, Action> Set = (seg, sym, source, target, op, mode, email) => () => F.Nest.SetAlert(seg, sym, source, target, op, mode, "", email, "");
            Expect(
                (Set("bse", "101", "SLTP", "1", ">", "TWS", ""), "[SetAlert]: Invalid ExchSeg"), (Set("nse_cm", " ", "SLTP", "1", ">", "TWS", ""), "[SetAlert]: Invalid Symbol"),
                (Set("nse_cm", "101", "LTP", "1", ">", "TWS", ""), "[SetAlert]: Invalid Source"), (Set("nse_cm", "101", "SLTP", "", ">", "TWS", ""), "[SetAlert]: Invalid TargetId"),
                (Set("nse_cm", "101", "SLTP", "1", "", "TWS", ""), "[SetAlert]: Invalid Operation"), (Set("nse_cm", "101", "SLTP", "1", ">", "", ""), "[SetAlert]: Invalid ModeOfIntimation"),
                (Set("nse_cm", "101", "SVWAP", "1", ">", "EMAILSMS", "a@b.c"), "[SetAlert]: CellAddr required"),
                (() => F.Nest.ModifyAlert("nse_cm", "101", "SLTP", "1", ">", "TWS", "", "", "", " "), "[ModifyAlert]: Invalid AlertId"),
                (() => F.Nest.SetOrderAlert("", "CANCEL", "TWS", "", "", ""), "[SetOrderAlert]: Invalid NestOrderNo"),
                (() => F.Nest.SetOrderAlert("1", "PARTFILL", "TWS", "", "", ""), "[SetOrderAlert]: Invalid Source"),
                (() => F.Nest.ModifyOrderAlert("1", "FILL", "SMS", "", "", "", "A1"), "[ModifyOrderAlert]: CellAddr required"),
                (() => F.Nest.CancelAlert(""), "[CancelAlert]: Invalid AlertId"));
        }

        [Fact]
        public void Session_market_data_and_account_request_rules()
        {
            Expect(
                (() => F.Nest.Subscribe("nse_cm", "101", 3), "[Subscribe]: Invalid flag: 3"), (() => F.Nest.Unsubscribe(" "), "[Unsubscribe]: Exchange required"),
                (() => F.Nest.Unsubscribe("nse_cm", "", 1), "[Unsubscribe]: Symbol required"), (() => F.Nest.Unsubscribe("nse_cm", "101", 8), "[Unsubscribe]: Invalid flag: (8)"),
                (() => F.Nest.GetScripInfo("nse_cm", " ", "e"), "[GetScripInfo]: Invalid Token"),
                (() => F.Nest.GetMultiScripInfo("nse_cm", "101|102", "e"), "[GetMultiScripInfo]: Mimatch in number of elements in PipeSepExchSegs and PipeSepTokens."),
                (() => F.Nest.GetT1Holdings("", "CNC"), "[GetT1Holdings]: Invalid AccountId"), (() => F.Nest.OfsGetBSECustodian(""), "[OfsGetBSECustodian]: Invalid AccountId"),
                (() => F.Nest.OfsCancelOrder(" "), "[OfsCancelOrder]: Invalid NestOrderNo"),
                (() => F.Nest.ChangePassword("INV1", "a", "b"), "[ChangePassword]: User Id differs from the one who initiated login."),
                (() => F.Nest.ModifyUserAnswer("INV1", "a", "b", "c", "d", "e", "1", "2", "3", "4", "5"), "[ModifyUserAnswer]: User Id differs from the one who initiated login."),
                (() => F.Nest.ForgetPassword("", "", "", "", "", "DEALER1", "FAX"), "[ForgetPassword]: Invalid Mode. Expected \"\" / \"EMAIL\" / \"CELL\" / \"BOTH\""),
                (() => F.Nest.GeneralOTP("DEALER1", "SEND", ""), "[GeneralOTP]: Invalid Action. Expected \"GENERATE\" / \"RESEND\""),
                (() => F.Nest.AuthGeneralOTP(" ", "DEALER1"), "[AuthGeneralOTP]: Invalid OTP"), (() => F.Nest.SetNewPassCNT("DEALER1", " "), "[SetNewPassCNT]: Password is required."),
                (() => F.Nest.ForgotLoginIdByPAN("", "", "", "NONE"), "[ForgotLoginIdByPAN]: Invalid PAN"));
            F.Logout();
            Expect((Place(), "[PlaceOrder]: Not yet logged in."), (() => F.Nest.GetPositions("", "", "", "", null), "[GetPositions]: Not yet logged in."));
        }
    }
}

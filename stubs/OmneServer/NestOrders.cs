// Stand-in for the trading server that CSNest talks to: the order book, its matching against the market, fills, positions and their pushes.
using System;
using System.Collections.Generic;
using System.Linq;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using com.prideren.omne.matching;

namespace OmneServer
{
    public static class NestOrders
    {
        public static NestScrip Scrip(NestState oState, NestOrder o)
        {
            return oState.Scrip(o.ExchSeg, o.Token);
        }

        // Takes a new order into the book: RMS checks first (a failed check rejects it), then it rests, waits for its trigger or fills at once.
        public static NestOrder Enter(NestServer oServer, NestOrder o)
        {
            NestState oState = oServer.State;
            NestScrip oScrip = Scrip(oState, o);
            o.OrdNo = oState.Next(DateTime.Now.ToString("yyMMdd"));
            o.ExchOrdNo = "1100000000" + o.OrdNo.Substring(6);
            o.tPlaced = o.tUpdated = DateTime.Now;
            o.Status = o.bAmo ? "after market order req received" : o.OrdType.StartsWith("SL") ? "trigger pending" : "open";
            oState.lstOrders.Add(o);
            string sReason = Rms(oState, o, oScrip);
            if (sReason != null)
            {
                o.Status = "rejected";
                o.RejectReason = sReason;
                o.ExchOrdNo = "0";
            }
            Publish(oServer, o);
            if (!o.bAmo && o.Status != "rejected")
                Match(oServer);
            return o;
        }

        private static string Rms(NestState oState, NestOrder o, NestScrip oScrip)
        {
            double dPrice = o.OrdType == "MKT" || o.OrdType == "SL-M" ? Math.Max(oScrip.Ltp, o.Trigger) : o.Price;
            if (o.Side == "B" && oState.Margin(o.Product, o.Qty * dPrice) > oState.Available(o.Account) + oState.Margin(o.Product, o.Pending * Math.Max(o.Price, o.Trigger)))
                return "RMS: Margin Exceeds, Required: " + Nest.F(Math.Round(oState.Margin(o.Product, o.Qty * dPrice), 2)) + ", Available: " + Nest.F(Math.Round(oState.Available(o.Account), 2));
            if (o.Side == "S" && o.Product == "CNC" && o.ParentNo == "" && o.Qty > Sellable(oState, o.Account, oScrip.Isin) + o.Pending)
                return "RMS: Insufficient holdings of " + oScrip.Symbol + ", sellable " + Sellable(oState, o.Account, oScrip.Isin);
            return null;
        }

        // Delivery quantity an account may still sell: holdings and T1 holdings less what is sold or pending sale today.
        public static long Sellable(NestState oState, string sAccount, string sIsin)
        {
            long lHeld = oState.Seed.Holdings.Where(h => h.Account == sAccount && oState.Scrip(h.ExchSeg, h.Token)?.Isin == sIsin).Sum(h => h.Qty + h.T1Qty);
            long lBought = (long)oState.lstPositions.Where(p => p.Account == sAccount && p.Product == "CNC" && oState.Scrip(p.ExchSeg, p.Token)?.Isin == sIsin).Sum(p => p.BuyQty - p.SellQty);
            long lPending = oState.lstOrders.Where(x => x.Account == sAccount && x.Side == "S" && x.Product == "CNC" && oState.Scrip(x.ExchSeg, x.Token)?.Isin == sIsin).Sum(x => x.Pending);
            return lHeld + lBought - lPending;
        }

        // Records the order's present state in its history and pushes it to the sessions concerned.
        public static void Publish(NestServer oServer, NestOrder o, string sEvent = null)
        {
            o.tUpdated = DateTime.Now;
            o.History.Add(o.Snap());
            oServer.PushAccount(o.User, o.Account, Push(o, null));
            sEvent = sEvent ?? (o.Status == "complete" && o.FilledQty > 0 ? "fill" : o.Status == "open" && o.History.Count > 1 && o.History[o.History.Count - 2].Status == "trigger pending" ? "trigger" : "");
            foreach (NestAlert oAlert in oServer.State.lstAlerts.Where(a => a.bOrderAlert && a.OrdNo == o.OrdNo && a.Triggered == "" && (a.Target == o.Status || a.Target == sEvent)).ToList())
                NestMarket.Alert(oServer, oAlert, "order " + o.OrdNo + " " + oAlert.Target);
        }

        // Checks every order waiting in the book against the last prices: triggers stop-loss orders, fills what is marketable.
        public static void Match(NestServer oServer)
        {
            NestState oState = oServer.State;
            foreach (NestOrder o in oState.lstOrders.Where(x => x.Status == "trigger pending" || x.Status == "open").ToList())
            {
                double dLtp = Scrip(oState, o).Ltp;
                if (o.Status == "trigger pending")
                {
                    if (o.Side == "B" ? dLtp < o.Trigger : dLtp > o.Trigger)
                        continue;
                    o.Status = "open";
                    if (o.OrdType == "SL-M")
                        o.OrdType = "MKT";
                    Publish(oServer, o);
                }
                if (o.Status == "open" && (o.OrdType == "MKT" || (o.Side == "B" ? o.Price >= dLtp : o.Price <= dLtp)))
                    Fill(oServer, o, dLtp);
            }
        }

        public static void Fill(NestServer oServer, NestOrder o, double dPrice)
        {
            NestState oState = oServer.State;
            long lQty = o.Qty - o.FilledQty;
            NestTrade t = new NestTrade { FillId = oState.Next("F"), OrdNo = o.OrdNo, ExchOrdNo = o.ExchOrdNo, User = o.User, Account = o.Account, ExchSeg = o.ExchSeg, Token = o.Token, Symbol = o.Symbol,
                Side = o.Side, Product = o.Product, OrdType = o.OrdType, CustFirm = o.CustFirm, Qty = lQty, Price = dPrice, tTime = DateTime.Now };
            oState.lstTrades.Add(t);
            o.AvgPrice = (o.AvgPrice * o.FilledQty + dPrice * lQty) / (o.FilledQty + lQty);
            o.FilledQty += lQty;
            o.Status = "complete";
            NestMarket.Trade(oState, Scrip(oState, o), dPrice, lQty);
            oServer.Push(NestMarket.Quote(Scrip(oState, o)));
            NestPosition p = oState.Position(o.Account, o.ExchSeg, o.Token, o.Product);
            if (o.Side == "B")
            {
                p.BuyQty += lQty;
                p.BuyAmt += Nest.P(dPrice) * lQty;
            }
            else
            {
                p.SellQty += lQty;
                p.SellAmt += Nest.P(dPrice) * lQty;
            }
            oServer.PushAccount(o.User, o.Account, Push(o, t));
            Publish(oServer, o);
            oServer.PushAccount(o.User, o.Account, Position(p, Nest.Nm((int)BaseEnums.Tags.AlertName, "user_pos", (int)BaseEnums.Tags.ActiveUserProfile, o.User)));
            Legs(oServer, o, dPrice);
        }

        // Cover and bracket orders: the filled main order gets its stop-loss (and target) legs; a filled leg cancels its sibling.
        private static void Legs(NestServer oServer, NestOrder o, double dPrice)
        {
            NestState oState = oServer.State;
            NestScrip oScrip = Scrip(oState, o);
            string sExit = o.Side == "B" ? "S" : "B";
            int iSign = o.Side == "B" ? 1 : -1;
            if (o.ParentNo != "")
            {
                foreach (NestOrder oSibling in oState.lstOrders.Where(x => x.ParentNo == o.ParentNo && x.Pending > 0).ToList())
                    Cancel(oServer, oSibling);
            }
            else if (o.Product == "CO")
                Enter(oServer, Leg(o, sExit, "SL-M", 0, o.Trigger, "SL"));
            else if (o.Product == "BO")
            {
                Enter(oServer, Leg(o, sExit, "L", Math.Round(dPrice + iSign * o.TargetTicks * oScrip.Tick / 100.0, 2), 0, "TARGET"));
                Enter(oServer, Leg(o, sExit, "SL-M", 0, Math.Round(dPrice - iSign * o.StopTicks * oScrip.Tick / 100.0, 2), "SL"));
            }
        }

        private static NestOrder Leg(NestOrder o, string sSide, string sType, double dPrice, double dTrigger, string sLeg)
        {
            return new NestOrder { User = o.User, Account = o.Account, ExchSeg = o.ExchSeg, Token = o.Token, Symbol = o.Symbol, Side = sSide, OrdType = sType, Duration = "DAY", Product = o.Product,
                CustFirm = o.CustFirm, Qty = o.Qty, Price = dPrice, Trigger = dTrigger, ParentNo = o.OrdNo, Leg = sLeg, Source = o.Source };
        }

        public static void Cancel(NestServer oServer, NestOrder o)
        {
            o.Status = "cancelled";
            Publish(oServer, o);
        }

        // An order update or, with a trade, a fill as the OrdersWatch reads it (it takes the order status from 10100 and the token from 64027); the trade book keeps the token in 10100.
        public static OMNM Push(NestOrder o, NestTrade t, bool bBook = false)
        {
            OMNM oMsg = Nest.Nm((int)BaseEnums.Tags.MessageTypeId, t == null ? "order" : "trade", (int)BaseEnums.Tags.ActiveUserProfile, o.User, (int)BaseEnums.Tags.Account, o.Account,
                10303, o.ExchOrdNo, 20001, t == null ? o.Status : "fill", 64001, o.OrdNo, 64002, o.ParentNo, 63001, o.ExchSeg, 10076, o.FilledQty, 10304, o.Qty - o.FilledQty, 12008, o.OrdType,
                12004, o.Qty, 10306, o.Price, 12003, o.Side, 50100, o.Leg, 54025, o.Product, 49238, o.Pending, 10322, Math.Round(o.AvgPrice, 2), 54056, o.CustFirm, 10332, o.Duration, 10100, bBook ? o.Token : o.Status,
                12005, o.Duration, 63100, o.Symbol, 49247, o.Trigger, 54289, o.DiscQty, 31003, o.User, 54001, o.Account, 64016, "", 10300, o.tPlaced, 10301, o.tUpdated, 10201, o.tUpdated,
                64030, o.Product, 54147, o.RejectReason, 64970, "EXCHANGE", 64756, o.Source, 63070, "EQ", 54158, o.GuiOrdId, 64005, "NORMAL", 64657, o.Leg, 64631, o.Source, 64775, o.Duration,
                64759, o.OrdType.StartsWith("SL") && o.Status == "trigger pending" ? "pending" : "", 61103, o.Remarks, 64027, o.Token);
            if (t != null)
                Nest.Add(oMsg, 54055, t.Side, 10307, t.Price, 10308, t.Qty, 10310, t.tTime, 10309, "NORMAL", 10311, t.FillId, 64650, 1);
            return oMsg;
        }

        // An order state as the order book and order history (FIX-like ids) carry it.
        public static OMNM Efix(NestOrder o)
        {
            return Nest.Nm((int)ORSConstants.EFIXFldId.EXCH_SEGMENT, o.ExchSeg, (int)ORSConstants.EFIXFldId.EXCHANGE, NestMarket.Exchange(o.ExchSeg, 0), (int)ORSConstants.EFIXFldId.POS_TYPE, o.Leg,
                (int)ORSConstants.EFIXFldId.ACCOUNT_ID, o.Account, (int)ORSConstants.EFIXFldId.PRODUCT, o.Product, (int)ORSConstants.EFIXFldId.SIDE, o.Side, (int)ORSConstants.EFIXFldId.CUM_QTY, o.FilledQty,
                (int)ORSConstants.EFIXFldId.LEAVES_QTY, o.Pending, (int)ORSConstants.EFIXFldId.ORG_CL_ORDER_ID, o.ParentNo, (int)ORSConstants.EFIXFldId.QUANTITY, o.Qty, (int)ORSConstants.EFIXFldId.PRICE, o.Price,
                (int)ORSConstants.EFIXFldId.OMS_ORDER_ID, o.OrdNo, (int)ORSConstants.EFIXFldId.CFI_CODE, "EQ", (int)ORSConstants.EFIXFldId.ORD_TYPE, o.OrdType, (int)ORSConstants.EFIXFldId.AVG_PX, Math.Round(o.AvgPrice, 2),
                (int)ORSConstants.EFIXFldId.TIME_IN_FORCE, o.Duration, (int)ORSConstants.EFIXFldId.ORDER_SOURCE, o.Source, (int)ORSConstants.EFIXFldId.TRIGGER_PRICE, o.Trigger, (int)ORSConstants.EFIXFldId.DISC_QTY, o.DiscQty,
                (int)ORSConstants.EFIXFldId.ORD_STATUS, o.Status, (int)ORSConstants.EFIXFldId.CL_ORDER_ID, o.ExchOrdNo, (int)ORSConstants.EFIXFldId.SYMBOL, o.Symbol, (int)ORSConstants.EFIXFldId.NINE_ST_USER_ID, o.User,
                (int)ORSConstants.EFIXFldId.SECURITY_CODE, o.Token, (int)ORSConstants.EFIXFldId.SECURITY_ID, o.Token, (int)ORSConstants.EFIXFldId.TRANSACT_TIME, o.tUpdated, (int)ORSConstants.EFIXFldId.CONTEXT_PARTY, o.CustFirm,
                (int)ORSConstants.EFIXFldId.BUY_FILL_QTY, o.Side == "B" ? o.FilledQty : 0, (int)ORSConstants.EFIXFldId.SELL_FILL_QTY, o.Side == "S" ? o.FilledQty : 0, (int)ORSConstants.EFIXFldId.CCP_ERRMSG, o.RejectReason,
                (int)ORSConstants.EFIXFldId.TRANSACT_TYPE, o.bAmo ? "AMO" : "NORMAL", (int)ORSConstants.EFIXFldId.STOP_LOSS_PRICE, o.Leg == "SL" ? Nest.F(o.Trigger) : null, (int)ORSConstants.EFIXFldId.TAKE_PROFIT_PRICE, o.Leg == "TARGET" ? Nest.F(o.Price) : null);
        }

        // A position as GetPositions and the user_pos push carry it: quantities, and amounts in paise.
        public static OMNM Position(NestPosition p, OMNM oMsg)
        {
            Nest.Add(oMsg, 63001, p.ExchSeg, 10100, p.Token, 54001, p.Account, 64030, p.Product, 63100, p.Symbol, 54041, p.BuyQty, 54042, p.SellQty, 54043, p.BuyAmt, 54044, p.SellAmt,
                64770, p.CfBuyQty, 64771, p.CfSellQty, 64772, p.CfBuyAmt, 64773, p.CfSellAmt);
            return oMsg;
        }
    }

    public partial class NestHandlers
    {
        private void AddOrders()
        {
            Add(OMNest.PUT_ORDER_RQ, c => Place(c, false));
            Add(OMNest.CRITERIA_PUT_ORDER_RQ, c => { if (Criteria(c)) Place(c, false); });
            Add(OMNest.STORE_AFTER_MRKT_ORDERS_RQ, c => Place(c, true));
            Add(OMNest.CRITERIA_STORE_AFTER_MRKT_ORDERS_RQ, c => { if (Criteria(c)) Place(c, true); });
            foreach (string sName in new[] { OMNest.MODIFY_ORDER_RQ, OMNest.MODIFY_SPREAD_ORDER_RQ, "om_modify_after_mrkt_orders" })
                Add(sName, Modify);
            foreach (string sName in new[] { OMNest.CRITERIA_MODIFY_ORDER_RQ, OMNest.CRITERIA_MODIFY_SPREAD_ORDER_RQ, "oc_modify_after_mrkt_orders" })
                Add(sName, c => { if (Criteria(c)) Modify(c); });
            Add(OMNest.CANCEL_ORDER_RQ, c => CancelRq(c, false));
            Add("om_delete_after_mrkt_orders", c => CancelRq(c, true));
            Add(OMNest.CRITERIA_CANCEL_ORDER_RQ, c => { if (Criteria(c)) CancelRq(c, false); });
            Add("oc_delete_after_mrkt_orders", c => { if (Criteria(c)) CancelRq(c, true); });
            Add("syom_algo_square_off", c => Exit(c, "BO"));
            Add("syom_exit_order", c => Exit(c, "CO"));
            Add("om_get_orders", c => { NestUser oUser = Self(c); if (oUser != null) foreach (NestOrder o in Orders(c, oUser)) c.lstRows.Add(NestOrders.Efix(o)); });
            Add(OMNest.GET_ORDER_HISTORY_RQ, c => { NestOrder o = Order(c, c.S(OMNest.F_ORDER_NUMBER)); if (o != null) foreach (NestOrder h in o.History) c.lstRows.Add(NestOrders.Efix(h)); });
            Add("om_get_ex_del_orders", c => { NestUser oUser = Self(c); if (oUser != null) foreach (NestOrder o in Orders(c, oUser).Where(o => o.ExchSeg.EndsWith("_fo") && o.FilledQty > 0 && (!c.Has(63001) || o.ExchSeg == c.S(63001)))) c.lstRows.Add(NestOrders.Efix(o)); });
            Add(OMNest.GET_FILLS_RQ, c => { NestUser oUser = c.User(); if (oUser != null) foreach (NestTrade t in c.State.lstTrades.Where(t => oUser.Accounts.Contains(t.Account))) c.lstRows.Add(NestOrders.Push(c.State.lstOrders.First(o => o.OrdNo == t.OrdNo), t, true)); });
            Add(OMNest.GET_DAY_CUF_POSN_RQ, Positions);
            Add(OMNest.GET_CLNT_DEALER_POSN_RQ, Positions);
            Add("om_get_day_cf_positions", Positions);
            Add("om_pos_cvrt_validation_request", c => Convert(c, c.S(64201), c.S(64030), c.S(12003), c.L(12004)));
            Add("om_pos_conversion_explicit", c => Convert(c, c.S(64201), c.S(64030), c.S(12003), (long)Math.Max(c.D(54041), Math.Max(c.D(54042), Math.Max(c.D(64770), c.D(64771))))));
            Add("om_check_margin", CheckMargin);
            Add("om_get_prsnt_values", Limits);
            Add("om_get_holdings", c => Holdings(c, false));
            Add("om_get_holdings_mf", c => Holdings(c, true));
            Add("om_get_btst_holdings", T1Holdings);
        }

        private static bool Criteria(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser != null && oUser.Type == "INVESTOR_CLIENT")
                c.Fail("Criteria orders are not enabled for " + oUser.Id);
            return c.lstErrors.Count == 0;
        }

        private static IEnumerable<NestOrder> Orders(NestCtx c, NestUser oUser)
        {
            return c.State.lstOrders.Where(o => o.User == oUser.Id || (oUser.ClientOverview == "Y" && oUser.Accounts.Contains(o.Account)));
        }

        // An order of the logged-in user (or of the accounts it oversees) by its number.
        private static NestOrder Order(NestCtx c, string sOrdNo)
        {
            NestUser oUser = c.User();
            if (oUser == null)
                return null;
            NestOrder o = Orders(c, oUser).FirstOrDefault(x => x.OrdNo == sOrdNo);
            if (o == null)
                c.Fail("Order " + sOrdNo + " not found");
            return o;
        }

        private static void Place(NestCtx c, bool bAmo)
        {
            NestUser oUser = c.User();
            if (oUser == null || !c.Mine(oUser, c.S(OMNest.F_CLIENT_ACCOUNT_ID)))
                return;
            NestScrip oScrip = c.State.Scrip(c.S(OMNest.F_EXCH_SEG), c.Has(OMNest.F_TOKEN) ? c.S(OMNest.F_TOKEN) : c.S(OMNest.F_TRADING_SYMBOL));
            NestOrder o = new NestOrder { User = oUser.Id, Account = c.S(OMNest.F_CLIENT_ACCOUNT_ID), ExchSeg = c.S(OMNest.F_EXCH_SEG), Side = c.S(OMNest.F_BUY_SELL), OrdType = c.S(OMNest.F_ORDER_TYPE),
                Duration = c.S(OMNest.F_ORDER_DURATION), Product = c.S(OMNest.F_PRODUCT_TYPE), CustFirm = c.S(OMNest.F_CP_TYPE), Qty = c.L(OMNest.F_QUANTITY), DiscQty = c.L(OMNest.F_DISCLOSED_QUANTITY),
                Price = c.D(OMNest.F_PRICE), Trigger = c.D(OMNest.F_TRIGGER_PRICE), Remarks = c.S(OMNest.F_REMARKS), Source = c.S(OMNest.F_LOGIN_SOURCE), GuiOrdId = c.S(OMNest.F_GUI_ORDER_ID), bAmo = bAmo,
                TargetTicks = c.D(OMNest.F_TICK_UP_SQOFF), StopTicks = c.D(OMNest.F_TICK_DWN_SQOFF), TrailTicks = c.D(OMNest.F_TRAIL_SLTICKS) };
            if (oScrip == null)
                c.Fail("Scrip " + (c.Has(OMNest.F_TOKEN) ? c.S(OMNest.F_TOKEN) : c.S(OMNest.F_TRADING_SYMBOL)) + " not found in " + o.ExchSeg);
            else if (!oUser.Exchanges.Contains(o.ExchSeg))
                c.Fail("Exchange segment " + o.ExchSeg + " not enabled for " + oUser.Id);
            else if (!oUser.Products.Contains(o.Product))
                c.Fail("Product " + o.Product + " not enabled for " + oUser.Id);
            else if ((o.Product == "BO" || o.Product == "CO") && bAmo)
                c.Fail(o.Product + " orders cannot be after market orders");
            else if (o.Product == "BO" && (o.TargetTicks <= 0 || o.StopTicks <= 0))
                c.Fail("BO needs target and stop-loss ticks");
            else if (o.Product == "CO" && (o.Side == "B" ? o.Trigger >= oScrip.Ltp : o.Trigger <= oScrip.Ltp || o.Trigger <= 0))
                c.Fail("CO trigger price must be " + (o.Side == "B" ? "below" : "above") + " the last price " + Nest.F(oScrip.Ltp));
            else if (Check(c, o, oScrip))
            {
                o.Token = oScrip.Token;
                o.Symbol = oScrip.Symbol;
                NestOrder oNew = o;
                c.lstAfter.Add(() => NestOrders.Enter(c.Server, oNew));
            }
        }

        // The exchange's rules for an order's type, side, quantity and price.
        private static bool Check(NestCtx c, NestOrder o, NestScrip oScrip)
        {
            double dTick = oScrip.Tick / 100.0;
            if (!new[] { "MKT", "L", "SL", "SL-M" }.Contains(o.OrdType))
                c.Fail("Order type " + o.OrdType + " is not supported on " + o.ExchSeg);
            else if (o.Side != "B" && o.Side != "S")
                c.Fail("Invalid side " + o.Side);
            else if (o.Qty <= 0 || o.Qty % oScrip.Lot != 0)
                c.Fail("Quantity " + o.Qty + " must be a multiple of the lot size " + oScrip.Lot);
            else if (o.DiscQty < 0 || o.DiscQty > o.Qty)
                c.Fail("Disclosed quantity must not exceed the quantity");
            else if ((o.OrdType == "L" || o.OrdType == "SL") && (Math.Abs(Math.Round(o.Price / dTick) * dTick - o.Price) > 1e-6 || o.Price < oScrip.PrevClose * 0.8 || o.Price > oScrip.PrevClose * 1.2))
                c.Fail("Price " + Nest.F(o.Price) + " must be a multiple of " + Nest.F(dTick) + " within " + Nest.F(Math.Round(oScrip.PrevClose * 0.8, 1)) + " - " + Nest.F(Math.Round(oScrip.PrevClose * 1.2, 1)));
            else if (o.OrdType.StartsWith("SL") && (o.Trigger <= 0 || (o.OrdType == "SL" && (o.Side == "B" ? o.Trigger > o.Price : o.Trigger < o.Price))))
                c.Fail("Trigger price " + Nest.F(o.Trigger) + " is invalid for a " + (o.Side == "B" ? "buy" : "sell") + " stop-loss order");
            return c.lstErrors.Count == 0;
        }

        private static void Modify(NestCtx c)
        {
            NestOrder o = Order(c, c.S(OMNest.F_ORDER_NUMBER));
            if (o == null)
                return;
            bool bAmo = c.Rq.OMgetName().EndsWith("after_mrkt_orders");
            if (o.Pending == 0 || o.bAmo != bAmo)
            {
                c.Fail("Order " + o.OrdNo + " is " + o.Status + (o.bAmo != bAmo ? (o.bAmo ? ", an after market order" : ", not an after market order") : "") + " and cannot be modified");
                return;
            }
            NestOrder oNew = o.Snap();
            oNew.OrdType = c.S(OMNest.F_ORDER_TYPE);
            oNew.Duration = c.S(OMNest.F_ORDER_DURATION);
            oNew.Qty = c.L(OMNest.F_QUANTITY);
            oNew.Price = c.D(OMNest.F_PRICE);
            oNew.DiscQty = c.L(OMNest.F_DISCLOSED_QUANTITY);
            oNew.Trigger = c.Has(OMNest.F_TRIGGER_PRICE) ? c.D(OMNest.F_TRIGGER_PRICE) : 0;
            if (!Check(c, oNew, NestOrders.Scrip(c.State, o)))
                return;
            c.lstAfter.Add(() =>
            {
                o.OrdType = oNew.OrdType;
                o.Duration = oNew.Duration;
                o.Qty = oNew.Qty;
                o.Price = oNew.Price;
                o.DiscQty = oNew.DiscQty;
                o.Trigger = oNew.Trigger;
                if (!o.bAmo)
                    o.Status = o.OrdType.StartsWith("SL") ? "trigger pending" : "open";
                NestOrders.Publish(c.Server, o, "modified");
                NestOrders.Match(c.Server);
            });
        }

        private static void CancelRq(NestCtx c, bool bAmo)
        {
            NestOrder o = Order(c, c.S(OMNest.F_ORDER_NUMBER));
            if (o == null)
                return;
            if (o.Pending == 0 || o.bAmo != bAmo)
                c.Fail("Order " + o.OrdNo + " is " + o.Status + (o.bAmo != bAmo ? (o.bAmo ? ", an after market order" : ", not an after market order") : "") + " and cannot be cancelled");
            else
                c.lstAfter.Add(() => NestOrders.Cancel(c.Server, o));
        }

        // Leaves a bracket or cover order: its open legs are cancelled and the position squared off at the market.
        private static void Exit(NestCtx c, string sProduct)
        {
            NestOrder o = Order(c, c.S(64001));
            if (o == null)
                return;
            if (o.Product != sProduct || o.ParentNo != "")
            {
                c.Fail("Order " + o.OrdNo + " is not the main order of a " + sProduct);
                return;
            }
            List<NestOrder> lstLegs = c.State.lstOrders.Where(x => x.ParentNo == o.OrdNo && x.Pending > 0).ToList();
            if (o.Pending == 0 && lstLegs.Count == 0)
            {
                c.Fail("Order " + o.OrdNo + " has nothing left to exit");
                return;
            }
            c.lstAfter.Add(() =>
            {
                if (o.Pending > 0)
                    NestOrders.Cancel(c.Server, o);
                foreach (NestOrder oLeg in lstLegs.Where(l => l.Leg == "TARGET"))
                    NestOrders.Cancel(c.Server, oLeg);
                foreach (NestOrder oLeg in lstLegs.Where(l => l.Leg == "SL"))
                {
                    oLeg.OrdType = "MKT";
                    oLeg.Status = "open";
                    NestOrders.Publish(c.Server, oLeg);
                }
                NestOrders.Match(c.Server);
            });
        }

        private static void Positions(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser == null)
                return;
            string sAccount = c.S(OMNest.F_CLIENT_ACCOUNT_ID);
            foreach (NestPosition p in c.State.lstPositions.Where(p => oUser.Accounts.Contains(p.Account) && (sAccount == "" || p.Account == sAccount) && (!c.Has(63001) || p.ExchSeg == c.S(63001))
                && (!c.Has(10100) || p.Token == c.S(10100)) && (!c.Has(64030) || p.Product == c.S(64030))))
                c.lstRows.Add(NestOrders.Position(p, new OMNM()));
        }

        // Moves a quantity of the day's buys or sells of a position from one product to another, at their average price.
        private static void Convert(NestCtx c, string sOld, string sNew, string sSide, long lQty)
        {
            NestUser oUser = c.User();
            if (oUser == null || !c.Mine(oUser, c.S(54001)))
                return;
            NestPosition p = c.State.lstPositions.FirstOrDefault(x => x.Account == c.S(54001) && x.ExchSeg == c.S(63001) && x.Token == c.S(10100) && x.Product == sOld);
            double dHave = p == null ? 0 : sSide == "B" ? p.BuyQty : p.SellQty;
            if (!oUser.Products.Contains(sNew))
                c.Row(54290, "REJECTED", 20008, "Product " + sNew + " not enabled");
            else if (lQty <= 0 || lQty > dHave)
                c.Row(54290, "REJECTED", 20008, "Only " + dHave + " " + (sSide == "B" ? "bought" : "sold") + " in " + sOld + " to convert");
            else
            {
                NestPosition q = c.State.Position(p.Account, p.ExchSeg, p.Token, sNew);
                if (sSide == "B")
                {
                    double dAmt = p.BuyAmt * lQty / p.BuyQty;
                    p.BuyQty -= lQty; p.BuyAmt -= dAmt; q.BuyQty += lQty; q.BuyAmt += dAmt;
                }
                else
                {
                    double dAmt = p.SellAmt * lQty / p.SellQty;
                    p.SellQty -= lQty; p.SellAmt -= dAmt; q.SellQty += lQty; q.SellAmt += dAmt;
                }
                c.Row(54290, "OK", 20008, lQty + " converted from " + sOld + " to " + sNew);
                OMNM oTag = Nest.Nm((int)BaseEnums.Tags.AlertName, "user_pos", (int)BaseEnums.Tags.ActiveUserProfile, oUser.Id);
                c.lstAfter.Add(() => { c.Server.PushAccount(oUser.Id, p.Account, NestOrders.Position(p, new OMNM(oTag))); c.Server.PushAccount(oUser.Id, p.Account, NestOrders.Position(q, new OMNM(oTag))); });
            }
        }

        private static void CheckMargin(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser == null || !c.Mine(oUser, c.S(54001)))
                return;
            NestScrip oScrip = c.State.Scrip(c.S(63001), c.S(10100));
            if (oScrip == null)
            {
                c.Fail("Scrip " + c.S(10100) + " not found in " + c.S(63001));
                return;
            }
            double dPrice = c.S(12008) == "MKT" || c.S(12008) == "SL-M" ? oScrip.Ltp : c.D(10306);
            double dRequired = c.S(12003) == "S" && c.S(64030) == "CNC" ? 0 : c.State.Margin(c.S(64030), dPrice * c.L(12004));
            double dAvailable = c.State.Available(c.S(54001)), dUsed = c.State.dctAccounts[c.S(54001)].Cash + c.State.dctAccounts[c.S(54001)].Adhoc - dAvailable;
            c.Row(10062, Math.Round(c.State.dctAccounts[c.S(54001)].Cash, 2), 64250, Math.Round(dUsed, 2), 64157, Math.Round(dUsed, 2), 41398, Math.Round(dRequired, 2), 41397, Math.Round(dAvailable, 2),
                64282, dRequired > dAvailable ? "Margin shortfall" : null);
        }

        // RMS limits of an account: its cash and ad hoc limit, the margin its orders and positions use, and the day's realised and unrealised profit (amounts in rupees).
        private static void Limits(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser == null || !c.Mine(oUser, c.S(54001)))
                return;
            NestAccount oAcct = c.State.dctAccounts[c.S(54001)];
            List<NestPosition> lstPos = c.State.lstPositions.Where(p => p.Account == oAcct.Id && (!c.Has(64030) || p.Product == c.S(64030))).ToList();
            double dRealised = lstPos.Sum(p => Math.Min(p.BuyQty, p.SellQty) * (p.SellQty == 0 || p.BuyQty == 0 ? 0 : p.SellAmt / p.SellQty - p.BuyAmt / p.BuyQty)) / 100;
            double dUnrealised = lstPos.Sum(p => (p.BuyQty - p.SellQty) * (Nest.P(c.State.Scrip(p.ExchSeg, p.Token).Ltp) - (p.BuyQty > p.SellQty ? p.BuyAmt / Math.Max(p.BuyQty, 1) : p.SellAmt / Math.Max(p.SellQty, 1)))) / 100;
            double dUsed = oAcct.Cash + oAcct.Adhoc - c.State.Available(oAcct.Id);
            c.Row(13034, c.Has(10101) ? c.S(10101) : "ALL", 63002, c.Has(63002) ? c.S(63002) : "ALL", 64257, 0, 64031, 0, 64169, 0, 64286, 0, 64158, oAcct.Adhoc, 64302, oAcct.Cash,
                64123, Math.Round(dUsed, 2), 64116, Math.Round(dUnrealised, 2), 64117, Math.Round(dRealised, 2), 64157, Math.Round(dUsed, 2), 64287, 0, 64288, 0, 64289, 0, 64290, 0,
                64456, Math.Round(dRealised, 2), 64457, Math.Round(dUnrealised, 2));
        }

        private static NestAccount HoldingAccount(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser == null || !c.Mine(oUser, c.S(54001)))
                return null;
            return c.State.dctAccounts[c.S(54001)];
        }

        // Holdings of an account, one row per ISIN with the segments and tokens it trades under.
        private static void Holdings(NestCtx c, bool bMutualFunds)
        {
            NestAccount oAcct = HoldingAccount(c);
            if (oAcct == null || bMutualFunds)
                return;
            foreach (IGrouping<string, NestHolding> g in c.State.Seed.Holdings.Where(h => h.Account == oAcct.Id).GroupBy(h => c.State.Scrip(h.ExchSeg, h.Token).Isin))
            {
                List<NestScrip> lstScrips = c.State.Seed.Scrips.Where(s => s.Isin == g.Key && s.ExchSeg.EndsWith("_cm")).ToList();
                long lQty = g.Sum(h => h.Qty), lColl = g.Sum(h => h.CollateralQty), lSold = (long)c.State.lstPositions.Where(p => p.Account == oAcct.Id && p.Product == "CNC" && lstScrips.Any(s => s.Token == p.Token)).Sum(p => p.SellQty);
                double dClose = lstScrips[0].PrevClose, dHairCut = g.First().HairCut;
                c.Row(OMField.MNM_SECUR_ID, g.Key, 64182, lstScrips[0].Name, OMField.MNM_BO_EDIS_FLAG, "N", OMField.MNM_EXCH_SEG, lstScrips.Select(s => s.ExchSeg), OMField.MNM_SYM, lstScrips.Select(s => s.Token),
                    64171, 0, 64044, lQty, 64205, lQty - lColl, 64204, g.Sum(h => h.T1Qty), 64297, lColl, 64301, 0, 64300, -lSold, 64461, 0, 64462, 0, 59351, dClose, 64172, dHairCut,
                    64444, Math.Round(lColl * dClose * (100 - dHairCut) / 100, 2));
            }
        }

        // T1 holdings: seeded T1 quantities and today's delivery buys, less what is already sold of them.
        private static void T1Holdings(NestCtx c)
        {
            NestAccount oAcct = HoldingAccount(c);
            if (oAcct == null)
                return;
            foreach (NestScrip s in c.State.Seed.Scrips.Where(s => s.ExchSeg.EndsWith("_cm")))
            {
                NestHolding h = c.State.Seed.Holdings.FirstOrDefault(x => x.Account == oAcct.Id && x.ExchSeg == s.ExchSeg && x.Token == s.Token);
                NestPosition p = c.State.lstPositions.FirstOrDefault(x => x.Account == oAcct.Id && x.Product == c.S(64030) && x.ExchSeg == s.ExchSeg && x.Token == s.Token);
                long lT1 = (h?.T1Qty ?? 0) + (long)(p?.BuyQty ?? 0);
                if (lT1 > 0)
                    c.Row(OMField.MNM_SECUR_ID, s.Isin, OMField.MNM_BO_EDIS_FLAG, "N", OMField.MNM_EXCH_SEG, s.ExchSeg, OMField.MNM_SYM, s.Token, 64204, lT1, 64435, (long)(p?.SellQty ?? 0), 64437, h?.Qty ?? 0);
            }
        }
    }
}

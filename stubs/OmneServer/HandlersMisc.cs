// Stand-in for the trading server that CSNest talks to: alerts, IPO and OFS bids, equity SIPs and market-watch settings.
using System;
using System.Collections.Generic;
using System.Linq;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.matching;

namespace OmneServer
{
    public partial class NestHandlers
    {
        private void AddMisc()
        {
            Add("set_alert", c => SetAlert(c, null));
            Add("modify_alert", c => SetAlert(c, Alert(c, false)));
            Add("set_order_alert", c => SetOrderAlert(c, null));
            Add("modify_order_alert", c => SetOrderAlert(c, Alert(c, true)));
            Add("cancel_alert", c => { NestAlert a = Alert(c, null); if (a != null) { c.State.lstAlerts.Remove(a); c.Row(44212, a.Id); } });
            Add("get_alert_info", AlertInfo);
            Add("get_current_issues", c => Issues(c, c.State.Seed.Ipos, c.S(63001)));
            Add("get_current_ofs_issues", c => Issues(c, c.State.Seed.Ofs, c.S(NestTags.EXCH_SEG)));
            Add("get_asba_banks", c => { foreach (NestIssue i in c.State.Seed.Ipos.Where(i => i.ExchSeg == c.S(63001))) c.Row(OMField.MNM_OP_TYP, i.Symbol, OMField.MNM_BANK_NAME, c.State.Seed.AsbaBanks); });
            Add("set_ipo_order", c => Ipo(c, "NEW"));
            Add("modify_ipo_order", c => Ipo(c, "MODIFY"));
            Add("cancel_ipo_order", c => Ipo(c, "CANCEL"));
            Add("get_ipo_order_book", c => { NestUser oUser = c.User(); if (oUser != null) foreach (NestIpoOrder o in IpoOrders(c, oUser, "IPO", 54001, 63032, 63001, 64820)) c.lstRows.Add(IpoRow(c, o, o.Status)); });
            Add("get_ipo_order_hist", c => { NestUser oUser = c.User(); if (oUser != null) foreach (NestIpoOrder o in IpoOrders(c, oUser, "IPO", 54001, 63032, 63001, 64820)) foreach (string s in o.History) c.lstRows.Add(IpoRow(c, o, s)); });
            Add("get_bse_custodian", c => { NestUser oUser = c.User(); string sCustodian; if (oUser != null && c.Mine(oUser, c.S(NestTags.ACCOUNT_ID))) { if (c.State.Seed.Custodians.TryGetValue(c.S(NestTags.ACCOUNT_ID), out sCustodian)) c.Row(49166, c.State.dctAccounts[c.S(NestTags.ACCOUNT_ID)].Name, 10332, sCustodian); else c.Fail("No custodian for " + c.S(NestTags.ACCOUNT_ID)); } });
            Add("om_put_order_ofs", c => Ofs(c, "NEW"));
            Add("om_modify_order_ofs", c => Ofs(c, "MODIFY"));
            Add("om_cancel_order_ofs", c => Ofs(c, "CANCEL"));
            Add("om_order_report_ofs", c => { NestUser oUser = c.User(); if (oUser != null) foreach (NestIpoOrder o in IpoOrders(c, oUser, "OFS", NestTags.ACCOUNT_ID, NestTags.ORDER_SEARCH_ISIN_NO, NestTags.EXCH_SEG, NestTags.APP_NUMBER)) c.lstRows.Add(OfsRow(c, o, o.Status)); });
            Add("om_get_order_history_ofs", c => { NestUser oUser = c.User(); if (oUser != null) foreach (NestIpoOrder o in IpoOrders(c, oUser, "OFS", 0, 0, 0, NestTags.NEST_ORDER_NUMBER)) foreach (string s in o.History) c.lstRows.Add(OfsRow(c, o, s)); });
            Add("add_sip_orders", AddSip);
            Add("om_get_sip_orders", c => { NestUser oUser = Self(c); if (oUser != null) foreach (NestSip s in c.State.lstSips.Where(s => s.User == oUser.Id)) c.Row(20008, s.SeqNo, 12005, "DAY", 12004, s.Qty, 12003, s.Side, 10100, s.Token, 63001, s.ExchSeg, 31003, s.User, 54001, s.Account, 64001, s.Frequency, 64985, s.Periods, 50101, s.Symbol, 12008, "MKT", 63100, s.Symbol, 64030, s.Product, 10306, s.Price, 54220, s.StartDate, 20001, s.Status); });
            Add("cancel_sip_order", c => { NestUser oUser = c.User(); NestSip s = c.State.lstSips.FirstOrDefault(x => oUser != null && x.User == oUser.Id && x.SeqNo == c.S(64804)); if (oUser == null) return; if (s == null || s.Status != "ACTIVE") c.Fail("No active SIP " + c.S(64804)); else s.Status = "CANCELLED"; });
            Add("mrv_mwg_show_tree_all", c => { foreach (NestText w in c.State.Seed.DefaultWatchLists) c.Row((int)CGateway.CustomTags.WatchListName, w.Name, (int)CGateway.CustomTags.LstIndex, w.Scrips); });
            Add("om_set_group_settings", c => { NestUser oUser = Tagged(c); if (oUser != null) { if (c.S(NestTags.MW_INFO).Split(';').Any(g => g != "" && !g.Contains(":"))) c.Fail("Each group needs a name and its scrips, name:scrips;name:scrips"); else oUser.MwGroups = c.S(NestTags.MW_INFO); } });
            Add("om_get_group_settings", c => { NestUser oUser = Tagged(c); if (oUser != null) c.Row(FIELDS.CLASS_DATA, oUser.MwGroups); });
            Add("om_set_default_mw_settings", c => { NestUser oUser = Tagged(c); if (oUser == null) return; string sName = c.S(NestTags.MW_NAME_DISPLAY); if (!Groups(c, oUser).Contains(sName)) c.Fail("No market watch " + sName); else oUser.DefaultMw = sName; });
            Add("om_get_default_mw_settings", c => { NestUser oUser = Tagged(c); if (oUser != null) c.Row(64715, oUser.DefaultMw); });
        }

        // The logged-in user, when it is the one named in the request's LOGIN_ID.
        private static NestUser Tagged(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser != null && !string.Equals(c.S(NestTags.LOGIN_ID), oUser.Id, StringComparison.OrdinalIgnoreCase))
            {
                c.Fail("User " + c.S(NestTags.LOGIN_ID) + " is not the logged in user");
                return null;
            }
            return oUser;
        }

        private static List<string> Groups(NestCtx c, NestUser oUser)
        {
            return oUser.MwGroups.Split(';').Where(g => g.Contains(":")).Select(g => g.Split(':')[0]).Concat(c.State.Seed.DefaultWatchLists.Select(w => w.Name)).ToList();
        }

        // The alert named in the request, when it belongs to the logged-in user (and is of the kind asked for).
        private static NestAlert Alert(NestCtx c, bool? bOrderAlert)
        {
            NestUser oUser = c.User();
            if (oUser == null)
                return null;
            NestAlert a = c.State.lstAlerts.FirstOrDefault(x => x.Id == c.S(OMField.MNM_ALERT_ID) && x.User == oUser.Id && (bOrderAlert == null || x.bOrderAlert == bOrderAlert));
            if (a == null)
                c.Fail("Alert " + c.S(OMField.MNM_ALERT_ID) + " not found");
            return a;
        }

        // Alert fields common to market and order alerts; the intimation modes come as (field id, login id, mode) triplets.
        private static bool Intimation(NestCtx c, NestAlert a)
        {
            List<string> lstModes = c.All(OMField.MNM_ALERT_INT_TYP);
            if (lstModes.Count == 0 || lstModes.Count % 3 != 0)
            {
                c.Fail("Invalid mode of intimation");
                return false;
            }
            a.Modes = string.Join(",", lstModes);
            a.Email = c.S(OMField.MNM_ALERT_EMAIL);
            a.Cell = c.S(OMField.MNM_ALERT_CEL);
            a.Validity = c.S(OMField.MNM_VALIDITY);
            a.Target = c.S(OMField.MNM_TRGT_ID);
            a.Operation = c.S(OMField.MNM_NEST_REQ_TYP);
            a.Source = c.S(OMField.MNM_SOURCE);
            if (lstModes.Where((s, i) => i % 3 == 2 && s == "M").Any() && a.Email == "" || lstModes.Where((s, i) => i % 3 == 2 && s == "S").Any() && a.Cell == "")
                c.Fail("E-mail or cell number missing for the mode of intimation");
            return c.lstErrors.Count == 0;
        }

        private static void SetAlert(NestCtx c, NestAlert a)
        {
            NestUser oUser = c.User();
            if (oUser == null || c.lstErrors.Count > 0)
                return;
            NestAlert n = new NestAlert { Id = a?.Id ?? c.State.Next("A"), User = oUser.Id, ExchSeg = c.S(OMField.MNM_EXCH_SEG), Token = c.S(OMField.MNM_SYM), Created = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") };
            NestScrip oScrip = c.State.Scrip(n.ExchSeg, n.Token);
            double dTarget;
            if (!Intimation(c, n))
                return;
            if (oScrip == null && c.State.Index(n.ExchSeg, n.Token) == null)
                c.Fail("No scrip " + n.Token + " in " + n.ExchSeg);
            else if (!new[] { "6", "32", "44444", "10802", "59375" }.Contains(n.Source) || (n.Source == "59375") != (oScrip == null))
                c.Fail("Invalid source " + n.Source + " for " + n.Token);
            else if (!double.TryParse(n.Target, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dTarget))
                c.Fail("Invalid target " + n.Target);
            else if (!new[] { ">", ">=", "<", "<=", "==", "!=" }.Contains(n.Operation))
                c.Fail("Invalid operation " + n.Operation);
            else
            {
                if (oScrip != null)
                    n.Token = oScrip.Token;
                c.State.lstAlerts.Remove(a);
                c.State.lstAlerts.Add(n);
                c.Row(44212, n.Id);
                c.lstAfter.Add(() => NestMarket.CheckAlerts(c.Server));
            }
        }

        private static void SetOrderAlert(NestCtx c, NestAlert a)
        {
            NestUser oUser = c.User();
            if (oUser == null || c.lstErrors.Count > 0)
                return;
            NestOrder o = Order(c, c.S(OMField.MNM_NEST_ORD_NO));
            NestAlert n = new NestAlert { Id = a?.Id ?? c.State.Next("A"), User = oUser.Id, OrdNo = c.S(OMField.MNM_NEST_ORD_NO), bOrderAlert = true, Created = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") };
            if (o == null || !Intimation(c, n))
                return;
            if (!(n.Source == "10303" && new[] { "cancelled", "complete", "rejected", "modified" }.Contains(n.Target)) && !(n.Source == "20001" && new[] { "fill", "trigger" }.Contains(n.Target)))
                c.Fail("Invalid order alert " + n.Source + " " + n.Target);
            else if (o.Pending == 0)
                c.Fail("Order " + o.OrdNo + " is already " + o.Status);
            else
            {
                n.ExchSeg = o.ExchSeg;
                n.Token = o.Token;
                c.State.lstAlerts.Remove(a);
                c.State.lstAlerts.Add(n);
                c.Row(44212, n.Id);
            }
        }

        private static void AlertInfo(NestCtx c)
        {
            NestUser oUser = c.User();
            if (oUser == null)
                return;
            foreach (NestAlert a in c.State.lstAlerts.Where(x => x.User == oUser.Id))
                c.Row((int)CGateway.CustomTags.AlertId, a.Id, (int)BaseEnums.Tags.ValueType, a.bOrderAlert ? "ORDER" : "PRICE", (int)CGateway.CustomTags.Values, a.bOrderAlert ? a.OrdNo : a.ExchSeg + "|" + a.Token,
                    (int)BaseEnums.Tags.ActiveUserProfile, a.User, (int)CGateway.CustomTags.Value, a.Target, (int)CGateway.CustomTags.TriggeredTime, a.Triggered, (int)CGateway.CustomTags.CreatedTime, a.Created,
                    (int)CGateway.CustomTags.Email, a.Email, (int)CGateway.CustomTags.Cell, a.Cell, (int)BaseEnums.Tags.Priority, "1", (int)CGateway.CustomTags.Source, a.Source, (int)CGateway.CustomTags.NotifyType, a.Modes.Split(','));
        }

        private static void Issues(NestCtx c, List<NestIssue> lstIssues, string sExchSeg)
        {
            if (c.User() == null)
                return;
            foreach (NestIssue i in lstIssues.Where(i => sExchSeg == "" || i.ExchSeg == sExchSeg))
                c.Row(49166, "Ok", 64926, i.Id, 63032, i.Name, 63017, i.ListingDate, 10116, i.OpenDate, 13041, i.CloseDate, 107, new[] { Nest.F(i.PriceLow) + "-" + Nest.F(i.PriceHigh), Nest.F(i.PriceHigh), Nest.F(i.PriceLow) },
                    55, new[] { i.Id, "EQUITY" }, 30024, i.Symbol, 10027, i.Symbol, 10303, NestMarket.Exchange(i.ExchSeg, 0), 13004, i.Id, 10046, i.Id, 10100, "EQ", 3, "", 10610, "", 40001, i.Isin, 40002, i.Tick,
                    67, Nest.F(i.PriceHigh), 54009, i.Lot, 64211, "RETAIL", 66, i.Symbol, 12019, i.Tick, 12020, 1, 30021, "", 63005, "IPO", 63030, "N", 63059, i.Isin);
        }

        private static IEnumerable<NestIpoOrder> IpoOrders(NestCtx c, NestUser oUser, string sKind, int iAccount, int iIssue, int iExchSeg, int iAppNo)
        {
            return c.State.lstIpoOrders.Where(o => o.Kind == sKind && oUser.Accounts.Contains(o.Account) && (iAccount == 0 || !c.Has(iAccount) || o.Account == c.S(iAccount))
                && (iIssue == 0 || !c.Has(iIssue) || o.IssueId == c.S(iIssue)) && (iExchSeg == 0 || !c.Has(iExchSeg) || o.ExchSeg == c.S(iExchSeg)) && (iAppNo == 0 || !c.Has(iAppNo) || o.AppNo == c.S(iAppNo) || o.OrdNo == c.S(iAppNo)));
        }

        // Checks a bid against its issue: account, quantity in lots, price in the band or at cut-off.
        private static NestIssue Bid(NestCtx c, NestUser oUser, List<NestIssue> lstIssues, string sAccount, string sIssue, string sExchSeg, long lQty, ref double dPrice, bool bCutoff)
        {
            NestIssue i = lstIssues.FirstOrDefault(x => (x.Id == sIssue || x.Isin == sIssue) && (sExchSeg == "" || x.ExchSeg == sExchSeg));
            if (!c.Mine(oUser, sAccount))
                return null;
            if (i == null)
                c.Fail("No open issue " + sIssue + " in " + sExchSeg);
            else if (lQty <= 0 || lQty % i.Lot != 0)
                c.Fail("Quantity " + lQty + " must be a multiple of the lot " + i.Lot);
            else if (!bCutoff && (dPrice < i.PriceLow || dPrice > i.PriceHigh))
                c.Fail("Price " + Nest.F(dPrice) + " outside the band " + Nest.F(i.PriceLow) + "-" + Nest.F(i.PriceHigh));
            if (bCutoff && i != null)
                dPrice = i.PriceHigh;
            return c.lstErrors.Count == 0 ? i : null;
        }

        private static NestIpoOrder Existing(NestCtx c, NestUser oUser, string sKind, string sNo)
        {
            NestIpoOrder o = c.State.lstIpoOrders.FirstOrDefault(x => x.Kind == sKind && oUser.Accounts.Contains(x.Account) && (x.AppNo == sNo || x.OrdNo == sNo));
            if (o == null)
                c.Fail(sKind + " bid " + sNo + " not found");
            else if (o.Status == "CANCELLED")
                c.Fail(sKind + " bid " + sNo + " is cancelled");
            return c.lstErrors.Count == 0 ? o : null;
        }

        private static void Ipo(NestCtx c, string sAction)
        {
            NestUser oUser = c.User();
            if (oUser == null)
                return;
            double dPrice = c.D(10852);
            bool bCutoff = c.S(63059) == "Y";
            NestIpoOrder o = sAction == "NEW" ? new NestIpoOrder { Kind = "IPO", AppNo = c.State.Next("APP"), OrdNo = c.State.Next(DateTime.Now.ToString("yyMMdd")), User = oUser.Id } : Existing(c, oUser, "IPO", c.S(64820));
            if (o == null || (sAction != "CANCEL" && Bid(c, oUser, c.State.Seed.Ipos, c.S(54001), c.S(63032), c.S(63001), c.L(54260), ref dPrice, bCutoff) == null))
                return;
            if (sAction == "CANCEL")
            {
                o.Status = "CANCELLED";
                o.History.Add(o.Status);
                c.Row(OMField.MNM_NEST_REQ_ID, o.AppNo, OMField.MNM_EXCH, NestMarket.Exchange(o.ExchSeg, 0), OMField.MNM_RP_MESSAGE, "Bid " + o.AppNo + " cancelled");
                return;
            }
            o.Account = c.S(54001);
            o.IssueId = c.S(63032);
            o.ExchSeg = c.S(63001);
            o.Qty = c.L(54260);
            o.Price = dPrice;
            o.bCutoff = bCutoff;
            o.BidRef = c.S(50110);
            o.Bank = c.S(64911);
            o.Status = sAction == "NEW" ? "PLACED" : "MODIFIED";
            o.tTime = DateTime.Now;
            o.History.Add(o.Status);
            if (sAction == "NEW")
                c.State.lstIpoOrders.Add(o);
            c.Row(49166, "Ok", 10303, sAction, 64820, o.AppNo, 20008, "EX" + o.OrdNo, 64001, o.OrdNo);
        }

        private static OMNM IpoRow(NestCtx c, NestIpoOrder o, string sStatus)
        {
            NestIssue i = c.State.Seed.Ipos.First(x => x.Id == o.IssueId || x.Isin == o.IssueId);
            return Nest.Nm(49166, "Ok", 10303, o.Side ?? "B", 64820, o.AppNo, 64821, sStatus, 63017, sStatus, 54001, o.Account, 63001, o.ExchSeg, 63032, o.IssueId, 63059, i.Name, 10100, o.Qty, 64025, o.Qty,
                64013, o.Price, 10306, o.Price, 64001, o.OrdNo, 20008, "EX" + o.OrdNo, 50110, o.BidRef, 64911, o.Bank, 64927, o.tTime, 31003, o.User, 13034, "IPO", 40001, i.Isin, 54103, o.bCutoff ? "Y" : "N");
        }

        private void Ofs(NestCtx c, string sAction)
        {
            NestUser oUser = c.User();
            if (oUser == null)
                return;
            double dPrice = c.D(NestTags.PRICE);
            bool bCutoff = c.S(NestTags.ORDER_TYPE) == "MKT";
            NestIpoOrder o = sAction == "NEW" ? new NestIpoOrder { Kind = "OFS", AppNo = c.State.Next("OFS"), OrdNo = c.State.Next(DateTime.Now.ToString("yyMMdd")), User = oUser.Id } : Existing(c, oUser, "OFS", c.S(NestTags.NEST_ORDER_NUMBER));
            if (o == null || (sAction != "CANCEL" && Bid(c, oUser, c.State.Seed.Ofs, c.S(NestTags.ACCOUNT_ID), c.S(NestTags.ISIN_NO), c.S(NestTags.EXCH_SEG), c.L(NestTags.QUANTITY), ref dPrice, bCutoff) == null))
                return;
            if (sAction != "CANCEL")
            {
                o.Account = c.S(NestTags.ACCOUNT_ID);
                o.IssueId = c.S(NestTags.ISIN_NO);
                o.ExchSeg = c.S(NestTags.EXCH_SEG);
                o.Side = c.S(NestTags.TRANS_TYPE);
                o.Qty = c.L(NestTags.QUANTITY);
                o.Price = dPrice;
                o.bCutoff = bCutoff;
                o.tTime = DateTime.Now;
            }
            o.Status = sAction == "NEW" ? "PLACED" : sAction == "MODIFY" ? "MODIFIED" : "CANCELLED";
            o.History.Add(o.Status);
            if (sAction == "NEW")
                c.State.lstIpoOrders.Add(o);
            c.Row(10303, "EX" + o.OrdNo, 64001, o.OrdNo, 64820, o.AppNo);
        }

        private static OMNM OfsRow(NestCtx c, NestIpoOrder o, string sStatus)
        {
            NestIssue i = c.State.Seed.Ofs.First(x => x.Id == o.IssueId || x.Isin == o.IssueId);
            return Nest.Nm(FIELDS.ACCOUNT, o.User, 64056, c.State.dctUsers[o.User].Broker, 54001, o.Account, 64001, o.OrdNo, 64820, o.AppNo, 12003, o.Side, 12004, o.Qty, 10306, o.Price, 63001, o.ExchSeg,
                10100, i.Symbol, 64027, i.Symbol, 20001, sStatus, 20008, sStatus, 10303, "EX" + o.OrdNo, 64013, o.Price, 49238, o.bCutoff ? "MKT" : "L", 63058, NestMarket.Exchange(o.ExchSeg, 0), 3, i.Isin,
                FIELDS.DISPLAY_32_BIT, i.Name, 12008, Nest.F(o.Qty * o.Price), 64170, o.OrdNo);
        }

        // An equity SIP: a delivery order of a quantity or an amount, every period, for a number of periods.
        private static void AddSip(NestCtx c)
        {
            NestUser oUser = Self(c);
            if (oUser == null || !c.Mine(oUser, c.S(54001)))
                return;
            NestScrip oScrip = c.State.Scrip(c.S(63001), c.Has(10100) ? c.S(10100) : c.S(63100));
            long lPeriods = c.L(63415);
            double dValue = c.D(53063);
            if (oScrip == null)
                c.Fail("Scrip " + c.S(10100) + " not found in " + c.S(63001));
            else if (!new[] { "DAILY", "WEEKLY", "MONTHLY", "QUARTERLY" }.Contains(c.S(10012).ToUpperInvariant()))
                c.Fail("Invalid frequency " + c.S(10012));
            else if (dValue <= 0 || lPeriods <= 0)
                c.Fail("SIP needs a value and a number of periods");
            else
            {
                long lQty = c.S(54152).ToUpperInvariant().StartsWith("A") ? (long)Math.Floor(dValue / oScrip.Ltp) : (long)dValue;
                if (lQty <= 0)
                {
                    c.Fail("Amount " + Nest.F(dValue) + " buys no share of " + oScrip.Symbol + " at " + Nest.F(oScrip.Ltp));
                    return;
                }
                NestSip s = new NestSip { SeqNo = c.State.Next("SIP"), User = oUser.Id, Account = c.S(54001), ExchSeg = oScrip.ExchSeg, Token = oScrip.Token, Symbol = oScrip.Symbol, Side = c.Has(12003) ? c.S(12003) : "B",
                    Product = c.Has(64030) ? c.S(64030) : "CNC", Frequency = c.S(10012).ToUpperInvariant(), Status = "ACTIVE", StartDate = c.S(49165), Qty = lQty, Periods = lPeriods, Price = oScrip.Ltp };
                c.State.lstSips.Add(s);
                c.Row(20008, s.SeqNo);
            }
        }
    }
}

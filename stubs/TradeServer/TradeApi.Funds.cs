// Stands in for the broker's trading server: funds, DP holdings, TPIN OTP, spread and exercise orders, and alerts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class TradeApi
    {
        private void AddFunds()
        {
            Add(Auth.Session, c => st.Seed["paymentTypes"].Any(p => (string)p == Str(c.Req, "PaymentType")) ? Ok() : No("Payment type " + Str(c.Req, "PaymentType") + " is not available"), "ValidatePaymentType/get");
            Add(Auth.Session, c => Str(c.Req, "BankAccountNumber") != c.U.Bank ? new JArray(No("Bank account not registered"))
                : new JArray(Ok(new JObject { ["amountOutstanding"] = Money(c.U.BankBalance - c.U.Lien), ["merRefNo"] = st.NextId("M"), ["bankAccountNo"] = c.U.Bank })), "FundBalance/get");
            Add(Auth.Session, c => Move(c, "FT"), "FundTransfer/get");
            Add(Auth.Session, c => Move(c, "FW"), "FundWithdraw/get");
            Add(Auth.Session, c => Move(c, "LN"), "FundLien/get");
            Add(Auth.Session, c => Move(c, "UL"), "FundUnlien/get");
            Add(Auth.Session, c => Segment(c, out string seg) ? Ok(new JObject { ["maxpayoutamount"] = Money(MaxPayout(c.U, seg)) }) : No("Invalid segment"), "user/Payout/maxamount");
            Add(Auth.Session, InterSegment, "fundAllocation/SegmentWiseFundTransfer");
            Add(Auth.Session, c => Segment(c, out string seg) ? Ok(new JObject { ["amount"] = Money(Math.Max(0, st.Available(c.U, seg))), ["held"] = Money(c.U.Holds.Values.Where(h => h.Key == seg).Sum(h => h.Value)) }) : No("Invalid segment"), "fundAllocation/amount/get");
            Add(Auth.Session, HoldFunds, "fundAllocation/addormodify");
            Add(Auth.Session, c => Rows(c.U.Holds.Select(h => new JObject { ["id"] = h.Key, ["segment"] = h.Value.Key, ["amount"] = Money(h.Value.Value) })), "fundAllocation/list");
            Add(Auth.Session, c => c.U.Holds.Remove(Str(c.Req, "id")) ? Ok(new JObject { ["Result"] = "Fund hold deleted" }) : No("Fund hold not found"), "fundAllocation/delete");
            Add(Auth.Session, DpHoldings, "DPHoldings/get");
            Add(Auth.Session, c => DpMove(c, true), "DPHoldings/block");
            Add(Auth.Session, c => DpMove(c, false), "DPHoldings/release");
            Add(Auth.Session, TpinOtp, "otp/get");
            Add(Auth.Session, TpinValidate, "otp/validate");

            Add(Auth.Session, PlaceSpread, "user/spread/place");
            Add(Auth.Session, c => Rows(st.Orders.Where(o => o.Uid == c.U.Uid && o.Spread != null).GroupBy(o => o.Spread).Select(g => SpreadRow(g.ToList())).Reverse()), "user/spread/orders");
            Add(Auth.Session, c => Rows(Spread(c).SelectMany((o, i) => o.History.Select(h => new JObject
            {
                ["orderStatus"] = h["Status"], ["exchOrderUpdateTime"] = h["ExchTimeStamp"], ["avgPrice" + Leg(i)] = h["avgPrice"], ["filledShares" + Leg(i)] = h["filledShares"]
            }))), "user/spread/orderhistory");
            Add(Auth.Session, ModifySpread, "user/spread/modify");
            Add(Auth.Session, c => Spread(c).Where(o => o.Live).ToList() is List<Order> live && live.Count > 0
                ? Ok(new JObject { ["Result"] = live.Select(o => { st.Cancel(o); return o.Spread; }).ToList()[0] }) : No("Spread order not open"), "user/spread/cancel");

            Add(Auth.Session, PlaceExercise, "PlaceDelExOrder");
            Add(Auth.Session, c => Exercise(c, (e, qty) => { e["Qty"] = qty.ToString(); e["Status"] = "modified"; }), "ModifyDelExOrder");
            Add(Auth.Session, c => Exercise(c, (e, qty) => e["Status"] = "cancelled"), "CancelDelExOrder");
            Add(Auth.Session, c => Rows(c.U.FundTxns.Where(e => (string)e["kind"] == "exercise").Select(e => new JObject(e))), "DelOrExBook");

            Add(Auth.Session, c => Alert(c, false), "SecTradeAlert");
            Add(Auth.Session, c => Alert(c, true), "PresonalTradeAlert");
            Add(Auth.Session, c => ChangeAlert(c, false), "ModifySecAlert");
            Add(Auth.Session, c => ChangeAlert(c, true), "ModifyPersonalAlrt");
            Add(Auth.Session, CancelAlert, "CancelAlert");
            Add(Auth.Session, c => Rows(st.Orders.Where(o => o.Uid == c.U.Uid && o.Live && Matches(o.S.Exch, Str(c.Req, "Exchange"))).Select(o => new JObject
            {
                ["Status"] = o.Status, ["Trsym"] = o.S.Tsym, ["Exchange"] = o.S.Exch, ["ExchSeg"] = o.S.Seg, ["Symbol"] = o.S.Token, ["Nstordno"] = o.Id
            })), "Openorders");
            Add(Auth.Session, c => Rows(c.U.Alerts.Where(a => (string)a["Status"] != "cancelled").Select(a => new JObject(a))), "AlertHistory");
            Add(Auth.Session, c => Ok(new JObject
            {
                ["ScripList"] = new JArray(st.Scrips.Where(s => Matches(s.Exch, Str(c.Req, "Exchange")) && Str(c.Req, "SearchFor", "Symbol") is string t && t.Length > 0
                    && (s.Tsym.StartsWith(t, StringComparison.OrdinalIgnoreCase) || s.Symbol.StartsWith(t, StringComparison.OrdinalIgnoreCase)))
                    .Select(s => new JObject { ["DecPrec"] = s.Decimals, ["Token"] = s.Token, ["TradSymbol"] = s.Tsym }))
            }), "ScripsearchAlerts");
            st.Ticked += PriceAlerts;
            st.OrderChanged += OrderAlerts;
        }

        private static string Money(double value)
        {
            return value.ToString("F2", CultureInfo.InvariantCulture);
        }

        private bool Segment(Call c, out string segment)
        {
            string given = Str(c.Req, "segment", "Segment");
            segment = given.Length == 0 && Str(c.Req, "product") == "MTF" ? "CASH" : given;
            return st.Seed["limitSegments"][segment] != null;
        }

        /// <summary>
        /// What may be paid out: cash actually brought in, less what open orders and positions use.
        /// </summary>
        private double MaxPayout(User u, string segment)
        {
            double cash = u.Funds[segment] + Store.Get(u.Payin, segment) - Store.Get(u.Payout, segment) + Store.Get(u.Allocated, segment) - u.Holds.Values.Where(h => h.Key == segment).Sum(h => h.Value);
            return Math.Round(Math.Max(0, Math.Min(cash, st.Available(u, segment))), 2);
        }

        /// <summary>
        /// Pay-in from the bank (FT), withdrawal (FW), marking bank funds as lien (LN) and undoing it
        /// (UL); each answers as one row with the references of the transfer.
        /// </summary>
        private JToken Move(Call c, string kind)
        {
            User u = c.U;
            double amount = Num(c.Req, "TransactionAmount");
            if (!Segment(c, out string seg) || Str(c.Req, "BankAccountNumber") != u.Bank || amount <= 0)
            {
                return new JArray(No(amount <= 0 ? "Amount should be greater than zero" : "Invalid segment or bank account"));
            }
            string error = kind == "FT" && amount > u.BankBalance - u.Lien ? "Insufficient bank balance"
                : kind == "FW" && amount > MaxPayout(u, seg) ? "Amount exceeds the withdrawable amount " + Money(MaxPayout(u, seg))
                : kind == "LN" && amount > u.BankBalance - u.Lien ? "Insufficient bank balance for lien"
                : kind == "UL" && (amount > Store.Get(u.Payout, seg + ":lien") || amount > MaxPayout(u, seg)) ? "Amount exceeds the lien that can be released"
                : null;
            if (error != null)
            {
                return new JArray(No(error));
            }
            switch (kind)
            {
                case "FT":
                    u.BankBalance -= amount;
                    u.Payin[seg] = Store.Get(u.Payin, seg) + amount;
                    break;
                case "FW":
                    u.BankBalance += amount;
                    u.Payout[seg] = Store.Get(u.Payout, seg) + amount;
                    break;
                case "LN":
                    u.Lien += amount;
                    u.Payin[seg] = Store.Get(u.Payin, seg) + amount;
                    u.Payout[seg + ":lien"] = Store.Get(u.Payout, seg + ":lien") + amount;
                    break;
                default:
                    u.Lien -= amount;
                    u.Payin[seg] = Store.Get(u.Payin, seg) - amount;
                    u.Payout[seg + ":lien"] = Store.Get(u.Payout, seg + ":lien") - amount;
                    break;
            }
            JObject txn = new JObject
            {
                ["kind"] = kind, ["segment"] = seg, ["txnAmt"] = Money(amount), ["merRefNo"] = st.NextId("M"), ["bankRefNo"] = st.NextId("B"),
                ["comments"] = kind + " of " + Money(amount) + " for " + seg + " done", ["time"] = DateTime.Now
            };
            u.FundTxns.Add(txn);
            u.Note((string)txn["comments"]);
            return new JArray(Ok(new JObject(txn)));
        }

        private JToken InterSegment(Call c)
        {
            User u = c.U;
            string from = Str(c.Req, "SegmentFrom"), to = Str(c.Req, "SegmentTo");
            double amount = Num(c.Req, "Amount");
            JObject reply = new JObject { ["Stat"] = "Not_Ok" };
            if (st.Seed["limitSegments"][from] == null || st.Seed["limitSegments"][to] == null || from == to || amount <= 0)
            {
                reply["Status"] = "Invalid segments or amount";
            }
            else if (amount > MaxPayout(u, from))
            {
                reply["Status"] = "Amount exceeds the transferable amount " + Money(MaxPayout(u, from));
            }
            else
            {
                u.Allocated[from] = Store.Get(u.Allocated, from) - amount;
                u.Allocated[to] = Store.Get(u.Allocated, to) + amount;
                reply["Stat"] = "Ok";
                reply["Status"] = Money(amount) + " transferred from " + from + " to " + to;
                u.Note((string)reply["Status"]);
            }
            return reply;
        }

        private JToken HoldFunds(Call c)
        {
            double amount = Num(c.Req, "amount", "Amount");
            string id = Str(c.Req, "id");
            KeyValuePair<string, double> old;
            bool existing = c.U.Holds.TryGetValue(id, out old);
            if (!Segment(c, out string seg) || amount <= 0)
            {
                return No("Invalid segment or amount");
            }
            if (amount - (existing && old.Key == seg ? old.Value : 0) > st.Available(c.U, seg))
            {
                return No("Amount exceeds the available funds " + Money(st.Available(c.U, seg)));
            }
            id = existing ? id : st.NextId("H");
            c.U.Holds[id] = new KeyValuePair<string, double>(seg, amount);
            return Ok(new JObject { ["id"] = id, ["Result"] = "Fund hold saved" });
        }

        private JToken DpHoldings(Call c)
        {
            if (Str(c.Req, "dpId") != c.U.Dp || c.U.Holdings.Count == 0)
            {
                return new JArray(No(Str(c.Req, "dpId") != c.U.Dp ? "Invalid DP id" : "No data"));
            }
            return new JArray(c.U.Holdings.Select(h => new JObject
            {
                ["symbolName"] = h.Scrips.First().Symbol, ["isin"] = h.Isin, ["merRefNo"] = st.NextId("D"), ["secondsSinceBoe"] = ((long)(DateTime.UtcNow - new DateTime(1980, 1, 1)).TotalSeconds).ToString(),
                ["usecs"] = "0", ["holdingsFreeQty"] = (h.Qty - h.Used - h.Blocked).ToString(),
                ["segQty"] = new JArray(h.BlockedBySegment.Where(b => b.Value > 0).Select(b => new JObject { ["segment"] = b.Key, ["holdingsBlockQty"] = b.Value.ToString() }))
            }));
        }

        /// <summary>
        /// Blocks free DP quantity for a segment as margin, or releases what that segment holds.
        /// </summary>
        private JToken DpMove(Call c, bool block)
        {
            Holding h = c.U.Holdings.FirstOrDefault(x => x.Isin == Str(c.Req, "isin"));
            string seg = Str(c.Req, "product") == "MTF" ? "MTF" : Str(c.Req, "segment").ToUpperInvariant();
            int qty = (int)Num(c.Req, block ? "blockQty" : "freeQty");
            if (Str(c.Req, "dpId") != c.U.Dp || h == null && Str(c.Req, "isin").Length > 0)
            {
                return No("Invalid DP id or ISIN");
            }
            h = h ?? c.U.Holdings.FirstOrDefault(x => block ? x.Qty - x.Used - x.Blocked >= qty : Store.Get(x.BlockedBySegment.ToDictionary(b => b.Key, b => (double)b.Value), seg) >= qty);
            int held = h == null ? 0 : h.BlockedBySegment.TryGetValue(seg, out int b) ? b : 0;
            if (h == null || qty <= 0 || (block ? qty > h.Qty - h.Used - h.Blocked : qty > held))
            {
                return No(block ? "Quantity exceeds the free quantity" : "Quantity exceeds the blocked quantity");
            }
            h.BlockedBySegment[seg] = held + (block ? qty : -qty);
            h.Blocked += block ? qty : -qty;
            c.U.Note((block ? "Blocked " : "Released ") + qty + " of " + h.Isin + " for " + seg);
            return Ok(new JObject { ["text"] = "SUCCESS", ["Result"] = "SUCCESS" });
        }

        private JToken TpinOtp(Call c)
        {
            string type = Str(c.Req, "type");
            if (type == "resend" && (c.U.TpinOtp == null || DateTime.UtcNow > c.U.TpinOtpUntil))
            {
                return No("No OTP to resend, please generate a new one");
            }
            if (type != "resend")
            {
                c.U.TpinOtp = Random(6);
                c.U.TpinOtpUntil = DateTime.UtcNow.AddSeconds((double)st.Seed["otpSeconds"]);
            }
            st.Mail(c.U, "TPIN OTP", "Your OTP is " + c.U.TpinOtp);
            return Ok(new JObject { ["Result"] = "OTP sent to your registered mobile number and email id" });
        }

        private JToken TpinValidate(Call c)
        {
            if (c.U.TpinOtp == null || DateTime.UtcNow > c.U.TpinOtpUntil)
            {
                return No("OTP expired, please generate a new one");
            }
            if (Str(c.Req, "otp") != c.U.TpinOtp)
            {
                return No("Invalid OTP");
            }
            c.U.TpinOtp = null;
            return Ok(new JObject { ["Result"] = "OTP verified" });
        }

        private static string Leg(int index)
        {
            return index == 0 ? "" : "Leg" + (index + 1);
        }

        private List<Order> Spread(Call c)
        {
            string id = Str(c.Req, "nestOrderNumber");
            return st.Orders.Where(o => o.Uid == c.U.Uid && o.Spread == id).ToList();
        }

        /// <summary>
        /// A spread (SP, 2L) has two legs, 3L and 4L three and four; each leg (TokenNo, Transtype,
        /// Price with the suffix Leg2..Leg4) is its own order, all placed together.
        /// </summary>
        private JToken PlaceSpread(Call c)
        {
            string type = Str(c.Req, "priceType");
            int count = type == "3L" ? 3 : type == "4L" ? 4 : 2;
            string id = st.NextId("S");
            string exch = Str(c.Req, "exch", "Exchange");
            List<Order> legs = Enumerable.Range(0, count).Select(i => new Order
            {
                Uid = c.U.Uid, Account = c.S.Account, S = st.Find(exch, Str(c.Req, "TokenNo" + Leg(i))), Product = Str(c.Req, "product"), Side = Side(Str(c.Req, "Transtype" + Leg(i))),
                PriceType = Num(c.Req, "Price" + Leg(i)) > 0 ? "L" : "MKT", Validity = Str(c.Req, "orderDuration") == "IOC" ? "IOC" : "DAY", Qty = (int)Num(c.Req, "Qty"),
                Price = Num(c.Req, "Price" + Leg(i)), Spread = id, SpreadType = type
            }).ToList();
            if (type != "SP" && type != "2L" && type != "3L" && type != "4L")
            {
                return No("Invalid spread order type");
            }
            string error = legs.Select(o => o.S != null && !o.S.Derivative ? "Spread legs must be derivative contracts" : Check(c.U, o)).FirstOrDefault(e => e != null)
                ?? (legs.Select(o => o.S).Distinct().Count() != count ? "Spread legs must be different contracts" : null);
            if (error != null)
            {
                return No(error);
            }
            foreach (Order o in legs)
            {
                st.Submit(o);
            }
            return Ok(new JObject { ["nestOrderNumber"] = id, ["Result"] = id });
        }

        private JObject SpreadRow(List<Order> legs)
        {
            Order first = legs[0];
            string status = legs.All(o => o.Status == "complete") ? "complete" : legs.Any(o => o.Live) ? "open" : legs.Any(o => o.Status == "rejected") ? "rejected" : "cancelled";
            JObject row = new JObject
            {
                ["nestOrderNumber"] = first.Spread, ["nestOrderReqid"] = first.RequestId, ["accountId"] = first.Account, ["user"] = first.Uid, ["exchSeg"] = first.S.Seg,
                ["priceType"] = first.SpreadType ?? (legs.Count == 2 ? "2L" : legs.Count + "L"), ["orderDuration"] = first.Validity, ["product"] = first.Product, ["status"] = status,
                ["secondsSinceBoe"] = ((long)(first.Placed - new DateTime(1980, 1, 1)).TotalSeconds).ToString(), ["orderGenerationType"] = "--", ["customerFirm"] = "C",
                ["symbol"] = first.S.Token, ["text"] = legs.Select(o => o.RejReason).FirstOrDefault(r => r != "--") ?? "-", ["orderSource"] = first.Source,
                ["exchOrderUpdateTime"] = legs.Max(o => o.Updated).ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                ["confirmedDate"] = first.Placed.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture), ["orderInitialStatus"] = "open", ["exchangeSymbol"] = first.S.Symbol
            };
            for (int i = 0; i < legs.Count; i++)
            {
                Order o = legs[i];
                string n = Leg(i);
                row["filledShares" + n] = o.Filled.ToString();
                row["unfilledSize" + n] = o.Pending.ToString();
                row["tradingSymbol" + n] = o.S.Tsym;
                row[i == 0 ? "exchOrdId" : "exchOrderId" + n] = o.ExchOrdId;
                row["avgPrice" + n] = o.S.P(o.AvgPrice);
                row["priceToFill" + n] = o.S.P(o.Price);
                row["transactionType" + n] = o.Side;
                row["expiryDate" + (i == 0 ? "Leg1" : n)] = o.S.ExpiryText;
                row["quanToFill" + n] = o.Qty.ToString();
                row["companyName" + (i + 1)] = o.S.Name;
                row["symbolName" + (i + 1)] = o.S.Symbol;
            }
            return row;
        }

        private JToken ModifySpread(Call c)
        {
            List<Order> legs = Spread(c);
            int qty = (int)Num(c.Req, "Qty");
            if (legs.Count == 0 || !legs.All(o => o.Live))
            {
                return No("Spread order is not open");
            }
            for (int i = 0; i < legs.Count; i++)
            {
                Order o = legs[i];
                Order changed = new Order { Uid = o.Uid, S = o.S, Product = o.Product, Side = o.Side, Validity = o.Validity, Qty = qty, Price = Num(c.Req, "Price" + Leg(i)) };
                changed.PriceType = changed.Price > 0 ? "L" : "MKT";
                string error = qty < o.Filled ? "Quantity cannot be less than the filled quantity" : Check(c.U, changed);
                if (error != null)
                {
                    return No(error);
                }
            }
            for (int i = 0; i < legs.Count; i++)
            {
                legs[i].Qty = qty;
                legs[i].Price = Num(c.Req, "Price" + Leg(i));
                legs[i].PriceType = legs[i].Price > 0 ? "L" : "MKT";
                st.Changed(legs[i], "open");
                st.Match(legs[i]);
            }
            return Ok(new JObject { ["Result"] = legs[0].Spread });
        }

        /// <summary>
        /// Exercise (options) or delivery (futures) intent on an open long position.
        /// </summary>
        private JToken PlaceExercise(Call c)
        {
            Scrip s = st.Find(Str(c.Req, "Exchange", "exch"), Str(c.Req, "Token", "Tsym", "TokenNo"));
            int qty = (int)Num(c.Req, "Qty", "qty");
            string product = Str(c.Req, "Pcode", "product");
            Position p = st.Positions.FirstOrDefault(x => x.Uid == c.U.Uid && x.S == s && (product.Length == 0 || x.Product == product));
            int pending = c.U.FundTxns.Where(e => (string)e["kind"] == "exercise" && (string)e["Token"] == s?.Token && (string)e["Status"] != "cancelled").Sum(e => (int)e["Qty"]);
            if (s == null || !s.Derivative)
            {
                return No("Exercise or delivery is allowed only on derivative contracts");
            }
            if (p == null || qty <= 0 || qty % s.Lot != 0 || qty > p.Net - pending)
            {
                return No("Quantity should be a multiple of " + s.Lot + " within the open long position");
            }
            JObject e = new JObject
            {
                ["kind"] = "exercise", ["ExOrdNo"] = st.NextId("E"), ["Type"] = s.Opt == "XX" ? "DELIVERY" : "EXERCISE", ["Exchange"] = s.Exch, ["ExchSeg"] = s.Seg,
                ["Token"] = s.Token, ["Tsym"] = s.Tsym, ["Qty"] = qty, ["Pcode"] = p.Product, ["Status"] = "open", ["Time"] = Now("dd/MM/yyyy HH:mm:ss")
            };
            c.U.FundTxns.Add(e);
            return Ok(new JObject { ["Result"] = (string)e["ExOrdNo"], ["ExOrdNo"] = e["ExOrdNo"] });
        }

        private JToken Exercise(Call c, Action<JObject, int> change)
        {
            JObject e = c.U.FundTxns.FirstOrDefault(x => (string)x["kind"] == "exercise" && (string)x["ExOrdNo"] == Str(c.Req, "ExOrdNo", "NestOrd"));
            if (e == null || (string)e["Status"] == "cancelled")
            {
                return No("Exercise order not found or already cancelled");
            }
            int qty = (int)Num(c.Req, "Qty", "qty");
            Scrip s = st.Find((string)e["Exchange"], (string)e["Token"]);
            Position p = st.Positions.FirstOrDefault(x => x.Uid == c.U.Uid && x.S == s && x.Product == (string)e["Pcode"]);
            if (c.Req["Qty"] != null && (qty <= 0 || qty % s.Lot != 0 || p == null || qty > p.Net))
            {
                return No("Quantity should be a multiple of " + s.Lot + " within the open long position");
            }
            change(e, qty);
            e["Time"] = Now("dd/MM/yyyy HH:mm:ss");
            return Ok(new JObject { ["Result"] = (string)e["ExOrdNo"] });
        }

        private JObject FindAlert(Call c, string id)
        {
            return c.U.Alerts.FirstOrDefault(a => (string)a["ATMNumbr"] == id);
        }

        /// <summary>
        /// A price alert on a scrip or index (Source, Value, Direction "l=" or "g="), or an order
        /// alert (Comment holds the order number, Target the status awaited).
        /// </summary>
        private JToken Alert(Call c, bool order)
        {
            JObject r = c.Req;
            JObject a = new JObject { ["ATMNumbr"] = st.NextId("A"), ["Senton"] = Str(r, "SendOn", "Senton"), ["Status"] = "open", ["Comment"] = "NA", ["Nordno"] = "NA" };
            if (((string)a["Senton"]).Length == 0)
            {
                return No("Please choose email or SMS");
            }
            if (order)
            {
                Order o = MyOrder(c, Str(r, "Comment"));
                if (o == null || !o.Live || !StockAlertTargets.Contains(Str(r, "Target")))
                {
                    return No(o == null || !o.Live ? "Open order not found" : "Invalid alert condition");
                }
                a.Merge(new JObject { ["Source"] = "ORDER", ["Operation"] = "=", ["Exchange"] = o.S.Exch, ["ExchSeg"] = o.S.Seg, ["Symbol"] = o.S.Token, ["Tsym"] = o.S.Tsym, ["Target"] = Str(r, "Target"), ["Field"] = "Order Status", ["Comment"] = o.Id, ["Nordno"] = o.Id });
            }
            else
            {
                string source = Str(r, "Source");
                MarketIndex index = source == "indxalrt" ? st.FindIndex(Str(r, "Symbol")) : null;
                Scrip s = index == null ? st.Find(Str(r, "Exchange"), Str(r, "Symbol")) : null;
                if ((index == null && s == null) || (index == null && !AlertFields.ContainsKey(source)) || Num(r, "Value") <= 0 || (Str(r, "Direction") != "l=" && Str(r, "Direction") != "g="))
                {
                    return No("Invalid scrip, condition or value");
                }
                a.Merge(new JObject
                {
                    ["Source"] = source, ["Operation"] = Str(r, "Direction") == "l=" ? "<=" : ">=", ["Exchange"] = index != null ? Exchange(index.Seg) : s.Exch, ["ExchSeg"] = index != null ? index.Seg : s.Seg,
                    ["Symbol"] = index != null ? index.Name : s.Token, ["Tsym"] = index != null ? index.Name : s.Tsym, ["Target"] = Str(r, "Value"), ["Field"] = index != null ? "Index Value" : AlertFields[source]
                });
            }
            c.U.Alerts.Add(a);
            return Ok(new JObject { ["Result"] = a["ATMNumbr"] });
        }

        private JToken CancelAlert(Call c)
        {
            JObject a = FindAlert(c, Str(c.Req, "AlertId", "ATMNumbr"));
            if (a == null || (string)a["Status"] != "open")
            {
                return No("Open alert not found");
            }
            a["Status"] = "cancelled";
            return Ok(new JObject { ["Result"] = "Alert cancelled" });
        }

        private JToken ChangeAlert(Call c, bool order)
        {
            JObject a = FindAlert(c, Str(c.Req, "ATMNumbr"));
            string target = Str(c.Req, "Target"), operation = order ? "=" : Str(c.Req, "Operation");
            if (a == null || (string)a["Status"] != "open")
            {
                return No("Open alert not found");
            }
            if (order ? !StockAlertTargets.Contains(target) : (operation != "l=" && operation != "g=") || Num(c.Req, "Target") <= 0)
            {
                return No("Invalid alert condition or value");
            }
            a["Target"] = target;
            a["Operation"] = order ? operation : operation == "l=" ? "<=" : ">=";
            a["Senton"] = Str(c.Req, "Senton");
            return Ok(new JObject { ["Result"] = "Alert modified successfully" });
        }

        private static readonly string[] StockAlertTargets = { "cancelled", "modified", "complete" };

        private static readonly Dictionary<string, string> AlertFields = new Dictionary<string, string>
        {
            ["SLTP"] = "Last Traded Price", ["TTVOLFD"] = "Total Traded Volume", ["TTVALFD"] = "Total Traded Value", ["SVWAP"] = "VWAP"
        };

        private void PriceAlerts()
        {
            lock (st.Sync)
            {
                foreach (User u in st.Users.Values)
                {
                    foreach (JObject a in u.Alerts.Where(x => (string)x["Status"] == "open" && (string)x["Source"] != "ORDER"))
                    {
                        Scrip s = st.Find((string)a["ExchSeg"], (string)a["Symbol"]);
                        MarketIndex index = st.FindIndex((string)a["Symbol"]);
                        string source = (string)a["Source"];
                        double value = s == null ? index.Value : source == "TTVOLFD" ? s.Volume : source == "TTVALFD" ? s.Turnover / 100.0 : source == "SVWAP" ? s.Vwap : s.Ltp;
                        double target = double.Parse((string)a["Target"], CultureInfo.InvariantCulture);
                        if ((string)a["Operation"] == "<=" ? value <= target : value >= target)
                        {
                            Trigger(u, a, a["Field"] + " of " + a["Tsym"] + " reached " + value.ToString("F2", CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }

        private void OrderAlerts(Order o)
        {
            User u = st.Users[o.Uid];
            foreach (JObject a in u.Alerts.Where(x => (string)x["Status"] == "open" && (string)x["Nordno"] == o.Id).ToList())
            {
                string target = (string)a["Target"];
                if (target == o.Status || (target == "cancelled" && o.Status.StartsWith("cancelled")) || (target == "modified" && o.ModifiedBy != "--" && o.Live))
                {
                    Trigger(u, a, "Order " + o.Id + " of " + o.S.Tsym + " is " + o.Status);
                }
            }
        }

        private void Trigger(User u, JObject a, string text)
        {
            a["Status"] = "triggered";
            a["Message"] = text;
            a["TriggeredOn"] = Now("dd/MM/yyyy HH:mm:ss");
            st.Mail(u, "Alert " + a["ATMNumbr"] + " (" + a["Senton"] + ")", text);
        }
    }
}

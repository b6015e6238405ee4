// Stand-in for the trading server that CSNest talks to: quotes, depth, indices, scrip master and the other market data requests.
using System;
using System.Collections.Generic;
using System.Linq;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using com.prideren.omne.matching;

namespace OmneServer
{
    public static class NestMarket
    {
        public static readonly int[] aiBuyPrice = Enumerable.Range(55000, 20).ToArray(), aiSellPrice = Enumerable.Range(55250, 20).ToArray(),
            aiBuySize = Enumerable.Range(55500, 20).ToArray(), aiSellSize = Enumerable.Range(55750, 20).ToArray(),
            aiBuyOrders = Enumerable.Range(56000, 20).ToArray(), aiSellOrders = Enumerable.Range(56250, 20).ToArray();

        public static string Exchange(string sExchSeg, int iPart)
        {
            Dictionary<string, string[]> dctSegs = new Dictionary<string, string[]> { { "nse_cm", new[] { "NSE", "CASH" } }, { "bse_cm", new[] { "BSE", "CASH" } }, { "nse_fo", new[] { "NSE", "FO" } }, { "nse_ipo", new[] { "NSE", "IPO" } }, { "bse_ipo", new[] { "BSE", "IPO" } } };
            string[] asParts;
            return dctSegs.TryGetValue(sExchSeg, out asParts) ? asParts[iPart] : sExchSeg.ToUpperInvariant();
        }

        private static int Spread(NestScrip oScrip, int iLevel, int iMod)
        {
            return 1 + Math.Abs((oScrip.Token + ":" + iLevel + ":" + oScrip.Volume).Aggregate(17, (h, ch) => h * 31 + ch)) % iMod;
        }

        // The quote of a scrip as the broadcast pushes it and mrv_master returns it; prices in paise, 20 levels of depth around the last price.
        public static OMNM Quote(NestScrip oScrip)
        {
            long lLtp = Nest.P(oScrip.Ltp), lBandLow = Nest.P(Math.Round(oScrip.PrevClose * 0.8, 1)), lBandHigh = Nest.P(Math.Round(oScrip.PrevClose * 1.2, 1));
            OMNM oMsg = Nest.Nm(63001, oScrip.ExchSeg, 10100, oScrip.Token, 63080, oScrip.Symbol, 379, oScrip.InstType, 61636, Nest.F(Math.Round(oScrip.Turnover / 100000, 2)),
                19, Nest.P(oScrip.Open), 12, Nest.P(oScrip.High), 13, Nest.P(oScrip.Low), 59351, Nest.P(oScrip.PrevClose), 6, lLtp, 49134, Nest.P(oScrip.PrevClose),
                63022, lBandLow, 63023, lBandHigh, 10802, oScrip.Volume == 0 ? lLtp : Nest.P(oScrip.Turnover / oScrip.Volume), 32, oScrip.Volume, 64, (long)oScrip.OpenInterest, 178, oScrip.LastQty,
                59450, Nest.P(oScrip.YearHigh), 59451, Nest.P(oScrip.YearLow), 62557, lBandLow, 62558, lBandHigh);
            long lBidQty = 0, lAskQty = 0;
            for (int i = 0; i < 20; i++)
            {
                long lBuySize = oScrip.Lot * 10L * Spread(oScrip, i, 50), lSellSize = oScrip.Lot * 10L * Spread(oScrip, i + 20, 50);
                lBidQty += lBuySize;
                lAskQty += lSellSize;
                Nest.Add(oMsg, aiBuyPrice[i], lLtp - (i + 1) * oScrip.Tick, aiSellPrice[i], lLtp + (i + 1) * oScrip.Tick, aiBuySize[i], lBuySize, aiSellSize[i], lSellSize,
                    aiBuyOrders[i], Spread(oScrip, i + 40, 9), aiSellOrders[i], Spread(oScrip, i + 60, 9));
            }
            Nest.Add(oMsg, 54283, lBidQty, 54285, lAskQty);
            return oMsg;
        }

        // mrv_master adds the scrip's master data to its quote.
        public static OMNM Master(NestScrip oScrip)
        {
            OMNM oMsg = Quote(oScrip);
            Nest.Add(oMsg, 10101, Exchange(oScrip.ExchSeg, 0), 63002, Exchange(oScrip.ExchSeg, 1), 3, oScrip.Symbol.Split('-')[0], 10610, oScrip.Series, 10106, oScrip.InstType,
                63051, 1, 63057, 1, 63066, 1, 63067, 1, 64257, oScrip.Lot, 63176, 1, 63050, 2, 64630, oScrip.CoTriggerPct, 55, oScrip.Lot, 63005, oScrip.Tick, 46002, oScrip.Name,
                107, oScrip.Expiry, 54236, oScrip.Name, 63017, "XX", 63024, "NORMAL", 10104, oScrip.Lot * 10000L, 63015, oScrip.Lot * 5000L, 63010, 1, 64884, "CNC,MIS,NRML");
            return oMsg;
        }

        public static OMNM Index(NestIndex oIndex)
        {
            return Nest.Nm(63001, oIndex.ExchSeg, 53000, Exchange(oIndex.ExchSeg, 0), 63080, oIndex.Name, NestTags.NEST_T_INDEX_NAME, oIndex.Name, 10100, oIndex.Name,
                59375, Nest.P(oIndex.Value), 59376, Nest.P(oIndex.High), 59377, Nest.P(oIndex.Low), 59378, Nest.P(oIndex.Open), 59379, Nest.P(oIndex.PrevClose), 59380, Nest.P(oIndex.YearHigh), 59381, Nest.P(oIndex.YearLow));
        }

        public static List<OMNM> Messages(NestState oState)
        {
            return oState.Seed.Scrips.Select(Quote).Concat(oState.Seed.Indices.Select(Index)).ToList();
        }

        // A trade on the exchange moves the scrip's last price, day range and volume.
        public static void Trade(NestState oState, NestScrip oScrip, double dPrice, long lQty)
        {
            dPrice = Math.Round(Math.Min(Math.Max(dPrice, oScrip.PrevClose * 0.8), oScrip.PrevClose * 1.2) * 100 / oScrip.Tick) * oScrip.Tick / 100;
            oScrip.Ltp = dPrice;
            oScrip.High = Math.Max(oScrip.High, dPrice);
            oScrip.Low = Math.Min(oScrip.Low, dPrice);
            oScrip.Volume += lQty;
            oScrip.LastQty = lQty;
            oScrip.Turnover += dPrice * lQty;
            oScrip.Ticks.Add((DateTime.Now, dPrice, lQty));
        }

        private static double Value(NestScrip oScrip, int iSource)
        {
            switch (iSource)
            {
                case 32: return oScrip.Volume;
                case 44444: return oScrip.Turnover;
                case 10802: return oScrip.Volume == 0 ? oScrip.Ltp : oScrip.Turnover / oScrip.Volume;
                default: return oScrip.Ltp;
            }
        }

        // Market alerts whose condition holds now are triggered once and pushed to their owner.
        public static void CheckAlerts(NestServer oServer)
        {
            NestState oState = oServer.State;
            foreach (NestAlert oAlert in oState.lstAlerts.Where(a => !a.bOrderAlert && a.Triggered == "").ToList())
            {
                double dValue, dTarget;
                NestScrip oScrip = oState.Scrip(oAlert.ExchSeg, oAlert.Token);
                NestIndex oIndex = oState.Index(oAlert.ExchSeg, oAlert.Token);
                if (oScrip != null)
                    dValue = Value(oScrip, int.Parse(oAlert.Source));
                else if (oIndex != null)
                    dValue = oIndex.Value;
                else
                    continue;
                if (double.TryParse(oAlert.Target, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dTarget) && Nest.Compare(dValue, oAlert.Operation, dTarget))
                    Alert(oServer, oAlert, (oScrip?.Symbol ?? oIndex.Name) + " " + oAlert.Operation + " " + oAlert.Target + " (now " + Nest.F(Math.Round(dValue, 2)) + ")");
            }
        }

        public static void Alert(NestServer oServer, NestAlert oAlert, string sText)
        {
            oAlert.Triggered = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss");
            oServer.Push(Nest.Nm(54211, "alert_info", 31003, oAlert.User, 44212, oAlert.Id, 20008, "Alert " + oAlert.Id + ": " + sText), l => l.sUser == oAlert.User);
        }
    }

    public partial class NestHandlers
    {
        private void AddMarket()
        {
            Add("mrv_master", MasterRq);
            Add("mrv_index_names", c => { foreach (IGrouping<string, NestIndex> g in c.State.Seed.Indices.Where(i => !c.Has(63001) || i.ExchSeg == c.S(63001)).GroupBy(i => i.ExchSeg)) c.Row(63001, g.Key, 10100, g.Select(i => i.Name)); });
            Add("om_get_scrips", Scrips);
            Add("om_get_scrip_info", c => ScripInfo(c, c.All(63001), c.All(10100)));
            Add("om_get_multi_scrip_info", c => { ScripInfo(c, c.All(63001), c.All(10100)); OMNM oAll = new OMNM(); foreach (OMNM r in c.lstRows) foreach (int iId in r.OMgetFieldList()) for (int i = 0; i < r.OMgetFieldCount(iId); i++) oAll.OMaddData(r.OMgetData(iId, i)); c.lstRows = new List<OMNM> { oAll }; });
            Add("mrv_topn_keys", c => { foreach (string sCriteria in new[] { "GAINERS", "VOLUME", "OI" }) foreach (string sSeg in c.State.Seed.Scrips.Select(s => s.ExchSeg).Distinct()) c.Row(59302, sCriteria, 59301, sSeg); });
            Add("mrv_topn", TopN);
            Add("om_get_vwap_data", Vwap);
            Add("mrv_market_status_show_tree", c => { foreach (NestText m in c.State.Seed.Markets.Where(m => !c.Has(63001) || m.ExchSeg == c.S(63001))) c.Row((int)ORSConstants.EFIXFldId.ACCOUNT_ID, m.ExchSeg, (int)ORSConstants.EFIXFldId.MIC_VENUE, NestMarket.Exchange(m.ExchSeg, 0), (int)ORSConstants.EFIXFldId.SIDE, m.Market, (int)ORSConstants.EFIXFldId.MARKET_STATUS, m.Status); });
            Add(OMNest.ROTH_FETCH_RECORDS_RQ, c => { int iMax; if (!int.TryParse(c.S(OMNest.F_NO_OF_MSGS), out iMax) || iMax <= 0) iMax = int.MaxValue; foreach (NestText m in c.State.Seed.ExchangeMessages.Where(m => !c.Has(20008) || m.ExchSeg == c.S(20008)).Take(iMax)) c.Row(63074, m.ExchSeg, 50100, m.Text); });
            Add("syom_get_trigger_percentage", c => c.Row(12019, c.State.Seed.Scrips.Max(s => s.CoTriggerPct)));
        }

        private static void MasterRq(NestCtx c)
        {
            NestScrip oScrip = c.State.Scrip(c.S(63001), c.S(10100));
            NestIndex oIndex = c.State.Index(c.S(63001), c.S(10100));
            if (oScrip != null)
                c.lstRows.Add(NestMarket.Master(oScrip));
            else if (oIndex != null)
                c.lstRows.Add(NestMarket.Index(oIndex));
            else
                c.Fail("No scrip " + c.S(10100) + " in " + c.S(63001));
        }

        // The scrip master of an exchange segment, only the scrips changed after the time given (seconds since 1980, as the master keeps it).
        private static void Scrips(NestCtx c)
        {
            List<NestScrip> lstScrips = c.State.Seed.Scrips.Where(s => s.ExchSeg == c.S(63001)).ToList();
            if (lstScrips.Count == 0)
            {
                c.Fail("No scrips in " + c.S(63001));
                return;
            }
            long lSince;
            long.TryParse(c.S(NestTags.SCRIPT_UPDATE_TIME), out lSince);
            if (lSince > (long)(DateTime.Today - new DateTime(1980, 1, 1)).TotalSeconds)
                return;
            foreach (NestScrip s in lstScrips)
                c.Row(10100, NestMarket.Exchange(s.ExchSeg, 0), 10610, s.Token, 63100, s.InstType, 3, s.Symbol, 63006, s.Symbol.Split('-')[0], 10106, s.Token, 66, s.Expiry == "" ? -1 : s.Ltp, 55, s.Lot, 63005, s.Tick,
                    63176, 1, 63050, 2, 46002, s.Expiry == "" ? 0 : (long)(DateTime.ParseExact(s.Expiry, "ddMMMyyyy", System.Globalization.CultureInfo.InvariantCulture) - new DateTime(1980, 1, 1)).TotalSeconds,
                    63003, s.Expiry == "" ? "" : "XX", 61002, s.InstType, 63007, s.InstType, 49033, s.Isin, 10611, s.Series, 64828, s.Name, 54058, s.Name, 64613, s.Expiry == "" ? "" : c.State.Seed.Scrips.FirstOrDefault(u => u.ExchSeg == "nse_cm" && s.Symbol.StartsWith(u.Symbol.Split('-')[0]))?.Token);
        }

        // Scrip details as GetScripInfoCB names them; the multi-scrip reply puts them all in one row, a value per scrip.
        private static void ScripInfo(NestCtx c, List<string> lstSegs, List<string> lstTokens)
        {
            for (int i = 0; i < lstTokens.Count; i++)
            {
                NestScrip s = c.State.Scrip(i < lstSegs.Count ? lstSegs[i] : lstSegs.LastOrDefault() ?? "", lstTokens[i]);
                if (s == null)
                {
                    c.Fail("No scrip " + lstTokens[i]);
                    continue;
                }
                c.Row(10100, s.ExchSeg, 63001, s.Token, 10610, s.Symbol, 63100, s.Symbol, 3, s.InstType, 63006, s.Symbol.Split('-')[0], 10106, s.Symbol.Split('-')[0], 66, s.Expiry, 55, "XX",
                    63005, s.Expiry == "" ? "" : Nest.F(s.Ltp), 63176, s.Series, 63050, s.Name, 46002, s.Lot, 63003, s.Series, 61002, s.Expiry, 63007, DateTime.Today.ToString("dd-MM-yyyy"), 49033, "0",
                    10611, 1, 64828, Nest.F(s.Tick / 100.0), 54058, c.State.Seed.Scrips.IndexOf(s) + 1, 64613, Nest.F(Math.Round(s.PrevClose * 0.8, 1)), 63051, Nest.F(Math.Round(s.PrevClose * 1.2, 1)),
                    63057, s.Isin, 63066, s.Volume, 63067, Nest.F(s.Ltp), 62557, Nest.F(s.Tick / 100.0), 62558, "N", 61636, s.Expiry == "" ? "EQUITY" : "DERIVATIVE");
            }
        }

        // Top and bottom ten scrips of a segment by the criteria: change from the previous close, volume or open interest.
        private static void TopN(NestCtx c)
        {
            Func<NestScrip, double> fnKey;
            switch (c.S(59302))
            {
                case "GAINERS": fnKey = s => (s.Ltp - s.PrevClose) / s.PrevClose * 100; break;
                case "VOLUME": fnKey = s => s.Volume; break;
                case "OI": fnKey = s => s.OpenInterest; break;
                default: c.Fail("Invalid top-n criteria " + c.S(59302)); return;
            }
            List<NestScrip> lstTop = c.State.Seed.Scrips.Where(s => s.ExchSeg == c.S(59301)).OrderByDescending(fnKey).ToList();
            List<NestScrip> lstBottom = Enumerable.Reverse(lstTop).ToList();
            OMNM oRow = Nest.Nm(59302, c.S(59301), 59301, c.S(59302));
            for (int i = 0; i < 10; i++)
            {
                NestScrip t = i < lstTop.Count ? lstTop[i] : null, b = i < lstBottom.Count ? lstBottom[i] : null;
                Nest.Add(oRow, 59001 + i, t?.Symbol, 59051 + i, t == null ? null : Nest.F(Math.Round(fnKey(t), 2)), 59101 + i, t == null ? null : Nest.F(t.Ltp), 60001 + i, t == null ? null : Nest.F(t.PrevClose),
                    59151 + i, b?.Symbol, 59201 + i, b == null ? null : Nest.F(Math.Round(fnKey(b), 2)), 59251 + i, b == null ? null : Nest.F(b.Ltp), 60051 + i, b == null ? null : Nest.F(b.PrevClose));
            }
            c.lstRows.Add(oRow);
        }

        // Candles of the day's trades in periods of the given minutes, after the time given (seconds of the day).
        private static void Vwap(NestCtx c)
        {
            NestScrip oScrip = c.State.Scrip(c.S(63001), c.S(63100));
            int iMinutes = (int)c.L(10803);
            if (oScrip == null || iMinutes <= 0)
            {
                c.Fail(oScrip == null ? "No scrip " + c.S(63100) + " in " + c.S(63001) : "Invalid periodicity " + c.S(10803));
                return;
            }
            double dCumValue = 0, dCumQty = 0;
            foreach (IGrouping<long, (DateTime tTime, double dPrice, long lQty)> g in oScrip.Ticks.GroupBy(t => (long)t.tTime.TimeOfDay.TotalMinutes / iMinutes))
            {
                dCumValue += g.Sum(t => t.dPrice * t.lQty);
                dCumQty += g.Sum(t => t.lQty);
                long lStart = g.Key * iMinutes * 60;
                if (lStart < c.L(63055))
                    continue;
                c.Row((int)BaseEnums.Tags.ScripCode, oScrip.Token, (int)BaseEnums.Tags.ExchangeCode, oScrip.ExchSeg, (int)CGateway.CustomTags.StartTime, lStart, (int)CGateway.CustomTags.Periodicity, iMinutes,
                    (int)CGateway.CustomTags.EndTime, lStart + iMinutes * 60, (int)CGateway.CustomTags.Price, g.Last().dPrice, (int)CGateway.CustomTags.Open, g.First().dPrice, (int)CGateway.CustomTags.High, g.Max(t => t.dPrice),
                    (int)CGateway.CustomTags.Low, g.Min(t => t.dPrice), (int)CGateway.CustomTags.Volume, g.Sum(t => t.lQty), (int)CGateway.CustomTags.OpenInterest, oScrip.OpenInterest,
                    (int)CGateway.CustomTags.VwapCloseRate, g.Last().dPrice, (int)CGateway.CustomTags.VwapClose, dCumQty == 0 ? g.Last().dPrice : Math.Round(dCumValue / dCumQty, 2));
            }
        }
    }
}

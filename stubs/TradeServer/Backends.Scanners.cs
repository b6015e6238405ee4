// Stands in for ProTrade's scanners: the content server's screeners and user scanners, and the data connector's list of fields a custom scanner filters on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class Backends
    {
        private const double ShockPercent = 2;
        private const int AverageDays = 20, StreakDays = 3;

        private static readonly (string Field, string Name, string Unit, string Type, Func<Scrip, double> Value)[] ScannerFields =
        {
            ("ltp", "Last Price", "Rs", "double", s => s.Ltp),
            ("open", "Open", "Rs", "double", s => s.Open),
            ("high", "High", "Rs", "double", s => s.High),
            ("low", "Low", "Rs", "double", s => s.Low),
            ("close", "Previous Close", "Rs", "double", s => s.Close),
            ("per_change", "% Change", "%", "double", s => s.PerChange),
            ("volume", "Volume", "Shares", "int", s => s.Volume),
            ("year_high", "52 Week High", "Rs", "double", s => s.YearHigh),
            ("year_low", "52 Week Low", "Rs", "double", s => s.YearLow)
        };

        private readonly List<JObject> userScanners = new List<JObject>();
        private int scannerCount;

        private void AddScanners()
        {
            trkd["scanner/getsearchlist"] = c => R(Success(new JArray(ScannerFields.Select(f => new JObject { ["field_name"] = f.Field, ["display_name"] = f.Name, ["unit"] = f.Unit, ["data_type"] = f.Type, ["is_custom"] = true }))));
            content["api/content/scanner/getuserscanner"] = c => R(Success(new JArray(userScanners.Where(s => Same(s["name"], c.Req["name"])).Select(s => new JObject(s)))));
            content["api/content/scanner/createuserscanner"] = CreateScanner;
            content["api/content/scanner/deleteuserscanner"] = c => userScanners.FirstOrDefault(s => Same(s["id"], c.Req["id"]) && Same(s["name"], c.Req["name"])) is JObject s
                ? R(Success(new JObject { ["id"] = s["id"], ["removed"] = userScanners.Remove(s) }))
                : R(Code(404, "No scanner " + c.Req["id"]), 404);
            content["api/noquoteapi/screeners/getscreenersNQ"] = Screen;
        }

        private static bool Same(JToken a, JToken b)
        {
            return string.Equals((string)a, (string)b, StringComparison.OrdinalIgnoreCase);
        }

        private Reply CreateScanner(Call c)
        {
            string name = ((string)c.Req["scanner_name"] ?? "").Trim(), condition = (string)c.Req["condition"] ?? "";
            if (name.Length == 0 || Conditions(condition) == null)
            {
                return R(Code(400, "A scanner needs a name and conditions"), 400);
            }
            if (userScanners.Any(s => Same(s["name"], c.Req["name"]) && Same(s["scanner_name"], name)))
            {
                return R(Code(409, "Scanner " + name + " already exists"), 409);
            }
            JObject scanner = new JObject { ["id"] = (++scannerCount).ToString(CultureInfo.InvariantCulture), ["name"] = c.Req["name"], ["scanner_name"] = name, ["condition"] = condition };
            userScanners.Add(scanner);
            return R(Success(new JObject(scanner)));
        }

        /// <summary>
        /// The scrips a scanner finds among the cash market's: a default scanner by its name, a
        /// custom one by its conditions.
        /// </summary>
        private Reply Screen(Call c)
        {
            IEnumerable<Scrip> cash = st.Scrips.Where(s => !s.Derivative);
            string condition = (string)c.Req["condition"];
            if (!string.IsNullOrEmpty(condition))
            {
                List<List<(Func<Scrip, double>, string, Func<Scrip, double>)>> any = Conditions(condition);
                return any == null
                    ? R(Code(400, "Bad conditions " + condition), 400)
                    : R(Success(new JArray(cash.Where(s => any.Any(all => all.All(t => Holds(t.Item1(s), t.Item2, t.Item3(s))))).Select(s => Found(s, (string)c.Req["scanner"], "")))));
            }
            switch ((string)c.Req["scanner"])
            {
                case "Open = High/Low":
                    return R(Success(new JArray(cash.Where(s => s.Open == s.High || s.Open == s.Low)
                        .Select(s => Found(s, s.Open == s.High ? "Open = High" : "Open = Low", "")))));
                case "Price Shockers":
                    return R(Success(new JArray(cash.Where(s => Math.Abs(s.PerChange) >= ShockPercent).OrderByDescending(s => Math.Abs(s.PerChange))
                        .Select(s => Found(s, s.PerChange > 0 ? "Price Up" : "Price Down", "")))));
                case "Technical Scanners":
                    return R(Success(new JArray(cash.Select(s => (S: s, Sma: Math.Round(s.Candles(1440, AverageDays).Average(b => b.Close), s.Decimals)))
                        .Select(x => Found(x.S, (x.S.Ltp >= x.Sma ? "Above " : "Below ") + AverageDays + " DMA", AverageDays + " DMA " + x.S.P(x.Sma))))));
                case "Resistance & Support":
                    return R(Success(new JArray(cash.Select(Pivot))));
                case "Rising/Falling":
                    return R(Success(new JArray(cash.Select(s => (S: s, Days: Streak(s))).Where(x => Math.Abs(x.Days) >= StreakDays)
                        .Select(x => Found(x.S, (x.Days > 0 ? "Rising " : "Falling ") + Math.Abs(x.Days) + " days", "")))));
            }
            return R(Code(404, "No scanner " + c.Req["scanner"]), 404);
        }

        private static JObject Found(Scrip s, string scanner, string description)
        {
            return new JObject
            {
                ["symbol"] = s.Symbol, ["exchange"] = s.Exch, ["ltp"] = s.P(s.Ltp), ["change"] = s.P(s.Change), ["per_change"] = F(s.PerChange),
                ["volume"] = s.Volume, ["scanner"] = scanner, ["description"] = description
            };
        }

        /// <summary>
        /// Yesterday's floor pivot with its first resistance and support; the scrip is near the one
        /// on its side of the pivot.
        /// </summary>
        private static JObject Pivot(Scrip s)
        {
            Candle day = s.Candles(1440, 2)[0];
            double p = s.Round((day.High + day.Low + day.Close) / 3), r1 = s.Round(2 * p - day.Low), s1 = s.Round(2 * p - day.High);
            return Found(s, s.Ltp >= p ? "Near Resistance" : "Near Support", "R1 " + s.P(r1) + "  Pivot " + s.P(p) + "  S1 " + s.P(s1));
        }

        /// <summary>
        /// Days the close has risen (positive) or fallen (negative) in a row, up to today.
        /// </summary>
        private static int Streak(Scrip s)
        {
            List<Candle> days = s.Candles(1440, 10);
            int sign = Math.Sign(days[days.Count - 1].Close - days[days.Count - 2].Close), n = 0;
            for (int i = days.Count - 1; i > 0 && sign != 0 && Math.Sign(days[i].Close - days[i - 1].Close) == sign; i--)
            {
                n++;
            }
            return sign * n;
        }

        /// <summary>
        /// The screener's where clause, e.g. "( ltp > 100 &amp;&amp; ltp >= open) || ( per_change &lt; -1)":
        /// groups joined by OR, each a list of terms (a field, an operator, a number or a field of the
        /// same unit) joined by AND. Null when a
        /// term or field is not understood.
        /// </summary>
        private static List<List<(Func<Scrip, double>, string, Func<Scrip, double>)>> Conditions(string where)
        {
            List<List<(Func<Scrip, double>, string, Func<Scrip, double>)>> any = new List<List<(Func<Scrip, double>, string, Func<Scrip, double>)>>();
            foreach (string group in where.Replace("%26%26", "&&").Split("||"))
            {
                List<(Func<Scrip, double>, string, Func<Scrip, double>)> all = new List<(Func<Scrip, double>, string, Func<Scrip, double>)>();
                foreach (string term in group.Split("&&"))
                {
                    Match m = Regex.Match(term.Trim(' ', '(', ')'), @"^(\w+)\s*(>=|<=|!=|==|=|>|<)\s*(-?[\d.]+|\w+)$");
                    int field = Array.FindIndex(ScannerFields, f => f.Field == m.Groups[1].Value), other = Array.FindIndex(ScannerFields, f => f.Field == m.Groups[3].Value);
                    double bound = 0;
                    if (!m.Success || field < 0 || (other < 0 && !double.TryParse(m.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out bound)))
                    {
                        return null;
                    }
                    all.Add((ScannerFields[field].Value, m.Groups[2].Value, other < 0 ? s => bound : ScannerFields[other].Value));
                }
                any.Add(all);
            }
            return any;
        }

        private static bool Holds(double value, string op, double bound)
        {
            switch (op)
            {
                case ">": return value > bound;
                case "<": return value < bound;
                case ">=": return value >= bound;
                case "<=": return value <= bound;
                case "!=": return value != bound;
                default: return value == bound;
            }
        }
    }
}

// Stands in for ProTrade's charts data server: a scrip's bars over the asked range with the indicators the advanced chart reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class Backends
    {
        /// <summary>
        /// Bar minutes and count per duration code; the day's count runs from the 09:15 open.
        /// </summary>
        private static readonly Dictionary<string, int[]> Ranges = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["D"] = new[] { 1, 375 }, ["W"] = new[] { 15, 125 }, ["M"] = new[] { 1440, 30 }, ["HY"] = new[] { 1440, 182 }, ["1Y"] = new[] { 1440, 365 }
        };

        private Reply Indicators(Call c)
        {
            string id = (string)c.Req["instrument_id"] ?? "";
            Scrip s = st.Scrips.FirstOrDefault(x => !x.Derivative && (x.Token == id || string.Equals(x.Symbol, id, StringComparison.OrdinalIgnoreCase) || string.Equals(x.Tsym, id, StringComparison.OrdinalIgnoreCase)));
            if (s == null || !Ranges.TryGetValue((string)c.Req["duration"] ?? "", out int[] range))
            {
                return R(new JObject { ["code"] = "error", ["message"] = s == null ? "Unknown instrument " + id : "Unknown duration" });
            }
            int count = range[0] == 1 ? Math.Clamp((int)(DateTime.Now - DateTime.Today.AddMinutes(555)).TotalMinutes, 1, range[1]) : range[1];
            List<Candle> bars = s.Candles(range[0], count);
            List<double> close = bars.Select(b => b.Close).ToList(), high = bars.Select(b => b.High).ToList(), low = bars.Select(b => b.Low).ToList();
            JObject ind = c.Req["indicators"] as JObject ?? new JObject();
            Func<string, string, double, double> p = (name, field, otherwise) =>
                double.TryParse((string)ind[name]?[field], NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : otherwise;
            int bb = (int)p("BB", "period", 20), fk = (int)p("STCOH", "fkperiod", 14), wr = (int)p("WILLR", "period", 14);
            List<double> mid = Sma(close, bb), k = Sma(close.Select((x, i) => Percent(x, Window(low, i, fk).Min(), Window(high, i, fk).Max())).ToList(), (int)p("STCOH", "skperiod", 3));
            List<double> macd = Ema(close, (int)p("MACD", "fema", 12)).Zip(Ema(close, (int)p("MACD", "sema", 26)), (a, b) => a - b).ToList(), signal = Ema(macd, (int)p("MACD", "slperiod", 9));
            double dev = p("BB", "deviation", 2);
            return R(new JObject
            {
                ["code"] = "success", ["slItem"] = range[0] == 1440 ? "day" : "minute", ["graph_type"] = (string)c.Req["style"] ?? "Line", ["fulldata"] = bars.Count,
                ["timestamparray"] = Pairs(bars.Select(b => (double)new DateTimeOffset(b.Time).ToUnixTimeMilliseconds())), ["openpricearray"] = Pairs(bars.Select(b => b.Open)),
                ["highpricearray"] = Pairs(high), ["lowpricearray"] = Pairs(low), ["closepricearray"] = Pairs(close), ["volumearray"] = Pairs(bars.Select(b => (double)b.Volume)),
                ["candle"] = Pairs(bars.Select(b => b.Close >= b.Open ? 1.0 : -1.0)),
                ["bb"] = new JObject
                {
                    ["ub"] = Pairs(mid.Select((m, i) => m + dev * Deviation(Window(close, i, bb), m))), ["lb"] = Pairs(mid.Select((m, i) => m - dev * Deviation(Window(close, i, bb), m)))
                },
                ["sma"] = Pairs(Sma(close, (int)p("SMA", "period", 5))), ["sar"] = Pairs(Sar(bars, p("SAR", "af", 0.02), p("SAR", "maxacc", 0.2))),
                ["wr"] = Pairs(close.Select((x, i) => Percent(x, Window(low, i, wr).Min(), Window(high, i, wr).Max()) - 100)),
                ["stcoh"] = new JObject { ["stochK"] = Pairs(k), ["stochD"] = Pairs(Sma(k, (int)p("STCOH", "sdperiod", 3))) },
                ["macd"] = new JObject { ["macd"] = Pairs(macd), ["macdS"] = Pairs(signal), ["macdH"] = Pairs(macd.Zip(signal, (a, b) => a - b)) }
            });
        }

        /// <summary>
        /// A scrip's daily bars over the asked number of days, oldest first, as the full-screen
        /// chart reads them.
        /// </summary>
        private Reply StockChart(Call c)
        {
            int days = int.TryParse((string)c.Req["days"], out int n) && n > 0 ? n : 1;
            return OfScrip(c, "exchange", s =>
            {
                List<Candle> bars = s.Candles(1440, days);
                return new JObject
                {
                    ["status"] = "SUCCESS", ["code"] = 200, ["timestamparray"] = new JArray(bars.Select(b => b.Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture))),
                    ["openpricearray"] = new JArray(bars.Select(b => b.Open)), ["highpricearray"] = new JArray(bars.Select(b => b.High)), ["lowpricearray"] = new JArray(bars.Select(b => b.Low)),
                    ["closepricearray"] = new JArray(bars.Select(b => b.Close)), ["volumearray"] = new JArray(bars.Select(b => b.Volume))
                };
            });
        }

        private static JArray Pairs(IEnumerable<double> values)
        {
            return new JArray(values.Select((v, i) => new JArray(i, Math.Round(v, 2))));
        }

        private static IEnumerable<double> Window(List<double> values, int i, int period)
        {
            return values.Skip(Math.Max(0, i - period + 1)).Take(Math.Min(Math.Max(1, period), i + 1));
        }

        private static List<double> Sma(List<double> values, int period)
        {
            return values.Select((v, i) => Window(values, i, period).Average()).ToList();
        }

        private static List<double> Ema(List<double> values, int period)
        {
            double k = 2.0 / (period + 1), ema = values[0];
            return values.Select(v => ema = v * k + ema * (1 - k)).ToList();
        }

        private static double Deviation(IEnumerable<double> window, double mean)
        {
            return Math.Sqrt(window.Average(v => (v - mean) * (v - mean)));
        }

        private static double Percent(double value, double low, double high)
        {
            return high == low ? 50 : (value - low) / (high - low) * 100;
        }

        /// <summary>
        /// Parabolic stop and reverse: the stop closes in on the extreme by a factor that grows by
        /// the step with each new extreme, up to the maximum, and flips when the price crosses it.
        /// </summary>
        private static List<double> Sar(List<Candle> bars, double step, double max)
        {
            List<double> sar = new List<double>();
            bool up = true;
            double af = step, extreme = bars[0].High, value = bars[0].Low;
            foreach (Candle bar in bars)
            {
                if (up ? bar.Low < value : bar.High > value)
                {
                    up = !up;
                    value = extreme;
                    extreme = up ? bar.High : bar.Low;
                    af = step;
                }
                else if (up ? bar.High > extreme : bar.Low < extreme)
                {
                    extreme = up ? bar.High : bar.Low;
                    af = Math.Min(max, af + step);
                }
                sar.Add(value);
                value += af * (extreme - value);
            }
            return sar;
        }
    }
}

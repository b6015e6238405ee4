// The library's example: logs in to the trading server at CSNEST_SERVER (host:port), subscribes, places an order, reads the books and positions, logs out.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using CSNestDotNet;

namespace CSNest.Example
{
    // Prints every callback the library makes, and lets the example wait for one.
    public class Printer : DispatchProxy
    {
        private readonly BlockingCollection<string> _oCalls = new BlockingCollection<string>();

        protected override object Invoke(MethodInfo oMethod, object[] aoArgs)
        {
            Console.WriteLine("  <- " + oMethod.Name + "(" + string.Join(", ", aoArgs.Select(a => a is string s ? "\"" + s + "\"" : a is byte[] ab ? ab.Length + " bytes" : Convert.ToString(a, CultureInfo.InvariantCulture) ?? "null")) + ")");
            _oCalls.Add(oMethod.Name);
            return null;
        }

        public bool WaitFor(string sName, int iMs = 5000)
        {
            DateTime tEnd = DateTime.UtcNow.AddMilliseconds(iMs);
            string sCall;
            while (_oCalls.TryTake(out sCall, Math.Max(0, (int)(tEnd - DateTime.UtcNow).TotalMilliseconds)))
            {
                if (sCall == sName)
                    return true;
            }
            Console.WriteLine("  (no " + sName + " within " + iMs + " ms)");
            return false;
        }
    }

    public static class Program
    {
        public static int Main(string[] asArgs)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string sServer = asArgs.Length > 0 ? asArgs[0] : Environment.GetEnvironmentVariable("CSNEST_SERVER") ?? "127.0.0.1:7700";
            string sUser = asArgs.Length > 1 ? asArgs[1] : "DEALER1", sPassword = asArgs.Length > 2 ? asArgs[2] : "Dealer@123";

            INestResp oResp = DispatchProxy.Create<INestResp, Printer>();
            Printer oPrinter = (Printer)(object)oResp;
            CSNestDotNet.CSNest oNest = new CSNestDotNet.CSNest(oResp);

            Console.WriteLine("Initialize " + sServer);
            if (oNest.Initialize("example", "OFF", "", "", "", sServer, "", "", "", "", "INTER", "BCAST", "", "", "", "", "", "NORMAL", "NORMAL", "", "", "") != 1)
                return 1;

            Console.WriteLine("Login " + sUser);
            oNest.Login(sUser, sPassword, "127.0.0.1");
            if (!oPrinter.WaitFor("LoginResponse", 10000))
                return 1;

            Console.WriteLine("Subscribe nse_cm 101 (snap quote)");
            oNest.Subscribe("nse_cm", "101", 1);
            oPrinter.WaitFor("GetMarketData");

            Console.WriteLine("PlaceOrder: buy 10 ALPHA-EQ at market for CL001");
            oNest.PlaceOrder("nse_cm", "CL001", "DAY", "C", "CNC", "MKT", "ALPHA-EQ", "B", 10, 0, 0, 0, "", "", "", "", "", "", "", "", "", 0, "", "", 0,
                "101", 0, 0, 0, 0, "", "", "", "", "", "", "", "", "", "", "N");
            oPrinter.WaitFor("FillReport");

            Console.WriteLine("Order book");
            oNest.GetOrderHistoryFinalState();
            oPrinter.WaitFor("GetOrderHistoryFinalStateEnd");

            Console.WriteLine("Trade book");
            oNest.GetTradeHistory();
            oPrinter.WaitFor("TradeHistoryEnd");

            Console.WriteLine("Positions of CL001");
            oNest.GetPositions("CL001", "", "", "", "example");
            oPrinter.WaitFor("GetPositionsEnd");

            Console.WriteLine("Logout");
            oNest.Logout();
            oPrinter.WaitFor("LogoutResponse");
            GC.KeepAlive(oNest);
            return 0;
        }
    }
}

// Stand-in for the trading server that CSNest talks to: starts it on 127.0.0.1 (port from OMNESERVER_PORT or the first argument).
using System;
using System.IO;
using System.Threading;

namespace OmneServer
{
    public static class Program
    {
        public static int Main(string[] asArgs)
        {
            string sPort = asArgs.Length > 0 ? asArgs[0] : Environment.GetEnvironmentVariable("OMNESERVER_PORT") ?? "0";
            string sData = asArgs.Length > 1 ? asArgs[1] : Environment.GetEnvironmentVariable("OMNESERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data", "nest-seed.json");
            int iPort;
            if (!int.TryParse(sPort, out iPort))
            {
                Console.Error.WriteLine("usage: OmneServer [port] [seed.json]  (or OMNESERVER_PORT, OMNESERVER_DATA, OMNESERVER_TICK_MS)");
                return 2;
            }
            NestState oState = NestState.Load(sData);
            int iTickMs;
            if (!int.TryParse(Environment.GetEnvironmentVariable("OMNESERVER_TICK_MS"), out iTickMs))
                iTickMs = oState.Seed.TickMs;
            NestServer oServer = new NestServer(oState);
            oServer.Start(iPort, iTickMs);
            Console.WriteLine("OmneServer listening on 127.0.0.1:" + oServer.Port + " (" + oState.Seed.Users.Count + " users, " + oState.Seed.Scrips.Count + " scrips, tick " + iTickMs + " ms)");
            ManualResetEvent oStop = new ManualResetEvent(false);
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; oStop.Set(); };
            oStop.WaitOne();
            oServer.Stop();
            return 0;
        }
    }
}

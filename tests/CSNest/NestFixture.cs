using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CSNestDotNet;
using OmneServer;
using Xunit;

namespace Tests.CSNest
{
    public class Call
    {
        public string Name;
        public object[] Args;

        public string S(int i) => (string)Args[i];
        public double D(int i) => Convert.ToDouble(Args[i], CultureInfo.InvariantCulture);

        public override string ToString() => Name + "(" + string.Join(", ", Args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
    }

    // Records what reaches INestResp and waits for it.
    public class Recorder : DispatchProxy
    {
        private readonly List<Call> _lstCalls = new List<Call>();

        protected override object Invoke(MethodInfo oMethod, object[] aoArgs)
        {
            lock (_lstCalls)
            {
                _lstCalls.Add(new Call { Name = oMethod.Name, Args = aoArgs });
                Monitor.PulseAll(_lstCalls);
            }
            return null;
        }

        public int Mark()
        {
            lock (_lstCalls)
                return _lstCalls.Count;
        }

        public List<Call> Since(int iMark, string sName = null)
        {
            lock (_lstCalls)
                return _lstCalls.Skip(iMark).Where(c => sName == null || c.Name == sName).ToList();
        }

        // The first call of that name after the mark that fits; fails with what came instead after a timeout.
        public Call Wait(int iMark, string sName, Func<Call, bool> fnFits = null, int iMs = 20000)
        {
            DateTime tEnd = DateTime.UtcNow.AddMilliseconds(iMs);
            lock (_lstCalls)
            {
                while (true)
                {
                    Call oCall = _lstCalls.Skip(iMark).FirstOrDefault(c => c.Name == sName && (fnFits == null || fnFits(c)));
                    if (oCall != null)
                        return oCall;
                    int iLeft = (int)(tEnd - DateTime.UtcNow).TotalMilliseconds;
                    if (iLeft <= 0)
                        throw new Xunit.Sdk.XunitException("No " + sName + "; got: " + string.Join("; ", _lstCalls.Skip(iMark).Select(c => c.ToString())));
                    Monitor.Wait(_lstCalls, iLeft);
                }
            }
        }

        // The rows between a list's Start and End callbacks.
        public List<Call> List(int iMark, string sRow, string sEnd)
        {
            Call oEnd = Wait(iMark, sEnd);
            lock (_lstCalls)
                return _lstCalls.Skip(iMark).Take(_lstCalls.IndexOf(oEnd) - iMark).Where(c => c.Name == sRow).ToList();
        }
    }

    // One stand-in server and one initialised CSNest for all tests: the library keeps its session in statics.
    public class NestFixture : IDisposable
    {
        public NestState State;
        public NestServer Server;
        public global::CSNestDotNet.CSNest Nest;
        public Recorder Rec;
        public string User = "";

        public NestFixture()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            State = NestState.Load(Path.Combine(AppContext.BaseDirectory, "data", "nest-seed.json"));
            Server = new NestServer(State);
            Server.Start(0, 0);
            INestResp oResp = DispatchProxy.Create<INestResp, Recorder>();
            Rec = (Recorder)(object)oResp;
            Nest = new global::CSNestDotNet.CSNest(oResp);
            int iMark = Rec.Mark();
            Assert.Equal(1, Nest.Initialize("tests", "OFF", "", "", "", "127.0.0.1:" + Server.Port, "", "", "", "", "INTER", "BCAST", "", "", "", "", "", "NORMAL", "NORMAL", "", "", ""));
            Rec.Wait(iMark, "ConnectionStatus", c => (int)c.Args[0] == 1);
            Rec.Wait(iMark, "ConnectionStatus", c => (int)c.Args[0] == 2);
        }

        public void Logout()
        {
            if (User == "")
                return;
            int iMark = Rec.Mark();
            Nest.Logout();
            Rec.Wait(iMark, "LogoutResponse");
            User = "";
        }

        // Logs in as a user with a plain password login (DEALER1 unless said otherwise).
        public void Login(string sUser = "DEALER1")
        {
            if (User == sUser)
                return;
            Logout();
            int iMark = Rec.Mark();
            Nest.Login(sUser, State.dctUsers[sUser].Password, "127.0.0.1");
            Assert.Equal("Login Success", Rec.Wait(iMark, "LoginResponse").S(0));
            // The reply to a later request on the same link shows the server holds the session's watches too.
            Nest.GetUserDetails();
            Rec.Wait(iMark, "SendUserDetails");
            User = sUser;
        }

        // Places a plain order with the library's defaults for the rest.
        public void Order(string sAccount, string sProduct, string sType, string sSide, int iQty, double dPrice = 0, double dTrigger = 0, string sToken = "101", string sSeg = "nse_cm", double dUp = 0, double dDown = 0)
        {
            Nest.PlaceOrder(sSeg, sAccount, "DAY", "C", sProduct, sType, "", sSide, iQty, dPrice, dTrigger, 0, "", "", "", "", "", "", "", "", "", 0, "", "", 0,
                sToken, dUp, dDown, 0, 5, sProduct == "BO" ? "LTP" : "", sProduct == "BO" ? "Ticks" : "", sProduct == "BO" ? "Ticks" : "", "N", "", "", "", "", "", "", "N");
        }

        public void Dispose()
        {
            Logout();
            Server.Stop();
            GC.KeepAlive(Nest);
        }
    }

    [CollectionDefinition("CSNest", DisableParallelization = true)]
    public class NestCollection : ICollectionFixture<NestFixture>
    {
    }
}

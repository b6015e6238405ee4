// Stand-in for the trading server that CSNest talks to: the table of request names and their handlers.
using System;
using System.Collections.Generic;

namespace OmneServer
{
    public partial class NestHandlers
    {
        private readonly Dictionary<string, Action<NestCtx>> _dctHandlers = new Dictionary<string, Action<NestCtx>>();

        public NestHandlers()
        {
            AddLogin();
            AddOrders();
            AddMarket();
            AddMisc();
        }

        private void Add(string sName, Action<NestCtx> fnHandler)
        {
            _dctHandlers[sName] = fnHandler;
        }

        public IEnumerable<string> Names => _dctHandlers.Keys;

        public bool Run(NestCtx c)
        {
            Action<NestCtx> fnHandler;
            if (!_dctHandlers.TryGetValue(c.Rq.OMgetName(), out fnHandler))
                return false;
            fnHandler(c);
            return true;
        }
    }
}

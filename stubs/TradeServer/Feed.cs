// Stands in for the broker's streaming feed (socket/stream): answers OmneFeeder's JSON tasks and pushes quote, index, depth and order-status messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed class Feed
    {
        private sealed class Link
        {
            public Session S;
            public List<Scrip> Scrips = new List<Scrip>();
            public List<MarketIndex> Indices = new List<MarketIndex>();
            public Scrip Depth;
            public bool Orders;
            public readonly Channel<string> Out = Channel.CreateUnbounded<string>();
        }

        private readonly Store st;
        private readonly List<Link> links = new List<Link>();

        public Feed(Store store)
        {
            st = store;
            st.Ticked += Tick;
            st.OrderChanged += OrderChanged;
        }

        public async Task Handle(HttpContext ctx)
        {
            if (!ctx.WebSockets.IsWebSocketRequest)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            WebSocket ws = await ctx.WebSockets.AcceptWebSocketAsync();
            Link link = new Link();
            lock (links)
            {
                links.Add(link);
            }
            Task writer = Write(ws, link);
            try
            {
                string text;
                while ((text = await Receive(ws)) != null)
                {
                    JObject message;
                    try
                    {
                        message = JObject.Parse(text);
                    }
                    catch (JsonException)
                    {
                        continue;
                    }
                    if (!Run(link, message))
                    {
                        break;
                    }
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                lock (links)
                {
                    links.Remove(link);
                }
                link.Out.Writer.TryComplete();
                await writer;
                if (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseReceived)
                {
                    try
                    {
                        await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                    }
                    catch (WebSocketException)
                    {
                        // A client that drops its socket after its last task (logout, quit) has ended the feed as well.
                    }
                }
            }
        }

        private static async Task<string> Receive(WebSocket ws)
        {
            byte[] buffer = new byte[8192];
            using (MemoryStream text = new MemoryStream())
            {
                WebSocketReceiveResult result;
                do
                {
                    result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        return null;
                    }
                    text.Write(buffer, 0, result.Count);
                }
                while (!result.EndOfMessage);
                return Encoding.UTF8.GetString(text.ToArray());
            }
        }

        private static async Task Write(WebSocket ws, Link link)
        {
            await foreach (string text in link.Out.Reader.ReadAllAsync())
            {
                if (ws.State != WebSocketState.Open)
                {
                    return;
                }
                try
                {
                    await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
                }
                catch (WebSocketException)
                {
                    return;
                }
            }
        }

        private static void Send(Link link, IEnumerable<JObject> items)
        {
            JArray array = new JArray(items);
            if (array.Count > 0)
            {
                link.Out.Writer.TryWrite(array.ToString(Formatting.None));
            }
        }

        /// <summary>
        /// One task from the app: cn opens the stream for a live session token, dc ends it, mw / sfi /
        /// dp / os replace the subscriptions (an empty channel clears them), hb is answered. Returns
        /// false when the link should close.
        /// </summary>
        private bool Run(Link link, JObject m)
        {
            string task = (string)m["task"] ?? "", channel = (string)m["channel"] ?? "";
            lock (st.Sync)
            {
                Session s = st.Sessions.Values.FirstOrDefault(x => x.SessionId == (string)m["token"] && string.Equals(x.User.Uid, (string)m["user"], StringComparison.OrdinalIgnoreCase));
                if (s == null || DateTime.UtcNow - s.LastSeen > st.SessionTimeout)
                {
                    Send(link, new[] { new JObject { ["name"] = task, ["stat"] = "Not_Ok", ["Emsg"] = "Session Expired" } });
                    return false;
                }
                if (task != "cn" && link.S == null)
                {
                    Send(link, new[] { new JObject { ["name"] = task, ["stat"] = "Not_Ok", ["Emsg"] = "Not connected" } });
                    return true;
                }
                List<string[]> pairs = channel.Split('&').Select(p => p.Split(new[] { '|' }, 2)).Where(p => p.Length == 2).ToList();
                switch (task)
                {
                    case "cn":
                        link.S = s;
                        Send(link, new[] { new JObject { ["name"] = "cn", ["stat"] = "Ok", ["user"] = s.User.Uid, ["acctid"] = (string)m["acctid"] ?? s.Account } });
                        return true;
                    case "dc":
                        return false;
                    case "mw":
                        link.Scrips = pairs.Select(p => st.Find(p[0], p[1])).Where(x => x != null).Distinct().ToList();
                        Send(link, link.Scrips.Select(x => x.Feed()));
                        return true;
                    case "sfi":
                        link.Indices = pairs.Select(p => st.FindIndex(p[1])).Where(x => x != null).Distinct().ToList();
                        Send(link, link.Indices.Select(x => x.Feed()));
                        return true;
                    case "dp":
                        link.Depth = pairs.Select(p => st.Find(p[0], p[1])).FirstOrDefault(x => x != null);
                        Send(link, link.Depth == null ? new JObject[0] : new[] { link.Depth.Depth() });
                        return true;
                    case "os":
                        link.Orders = pairs.Count > 0;
                        return true;
                    case "hb":
                        Send(link, new[] { new JObject { ["name"] = "hb", ["stat"] = "Ok", ["time"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) } });
                        return true;
                    default:
                        Send(link, new[] { new JObject { ["name"] = task, ["stat"] = "Not_Ok", ["Emsg"] = "Unknown task" } });
                        return true;
                }
            }
        }

        private void Tick()
        {
            lock (st.Sync)
            {
                foreach (Link link in Links().Where(l => l.S != null))
                {
                    Send(link, link.Scrips.Select(s => s.Feed()).Concat(link.Indices.Select(i => i.Feed())).Concat(link.Depth == null ? new JObject[0] : new[] { link.Depth.Depth() }));
                }
            }
        }

        private void OrderChanged(Order o)
        {
            JObject osf = new JObject
            {
                ["name"] = "osf", ["non"] = o.Id, ["tk"] = o.S.Token, ["e"] = o.S.Seg, ["tt"] = o.Side, ["ptf"] = o.S.P(o.Price), ["os"] = o.Status, ["qtf"] = o.Qty.ToString(),
                ["pt"] = o.PriceType, ["fs"] = o.Filled.ToString(), ["uf"] = o.Pending.ToString(), ["discqty"] = o.DiscQty.ToString(), ["trigprc"] = o.S.P(o.Trigger),
                ["ordgentype"] = o.Leg == "" ? "--" : o.Leg, ["prod"] = o.Product, ["exchtim"] = o.Updated.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture), ["mu"] = o.ModifiedBy
            };
            foreach (Link link in Links().Where(l => l.Orders && l.S != null && l.S.User.Uid == o.Uid))
            {
                Send(link, new[] { osf });
            }
        }

        private List<Link> Links()
        {
            lock (links)
            {
                return links.ToList();
            }
        }
    }
}

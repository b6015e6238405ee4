using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ProTrade
{
    /// <summary>
    /// The streaming feed's websocket (ServerUrl.WebSocket, http(s) taken as ws(s)). It opens on
    /// creation and reports to its listener: ConnectionOpen once open, printLog with each text
    /// message, OnError when the connection fails or drops. Dispose closes it without an OnError.
    /// </summary>
    public class OmniWebSocket : IDisposable
    {
        private readonly IPrintLog listener;
        private readonly object sendLock = new object();
        private ClientWebSocket socket;
        private CancellationTokenSource cancel;
        private bool disposed;

        public OmniWebSocket(IPrintLog listener)
        {
            this.listener = listener;
            Connect();
        }

        private static Uri SocketUri()
        {
            UriBuilder uri = new UriBuilder(ServerUrl.WebSocket);
            uri.Scheme = uri.Scheme == "https" ? "wss" : uri.Scheme == "http" ? "ws" : uri.Scheme;
            uri.Port = uri.Uri.IsDefaultPort ? -1 : uri.Port;
            return uri.Uri;
        }

        private void Connect()
        {
            ClientWebSocket opened = new ClientWebSocket();
            CancellationTokenSource token = new CancellationTokenSource();
            socket = opened;
            cancel = token;
            Task.Run(() => Run(opened, token.Token));
        }

        private async Task Run(ClientWebSocket opened, CancellationToken token)
        {
            try
            {
                await opened.ConnectAsync(SocketUri(), token);
                // The feed stores this socket only once the constructor has returned; it must
                // see it open before it can send its connection request.
                for (int i = 0; i < 200 && listener is OmneFeeder feeder && !feeder.SocketStatus(); i++)
                {
                    await Task.Delay(10, token);
                }
                listener.ConnectionOpen();
                await Receive(opened, token);
            }
            catch (Exception e)
            {
                Log.print("OmniWebSocket: " + e.Message);
            }
            if (!token.IsCancellationRequested && !disposed)
            {
                listener.OnError();
            }
        }

        private async Task Receive(ClientWebSocket opened, CancellationToken token)
        {
            byte[] buffer = new byte[8192];
            while (opened.State == WebSocketState.Open)
            {
                using (MemoryStream message = new MemoryStream())
                {
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await opened.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            return;
                        }
                        message.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage);
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        listener.printLog(Encoding.UTF8.GetString(message.ToArray()));
                    }
                }
            }
        }

        public bool SocketStatus()
        {
            return socket != null && socket.State == WebSocketState.Open;
        }

        /// <summary>
        /// Sends one text message; nothing is sent while the socket is not open.
        /// </summary>
        public void send(string message)
        {
            lock (sendLock)
            {
                ClientWebSocket current = socket;
                if (current == null || current.State != WebSocketState.Open)
                {
                    return;
                }
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(message);
                    current.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, cancel.Token).Wait(TimeSpan.FromSeconds(10));
                }
                catch (Exception e)
                {
                    Log.print("OmniWebSocket send: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Opens the socket again when it is neither open nor opening.
        /// </summary>
        public void InitializeIFEnable()
        {
            if (!disposed && socket.State != WebSocketState.Open && socket.State != WebSocketState.Connecting)
            {
                cancel.Cancel();
                Connect();
            }
        }

        public void Dispose()
        {
            disposed = true;
            cancel?.Cancel();
            try
            {
                socket?.Abort();
                socket?.Dispose();
            }
            catch (Exception e)
            {
                Log.print("OmniWebSocket close: " + e.Message);
            }
        }
    }
}

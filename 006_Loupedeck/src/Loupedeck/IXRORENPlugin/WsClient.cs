/*
 * ConnectAsync replaces the socket, raises ConnectionstatusChanged(true) once the handshake
 * succeeds and starts a receive loop on that socket. The loop joins frames into whole messages,
 * decodes text messages as UTF-8 and ends on a close frame or any exception, then raises
 * ConnectionstatusChanged(false). SendMessage writes to the current socket under a lock, so
 * messages from several threads go out one at a time.
 */
namespace Loupedeck.IXRORENPlugin
{
    using System;
    using System.IO;
    using System.Net.WebSockets;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Websocket client for the remote API: each connect opens a new socket, and a receive loop raises
    /// TextMessageReceived per text message and ConnectionstatusChanged(false) when the connection is lost.
    /// </summary>
    public class WsClient : IDisposable
    {
        private ClientWebSocket socket;
        private readonly Object sendLock = new Object();

        public event EventHandler<WsClient, String> TextMessageReceived;

        public event EventHandler<WsClient, Boolean> ConnectionstatusChanged;

        public Boolean IsConnected => this.socket?.State == WebSocketState.Open;

        public async Task ConnectAsync(String url, CancellationToken cancellationToken)
        {
            // The previous socket is disposed before a new one is made, which ends any receive
            // loop still reading from it.
            this.socket?.Dispose();
            var newSocket = new ClientWebSocket();
            this.socket = newSocket;
            await newSocket.ConnectAsync(new Uri(url), cancellationToken);
            this.ConnectionstatusChanged?.Invoke(this, true);
            // The loop is given the socket it was started for, so it never reads from one that a
            // later ConnectAsync has put in its place.
            _ = Task.Run(() => this.ReceiveLoop(newSocket));
        }

        public void SendMessage(String message)
        {
            var bytes = new ArraySegment<Byte>(Encoding.UTF8.GetBytes(message));
            lock (this.sendLock)
            {
                // ClientWebSocket allows one send in progress at a time; the lock and the blocking
                // Wait keep each send finished before the next one starts.
                this.socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            }
        }

        private async Task ReceiveLoop(ClientWebSocket webSocket)
        {
            // A message larger than 16384 bytes arrives over several receives and is joined in the
            // MemoryStream until EndOfMessage.
            var buffer = new Byte[16384];
            try
            {
                while (webSocket.State == WebSocketState.Open)
                {
                    using (var message = new MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            result = await webSocket.ReceiveAsync(new ArraySegment<Byte>(buffer), CancellationToken.None);
                            message.Write(buffer, 0, result.Count);
                        }
                        while (!result.EndOfMessage);

                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            // Answers the server's close so the closing handshake completes before
                            // the loop ends.
                            await webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                            break;
                        }
                        if (result.MessageType == WebSocketMessageType.Text)
                        {
                            this.TextMessageReceived?.Invoke(this, Encoding.UTF8.GetString(message.ToArray()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a dropped connection or a disposed socket, only ends the
                // loop.
                PluginLog.Verbose("Websocket receive: " + ex.Message);
            }
            this.ConnectionstatusChanged?.Invoke(this, false);
        }

        public void Dispose()
        {
            this.socket?.Dispose();
        }
    }
}

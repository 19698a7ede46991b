// Stand-in for the main program's remote websocket API, as the Loupedeck plug-in uses it:
//   IxrorenServer PORT PNGFILE PAGE[,PAGE...] [TAG ...]
// listens on 127.0.0.1:PORT at /serialapi/73446714-7667-4062-88CA-D68920921DB9/LOUPEDECK/{instance}, answers
// RemoteQueryPages with the pages (the first one active), then sends a RemoteImage with the PNG file's bytes for each
// tag, Ids rising from 1. It prints each RemoteEvent and RemoteStateEvent it receives. Each line on its standard
// input goes out to the connected clients as it is. Messages are JSON with the class name in Type.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

if (args.Length < 3 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("usage: IxrorenServer PORT PNGFILE PAGE[,PAGE...] [TAG ...]");
    return 2;
}
byte[] image = File.ReadAllBytes(args[1]);
string[] pages = args[2].Split(',');
string[] tags = args.Skip(3).ToArray();
long imageId = 0;
var clients = new ConcurrentDictionary<WebSocket, SemaphoreSlim>();

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/serialapi/73446714-7667-4062-88CA-D68920921DB9/LOUPEDECK/");
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{port}");

_ = Task.Run(async () =>
{
    string line;
    while ((line = await Console.In.ReadLineAsync()) != null)
    {
        foreach (var client in clients.Keys)
        {
            await Send(client, line);
        }
    }
});

while (true)
{
    var context = await listener.GetContextAsync();
    if (!context.Request.IsWebSocketRequest)
    {
        context.Response.StatusCode = 400;
        context.Response.Close();
        continue;
    }
    var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
    Console.WriteLine("client connected " + context.Request.Url.AbsolutePath);
    clients[socket] = new SemaphoreSlim(1);
    _ = Task.Run(() => Serve(socket));
}

async Task Send(WebSocket socket, string message)
{
    var sendLock = clients[socket];
    await sendLock.WaitAsync();
    try
    {
        await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
    }
    catch (WebSocketException)
    {
    }
    finally
    {
        sendLock.Release();
    }
}

async Task Serve(WebSocket socket)
{
    var buffer = new byte[65536];
    try
    {
        while (socket.State == WebSocketState.Open)
        {
            using var message = new MemoryStream();
            WebSocketReceiveResult result;
            do
            {
                result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                message.Write(buffer, 0, result.Count);
            }
            while (!result.EndOfMessage);
            if (result.MessageType == WebSocketMessageType.Close)
            {
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                break;
            }
            var json = JsonNode.Parse(Encoding.UTF8.GetString(message.ToArray())).AsObject();
            string type = (string)json["Type"];
            switch (type)
            {
                case "RemoteEvent":
                    Console.WriteLine($"RemoteEvent {json["Tag"]} {json["Trigger"]} {json["Value"]}");
                    break;
                case "RemoteStateEvent":
                    Console.WriteLine($"RemoteStateEvent {json["Tag"]} {json["State"]}");
                    break;
                case "RemoteQueryPages":
                    Console.WriteLine("RemoteQueryPages " + json["Id"]);
                    json["QueryResults"] = new JsonArray(pages.Select((page, i) => (JsonNode)new JsonObject
                    {
                        ["PageName"] = page,
                        ["PageId"] = Guid.NewGuid(),
                        ["IsActivePage"] = i == 0,
                        ["IsDefaultPage"] = i == 0,
                    }).ToArray());
                    await Send(socket, json.ToJsonString());
                    foreach (string tag in tags)
                    {
                        var reply = new JsonObject { ["Type"] = "RemoteImage", ["Tag"] = tag, ["Id"] = Interlocked.Increment(ref imageId), ["Image"] = Convert.ToBase64String(image) };
                        await Send(socket, reply.ToJsonString());
                    }
                    break;
                default:
                    Console.WriteLine("unknown message " + type);
                    break;
            }
        }
    }
    catch (Exception ex) when (ex is WebSocketException || ex is System.Text.Json.JsonException)
    {
        Console.WriteLine("client error " + ex.Message);
    }
    clients.TryRemove(socket, out _);
    Console.WriteLine("client gone");
}

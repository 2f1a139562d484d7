// Stand-in for the app's server: a loopback HTTP server for the SDK's calls (devices, password reset,
// flow answers). It keeps what it receives in memory and prints a line per request.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public sealed class Server : IDisposable
{
    readonly HttpListener _listener = new HttpListener();

    Server(int port)
    {
        ApiRoot = $"http://127.0.0.1:{port}/v3/";
        _listener.Prefixes.Add(ApiRoot);
        _listener.Start();
        _ = Serve();
    }

    public string ApiRoot { get; }

    public ConcurrentDictionary<int, JsonObject> Devices { get; } = new ConcurrentDictionary<int, JsonObject>();

    public ConcurrentQueue<string> ResetRequests { get; } = new ConcurrentQueue<string>();

    public ConcurrentQueue<JsonObject> FlowAnswers { get; } = new ConcurrentQueue<JsonObject>();

    // Starts a server on a free loopback port.
    public static Server Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return new Server(port);
    }

    public void Dispose() => _listener.Close();

    async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }
            Handle(context);
        }
    }

    void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        var path = request.Url.AbsolutePath.Substring(new Uri(ApiRoot).AbsolutePath.Length);
        var body = JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd()) as JsonObject ?? new JsonObject();
        Console.WriteLine($"server: {request.HttpMethod} {path} {body.ToJsonString()}");
        var (status, answer) = Route(request.HttpMethod, path, body);
        context.Response.StatusCode = status;
        var bytes = Encoding.UTF8.GetBytes(answer?.ToJsonString() ?? "{}");
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    (int, JsonObject) Route(string method, string path, JsonObject body)
    {
        var parts = path.Split('/');
        switch (method, parts[0], parts.Length)
        {
            case ("POST", "devices", 1):
                lock (Devices)
                {
                    body["id"] = Devices.Count + 1;
                    Devices[Devices.Count + 1] = body;
                }
                return (201, body);
            case ("PATCH", "devices", 2):
                if (!int.TryParse(parts[1], out var id) || !Devices.TryGetValue(id, out var device))
                    return (404, null);
                foreach (var field in body)
                    if (field.Key != "id" && field.Value != null)
                        device[field.Key] = field.Value.DeepClone();
                return (200, device);
            case ("POST", "mobile_users", 2) when parts[1] == "reset_password" && body["email"] != null:
                ResetRequests.Enqueue((string)body["email"]);
                return (200, null);
            case ("POST", "flow_answers", 1) when body["flow"] != null && body["answers"] is JsonObject:
                FlowAnswers.Enqueue(body);
                return (200, null);
            default:
                return (404, null);
        }
    }
}

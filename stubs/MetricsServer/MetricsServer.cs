// Stand-in for the game's metrics server: validates tokens and stores uploaded sessions as files.
using System.Net;
using System.Text;
using System.Text.Json;

public class MetricsServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string directory;

    public string Url { get; }

    public MetricsServer(int port, string directory)
    {
        this.directory = directory;
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Prefixes.Add("http://localhost:" + port + "/");
    }

    public static void Main(string[] args)
    {
        var server = new MetricsServer(int.Parse(args[0]), args[1]);
        server.Start();
        Console.WriteLine("Metrics server listening on " + server.Url + ", storing sessions in " + Path.GetFullPath(args[1]));
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        Directory.CreateDirectory(Path.Combine(directory, "keys"));
        listener.Start();
        Task.Run(Loop);
    }

    public void Stop()
    {
        // Not waiting for the loop: a close that races its GetContextAsync can leave that wait pending for good.
        listener.Close();
    }

    private async Task Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            (int status, string json) = Handle(request.HttpMethod, request.Url.AbsolutePath, body);
            Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + status + " " + json);
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }

    private (int, string) Handle(string method, string path, string body)
    {
        if (method == "POST" && path == "/validate")
        {
            if (Field(body, "token") == "")
            {
                return (400, "{\"error_code\":\"V001\"}");
            }
            string key = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(directory, "keys", key), "");
            return (200, "{\"session_key\":\"" + key + "\"}");
        }
        if (method == "POST" && path == "/upload")
        {
            string key = Field(body, "session_key");
            if (key == null)
            {
                return (400, "{\"error_code\":\"S001\"}");
            }
            if (key == "" || !File.Exists(Path.Combine(directory, "keys", key)))
            {
                return (403, "{\"error_code\":\"S002\"}");
            }
            File.WriteAllText(Path.Combine(directory, key + "_" + Field(body, "game") + ".json"), body);
            return (200, "{\"ok\":true}");
        }
        return (404, "{\"error_code\":\"S404\"}");
    }

    // The named string field of a JSON object body: "" when absent, null when the body is not a JSON object.
    private static string Field(string body, string name)
    {
        try
        {
            using JsonDocument doc = JsonDocument.Parse(body);
            return doc.RootElement.TryGetProperty(name, out JsonElement value) && value.ValueKind == JsonValueKind.String ? value.GetString() : "";
        }
        catch (Exception e) when (e is JsonException || e is InvalidOperationException)
        {
            return null;
        }
    }
}

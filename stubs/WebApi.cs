// Stand-in for the account/portal web API (the sign-in service is not rebuilt): a local
// HttpListener that answers requests from a JSON data file of canned responses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Reads a JSON object mapping each key of method and path to a canned answer, with status 200 when
/// absent and the body kept as a string or as raw JSON. It then listens on a probed loopback port,
/// trying up to five times, and serves from a background thread. Each request is logged in Requests
/// and its body kept as LastBody. The answer is found by path with query, then by path alone, or
/// else is 404 with an empty body.
/// </summary>
public sealed class WebApi : IDisposable
{
    private sealed class Answer
    {
        public int Status;
        public string Body;
    }

    private readonly Dictionary<string, Answer> _answers = new Dictionary<string, Answer>();
    private readonly HttpListener _listener;
    private readonly Thread _thread;
    private volatile string _lastBody;
    private volatile bool _disposed;

    public WebApi(string dataFile)
    {
        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(dataFile)))
        {
            foreach (JsonProperty property in document.RootElement.EnumerateObject())
            {
                Answer answer = new Answer();
                answer.Status = 200;
                answer.Body = "";
                JsonElement value = property.Value;
                if (value.ValueKind == JsonValueKind.Object)
                {
                    JsonElement status;
                    if (value.TryGetProperty("status", out status) && status.ValueKind == JsonValueKind.Number)
                    {
                        answer.Status = status.GetInt32();
                    }
                    JsonElement body;
                    if (value.TryGetProperty("body", out body))
                    {
                        answer.Body = body.ValueKind == JsonValueKind.String ? body.GetString() : body.GetRawText();
                    }
                }
                _answers[property.Name] = answer;
            }
        }

        Exception last = null;
        for (int attempt = 0; attempt < 5 && _listener == null; attempt++)
        {
            int port = FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
                _listener = listener;
                BaseUrl = "http://127.0.0.1:" + port;
            }
            catch (HttpListenerException e)
            {
                last = e;
                listener.Close();
            }
        }
        if (_listener == null)
        {
            throw new InvalidOperationException("WebApi: could not start the listener", last);
        }

        _thread = new Thread(Serve);
        _thread.IsBackground = true;
        _thread.Name = "WebApi";
        _thread.Start();
    }

    public string BaseUrl { get; private set; }

    public List<string> Requests { get; } = new List<string>();

    public string LastBody
    {
        get { return _lastBody; }
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }
        _disposed = true;
        try
        {
            _listener.Stop();
            _listener.Close();
        }
        catch (Exception)
        {
        }
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private void Serve()
    {
        while (!_disposed)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception)
            {
                if (_disposed)
                {
                    return;
                }
                continue;
            }
            try
            {
                Handle(context);
            }
            catch (Exception)
            {
            }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string pathAndQuery = request.Url.PathAndQuery;
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        string key = request.HttpMethod + " " + pathAndQuery;
        lock (Requests)
        {
            Requests.Add(key);
        }
        _lastBody = body;

        Answer answer;
        if (!_answers.TryGetValue(key, out answer))
        {
            _answers.TryGetValue(request.HttpMethod + " " + request.Url.AbsolutePath, out answer);
        }

        HttpListenerResponse response = context.Response;
        byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "" : answer.Body);
        response.StatusCode = answer == null ? 404 : answer.Status;
        response.ContentType = "application/json";
        response.ContentEncoding = Encoding.UTF8;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }
}

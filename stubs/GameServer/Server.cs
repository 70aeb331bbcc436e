// Stand-in for the game's server: answers the game's API calls and serves its downloads from the files of a data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class Server
{
    // The header that SAWWWManagerBase reads: authorised, no error.
    const string Header = "{\"hasSystemError\":0,\"hasError\":0,\"errorCode\":0,\"authFlg\":1,\"isMaintenance\":\"0\"}";

    /// <summary>The header of the API answers: the file that GAME_SERVER_HEADER names while it exists (maintenance, an
    /// error code), else authorised with no error.</summary>
    static string CurrentHeader
    {
        get
        {
            string file = Environment.GetEnvironmentVariable("GAME_SERVER_HEADER");
            return !string.IsNullOrEmpty(file) && File.Exists(file) ? File.ReadAllText(file).Trim() : Header;
        }
    }

    /// <summary>Each request served, "path body" (the posted form, decoded), oldest first.</summary>
    public static readonly List<string> Requests = new List<string>();

    /// <summary>The data folder: GAME_SERVER_DATA, else data/ beside the program.</summary>
    public static string DefaultData
    {
        get
        {
            string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            return string.IsNullOrEmpty(data) ? Path.Combine(AppContext.BaseDirectory, "data") : data;
        }
    }

    /// <summary>Starts serving 127.0.0.1:port from the data folder on a background thread.</summary>
    public static HttpListener Start(int port, string data)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        var thread = new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context, data); }
                catch (Exception ex) { Console.Error.WriteLine("GameServer: " + ex.Message); }
                finally { context.Response.Close(); }
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string data)
    {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
        string root = Path.GetFullPath(data);
        string file = Path.GetFullPath(Path.Combine(root, path));
        // a download that is also the folder of others (an asset bundle manifest beside its bundles) is that folder's index
        if (Directory.Exists(file)) file = Path.Combine(file, "index");
        var response = context.Response;
        if (!file.StartsWith(root) || !File.Exists(file))
        {
            Log(context.Request.HttpMethod + " " + path + " -> 404");
            response.StatusCode = 404;
            return;
        }
        using (var reader = new StreamReader(context.Request.InputStream))
        {
            string posted = Uri.UnescapeDataString(reader.ReadToEnd().Replace('+', ' '));
            Log(context.Request.HttpMethod + " " + path + (posted.Length > 0 ? " " + posted : ""));
            lock (Requests) Requests.Add(path + " " + posted);
        }
        byte[] body;
        if (path.StartsWith("appli/") && path.EndsWith(".json"))
        {
            // an API: its data file holds the result; the header carries the user's base values (baseParam.json), if any
            string header = CurrentHeader.Trim(), baseParam = Path.Combine(root, "baseParam.json");
            if (File.Exists(baseParam))
                header = header.TrimEnd('}') + ",\"baseParam\":" + System.Text.Json.JsonSerializer.Serialize(File.ReadAllText(baseParam).Trim()) + "}";
            body = Encoding.UTF8.GetBytes("{\"header\":" + header + ",\"result\":" + File.ReadAllText(file) + "}");
            response.ContentType = "application/json";
        }
        else
        {
            // a download (version information, a database, ...)
            body = File.ReadAllBytes(file);
            response.ContentType = path.EndsWith(".json") ? "application/json" : "application/octet-stream";
        }
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
    }

    static void Log(string line)
    {
        if (Environment.GetEnvironmentVariable("GAME_SERVER_QUIET") != "1") Console.WriteLine("GameServer: " + line);
    }
}

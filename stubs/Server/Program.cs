// Stand-in for the game's scenario repository, data server and score database: serves a folder's files on 127.0.0.1 and keeps what is posted to it.
// Usage: dotnet run --project stubs/Server -- PORT [FOLDER]   (FOLDER defaults to stubs/Server/scenarios)
//   GET /       a JSON array with {"name": file} per file in FOLDER (names only, sorted)
//   GET /NAME   what was last posted to NAME, else the file's text, else 404
//   POST /NAME  the body (e.g. the form "score=87") is kept under NAME; answers "OK"
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

static class Program
{
    static readonly ConcurrentDictionary<string, string> posted = new ConcurrentDictionary<string, string>();

    static int Main(string[] args)
    {
        int port;
        if (args.Length < 1 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
        {
            Console.Error.WriteLine("usage: Server PORT [FOLDER]");
            return 2;
        }
        string folder = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(ProjectDir(), "scenarios"));
        string prefix = "http://127.0.0.1:" + port + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Serving " + folder);
        Console.WriteLine("Listening on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try { Handle(context, folder); }
            catch (Exception e) { Console.WriteLine("  failed: " + e.Message); }
            finally { context.Response.Close(); }
        }
    }

    static void Handle(HttpListenerContext context, string folder)
    {
        HttpListenerRequest request = context.Request;
        Console.WriteLine(request.HttpMethod + " " + request.RawUrl);
        string name = Uri.UnescapeDataString(request.Url.AbsolutePath.TrimStart('/'));
        if (request.HttpMethod == "POST" && name.Length > 0)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                posted[name] = reader.ReadToEnd();
            Answer(context, 200, "text/plain", "OK");
        }
        else if (request.HttpMethod != "GET" && request.HttpMethod != "HEAD")
            Answer(context, 405, "text/plain", "Method not allowed");
        else if (name.Length == 0)
        {
            string[] files = Directory.Exists(folder)
                ? Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray()
                : new string[0];
            Answer(context, 200, "application/json", "[" + string.Join(",", files.Select(f => "{\"name\":" + JsonString(f) + "}")) + "]");
        }
        else if (posted.TryGetValue(name, out string kept))
            Answer(context, 200, "text/plain", kept);
        else
        {
            string path = Path.GetFullPath(Path.Combine(folder, name));
            bool inside = Path.GetDirectoryName(path) == folder.TrimEnd(Path.DirectorySeparatorChar);
            if (inside && File.Exists(path))
                Answer(context, 200, name.EndsWith(".json", StringComparison.Ordinal) ? "application/json" : "text/plain", File.ReadAllText(path));
            else
                Answer(context, 404, "text/plain", "Not found: " + name);
        }
    }

    static void Answer(HttpListenerContext context, int status, string type, string text)
    {
        byte[] body = Encoding.UTF8.GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = type + "; charset=utf-8";
        context.Response.ContentLength64 = body.Length;
        if (context.Request.HttpMethod != "HEAD") context.Response.OutputStream.Write(body, 0, body.Length);
    }

    static string JsonString(string s)
    {
        StringBuilder b = new StringBuilder("\"");
        foreach (char c in s)
        {
            if (c == '"' || c == '\\') b.Append('\\').Append(c);
            else if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
            else b.Append(c);
        }
        return b.Append('"').ToString();
    }

    // The folder of this project (the one with Server.csproj above the build output), where the default scenarios folder lies.
    static string ProjectDir()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "Server.csproj"))) return dir.FullName;
        return Directory.GetCurrentDirectory();
    }
}

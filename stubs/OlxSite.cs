// Stand-in for the classifieds site that App.OlxUrl names: a small HttpListener server on the
// loopback prefix it is given, serving offers and sellers from site.json beside it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public static class OlxSite
{
    public static HttpListener Start(string prefix)
    {
        JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.json")));
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening) try { Answer(listener.GetContext(), data); } catch (Exception) { }
        }) { IsBackground = true }.Start();
        return listener;
    }

    // /api/v1/offers/?query=Q&page=N: three offers a page whose title holds Q in any case;
    // /api/v1/users/ID/: one seller, 404 when unknown.
    static void Answer(HttpListenerContext c, JObject data)
    {
        string[] path = c.Request.Url.AbsolutePath.Trim('/').Split('/');
        var query = c.Request.QueryString;
        JToken body = path.Length == 3 && path[2] == "offers"
            ? new JArray(data["offers"].Where(o => ((string)o["title"]).IndexOf(query["query"] ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
                .Skip((int.Parse(query["page"] ?? "1") - 1) * 3).Take(3))
            : data["users"].FirstOrDefault(u => path.Length == 4 && path[2] == "users" && (string)u["id"] == path[3]);
        byte[] bytes = Encoding.UTF8.GetBytes(body == null ? "{}" : new JObject(new JProperty("data", body)).ToString());
        c.Response.StatusCode = body == null ? 404 : 200;
        c.Response.OutputStream.Write(bytes, 0, bytes.Length);
        c.Response.Close();
    }

    // Run alone: Stubs.exe http://127.0.0.1:8080/
    static void Main(string[] args)
    {
        Start(args[0]);
        Console.WriteLine("Serving on " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}

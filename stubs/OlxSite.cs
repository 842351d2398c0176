// Stand-in for the classifieds site that App.OlxUrl names: a small HttpListener server on the
// loopback prefix it is given, serving offers and sellers from site.json beside it.
// Run alone: Stubs.exe http://127.0.0.1:8080/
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
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.json");
        JObject data = JObject.Parse(File.ReadAllText(file));
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try { Answer(listener.GetContext(), data); } catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    // GET /api/v1/offers/?query=Q&page=N: three offers a page whose title holds Q in any case.
    // GET /api/v1/users/ID/: one seller, 404 when unknown.
    static void Answer(HttpListenerContext c, JObject data)
    {
        string[] parts = c.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        JToken body = null;
        if (parts.Length == 3 && parts[2] == "offers")
        {
            string q = c.Request.QueryString["query"] ?? "";
            int page = int.TryParse(c.Request.QueryString["page"], out int p) ? p : 1;
            body = new JArray(data["offers"].Where(o => ((string)o["title"]).IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0)
                .Skip((page - 1) * 3).Take(3));
        }
        else if (parts.Length == 4 && parts[2] == "users")
        {
            body = data["users"].FirstOrDefault(u => (string)u["id"] == parts[3]);
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body == null ? "{}" : new JObject(new JProperty("data", body)).ToString());
        c.Response.StatusCode = body == null ? 404 : 200;
        c.Response.ContentType = "application/json";
        c.Response.OutputStream.Write(bytes, 0, bytes.Length);
        c.Response.Close();
    }

    static void Main(string[] args)
    {
        Start(args[0]);
        Console.WriteLine("Serving on " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}

// Stand-in for the Jaldatix condominium portal API (reservations), for tests and runs on 127.0.0.1.
// POST auth/token issues a token for a client (client_credentials with a non-empty secret);
// POST reservations/{id}/{method} records the billing state of a reservation (body kept);
// DELETE reservations/{id} cancels it with the reason sent. Every call needs a token it issued.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public partial class JaldatixServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();

    /// <summary>Reservation id → last method received ("invoiced", "paid", "uninvoiced", "cancelled").</summary>
    public ConcurrentDictionary<string, string> Situacao { get; } = new ConcurrentDictionary<string, string>();
    /// <summary>Reservation id → last JSON body received.</summary>
    public ConcurrentDictionary<string, string> Corpo { get; } = new ConcurrentDictionary<string, string>();

    public string Url { get; }

    public JaldatixServer(int port)
    {
        Url = "http://127.0.0.1:" + port + "/jaldatix/";
        _listener.Prefixes.Add(Url);
    }

    public JaldatixServer Start()
    {
        _listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
        return this;
    }

    private void Loop()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = _listener.GetContext(); } catch { return; }
            try { Handle(ctx); } catch (Exception ex) { Reply(ctx, 500, "{\"error\":\"" + ex.Message.Replace("\"", "'") + "\"}"); }
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath.Substring("/jaldatix/".Length).Trim('/');
        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        string[] parts = path.Split('/');

        if (path == "auth/token" && ctx.Request.HttpMethod == "POST")
        {
            // Parsed here: System.Web's HttpUtility would switch the process to the web configuration.
            NameValueCollection form = new NameValueCollection();
            foreach (string par in body.Split('&'))
            {
                int i = par.IndexOf('=');
                if (i > 0)
                    form[Uri.UnescapeDataString(par.Substring(0, i).Replace('+', ' '))] = Uri.UnescapeDataString(par.Substring(i + 1).Replace('+', ' '));
            }
            if (form["grant_type"] != "client_credentials" || string.IsNullOrEmpty(form["client_id"]) || string.IsNullOrEmpty(form["client_secret"]))
            {
                Reply(ctx, 401, "{\"error\":\"invalid_client\"}");
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            _tokens[token] = form["client_id"];
            // The token stays in _tokens for as long as the process runs, so it is still accepted
            // after the 3600 seconds it reports in expires_in. Under OAuth 2.0, an access token
            // lapses after that many seconds.
            Reply(ctx, 200, "{\"access_token\":\"" + token + "\",\"expires_in\":3600,\"refresh_expires_in\":0,\"token_type\":\"Bearer\",\"scope\":\"reservations\"}");
            return;
        }

        string auth = ctx.Request.Headers["Authorization"] ?? "";
        if (!auth.StartsWith("Bearer ") || !_tokens.ContainsKey(auth.Substring(7)))
        {
            Reply(ctx, 401, "{\"error\":\"unauthorized\"}");
            return;
        }

        if (parts.Length == 3 && parts[0] == "reservations" && ctx.Request.HttpMethod == "POST")
        {
            Situacao[parts[1]] = parts[2];
            Corpo[parts[1]] = body;
            Reply(ctx, 200, "{\"id\":\"" + parts[1] + "\",\"status\":\"" + parts[2] + "\"}");
            return;
        }

        if (parts.Length == 2 && parts[0] == "reservations" && ctx.Request.HttpMethod == "DELETE")
        {
            if (!Situacao.ContainsKey(parts[1]))
            {
                Reply(ctx, 404, "{\"situacao\":0,\"msg\":\"Reserva " + parts[1] + " não encontrada\"}");
                return;
            }
            Situacao[parts[1]] = "cancelled";
            Corpo[parts[1]] = body;
            Reply(ctx, 200, "{\"situacao\":1,\"msg\":\"Reserva " + parts[1] + " cancelada\"}");
            return;
        }

        Reply(ctx, 404, "{\"error\":\"not found\"}");
    }

    private static void Reply(HttpListenerContext ctx, int status, string json)
    {
        byte[] data = Encoding.UTF8.GetBytes(json);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json";
        ctx.Response.ContentLength64 = data.Length;
        ctx.Response.OutputStream.Write(data, 0, data.Length);
        ctx.Response.Close();
    }

    public void Dispose()
    {
        try { _listener.Stop(); _listener.Close(); } catch { }
    }
}

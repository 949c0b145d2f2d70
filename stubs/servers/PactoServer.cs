// Stand-in for the Pacto postal-mail API (send.asp, status.asp, approve_reject.asp) and for the
// control registry (RegistroPacto/InsereProcesso), for tests and runs on 127.0.0.1.
// A batch sent is kept and gets a number; its status follows what was done with it
// (received, approved or rejected, with the history of those steps).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

public partial class PactoServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private int _ultimoEnvio;

    public class Envio
    {
        public int Id;
        public string CodCliente;
        public string CodServico;
        public string Json;
        public int Situacao = 1;
        public string Descricao = "Recebido";
        public List<object[]> Historico = new List<object[]>();
    }

    /// <summary>Batches received, by number.</summary>
    public ConcurrentDictionary<int, Envio> Envios { get; } = new ConcurrentDictionary<int, Envio>();
    /// <summary>Control records posted to RegistroPacto/InsereProcesso (JSON).</summary>
    public ConcurrentQueue<string> Registros { get; } = new ConcurrentQueue<string>();

    public string Url { get; }
    public string UrlRegistro { get; }

    public PactoServer(int port)
    {
        Url = "http://127.0.0.1:" + port + "/api/envio/";
        UrlRegistro = "http://127.0.0.1:" + port + "/RegistroPacto/InsereProcesso";
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public PactoServer Start()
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
            try { Handle(ctx); } catch (Exception ex) { Reply(ctx, 500, new { status_code = 500, message = ex.Message }); }
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath;
        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        JavaScriptSerializer js = new JavaScriptSerializer();

        if (path.EndsWith("/RegistroPacto/InsereProcesso"))
        {
            Registros.Enqueue(body);
            Reply(ctx, 200, new { status_code = 200, message = "ok" });
            return;
        }

        string token = ctx.Request.Headers["api_token"];
        string cliente = ctx.Request.Headers["cod_cliente"];
        if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(cliente))
        {
            Reply(ctx, 200, new { status_code = 401, message = "Token ou cliente não informado" });
            return;
        }

        if (path.EndsWith("/send.asp"))
        {
            js.DeserializeObject(body); // must be JSON
            Envio envio = new Envio { Id = Interlocked.Increment(ref _ultimoEnvio), CodCliente = cliente, CodServico = ctx.Request.Headers["cod_servico"], Json = body };
            envio.Historico.Add(new object[] { 1, "Recebido", DateTime.Now });
            Envios[envio.Id] = envio;
            Reply(ctx, 200, new { status_code = 200, message = "Envio recebido", id_envio = envio.Id });
            return;
        }

        if (path.EndsWith("/status.asp"))
        {
            Envio envio;
            int id;
            if (!int.TryParse(ctx.Request.Headers["id_envio"], out id) || !Envios.TryGetValue(id, out envio) || envio.CodCliente != cliente)
            {
                Reply(ctx, 200, new { status_code = 404, process_status_description = "Envio não encontrado" });
                return;
            }
            List<object> historico = new List<object>();
            foreach (object[] h in envio.Historico)
                historico.Add(new { process_id = h[0], process_description = h[1], process_date_time = ((DateTime)h[2]).ToString("s") });
            Reply(ctx, 200, new
            {
                status_code = 200,
                service_code = envio.CodServico,
                process_status_code = envio.Situacao,
                process_status_description = envio.Descricao,
                process_status_date = ((DateTime)envio.Historico[envio.Historico.Count - 1][2]).ToString("s"),
                lots = new[] { new {
                    lot_number = envio.Id,
                    process_status_code = envio.Situacao,
                    process_status_description = envio.Descricao,
                    process_status_date = ((DateTime)envio.Historico[envio.Historico.Count - 1][2]).ToString("s"),
                    link_modelo = Url + "modelo.asp?id_envio=" + envio.Id,
                    history = historico,
                    base64 = new { type = "json", content = Convert.ToBase64String(Encoding.UTF8.GetBytes(envio.Json)) } } }
            });
            return;
        }

        if (path.EndsWith("/approve_reject.asp"))
        {
            Dictionary<string, object> req = js.Deserialize<Dictionary<string, object>>(body);
            Envio envio;
            if (!Envios.TryGetValue(Convert.ToInt32(req["id_envio"]), out envio) || envio.CodCliente != cliente)
            {
                Reply(ctx, 200, new { status_code = 404, message = "Envio não encontrado" });
                return;
            }
            bool aprovado = Convert.ToInt32(req["action"]) == 1;
            envio.Situacao = aprovado ? 2 : 3;
            envio.Descricao = aprovado ? "Aprovado" : "Rejeitado: " + req["message"];
            envio.Historico.Add(new object[] { envio.Situacao, envio.Descricao, DateTime.Now });
            Reply(ctx, 200, new { status_code = 200, message = envio.Descricao });
            return;
        }

        Reply(ctx, 404, new { status_code = 404, message = "not found" });
    }

    private static void Reply(HttpListenerContext ctx, int status, object resposta)
    {
        byte[] data = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(resposta));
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

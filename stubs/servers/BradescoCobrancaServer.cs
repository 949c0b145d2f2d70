// Stand-in for Bradesco's online boleto registration (JSON over HTTP), for tests and runs on
// 127.0.0.1: a POST of the registration request is checked field by field and answered with
// cdErro "0" and the slip's number, or with cdErro "1" and the first field that fails.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

public partial class BradescoCobrancaServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly JavaScriptSerializer _json = new JavaScriptSerializer();

    /// <summary>nuTitulo → request received, for every slip registered.</summary>
    public ConcurrentDictionary<string, Dictionary<string, object>> Registrados { get; } = new ConcurrentDictionary<string, Dictionary<string, object>>();

    public string Url { get; }

    public BradescoCobrancaServer(int port)
    {
        Url = "http://127.0.0.1:" + port + "/bradesco/registro/";
        _listener.Prefixes.Add(Url);
    }

    public BradescoCobrancaServer Start()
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
            try { Handle(ctx); }
            catch (Exception ex) { Reply(ctx, 500, Resposta("1", "Erro: " + ex.Message, null)); }
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        if (ctx.Request.HttpMethod != "POST")
        {
            Reply(ctx, 405, Resposta("1", "Metodo nao permitido", null));
            return;
        }
        string corpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, object> pedido = _json.Deserialize<Dictionary<string, object>>(corpo);

        string erro = Valida(pedido);
        if (erro != null)
        {
            Reply(ctx, 200, Resposta("1", erro, null));
            return;
        }
        string titulo = Convert.ToString(pedido["nuTitulo"]);
        Registrados[titulo] = pedido;
        Reply(ctx, 200, Resposta("0", "Titulo registrado", titulo));
    }

    private static string Valida(Dictionary<string, object> pedido)
    {
        foreach (string campo in new[] { "nuCPFCNPJ", "nuNegociacao", "nuTitulo", "dtEmissaoTitulo", "dtVencimentoTitulo", "nomePagador", "nuCpfcnpjPagador" })
        {
            object valor;
            if (!pedido.TryGetValue(campo, out valor) || string.IsNullOrWhiteSpace(Convert.ToString(valor)))
                return campo + " nao informado";
        }
        decimal nominal;
        if (!decimal.TryParse(Convert.ToString(pedido["vlNominalTitulo"] ?? ""), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out nominal) || nominal <= 0)
            return "vlNominalTitulo invalido";
        DateTime emissao, vencto;
        if (DateTime.TryParseExact(Convert.ToString(pedido["dtEmissaoTitulo"]), "dd.MM.yyyy", null, System.Globalization.DateTimeStyles.None, out emissao)
            && DateTime.TryParseExact(Convert.ToString(pedido["dtVencimentoTitulo"]), "dd.MM.yyyy", null, System.Globalization.DateTimeStyles.None, out vencto)
            && vencto < emissao)
            return "dtVencimentoTitulo anterior a dtEmissaoTitulo";
        return null;
    }

    private string Resposta(string cdErro, string msgErro, string titulo)
    {
        var r = new Dictionary<string, object> { { "cdErro", cdErro }, { "msgErro", msgErro } };
        if (titulo != null) r["nuTituloGerado"] = titulo;
        return _json.Serialize(r);
    }

    private static void Reply(HttpListenerContext ctx, int status, string json)
    {
        byte[] corpo = Encoding.UTF8.GetBytes(json);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.ContentLength64 = corpo.Length;
        ctx.Response.OutputStream.Write(corpo, 0, corpo.Length);
        ctx.Response.Close();
    }

    public void Dispose()
    {
        try { _listener.Stop(); _listener.Close(); } catch { }
    }
}

// Stand-in for Santander's online boleto registration (two SOAP services), for tests and runs on
// 127.0.0.1: the ticket service (operation "create") keeps the slip data it receives and answers a
// ticket for it; the registration service (operation "registraTitulo") looks the ticket up and
// answers situacao "00" for a slip whose data holds, or an error code and text for what it lacks.
// Each answer is built from the request, in the request's own namespace.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

public partial class SantanderCobrancaServer : IDisposable
{
    private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    private readonly HttpListener _listener = new HttpListener();
    private readonly ConcurrentDictionary<string, Dictionary<string, string>> _tickets = new ConcurrentDictionary<string, Dictionary<string, string>>();

    /// <summary>NSU → slip data of every slip registered.</summary>
    public ConcurrentDictionary<string, Dictionary<string, string>> Registrados { get; } = new ConcurrentDictionary<string, Dictionary<string, string>>();

    public string UrlTicket { get; }
    public string UrlRegistro { get; }

    public SantanderCobrancaServer(int port)
    {
        string raiz = "http://127.0.0.1:" + port + "/santander/";
        UrlTicket = raiz + "ticket";
        UrlRegistro = raiz + "cobranca";
        _listener.Prefixes.Add(raiz);
    }

    public SantanderCobrancaServer Start()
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
            catch (Exception ex) { Reply(ctx, 500, Fault(ex.Message)); }
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        XDocument pedido = XDocument.Load(ctx.Request.InputStream);
        XElement operacao = pedido.Root.Element(Soap + "Body").Elements().First();
        XNamespace ns = operacao.Name.Namespace;

        if (operacao.Name.LocalName == "create")
        {
            XElement req = operacao.Elements().First();
            Dictionary<string, string> dados = req.Descendants("entry")
                .ToDictionary(e => (string)e.Element("key"), e => (string)e.Element("value"));
            if ((string)req.Element("sistema") == null || dados.Count == 0)
            {
                Reply(ctx, 500, Fault("TicketRequest sem sistema ou sem dados"));
                return;
            }
            string ticket = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            _tickets[ticket] = dados;
            Reply(ctx, 200, Envelope(new XElement(ns + "createResponse",
                new XElement("TicketResponse", new XElement("ticket", ticket)))));
        }
        else if (operacao.Name.LocalName == "registraTitulo")
        {
            XElement dto = operacao.Element("dto");
            string nsu = (string)dto.Element("nsu");
            Dictionary<string, string> dados;
            string situacao = "00", erro = "";
            if (!_tickets.TryRemove((string)dto.Element("ticket") ?? "", out dados))
            {
                situacao = "20"; erro = "TICKET INVALIDO OU JA UTILIZADO";
            }
            else
            {
                erro = Valida(dados);
                if (erro != "")
                    situacao = "20";
                else
                    Registrados[nsu] = dados;
            }
            Reply(ctx, 200, Envelope(new XElement(ns + "registraTituloResponse",
                new XElement("return",
                    new XElement("descricaoErro", erro),
                    new XElement("dtNsu", (string)dto.Element("dtNsu")),
                    new XElement("estacao", (string)dto.Element("estacao")),
                    new XElement("nsu", nsu),
                    new XElement("situacao", situacao),
                    new XElement("tpAmbiente", (string)dto.Element("tpAmbiente"))))));
        }
        else
        {
            Reply(ctx, 500, Fault("Operacao desconhecida: " + operacao.Name.LocalName));
        }
    }

    /// <summary>The checks a registration makes on the slip data carried by the ticket.</summary>
    private static string Valida(Dictionary<string, string> dados)
    {
        string valor;
        decimal nominal;
        // Only five checks are made on the slip data: a positive nominal value, five required
        // fields that are not blank, and a due date that is not before the issue date when both
        // parse as ddMMyyyy. Data that passes these checks is registered even if the bank's
        // service would reject it for other reasons.
        if (!dados.TryGetValue("TITULO.VL-NOMINAL", out valor) || !decimal.TryParse(valor, out nominal) || nominal <= 0)
            return "VALOR NOMINAL INVALIDO";
        foreach (string campo in new[] { "CONVENIO.COD-CONVENIO", "PAGADOR.NUM-DOC", "PAGADOR.NOME", "TITULO.NOSSO-NUMERO", "TITULO.DT-VENCTO" })
            if (!dados.TryGetValue(campo, out valor) || string.IsNullOrWhiteSpace(valor))
                return campo + " NAO INFORMADO";
        DateTime vencto, emissao;
        string dtEmissao;
        dados.TryGetValue("TITULO.DT-EMISSAO", out dtEmissao);
        if (DateTime.TryParseExact(dados["TITULO.DT-VENCTO"], "ddMMyyyy", null, System.Globalization.DateTimeStyles.None, out vencto)
            && DateTime.TryParseExact(dtEmissao ?? "", "ddMMyyyy", null, System.Globalization.DateTimeStyles.None, out emissao)
            && vencto < emissao)
            return "DATA DE VENCIMENTO ANTERIOR A EMISSAO";
        return "";
    }

    private static string Envelope(XElement corpo)
    {
        return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
            new XElement(Soap + "Body", corpo))).ToString();
    }

    private static string Fault(string texto)
    {
        return Envelope(new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", texto)));
    }

    private static void Reply(HttpListenerContext ctx, int status, string xml)
    {
        byte[] corpo = Encoding.UTF8.GetBytes(xml);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "text/xml; charset=utf-8";
        ctx.Response.ContentLength64 = corpo.Length;
        ctx.Response.OutputStream.Write(corpo, 0, corpo.Length);
        ctx.Response.Close();
    }

    public void Dispose()
    {
        try { _listener.Stop(); _listener.Close(); } catch { }
    }
}

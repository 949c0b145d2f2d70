// Base of the HTTP stand-ins of 003 SyvaVia's remote services (WsLicenca, WsAtualizacao, SaaS API,
// wsMonitoramentoSAAS, Backend, Middleware, CEP, house-rules API...): an HttpListener on 127.0.0.1 at a
// free port that keeps every request it receives and hands it to the service's own handler.
// SOAP 1.1 document/literal helpers read the operation and its parameters and write the response
// element with XmlSerializer, as an ASMX service does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace servers
{
    public abstract partial class ServidorHttp : IDisposable
    {
        /// <summary>One request received: method, path with query, headers and body.</summary>
        public partial class Requisicao
        {
            public string Metodo;
            public string Caminho;
            public Dictionary<string, string> Cabecalhos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Corpo;
            /// <summary>SOAP: operation name and its parameters (element name → inner XML text).</summary>
            public string Operacao;
            public Dictionary<string, string> Parametros = new Dictionary<string, string>();
        }

        /// <summary>Answer of a handler.</summary>
        protected partial class Resposta
        {
            public int Status = 200;
            public string TipoConteudo = "application/json; charset=utf-8";
            public byte[] Corpo = new byte[0];

            public static Resposta Texto(int status, string tipo, string texto)
            {
                return new Resposta { Status = status, TipoConteudo = tipo, Corpo = Encoding.UTF8.GetBytes(texto ?? string.Empty) };
            }
        }

        private readonly HttpListener _listener = new HttpListener();
        public readonly List<Requisicao> Requisicoes = new List<Requisicao>();

        /// <summary>Base address, ending with "/".</summary>
        public string Url { get; private set; }

        protected ServidorHttp()
        {
            int porta = PortaLivre();
            Url = "http://127.0.0.1:" + porta + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // Requests are taken one at a time on this single background thread, so a handler that
            // blocks holds back every later request, whereas a service hosted in IIS serves
            // requests concurrently.
            new Thread(Atender) { IsBackground = true }.Start();
        }

        /// <summary>A port of 127.0.0.1 that is free now.</summary>
        public static int PortaLivre()
        {
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            return porta;
        }

        protected abstract Resposta Tratar(Requisicao requisicao);

        private void Atender()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                Resposta resposta;
                try
                {
                    Requisicao r = new Requisicao { Metodo = ctx.Request.HttpMethod, Caminho = ctx.Request.Url.PathAndQuery };
                    foreach (string chave in ctx.Request.Headers.AllKeys)
                        r.Cabecalhos[chave] = ctx.Request.Headers[chave];
                    using (StreamReader leitor = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        r.Corpo = leitor.ReadToEnd();
                    if (r.Cabecalhos.ContainsKey("SOAPAction") || (ctx.Request.ContentType ?? "").Contains("xml") && r.Corpo.Contains("Envelope"))
                        LerSoap(r);
                    lock (Requisicoes)
                        Requisicoes.Add(r);
                    resposta = Tratar(r);
                }
                catch (Exception ex)
                {
                    resposta = FalhaSoap(ex.Message);
                }
                try
                {
                    ctx.Response.StatusCode = resposta.Status;
                    ctx.Response.ContentType = resposta.TipoConteudo;
                    ctx.Response.ContentLength64 = resposta.Corpo.Length;
                    ctx.Response.OutputStream.Write(resposta.Corpo, 0, resposta.Corpo.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }
        }

        #region SOAP

        private static void LerSoap(Requisicao r)
        {
            XDocument doc = XDocument.Parse(r.Corpo);
            XElement corpo = null;
            foreach (XElement e in doc.Root.Elements())
                if (e.Name.LocalName == "Body") corpo = e;
            XElement operacao = null;
            // The operation is the first element inside the Body, whatever the SOAPAction header
            // says, whereas an ASMX service by default picks the operation from SOAPAction.
            foreach (XElement e in corpo.Elements()) { operacao = e; break; }
            r.Operacao = operacao.Name.LocalName;
            foreach (XElement p in operacao.Elements())
                r.Parametros[p.Name.LocalName] = p.HasElements ? string.Concat(p.Nodes()) : p.Value;
        }

        /// <summary>Response element &lt;{operacao}Response&gt; holding &lt;{operacao}Result&gt; (null: void).</summary>
        protected static Resposta RespostaSoap(string ns, string operacao, object resultado)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>");
            sb.Append("<" + operacao + "Response xmlns=\"" + ns + "\">");
            if (resultado != null)
                sb.Append(Serializar(resultado, operacao + "Result", ns));
            sb.Append("</" + operacao + "Response></soap:Body></soap:Envelope>");
            return Resposta.Texto(200, "text/xml; charset=utf-8", sb.ToString());
        }

        protected static string Serializar(object valor, string elemento, string ns)
        {
            XmlSerializer serializador = new XmlSerializer(valor.GetType(), new XmlRootAttribute(elemento) { Namespace = ns });
            StringWriter sw = new StringWriter();
            using (XmlWriter xw = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
                serializador.Serialize(xw, valor);
            return sw.ToString();
        }

        protected static Resposta FalhaSoap(string mensagem)
        {
            return Resposta.Texto(500, "text/xml; charset=utf-8",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + System.Security.SecurityElement.Escape(mensagem) +
                "</faultstring></soap:Fault></soap:Body></soap:Envelope>");
        }

        #endregion

        public virtual void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (Exception) { }
        }
    }
}

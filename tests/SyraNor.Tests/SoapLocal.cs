// Test helper: a local SOAP endpoint on 127.0.0.1 (a free port) for the product's web services
// (wsTalsaRia.asmx, wsReports.asmx). It records every request (path, operation, header and
// parameters) and answers each operation with the value the test hands in for it, serialized as
// an ASMX document/literal service would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Telmerix.Tests
{
    public sealed class SoapLocal : IDisposable
    {
        public const string Ns = "http://tempuri.org/";

        public sealed class Pedido
        {
            public string Caminho;
            public string Operacao;
            public XElement Cabecalho;
            public XElement Corpo;

            public string Parametro(string nome)
            {
                XElement e = Corpo.Element(XName.Get(nome, Ns));
                return e == null ? null : e.Value;
            }

            public string Autenticacao(string nome)
            {
                XElement e = Cabecalho == null ? null : Cabecalho.Descendants(XName.Get(nome, Ns)).FirstOrDefault();
                return e == null ? null : e.Value;
            }
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly Dictionary<string, Func<Pedido, object>> respostas = new Dictionary<string, Func<Pedido, object>>();
        private readonly List<Pedido> pedidos = new List<Pedido>();

        public SoapLocal()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Url = "http://127.0.0.1:" + porta + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            thread = new Thread(Atender) { IsBackground = true };
            thread.Start();
        }

        /// <summary>Base URL, ending in "/" (as Parametros.Path_AdministracaoWeb).</summary>
        public string Url { get; private set; }

        public List<Pedido> Pedidos { get { lock (pedidos) return pedidos.ToList(); } }

        /// <summary>Answers the operation with the value the function gives (null: no result element).</summary>
        public void Responder(string operacao, Func<Pedido, object> resposta)
        {
            lock (respostas) respostas[operacao] = resposta;
        }

        private void Atender()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                try { Responder(ctx); }
                catch (Exception ex)
                {
                    ctx.Response.StatusCode = 500;
                    byte[] b = Encoding.UTF8.GetBytes(ex.ToString());
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                }
                finally { ctx.Response.Close(); }
            }
        }

        private void Responder(HttpListenerContext ctx)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XDocument env;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                env = XDocument.Parse(r.ReadToEnd());
            XElement corpo = env.Root.Element(soap + "Body").Elements().First();
            var pedido = new Pedido
            {
                Caminho = ctx.Request.Url.AbsolutePath,
                Operacao = corpo.Name.LocalName,
                Cabecalho = env.Root.Element(soap + "Header"),
                Corpo = corpo
            };
            lock (pedidos) pedidos.Add(pedido);

            Func<Pedido, object> f;
            lock (respostas) respostas.TryGetValue(pedido.Operacao, out f);
            object valor = f == null ? null : f(pedido);

            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", soap.NamespaceName);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("soap", "Body", soap.NamespaceName);
                w.WriteStartElement(pedido.Operacao + "Response", Ns);
                if (valor != null)
                {
                    var ser = new XmlSerializer(valor.GetType(), new XmlRootAttribute(pedido.Operacao + "Result") { Namespace = Ns });
                    ser.Serialize(w, valor);
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}

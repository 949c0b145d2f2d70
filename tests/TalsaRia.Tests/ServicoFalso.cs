using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace TalsaRia.Tests
{
    /// <summary>
    /// Local stand-in of the product's web services (wsTalsaRia, wsTelmerixAutentica) on 127.0.0.1: answers each
    /// SOAP operation with what the test registered for it, and keeps the calls it received.
    /// </summary>
    internal sealed class ServicoFalso : IDisposable
    {
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<XElement, object>> respostas = new Dictionary<string, Func<XElement, object>>();
        private readonly Thread thread;
        public readonly List<XElement> Chamadas = new List<XElement>();

        public ServicoFalso()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Endereco = "http://127.0.0.1:" + porta + "/sigadm/";
            listener.Prefixes.Add(Endereco);
            listener.Start();
            thread = new Thread(Atende) { IsBackground = true };
            thread.Start();
        }

        public string Endereco { get; private set; }

        /// <summary>The answer of an operation: a DataTable, DataSet, bool, number, string, byte[], object[] or null (void).</summary>
        public ServicoFalso Responde(string operacao, Func<XElement, object> resposta)
        {
            lock (respostas) respostas[operacao] = resposta;
            return this;
        }

        public ServicoFalso Responde(string operacao, object resposta)
        {
            return Responde(operacao, r => resposta);
        }

        /// <summary>An operation that returns nothing (void).</summary>
        public ServicoFalso Aceita(string operacao)
        {
            return Responde(operacao, r => null);
        }

        public XElement[] ChamadasDe(string operacao)
        {
            lock (Chamadas) return Chamadas.Where(c => c.Name.LocalName == operacao).ToArray();
        }

        /// <summary>Logs the program in: the authentication service lists the given systems.</summary>
        public void Login(params string[] sistemas)
        {
            SyraNor.Parametros.Path_AdministracaoWeb = Endereco;
            SyraNor.Parametros.Usuario = "operador";
            SyraNor.Parametros.Senha = "segredo";
            SyraNor.Parametros.ApplicationName = "/sigadm";
            SyraNor.Parametros.IdentifCliente = "cliente1";
            MDIPrincipal._Usuario = "operador";
            MDIPrincipal._Application = "/sigadm";
            MDIPrincipal._WebService = Endereco + "wsTelmerixAutentica.asmx";
            MDIPrincipal._Autentica = new SyraNor.wsTelmerixAutentica.wsTelmerixAutentica { Url = MDIPrincipal._WebService };
        }

        private void Atende()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                try
                {
                    XDocument pedido = XDocument.Load(ctx.Request.InputStream);
                    XElement op = pedido.Root.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
                    lock (Chamadas) Chamadas.Add(op);
                    Func<XElement, object> f;
                    lock (respostas) respostas.TryGetValue(op.Name.LocalName, out f);
                    if (f == null) throw new InvalidOperationException("operation not answered by the test: " + op.Name.LocalName);
                    Escreve(ctx, 200, Envelope(op.Name.LocalName, f(op)));
                }
                catch (Exception ex)
                {
                    Escreve(ctx, 500, "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault><faultcode>soap:Server</faultcode><faultstring>"
                        + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>");
                }
            }
        }

        private static void Escreve(HttpListenerContext ctx, int status, string corpo)
        {
            byte[] b = Encoding.UTF8.GetBytes(corpo);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        private static string Envelope(string operacao, object resultado)
        {
            string conteudo = resultado == null ? "" : "<" + operacao + "Result>" + Valor(resultado) + "</" + operacao + "Result>";
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>"
                + "<" + operacao + "Response xmlns=\"http://tempuri.org/\">" + conteudo + "</" + operacao + "Response></soap:Body></soap:Envelope>";
        }

        private static string Valor(object v)
        {
            if (v is DataTable && ((DataTable)v).DataSet == null)
            {
                // Mono writes a lone table's diffgram under DocumentElement, which its reader skips.
                DataSet ds = new DataSet("NewDataSet");
                ds.Tables.Add(((DataTable)v).Copy());
                v = ds.Tables[0];
            }
            if (v is DataTable || v is DataSet)
            {
                if (v is DataTable) ((DataTable)v).AcceptChanges(); else ((DataSet)v).AcceptChanges();
                StringWriter w = new StringWriter();
                new XmlSerializer(v.GetType()).Serialize(w, v);
                XElement raiz = XElement.Parse(w.ToString());
                // The rows are in no namespace: they must not take the response's default namespace.
                return string.Concat(raiz.Elements().Select(e => e.ToString(SaveOptions.DisableFormatting))).Replace("<diffgr:diffgram ", "<diffgr:diffgram xmlns=\"\" ");
            }
            if (v is bool) return (bool)v ? "true" : "false";
            if (v is byte[]) return Convert.ToBase64String((byte[])v);
            if (v is object[])
                return string.Concat(((object[])v).Select(o => "<anyType xsi:type=\"xsd:string\">" + SecurityElement.Escape(Convert.ToString(o, CultureInfo.InvariantCulture)) + "</anyType>"));
            if (v is string[])
                return string.Concat(((string[])v).Select(o => "<string>" + SecurityElement.Escape(o) + "</string>"));
            if (v is DateTime) return ((DateTime)v).ToString("s");
            return SecurityElement.Escape(Convert.ToString(v, CultureInfo.InvariantCulture));
        }

        /// <summary>A parameter of a received call.</summary>
        public static string Parametro(XElement chamada, string nome)
        {
            XElement e = chamada.Element(Tempuri + nome);
            return e == null ? null : e.Value;
        }

        /// <summary>A table with the given columns (name:type, type s/i/d/b) and rows.</summary>
        public static DataTable Tabela(string nome, string colunas, params object[][] linhas)
        {
            DataTable t = new DataTable(nome);
            foreach (string c in colunas.Split(','))
            {
                string[] p = c.Split(':');
                Type tipo = p.Length < 2 || p[1] == "s" ? typeof(string) : p[1] == "i" ? typeof(int) : p[1] == "d" ? typeof(decimal) : p[1] == "b" ? typeof(bool) : typeof(DateTime);
                t.Columns.Add(p[0], tipo);
            }
            foreach (object[] l in linhas) t.Rows.Add(l);
            return t;
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}

// Stand-in for the municipal NFS-e web services and SEFAZ (see the README):
// an HttpListener on 127.0.0.1 (free port) that answers the SOAP calls of GarviRix's proxies in each
// provider's protocol, from what is sent: a lot is checked (XML signature), gets a protocol, and its
// RPS come back as numbered NFS-e. The provider is chosen by the first segment of the path
// (/ginfes, /dsf, /sefazan; /enotas is the eNotas REST API); nothing is canned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Xml;

namespace servers
{
    public partial class NfseServidor : IDisposable
    {
        /// <summary>One SOAP call received: provider path, operation and the XML or text of each parameter.</summary>
        public partial class Requisicao
        {
            public string Provedor;
            public string Operacao;
            public List<string> Parametros = new List<string>();
            public string Resposta;
        }

        /// <summary>A lot accepted by the service.</summary>
        public partial class Lote
        {
            public string Protocolo;
            public string NumeroLote;
            public string Cnpj;
            public string InscricaoMunicipal;
            public DateTime Recebimento;
            public List<Nota> Notas = new List<Nota>();
        }

        /// <summary>An RPS of a lot and the NFS-e number it received.</summary>
        public partial class Nota
        {
            public string NumeroRps;
            public string SerieRps;
            public string NumeroNfse;
            public string CodigoVerificacao;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;
        private int _proximoProtocolo = 1000;
        private int _proximaNfse = 1;

        public readonly List<Requisicao> Requisicoes = new List<Requisicao>();
        public readonly Dictionary<string, Lote> Lotes = new Dictionary<string, Lote>();

        /// <summary>Base address, ending with "/".</summary>
        public string Url { get; private set; }

        public NfseServidor()
        {
            int porta = ServidorHttp.PortaLivre();

            Url = "http://127.0.0.1:" + porta + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _thread = new Thread(Atender) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (Exception) { }
        }

        private void Atender()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext contexto;
                try { contexto = _listener.GetContext(); }
                catch (Exception) { return; }
                try { Responder(contexto); }
                catch (Exception ex)
                {
                    try { Enviar(contexto, 500, Falha(ex.Message)); } catch (Exception) { }
                }
            }
        }

        private void Responder(HttpListenerContext contexto)
        {
            if (contexto.Request.Url.AbsolutePath.StartsWith("/enotas/"))
            {
                ResponderENotas(contexto);
                return;
            }

            string corpo;
            using (StreamReader leitor = new StreamReader(contexto.Request.InputStream, contexto.Request.ContentEncoding ?? Encoding.UTF8))
                corpo = leitor.ReadToEnd();

            XmlDocument envelope = new XmlDocument();
            envelope.LoadXml(corpo);
            XmlElement body = (XmlElement)envelope.GetElementsByTagName("Body", envelope.DocumentElement.NamespaceURI)[0];
            XmlElement operacao = PrimeiroElemento(body);

            Requisicao requisicao = new Requisicao();
            requisicao.Provedor = contexto.Request.Url.AbsolutePath.Trim('/').Split('/')[0].ToLowerInvariant();
            requisicao.Operacao = operacao.LocalName;
            foreach (XmlNode filho in operacao.ChildNodes)
            {
                XmlElement parametro = filho as XmlElement;
                if (parametro == null)
                    continue;
                XmlElement conteudo = PrimeiroElemento(parametro);
                // A string parameter carries the XML as escaped text; an XmlNode parameter as elements.
                requisicao.Parametros.Add(conteudo != null ? conteudo.OuterXml : parametro.InnerText);
            }

            string resultado;
            lock (this)
            {
                Requisicoes.Add(requisicao);
                resultado = Processar(requisicao);
                requisicao.Resposta = resultado;
            }

            // Wrapped document/literal answer: <OpResponse><OpResult>...</OpResult></OpResponse>.
            StringBuilder resposta = new StringBuilder();
            resposta.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            resposta.Append("<soap:Envelope xmlns:soap=\"").Append(envelope.DocumentElement.NamespaceURI).Append("\"><soap:Body>");
            resposta.AppendFormat("<{0}Response xmlns=\"{1}\"><{0}Result>", operacao.LocalName, operacao.NamespaceURI);
            if (resultado.StartsWith("<") && requisicao.Provedor == "sefazan")
                resposta.Append(resultado);
            else
                resposta.Append(System.Security.SecurityElement.Escape(resultado));
            resposta.AppendFormat("</{0}Result></{0}Response>", operacao.LocalName);
            resposta.Append("</soap:Body></soap:Envelope>");
            Enviar(contexto, 200, resposta.ToString());
        }

        private string Processar(Requisicao requisicao)
        {
            switch (requisicao.Provedor)
            {
                case "ginfes": return ProcessarGinfes(requisicao);
                case "dsf": return ProcessarDsf(requisicao);
                case "sefazan": return ProcessarSefazAN(requisicao);
                default: throw new InvalidOperationException("Serviço desconhecido: " + requisicao.Provedor);
            }
        }

        private static void Enviar(HttpListenerContext contexto, int status, string texto)
        {
            byte[] dados = Encoding.UTF8.GetBytes(texto);
            contexto.Response.StatusCode = status;
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.ContentLength64 = dados.Length;
            contexto.Response.OutputStream.Write(dados, 0, dados.Length);
            contexto.Response.OutputStream.Close();
        }

        private static string Falha(string mensagem)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
                + "<faultcode>soap:Server</faultcode><faultstring>" + System.Security.SecurityElement.Escape(mensagem) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
        }

        #region Apoio

        protected static XmlElement PrimeiroElemento(XmlNode no)
        {
            foreach (XmlNode filho in no.ChildNodes)
                if (filho is XmlElement)
                    return (XmlElement)filho;
            return null;
        }

        /// <summary>Text of the first element with this local name (any namespace), or "".</summary>
        protected static string Valor(XmlNode no, string nome)
        {
            XmlElement e = Elemento(no, nome);
            return e == null ? string.Empty : e.InnerText.Trim();
        }

        protected static XmlElement Elemento(XmlNode no, string nome)
        {
            foreach (XmlNode filho in ((no as XmlDocument)?.DocumentElement ?? no).SelectNodes(".//*[local-name()='" + nome + "']"))
                return (XmlElement)filho;
            return null;
        }

        protected static List<XmlElement> Elementos(XmlNode no, string nome)
        {
            List<XmlElement> lista = new List<XmlElement>();
            foreach (XmlNode filho in ((no as XmlDocument)?.DocumentElement ?? no).SelectNodes(".//*[local-name()='" + nome + "']"))
                lista.Add((XmlElement)filho);
            return lista;
        }

        protected static XmlDocument Carregar(string xml)
        {
            XmlDocument documento = new XmlDocument();
            documento.PreserveWhitespace = true;
            documento.LoadXml(xml);
            return documento;
        }

        /// <summary>
        /// Checks every XML signature of the document against the certificate it carries
        /// (KeyInfo/X509Data); false when there is none or one does not verify.
        /// </summary>
        public static bool AssinaturasValidas(XmlDocument documento)
        {
            XmlNodeList assinaturas = documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (assinaturas.Count == 0)
                return false;
            foreach (XmlElement assinatura in assinaturas)
            {
                SignedXml verificador = new SignedXml(documento);
                verificador.LoadXml(assinatura);
                bool valida = false;
                foreach (KeyInfoClause clausula in verificador.KeyInfo)
                {
                    KeyInfoX509Data dados = clausula as KeyInfoX509Data;
                    if (dados != null && dados.Certificates.Count > 0)
                        valida = verificador.CheckSignature((System.Security.Cryptography.X509Certificates.X509Certificate2)dados.Certificates[0], true);
                }
                if (!valida)
                    return false;
            }
            return true;
        }

        protected string NovoProtocolo()
        {
            return (_proximoProtocolo++).ToString();
        }

        protected Nota NovaNota(string numeroRps, string serieRps)
        {
            // One counter numbers the NFS-e of every provider and CNPJ, starting at 1, while each
            // city numbers its own notes. The verification code is made up from a hash here, not
            // issued by a city.
            int numero = _proximaNfse++;
            return new Nota
            {
                NumeroRps = numeroRps,
                SerieRps = serieRps,
                NumeroNfse = numero.ToString(),
                // Verification code derived from the RPS and the NFS-e number.
                CodigoVerificacao = (Math.Abs((numeroRps + "/" + numero).GetHashCode()) % 100000000).ToString("X8")
            };
        }

        #endregion
    }
}

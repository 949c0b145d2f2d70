using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using WebServices.Tests;

namespace TalsaRia.Tests
{
    /// <summary>
    /// The product's web services (wsTalsaRia, wsReports, wsTelmerixAutentica of 004_ObteRa/web) served by the ASP.NET
    /// host stand-in, with the SQL Server stand-in's folder as their database. The program reaches them through
    /// <see cref="Endereco"/>, where each SOAP call is kept (<see cref="ChamadasDe"/>) and passed on unchanged.
    /// <see cref="Responde(string, Func{XElement, object})"/> gives the value an operation is to return: before the
    /// call is passed on, it is written as the answer of the procedure (or table) that the operation's 004 class reads,
    /// so the value comes back through the real service. <see cref="Resposta"/> writes a procedure's answer directly;
    /// <see cref="Comandos"/> is what the services sent to the database; catalogued documents are stored in the
    /// document service stand-in <see cref="Documentos"/>.
    /// </summary>
    internal sealed class ServicoFalso : IDisposable
    {
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private readonly Servicos servicos = new Servicos();
        private readonly DataTable parametrosDocumentos;
        private const string ArquivoDocumentos = "GLBSP_ARQUIVO_DOCUMENTOS_OPERACAO";
        private int documentos;
        private bool numeroDoTeste;
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<XElement, object>> respostas = new Dictionary<string, Func<XElement, object>>();
        private readonly Thread thread;
        public readonly List<XElement> Chamadas = new List<XElement>();

        public ServicoFalso()
        {
            // wsTalsaRia stores catalogued documents through the document service that its settings name.
            Documentos = new servers.DocumentosServidor();
            parametrosDocumentos = Tabela("Parametros", "chave,valor",
                new object[] { "ARMAZENA_DOCTOS", "2" }, new object[] { "URL_DOCTOS", Documentos.Url + "publicacao/" },
                new object[] { "WEBSERVICE_DOCTOS", Documentos.Url + "WsControleDocumentos.asmx" });
            Resposta("GLBSP_PARAMSISTEMA_VALOR_LISTA", parametrosDocumentos.Copy());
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

        /// <summary>The document service (stand-in) where the catalogued documents are stored.</summary>
        public servers.DocumentosServidor Documentos { get; private set; }

        /// <summary>The value an operation returns: a DataTable, DataSet, bool, number, string, byte[], object[] or null (nothing stored).</summary>
        public ServicoFalso Responde(string operacao, Func<XElement, object> resposta)
        {
            lock (respostas) respostas[operacao] = resposta;
            return this;
        }

        public ServicoFalso Responde(string operacao, object resposta)
        {
            return Responde(operacao, r => resposta);
        }

        /// <summary>An operation that returns nothing (void): the real service runs it, nothing is to be prepared.</summary>
        public ServicoFalso Aceita(string operacao)
        {
            return this;
        }

        public XElement[] ChamadasDe(string operacao)
        {
            lock (Chamadas) return Chamadas.Where(c => c.Name.LocalName == operacao).ToArray();
        }

        /// <summary>Writes the answer of a procedure (or of the table a text command reads) for the services.</summary>
        public void Resposta(string procedimento, params DataTable[] tabelas)
        {
            if (procedimento == ArquivoDocumentos) numeroDoTeste = true;
            servicos.Resposta(procedimento, tabelas);
        }

        /// <summary>The commands the services sent to the database (commands.log of the SQL Server stand-in).</summary>
        public string Comandos()
        {
            return servicos.Comandos();
        }

        /// <summary>Points the program (SyraNor.Parametros, MDIPrincipal) at the services as the logged-in user "operador".</summary>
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
                    byte[] pedido;
                    using (MemoryStream m = new MemoryStream())
                    {
                        ctx.Request.InputStream.CopyTo(m);
                        pedido = m.ToArray();
                    }
                    XElement op = null;
                    if (pedido.Length > 0)
                    {
                        op = XDocument.Load(new MemoryStream(pedido)).Root.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
                        Func<XElement, object> f;
                        lock (respostas) respostas.TryGetValue(op.Name.LocalName, out f);
                        if (f != null)
                            Prepara(op, f(op));
                        // The database numbers the stored files 1, 2, ... (the document service keeps each under its number),
                        // unless the test gave the number itself.
                        if (op.Name.LocalName == "Inserir_Documento_Catalogo" && !numeroDoTeste)
                            servicos.Resposta(ArquivoDocumentos, Tabela("Retorno", "p_ID_OUT:i", new object[] { ++documentos }));
                    }
                    Repassa(ctx, pedido);
                    // Kept once answered, so that a test waiting for a call finds its answer on the way.
                    if (op != null)
                        lock (Chamadas) Chamadas.Add(op);
                }
                catch (Exception ex)
                {
                    byte[] b = System.Text.Encoding.UTF8.GetBytes(ex.Message);
                    ctx.Response.StatusCode = 500;
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                    ctx.Response.Close();
                }
            }
        }

        /// <summary>Passes the request on to the real service and its answer back.</summary>
        private void Repassa(HttpListenerContext ctx, byte[] pedido)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(servicos.Url + ctx.Request.Url.PathAndQuery.Substring("/sigadm/".Length));
            req.Method = ctx.Request.HttpMethod;
            req.ContentType = ctx.Request.ContentType;
            if (ctx.Request.Headers["SOAPAction"] != null) req.Headers["SOAPAction"] = ctx.Request.Headers["SOAPAction"];
            if (pedido.Length > 0)
                using (Stream s = req.GetRequestStream()) s.Write(pedido, 0, pedido.Length);
            HttpWebResponse resp;
            try { resp = (HttpWebResponse)req.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { resp = (HttpWebResponse)ex.Response; }
            using (resp)
            using (MemoryStream m = new MemoryStream())
            {
                resp.GetResponseStream().CopyTo(m);
                ctx.Response.StatusCode = (int)resp.StatusCode;
                ctx.Response.ContentType = resp.ContentType;
                ctx.Response.ContentLength64 = m.Length;
                ctx.Response.OutputStream.Write(m.ToArray(), 0, (int)m.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>Writes the value as the answer of what the operation's 004 class reads.</summary>
        private void Prepara(XElement op, object valor)
        {
            string nome = op.Name.LocalName;
            string sufixo = nome.EndsWith("_GER") ? "_GER" : nome.EndsWith("IMV") ? "IMV" : "";
            string sigla = sufixo == "_GER" ? "GER" : sufixo == "IMV" ? "IMV" : "CND";
            if (valor == null)
                return;
            switch (sufixo == "" ? nome : nome.Substring(0, nome.Length - sufixo.Length))
            {
                case "ProcessaEmissaoCheque": Tabelas(sigla + "SP_EMISSAO_CHEQUES", valor); return;
                case "IniciaImpressaoChequeAvulso": Tabelas(sigla + "SP_EMISSAO_CHEQUES_AVULSO", valor); return;
                case "ChequeAvulso_Lista": Tabelas(sigla + "SP_EMISSAO_CHEQUES_AVULSO_LISTA", valor); return;
                case "ValidaImpressaoCheque": Saida(sigla + "SP_VALIDA_IMPRESSAO_CHEQUES", "p_ret", valor); return;
                case "Confirma_Emissao_Cheque": Saida(sigla + "SP_EMISSAO_CHEQUES_CONFIRMA", "p_Nro_Copia", valor); return;
                case "ProximoCheque":
                    object[] proximo = (object[])valor;
                    Resposta("CNDSP_PROXIMO_CHEQUE", Servicos.Tabela("Retorno", new[] { "p_Serie_Ret", "p_Numero_Ret" }, new[] { typeof(string), typeof(int) },
                        new object[] { proximo[0], Convert.ToInt32(proximo[1], CultureInfo.InvariantCulture) }));
                    return;
                case "Cheque_Avulso_Verifica_Saldo":
                    Linhas("CNDSP_EMISSAO_CHEQUES_AVULSO_VERIF_SALDO", "copia", (string)valor);
                    return;
                case "ListaParametrosValor":
                    object[] pares = (object[])valor;
                    DataTable t = Servicos.Tabela("Parametros", new[] { "chave", "valor" }, new[] { typeof(string), typeof(string) });
                    for (int i = 0; i + 1 < pares.Length; i += 2)
                        t.Rows.Add(Convert.ToString(pares[i], CultureInfo.InvariantCulture), Convert.ToString(pares[i + 1], CultureInfo.InvariantCulture));
                    string prefixo = Sigla(int.Parse(Parametro(op, "Sistema")));
                    if (prefixo == "GLB") t.Merge(parametrosDocumentos);
                    Resposta(prefixo + "SP_PARAMSISTEMA_VALOR_LISTA", t);
                    return;
                case "GravarLog": Saida("GLB_LOG_OPERACAO", "p_ID", valor); return;
                case "ListarFavorecidos": Tabelas("CNDSP_FAVORECIDOS_LISTA_SEL", valor); return;
                case "ListarBlocos": Tabelas("CNDSP_BLOCO_SEL", valor); return;
                case "ListarContasBancarias": Tabelas("CNDSP_CONTASBANCARIAS_LISTA", valor); return;
                case "BancosListaModeloCheque": Tabelas("atbancos", valor); return;
                case "ListarContasBancariasModeloCheque": Tabelas("atbconta", valor); return;
                case "Modelo_Cheque_Banco":
                case "Modelo_Cheque_ContaBancaria":
                    Resposta("GLBSP_PARAMSISTEMA_VALOR_LISTA", Servicos.Tabela("Parametros", new[] { "imagem" }, new[] { typeof(byte[]) }, new object[] { valor }));
                    return;
                case "ListarMunicipiosIntegracaoNotasFiscais": Linhas("NFSSP_MUNICIPIOS_INTEGRACAO_LISTA", "cod_ibge", (string)valor); return;
                case "Lista_Tipo_Arquivo": Tabelas("glbTipoArquivo", valor); return;
                case "Catalogo_Existe": Saida("glbCatalogo", "qt", (bool)valor ? 1 : 0); return;
                case "Catalogo_Tem_Documento": Saida("glbCatalogo_Docto", "qt", (bool)valor ? 1 : 0); return;
                case "Inserir_DocumentoCatalogo": Saida("GLBSP_CATALOGO_DOCUMENTOS_OPERACAO", "p_ID_OUT", Convert.ToDecimal(valor, CultureInfo.InvariantCulture)); return;
                case "VerificaNrContasPagar": Tabelas("glbCatalogo_Lcto", valor); return;
                case "ListaEmpresasNF": Tabelas("NFSSP_EMPRESAS_LISTA", valor); return;
                case "EmpresaNfse_Lista": Tabelas("NFSSP_EMPRESASDADOS_LISTA", valor); return;
                case "NotasFiscais_Lista": Tabelas("NFSSP_EXPORTACAO_DADOS_LISTA", valor); return;
                case "LotesRps_Lista": Tabelas("NFSSP_LOTESRPS_LISTA", valor); return;
                case "LotesRps_Operacao": Saida("NFSSP_LOTESRPS_OPERACAO", "p_OUT", valor); return;
            }
            throw new InvalidOperationException("ServicoFalso: no procedure known for " + nome + "; write its answer with Resposta(procedure, tables)");
        }

        private void Tabelas(string procedimento, object valor)
        {
            DataSet ds = valor as DataSet;
            Resposta(procedimento, ds != null ? ds.Tables.Cast<DataTable>().Select(t => t.Copy()).ToArray() : new[] { ((DataTable)valor).Copy() });
        }

        /// <summary>An output parameter (or a single value) of the procedure.</summary>
        private void Saida(string procedimento, string coluna, object valor)
        {
            Resposta(procedimento, Servicos.Tabela("Retorno", new[] { coluna }, new[] { valor.GetType() }, new object[] { valor }));
        }

        /// <summary>One row per item of a comma list ("" gives no rows).</summary>
        private void Linhas(string procedimento, string coluna, string lista)
        {
            Resposta(procedimento, Servicos.Tabela("Lista", new[] { coluna }, new[] { typeof(string) },
                lista.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => new object[] { v }).ToArray()));
        }

        /// <summary>The prefix of a system's procedures (as 003's BaseUtility.GetSiglaSistema).</summary>
        private static string Sigla(int sistema)
        {
            switch (sistema)
            {
                case 81: return "CTB";
                case 82: return "FOL";
                case 85: return "CND";
                case 88: return "GER";
                case 89: return "NFS";
                case 90: return "IMV";
                case 99: return "INT";
                default: return "GLB";
            }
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
            servicos.Dispose();
            Documentos.Dispose();
        }
    }
}

/*
 * Wraps the EFD-Reinf traffic for one processing step. The constructor builds only the SOAP client
 * for the given step (envio or consulta) and environment. Outside diagnostics, with web-service
 * storage, it also builds a wsReinf client whose URL is read from the database. Each send or query
 * method first runs AssinarConexao to attach the certificate to that same client or to the shared
 * HTTP handler. It then calls the service and wraps any error with a bracketed method tag.
 * Failures also lower online flags on the instance or set certificate flags on the passed process.
 */
using System;
using System.IO;
using System.Net;
using System.Data;
using System.Linq;
using System.Xml;
using System.Data.Common;
using System.Net.Http;
using DALTelmerix;
using PriveLin;
using SolvaDex;
using static ControleArmazenamento;

namespace RenriRo
{
    /// <summary>
    /// Each instance serves the Etapa and Ambiente given to its constructor, but the methods pick
    /// their client by processo.Ambiente_Reinf, so the two must agree or the selected field is
    /// null.
    /// </summary>
    public class Comunicacao : IDisposable
    {

        #region Variaveis

        /// <summary>
        /// At most one of these four SOAP clients is created by the constructor, chosen by Etapa
        /// and Ambiente; the others stay null.
        /// </summary>
        protected wsTesteRecepcaoLote.RecepcaoLoteReinf _wsTesteEnvio;
        protected wsProducaoRecepcaoLote.RecepcaoLoteReinf _wsProducaoEnvio;
        protected wsTesteConsultas.ConsultasReinf _wsTesteConsulta;
        protected wsProducaoConsultas.ConsultasReinf _wsProducaoConsulta;
        /// <summary>
        /// Created fresh by each REST method before signing, configured by AssinarConexao for
        /// version 2.01.02, and disposed in that method's finally block.
        /// </summary>
        private WebRequestHandler _requestHandler;
        /// <summary>
        /// Client of the system's own wsReinf.asmx service; built only outside diagnostics when
        /// file storage is WebService, and required by the VerificaAcesso methods.
        /// </summary>
        protected wsReinf.wsReinf _wsReinf;
        /// <summary>
        /// These four flags start false and the shown code only ever sets them to false, when a
        /// SOAP call fails with an outage-like message, so any true value comes from callers
        /// through the public setters.
        /// </summary>
        private bool _wsTesteEnvioOnline;
        private bool _wsTesteConsultaOnline;
        private bool _wsProducaoEnvioOnline;
        private bool _wsProducaoConsultaOnline;
        protected XmlNode _resultRequest;
        /// <summary>
        /// Set only in the constructor's diagnostics branch; when true, logging, the production
        /// guard and the database-backed certificate lookup are skipped.
        /// </summary>
        private bool _Diagnostics;
        #endregion

        #region Propriedades

        public bool wsTesteEnvioOnline
        {
            get { return this._wsTesteEnvioOnline; }
            set { this._wsTesteEnvioOnline = value; }
        }

        public bool wsTesteConsultaOnline
        {
            get { return this._wsTesteConsultaOnline; }
            set { this._wsTesteConsultaOnline = value; }
        }

        public bool wsProducaoEnvioOnline
        {
            get { return this._wsProducaoEnvioOnline; }
            set { this._wsProducaoEnvioOnline = value; }
        }

        public bool wsProducaoConsultaOnline
        {
            get { return this._wsProducaoConsultaOnline; }
            set { this._wsProducaoConsultaOnline = value; }
        }

        public XmlNode resultRequest
        {
            get { return this._resultRequest; }
        }

        protected bool Diagnostics
        {
            get { return this._Diagnostics; }
            set { this._Diagnostics = value; }
        }

        /// <summary>
        /// Supplies the certificate object in diagnostics mode and the encrypted PIN when the
        /// process asks for the password at runtime.
        /// </summary>
        public InfoCertificado _InfoCertificado { get; set; }
        /// <summary>
        /// Set by Dispose(bool) once the clients are released.
        /// </summary>
        public bool disposed { get; private set; } = false;
        #endregion

        #region Dispose

        //Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            //This object will be cleaned up by the Dispose method.
            //Therefore, you should call GC.SupressFinalize to
            //take this object off the finalization queue
            //and prevent finalization code for this object
            //from executing a second time.
            GC.SuppressFinalize(this);
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Disposes each created client once; the disposed flag turns repeated calls into no-ops.
        /// _requestHandler is not handled here because the REST methods dispose it in their own
        /// finally blocks.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Verifica se já o processamento de descarte
            // do recurso já foi feito.
            if (!this.disposed)
            {
                // Se for verdadeiro (explicit call), 
                // libera o conteúdo e recursos do objeto (managed e unmanaged)
                if (disposing)
                {
                    // Descarte do conteúdo de outros objetos 
                    // que implementam a IDisposable.

                    if (this._wsTesteEnvio != null)
                    { this._wsTesteEnvio.Dispose(); }

                    if (this._wsTesteConsulta != null)
                    { this._wsTesteConsulta.Dispose(); }

                    if (this._wsProducaoEnvio != null)
                    { this._wsProducaoEnvio.Dispose(); }

                    if (this._wsProducaoConsulta != null)
                    { this._wsProducaoConsulta.Dispose(); }

                    if (this._wsReinf != null)
                    { this._wsReinf.Dispose(); }
                }

                disposed = true;
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Reachability check for the system's own web service. The URL comes from the parameter
        /// table chosen by CodSistema (85, 90, or any other value), and a plain request must answer
        /// 200.
        /// </summary>
        public void wsVerificaComunicacao()
        {
            string urlWs = string.Empty;
            try
            {
                if (Global.CodSistema == 85)
                    urlWs = this.WebService_Condominio();
                else if (Global.CodSistema == 90)
                    urlWs = this.WebService_Imoveis();
                else
                    urlWs = this.WebService_Gerencial();

                HttpWebRequest pingTest = (HttpWebRequest)WebRequest.Create(urlWs);
                using (HttpWebResponse pingTestResponse = (HttpWebResponse)pingTest.GetResponse())
                {
                    // A success status other than 200, such as 204, still counts as failure;
                    // statuses that HttpWebRequest treats as errors arrive as a WebException
                    // instead.
                    if (pingTestResponse.StatusCode != HttpStatusCode.OK)
                        throw new Exception("Não foi possível estabelecer comunicação com web service do " + (Global.CodSistema == 85 ? "Condomínio." : Global.CodSistema == 90 ? "Imóveis." : "Gerencial."));
                }
            }
            catch (Exception e)
            {
                string _erService = e.Message;
                // Connection refusal is recognised only by its Portuguese framework message. Every
                // other error, including the non-200 exception raised inside the try, keeps its
                // text and gains the URL. The URL shows blank if the lookup itself failed.
                if (e.Message.Contains("Impossível conectar-se ao servidor remoto"))
                {
                    throw new Exception("[Comunicacao.wsVerificaComunicacao] Não foi possível estabelecer comunicação com web service do " + (Global.CodSistema == 85 ? "Condomínio." : Global.CodSistema == 90 ? "Imóveis." : "Gerencial"));
                }

                throw new Exception("[Comunicacao.wsVerificaComunicacao(ws.Url: " + (!string.IsNullOrWhiteSpace(urlWs) ? urlWs : "") + ")] " + _erService);
            }
        }

        /// <summary>
        /// Dispatches to the access check for the current CodSistema; the rethrow keeps only the
        /// message, so callers lose the inner exception type and stack.
        /// </summary>
        public void wsVerificaAcesso()
        {
            try
            {
                if (Global.CodSistema == 85)
                {
                    this.wsCondominioVerificaAcesso();
                }
                else if (Global.CodSistema == 90)
                {
                    this.wsImoveisVerificaAcesso();
                }
                else
                {
                    this.wsGerencialVerificaAcesso();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Two-stage access check. The RE_CAMINHO_ARQUIVOS parameter in the condominium table must
        /// be non-blank, then wsReinf.VerificaAcesso runs with a 60-second timeout. _wsReinf must
        /// have been built by the constructor, which happens only outside diagnostics with
        /// web-service storage.
        /// </summary>
        public void wsCondominioVerificaAcesso()
        {
            csDALTelmerix cDAL = new csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = cDAL.Cria_Comando("Select ltrim(rtrim(isnull(valor,''))) from paramsistema_condo (NOLOCK) Where codigo = 0 and chave = 'RE_CAMINHO_ARQUIVOS'");
            cmd.CommandType = CommandType.Text;

            string caminho = string.Empty;

            try
            {
                // ExecuteQuery fills caminho by reference; the query's isnull and trims turn a
                // null or padded value into text that the blank check below can test.
                cDAL.ExecuteQuery(ref cmd, ref caminho);

                if (string.IsNullOrWhiteSpace(caminho))
                    throw new Exception("Caminho dos arquivos do EFD-Reinf no web service do Condomínio não informado.");

                this._wsReinf.Timeout = 60000;
                this._wsReinf.VerificaAcesso(null, null);
            }
            catch (Exception e)
            {
                string _erService = e.Message;
                if (e.Message.Contains("Impossível conectar-se ao servidor remoto"))
                {
                    _erService = "[Comunicacao.wsCondoVerificaComunicacao] Não foi possível estabelecer comunicação com web service da Folha.";
                }
                else
                {
                    // The operational message follows the marker inside a longer server text; only
                    // the part up to the next newline is kept. Example: '...
                    // GoExceptionOperacional: Pasta inexistente no caminho informado.\n at ...'
                    // becomes 'Pasta inexistente no caminho informado.', which the next step then
                    // tags as the Condomínio path.
                    if (_erService.Contains("GoExceptionOperacional"))
                    {
                        _erService = _erService.Substring(_erService.IndexOf("GoExceptionOperacional: ") + "GoExceptionOperacional: ".Length);
                        _erService = _erService.Substring(0, _erService.IndexOf("\n"));
                    }

                    if (_erService.Contains("no caminho informado."))
                        _erService = _erService.Replace("no caminho informado.", "no caminho informado do web service do Condomínio.");

                    if (_erService.Contains("Caminho dos arquivos em disco não encontrado."))
                        _erService = _erService.Replace("Caminho dos arquivos em disco não encontrado.", "Caminho dos arquivos em disco do web service do Condomínio não encontrado.");
                }

                // The final message includes the path read from the database, so the reader can
                // see which folder the remote service was asked about.
                throw new Exception("[Comunicacao.wsCondoVerificaAcesso(ws.Caminho: " + (!string.IsNullOrWhiteSpace(caminho) ? caminho : "") + ")] " + _erService);
            }
        }

        /// <summary>
        /// Same steps as wsCondominioVerificaAcesso, reading the imoveis parameter table and naming
        /// the Imóveis service in the translated messages.
        /// </summary>
        public void wsImoveisVerificaAcesso()
        {
            csDALTelmerix cDAL = new csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = cDAL.Cria_Comando("Select ltrim(rtrim(isnull(valor,''))) from paramsistema_imoveis (NOLOCK) Where codigo = 0 and chave = 'RE_CAMINHO_ARQUIVOS'");
            cmd.CommandType = CommandType.Text;

            string caminho = string.Empty;

            try
            {
                cDAL.ExecuteQuery(ref cmd, ref caminho);

                if (string.IsNullOrWhiteSpace(caminho))
                    throw new Exception("Caminho dos arquivos do EFD-Reinf no web service do Imóveis não informado.");

                this._wsReinf.Timeout = 60000;
                this._wsReinf.VerificaAcesso(null, null);
            }
            catch (Exception e)
            {
                string _erService = e.Message;
                if (e.Message.Contains("Impossível conectar-se ao servidor remoto"))
                {
                    _erService = "[Comunicacao.wsImoveisVerificaComunicacao] Não foi possível estabelecer comunicação com web service do Imóveis.";
                }
                else
                {
                    if (_erService.Contains("GoExceptionOperacional"))
                    {
                        _erService = _erService.Substring(_erService.IndexOf("GoExceptionOperacional: ") + "GoExceptionOperacional: ".Length);
                        _erService = _erService.Substring(0, _erService.IndexOf("\n"));
                    }

                    if (_erService.Contains("no caminho informado."))
                        _erService = _erService.Replace("no caminho informado.", "no caminho informado do web service do Imóveis.");

                    if (_erService.Contains("Caminho dos arquivos em disco não encontrado."))
                        _erService = _erService.Replace("Caminho dos arquivos em disco não encontrado.", "Caminho dos arquivos em disco do web service do Imóveis não encontrado.");
                }

                throw new Exception("[Comunicacao.wsImoveisVerificaAcesso(ws.Caminho: " + (!string.IsNullOrWhiteSpace(caminho) ? caminho : "") + ")] " + _erService);
            }
        }

        /// <summary>
        /// Same steps as wsCondominioVerificaAcesso, reading the contabil parameter table and
        /// naming the Gerencial service in the translated messages.
        /// </summary>
        public void wsGerencialVerificaAcesso()
        {
            csDALTelmerix cDAL = new csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = cDAL.Cria_Comando("Select ltrim(rtrim(isnull(valor,''))) from paramsistema_contabil (NOLOCK) Where codigo = 0 and chave = 'RE_CAMINHO_ARQUIVOS'");
            cmd.CommandType = CommandType.Text;

            string caminho = string.Empty;

            try
            {
                cDAL.ExecuteQuery(ref cmd, ref caminho);

                if (string.IsNullOrWhiteSpace(caminho))
                    throw new Exception("Caminho dos arquivos do EFD-Reinf no web service do Gerencial não informado.");

                this._wsReinf.Timeout = 60000;
                this._wsReinf.VerificaAcesso(null, null);
            }
            catch (Exception e)
            {
                string _erService = e.Message;
                if (e.Message.Contains("Impossível conectar-se ao servidor remoto"))
                {
                    _erService = "[Comunicacao.wsGerencialVerificaComunicacao] Não foi possível estabelecer comunicação com web service do Gerencial.";
                }
                else
                {
                    if (_erService.Contains("GoExceptionOperacional"))
                    {
                        _erService = _erService.Substring(_erService.IndexOf("GoExceptionOperacional: ") + "GoExceptionOperacional: ".Length);
                        _erService = _erService.Substring(0, _erService.IndexOf("\n"));
                    }

                    if (_erService.Contains("no caminho informado."))
                        _erService = _erService.Replace("no caminho informado.", "no caminho informado do web service do Gerencial.");

                    if (_erService.Contains("Caminho dos arquivos em disco não encontrado."))
                        _erService = _erService.Replace("Caminho dos arquivos em disco não encontrado.", "Caminho dos arquivos em disco do web service do Gerencial não encontrado.");
                }

                throw new Exception("[Comunicacao.wsGerencialVerificaAcesso(ws.Caminho: " + (!string.IsNullOrWhiteSpace(caminho) ? caminho : "") + ")] " + _erService);
            }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Envio creates a reception client and Consulta a query client; Producao selects the
        /// production one and any other Ambiente the test one. Outside diagnostics, _wsReinf gets
        /// its URL by CodSistema (85, 90, otherwise Gerencial). Any failure, including a missing
        /// URL parameter, is rethrown with the constructor tag.
        /// </summary>
        public Comunicacao(Etapas Etapa, Ambiente Ambiente, InfoCertificado oInfoCertificado, bool Diagnostics = false)
        {
            try
            {
                if (Etapa == Etapas.Envio)
                {
                    if (Ambiente == Ambiente.Producao)
                        this._wsProducaoEnvio = new wsProducaoRecepcaoLote.RecepcaoLoteReinf();
                    else
                        this._wsTesteEnvio = new wsTesteRecepcaoLote.RecepcaoLoteReinf();
                }
                else if (Etapa == Etapas.Consulta)
                {
                    if (Ambiente == Ambiente.Producao)
                        this._wsProducaoConsulta = new wsProducaoConsultas.ConsultasReinf();
                    else
                        this._wsTesteConsulta = new wsTesteConsultas.ConsultasReinf();
                }

                if (!Diagnostics)
                {
                    if (Global.ControleArquivos.Armazenamento == ControleArquivos.WebService)
                    {
                        this._wsReinf = new wsReinf.wsReinf();
                        if (Global.CodSistema == 85)
                            this._wsReinf.Url = this.WebService_Condominio();

                        else if (Global.CodSistema == 90)
                            this._wsReinf.Url = this.WebService_Imoveis();

                        else
                            this._wsReinf.Url = this.WebService_Gerencial();
                    }
                }
                else
                {
                    _Diagnostics = Diagnostics;
                }

                _InfoCertificado = oInfoCertificado;
            }
            catch (Exception e)
            {
                throw new Exception("[Comunicacao.Construtor] " + Global.errorMsg(e));
            }
        }

        #endregion

        #region Comunicação

        /// <summary>
        /// Synchronous SOAP send: guard, sign, log, then ReceberLoteEventos with a 60-second
        /// timeout, returning the service's XML reply. The instance must have been built for Envio
        /// and for the process's environment, or the selected client is null.
        /// </summary>
        public XmlNode EnviarLote(ProcessosEntidade processo, XmlDocument Xml, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                if (!Diagnostics)
                {
                    // Outside diagnostics, production sends are refused when Global.Cliente is
                    // 9999 or 9900, or when the process inscription occurs as a substring of the
                    // quoted list. The check runs before signing, so no certificate is loaded for
                    // a refused send.
                    if ((Global.Cliente == 9999 || Global.Cliente == 9900 || "'07118123000170','53820676000198'".Contains(processo.Contribuinte_Nro_Insc_Arquivo))
                        && processo.Ambiente_Reinf == Ambiente.Producao)
                        throw new Exception("Não foi possível enviar o processo para o ambiente de produção do Reinf.");
                }

                /* Assinar conexão */
                this.AssinarConexao(processo, Etapas.Envio, ref ErroConjuntoChaves, ref InterromperProcesso);

                if (!Diagnostics)
                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - Enviando lote de eventos");

                if (processo.Ambiente_Reinf == Ambiente.Producao)
                {
                    // The using disposes the client as soon as ReceberLoteEventos returns or
                    // throws.
                    using (this._wsProducaoEnvio)
                    {
                        this._wsProducaoEnvio.Timeout = 60000;
                        return this._wsProducaoEnvio.ReceberLoteEventos(Xml.DocumentElement);
                    }
                }
                else
                {
                    using (this._wsTesteEnvio)
                    {
                        this._wsTesteEnvio.Timeout = 60000;
                        return this._wsTesteEnvio.ReceberLoteEventos(Xml.DocumentElement);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!Diagnostics)
                {
                    // Errors are classified by message text. A down-service text, an HTML content
                    // type or a time-period message lowers the envio online flag of the process's
                    // environment. An SSL/TLS text instead stamps the process with a certificate
                    // error and the current time. In both cases the error is logged and rethrown
                    // with the method tag.
                    if (ex.Message.Contains(" fora do ar ") ||
                        ex.Message.Contains("content type of  text/html;") ||
                        ex.Message.Contains("period of time,"))
                    {
                        if (processo.Ambiente_Reinf == Ambiente.Producao)
                            this.wsProducaoEnvioOnline = false;
                        else
                            this.wsTesteEnvioOnline = false;
                    }
                    else if (ex.Message.Contains("SSL/TLS"))
                    {
                        processo.Erro_Certificado = true;
                        processo.Erro_Certificado_Data = DateTime.Now;
                    }

                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - " + Global.errorMsg(ex), "[Comunicacao.EnviarLote] ");
                }

                throw new Exception("[Comunicacao.EnviarLote] " + Global.errorMsg(ex));
            }
            finally
            {
                // Runs on every exit, including success, so after one call the envio clients of
                // this instance are disposed.
                if (this._wsTesteEnvio != null) { this._wsTesteEnvio.Dispose(); }
                if (this._wsProducaoEnvio != null) { this._wsProducaoEnvio.Dispose(); }
            }
        }

        /// <summary>
        /// REST variant of the send: posts the batch XML to the base URL from application settings
        /// plus /recepcao/lotes and returns the root of the XML reply. It shares EnviarLote's
        /// production guard but logs before signing and sends through _requestHandler instead of a
        /// SOAP client.
        /// </summary>
        public XmlNode EnviarLoteAssincrono(ProcessosEntidade processo, XmlDocument Xml, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                if (!Diagnostics)
                {
                    if ((Global.Cliente == 9999 || Global.Cliente == 9900 || "'07118123000170','53820676000198'".Contains(processo.Contribuinte_Nro_Insc_Arquivo))
                        && processo.Ambiente_Reinf == Ambiente.Producao)
                        throw new Exception("Não foi possível enviar o processo para o ambiente de produção do Reinf.");
                }

                if (!Diagnostics)
                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - Enviando lote de eventos");

                string url = string.Empty;
                if (processo.Ambiente_Reinf == Ambiente.Producao)
                    url = Properties.Settings.Default.Reinf_Url_Producao;
                else
                    url = Properties.Settings.Default.Reinf_Url_Restrita;

                /* Assinar conexão */
                _requestHandler = new WebRequestHandler();
                // The handler must exist before signing: for version 2.01.02 AssinarConexao passes
                // it by reference to the signer to be configured. For other versions it stays as
                // created, and HttpClient uses it either way.
                this.AssinarConexao(processo, Etapas.Envio, ref ErroConjuntoChaves, ref InterromperProcesso);

                // ServicePointManager is process-wide, so this TLS 1.2 setting affects every later
                // request in the process, not just this one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpClient client = new HttpClient(_requestHandler);
                // Five-minute limit for the whole request, longer than the 60 seconds used on the
                // SOAP clients.
                client.Timeout = TimeSpan.FromMinutes(5);
                // The body is the document's InnerXml, sent as UTF-8 with an application/xml
                // content type.
                HttpContent content = new StringContent(Xml.InnerXml, System.Text.Encoding.UTF8, "application/xml");
                // Blocking on the task makes the method return only after the full response
                // arrives or the timeout expires.
                HttpResponseMessage response = client.PostAsync(url + "/recepcao/lotes", content).GetAwaiter().GetResult();

                // Any status below 300 counts as success, and its body must be well-formed XML;
                // otherwise LoadXml throws and the catch below wraps that exception.
                if ((int)response.StatusCode < 300)
                {
                    XmlDocument responseXml = new XmlDocument();
                    responseXml.LoadXml(response.Content.ReadAsStringAsync().Result);

                    return responseXml.DocumentElement;
                }
                else
                {
                    // Statuses 495 and 496 flag the process with a certificate error and the
                    // current time; any other failing status only throws, with the response body
                    // as the message.
                    if ((int) response.StatusCode == 495 || (int) response.StatusCode == 496)
                    {
                        processo.Erro_Certificado = true;
                        processo.Erro_Certificado_Data = DateTime.Now;
                    }

                    throw new Exception(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                // Unlike the SOAP methods, no message classification happens here, so REST
                // failures never change the online flags.
                if (!Diagnostics)
                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - " + Global.errorMsg(ex), "[Comunicacao.EnviarLoteAssincrono] ");

                throw new Exception("[Comunicacao.EnviarLoteAssincrono] " + Global.errorMsg(ex));
            }
            finally
            {
                if (this._requestHandler != null) { this._requestHandler.Dispose(); }
            }
        }

        /// <summary>
        /// Queries a batch by protocol with a GET on the base URL plus /consulta/lotes/ and
        /// processo.Protocolo; for example, base B and protocol P give B/consulta/lotes/P. The
        /// handler, TLS, timeout, success and 495/496 rules match EnviarLoteAssincrono, and there
        /// is no production guard.
        /// </summary>
        public XmlNode ConsultarEventoAssincrono(ProcessosEntidade processo, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                if (!Diagnostics)
                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - Realizando consulta");

                string url = string.Empty;
                if (processo.Ambiente_Reinf == Ambiente.Producao)
                    url = Properties.Settings.Default.Reinf_Url_Producao;
                else
                    url = Properties.Settings.Default.Reinf_Url_Restrita;

                /* Assinar conexão */
                _requestHandler = new WebRequestHandler();
                // Signed as a query; for version 2.01.02 signing still goes through the handler,
                // so the step only matters on the SOAP branch.
                this.AssinarConexao(processo, Etapas.Consulta, ref ErroConjuntoChaves, ref InterromperProcesso);

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpClient client = new HttpClient(_requestHandler);
                client.Timeout = TimeSpan.FromMinutes(5);
                HttpResponseMessage response = client.GetAsync(url + "/consulta/lotes/" + processo.Protocolo).GetAwaiter().GetResult();

                if ((int)response.StatusCode < 300)
                {
                    XmlDocument responseXml = new XmlDocument();
                    responseXml.LoadXml(response.Content.ReadAsStringAsync().Result);

                    return responseXml.DocumentElement;
                }
                else
                {
                    if ((int)response.StatusCode == 495 || (int)response.StatusCode == 496)
                    {
                        processo.Erro_Certificado = true;
                        processo.Erro_Certificado_Data = DateTime.Now;
                    }

                    throw new Exception(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                if (!Diagnostics)
                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - " + Global.errorMsg(ex), "[Comunicacao.ConsultarEventoAssincrono] ");

                throw new Exception("[Comunicacao.ConsultarEventoAssincrono] " + Global.errorMsg(ex));
            }
            finally
            {
                if (this._requestHandler != null) { this._requestHandler.Dispose(); }
            }
        }

        /// <summary>
        /// SOAP query for the result of the closing event (ConsultaResultadoFechamento2099) by
        /// inscription type, inscription number and protocol. It signs before logging and needs an
        /// instance built for Consulta, so that the query client for the process environment
        /// exists.
        /// </summary>
        public XmlNode ConsultarFechamento(ProcessosEntidade processo, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            try
            {
                /* Assinar conexão */
                this.AssinarConexao(processo, Etapas.Consulta, ref ErroConjuntoChaves, ref InterromperProcesso);

                if (!Diagnostics)
                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - Realizando consulta");

                if (processo.Ambiente_Reinf == Ambiente.Producao)
                {
                    using (this._wsProducaoConsulta)
                    {
                        this._wsProducaoConsulta.Timeout = 60000;
                        return this._wsProducaoConsulta.ConsultaResultadoFechamento2099(processo.Contribuinte_Tp_Insc, processo.Contribuinte_Nro_Insc, processo.Protocolo);
                    }
                }
                else
                {
                    using (this._wsTesteConsulta)
                    {
                        this._wsTesteConsulta.Timeout = 60000;
                        return this._wsTesteConsulta.ConsultaResultadoFechamento2099(processo.Contribuinte_Tp_Insc, processo.Contribuinte_Nro_Insc, processo.Protocolo);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!Diagnostics)
                {
                    // Same message-based classification as EnviarLote, but outages lower the
                    // consulta online flags instead.
                    if (ex.Message.Contains(" fora do ar ") ||
                        ex.Message.Contains("content type of  text/html;") ||
                        ex.Message.Contains("period of time,"))
                    {
                        if (processo.Ambiente_Reinf == Ambiente.Producao)
                            this.wsProducaoConsultaOnline = false;
                        else
                            this.wsTesteConsultaOnline = false;
                    }
                    else if (ex.Message.Contains("SSL/TLS"))
                    {
                        processo.Erro_Certificado = true;
                        processo.Erro_Certificado_Data = DateTime.Now;
                    }

                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - " + Global.errorMsg(ex), "[Comunicacao.ConsultarFechamento] ");
                }

                throw new Exception("[Comunicacao.ConsultarFechamento] " + Global.errorMsg(ex));
            }
            finally
            {
                // Runs on every exit, so the instance's query clients are disposed after one call.
                if (this._wsTesteConsulta != null) { this._wsTesteConsulta.Dispose(); }
                if (this._wsProducaoConsulta != null) { this._wsProducaoConsulta.Dispose(); }
            }
        }

        #endregion

        #region Assinatura de conexao

        /// <summary>
        /// Attaches the client certificate to the connection the caller will use next, so it must
        /// run after the target handler or client exists and before the request is sent. The signer
        /// object only lives for this call.
        /// </summary>
        private void AssinarConexao(ProcessosEntidade processo, Etapas Etapa, ref bool ErroConjuntoChaves, ref bool InterromperProcesso)
        {
            Assinar cAss = null;
            try
            {
                if (this.Diagnostics)
                {
                    cAss = new AssinarDiagnostics();
                    // The diagnostics branch has no version check and always targets a SOAP client
                    // for Envio or Consulta. It dereferences _InfoCertificado, so a null value
                    // ends in the generic catch below.
                    if (Etapa == Etapas.Envio)
                    {
                        if (processo.Ambiente_Reinf == Ambiente.Producao)
                            cAss.Conexao(this._wsProducaoEnvio, this._InfoCertificado.Certificado);
                        else
                            cAss.Conexao(this._wsTesteEnvio, this._InfoCertificado.Certificado);
                    }
                    else if (Etapa == Etapas.Consulta)
                    {
                        if (processo.Ambiente_Reinf == Ambiente.Producao)
                            cAss.Conexao(this._wsProducaoConsulta, this._InfoCertificado.Certificado);
                        else
                            cAss.Conexao(this._wsTesteConsulta, this._InfoCertificado.Certificado);
                    }
                }
                else
                {
                    Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - Assinando conexão");

                    string senha = string.Empty;
                    // If the process asks for the password at runtime, the encrypted PIN in
                    // _InfoCertificado is decrypted. If it does not, the process's own stored
                    // password is decrypted. When the chosen source is blank, the password stays
                    // empty.
                    if (processo.Certificado_Solicitar_Senha && this._InfoCertificado != null && !string.IsNullOrWhiteSpace(this._InfoCertificado.PIN))
                        senha = CryptorEngine.Decrypt(this._InfoCertificado.PIN, true);
                    else if (!processo.Certificado_Solicitar_Senha && !string.IsNullOrWhiteSpace(processo.Certificado_Senha))
                        senha = CryptorEngine.Decrypt(processo.Certificado_Senha, true);

                    cAss = new Assinar(Global.StringConexao, Global.CodSistema);


                    /* Assinar conexão */
                    if (processo.Versao_Reinf == "2.01.02")
                    {
                        cAss.WebRequest(ref this._requestHandler, processo.Certificado_Nome, senha, processo.Certificado_Solicitar_Senha, processo.Certificado_Tipo);
                    }   
                    else if (Etapa == Etapas.Envio)
                    {
                        if (processo.Ambiente_Reinf == Ambiente.Producao)
                            cAss.Conexao(this._wsProducaoEnvio, processo.Certificado_Nome, senha, processo.Certificado_Solicitar_Senha, processo.Certificado_Tipo);
                        else
                            cAss.Conexao(this._wsTesteEnvio, processo.Certificado_Nome, senha, processo.Certificado_Solicitar_Senha, processo.Certificado_Tipo);
                    }
                    else
                    {
                        if (processo.Ambiente_Reinf == Ambiente.Producao)
                            cAss.Conexao(this._wsProducaoConsulta, processo.Certificado_Nome, senha, processo.Certificado_Solicitar_Senha, processo.Certificado_Tipo);
                        else
                            cAss.Conexao(this._wsTesteConsulta, processo.Certificado_Nome, senha, processo.Certificado_Solicitar_Senha, processo.Certificado_Tipo);
                    }
                }
            }
            catch (System.Security.Cryptography.CryptographicException exC)
            {
                // Outside diagnostics every cryptographic failure flags the process with a
                // certificate error and the current time. A missing key or an 'incorreto' message,
                // matched case-insensitively, also sets both ref flags. Those flags reach the
                // caller even though the exception is rethrown.
                if (!this.Diagnostics)
                {
                    processo.Erro_Certificado = true;
                    processo.Erro_Certificado_Data = DateTime.Now;

                    if (Global.errorMsg(exC).ToLower().Contains("chave do certificado digital não existe") || Global.errorMsg(exC).ToLower().Contains("incorreto"))
                    {
                        ErroConjuntoChaves = true;
                        InterromperProcesso = true;
                    }
                }

                throw new Exception("[Comunicacao.AssinarConexao] " + Global.errorMsg(exC));
            }
            catch (Exception ex)
            {
                // Any other exception type is wrapped with the same tag and leaves the process
                // flags untouched.
                throw new Exception("[Comunicacao.AssinarConexao] " + Global.errorMsg(ex));
            }
            finally
            {
                cAss = null;
            }
        }

        #endregion Assinatura de conexao

        /// <summary>
        /// Builds the wsReinf URL from RE_CAMINHO_CONDOMINIOWEB: a blank value throws. Otherwise
        /// the value is lowercased, any 'default.aspx' is removed, a backslash is appended unless
        /// it already ends with one, and 'wsReinf.asmx' is added.
        /// </summary>
        protected string WebService_Condominio()
        {
            csDALTelmerix cDAL = new csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = cDAL.Cria_Comando("Select ltrim(rtrim(isnull(valor,''))) from paramsistema_condo (NOLOCK) Where codigo = 0 and chave = 'RE_CAMINHO_CONDOMINIOWEB'");
            cmd.CommandType = CommandType.Text;

            string strRetorno = string.Empty;
            try
            {
                cDAL.ExecuteQuery(ref cmd, ref strRetorno);

                if (string.IsNullOrWhiteSpace(strRetorno))
                    throw new Exception("Caminho do web service do EFD-Reinf no Condomínio Web não informado.");

                // Lowercasing before Replace removes 'Default.aspx' in any casing, but it also
                // lowercases the rest of the stored path.
                strRetorno = strRetorno.ToLower().Replace("default.aspx", "");
                if (!strRetorno.EndsWith(@"\"))
                    strRetorno += @"\";

                strRetorno += @"wsReinf.asmx";

                return strRetorno;
            }
            catch (Exception e)
            {
                throw new Exception("[Comunicacao.WebService_Condominio] " + Global.errorMsg(e));
            }
        }
        /// <summary>
        /// Same lookup with RE_CAMINHO_IMOVEISWEB, but no separator is added, so the stored value
        /// must already end with one or with a page name. For example, '.../Imoveis/Default.aspx'
        /// becomes '.../imoveis/wsReinf.asmx'.
        /// </summary>
        protected string WebService_Imoveis()
        {
            csDALTelmerix cDAL = new csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = cDAL.Cria_Comando("Select ltrim(rtrim(isnull(valor,''))) from paramsistema_imoveis (NOLOCK) Where codigo = 0 and chave = 'RE_CAMINHO_IMOVEISWEB'");
            cmd.CommandType = CommandType.Text;

            string strRetorno = string.Empty;
            try
            {
                cDAL.ExecuteQuery(ref cmd, ref strRetorno);

                if (string.IsNullOrWhiteSpace(strRetorno))
                    throw new Exception("Caminho do web service do EFD-Reinf no Imóveis Web não informado.");

                strRetorno = strRetorno.ToLower().Replace("default.aspx", "");

                strRetorno += @"wsReinf.asmx";

                return strRetorno;
            }
            catch (Exception e)
            {
                throw new Exception("[Comunicacao.WebService_Imoveis] " + Global.errorMsg(e));
            }
        }
        /// <summary>
        /// Same as WebService_Imoveis, reading RE_CAMINHO_GERENCIALWEB from the contabil parameter
        /// table. For example, '.../Gerencial/' becomes '.../gerencial/wsReinf.asmx'.
        /// </summary>
        protected string WebService_Gerencial()
        {
            csDALTelmerix cDAL = new csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = cDAL.Cria_Comando("Select ltrim(rtrim(isnull(valor,''))) from paramsistema_contabil (NOLOCK) Where codigo = 0 and chave = 'RE_CAMINHO_GERENCIALWEB'");
            cmd.CommandType = CommandType.Text;

            string strRetorno = string.Empty;
            try
            {
                cDAL.ExecuteQuery(ref cmd, ref strRetorno);

                if (string.IsNullOrWhiteSpace(strRetorno))
                    throw new Exception("Caminho do web service do EFD-Reinf no Gerencial Web não informado.");

                strRetorno = strRetorno.ToLower().Replace("default.aspx", "");

                strRetorno += @"wsReinf.asmx";

                return strRetorno;
            }
            catch (Exception e)
            {
                throw new Exception("[Comunicacao.WebService_Gerencial] " + Global.errorMsg(e));
            }
        }
    }
}

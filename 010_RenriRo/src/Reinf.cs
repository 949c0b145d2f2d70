/*
 * Runs one instance of the EFD-Reinf transmission cycle. A constructor fills the shared Global
 * settings: connection, log, caller tag and the manual-communication flag. It then loads the
 * layout versions, runs a resource SQL script and decrypts the client code. Processamento walks
 * system codes 85, 90 and 88 in that order; for each, it sets Global.CodSistema, runs the
 * initial-load and tax-movement procedures, reads the entities with pending processes, and sends
 * and queries each process through Envio and Retorno_Processamento. Progress flows out through
 * _StatusProcesso and its event, and _InterromperProcesso stops the process loops. Because Dispose
 * clears the same Global values the constructors write, two live instances would overwrite each
 * other's settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SIGADMProcessos_SyvaVia;

namespace RenriRo
{
    public class Reinf : IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) on its first call, which turns any later call into a no-op.
        /// </summary>
        public bool disposed { get; private set; }

        /// <summary>
        /// Inicialização da variável _procEmi.
        /// 1 - Aplicativo do contribuinte, aplicativo do fisco ou aplicativo desenvolvido pelo contribuinte ou disponibilizado pelo fisco
        /// </summary>
        public const uint _procEmi = 1;

        /// <summary>
        /// Read before each process in the per-entity loop. The code here only ever moves this flag
        /// from false to true, through InterromperProcessamento or the merges after send and query,
        /// and never resets it. Once true, every later loop in this instance stops at its first
        /// process.
        /// </summary>
        public bool _InterromperProcesso { get; set; }

        /// <summary>
        /// Sticky result flag. It becomes true when any send or query reports a key-set error, and
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool _ErroConjuntoChaves { get; set; }

        private string StatusProcesso;
        /// <summary>
        /// The setter stores the text and then raises AtualizarStatusProcessamento synchronously,
        /// passing this instance and the text. The event fires on every assignment, so two
        /// assignments in a row produce two notifications, as at the end of each system run.
        /// </summary>
        public string _StatusProcesso
        {
            get
            {
                return StatusProcesso;
            }
            set
            {
                StatusProcesso = value;
                if (AtualizarStatusProcessamento != null)
                {
                    AtualizarStatusProcessamento(this, StatusProcesso);
                }
            }
        }
        public delegate void ChangeEvent(Object sender, Object args);
        public event ChangeEvent AtualizarStatusProcessamento;

        /// <summary>
        /// Runs the disposing path, suppresses finalization and forces a full garbage collection,
        /// in that order.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.Collect();
        }

        /// <summary>
        /// With disposing true, resets the Global connection, log, caller tag, system code and
        /// manual flag. The disposed flag makes a repeated call leave Global untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    Global.StringConexao = null;
                    Global.Log = null;
                    Global.LocalChamada = null;
                    Global.CodSistema = 0;
                    Global.ComunicacaoManual = false;
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Uses the caller's Log, tags messages as coming from the process manager, and keeps
        /// manual communication off. The three system flags stay null, which Processamento treats
        /// as permission to run every system. Any failure in the initial loads surfaces wrapped
        /// with the constructor prefix, although Global may already hold the new values by then.
        /// </summary>
        public Reinf(string StringConexao, Log Log)
        {
            try
            {
                //----------------------------------------
                // Inicialização das variáveis globais
                //----------------------------------------
                Global.StringConexao = StringConexao;
                Global.Log = Log;
                Global.LocalChamada = "[GerenciadorProcessos] ";
                Global.ComunicacaoManual = false;
                //----------------------------------------
                // Chamada das cargas iniciais
                //----------------------------------------
                CarregarInformacoesIniciais();
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.Construtor] " + Global.errorMsg(e));
            }
        }

        /// <summary>
        /// Same setup as the two-argument constructor, but it stores the caller's manual flag. When
        /// that flag is true, Processamento publishes status text even without a certificate id.
        /// </summary>
        public Reinf(string StringConexao, Log Log, bool ComunicacaoManual)
        {
            try
            {
                //----------------------------------------
                // Inicialização das variáveis globais
                //----------------------------------------
                Global.StringConexao = StringConexao;
                Global.Log = Log;
                Global.LocalChamada = "[GerenciadorProcessos] ";
                Global.ComunicacaoManual = ComunicacaoManual;
                //----------------------------------------
                // Chamada das cargas iniciais
                //----------------------------------------
                CarregarInformacoesIniciais();
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.Construtor] " + Global.errorMsg(e));
            }
        }

        /// <summary>
        /// Null means the constructor made no selection, and Processamento treats null as true.
        /// Only the two machine-tagged constructors set these flags.
        /// </summary>
        private bool? _Condominio;
        private bool? _Imoveis;
        private bool? _Gerencial;

        /// <summary>
        /// Builds its own Log on the given connection and tags messages with the machine name. Each
        /// of the three system flags is stored exactly as passed.
        /// </summary>
        public Reinf(string StringConexao, string Maquina, bool Condominio, bool Imoveis, bool Gerencial)
        {
            try
            {
                _Condominio = Condominio;
                _Imoveis = Imoveis;
                _Gerencial = Gerencial;
                //----------------------------------------
                // Inicialização das variáveis globais
                //----------------------------------------
                Global.StringConexao = StringConexao;
                Global.Log = new Log(StringConexao, "paramsistema_adm", 1019);
                Global.LocalChamada = "[GoSped: " + Maquina + "] ";
                Global.ComunicacaoManual = false;
                //----------------------------------------
                // Chamada das cargas iniciais
                //----------------------------------------
                CarregarInformacoesIniciais();
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.Construtor] " + Global.errorMsg(e));
            }
        }

        public Reinf(string StringConexao, string Maquina, bool Condominio, bool Imoveis, bool Gerencial, bool ComunicacaoManual)
        {
            try
            {
                // Manual communication overrides the three selections. Every system that
                // Tem_Sistema accepts is then processed, whatever flags were passed.
                if (ComunicacaoManual)
                {
                    _Condominio = true;
                    _Imoveis = true;
                    _Gerencial = true;
                }
                else
                {
                    _Condominio = Condominio;
                    _Imoveis = Imoveis;
                    _Gerencial = Gerencial;
                }
                //----------------------------------------
                // Inicialização das variáveis globais
                //----------------------------------------
                Global.StringConexao = StringConexao;
                Global.Log = new Log(StringConexao, "paramsistema_adm", 1019);
                Global.LocalChamada = "[GoSped: " + Maquina + "] ";
                Global.ComunicacaoManual = ComunicacaoManual;
                //----------------------------------------
                // Chamada das cargas iniciais
                //----------------------------------------
                CarregarInformacoesIniciais();
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.Construtor] " + Global.errorMsg(e));
            }
        }

        /// <summary>
        /// Global.Cliente is cleared first so that the HasValue check in RecuperarCliente cannot
        /// pass on a code left by an earlier instance. The steps run in order (versions, message
        /// script, client code), and the first failure stops the rest.
        /// </summary>
        private void CarregarInformacoesIniciais()
        {
            try
            {
                Global.Cliente = null;

                AtualizaVersaoAmbiente();
                RegistrarMensagensSistema();
                RecuperarCliente();
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.CarregarInformacoesIniciais] " + Global.errorMsg(e));
            }
        }

        /// <summary>
        /// Sets the layout versions stored in Global. The test version is always "2.01.02".
        /// Production starts at "1.5" and changes only when a stored switch date exists and has
        /// been reached.
        /// </summary>
        private void AtualizaVersaoAmbiente()
        {
            try
            {
                Global.verReinfTestes = "2.01.02"; // Ambiente de Teste fixado na Versão 2.01.02
                Global.verReinfProducao = "1.5";
                DateTime? dtConvercao = null;
                // The result is read as a flat sequence in which a value sits right after its key.
                // For example, if the switch-date key is found at index 4, element 5 is converted
                // to the date.
                var parametrosValor = new ParamSistema(Global.StringConexao).ListaParametrosValor(0, "'Reinf_AmbTeste_VersaoAmbiente','Reinf_AmbProducao_VersaoAmbiente','Reinf_Data_Troca_Versao_Producao'", 50);
                if (parametrosValor.IndexOf("Reinf_Data_Troca_Versao_Producao") >= 0)
                {
                    // Convert.ToDateTime parses with the current culture. Text that cannot be
                    // parsed throws, and the catch below turns that into a construction failure.
                    dtConvercao = Convert.ToDateTime(parametrosValor[parametrosValor.IndexOf("Reinf_Data_Troca_Versao_Producao") + 1].ToString());
                }
                // -- Se a data de conversao estiver preenchida e a data atual maior ou igual que a data de conversão, a versão de produção será a 2.01.02
                if (DateTime.Now >= dtConvercao)
                {
                    // Reached only when dtConvercao has a value. Comparing DateTime.Now with a
                    // null DateTime? yields false, so a missing key keeps production at "1.5".
                    Global.verReinfProducao = "2.01.02";
                }
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.AtualizaVersaoAmbiente] " + Global.errorMsg(e));
            }
        }

        private void RegistrarMensagensSistema()
        {
            // Runs the embedded system_messages script as one text command. It uses the connection
            // string returned by Recupera_StringConexao_eSocial, not the main connection. The
            // data-access object and command are built outside the try, so errors there are not
            // prefixed with this method's name.
            var BancoDados = new DALTelmerix.csDALTelmerix(BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao), "System.Data.SqlClient", false);

            var Comando = BancoDados.Cria_Comando(RenriRo.Properties.Resources.system_messages);
            Comando.CommandType = System.Data.CommandType.Text;
            try
            {
                BancoDados.ExecuteNonQuery(ref Comando);
                return;
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.RegistraMensagensSistema] " + Global.errorMsg(e));
            }
            finally
            {
                Comando = null;
                BancoDados = null;
            }
        }

        private void RecuperarCliente()
        {
            var BancoDados = new DALTelmerix.csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);

            // Reads one stored parameter value from the main connection. The value is decrypted
            // and parsed below to obtain the client code.
            var Comando = BancoDados.Cria_Comando("SELECT valor FROM dbo.paramsistema_adm WHERE chave = 'TELMERIX5007'");
            Comando.CommandType = System.Data.CommandType.Text;
            try
            {
                string Cliente = string.Empty;
                // This overload writes the query result into the Cliente string.
                BancoDados.ExecuteQuery(ref Comando, ref Cliente);
                if (!string.IsNullOrWhiteSpace(Cliente))
                {
                    // The stored value is encrypted. Only a non-blank decrypted text that parses
                    // as an int sets Global.Cliente; otherwise it stays null.
                    Cliente = SolvaDex.CryptorEngine.Decrypt(Cliente, true);
                    if (!string.IsNullOrWhiteSpace(Cliente))
                    {
                        int valor = 0;
                        if (int.TryParse(Cliente, out valor))
                        {
                            Global.Cliente = valor;
                        }
                    }
                }
                // An empty column, a blank decryption or non-numeric text all end here.
                // Construction then fails instead of running without a client code.
                if (!Global.Cliente.HasValue)
                {
                    throw new Exception("Não foi possível determinar o código do cliente");
                }
                return;
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.RecuperarCliente] " + Global.errorMsg(e));
            }
            finally
            {
                Comando = null;
                BancoDados = null;
            }
        }

        /// <summary>
        /// Processamento geral do gerenciador de processos
        /// </summary>
        public void Processamento()
        {
            try
            {
                // Delegates to the certificate overload with a freshly constructed
                // InfoCertificado. Whether status text is published then depends on that object's
                // Id and on the manual flag.
                Processamento(new PriveLin.InfoCertificado());
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.Processamento] " + e.Message);
            }
        }

        /// <summary>
        /// Checks each system code with Tem_Sistema and with its selection flag (null or true). It
        /// logs the start, publishes status text only in manual runs or when a certificate id is
        /// present, and calls the per-system overload.
        /// </summary>
        public void Processamento(PriveLin.InfoCertificado oInfoCert)
        {
            try
            {
                var fnc = new LicencaFuncionalidades(50, Global.StringConexao);
                //Condomínio Web
                if (fnc.Tem_Sistema(85))
                {
                    if (!_Condominio.HasValue || _Condominio.Value)
                    {
                        Global.GravarLog("Início do processamento do Condomínio Web");
                        if (Global.ComunicacaoManual || oInfoCert.Id.HasValue)
                        {
                            _StatusProcesso = "Iniciando processamento do Condomínio Web.";
                            // Only the status text changes here. The per-system call below still
                            // runs, and it is the per-process loop inside that actually stops.
                            if (_InterromperProcesso)
                            {
                                _StatusProcesso = "Interrompendo processamento.";
                            }
                        }
                        Processamento(oInfoCert, 85);
                    }
                }

                //Imóveis Web
                if (fnc.Tem_Sistema(90))
                {
                    if (!_Imoveis.HasValue || _Imoveis.Value)
                    {
                        Global.GravarLog("Início do processamento do Imóveis Web");
                        if (Global.ComunicacaoManual || oInfoCert.Id.HasValue)
                        {
                            _StatusProcesso = "Iniciando processamento do Imóveis Web.";
                            if (_InterromperProcesso)
                            {
                                _StatusProcesso = "Interrompendo processamento.";
                            }
                        }
                        Processamento(oInfoCert, 90);
                    }
                }

                //Gerencial Web
                if (fnc.Tem_Sistema(88))
                {
                    if (!_Gerencial.HasValue || _Gerencial.Value)
                    {
                        Global.GravarLog("Início do processamento do Gerencial Web");
                        if (Global.ComunicacaoManual || oInfoCert.Id.HasValue)
                        {
                            _StatusProcesso = "Iniciando processamento do Gerencial Web.";
                            if (_InterromperProcesso)
                            {
                                _StatusProcesso = "Interrompendo processamento.";
                            }
                        }
                        Processamento(oInfoCert, 88);
                    }
                }
                return;
            }
            catch (Exception e)
            {
                // An exception from Tem_Sistema or from a per-system run stops the remaining
                // systems. The per-system overload rethrows only in manual or certificate runs.
                throw new Exception("[Reinf.Processamento] " + e.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles one system code. Global.CodSistema is set before anything else because
        /// Processos, the parameter-table name, the stored-procedure parameters and the log wording
        /// all read it. The order is: initial loads, INSS movements, event generation, income-tax
        /// movements, event generation again, then pending entities and their processes.
        /// </summary>
        public void Processamento(PriveLin.InfoCertificado oInfoCert, int CodSistema)
        {
            DataTable dtPendenentesCondominios = null;
            DataTable dtPendenentes = null;
            List<ProcessosEntidade> Processos = null;
            var oProcess = default(RenriRo.Processos);

            try
            {
                Global.CodSistema = CodSistema;

                oProcess = new RenriRo.Processos(Global.CodSistema);

                GeraCargaInicial(oInfoCert.Id.HasValue);
                GeraMovimentacaoAutomatica();
                oProcess.GerarEventosMovimentacao();
                GeraMovimentacaoAutomatica_Renda();
                oProcess.GerarEventosMovimentacao();
                // The entity word comes from CodSistema: 85 gives condomínios, 90 gives locadores,
                // and any other code, such as 88, gives empresas.
                Global.GravarLog("Recuperando " + (Global.CodSistema == 85 ? "condomínios" : (Global.CodSistema == 90 ? "locadores" : "empresas")) + " com processos pendentes." + (oInfoCert.Id != null ? " Certificado ID: " + oInfoCert.Id.ToString() : ""));
                if (Global.ComunicacaoManual || oInfoCert.Id != null)
                {
                    _StatusProcesso = "Recuperando " + (Global.CodSistema == 85 ? "condomínios" : (Global.CodSistema == 90 ? "locadores" : "empresas")) + " com processos pendentes.";
                    if (_InterromperProcesso)
                    {
                        _StatusProcesso = "Interrompendo processamento.";
                    }
                }
                //----------------------------------------
                // Recupera os condomínios pendentes de envio
                //----------------------------------------
                dtPendenentesCondominios = RecuperaPendentesEnvioCondominios(oInfoCert.Id);
                // The entity query passes a null condominium. Each returned row's "condominio"
                // column then drives a second query for that entity's processes.
                if (dtPendenentesCondominios != null && dtPendenentesCondominios.Rows.Count > 0)
                {
                    // A new ControleArquivos is created only when entities are pending. It is
                    // shared through Global by every entity and process of this system run.
                    Global.ControleArquivos = new ControleArquivos();
                    foreach (DataRow drCondominio in dtPendenentesCondominios.Rows)
                    {
                        Global.GravarLog((Global.CodSistema == 85 ? "Condomínio: " : (Global.CodSistema == 90 ? "Locador: " : "Empresa: ")) + drCondominio["condominio"].ToString() + " - Recuperando processos pendentes." + (oInfoCert.Id != null ? " Certificado ID: " + oInfoCert.Id.ToString() : ""));
                        if (Global.ComunicacaoManual || oInfoCert.Id != null)
                        {
                            _StatusProcesso = (Global.CodSistema == 85 ? "Condomínio: " : (Global.CodSistema == 90 ? "Locador: " : "Empresa: ")) + drCondominio["condominio"].ToString() + " - Recuperando processos pendentes.";
                            if (_InterromperProcesso)
                            {
                                _StatusProcesso = "Interrompendo processamento.";
                            }
                        }

                        //----------------------------------------
                        // Recupera os lote empresas com eventos pendentes
                        //----------------------------------------
                        dtPendenentes = RecuperaPendentesEnvio(oInfoCert.Id, Convert.ToInt32(drCondominio["condominio"].ToString()));
                        //----------------------------------------
                        // Altera as entidades gerais
                        //----------------------------------------
                        new ProcessosEntidade().AlimentaEntidade(ref Processos, dtPendenentes);

                        //----------------------------------------
                        // Conexão com o EFD-Reinf
                        //----------------------------------------

                        Global.GravarLog("Início da comunicação com EFD-Reinf");
                        if (Global.ComunicacaoManual || oInfoCert.Id != null)
                        {
                            _StatusProcesso = "Início da comunicação com EFD-Reinf.";
                            if (_InterromperProcesso)
                            {
                                _StatusProcesso = "Interrompendo processamento.";
                            }
                        }
                        // Declared once per entity and passed by ref to every send or query of
                        // that entity's processes. A value set while handling one process is
                        // therefore what the next process receives.
                        bool XsdInvalido = false;
                        bool XsdInvalidoLote = false;
                        // Processos is filled through the ref call to AlimentaEntidade. Processes
                        // without an environment are skipped with no log entry.
                        foreach (var processo in Processos.Where(p => p.Ambiente_Reinf != null))
                        {
                            // On interruption, the whole list, not just the current process, goes
                            // to the end-of-processing stage. The break leaves only this entity's
                            // loop, so each remaining entity is still queried and then stops at
                            // its first process.
                            if (_InterromperProcesso)
                            {
                                oProcess.ProcessaEtapas(Etapas.Fim_Processamento, Processos);
                                break;
                            }

                            // For client code 9999 or 9900, or when the contributor's inscription
                            // number occurs anywhere in the literal list text, production
                            // processes are logged, finalized and skipped. Test-environment
                            // processes still proceed. This test is a substring search, not a
                            // comparison of whole entries.
                            if (Global.Cliente == 9999 || Global.Cliente == 9900 || "'07118123000170','53820676000198'".Contains(processo.Contribuinte_Nro_Insc_Arquivo))
                            {
                                if (processo.Ambiente_Reinf == Ambiente.Producao)
                                {
                                    Global.GravarLog("Não foi possível enviar o processo ID: " + processo.Id.ToString() + " para o ambiente de produção do EFD-Reinf.");
                                    oProcess.FinalizaProcessamento(processo);
                                    continue;
                                }
                            }

                            try
                            {
                                Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - Início do processamento");
                                //-------------------------------------------------------------------------
                                // Envio dos dados ao EFD Reinf
                                //-------------------------------------------------------------------------
                                if (processo.Somente_Consulta == false)
                                {
                                    // Status text is published only in manual runs or when a
                                    // certificate id is present; otherwise the log is the only
                                    // trace.
                                    if (Global.ComunicacaoManual || oInfoCert.Id != null)
                                    {
                                        _StatusProcesso = "Enviando processo ID: " + processo.Id.ToString() + ".";
                                        if (_InterromperProcesso)
                                        {
                                            _StatusProcesso = "Interrompendo processamento.";
                                        }
                                    }
                                    //Envio
                                    using (var oEnvio = new Envio(processo.Ambiente_Reinf.Value, oInfoCert))
                                    {
                                        // Envio reports through these locals. The two lines after
                                        // the call raise the instance flags only from false to
                                        // true, so an earlier true is never overwritten.
                                        var _ErroConjuntoChavesTmp = false;
                                        var _InterromperProcessoTmp = false;
                                        oEnvio.Processamento(processo, ref XsdInvalido, ref _ErroConjuntoChavesTmp, ref _InterromperProcessoTmp);
                                        if (_ErroConjuntoChaves == false) _ErroConjuntoChaves = _ErroConjuntoChavesTmp;
                                        if (_InterromperProcesso == false) _InterromperProcesso = _InterromperProcessoTmp;
                                    }
                                }

                                //-------------------------------------------------------------------------
                                // Buscando o retorno do processamento
                                //-------------------------------------------------------------------------
                                if (((processo.Evento == 2099 || processo.Versao_Reinf == "2.01.02") && ((processo.Tem_Falha == false && processo.Exception == false && processo.Erro_Certificado == false) || processo.Somente_Consulta == true)))
                                {
                                    // This block is reached for event 2099 or layout 2.01.02
                                    // processes. They qualify either after a send with no failure,
                                    // exception or certificate error, or when the process is
                                    // query-only. For example, a query-only 2.01.02 process skips
                                    // the send and is consulted here.
                                    if (Global.ComunicacaoManual || oInfoCert.Id != null)
                                    {
                                        _StatusProcesso = "Consultando processo ID: " + processo.Id.ToString() + ".";
                                        if (_InterromperProcesso)
                                        {
                                            _StatusProcesso = "Interrompendo processamento.";
                                        }
                                    }
                                    //Consulta
                                    using (var oRetProcessamento = new Retorno_Processamento(processo.Ambiente_Reinf.Value, oInfoCert))
                                    {
                                        // Same merge as after the send: a true returned by the
                                        // query sets the instance flag, and a false leaves it as
                                        // it was.
                                        var _ErroConjuntoChavesTmp = false;
                                        var _InterromperProcessoTmp = false;
                                        oRetProcessamento.Consulta(processo, ref XsdInvalidoLote, ref _ErroConjuntoChavesTmp, ref _InterromperProcessoTmp);
                                        if (_ErroConjuntoChaves == false) _ErroConjuntoChaves = _ErroConjuntoChavesTmp;
                                        if (_InterromperProcesso == false) _InterromperProcesso = _InterromperProcessoTmp;
                                    }
                                }
                                Global.GravarLog("Processo ID: " + processo.Id.ToString() + " - Término do processamento");
                            }
                            catch (Exception esoc)
                            {
                                // Ends the whole list before rethrowing. The outer catch and the
                                // finally then pass the same list to Fim_Processamento again.
                                oProcess.ProcessaEtapas(Etapas.Fim_Processamento, Processos);
                                throw new Exception("[Reinf.Processamento.Iteracao] " + Global.errorMsg(esoc));
                            }
                            finally
                            {
                                // Runs after a normal pass or a thrown error, but not after the
                                // production-guard continue, which happens before the try. A
                                // failed process is updated and finalized. If that step throws,
                                // the error is logged, the process is finalized once more, and the
                                // exception is not rethrown.
                                if (processo.Tem_Falha == true)
                                {
                                    try
                                    {
                                        oProcess.Atualizacao(processo);
                                        oProcess.FinalizaProcessamento(processo);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Splits the message at its last ']'. For ID 7 and the
                                        // message "[A] [B] timeout", the summary is "Processo ID:
                                        // 7 -  timeout" and the location is
                                        // "[Reinf.Processamento.Finally] [A] [B]".
                                        string Resumo = "Processo ID: " + processo.Id.ToString() + " - " + (ex.Message.Contains("]") == true ? ex.Message.Substring(ex.Message.LastIndexOf("]") + 1) : ex.Message);
                                        string Local = (ex.Message.Contains("]") == true ? "[Reinf.Processamento.Finally] " + ex.Message.Substring(0, ex.Message.LastIndexOf("]") + 1) : "[Reinf.Processamento.Finally]");
                                        Global.GravarLog(Resumo, Local);
                                        oProcess.FinalizaProcessamento(processo);
                                    }
                                }
                            }
                        }
                    }
                    Global.GravarLog("Fim da comunicação com EFD-Reinf");
                    if (Global.ComunicacaoManual || oInfoCert.Id != null)
                    {
                        // Both assignments fire the event in turn. The braces in the second text
                        // are passed to subscribers unchanged.
                        _StatusProcesso = "Fim da comunicação com EFD-Reinf.";
                        _StatusProcesso = "Próxima iteração em {tempo_iteracao} minutos.";
                    }
                }
                else
                {
                    Global.GravarLog("Nenhum processo pendente encontrado.");
                    if (Global.ComunicacaoManual || oInfoCert.Id != null)
                    {
                        _StatusProcesso = "Nenhum processo pendente.";
                        _StatusProcesso = "Próxima iteração em {tempo_iteracao} minutos.";
                    }
                }
                return;
            }
            catch (Exception e)
            {
                // Processos holds only the list of the last entity handled.
                if (Processos != null && Processos.Count > 0)
                {
                    new RenriRo.Processos(Global.CodSistema).ProcessaEtapas(Etapas.Fim_Processamento, Processos);
                }
                // Splits only when text follows the last ']'. "[X] falha" gives the summary "
                // falha" and the location "[Reinf.Processamento] [X]", while a message ending in
                // ']' is kept whole for both parts.
                var ResumoErro = (e.Message.Contains("]") == true && e.Message.Length > e.Message.LastIndexOf("]") + 1 ? e.Message.Substring(e.Message.LastIndexOf("]") + 1) : e.Message);
                var LocalErro = (e.Message.Contains("]") == true && e.Message.Length > e.Message.LastIndexOf("]") + 1 ? "[Reinf.Processamento] " + e.Message.Substring(0, e.Message.LastIndexOf("]") + 1) : "[Reinf.Processamento]");
                Global.GravarLog(ResumoErro, LocalErro);
                // Manual or certificate runs rethrow only the summary. Automatic runs return, so
                // Processamento(oInfoCert) moves on to the next system.
                if (Global.ComunicacaoManual || oInfoCert.Id != null)
                {
                    throw new Exception(ResumoErro);
                }
                return;
            }
            finally
            {
                // Runs after both the normal return and the catch, so the last list reaches
                // Fim_Processamento here even on success.
                if (Processos != null && Processos.Count > 0)
                {
                    new RenriRo.Processos(Global.CodSistema).ProcessaEtapas(Etapas.Fim_Processamento, Processos);
                }
                dtPendenentesCondominios = null;
                dtPendenentes = null;
                Processos = null;
                oProcess = null;
            }
        }

        /// <summary>
        /// Reads entity codes from the system's parameter table (condo for 85, imoveis for 90,
        /// contabil otherwise) for four load keys. Grouping by codigo and valor leaves one row per
        /// distinct pair, so a code stored with two different values gets the load procedure run
        /// twice.
        /// </summary>
        private void GeraCargaInicial(bool idHasValue)
        {
            var BancoDados = new DALTelmerix.csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);
            var Comando = BancoDados.Cria_Comando("SELECT codigo FROM paramsistema_" + (Global.CodSistema == 85 ? "condo" : (Global.CodSistema == 90 ? "imoveis" : "contabil")) + " WHERE chave = 'RE_CARGA_INICIAL' OR chave = 'RE_CARGA_INICIAL_TABELAS' OR chave = 'RE_CARGA_INICIAL_NAO_PERIODICOS' OR chave = 'RE_CARGA_INICIAL_PERIODICOS' GROUP BY codigo, valor ORDER BY valor ASC");
            Comando.CommandType = CommandType.Text;
            var dtCargaInicial = new DataTable();
            try
            {
                // A read failure is wrapped and thrown before any procedure runs.
                BancoDados.ExecuteQuery(ref Comando, ref dtCargaInicial);
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.GeraCargaInicial]" + Global.errorMsg(e));
            }
            finally
            {
                Comando = null;
                BancoDados = null;
            }

            //---------------------------
            // EXECUÇÃO DAS CARGAS INICIAIS
            //---------------------------
            foreach (var drlinha in dtCargaInicial.Rows.Cast<DataRow>())
            {
                Global.GravarLog("Gerando cargas iniciais " + (Global.CodSistema == 85 ? "do condomínio: " : (Global.CodSistema == 90 ? "do locador: " : "da empresa: ")) + drlinha["codigo"].ToString());
                if (Global.ComunicacaoManual || idHasValue)
                {
                    _StatusProcesso = "Gerando cargas iniciais " + (Global.CodSistema == 85 ? "do condomínio: " : (Global.CodSistema == 90 ? "do locador: " : "da empresa: ")) + drlinha["codigo"].ToString() + ", aguarde.";
                    if (_InterromperProcesso)
                    {
                        _StatusProcesso = "Interrompendo processamento.";
                    }
                }

                // Each row gets a new data-access object on the connection from
                // Recupera_StringConexao_eSocial, with a 1800-second (30-minute) timeout.
                BancoDados = new DALTelmerix.csDALTelmerix(BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao), "System.Data.SqlClient", false);
                Comando = BancoDados.Cria_Comando("RESP_CARGA_INICIAL");
                Comando.CommandType = CommandType.StoredProcedure;
                Comando.CommandTimeout = 1800;

                var _ParametroEntrada = new System.Data.Common.DbParameter[2];

                _ParametroEntrada[0] = BancoDados.Cria_Parametro("@p_CONDOMINIO");
                _ParametroEntrada[1] = BancoDados.Cria_Parametro("@p_SISTEMA");

                _ParametroEntrada[0].Value = drlinha["codigo"].ToString();
                _ParametroEntrada[1].Value = Global.CodSistema;

                Comando.Parameters.AddRange(_ParametroEntrada);

                try
                {
                    BancoDados.ExecuteNonQuery(ref Comando);
                    // The finally clears the locals before the next row. A failure on any row
                    // stops the remaining rows, and the entity code is added to the message when
                    // it is not blank.
                    continue;
                }
                catch (Exception e)
                {
                    throw new Exception("[Reinf.GeraCargaInicial] " + (!string.IsNullOrWhiteSpace(drlinha["codigo"].ToString()) ? (Global.CodSistema == 85 ? "(Condomínio: " : (Global.CodSistema == 90 ? "(Locador: " : "(Empresa: ")) + drlinha["codigo"].ToString() + ") " : "") + Global.errorMsg(e));
                }
                finally
                {
                    Comando = null;
                    BancoDados = null;
                }
            }
        }

        /// <summary>
        /// Runs the INSS movement procedure on the main connection for the current system code,
        /// with a 1800-second timeout.
        /// </summary>
        private void GeraMovimentacaoAutomatica()
        {
            Global.GravarLog("Gerando movimentação das retenções de impostos - INSS");
            var BancoDados = new DALTelmerix.csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);

            var Comando = BancoDados.Cria_Comando("GLBSP_GERACAO_MOVIMENTOS_PROCESSAR");
            Comando.CommandType = CommandType.StoredProcedure;
            Comando.CommandTimeout = 1800;
            var _ParametroEntrada = new System.Data.Common.DbParameter[1];
            _ParametroEntrada[0] = BancoDados.Cria_Parametro("@p_SISTEMA");
            _ParametroEntrada[0].Value = Global.CodSistema;
            Comando.Parameters.AddRange(_ParametroEntrada);

            try
            {
                BancoDados.ExecuteNonQuery(ref Comando);
                return;
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.GeraMovimentacao] " + Global.errorMsg(e));
            }
            finally
            {
                Comando = null;
                BancoDados = null;
            }
        }

        /// <summary>
        /// Same shape as the INSS step, but for the income-tax movements. Its error prefix is
        /// identical, so the log line written just before identifies which step failed.
        /// </summary>
        private void GeraMovimentacaoAutomatica_Renda()
        {
            Global.GravarLog("Gerando movimentação das retenções de impostos - IRRF/CSLL/PIS/COFINS");
            var BancoDados = new DALTelmerix.csDALTelmerix(Global.StringConexao, "System.Data.SqlClient", false);

            var Comando = BancoDados.Cria_Comando("GLBSP_GERACAO_MOVIMENTOS_PROCESSAR_RENDA");
            Comando.CommandType = CommandType.StoredProcedure;
            Comando.CommandTimeout = 1800;
            var _ParametroEntrada = new System.Data.Common.DbParameter[1];
            _ParametroEntrada[0] = BancoDados.Cria_Parametro("@p_SISTEMA");
            _ParametroEntrada[0].Value = Global.CodSistema;
            Comando.Parameters.AddRange(_ParametroEntrada);

            try
            {
                BancoDados.ExecuteNonQuery(ref Comando);
                return;
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.GeraMovimentacao] " + Global.errorMsg(e));
            }
            finally
            {
                Comando = null;
                BancoDados = null;
            }
        }

        /// <summary>
        /// A null condominium asks for the entities with pending processes rather than the
        /// processes of one entity. An error therefore carries both this prefix and the inner one.
        /// </summary>
        private DataTable RecuperaPendentesEnvioCondominios(int? ComplCertificadoId)
        {
            try
            {
                return RecuperaPendentesEnvio(ComplCertificadoId, null);
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.RecuperaPendentesEnvio]" + Global.errorMsg(e));
            }
        }


        /// <summary>
        /// Calls RESP_RECUPERA_PENDENTES with the certificate id, the condominium and the current
        /// system code. It marks all three parameters nullable and assigns the int? values
        /// directly.
        /// </summary>
        private DataTable RecuperaPendentesEnvio(int? ComplCertificadoId, int? Condominio)
        {
            var arr = new DataTable();
            var BancoDados = new DALTelmerix.csDALTelmerix(BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao), "System.Data.SqlClient", false);

            var Comando = BancoDados.Cria_Comando("RESP_RECUPERA_PENDENTES");
            Comando.CommandType = CommandType.StoredProcedure;
            var _ParametroEntrada = new System.Data.Common.DbParameter[3];
            _ParametroEntrada[0] = BancoDados.Cria_Parametro("@p_CERTIFICADO_ID");
            _ParametroEntrada[1] = BancoDados.Cria_Parametro("@p_CONDOMINIO");
            _ParametroEntrada[2] = BancoDados.Cria_Parametro("@p_SISTEMA");
            foreach (var item in _ParametroEntrada)
            {
                item.IsNullable = true;
            }
            _ParametroEntrada[0].Value = ComplCertificadoId;
            _ParametroEntrada[1].Value = Condominio;
            _ParametroEntrada[2].Value = Global.CodSistema;
            Comando.Parameters.AddRange(_ParametroEntrada);
            try
            {
                BancoDados.ExecuteQuery(ref Comando, ref arr);
                return arr;
            }
            catch (Exception e)
            {
                throw new Exception("[Reinf.RecuperaPendentesEnvio] " + Global.errorMsg(e));
            }
            finally
            {
                Comando = null;
                BancoDados = null;
                // The return value was already evaluated before the finally ran, so clearing arr
                // does not affect the table the caller receives.
                arr = null;
            }
        }

        public static string _verProc = System.Reflection.Assembly.GetAssembly(typeof(Reinf)).GetName().Version.ToString();

        /// <summary>
        /// Only raises the flag. The send or query in progress finishes, and the loop stops when it
        /// next checks, at the start of the following process.
        /// </summary>
        public void InterromperProcessamento()
        {
            _InterromperProcesso = true;
        }
    }
}

/*
 * Builds a paid-receipts report as one or more PDF files, one per bank account credential.
 * RelRecibosPagosPJBank holds the selection: condominium code range, either a date period or a
 * month/year closing, manager, user, system and management type. It also registers those fields
 * with the Processo base as scheduling and accountability parameters. RelRecibosPagosPJBankProcess
 * runs a stored procedure that returns one row per account with its own date range. For each row
 * it queries the remote API for paid transactions, downloads the PDF the returned link points to
 * and appends it to _oList. Imprimir creates _oList, so it must run before Relatorio,
 * NomeArqSaida, TipoArquivoSaida or GerarPdf, which all read it.
 */
using SolvaDex;
using GoPJBank;
using Newtonsoft.Json;
using Stimulsoft.Report;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net;
using System.Net.Http;
using System.Text;
using SyvaVia;

namespace LiqCnd
{
    #region RelRecibosPagosPJBank

    /// <summary>
    /// Report request object: its constructor fixes the period mode (month/year or date range) from
    /// which arguments are given, and ToString renders the selection as HTML lines.
    /// </summary>
    [Serializable]
    public class RelRecibosPagosPJBank : Processo
    {
        /// <summary>
        /// The manager code, system and user are passed to the stored procedure and to the
        /// administrator check that decides whether results are filtered by user.
        /// </summary>
        protected internal int? _CodGerente;
        protected internal int? _Sistema;
        protected internal string _Usuario;

        /// <summary>
        /// These field names are handed by nameof to the base class period controls and to the
        /// custom property list, so renaming one changes the strings those receive.
        /// </summary>
        public int _CodIni;
        public int _CodFin;
        public int? _Mes;
        public int? _Ano;
        public char? _TipoGestao;
        public DateTime? _DataIni;
        public DateTime? _DataFin;

        public RelRecibosPagosPJBank(
            int CodIni,
            int CodFin,
            DateTime? DataIni,
            DateTime? DataFin,
            int? CodGerente,
            string Usuario,
            int Sistema,
            int? Mes,
            int? Ano,
            char? TipoGestao)
        {
            _CodIni = CodIni;
            _CodFin = CodFin;
            _DataIni = DataIni;
            _DataFin = DataFin;
            _CodGerente = CodGerente;
            _Usuario = Usuario;
            _Sistema = Sistema;
            _Mes = Mes;
            _Ano = Ano;
            _TipoGestao = TipoGestao;

            // The class name string points the base at RelRecibosPagosPJBankProcess, and
            // Codigo1/Codigo2 mirror the condominium code range.
            Zipar = true;
            ProcessoTipo = ProcessoTipo.Relatorio;
            NomeClasse = "RelRecibosPagosPJBankProcess,ObteRa";
            Mapeado = true;
            Codigo1 = CodIni;
            Codigo2 = CodFin;
            Habilita_Agendamento_Recorrente = true;

            // A null management type also passes this test, so only 'N' (unlinked) disables the
            // accountability folder option.
            if (_TipoGestao != 'N')
            {
                Habilitar_Agenda_Pasta_PrestacaoContas = true;
            }

            // These defaults are overwritten by whichever branch below runs, which sets them
            // again.
            Tipo_periodo = 0;
            Controle_dtcomp_ini1 = nameof(_DataIni);
            Controle_dtcomp_fin1 = nameof(_DataFin);
            Controle_dtcomp_ini2 = "";
            Controle_dtcomp_fin2 = "";

            this._ListaPropriedadesCustom = new List<ProcessoPropriedadeCustomizada>()
            {
                new ProcessoPropriedadeCustomizada(nameof(_CodIni), "Inicial", "Condomínio", Tipo_PropriedadeCustomizada.Int, Parametro_PrestacaoContas.NAO),
                new ProcessoPropriedadeCustomizada(nameof(_CodFin), "Final", "Condomínio", Tipo_PropriedadeCustomizada.Int, Parametro_PrestacaoContas.NAO),
            };

            // Indices 0 and 1 are the initial and final condominium entries added just above,
            // hidden from the scheduling screen; reordering the initializer would hide other
            // entries.
            this._ListaPropriedadesCustom[0]._Exibir_no_Agendamento = false;
            this._ListaPropriedadesCustom[1]._Exibir_no_Agendamento = false;

            // Month/year mode needs both values; with only one of them set the request falls back
            // to the date-period mode below.
            if (_Mes != null && _Ano != null)
            {
                // Tipo_periodo 1 makes the two period controls point at _Mes and _Ano instead of
                // the dates, with one combined MesAno property.
                Tipo_periodo = 1;
                Controle_dtcomp_ini1 = nameof(_Mes);
                Controle_dtcomp_fin1 = nameof(_Ano);

                this._ListaPropriedadesCustom.Add(new ProcessoPropriedadeCustomizada(nameof(_Mes), nameof(_Ano), "Mês/Ano", "Controle de fechamento",
                        Tipo_PropriedadeCustomizada.MesAno, Parametro_PrestacaoContas.MES));
            }
            else
            {
                Tipo_periodo = 0;
                Controle_dtcomp_ini1 = nameof(_DataIni);
                Controle_dtcomp_fin1 = nameof(_DataFin);

                this._ListaPropriedadesCustom.Add(new ProcessoPropriedadeCustomizada(nameof(_DataIni), "Inicial", "Período", Tipo_PropriedadeCustomizada.Data,
                    Parametro_PrestacaoContas.DATA_INICIO_COMPETENCIA));
                this._ListaPropriedadesCustom.Add(new ProcessoPropriedadeCustomizada(nameof(_DataFin), "Final", "Período", Tipo_PropriedadeCustomizada.Data,
                    Parametro_PrestacaoContas.DATA_FIM_COMPETENCIA));
            }
        }

        /// <summary>
        /// Builds an HTML summary, one line per element with a &lt;br /&gt; after each; the period
        /// and closing lines appear only when both of their values are set.
        /// </summary>
        public override string ToString()
        {
            StringBuilder txt = new StringBuilder(string.Empty);
            string gestao = "Todas";

            txt.AppendFormat("<strong>Condomínio</strong>: {0} até {1}", _CodIni, _CodFin);
            txt.Append("<br />");

            if (_DataIni != null && _DataFin != null)
            {
                txt.AppendFormat("<strong>Período</strong>: {0} até {1}", Convert.ToDateTime(_DataIni).ToString("dd/MM/yyyy"), Convert.ToDateTime(_DataFin).ToString("dd/MM/yyyy"));
                txt.Append("<br />");
            }

            if (_Mes != null && _Ano != null)
            {
                // Month and year are zero-padded, so _Mes 3 and _Ano 2024 print as "03/2024".
                txt.AppendFormat("<strong>Fechamento</strong>: {0}/{1}", _Mes.ToString().PadLeft(2, '0'), _Ano.ToString().PadLeft(4, '0'));
                txt.Append("<br />");
            }

            txt.AppendFormat("<strong>Gerente</strong>: {0}", _CodGerente);
            txt.Append("<br />");

            // 'V' prints "Vinculadas", 'N' prints "Não vinculadas", and any other value including
            // null keeps "Todas".
            if (_TipoGestao == 'V')
                gestao = "Vinculadas";
            else
                if (_TipoGestao == 'N')
                gestao = "Não vinculadas";

            txt.AppendFormat("<strong>Tipo de gestão financeira</strong>: {0}", gestao);
            txt.Append("<br />");

            return txt.ToString();
        }
    }

    #endregion

    #region RelRecibosPagosPJBankProcess

    /// <summary>
    /// Executes the report: gets account credentials from the database, fetches one PDF per account
    /// from the remote API and exposes them through the report interfaces.
    /// </summary>
    public class RelRecibosPagosPJBankProcess : IMultiplosRelatoriosProcess, IRelatoriosApp, IDisposable
    {
        private StiReport _Report;
        private StimulReportProcess oCR;
        private RelRecibosPagosPJBank _RelRecibosPagosPJBank;
        private int _IdSolicitacao;
        private int _CodigoSistema;
        /// <summary>
        /// Holds TipoArquivo entries (type, name, bytes); it is null until Imprimir runs.
        /// </summary>
        private ArrayList _oList;
        private int _TipoArquivo;
        private string _ArquivoGerado = string.Empty;
        private string _StringConexao = string.Empty;
        private string _Mensagem_Retorno_ComConteudo = string.Empty;
        private string _Mensagem_Retorno_SemConteudo = string.Empty;
        /// <summary>
        /// Set only by the three-argument constructor; Consulta_Boletos and Download_Documento take
        /// their endpoint settings from a PJBank instance instead.
        /// </summary>
        private string _baseAddres;
        private string _authPass;
        private bool _ambienteProducao;

        /// <summary>
        /// A wrong argument type is rethrown as a plain Exception carrying only the cast error's
        /// message.
        /// </summary>
        public RelRecibosPagosPJBankProcess(object RelRecibosPagosPJBank)
        {
            try
            {
                _RelRecibosPagosPJBank = (RelRecibosPagosPJBank)RelRecibosPagosPJBank;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        public RelRecibosPagosPJBankProcess(string baseAddres, string authPass, bool ambienteProducao)
        {
            _baseAddres = baseAddres;
            _authPass = authPass;
            _ambienteProducao = ambienteProducao;
        }

        /// <summary>
        /// Does its work only when a connection string was assigned; Dispose only suppresses
        /// finalization.
        /// </summary>
        ~RelRecibosPagosPJBankProcess()
        {
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
                if (_Report != null)
                {
                    _Report.Dispose();
                }

                if (oCR != null)
                {
                    oCR = null;
                }

                if (_RelRecibosPagosPJBank != null)
                {
                    _RelRecibosPagosPJBank = null;
                }

                Dispose();
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }

        /// <summary>
        /// Several files give type 0 and one file gives type 2; an empty list also gives 2.
        /// </summary>
        public int TipoArquivoSaida()
        {
            if (_oList.Count > 1)
            {
                return 0;
            }

            return 2;
        }

        /// <summary>
        /// Several files share one zip name, a single file keeps its own name
        /// ("…CTA0007_CNPJ….pdf"), and no files give an empty name.
        /// </summary>
        public string NomeArqSaida()
        {
            if (_oList.Count > 1)
            {
                return "RelRecibosPagos.zip";
            }
            else if (_oList.Count == 1)
            {
                return ((TipoArquivo)(_oList[0])).Nome;
            }

            return "";
        }

        #region "Propriedades e Metodos do IRelatorioProcess"

        public string StringConexao
        {
            get
            {
                return _StringConexao;
            }
            set
            {
                _StringConexao = value;
            }
        }

        public int CodigoSistema
        {
            get
            {
                return _CodigoSistema;
            }
            set
            {
                _CodigoSistema = value;
            }
        }

        public string Mensagem_Retorno_ComConteudo
        {
            get
            {
                return _Mensagem_Retorno_ComConteudo;
            }
            set
            {
                _Mensagem_Retorno_ComConteudo = value;
            }
        }

        public string Mensagem_Retorno_SemConteudo
        {
            get
            {
                return _Mensagem_Retorno_SemConteudo;
            }
            set
            {
                _Mensagem_Retorno_SemConteudo = value;
            }
        }

        #endregion

        #region "IRelatoriosApp"

        public int Codigo_Empresa
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public int IdSolicitacao
        {
            get { return _IdSolicitacao; }
            set { _IdSolicitacao = value; }
        }

        public int LinhasAfetadas
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public int TipoArquivo
        {
            get { return _TipoArquivo; }
            set { _TipoArquivo = value; }
        }

        public void GerarPdf()
        {
            try
            {
                // _oList is passed by ref, so the helper may replace it; the type is rechecked
                // afterwards against the resulting count.
                BaseUtility.GravarArquivoDisco(ref _oList, _RelRecibosPagosPJBank.DiretorioGerado);

                if (_oList.Count > 1)
                    _TipoArquivo = 0;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        #endregion

        #region IRelatoriosApp

        /// <summary>
        /// Starts a fresh list each call, so repeated calls never accumulate files from earlier
        /// runs.
        /// </summary>
        public ArrayList Imprimir()
        {
            try
            {
                _oList = new ArrayList();
                ImprimirBase();

                // The same rule as TipoArquivoSaida: 0 for several files, 2 for one or none.
                if (_oList.Count > 1)
                    _TipoArquivo = 0;
                else
                    _TipoArquivo = 2;

                return _oList;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Returns bytes only when exactly one PDF was produced; zero or several files give null.
        /// </summary>
        public byte[] Relatorio()
        {
            try
            {
                if (_oList.Count == 1)
                    return (byte[])((TipoArquivo)(_oList[0])).Arquivo;
                else
                    return null;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Runs CNDSP_RELACAO_RECIBOS_PAGOS_PJBANK and returns one row per account credential, with
        /// the columns ImprimirBase reads.
        /// </summary>
        private DataTable Recebimentos_Lista()
        {
            DataTable odt = new DataTable();
            string vString = string.Empty;

            // An empty connection string means the default connection from BaseUtility is used.
            if (_StringConexao == string.Empty)
            {
                vString = BaseUtility.Retorna_StringConexao();
            }
            else
            {
                vString = _StringConexao;
            }

            DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix(vString, "System.Data.SqlClient", false);
            DbCommand cmd = oDAL.Cria_Comando("CNDSP_RELACAO_RECIBOS_PAGOS_PJBANK");
            cmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] parms = new DbParameter[9];

            parms[0] = oDAL.Cria_Parametro("@p_Codigo_Inicial");
            parms[1] = oDAL.Cria_Parametro("@p_Codigo_Final");
            parms[2] = oDAL.Cria_Parametro("@p_DataIni");
            parms[3] = oDAL.Cria_Parametro("@p_DataFin");
            parms[4] = oDAL.Cria_Parametro("@p_Mes");
            parms[5] = oDAL.Cria_Parametro("@p_Ano");
            parms[6] = oDAL.Cria_Parametro("@p_Tipo_Gestao");
            parms[7] = oDAL.Cria_Parametro("@p_Codigo_Gerente");
            parms[8] = oDAL.Cria_Parametro("@p_UserName");

            // Only the code range (indices 0 and 1) is required; dates, month/year, management
            // type, manager and user may all be empty.
            for (int ii = 2; ii < parms.Length; ii++)
            {
                parms[ii].IsNullable = true;
            }

            parms[0].Value = _RelRecibosPagosPJBank._CodIni;
            parms[1].Value = _RelRecibosPagosPJBank._CodFin;
            parms[2].Value = _RelRecibosPagosPJBank._DataIni;
            parms[3].Value = _RelRecibosPagosPJBank._DataFin;
            parms[4].Value = _RelRecibosPagosPJBank._Mes;
            parms[5].Value = _RelRecibosPagosPJBank._Ano;
            // The char is sent as a one-letter string ("V" or "N"), or null when no type was
            // chosen.
            parms[6].Value = _RelRecibosPagosPJBank._TipoGestao?.ToString();
            parms[7].Value = _RelRecibosPagosPJBank._CodGerente;

            // For an administrator the user parameter is null; otherwise the user name is sent.
            // The check runs against the explicit connection when one was given.
            if (_StringConexao == string.Empty)
            {
                if (BaseUtility.GetUsuarioAdministrador()) //analisar se é carteira interna
                    parms[8].Value = null;
                else
                    parms[8].Value = _RelRecibosPagosPJBank._Usuario;
            }
            else
            {
                if (BaseUtility.GetUsuarioAdministrador(_RelRecibosPagosPJBank._Usuario, Convert.ToInt32(_RelRecibosPagosPJBank._Sistema), _StringConexao)) //analisar se é carteira interna
                    parms[8].Value = null;
                else
                    parms[8].Value = _RelRecibosPagosPJBank._Usuario;
            }

            cmd.Parameters.AddRange(parms);

            try
            {
                oDAL.ExecuteQuery(ref cmd, ref odt);
                return odt;
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                cmd.Dispose();
                odt.Dispose();
            }
        }

        /// <summary>
        /// Turns each credential row into a Consulta_Boletos call. An exception on any account
        /// stops the loop, but PDFs already appended stay in _oList.
        /// </summary>
        private void ImprimirBase()
        {
            try
            {
                DataTable listaContas = Recebimentos_Lista();

                // No rows raises an operational exception rather than returning an empty result.
                if (listaContas.Rows.Count == 0)
                {
                    throw new GoExceptionOperacional("Nenhuma credencial foi identificada para a seleção informada");
                }

                foreach (DataRow contas in listaContas.Rows)
                {
                    // Credential and key columns are stored encoded and go through Decrypt before
                    // use; the row's own date range, not the request's, is sent to the API.
                    Consulta_Boletos(Convert.ToDateTime(contas["data_inicial"]), Convert.ToDateTime(contas["data_final"]), @Decrypt(contas["credencial_codif"].ToString()),
                        @Decrypt(contas["chave_codif"].ToString()), Convert.ToInt32(contas["conta_bancaria"]), contas["cnpj_titular"].ToString());
                }
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Queries paid transactions of one credential for a date range and, when the response
        /// carries a "url", downloads that PDF and adds it to _oList.
        /// </summary>
        public void Consulta_Boletos(DateTime data_inicial, DateTime data_final, string credencial, string chave, int contaBancaria, string cnpj)
        {
            HttpResponseMessage response = null;
            Utils newUtils = null;
            PJBank newPess = null;

            try
            {
                // After the first call _StringConexao holds a value, so later calls reuse it
                // instead of asking BaseUtility again.
                if (_StringConexao == string.Empty)
                {
                    StringConexao = BaseUtility.Retorna_StringConexao();
                }
                else
                {
                    StringConexao = _StringConexao;
                }

                // A new PJBank instance per call supplies the base address, auth password and
                // environment flag that Utils needs; both are disposed in finally.
                newPess = new PJBank(StringConexao, _RelRecibosPagosPJBank._Usuario);
                newUtils = new Utils(newPess.baseAddres, newPess.authPass, newPess.ambienteProducao);

                // Dates go out as MM/dd/yyyy, URL-encoded: a day of March 5 becomes "03%2F05%2F…".
                // The "/" in the format is the current culture's date separator.
                string request_path = "recebimentos/" + credencial +
                                        "/transacoes?pago=1&data_inicio=" + WebUtility.UrlEncode(string.Format("{0:MM/dd/yyyy}", data_inicial)) +
                                        "&data_fim=" + WebUtility.UrlEncode(string.Format("{0:MM/dd/yyyy}", data_final)) +
                                        "&formato=url&previsao=1";

                // The decrypted key travels in the X-CHAVE header; the credential itself is part
                // of the path.
                response = newUtils.Requisicao_Consulta(request_path, "X-CHAVE", chave);

                // Any status of 300 or more becomes an operational exception whose message is the
                // response body.
                if ((int)response.StatusCode >= 300)
                {
                    throw new GoExceptionOperacional(response.Content.ReadAsStringAsync().Result);
                }

                // The body is read as a flat string map. Without a "url" key nothing is added and
                // no error is raised.
                Dictionary<string, string> retorno = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content.ReadAsStringAsync().Result);

                if (retorno.ContainsKey("url"))
                {
                    byte[] arquivoPdf = null;
                    arquivoPdf = Download_Documento((string)retorno["url"], chave);

                    if (arquivoPdf != null)
                    {
                        // Account number is padded to four digits: account 7 with CNPJ "123" gives
                        // RelRecibosPagosPJBank_CTA0007_CNPJ123. _ArquivoGerado keeps the last
                        // name, without extension.
                        string nomeArquivo = string.Format("RelRecibosPagosPJBank_CTA{0}_CNPJ{1}", contaBancaria.ToString().PadLeft(4, '0'), cnpj);
                        _ArquivoGerado = nomeArquivo;
                        _oList.Add(new TipoArquivo(2, nomeArquivo + ".pdf", arquivoPdf));
                    }                 
                }
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                response?.Dispose();
                if (newPess != null)
                {
                    newPess.Dispose();
                }

                if (newUtils != null)
                {
                    newUtils.Dispose();
                }
            }
        }

        /// <summary>
        /// Downloads the document at a link returned by Consulta_Boletos, sending the same key in
        /// the X-CHAVE-CONTA header. It returns the body bytes on a status below 300 and otherwise
        /// throws with the body text.
        /// </summary>
        public byte[] Download_Documento(string link_docto, string chave)
        {
            HttpResponseMessage response = null;
            Utils newUtils = null;
            PJBank newPess = null;

            try
            {
                if (_StringConexao == string.Empty)
                {
                    StringConexao = BaseUtility.Retorna_StringConexao();
                }
                else
                {
                    StringConexao = _StringConexao;
                }

                newPess = new PJBank(StringConexao, _RelRecibosPagosPJBank._Usuario);
                newUtils = new Utils(newPess.baseAddres, newPess.authPass, newPess.ambienteProducao);

                response = newUtils.Requisicao_Links(link_docto, "X-CHAVE-CONTA", chave);

                if ((int)response.StatusCode < 300)
                {
                    return response.Content.ReadAsByteArrayAsync().Result;
                }
                else
                {
                    throw new GoExceptionOperacional(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message);
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                if (response != null)
                {
                    response.Dispose();
                }

                if (newPess != null)
                {
                    newPess.Dispose();
                }

                if (newUtils != null)
                {
                    newUtils.Dispose();
                }
            }
        }

        /// <summary>
        /// Delegates to CryptorEngine.Decrypt with its flag set to true; ImprimirBase uses it for
        /// the credential and key columns.
        /// </summary>
        private string Decrypt(string texto)
        {
            return CryptorEngine.Decrypt(texto, true);
        }
    }

    #endregion
}

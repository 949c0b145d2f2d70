/*
 * Builds a Stimulsoft report from the stored procedure CNDSP_VERIFICACAO_PAGAMENTOS_BLOQUEADOS,
 * using parameters passed directly or taken from a RelLanctosBloqueados request. Both Imprimir
 * overloads and GerarPdf copy the parameters into fields and call ImprimirBase. ImprimirBase runs
 * ProcessaQuery, names the result tables, loads one of two embedded templates and registers the
 * data. Relatorio exports the built report to PDF bytes, while GerarPdf writes it under the
 * request's DiretorioGerado. Whether StringConexao is blank decides the connection, how the
 * administrator check runs and whether oSR is cleared after printing.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;
namespace ObteRa {
    public class RelLanctosBloqueadosProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable {
        /// <summary>
        /// Set only by ImprimirBase when the query returned rows; otherwise it stays null, which
        /// Imprimir and Relatorio pass on as null.
        /// </summary>
        private Stimulsoft.Report.StiReport _Report;
        /// <summary>
        /// Export wrapper around _Report, created in ImprimirBase and reset to null in the finally
        /// blocks of the print methods.
        /// </summary>
        private StimulReportProcess oSR;
        private RelLanctosBloqueados _RelLanctosBloqueados;
        /// <summary>
        /// Last result of ProcessaQuery, assigned only after the query succeeds.
        /// </summary>
        protected internal DataSet _oDs;

        private int _IdSolicitacao;
        private int _CodigoSistema;

        /// <summary>
        /// Working copies of the request parameters that ProcessaQuery reads; the dates are
        /// nullable here, so the direct Imprimir overload can pass none.
        /// </summary>
        protected internal int _Condominio_Inicial;
        protected internal int _Condominio_Final;
        protected internal DateTime? _DataInicial;
        protected internal DateTime? _DataFinal;
        protected internal int? _Gerente;
        protected internal bool _Separar;
        protected internal string _Usuario;

        /// <summary>
        /// Holds the file name without its directory; GerarPdf sets it after an export and it is
        /// empty until then.
        /// </summary>
        private string _ArquivoGerado = string.Empty;
        private string _StringConexao = string.Empty;
        private string _Mensagem_Retorno_ComConteudo = string.Empty;
        private string _Mensagem_Retorno_SemConteudo = string.Empty;

        /// <summary>
        /// Leaves _RelLanctosBloqueados null, so only the Imprimir overload with explicit
        /// parameters suits such an instance; Imprimir() and GerarPdf need the object-taking
        /// constructor.
        /// </summary>
        public RelLanctosBloqueadosProcess() { }

        /// <summary>
        /// The argument must be a RelLanctosBloqueados: any other type fails the cast and is
        /// rethrown as a plain Exception with the same message, while null is kept as null.
        /// </summary>
        public RelLanctosBloqueadosProcess(object RelLanctosBloqueados) {
            try {
                _RelLanctosBloqueados = (RelLanctosBloqueados)RelLanctosBloqueados;
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Cleanup runs only when _StringConexao is null, empty or whitespace; it disposes _Report,
        /// drops references and calls Dispose, which only suppresses finalization.
        /// </summary>
        ~RelLanctosBloqueadosProcess() {
            if (string.IsNullOrWhiteSpace(_StringConexao)) {
                if (_Report != null)
                    _Report.Dispose();

                if (oSR != null)
                    oSR = null;

                if (_RelLanctosBloqueados != null)
                    _RelLanctosBloqueados = null;

                Dispose();
            }
        }

        #region IRelatoriosApp Members

        /// <summary>
        /// Does not release _Report; it only tells the garbage collector to skip the finalizer.
        /// </summary>
        public void Dispose() {
            GC.SuppressFinalize(this);
        }
        public int TipoArquivoSaida() {
            return 2;
        }
        public string NomeArqSaida() {
            return "RelLanctosBloqueados.pdf";
        }
        public string StringConexao {
            get { return _StringConexao; }
            set { _StringConexao = value; }
        }
        public int CodigoSistema {
            get { return _CodigoSistema; }
            set { _CodigoSistema = value; }
        }
        public string Mensagem_Retorno_ComConteudo {
            get { return _Mensagem_Retorno_ComConteudo; }
            set { _Mensagem_Retorno_ComConteudo = value; }
        }
        public string Mensagem_Retorno_SemConteudo {
            get { return _Mensagem_Retorno_SemConteudo; }
            set { _Mensagem_Retorno_SemConteudo = value; }
        }
        /// <summary>
        /// Returns null when no report was built, for example when the procedure returned no rows
        /// in its second table.
        /// </summary>
        public byte[] Relatorio() {
            if (_Report != null) {
                // After Imprimir without a connection string oSR is null even though _Report is
                // not, so it is built again here.
                if (oSR == null) oSR = new StimulReportProcess(_Report);
                return oSR.ExportaPdf();
            }

            return null;
        }

        #endregion

        #region IRelatorioObjProcess Members

        /// <summary>
        /// Imprimi o relatorio passando os parametros direto do frm
        /// </summary>
        /// <param name="condoInicial"></param>
        /// <param name="condoFinal"></param>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        /// <param name="gerente"></param>
        /// <param name="separarPagina"></param>
        /// <param name="usuario"></param>
        /// <returns></returns>
        public Stimulsoft.Report.StiReport Imprimir(int condoInicial, int condoFinal, DateTime? dataInicial, DateTime? dataFinal, int? gerente, bool separarPagina, string usuario) {
            try {


                // Fields, not arguments, carry the values to ProcessaQuery; this overload never
                // reads _RelLanctosBloqueados.
                _Condominio_Inicial = condoInicial;
                _Condominio_Final = condoFinal;
                _DataInicial = dataInicial;
                _DataFinal = dataFinal;
                _Gerente = gerente;
                _Separar = separarPagina;
                _Usuario = usuario;
                this.ImprimirBase();

                // A null _Report after ImprimirBase means there was no data, and the method falls
                // through to return null.
                if (_Report != null)
                    return _Report;
            }
            catch (GoException exG) {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo) {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
            finally {
                // When a connection string is set, oSR survives so Relatorio can export through it
                // without building a new one.
                if (string.IsNullOrWhiteSpace(_StringConexao)) oSR = null;
            }
            return null;
        }
        /// <summary>
        /// Imprimi o relatorio passando os parametros vindo do agendamneto e da classe acima
        /// </summary>
        /// <returns></returns>
        public object Imprimir() {
            try {
                // Copies the request object's values, so this path needs the instance built with
                // the object-taking constructor.
                _Condominio_Inicial = _RelLanctosBloqueados._Condominio_Inicial;
                _Condominio_Final = _RelLanctosBloqueados._Condominio_Final;
                _DataInicial = _RelLanctosBloqueados._DataInicial;
                _DataFinal = _RelLanctosBloqueados._DataFinal;
                _Gerente = _RelLanctosBloqueados._Gerente;
                _Separar = _RelLanctosBloqueados._Separar;
                _Usuario = _RelLanctosBloqueados._Usuario;

                this.ImprimirBase();

                if (_Report != null)
                    return _Report;
            }
            catch (GoException exG) {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo) {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
            finally {
                if (string.IsNullOrWhiteSpace(_StringConexao))
                    oSR = null;
            }
            return null;
        }

        /// <summary>
        /// Runs the query, stops early on an empty result, names the tables, loads the template
        /// chosen by _Separar, wraps the report in oSR and registers the data set; an early stop
        /// leaves _Report as it was, null on a fresh instance.
        /// </summary>
        private void ImprimirBase() {
            try {
                this.ProcessaQuery();

                if (_oDs.Tables.Count == 0) return;

                // Zero rows in the second result set ends the method without building a report.
                if (_oDs.Tables[1].Rows.Count == 0) return;

                // Tables are named only by position (first Logo, second Pagamentos, third
                // Cabecalho), so the procedure's result order decides which data each name gets.
                _oDs.Tables[0].TableName = "Logo";
                _oDs.Tables[1].TableName = "Pagamentos";
                _oDs.Tables[2].TableName = "Cabecalho";

                _Report = new Stimulsoft.Report.StiReport();

                // True loads the template that the ToString summary labels as one page per
                // condominium; false loads the plain RelLanctosBloqueados template.
                if (_Separar) {
                    _Report.Load(global::ObteRa.Properties.Resource_Stimul.RelLanctosBloqueadosCondominio);
                }
                else {
                    _Report.Load(global::ObteRa.Properties.Resource_Stimul.RelLanctosBloqueados);
                }

                oSR = new StimulReportProcess(_Report);

                _Report.RegData(_oDs, false);
                _Report.Dictionary.Synchronize(Stimulsoft.Report.Dictionary.StiDataSourceSynchronizationMode.Clear);

            }
            catch (GoException exG) {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo) {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }

        }


        /// <summary>
        /// Chooses the connection, builds the seven procedure parameters, fills them from the
        /// fields and stores the result in _oDs.
        /// </summary>
        private void ProcessaQuery() {

            DataSet oDs = new DataSet();
            string psConnect = string.Empty;

            // An empty _StringConexao falls back to BaseUtility.Retorna_StringConexao; the DAL is
            // then opened with the SqlClient provider.
            if (_StringConexao == string.Empty)
                psConnect = BaseUtility.Retorna_StringConexao();
            else
                psConnect = _StringConexao;

            DALTelmerix.csDALTelmerix oDAl = new DALTelmerix.csDALTelmerix(psConnect, "System.Data.SqlClient", false);

            DbCommand oComm;
            oComm = oDAl.Cria_Comando("CNDSP_VERIFICACAO_PAGAMENTOS_BLOQUEADOS");
            oComm.CommandType = CommandType.StoredProcedure;
            DbParameter[] oParam = new DbParameter[7];
            oParam[0] = oDAl.Cria_Parametro("@p_Condominio_Inicial");
            oParam[1] = oDAl.Cria_Parametro("@p_Condominio_Final");
            oParam[2] = oDAl.Cria_Parametro("@p_DataInicial");
            oParam[3] = oDAl.Cria_Parametro("@p_DataFinal");
            oParam[4] = oDAl.Cria_Parametro("@p_Gerente");
            oParam[5] = oDAl.Cria_Parametro("@p_Separar");
            oParam[6] = oDAl.Cria_Parametro("@p_UserName");

            // Every parameter is marked nullable, so null dates or a null manager can be assigned
            // below.
            for (int i = 0; i < oParam.Length; i++) {
                oParam[i].IsNullable = true;
            }

            oParam[0].Value = _Condominio_Inicial;
            oParam[1].Value = _Condominio_Final;
            oParam[2].Value = _DataInicial;
            oParam[3].Value = _DataFinal;
            oParam[4].Value = _Gerente;
            oParam[5].Value = _Separar;

            // @p_UserName gets a value only for a non-administrator; without a connection string
            // the parameterless check is used, and with one the user, code 85 and the connection
            // string are passed.
            if (string.IsNullOrWhiteSpace(_StringConexao)) {
                if (!BaseUtility.GetUsuarioAdministrador())
                    oParam[6].Value = _Usuario;
            }
            else {
                if (!BaseUtility.GetUsuarioAdministrador(_Usuario, 85, _StringConexao))
                    oParam[6].Value = _Usuario;
            }

            oComm.Parameters.AddRange(oParam);

            try {
                // Fills oDs with the result sets under the name table; _oDs is replaced only when
                // this call succeeds.
                oDAl.ExecuteQuery(ref oComm, ref oDs, "table");
                _oDs = oDs;
            }
            catch (GoException exG) {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo) {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
            finally {
                oComm = null;
                oDAl = null;
                oDs = null;
            }
        }

        /// <summary>
        /// The file name is the prefix, the time formatted ddMMyyHHmmss, then the milliseconds
        /// padded by 00# (7 ms gives 007, 123 gives 123), then .pdf.
        /// </summary>
        public void GerarPdf() {
            try {
                string arq = "RelLanctosBloqueados-";

                string sArq = arq + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                _Condominio_Inicial = _RelLanctosBloqueados._Condominio_Inicial;
                _Condominio_Final = _RelLanctosBloqueados._Condominio_Final;
                _DataInicial = _RelLanctosBloqueados._DataInicial;
                _DataFinal = _RelLanctosBloqueados._DataFinal;
                _Gerente = _RelLanctosBloqueados._Gerente;
                _Separar = _RelLanctosBloqueados._Separar;
                _Usuario = _RelLanctosBloqueados._Usuario;
                this.ImprimirBase();

                if (_Report != null) {
                    // The PDF is written to DiretorioGerado, a backslash and the name;
                    // ArquivoGerado keeps only the name, and _Report is disposed after the export.
                    oSR.ExportaPdf(_RelLanctosBloqueados.DiretorioGerado + "\\" + sArq);
                    _ArquivoGerado = sArq;
                    _Report.Dispose();
                }
            }
            catch (GoException exG) {
                throw new GoException(exG.Message);
            }
            catch (GoExceptionOperacional exGo) {
                throw new GoExceptionOperacional(exGo.Message);
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }
            finally {
                // Clears oSR whatever the connection string, unlike the Imprimir overloads.
                oSR = null;
            }
        }


        #endregion

        #region IRelatoriosApp Members

        public int IdSolicitacao {
            get {
                return _IdSolicitacao;
            }
            set {
                _IdSolicitacao = value;
            }
        }

        /// <summary>
        /// Every read throws.
        /// </summary>
        public int Codigo_Empresa {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string ArquivoGerado {
            get { return _ArquivoGerado; }
        }

        #endregion






    }
}

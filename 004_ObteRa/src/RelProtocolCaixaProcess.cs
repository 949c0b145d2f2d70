/*
 * Produces the cash-protocol report as a PDF. Processar runs GLBSP_RELAT_PROTOCOLOS_CAIXA with the
 * recipient, address, reference and number of copies from a RelProtocolCaixa request and stores
 * the DataSet on that request. ImprimirBase names the tables and has Reports build a StiReport
 * from the model chosen by the request's model id and variables. Imprimir returns that report,
 * GerarPdf writes it to a timestamped file under DiretorioGerado, and Relatorio exports it to
 * bytes once one of them has run. Empty StringConexao and zero CodigoSistema fall back to
 * BaseUtility in the query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Resources;
using DALTelmerix;
using Stimulsoft.Report;
using SyvaVia;


    public class RelProtocolCaixaProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        #region Declarations

        private StiReport _Report;
        private StimulReportProcess oSR;
        private RelProtocolCaixa _RelProtocolCaixa;
        private int _idSolicitacao;
        private Int32 _TipoArquivo;
        private int _CodigoSistema;
        DataSet oDs = new DataSet();

        string _ArquivoGerado = string.Empty;
        string _StringConexao = string.Empty;
        string _Mensagem_Retorno_ComConteudo = string.Empty;
        string _Mensagem_Retorno_SemConteudo = string.Empty;

        #endregion

        /// <summary>
        /// A value of another type fails the cast and is rethrown as a plain Exception carrying the
        /// same message.
        /// </summary>
        public RelProtocolCaixaProcess(Object oRelProtocolCaixa)
        {
            try
            {
                _RelProtocolCaixa = (RelProtocolCaixa)oRelProtocolCaixa;
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
        }

        /// <summary>
        /// Runs its cleanup only when a connection string was set. An explicit Dispose call
        /// suppresses this finalizer, so that cleanup then never happens.
        /// </summary>
        ~RelProtocolCaixaProcess()
        {
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
                if (_Report != null)
                    _Report.Dispose();
                if (oSR != null)
                    oSR = null;
                if (_RelProtocolCaixa != null)
                    _RelProtocolCaixa = null;
                Dispose();
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public int TipoArquivoSaida()
        {
            return (int)IGlobulRel.eTipoArquivo.acrobat;
        }

        public string NomeArqSaida()
        {
            return "RelProtocolCaixa.pdf";
        }

        public string StringConexao
        {
            get { return _StringConexao; }
            set { _StringConexao = value; }
        }
        public int CodigoSistema
        {
            get { return _CodigoSistema; }
            set { _CodigoSistema = value; }
        }

        public string Mensagem_Retorno_ComConteudo
        {
            get { return _Mensagem_Retorno_ComConteudo; }
            set { _Mensagem_Retorno_ComConteudo = value; }
        }
        public string Mensagem_Retorno_SemConteudo
        {
            get { return _Mensagem_Retorno_SemConteudo; }
            set { _Mensagem_Retorno_SemConteudo = value; }
        }

        /// <summary>
        /// A new exporter is made for the current _Report on each call; returns null until
        /// ImprimirBase has produced a report.
        /// </summary>
        public byte[] Relatorio()
        {
            if (_Report != null)
            {
                oSR = new StimulReportProcess(_Report);
                return oSR.ExportaPdf();
            }
            else
                return null;
        }

        private void Processar()
        {

            DataSet oDs = new DataSet();
            string sConn = string.Empty;

            // Only the empty string, which is the initial value, takes the BaseUtility connection
            // string.
            if (_StringConexao == string.Empty)
            {
                sConn = BaseUtility.Retorna_StringConexao();
            }
            else
            {
                sConn = _StringConexao;
            }

            csDALTelmerix oDalTelmerix = new csDALTelmerix(sConn, "System.Data.SqlClient",false);

            DbCommand oCmd = oDalTelmerix.Cria_Comando("GLBSP_RELAT_PROTOCOLOS_CAIXA");
            oCmd.CommandType = CommandType.StoredProcedure;
            // The timeout is in seconds, giving the procedure two minutes.
            oCmd.CommandTimeout = 120;

            // The value assignments below address these parameters by index, so their order here
            // must stay in step.
            DbParameter[] oParameters = {
                                                                    oDalTelmerix.Cria_Parametro("@p_Destinatario"),
                                                                    oDalTelmerix.Cria_Parametro("@p_Endereco"),
                                                                    oDalTelmerix.Cria_Parametro("@p_Referencia"),
                                                                    oDalTelmerix.Cria_Parametro("@p_Vias"),                                                                
                                                                    oDalTelmerix.Cria_Parametro("@p_Sistema"),
                                                                    oDalTelmerix.Cria_Parametro("@p_Stimul"),
                     };


            #region
            for (int ixt = 0; ixt < oParameters.Length; ixt++)
            {
                oParameters[ixt].IsNullable = true;
            }
            #endregion
            oParameters[0].Value = _RelProtocolCaixa._Destinatario;
            oParameters[1].Value = _RelProtocolCaixa._Endereco ;
            oParameters[2].Value = _RelProtocolCaixa._Referencia;
            oParameters[3].Value = _RelProtocolCaixa._Vias;
            // A CodigoSistema of 0 means unset and is replaced by BaseUtility.GetCodigoSistema();
            // any other value is sent as given.
            oParameters[4].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;
            oParameters[5].Value = 0; //sempre 0

            oCmd.Parameters.AddRange(oParameters);
            try
            {
                // The filled DataSet goes onto the request for ImprimirBase; the finally block
                // only drops local references.
                oDalTelmerix.ExecuteQuery(ref oCmd, ref oDs, "table");

                _RelProtocolCaixa.Ds = oDs;
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd = null;
                oDalTelmerix = null;
                oDs = null;
            }
        }

        /// <summary>
        /// Returns the StiReport from ImprimirBase as object, or null if none has been built.
        /// </summary>
        public Object Imprimir()
        {
            try
            {
                ImprimirBase();
                if (_Report != null)
                {
                    return _Report;
                }
                else
                {
                    return null;
                }
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Without a connection string the exporter is cleared, and Relatorio later builds
                // a fresh one.
                if (string.IsNullOrWhiteSpace(_StringConexao))
                {
                    oSR = null;
                }
            }
        }

        private void ImprimirBase()
        {
            try
            {
                //GERA OS DADOS PARA O RELATÓRIO
                Processar();

                // Only a result with no tables stops here; no row count is checked, and the
                // renames below expect at least two tables.
                if (_RelProtocolCaixa.Ds.Tables.Count == 0)
                    return;

                // The first table becomes LOGO and the second LANCAMENTO before the DataSet is
                // handed to Reports.
                _RelProtocolCaixa.Ds.Tables[0].TableName = "LOGO";
                _RelProtocolCaixa.Ds.Tables[1].TableName = "LANCAMENTO";

                // Reports receives the StringConexao property as set, not the BaseUtility fallback
                // that Processar uses when it is empty.
                Reports oRel = new Reports(_StringConexao);
                // Convert.ToInt32 turns a null model id into 0. The request's variables and
                // DataSet are passed through unchanged.
                _Report = oRel.ExecutarRel(Convert.ToInt32(_RelProtocolCaixa._Id_Modelo), _RelProtocolCaixa.Ds, _RelProtocolCaixa._Variaveis);

                oSR = new StimulReportProcess(_Report);

            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public void GerarPdf()
        {
            try
            {
                string Arquivo = string.Empty;
                // Timestamp pattern: day, month, two-digit year, hours, minutes and seconds,
                // followed by the millisecond padded to three digits, so 45 becomes 045.
                Arquivo = "RelProtocolCaixa-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
                ImprimirBase();

                // Nothing is exported and ArquivoGerado is left as it was when ImprimirBase built
                // no report.
                if (_Report != null)
                {
                    oSR.ExportaPdf(_RelProtocolCaixa.DiretorioGerado + "\\" + Arquivo);
                    _ArquivoGerado = Arquivo;
                }
            }
            catch (GoException ex)
            {
                throw new GoException(ex.Message);
            }
            catch (GoExceptionOperacional ex)
            {
                throw new GoExceptionOperacional(ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }

        /// <summary>
        /// Reading this property always throws.
        /// </summary>
        public int Codigo_Empresa { get => throw new Exception("The method or operation is not implemented."); }

        public int IdSolicitacao
        {
            get { return _idSolicitacao; }
            set { _idSolicitacao = value; }
        }

        /// <summary>
        /// Reading this property always throws.
        /// </summary>
        public int LinhasAfetadas { get => throw new Exception("The method or operation is not implemented."); }

        public int TipoArquivo
        {
            get { return _TipoArquivo; }
            set { _TipoArquivo = value; }
        }
    }

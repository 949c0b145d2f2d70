/*
 * Generates the daily cash accounting summary as a PDF. ProcessaQuery runs
 * GLBSP_RESUMO_CONTABIL_DIARIO_CAIXA with the date, terminal, electronic-payment flag and system
 * code of a ResumoContabilDiario request and stores the DataSet on that request. ImprimirBase
 * names the tables, loads the embedded layout, adds the date and terminal variables and binds the
 * data to _Report. Imprimir returns the report object, GerarPdf exports it to DiretorioGerado
 * under a timestamped name, and Relatorio turns it into bytes after one of them has built it. Only
 * the connection string falls back to BaseUtility; the system code comes from the request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Resources;
using DALTelmerix;
using Stimulsoft.Report;
using SyvaVia;



    public class ResumoContabilDiarioProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        #region Declarations

        private ResumoContabilDiario _ResumoContabilDiario;
        private StiReport _Report;
        private StimulReportProcess oSR;
        private int _IdSolicitacao;
        private int _CodigoSistema;

        string _ArquivoGerado = string.Empty;
        string _StringConexao = string.Empty;
        string _Mensagem_Retorno_ComConteudo = string.Empty;
        string _Mensagem_Retorno_SemConteudo = string.Empty;
        #endregion

        /// <summary>
        /// A non-ResumoContabilDiario argument fails the cast and is rethrown as a plain Exception
        /// with the same message.
        /// </summary>
        public ResumoContabilDiarioProcess(Object oResumoContabilDiarioProcess)
        {
            try
            {
                _ResumoContabilDiario = (ResumoContabilDiario)oResumoContabilDiarioProcess;
            }
            catch (Exception ex)
            {
                throw (new Exception(ex.Message));
            }
        }
        /// <summary>
        /// Disposes and clears only when a connection string was set; an explicit Dispose call
        /// suppresses this finalizer entirely.
        /// </summary>
        ~ResumoContabilDiarioProcess(){

            
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
                if (_Report != null)
                    _Report.Dispose();
                if (oSR != null)
                    oSR = null;
                if (_ResumoContabilDiario != null)
                    _ResumoContabilDiario = null;
                Dispose();
            }
            }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every call produces a new name, e.g. ResumoContabilDiario_ followed by the timestamp and
        /// a millisecond of 7 written as 007, then .pdf. GerarPdf reads it once and uses that value
        /// for both the export path and ArquivoGerado.
        /// </summary>
        public string NomeArqSaida()
        {
            return "ResumoContabilDiario_" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
        }
        public string StringConexao
        {
            get { return _StringConexao; }
            set { _StringConexao = value; }
        }
        /// <summary>
        /// Stored but not sent by ProcessaQuery, which passes the request's _Sistema instead.
        /// </summary>
        public int CodigoSistema
        {
            get { return _CodigoSistema; }
            set { _CodigoSistema = value; }
        }

        public int TipoArquivoSaida()
        {
            return (int)IGlobulRel.eTipoArquivo.acrobat; //2				
        }

        /// <summary>
        /// oSR is rebuilt here from _Report when it is missing, otherwise the one made by ImprimirBase is used.
        /// Imprimir clears it when no connection string is set.
        /// </summary>
        public byte[] Relatorio()
        {
            if (_Report != null)
            {
                if (oSR == null)
                    oSR = new StimulReportProcess(_Report);
                return oSR.ExportaPdf();
            }
            else
                return null;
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

        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }

        public int Codigo_Empresa { get => throw new Exception("The method or operation is not implemented."); }

        public int IdSolicitacao
        {
            get { return _IdSolicitacao; }
            set { _IdSolicitacao = value; }
        }

        /// <summary>
        /// Writes the file only when ImprimirBase built a report; otherwise ArquivoGerado keeps its
        /// previous value.
        /// </summary>
        public void GerarPdf()
        {
            try
            {
                string Arquivo = NomeArqSaida();
                ImprimirBase();

                if (_Report != null)
                {
                    // Relies on the oSR created in the same ImprimirBase run, since _Report is
                    // non-null here only after that run set both.
                    oSR.ExportaPdf(_ResumoContabilDiario.DiretorioGerado + "\\" + Arquivo);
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

        /// <summary>
        /// Returns the built report as object, or null when no report has been built.
        /// </summary>
        public object Imprimir()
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
                // Clearing the exporter makes Relatorio rebuild it from _Report.
                if (string.IsNullOrWhiteSpace(_StringConexao))
                {
                    oSR = null;
                }
            }
        }

        private void ProcessaQuery()
        {

            DataSet oDs = new DataSet();
            string sConn = string.Empty;

            // Only an empty string, which is the field's initial value, uses the BaseUtility
            // connection string.
            if (_StringConexao == string.Empty)
            {
                sConn = BaseUtility.Retorna_StringConexao();
            }
            else
            {
                sConn = _StringConexao;
            }

            csDALTelmerix oDalTelmerix = new csDALTelmerix(sConn, "System.Data.SqlClient",false);

            DbCommand oCmd = oDalTelmerix.Cria_Comando("GLBSP_RESUMO_CONTABIL_DIARIO_CAIXA");
            oCmd.CommandType = CommandType.StoredProcedure;
            // No CommandTimeout is set here, so the command keeps whatever timeout it was created
            // with.
            DbParameter[] oParameters = {
                                                                    oDalTelmerix.Cria_Parametro("@p_Data_Ate"),
                    
                                                                    oDalTelmerix.Cria_Parametro("@p_Terminal"),
                     
                                                                    oDalTelmerix.Cria_Parametro("@p_PagtoEletronico"),
                                                                    oDalTelmerix.Cria_Parametro("@p_Sistema")};


            #region
            for (int ixt = 0; ixt < oParameters.Length; ixt++)
            {
                oParameters[ixt].IsNullable = true;
            }
            #endregion
            // Parameters are filled by index, so these lines must follow the declaration order
            // above.
            oParameters[0].Value = _ResumoContabilDiario._DtMovimento;
            oParameters[1].Value = _ResumoContabilDiario._NumTerminal;
            oParameters[2].Value = _ResumoContabilDiario._cbPagElet;
            // The system code comes from the request, not from the CodigoSistema property.
            oParameters[3].Value = _ResumoContabilDiario._Sistema;
            oCmd.Parameters.AddRange(oParameters);


            try
            {
                // On success the DataSet is stored on the request; the finally block only nulls
                // the local references.
                oDalTelmerix.ExecuteQuery(ref oCmd, ref oDs, "table");

                _ResumoContabilDiario.Ds = oDs;
            }
            catch (GoException ex)
            {
                // Rethrown as a new exception of the same kind with the message only, so the
                // original stack trace is lost.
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

        private void ImprimirBase()
        {
            try
            {
                //GERA OS DADOS PARA O RELATÓRIO
                ProcessaQuery();

                // Stops without building a report when there are no tables or the second table
                // (the summary rows) is empty; _Report then keeps any earlier value.
                if (_ResumoContabilDiario.Ds.Tables.Count == 0)
                    return;

                if (_ResumoContabilDiario.Ds.Tables[1].Rows.Count == 0)
                    return;

                // Tables are named by position, index 0 Logo and index 1 Resumo, before RegData
                // registers the DataSet.
                _ResumoContabilDiario.Ds.Tables[0].TableName = "Logo";
               _ResumoContabilDiario.Ds.Tables[1].TableName = "Resumo";

                _Report = new StiReport();
                _Report.Load(ObteRa.Properties.Resource_Stimul.ResumoContabilDiario);
                // The date goes in as a DateTime and the terminal as a nullable int.
                _Report.Dictionary.Variables.Add("data", _ResumoContabilDiario._DtMovimento);
                _Report.Dictionary.Variables.Add("terminal", _ResumoContabilDiario._NumTerminal);
                // Built before the data is registered. Relatorio reuses this exporter unless
                // Imprimir has cleared it.
                oSR = new StimulReportProcess(_Report);
                // RegData registers the named DataSet, and Synchronize then updates the report
                // dictionary from it.
                _Report.RegData(_ResumoContabilDiario.Ds);
                _Report.Dictionary.Synchronize();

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
    }

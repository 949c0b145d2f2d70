/*
 * Runs the bank-account report. ImprimirBase calls ProcessaQuery, which executes the report
 * procedure with a RelContasBancarias request's filters and stores the DataSet on it. ImprimirBase
 * then renames the tables, loads the synthetic or analytic Stimulsoft layout and registers the
 * data. Imprimir returns the built StiReport, GerarPdf writes it as a PDF under the request's
 * DiretorioGerado, and Relatorio returns PDF bytes of a report already built. _Report and oSR are
 * fields shared by these methods, so Relatorio depends on an earlier Imprimir or GerarPdf.
 */
using DALTelmerix;
using ObteRa.Properties;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SyvaVia;

namespace ObteRa
{
    public class RelContasBancariasProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        /// <summary>
        /// This field is null until ImprimirBase finds detail rows, and Imprimir, GerarPdf and
        /// Relatorio all test it before use.
        /// </summary>
        private Stimulsoft.Report.StiReport _Report;
        /// <summary>
        /// This export helper wraps _Report. ImprimirBase replaces it, Relatorio creates one when
        /// it is null, and Imprimir clears it when no connection string is set.
        /// </summary>
        private StimulReportProcess oSR;

        /// <summary>
        /// This request's fields feed the procedure, and its Ds property receives the query result.
        /// </summary>
        private RelContasBancarias _RelContasBancarias;

        #region Variaveis

        private Int32 _IdSolicitacao;
        /// <summary>
        /// Zero means not set; in that case ProcessaQuery asks BaseUtility.GetCodigoSistema for the
        /// system code.
        /// </summary>
        private Int32 _CodigoSistema = 0;
        private String _ArquivoGerado = String.Empty;
        /// <summary>
        /// Empty selects the default connection from BaseUtility. Any other value is also passed to
        /// the administrator check and enables the finalizer's cleanup.
        /// </summary>
        private string _StringConexao = String.Empty;

        private string _Mensagem_Retorno_ComConteudo = String.Empty;
        private string _Mensagem_Retorno_SemConteudo = String.Empty;
        #endregion

        #region Construtores

        /// <summary>
        /// This constructor leaves _RelContasBancarias null, which gives ImprimirBase, the method
        /// that reads it, no request to query.
        /// </summary>
        public RelContasBancariasProcess()
        {
        }

        /// <summary>
        /// A wrong type fails the cast and is rethrown as a plain Exception with the same message.
        /// A null argument passes the cast and is stored.
        /// </summary>
        public RelContasBancariasProcess(object oRelContasBancariasProcess)
        {
            try
            {
                _RelContasBancarias = (RelContasBancarias)oRelContasBancariasProcess;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Destrutora
        /// </summary>
        ~RelContasBancariasProcess()
        {

            // Cleanup happens only when a non-blank connection string was set; otherwise the
            // finalizer does nothing.
            if (!String.IsNullOrWhiteSpace(this._StringConexao))
            {
                if (_Report != null)
                    _Report.Dispose();

                if (oSR != null)
                    oSR = null;

                if (_RelContasBancarias != null)
                    _RelContasBancarias = null;

                // Dispose here only calls GC.SuppressFinalize, which changes nothing for a
                // finalizer that is already running.
                this.Dispose();
            }
        }

        #endregion Construtores

        #region IDisposable Membros

        public void Dispose()
        {
            // Nothing is released here. The call only keeps the finalizer, and with it the
            // disposal of _Report, from running.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IIRelatoriosLocal Membros

        public string NomeArqSaida()
        {
            // The "00#" pattern pads the millisecond to three digits (7 becomes "007"). Every name
            // therefore ends with twelve timestamp digits, three millisecond digits and ".pdf".
            return "RelContasBancarias_" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
        }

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

        public Int32 CodigoSistema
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

        public Int32 TipoArquivoSaida()
        {
            // Returns the Pdf member of TipoArquivoSaidaSolicitacao as its integer value.
            return (Int32)TipoArquivoSaidaSolicitacao.Pdf;
        }


        public Byte[] Relatorio()
        {
            // If Imprimir cleared the helper, this reuses the one from ImprimirBase or wraps
            // _Report in a new one. It returns null when no report has been built.
            if (_Report != null)
            {
                if (oSR == null) oSR = new StimulReportProcess(_Report);
                return oSR.ExportaPdf();
            }

            return null;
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

        public string ArquivoGerado
        {
            get
            {
                return _ArquivoGerado;
            }
        }

        public Int32 Codigo_Empresa
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public Int32 IdSolicitacao
        {
            get
            {
                return _IdSolicitacao;
            }
            set
            {
                _IdSolicitacao = value;
            }
        }

        #endregion

        /// <summary>
        /// Gera PDF
        /// </summary>
        /// <remarks>
        /// Guarda na variavel a propriedade ArquivoGerado o nome do arquivo gerado em PDF
        /// será usado para envio do arquivo ao cliente caso este tenha solicitado o
        /// seu envio caso contrário será armazenado na base de dados
        /// </remarks>
        public void GerarPdf()
        {
            try
            {
                // The name is fixed before the query runs, so its timestamp marks the start of the
                // call.
                string nome_pdf = this.NomeArqSaida();
                // ImprimirBase runs the query and builds _Report and oSR. When it finds no result
                // sets or no detail rows, it returns without building a new report and nothing new
                // is exported.
                this.ImprimirBase();

                // carrega o relatório
                if (_Report != null)
                {
                    // GERA PDF
                    oSR.ExportaPdf(_RelContasBancarias.DiretorioGerado + "\\" + nome_pdf);
                    // retorna o nome do arquivo gerado 
                    this._ArquivoGerado = nome_pdf;
                }
            }
            catch (GoException e1)
            {
                throw new GoException(e1.Message);
            }
            catch (GoExceptionOperacional e2)
            {
                throw new GoExceptionOperacional(e2.Message);
            }
            catch (Exception e)
            {
                // Exceptions other than the two Go types come out as a plain Exception carrying
                // only the original message.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Gera Relatório
        /// </summary>
        /// <remarks>
        /// Metodo public que retorna um Object
        /// </remarks>
        public object Imprimir()
        {
            try
            {
                // Imprimir hands back the StiReport itself, with the query's DataSet registered,
                // rather than exported bytes.
                this.ImprimirBase();

                if (_Report != null)
                {
                    //retorna o relatorio
                    return _Report;
                }
            }
            catch (GoException e1)
            {
                throw new GoException(e1.Message);
            }
            catch (GoExceptionOperacional e2)
            {
                throw new GoExceptionOperacional(e2.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // With no connection string set, the export helper is released after each call;
                // Relatorio builds a new one.
                if (string.IsNullOrWhiteSpace(this._StringConexao))
                    oSR = null;
            }
            // This line is reached when _Report is still null after ImprimirBase.
            return null;
        }

        #region Metodos Private

        /// <summary>
        /// Faz a carga dos valores da query
        /// </summary>
        /// <remarks>
        /// Metodo private
        /// </remarks>
        private void ProcessaQuery()
        {
            DataSet oDs = new DataSet();
            String stringConexao = String.Empty;

            // A whitespace-only string counts as set here, while the finalizer and Imprimir treat
            // it as blank.
            if (_StringConexao == String.Empty)
            {
                stringConexao = BaseUtility.Retorna_StringConexao();
            }
            else
            {
                stringConexao = _StringConexao;
            }
            // "System.Data.SqlClient" is the provider invariant name for SQL Server.
            csDALTelmerix oDAL = new csDALTelmerix(stringConexao, "System.Data.SqlClient", false);
            DbCommand oCmd = oDAL.Cria_Comando("CNDSP_REL_CONTAS_BANCARIAS");
            oCmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] vtDbParameter = new DbParameter[8];
            vtDbParameter[0] = oDAL.Cria_Parametro("@p_CONTA_INI");
            vtDbParameter[1] = oDAL.Cria_Parametro("@p_CONTA_FIN");
            vtDbParameter[2] = oDAL.Cria_Parametro("@p_BANCO");
            vtDbParameter[3] = oDAL.Cria_Parametro("@p_CONDOMINIO");
            vtDbParameter[4] = oDAL.Cria_Parametro("@p_TIPO_RELAT");
            vtDbParameter[5] = oDAL.Cria_Parametro("@p_TIPO_CONTA");
            vtDbParameter[6] = oDAL.Cria_Parametro("@p_USERNAME");
            vtDbParameter[7] = oDAL.Cria_Parametro("@p_SISTEMA");

            // All eight parameters may be null: the bank, condominium and account-type filters are
            // nullable, and @p_USERNAME gets no value for administrators.
            for (Int32 i = 0; i < vtDbParameter.Length; i++) vtDbParameter[i].IsNullable = true;

            vtDbParameter[0].Value = _RelContasBancarias._Conta_Ini;
            vtDbParameter[1].Value = _RelContasBancarias._Conta_Fin;
            vtDbParameter[2].Value = _RelContasBancarias._Cod_Banco;
            vtDbParameter[3].Value = _RelContasBancarias._Cod_Condo;
            // The Boolean is passed as it is; true selects the synthetic report and false the
            // analytic one.
            vtDbParameter[4].Value = _RelContasBancarias._Tipo_Relat;
            vtDbParameter[5].Value = _RelContasBancarias._Tipo_Conta;

            // The administrator check follows the same connection choice as the query. With no
            // string set it uses the default overload; otherwise it uses the overload that also
            // takes 85 and the explicit connection string.
            if (_StringConexao == String.Empty)
            {
                // Only non-administrators are filtered by user name.
                if (!BaseUtility.GetUsuarioAdministrador(_RelContasBancarias._Usuario))
                    vtDbParameter[6].Value = _RelContasBancarias._Usuario;
            }
            else
            {
                if (!BaseUtility.GetUsuarioAdministrador(_RelContasBancarias._Usuario, 85, _StringConexao))
                    vtDbParameter[6].Value = _RelContasBancarias._Usuario;
            }

            // Example: with CodigoSistema left at 0, the value comes from
            // BaseUtility.GetCodigoSistema(); with CodigoSistema set to 3, the call sends 3.
            vtDbParameter[7].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;

            oCmd.Parameters.AddRange(vtDbParameter);

            try
            {
                // The result sets are loaded into oDs, and the DataSet is handed to the request's
                // Ds, which ImprimirBase reads next.
                oDAL.ExecuteQuery(ref oCmd, ref oDs, "table");
                this._RelContasBancarias.Ds = oDs;
            }
            catch (GoException e1)
            {
                throw new GoException(e1.Message);
            }
            catch (GoExceptionOperacional e2)
            {
                throw new GoExceptionOperacional(e2.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // Only local references are cleared; the DataSet stays reachable through the
                // request's Ds.
                oCmd = null;
                oDAL = null;
                oDs = null;
            }
        }

        /// <summary>
        /// Faz a carga da classe que contem o tipo de relatorio
        /// </summary>
        /// <remarks>
        /// Metodo private
        /// </remarks>
        private void ImprimirBase()
        {
            try
            {
                // The query must run first, because every step below reads the Ds it stores.
                this.ProcessaQuery();

                // With no result sets there is no report, and _Report is not rebuilt.
                if (_RelContasBancarias.Ds.Tables.Count == 0)
                {
                    return;
                }
                // Table 2 holds the detail rows; when it is empty, the method stops before
                // renaming anything or loading a layout.
                if (_RelContasBancarias.Ds.Tables[2].Rows.Count == 0)
                {
                    return;
                }

                // Tables are renamed by position so that RegData registers them under these names.
                // The procedure must return at least four tables, and five in the analytic case.
                _RelContasBancarias.Ds.Tables[0].TableName = "LOGOTIPO";
                _RelContasBancarias.Ds.Tables[1].TableName = "CONDS";
                if (_RelContasBancarias._Tipo_Relat)
                    _RelContasBancarias.Ds.Tables[2].TableName = "RELATORIO_CONTAS_BANCARIAS";
                else
                {
                    _RelContasBancarias.Ds.Tables[2].TableName = "RELATORIO_CONTAS_BANCARIAS_ANALITICO";
                    // Only the analytic branch names a fifth table, so the synthetic case never
                    // reads Tables[4].
                    _RelContasBancarias.Ds.Tables[4].TableName = "CARTEIRAS_COBRANCA";
                }
                _RelContasBancarias.Ds.Tables[3].TableName = "CABECALHO";

                _Report = new Stimulsoft.Report.StiReport();
                // The layout comes from embedded resources: the synthetic file when _Tipo_Relat is
                // true, the analytic one otherwise.
                if (_RelContasBancarias._Tipo_Relat)
                    _Report.Load(Resource_Stimul.RelContasBancarias_Sintetico);
                else
                    _Report.Load(Resource_Stimul.RelContasBancarias_Analitico);

                // The helper is created from the same StiReport object that RegData fills next.
                oSR = new StimulReportProcess(_Report);
                _Report.RegData(_RelContasBancarias.Ds, false);
                // Synchronize brings the report dictionary in line with the tables just
                // registered.
                _Report.Dictionary.Synchronize();
            }
            catch (GoException e1)
            {
                throw new GoException(e1.Message);
            }
            catch (GoExceptionOperacional e2)
            {
                throw new GoExceptionOperacional(e2.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion
    }
}

/*
 * Runs the report described by a RelatorioFavorecidos object. ProcessaQuery calls
 * CNDSP_Relatorio_Favorecidos with its code range and a system code and stores the resulting
 * DataSet on that object. ImprimirBase then names the tables and binds them to a StiReport loaded
 * from an embedded template. GerarPdf, Imprimir and Relatorio each call ImprimirBase first, then
 * write a PDF to DiretorioGerado, return the StiReport, or return the PDF bytes. When the query
 * yields no tables or no detail rows, ImprimirBase returns before creating a report.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using DALTelmerix;

using Stimulsoft.Report;
using SyvaVia;

 [Serializable()]
 public class RelatorioFavorecidosProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        #region Private Var

        /// <summary>
        /// The parameter object: ProcessaQuery reads its code range and writes the queried DataSet
        /// to its Ds, which ImprimirBase then reads back.
        /// </summary>
        private RelatorioFavorecidos _RelatorioFavorecidos;
        /// <summary>
        /// Assigned by ImprimirBase only after data is found; the entry points test it for null to
        /// decide whether there is anything to return or export.
        /// </summary>
        private StiReport _Report;
        /// <summary>
        /// Built around _Report in the same step and used for PDF export; GerarPdf clears it once
        /// its export is done.
        /// </summary>
        private StimulReportProcess oCR;

        private Int32 _IdSolicitacao;
        private int _CodigoSistema;
        string _ArquivoGerado = string.Empty;
        string _StringConexao = string.Empty;
        private string _Mensagem_Retorno_ComConteudo = string.Empty;
        private string _Mensagem_Retorno_SemConteudo = string.Empty;
        #endregion

        #region Metodos


        /// <summary>
        /// The finalizer releases anything only when a connection string was set. It then disposes
        /// the report, clears the references and calls Dispose, which suppresses further
        /// finalization of this object.
        /// </summary>
        ~RelatorioFavorecidosProcess()
        {
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
                if (_Report != null)
                    _Report.Dispose();
                if (oCR != null)
                    oCR = null;
                if (_RelatorioFavorecidos != null)
                    _RelatorioFavorecidos = null;
                this.Dispose();
            }
        }

        /// <summary>
        /// Construtor da cls
        /// </summary>
        /// <param name="RelatorioFavorecidos">Objeto com os parâmetros do relatório de favorecidos</param>
        public RelatorioFavorecidosProcess(object RelatorioFavorecidos)
        {
            // The argument must be a RelatorioFavorecidos. Any other type fails the cast and is
            // re-raised as a plain Exception carrying the cast message, while null passes the cast
            // and leaves the field null.
            try
            {
                _RelatorioFavorecidos = (RelatorioFavorecidos)RelatorioFavorecidos;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Libera o objeto
        /// </summary>
        public void Dispose()
        {
            //Remove destructor processing
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The file name from the last GerarPdf that exported, without the directory; empty until
        /// then.
        /// </summary>
        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }

        //Informa o tipo do arquivo de saida
        public int TipoArquivoSaida()
        {
            return 2;
        }

        //Informa o nome para gravação do arquivo de saida
        public string NomeArqSaida()
        {
            return "RelatorioFavorecidos.pdf";
        }

        public int CodigoSistema { get { return _CodigoSistema; } set { _CodigoSistema = value; } }

        public string StringConexao
        {
            get { return _StringConexao; }
            set { _StringConexao = value; }
        }
        public string Mensagem_Retorno_ComConteudo { get { return _Mensagem_Retorno_ComConteudo; } set { _Mensagem_Retorno_ComConteudo = value; } }
        public string Mensagem_Retorno_SemConteudo { get { return _Mensagem_Retorno_SemConteudo; } set { _Mensagem_Retorno_SemConteudo = value; } }


        /// <summary>
        /// Consulta favorecidos
        /// </summary>
        private void ProcessaQuery()
        {
            DataSet oDS = new System.Data.DataSet();
                       
            string _tmpStrCon = string.Empty;
            // An empty StringConexao falls back to the connection string from BaseUtility; any set
            // value is used as given.
            if (_StringConexao == string.Empty)
            {
                _tmpStrCon = BaseUtility.Retorna_StringConexao();
            }
            else
            {
                _tmpStrCon = _StringConexao;
            }

            //Cria objeto DALTelmeRix - objeto que executa query
            DALTelmerix.csDALTelmerix oDAL = new DALTelmerix.csDALTelmerix(_tmpStrCon, "System.Data.SqlClient", false);
            

            //Cria comando
            DbCommand oDbCmd = oDAL.Cria_Comando("CNDSP_Relatorio_Favorecidos");
            //Declara que a minha execução é do tipo StoreProcedure
            oDbCmd.CommandType = CommandType.StoredProcedure;

            //declara as variaveis para execução do script com os parametros
            DbParameter[] p = new DbParameter[3];
            p[0] = oDAL.Cria_Parametro("@p_Codigo_Inicial");
            p[1] = oDAL.Cria_Parametro("@p_Codigo_Final");
            p[2] = oDAL.Cria_Parametro("@p_sistema");
            for (int i = 0; i < p.Length; i++)
            {
                p[i].IsNullable = true;
            }

            //Atribui o valor para as variaveis do script
                      
            p[0].Value = _RelatorioFavorecidos._CodIni;
            p[1].Value = _RelatorioFavorecidos._CodFin;
                       
            // A CodigoSistema of 0 is replaced by BaseUtility.GetCodigoSistema; any other value is
            // sent unchanged.
            p[2].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;

            //atribui o parametro ao comando
            oDbCmd.Parameters.AddRange(p);

            try
            {
                // The result reaches the report only through _RelatorioFavorecidos.Ds; if
                // ExecuteQuery throws, Ds keeps whatever it held before.
                oDAL.ExecuteQuery(ref oDbCmd, ref oDS, "table");

                //atribui o DataSet a Imprimir em memória.
                _RelatorioFavorecidos.Ds = oDS;
            }
            catch (GoException go)
            {
                // Each catch re-raises an exception of the same type built from the message alone,
                // so callers can still tell GoException and GoExceptionOperacional apart from
                // other failures.
                throw new GoException(go.Message);
            }
            catch (GoExceptionOperacional goo)
            {
                throw new GoExceptionOperacional(goo.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // Clearing these locals does not touch the DataSet already stored in Ds, because
                // Ds holds its own reference to it.
                oDbCmd = null;
                oDAL = null;
                oDS = null;
            }

        }

        /// <summary>
        /// Gera um PDF na máquina do servidor com o StimulReport
        /// Para isso deve ter a propriedade DiretorioGerado preenchida
        /// </summary>
        public void GerarPdf()
        {
            try
            {
                string _tmpNomeDoArquivo = string.Empty;
                // The name is "Relatorio_Favorecidos-", then day, month, two-digit year, hour,
                // minute and second, then the milliseconds padded to three digits. For example, 7
                // ms becomes "007" and 45 ms becomes "045".
                _tmpNomeDoArquivo = "Relatorio_Favorecidos-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";


                ImprimirBase();
                if (_Report != null)
                {
                    // The file goes to DiretorioGerado joined with a backslash, so DiretorioGerado
                    // must be set on the parameter object before the call.
                    oCR.ExportaPdf(_RelatorioFavorecidos.DiretorioGerado + "\\" + _tmpNomeDoArquivo);


                    // Set only after the export call returns, so a failed or skipped export leaves
                    // the previous value.
                    _ArquivoGerado = _tmpNomeDoArquivo;
                }
            }
            catch (GoException go)
            {
                throw new GoException(go.Message);
            }
            catch (GoExceptionOperacional goo)
            {
                throw new GoExceptionOperacional(goo.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // oCR is cleared whether or not the export succeeded; every entry point rebuilds
                // it through ImprimirBase before using it.
                oCR = null;
            }
        }

        /// <summary>
        /// Server Side
        /// Executa rotina que consulta e retorna o objeto de relatorio.
        /// </summary>
        /// <returns></returns>
        public object Imprimir()
        {
            try
            {
                ImprimirBase();
                if (_Report != null)
                {
                    // Hands back the bound StiReport without exporting it; the null after the try
                    // block covers the case where no report was built.
                    return _Report;
                }
            }
            catch (GoException go)
            {
                throw new GoException(go.Message);
            }
            catch (GoExceptionOperacional goo)
            {
                throw new GoExceptionOperacional(goo.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Client Side
        /// Executa rotina que consulta e retorna array de bytes para exportação.
        /// </summary>
        /// <returns></returns>
        public byte[] Relatorio()
        {
            try
            {
                ImprimirBase();
                // Both the report and its wrapper must exist; the ExportaPdf overload without a
                // path returns the PDF as bytes instead of writing a file.
                if (_Report != null && oCR != null)
                {
                    return oCR.ExportaPdf();
                }
                else
                {
                    return null;
                }
            }
            catch (GoException go)
            {
                throw new GoException(go.Message);
            }
            catch (GoExceptionOperacional goo)
            {
                throw new GoExceptionOperacional(goo.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Executa rotina comum a exportação PDF e Relatorio
        /// </summary>
        private void ImprimirBase()
        {
            try
            {
                ProcessaQuery();

                // No tables, or no rows in the second table, means there is nothing to print: the
                // method returns without creating a report, and _Report and oCR stay as they were.
                if (_RelatorioFavorecidos.Ds.Tables.Count == 0)
                {
                    return;
                }

                if (_RelatorioFavorecidos.Ds.Tables[1].Rows.Count == 0)
                {
                    return;
                }

                // The procedure's first result set is registered as LOGO and the second as Favor,
                // the names the loaded template is bound under.
                _RelatorioFavorecidos.Ds.Tables[0].TableName = "LOGO";
                _RelatorioFavorecidos.Ds.Tables[1].TableName = "Favor";

                _Report = new StiReport();

                _Report.Load(ObteRa.Properties.Resource_Stimul.RelatorioFavorecidos);

                oCR = new StimulReportProcess(_Report);
                // RegData registers the renamed tables and Synchronize then updates the report
                // dictionary from them, so the renaming above must come first.
                _Report.RegData(_RelatorioFavorecidos.Ds);
                _Report.Dictionary.Synchronize();
                // Passes the raw 0, 1 or 2 sort choice to the report as a variable, not the label
                // built by ToString.
                _Report.Dictionary.Variables.Add("Classificacao", _RelatorioFavorecidos._Classificacao);

            }
            catch (GoException go)
            {
                throw new GoException(go.Message);
            }
            catch (GoExceptionOperacional goo)
            {
                throw new GoExceptionOperacional(goo.Message);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        public int IdSolicitacao
        {
            get { return _IdSolicitacao; }
            set { _IdSolicitacao = value; }
        }
        public int Codigo_Empresa
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        public int LinhasAfetadas
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

    }

/*
 * Turns a PlanoContasRel request into a chart-of-accounts PDF. ImprimirBase drives the work:
 * ProcessaQuery loads a DataSet for the plan number into the request, the tables are renamed, an
 * embedded Stimulsoft template is loaded, and the data is registered on it. Imprimir returns the
 * built report object, GerarPdf writes it to a timestamped file, and Relatorio exports it to
 * bytes. _Report and oSR are shared state set by ImprimirBase, so Relatorio yields nothing until
 * Imprimir or GerarPdf has run.
 */
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System;
using System.Data;
using System.Web;
using ObteRa.Properties;
using SyvaVia;

public class PlanoContasRelProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
{
    #region Campos

        private PlanoContasRel _PlanoContasRel;
        private Stimulsoft.Report.StiReport _Report;
        private StimulReportProcess oSR;

        private int _IdSolicitacao;
        private int _CodigoSistema;
        private string _ArquivoGerado = string.Empty;
        private string _StringConexao = string.Empty;

        private string _Mensagem_Retorno_ComConteudo = string.Empty;
        private string _Mensagem_Retorno_SemConteudo = string.Empty;

    #endregion

    #region Construtores

        /// <summary>
        /// Any object other than a PlanoContasRel makes the cast fail and is rethrown as a plain
        /// Exception; null is accepted and fails only later, when its fields are read.
        /// </summary>
        public PlanoContasRelProcess(object oPlanoContasRelProcess)
        {
            try
            {
                _PlanoContasRel = (PlanoContasRel)oPlanoContasRelProcess;
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

    #endregion

    #region Propriedades

        public int Codigo_Empresa
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }

        /// <summary>
        /// Cleanup runs here only when a connection string was set; it disposes the report, then
        /// calls Dispose, which only suppresses finalization, so calling Dispose directly skips
        /// this cleanup.
        /// </summary>
        ~PlanoContasRelProcess()
        {
            if (!String.IsNullOrWhiteSpace(_StringConexao))
            {
                if (_Report != null)
                {
                    _Report.Dispose();
                }

                if (oSR != null)
                {
                    oSR = null;
                }

                if (_PlanoContasRel != null)
                {
                    _PlanoContasRel = null;
                }

                Dispose();
            }
        }

        public void Dispose() 
        {      

            GC.SuppressFinalize(this);
        }

        public string NomeArqSaida()
        {
            return "FichaImpressao.pdf";
        }

        public string StringConexao { get { return _StringConexao; } set { _StringConexao = value; } }

        public int CodigoSistema { get { return _CodigoSistema; } set { _CodigoSistema = value; } }

        public int TipoArquivoSaida()
        {
            return 2;//PDF
        }

        public Byte[] Relatorio()
        {
            try 
            {
                // Returns null until a report exists; otherwise it exports that report to PDF
                // bytes, reusing oSR when present.
                if (_Report != null)
                {
                    if (oSR == null) oSR = new StimulReportProcess(_Report);
                    return oSR.ExportaPdf();
                }

                return null;
            }
            catch (GoExceptionOperacional Ex)
            {
                throw new GoExceptionOperacional(Ex.Message.ToString());
            }
            catch (GoException Ex)
            {
                throw new GoException(Ex.Message.ToString());
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message.ToString());
            }
        }

        public string Mensagem_Retorno_ComConteudo
        {
            get { return _Mensagem_Retorno_ComConteudo; }
            set { _Mensagem_Retorno_ComConteudo = value; }
        }

    /// <summary>
    /// Obtém ou define o conteúdo da mensagem de retorno quando não houver itens para serem exibidos.
    /// </summary>
        public string Mensagem_Retorno_SemConteudo
        {
            get { return _Mensagem_Retorno_SemConteudo; }
            set { _Mensagem_Retorno_SemConteudo = value; }
        }

        private void ProcessaQuery()
        {
            string sConexao = string.Empty;

            // Only an exact empty string falls back to the default connection string; a null value
            // is passed on as is.
            if (_StringConexao == String.Empty)
            {
                sConexao = BaseUtility.Retorna_StringConexao();
            }
            else
            {
                sConexao = _StringConexao;
            }

            new DALTelmerix.csDALTelmerix(sConexao, "System.Data.SqlClient", false);
            DataSet TabPlanoDS = new DataSet();
            
            try
            {
                PlanoContas Plano = new PlanoContas();
                // ImprimirBase expects the result to hold at least two tables, the accounts first
                // and the logo second.
                TabPlanoDS = Plano.PlanoContasLogo_Lista(_PlanoContasRel._Plano, sConexao);

                // The DataSet is stored on the request object, which is where ImprimirBase reads
                // it.
                _PlanoContasRel.Ds = TabPlanoDS;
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
            
            }
        }

        /// <summary>
        /// Returns the StiReport as an object, or null when ImprimirBase found no rows and no
        /// earlier report exists.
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

                return null;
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
                // Without a connection string the export helper is cleared here; Relatorio builds
                // a new one.
                if (string.IsNullOrWhiteSpace(_StringConexao))
                {
                    oSR = null;
                }
            }
        }

        public void GerarPdf()
        {
            try
            {
                // The timestamp is followed by milliseconds padded to three digits ("00#" turns 7
                // into 007 and 45 into 045).
                string NomeArq = "PlanoContas-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                ImprimirBase();

                if (_Report != null)
                {
                    // The target path is the request's DiretorioGerado joined with a backslash;
                    // oSR is the helper ImprimirBase creates alongside the report.
                    oSR.ExportaPdf(_PlanoContasRel.DiretorioGerado + @"\" + NomeArq);
                    // Only the file name is kept, not the directory, and only after the export
                    // returns.
                    _ArquivoGerado = NomeArq;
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
        /// Runs in a fixed order: fetch data, stop if the first table is empty, name the tables,
        /// load the template, wrap it in the export helper, then register the data and synchronize
        /// the dictionary.
        /// </summary>
        private void ImprimirBase()
        {
            try
            {
                ProcessaQuery();

                // With no account rows it returns without touching _Report, so callers get null on
                // a first call, or the report from an earlier call if one was built.
                if (_PlanoContasRel.Ds.Tables[0].Rows.Count == 0)
                {
                    return;
                }

                // The report receives the tables under these names; a DataSet with only one table
                // makes the second rename throw.
                _PlanoContasRel.Ds.Tables[0].TableName = "Plano";
                _PlanoContasRel.Ds.Tables[1].TableName = "LOGO";

                _Report = new StiReport();

                _Report.Load(Resource_Stimul.PlanoContas);

                oSR = new StimulReportProcess(_Report);

                // RegData binds the DataSet to the loaded template, and Synchronize then refreshes
                // the report dictionary from the registered data using SQL types.
                _Report.RegData(_PlanoContasRel.Ds, false);
                _Report.Dictionary.Synchronize(StiDataSourceSynchronizationMode.SqlType);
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

        public int IdSolicitacao { get { return _IdSolicitacao; } set { _IdSolicitacao = value; } }

        public int LinhasAfetadas
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
    #endregion
}

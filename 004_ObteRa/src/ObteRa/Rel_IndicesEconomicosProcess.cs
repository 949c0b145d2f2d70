/*
 * Runs the economic-indices report for a Rel_IndicesEconomicos request. ImprimirBase calls
 * ProcessaQuery, which executes the indices procedure with the code range, the optional dates and
 * the system code and stores the DataSet on the request. ImprimirBase then names the tables, loads
 * the one Stimulsoft layout, registers the data and adds the date bounds as report variables.
 * Imprimir returns that StiReport, GerarPdf exports it to a timestamped PDF in the request's
 * DiretorioGerado, and Relatorio returns PDF bytes through the helper oCR. _Report and oCR are
 * shared fields, so Relatorio depends on an earlier ImprimirBase.
 */
using DALTelmerix;
using ObteRa.Properties;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SyvaVia;

namespace ObteRa
{
    [Serializable]
    public class Rel_IndicesEconomicosProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        /// classe abstrata do relatorio passada via construtor
        private Rel_IndicesEconomicos _IndicesEconomicos;

        /// <summary>
        /// This field stays null until ImprimirBase finds rows in both the index table and the
        /// value table.
        /// </summary>
        private Stimulsoft.Report.StiReport _Report;
        /// <summary>
        /// ImprimirBase creates this export helper, and every GerarPdf call clears it at the end;
        /// Relatorio never creates one.
        /// </summary>
        private StimulReportProcess oCR;

        #region Variaveis

        private Int32 _IdSolicitacao;
        /// <summary>
        /// Zero means not set; in that case ProcessaQuery takes the code from
        /// BaseUtility.GetCodigoSistema.
        /// </summary>
        private Int32 _CodigoSistema = 0;
        private String _ArquivoGerado = String.Empty;

        DataSet oDs = new DataSet();

        /// <summary>
        /// Empty selects the default connection from BaseUtility; a non-blank value also enables
        /// the finalizer's cleanup.
        /// </summary>
        private string _StringConexao = String.Empty;

        private string _Mensagem_Retorno_ComConteudo = String.Empty;
        private string _Mensagem_Retorno_SemConteudo = String.Empty;

        #endregion

        #region Construtores

        /// <summary>
        /// A wrong type is rethrown as a plain Exception with the cast's message, and a null
        /// argument is stored as it is.
        /// </summary>
        public Rel_IndicesEconomicosProcess(Object IndicesEconomicos)
        {
            try
            {
                _IndicesEconomicos = (Rel_IndicesEconomicos)IndicesEconomicos;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Destrutora
        /// </summary>
        ~Rel_IndicesEconomicosProcess()
        {
            // With no connection string set, the finalizer releases nothing.
            if (!String.IsNullOrWhiteSpace(this._StringConexao))
            {
                if (_Report != null)
                    _Report.Dispose();

                if (oCR != null)
                {
                    oCR = null;
                }

                if (_IndicesEconomicos != null)
                {
                    _IndicesEconomicos = null;
                }
                // Dispose only calls GC.SuppressFinalize, which changes nothing for a finalizer
                // that is already running.
                this.Dispose();
            }
        }

        #endregion Construtores

        #region IDisposable Membros

        public void Dispose()
        {
            // Nothing is released here. The call keeps the finalizer, and so its disposal of
            // _Report, from running.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IIRelatoriosLocal Membros

        public string ArquivoGerado
        {
            get
            {
                return _ArquivoGerado;
            }
        }

        public Int32 TipoArquivoSaida()
        {
            return (Int32)TipoArquivoSaidaSolicitacao.Pdf;
        }

        public string NomeArqSaida()
        {
            // This name is fixed; GerarPdf builds its own timestamped name instead of calling this
            // method.
            return "IndicesEconomicos.pdf";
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
                String nome_pdf = String.Empty;

                // Example: the name is "IndicesEconomicos-", then twelve digits of day, month,
                // two-digit year, hour, minute and second, then the millisecond padded to three
                // digits (7 becomes "007"), then ".pdf".
                nome_pdf = "IndicesEconomicos-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                // Imprimir Base
                this.ImprimirBase();

                // carrega o relatório
                if (_Report != null)
                {
                    // PDF  
                    oCR.ExportaPdf(_IndicesEconomicos.DiretorioGerado + "\\" + nome_pdf);
                    // retorna o nome do arquivo gerado 
                    this._ArquivoGerado = nome_pdf;
                }
                return;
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
                // The helper is cleared whether or not the export ran; Relatorio needs an oCR
                // built by a later ImprimirBase.
                oCR = null;
            }
        }

        /// <summary>
        /// Imprimir Relatório
        /// </summary>
        /// <remarks>
        /// Método público que retorna um Object
        /// </remarks>
        public object Imprimir()
        {
            try
            {
                // Each call builds _Report from a fresh query, and the caller receives the
                // StiReport object itself rather than exported bytes.
                this.ImprimirBase();

                if (_Report != null)
                {
                    // retorna o Leiaute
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
            // This line is reached when no report exists after ImprimirBase.
            return null;
        }

        public Byte[] Relatorio()
        {
            try
            {
                // This method relies on oCR from ImprimirBase. Unlike
                // RelContasBancariasProcess.Relatorio, it creates no helper of its own.
                if (_Report != null)
                {
                    return oCR.ExportaPdf();
                }

                return null;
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

            // A whitespace-only string counts as set here, while the finalizer's check treats it
            // as blank.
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
            DbCommand oCmd = oDAL.Cria_Comando("CNDSP_INDICES_ECONOMICOS_RELAT");
            oCmd.CommandType = CommandType.StoredProcedure;

            DbParameter[] vtDbParameter = new DbParameter[5];
            vtDbParameter[0] = oDAL.Cria_Parametro("@p_CODIGO_INICIAL");
            vtDbParameter[1] = oDAL.Cria_Parametro("@p_CODIGO_FINAL");
            vtDbParameter[2] = oDAL.Cria_Parametro("@p_DATA_INICIAL");
            vtDbParameter[3] = oDAL.Cria_Parametro("@p_DATA_FINAL");
            vtDbParameter[4] = oDAL.Cria_Parametro("@p_SISTEMA");

            // Only the four range parameters, codes and dates, are marked nullable; @p_SISTEMA
            // keeps the setting it was created with. For example, a null _DataIni sends a null
            // start date.
            for (Int32 i = 0; i < 4; i++) vtDbParameter[i].IsNullable = true;

            vtDbParameter[0].Value = _IndicesEconomicos._CodIni;
            vtDbParameter[1].Value = _IndicesEconomicos._CodFin;
            vtDbParameter[2].Value = _IndicesEconomicos._DataIni;
            vtDbParameter[3].Value = _IndicesEconomicos._DataFin;
            // Example: with CodigoSistema left at 0, the call sends
            // BaseUtility.GetCodigoSistema(); with CodigoSistema set to 3, it sends 3.
            vtDbParameter[4].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;

            oCmd.Parameters.AddRange(vtDbParameter);

            try
            {
                // All result sets land in the local DataSet, which then becomes the request's Ds
                // for ImprimirBase to read.
                oDAL.ExecuteQuery(ref oCmd, ref oDs, "table");
                this._IndicesEconomicos.Ds = oDs;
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
                oCmd = null;
                oDAL = null;
                // Clearing the local does not drop the DataSet, because the request's Ds still
                // holds it.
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
                // Carga dos agrupamentos
                this.ProcessaQuery();

                // Tables 1 and 2 are read directly by index, so the procedure must return at least
                // three result sets. If either table is empty, the method stops before a report is
                // built.
                if (_IndicesEconomicos.Ds.Tables[1].Rows.Count == 0)
                {
                    return;
                }

                if (_IndicesEconomicos.Ds.Tables[2].Rows.Count == 0)
                {
                    return;
                }

                // LOGO MARCA 
                _IndicesEconomicos.Ds.Tables[0].TableName = "Logotipo";

                // CADASTRO DE ÍNDICES 
                _IndicesEconomicos.Ds.Tables[1].TableName = "CadastroDeIndices";

                // VALOR DOS ÍNDICES
                _IndicesEconomicos.Ds.Tables[2].TableName = "ValoresDosIndices";

                // Each call creates a new StiReport loaded from the one embedded layout; there is
                // no synthetic/analytic choice here.
                _Report = new Stimulsoft.Report.StiReport();
                _Report.Load(Resource_Stimul.RelatorioIndicesEconomicos);

                // The helper is created from the same StiReport object that RegData fills next.
                oCR = new StimulReportProcess(_Report);
                _Report.RegData(_IndicesEconomicos.Ds, false);
                // Synchronize aligns the dictionary with the registered tables before the two date
                // variables are added.
                _Report.Dictionary.Synchronize();
                // The nullable dates are passed as they are, so a missing bound is passed as null.
                _Report.Dictionary.Variables.Add("DataIni", _IndicesEconomicos._DataIni);
                _Report.Dictionary.Variables.Add("DataFin", _IndicesEconomicos._DataFin);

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

        public int LinhasAfetadas
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion
    }
}

/*
 * Runs the report described by a RelatorioFornecedores object. ProcessaQuery sends its code range,
 * situation filter and system code to CNDSP_Relatorio_Fornecedores and stores the DataSet on that
 * object. ImprimirBase names five result tables, binds them to a StiReport loaded from an embedded
 * template, adds the variables Classificacao and Situacao, and rewrites the link of supplier rows
 * that have documents. GerarPdf, Imprimir and Relatorio each call ImprimirBase, then write a PDF
 * to DiretorioGerado, return the StiReport, or return PDF bytes. When the query finds no tables or
 * no supplier rows, no report is built.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;

using Stimulsoft.Report;
using SyvaVia;

 [Serializable()]
 public class RelatorioFornecedoresProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
    {
        #region Private Var

        /// <summary>
        /// Created by ImprimirBase only when data is found; the entry points check it for null
        /// before returning or exporting anything.
        /// </summary>
        private StiReport _Report;
        /// <summary>
        /// Built around _Report for export in the same step; GerarPdf clears it after exporting.
        /// </summary>
        private StimulReportProcess oCR;

        /// <summary>
        /// The parameter object: its code range and _Situacao feed the query, and its Ds receives
        /// the result that ImprimirBase reads.
        /// </summary>
        private RelatorioFornecedores _RelatorioFornecedores;
        private Int32 _IdSolicitacao;
        private int _CodigoSistema;
        private DataSet oDs = new DataSet();
        string _ArquivoGerado = string.Empty;
        string _StringConexao = string.Empty;
        private string _Mensagem_Retorno_ComConteudo = string.Empty;
        private string _Mensagem_Retorno_SemConteudo = string.Empty;
        #endregion

        #region Metodos


        /// <summary>
        /// Nothing is released unless a connection string was set. When one was, the report is
        /// disposed, references are cleared, and Dispose suppresses any further finalization.
        /// </summary>
        ~RelatorioFornecedoresProcess()
        {
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
                if (_Report != null)
                    _Report.Dispose();
                if (oCR != null)
                    oCR = null;
                if (_RelatorioFornecedores != null)
                    _RelatorioFornecedores = null;
                this.Dispose();

            }
        }

        /// <summary>
        /// Construtor da cls
        /// </summary>
        /// <param name="RelatorioFornecedores">Objeto com os parâmetros do relatório de fornecedores</param>
        public RelatorioFornecedoresProcess(object RelatorioFornecedores)
        {
            try
            {
                // Anything other than a RelatorioFornecedores fails the cast and is re-raised as a
                // plain Exception with the same message; null passes and leaves the field null.
                _RelatorioFornecedores = (RelatorioFornecedores)RelatorioFornecedores;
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
        /// The file name only, without the directory, from the last GerarPdf that exported; empty
        /// before that.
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
            return "RelatorioFornecedores.pdf";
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
        /// Consulta fornecedores
        /// </summary>
        private void ProcessaQuery()
        {
            DataSet oDS = new System.Data.DataSet();
                       
            string _tmpStrCon = string.Empty;
            // An empty StringConexao falls back to BaseUtility's connection string; otherwise the
            // set value is used.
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
            DbCommand oDbCmd = oDAL.Cria_Comando("CNDSP_Relatorio_Fornecedores");
            //Declara que a minha execução é do tipo StoreProcedure
            oDbCmd.CommandType = CommandType.StoredProcedure;

            //declara as variaveis para execução do script com os parametros
            DbParameter[] p = new DbParameter[4];
            p[0] = oDAL.Cria_Parametro("@p_Codigo_Inicial");
            p[1] = oDAL.Cria_Parametro("@p_Codigo_Final");
            p[2] = oDAL.Cria_Parametro("@p_sistema");
            p[3] = oDAL.Cria_Parametro("@p_Tp_Situacao");
            for (int i = 0; i < p.Length; i++)
            {
                p[i].IsNullable = true;
            }

            //Atribui o valor para as variaveis do script

            if (_RelatorioFornecedores._CodIni != "")
            {
                // A non-empty code is sent as text and an empty one as null. For example, Cod_Ini
                // "" with Cod_Fin "500" sends null and "500".
                p[0].Value = _RelatorioFornecedores._CodIni;
            }
            else
            {
                p[0].Value = null;
            }

            if (_RelatorioFornecedores._CodFin != "")
            {
                p[1].Value = _RelatorioFornecedores._CodFin;
            }
            else
            {
                p[1].Value = null;
            }

            // A CodigoSistema of 0 is replaced by BaseUtility.GetCodigoSistema; other values go
            // through unchanged.
            p[2].Value = _CodigoSistema == 0 ? BaseUtility.GetCodigoSistema() : _CodigoSistema;
            p[3].Value = _RelatorioFornecedores._Situacao;

            //atribui o parametro ao comando
            oDbCmd.Parameters.AddRange(p);

            try
            {
                // The query result reaches ImprimirBase only through the parameter object's Ds; a
                // failed query leaves Ds as it was.
                oDAL.ExecuteQuery(ref oDbCmd, ref oDS, "table");

                //Popula o comando no DataSet de impressão - 
                _RelatorioFornecedores.Ds = oDS;
            }
            catch (GoException go)
            {
                // Each catch re-raises the same exception type built from the message, so callers
                // can still tell GoException and GoExceptionOperacional from other failures.
                throw new GoException(go.Message);
            }
            catch (GoExceptionOperacional goo)
            {
                throw new GoExceptionOperacional(goo.Message);
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                // Nulling these locals leaves the DataSet stored in Ds intact, since Ds keeps its
                // own reference.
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
                // The name is "Relatorio_Fornecedores-", then ddMMyyHHmmss, then the milliseconds
                // padded to three digits (9 ms gives "009").
                _tmpNomeDoArquivo = "Relatorio_Fornecedores-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";



                ImprimirBase();
                if (_Report != null)
                {
                    // Requires DiretorioGerado on the parameter object; the path is that
                    // directory, a backslash and the generated name.
                    oCR.ExportaPdf(_RelatorioFornecedores.DiretorioGerado + "\\" + _tmpNomeDoArquivo);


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
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                // Cleared whether or not the export succeeded; each entry point rebuilds it
                // through ImprimirBase.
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
                    // Returns the bound StiReport without exporting it; the null below is returned
                    // when ImprimirBase built nothing.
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
                // Needs both the report and its wrapper; the ExportaPdf overload without a path
                // returns bytes instead of writing a file.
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
            Int32 _Situacao = 2;
            try
            {
                ProcessaQuery();

                // With no tables, or no rows in the second table, the method returns before any
                // report is created, so the callers find nothing new to export.
                if (_RelatorioFornecedores.Ds.Tables.Count == 0)
                {
                    return;
                }

                if (_RelatorioFornecedores.Ds.Tables[1].Rows.Count == 0)
                {
                    return;
                }

                // Past the row check, five result sets are required in this order. They are
                // registered under these names for the template: logo, suppliers, federal taxes,
                // municipal taxes, favored parties.
                _RelatorioFornecedores.Ds.Tables[0].TableName = "LOGO";
                _RelatorioFornecedores.Ds.Tables[1].TableName = "Fornec";
                _RelatorioFornecedores.Ds.Tables[2].TableName = "TribFederal";
                _RelatorioFornecedores.Ds.Tables[3].TableName = "TribMunicipal";
                _RelatorioFornecedores.Ds.Tables[4].TableName = "Favorecidos";

                _Report = new StiReport();

                _Report.Load(ObteRa.Properties.Resource_Stimul.RelatorioFornecedores);

                oCR = new StimulReportProcess(_Report);
                // RegData takes the renamed tables and Synchronize then refreshes the report
                // dictionary from them, so the renaming must come first.
                _Report.RegData(_RelatorioFornecedores.Ds);
                _Report.Dictionary.Synchronize();
                _Report.Dictionary.Variables.Add("Classificacao", _RelatorioFornecedores._Classificacao);


                // Maps the nullable filter to an int for the report variable: null keeps the
                // starting 2, false gives 0 and true gives 1.
                if (_RelatorioFornecedores._Situacao != null)
                {
                    _Situacao = _RelatorioFornecedores._Situacao == false ? 0 : 1;
                }
                _Report.Dictionary.Variables.Add("Situacao", _Situacao);

                //datarows
                foreach (DataRow dr in _RelatorioFornecedores.Ds.Tables[1].Rows)
                {
                    // Runs after RegData on the same DataSet. Only rows with tem_documento above 0
                    // get a new link; the rest keep the value from the query.
                    if (Convert.ToInt32(dr["tem_documento"]) > 0)
                    {
                        // The row's own link is the base, followed by AbrirDoctos.aspx with LANCTO
                        // set to the encrypted dfrecnum and TIPO to an encrypted constant.
                        // Uri.EscapeDataString percent-encodes reserved characters in the
                        // encrypted text, and the whole URL then passes through
                        // BaseUtility.AddIdentifClienteUrl.
                        dr["link"] = BaseUtility.AddIdentifClienteUrl(dr["link"].ToString() + "AbrirDoctos.aspx?LANCTO=" + System.Uri.EscapeDataString(SolvaDex.CryptorEngine.Encrypt(dr["dfrecnum"].ToString(), true)) + "&TIPO=" + System.Uri.EscapeDataString(SolvaDex.CryptorEngine.Encrypt("K", true)));
                    }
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

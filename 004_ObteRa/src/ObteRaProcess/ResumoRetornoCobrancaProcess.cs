/*
 * Builds the Stimulsoft summary report for one payment-return file. Imprimir and GerarPdf parse
 * the raw file with Bancos into _odsBaixa and send its "Titulos" rows to CobrancaRegistrada.
 * ImprimirBase then copies the relevant tables into _odsResumo, adds rejected and confirmed-entry
 * descriptions from a stored procedure, and loads the report; GerarPdf also exports it to PDF.
 * Processar starts from an already parsed dataset, and ProcessarPJBank starts from a dataset of
 * paid slips and uses its own template. Tables are added to the instance's _odsResumo under fixed
 * names, so each instance serves one report build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using BancosTelmerix;
using DALTelmerix;
using Stimulsoft.Report; 
using SyvaVia;

namespace ObteRaProcess
{
    public class ResumoRetornoCobrancaProcess : IRelatorioObjProcess
    {
        private StiReport _Report;
        private StimulReportProcess oCR;
        private ResumoRetornoCobranca _ResumoRetorno;
        /// <summary>
        /// _odsResumo gathers every table the report binds to. _odsBaixa holds the parsed return;
        /// it starts as an empty DataSet with no tables until Ler_Retorno or Processar replaces it.
        /// </summary>
        private DataSet _odsResumo = new DataSet(),
                        _odsBaixa = new DataSet();
        /// <summary>
        /// These hold the stored procedure lookups and are read by ImprimirBase right after the
        /// matching Compl_ method fills them; they stay empty DataSets otherwise.
        /// </summary>
        private DataSet _odsDescricaoBoletos = new DataSet();
        private DataSet _odsDescricaoResumo = new DataSet();
        private int _IdSolicitacao;
        private string _StringConexao;
        private string _ArquivoGerado = string.Empty;
        private int _Sistema;
        /// <summary>
        /// Null unless the four-argument constructor is used; ImprimirBase compares it with 3.
        /// </summary>
        private int? _Parametro;

        /// <summary>
        /// Takes the connection string and system code from BaseUtility and leaves _Parametro null.
        /// </summary>
        public ResumoRetornoCobrancaProcess(object ResumoRetorno)
        {
            try
            {
                _ResumoRetorno  = (ResumoRetornoCobranca)ResumoRetorno;
                _StringConexao  = BaseUtility.Retorna_StringConexao();
                _Sistema        = BaseUtility.GetCodigoSistema();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// This overload leaves _Parametro null, so ImprimirBase reads both bank parameters.
        /// </summary>
        public ResumoRetornoCobrancaProcess(object ResumoRetorno, string StringConexao, int Sistema)
        {
            try
            {
                _ResumoRetorno  = (ResumoRetornoCobranca)ResumoRetorno;
                _StringConexao  = StringConexao;
                _Sistema        = Sistema;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        public ResumoRetornoCobrancaProcess(object ResumoRetorno, string StringConexao, int Sistema, int? parametro)
        {
            try
            {
                _ResumoRetorno  = (ResumoRetornoCobranca)ResumoRetorno;
                _StringConexao  = StringConexao;
                _Sistema        = Sistema;
                _Parametro      = parametro;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// The order of calls matters. Atualizar_Titulos needs the "Titulos" table that Ler_Retorno
        /// puts in _odsBaixa, and ImprimirBase reads the other parsed tables. Returns null when the
        /// parsed summary has no rows.
        /// </summary>
        public object Imprimir()
        {
            try
            {
                Ler_Retorno();    
                Atualizar_Titulos();
                ImprimirBase();

                return _Report;
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// The dataset must already contain the resumo, Registros_Rejeitados, Ocorrencias,
        /// Baixas_Rejeitadas and EntradaConfirmadaAnalitica tables, and no title confirmation is
        /// recorded on this path.
        /// </summary>
        public StiReport Processar(DataSet odsBx)
        {
            try
            {
                _odsBaixa = odsBx;          
                ImprimirBase();

                return _Report;
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Expects a dataset with a "Boletos" table, adds the logo and the rejected-slip
        /// descriptions, then binds everything to the PJBank template. Unlike ImprimirBase, it does
        /// not read the bank parameters and builds the report even when there are no slips.
        /// </summary>
        public StiReport ProcessarPJBank(DataSet oDsResumo)
        {
            try
            {
                _odsResumo = oDsResumo;
                _odsResumo.Tables.Add(Logotipo());

                Identifica_Recibos_PJBank();

                StiReport _Sreport = new StiReport();
                _Sreport.Load(ObteRa.Properties.Resource_Stimul.ResumoRetornoPJBank);
                _Sreport.RegData(_odsResumo, false);
                _Sreport.Dictionary.Synchronize();
                _Sreport.Dictionary.Variables.Add("nomeArquivo", _ResumoRetorno._nomeArquivo);
                // Both dates are handed to the template as dd/MM/yyyy text rather than as DateTime
                // values.
                _Sreport.Dictionary.Variables.Add("data_arquivo", _ResumoRetorno._dataArquivo.ToString("dd/MM/yyyy"));
                _Sreport.Dictionary.Variables.Add("data_credito", _ResumoRetorno._dataCredito.ToString("dd/MM/yyyy"));
                _Sreport.Dictionary.Variables.Add("qtde_transacoes", _odsResumo.Tables["Boletos"].Rows.Count);

                return _Sreport;
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }


        /// <summary>
        /// Writes the IdBoleto values through ListaSelecao to get a key, then asks the stored
        /// procedure for descriptions with the PJBank flag set. With no slips, no description table
        /// is added.
        /// </summary>
        public void Identifica_Recibos_PJBank()
        {
            DataSet odsRec = null;
            List<string> oLista = null;
            int? int_chave = null;

            try
            {
                oLista = new List<string>();

                if (_odsResumo.Tables["Boletos"].Rows.Count > 0)
                {
                    foreach (DataRow dr in _odsResumo.Tables["Boletos"].Rows)
                    { oLista.Add(dr["IdBoleto"].ToString()); }
                }

                if (oLista.Count > 0)
                {
                    int_chave = (new ListaSelecao()).Gravar(oLista);

                    odsRec = IdentComplResumo(int_chave, true, false); //parametros <int>chave; <bool>PJBank;  <bool>confirmacao de entrada;
                    _odsResumo.Tables.Add(odsRec.Tables["Compl_Registros_Rejeitados"].Copy());
                }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Reads the bank parameters unless _Parametro is 3; a null _Parametro also reads them,
        /// since null != 3 is true. When the analytic-movement parameter is on, rejected write-offs
        /// are merged into Registros_Rejeitados before the copies, so they appear there as well as
        /// in their own table. A second call on the same instance fails because the table names are
        /// already taken.
        /// </summary>
        private void ImprimirBase()
        {
            bool parametroResumo = false;
            bool parametroEntradaConf = false;
            try
            {
                if (_Parametro != 3)    //parametro=3 msg para o e-mail
                {
                    parametroResumo     = Retorna_Parametro_Resumo_Cobr();
                    parametroEntradaConf = Retorna_Parametro_Resumo_EntradaConf();
                }
                
                if ((_odsBaixa.Tables["Baixas_Rejeitadas"].Rows.Count > 0) & (parametroResumo))
                {
                    _odsBaixa.Tables["Registros_Rejeitados"].Merge(
                        _odsBaixa.Tables["Baixas_Rejeitadas"]);
                }

                _odsResumo.Tables.Add(Logotipo());
                _odsResumo.Tables.Add(_odsBaixa.Tables["resumo"].Copy());
                _odsResumo.Tables.Add(_odsBaixa.Tables["Registros_Rejeitados"].Copy());
                _odsResumo.Tables.Add(_odsBaixa.Tables["Ocorrencias"].Copy());
                _odsResumo.Tables.Add(_odsBaixa.Tables["Baixas_Rejeitadas"].Copy());
                _odsResumo.Tables.Add(_odsBaixa.Tables["EntradaConfirmadaAnalitica"].Copy());

                // The description table is copied only when there are rejected rows, because
                // otherwise _odsDescricaoBoletos has no such table.
                if (_odsResumo.Tables["Registros_Rejeitados"].Rows.Count > 0)
                {
                    //1 consulta na tabela Registros_Rejeitados do resumo
                    Compl_Registros_Rejeitados();

                    _odsResumo.Tables.Add(_odsDescricaoBoletos.Tables["Compl_Registros_Rejeitados"].Copy());
                }

                if ((_odsResumo.Tables["EntradaConfirmadaAnalitica"].Rows.Count > 0) & (parametroEntradaConf))
                {
                    //1: consulta na tabela EntradaConfirmadaAnalitica do resumo
                    Compl_Registros_Resumo_EntradaConf();

                    _odsResumo.Tables.Add(_odsDescricaoResumo.Tables["EntradaConfirmadaResumo"].Copy());
                }

                //Evitar que gere um relatório vazio.
                if (_odsResumo.Tables["Resumo"].Rows.Count == 0)
                { return; }

                // Reached only when the summary has rows. The earlier lookup of "Resumo" finds the
                // copied "resumo" table because DataSet table names match case-insensitively when
                // only one table fits.
                _Report = new StiReport();
                _Report.Load(ObteRa.Properties.Resource_Stimul.ResumoRetorno);
                oCR = new StimulReportProcess(_Report);
                _Report.RegData(_odsResumo, false);
                _Report.Dictionary.Synchronize();
                _Report.Dictionary.Variables.Add("nomeArquivo", _ResumoRetorno._nomeArquivo);
                _Report.Dictionary.Variables.Add("ParamResumo", parametroResumo);
                _Report.Dictionary.Variables.Add("ParamEntrada", parametroEntradaConf);

                // temOcorrencia is true when at least one occurrence row was parsed from the
                // return.
                if (_odsBaixa.Tables["Ocorrencias"].Rows.Count > 0)
                { _Report.Dictionary.Variables.Add("temOcorrencia", true); }
                else
                { _Report.Dictionary.Variables.Add("temOcorrencia", false); }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// For fixed-width files, parsing fills _odsBaixa. For XML, the file's "detalhe" rows are
        /// parsed by the bank into _odsBaixa.
        /// </summary>
        private void Ler_Retorno()
        {
            try
            {
                Bancos oBB                = new Bancos();
                oBB.Data_Arquivo          = _ResumoRetorno._dataArquivo;
                oBB.Data_Credito          = _ResumoRetorno._dataCredito;
                oBB.Codigo_Banco          = _ResumoRetorno._codigoBanco;
                oBB.Tamanho_Linha         = _ResumoRetorno._tamanhoLinha;

                if (_ResumoRetorno._tamanhoLinha != 0)
                {
                    _odsBaixa = oBB.LerRetornoCobranca(_ResumoRetorno._arquivo);    
                }
                else
                {
                    DataSet _dsMovto = new DataSet();
                    _dsMovto.ReadXml(new MemoryStream(System.Text.Encoding.Default.GetBytes(_ResumoRetorno._arquivo)));
                    // Select() with no filter returns every detail row, unlike LerMovimento in the
                    // multiple-report process, which picks the rows of one cobranca.
                    _odsBaixa = oBB.LerRetornoCobranca(_dsMovto.Tables["detalhe"].Select());
                }
            }
            catch (BancosTelmerix.GoException ex) { throw new GoException(ex.Message); }
            catch (BancosTelmerix.GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// The name carries the time down to the second plus the milliseconds, e.g.
        /// "ResumoArqRetorno-050324143005007.pdf". Like Imprimir, it reads the return and records
        /// the confirmations before ImprimirBase, so it must not be used after Imprimir on the same
        /// instance.
        /// </summary>
        public void GerarPdf()
        {
            try
            {
                string arqRetorno = "ResumoArqRetorno-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                Ler_Retorno();
                Atualizar_Titulos();
                ImprimirBase();

                // _Report stays null when the summary has no rows, so no PDF is written and
                // ArquivoGerado keeps its previous value.
                if (_Report != null)
                {
                    oCR = new StimulReportProcess(_Report);
                    oCR.ExportaPdf(_ResumoRetorno.DiretorioGerado + "\\" + arqRetorno);
                    _ArquivoGerado = arqRetorno;
                }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally { oCR = null; }
        }

        public int IdSolicitacao
        {
            get { return _IdSolicitacao; }
            set { _IdSolicitacao = value; }
        }

        /// <summary>
        /// Always throws, so callers must not read it.
        /// </summary>
        public int Codigo_Empresa
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }

        /// <summary>
        /// Builds the single-row "Logo" table the templates bind to. ListaParametros returns a flat
        /// list with four entries per parameter: the name at offset 1, the numeric value at 2 and
        /// the binary value at 3, hence the step of 4. Example: entries [a, "LOGOPOSICAO", 2, b]
        /// set the position to 2. A missing parameter leaves its image null, the position 0 and
        /// temrodape false.
        /// </summary>
        private DataTable Logotipo()
        {
            try
            {
                DataTable dTable = new DataTable();
                dTable.TableName = "Logo";
                dTable.Columns.Add("codigo_logo", System.Type.GetType("System.Int32"));
                dTable.Columns.Add("logo", System.Type.GetType("System.Byte[]"));
                dTable.Columns.Add("posicao_logo", System.Type.GetType("System.Int32"));
                dTable.Columns.Add("logorodape", System.Type.GetType("System.Byte[]"));
                dTable.Columns.Add("temrodape", System.Type.GetType("System.Boolean"));

                ParamSistema oPS = new ParamSistema(_StringConexao);
                ArrayList arrParamReq = oPS.ListaParametros(0, "'LOGO1','LOGOPOSICAO','LOGORODAPE'", _Sistema);
                byte[] _logo = null;
                int _logoposicao = 0;
                byte[] _logorodape = null;
                bool _temrodape = false;

                for (int i = 0; i < arrParamReq.Count; i += 4)
                {
                    if (arrParamReq[i + 1].ToString() == "LOGO1")
                    { _logo = (byte[])arrParamReq[i + 3]; }
                    else if (arrParamReq[i + 1].ToString() == "LOGOPOSICAO")
                    { _logoposicao = Convert.ToInt32(arrParamReq[i + 2]); }
                    else if (arrParamReq[i + 1].ToString() == "LOGORODAPE")
                    {
                        _logorodape = (byte[])arrParamReq[i + 3];
                        _temrodape = true;
                    }
                }

                dTable.Rows.Add(new object[] { 0, _logo, _logoposicao, _logorodape, _temrodape });

                return dTable;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Must run after Ler_Retorno, because the initial empty _odsBaixa has no "Titulos" table.
        /// It returns without a database call when the return carries no titles.
        /// </summary>
        private void Atualizar_Titulos()
        {
            try
            {
                if (_odsBaixa.Tables["Titulos"].Rows.Count == 0)
                { return; }

                CobrancaRegistrada objRegistrada = new CobrancaRegistrada();
                objRegistrada.Confirmacao_Registro(_odsBaixa.Tables["Titulos"]);
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Runs GLBSP_ORIGEM_BOLETO_RESUMO for a list key written by ListaSelecao and loads the
        /// result into a table named for the caller. The name is "EntradaConfirmadaResumo" when
        /// confirmacao is true and "Compl_Registros_Rejeitados" otherwise, and callers look the
        /// table up by exactly that name.
        /// </summary>
        public DataSet IdentComplResumo(int? chave, bool pjbank, bool confirmacao)
        {
            string origemCompl = "Compl_Registros_Rejeitados";

            if (confirmacao)
            { origemCompl = "EntradaConfirmadaResumo"; }
            
            DataSet    oDataSet  = new DataSet();
            csDALTelmerix objgosoft = new csDALTelmerix();

            DbCommand oCommand = objgosoft.Cria_Comando("GLBSP_ORIGEM_BOLETO_RESUMO");
            oCommand.CommandType = CommandType.StoredProcedure;
            DbParameter[] arrayparam = new DbParameter[3];
            arrayparam[0] = objgosoft.Cria_Parametro("@p_Chave");
            arrayparam[1] = objgosoft.Cria_Parametro("@p_PJBank");
            arrayparam[2] = objgosoft.Cria_Parametro("@p_Entr_Confir_Condo");

            for (int i = 0; i < arrayparam.Length; i++)
            { arrayparam[i].IsNullable = true; }

            arrayparam[0].Value = chave;
            arrayparam[1].Value = pjbank;
            arrayparam[2].Value = confirmacao;

            oCommand.Parameters.AddRange(arrayparam);

            try
            {
                objgosoft.ExecuteQuery(ref oCommand, ref oDataSet, origemCompl);
                return oDataSet;
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            {
                // Clearing the locals does not affect the caller, because the return value was
                // already taken before finally runs.
                oDataSet    = null;
                objgosoft   = null;
                oCommand    = null;
                arrayparam  = null;
            }
        }

        /// <summary>
        /// Collects the Recibo of every rejected row, stores them as a selection list and keeps the
        /// stored procedure's descriptions in _odsDescricaoBoletos. The one-element array is used
        /// only as a single list.
        /// </summary>
        public void Compl_Registros_Rejeitados()
        {
            DataSet odsRec = null;
            List<string>[] oLista = new List<string>[1];
            int? int_chave = null;

            try
            {
                for (int i = 0; i < oLista.Length; i++)
                { oLista[i] = new List<string>(); }

                if (_odsResumo.Tables["Registros_Rejeitados"].Rows.Count > 0)
                {
                    foreach (DataRow dr in _odsResumo.Tables["Registros_Rejeitados"].Rows)
                    { oLista[0].Add(dr["Recibo"].ToString()); }
                }

                if (oLista[0].Count > 0)
                {
                    int_chave = (new ListaSelecao()).Gravar(oLista[0]);
                    //descricao resumo
                    odsRec = IdentComplResumo(int_chave, false, false);
                    _odsDescricaoBoletos = odsRec;
                }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Passes the whole EntradaConfirmadaAnalitica table to ListaSelecao.Gravar instead of a
        /// list of strings, then requests the confirmed-entry descriptions into
        /// _odsDescricaoResumo.
        /// </summary>
        public void Compl_Registros_Resumo_EntradaConf()
        {
            DataSet odsRec = null;
            int? int_chave = null;

            try
            {
                if (_odsResumo.Tables["EntradaConfirmadaAnalitica"].Rows.Count > 0)
                {
                    int_chave = (new ListaSelecao()).Gravar(_odsResumo.Tables["EntradaConfirmadaAnalitica"]);
                    // 1 - Parâmetro para verificar se vai pesquisar na tabela de entrada confirmada
                    odsRec = IdentComplResumo(int_chave, false, true); //parametros <int>chave; <bool>PJBank;  <bool>confirmacao de entrada;
                    _odsDescricaoResumo = odsRec;
                }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Reads the bank's GLB_RESUMO_COBRANCA_IMPRIMIR_ANALIT_MOV setting and uses only the first
        /// row's VALOR. No rows or an empty value give false, and "True" or "false" in any letter
        /// case converts normally. Any other text raises a FormatException, which is rethrown as
        /// Exception.
        /// </summary>
        public bool Retorna_Parametro_Resumo_Cobr()
        {
            bool retorno = false;
            ParamSistema oPS = null;
            int int_codigo_banco = 0;
            string str_valor = "";

            try
            {
                int_codigo_banco = _ResumoRetorno._codigoBanco;

                // A blank connection string falls back to the parameterless ParamSistema
                // constructor.
                if (string.IsNullOrWhiteSpace(_StringConexao))
                { oPS = new ParamSistema(); }
                else
                { oPS = new ParamSistema(_StringConexao); }

                System.Data.DataTable odt = new System.Data.DataTable();
                odt = oPS.ListaValoresParametros(int_codigo_banco, "'GLB_RESUMO_COBRANCA_IMPRIMIR_ANALIT_MOV'", 50);

                if (odt.Rows.Count != 0)
                {
                    str_valor = odt.Rows[0]["VALOR"].ToString();

                    if (str_valor != "" && str_valor != null)
                    {
                        retorno = Convert.ToBoolean(str_valor); 
                    }
                    else
                    { retorno = false; }
                }

                return retorno;
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Follows the same rules as Retorna_Parametro_Resumo_Cobr, but for the
        /// GLB_RESUMO_COBRANCA_ENTRADA_CONFIRMADA setting that turns on the confirmed-entry
        /// section.
        /// </summary>
        public bool Retorna_Parametro_Resumo_EntradaConf()
        {
            bool retorno = false;
            ParamSistema oPS = null;
            int int_codigo_banco = 0;
            string str_valor = "";

            try
            {
                int_codigo_banco = _ResumoRetorno._codigoBanco;

                if (string.IsNullOrWhiteSpace(_StringConexao))
                { oPS = new ParamSistema(); }
                else
                { oPS = new ParamSistema(_StringConexao); }

                System.Data.DataTable odt = new System.Data.DataTable();
                odt = oPS.ListaValoresParametros(int_codigo_banco, "'GLB_RESUMO_COBRANCA_ENTRADA_CONFIRMADA'", 50);

                if (odt.Rows.Count != 0)
                {
                    str_valor = odt.Rows[0]["VALOR"].ToString();
                    if (str_valor != "" && str_valor != null)
                    { retorno = Convert.ToBoolean(str_valor); }
                    else
                    { retorno = false; }
                }

                return retorno;
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
    }
}

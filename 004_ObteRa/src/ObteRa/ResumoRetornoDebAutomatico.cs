/*
 * Builds the summary report for a direct-debit return file. ResumoRetornoDebAutomatico holds the
 * file's dates, bank code, line length and content, and ResumoRetornoDebAutomaticoProcess turns it
 * into a Stimulsoft report. Imprimir can reload a stored file by id or use the values it was
 * given. It then parses the content into _odsBaixa, confirms titles on a first view, and copies
 * selected tables plus a logo table into _odsResumo for the report. Processar skips reading and
 * takes an already parsed DataSet. GerarPdf runs Imprimir if nothing has been built yet, then
 * exports a timestamped PDF into DiretorioGerado.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data; 
using System.Web;
using System.Web.Services;
using SyvaVia;
using Stimulsoft.Report;
using BancosTelmerix;
 

namespace ObteRa
{
    /// <summary>
    /// Request object for the report; each constructor marks it as a report run whose processing
    /// class is the one named in NomeClasse.
    /// </summary>
    [Serializable]
    public class ResumoRetornoDebAutomatico : Processo
    { 

        /// <summary>
        /// These fields describe the return file; the process class in this assembly reads them
        /// and, on a reprint, overwrites them directly from the stored record.
        /// </summary>
        protected internal DateTime _dataArquivo;
        protected internal DateTime _dataCredito;
        protected internal Int32 _codigoBanco;
        protected internal Int32 _tamanhoLinha;
        /// <summary>
        /// Whole file content as text: fixed-width lines when _tamanhoLinha is nonzero, XML for a
        /// DataSet when it is zero.
        /// </summary>
        protected internal string _arquivo;
        protected internal string _nomeArquivo;
        protected internal string _nomeUsuario;
        /// <summary>
        /// Nonzero only through the id constructor; a nonzero value makes Imprimir reload
        /// everything from the stored record and skip title confirmation.
        /// </summary>
        protected internal Int32 _idArquivo;

        public ResumoRetornoDebAutomatico(DateTime dataArquivo, DateTime dataCredito, Int32 codigoBanco, Int32 tamanhoLinha, string arquivo, string nomeArquivo, string nomeUsuario)
        {
            _dataArquivo = dataArquivo;
            _dataCredito = dataCredito;
            _codigoBanco = codigoBanco; 
            _tamanhoLinha = tamanhoLinha;
            _arquivo = arquivo;
            _nomeArquivo = nomeArquivo;
            _nomeUsuario = nomeUsuario;
            base.ProcessoTipo = ProcessoTipo.Relatorio;
            base.NomeClasse = "ResumoRetornoDebAutomaticoProcess"; //nome da classe que implementa IRelatorioObjProcess 
            // Only this constructor sets Zipar; the id-based constructor leaves it at its
            // base-class value.
            base.Zipar = true;
        }

        /// <summary>
        /// Reprint constructor: only the id is known here, and LerAcompanhamento fills in the
        /// remaining fields when the report runs.
        /// </summary>
        public ResumoRetornoDebAutomatico(Int32 idArquivo) 
        {
            _idArquivo = idArquivo;
            base.ProcessoTipo = ProcessoTipo.Relatorio;
            base.NomeClasse = "ResumoRetornoDebAutomaticoProcess";
        } 

        /// <summary>
        /// HTML description of the request, with the file date as dd/MM/yyyy, bank, line length and
        /// file name; the credit date and user are not shown.
        /// </summary>
        public override string ToString()
        {
            StringBuilder Mensagem = new StringBuilder(string.Empty);
            Mensagem.Append("<strong>Relatório:</strong>Resumo do arquivo de retorno do débito automático");
            Mensagem.Append("<br />");
            Mensagem.AppendFormat("<strong>Data do Arquivo:</strong> {0} ", _dataArquivo.ToString("dd/MM/yyyy"));
            Mensagem.Append("<br />");
            Mensagem.AppendFormat("<strong>Banco:</strong> {0} ", _codigoBanco);
            Mensagem.Append("<br />");
            Mensagem.AppendFormat("<strong>Layout:</strong> {0} caracteres por linha ", _tamanhoLinha);
            Mensagem.Append("<br />");
            Mensagem.AppendFormat("<strong>Nome do arquivo:</strong> {0} ", _nomeArquivo);
            Mensagem.Append("<br />");
            return Mensagem.ToString();
        }
    }

    /// <summary>
    /// Runs the report. All state is per instance: the DataSets below fill up during one run, and
    /// running again on the same instance adds to tables already present.
    /// </summary>
    public class ResumoRetornoDebAutomaticoProcess : IRelatorioObjProcess
    {
        #region "Atributos"
        private StiReport _Report;
        private StimulReportProcess oCR;
        private ResumoRetornoDebAutomatico _ResumoRetornoDebAutomatico;
        private int _IdSolicitacao;
        private string _StringConexao;
        private Int32 _Sistema;
        private string _ArquivoGerado = string.Empty;
        private DataTable _dtRet;
        /// <summary>
        /// _odsResumo is the DataSet registered with the report; _odsBaixa holds the parsed return
        /// data that it copies from.
        /// </summary>
        private DataSet _odsResumo = new DataSet();
        private DataSet _odsBaixa = new DataSet();
        #endregion

        #region "Metodos"

        /// <summary>
        /// Reads the connection string and system code from BaseUtility; an argument that is not a
        /// ResumoRetornoDebAutomatico fails the cast and surfaces as an Exception with the same
        /// message.
        /// </summary>
        public ResumoRetornoDebAutomaticoProcess(object ResumoRetorno)
        {
            try
            {
                _ResumoRetornoDebAutomatico = (ResumoRetornoDebAutomatico)ResumoRetorno;
                _StringConexao = BaseUtility.Retorna_StringConexao();
                _Sistema = BaseUtility.GetCodigoSistema();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same, but the caller supplies the connection string and system code; only Logotipo uses
        /// them, to read the logo parameters.
        /// </summary>
        public ResumoRetornoDebAutomaticoProcess(object ResumoRetorno, string StringConexao, Int32 Sistema)
        {
            try
            {
                _ResumoRetornoDebAutomatico = (ResumoRetornoDebAutomatico)ResumoRetorno;
                _StringConexao = StringConexao;
                _Sistema = Sistema;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public Object Imprimir()
        {
            try
            { 
                //se id do arquivo NÃO for zero significa que estou reimprimindo o relatório logo carrego o array do banco de dados
                if (_ResumoRetornoDebAutomatico._idArquivo != 0)
                {
                    LerAcompanhamento(_ResumoRetornoDebAutomatico._idArquivo);
                } 
                // Runs in both cases; on a reprint it parses the content that LerAcompanhamento
                // has just loaded into the request object.
                Ler_Retorno();
                //se id do arquivo é zero significa que é a primeira vez que estou visualizando o relatório logo tenho que atualizar os títulos
                if (_ResumoRetornoDebAutomatico._idArquivo == 0)
                {
                    Atualizar_Titulos();
                }
                ImprimirBase();

                return _Report;
            }
            catch (GoException gex)
            {
                // Each catch rebuilds the exception with its message only, keeping the two Go
                // exception types apart from generic ones for callers.
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Entry point for data parsed elsewhere: no file is read and no titles are confirmed.
        /// odsBx must contain the resumo, Registros_Rejeitados and OcorrenciasDebAutomatico tables,
        /// or the copy step throws.
        /// </summary>
        public Stimulsoft.Report.StiReport Processar(DataSet odsBx)
        {
            try
            {
                _odsBaixa = odsBx;  
                ImprimirBase();

                return _Report;
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
         
        /// <summary>
        /// Adds tables to the shared _odsResumo, so a second call on the same instance throws a
        /// duplicate-table error. GerarPdf builds the report only when no tables were added yet.
        /// </summary>
        private void ImprimirBase()
        {
            try
            {
                _odsResumo.Tables.Add(Logotipo());
                // Copy is needed because a DataTable can belong to only one DataSet. The copy
                // keeps the name resumo, and the lookup on Resumo below still finds it because
                // DataTableCollection falls back to a case-insensitive match.
                _odsResumo.Tables.Add(_odsBaixa.Tables["resumo"].Copy());
                _odsResumo.Tables.Add(_odsBaixa.Tables["Registros_Rejeitados"].Copy());
                _odsResumo.Tables.Add(_odsBaixa.Tables["OcorrenciasDebAutomatico"].Copy());
                // With no summary rows no report is created and _Report stays null; Imprimir
                // returns that null, and GerarPdf checks for it before exporting.
                if (_odsResumo.Tables["Resumo"].Rows.Count == 0) return;
                _Report = new StiReport();
                _Report.Load(ObteRa.Properties.Resource_Stimul.ResumoRetornoDebAutomatico);
                oCR = new StimulReportProcess(_Report);
                _Report.RegData(_odsResumo, false);  //o false é para não atualizar o nome das colunas de acordo com o seu alias
                // RegData registers the tables under their names, and Synchronize then updates the
                // report dictionary from the registered data.
                _Report.Dictionary.Synchronize();
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Fills _odsBaixa from the request's content, using one of two readers chosen by the line
        /// length.
        /// </summary>
        private void Ler_Retorno()
        {
            try
            {
                Bancos b = new BancosTelmerix.Bancos();
                b.Data_Arquivo = _ResumoRetornoDebAutomatico._dataArquivo;
                b.Data_Credito = _ResumoRetornoDebAutomatico._dataCredito;
                b.Codigo_Banco = _ResumoRetornoDebAutomatico._codigoBanco;
                b.Tamanho_Linha = _ResumoRetornoDebAutomatico._tamanhoLinha;
                // Nonzero: the BancosTelmerix parser reads fixed-width lines using the bank, dates
                // and line length set above. Zero: the content is treated as DataSet XML and read
                // directly.
                if(_ResumoRetornoDebAutomatico._tamanhoLinha != 0)
                {
                    _odsBaixa = b.LerDebitoAutomatico(_ResumoRetornoDebAutomatico._arquivo);
                } else
                {
                    DataSet odsRet = new DataSet();
                    // Encoding.Default turns the string into bytes with the system's default code
                    // page before ReadXml parses them.
                    odsRet.ReadXml(new MemoryStream(System.Text.Encoding.Default.GetBytes(_ResumoRetornoDebAutomatico._arquivo)));
                    _odsBaixa = odsRet;
                } 
            }
            catch (BancosTelmerix.GoException bgx)
            {
                // Exceptions from the BancosTelmerix library are mapped onto this namespace's
                // exception types with the same message, so callers deal with one family.
                throw new GoException(bgx.Message);
            }
            catch (BancosTelmerix.GoExceptionOperacional bgox)
            {
                throw new GoExceptionOperacional(bgox.Message);  
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message); 
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Loads the stored return record and overwrites the request's fields with it; if no row is
        /// found it returns and the fields keep their constructor values.
        /// </summary>
        private void LerAcompanhamento(Int32 id)
        {
            try
            {
                ArquivosRetornoBancos art = new ArquivosRetornoBancos();
                _dtRet = art.Acomp_Arq_Retorno_Lista(_ResumoRetornoDebAutomatico._idArquivo);
                if (_dtRet.Rows.Count == 0) return;
                _ResumoRetornoDebAutomatico._dataArquivo = Convert.ToDateTime(_dtRet.Rows[0]["data_arquivo"]);
                _ResumoRetornoDebAutomatico._dataCredito = Convert.ToDateTime(_dtRet.Rows[0]["data_baixa"]);
                _ResumoRetornoDebAutomatico._codigoBanco = Convert.ToInt32(_dtRet.Rows[0]["banco"]);
                _ResumoRetornoDebAutomatico._tamanhoLinha = Convert.ToInt32(_dtRet.Rows[0]["tamanho_linha"]);
                _ResumoRetornoDebAutomatico._nomeArquivo = _dtRet.Rows[0]["arquivo"].ToString(); 
                ASCIIEncoding ac = new ASCIIEncoding();
                // The stored bytes are decoded as ASCII, so any byte above 127 becomes '?' in the
                // text later handed to Ler_Retorno.
                _ResumoRetornoDebAutomatico._arquivo = new StringBuilder(ac.GetString((Byte[])_dtRet.Rows[0]["Conteudo_Arquivo"])).ToString(); 
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the PDF and records its name in ArquivoGerado; when the report came out empty no
        /// file is written and ArquivoGerado stays empty.
        /// </summary>
        public void GerarPdf()
        {
            try
            {
                // Time to the second plus the milliseconds padded to three digits, so a
                // millisecond value of 7 is written as 007.
                string nomePDF = "ResumoArqRetorno-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
                // Existing tables mean Imprimir or Processar already ran on this instance, so the
                // report already built is reused.
                if (_odsResumo.Tables.Count == 0) this.Imprimir();
                if (_Report != null)
                {
                    oCR = new StimulReportProcess(_Report);
                    // The path is DiretorioGerado from the request's base class, joined with a
                    // backslash.
                    oCR.ExportaPdf(_ResumoRetornoDebAutomatico.DiretorioGerado + "\\" + nomePDF);
                    _ArquivoGerado = nomePDF;
                }
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The exporter reference is dropped whether or not the export succeeded.
                oCR = null;
            }

        }

        #endregion

        #region "Propriedades"
        public int IdSolicitacao
        {
            set { _IdSolicitacao = value; }
            get { return _IdSolicitacao; }
        }
        public int Codigo_Empresa
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        /// <summary>
        /// Empty until GerarPdf writes a file; holds only the file name, without the directory.
        /// </summary>
        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }
        #endregion
         
        /// <summary>
        /// Builds the single-row Logo table the report uses for header and footer images, taken
        /// from system parameters.
        /// </summary>
        private DataTable Logotipo()
        {
            try
            {
                DataTable dtRetorno = new DataTable();
                dtRetorno.TableName = "Logo";
                dtRetorno.Columns.Add("codigo_logo", System.Type.GetType("System.Int32"));
                dtRetorno.Columns.Add("logo", System.Type.GetType("System.Byte[]"));
                dtRetorno.Columns.Add("posicao_logo", System.Type.GetType("System.Int32"));
                dtRetorno.Columns.Add("logorodape", System.Type.GetType("System.Byte[]"));
                dtRetorno.Columns.Add("temrodape", System.Type.GetType("System.Boolean"));
                ParamSistema oPar = new ParamSistema(_StringConexao);
                // The list comes back flat with four entries per parameter: the loop reads the
                // name at offset 1, a numeric value at offset 2 and binary content at offset 3.
                ArrayList oLogos = oPar.ListaParametros(0, "'LOGO1','LOGOPOSICAO','LOGORODAPE'", _Sistema);
                Byte[] oLogo = null;
                int posicaoLogo = 0;
                byte[] oLogoRodape = null;
                Boolean temRodape = false;
                // Example: if index 5 is LOGOPOSICAO and index 6 is 2, posicaoLogo becomes 2. A
                // later entry with the same name overwrites an earlier one; missing parameters
                // leave null images, position 0 and temrodape false.
                for (int i = 0; i < oLogos.Count; i = i + 4)
                {
                    if (oLogos[(i + 1)].ToString() == "LOGO1")
                        oLogo = (Byte[])oLogos[(i + 3)];
                    if (oLogos[(i + 1)].ToString() == "LOGOPOSICAO")
                        posicaoLogo = System.Convert.ToInt32(oLogos[(i + 2)]);
                    if (oLogos[(i + 1)].ToString() == "LOGORODAPE")
                    {
                        oLogoRodape = (Byte[])oLogos[(i + 3)];
                        // temrodape depends only on the parameter being listed, not on its content
                        // being non-null.
                        temRodape = true;
                    }
                }
                // codigo_logo is always 0.
                dtRetorno.Rows.Add(new object[] { 0, oLogo, posicaoLogo, oLogoRodape, temRodape });
                return dtRetorno;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Passes the parsed Titulos table to CobrancaRegistrada.Confirmacao_Registro and does
        /// nothing when it has no rows; because Imprimir calls it only on a first view, a reprint
        /// does not confirm again.
        /// </summary>
        private void Atualizar_Titulos()
        {
            try
            {
                if (_odsBaixa.Tables["Titulos"].Rows.Count == 0) return;
                CobrancaRegistrada cobregis = new CobrancaRegistrada();
                cobregis.Confirmacao_Registro(_odsBaixa.Tables["Titulos"]); 
            }
            catch (GoException gex)
            {
                throw new GoException(gex.Message);
            }
            catch (GoExceptionOperacional goex)
            {
                throw new GoExceptionOperacional(goex.Message); 
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }

}

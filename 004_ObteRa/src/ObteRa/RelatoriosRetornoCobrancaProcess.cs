using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;
namespace ObteRa
{
    /// <summary>
    /// Classe reponsável em executar o processo de impressão dos relatórios do retorno bancário
    /// </summary>
    public class RelatoriosRetornoCobrancaProcess : IMultiplosRelatoriosProcess {
        /// <summary>
        /// Unpacks the stored report files for one bank return file; the reports come ready-made
        /// from the database, not built with Stimulsoft.
        /// </summary>
        private RelatoriosRetornoCobranca _RelatoriosRetornoCobranca;
        private int _IdSolicitacao;
        private ArrayList _oList;
        private int _TipoArquivo;
        private string _ArquivoGerado = string.Empty;
        /// <summary>
        /// Construtor que recebe RelatoriosRetornoCobranca da interface
        /// </summary>
        /// <param name="oRelatoriosRetornoCobranca">Objeto do tipo RelatoriosRetornoCobranca</param>
        public RelatoriosRetornoCobrancaProcess(object oRelatoriosRetornoCobranca) {
            try {
                _RelatoriosRetornoCobranca = (RelatoriosRetornoCobranca)oRelatoriosRetornoCobranca;
            }
            catch (Exception ex) {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Retorna o link do arquivo
        /// </summary>
        public string ArquivoGerado {
            get {
                return _ArquivoGerado;
            }
        }
        /// <summary>
        /// Método que retorna o Código da Empresa será utilizado nos agendamentos
        /// </summary>
        public int Codigo_Empresa {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        /// <summary>
        /// Identificação da Solicitação
        /// </summary>
        public int IdSolicitacao {
            get {
                return _IdSolicitacao;
            }
            set {
                _IdSolicitacao = value;
            }
        }
        /// <summary>
        /// Retorna a quantidade de linhas afetadas
        /// </summary>
        public int LinhasAfetadas {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        /// <summary>
        /// Informa qual o tipo de arquivo PDF - 1 ; EXCEL - 2
        /// </summary>
        public int TipoArquivo {
            get {
                return _TipoArquivo;
            }
            set {
                _TipoArquivo = value;
            }
        }
        /// <summary>
        /// Método responsável em criar o processo de geração dos arquivos
        /// </summary>
        public void GerarPdf() {
            try {
                // Reads the DataSet left by Imprimir; it must run first, since this method does
                // not query.
                foreach (DataRow dr in _RelatoriosRetornoCobranca.Ds.Tables[0].Rows) {
                    // A null Relatorio column becomes a null array through the as cast; what
                    // ImageParaDisco does with that is up to it.
                    BaseUtility.ImageParaDisco(dr["Relatorio"] as byte[], _RelatoriosRetornoCobranca.DiretorioGerado + "\\" + dr["nome_arquivo"].ToString());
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
        }

        /// <summary>
        /// Método responsável em criar o processo de impressão dos relatórios
        /// </summary>
        /// <returns>Retorna ArrayList para ser criado o zip</returns>
        public ArrayList Imprimir() {
            // Each row of the first result set becomes one PDF entry (type 1) in the zip.
            try {
                this.ProcessaQuery();
                byte[] oByte = null;
                _oList = new ArrayList();

                foreach (DataRow dr in _RelatoriosRetornoCobranca.Ds.Tables[0].Rows) {
                    // A direct cast, unlike in GerarPdf, so a DBNull Relatorio throws here.
                    oByte = (byte[])dr["Relatorio"];
                    //Adiciona os relatorios na ArrayList - para serem incluidos no zip
                    _oList.Add(new TipoArquivo(1, dr["Nome_Arquivo"].ToString(), oByte));
                }

                return _oList;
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

        private void ProcessaQuery() {

            DataSet oDs = new DataSet();
            // Uses the default connection; this class has no connection string of its own.
            DALTelmerix.csDALTelmerix oDAl = new DALTelmerix.csDALTelmerix();

            DbCommand oComm;
            oComm = oDAl.Cria_Comando("GSG_ACOMP_INTEGR_BANCARIA_BAIXA_RECIBOS_RELAT");
            oComm.CommandType = CommandType.StoredProcedure;
            DbParameter[] oParam = new DbParameter[1];
            oParam[0] = oDAl.Cria_Parametro("@P_id_ArqRetorno");


            oParam[0].Value = _RelatoriosRetornoCobranca._idArqRetorno;

            oComm.Parameters.AddRange(oParam);

            try {
                oDAl.ExecuteQuery(ref oComm, ref oDs, "table");
                _RelatoriosRetornoCobranca.Ds = oDs;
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
    }
}

/*
 * Builds one or more summary reports for a stored payment-return file and can export them to PDF.
 * Imprimir loads the file's tracking row and raw content, then picks a path: bank codes 301 and
 * 481 are read as JSON, a nonzero line length as fixed-width text, and anything else as XML, where
 * each "cobranca" element becomes its own report. Each path hands its data to
 * ResumoRetornoCobrancaProcess and appends the resulting report, with a generated PDF name, to a
 * shared list. GerarPdf then exports every report in that list, so it must be called after
 * Imprimir on the same instance.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using DALTelmerix;
using System.Data.Common;
using BancosTelmerix;
using System.IO;
using Newtonsoft.Json;
using GoPJBank;
using SyvaVia;

namespace ObteRaProcess
{
    public class ResumoRetornoCobrancaMultiplosProcess : IMultiplosRelatoriosProcess
    {
        private ResumoRetornoCobrancaMultiplos _ResumoRetorno;
        private string _StringConexao,
                       _ArquivoRetorno = string.Empty,
                       _Usuario = string.Empty,
                       _ArquivoGerado = string.Empty;
        /// <summary>
        /// Filled by Imprimir with TipoArquivo entries holding type 1, the PDF name and the report
        /// object, and read by GerarPdf; it stays null until Imprimir runs.
        /// </summary>
        private ArrayList _oList;
        private int _Sistema, _TipoArquivo;
        private StimulReportProcess oCRS;

        /// <summary>
        /// Tracking rows for the file; only the first row is read, and Imprimir disposes the table
        /// in its finally block once the needed values are copied out.
        /// </summary>
        private DataTable _dtRet;
        /// <summary>
        /// The parsed XML return, kept at class level so LerMovimento can select the "detalhe" rows
        /// of the cobranca that RelatorioArqXml is visiting.
        /// </summary>
        private DataSet _dsMovto;
        private string _nomeArquivo = string.Empty;
        /// <summary>
        /// These start from the tracking row, but the XML path overwrites them for every cobranca
        /// before building its report, so on that path they describe the item being processed.
        /// </summary>
        private DateTime _dataArquivo,
                         _dataCredito;
        private int _codigoBanco,
                    _tamanhoLinha,
                    _IdSolicitacao;
        /// <summary>
        /// Null unless the first or third constructor sets it; it is passed on to the text and JSON
        /// reports but not to the XML ones.
        /// </summary>
        private int? _Parametro;

        /// <summary>
        /// Takes the user name from the ASP.NET membership provider's current user, so it needs a
        /// signed-in web context; the connection string and system code come from BaseUtility and
        /// the parameter from the summary object.
        /// </summary>
        public ResumoRetornoCobrancaMultiplosProcess(object ResumoRetorno)
        {
            _ResumoRetorno  = (ResumoRetornoCobrancaMultiplos)ResumoRetorno;
            _StringConexao  = BaseUtility.Retorna_StringConexao();
            _Usuario        = System.Web.Security.Membership.GetUser().UserName;
            _Sistema        = BaseUtility.GetCodigoSistema();
            _Parametro      = _ResumoRetorno._parametro;
        }

        /// <summary>
        /// This overload leaves _Parametro null.
        /// </summary>
        public ResumoRetornoCobrancaMultiplosProcess(object ResumoRetorno, string StringConexao,
            string Usuario, int Sistema)
        {
            _ResumoRetorno  = (ResumoRetornoCobrancaMultiplos)ResumoRetorno;
            _StringConexao  = StringConexao;
            _Usuario        = Usuario;
            _Sistema        = Sistema;
        }

        public ResumoRetornoCobrancaMultiplosProcess(object ResumoRetorno, string StringConexao,
            string Usuario, int Sistema, int? parametro)
        {
            _ResumoRetorno  = (ResumoRetornoCobrancaMultiplos)ResumoRetorno;
            _StringConexao  = StringConexao;
            _Usuario        = Usuario;
            _Sistema        = Sistema;
            _Parametro      = parametro;
        }

        public int Codigo_Empresa
        {
            get { throw new NotSupportedException(); }
        }

        public int LinhasAfetadas
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Exports each report that Imprimir built into DiretorioGerado under its own name;
        /// ArquivoGerado ends up holding only the name of the last file written.
        /// </summary>
        public void GerarPdf()
        {
            try
            {
                foreach (TipoArquivo arq in _oList)
                {
                    oCRS = new StimulReportProcess((Stimulsoft.Report.StiReport)arq.Arquivo);
                    oCRS.ExportaPdf(_ResumoRetorno.DiretorioGerado + "\\" + arq.Nome);
                    _ArquivoGerado = arq.Nome;
                }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally { oCRS = null; }
        }


        public string ArquivoGerado
        {
            get { return _ArquivoGerado; }
        }

        public int TipoArquivo
        {
            get { return _TipoArquivo; }
            set { _TipoArquivo = value; }
        }

        public int IdSolicitacao
        {
            get { return _IdSolicitacao; }
            set { _IdSolicitacao = value; }
        }

        /// <summary>
        /// Returns a new list on each call, and the list is empty when the tracking query finds no
        /// rows. Example: a bank code other than 301 or 481 with tamanho_linha 240 goes to
        /// RelatorioArqTexto, while tamanho_linha 0 goes to RelatorioArqXml.
        /// </summary>
        public ArrayList Imprimir()
        {
            _oList = new ArrayList();
            try
            {
                LerAcompanhamento();
                if (_dtRet.Rows.Count > 0)
                {
                    if ((_codigoBanco == 301) || (_codigoBanco == 481))   // 301 CEF-nova orga; 481 PJ Bank(configurar index)
                    {
                        RelatorioArqJson();
                    }
                    else
                    {
                        if (_tamanhoLinha != 0)
                        {
                            RelatorioArqTexto();
                        }
                        else
                        {
                            RelatorioArqXml();
                        }
                    }
                }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally { if (_dtRet != null) { _dtRet.Dispose(); }  }

            return _oList;
        }

        /// <summary>
        /// Loads the tracking rows for _idArquivo and copies the header values and the file content
        /// from the first row into fields. With no rows it returns early, leaves those fields at
        /// their defaults, and Imprimir then skips report building.
        /// </summary>
        private void LerAcompanhamento()
        {
            try
            {
                ArquivosRetornoBancos oAR = new ArquivosRetornoBancos(); 
                _dtRet = oAR.Acomp_Arq_Retorno_Lista(_ResumoRetorno._idArquivo);

                if (_dtRet.Rows.Count == 0) { return; }

                _dataArquivo    = Convert.ToDateTime(_dtRet.Rows[0]["data_arquivo"]);
                _dataCredito    = Convert.ToDateTime(_dtRet.Rows[0]["data_baixa"]);
                _codigoBanco    = Convert.ToInt32(_dtRet.Rows[0]["banco"]);
                _tamanhoLinha   = Convert.ToInt32(_dtRet.Rows[0]["tamanho_linha"]);
                _nomeArquivo    = _dtRet.Rows[0]["arquivo"].ToString();

                // The stored bytes are decoded as ASCII, so any byte above 127 becomes '?' in
                // _ArquivoRetorno.
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                StringBuilder _Conteudo_arquivo = new StringBuilder(
                        encoding.GetString((byte[])_dtRet.Rows[0]["Conteudo_Arquivo"]));

                _ArquivoRetorno = _Conteudo_arquivo.ToString();
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Passes the raw text and _Parametro to ResumoRetornoCobrancaProcess.Imprimir, which
        /// parses the file itself and records title confirmations before building a single report.
        /// </summary>
        private void RelatorioArqTexto()
        {
            try
            {
                ResumoRetornoCobrancaProcess oRR = new ResumoRetornoCobrancaProcess(
                    new ResumoRetornoCobranca(_dataArquivo, _dataCredito, _codigoBanco,
                    _tamanhoLinha, _ArquivoRetorno, _nomeArquivo, _Usuario, _Parametro), _StringConexao, _Sistema, _Parametro);

                // The "00#" format pads the millisecond to three digits, so 7 ms gives "007".
                string nomeArq = "ResumoArqRetorno_" + DateTime.Now.ToString("ddMMyyyy") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                _oList.Add(new TipoArquivo(1, nomeArq, oRR.Imprimir()));
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Builds one report per "cobranca" element. Each report uses that element's processing
        /// date, the next business day after it as the credit date, and its bank number.
        /// </summary>
        private void RelatorioArqXml()
        {
            DataSet _odsRet = null;
            try
            {
                _dsMovto = new DataSet();
                _dsMovto.ReadXml(new MemoryStream(System.Text.Encoding.Default.GetBytes(_ArquivoRetorno)));

                foreach (DataRow dr in _dsMovto.Tables["cobranca"].Rows)
                {
                    int id = Convert.ToInt32(dr["cobranca_id"]);

                    // A null _id_cobranca keeps every row; otherwise only the matching cobranca is
                    // reported.
                    if ((_ResumoRetorno._id_cobranca != null) && (id != _ResumoRetorno._id_cobranca))
                    { continue; }

                    _dataArquivo = Convert.ToDateTime(dr["data_processamento"]);
                    _dataCredito = new Feriados(_StringConexao).Proximo_Dia_Util(_dataArquivo);
                    _codigoBanco = Convert.ToInt32(dr["nr_Banco"]);

                    _odsRet = LerMovimento(id);

                    // Uses the constructor without parametro, so ImprimirBase inside reads both
                    // bank parameters. Processar skips the file parse and the title update and
                    // only builds the report from _odsRet.
                    ResumoRetornoCobrancaProcess oRR = new ResumoRetornoCobrancaProcess(
                        new ResumoRetornoCobranca(_dataArquivo, _dataCredito, _codigoBanco, 0, "", _nomeArquivo, _Usuario, _Parametro), _StringConexao, _Sistema);
                    // The _oList.Count suffix keeps names apart within one run: the first cobranca
                    // gets "_0" and the second "_1".
                    string nomeArq = "ResumoArqRetorno_" + DateTime.Now.ToString("ddMMyyyy") + DateTime.Now.Millisecond.ToString("00#") + "_" + _oList.Count.ToString() + ".pdf";

                    _oList.Add(new TipoArquivo(1, nomeArq, oRR.Processar(_odsRet)));
                }
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Turns the JSON array of paid slips into two tables. "Boletos" gets one row per slip, and
        /// "Ocorrencias" gets a row only for slips whose forma_liquidacao is set. A single report
        /// is then built from them.
        /// </summary>
        private void RelatorioArqJson()
        {
            DataSet oDataSet = null;
            try
            {
                PJ_Boleto_Pago[] boletos_pago = JsonConvert.DeserializeObject<PJ_Boleto_Pago[]>(_ArquivoRetorno.ToString());
                
                oDataSet = new DataSet();
                oDataSet.Tables.Add(new DataTable("Boletos"));
                oDataSet.Tables.Add(new DataTable("Ocorrencias"));

                oDataSet.Tables["Boletos"].Columns.Add("IdBoleto", typeof(System.Int32));
                oDataSet.Tables["Boletos"].Columns.Add("data_pagto", typeof(System.DateTime));
                oDataSet.Tables["Boletos"].Columns.Add("data_credito", typeof(System.DateTime));
                oDataSet.Tables["Boletos"].Columns.Add("valor_original", typeof(System.Decimal));
                oDataSet.Tables["Boletos"].Columns.Add("valor_pago", typeof(System.Decimal));
                oDataSet.Tables["Boletos"].Columns.Add("valor_liquido", typeof(System.Decimal));
                oDataSet.Tables["Boletos"].Columns.Add("valor_tarifa", typeof(System.Decimal));

                oDataSet.Tables["Ocorrencias"].Columns.Add("IdBoleto", typeof(System.Int32));
                oDataSet.Tables["Ocorrencias"].Columns.Add("forma_liquidacao", typeof(System.String));

                foreach (PJ_Boleto_Pago pj in boletos_pago)
                {
                    // The values must stay in the same order as the columns added above, because
                    // Rows.Add maps the array by position.
                    oDataSet.Tables["Boletos"].Rows.Add(new object[] { pj.id_unico, pj.data_pagamento, pj.data_credito, pj.valor_original, pj.valor_pago, pj.valor_liquido, pj.valor_tarifa});
                    if (pj.forma_liquidacao != null)
                    { oDataSet.Tables["Ocorrencias"].Rows.Add(new object[] { pj.id_unico, pj.forma_liquidacao }); }
                }
                    
                string nomeArq = "ResumoArqRetorno_" + DateTime.Now.ToString("ddMMyyyy") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";
                ResumoRetornoCobrancaProcess oRR = new ResumoRetornoCobrancaProcess(new ResumoRetornoCobranca(_dataArquivo, _dataCredito, _codigoBanco, _tamanhoLinha, _ArquivoRetorno, _nomeArquivo, _Usuario, _Parametro), _StringConexao, _Sistema, _Parametro);
                _oList.Add(new TipoArquivo(1, nomeArq, oRR.ProcessarPJBank(oDataSet)));
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Maps a status code to its description; 6 and any value outside 0–9 give an empty string.
        /// </summary>
        private string DescStatus(int status)
        {
            string retorno = string.Empty;

            switch (status)
            {
                case 0: retorno = "Criado(Cobrança foi gerada no nosso sistema)"; break;
                case 1: retorno = "Pode ser registrado('Pronto para envio ao banco')"; break;
                case 2: retorno = "Registrando('enviado para o banco')"; break;
                case 3: retorno = "Registrado"; break;
                case 4: retorno = "Rejeitado(Foi rejeitado pelo banco por algum motivo)"; break;
                case 5: retorno = "Liquidado(Pago)"; break;
                case 7: retorno = "Cancelado(Cancelado pelo nosso sistema, banco ou pela chamada na API)"; break;
                case 8: retorno = "Erro Interno(Erro no nosso sistema)"; break;
                case 9: retorno = "Erro de Saldo"; break;
            }

            return retorno;
        }

        /// <summary>
        /// Depends on _dsMovto and on the date and bank fields that RelatorioArqXml set for the
        /// current cobranca, so it only gives meaningful results inside that loop.
        /// </summary>
        private DataSet LerMovimento(int cobranca_id)
        {
            try
            {
                // For example, id 15 builds the filter "Cobranca_id = 15", which returns only the
                // detail rows of that cobranca.
                DataRow[] oDataRow = _dsMovto.Tables["detalhe"].Select("Cobranca_id = " + cobranca_id.ToString());

                Bancos obj = new Bancos();
                obj.Data_Arquivo    = _dataArquivo;
                obj.Data_Credito    = _dataCredito;
                obj.Tamanho_Linha   = 0;
                obj.Codigo_Banco    = _codigoBanco;

                return obj.LerRetornoCobranca(oDataRow);
            }
            catch (GoException ex) { throw new GoException(ex.Message); }
            catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }
    }
}

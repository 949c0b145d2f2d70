/*
 * Imports a PIX return file and builds the reports that come from it. ProcessaRelatorios parses
 * the content of the LeituraArqRetornoPix request into a DataSet. For a new file it records an
 * acompanhamento, runs the settlements, and passes confirmed emissions through the sglista table
 * to a stored procedure. For a request that carries an acompanhamento id, it only re-reads the
 * stored file. The steps share state through fields (the parsed DataSet, the acompanhamento id,
 * the list key and the settlement table), so their order inside ProcessaRelatorios matters.
 * Imprimir also collects report objects in a list, which GerarPdf later writes to the request's
 * output directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Stimulsoft.Report;
using BancosTelmerix;
using ZENRERIX.Class.Processo;
using SyvaVia;

#pragma warning disable CS1591
#pragma warning disable 1591

public class LeituraArqRetornoPixProcess : IMultiplosRelatoriosProcess
{
    #region Atributos

    /// <summary>
    /// The parsed file, holding the Resumo, Liquidacoes and Emissoes_Confirmadas tables read here.
    /// Each Ler_Retorno call replaces it.
    /// </summary>
    private System.Data.DataSet _oDsRetorno;
    /// <summary>
    /// Settlement result from Processar_Baixa. Relatorio_Ocorrencias reads its Numero column.
    /// </summary>
    private DataTable _oDtBaixa;
    /// <summary>
    /// TipoArquivo entries for GerarPdf to write. It is recreated at the start of
    /// ProcessaRelatorios and replaced by the occurrences report's list.
    /// </summary>
    private ArrayList _oList;

    private StimulReportProcess oSR;
    private LeituraArqRetornoPix _LeituraArqRetornoPix;
    private string _ArquivoGerado = String.Empty;
    private int _idSolicitacao;
    private int _TipoArquivo;
    /// <summary>
    /// Key shared by the sglista rows of one run. Grava_Lista_Atualiza sets it and
    /// Atualizar_Titulos passes it to the stored procedure.
    /// </summary>
    private int? _Chave;
    /// <summary>
    /// Either the id from the request or the one returned when the acompanhamento is recorded. The
    /// settlements and the stored procedure both use it.
    /// </summary>
    private int _IdAcomp;
    /// <summary>
    /// Empty means no connection string was given. In that case the success message goes to the web
    /// session, and Atualizar_Titulos falls back to BaseUtility.Retorna_StringConexao.
    /// </summary>
    private string _StringConexao = String.Empty;
    /// <summary>
    /// Zero means the reports take their system code from BaseUtility.GetCodigoSistema().
    /// </summary>
    private int _CodigoSistema;

    public bool ProcAutoRetorno = false;

    private string _Mensagem_Retorno_ComConteudo = String.Empty;
    private string _Mensagem_Retorno_SemConteudo = String.Empty;

    #endregion

    #region Construtores

    /// <summary>
    /// Leaves the request unset, and every processing path reads it, so only the other constructors
    /// yield an instance that can process.
    /// </summary>
    public LeituraArqRetornoPixProcess()
        : base()
    {
    }

    public LeituraArqRetornoPixProcess(object LeituraArqRetornoPix)
    {
        try
        {
            // A request of any other type fails the cast, and the InvalidCastException comes back
            // as a plain Exception with the same message.
            _LeituraArqRetornoPix = (LeituraArqRetornoPix)LeituraArqRetornoPix;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public LeituraArqRetornoPixProcess(object LeituraArqRetornoPix, string StringConexao, int Sistema)
    {
        try
        {
            _LeituraArqRetornoPix = (LeituraArqRetornoPix)LeituraArqRetornoPix;
            _StringConexao = StringConexao;
            _CodigoSistema = Sistema;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    #endregion

    #region Propriedades

    /// <summary>
    /// Retorna o nome do arquivo gerado...
    /// </summary>
    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    public int Codigo_Empresa
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public int IdSolicitacao
    {
        get { return _idSolicitacao; }
        set { _idSolicitacao = value; }
    }

    public int LinhasAfetadas
    {
        get { throw new Exception("The method or operation is not implemented."); }
    }

    public int TipoArquivo
    {
        get { return _TipoArquivo; }
        set { _TipoArquivo = value; }
    }
    #endregion

    #region Métodos Públicos

    /// <summary>
    /// Irá gerar o arquivo que contém o(s) relatório(s)
    /// </summary>
    public void GerarPdf()
    {
        // Must follow Imprimir. After Processar the list is empty, so nothing is written.
        try
        {

            // Percorre a lista que pode conter um ou mais relatórios
            foreach (TipoArquivo Ta in _oList)
            {
                // Caso exista arquivo/relatório...
                if (Ta.Arquivo != null)
                {
                    // Caso o arquivo seja um relatório estimul
                    if (Ta.Arquivo is StiReport)
                    {
                        // StiReport entries are exported as PDF, and any other entry is treated as
                        // a byte array and written as is. ArquivoGerado ends up holding the name
                        // of the last exported report; byte entries never set it.
                        oSR = new StimulReportProcess((StiReport)Ta.Arquivo);
                        oSR.ExportaPdf(_LeituraArqRetornoPix.DiretorioGerado + "\\" + Ta.Nome);
                        _ArquivoGerado = Ta.Nome;
                    }
                    else
                    {
                        BaseUtility.ImageParaDisco(Ta.Arquivo as byte[], _LeituraArqRetornoPix.DiretorioGerado + "\\" + Ta.Nome);
                    }
                }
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
    /// Processa relatórios e retorna uma lista de arquivos
    /// </summary>
    /// <returns></returns>
    public ArrayList Imprimir()
    {
        try
        {
            return ProcessaRelatorios(true);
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
            // Unlike Processar, any exception outside the two Go types is rethrown here as
            // GoException.
            throw new GoException(ex.Message);
        }
    }

    /// <summary>
    /// Irá processar os relatórios.
    /// </summary>
    public void Processar()
    {
        try
        {
            // Same run without reports; the returned list is discarded.
            ProcessaRelatorios(false);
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

    protected ArrayList ProcessaRelatorios(bool imprRelatorios)
    {
        try
        {
            // Reset on every run, so a second call does not carry over earlier reports.
            _oList = new ArrayList();
            if (_LeituraArqRetornoPix._IdAcompanhamento.HasValue)
            {
                // Stored-file path: DownloadArquivo also reloads name, date, bank and line length
                // before parsing. Nothing is recorded, settled or updated on this path.
                _IdAcomp = _LeituraArqRetornoPix._IdAcompanhamento.Value;

                _LeituraArqRetornoPix._ConteudoArquivo = _LeituraArqRetornoPix.DownloadArquivo(_IdAcomp);

                Ler_Retorno();
            }
            else
            {
                // Importa o conteúdo do arquivo de retorno
                Ler_Retorno();

                // An empty Resumo table means nothing is recorded. Gravar_Acompanhamento reads the
                // first row of Resumo, so this check must stay in front of it.
                if (_oDsRetorno.Tables["Resumo"].Rows.Count > 0)
                {
                    // Grava acompanhamento
                    this.Gravar_Acompanhamento();

                    // Settlement needs the acompanhamento id that Gravar_Acompanhamento has just
                    // written into each Liquidacoes row.
                    if (_oDsRetorno.Tables["Liquidacoes"].Rows.Count > 0)
                    {
                        // Irá processar a baixa
                        this.Processar_Baixa();

                        // Relatorio_Ocorrencias replaces _oList, so it must run before
                        // Resumo_Arquivo appends the summary.
                        if (imprRelatorios)
                        {
                            // Relatório de Ocorrências da Baixa
                            this.Relatorio_Ocorrencias();
                        }
                    }

                    if (_oDsRetorno.Tables["Emissoes_Confirmadas"].Rows.Count > 0)
                    {
                        // The list rows are written first because the stored procedure called next
                        // finds them through _Chave.
                        Grava_Lista_Atualiza();

                        Atualizar_Titulos();
                    }
                }
            }

            // Runs on both paths, so a summary is also produced for a stored file.
            if (imprRelatorios)
            {
                // Relatório Resumo Arquivo
                this.Resumo_Arquivo();
            }

            // With a connection string, the message stays in a field. Otherwise it goes into the
            // HTTP session, which requires a current HttpContext, under a key whose middle part
            // depends on whether BaseUtility.GetCodigoSistema() returns 85.
            if (!String.IsNullOrWhiteSpace(_StringConexao))
            {
                _Mensagem_Retorno_SemConteudo = "Processamento efetuado com sucesso !";
            }
            else
            {
                System.Web.HttpContext.Current.Session["MENSAGEM" + (BaseUtility.GetCodigoSistema() == 85 ? "CND" : "IMV") + "@LeituraArqRetornoPix"] = "Processamento efetuado com sucesso !";
            }

            return _oList;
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
    /// Processa a leitura do arquivo.
    /// </summary>
    private void Ler_Retorno()
    {
        BancosTelmerix.Bancos oBancos;

        try
        {
            // The parser is given date, bank code and line length before LerRetorno_PIX_QRCode
            // reads the text. On the stored-file path these values come from DownloadArquivo.
            oBancos = new BancosTelmerix.Bancos();
            oBancos.Data_Arquivo = _LeituraArqRetornoPix._DataArquivo;
            oBancos.Codigo_Banco = _LeituraArqRetornoPix._CodBanco;
            oBancos.Tamanho_Linha = _LeituraArqRetornoPix._TamanhoLinha;

            _oDsRetorno = oBancos.LerRetorno_PIX_QRCode(_LeituraArqRetornoPix._ConteudoArquivo);
        }
        catch (BancosTelmerix.GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (BancosTelmerix.GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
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
    /// Grava o acompanhamento.
    /// </summary>
    private void Gravar_Acompanhamento()
    {
        ArquivosRetornoBancos AC = null;

        try
        {
            int iQtTrans = 0;
            int iQtErro = 0;

            // Empty counts become 0, while non-numeric text makes Convert.ToInt32 throw
            // FormatException.
            if (_oDsRetorno.Tables["Resumo"].Rows[0]["Qtde_Transacoes"].ToString() != "")
            {
                iQtTrans = Convert.ToInt32(_oDsRetorno.Tables["Resumo"].Rows[0]["Qtde_Transacoes"].ToString());
            }

            if (_oDsRetorno.Tables["Resumo"].Rows[0]["Qtde_Rejeicoes"].ToString() != "")
            {
                iQtErro = Convert.ToInt32(_oDsRetorno.Tables["Resumo"].Rows[0]["Qtde_Rejeicoes"].ToString());
            }

            byte[] ab_Arquivo = BaseUtility.StringParaByteArray(_LeituraArqRetornoPix._ConteudoArquivo);

            AC = new ArquivosRetornoBancos(_StringConexao);
            // Passes DateTime.Now for both timestamps and the file content as bytes. The returned
            // id becomes _IdAcomp, replacing any earlier value.
            _IdAcomp = AC.Acomp_Arq_Retorno_Inclusao(5, _LeituraArqRetornoPix._Nome_Arquivo,
                            _LeituraArqRetornoPix._CodBanco, _LeituraArqRetornoPix._DataArquivo, DateTime.Now, DateTime.Now, _LeituraArqRetornoPix._TamanhoLinha,
                            _LeituraArqRetornoPix._Usuario, ab_Arquivo, null, iQtTrans, iQtErro, null);

            // Tags every liquidation row with the new id, so that Processar_Baixa links the
            // settlements to this file.
            foreach (DataRow oDr in _oDsRetorno.Tables["Liquidacoes"].Rows)
            {
                oDr["idArquivos_Retorno"] = _IdAcomp;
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
            AC = null;
        }
    }

    /// <summary>
    /// Processa baixa
    /// </summary>
    private void Processar_Baixa()
    {
        try
        {
            RecebimentoCobranca oRC = new RecebimentoCobranca(_StringConexao, _LeituraArqRetornoPix._Usuario);
            // The returned table feeds the occurrence range in Relatorio_Ocorrencias.
            _oDtBaixa = oRC.Processar_Baixas(_oDsRetorno, _IdAcomp);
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
    /// Relatório de ocorrências
    /// </summary>
    private void Relatorio_Ocorrencias()
    {
        try
        {
            // The occurrences report covers the lowest to the highest settled Numero; for example,
            // 120, 98 and 131 give 98 to 131. An empty settlement table makes Min throw
            // InvalidOperationException.
            int TituloInicial = Convert.ToInt32(_oDtBaixa.AsEnumerable().Min(row => row["Numero"]));
            int TituloFinal = Convert.ToInt32(_oDtBaixa.AsEnumerable().Max(row => row["Numero"]));

            // Options are read with the explicit system code or, when that is 0, with the one from
            // BaseUtility.
            OpcoesRelOcorrenciaCnd Opr = new OpcoesRelOcorrenciaCnd(_StringConexao, _LeituraArqRetornoPix._Usuario, _CodigoSistema != 0 ? _CodigoSistema : BaseUtility.GetCodigoSistema());
            Opr.LeituraOpcoes();

            RelOcorrenciasBaixa RelOcorrenciasBaixa = new RelOcorrenciasBaixa(2, TituloInicial, TituloFinal, null, null, null, Opr.SepararLote, Opr.PagosSemMulta, Opr.SomenteOcorrencia, _LeituraArqRetornoPix._Usuario, null);
            // Replaces the list with the report's own file list, and Resumo_Arquivo appends to it
            // afterwards.
            _oList = new RelOcorrenciasBaixaProcess(RelOcorrenciasBaixa, _StringConexao).Imprimir();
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
    /// Writes every confirmed row under one new list key as (key, receipt, PIX link), in INSERTs
    /// of up to 1000 rows each with numbered parameters.
    /// </summary>
    private void Grava_Lista_Atualiza()
    {
        StringBuilder Sql = new StringBuilder();
        int Pos = 0;

        // One key per run. Every batch below reuses it, so all confirmed rows end up under the
        // same key.
        _Chave = BaseUtility.ChaveLista();

        // SQL Server accepts at most 1000 row values in one INSERT, so the rows go in batches.
        List<DataRow> Linhas = _oDsRetorno.Tables["Emissoes_Confirmadas"].Rows.Cast<DataRow>().ToList();
        DALTelmerix.csDALTelmerix Dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand Dbc = null;

        try
        {
            // For example, 2500 rows give batches of 1000, 1000 and 500, each sent as its own
            // INSERT. A full batch uses 2000 parameters, which stays under SQL Server's
            // 2100-parameter limit per command.
            for (int Inicio = 0; Inicio < Linhas.Count; Inicio += 1000)
            {
                List<DataRow> Lote = Linhas.Skip(Inicio).Take(1000).ToList();
                Sql = new StringBuilder();
                Pos = 0;

                foreach (DataRow Dr in Lote)
                {
                    // The key goes into the text as a literal, while receipt and link are sent as
                    // parameters. Two rows produce ", (K, @p_Numero0, @p_Aux0), (K, @p_Numero1,
                    // @p_Aux1)" before the leading separator is removed.
                    Sql.AppendFormat(", ({0}, @p_Numero{1}, @p_Aux{1})", _Chave, Pos);
                    Pos++;
                }

                // Drops the leading ", " of the first row. Each batch holds at least one row.
                Sql = Sql.Remove(0, 2);

                Dbc = Dal.Cria_Comando("Insert Into sglista (chave, numero, aux_1) Values " + Sql.ToString());
                Dbc.CommandType = CommandType.Text;

                // Numbering restarts at 0 in each batch to match the parameter names just written
                // into the SQL text.
                Pos = 0;
                foreach (DataRow Dr in Lote)
                {
                    DbParameter PmNumero = Dal.Cria_Parametro("@p_Numero" + Pos);
                    // Recibo goes into the numero column and Link_Pix into aux_1.
                    PmNumero.Value = Dr["Recibo"];
                    Dbc.Parameters.Add(PmNumero);

                    DbParameter PmAux = Dal.Cria_Parametro("@p_Aux" + Pos);
                    PmAux.Value = Dr["Link_Pix"];
                    Dbc.Parameters.Add(PmAux);

                    Pos++;
                }

                Dal.ExecuteNonQuery(ref Dbc);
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
            Dbc = null;
            Dal = null;
            Sql = null;
        }
    }

    private void Atualizar_Titulos()
    {
        string stringConexao = string.Empty;

        // Falls back to the connection string from BaseUtility when none was given to the
        // constructor.
        if (string.IsNullOrWhiteSpace(_StringConexao))
        {
            stringConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            stringConexao = _StringConexao;
        }

        DALTelmerix.csDALTelmerix Dal = new DALTelmerix.csDALTelmerix(stringConexao, "System.Data.SqlClient", false);

        DbCommand Dbc = Dal.Cria_Comando("GLBSP_RETORNO_COBRANCA_PIX_ATUALIZA_TITULOS");
        Dbc.CommandType = CommandType.StoredProcedure;
        // CommandTimeout is measured in seconds.
        Dbc.CommandTimeout = 5000;

        DbParameter[] Pms = new DbParameter[2];

        Pms[0] = Dal.Cria_Parametro("@p_Id_Retorno");
        Pms[1] = Dal.Cria_Parametro("@p_Chave");

        for (int Pos = 0; Pos < Pms.Length; Pos++)
        {
            Pms[Pos].IsNullable = true;
        }

        // Both values come from earlier steps: _IdAcomp from Gravar_Acompanhamento and _Chave from
        // Grava_Lista_Atualiza, so this must run after both.
        Pms[0].Value = _IdAcomp;
        Pms[1].Value = _Chave;

        Dbc.Parameters.AddRange(Pms);

        try
        {
            Dal.ExecuteNonQuery(ref Dbc);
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
            Dbc = null;
            Dal = null;
        }
    }

    /// <summary>
    /// Resumo do arquivo internamente no sistema
    /// </summary>
    private void Resumo_Arquivo()
    {
        try
        {
            Stimulsoft.Report.StiReport oRelResumo;
            string NomeArquivoResumo;

            // The file date is passed as both the file date and the credit date.
            ResumoRetornoPixProcess oRP = new ResumoRetornoPixProcess(
                new ResumoRetornoPix(_LeituraArqRetornoPix._DataArquivo, _LeituraArqRetornoPix._DataArquivo,
                                        _LeituraArqRetornoPix._CodBanco, _LeituraArqRetornoPix._TamanhoLinha,
                                        _LeituraArqRetornoPix._ConteudoArquivo, _LeituraArqRetornoPix._Nome_Arquivo,
                                        _LeituraArqRetornoPix._Usuario), _StringConexao, _CodigoSistema != 0 ? _CodigoSistema : BaseUtility.GetCodigoSistema(), _LeituraArqRetornoPix._SomenteOcorrencias);

            // The summary is built from the DataSet already parsed, without re-reading the
            // content.
            oRelResumo = oRP.Processar(_oDsRetorno);
            // The name joins the day as ddMMyyyy with the current millisecond padded to three
            // digits; for example, millisecond 45 gives "045".
            NomeArquivoResumo = "ResumoArqRetornoPix_" + System.DateTime.Now.ToString("ddMMyyyy") + System.DateTime.Now.Millisecond.ToString("00#") + ".pdf";
            // Appended after any occurrences report, so GerarPdf writes it last.
            _oList.Add(new TipoArquivo(2, NomeArquivoResumo, oRelResumo));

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

    #endregion
}

/*
 * Runs the stored procedure GLB_PAGTO_ELETR_RETORNO_PROCESSA for one payment-return batch, using
 * the options held in the LeituraArquivoRetornoPE object, and turns the DataSet it returns into
 * PDF files. Imprimir clears the output list and calls ProcessaRetorno. GerarPdf reuses that list,
 * or fills it first when it is empty, and writes each file to the request's DiretorioGerado.
 * ProcessaRetorno can build a listing from an embedded Stimulsoft report and can build proofs from
 * table 2 through Reports when a model id is set. The whole DataSet is also stored back on the
 * input object's Ds.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using Stimulsoft.Report;
using SyvaVia;

/// <summary>
/// Leitura do arquivo retorno de pagamento eletrônico (lote gravado na importação do arquivo):
/// processa o retorno (baixa dos pagamentos, vínculo dos comprovantes ao catálogo, acompanhamento)
/// e devolve a listagem do arquivo e os comprovantes, pelo modelo escolhido.
/// </summary>
public class LeituraArquivoRetornoPEProcess : IMultiplosRelatoriosProcess, IDisposable
{
    #region Declarations
    private LeituraArquivoRetornoPE _LeituraArquivoRetornoPE;
    private ArrayList _oList = new ArrayList();
    private string _StringConexao = string.Empty;
    private string _ArquivoGerado = string.Empty;
    private int _IdSolicitacao;
    /// <summary>
    /// Defaults to 2, the same type code that ProcessaRetorno gives every PDF entry it adds to the
    /// list.
    /// </summary>
    private int _TipoArquivo = 2;
    /// <summary>
    /// Set to the row count of the Pagamentos table. It stays 0 when the procedure returns fewer
    /// than two tables or an empty second table.
    /// </summary>
    private int _LinhasAfetadas;
    #endregion

    /// <summary>
    /// The argument is cast directly, so an object of any other type throws InvalidCastException
    /// here.
    /// </summary>
    public LeituraArquivoRetornoPEProcess(object oLeituraArquivoRetornoPE)
    {
        _LeituraArquivoRetornoPE = (LeituraArquivoRetornoPE)oLeituraArquivoRetornoPE;
    }

    /// <summary>
    /// If StringConexao is empty, ProcessaRetorno falls back to BaseUtility.Retorna_StringConexao.
    /// </summary>
    public LeituraArquivoRetornoPEProcess(object oLeituraArquivoRetornoPE, string StringConexao) : this(oLeituraArquivoRetornoPE)
    {
        _StringConexao = StringConexao;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    #region IMultiplosRelatoriosProcess
    public string ArquivoGerado
    {
        get { return _ArquivoGerado; }
    }

    public int IdSolicitacao
    {
        get { return _IdSolicitacao; }
        set { _IdSolicitacao = value; }
    }

    public int TipoArquivo
    {
        get { return _TipoArquivo; }
        set { _TipoArquivo = value; }
    }

    public int LinhasAfetadas
    {
        get { return _LinhasAfetadas; }
    }

    public ArrayList Imprimir()
    {
        try
        {
            // A fresh list on each call keeps a repeated Imprimir from adding files left over from
            // an earlier run.
            _oList = new ArrayList();
            ProcessaRetorno();
            return _oList;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Grava os arquivos gerados no diretório da solicitação.
    /// </summary>
    public void GerarPdf()
    {
        // Calling GerarPdf alone is enough. An empty list triggers Imprimir, which runs the
        // procedure before the files are written.
        if (_oList.Count == 0)
            Imprimir();
        BaseUtility.GravarArquivoDisco(ref _oList, _LeituraArquivoRetornoPE.DiretorioGerado);
    }
    #endregion

    /// <summary>
    /// Processa o lote do retorno; a procedure devolve o logotipo, os pagamentos do arquivo e os
    /// comprovantes dos pagamentos confirmados.
    /// </summary>
    private void ProcessaRetorno()
    {
        string sConn = _StringConexao == string.Empty ? BaseUtility.Retorna_StringConexao() : _StringConexao;
        csDALTelmerix oDAL = new csDALTelmerix(sConn, "System.Data.SqlClient", false);
        DataSet oDs = new DataSet();

        DbCommand oCmd = oDAL.Cria_Comando("GLB_PAGTO_ELETR_RETORNO_PROCESSA");
        oCmd.CommandType = CommandType.StoredProcedure;
        // A timeout of 0 lets the procedure run without a time limit. This matters because
        // processing a large batch can take long.
        oCmd.CommandTimeout = 0;

        DbParameter[] oParam = {
            oDAL.Cria_Parametro("@p_LOTE"),
            oDAL.Cria_Parametro("@p_UTILIZAR_DATA_ARQUIVO"),
            oDAL.Cria_Parametro("@p_DATA_BAIXA"),
            oDAL.Cria_Parametro("@p_IGNORAR_BAIXA"),
            oDAL.Cria_Parametro("@p_VINCULAR_COMPROVANTES"),
            oDAL.Cria_Parametro("@p_SOMENTE_REJEICOES"),
            oDAL.Cria_Parametro("@p_SOMENTE_RASTREAMENTO"),
            oDAL.Cria_Parametro("@p_ACOMP_RETORNO"),
            oDAL.Cria_Parametro("@p_USUARIO") };

        // Every parameter accepts null, so options the caller left unset, such as a null date,
        // reach the procedure as NULL.
        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;

        oParam[0].Value = _LeituraArquivoRetornoPE._Lote;
        oParam[1].Value = _LeituraArquivoRetornoPE._UtilizarDataArq;
        oParam[2].Value = _LeituraArquivoRetornoPE._DataBaixa;
        oParam[3].Value = _LeituraArquivoRetornoPE._Ignorar_Baixa;
        oParam[4].Value = _LeituraArquivoRetornoPE._Vincular_Comprovantes;
        oParam[5].Value = _LeituraArquivoRetornoPE._SomenteRejeicoes;
        oParam[6].Value = _LeituraArquivoRetornoPE._SomenteRastreamento;
        oParam[7].Value = _LeituraArquivoRetornoPE._AcompRetorno;
        oParam[8].Value = _LeituraArquivoRetornoPE._Usuario;
        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDAL.ExecuteQuery(ref oCmd, ref oDs, "table");
        }
        finally
        {
            oCmd = null;
            oDAL = null;
        }

        // Ds is assigned before the early return, so the caller still gets the procedure's result
        // when there are no payments.
        _LeituraArquivoRetornoPE.Ds = oDs;
        // For example, if only the logo table comes back, or Pagamentos has no rows, no file is
        // produced and ArquivoGerado stays empty.
        if (oDs.Tables.Count < 2 || oDs.Tables[1].Rows.Count == 0)
            return;

        // RegData registers the tables under these names.
        oDs.Tables[0].TableName = "Logotipo";
        oDs.Tables[1].TableName = "Pagamentos";
        _LinhasAfetadas = oDs.Tables[1].Rows.Count;

        // Listagem do arquivo
        if (_LeituraArquivoRetornoPE._ListagemArquivo)
        {
            StiReport listagem = new StiReport();
            listagem.Load(ObteRa.Properties.Resource_Stimul.LeituraArquivoRetornoPE);
            // The report receives the file name and the bank text as dictionary variables named
            // arquivo and banco.
            listagem.Dictionary.Variables.Add("arquivo", _LeituraArquivoRetornoPE._Nome_Arquivo);
            listagem.Dictionary.Variables.Add("banco", _LeituraArquivoRetornoPE._BancoLog);
            listagem.RegData(oDs);
            listagem.Dictionary.Synchronize();
            _oList.Add(new TipoArquivo(2, "ListagemRetornoPE_" + _LeituraArquivoRetornoPE._Lote + ".pdf", new StimulReportProcess(listagem).ExportaPdf()));
        }

        // Comprovantes, pelo modelo escolhido (glbReports)
        if (_LeituraArquivoRetornoPE._Comprovantes && _LeituraArquivoRetornoPE._Id_Modelo.HasValue && oDs.Tables.Count > 2 && oDs.Tables[2].Rows.Count > 0)
        {
            // Table 2 is renamed only on this path. It requires the proofs option, a model id and
            // a non-empty third table.
            oDs.Tables[2].TableName = "Comprovantes";
            StiReport comprovantes = new Reports(sConn).ExecutarRel(_LeituraArquivoRetornoPE._Id_Modelo.Value, oDs, _LeituraArquivoRetornoPE._Variaveis);
            _oList.Add(new TipoArquivo(2, "ComprovantesRetornoPE_" + _LeituraArquivoRetornoPE._Lote + ".pdf", new StimulReportProcess(comprovantes).ExportaPdf()));
        }

        // ArquivoGerado takes the name of the first file. When both files are produced this is the
        // listing, for example ListagemRetornoPE_<lote>.pdf.
        if (_oList.Count > 0)
            _ArquivoGerado = ((TipoArquivo)_oList[0]).Nome;
    }
}

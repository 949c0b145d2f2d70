/*
 * Drives receipt write-offs through three stored-procedure calls: GravarLote opens or updates a
 * batch and returns its number, GravarRecibos adds one receipt per call under that number, and
 * ProcessarBaixa runs the write-off for a comma-separated list of batch numbers. Each method
 * builds a fresh csDALTelmerix through CriaDAL. The only shared state is the connection string and
 * user given to the constructor, and every call sends that user as @p_USUARIO. Errors are rethrown
 * as a new exception of the same type that carries only the message.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Baixa de recibos em lotes: abre o lote (sglotbxa), grava os recibos do lote (sgrecbxa)
/// e processa a baixa dos lotes informados.
/// </summary>
public class BaixaRecibos
{
    #region Propriedades
    private string _StringConexao = string.Empty;
    private string _Usuario = string.Empty;
    #endregion

    #region Construtor
    /// <summary>
    /// Usuario is stored once and sent by every method, so all batches and receipts written through
    /// one instance are attributed to the same user.
    /// </summary>
    public BaixaRecibos(string StringConexao, string Usuario)
    {
        _StringConexao = StringConexao;
        _Usuario = Usuario;
    }
    #endregion

    #region Métodos
    private csDALTelmerix CriaDAL()
    {
        // A null or empty string given to the constructor falls back to
        // BaseUtility.Retorna_StringConexao(), and the provider is always SqlClient.
        string conn = string.IsNullOrEmpty(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao;
        return new csDALTelmerix(conn, "System.Data.SqlClient", false);
    }

    /// <summary>
    /// Grava o lote de baixa. Retorna o número do lote (gerado na inclusão).
    /// </summary>
    public object GravarLote(string Tp, int? Lote, DateTime? Data, int? ContaBancaria, int Origem, int Situacao, string Baixado, int QtdeRecibos, decimal ValorTotal, decimal ValorTarifa)
    {
        csDALTelmerix oDAL = CriaDAL();
        DbCommand oCmd = oDAL.Cria_Comando("CNDSP_LOTES_BAIXA_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        // The assignments below set each value by index, so they must stay in step with this order
        // of names; inserting a parameter means shifting every later index.
        DbParameter[] oParam = new DbParameter[11];
        oParam[0] = oDAL.Cria_Parametro("@p_TP");
        oParam[1] = oDAL.Cria_Parametro("@p_LOTE");
        oParam[2] = oDAL.Cria_Parametro("@p_DATA");
        oParam[3] = oDAL.Cria_Parametro("@p_CONTA_BANCARIA");
        oParam[4] = oDAL.Cria_Parametro("@p_ORIGEM");
        oParam[5] = oDAL.Cria_Parametro("@p_SITUACAO");
        oParam[6] = oDAL.Cria_Parametro("@p_BAIXADO");
        oParam[7] = oDAL.Cria_Parametro("@p_QTDE_RECIBOS");
        oParam[8] = oDAL.Cria_Parametro("@p_VALOR_TOTAL");
        oParam[9] = oDAL.Cria_Parametro("@p_VALOR_TARIFA");
        oParam[10] = oDAL.Cria_Parametro("@p_USUARIO");

        // Every parameter accepts nulls because the optional arguments below are sent as
        // DBNull.Value.
        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;

        oParam[0].Value = Tp;
        // @p_LOTE is InputOutput and typed Int32 so the procedure can write the batch number back.
        // For example, a new batch is sent with Lote null (DBNull.Value) and comes back holding
        // the number the procedure assigned.
        oParam[1].Direction = ParameterDirection.InputOutput;
        oParam[1].DbType = DbType.Int32;
        oParam[1].Value = Lote.HasValue ? (object)Lote.Value : DBNull.Value;
        oParam[2].Value = Data.HasValue ? (object)Data.Value : DBNull.Value;
        oParam[3].Value = ContaBancaria.HasValue ? (object)ContaBancaria.Value : DBNull.Value;
        oParam[4].Value = Origem;
        oParam[5].Value = Situacao;
        oParam[6].Value = Baixado;
        oParam[7].Value = QtdeRecibos;
        oParam[8].Value = ValorTotal;
        oParam[9].Value = ValorTarifa;
        oParam[10].Value = _Usuario;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDAL.ExecuteNonQuery(ref oCmd);
            // This value is read only after the call completes, when the provider has copied the
            // output into the parameter. The caller receives it as object and must convert it.
            return oParam[1].Value;
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            oCmd = null;
            oDAL = null;
        }
    }

    /// <summary>
    /// Grava um recibo no lote de baixa.
    /// </summary>
    public void GravarRecibos(string Tp, int Lote, int Lancto, int Recibo, int Titulo, string TipoFicha, decimal? ValorRecebido, string Baixado, DateTime? PagtoFeitoEm, decimal ValorTarifa)
    {
        csDALTelmerix oDAL = CriaDAL();
        DbCommand oCmd = oDAL.Cria_Comando("CNDSP_RECIBOS_BAIXA_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] oParam = new DbParameter[11];
        oParam[0] = oDAL.Cria_Parametro("@p_TP");
        oParam[1] = oDAL.Cria_Parametro("@p_LOTE");
        oParam[2] = oDAL.Cria_Parametro("@p_LANCTO");
        oParam[3] = oDAL.Cria_Parametro("@p_RECIBO");
        oParam[4] = oDAL.Cria_Parametro("@p_TITULO");
        oParam[5] = oDAL.Cria_Parametro("@p_TIPO_FICHA");
        oParam[6] = oDAL.Cria_Parametro("@p_VALOR_RECEBIDO");
        oParam[7] = oDAL.Cria_Parametro("@p_BAIXADO");
        oParam[8] = oDAL.Cria_Parametro("@p_PAGTO_FEITO_EM");
        oParam[9] = oDAL.Cria_Parametro("@p_VALOR_TARIFA");
        oParam[10] = oDAL.Cria_Parametro("@p_USUARIO");

        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;

        oParam[0].Value = Tp;
        // Unlike in GravarLote, Lote is required here. Passing the number GravarLote returned
        // places the receipt in that batch.
        oParam[1].Value = Lote;
        oParam[2].Value = Lancto;
        oParam[3].Value = Recibo;
        oParam[4].Value = Titulo;
        oParam[5].Value = TipoFicha;
        // Only the received amount and the payment date are optional, and a null in either is sent
        // as DBNull.Value.
        oParam[6].Value = ValorRecebido.HasValue ? (object)ValorRecebido.Value : DBNull.Value;
        oParam[7].Value = Baixado;
        oParam[8].Value = PagtoFeitoEm.HasValue ? (object)PagtoFeitoEm.Value : DBNull.Value;
        oParam[9].Value = ValorTarifa;
        oParam[10].Value = _Usuario;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDAL.ExecuteNonQuery(ref oCmd);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            oCmd = null;
            oDAL = null;
        }
    }

    /// <summary>
    /// Processa a baixa dos recibos dos lotes informados (números separados por vírgula, ex.: "12,13").
    /// </summary>
    /// <param name="Lotes">lotes a baixar</param>
    /// <param name="TemConciliacao">licença da conciliação bancária: gera também os lançamentos da conciliação</param>
    /// <param name="PJBank">baixa vinda da consulta on-line do PJBank</param>
    public void ProcessarBaixa(string Lotes, bool TemConciliacao, bool PJBank = false)
    {
        csDALTelmerix oDAL = CriaDAL();
        DbCommand oCmd = oDAL.Cria_Comando("CNDSP_BAIXA_RECIBOS_PROCESSA");
        oCmd.CommandType = CommandType.StoredProcedure;
        // A timeout of zero removes the ADO.NET command time limit, so a long write-off over many
        // batches is not cut off by the default timeout.
        oCmd.CommandTimeout = 0;

        DbParameter[] oParam = new DbParameter[4];
        oParam[0] = oDAL.Cria_Parametro("@p_LOTES");
        oParam[1] = oDAL.Cria_Parametro("@p_CONCILIACAO");
        oParam[2] = oDAL.Cria_Parametro("@p_PJBANK");
        oParam[3] = oDAL.Cria_Parametro("@p_USUARIO");

        for (int i = 0; i < oParam.Length; i++)
            oParam[i].IsNullable = true;

        // The list is sent unchanged as one string, for example "12,13", and no parsing or
        // validation happens here.
        oParam[0].Value = Lotes;
        // Both flags are sent as booleans. PJBank defaults to false for write-offs that do not
        // come from the online PJBank query.
        oParam[1].Value = TemConciliacao;
        oParam[2].Value = PJBank;
        oParam[3].Value = _Usuario;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            oDAL.ExecuteNonQuery(ref oCmd);
        }
        catch (GoException ex) { throw new GoException(ex.Message); }
        catch (GoExceptionOperacional ex) { throw new GoExceptionOperacional(ex.Message); }
        catch (Exception ex) { throw new Exception(ex.Message); }
        finally
        {
            oCmd = null;
            oDAL = null;
        }
    }
    #endregion
}

/*
 * Lists lotes from stored procedure CNDSP_LOTES_LISTA. The three ListarLotes overloads forward to
 * Construtor, supplying false for iOcorrencias and null for recibo and numBancario when the caller
 * omits them. Construtor binds all nine filters in argument order and returns the DataTable filled
 * by ExecuteQuery.
 */
using System;
using System.Data;
using System.Data.Common;

using DALTelmerix;


public class Lotes
{
    public Lotes()
    {
    }

    /// <summary>
    /// Example: ListarLotes(1, 10, null, null, null, 2) runs Construtor(1, 10, null, null, null, 2,
    /// false, null, null).
    /// </summary>
    public DataTable ListarLotes(int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, Int32 iTipoLote)
    {
        return Construtor(iLoteInicial, iLoteFinal, dtInicial, dtFinal, iContaBancaria, iTipoLote, false,null,null);
    }

    public DataTable ListarLotes(int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, Int32 iTipoLote,bool iOcorrencias)
    {
        return Construtor(iLoteInicial, iLoteFinal, dtInicial, dtFinal, iContaBancaria, iTipoLote, iOcorrencias, null,null);
    }

    public DataTable ListarLotes(int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, Int32 iTipoLote, bool iOcorrencias, int? recibo, string numBancario)
    {
        return Construtor(iLoteInicial, iLoteFinal, dtInicial, dtFinal, iContaBancaria, iTipoLote, iOcorrencias, recibo, numBancario);
    }
    /// <summary>
    /// Função para listar os lotes conforme os filtros informados.
    /// </summary>
    public DataTable Construtor(int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, Int32 iTipoLote, bool iOcorrencias, int? recibo, string numBancario)
    {
        csDALTelmerix oDalTelmerix = new csDALTelmerix();
        DataTable oDataTable = new DataTable();
        System.Data.Common.DbCommand oCmd = oDalTelmerix.Cria_Comando("CNDSP_LOTES_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        // The array holds one parameter per Construtor argument in the same order, and every
        // parameter is marked nullable so unset filters can be sent.
        DbParameter[] oParam = new DbParameter[9];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_LoteInicial");
        oParam[1] = oDalTelmerix.Cria_Parametro("@p_LoteFinal");
        oParam[2] = oDalTelmerix.Cria_Parametro("@p_DataInicial");
        oParam[3] = oDalTelmerix.Cria_Parametro("@p_DataFinal");
        oParam[4] = oDalTelmerix.Cria_Parametro("@p_ContaBancaria");
        oParam[5] = oDalTelmerix.Cria_Parametro("@p_TipoLote");
        oParam[6] = oDalTelmerix.Cria_Parametro("@p_Ocorrencias");
        oParam[7] = oDalTelmerix.Cria_Parametro("@p_NroRecibo");
        oParam[8] = oDalTelmerix.Cria_Parametro("@p_NroBancario");

        for (int x = 0; x < oParam.Length; x++)
            oParam[x].IsNullable = true;

        oParam[0].Value = iLoteInicial;
        oParam[1].Value = iLoteFinal;
        oParam[2].Value = dtInicial;
        oParam[3].Value = dtFinal;
        oParam[4].Value = iContaBancaria;
        // iTipoLote is a non-nullable Int32 and iOcorrencias a bool, so these two parameters
        // always carry a value, unlike the other seven.
        oParam[5].Value = iTipoLote;
        oParam[6].Value = iOcorrencias;
        oParam[7].Value = recibo;
        oParam[8].Value = numBancario;

        oCmd.Parameters.AddRange(oParam);

        // GoException and GoExceptionOperacional are rethrown as new instances with the same
        // message, and any other exception becomes a plain Exception holding only its message.
        try
        { 
            oDalTelmerix.ExecuteQuery(ref oCmd, ref oDataTable);
            return oDataTable;
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new Exception(e.Message); }
        finally { }
    }
}

/*
 * Lists and maintains the rules that map bank statement entries for reconciliation. Listar sends
 * nullable filters together with the current system code to a list procedure and returns the
 * resulting table. Operacao sends a 25-parameter command, including one output parameter, to an
 * operation procedure. Before running it, Operacao attaches a log descriptor whose transaction
 * name depends on the system code. Both methods create the data-access helper without passing a
 * connection string.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using SyvaVia;

/// <summary>
/// Gestor
/// - Descrição: Parametrização de Lançamentos Conciliação
/// </summary>

[Serializable()]
public class ParametrizacaoLanctos_Conciliacao : Processo
{
    #region CONSTRUTORES

    /// <summary>
    /// Construtor
    /// </summary>
    public ParametrizacaoLanctos_Conciliacao()
    { }
    #endregion

    /// <summary>
    /// Lista
    /// </summary>
    /// 
    public DataTable Listar(char Operacao, decimal? numInicial,
                            decimal? numFinal,
                            int? codBanco,
                            int? tipo,
                            int? categoria,
                            String historico,
                            int? nrolancto,
                            String documento,
                            int? codPagtoRegular,
                            int? condominio)
    {
        // Unlike the other classes here, no connection string is passed to the helper.
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
        DataTable objDT = new DataTable();

        DbCommand oComm = objDAL.Cria_Comando("GLBSP_PARAM_LANCTOS_CONCILIACAO_LISTA");
        oComm.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParameter = new DbParameter[12];
        objParameter[0] = objDAL.Cria_Parametro("@p_Operacao");
        objParameter[1] = objDAL.Cria_Parametro("@p_NumInicial");
        objParameter[2] = objDAL.Cria_Parametro("@p_NumFinal");
        objParameter[3] = objDAL.Cria_Parametro("@p_CodBanco");
        objParameter[4] = objDAL.Cria_Parametro("@p_Tipo");
        objParameter[5] = objDAL.Cria_Parametro("@p_Categoria");
        objParameter[6] = objDAL.Cria_Parametro("@p_Historico");
        objParameter[7] = objDAL.Cria_Parametro("@p_Sistema");
        objParameter[8] = objDAL.Cria_Parametro("@p_NroLancto");
        objParameter[9] = objDAL.Cria_Parametro("@p_Documento");
        objParameter[10] = objDAL.Cria_Parametro("@p_CodPagtoRegular");
        objParameter[11] = objDAL.Cria_Parametro("@p_Condominio");

        // All parameters are marked nullable, and the nullable arguments below are assigned
        // directly, without converting null to DBNull.
        for (int i = 0; i < objParameter.Length; i++)
            objParameter[i].IsNullable = true;

        // The operation character is passed through unchanged; its meaning is defined by the
        // procedure.
        objParameter[0].Value = Operacao;
        objParameter[1].Value = numInicial;
        objParameter[2].Value = numFinal;
        objParameter[3].Value = codBanco;
        objParameter[4].Value = tipo;
        objParameter[5].Value = categoria;
        objParameter[6].Value = historico;
        // The system code is not an argument; it is read from BaseUtility on each call and sits at
        // index 7, between the history filter and the entry number.
        objParameter[7].Value = BaseUtility.GetCodigoSistema();
        objParameter[8].Value = nrolancto;
        objParameter[9].Value = documento;
        objParameter[10].Value = codPagtoRegular;
        objParameter[11].Value = condominio;

        oComm.Parameters.AddRange(objParameter);

        try
        {
            // The filled table is returned before the finally block runs, so clearing the local
            // variable there does not affect the caller.
            objDAL.ExecuteQuery(ref oComm, ref objDT);
            return objDT;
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
            objDT = null;
            objDAL = null;
        }
    }

    /// <summary>
    /// Sends one create, change or delete request for a reconciliation rule; TipoOperacao chooses
    /// the mode and is also recorded in the log.
    /// </summary>
    public void Operacao(char TipoOperacao,
                         int codBanco,
                         decimal? numeroParam,
                         int? tipo,
                         int? categoria,
                         String codClassif,
                         String documento,
                         String historico,
                         int? codigoPlano,
                         int? contaContabil,
                         int conciliarAdm,
                         int incideTaxaAdm,
                         bool historicoExtrato,
                         int? codHistoricoPadrao,
                         int? numeroLanctoContas,
                         int? codPagtoRegular,
                         int? contaContabil_recbto,
                         bool? consol_tarifa_pool,
                         bool? consol_tarifa_vinc,
                         bool? gerar_tarifa_vinc,
                         int? codigoPlanoPagto,
                         int? contaContabilPagto,
                         int? incideTaxaAdmPagto,
                         int? codHistoricoPagto)
    {
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix();
        DbCommand oComm = objDAL.Cria_Comando("GLBSP_PARAM_LANCTOS_CONCILIACAO_OPERACAO");
        oComm.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParameter = new DbParameter[25];
        objParameter[0] = objDAL.Cria_Parametro("@p_Operacao");
        objParameter[1] = objDAL.Cria_Parametro("@p_Banco");
        objParameter[2] = objDAL.Cria_Parametro("@p_Numero");
        objParameter[3] = objDAL.Cria_Parametro("@p_Tipo");
        objParameter[4] = objDAL.Cria_Parametro("@p_Categoria");
        objParameter[5] = objDAL.Cria_Parametro("@p_CodHistorico");
        objParameter[6] = objDAL.Cria_Parametro("@p_Docto");
        objParameter[7] = objDAL.Cria_Parametro("@p_Historico");
        objParameter[8] = objDAL.Cria_Parametro("@p_CodPlano");
        objParameter[9] = objDAL.Cria_Parametro("@p_ContaContabil");
        objParameter[10] = objDAL.Cria_Parametro("@p_ConciliarAdm");
        objParameter[11] = objDAL.Cria_Parametro("@p_IncideTaxaAdm");
        objParameter[12] = objDAL.Cria_Parametro("@p_HistoricoExtrato");
        objParameter[13] = objDAL.Cria_Parametro("@p_LanctoPagar");
        objParameter[14] = objDAL.Cria_Parametro("@p_CodHistoricoPadrao");
        objParameter[15] = objDAL.Cria_Parametro("@p_CodPagtoRegular");
        objParameter[16] = objDAL.Cria_Parametro("@p_Novo_Numero");
        objParameter[17] = objDAL.Cria_Parametro("@p_ContaContabil_Recbto");
        objParameter[18] = objDAL.Cria_Parametro("@p_Consol_Tarifa_Pool");
        objParameter[19] = objDAL.Cria_Parametro("@p_Consol_Tarifa_Vinc");
        objParameter[20] = objDAL.Cria_Parametro("@p_Gerar_Tarifa_Vinc");
        objParameter[21] = objDAL.Cria_Parametro("@p_CodPlanoPagto");
        objParameter[22] = objDAL.Cria_Parametro("@p_ContaContabilPagto");
        objParameter[23] = objDAL.Cria_Parametro("@p_CodHistoricoPagto");
        objParameter[24] = objDAL.Cria_Parametro("@p_IncideTaxaAdmPagto");
        
        for (int i = 0; i < objParameter.Length; i++)
            objParameter[i].IsNullable = true;

        objParameter[0].Value = TipoOperacao;
        objParameter[1].Value = codBanco;
        objParameter[2].Value = numeroParam;
        objParameter[3].Value = tipo;
        objParameter[4].Value = categoria;
        // Mapping is by array index, not by argument name: codClassif goes to @p_CodHistorico and
        // numeroLanctoContas to @p_LanctoPagar.
        objParameter[5].Value = codClassif;
        objParameter[6].Value = documento;
        objParameter[7].Value = historico;
        objParameter[8].Value = codigoPlano;
        objParameter[9].Value = contaContabil;
        objParameter[10].Value = conciliarAdm;
        objParameter[11].Value = incideTaxaAdm;
        objParameter[12].Value = historicoExtrato;
        objParameter[13].Value = numeroLanctoContas;
        objParameter[14].Value = codHistoricoPadrao;
        objParameter[15].Value = codPagtoRegular;
        // The only output parameter; it is typed Int32 and is given no input value.
        objParameter[16].Direction = ParameterDirection.Output;
        objParameter[16].DbType = DbType.Int32;
        objParameter[17].Value = contaContabil_recbto;
        objParameter[18].Value = consol_tarifa_pool;
        objParameter[19].Value = consol_tarifa_vinc;
        objParameter[20].Value = gerar_tarifa_vinc;
        objParameter[21].Value = codigoPlanoPagto;
        objParameter[22].Value = contaContabilPagto;
        // Indexes 23 and 24 receive codHistoricoPagto and incideTaxaAdmPagto, the reverse of their
        // order in the signature.
        objParameter[23].Value = codHistoricoPagto;
        objParameter[24].Value = incideTaxaAdmPagto;

        oComm.Parameters.AddRange(objParameter);

        try
        {
            // One log descriptor; its transaction name gets a prefix chosen from the system code.
            DALTelmerix.ParamLog[] objLog = new DALTelmerix.ParamLog[1];
            string dsLogTran = string.Empty;
            //dsLogTran ajustado no programa

            if (BaseUtility.GetCodigoSistema() == 85)
            {//Condominio
                dsLogTran = "CND@ParametrizacaoLanctos_Conciliacao";
            }
            else if (BaseUtility.GetCodigoSistema() == 90)
            {//Imobiliario
                dsLogTran = "IMV@ParametrizacaoLanctos_Conciliacao";
            }
            else
            {
                // Any code other than 85 or 90 falls here; for example, 12 gives
                // GER@ParametrizacaoLanctos_Conciliacao.
                dsLogTran = "GER@ParametrizacaoLanctos_Conciliacao";
            }

            // The log gets the same operation character as the procedure; every other argument is
            // a fixed literal.
            objLog[0] = new DALTelmerix.ParamLog("cbchave", "id = {0}", "*", dsLogTran, TipoOperacao, "2", "16", 0, "", "", "");
            // Must be assigned before ExecuteNonQuery so that the helper has the log descriptor
            // during the call.
            objDAL.ParamLog = objLog;

            objDAL.ExecuteNonQuery(ref oComm);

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
            objDAL = null;
            // The command is disposed whether the call succeeded or failed.
            oComm.Dispose();
            objParameter = null;
        }
    }
}

/*
 * Reads and maintains plan parameter records through three stored procedures, one for each of two
 * reads and one shared write. Inserir, Alterar and Excluir all forward to Operacao with an
 * operation code of 'I', 'U' or 'D'. Excluir supplies only the plan code and nulls for every other
 * field. Operacao copies its positional arguments into 27 named parameters by array index. It
 * attaches an audit log descriptor to the connection and then runs the procedure without a result
 * set. Errors are rethrown as new exceptions of the same three kinds carrying only the message.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using System.Collections.Generic;

public class Parametros_Plano
{
    public Parametros_Plano()
    {

    }
    /// <summary>
    /// Cod_Plano is nullable, so a missing plan code reaches the procedure as a null parameter
    /// value.
    /// </summary>
    public DataTable ListarParamatrosPlanos(int? Cod_Plano)
    {
        DataTable dtbRetorno = new DataTable();
        csDALTelmerix AConexao = new csDALTelmerix();
        DbCommand AQuery = AConexao.Cria_Comando("CNDSP_PARAMETROS_PLANO_SEL");
        AQuery.CommandType = CommandType.StoredProcedure;
        DbParameter[] AParam = new DbParameter[] {
            AConexao.Cria_Parametro("@p_COD_PLANO")
          };

        AParam[0].IsNullable = true;
        // A null int? boxes to a null reference, so no number is sent when Cod_Plano has no value.
        AParam[0].Value = Cod_Plano;

        AQuery.Parameters.AddRange(AParam);

        try
        {
            AConexao.ExecuteQuery(ref AQuery, ref dtbRetorno);
            return dtbRetorno;
        }
        catch (GoException telmerixException)
        {
            throw new GoException(telmerixException.Message);
        }
        catch (GoExceptionOperacional telmerixException)
        {
            throw new GoExceptionOperacional(telmerixException.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// Takes a non-nullable code, so a value is always supplied even though the parameter is marked
    /// nullable.
    /// </summary>
    public DataTable ListarParamatrosPlanosCad(int Cod_Plano)
    {
        DataTable dtbRetorno = new DataTable();
        csDALTelmerix AConexao = new csDALTelmerix();
        DbCommand AQuery = AConexao.Cria_Comando("CNDSP_PARAMETROS_PLANO_CAD_LISTA");
        AQuery.CommandType = CommandType.StoredProcedure;
        DbParameter[] AParam = new DbParameter[] {
            AConexao.Cria_Parametro("@p_COD_PLANO")
          };

        AParam[0].IsNullable = true;
        AParam[0].Value = Cod_Plano;

        AQuery.Parameters.AddRange(AParam);

        try
        {
            AConexao.ExecuteQuery(ref AQuery, ref dtbRetorno);
            return dtbRetorno;
        }
        catch (GoException telmerixException)
        {
            throw new GoException(telmerixException.Message);
        }
        catch (GoExceptionOperacional telmerixException)
        {
            throw new GoExceptionOperacional(telmerixException.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// Arguments are forwarded strictly by position, so their order must match Operacao's
    /// signature. Two int? or string arguments swapped here would still compile and be written to
    /// the wrong columns.
    /// </summary>
    public void Inserir(int Codigo_Plano, string Nome_Plano, int? Conta_Devedores, int? Conta_Multa, int? Conta_Antecipad, int? Conta_Desconto, int? Cta_Dev_Pc, int? Cta_Mta_Pc, int? Conta_Cm, int? Conta_Juros, string Desc_Devedores, string Desc_Multa, string Desc_Antecipad, string Desc_Conta, string Desc_Dev_Pc, string Desc_Mta_Pc, string Desc_Cm, string Desc_Juros, int? Conta_Acordo, int? Cta_Acordo_Quit, int? SrvProc_Cta, string SrvProc_Hist, int? conta_enc, int? conta_ren, string desc_enc, string desc_ren)
    {
        this.Operacao('I',
        Codigo_Plano,
        Nome_Plano,
        Conta_Devedores,
        Conta_Multa,
        Conta_Antecipad,
        Conta_Desconto,
        Cta_Dev_Pc,
        Cta_Mta_Pc,
        Conta_Cm,
        Conta_Juros,
        Desc_Devedores,
        Desc_Multa,
        Desc_Antecipad,
        Desc_Conta,
        Desc_Dev_Pc,
        Desc_Mta_Pc,
        Desc_Cm,
        Desc_Juros,
        Conta_Acordo,
         Cta_Acordo_Quit,
         SrvProc_Cta,
         SrvProc_Hist,
         conta_enc,
         conta_ren,
         desc_enc,
         desc_ren);
    }
    public void Alterar(int Codigo_Plano, string Nome_Plano, int? Conta_Devedores, int? Conta_Multa, int? Conta_Antecipad, int? Conta_Desconto, int? Cta_Dev_Pc, int? Cta_Mta_Pc, int? Conta_Cm, int? Conta_Juros, string Desc_Devedores, string Desc_Multa, string Desc_Antecipad, string Desc_Conta, string Desc_Dev_Pc, string Desc_Mta_Pc, string Desc_Cm, string Desc_Juros, int? Conta_Acordo, int? Cta_Acordo_Quit, int? SrvProc_Cta, string SrvProc_Hist, int? conta_enc, int? conta_ren, string desc_enc, string desc_ren)
    {
        this.Operacao('U',
        Codigo_Plano,
        Nome_Plano,
        Conta_Devedores,
        Conta_Multa,
        Conta_Antecipad,
        Conta_Desconto,
        Cta_Dev_Pc,
        Cta_Mta_Pc,
        Conta_Cm,
        Conta_Juros,
        Desc_Devedores,
        Desc_Multa,
        Desc_Antecipad,
        Desc_Conta,
        Desc_Dev_Pc,
        Desc_Mta_Pc,
        Desc_Cm,
        Desc_Juros,
        Conta_Acordo,
         Cta_Acordo_Quit,
         SrvProc_Cta,
         SrvProc_Hist,
         conta_enc,
         conta_ren,
         desc_enc,
         desc_ren);
    }

    /// <summary>
    /// The 25 nulls after Codigo_Plano fill every remaining Operacao argument, so adding a field to
    /// Operacao means adding another null here. Because SrvProc_Hist is null rather than empty, it
    /// is assigned as a null value.
    /// </summary>
    public void Excluir(int Codigo_Plano)
    {
        this.Operacao('D', Codigo_Plano, null
        , null, null, null, null, null, null, null, null, null, null
        , null, null, null, null, null, null, null, null, null, null, null, null, null, null);

    }
    public void Operacao(char Tp, int Codigo_Plano, string Nome_Plano, int? Conta_Devedores, int? Conta_Multa,
            int? Conta_Antecipad, int? Conta_Desconto, int? Cta_Dev_Pc, int? Cta_Mta_Pc, int? Conta_Cm, int? Conta_Juros, string Desc_Devedores,
            string Desc_Multa, string Desc_Antecipad, string Desc_Conta, string Desc_Dev_Pc, string Desc_Mta_Pc, string Desc_Cm, string Desc_Juros, int? Conta_Acordo,
            int? Cta_Acordo_Quit, int? SrvProc_Cta, string SrvProc_Hist, int? conta_enc, int? conta_ren, string desc_enc, string desc_ren)
    {
        csDALTelmerix AConexao = new csDALTelmerix();
        DbCommand AQuery = AConexao.Cria_Comando("CNDSP_PARAMETROS_PLANO_OPERACAO");
        AQuery.CommandType = CommandType.StoredProcedure;
        // The order of this array is what the index assignments below rely on. Inserting a
        // parameter in the middle shifts every following index, for example Desc_Devedores would
        // no longer be at 11.
        DbParameter[] AParam = new DbParameter[] {
        AConexao.Cria_Parametro("@p_TP"),
        AConexao.Cria_Parametro("@P_CODIGO_PLANO"),
        AConexao.Cria_Parametro("@P_NOME_PLANO"),
        AConexao.Cria_Parametro("@P_CONTA_DEVEDORES"),
        AConexao.Cria_Parametro("@P_CONTA_MULTA"),
        AConexao.Cria_Parametro("@P_CONTA_ANTECIPAD"),
        AConexao.Cria_Parametro("@P_CONTA_DESCONTO"),
        AConexao.Cria_Parametro("@P_CTA_DEV_PC"),
        AConexao.Cria_Parametro("@P_CTA_MTA_PC"),
        AConexao.Cria_Parametro("@P_CONTA_CM"),
        AConexao.Cria_Parametro("@P_CONTA_JUROS"),
        AConexao.Cria_Parametro("@P_DESC_DEVEDORES"),
        AConexao.Cria_Parametro("@P_DESC_MULTA"),
        AConexao.Cria_Parametro("@P_DESC_ANTECIPAD"),
        AConexao.Cria_Parametro("@P_DESC_CONTA"),
        AConexao.Cria_Parametro("@P_DESC_DEV_PC"),
        AConexao.Cria_Parametro("@P_DESC_MTA_PC"),
        AConexao.Cria_Parametro("@P_DESC_CM"),
        AConexao.Cria_Parametro("@P_DESC_JUROS"),
        AConexao.Cria_Parametro("@P_CONTA_ACORDO"),
        AConexao.Cria_Parametro("@P_CTA_ACORDO_QUIT"),
        AConexao.Cria_Parametro("@P_SRVPROC_CTA"),
        AConexao.Cria_Parametro("@P_SRVPROC_HIST"),
        AConexao.Cria_Parametro("@p_Conta_Encargos"),
        AConexao.Cria_Parametro("@p_Conta_Rendimentos"),
        AConexao.Cria_Parametro("@p_Desc_Encargos"),
        AConexao.Cria_Parametro("@p_Desc_Rendimentos")
          };
        // Carries the operation code 'I', 'U' or 'D' chosen by the calling wrapper.
        AParam[0].Value = Tp;
        AParam[1].Value = Codigo_Plano;
        AParam[2].Value = Nome_Plano;
        AParam[3].Value = Conta_Devedores;
        AParam[4].Value = Conta_Multa;
        AParam[5].Value = Conta_Antecipad;
        AParam[6].Value = Conta_Desconto;
        AParam[7].Value = Cta_Dev_Pc;
        AParam[8].Value = Cta_Mta_Pc;
        AParam[9].Value = Conta_Cm;
        AParam[10].Value = Conta_Juros;
        AParam[11].Value = Desc_Devedores;
        AParam[12].Value = Desc_Multa;
        AParam[13].Value = Desc_Antecipad;
        AParam[14].Value = Desc_Conta;
        AParam[15].Value = Desc_Dev_Pc;
        AParam[16].Value = Desc_Mta_Pc;
        AParam[17].Value = Desc_Cm;
        AParam[18].Value = Desc_Juros;
        AParam[19].Value = Conta_Acordo;
        AParam[20].Value = Cta_Acordo_Quit;
        AParam[21].Value = SrvProc_Cta;
        // An empty string leaves this parameter with whatever value Cria_Parametro gave it, while
        // null is assigned as null. So "" and null are sent differently, and this is the only
        // string field with such a check.
        if (SrvProc_Hist!="")
        {
            AParam[22].Value = SrvProc_Hist;
        }

        AParam[23].Value = conta_enc;
        AParam[24].Value = conta_ren;
        AParam[25].Value = desc_enc;
        AParam[26].Value = desc_ren;

        AQuery.Parameters.AddRange(AParam);

        try
        {
            // Set on the connection just before execution so that ExecuteNonQuery sees it. It
            // receives Tp, so the logged entry carries the same operation code as the procedure
            // call.
            AConexao.ParamLog = new ParamLog[] { new ParamLog("CNDPRPLA", "CODIGO_PLANO = {0}", "*", "CND@ParametrosPlano", Tp, "1", "1") };
            AConexao.ExecuteNonQuery(ref AQuery);

            return;
        }
        catch (GoException telmerixException)
        {
            throw new GoException(telmerixException.Message);
        }
        catch (GoExceptionOperacional telmerixException)
        {
            throw new GoExceptionOperacional(telmerixException.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // These assignments only release the local references after success or failure.
            AParam = null;
            AConexao = null;
            AQuery = null;
        }
    }
}

/*
 * Reads accounting chart-of-accounts data from the actplano table and its listing procedure, with
 * each method creating its own csDALTelmerix, building a command, filling a new DataTable through
 * ExecuteQuery and returning it. The listing method passes three nullable filters to a stored
 * procedure. The two lookups run parameterised SELECTs keyed by codigo_reduzido and differ only in
 * the columns they return. Errors reach the caller as the same three exception types, each rebuilt
 * from the caught message.
 */
using System;
using System.Collections.Generic;
using DALTelmerix;
using System.Data;
using System.Data.Common;

/// <summary>
/// Descrição resumida de PlanoDeContas_Contab
/// </summary>
public class PlanoDeContas_Contab
{
    public PlanoDeContas_Contab()
    {
    }

    /// <summary>
    /// Sends plan code, nature and account name to CNDSP_PLANO_DE_CONTAS_CONTAB_LISTA exactly as
    /// given. A null Cod_Plano boxes to a null reference, and null strings are assigned as null
    /// too.
    /// </summary>
    public DataTable ListarPlanoDeContas_Contab(int? Cod_Plano, string Natureza, string Nome)
    {
        DataTable dt = new DataTable();

        csDALTelmerix DALTelmerix = new csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_PLANO_DE_CONTAS_CONTAB_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[3];
        prms[0] = DALTelmerix.Cria_Parametro("@p_Codigo");
        prms[1] = DALTelmerix.Cria_Parametro("@p_Natureza");
        prms[2] = DALTelmerix.Cria_Parametro("@p_NomeConta");
        prms[0].IsNullable = true;
        prms[1].IsNullable = true;
        prms[2].IsNullable = true;

        prms[0].Value = Cod_Plano;
        prms[1].Value = Natureza;
        prms[2].Value = Nome;

        cmd.Parameters.AddRange(prms);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
    }

    /// <summary>
    /// Fetches conta, nome and conta_display for one codigo_reduzido; a code that is not in
    /// actplano matches no rows.
    /// </summary>
    public DataTable ListarPlanoDeContas_Contab(int codReduzido)
    {
        csDALTelmerix DALTelmerix = new csDALTelmerix();

        DataTable dt = new DataTable();

        string strSql = "Select conta, nome, conta_display From actplano Where codigo_reduzido = @p_CODIGO_REDUZIDO";

        DbCommand cmd = DALTelmerix.Cria_Comando(strSql);
        cmd.CommandType = CommandType.Text;
        DbParameter prm = DALTelmerix.Cria_Parametro("@p_CODIGO_REDUZIDO");
        prm.Value = codReduzido;
        cmd.Parameters.Add(prm);
        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
        finally
        {
            // The finally block runs after the return value has been taken or a new exception
            // thrown, so it executes on every path out of the try.
            DALTelmerix = null;
            cmd = null;
            dt.Dispose();
        }
    }

    /// <summary>
    /// Uses the same lookup as ListarPlanoDeContas_Contab(int) but selects plano, codigo_reduzido
    /// and movimentacao, which are the columns needed to check a code.
    /// </summary>
    public DataTable ListarPlanoDeContas_ContabValidacao(int codReduzido)
    {
        csDALTelmerix DALTelmerix = new csDALTelmerix();

        DataTable dt = new DataTable();

        string strSql = "Select plano, codigo_reduzido, movimentacao From actplano Where codigo_reduzido = @p_CODIGO_REDUZIDO";

        DbCommand cmd = DALTelmerix.Cria_Comando(strSql);
        cmd.CommandType = CommandType.Text;
        DbParameter prm = DALTelmerix.Cria_Parametro("@p_CODIGO_REDUZIDO");
        prm.Value = codReduzido;
        cmd.Parameters.Add(prm);
        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException ex1)
        {
            throw new GoException(ex1.Message);
        }
        catch (GoExceptionOperacional ex2)
        {
            throw new GoExceptionOperacional(ex2.Message);
        }
        catch (Exception ex3)
        {
            throw new Exception(ex3.Message);
        }
        finally
        {
            DALTelmerix = null;
            cmd = null;
            dt.Dispose();
        }
    }


}

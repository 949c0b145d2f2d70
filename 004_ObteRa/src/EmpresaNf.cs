/*
 * Lists note-issuing companies through the NFSSP_EMPRESAS_LISTA procedure, passing four optional
 * filters and returning the filled DataTable. Errors are rethrown as a new exception of the same
 * type that carries only the message.
 */
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Empresas emissoras de notas fiscais (sistema Notas Fiscais): lista para as consultas.
/// </summary>
public class EmpresaNf
{
    public EmpresaNf()
    {
    }

    /// <summary>Código, CNPJ e integra_gerencial nulos e nome vazio deixam o filtro aberto.</summary>
    public DataTable ListaEmpresas(int? codigo, string nome, decimal? cnpj, bool? integra_gerencial)
    {
        DataTable dt = new DataTable();
        csDALTelmerix objBanco = new csDALTelmerix();
        DbCommand cmd = objBanco.Cria_Comando("NFSSP_EMPRESAS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prms = new DbParameter[4];
        prms[0] = objBanco.Cria_Parametro("@p_CODIGO");
        prms[1] = objBanco.Cria_Parametro("@p_NOME");
        prms[2] = objBanco.Cria_Parametro("@p_CNPJ");
        prms[3] = objBanco.Cria_Parametro("@p_INTEGRA_GERENCIAL");
        for (int i = 0; i < prms.Length; i++)
            prms[i].IsNullable = true;

        // A null int? boxes to a plain null rather than DBNull.Value, so unset filters reach the
        // provider as null values.
        prms[0].Value = codigo;
        // An empty name leaves Value unset, so an empty string and null are treated the same way.
        if (!string.IsNullOrEmpty(nome)) { prms[1].Value = nome; }
        prms[2].Value = cnpj;
        prms[3].Value = integra_gerencial;

        cmd.Parameters.AddRange(prms);

        try
        {
            // ExecuteQuery fills dt through the ref argument, and the table is returned only when
            // the call succeeds.
            objBanco.ExecuteQuery(ref cmd, ref dt);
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
}

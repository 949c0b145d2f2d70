/*
 * Lists accounting companies by running the stored procedure CNDSP_EMPRESAS_CONTABILIDADE_LISTA
 * with code, name, CNPJ and user-name filters, and returns the DataTable it fills. The user-name
 * filter is sent only when BaseUtility.GetUsuarioAdministrador says the current Membership user is
 * not an administrator. The parameterless overload calls the filtered one with no code, name or
 * CNPJ. Each catch rethrows a new exception of the same type that carries only the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Web.Security;

using SyvaVia;
using BancosTelmerix;
using DALTelmerix;
/// <summary>
/// Descri칞칚o resumida de Empresa_Contabilidade
/// </summary>
public class Empresa_Contabilidade
{

    public Empresa_Contabilidade()
    { 
    }

    /// <summary>
    /// Retorna o Datatable com os dados da empresa
    /// </summary>
    /// <param name="codigo">C칩digo da Empresa</param>
    /// <param name="nome">Nome da Empresa</param>
    /// <param name="cnpj">CNPJ da Empresa</param>
    /// <returns>Datatable</returns>

    public DataTable ListaEmpresas(int? codigo, string nome, decimal? cnpj)
    {
        csDALTelmerix csDALTelmerix = new csDALTelmerix();

        DataTable tabela = new DataTable();
        string Username = string.Empty;
        // Needs an authenticated user: with none, Membership.GetUser returns null and reading
        // UserName on the next line throws.
        MembershipUser Usuario = Membership.GetUser();

        if (BaseUtility.GetUsuarioAdministrador(Usuario.UserName) == false)
        {
            Username = Usuario.UserName;
        }

        DbCommand Cmd = csDALTelmerix.Cria_Comando("CNDSP_EMPRESAS_CONTABILIDADE_LISTA");
        Cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[4];
        param[0] = csDALTelmerix.Cria_Parametro("@p_CODIGO");
        param[1] = csDALTelmerix.Cria_Parametro("@p_NOME");
        param[2] = csDALTelmerix.Cria_Parametro("@p_CNPJ");
        param[3] = csDALTelmerix.Cria_Parametro("@p_USERNAME");

        param[0].Value = codigo;
        // A null name also passes this test and is assigned as null. An empty name leaves the
        // parameter with no value set.
        if (nome != string.Empty)
            param[1].Value = nome;
        param[2].Value = cnpj;
        // Username stays empty only for an administrator, who gets the unfiltered list.
        if (Username != string.Empty)
            param[3].Value = Username;

        Cmd.Parameters.AddRange(param);

        try
        {
            csDALTelmerix.ExecuteQuery(ref Cmd, ref tabela);
            return tabela;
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
            // Clearing the locals in finally does not affect the caller, because the returned
            // table reference was already taken by the return statement.
            Cmd = null;
            csDALTelmerix = null;
            tabela = null;
        }
    }
    /// <summary>
    /// Sobrecarga do metodo, passa os env DBNull para as variaveis
    /// </summary>
    /// <returns>Datatable</returns>
    public DataTable ListaEmpresas()
    {
        try
        {
            // With code, name and CNPJ all left open, only the user-name filter for
            // non-administrators can narrow the list.
            return ListaEmpresas(null, "", null);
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

    
}

/*
 * Lists managerial-module companies, their head office and branches, and the data for payment
 * slips, each through its own stored procedure on the DAL. The two fields hold a connection string
 * and a user name, taken either from BaseUtility and the current Membership user or given by the
 * caller. When a connection string is held, ListaEmpresas and VerificaGerencial run against it;
 * otherwise they use their default constructors. Filiais_Empresa_Lista and
 * FichaPagto_ProcessaQueryGer always build a default DAL, whatever connection string is held.
 * Non-administrators are filtered to their own user name, and in ListaEmpresas this happens only
 * when feature 88 is licensed.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Web.Security;

using DALTelmerix;
using System.Data.Common;
using SyvaVia;
public class Empresa_Gerencial
{
    /// <summary>
    /// An empty value here selects the default DAL, license and administrator-check calls.
    /// </summary>
    string _StringConexao = string.Empty;
    string _UserName = string.Empty;
    /// <summary>
    /// Reads the current Membership user, so it throws when no user is authenticated.
    /// </summary>
    public Empresa_Gerencial()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
        _UserName = System.Web.Security.Membership.GetUser().UserName;

    }

    public Empresa_Gerencial(string StringConexao, string Username)
    {
        _StringConexao = StringConexao;
        _UserName = Username;
    }

    /// <summary>
    /// Reports whether feature 88 is licensed. LicencaFuncionalidades is built with the held
    /// connection string when there is one. Any failure comes back as a plain Exception that keeps
    /// only its message.
    /// </summary>
    protected bool VerificaGerencial()
    {
        LicencaFuncionalidades LF = null;
        try
        {
            if (!string.IsNullOrWhiteSpace(_StringConexao))
            {
                LF = new LicencaFuncionalidades(88, _StringConexao);
            }
            else
            {
                LF = new LicencaFuncionalidades();
            }
            return LF.Tem_Sistema(88);
        }

        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

        finally
        {
            LF = null;
        }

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
        csDALTelmerix csDALTelmerix = null;
        // A held connection string is opened with the System.Data.SqlClient provider.
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            csDALTelmerix = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        }
        else
        {
            csDALTelmerix = new csDALTelmerix();
        }

        DataTable tabela = new DataTable();
        string Username = string.Empty;

        // The administrator check uses the same source as the DAL. With a connection string it
        // passes feature 88 and that string; otherwise it uses the one-argument overload.
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            if (!BaseUtility.GetUsuarioAdministrador(_UserName, 88, _StringConexao))
            {
                Username = _UserName;
            }
        }
        else
        {
            if (!BaseUtility.GetUsuarioAdministrador(_UserName))
            {
                Username = _UserName;
            }
        }

        DbCommand Cmd = csDALTelmerix.Cria_Comando("GERSP_EMPRESAS_LISTA");
        Cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] param = new DbParameter[4];
        param[0] = csDALTelmerix.Cria_Parametro("@p_CODIGO");
        param[1] = csDALTelmerix.Cria_Parametro("@p_NOME");
        param[2] = csDALTelmerix.Cria_Parametro("@p_CNPJ");
        param[3] = csDALTelmerix.Cria_Parametro("@p_USERNAME");

        param[0].Value = codigo;
        if (nome != string.Empty)
            param[1].Value = nome;
        param[2].Value = cnpj;
        // Only non-administrators reach this branch. If feature 88 is licensed, their user name is
        // sent as a filter. If it is not, the parameter gets null and the list is not filtered by
        // user.
        if (Username != string.Empty)
        {
            bool _Verifica = VerificaGerencial();
            param[3].Value = _Verifica == false ? null : Username;


        }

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
            // Sends no code, name or CNPJ, so only the user rule limits the rows.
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
   
    /// <summary>
    /// Returns a DataSet whose first two tables are named MATRIZ and FILIAIS when the procedure
    /// returns at least two.
    /// </summary>
    public DataSet Filiais_Empresa_Lista(int empresa)
    {
        DataSet Dt = null;
        csDALTelmerix csDALTelmerix = new csDALTelmerix();
        DbCommand cmd = csDALTelmerix.Cria_Comando("GERSP_FILIAIS_EMPRESA_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] param = new DbParameter[1];
        param[0] = csDALTelmerix.Cria_Parametro("@p_Empresa");
        param[0].Value = empresa;
        cmd.Parameters.AddRange(param);
        try
        {
            Dt = new DataSet();
            csDALTelmerix.ExecuteQuery(ref cmd, ref Dt, "DataSet");

            // With fewer than two tables, the names set by ExecuteQuery are kept.
            if (Dt.Tables.Count >= 2)
            {
                Dt.Tables[0].TableName = "MATRIZ";
                Dt.Tables[1].TableName = "FILIAIS";
            }
            return Dt;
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

            if (Dt != null)
                Dt.Dispose();
        }
    }

    #region  REL_FichaPagto_Gerencial Vers칚o 5.3
   
    /// <summary>
    /// Retorna o orm
    /// </summary>
    /// <param name="ContaBancaria">Conta Bancaria</param>
    /// <returns>DataSet</returns>
    public DataSet FichaPagto_ProcessaQueryGer(int ContaBancaria)
    {
        DataSet ds = new DataSet();
        csDALTelmerix csDALTelmerix = new csDALTelmerix();
        DbCommand cmd = csDALTelmerix.Cria_Comando("GERSP_FICHAS_PAGAMENTOS");
        cmd.CommandType = CommandType.StoredProcedure;

        // All eight parameters are nullable. Only the bank account and the two user-name
        // parameters get values here; the other five are sent without one.
        DbParameter[] param = new DbParameter[8];

        param[0] = csDALTelmerix.Cria_Parametro("@p_DataEmissao");
        param[1] = csDALTelmerix.Cria_Parametro("@p_CopiaInicial");
        param[2] = csDALTelmerix.Cria_Parametro("@p_CopiaFinal");
        param[3] = csDALTelmerix.Cria_Parametro("@p_CodigoContaBancaria");
        param[4] = csDALTelmerix.Cria_Parametro("@p_Vias");
        param[5] = csDALTelmerix.Cria_Parametro("@p_Lancamentos");
        param[6] = csDALTelmerix.Cria_Parametro("@p_UserName");
        param[7] = csDALTelmerix.Cria_Parametro("@p_UserName_Complementos");

        for (int i = 0; i < param.Length; i++)
        {
            param[i].IsNullable = true;
        }

        param[3].Value = ContaBancaria;
        // With no user name held, the current Membership user is read and stored in the field, so
        // later calls on this instance reuse it.
        if (string.IsNullOrWhiteSpace(_UserName))
        {
            _UserName = Membership.GetUser().UserName;
        }

        // This check always uses the default source, even when a connection string is held.
        // Administrators leave @p_UserName empty, while @p_UserName_Complementos always receives
        // the user name.
        if (!BaseUtility.GetUsuarioAdministrador(_UserName, 88))
        {
            param[6].Value = _UserName;
        }
        param[7].Value = _UserName;

        cmd.Parameters.AddRange(param);
        try
        {
            csDALTelmerix.ExecuteQuery(ref cmd, ref ds, "table");
            return ds;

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
            // Runs after the return value is taken and disposes both the DataSet and the command.
            param = null;
            csDALTelmerix = null;
            if (ds != null)
                ds.Dispose();

            if (cmd != null)
                cmd.Dispose();
        }
    }

    #endregion
}

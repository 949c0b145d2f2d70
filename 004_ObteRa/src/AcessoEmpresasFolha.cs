/*
 * Runs a set of stored procedures about users and companies. Each method builds a command through
 * csDALTelmerix, binds its parameters, runs ExecuteQuery into a DataTable, ArrayList or string,
 * and returns that result. The list overloads all end in ListaEmpresa. ListaEmpresa and
 * ListaEmpresaGrupo fall back to the logged-in Membership user when no user name is given, and
 * send a null user name for members of the Administrador role. The other methods pass on the user
 * name they receive and leave the parameter without a value when it is empty. No state is kept
 * between calls, because every call creates its own data-access object and command.
 */
using System;
using System.Data;
using DALTelmerix;
using System.Collections;
using System.Web.Security;
using System.Collections.Generic;

public class AcessoEmpresasFolha
{
    #region Listas

    /// <summary>
    /// Asks for the logged-in Membership user with Ativa code 2, where the parameterless
    /// ListaEmpresas uses 0, and with an empty name filter.
    /// </summary>
    public DataTable ListaEmpresasDesligadas()
    {
        return ListaEmpresa(Membership.GetUser().UserName, 2, "");
    }

    /// <summary>
    /// Same query for the logged-in user, with Ativa code 0 and an empty name filter.
    /// </summary>
    public DataTable ListaEmpresas()
    {
        return ListaEmpresa(Membership.GetUser().UserName, 0, "");
    }

    public DataTable ListaEmpresas(string usuario)
    {
        return ListaEmpresa(usuario, 0, "");
    }

    /// <summary>
    /// Maps the optional flag to the integer code. true becomes 1, while false and null both become
    /// 0, so Ativa = null sends the same code as Ativa = false.
    /// </summary>
    public DataTable ListaEmpresas(string usuario, bool? Ativa, string Nome)
    {
        int iNum = 0;
        if (Ativa != null)
        {
            iNum = Convert.ToInt16(Ativa);
        }

        return ListaEmpresa(usuario, iNum, Nome);
    }

    /// <summary>
    /// Every other list overload ends here. A null, empty or whitespace-only user name is replaced
    /// by the logged-in user before the role check, so that check always runs on a real name. This
    /// needs a logged-in user whenever usuario is blank.
    /// </summary>
    public DataTable ListaEmpresa(string usuario, int Ativa, string Nome)
    {
        if (usuario == null || usuario.Trim() == "")
        {
            usuario = Membership.GetUser().UserName;
        }

        // Se o usuário for administrador do sistema pode acessar todas as empresas
        if (Roles.IsUserInRole(usuario, "Administrador"))
        {
            // From here the null goes straight into @p_USERNAME, so administrators are sent with
            // no user name at all.
            usuario = null;
        }

        csDALTelmerix clsdal = new csDALTelmerix();
        System.Data.Common.DbCommand Comando = clsdal.Cria_Comando("FOLSP_EMPRESASACESSADAS_LISTA");
        Comando.CommandType = CommandType.StoredProcedure;
        DataTable dt = new DataTable();
        // The three parameters are bound by name: user name, Ativa code and name filter.
        System.Data.Common.DbParameter[] parameters = new System.Data.Common.DbParameter[3];
        parameters[0] = clsdal.Cria_Parametro("@p_USERNAME");
        parameters[0].Value = usuario;
        parameters[1] = clsdal.Cria_Parametro("@p_ATIVA");
        parameters[1].Value = Ativa;
        parameters[2] = clsdal.Cria_Parametro("@p_NOME");
        parameters[2].Value = Nome;

        Comando.Parameters.AddRange(parameters);
        try
        {
            // ExecuteQuery fills dt through the ref argument, and the command is passed by ref as
            // well.
            clsdal.ExecuteQuery(ref Comando, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            // Each caught exception is rebuilt from its message alone. The two Go exception types
            // keep their type, and anything else becomes a plain Exception.
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exo)
        {
            throw new GoExceptionOperacional(exo.Message.ToString());
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            // Clearing these locals in finally does not affect the caller, because the return
            // value was already taken from dt before finally runs.
            Comando = null;
            clsdal = null;
            dt = null;
        }
    }

    /// <summary>
    /// Retorna as empresas não acessadas pelo usuário
    /// </summary>
    public DataTable EmpresasNaoAcessada(string usuario)
    {
        csDALTelmerix clsdal = new csDALTelmerix();
        System.Data.Common.DbCommand Comando = clsdal.Cria_Comando("FOLSP_EmpresasNaoAcessadas_Lista");
        Comando.CommandType = CommandType.StoredProcedure;
        DataTable dt = new DataTable();
        System.Data.Common.DbParameter[] parameters = new System.Data.Common.DbParameter[1];
        parameters[0] = clsdal.Cria_Parametro("@p_USERNAME");
        // When usuario is empty, the parameter is added with no value assigned. A null usuario is
        // not equal to "", so it is assigned as null.
        parameters[0].IsNullable = true;
        if (usuario != "")
        {
            parameters[0].Value = usuario;
        }

        Comando.Parameters.AddRange(parameters);
        try
        {
            clsdal.ExecuteQuery(ref Comando, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exo)
        {
            throw new GoExceptionOperacional(exo.Message.ToString());
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            Comando = null;
            clsdal = null;
            dt = null;
        }
    }

    public DataTable UsuariosEmpesas(string stipo, string usuario, int Cod)
    {
        csDALTelmerix clsdal = new csDALTelmerix();
        System.Data.Common.DbCommand Comando = clsdal.Cria_Comando("FOLSP_EmpresaAcessada_Operacao");
        Comando.CommandType = CommandType.StoredProcedure;

        DataTable dt = new DataTable();

        System.Data.Common.DbParameter[] parameters = new System.Data.Common.DbParameter[3];
        parameters[0] = clsdal.Cria_Parametro("@p_TP");
        parameters[1] = clsdal.Cria_Parametro("@p_USERNAME");
        parameters[2] = clsdal.Cria_Parametro("@p_EMPRESA");

        parameters[0].Value = stipo;

        parameters[1].IsNullable = true;
        parameters[2].IsNullable = true;

        if (usuario != "")
        {
            parameters[1].Value = usuario;
        }
        if (Cod != 0)
        {
            parameters[2].Value = Cod;
        }

        Comando.Parameters.AddRange(parameters);

        try
        {
            clsdal.ExecuteQuery(ref Comando, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exo)
        {
            throw new GoExceptionOperacional(exo.Message.ToString());
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            Comando = null;
            clsdal = null;
            parameters = null;
            dt = null;
        }
    }

    /// <summary>
    /// Checks the user against the company range EmpresaIni to EmpresaFin, and reads the
    /// procedure's result through the string overload of ExecuteQuery.
    /// </summary>
    public bool GetUsuarioProcessaEmpresas(string Usuario, int EmpresaIni, int EmpresaFin)
    {
        csDALTelmerix clsdal = new csDALTelmerix();
        System.Data.Common.DbCommand Comando = clsdal.Cria_Comando("FOLSP_EMPRESASACESSADAS_BOOL");
        Comando.CommandType = CommandType.StoredProcedure;

        System.Data.Common.DbParameter[] parameters = new System.Data.Common.DbParameter[3];
        parameters[0] = clsdal.Cria_Parametro("@p_USERNAME");
        parameters[0].IsNullable = true;
        if (Usuario != "")
        {
            parameters[0].Value = Usuario;
        }

        parameters[1] = clsdal.Cria_Parametro("@p_EMPR_INI");
        parameters[1].Value = EmpresaIni;

        parameters[2] = clsdal.Cria_Parametro("@p_EMPR_FIN");
        parameters[2].Value = EmpresaFin;

        Comando.Parameters.AddRange(parameters);

        try
        {
            string bEmpresas = "0";
            clsdal.ExecuteQuery(ref Comando, ref bEmpresas);
            // Only the exact string "1" yields true. "0", any other text, or a call that leaves
            // the initial "0" untouched all yield false.
            return bEmpresas == "1" ? true : false;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exo)
        {
            throw new GoExceptionOperacional(exo.Message.ToString());
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            Comando = null;
            clsdal = null;
        }
    }

    /// <summary>
    /// Handles the user name the same way as GetUsuarioProcessaEmpresas, but both range ends are
    /// optional. A missing bound is assigned as null, and ExecuteQuery fills arrEmpresas through
    /// the ref argument.
    /// </summary>
    public ArrayList ListaEmpresas(string Usuario, int? EmpresaIni, int? EmpresaFin)
    {
        csDALTelmerix clsdal = new csDALTelmerix();
        System.Data.Common.DbCommand Comando = clsdal.Cria_Comando("FOLSP_EMPRESASACESSADASCOD_LISTA");
        Comando.CommandType = CommandType.StoredProcedure;
        ArrayList arrEmpresas = new ArrayList();
        System.Data.Common.DbParameter[] parameters = new System.Data.Common.DbParameter[3];
        parameters[0] = clsdal.Cria_Parametro("@p_USERNAME");
        parameters[0].IsNullable = true;
        if (Usuario != "")
        {
            parameters[0].Value = Usuario;
        }

        parameters[1] = clsdal.Cria_Parametro("@p_EMPR_INI");
        parameters[1].Value = EmpresaIni;

        parameters[2] = clsdal.Cria_Parametro("@p_EMPR_FIN");
        parameters[2].Value = EmpresaFin;

        Comando.Parameters.AddRange(parameters);
        try
        {

            clsdal.ExecuteQuery(ref Comando, ref arrEmpresas);
            return arrEmpresas;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exo)
        {
            throw new GoExceptionOperacional(exo.Message.ToString());
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            Comando = null;
            clsdal = null;
            // Nulling the local here leaves the returned list intact, because the reference had
            // already been taken as the return value.
            arrEmpresas = null;
        }
    }
    /// <summary>
    /// Via Acessa empresas para trazer empresas e usuarios para tela de administração de empresas acesso.
    /// </summary>
    public DataTable ListaEmpresasParamSistema(int EmpresaInicial, int EmpresaFinal, string usuario)
    {
        csDALTelmerix clsdal = new csDALTelmerix();
        System.Data.Common.DbCommand Comando = clsdal.Cria_Comando("FOLSP_EMPRESASACESSADAS_PARAMSISTEMA_LISTA");
        Comando.CommandType = CommandType.StoredProcedure;
        DataTable dt = new DataTable();
        // Both range bounds are always sent. Only the user name can be left without a value, which
        // happens when usuario is empty.
        System.Data.Common.DbParameter[] parameters = new System.Data.Common.DbParameter[3];
        parameters[0] = clsdal.Cria_Parametro("@p_EmpresaInicial");
        parameters[1] = clsdal.Cria_Parametro("@p_EmpresaFinal");
        parameters[2] = clsdal.Cria_Parametro("@p_USERNAME");

        parameters[0].Value = EmpresaInicial;
        parameters[1].Value = EmpresaFinal;

        parameters[2].IsNullable = true;
        if (usuario != "")
        {
            parameters[2].Value = usuario;
        }

        Comando.Parameters.AddRange(parameters);
        try
        {
            clsdal.ExecuteQuery(ref Comando, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exo)
        {
            throw new GoExceptionOperacional(exo.Message.ToString());
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            Comando = null;
            clsdal = null;
            dt = null;
        }
    }

    /// <summary>
    /// Acessa grupo de empresas
    /// </summary>
    public DataTable ListaEmpresaGrupo(string usuario, bool? Ativa, int? empresa, string Nome)
    {
        // Uses the same user fallback and administrator rule as ListaEmpresa. Unlike that method,
        // Ativa is sent as the nullable bool itself rather than as an integer code, and a missing
        // empresa is assigned as null.
        if (usuario == null || usuario.Trim() == "")
        {
            usuario = Membership.GetUser().UserName;
        }

        // Se o usuário for administrador do sistema pode acessar todas as empresas
        if (Roles.IsUserInRole(usuario, "Administrador"))
        {
            usuario = null;
        }

        csDALTelmerix clsdal = new csDALTelmerix();
        System.Data.Common.DbCommand Comando = clsdal.Cria_Comando("FOLSP_EMPRESASGRUPO_LISTA");
        Comando.CommandType = CommandType.StoredProcedure;
        DataTable dt = new DataTable();
        System.Data.Common.DbParameter[] parameters = new System.Data.Common.DbParameter[4];
        parameters[0] = clsdal.Cria_Parametro("@p_USERNAME");
        parameters[1] = clsdal.Cria_Parametro("@p_ATIVA");
        parameters[2] = clsdal.Cria_Parametro("@p_EMPRESA");
        parameters[3] = clsdal.Cria_Parametro("@p_NOME");

        parameters[0].Value = usuario;
        parameters[1].Value = Ativa;
        parameters[2].Value = empresa;
        parameters[3].Value = Nome;

        Comando.Parameters.AddRange(parameters);

        try
        {
            clsdal.ExecuteQuery(ref Comando, ref dt);
            return dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional exo)
        {
            throw new GoExceptionOperacional(exo.Message.ToString());
        }
        catch (Exception e)
        {
            throw new Exception(e.Message.ToString());
        }
        finally
        {
            Comando = null;
            clsdal = null;
            dt = null;
        }
    }

    #endregion
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.Security;
using DALTelmerix;

/// <summary>
/// Descri칞칚o resumida de EmpresaCliente
/// </summary>
public class EmpresasFolha
{
    public EmpresasFolha()
    {

    }

    /// <summary>
    /// Lista Dados de acordo com os C칩digos e Cnpj da Empresa
    /// </summary>
    /// <param name="codigo_ini">C칩digo Inicial</param>
    /// <param name="codigo_fin">C칩digo Final</param>
    /// <param name="dirf">Informa se a DIRF deve aparecer no Retorno</param>
    /// <param name="rais">Informa se a RAIS deve aparecer no Retorno</param>
    /// <param name="caged">Informa se o CAGED deve aparecer no Retorno</param>
    /// <param name="Baixas">Informa se a Empresa est치 baixada</param>
    /// <returns>DataTable</returns>
    public DataTable ListaDadosEmpresas(int codigo_ini, int codigo_fin, bool dirf, bool rais, bool caged, bool baixado)
    {
        try
        {
            // This overload only fixes eSocial to false; the user-based filtering happens in the
            // seven-argument version.
            return ListaDadosEmpresas(codigo_ini, codigo_fin, dirf, rais, caged, baixado, false);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message.ToString());
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message.ToString());
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
    }

    /// <summary>
    /// Lista Dados de acordo com os C칩digos e Cnpj da Empresa
    /// </summary>
    /// <param name="codigo_ini">C칩digo Inicial</param>
    /// <param name="codigo_fin">C칩digo Final</param>
    /// <param name="dirf">Informa se a DIRF deve aparecer no Retorno</param>
    /// <param name="rais">Informa se a RAIS deve aparecer no Retorno</param>
    /// <param name="caged">Informa se o CAGED deve aparecer no Retorno</param>
    /// <param name="Baixas">Informa se a Empresa est치 baixada</param>
    /// <param name="eSocial">Informa se a Empresa est치 optante pelo eSocial</param>
    /// <returns>DataTable</returns>
    public DataTable ListaDadosEmpresas(int codigo_ini, int codigo_fin, bool dirf, bool rais, bool caged, bool baixado, bool eSocial)
    {
        csDALTelmerix Clc = new csDALTelmerix();
        string Username = string.Empty;
        // GetUser returns null when no user is logged in, so Usuario.UserName throws a
        // NullReferenceException before any query runs.
        MembershipUser Usuario = Membership.GetUser();

        // An administrator sends no @P_USERNAME and so gets every company; any other user has the
        // username passed, which the procedure uses to limit the list to companies that user may
        // see.
        if (!Roles.IsUserInRole(Usuario.UserName, "Administrador"))
        {
            Username = Usuario.UserName;
        }

        DbCommand Cmd = Clc.Cria_Comando("FOLSP_EMPRESASDADOS_LISTA_COMPLETA");
        Cmd.CommandType = CommandType.StoredProcedure;
        DataTable TabelaGrid = new DataTable();

        DbParameter[] param = new DbParameter[8];
        param[0] = Clc.Cria_Parametro("@P_CODIGO_INI");
        param[1] = Clc.Cria_Parametro("@P_CODIGO_FIN");
        param[2] = Clc.Cria_Parametro("@P_DIRF");
        param[3] = Clc.Cria_Parametro("@P_RAIS");
        param[4] = Clc.Cria_Parametro("@P_CAGED");
        param[5] = Clc.Cria_Parametro("@P_BAIXADO");
        param[6] = Clc.Cria_Parametro("@P_eSOCIAL");
        param[7] = Clc.Cria_Parametro("@P_USERNAME");

        // Marking all parameters nullable is what lets @P_USERNAME go without a value for
        // administrators.
        foreach (DbParameter item in param) item.IsNullable = true;

        param[0].Value = codigo_ini;
        param[1].Value = codigo_fin;
        param[2].Value = dirf;
        param[3].Value = rais;
        param[4].Value = caged;
        param[5].Value = baixado;
        param[6].Value = eSocial;

        // Username stays empty only on the administrator path, so this test decides between the
        // filtered and unfiltered list.
        if (Username != string.Empty) param[7].Value = Username;

        Cmd.Parameters.AddRange(param);

        try
        {
            Clc.ExecuteQuery(ref Cmd, ref TabelaGrid);
            return TabelaGrid;
        }
        catch (GoException ex)
        {
            throw new GoException((ex.Message.ToString()));
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional((ex.Message.ToString()));
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message.ToString());
        }
        finally
        {
            Cmd = null;
            Clc = null;
            // Nulling the local does not affect the table already returned to the caller.
            TabelaGrid = null;
        }
    }

  
}

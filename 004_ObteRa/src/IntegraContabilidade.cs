/*
 * Reads accounting-integration settings and accounting account codes, and returns each result as a
 * string. Every method builds its own csDALTelmerix and command. Two methods run an inline CASE
 * query over a system-parameter table, and two call a scalar SQL function with one integer
 * parameter.
 */
#region Imports
using System;
using System.Data;
using System.Data.Common;
using DALTelmerix;
using System.Data.SqlClient;

#endregion

public class IntegraContabilidade
{
    public IntegraContabilidade()
    {
    }

    /// <summary>
    /// Yields 2, 1 or 0 from the condominium parameter table, returned in whatever string form
    /// ExecuteQuery gives.
    /// </summary>
    public String IntegracaoGerencial()
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

        String Sql = String.Empty;
        String Dados = String.Empty;

        // The SIGADM key is tested first, so when both keys equal 1 the result is 2. With SIGADM
        // at 0 and CND_INTEGRA_CONTABIL at 1, the result is 1. A missing key makes its subquery
        // NULL, which fails the comparison and falls through to the next case. The (nolock) hint
        // reads without shared locks.
        Sql = "Select Case When ( ( Select valor From paramsistema_condo (nolock) Where codigo = 0 and chave = 'CND_INTEGRA_CONTABIL_SIGADM' ) = 1 ) Then 2";
        Sql += "           When ( ( Select valor From paramsistema_condo (nolock) Where codigo = 0 and chave = 'CND_INTEGRA_CONTABIL' ) = 1 )        Then 1";
        Sql += "           Else 0 End as integra";

        DbCommand Comando = dal.Cria_Comando(Sql);
        Comando.CommandType = CommandType.Text;

        try
        {
            // The string overload of ExecuteQuery fills Dados by ref.
            dal.ExecuteQuery(ref Comando, ref Dados);
            return Dados;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }
    public string ContaContabilidade(int condominio)
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();
        DataTable dt = new DataTable();

        string Sql = "SELECT dbo.CNDSF_CONTA_CONTABILIDADE (@p_CONDOMINIO)";

        DbCommand Comando = dal.Cria_Comando(Sql);
        Comando.CommandType = CommandType.Text;

        DbParameter parametro = dal.Cria_Parametro("@p_CONDOMINIO");
        parametro.Value = condominio;
        Comando.Parameters.Add(parametro);

        try
        {
            dal.ExecuteQuery(ref Comando, ref dt);
            // The scalar SELECT gives one row and one column. A NULL from the function becomes an
            // empty string through DBNull.ToString().
            return dt.Rows[0][0].ToString();
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public String ContaContabLocador(int codigoLocador)
    {
        String Sql = "SELECT dbo.IMVSF_CONTA_CONTABILIDADE(@p_CODIGO_LOCADOR)";
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();
        DbCommand Comando = dal.Cria_Comando(Sql);
        Comando.CommandType = CommandType.Text;

        DbParameter parametro = dal.Cria_Parametro("@p_CODIGO_LOCADOR");
        parametro.Value = codigoLocador;
        Comando.Parameters.Add(parametro);

        // There is no catch here, so exceptions reach the caller unchanged. The finally disposes
        // the command on both the success and failure paths.
        try
        {
            String Dados = String.Empty;
            dal.ExecuteQuery(ref Comando, ref Dados);
            return Dados;
        }

        finally
        {
            if (Comando != null) Comando.Dispose();
        }

    }

    public String IntegracaoGerencialLocacao()
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

        String Sql = String.Empty;
        String Dados = String.Empty;

        // Same precedence as IntegracaoGerencial, but over paramsistema_imoveis and the IMV keys:
        // SIGADM gives 2, the plain key gives 1, anything else gives 0.
        Sql = "Select Case When ( ( Select valor From paramsistema_imoveis (nolock) Where codigo = 0 and chave = 'IMV_INTEGRA_CONTABIL_SIGADM' ) = 1 ) Then 2";
        Sql += "           When ( ( Select valor From paramsistema_imoveis (nolock) Where codigo = 0 and chave = 'IMV_INTEGRA_CONTABIL' ) = 1 )        Then 1";
        Sql += "           Else 0 End as integra";

        DbCommand Comando = dal.Cria_Comando(Sql);
        Comando.CommandType = CommandType.Text;

        try
        {
            dal.ExecuteQuery(ref Comando, ref Dados);
            return Dados;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional o)
        {
            throw new GoExceptionOperacional(o.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }

    }
}

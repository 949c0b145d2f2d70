/*
 * Calls the GLBSP_LIMPEZA_ARQUIVOS_CAIXA procedure with a cutoff date, using the default
 * connection string read once at construction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web.Security;

using DALTelmerix;
using SyvaVia;

public class LimpezaArquivoCaixa
{
    private string _StringConexao = string.Empty;
    private string _NomeUsuario = string.Empty;

    public LimpezaArquivoCaixa ()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
        // Membership.GetUser() returns null when no user is logged in, so constructing this
        // outside an authenticated request throws.
        _NomeUsuario = Membership.GetUser().UserName.ToString();
    }

    /// <summary>
    /// Passes Data_Ate as the procedure's only parameter; what gets deleted is decided by the
    /// procedure. Failures are rethrown as the same type carrying only the message.
    /// </summary>
    public void ExcluirArquivos(DateTime Data_Ate)
    {
        csDALTelmerix DAL = new csDALTelmerix(_StringConexao);
        DbCommand cmd = DAL.Cria_Comando("GLBSP_LIMPEZA_ARQUIVOS_CAIXA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prms = new DbParameter[1];
        prms[0] = DAL.Cria_Parametro("@p_Data_Ate");

        prms[0].Value = Data_Ate;

        cmd.Parameters.AddRange(prms);
        try
        {
            DAL.ExecuteNonQuery(ref cmd);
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
            prms = null;
            DAL = null;
            cmd = null;
        }
    }
}

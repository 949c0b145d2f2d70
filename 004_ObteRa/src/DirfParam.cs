using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using BancosTelmerix;
using DALTelmerix;
/// <summary>
/// Descri칞칚o resumida de Dirf
/// </summary>
public class DirfParam
{
    public DirfParam()
    {
    }

    /// <summary>
    ///  Retorna os registros da tabela de config (v치riaveis) com base no ano
    /// </summary>
    /// <param name="Ano">ano de exibi칞칚o</param>
    /// <returns>retorna todos os anos disponivies na tabela</returns>
    /// <remarks>07/12/2006</remarks>
    /// <history>Ultima Atualiza칞칚o em 12/07/2006 </history>
    public DataTable DirfParam_Lista(int Ano)
    {
        // The table is disposed in the finally block before the caller reads it; DataTable.Dispose
        // does not clear rows or columns, so the returned data stays readable.
        DataTable Dt = new DataTable();
        csDALTelmerix csDALTelmerix = new csDALTelmerix();
        DbCommand dbCommand = csDALTelmerix.Cria_Comando("FOLSP_PARAMDIRF_LISTA");
        dbCommand.CommandType = CommandType.StoredProcedure;
        DbParameter[] D = new DbParameter[1];
        D[0] = csDALTelmerix.Cria_Parametro("@P_ANO");
        D[0].IsNullable = true;

        // Zero leaves @P_ANO unset so the parameter goes without a value, which the procedure
        // receives as "no year filter"; any other value, including a negative one, is passed
        // through as a year.
        if (Ano != 0)
        {
            D[0].Value = Ano;
        }

        dbCommand.Parameters.AddRange(D);

        try
        {
            csDALTelmerix.ExecuteQuery(ref dbCommand, ref Dt);
            return Dt;
        }
        catch (GoException ex)
        {
            // Each catch rethrows a new exception of the same type with only the message, so the
            // original stack trace and inner exception are lost to the caller.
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
            csDALTelmerix = null;
            if (Dt != null)
                Dt.Dispose();
        }
    }
    /// <summary>
    /// Inseri um novo ano
    /// </summary>
    /// <param name="Ano">ano em que dever치 ser inserido</param>
    /// <param name="Valor">valor do ano inserido</param>
    /// <remarks>07/12/2006</remarks>
    /// <history>Ultima Atualiza칞칚o em 12/07/2006 </history>
    public void DirfParam_Inserir(int Ano, decimal Valor, decimal? valorAssalariado)
    {
        // "I" is the operation code the stored procedure reads from @P_TP; the three public
        // wrappers differ only in this letter.
        DirfParam_Operacao("I", Ano, Valor, valorAssalariado);
    }
    /// <summary>
    /// Atualiza um ano
    /// </summary>
    /// <param name="Ano">ano em que dever치 ser atualizado</param>
    /// <param name="Valor">valor do ano </param>
    /// <remarks>07/12/2006</remarks>
    /// <history>Ultima Atualiza칞칚o em 12/07/2006 </history>
    public void DirfParam_Atualizar(int Ano, decimal Valor, decimal? valorAssalariado)
    {
        DirfParam_Operacao("U", Ano, Valor, valorAssalariado);
    }
    /// <summary>
    /// Excl칰i um ano
    /// </summary>
    /// <param name="Ano">ano em que dever치 ser exclu칤do</param>
    /// <param name="Valor">valor do ano</param>
    /// <remarks>07/12/2006</remarks>
    /// <history>Ultima Atualiza칞칚o em 12/07/2006 </history>
    public void DirfParam_Excluir(int Ano, decimal Valor, decimal? valorAssalariado)
    {
        // Delete still sends Valor and valorAssalariado because the shared operation always binds
        // all four parameters.
        DirfParam_Operacao("D", Ano, Valor, valorAssalariado);
    }
    /// <summary>
    /// Opera칞칚o na tabela (I - Inserir, U - Atualiza, D - Excluir)
    /// </summary>
    /// <param name="Tipo">Tipo da Opera칞칚o I - Inserir, U - Atualiza, D - Excluir</param>
    /// <param name="Ano">Ano da tabela</param>
    /// <param name="Valor">Valor da Tabela</param>
    /// <remarks>07/12/2006</remarks>
    /// <history>Ultima Atualiza칞칚o em 12/07/2006 </history>
    public void DirfParam_Operacao(string Tipo, int Ano, decimal Valor, decimal? valorAssalariado)
    {
        // Tipo, Ano and Valor are sent as given with no check here; any validation of the
        // operation code or duplicate years is left to the stored procedure.
        csDALTelmerix csDALTelmerix = new csDALTelmerix();
        DbCommand dbCommand = csDALTelmerix.Cria_Comando("FOLSP_PARAMDIRF_OPERACAO");
        dbCommand.CommandType = CommandType.StoredProcedure;
        DbParameter[] D = new DbParameter[4];
        D[0] = csDALTelmerix.Cria_Parametro("@P_TP");
        D[1] = csDALTelmerix.Cria_Parametro("@P_ANO");
        D[2] = csDALTelmerix.Cria_Parametro("@P_VALOR");
        D[3] = csDALTelmerix.Cria_Parametro("@p_VALOR_ASSALARIADO");
     
        D[0].Value = Tipo;
        D[1].Value = Ano;
        D[2].Value = Valor;
        // A null valorAssalariado leaves the parameter without a value, so the procedure receives
        // it as absent.
        D[3].Value = valorAssalariado;
        
        dbCommand.Parameters.AddRange(D);
        try
        {
            csDALTelmerix.ExecuteNonQuery(ref dbCommand);
            return;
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
            csDALTelmerix = null;
        }
    }
}

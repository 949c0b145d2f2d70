/*
 * Calls the GLBSP_LIMPEZA_ARQUIVOS stored procedure to delete accounts within a numeric range. An
 * optional date limit and a flag for open items narrow what is deleted. The constructor reads the
 * connection string from BaseUtility and the current membership user's name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Web.Security;
using SyvaVia;

/// <summary>
/// Gestor
/// - Descrição: Limpeza dos Arquivos
/// </summary>

public class LimpezaArquivo
{
    #region Variaveis

    private string _StringConexao = string.Empty;
    private string _NomeUsuario = string.Empty;
    #endregion

    #region CONSTRUTORES

    /// <summary>
    /// Construtor
    /// </summary>
    public LimpezaArquivo()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
        // Membership.GetUser() returns null when there is no authenticated user, so this class can
        // only be constructed inside a logged-in request.
        _NomeUsuario = Membership.GetUser().UserName.ToString();
    }
    #endregion

    /// <summary>
    /// Exclui Contas permitidas
    /// </summary>
    /// 
    public void ExcluirContas(Int32 Conta_Inicial, Int32 Conta_Final, DateTime? Data_Ate, bool Abertos)
    {
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix(_StringConexao);
        DbCommand oComm = objDAL.Cria_Comando("GLBSP_LIMPEZA_ARQUIVOS");
        oComm.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParameter = new DbParameter[4];
        objParameter[0] = objDAL.Cria_Parametro("@p_Conta_Inicial");
        objParameter[1] = objDAL.Cria_Parametro("@p_Conta_Final");
        objParameter[2] = objDAL.Cria_Parametro("@p_Data_Ate");
        objParameter[3] = objDAL.Cria_Parametro("@p_Abertos");

        for (int i = 0; i < objParameter.Length; i++)
            objParameter[i].IsNullable = true;

        // Both bounds are passed exactly as given; any check of the range happens in the
        // procedure.
        objParameter[0].Value = Conta_Inicial;
        objParameter[1].Value = Conta_Final;
        // A missing date is sent as DBNull so the procedure receives NULL; the object cast is
        // needed because DateTime and DBNull share no common type for the conditional.
        objParameter[2].Value = Data_Ate.HasValue ? (object)Data_Ate.Value : DBNull.Value;
        objParameter[3].Value = Abertos;

        oComm.Parameters.AddRange(objParameter);

        try
        {
            // Nothing is returned; failures are rethrown with only their message.
            objDAL.ExecuteNonQuery(ref oComm);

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
            objParameter = null;
            objDAL = null;
            oComm = null;
        }


    }


}

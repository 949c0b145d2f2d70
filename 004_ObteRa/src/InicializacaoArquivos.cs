/*
 * Runs the GLBSP_INICIALIZACAO_ARQUIVOS stored procedure to initialize files, passing one flag
 * that says whether bank data is also eliminated. The connection string is read from BaseUtility
 * once, in the constructor, and is reused by every call.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using SyvaVia;

/// <summary>
/// Gestor
/// - Descrição: Inicializacao dos Arquivos
/// </summary>

public class InicializacaoArquivos
{
    #region Variaveis

    private string _StringConexao = string.Empty;

    #endregion

    #region CONSTRUTORES

    /// <summary>
    /// Construtor
    /// </summary>
    public InicializacaoArquivos()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }
    #endregion

    /// <summary>
    /// Inicializa arquivos para tal eliminando
    /// </summary>
    /// 
    public void EliminarLancamentos(bool EliminarBancaria)
    {
        DALTelmerix.csDALTelmerix objDAL = new DALTelmerix.csDALTelmerix(_StringConexao);
        DbCommand oComm = objDAL.Cria_Comando("GLBSP_INICIALIZACAO_ARQUIVOS");
        oComm.CommandType = CommandType.StoredProcedure;

        DbParameter[] objParameter = new DbParameter[1];
        objParameter[0] = objDAL.Cria_Parametro("@p_Eliminar_Bancario");

        for (int i = 0; i < objParameter.Length; i++)
            objParameter[i].IsNullable = true;

        // The flag is sent as @p_Eliminar_Bancario; which records are removed is decided entirely
        // inside the procedure.
        objParameter[0].Value = EliminarBancaria;

        oComm.Parameters.AddRange(objParameter);

        try
        {
            // No result is read back; failures are rethrown with only the message, and the
            // GoException types keep their type.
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

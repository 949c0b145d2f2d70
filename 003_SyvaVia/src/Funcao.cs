/*
 * Asks the database, through the GLBSP_VERIFICA_CLASSE_NO_MENU stored procedure, whether a class
 * name appears in the menu, with the answer returned in a boolean output parameter.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

/// <summary>
/// Summary description for Funcao
/// </summary>
public class Funcao
{
    public bool VerificaClasseNoMenu(String classe)
    {
        DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix();

        DbCommand dbCommand = dal.Cria_Comando("GLBSP_VERIFICA_CLASSE_NO_MENU");
        dbCommand.CommandType = CommandType.StoredProcedure;
        // Starts as "0", and the method returns true only if ExecuteQuery leaves it as "1".
        String result = "0";

        DbParameter[] parameters = new DbParameter[]
            {
                dal.Cria_Parametro("@p_Classe"),
                dal.Cria_Parametro("@p_Esta_No_Menu")
            };

        parameters[0].Value = classe;
        parameters[1].DbType = DbType.Boolean;
        parameters[1].Direction = System.Data.ParameterDirection.Output;

        dbCommand.Parameters.AddRange(parameters);

        try
        {
            dal.ExecuteQuery(ref dbCommand, ref result);
            return result == "1";
        }
        catch (GoException ex)
        {
            // Each catch rethrows a new exception of the same type that carries only the original
            // message.
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional exOperacional)
        {
            throw new GoExceptionOperacional(exOperacional.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            // Runs on success and on failure alike, so the command is always disposed and the
            // connection closed.
            dbCommand.Dispose();
            dal.FechaConexao();
            parameters = null;
            dal = null;
        }
    }
}

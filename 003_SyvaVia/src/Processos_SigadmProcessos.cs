/*
 * Lists and records the link between e-mail accounts and a process through two stored procedures,
 * each call building its own data-access object from the parameterless constructor. The reading
 * method returns the procedure's rows in a DataSet table named "Table", while the writing method
 * sends one operation code with process, account and order and returns nothing. Both rethrow
 * errors and clean up in finally.
 */
using DALTelmerix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

/// <summary>
/// Classe que define um objeto de Processos_SigadmProcessos do sistema SIGADM.
/// </summary>
public class Processos_SigadmProcessos
{
    public DataSet RecuperaContasEmail(int processo, int? id)
    {
        DataSet resul = new DataSet();
        csDALTelmerix dal = new csDALTelmerix();
        DbCommand com = dal.Cria_Comando("GLBSP_CONTAS_EMAIL_PROCESSOS_LISTA");

        com.CommandType = CommandType.StoredProcedure;
        DbParameter[] PAR = new DbParameter[2];
        PAR[0] = dal.Cria_Parametro("@p_Processo");
        PAR[1] = dal.Cria_Parametro("@p_Id");

        // Flagged nullable because id is an int? and callers may pass null for it.
        PAR[0].IsNullable = true;
        PAR[1].IsNullable = true;

        PAR[0].Value = processo;
        PAR[1].Value = id;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteQuery(ref com, ref resul, "Table");

            return resul;
        }
        catch (GoException e)
        {
            // Each catch rethrows a new exception of the caught type carrying only the message, so
            // callers keep the type and text but get a new stack trace.
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            // Runs on success and failure alike, releasing the command and asking the data-access
            // object to close its connection.
            com.Dispose();
            dal.FechaConexao();
            resul.Dispose();
        }
    }

    public void GravarContaEmailParaProcesso(string operacao, int processo, int idConta, int ordem)
    {
        csDALTelmerix dal = new csDALTelmerix();
        DbCommand com = dal.Cria_Comando("GLBSP_CONTAS_EMAIL_PROCESSOS_OPERACAO");

        com.CommandType = CommandType.StoredProcedure;
        DbParameter[] PAR = new DbParameter[4];
        PAR[0] = dal.Cria_Parametro("@p_Operacao");
        PAR[1] = dal.Cria_Parametro("@p_ID_Processo");
        PAR[2] = dal.Cria_Parametro("@p_ID_Conta_Email");
        PAR[3] = dal.Cria_Parametro("@p_Ordem");

        // The operation code is passed unchanged; what each value does is up to the procedure.
        PAR[0].Value = operacao;
        PAR[1].Value = processo;
        PAR[2].Value = idConta;
        PAR[3].Value = ordem;

        com.Parameters.AddRange(PAR);

        try
        {
            dal.ExecuteNonQuery(ref com);
        }
        catch (GoException e)
        {
            throw new GoException(e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional(e.Message);
        }
        catch (Exception e)
        {
            throw new Exception(e.Message);
        }
        finally
        {
            com.Dispose();
            dal.FechaConexao();
        }
    }
}

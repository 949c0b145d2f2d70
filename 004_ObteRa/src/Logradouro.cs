/*
 * Lists and changes Logradouro records through two stored procedures run by csDALTelmerix.
 * ListarLogradouro binds three filters to CNDSP_LOGRADOURO_LISTA and returns the filled DataTable,
 * and ListarLogradouroAll calls it with every filter null. IncluirLogradouro, AlterarLogradouro
 * and ExcluirLogradouro each pass an operation letter to OperacaoLogradouro. OperacaoLogradouro
 * sends that letter and the fields to CNDSP_LOGRADOURO_OPERACAO, attaching a ParamLog entry before
 * executing. Each method creates its own csDALTelmerix and command, so calls share no state.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;

using DALTelmerix;
using SyvaVia;

public class Logradouro
{
    public Logradouro() { }

    /// <summary>
    /// Listar Logradouro
    /// </summary>
    public DataTable ListarLogradouro(int? lograd_id, string sigla, string descricao)
    {
        DataTable oDataTable = new DataTable();
        // A new data-access object is created per call, and ExecuteQuery fills oDataTable through
        // its ref argument.
        csDALTelmerix oDalTelmerix = new csDALTelmerix();
        DbCommand oCmd = null;

        oCmd = oDalTelmerix.Cria_Comando("CNDSP_LOGRADOURO_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        // The array order fixes the order in which parameters are added to the command: id, then
        // sigla, then descricao.
        DbParameter[] oParam = new DbParameter[3];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_Id");
        oParam[1] = oDalTelmerix.Cria_Parametro("@p_sigla");
        oParam[2] = oDalTelmerix.Cria_Parametro("@p_descricao");

        for (int i = 0; i < 2; i++)
        {
            oParam[i].IsNullable = true;
        }

        // The arguments go straight into Value with no conversion, so a null filter is passed on
        // as null.
        oParam[0].Value = lograd_id;
        oParam[1].Value = sigla;
        oParam[2].Value = descricao;


        oCmd.Parameters.AddRange(oParam);


        // GoException and GoExceptionOperacional are rethrown as new instances carrying only the
        // original message, and any other exception type becomes a GoExceptionOperacional.
        try
        {
            oDalTelmerix.ExecuteQuery(ref oCmd, ref oDataTable);
            return oDataTable;
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new GoExceptionOperacional(e.Message); }

    }

    /// <summary>
    /// Listar todos os Logradouros
    /// </summary>
    public DataTable ListarLogradouroAll()
    {
        // With all three filters null the procedure receives no criteria at all.
        return ListarLogradouro(null, null, null);
    }

    
    
    /// <summary>
    /// Operação (I = inclusão, U = alteração, D = exclusão)
    /// </summary>
    public void OperacaoLogradouro(char tp, string codigo, string descricao, int? id, string codigo_esocial)
    {

        // Shared by the include, alter and delete wrappers; tp selects the operation and also
        // decides how @p_id_ret is bound.
        DALTelmerix.csDALTelmerix oDalTelmerix = new csDALTelmerix();

        DbCommand oCmd = null;
        DbParameter[] oParam = null;

        oCmd = oDalTelmerix.Cria_Comando("CNDSP_LOGRADOURO_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        oParam = new DbParameter[5];
        oParam[0] = oDalTelmerix.Cria_Parametro("@p_tp");
        oParam[1] = oDalTelmerix.Cria_Parametro("@p_codigo");
        oParam[2] = oDalTelmerix.Cria_Parametro("@p_descricao");
        oParam[3] = oDalTelmerix.Cria_Parametro("@p_id_ret");
        oParam[4] = oDalTelmerix.Cria_Parametro("@p_codigo_esocial");

        // Every one of the five parameters is marked nullable, so null fields such as descricao on
        // delete can be sent.
        for (int i = 0; i < oParam.Length; i++)
        {
            oParam[i].IsNullable = true;
        }

        oParam[0].Value = tp;
        oParam[1].Value = codigo;
        oParam[2].Value = descricao;

        // For 'I', @p_id_ret becomes an Int32 output parameter and the id argument is ignored; for
        // 'U' and 'D' the caller's id is sent as an input value.
        if (tp=='I')
        {
            oParam[3].Direction = System.Data.ParameterDirection.Output;
            oParam[3].DbType = DbType.Int32;
        }
        else
        {
            oParam[3].Value = id;
        }


        oParam[4].Value = codigo_esocial;

        oCmd.Parameters.AddRange(oParam);

        try
        {
            // Exactly one ParamLog entry is attached to the data-access object, and it must be set
            // before ExecuteNonQuery runs the command.
            DALTelmerix.ParamLog[] plog = new DALTelmerix.ParamLog[1];
            string chave = string.Empty;
            // The log key depends on the running system, and GetCodigoSistema is called again for
            // each branch tested; if none of the four systems matches, chave stays empty.
            if (BaseUtility.GetCodigoSistema() == (int)ESistemas.CondoMaster)
            {
                chave = "CND@Logradouro";
            }
            else if (BaseUtility.GetCodigoSistema() == (int)ESistemas.ECO)
            {
                chave = "IMV@Logradouro";
            }
            else if (BaseUtility.GetCodigoSistema() == (int)ESistemas.Lutar)
            {
                chave = "GER@Logradouro";
            }
            else if (BaseUtility.GetCodigoSistema() == (int)ESistemas.Departamento)
            {
                chave = "FOL@Logradouro";
            }
            // The entry names table ilograd with the filter template "dfrecnum = {0}", the key
            // chosen above and the same operation letter tp.
            plog[0] = new DALTelmerix.ParamLog("ilograd", "dfrecnum = {0}", "*", chave, tp,"3","3");
            oDalTelmerix.ParamLog = plog;
            oDalTelmerix.ExecuteNonQuery(ref oCmd);
        }




        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new GoExceptionOperacional(e.Message); }
        finally
        {
            // Local references are cleared whether or not the command succeeded; nothing is
            // disposed here.
            oParam = null;
            oDalTelmerix = null;
            oCmd = null;
        }

    }

    /// <summary>
    /// Incluir Logradouro
    /// </summary>
    public void IncluirLogradouro(string codigo, string descricao, string codigo_esocial)
    {
        try
        {
            // id is null because an inclusion takes its id from the output parameter, not from the
            // caller.
            OperacaoLogradouro('I', codigo, descricao, null, codigo_esocial);
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new GoExceptionOperacional(e.Message); }
    }

    /// <summary>
    /// Alterar Logradouro
    /// </summary>
    public void AlterarLogradouro(string codigo,  string descricao, int? id, string codigo_esocial)
    {
        try
        {
            OperacaoLogradouro('U', codigo, descricao, id, codigo_esocial);
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new GoExceptionOperacional(e.Message); }
    }

    /// <summary>
    /// Excluir Logradouro
    /// </summary>
    public void ExcluirLogradouro(string codigo, int? id)
    {
        try
        {
            // A delete sends no descricao or codigo_esocial; only codigo and id reach the
            // procedure as data.
            OperacaoLogradouro('D', codigo, null, id, null);
        }
        catch (GoException oGoEx) { throw new GoException(oGoEx.Message); }
        catch (GoExceptionOperacional oGoExOperacional) { throw new GoExceptionOperacional(oGoExOperacional.Message); }
        catch (Exception e) { throw new GoExceptionOperacional(e.Message); }
    }

}

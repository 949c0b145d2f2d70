/*
 * Lists and maintains the contact entries of an insurer (phone or email, note, preferred flag)
 * through two stored procedures. ListarSeguradorasContatos filters by insurer and Id. The insert,
 * update and delete wrappers pass the fixed codes 'I', 'U' and 'D' to OperacaoSeguradorasContatos,
 * which decides from the code and the Id whether to attach audit-log settings before it runs the
 * command.
 */
using DALTelmerix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

public class SeguradorasContatos
{

    public SeguradorasContatos()
    {

    }

    /// <summary>
    /// Both filters are nullable and forwarded as given, and the table the DAL fills is returned
    /// unchanged.
    /// </summary>
    public DataTable ListarSeguradorasContatos(int? seguradora, int? Id)
    {
        var resXml = new DataTable();
        var oDB = new csDALTelmerix();
        var oCmd = oDB.Cria_Comando("CNDSP_SEGURADORAS_CONTATO_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        var prms = new DbParameter[2];
        prms[0] = oDB.Cria_Parametro("@p_seguradora");
        prms[1] = oDB.Cria_Parametro("@p_Id");
        for (int i = 0; i < 2; i++)
        {
            prms[i].IsNullable = true;
        }

        prms[0].Value = seguradora;
        prms[1].Value = Id;

        oCmd.Parameters.AddRange(prms);

        try
        {
            oDB.ExecuteQuery(ref oCmd, ref resXml);

            return resXml;
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    public void OperacaoSeguradorasContatos(char tp, int? seguradora, int? tipo, string tel_email, string observacao, bool? ctoPreferencial, int? Id)
    {
        var oDB = new csDALTelmerix();
        var oCmd = oDB.Cria_Comando("CNDSP_SEGURADORAS_CONTATO_OPERACAO");
        oCmd.CommandType = CommandType.StoredProcedure;

        var prms = new DbParameter[8];
        prms[0] = oDB.Cria_Parametro("@p_tp");
        prms[1] = oDB.Cria_Parametro("@p_seguradora");
        prms[2] = oDB.Cria_Parametro("@p_tipo");
        prms[3] = oDB.Cria_Parametro("@p_tel_email");
        prms[4] = oDB.Cria_Parametro("@p_observacao");
        prms[5] = oDB.Cria_Parametro("@p_CtoPreferencial");
        prms[6] = oDB.Cria_Parametro("@p_Id");
        prms[7] = oDB.Cria_Parametro("@p_id_ret");
        for (int index = 0; index < prms.Length; index++)
        {
            prms[index].IsNullable = true;
        }

        prms[0].Value = tp;
        prms[1].Value = seguradora;
        prms[2].Value = tipo;
        prms[3].Value = tel_email;
        prms[4].Value = observacao;
        prms[5].Value = ctoPreferencial;
        prms[6].Value = Id;
        prms[7].Direction = ParameterDirection.Output;
        prms[7].DbType = DbType.Int32;

        oCmd.Parameters.AddRange(prms);

        try
        {
            //Caso seja alteração a transação de registrar log tem que ser efetuada antes da transação principal,
            //pois o comanto Update altera o indice e não alimentará corretamente os campos para a composição do log.
            if (Id != null)
            {
                // Log settings are attached whenever an Id is given, which covers updates and
                // deletes of an existing contact. The logged row is found by dfrecnum.
                oDB.ParamLog = new[] { new ParamLog("iltelseg", "dfrecnum = {0}", "*", "Contatos da Seguradora - Cadastro", tp, "6", "7") };
            }

            if (tp == 'I')
            {
                // Inserts carry no Id, so this check is what attaches the same log settings for
                // 'I'. A 'U' or 'D' call with a null Id runs without any log settings.
                oDB.ParamLog = new[] { new ParamLog("iltelseg", "dfrecnum = {0}", "*", "Contatos da Seguradora - Cadastro", tp, "6", "7") };
            }

            oDB.ExecuteNonQuery(ref oCmd);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        finally
        {
            prms = null;
            oDB = null;
            oCmd = null;
        }
    }

    public void IncluirSeguradorasContatos(int? seguradora, int? tipo, string tel_email, string observacao, bool ctoPreferencial, int? Id)
    {
        try
        {
            // Always sends code 'I' with a null Id, so the log settings come from the insert
            // check.
            OperacaoSeguradorasContatos('I', seguradora, tipo, tel_email, observacao, ctoPreferencial, null);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    public void AlterarSeguradorasContatos(int? seguradora, int? tipo, string tel_email, string observacao, bool ctoPreferencial, int Id)
    {
        try
        {
            // Id is a non-nullable int here, so every update reaches OperacaoSeguradorasContatos
            // with an Id and therefore with log settings.
            OperacaoSeguradorasContatos('U', seguradora, tipo, tel_email, observacao, ctoPreferencial, Id);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }

    public void ExcluirSeguradorasContatos(int? seguradora, int? tipo, int? Id)
    {
        try
        {
            // A delete sends empty text fields and a null preferred flag. It is logged only when
            // Id is not null.
            OperacaoSeguradorasContatos('D', seguradora, tipo, "", "", null, Id);
        }
        catch (GoException goEx)
        {
            throw new GoException(goEx.Message);
        }
        catch (GoExceptionOperacional goOpeEx)
        {
            throw new GoExceptionOperacional(goOpeEx.Message);
        }
        catch (Exception ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
    }
}

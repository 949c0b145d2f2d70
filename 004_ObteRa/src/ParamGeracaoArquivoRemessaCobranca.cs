/*
 * Sends billing-remittance generation parameters to the stored procedure
 * CNDSP_GERACAO_REMESSA_COBRANCA_PARAMETROS. Every public method funnels into
 * ExecutaConsultaOperacao, which takes eight fixed parameters, and the overloads differ only in
 * which arguments they pass through and which they replace with null.
 * ListaParamGeracaoArqRemessaCobranca returns the resulting DataSet. The Operacao overloads run
 * the same call and discard the result. Each layer catches GoException, GoExceptionOperacional and
 * any other exception and throws a new one of the same type with the same message. Callers can
 * therefore still tell the two custom types apart, but the original stack trace and inner
 * exception are not kept.
 */
using System;
using System.Collections.Generic;
using DALTelmerix;
using System.Data;
using System.Data.Common;


public class ParamGeracaoArquivoRemessaCobranca
{

    public ParamGeracaoArquivoRemessaCobranca()
	{
	}

    /// <summary>
    /// Passes only the operation, bank, last remittance and gravarProtesto; the protest flag,
    /// protest days, cedente number and especie all go as null, even though nroCedente is accepted
    /// as an argument.
    /// </summary>
    public DataSet ListaParamGeracaoArqRemessaCobranca(char operacao, int banco, Nullable<int> ultima_remessa, Nullable<decimal> nroCedente, string gravarProtesto)
    {
       try
        {
            return ExecutaConsultaOperacao(operacao, banco, ultima_remessa, null, null, null, gravarProtesto, null);                       
    
        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Forwards the cedente number and gravarProtesto with the bank and remittance; protest
    /// settings and especie go as null.
    /// </summary>
    public void OperacaoParamGeracaoArqRemessaCobranca(char operacao, int banco, Nullable<int> ultima_remessa, Nullable<decimal> nroCedente, string gravarProtesto)
    {
        try
        {
            ExecutaConsultaOperacao(operacao, banco, ultima_remessa, null, null, nroCedente, gravarProtesto, null);
        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Adds the protest flag and protest days to what the shorter overload sends; especie is still
    /// sent as null.
    /// </summary>
    public void OperacaoParamGeracaoArqRemessaCobranca(char operacao, int banco, Nullable<int> ultima_remessa, Nullable<bool> protesto, Nullable<int> diasProtesto, Nullable<decimal> nroCedente, string gravarProtesto)
    {
        try
        {
            ExecutaConsultaOperacao(operacao, banco, ultima_remessa, protesto, diasProtesto, nroCedente, gravarProtesto, null);
        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// The only public overload that passes every argument through unchanged, including especie.
    /// </summary>
    public void OperacaoParamGeracaoArqRemessaCobranca(char operacao, int banco, Nullable<int> ultima_remessa, Nullable<bool> protesto, Nullable<int> diasProtesto, Nullable<decimal> nroCedente, string gravarProtesto, string especie)
    {
        try
        {
            ExecutaConsultaOperacao(operacao, banco, ultima_remessa, protesto, diasProtesto, nroCedente, gravarProtesto, especie);
        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }


    /// <summary>
    /// Builds the stored-procedure command, binds the eight arguments to named parameters and runs
    /// it as a query. The DataSet is returned whatever the operation, so the wrappers that return
    /// void simply ignore it.
    /// </summary>
    public DataSet ExecutaConsultaOperacao(char operacao, int banco, Nullable<int> ultima_remessa, Nullable<bool> protesto, Nullable<int> diasProtesto, Nullable<decimal> nroCedente, string gravarProtesto, string especie)
    {

        DataSet ds = new DataSet();
        csDALTelmerix dlg = new csDALTelmerix();

        DbCommand cmd = dlg.Cria_Comando("CNDSP_GERACAO_REMESSA_COBRANCA_PARAMETROS");
        cmd.CommandType = CommandType.StoredProcedure;

        // The array size and the indexes below must stay in step; a ninth parameter needs a larger
        // array and its own index.
        System.Data.Common.DbParameter[] p = new System.Data.Common.DbParameter[8];

        p[0] = dlg.Cria_Parametro("@p_Operacao");
        p[1] = dlg.Cria_Parametro("@p_Codigo");
        p[2] = dlg.Cria_Parametro("@p_Remessa");
        p[3] = dlg.Cria_Parametro("@p_Protesto");
        p[4] = dlg.Cria_Parametro("@p_DiasProtesto");
        p[5] = dlg.Cria_Parametro("@p_Nro_Cedente");
        p[6] = dlg.Cria_Parametro("@p_GravarProtesto");
        p[7] = dlg.Cria_Parametro("@p_Especie");

        // Marks all parameters nullable, because every overload except the full one passes null
        // for some of them.
        for (int i = 0; i < p.Length; i++)
        {
            p[i].IsNullable = true;
        }

        // The char operation code is boxed as a char value and given to the parameter as it is.
        p[0].Value = operacao;
        p[1].Value = banco;
        p[2].Value = ultima_remessa;
        p[3].Value = protesto;
        p[4].Value = diasProtesto;
        p[5].Value = nroCedente;
        p[6].Value = gravarProtesto;
        p[7].Value = especie;

        cmd.Parameters.AddRange(p);

        try
        {
            // The query result is filled into ds by reference, and "table" is passed as the third
            // argument.
            dlg.ExecuteQuery(ref cmd, ref ds, "table");
            return ds;
        }
        catch (GoException gx)
        {
            throw new GoException(gx.Message);
        }
        catch (GoExceptionOperacional ogx)
        {
            throw new GoExceptionOperacional(ogx.Message);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {            
            // Runs whether the query succeeds or fails, so the command is released on both paths.
            cmd.Dispose();
            dlg = null;
            ds.Dispose();
        }

    }
}

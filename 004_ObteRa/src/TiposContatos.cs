/*
 * Lists and maintains contact types, each a code and a description, through two stored procedures,
 * with each method creating its own csDALTelmerix. The three wrapper methods pass I, U or D to
 * OperacaoTiposContatos, which sets a ParamLog descriptor chosen by system code before executing.
 * Unlike the other classes here, an exception caught inside a try that is not a GoException is
 * thrown again as GoExceptionOperacional, so failures there reach callers as one of those two
 * types.
 */
using System;
using System.Data;
using System.Data.Common;
using SyvaVia;

public class TiposContatos
{
    public TiposContatos()
    {
    }

    /// <summary>
    /// Returns rows from CNDSP_TIPOSCONTATOS_LISTA, filtered by an optional code range and by a
    /// description.
    /// </summary>
    public DataTable ListarTiposContatos(int? cod_ini, int? cod_fin, string descricao)
    {
        DataTable dt = new DataTable();
        DALTelmerix.csDALTelmerix DALTelmerix = new DALTelmerix.csDALTelmerix();

        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_TIPOSCONTATOS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prm = new DbParameter[3];
        prm[0] = DALTelmerix.Cria_Parametro("@p_cod_ini");
        prm[1] = DALTelmerix.Cria_Parametro("@p_cod_fin");
        prm[2] = DALTelmerix.Cria_Parametro("@p_descricao");
        // The loop stops one short of the end, so only the two code bounds are flagged nullable
        // and @p_descricao keeps its default setting.
        for (int i = 0; i < prm.Length - 1; i++)
        {
            prm[i].IsNullable = true;
        }

        prm[0].Value = cod_ini;
        prm[1].Value = cod_fin;
        prm[2].Value = descricao;

        cmd.Parameters.AddRange(prm);

        try
        {
            DALTelmerix.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }

    }

    /// <summary>
    /// Runs CNDSP_TIPOSCONTATOS_OPERACAO; here all three parameters are flagged nullable, unlike in
    /// the list method.
    /// </summary>
    public void OperacaoTiposContatos(char tp, int codigo, string descricao)
    {
        DALTelmerix.csDALTelmerix DALTelmerix = new DALTelmerix.csDALTelmerix();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_TIPOSCONTATOS_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prm = new DbParameter[3];

        prm[0] = DALTelmerix.Cria_Parametro("@p_tp");
        prm[1] = DALTelmerix.Cria_Parametro("@p_codigo");
        prm[2] = DALTelmerix.Cria_Parametro("@p_descricao");
        for (int i = 0; i < prm.Length; i++)
        {
            prm[i].IsNullable = true;
        }

        prm[0].Value = tp;
        prm[1].Value = codigo;
        prm[2].Value = descricao;

        cmd.Parameters.AddRange(prm);

        try
        {
            string Pagina = string.Empty;

            // Only codes 85 and 90 choose a page key; any other code leaves Pagina empty, since
            // there is no fallback branch as in TaloesCheque.
            if (BaseUtility.GetCodigoSistema() == 85)
                Pagina = "CND@TiposContatos";
            else if (BaseUtility.GetCodigoSistema() == 90)
                Pagina = "IMV@TiposContatos";

            // The descriptor uses the literal template codigo = {0}, an asterisk as column list
            // and the operation letter, and is assigned before ExecuteNonQuery runs.
            DALTelmerix.ParamLog[] parametrosLog = {  new DALTelmerix.ParamLog("atbtifon","codigo = {0}", "*", Pagina, tp, "1", "1")};
            DALTelmerix.ParamLog = parametrosLog;

            DALTelmerix.ExecuteNonQuery(ref cmd);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        finally
        {
            prm = null;
            DALTelmerix = null;
            cmd = null;
        }
    }

    public void IncluirTiposContatos(int codigo, string descricao)
    {
        try
        {
            OperacaoTiposContatos('I', codigo, descricao);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
    }

    public void AlterarTiposContatos(int codigo, string descricao)
    {
        try
        {
            OperacaoTiposContatos('U', codigo, descricao);
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
    }

    public void ExcluirTiposContatos(int codigo)
    {
        try
        {
            // Deletion passes an empty description because the procedure call always sends all
            // three values.
            OperacaoTiposContatos('D', codigo, "");
        }
        catch (GoException err)
        {
            throw new GoException(err.Message);
        }
        catch (GoExceptionOperacional err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
        catch (System.Exception err)
        {
            throw new GoExceptionOperacional(err.Message);
        }
    }

}

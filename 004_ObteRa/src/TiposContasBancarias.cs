/*
 * Lists and maintains bank account types, each a code and a description, through two stored
 * procedures called via a csDALTelmerix created in each method. Lista with no arguments delegates
 * to the filtered overload with no code bounds and an empty description. Inserir, Alterar and
 * Excluir each call Operacao with I, U or D, and Operacao attaches a ParamLog descriptor chosen by
 * system code before it runs the non-query.
 */
using System;
using System.Data;
using System.Data.Common;
using SyvaVia;


public class TiposContasBancarias
{
    public TiposContasBancarias()
    {
    }

    /// <summary>
    /// An empty string, not null, is passed as the description filter.
    /// </summary>
    public DataTable Lista()
    {
        return Lista(null, null, "");
    }

    public DataTable Lista(int? Cod_Ini, int? Cod_Fin, string Descricao)
    {
        DALTelmerix.csDALTelmerix DALTelmerix = new DALTelmerix.csDALTelmerix();
        DataTable dt = new DataTable();
        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_TIPOS_CONTAS_BANCARIAS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        // None of these parameters is flagged nullable, unlike in the cheque-book class; null code
        // bounds are assigned straight to Value.
        DbParameter[] prm = new DbParameter[3];
        prm[0] = DALTelmerix.Cria_Parametro("@p_COD_INI");
        prm[1] = DALTelmerix.Cria_Parametro("@p_COD_FIN");
        prm[2] = DALTelmerix.Cria_Parametro("@p_DESCRICAO");

        prm[0].Value = Cod_Ini;
        prm[1].Value = Cod_Fin;
        prm[2].Value = Descricao;

        cmd.Parameters.AddRange(prm);

        // An exception inside the try is thrown again as a new instance of the same type that
        // carries only the message.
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
            throw new System.Exception(err.Message);
        }
        finally
        {
            // Clearing these locals disposes nothing and does not change the table already
            // returned.
            prm = null;
            DALTelmerix = null;
            cmd = null;
        }
    }

    public void Inserir(int Codigo, string Descricao)
    {
        try
        {
            Operacao('I', Codigo, Descricao);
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
            throw new System.Exception(err.Message);
        }
    }

    public void Alterar(int Codigo, string Descricao)
    {
        try
        {
            Operacao('U', Codigo, Descricao);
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
            throw new System.Exception(err.Message);
        }
    }

    /// <summary>
    /// Deletion sends an empty description because Operacao always fills all three parameters.
    /// </summary>
    public void Excluir(int Codigo)
    {
        try
        {
            Operacao('D', Codigo, "");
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
            throw new System.Exception(err.Message);
        }
    }

    public void Operacao(char Tipo, int Codigo, string Descricao)
    {
        DALTelmerix.csDALTelmerix DALTelmerix = new DALTelmerix.csDALTelmerix();

        DbCommand cmd = DALTelmerix.Cria_Comando("CNDSP_TIPOS_CONTAS_BANCARIAS_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] prm = new DbParameter[3];
        prm[0] = DALTelmerix.Cria_Parametro("@p_Tp");
        prm[1] = DALTelmerix.Cria_Parametro("@p_CODIGO");
        prm[2] = DALTelmerix.Cria_Parametro("@p_DESCRICAO");

        prm[0].Value = Tipo;
        prm[1].Value = Codigo;
        prm[2].Value = Descricao;

        cmd.Parameters.AddRange(prm);

        try
        {
            string Pagina = string.Empty;

            // System code 85, 88 or 90 picks the matching page key; any other code leaves Pagina
            // empty, and the descriptor is still built with that empty value.
            switch (BaseUtility.GetCodigoSistema())
            {
                case 85:
                    Pagina = "CND@TiposContasBancarias";
                    break;
                case 88:
                    Pagina = "GER@TiposContasBancarias";
                    break;
                case 90:
                    Pagina = "IMV@TiposContasBancarias";
                    break;
            }

            // The descriptor carries the literal template codigo = {0}, a column list with display
            // aliases and the operation letter, and is assigned to the DAL instance before
            // ExecuteNonQuery.
            DALTelmerix.ParamLog[] parametrosLog = { new DALTelmerix.ParamLog("cndtpcta", "codigo = {0}", "CODIGO as Código, DESCRICAO as Descrição", Pagina, Tipo, "1", "1") };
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
            throw new System.Exception(err.Message);
        }
        finally
        {
            prm = null;
            DALTelmerix = null;
            cmd = null;
        }
    }
}

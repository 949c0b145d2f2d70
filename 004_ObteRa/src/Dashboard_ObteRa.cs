/*
 * Loads dashboard data through stored procedures. Each method opens the DAL with its default
 * constructor, binds nullable parameters and returns what the procedure produces. In every method
 * the logged-in user's name is sent only for users who are not administrators, so for
 * administrators the user parameter is left without a value. Three methods return a DataTable;
 * Painel_PagamentosEletronicosDashboard fills a DataSet that can hold several result tables.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Web.Security;
using DALTelmerix;
using SyvaVia;

/// <summary>
/// Classe para listar dados para o Dashboard do SIGADM
/// </summary>
public class Dashboard_ObteRa
{
    public Dashboard_ObteRa()
    { }

    /// <summary>
    /// Lists dashboard codes, optionally narrowed to one code. A null codigo is passed on as the
    /// parameter value, and the system code always comes from BaseUtility.GetCodigoSistema.
    /// </summary>
    public DataTable ListarCodigoDashboard(int? codigo = null)
    {
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataTable Tabela = new DataTable();

        DbCommand oCmd = oDal.Cria_Comando("GLB_DASHBOARD_CODIGO_LISTA");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[3];
        parametros[0] = oDal.Cria_Parametro("@p_Codigo");
        parametros[1] = oDal.Cria_Parametro("@p_UserName");
        parametros[2] = oDal.Cria_Parametro("@p_Sistema");

        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }

        parametros[0].Value = codigo;
        // Administrators leave @p_UserName without a value. For everyone else Membership.GetUser()
        // must find an authenticated user, because its UserName is read directly.
        if (!BaseUtility.GetUsuarioAdministrador())
            parametros[1].Value = Membership.GetUser().UserName;
        parametros[2].Value = BaseUtility.GetCodigoSistema();

        oCmd.Parameters.AddRange(parametros);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;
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
            // Clearing the locals does not affect the table already returned to the caller.
            oCmd = null;
            oDal = null;
            Tabela = null;
        }
    }


    /// <summary>
    /// Método que retorna as despesas/pagamentos do Dashboard recebendo um gerente como parametro
    /// </summary>
    public DataTable DespesasDashboard(int? Gerente, int? Codigo, bool? DadosFicticios, int Sistema)
    {
        // Same flow as ListarCodigoDashboard: the user name comes first, then Gerente, Codigo,
        // DadosFicticios and Sistema, all passed through unchanged.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataTable Tabela = new DataTable();

        DbCommand oCmd = oDal.Cria_Comando("GLB_DASHBOARD_COMPROMISSOS_A_PAGAR");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[5];
        parametros[0] = oDal.Cria_Parametro("@p_UserName");
        parametros[1] = oDal.Cria_Parametro("@p_Gerente");
        parametros[2] = oDal.Cria_Parametro("@p_Codigo");
        parametros[3] = oDal.Cria_Parametro("@p_DadosFicticios");
        parametros[4] = oDal.Cria_Parametro("@p_Sistema");

        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }

        // The same administrator rule decides whether the user name is sent.
        if (!BaseUtility.GetUsuarioAdministrador())
            parametros[0].Value = Membership.GetUser().UserName;
        parametros[1].Value = Gerente;
        parametros[2].Value = Codigo;
        parametros[3].Value = DadosFicticios;
        parametros[4].Value = Sistema;

        oCmd.Parameters.AddRange(parametros);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;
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
            oCmd = null;
            oDal = null;
            Tabela = null;
        }
    }

    /// <summary>
    /// Retorna Pagamentos Eletronicos do Dashboard passando um Gerente como parametro
    /// </summary>
    public DataTable PagamentosEletronicosDashboard(int? Condominio, int? Periodo, int? Gerente, bool? DadosFicticios, int? Sistema)
    {
        // Same flow with six parameters: Condominio and Periodo join Gerente, DadosFicticios and
        // Sistema, and any of them may be null.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataTable Tabela = new DataTable();

        DbCommand oCmd = oDal.Cria_Comando("GLBSP_PAGAMENTO_ELETRONICO_DASHBOARD");
        oCmd.CommandType = CommandType.StoredProcedure;

        DbParameter[] parametros = new DbParameter[6];
        parametros[0] = oDal.Cria_Parametro("@p_UserName");
        parametros[1] = oDal.Cria_Parametro("@p_Condominio");
        parametros[2] = oDal.Cria_Parametro("@p_Periodo");
        parametros[3] = oDal.Cria_Parametro("@p_Gerente");
        parametros[4] = oDal.Cria_Parametro("@p_DadosFicticios");
        parametros[5] = oDal.Cria_Parametro("@p_Sistema");

        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }

        if (!BaseUtility.GetUsuarioAdministrador())
            parametros[0].Value = Membership.GetUser().UserName;
        parametros[1].Value = Condominio;
        parametros[2].Value = Periodo;
        parametros[3].Value = Gerente;
        parametros[4].Value = DadosFicticios;
        parametros[5].Value = Sistema;

        oCmd.Parameters.AddRange(parametros);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref Tabela);
            return Tabela;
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
            oCmd = null;
            oDal = null;
            Tabela = null;
        }
    }

    /// <summary>
    /// Retorna uma tabela filtrada de pagamentos eletronicos.
    /// </summary>
    /// <param name="Gerente">Gerente vinculado à pessoa.</param>
    /// <param name="Periodo">Período do filtro</param>
    /// <param name="Busca">É o tipo de classificação da consulta.
    /// O valor correspondente é alguma coluna da tabela, sendo 1 = "DataVencimento" e 2 = "Condominio"</param>
    /// <returns>Retorna um DataSet contendo as tabelas que o processamento armazena.</returns>
    public DataSet Painel_PagamentosEletronicosDashboard(int? Gerente, bool? DadosFicticios, int Periodo, int? Busca, int Sistema)
    {
        // Fills a DataSet instead of a table, through the DAL overload that takes the name
        // "Tabelas", so callers read each result set the procedure returns from dsTabelas.Tables.
        DALTelmerix.csDALTelmerix oDal = new DALTelmerix.csDALTelmerix();
        DataSet dsTabelas = new DataSet();

        DbCommand oCmd = oDal.Cria_Comando("GLBSP_PAINEL_PAGAMENTO_ELETRONICO_DASHBOARD");
        oCmd.CommandType = CommandType.StoredProcedure;

        // The array order here differs from the method's argument order. Each parameter gets its
        // value by index below, so both lists must change together.
        DbParameter[] parametros = new DbParameter[6];
        parametros[0] = oDal.Cria_Parametro("@p_Gerente");
        parametros[1] = oDal.Cria_Parametro("@p_DadosFicticios");
        parametros[2] = oDal.Cria_Parametro("@p_UserName");
        parametros[3] = oDal.Cria_Parametro("@p_Sistema");
        parametros[4] = oDal.Cria_Parametro("@p_Periodo");
        parametros[5] = oDal.Cria_Parametro("@p_Busca");

        for (int x = 0; x < parametros.Length; x++)
        {
            parametros[x].IsNullable = true;
        }

        parametros[0].Value = Gerente;
        parametros[1].Value = DadosFicticios;
        // Non-administrators have their user name sent; for administrators it stays unset.
        if(!BaseUtility.GetUsuarioAdministrador())
            parametros[2].Value = Membership.GetUser().UserName;
        parametros[3].Value = Sistema;
        parametros[4].Value = Periodo;
        parametros[5].Value = Busca;

        oCmd.Parameters.AddRange(parametros);

        try
        {
            oDal.ExecuteQuery(ref oCmd, ref dsTabelas, "Tabelas");
            return dsTabelas;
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
            // Setting dsTabelas to null only clears the local; the caller keeps the DataSet it
            // received.
            oCmd = null;
            oDal = null;
            dsTabelas = null;
        }
    }
}

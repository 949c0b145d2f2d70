/*
 * Reads log records through the DALTelmerix data layer by calling SQL Server stored procedures.
 * The connection string is fixed when the object is built, either the default from BaseUtility or
 * one passed in. Both query methods follow the same steps: create a csDALTelmerix with the stored
 * string, build a stored-procedure command, bind parameters by position, fill a DataTable with
 * ExecuteQuery, then dispose the command and close the connection in finally. No state other than
 * the connection string is shared between calls.
 */
using DALTelmerix;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

internal class LOG_SigadmProcessos
{
    /// <summary>
    /// Connection string given to every csDALTelmerix this instance creates; only the constructors
    /// set it.
    /// </summary>
    private string _StringConexao = string.Empty;

    /// <summary>
    /// Instancia com Default String
    /// </summary>
    public LOG_SigadmProcessos()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
    }

    /// <summary>
    /// Instancia com String de Conexao
    /// </summary>
    public LOG_SigadmProcessos(string StringConexao)
    {
        _StringConexao = StringConexao;
    }

    /// <summary>
    /// Listar
    /// </summary>
    public DataTable ListarLogSigadmProcessos(DateTime dtInicial, DateTime dtFinal, int? idServidor, int? processo, int tipo, DateTime? horaIni, DateTime? horaFin, string descricao)
    {
        DataTable _tabela = new DataTable();
        DALTelmerix.csDALTelmerix _bancoDados = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand _comando = _bancoDados.Cria_Comando("GLBSP_SIGAMDPROCESSOS_LOG_LISTA");
        _comando.CommandType = CommandType.StoredProcedure;
        // Array positions follow the argument order below, from p[0] for dtInicial to p[7] for
        // descricao, and the names must match the procedure's parameters.
        DbParameter[] p = new DbParameter[8];
        p[0] = _bancoDados.Cria_Parametro("@p_Data_Inicial");
        p[1] = _bancoDados.Cria_Parametro("@p_Data_Final");
        p[2] = _bancoDados.Cria_Parametro("@p_IdServidor");
        p[3] = _bancoDados.Cria_Parametro("@p_Processo");
        p[4] = _bancoDados.Cria_Parametro("@p_Tipo");
        p[5] = _bancoDados.Cria_Parametro("@p_HORAINI");
        p[6] = _bancoDados.Cria_Parametro("@p_HORAFIN");
        p[7] = _bancoDados.Cria_Parametro("@p_Descricao");
        p[0].Value = dtInicial;
        p[1].Value = dtFinal;
        // idServidor, processo, horaIni and horaFin may be null and are bound as given, so the
        // procedure decides how an absent filter is treated.
        p[2].Value = idServidor;
        p[3].Value = processo;
        p[4].Value = tipo;
        p[5].Value = horaIni;
        p[6].Value = horaFin;
        p[7].Value = descricao;
        _comando.Parameters.AddRange(p);

        try
        {
            // ExecuteQuery fills _tabela through the ref argument, and that same table is
            // returned.
            _bancoDados.ExecuteQuery(ref _comando, ref _tabela);
            return _tabela;
        }
        catch (GoException erro)
        {
            throw new GoException(erro.Message);
        }
        catch (GoExceptionOperacional erro)
        {
            throw new GoExceptionOperacional(erro.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
        finally
        {
            // Runs on success and on failure alike, so the connection is closed even when the
            // query throws.
            _comando.Dispose();
            _bancoDados.FechaConexao();
            p = null;
            _bancoDados = null;

        }
    }

    /// <summary>
    /// Listar
    /// </summary>
    public DataTable ListarComboLogSigadmProcessos()
    {
        DataTable _tabela = new DataTable();
        DALTelmerix.csDALTelmerix _bancoDados = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand _comando = _bancoDados.Cria_Comando("GLBSP_SIGADMPROCESSOS_LOGS_LISTA");
        _comando.CommandType = CommandType.StoredProcedure;
        DbParameter[] p = new DbParameter[1];
        p[0] = _bancoDados.Cria_Parametro("@p_TipoAplicacao");
        int codigoSistema = BaseUtility.GetCodigoSistema();
        // Maps the system code to @p_TipoAplicacao: 99 gives 0, 87 gives 2, and any other code,
        // for example 50, gives 1.
        p[0].Value = codigoSistema == 99 ? 0 : codigoSistema == 87 ? 2 : 1;
        _comando.Parameters.AddRange(p);

        try
        {
            _bancoDados.ExecuteQuery(ref _comando, ref _tabela);
            return _tabela;
        }
        catch (GoException erro)
        {
            throw new GoException(erro.Message);
        }
        catch (GoExceptionOperacional erro)
        {
            throw new GoExceptionOperacional(erro.Message);
        }
        catch (Exception erro)
        {
            throw new Exception(erro.Message);
        }
        finally
        {
            _comando.Dispose();
            _bancoDados.FechaConexao();
            p = null;
            _bancoDados = null;

        }
    }
}

/*
 * Manages servers and the processes allocated to them. It lists servers and their processes,
 * builds confirmation prompts, moves processes between a server and a destination, and inserts,
 * updates or deletes servers. Each database method creates its own default csDALTelmerix, runs one
 * stored procedure and disposes the command in finally. The three server writes all go through
 * OperacaoServidor, which sends an operation letter (I, U or D) and reads the server id back from
 * an input/output parameter.
 */
using DALTelmerix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

public class ServidorGerenciador
{
    #region [PROCEDURE LISTAR]
    /// <summary>
    /// idServidor defaults to null, so a call with no argument binds a null filter.
    /// </summary>
    public DataTable ListarServidores(int? idServidor = null)
    {
        var dbBase = new csDALTelmerix();
        var commando = dbBase.Cria_Comando("GLBSP_SERVIDOR_GERENCIADOR_LISTAR");

        commando.CommandType = CommandType.StoredProcedure;
        var parametros = new DbParameter[1];
        parametros[0] = dbBase.Cria_Parametro("@p_IdServidor");
        parametros[0].IsNullable = true;
        parametros[0].Value = idServidor;

        commando.Parameters.AddRange(parametros);

        try
        {
            var tabela = new DataTable();
            dbBase.ExecuteQuery(ref commando, ref tabela);

            return tabela;
        }
        finally
        {
            commando?.Dispose();
        }
    }

    public DataTable ListarProcessosServidor(int? idServidor)
    {
        var dbBase = new csDALTelmerix();
        var commando = dbBase.Cria_Comando("GLBSP_SERVIDOR_GERENCIADOR_PROCESSOS_LISTAR");

        commando.CommandType = CommandType.StoredProcedure;
        var parametros = new DbParameter[2];
        parametros[0] = dbBase.Cria_Parametro("@p_IdServidor");
        parametros[1] = dbBase.Cria_Parametro("@p_CodigoSistema");

        parametros[0].IsNullable = true;
        parametros[0].Value = idServidor;

        // System code 99 is passed through as 99, and any other code is sent as 50.
        parametros[1].Value = BaseUtility.GetCodigoSistema() == 99 ? 99 : 50;
        commando.Parameters.AddRange(parametros);

        try
        {
            var tabela = new DataTable();
            dbBase.ExecuteQuery(ref commando, ref tabela);

            return tabela;
        }
        finally
        {
            commando?.Dispose();
        }
    }
    #endregion

    #region [PROCEDURE OPERACAO]
    /// <summary>
    /// Returns the prompt only when there is no destination and processosDestino is non-empty. A
    /// destination value, or a null or empty list, returns string.Empty.
    /// </summary>
    public string ListarConfirmacoesAlocar(int? idDestino, string processosDestino)
    {
        // Se destino for "Nenhum" e o processo destino nao estiver vazio, entao remover o processo.
        if (!idDestino.HasValue && !string.IsNullOrEmpty(processosDestino))
        {
            return "Deseja realmente remover os processos do servidor?";
        }

        return string.Empty;
    }

    public string ListarConfirmacoesExcluirServidor(int idServidor)
    {
        // Se possuir processos, pergunta ao usuario se deseja realmente excluir.
        var processosServidor = ListarProcessosServidor(idServidor);

        // Any row returned for the server triggers the prompt, and no rows returns string.Empty.
        // Each call runs the full ListarProcessosServidor query.
        if (processosServidor.Rows.Count > 0)
        {
            return "Existem processos alocados para o servidor. Deseja realmente excluí-lo?";
        }

        return string.Empty;
    }

    /// <summary>
    /// All four values are nullable and may be sent as null; the procedure decides what a missing
    /// server or destination means.
    /// </summary>
    public void Alocar(int? idServidor, int? idDestino, string processosServidor, string processosDestino)
    {
        var dbBase = new csDALTelmerix();
        var commando = dbBase.Cria_Comando("GLBSP_SERVIDOR_GERENCIADOR_ALOCAR");
        commando.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[4];
        parametros[0] = dbBase.Cria_Parametro("@p_IdServidor");
        parametros[1] = dbBase.Cria_Parametro("@p_IdDestino");
        parametros[2] = dbBase.Cria_Parametro("@p_ProcessosServidor");
        parametros[3] = dbBase.Cria_Parametro("@p_ProcessosDestino");

        foreach (DbParameter param in parametros)
        {
            param.IsNullable = true;
        }

        parametros[0].Value = idServidor;
        parametros[1].Value = idDestino;
        parametros[2].Value = processosServidor;
        parametros[3].Value = processosDestino;

        commando.Parameters.AddRange(parametros);

        try
        {
            dbBase.ExecuteNonQuery(ref commando);
        }
        finally
        {
            commando?.Dispose();
        }
    }

    public int InserirServidor(string descricao, bool ativo)
    {
        var idServidor = OperacaoServidor('I', null, descricao, ativo);

        // Reading Value throws InvalidOperationException if the procedure did not write back an
        // integer id.
        return idServidor.Value;
    }

    public void AlterarServidor(int idServidor, string descricao, bool ativo)
    {
        OperacaoServidor('U', idServidor, descricao, ativo);
    }

    public void ExcluirServidor(int idServidor)
    {
        // Delete sends only the operation letter and the id, with description and active flag
        // going as null.
        OperacaoServidor('D', idServidor, null, null);
    }

    private int? OperacaoServidor(char operacao, int? idServidor, string descricao, bool? ativo)
    {
        csDALTelmerix dbBase = new csDALTelmerix();
        DbCommand commando = dbBase.Cria_Comando("GLBSP_SERVIDOR_GERENCIADOR_OPERACAO");
        commando.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[4];
        parametros[0] = dbBase.Cria_Parametro("@p_Operacao");
        parametros[1] = dbBase.Cria_Parametro("@p_IdServidor");
        parametros[2] = dbBase.Cria_Parametro("@p_DescricaoServidor");
        parametros[3] = dbBase.Cria_Parametro("@p_AtivoServidor");
        parametros[1].DbType = DbType.Int32;
        // As InputOutput, the parameter carries the id in for U and D and carries the new id back
        // out for I, where it starts as null.
        parametros[1].Direction = ParameterDirection.InputOutput;

        foreach (DbParameter param in parametros)
        {
            param.IsNullable = true;
        }

        parametros[0].Value = operacao;
        parametros[1].Value = idServidor;
        parametros[2].Value = descricao;
        parametros[3].Value = ativo;

        commando.Parameters.AddRange(parametros);

        try
        {
            // ParamLog is attached to the data-layer object just before executing and carries the
            // operation letter of this write; its other arguments are fixed strings.
            dbBase.ParamLog = new ParamLog[] { new ParamLog("glbServidorGerenciador", "id = {0}", "*", "GLB@GP_ServidorGerenciador", operacao, "1", "1") };
            dbBase.ExecuteNonQuery(ref commando);

            // `as int?` yields null when the returned value is not a boxed int, for example
            // DBNull.
            return parametros[1].Value as int?;
        }
        finally
        {
            commando?.Dispose();
        }
    }
    #endregion
}

/*
 * Wraps one stored procedure, GLBSP_EMAIL_ENVIO_OPERACAO, that inserts, updates, deletes and
 * batch-changes email-sending records, picked by a one-character operation code, plus a text query
 * that reads a record's history. Every public method builds a fresh data-access object through
 * CriarAcessoDados, so StringConexao is the only state shared between calls. The single-record
 * operations all go through ExecutarOperacao, which sends every column as a parameter and reads
 * the record id back from an input/output parameter. The batch Alterar builds its own, smaller
 * parameter set. Commands are disposed in finally blocks whether or not execution throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

public class EnvioEmail
    {
    /// <summary>
    /// When null or empty, CriarAcessoDados falls back to the data-access class's parameterless
    /// constructor.
    /// </summary>
    public string StringConexao { get; set; }
    /// <summary>
    /// Leaves StringConexao null, so every call uses the default data-access setup.
    /// </summary>
    public EnvioEmail()
    {

    }
    public EnvioEmail(string stringConexao)
    {
        StringConexao = stringConexao;
    }
    public void Alterar(string idsReenviar, string idsNaoReenviar, string idsExcluir, string excluidoPor)
    {
        DALTelmerix.csDALTelmerix csDALTelmerix = CriarAcessoDados();

        DbCommand cmd = csDALTelmerix.Cria_Comando("GLBSP_EMAIL_ENVIO_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddRange(new DbParameter[] {
                                          CriarParametro(csDALTelmerix,"@p_Operacao", aceitarNulos : false, valor : 'A'),
                                          CriarParametro(csDALTelmerix,"@p_ExcluidoPor", valor : excluidoPor),
                                          CriarParametro(csDALTelmerix,"@p_IdsReenviar", valor : idsReenviar),
                                          CriarParametro(csDALTelmerix,"@p_IdsNaoReenviar", valor : idsNaoReenviar),
                                          CriarParametro(csDALTelmerix,"@p_IdsExcluir", valor : idsExcluir)
                                                  });
        try
        {
            // The finally block disposes the command even when this call throws, and the exception
            // still reaches the caller.
            csDALTelmerix.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            if (cmd != null) cmd.Dispose();
        }
    }
    public void Alterar(
                    int id
             ,System.DateTime dataProcesso
             ,string emails
             ,bool enviado
             ,DateTime? dataEnvio
             ,bool reenviar
             ,int tentativas
             ,DateTime? excluidoEm
             ,string excluidoPor
             ,int origem
             ,int sistema
    )
    {
        ExecutarOperacao('U', id, dataProcesso, emails, enviado, dataEnvio
                                        , reenviar, tentativas, excluidoEm, excluidoPor, origem, sistema);
    }

    private DALTelmerix.csDALTelmerix CriarAcessoDados()
    {
        // A non-empty StringConexao selects the constructor that takes the SqlClient provider
        // name. Otherwise the parameterless one is used.
        return string.IsNullOrEmpty(StringConexao) ? new DALTelmerix.csDALTelmerix() : new DALTelmerix.csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
    }

    /// <summary>
    /// Direction and DbType are set only when supplied, so other parameters keep the provider
    /// defaults: input, with the type inferred from the value. IsNullable is set to true unless
    /// aceitarNulos is false, in which case it stays at its default.
    /// </summary>
    private DbParameter CriarParametro(DALTelmerix.csDALTelmerix csDALTelmerix, string nome, bool aceitarNulos = true, object valor = null, System.Data.ParameterDirection? parameterDirection = null, DbType? dbType = null)
    {
        var parm = csDALTelmerix.Cria_Parametro(nome);

        if (parameterDirection != null)
            parm.Direction = parameterDirection.Value;
        if (dbType != null)
            parm.DbType = dbType.Value;
        if (aceitarNulos)
            parm.IsNullable = true;
        // valor is assigned as-is, including null.
        parm.Value = valor;
        return parm;
    }

    /// <summary>
    /// Sends code 'D' with just the id. All other parameters take ExecutarOperacao's defaults:
    /// enviado and reenviar false, tentativas 0, and the rest null.
    /// </summary>
    public void Excluir(int id)
    {
        ExecutarOperacao('D', id);
    }
    /// <summary>
    /// Shared path for 'I', 'U' and 'D'. Because the arguments are optional, omitted fields still
    /// reach the procedure as parameters, holding null, false or 0.
    /// </summary>
    private int? ExecutarOperacao(char operacao, int? id = null, DateTime? dataProcesso = null
             , string emails = null
             , bool enviado = false
             , DateTime? dataEnvio = null
             , bool reenviar = false
             , int tentativas = 0
             , DateTime? excluidoEm = null
             , string excluidoPor = null
             , int? origem = null
             , int? sistema = null
    )
    {
        DALTelmerix.csDALTelmerix csDALTelmerix = CriarAcessoDados();

        DbCommand cmd = csDALTelmerix.Cria_Comando("GLBSP_EMAIL_ENVIO_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        // InputOutput lets the procedure write the id back. On insert the id goes in as null, and
        // the new id is read from this parameter afterwards.
        var parmId = CriarParametro(csDALTelmerix,"@p_Id", valor: id, parameterDirection: System.Data.ParameterDirection.InputOutput, dbType: DbType.Int32);

        cmd.Parameters.AddRange(new DbParameter[] {
                                          CriarParametro(csDALTelmerix,"@p_Operacao",aceitarNulos : false, valor : operacao),
                                          parmId,
                                          CriarParametro(csDALTelmerix,"@p_DataProcesso", valor : dataProcesso),
                                          CriarParametro(csDALTelmerix,"@p_Emails", valor : emails),
                                          CriarParametro(csDALTelmerix,"@p_Enviado", valor : enviado),
                                          CriarParametro(csDALTelmerix,"@p_DataEnvio", valor : dataEnvio),
                                          CriarParametro(csDALTelmerix,"@p_Reenviar", valor : reenviar),
                                          CriarParametro(csDALTelmerix,"@p_Tentativas", valor : tentativas),
                                          CriarParametro(csDALTelmerix,"@p_ExcluidoEm", valor : excluidoEm),
                                          CriarParametro(csDALTelmerix,"@p_ExcluidoPor", valor : excluidoPor),
                                          CriarParametro(csDALTelmerix,"@p_Origem", valor : origem),
                                          CriarParametro(csDALTelmerix,"@p_Sistema", valor : sistema)
                                                  });
        try
        {
            csDALTelmerix.ExecuteNonQuery(ref cmd);
            // The as int? cast yields null, rather than throwing, when the returned value is
            // DBNull or is not a boxed Int32.
            return parmId.Value as int?;
        }
        finally
        {
            if(cmd !=null) cmd.Dispose();
        }
    }

    public int Inserir(System.DateTime dataProcesso
             , string emails
             , bool enviado
             , DateTime? dataEnvio
             , bool reenviar
             , int tentativas
             , DateTime? excluidoEm
             , string excluidoPor
             , int origem
             , int sistema
    )
    {
        // id is omitted here, so @p_Id goes in as null.
        var id = ExecutarOperacao('I', dataProcesso: dataProcesso, emails: emails, enviado: enviado, dataEnvio: dataEnvio
                                        , reenviar: reenviar, tentativas: tentativas 
                                        , excluidoEm: excluidoEm, excluidoPor : excluidoPor, origem :origem, sistema : sistema);
        // Throws InvalidOperationException when the procedure leaves @p_Id without an integer
        // value.
        return id.Value;
    }
    public DataTable ListarOcorrencias(int idEnvio)
    {
        DALTelmerix.csDALTelmerix csDALTelmerix = CriarAcessoDados();

        #region Comando sql

        // A row whose ocorrencia is null or empty is reported with the success text, and other
        // rows show the stored message. For example, a row with ocorrencia '' comes back as
        // 'Enviado com sucesso'.
        string sql = $@"SELECT data ,CASE WHEN ISNULL(ocorrencia,'') = '' THEN 'Enviado com sucesso' ELSE 
                                ocorrencia END AS ocorrencia FROM glbEmailEnvioHistorico 
        WHERE id_envio = {idEnvio}";
        #endregion
        DbCommand cmd = csDALTelmerix.Cria_Comando(sql);
        cmd.CommandType = CommandType.Text;

        try
        {
            DataTable dtRetorno = new DataTable();
            csDALTelmerix.ExecuteQuery(ref cmd, ref dtRetorno);
            return dtRetorno;
        }
        finally
        {
            if (cmd != null) cmd.Dispose();
        }
    }
}

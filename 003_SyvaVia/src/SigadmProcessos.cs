/*
 * Backs an administration screen for background processes. It maps numeric process codes to short
 * codes, reads and writes server, process, folder and key/value settings through stored procedures
 * or inline SQL, and builds HTML status cards for a page. Each database method creates its own
 * data-access object on the connection string chosen by the constructor, so methods share no
 * connection between calls; the two collection-letter updates use the log connection string
 * instead. Cards come from SetarInformacoesProcessos, which picks the codes to show, loads the
 * process rows once, then resolves labels and renders each card through SetarValoresPaineis,
 * SetarValoresProcesso and AlterarStatus. Switching a server on or off updates its row before
 * writing a process log entry, and the occurrence-log methods list and resolve rows grouped by
 * description and location.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.Security;
using DALTelmerix;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Linq;

/// <summary>
/// Holds no mutable state apart from the connection string; the two code dictionaries are built per
/// instance and only read afterwards, so separate instances behave the same.
/// </summary>
public class SigadmProcessos
{
    /// <summary>
    /// Read by nearly every database method as it builds its data-access object. It is assigned
    /// only in the constructors and never changed afterwards.
    /// </summary>
    private string _stringConexao = string.Empty;

    // Dicionário com a descrição dos processos passível do SIGADM iniciar ou parar o serviço
    public Dictionary<int, string> Processos { get; } = new Dictionary<int, string>
    {
        { 1, "BOL" },
        { 2, "LEE" },
        { 3, "SMS" },
        { 4, "EEM" },
        { 5, "GRE" },
        { 6, "BKP_DB" },
        { 7, "ALE" },
        { 8, "LCO" },
        { 9, "ACO" },
        { 10, "BKP_CD" },
        { 11, "BKP_AC" },
        { 12, "BKP_AD" },
        { 13, "BKP_DD" },
        { 29, "XML" },
        { 30, "INF" },

        { 501, "SAAS_MT" },
        { 502, "SAAS_BDB" },
        { 503, "SAAS_BDD" },
        { 504, "SAAS_BCD" },

        { 1000, "SMS" },
        { 1001, "BOL" },
        { 1002, "IBD" },
        { 1003, "ALE" },
        { 1004, "CSL" },
        { 1005, "GOM" },
        { 1006, "LEC" },
        { 1007, "CCO" },
        { 1008, "PCO" },
        { 1009, "PSP" },
        { 1010, "IFR" },
        { 1011, "RPG" },
        { 1012, "PRC" },
        { 1013, "CCE" },
        { 1014, "ECC" },
        { 1015, "BKP_DB" },
        { 1016, "CBO" },
        { 1017, "DRI" },
        { 1018, "ESC" },
        { 1019, "RIF" },
        { 1020, "RPE" },
        { 1021, "PDE" },
        { 1022, "RMP" },
        { 1023, "RMC" },
        { 1024, "BKP_DD" },
        { 1025, "BKP_CD" },
        { 1026, "BKP_AC" },
        { 1027, "BKP_AD" },
        { 1029, "REP" },
        { 1030, "ANL" },
        { 1031, "VCS" },
        { 1032, "PCT" },
        { 1033, "AVD" },
        { 1034, "RMD" },
        { 1035, "RTD" },
        { 1036, "AVF" },
        { 1037, "RFE" },
        { 1038, "EMC" },
        { 1039, "PEC" },
        { 1042, "IRI" },
        { 1043, "IRC" },
        { 1044, "CCA" },
        { 1046, "PIX" },
        { 1047, "PJB" },
        { 3000, "GAD" },
        { 3001, "GPI" },
        { 3002, "GRP" },
        { 1049, "PDX" },
        { 1050, "GRV" },
        { 1051, "PCE" },
        { 1052, "PDL" },
        { 1053, "RCE" }
    };

    /// <summary>
    /// Maps a process code to the date key handed to the archiving procedure.
    /// ArmazenarOcorrenciasLog throws for any code not listed, so only 0, 1018 and 1019 can be
    /// archived. Code 0 has no entry in Processos, so ListarLogGerenciador and
    /// ResolverLogGerenciador reject it even though archiving accepts it.
    /// </summary>
    public Dictionary<int, string> ProcessosLogOcorrencias { get; } = new Dictionary<int, string>
    {
        { 0, "GLB_PROCESSOSLOG_OCORRENCIAS_DATA" },
        { 1018, "ES_PROCESSOSLOG_OCORRENCIAS_DATA" },
        { 1019, "RE_PROCESSOSLOG_OCORRENCIAS_DATA" },
    };

    /// <summary>
    /// Takes the main connection string from BaseUtility.Retorna_StringConexao, so every later call
    /// runs against whatever that helper returns at construction time.
    /// </summary>
    public SigadmProcessos()
    {
        _stringConexao = BaseUtility.Retorna_StringConexao();
    }

    /// <summary>
    /// Stores the given connection string as it is, with no check, and every method that reads
    /// _stringConexao will then use it. The two collection-letter updates still use the log
    /// connection string from BaseUtility.
    /// </summary>
    public SigadmProcessos(string StringConexao)
    {
        _stringConexao = StringConexao;
    }

    /// <summary>
    /// Runs the manager-listing stored procedure with no parameters and returns the rows it
    /// produces. GetUsuariosOcorrenciasGerenciador depends on this and reads only the first row.
    /// </summary>
    public DataTable RecuperaInformacoesGerenciadorProcesso()
    {
        DataTable _dt = new DataTable();
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("GLBSP_SIGADMPROCESSOS_GERENCIADOR_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        try
        {
            // ExecuteQuery fills the table through the ref argument, and that table is what the
            // method returns.
            _DAL.ExecuteQuery(ref cmd, ref _dt);
            return _dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            // Runs on success and on failure alike: it releases the command and closes the
            // connection that the query opened.
            cmd.Dispose();
            _DAL.FechaConexao();
            _dt.Dispose();
        }
    }

    /// <summary>
    /// Lists the servers through ServidorGerenciador and adds two computed columns to each row, a
    /// display label and a status code. The status codes are -1 for no machine, 0 for disabled or
    /// incomplete, 1 for healthy and 2 for alert.
    /// </summary>
    public DataTable GetDadosGerenciador()
    {
        // Taken once, so every row is judged against the same moment. It is compared directly with
        // the stored ligado_em and ult_execucao values, with no time-zone conversion.
        DateTime agora = DateTime.Now;
        ServidorGerenciador serverGerenciador = new ServidorGerenciador();
        DataTable dt = serverGerenciador.ListarServidores();

        // The new columns exist only in this in-memory table. If the table from ListarServidores
        // already had a column with either name, Columns.Add would throw a DuplicateNameException.
        dt.Columns.Add("server", typeof(string));
        dt.Columns.Add("status_atual", typeof(int));//-1->indefinido 0->desabilitado 1->verde 2->alerta

        // Status_atual -> -1: indefinido | 0: desabilitado | 1: ok | 2: alerta

        foreach (DataRow row in dt.Rows)
        {
            // The label is set before any check, so rows without a machine still get one. For
            // example, id 3 with a null machine gives "3 - ", because DBNull turns into an empty
            // string.
            row["server"] = $"{row["id"]} - {row["maquina"]}";

            // The checks run in a fixed order and the first match wins. A missing machine gives
            // -1. Otherwise a missing or zero Status, a missing or zero ativo, or a missing
            // ligado_em or ult_execucao each give 0. Only rows that pass all of these reach the
            // time test.
            if (Convert.IsDBNull(row["maquina"]) || string.IsNullOrWhiteSpace(row["maquina"].ToString()))
            {
                row["status_atual"] = -1;
                continue;
            }

            if (Convert.IsDBNull(row["Status"]) || Convert.ToInt32(row["Status"]) == 0)
            {
                row["status_atual"] = 0;
                continue;
            }

            if (Convert.IsDBNull(row["ativo"]) || Convert.ToInt32(row["ativo"]) == 0)
            {
                row["status_atual"] = 0;
                continue;
            }

            if (Convert.IsDBNull(row["ligado_em"]))
            {
                row["status_atual"] = 0;
                continue;
            }

            if (Convert.IsDBNull(row["ult_execucao"]))
            {
                row["status_atual"] = 0;
                continue;
            }

            DateTime ligado_em = Convert.ToDateTime(row["ligado_em"]);
            DateTime ult_execucao = Convert.ToDateTime(row["ult_execucao"]);

            // An alert needs two things: the 15-minute grace period since the server was switched
            // on must have passed, and the last run must be more than 15 minutes old. Example:
            // switched on at 10:00 with last run at 10:20. At 10:40 the time is past 10:15 and 20
            // minutes have passed, so status is 2. At 10:30 only 10 minutes have passed, so status
            // is 1.
            if (agora > ligado_em.AddMinutes(15))
            {
                if (agora.Subtract(ult_execucao).TotalMinutes > 15)
                {
                    row["status_atual"] = 2;
                    continue;
                }
            }

            // Reached while the server is still within its grace period after being switched on,
            // or when its last run is recent enough.
            row["status_atual"] = 1;
        }

        return dt;
    }

    /// <summary>
    /// Splits the usuarios_ocorrencias field of the first manager row on commas. It needs at least
    /// one row, because Rows[0] throws on an empty table. Items are neither trimmed nor filtered:
    /// "a, b" gives "a" and " b", and a null or empty field gives a list holding one empty string.
    /// </summary>
    public List<string> GetUsuariosOcorrenciasGerenciador()
    {
        var dt = RecuperaInformacoesGerenciadorProcesso();
        DataRow row = dt.Rows[0];
        string usuariosOcorrencias = row["usuarios_ocorrencias"].ToString();

        List<string> contatos = new List<string>();

        foreach (var item in usuariosOcorrencias.Split(','))
        {
            contatos.Add(item);
        }

        return contatos;
    }

    /// <summary>
    /// Lists process rows through a stored procedure. Exactly one of the two parameters carries a
    /// value. A non-blank process code is sent as the filter. A null or blank code sends instead an
    /// application type derived from the current system code.
    /// </summary>
    public DataTable RecuperaInformacoesProcessos(string processo)
    {
        DataTable _dt = new DataTable();
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("GLBSP_SIGADMPROCESSOS_PROCESSOS_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[2];

        parametros[0] = _DAL.Cria_Parametro("@p_Processo");
        parametros[1] = _DAL.Cria_Parametro("@p_TipoAplicacao");

        if (string.IsNullOrWhiteSpace(processo))
        {
            int Sistema = BaseUtility.GetCodigoSistema();
            parametros[0].Value = null;
            // Maps the system code to the application type: 99 gives 0, 87 gives 2, and anything
            // else gives 1. For example, system 50 sends 1. SetarInformacoesProcessos always takes
            // this branch because it passes null.
            parametros[1].Value = Sistema == 99 ? 0 : Sistema == 87 ? 2 : 1;
        }
        else
        {
            parametros[0].Value = processo;
            parametros[1].Value = null;
        }

        cmd.Parameters.AddRange(parametros);
        try
        {
            _DAL.ExecuteQuery(ref cmd, ref _dt);
            return _dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
            _dt.Dispose();
        }
    }

    /// <summary>
    /// Returns every column of the remittance folder settings for one file type, plus the bank
    /// name. Because of the inner join, a folder row whose bank code has no match in atbancos is
    /// left out.
    /// </summary>
    public DataTable RecuperaCaminhoArquivos(int tipo_arq)
    {
        DataTable _dt = new DataTable();
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("Select a.*, b.nomebanco From sgArquivos_Remessa_Caminho_Arq as a Inner Join atbancos as b on b.codbanco = a.banco Where  tipo_arq = " + tipo_arq.ToString());
        cmd.CommandType = CommandType.Text;

        try
        {
            _DAL.ExecuteQuery(ref cmd, ref _dt);
            return _dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
            _dt.Dispose();
        }
    }

    /// <summary>
    /// Writes one remittance-folder change through a stored procedure. The operation letter is
    /// passed through unchanged. A ParamLog entry is attached to the data-access object before the
    /// command runs, so the audit description travels with this execution.
    /// </summary>
    public void CaminhoArquivosOperacao(int tipo_arq, char operacao, int banco, string caminho, int? tipo_transmissao)
    {
        DataTable _dt = new DataTable();
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("GLBSP_CAMINHO_ARQUIVOS_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[5];

        parametros[0] = _DAL.Cria_Parametro("@p_Tipo_Arq");
        parametros[1] = _DAL.Cria_Parametro("@p_Operacao");
        parametros[2] = _DAL.Cria_Parametro("@p_Banco");
        parametros[3] = _DAL.Cria_Parametro("@p_Caminho");
        parametros[4] = _DAL.Cria_Parametro("@p_Tipo_Transmissao");

        parametros[0].Value = tipo_arq;
        parametros[1].Value = operacao;
        parametros[2].Value = banco;
        parametros[3].Value = caminho;
        // A null transmission type is sent as 0, so the procedure always receives a number.
        parametros[4].Value = tipo_transmissao ?? 0;

        cmd.Parameters.AddRange(parametros);
        try
        {
            // Picks the audit description from the file type: 40 and 20 have their own labels, and
            // any other type falls to the electronic payment label. For example, type 30 is logged
            // as electronic payment.
            string descricao = tipo_arq == 40 ? "Parâmetros - Remessa de Débito em C/C - Pastas" : tipo_arq == 20 ? "Parâmetros - Remessa de Cobrança - Pastas" : "Parâmetros - Remessa Pagamento Eletrônico - Pastas";
            // The ParamLog names the folder table, a key filter with two placeholders, the columns
            // to record with their display captions, the description and the operation letter. It
            // must be assigned before ExecuteNonQuery to go with this command.
            _DAL.ParamLog = new ParamLog[]{
				new ParamLog("sgArquivos_Remessa_Caminho_Arq", "tipo_arq = {0} and banco = {1}", "banco as Banco, caminho as Pasta", descricao, operacao, "0;2", "0;2", 0)
			};
            _DAL.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
            _dt.Dispose();
        }
    }

    /// <summary>
    /// Marks every remittance row of the given file type as read and stamps it with the server's
    /// current time. There is no other filter, so rows already marked as read are stamped again.
    /// </summary>
    public void MarcarRemessaLido(int tipo_arq)
    {
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("Update sgArquivos_Remessa Set lido = 1, data_lido = GETDATE() Where tipo_arq = " + tipo_arq.ToString());
        cmd.CommandType = CommandType.Text;

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception("[LimparLogCobranca]" + ex.Message);
        }
    }

    /// <summary>
    /// Soft-deletes pending collection-letter sends by setting excluido_em and excluido_por. A row
    /// qualifies if it was never sent and has no send date, or if it is flagged for resend, and it
    /// is not already deleted. This variant takes rows with a non-zero processo_carta.
    /// DesativarEnvioProcessoCobranca takes the rows where it is zero or null, so the two methods
    /// never touch the same row.
    /// </summary>
    public void DesativarEnvioCartasCobranca()
    {
        csDALTelmerix _DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_Log(), "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("Update sgcartacobranca_envio Set excluido_em = getdate(), excluido_por = @p_usuario Where ( (ISNULL(enviado,0) = 0 and data_envio is null) or ISNULL(reenviar,0) = 1 ) and isnull(processo_carta,0) <> 0 and excluido_em is null");
        cmd.CommandType = CommandType.Text;
        // Membership.GetUser() returns the signed-in user. Outside an authenticated request it
        // returns null, and reading UserName then throws before any update runs.
        cmd.Parameters.Add(_DAL.Cria_Parametro("@p_usuario", Membership.GetUser().UserName));

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception("[DesativarEnvioCartasCobranca]" + ex.Message);
        }
    }

    /// <summary>
    /// Same update as DesativarEnvioCartasCobranca on the same log connection, but limited to rows
    /// whose processo_carta is null or zero.
    /// </summary>
    public void DesativarEnvioProcessoCobranca()
    {
        csDALTelmerix _DAL = new csDALTelmerix(BaseUtility.Retorna_StringConexao_Log(), "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("Update sgcartacobranca_envio Set excluido_em = getdate(), excluido_por = @p_usuario Where ( (ISNULL(enviado,0) = 0 and data_envio is null) or ISNULL(reenviar,0) = 1 ) and isnull(processo_carta,0) = 0 and excluido_em is null");
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.Add(_DAL.Cria_Parametro("@p_usuario", Membership.GetUser().UserName));

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception("[DesativarEnvioProcessoCobranca]" + ex.Message);
        }
    }

    /// <summary>
    /// Returns the return-file folder settings for one file type, joined with the bank name.
    /// consolidarArq is turned into 0 when NULL, so callers never see DBNull in that column.
    /// </summary>
    public DataTable RecuperaCaminhoArquivosRetorno(int tipo_arq)
    {
        DataTable _dt = new DataTable();
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("Select a.id, a.banco, a.caminho, isnull(a.consolidarArq,0) as consolidarArq, a.caminhoProcessado, b.nomebanco From sgArquivos_Retorno_Caminho_Arq as a Inner Join atbancos as b on b.codbanco = a.banco Where  tipo_arq = " + tipo_arq.ToString());
        cmd.CommandType = CommandType.Text;

        try
        {
            _DAL.ExecuteQuery(ref cmd, ref _dt);
            return _dt;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
            _dt.Dispose();
        }
    }

    /// <summary>
    /// Writes one return-folder change through a stored procedure, with both folders and the
    /// consolidation flag. The nullable flag is passed as given, and the audit ParamLog is attached
    /// first, as in CaminhoArquivosOperacao.
    /// </summary>
    public void CaminhoArquivosRetornoOperacao(int tipo_arq, char operacao, int banco, string caminho, string caminhoProcessado, bool? consolidarArq)
    {
        DataTable _dt = new DataTable();
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("GLBSP_CAMINHO_ARQUIVOS_RETORNO_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[6];

        parametros[0] = _DAL.Cria_Parametro("@p_Tipo_Arq");
        parametros[1] = _DAL.Cria_Parametro("@p_Operacao");
        parametros[2] = _DAL.Cria_Parametro("@p_Banco");
        parametros[3] = _DAL.Cria_Parametro("@p_Caminho");
        parametros[4] = _DAL.Cria_Parametro("@p_CaminhoProcessado");
        parametros[5] = _DAL.Cria_Parametro("@p_ConsolidarArq");

        parametros[0].Value = tipo_arq;
        parametros[1].Value = operacao;
        parametros[2].Value = banco;
        parametros[3].Value = caminho;
        parametros[4].Value = caminhoProcessado;
        parametros[5].Value = consolidarArq;

        cmd.Parameters.AddRange(parametros);
        try
        {
            // Starts from the collection-return label and overrides it for types 2, 3, 40 and 41.
            // For example, type 1 keeps the collection-return label and type 41 gets the Pix
            // label.
            string descricao = "Parâmetros - Retorno de Cobrança - Pastas";
            if (tipo_arq == 2)
            {
                descricao = "Parâmetros - Retorno Pagamento Eletrônico - Pastas";
            }
            else if (tipo_arq == 3)
            {
                descricao = "Parâmetros - Leitura de Extrato C/C - Pastas";
            }
            else if (tipo_arq == 40)
            {
                descricao = "Parâmetros de Retorno de Débito em C/C - Pastas";
            }
            else if (tipo_arq == 41)
            {
                descricao = "Parâmetros - Retorno de Cobrança Bancária Pix - Pastas";
            }
            // Records four columns for the audit entry, including the processed folder and the
            // consolidation flag, under the description chosen above.
            _DAL.ParamLog = new ParamLog[]{
				new ParamLog("sgArquivos_Retorno_Caminho_Arq", "tipo_arq = {0} and banco = {1}", "banco as Banco, caminho as Pasta, caminhoProcessado as Processado, consolidarArq as Consolidar", descricao, operacao, "0;2", "0;2", 0)
			};
            _DAL.ExecuteNonQuery(ref cmd);
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
            _dt.Dispose();
        }
    }

    /***
     * Início --> Ligar / Desligar servidor + logs
     ***/
    public void AtivarServidor(string idServidor, string servidor, string usuario)
    {
        // Switches the server on, then writes a type-0 log entry naming the user. The log is
        // written only after the update succeeds. If either step throws, a second log entry is
        // attempted with the error text and the method name before rethrowing. If that write also
        // fails, its exception replaces the original one.
        try
        {
            string descricao = $"Servidor do gerenciador {servidor} foi ligado pelo usuário: {usuario}";

            // The update comes first, so a failed update never leaves a log entry claiming the
            // server was switched on.
            AtivarDesativarServidor(idServidor, true);
            GravaLog(0, descricao, string.Empty, idServidor);
        }
        catch (Exception ex)
        {
            GravaLog(0, ex.Message, "AtivarServidor", idServidor);
            throw;
        }
    }

    /// <summary>
    /// Mirror of AtivarServidor. It clears the active flag, stamps desligado_em instead of
    /// ligado_em, and logs the switch-off with the same error handling.
    /// </summary>
    public void DesativarServidor(string idServidor, string servidor, string usuario)
    {
        try
        {
            string descricao = $"Servidor do gerenciador {servidor} foi desligado pelo usuário: {usuario}";

            AtivarDesativarServidor(idServidor, false);
            GravaLog(0, descricao, string.Empty, idServidor);
        }
        catch (Exception ex)
        {
            GravaLog(0, ex.Message, "DesativarServidor", idServidor);
            throw;
        }
    }

    /// <summary>
    /// Shared by SetarValorChave, which passes no operation, and ExcluirChave, which passes "D".
    /// Each call writes or removes a single key in one stored-procedure call.
    /// </summary>
    private void Parametros_Operacao(string chave, string valor, string operacao)
    {
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);

        DbCommand cmd = _DAL.Cria_Comando("GLBSP_SIGADMPROCESSOS_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[3];

        parametros[0] = _DAL.Cria_Parametro("@p_Operacao");
        parametros[1] = _DAL.Cria_Parametro("@p_Chave");
        parametros[2] = _DAL.Cria_Parametro("@p_Valor");

        parametros[0].Value = operacao;
        parametros[1].Value = chave;
        parametros[2].Value = valor;

        cmd.Parameters.AddRange(parametros);

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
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
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
        }
    }

    private void AtivarDesativarServidor(string id, bool ativar)
    {
    // Only the column name is put into the text, and it is chosen in code: true stamps ligado_em,
    // false stamps desligado_em. The id, flag and time go through parameters. ativo is set to the
    // flag in both cases.
    var sql = $@"UPDATE glbServidorGerenciador
                    SET ativo = @p_Ativar
       ,{(ativar ? "ligado_em" : "desligado_em")}    = @p_Data
                    WHERE id      = @p_IdServidor";

        // This uses _stringConexao, and the connection is never closed explicitly here.
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando(sql);
        cmd.CommandType = CommandType.Text;
    DbParameter[] parametros = 
            {
            _DAL.Cria_Parametro("@p_IdServidor"),
            _DAL.Cria_Parametro("@p_Ativar"),
            _DAL.Cria_Parametro("@p_Data"),
        };

        // Every parameter is marked as nullable before its value is assigned.
        foreach (DbParameter parametro in parametros)
        {
            parametro.IsNullable = true;
        }

        parametros[0].Value = id;
        parametros[1].Value = ativar;
        // The time is sent as text in dd/MM/yyyy HH:mm:ss form, so the database must read the day
        // before the month. The ligado_em written here is what GetDadosGerenciador uses for its
        // 15-minute grace period.
        parametros[2].Value = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");

        cmd.Parameters.AddRange(parametros);

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
        }
        finally
        {
            cmd?.Dispose();
        }

    }

    /// <summary>
    /// Passes a null operation, unlike ExcluirChave which passes "D". The stored procedure receives
    /// the key and the value together.
    /// </summary>
    public void SetarValorChave(string chave, string valor)
    {
        Parametros_Operacao(chave, valor, null);
    }

    /// <summary>
    /// Sends a null value with the "D" operation, so only the key identifies what is removed.
    /// </summary>
    public void ExcluirChave(string chave)
    {
        Parametros_Operacao(chave, null, "D");
    }

    /// <summary>
    /// Reads the value of one key from paramSistema_adm, limited to codigo 0. The key goes in as a
    /// parameter. The string overload of ExecuteQuery fills response, which starts as an empty
    /// string.
    /// </summary>
    public string RecuperarValorChave(string chave)
    {
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("Select valor from paramSistema_adm where codigo = 0 and chave = @p_chave");
        cmd.CommandType = CommandType.Text;

        DbParameter[] parametros = 
        {
            _DAL.Cria_Parametro("@p_chave", chave)
        };
        parametros[0].IsNullable = true;

        cmd.Parameters.AddRange(parametros);

        string response = string.Empty;
        try
        {
            _DAL.ExecuteQuery(ref cmd, ref response);
            return response;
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
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
        }
    }

    /// <summary>
    /// Inserts one row into the process log. Every value is sent as a string parameter, including
    /// tipo and the timestamp. descricao and local are trimmed, so neither may be null: Trim on a
    /// null string throws before the insert runs. The callers here pass string.Empty for local when
    /// there is no location.
    /// </summary>
    public void GravaLog(int tipo, string descricao, string local, string idServidor)
    {
        string response = string.Empty;

        response = @" 	insert into glbSigadmProcessoLog ( data,descricao,local,tipo, id_servidor ) ";
        response += " values ( @p_dataTime,@p_descricao,@p_local ,@p_tipo, @p_idServidor )";

        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando(response);
        cmd.CommandType = CommandType.Text;

        DbParameter[] parametros = 
        {
            _DAL.Cria_Parametro("@p_tipo", tipo.ToString()),
            _DAL.Cria_Parametro("@p_descricao", descricao.Trim()),
            _DAL.Cria_Parametro("@p_local", local.Trim()),
            _DAL.Cria_Parametro("@p_idServidor", idServidor),
            _DAL.Cria_Parametro("@p_dataTime", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"))
        };

        for (int i = 0; i < parametros.Length; i++)
        {
            parametros[i].IsNullable = true;
        }

        cmd.Parameters.AddRange(parametros);

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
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
            _DAL = null;

            if (cmd != null)
                cmd.Dispose();
        }
    }
    /***
     * Fim --> Ligar / Desligar servidor + logs
     ***/


    public string GetSiglaProcesso(int idProcesso)
    {
        // TryGetValue sets response to null when the code is unknown. The method therefore returns
        // null in that case, not the initial empty string. For example, 1028 gives null.
        string response = string.Empty;

        Processos.TryGetValue(idProcesso, out response);

        return response;
    }

    /// <summary>
    /// Reads the update-required key and returns an empty string when it is missing or blank,
    /// without trying to decrypt. Otherwise the stored text is decrypted before it is returned.
    /// </summary>
    public string GetVersaoAtualizar()
    {
        var versao = RecuperarValorChave("[GP]REQUER_ATUALIZACAO");

        if (string.IsNullOrWhiteSpace(versao))
        {
            return string.Empty;
        }

        return SolvaDex.CryptorEngine.Decrypt(versao, true);
    }

    /***
     * Setar informações (no frontend) dos processos passíveis do SIGADM iniciar
     */
    public void SetarInformacoesProcessos(Control wrapperPaineis)
    {
        // dt is declared outside the try so the using block further down can take ownership of it.
        // cod_paineisExibir ends up as a semicolon-separated list of process codes, in the order
        // the cards will appear.
        DataTable dt = null;
        string cod_paineisExibir = string.Empty;

        try
        {
            int Sistema = BaseUtility.GetCodigoSistema();

            // Verifica se existe a chave de painéis a exibir
            ParamSistema paramSis = new ParamSistema();
            // The loop below reads the returned list as key/value pairs: even positions hold keys
            // and odd positions hold values. Only a GP_PAINEIS pair with a non-blank value sets
            // the list, and if several appear, the last one wins.
            ArrayList parametros = paramSis.ListaParametrosValor(0, "'GP_PAINEIS'", BaseUtility.GetCodigoSistema());

            // The per-system defaults apply only when nothing comes back. If entries come back but
            // none has a usable GP_PAINEIS value, the list stays empty and no card is added at
            // all.
            if (parametros != null && parametros.Count > 0)
            {
                for (int i = 0; i < parametros.Count; i += 2)
                {
                    if (parametros[i].ToString() == "GP_PAINEIS" && !string.IsNullOrWhiteSpace(parametros[i + 1].ToString()))
                    {
                        cod_paineisExibir = parametros[i + 1].ToString();
                    }
                }
            }
            else
            {
                // Fallback lists keyed by the system code; any code not listed falls to the
                // default set of eight. Some lists include codes that Processos lacks, such as
                // 1028 and 1045, and the per-card try/catch below drops those codes.
                switch (Sistema)
                {
                    /* CONDOMÍNIOS */
                    case 50:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027;1002;1005;1018;1019;1017;1010;1022;1020;1023;1012;1016;1007;1013;1021;1008;1001;1032;1031;1014;1006;1011;1004;1033;1034;1035;1036;1037;1038;1039;1029;1030;1042;1028;1043;1044;1045;1046;1047;1049;1050;1051;1052;1053";
                        break;
                    /* CONDOMÍNIOS (NW) */
                    case 85:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027;1002;1005;1019;1022;1020;1023;1012;1016;1007;1013;1021;1008;1001;1032;1031;1006;1029;1030;1035;1034;1039;1028;1043;1045;1046;1047;1049;1050;1051;1052;1053";
                        break;
                    /* ASSOCIAÇÕES */
                    case 82:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027;1005;1018;1010;1011;1004";
                        break;
                    /* COOPERATIVAS */
                    case 83:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027";
                        break;
                    /* ECRD */
                    case 84:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027";
                        break;
                    /* SINDICATOS */
                    case 86:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027";
                        break;
                    /* INCORPORADORAS */
                    case 99:
                        // This list uses only the low codes from the first block of Processos.
                        // Codes 13 and 29 exist in that block but are not shown here.
                        cod_paineisExibir = "1;4;8;9;7;5;2;3;6;10;11;12;30;501;502;503;504";
                        break;
                    /* SC_SAAS */
                    case 87:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027";
                        break;
                    /* SP_SAAS */
                    case 88:
                        // 1028 has no entry in Processos, so its card is skipped quietly and 1046
                        // still shows.
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027;1019;1028;1046";
                        break;
                    /* Desenvolvimento */
                    case 89:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027";
                        break;
                    case 90:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027;1002;1005;1019;1017;1022;1020;1023;1012;1016;1001;1014;1038;1042;1028;1044;1045;1046;1047";
                        break;
                    default:
                        cod_paineisExibir = "1003;1009;1000;1025;1015;1024;1026;1027";
                        break;
                }
            }

            // Splitting on ';' yields empty items for doubled or trailing separators. The Where
            // below filters them out, so "1003;;1009;" gives two cards.
            if (!string.IsNullOrWhiteSpace(cod_paineisExibir))
            {
                var processosExibir = cod_paineisExibir.Split(';');
                if (processosExibir != null && processosExibir.Length > 0)
                {
                    // Loads all process rows once, using the system-derived type filter because
                    // the code is null. Each card then looks up its row in memory. The using
                    // disposes the table after the loop.
                    using (dt = RecuperaInformacoesProcessos(null))
                    {
                        foreach (var codigo in processosExibir.Where(w => !string.IsNullOrWhiteSpace(w)))
                        {
                            // Each code has its own try, so one failing card does not stop the
                            // others. Errors that skip the card include a non-numeric code, a code
                            // missing from Processos, no matching row, or a failure while building
                            // the card.
                            try
                            {
                                string chave = string.Empty,
                                       titulo = string.Empty,
                                       sub = string.Empty,
                                       css = string.Empty,
                                       aspx = string.Empty;

                                // int.Parse throws for text like "10a".
                                // RecuperarInformacoesProcesso throws for codes missing from
                                // Processos. Both failures end in the catch below.
                                RecuperarInformacoesProcesso(int.Parse(codigo), ref chave, ref titulo, ref sub, ref css, ref aspx);

                                // Retorna o row de cada Processo, com as informações do paínel
                                DataRow row = dt.Select($"Processo = '{chave}'")[0];

                                // Criando os objetos (Html)
                                HtmlGenericControl divWrapperPaineis;
                                divWrapperPaineis = new HtmlGenericControl("div");
                                // This outer div carries the grid classes; the card itself is
                                // built inside it.
                                divWrapperPaineis.Attributes.Add("class", "card-wrapper col-lg-3 col-md-6");

                                HtmlGenericControl divBoxPainel = SetarValoresPaineis(row, Sistema, titulo, sub, css, aspx);
                                divWrapperPaineis.Controls.Add(divBoxPainel);

                                // Adiciona a div wrapper no objeto principal, com os painéis 
                                wrapperPaineis.Controls.Add(divWrapperPaineis);
                            }
                            catch
                            {
                                // ignora caso não exista o código enviado
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Empties the container and rebuilds every card from fresh database rows. A null container
    /// does nothing and raises no error.
    /// </summary>
    public void AtualizarPaineis(Control wrapperPaineis)
    {
        try
        {
            // Limpa os objetos atuais e adiciona os painéis novamente
            if (wrapperPaineis != null)
            {
                wrapperPaineis.Controls.Clear();
                SetarInformacoesProcessos(wrapperPaineis);
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Sets chave from Processos and fills the display fields for that short code.
    /// Processos[codProcesso] throws KeyNotFoundException for an unknown code. Short codes without
    /// a case (XML, GAD, GPI, GRP) leave titulo, sub, css and aspx as the caller passed them, which
    /// here is empty. Such a card still renders, with an empty title and no link target.
    /// </summary>
    private void RecuperarInformacoesProcesso(int codProcesso, ref string chave, ref string titulo, ref string sub, ref string css, ref string aspx)
    {
        try
        {
            chave = Processos[codProcesso];

            // Because the switch is on the short code, every number that shares a short code gets
            // identical labels and page name. For example, 11 and 1026 both show the full-file
            // backup card.
            switch (chave)
            {
                case "BOL":
                    titulo = "Envio de Boletos";
                    css = "box-boleto-bancario";
                    aspx = "Boletos";
                    break;
                case "EEM":
                    titulo = "Envio e-mail";
                    sub = "em massa";
                    css = "box-carta-cobranca";
                    aspx = "EnvioEmailMassa";
                    break;
                case "LCO":
                    titulo = "Lembrete de Cobrança";
                    css = "box-recibo-pagamento";
                    aspx = "LembreteCobranca";
                    break;
                case "LEE":
                    titulo = "Geração de Chamados";
                    css = "box-geracao-de-chamados";
                    aspx = "Chamados";
                    break;
                case "GRE":
                    titulo = "Controle de Retorno";
                    sub = "de e-mail";
                    css = "box-recibo-pagamento";
                    aspx = "ControleRetornoEmail";
                    break;
                case "ACO":
                    titulo = "Automação de Cobrança";
                    css = "box-recibo-pagamento";
                    aspx = "AutomacaoCobranca";
                    break;
                case "SMS":
                    titulo = "Envio de SMS";
                    css = "box-envio-sms";
                    aspx = "SMS";
                    break;
                case "IBD":
                    titulo = "Telmerix Connect";
                    css = "box-telmerix-connect";
                    aspx = "Integracao_Bancaria_Parametros";
                    break;
                case "ALE":
                    titulo = "Alertas";
                    css = "box-alerta";
                    aspx = "Alertas";
                    break;
                case "CSL":
                    titulo = "Contribuição Sindical";
                    css = "box-contribuicao-sindical";
                    aspx = "ContribSindical";
                    break;
                case "GOM":
                    titulo = "Gomínio";
                    css = "box-gominio";
                    aspx = "Gominio";
                    break;
                case "LEC":
                    titulo = "Leitura Extrato C/C";
                    css = "box-leitura-extrato";
                    aspx = "LeituraExtratoCC";
                    break;
                case "CCO":
                    titulo = "Carta de Cobrança";
                    css = "box-carta-cobranca";
                    aspx = "CartaCobranca";
                    break;
                case "PCO":
                    titulo = "Envio da Prestação";
                    sub = "de Contas";
                    css = "box-carta-cobranca";
                    aspx = "PrestacaoContas";
                    break;
                case "PSP":
                    titulo = "Processamento";
                    sub = "em 2º Plano";
                    css = "box-processamento-2plano";
                    aspx = "ProcessaSegPlano";
                    break;
                case "IFR":
                    titulo = "Informe";
                    sub = "de Rendimentos";
                    css = "box-informe-rendimento";
                    aspx = "InformeRendimentos";
                    break;
                case "RPG":
                    titulo = "Recibo de Pagamento";
                    css = "box-recibo-pagamento";
                    aspx = "ReciboPagamento";
                    break;
                case "PRC":
                    titulo = "Retorno Cobrança";
                    sub = "Bancária";
                    css = "box-recibo-pagamento";
                    aspx = "RetornoCobrancaBancaria";
                    break;
                case "CCE":
                    titulo = "Envio da Carta";
                    sub = "de Cobrança";
                    css = "box-recibo-pagamento";
                    aspx = "CartaCobrancaEnvio";
                    break;
                case "ECC":
                    titulo = "Envio do Extrato";
                    sub = "de Conta Corrente e Repasse";
                    css = "box-recibo-pagamento";
                    aspx = "ExtratoContaCorrente";
                    break;
                case "BKP_DB":
                    titulo = "Controle de Backup";
                    sub = "Databases - Completo";
                    css = "box-recibo-pagamento";
                    aspx = "ControleBackup";
                    break;
                case "BKP_DD":
                    titulo = "Controle de Backup";
                    sub = "Databases - Diferencial";
                    css = "box-recibo-pagamento";
                    aspx = "ControleBackupDiferencial";
                    break;
                case "BKP_CD":
                    titulo = "Controle de Backup";
                    sub = "Controle de Documentos";
                    css = "box-recibo-pagamento";
                    aspx = "ControleBackupDocto";
                    break;
                case "BKP_AC":
                    titulo = "Controle de Backup";
                    sub = "Arquivos - Completo";
                    css = "box-recibo-pagamento";
                    aspx = "ControleBackupArqCompleto";
                    break;
                case "BKP_AD":
                    titulo = "Controle de Backup";
                    sub = "Arquivos - Diferencial";
                    css = "box-recibo-pagamento";
                    aspx = "ControleBackupArqDiferencial";
                    break;
                case "DRI":
                    titulo = "Informes Financeiros";
                    css = "box-recibo-pagamento";
                    aspx = "InformesFinanceiros";
                    break;
                case "CBO":
                    titulo = "Cobrança Bancária";
                    sub = "Online";
                    css = "box-recibo-pagamento";
                    aspx = "CobrancaBancariaOnline";
                    break;
                case "ESC":
                    titulo = "Controle do eSocial";
                    css = "box-recibo-pagamento";
                    aspx = "eSocial";
                    break;
                case "RIF":
                    titulo = "Controle do EFD-Reinf";
                    css = "box-recibo-pagamento";
                    aspx = "Reinf";
                    break;
                case "RPE":
                    titulo = "Retorno Pagamento";
                    sub = "Eletrônico";
                    css = "box-recibo-pagamento";
                    aspx = "RetornoPagamentoEletronico";
                    break;
                case "PDE":
                    titulo = "Envio da Pasta Digital";
                    css = "box-recibo-pagamento";
                    aspx = "PastaDigitalEnvio";
                    break;
                case "RMP":
                    titulo = "Remessa Pagamento";
                    sub = "Eletrônico";
                    css = "box-recibo-pagamento";
                    aspx = "RemessaPagtoEletronico";
                    break;
                case "RMC":
                    titulo = "Remessa Cobrança";
                    css = "box-recibo-pagamento";
                    aspx = "RemessaCobranca";
                    break;
                case "REP":
                    titulo = "PayBox";
                    css = "box-carta-cobranca";
                    aspx = "ImportacaoGoRepositorio";
                    break;
                case "ANL":
                    titulo = "Envio e-mail do";
                    sub = "PayBox - Condomínio";
                    css = "box-carta-cobranca";
                    aspx = "AnaliseTributaria";
                    break;
                case "VCS":
                    titulo = "Envio de Vencimento";
                    sub = "Contratos de Serviços";
                    css = "box-carta-cobranca";
                    aspx = "AlertaEnvioVenctoContratoServ";
                    break;
                case "PCT":
                    titulo = "Bureau de Impressão";
                    css = "box-boleto-bancario";
                    aspx = "BureauImpressao";
                    break;
                case "AVD":
                    titulo = "Avisos Diversos";
                    css = "box-leitura-extrato";
                    aspx = "AvisosDiversos";
                    break;
                case "RMD":
                    titulo = "Remessa - Débito em";
                    sub = "Conta Corrente";
                    css = "box-recibo-pagamento";
                    aspx = "RemessaDebitoCC";
                    break;
                case "RTD":
                    titulo = "Retorno - Débito em";
                    sub = "Conta Corrente";
                    css = "box-recibo-pagamento";
                    aspx = "RetornoDebitoCC";
                    break;
                case "AVF":
                    titulo = "Aviso de Férias";
                    css = "box-carta-cobranca";
                    aspx = "AvisoFerias";
                    break;
                case "RFE":
                    titulo = "Recibo de Férias";
                    css = "box-leitura-extrato";
                    aspx = "ReciboFerias";
                    break;
                case "PEC":
                    titulo = "Envio do Emissor";
                    sub = "de Carta - Condôminos";
                    css = "box-recibo-pagamento";
                    aspx = "EmissorCartasCondominos";
                    break;
                case "IRI":
                    titulo = "Envio e-mail do";
                    sub = "Repositório - Imóveis";
                    css = "box-carta-cobranca";
                    aspx = "EnvioEmailGoRepositorioImoveis";
                    break;
                case "EMC":
                    titulo = "Envio do Emissor";
                    sub = "de Carta";
                    css = "box-recibo-pagamento";
                    aspx = "EmissorCartaEnvio";
                    break;
                case "IRC":
                    titulo = "Informe de Rendimentos";
                    sub = "- Condôminos";
                    css = "box-informe-rendimento";
                    aspx = "EnvioEmailInfRendCondo";
                    break;
                case "CCA":
                    titulo = "Envio da Carta";
                    sub = "de Cobrança - Imóveis";
                    css = "box-recibo-pagamento";
                    aspx = "CartaCobrancaEnvioImoveis";
                    break;
                case "SAAS_MT":
                    titulo = "SAAS - Monitor";
                    css = "box-gominio";
                    aspx = "SaasMonitor";
                    break;
                case "SAAS_BDB":
                    titulo = "SAAS - Controle de Backup";
                    sub = "Databases - Completo";
                    css = "box-gominio";
                    aspx = "SaasControleBackup";
                    break;
                case "SAAS_BDD":
                    titulo = "SAAS - Controle de Backup";
                    sub = "Databases - Diferencial";
                    css = "box-gominio";
                    aspx = "SaasControleBackupDiferencial";
                    break;
                case "SAAS_BCD":
                    titulo = "SAAS - Controle de Backup";
                    sub = "Controle de Documentos";
                    css = "box-gominio";
                    aspx = "SaasControleBackupDocto";
                    break;
                case "PIX":
                    titulo = "Retorno Cobrança";
                    sub = "Bancária Pix";
                    css = "box-recibo-pagamento";
                    aspx = "RetornoCobrancaBancariaPix";
                    break;
                case "PJB":
                    titulo = "Serviços Financeiros - PJBank";
                    css = "box-telmerix-connect";
                    aspx = "ServicosFinanceiros";
                    break;
                case "PDX":
                    titulo = "Exportação da Pasta Digital";
                    css = "box-recibo-pagamento";
                    aspx = "PastaDigitalExportacao";
                    break;
                case "GRV":
                    titulo = "Integração Jaldatix";
                    css = "box-recibo-pagamento";
                    aspx = "IntegracaoJaldatix";
                    break;
                case "PCE":
                    titulo = "Envio do Processo ";
                    sub = "de Cobrança";
                    css = "box-recibo-pagamento";
                    aspx = "ProcessoCobrancaEnvio";
                    break;
                case "RCE":
                    titulo = "Envio de e-mail da";
                    sub = "Régua de Cobrança";
                    css = "box-recibo-pagamento";
                    aspx = "Regua_Email";
                    break;
                case "INF":
                    titulo = "Integração de";
                    sub = "Notas Fiscais";
                    css = "box-recibo-pagamento";
                    aspx = "IntegracaoNotasFiscais";
                    break;
                case "PDL":
                    titulo = "Processamento da";
                    sub = "Pasta Digital";
                    css = "box-recibo-pagamento";
                    aspx = "PastaDigital";
                    break;
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Builds one card. The outer div holds a title div (an icon span, then a caption div with the
    /// title h2, an optional subtitle h2 and a status icon) and a body div with a five-item list.
    /// It then fills the list items and sets the colour and icon from the row.
    /// </summary>
    private HtmlGenericControl SetarValoresPaineis(DataRow r, int sys, string titulo, string sub, string css, string aspx)
    {
        try
        {
            HtmlGenericControl divBox = new HtmlGenericControl("div");
            divBox.Attributes.Add("class", "box gocard box-gerenciador " + css);

            // Only system codes 50 and 99 make the card clickable, calling the page's OnClickDiv
            // with the aspx name. Other systems get a static card. A code without a switch case
            // produces OnClickDiv('').
            if (sys == 50 || sys == 99) /* CONDOMÍNIOS / INCORPORADORAS */
            {
                divBox.Attributes.Add("onclick", $"OnClickDiv('{aspx}')");
                divBox.Attributes.Add("style", "cursor: pointer");
            }

            HtmlGenericControl divBoxTitle = new HtmlGenericControl("div");
            divBoxTitle.Attributes.Add("class", "box-title");

            HtmlGenericControl spanIconCaption = new HtmlGenericControl("span");
            spanIconCaption.Attributes.Add("class", "icon-caption");

            divBoxTitle.Controls.Add(spanIconCaption);

            // Div title
            HtmlGenericControl divCaption = new HtmlGenericControl("div");
            divCaption.Attributes.Add("class", "caption");

            HtmlGenericControl h2Title = new HtmlGenericControl("h2");
            h2Title.InnerText = titulo;
            divCaption.Controls.Add(h2Title);

            // The subtitle h2 is added only when sub has text, so single-line titles leave no
            // empty heading.
            if (!string.IsNullOrWhiteSpace(sub))
            {
                HtmlGenericControl h2SubTitle = new HtmlGenericControl("h2");
                h2SubTitle.InnerText = sub;
                divCaption.Controls.Add(h2SubTitle);
            }

            HtmlGenericControl spanSimbProcesso = new HtmlGenericControl("span");
            spanSimbProcesso.Attributes.Add("class", "simb-processo");

            HtmlGenericControl iProcesso = new HtmlGenericControl("i");
            spanSimbProcesso.Controls.Add(iProcesso);

            divCaption.Controls.Add(spanSimbProcesso);

            divBoxTitle.Controls.Add(divCaption);
            divBox.Controls.Add(divBoxTitle);


            // Div body
            HtmlGenericControl divBoxBody = new HtmlGenericControl("div");
            divBoxBody.Attributes.Add("class", "box-body");

            HtmlGenericControl ulLista = new HtmlGenericControl("ul");
            ulLista.Attributes.Add("class", "list-small");

            HtmlGenericControl liServidor = new HtmlGenericControl("li");
            HtmlGenericControl liIniciado = new HtmlGenericControl("li");
            HtmlGenericControl liFinalizado = new HtmlGenericControl("li");
            HtmlGenericControl liUltExecucao = new HtmlGenericControl("li");
            HtmlGenericControl liHorarioExecucao = new HtmlGenericControl("li");

            ulLista.Controls.Add(liServidor);
            ulLista.Controls.Add(liIniciado);
            ulLista.Controls.Add(liFinalizado);
            ulLista.Controls.Add(liUltExecucao);
            ulLista.Controls.Add(liHorarioExecucao);

            divBoxBody.Controls.Add(ulLista);

            divBox.Controls.Add(divBoxBody);


            // Seta valores para as divs
            SetarValoresProcesso(r, liServidor, liIniciado, liFinalizado, liUltExecucao, liHorarioExecucao);
            // Called after the structure is complete, because it styles divBox and the icon
            // element already placed inside it.
            AlterarStatus(r, divBox, iProcesso);

            return divBox;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Fills the list items from the process row. Descricao_Servidor is optional and is checked
    /// first. Data_Ult_Acesso, Data_Inicio, Data_Fim and Prox_Execucao must exist as columns,
    /// because DataRow's indexer throws ArgumentException for an unknown column name.
    /// </summary>
    private void SetarValoresProcesso(DataRow r, HtmlGenericControl liServidor, HtmlGenericControl liIniciado, HtmlGenericControl liFinalizado, HtmlGenericControl liUltExecucao, HtmlGenericControl liHorarioExecucao)
    {
        if (r.Table.Columns.Contains("Descricao_Servidor"))
        {
            // The "as string" cast turns DBNull, or any non-string value, into null, so those
            // cases show "Nenhum".
            liServidor.InnerText = "Servidor: " + (r["Descricao_Servidor"] as string ?? "Nenhum");
        }

        DateTime? ultAcesso = null;
        if (!Convert.IsDBNull(r["Data_Ult_Acesso"]))
        {
            // Each date is converted to text and parsed back with the current culture before it is
            // shown; a DBNull value leaves the nullable empty.
            ultAcesso = (Convert.ToDateTime(r["Data_Ult_Acesso"].ToString()));
        }

        DateTime? dataInicio = null;
        if (!Convert.IsDBNull(r["Data_Inicio"]))
        {
            dataInicio = (Convert.ToDateTime(r["Data_Inicio"].ToString()));
        }

        DateTime? dataFinal = null;
        if (!Convert.IsDBNull(r["Data_Fim"]))
        {
            dataFinal = (Convert.ToDateTime(r["Data_Fim"].ToString()));
        }

        liIniciado.InnerText = "Iniciado em: " + (dataInicio.HasValue ? dataInicio.ToString() : "");
        // The finish time is shown only when both dates exist and the finish is later than the
        // start. If the process started again after its last finish, for example start 08:00 and
        // finish 07:50, the line reads "Finalizado em: " with nothing after it.
        liFinalizado.InnerText = "Finalizado em: " + (dataInicio.HasValue && dataFinal.HasValue && dataFinal > dataInicio ? dataFinal.ToString() : "");
        liUltExecucao.InnerText = "Última execução: " + (ultAcesso.HasValue ? ultAcesso.ToString() : "");

        // When there is no next run, the fifth list item stays empty. InnerHtml is used here so
        // the label can be bold, and the Prox_Execucao text goes into the markup as it is.
        if (!Convert.IsDBNull(r["Prox_Execucao"]) && !string.IsNullOrEmpty(r["Prox_Execucao"].ToString()))
        {
            liHorarioExecucao.InnerHtml = $"<b>Próxima Execução:</b> {r["Prox_Execucao"].ToString()}";
        }
    }

    /// <summary>
    /// Sets the card colour from the row's active flag and status, and sets the icon and tooltip
    /// from the active flag alone.
    /// </summary>
    private void AlterarStatus(DataRow r, HtmlGenericControl divBox, HtmlGenericControl iProcesso)
    {
        bool ativo = false;
        if (!Convert.IsDBNull(r["Ativo"]))
        {
            // The active flag is compared as text with "True", which is what a boolean value gives
            // from ToString. A numeric 1 would give "1" and count as inactive.
            ativo = r["Ativo"].ToString() == "True";
        }

        int status = 0;
        // An inactive row gets -1 no matter what Status holds. An active row with a null Status
        // keeps 0.
        if (!ativo)
        {
            status = -1;
        }
        else if (!Convert.IsDBNull(r["Status"]))
        {
            status = Convert.ToInt32(r["Status"].ToString());
        }

        /*
         * Seta a cor da div e seleciona o ícone de acordo
         *  -1 - Desativado 
         *   1 - Ativado (Em execução)
         *   0 - Parado
         *   
        */
        var statusCor =
            status >= 0
            ? status == 1
                ? "#467446"
                : status == 0
                    ? "#c5473a"
                    : "#c3a739"
            : "#8e8e8e";

        // The colour expression gives #467446 for status 1, #c5473a for 0, #c3a739 for any other
        // non-negative value such as 2, and #8e8e8e for -1. The icon and tooltip depend only on
        // the active flag, so an active process that is running and one that is stopped get the
        // same icon and differ only in colour.
        var statusIco = ativo ? "fa fa-check-circle" : "fa fa-ban";
        var statusDescr = ativo ? "Ativado" : "Desativado";

        // The colour is set as an inline background style, alongside the css class chosen in
        // RecuperarInformacoesProcesso.
        divBox.Style.Add("background", statusCor);
        iProcesso.Attributes.Add("class", statusIco);
        iProcesso.Attributes.Add("title", statusDescr);
    }

    /// <summary>
    /// Runs the date-limit listing procedure into a DataSet. The "Tables" argument is the name
    /// handed to the data-access object for the tables it fills.
    /// </summary>
    public DataSet ServicosFinanceiros_DataLimite_Lista()
    {
        DataSet _ds = new DataSet();
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando("GLBSP_SERVICOS_FINANCEIROS_DATA_LIMITE_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;

        try
        {
            _DAL.ExecuteQuery(ref cmd, ref _ds, "Tables");
            return _ds;
        }
        catch (GoException ex)
        {
            throw new GoException(ex.Message);
        }
        catch (GoExceptionOperacional ex)
        {
            throw new GoExceptionOperacional(ex.Message);
        }
        catch (System.Exception ex)
        {
            throw new System.Exception(ex.Message);
        }
        finally
        {
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
            _ds.Dispose();
        }
    }

    /// <summary>
    /// Sends the two keys to the date-limit procedure in one call, and returns nothing to the
    /// caller.
    /// </summary>
    public void ServicosFinanceiros_DataLimite_Operacao(int chave_condominios, int chave_contratos)
    {
        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando($"GLBSP_SERVICOS_FINANCEIROS_DATA_LIMITE_OPERACAO");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] parametros = new DbParameter[2];

        parametros[0] = _DAL.Cria_Parametro("@p_Chave_Condominios");
        parametros[1] = _DAL.Cria_Parametro("@p_Chave_Contratos");

        parametros[0].Value = chave_condominios;
        parametros[1].Value = chave_contratos;

        cmd.Parameters.AddRange(parametros);

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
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
            cmd.Dispose();
            _DAL.FechaConexao();
            _DAL = null;
        }
    }

    /// <summary>
    /// Archives log occurrences for one process type through a stored procedure, and returns the
    /// qtde value from the first result row, or 0 when no rows come back. An unknown type throws
    /// before any database object is created.
    /// </summary>
    public int ArmazenarOcorrenciasLog(int TipoProcesso, int Sistema)
    {
        string chave_data = string.Empty;
        if (ProcessosLogOcorrencias.ContainsKey(TipoProcesso))
        {
            chave_data = ProcessosLogOcorrencias[TipoProcesso];
        }
        else
        {
            throw new Exception("Tipo do processo para armazenamento de ocorrências do log não identificado");
        }

        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando($"GLBSP_SIGADMPROCESSOS_LOG_ARMAZENAR_OCORRENCIAS");
        cmd.CommandType = CommandType.StoredProcedure;
        // CommandTimeout is given in seconds, so this call may run for up to five minutes.
        cmd.CommandTimeout = 300;

        DbParameter[] parametros = new DbParameter[3];

        parametros[0] = _DAL.Cria_Parametro("@p_TIPO_PROCESSOS");
        parametros[1] = _DAL.Cria_Parametro("@p_CHAVE_DATA");
        parametros[2] = _DAL.Cria_Parametro("@p_SISTEMA");

        parametros[0].Value = TipoProcesso;
        parametros[1].Value = chave_data;
        parametros[2].Value = Sistema;

        cmd.Parameters.AddRange(parametros);

        try
        {
            var dt = new DataTable();
            _DAL.ExecuteQuery(ref cmd, ref dt);

            if (dt != null && dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["qtde"]);
            }

            return 0;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Asks ListarLogGerenciador for an existence check, which uses TOP(1) with no grouping, and
    /// returns true when a row comes back. With the defaults it looks only at unresolved
    /// occurrences of any age.
    /// </summary>
    public bool ExisteLogOcorrencias(int TipoProcesso, DateTime? dtInicial = null, bool resolvidos = false)
    {
        try
        {
            var dt = ListarLogGerenciador(TipoProcesso, dtInicial, resolvidos, true);
            return (dt != null && dt.Rows.Count > 0);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Builds the occurrence query in pieces. Example with type 1019, no date, unresolved, full
    /// list: SELECT MAX(id) AS id, MAX(data) AS data, description and location FROM the occurrences
    /// table WHERE tipo = 1019 AND (the location is non-empty OR the description contains the
    /// support message) AND resolvido = 0, GROUP BY description and location, ORDER BY id DESC.
    /// Repeated messages therefore collapse into one row carrying the latest id and time.
    /// </summary>
    public DataTable ListarLogGerenciador(int TipoProcesso, DateTime? dtInicial = null, bool resolvidos = false, bool verificarExiste = false)
    {
        // Only codes found in Processos are accepted, so code 0, which ProcessosLogOcorrencias
        // maps, cannot be listed here.
        if (!Processos.ContainsKey(TipoProcesso))
        {
            throw new GoException("Tipo do processo não identificado");
        }

        string SQL = $"SELECT {(verificarExiste ? "TOP(1) 1" : "MAX(id) AS id, MAX(data) AS data, ISNULL(descricao,'') AS descricao, ISNULL(local,'') AS local")} " +
                     $"FROM dbo.glbSigadmProcessoLog_Ocorrencias (NOLOCK) WHERE tipo = {TipoProcesso} ";

        if (dtInicial != null)
        {
            // The start time goes into the text as a dd/MM/yyyy HH:mm:ss literal, so the database
            // must read the day before the month, as with the other time values in this class.
            SQL += $"AND data >= '{((DateTime)dtInicial).ToString("dd/MM/yyyy HH:mm:ss")}' ";
        }

        // The parenthesis opened here groups the OR conditions and is closed just before the
        // resolvido filter. Type 1018 adds a third OR condition inside it.
        SQL += $"AND ( ISNULL(local,'') <> '' OR ISNULL(descricao,'') LIKE '%entre em contato com nosso suporte%' ";

        if (TipoProcesso == 1018)
        {
            SQL += $"OR ISNULL(descricao,'') LIKE '%aguardando processamento do fechamento de folha%' ";
        }

        SQL += $") AND ISNULL(resolvido,0) = {(resolvidos ? 1 : 0)} ";

        if (!verificarExiste)
        {
            // Grouping by the NULL-safe description and location matches the join in
            // ResolverLogGerenciador. In ORDER BY, id refers to the MAX(id) alias, so the group
            // with the newest occurrence comes first.
            SQL += $"GROUP BY ISNULL(descricao,''), ISNULL(local,'') ORDER BY id DESC";
        }

        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando(SQL);
        cmd.CommandType = CommandType.Text;

        try
        {
            DataTable dt = new DataTable();
            _DAL.ExecuteQuery(ref cmd, ref dt);
            return dt;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Marks not only row Id but every row of the same type with the same description and location,
    /// treating NULL and empty text alike. This matches ListarLogGerenciador's grouping, so
    /// resolving the id shown for a group resolves the whole group. Passing false clears the flag
    /// instead. If Id does not exist for that type, the join is empty and no row changes.
    /// </summary>
    public void ResolverLogGerenciador(int TipoProcesso, int Id, bool resolvido = true)
    {
        if (!Processos.ContainsKey(TipoProcesso))
        {
            throw new GoException("Tipo do processo não informado");
        }

        string SQL = $"UPDATE o SET o.resolvido = CAST({(resolvido ? 1 : 0)} AS BIT) ";
        SQL += "FROM dbo.glbSigadmProcessoLog_Ocorrencias AS o (NOLOCK) ";
        // The inner select fetches the description and location of the chosen row, and the join
        // then widens the update to all rows that match those values.
        SQL += $"INNER JOIN ( SELECT descricao, tipo, local FROM dbo.glbSigadmProcessoLog_Ocorrencias (NOLOCK) WHERE tipo = {TipoProcesso} AND id = {Id} ) AS x ON x.tipo = o.tipo AND ISNULL(x.descricao,'') = ISNULL(o.descricao,'') AND ISNULL(x.local,'') = ISNULL(o.local,'')";

        csDALTelmerix _DAL = new csDALTelmerix(_stringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = _DAL.Cria_Comando(SQL);
        cmd.CommandType = CommandType.Text;

        try
        {
            _DAL.ExecuteNonQuery(ref cmd);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
}

/*
 * Reads and writes background-task records through one SqlClient-backed csDALTelmerix object. A
 * caller enqueues a task with IncluirTarefa and gets its new id from an output parameter. That id
 * is then used to record status changes, schedules, results, alerts, e-mail, FTP and notification
 * data, and to read tasks back as DataTables or single rows. Every query except the inline update
 * in GravarSituacao comes from the Resources class, and several carry a ##NOMEDB token that is
 * replaced with a database name before the command is built. Shorter overloads fill in defaults
 * and forward to the longest overload of the same name. Each full method builds its own command,
 * binds values, executes once and disposes the command in finally.
 */
using DALTelmerix;
using SyvaVia.Properties;
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace SyvaVia.common
{
    /// <summary>
    /// Data access for background tasks (ProcSegPlano): every method builds one text command from a
    /// SQL resource or inline text, binds named parameters and runs it through csDALTelmerix on the
    /// connection string given to the constructor.
    /// </summary>
    public class SegundoPlano
    {
        /// <summary>
        /// Built once in the constructor and reused by every method. Each call asks it for a fresh
        /// command and fresh parameters, then hands the command back to it to execute.
        /// </summary>
        private csDALTelmerix ocsDALTelmerix;
        /// <summary>
        /// Kept so queries containing ##NOMEDB can have that token replaced by the name
        /// BaseUtility.Nome_BD_Aplic returns for this connection string. The DAL object does not
        /// use this field; it receives the string directly in the constructor.
        /// </summary>
        private string _StringConexao = string.Empty;

        /// <summary>
        /// The connection string is stored as received; nothing here checks it for null or empty
        /// before it reaches the DAL constructor.
        /// </summary>
        public SegundoPlano(string StringConexao)
        {
            _StringConexao = StringConexao;
            // The provider invariant name System.Data.SqlClient applies to every command in the
            // class. The @-prefixed parameter names used throughout are the SqlClient convention
            // for named parameters.
            this.ocsDALTelmerix = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
        }

        /// <summary>
        /// Shortest enqueue overload. It uses request id 0, a start two minutes after the current
        /// local time, dependency 0 and a single attempt. For example, a call made at 10:00
        /// schedules the task for 10:02, and the id returned by the full overload is passed back
        /// unchanged.
        /// </summary>
        public int IncluirTarefa(string Usuario, string Classe, object Objeto, int Sistema, int? codigo)
        {
            try
            {
                return IncluirTarefa(Usuario, Classe, Objeto, Sistema, 0, codigo, DateTime.Now.AddMinutes(2), 0, 1);
            }
            catch (GoException gox)
            {
                // Each catch throws a new exception of the same kind (GoException,
                // GoExceptionOperacional or plain Exception) built from the message text alone.
                // The same three-way pattern recurs in most methods of the class.
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same defaults as the shortest overload, except that the caller chooses the start time.
        /// Id_Solicitacao stays 0, there is no dependency and one attempt is allowed.
        /// </summary>
        public int IncluirTarefa(string Usuario, string Classe, object Objeto, int Sistema, int? codigo, DateTime Iniciar_em)
        {
            try
            {
                return IncluirTarefa(Usuario, Classe, Objeto, Sistema, 0, codigo, Iniciar_em, 0, 1);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public int IncluirTarefa(string Usuario, string Classe, object Objeto, int Sistema, int? codigo, DateTime Iniciar_em, int id_ProcSegPlano_Depende)
        {
            try
            {
                return IncluirTarefa(Usuario, Classe, Objeto, Sistema, 0, codigo, Iniciar_em, id_ProcSegPlano_Depende, 1);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Carries a request id with the default start of now plus two minutes. With six arguments,
        /// C# picks this overload when the sixth is an int? and the other one when the sixth is a
        /// DateTime.
        /// </summary>
        public int IncluirTarefa(string Usuario, string Classe, object Objeto, int Sistema, int Id_Solicitacao, int? codigo)
        {
            try
            {
                return IncluirTarefa(Usuario, Classe, Objeto, Sistema, Id_Solicitacao, codigo, DateTime.Now.AddMinutes(2), 0, 1);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Request id plus an explicit start time; the dependency is 0 and the attempt count is 1.
        /// </summary>
        public int IncluirTarefa(string Usuario, string Classe, object Objeto, int Sistema, int Id_Solicitacao, int? codigo, DateTime Iniciar_em)
        {
            try
            {
                return IncluirTarefa(Usuario, Classe, Objeto, Sistema, Id_Solicitacao, codigo, Iniciar_em, 0, 1);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Request id, start time and dependency are all supplied; only the attempt count defaults,
        /// to 1.
        /// </summary>
        public int IncluirTarefa(string Usuario, string Classe, object Objeto, int Sistema, int Id_Solicitacao, int? codigo, DateTime Iniciar_em, int id_ProcSegPlano_Depende)
        {
            try
            {
                return IncluirTarefa(Usuario, Classe, Objeto, Sistema, Id_Solicitacao, codigo, Iniciar_em, id_ProcSegPlano_Depende, 1);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public int IncluirTarefa(string Usuario, string Classe, object Objeto, int Sistema, int Id_Solicitacao, int? codigo, DateTime Iniciar_em, int id_ProcSegPlano_Depende, int qtde_tentativas)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Incluir_Tarefa.ToString());
            // Text command type: the resource supplies SQL text, and the parameters are matched by
            // name inside that text.
            oCmd.CommandType = CommandType.Text;



            // Ten slots. Indexes 0 to 8 hold the inputs in the same order the overloads pass them,
            // and index 9 is the output id.
            DbParameter[] oParam = new DbParameter[10];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_USUARIO");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_CLASSE");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_OBJETO");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_Sistema");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_id_solicitacao");
            oParam[5] = ocsDALTelmerix.Cria_Parametro("@p_codigo");
            oParam[6] = ocsDALTelmerix.Cria_Parametro("@p_Iniciar_Em");
            oParam[7] = ocsDALTelmerix.Cria_Parametro("@p_id_ProcSegPlano_Depende");
            oParam[8] = ocsDALTelmerix.Cria_Parametro("@p_qtde_tentativas");
            oParam[9] = ocsDALTelmerix.Cria_Parametro("@p_id");



            for (int i = 0; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
            }

            // Input values are bound as given; codigo, on the next lines, is the only one with its
            // own null handling.
            oParam[0].Value = Usuario;
            oParam[1].Value = Classe;
            oParam[2].Value = Objeto;
            oParam[3].Value = Sistema;
            oParam[4].Value = Id_Solicitacao;
            // A null codigo is sent as DBNull so the provider receives SQL NULL.
            oParam[5].Value = codigo.HasValue ? (object)codigo.Value : DBNull.Value;
            oParam[6].Value = Iniciar_em;
            oParam[7].Value = id_ProcSegPlano_Depende;
            oParam[8].Value = qtde_tentativas;
            // @p_id gets no input value. It is marked Output and typed Int32 so the provider can
            // return an integer into it once the command has run.
            oParam[9].Direction = ParameterDirection.Output;
            oParam[9].DbType = DbType.Int32;

            // All ten parameters are attached before execution. The output parameter must be in
            // the collection for ExecuteNonQuery to fill it.
            oCmd.Parameters.AddRange(oParam);

            int retorno = 0;

            try
            {
                /* A saida segue Aqui */
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);
                // The output is read only after the command has run. If its Value is still null,
                // the method returns 0, so 0 means no id came back. Example: if the statement sets
                // @p_id to 57, Convert.ToInt32 yields 57 and that is returned.
                if (oParam[9].Value != null)
                    retorno = Convert.ToInt32(oParam[9].Value);

                return retorno;

            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The command is disposed on success and on failure. By this point the output
                // value has already been copied into retorno.
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Writes situacao and excecao for one ProcSegPlano row, using inline SQL instead of a
        /// resource. A null excecao becomes DBNull so the column is set to NULL. The method does
        /// not look at how many rows changed, so it does not report whether the id matched a row.
        /// </summary>
        public void GravarSituacao(int idProcSegPlano, int situacao, string excecao)
        {
            string query = "UPDATE ProcSegPlano SET situacao = @p_Situacao ,excecao = @p_Excecao WHERE id_ProcSegPlano = @p_IdProcSegPlano";
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(query);
            oCmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[3];

            // SqlClient binds text-command parameters by name, so their order in this array need
            // not match the order in the statement. The id is listed first here but appears last
            // in the UPDATE.
            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_IdProcSegPlano");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_Situacao");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_Excecao");

            oParam[0].Value = idProcSegPlano;
            oParam[1].Value = situacao;
            oParam[2].Value = excecao == null ? DBNull.Value : (object)excecao;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                // Runs the update with the three bound values; nothing is read back.
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (oCmd != null) oCmd.Dispose();
            }
        }

        /// <summary>
        /// Stores a task's outcome through SegPlano_GravarResultado: file bytes, file type, file
        /// name, error text and catalog id for task idTarefa. Every optional argument defaults to
        /// null, so callers name only what they have. For example, GravarResultado(12, excecao:
        /// "timeout") records a failure with no file.
        /// </summary>
        public void GravarResultado(
            int idTarefa,
            byte[] arquivo = null,
            int? tipoArquivo = null,
            string nomeArquivo = null,
            string excecao = null,
            decimal? idCatalogo = null
            )
        {
            // The resource is passed directly, with no ToString call, unlike most other methods;
            // it is used as the SQL text the same way.
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_GravarResultado);
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[6];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_Arquivo");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_tipo_arquivo");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_nome_arquivo");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@P_Excecao");
            oParam[5] = ocsDALTelmerix.Cria_Parametro("@p_id_catalogo");


            // Types are set before values, so parameters that end up as DBNull still carry a
            // declared SQL type. @p_tipo_arquivo is declared String even though tipoArquivo is an
            // int?, so a value such as 3 is converted by the provider.
            oParam[0].DbType = DbType.Int32;
            oParam[1].DbType = DbType.Binary;
            oParam[2].DbType = DbType.String;
            oParam[3].DbType = DbType.String;
            oParam[4].DbType = DbType.String;
            oParam[5].DbType = DbType.Decimal;


            oParam[0].Value = idTarefa;
            oParam[1].Value = arquivo;
            oParam[2].Value = tipoArquivo;
            oParam[3].Value = nomeArquivo;
            oParam[4].Value = excecao;
            oParam[5].Value = idCatalogo;

            // Starts at index 1, so @p_id is never marked nullable or swapped. Each optional
            // parameter whose value is null becomes DBNull. Example: with only excecao given,
            // indexes 1, 2, 3 and 5 become DBNull and index 4 keeps the text.
            for (int i = 1; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
                if (oParam[i].Value == null)
                {
                    oParam[i].Value = DBNull.Value;
                }
            }

            oCmd.Parameters.AddRange(oParam);

            try
            {

                // One non-query execution writes all six values together.
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (oCmd != null) oCmd.Dispose();
            }
        }

        /// <summary>
        /// Pending tasks for every user and every system at priority 0, via the full overload with
        /// a null user and a null system.
        /// </summary>
        public DataTable Tarefas_Pendentes()
        {
            try
            {
                return Tarefas_Pendentes(null, null, 0);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Pending tasks of one system for every user, at priority 0.
        /// </summary>
        public DataTable Tarefas_Pendentes(int sistema)
        {
            try
            {
                return Tarefas_Pendentes(null, sistema, 0);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs SegPlano_Tarefas_Pendentes and returns the table that ExecuteQuery fills. A null or
        /// empty Usuario and a null sistema are sent as DBNull, while prioridade is always sent as
        /// given. Example: ("", 3, 1) sends NULL, 3 and 1.
        /// </summary>
        public DataTable Tarefas_Pendentes(string Usuario, int? sistema, int prioridade)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Tarefas_Pendentes.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[3];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_usuario");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_Sistema");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_Prioridade");

            foreach (DbParameter p in oParam)
            {
                p.IsNullable = true;
            }

            // An empty string is handled exactly like null for the user filter.
            if (String.IsNullOrEmpty(Usuario))
            {
                oParam[0].Value = DBNull.Value;
            }
            else
            {
                oParam[0].Value = Usuario;
            }

            if (!sistema.HasValue)
            {
                oParam[1].Value = DBNull.Value;
            }
            else
            {
                oParam[1].Value = sistema;
            }

            oParam[2].Value = prioridade;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                // The DAL fills dt through its ref parameter, and that same DataTable instance is
                // returned.
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);

                return dt;

            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after the return value has been chosen, so the caller still receives the dt
                // reference. The command is disposed here on every path.
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Runs SegPlano_Lista for one task id and returns whatever rows the resource yields, as a
        /// DataTable.
        /// </summary>
        public DataTable Tarefa_Lista(int id)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Lista.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[1];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[0].IsNullable = true;

            oParam[0].Value = id;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Status-only update. It sets no new start time, no schedule identification and no process
        /// data, and forwards through the six-argument overload.
        /// </summary>
        public void Atualizar_Status(int id_tarefa, int status, string excecao)
        {
            try
            {
                Atualizar_Status(id_tarefa, status, excecao, null, null, null);
            }
            catch (Exception ex)
            {
                // throw ex rethrows the same exception object, so its type and message reach the
                // caller unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// Status update that also records id_processo_win and inicio_processo_win. The start time
        /// and the schedule identification are left null.
        /// </summary>
        public void Atualizar_Status(int id_tarefa, int status, string excecao, int? id_processo_win, DateTime? inicio_processo_win)
        {
            try
            {
                Atualizar_Status(id_tarefa, status, excecao, null, null, null, id_processo_win, inicio_processo_win);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Status update that also moves the task to iniciarEm; a null iniciarEm is sent as DBNull.
        /// </summary>
        public void Atualizar_Status(int id_tarefa, int status, string excecao, DateTime? iniciarEm)
        {
            try
            {
                Atualizar_Status(id_tarefa, status, excecao, iniciarEm, null, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds ag_identificacao and ag_descricao to the update; the two process fields stay null.
        /// </summary>
        public void Atualizar_Status(int id_tarefa, int status, string excecao, DateTime? iniciarEm, string ag_identificacao, string ag_descricao)
        {
            try
            {
                Atualizar_Status(id_tarefa, status, excecao, iniciarEm, ag_identificacao, ag_descricao, null, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Atualizar_Status(int id_tarefa, int status, string excecao, DateTime? iniciarEm, string ag_identificacao, string ag_descricao, int? id_processo_win, DateTime? inicio_processo_win)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Atualizar_Status.ToString());
            oCmd.CommandType = CommandType.Text;


            DbParameter[] oParam = new DbParameter[22];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_status");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_Excecao");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_iniciarEm");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_agendamento");
            oParam[5] = ocsDALTelmerix.Cria_Parametro("@p_ag_habilitado");
            oParam[6] = ocsDALTelmerix.Cria_Parametro("@p_ag_expira_em");
            oParam[7] = ocsDALTelmerix.Cria_Parametro("@p_ag_domingo");
            oParam[8] = ocsDALTelmerix.Cria_Parametro("@p_ag_segunda");
            oParam[9] = ocsDALTelmerix.Cria_Parametro("@p_ag_terca");
            oParam[10] = ocsDALTelmerix.Cria_Parametro("@p_ag_quarta");
            oParam[11] = ocsDALTelmerix.Cria_Parametro("@p_ag_quinta");
            oParam[12] = ocsDALTelmerix.Cria_Parametro("@p_ag_sexta");
            oParam[13] = ocsDALTelmerix.Cria_Parametro("@p_ag_sabado");
            oParam[14] = ocsDALTelmerix.Cria_Parametro("@p_ag_repetir");
            oParam[15] = ocsDALTelmerix.Cria_Parametro("@p_ag_meses");
            oParam[16] = ocsDALTelmerix.Cria_Parametro("@p_ag_dias");
            oParam[17] = ocsDALTelmerix.Cria_Parametro("@p_objeto");
            // @p_objeto is typed Binary in this method. It is always DBNull here, so this declared
            // type is what the provider sends with the NULL.
            oParam[17].DbType = DbType.Binary;
            oParam[18] = ocsDALTelmerix.Cria_Parametro("@p_ag_identificacao");
            oParam[19] = ocsDALTelmerix.Cria_Parametro("@p_ag_descricao");
            oParam[20] = ocsDALTelmerix.Cria_Parametro("@p_id_processo_win");
            oParam[21] = ocsDALTelmerix.Cria_Parametro("@p_inicio_processo_win");

            for (int i = 0; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
            }

            oParam[0].Value = id_tarefa;
            oParam[1].Value = status;
            // A null message is turned into DBNull here.
            oParam[2].Value = excecao == null ? DBNull.Value : (object)excecao;

            if (!iniciarEm.HasValue)
            {
                oParam[3].Value = DBNull.Value;
            }
            else
            {
                oParam[3].Value = iniciarEm;
            }



            // Sends 0, not DBNull, for @p_agendamento. Atualizar_Status_Com_Agendamento sends
            // DBNull when its ag_agendamento is null, so the two methods send different values
            // when no schedule is given.
            oParam[4].Value = 0;
            oParam[5].Value = DBNull.Value;
            oParam[6].Value = DBNull.Value;
            oParam[7].Value = DBNull.Value;
            oParam[8].Value = DBNull.Value;
            oParam[9].Value = DBNull.Value;
            oParam[10].Value = DBNull.Value;
            oParam[11].Value = DBNull.Value;
            oParam[12].Value = DBNull.Value;
            oParam[13].Value = DBNull.Value;
            oParam[14].Value = DBNull.Value;
            oParam[15].Value = DBNull.Value;
            oParam[16].Value = DBNull.Value;
            oParam[17].Value = DBNull.Value;

            // Each text field is mapped to DBNull only when it is null; an empty string is sent as
            // an empty string.
            if (ag_identificacao == null)
            {
                oParam[18].Value = DBNull.Value;
            }
            else
            {
                oParam[18].Value = ag_identificacao;
            }

            if (ag_descricao == null)
            {
                oParam[19].Value = DBNull.Value;
            }
            else
            {
                oParam[19].Value = ag_descricao;
            }

            // The process start time is tied to the id: it is sent only when id_processo_win has a
            // value. Otherwise both parameters are DBNull, even if inicio_processo_win was
            // supplied. Example: (null, some time) sends NULL and NULL.
            if (!id_processo_win.HasValue)
            {
                oParam[20].Value = DBNull.Value;
                oParam[21].Value = DBNull.Value;
            }
            else
            {
                oParam[20].Value = id_processo_win;
                oParam[21].Value = inicio_processo_win;
            }

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);

            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Shorter form that leaves ag_identificacao and ag_descricao null; all other arguments are
        /// forwarded unchanged.
        /// </summary>
        public void Atualizar_Status_Com_Agendamento(int id_tarefa, int status, string excecao, System.DateTime? iniciarEm, int? ag_agendamento, bool? ag_habilitado, System.DateTime? ag_expira_em, bool? ag_domingo, bool? ag_segunda, bool? ag_terca, bool? ag_quarta, bool? ag_quinta, bool? ag_sexta, bool? ag_sabado, int? ag_repetir, string ag_meses, string ag_dias, object objeto)
        {
            try
            {
                Atualizar_Status_Com_Agendamento(id_tarefa, status, excecao, iniciarEm, ag_agendamento, ag_habilitado, ag_expira_em, ag_domingo, ag_segunda, ag_terca, ag_quarta, ag_quinta, ag_sexta, ag_sabado, ag_repetir, ag_meses, ag_dias, objeto, null, null);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Full status update with a schedule. Every one of the 22 SegPlano_Atualizar_Status
        /// parameters comes from the arguments except the two process fields, which are always
        /// DBNull. Each null argument becomes DBNull on its own. For example, a schedule with only
        /// ag_segunda = true and ag_repetir = 1 sends those two values and NULL for the other
        /// weekday flags.
        /// </summary>
        public void Atualizar_Status_Com_Agendamento(int id_tarefa, int status, string excecao, System.DateTime? iniciarEm, int? ag_agendamento, bool? ag_habilitado, System.DateTime? ag_expira_em, bool? ag_domingo, bool? ag_segunda, bool? ag_terca, bool? ag_quarta, bool? ag_quinta, bool? ag_sexta, bool? ag_sabado, int? ag_repetir, string ag_meses, string ag_dias, object objeto, string ag_identificacao, string ag_descricao)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Atualizar_Status.ToString());
            oCmd.CommandType = CommandType.Text;


            DbParameter[] oParam = new DbParameter[22];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_status");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_Excecao");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_iniciarEm");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_agendamento");
            oParam[5] = ocsDALTelmerix.Cria_Parametro("@p_ag_habilitado");
            oParam[6] = ocsDALTelmerix.Cria_Parametro("@p_ag_expira_em");
            oParam[7] = ocsDALTelmerix.Cria_Parametro("@p_ag_domingo");
            oParam[8] = ocsDALTelmerix.Cria_Parametro("@p_ag_segunda");
            oParam[9] = ocsDALTelmerix.Cria_Parametro("@p_ag_terca");
            oParam[10] = ocsDALTelmerix.Cria_Parametro("@p_ag_quarta");
            oParam[11] = ocsDALTelmerix.Cria_Parametro("@p_ag_quinta");
            oParam[12] = ocsDALTelmerix.Cria_Parametro("@p_ag_sexta");
            oParam[13] = ocsDALTelmerix.Cria_Parametro("@p_ag_sabado");
            oParam[14] = ocsDALTelmerix.Cria_Parametro("@p_ag_repetir");
            oParam[15] = ocsDALTelmerix.Cria_Parametro("@p_ag_meses");
            oParam[16] = ocsDALTelmerix.Cria_Parametro("@p_ag_dias");
            // Unlike Atualizar_Status, @p_objeto gets no explicit DbType here. When objeto is
            // non-null, the provider infers the SQL type from its runtime value; a byte[] maps to
            // a binary type.
            oParam[17] = ocsDALTelmerix.Cria_Parametro("@p_objeto");
            oParam[18] = ocsDALTelmerix.Cria_Parametro("@p_ag_identificacao");
            oParam[19] = ocsDALTelmerix.Cria_Parametro("@p_ag_descricao");
            oParam[20] = ocsDALTelmerix.Cria_Parametro("@p_id_processo_win");
            oParam[21] = ocsDALTelmerix.Cria_Parametro("@p_inicio_processo_win");


            for (int i = 0; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
            }

            oParam[0].Value = id_tarefa;
            oParam[1].Value = status;
            oParam[2].Value = excecao == null ? DBNull.Value : (object)excecao;

            if (!iniciarEm.HasValue)
            {
                oParam[3].Value = DBNull.Value;
            }
            else
            {
                oParam[3].Value = iniciarEm;
            }

            if (!ag_agendamento.HasValue)
            {
                oParam[4].Value = DBNull.Value;
            }
            else
            {
                oParam[4].Value = ag_agendamento;
            }


            if (!ag_habilitado.HasValue)
            {
                oParam[5].Value = DBNull.Value;
            }
            else
            {
                oParam[5].Value = ag_habilitado;
            }


            if (!ag_expira_em.HasValue)
            {
                oParam[6].Value = DBNull.Value;
            }
            else
            {
                oParam[6].Value = ag_expira_em;
            }


            if (!ag_domingo.HasValue)
            {
                oParam[7].Value = DBNull.Value;
            }
            else
            {
                oParam[7].Value = ag_domingo;
            }


            if (!ag_segunda.HasValue)
            {
                oParam[8].Value = DBNull.Value;
            }
            else
            {
                oParam[8].Value = ag_segunda;
            }

            if (!ag_terca.HasValue)
            {
                oParam[9].Value = DBNull.Value;
            }
            else
            {
                oParam[9].Value = ag_terca;
            }

            if (!ag_quarta.HasValue)
            {
                oParam[10].Value = DBNull.Value;
            }
            else
            {
                oParam[10].Value = ag_quarta;
            }

            if (!ag_quinta.HasValue)
            {
                oParam[11].Value = DBNull.Value;
            }
            else
            {
                oParam[11].Value = ag_quinta;
            }

            if (!ag_sexta.HasValue)
            {
                oParam[12].Value = DBNull.Value;
            }
            else
            {
                oParam[12].Value = ag_sexta;
            }

            if (!ag_sabado.HasValue)
            {
                oParam[13].Value = DBNull.Value;
            }
            else
            {
                oParam[13].Value = ag_sabado;
            }

            if (!ag_repetir.HasValue)
            {
                oParam[14].Value = DBNull.Value;
            }
            else
            {
                oParam[14].Value = ag_repetir;
            }


            if (ag_meses == null)
            {
                oParam[15].Value = DBNull.Value;
            }
            else
            {
                oParam[15].Value = ag_meses;
            }


            if (ag_dias == null)
            {
                oParam[16].Value = DBNull.Value;
            }
            else
            {
                oParam[16].Value = ag_dias;
            }


            if (objeto == null)
            {
                oParam[17].Value = DBNull.Value;
            }
            else
            {
                oParam[17].Value = objeto;
            }

            if (ag_identificacao == null)
            {
                oParam[18].Value = DBNull.Value;
            }
            else
            {
                oParam[18].Value = ag_identificacao;
            }

            if (ag_descricao == null)
            {
                oParam[19].Value = DBNull.Value;
            }
            else
            {
                oParam[19].Value = ag_descricao;
            }

            // Always DBNull in this method, which never records process data.
            oParam[20].Value = DBNull.Value;
            oParam[21].Value = DBNull.Value;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);

            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Runs SegPlano_Alterar_Prioridade for one task. usuario and Priorizar are bound exactly
        /// as given, with no null or empty mapping.
        /// </summary>
        public void Alterar_Prioridade(int id_tarefa, string usuario, string Priorizar)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Alterar_Prioridade.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[3];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_usuario");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_Priorizar");

            for (int i = 0; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
            }

            oParam[0].Value = id_tarefa;
            oParam[1].Value = usuario;
            oParam[2].Value = Priorizar;


            oCmd.Parameters.AddRange(oParam);

            try
            {
                /* A saida segue Aqui */
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);

            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        public DataTable Lista_Tarefas(int sistema, string usuario, bool pendentes, bool executando, bool concluido, DateTime? data, bool prioridade, bool excluido, string funcao, bool agendamento, int? ag_id_gerador, bool diario, bool semanal, bool mensal, bool pasta, bool ativos)
        {
            try
            {
                return Lista_Tarefas(sistema, usuario, pendentes, executando, concluido, data, prioridade, excluido, funcao, agendamento, ag_id_gerador, diario, semanal, mensal, pasta, ativos, null, concluido, data);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the filtered task listing from SegPlano_Lista_Tarefas. string.Replace swaps every
        /// ##NOMEDB occurrence for the database name derived from the stored connection string
        /// before the command is created. Nineteen filters follow; booleans are always sent, and
        /// the optional ones fall back to DBNull.
        /// </summary>
        public DataTable Lista_Tarefas(int sistema, string usuario, bool pendentes, bool executando, bool concluido, DateTime? data, bool prioridade, bool excluido, string funcao, bool agendamento, int? ag_id_gerador, bool diario, bool semanal, bool mensal, bool pasta, bool ativos, string infoAdicional, bool concluido_falha, DateTime? dataFinal)
        {
            DataTable dt = new DataTable();

            // The replacement happens once per call, on the resource text, before Cria_Comando
            // receives it.
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Lista_Tarefas.ToString().Replace("##NOMEDB", BaseUtility.Nome_BD_Aplic(_StringConexao)));
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[19];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@P_sistema");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_usuario");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_Pendentes");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_Executando");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_concluido");
            oParam[5] = ocsDALTelmerix.Cria_Parametro("@P_Data");
            oParam[6] = ocsDALTelmerix.Cria_Parametro("@p_prioridade");
            oParam[7] = ocsDALTelmerix.Cria_Parametro("@p_excluido");
            oParam[8] = ocsDALTelmerix.Cria_Parametro("@p_funcao");
            oParam[9] = ocsDALTelmerix.Cria_Parametro("@p_agendamento");
            oParam[10] = ocsDALTelmerix.Cria_Parametro("@p_ag_id_gerador");
            oParam[11] = ocsDALTelmerix.Cria_Parametro("@p_diario");
            oParam[12] = ocsDALTelmerix.Cria_Parametro("@p_semanal");
            oParam[13] = ocsDALTelmerix.Cria_Parametro("@p_mensal");
            oParam[14] = ocsDALTelmerix.Cria_Parametro("@p_pasta");
            oParam[15] = ocsDALTelmerix.Cria_Parametro("@p_ativos");
            oParam[16] = ocsDALTelmerix.Cria_Parametro("@p_infoAdicional");
            oParam[17] = ocsDALTelmerix.Cria_Parametro("@p_concluido_falha");
            oParam[18] = ocsDALTelmerix.Cria_Parametro("@p_DataFinal");

            oParam[1].IsNullable = true;
            oParam[5].IsNullable = true;
            oParam[8].IsNullable = true;
            oParam[10].IsNullable = true;

            // sistema is always sent. The boolean filters below are also always sent as true or
            // false; only the text and optional filters can become DBNull.
            oParam[0].Value = sistema;

            // For usuario, funcao and infoAdicional, null and empty are treated alike: both become
            // DBNull.
            if (String.IsNullOrEmpty(usuario))
            {
                oParam[1].Value = DBNull.Value;
            }
            else
            {
                oParam[1].Value = usuario;
            }
            oParam[2].Value = pendentes;
            oParam[3].Value = executando;
            oParam[4].Value = concluido;

            // Nullable dates become DBNull when they have no value; otherwise the boxed DateTime
            // is sent.
            if (data.HasValue)
            {
                oParam[5].Value = data;
            }
            else
            {
                oParam[5].Value = DBNull.Value;
            }
            oParam[6].Value = prioridade;
            oParam[7].Value = excluido;

            if (String.IsNullOrEmpty(funcao))
            {
                oParam[8].Value = DBNull.Value;
            }
            else
            {
                oParam[8].Value = funcao;
            }

            oParam[9].Value = agendamento;

            if (!ag_id_gerador.HasValue)
            {
                oParam[10].Value = DBNull.Value;
            }
            else
            {
                oParam[10].Value = ag_id_gerador;
            }

            oParam[11].Value = diario;
            oParam[12].Value = semanal;
            oParam[13].Value = mensal;
            oParam[14].Value = pasta;
            oParam[15].Value = ativos;

            if (String.IsNullOrEmpty(infoAdicional))
            {
                oParam[16].Value = DBNull.Value;
            }
            else
            {
                oParam[16].Value = infoAdicional;
            }

            oParam[17].Value = concluido_falha;

            if (dataFinal.HasValue)
            {
                oParam[18].Value = dataFinal;
            }
            else
            {
                oParam[18].Value = DBNull.Value;
            }

            oCmd.Parameters.AddRange(oParam);

            try
            {
                // Fills dt from the query; the same instance is returned to the caller.
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                }

                if (oCmd != null)
                {
                    oCmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads one task by id, system and user through SegPlano_Lista_Tarefa, with ##NOMEDB
        /// replaced. All three values are bound as given, including usuario.
        /// </summary>
        public DataTable Lista_Tarefa(int id, int sistema, string usuario)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Lista_Tarefa.ToString().Replace("##NOMEDB", BaseUtility.Nome_BD_Aplic(_StringConexao)));
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[3];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@P_sistema");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_usuario");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_id");

            oParam[0].Value = sistema;
            oParam[1].Value = usuario;
            oParam[2].Value = id;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        public DataTable GetPDF(int nroProcesso)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_GetPDF.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[1];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@P_Nro_Processo");
            oParam[0].Value = nroProcesso;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
                dt.Dispose();
            }
        }

        /// <summary>
        /// Runs SegPlano_GravarAlertaUsr with the task id, user, message text and the enviar_Email
        /// and alerta_Sms flags. The strings are bound as given, and the flags are sent as
        /// booleans.
        /// </summary>
        public void Gravar_Alerta_Usr(int id_ProcSegPlano, string usuario, string mensagem, bool enviar_Email, bool alerta_Sms)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_GravarAlertaUsr.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[5];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id_ProcSegPlano");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_usuario");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_mensagem");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_enviar_Email");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_alerta_Sms");

            for (int i = 0; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
            }

            oParam[0].Value = id_ProcSegPlano;
            oParam[1].Value = usuario;
            oParam[2].Value = mensagem;
            oParam[3].Value = enviar_Email;
            oParam[4].Value = alerta_Sms;


            oCmd.Parameters.AddRange(oParam);

            try
            {
                /* A saida segue Aqui */
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        public void Gravar_Alerta_Email(int id_ProcSegPlano, string destinatario, string destOculto, string assunto, string mensagem)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_GravarAlertaEmail.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[5];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id_ProcSegPlano");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_destinatario");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_dest_Oculto");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_assuto");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_mensagem");

            for (int i = 0; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
            }

            oParam[0].Value = id_ProcSegPlano;
            oParam[1].Value = destinatario;
            oParam[2].Value = destOculto;
            oParam[3].Value = assunto;
            oParam[4].Value = mensagem;


            oCmd.Parameters.AddRange(oParam);

            try
            {
                /* A saida segue Aqui */
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Stores the FTP delivery data for a task. A missing port is sent as DBNull.
        /// </summary>
        public void Gravar_Dados_Ftp(int id_ProcSegPlano, string servidor, int? porta, string usuario, string senha)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_GravarFtp.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[5];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id_ProcSegPlano");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_servidor");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_porta");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_usuario");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_senha");

            for (int i = 0; i < oParam.Length; i++)
            {
                oParam[i].IsNullable = true;
            }

            // servidor, usuario and senha are bound as given; only the port has null handling.
            oParam[0].Value = id_ProcSegPlano;
            oParam[1].Value = servidor;
            oParam[2].Value = porta.HasValue ? (object)porta.Value : DBNull.Value;
            oParam[3].Value = usuario;
            oParam[4].Value = senha;


            oCmd.Parameters.AddRange(oParam);

            try
            {
                /* A saida segue Aqui */
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Returns a DataSet, not a table. After ##NOMEDB is replaced, the DAL's ExecuteQuery
        /// overload receives the set together with the table name "Usuarios".
        /// </summary>
        public DataSet Lista_Usuarios_Notificacao(int id)
        {
            DataSet dt = new DataSet();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Lista_Usuarios_Notificacao.ToString().Replace("##NOMEDB", BaseUtility.Nome_BD_Aplic(_StringConexao)));
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[1];
            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[0].Value = id;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt, "Usuarios");
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        public void Grava_Notificacoes(int id, string usuario_inclusao, string usuarios, string chave, string mensagem)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Grava_Notificacao.ToString().Replace("##NOMEDB", BaseUtility.Nome_BD_Aplic(_StringConexao)));
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[5];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_usuario_inclusao");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_usuario");
            oParam[3] = ocsDALTelmerix.Cria_Parametro("@p_chave");
            oParam[4] = ocsDALTelmerix.Cria_Parametro("@p_mensagem");


            oParam[0].Value = id;
            oParam[1].Value = usuario_inclusao;
            oParam[2].Value = usuarios;
            oParam[3].Value = chave;
            oParam[4].Value = mensagem;


            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Returns the first row that SegPlano_Lista_Envio_Email yields for the id, or null when
        /// there are no rows. Further rows are ignored, so callers must check for null before
        /// reading columns.
        /// </summary>
        public DataRow Lista_Envio_Email(int id)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Lista_Envio_Email.ToString().Replace("##NOMEDB", BaseUtility.Nome_BD_Aplic(_StringConexao)));
            oCmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[1];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[0].Value = id;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                // A zero row count gives null rather than an exception.
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0];
                }
                else
                {
                    return null;
                }
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Same shape as Lista_Envio_Email, but over SegPlano_Lista_Ftp: the first row, or null
        /// when nothing matches.
        /// </summary>
        public DataRow Lista_Envio_Ftp(int id)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Lista_Ftp.ToString().Replace("##NOMEDB", BaseUtility.Nome_BD_Aplic(_StringConexao)));
            oCmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[1];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[0].Value = id;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0];
                }
                else
                {
                    return null;
                }
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Runs SegPlano_Processa_Agendamentos for one system and returns the rows it yields.
        /// </summary>
        public DataTable Processa_Agendamentos(int sistema)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Processa_Agendamentos.ToString());
            oCmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[1];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_Sistema");
            oParam[0].Value = sistema;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Replaces the stored object of task id through SegPlano_Atualiza_ClasseBase. objeto has
        /// no DbType and no DBNull mapping, so the provider infers its SQL type from the runtime
        /// value.
        /// </summary>
        public void Atualizar_ClasseBase(int id, object objeto)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Atualiza_ClasseBase.ToString());
            oCmd.CommandType = CommandType.Text;



            DbParameter[] oParam = new DbParameter[2];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_objeto");

            oParam[0].Value = id;
            oParam[1].Value = objeto;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                /* A saida segue Aqui */
                ocsDALTelmerix.ExecuteNonQuery(ref oCmd);

            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                oCmd.Dispose();
            }
        }

        public DataTable Listar_Alteracao(int id)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Lista_Alteracao.ToString().Replace("##NOMEDB", BaseUtility.Nome_BD_Aplic(_StringConexao)));
            oCmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[1];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@P_id");
            oParam[0].Value = id;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Same pattern as Tarefa_Lista, but over SegPlano_Tarefas_Pendentes_PrestacaoContas, keyed
        /// by a single id.
        /// </summary>
        public DataTable Tarefas_Pendentes_PrestacaoContas(int id)
        {
            DataTable dt = new DataTable();

            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_Tarefas_Pendentes_PrestacaoContas.ToString());
            oCmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[1];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_id");
            oParam[0].IsNullable = true;

            oParam[0].Value = id;

            oCmd.Parameters.AddRange(oParam);

            try
            {
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref dt);
                return dt;
            }
            catch (GoException gox)
            {
                throw new GoException(gox.Message);
            }
            catch (GoExceptionOperacional goxoper)
            {
                throw new GoExceptionOperacional(goxoper.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                dt.Dispose();
                oCmd.Dispose();
            }
        }

        /// <summary>
        /// Lists tasks from SegPlano_PrestacaoContas for one system and priority. There are no
        /// catch blocks, so any exception from the DAL reaches the caller as the original object.
        /// The command is still disposed in finally.
        /// </summary>
        public DataTable ListarTarefasPrestacaoContas(int codigoSistema, int prioridade)
        {
            DbCommand oCmd = ocsDALTelmerix.Cria_Comando(Resources.SegPlano_PrestacaoContas);
            oCmd.CommandType = CommandType.Text;

            DbParameter[] oParam = new DbParameter[3];

            oParam[0] = ocsDALTelmerix.Cria_Parametro("@p_Usuario");
            oParam[1] = ocsDALTelmerix.Cria_Parametro("@p_sistema");
            oParam[2] = ocsDALTelmerix.Cria_Parametro("@p_Prioridade");

            foreach (DbParameter p in oParam)
            {
                p.IsNullable = true;
            }

            // Fixed DBNull: this listing never filters by user.
            oParam[0].Value = DBNull.Value;
            oParam[1].Value = codigoSistema;
            oParam[2].Value = prioridade;


            oCmd.Parameters.AddRange(oParam);

            try
            {
                /* A saida segue Aqui */
                DataTable retorno = new DataTable();
                // The result table is created inside the try and is not disposed here, so the
                // caller receives it as filled.
                ocsDALTelmerix.ExecuteQuery(ref oCmd, ref retorno);

                return retorno;
            }
            finally
            {
                if (oCmd != null) oCmd.Dispose();
            }
        }
    }
}

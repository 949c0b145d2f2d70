/*
 * Reads and writes configuration values and log rows in SQL Server through csDALTelmerix. The
 * constructor stores the connection string, the control table name and the log type. It then looks
 * up the server id linked to that log type used as a process id, and throws when none is found.
 * Key reads and writes act on control-table rows with codigo = 0, ListarServidor returns this
 * server's row, and GravaLog inserts into glbSigadmProcessoLog stamped with IdServidor. Each
 * method creates its own data-access object and disposes its command in a finally block.
 */
using DALTelmerix;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace SIGADMProcessos_SyvaVia
{
    public class Log
    {
        /// <summary>
        /// Set once by the constructor; ListarServidor filters by it and every log row records it.
        /// </summary>
        public int IdServidor { get; private set; }

        /// <summary>
        /// Serves both as the process id for the server lookup and as the log type recorded when a
        /// key read or write fails.
        /// </summary>
        private int _TipoLog;

        public string _StringConexao = string.Empty;

        /// <summary>
        /// Concatenated straight into the SQL text of LeValorChave and SetaValorChave, so it must
        /// be a plain table name.
        /// </summary>
        private string cv_TABELA_CONTROLE = string.Empty;

        public Log(string StringConexao, string TabelaControle, int TipoLog)
        {
            _StringConexao = StringConexao;
            cv_TABELA_CONTROLE = TabelaControle;
            _TipoLog = TipoLog;

            // Runs a query during construction, so creating a Log needs a reachable database and a
            // matching server row.
            DefinirIdServidor(StringConexao, TipoLog);
        }

        private void DefinirIdServidor(string stringConexao, int idProcesso)
        {
            // idProcesso is an int, so formatting it into the SQL text yields only a number; TOP 1
            // picks a single row if several match.
            var query = string.Format("SELECT TOP 1 id_servidor FROM glbServidorGerenciadorProcesso (nolock) WHERE id_processo = {0}", idProcesso);

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

            DbCommand cmd = dal.Cria_Comando(query);
            cmd.CommandType = CommandType.Text;

            var id = string.Empty;
            dal.ExecuteQuery(ref cmd, ref id);

            // An empty result, or one that does not parse as an integer, aborts construction.
            if (string.IsNullOrEmpty(id) || !int.TryParse(id, out var idInt))
                throw new Exception("Não foi possível identificar o ID do servidor");

            IdServidor = idInt;
        }

        public string LeValorChave(string chave)
        {
            string retorno = string.Empty;
            string valor = string.Empty;

            // Reads only rows with codigo = 0, the same rows SetaValorChave writes.
            retorno = "  select valor from " + cv_TABELA_CONTROLE + " (nolock) where codigo = 0 and chave = @p_chave";

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

            DbCommand cmd = dal.Cria_Comando(retorno);
            cmd.CommandType = CommandType.Text;

            DbParameter[] parms = new DbParameter[1];
            parms[0] = dal.Cria_Parametro("@p_chave", chave);
            cmd.Parameters.AddRange(parms);

            try
            {
                dal.ExecuteQuery(ref cmd, ref valor);
                return valor;
            }
            catch (Exception ex)
            {
                // Logs the failure under _TipoLog with its source name and then rethrows the
                // original exception. If GravaLog itself fails, its exception replaces the
                // original one.
                GravaLog(_TipoLog, ex.Message, "Configuracao.LeValorChave");
                throw;
            }
            finally
            {
                dal = null;
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        public DataTable ListarServidor()
        {
            var dal = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

            DbCommand cmd = dal.Cria_Comando("SELECT * FROM glbServidorGerenciador (nolock) WHERE id = @p_IdServidor");
            cmd.CommandType = CommandType.Text;

            // Created by name only; the value is set afterwards from IdServidor.
            var paramIdServidor = dal.Cria_Parametro("@p_IdServidor");
            paramIdServidor.Value = IdServidor;

            cmd.Parameters.Add(paramIdServidor);

            try
            {
                var dt = new DataTable();

                dal.ExecuteQuery(ref cmd, ref dt);

                return dt;
            }
            catch (Exception ex)
            {
                // The new exception carries only the prefixed message, not the original exception
                // as an inner exception.
                throw new Exception("[ConfiguracaoGerenciador.ListarDadosServidor] " + ex.Message);
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        public void SetaValorChave(string chave, string Valor)
        {
            string retorno = string.Empty;

            // Upsert in one batch: for a key "K" with no codigo 0 row it inserts (0, 'K', Valor);
            // otherwise it updates valor on the existing row.
            retorno = "  if ( (select COUNT(1) from " + cv_TABELA_CONTROLE + " where codigo = 0 and chave = @p_chave) = 0 ) begin ";
            retorno = retorno + " \tinsert into " + cv_TABELA_CONTROLE + " ( codigo,chave,valor ) ";
            retorno = retorno + "\t\tselect 0,@p_chave,@p_Valor end ";
            retorno = retorno + " else begin ";
            retorno = retorno + "\tupdate " + cv_TABELA_CONTROLE + " set valor = @p_Valor";
            retorno = retorno + " where codigo = 0 and chave = @p_chave end";


            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

            DbParameter[] parms = new DbParameter[2];
            parms[0] = dal.Cria_Parametro("@p_chave", chave);
            parms[1] = dal.Cria_Parametro("@p_Valor", Valor);

            DbCommand cmd = dal.Cria_Comando(retorno);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddRange(parms);

            try
            {
                dal.ExecuteNonQuery(ref cmd);
            }
            catch (Exception ex)
            {
                GravaLog(_TipoLog, ex.Message, "Configuracao.SetaValorChave");
                throw;
            }
            finally
            {
                dal = null;
                if (cmd != null)
                    cmd.Dispose();
            }
        }
        /// <summary>
        /// Same as the three-argument overload with an empty location; the catch only rethrows.
        /// </summary>
        public void GravaLog(int tipo, string descricao)
        {
            try
            {
                GravaLog(tipo, descricao, string.Empty);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void GravaLog(int tipo, string descricao, string local)
        {
            string retorno = string.Empty;


            if (!String.IsNullOrWhiteSpace(descricao))
            {
                // Single quotes become spaces, so "it's" is stored as "it s", although the text
                // still goes through a parameter.
                descricao = descricao.Replace("'", " ");
            }

            //rotina de gravação no log
            retorno = " \tinsert into glbSigadmProcessoLog ( data,descricao,local,tipo, id_servidor ) ";
            retorno += "\t\tvalues ( @p_dataTime,@p_descricao,@p_local ,@p_tipo, @p_idServidor )";

            DALTelmerix.csDALTelmerix dal = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

            DbCommand cmd = dal.Cria_Comando(retorno);
            cmd.CommandType = CommandType.Text;

            DbParameter[] parms = new DbParameter[5];
            parms[0] = dal.Cria_Parametro("@p_tipo", tipo.ToString());
            // A null descricao or local throws NullReferenceException at Trim, before any database
            // call.
            parms[1] = dal.Cria_Parametro("@p_descricao", descricao.Trim());
            parms[2] = dal.Cria_Parametro("@p_local", local.Trim());
            parms[3] = dal.Cria_Parametro("@p_idServidor", IdServidor.ToString());
            // The timestamp is sent as day-first text from the local clock rather than as a
            // DateTime, so the database converts the string on insert. tipo and IdServidor are
            // likewise sent as strings.
            parms[4] = dal.Cria_Parametro("@p_dataTime", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));

            for (int i = 0; i < parms.Length; i++)
            {
                // Marks every parameter as accepting null.
                parms[i].IsNullable = true;
            }

            cmd.Parameters.AddRange(parms);

            try
            {
                dal.ExecuteNonQuery(ref cmd);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                dal = null;
                if (cmd != null)
                    cmd.Dispose();
            }
        }
    }
}

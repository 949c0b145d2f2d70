/*
 * Checks csDALTelmerix commands run against BancoStandIn. Stored procedure results come from
 * preloaded XML, and every executed statement lands in commands.log. ParamLog entries make
 * ExecuteNonQuery read the audited row around the operation and write an audit record through
 * GLB_LOG_OPERACAO. The last test shows ParamSistema querying through its own connection string
 * rather than the process default.
 */
using System.Data;
using System.Data.Common;
using System.Linq;
using DALTelmerix;
using Xunit;

namespace SyvaVia.Tests
{
    // Acesso a dados com log de auditoria (csDALTelmerix, ParamLog, GoLOG) pelo stand-in do SQL Server.
    public class DALTelmerixTests
    {
        [Fact]
        public void Procedure_retorna_linhas_e_fica_no_commands_log()
        {
            using (var banco = new BancoStandIn())
            {
                banco.Resposta("GLBSP_TIPOARQUIVO_LISTA", new[] { "id", "nome" }, new object[] { "1", "Contrato" }, new object[] { "2", "Boleto" });
                var dal = new csDALTelmerix(banco.StringConexao, "System.Data.SqlClient", false);

                // Cria_Comando and Cria_Parametro build provider commands; the logged line joins
                // the procedure name and each parameter with a pipe, for example @p_sistema=85.
                DbCommand cmd = dal.Cria_Comando("GLBSP_TIPOARQUIVO_LISTA", CommandType.StoredProcedure);
                cmd.Parameters.Add(dal.Cria_Parametro("@p_sistema", 85));
                DataTable dt = new DataTable();
                dal.ExecuteQuery(ref cmd, ref dt);

                Assert.Equal(new[] { "Contrato", "Boleto" }, dt.Rows.Cast<DataRow>().Select(r => r["nome"].ToString()));
                Assert.Contains("EXEC GLBSP_TIPOARQUIVO_LISTA | @p_sistema=85", banco.Comandos());
            }
        }

        [Fact]
        public void Alteracao_com_ParamLog_le_o_registro_antes_e_depois_e_grava_o_log()
        {
            using (var banco = new BancoStandIn())
            {
                banco.Resposta("glbTipoArquivo", new[] { "id", "nome" }, new object[] { "3", "Contrato social" });
                var dal = new csDALTelmerix(banco.StringConexao, "System.Data.SqlClient", false);
                dal.Codigo_Sistema = 85;
                dal.Usuario = "maria";
                // ParamLog names the table, a where template whose {0} takes the key, the columns
                // to snapshot, the audit screen and the update operation.
                dal.ParamLog = new[] { new ParamLog("glbTipoArquivo", "id = {0}", "id,nome", "CND@CadTipoArquivo", 'U', "0", "0") };

                DbCommand cmd = dal.Cria_Comando("GLBSP_TIPOARQUIVO_OPERACAO", CommandType.StoredProcedure);
                cmd.Parameters.Add(dal.Cria_Parametro("@p_id", 3));
                cmd.Parameters.Add(dal.Cria_Parametro("@p_nome", "Contrato social"));
                dal.ExecuteNonQuery(ref cmd);

                string[] comandos = banco.Comandos();
                // Key 3 is bound as @log_p0 rather than pasted into the SQL text.
                string snapshot = "SQL select id,nome from glbTipoArquivo (nolock) where id = @log_p0 | @log_p0=3";
                int operacao = System.Array.IndexOf(comandos, "EXEC GLBSP_TIPOARQUIVO_OPERACAO | @p_id=3 | @p_nome=Contrato social");
                // Requiring more than zero means at least one command precedes the operation,
                // leaving room for the before-read.
                Assert.True(operacao > 0);
                // The same select is the last one before and the first one after the procedure,
                // giving the before and after images of the row.
                Assert.Equal(snapshot, comandos.Take(operacao).Last(c => c.StartsWith("SQL select")));
                Assert.Equal(snapshot, comandos.Skip(operacao).First(c => c.StartsWith("SQL select")));
                string log = comandos.Single(c => c.StartsWith("EXEC GLB_LOG_OPERACAO"));
                Assert.Contains("=maria", log);
                Assert.Contains("=CND@CadTipoArquivo", log);
                // The audit record carries the user, the screen and the new value.
                Assert.Contains("Contrato social", log);
            }
        }
    
        [Fact]
        public void Inclusao_com_ParamLog_le_depois_o_registro_do_id_devolvido_pela_procedure()
        {
            using (var banco = new BancoStandIn())
            {
                // A procedure devolve o id gerado no parâmetro de saída @p_ID_GERADO.
                banco.Resposta("GLBSP_TIPOARQUIVO_OPERACAO", new[] { "p_ID_GERADO" }, new object[] { "12" });
                banco.Resposta("glbTipoArquivo", new[] { "id", "nome" }, new object[] { "12", "Procuracao" });
                var dal = new csDALTelmerix(banco.StringConexao, "System.Data.SqlClient", false);
                dal.Codigo_Sistema = 85;
                dal.Usuario = "maria";
                // With Inserir and ID_GERADO, the key comes from the output parameter @p_ID_GERADO
                // after execution rather than from the inputs.
                dal.ParamLog = new[] { new ParamLog("glbTipoArquivo", "id = {0}", "id,nome", "CND@CadTipoArquivo", TipoOperacao.Inserir, "0", "ID_GERADO") };

                DbCommand cmd = dal.Cria_Comando("GLBSP_TIPOARQUIVO_OPERACAO", CommandType.StoredProcedure);
                cmd.Parameters.Add(dal.Cria_Parametro("@p_NOME", "Procuracao"));
                // The parameter is declared with a null value, and the procedure response fills it
                // with 12.
                cmd.Parameters.Add(dal.Cria_Parametro("@p_ID_GERADO", ParameterDirection.Output, DbType.Int32, null));
                dal.ExecuteNonQuery(ref cmd);

                string[] comandos = banco.Comandos();
                int operacao = System.Array.FindIndex(comandos, c => c.StartsWith("EXEC GLBSP_TIPOARQUIVO_OPERACAO"));
                // Inclusão: nada a ler antes; depois, o registro do id de saída.
                Assert.DoesNotContain(comandos.Take(operacao), c => c.StartsWith("SQL select"));
                // The after-read binds the returned 12.
                Assert.Equal("SQL select id,nome from glbTipoArquivo (nolock) where id = @log_p0 | @log_p0=12", comandos.Skip(operacao).First(c => c.StartsWith("SQL select")));
                Assert.Contains("Procuracao", comandos.Single(c => c.StartsWith("EXEC GLB_LOG_OPERACAO")));
            }
        }

        [Fact]
        public void Lista_Param_com_conexao_propria_le_o_banco_dela_sem_codigo_final()
        {
            // The second BancoStandIn constructor runs last, so DataDirectory, the process default
            // connection, points to padrao.
            using (var banco = new BancoStandIn())
            using (var padrao = new BancoStandIn())
            {
                // padrao foi criado por último: é a conexão padrão (DataDirectory) do processo.
                Configuracao.Banco(banco, 85);
                banco.Resposta("paramsistema_condo", new[] { "codigo", "chave", "valor" }, new object[] { "7", "MODELO_BOLETO", "2" });

                // With the MODELO argument, the single row returned is MODELO_BOLETO.
                DataTable dt = new ParamSistema(banco.StringConexao).Lista_Param(5, null, "MODELO", null);

                Assert.Equal("MODELO_BOLETO", dt.Rows.Cast<DataRow>().Single()["chave"]);
                // Finding no commands on padrao shows that the query used the connection string
                // passed to ParamSistema.
                Assert.Empty(padrao.Comandos());
                string consulta = banco.Comandos().Single(c => c.StartsWith("SQL Select codigo, chave, valor From paramsistema_condo"));
                // The log separates SQL from parameters with a pipe; this checks that no dangling
                // and sits right before it when a filter is absent.
                Assert.DoesNotMatch(@"\band\s*\|", consulta);
            }
        }
}
}

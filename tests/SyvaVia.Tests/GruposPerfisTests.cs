/*
 * Exercises two data paths: GruposAcessos writes and reads access groups through GLBSP_ stored
 * procedures, and PerfilUsuario with FuncaoPerfil handle profiles through FOLSP_ procedures. The
 * profile path runs inside PaginaPerfis, an HTTP handler hosted in an application built by
 * PaginasTests.CriarAplicacao. This lets the profile insert log the user who signed in through
 * entrar.aspx. Both tests check the exact procedure calls and parameter values that BancoStandIn
 * recorded, looking only at commands that start with EXEC.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using AspNetHost;
using Xunit;

namespace SyvaVia.Tests
{
    // Grupos de acesso e perfis de usuário gravados e lidos pela DAL no stand-in do SQL Server.
    public class GruposPerfisTests
    {
        [Fact]
        public void Grupo_de_acesso_e_incluido_vinculado_listado_e_excluido()
        {
            using (var banco = new BancoStandIn())
            {
                // The canned rows must be registered before the calls. The lista and doUsuario
                // tables below contain only these rows.
                banco.Resposta("GLBSP_GRUPOS_ACESSO_LISTA", new[] { "grupo_id", "sistema", "titulo", "descricao" },
                    new object[] { "4", "85", "Portaria", "Acesso da portaria" });
                banco.Resposta("GLBSP_GRUPOS_DE_USR_LISTA", new[] { "grupo_id", "titulo" }, new object[] { "4", "Portaria" });
                var grupos = new GruposAcessos();

                // The insert sends an empty @p_GRUPO_ID, so the group id 4 used in the following
                // calls is chosen by the test and is not returned by the insert.
                grupos.GruposAcessos_Inserir(85, "Portaria", "Acesso da portaria");
                grupos.GruposAcessosUsr_Inserir(4, "maria");
                grupos.GruposAcessosEmp_Inserir(4, 12);
                // A null group id and an empty title become empty parameters, which leaves the
                // system code 85 as the only filter.
                DataTable lista = grupos.GruposAcessos_Lista(null, 85, "");
                DataTable doUsuario = grupos.GruposDoUsr_Lista(85, "maria");
                // Delete uses the same procedure as insert, with @p_Tp=D and an empty title and
                // description.
                grupos.GruposAcessos_Excluir(4, 85);

                Assert.Equal("Acesso da portaria", lista.Rows.Cast<DataRow>().Single()["descricao"]);
                Assert.Equal("Portaria", doUsuario.Rows[0]["titulo"]);
                // Order is compared as well as content, so the calls must reach the database in
                // exactly the order they are made above. Commands that do not start with EXEC are
                // filtered out first.
                Assert.Equal(new[]
                {
                    "EXEC GLBSP_GRUPOS_ACESSO_OPERACAO | @p_Tp=I | @p_GRUPO_ID= | @p_SISTEMA=85 | @p_TITULO=Portaria | @p_DESCRICAO=Acesso da portaria",
                    "EXEC GLBSP_GRUPOS_ACESSO_USR_OPERACAO | @p_Tp=I | @p_GRUPO_ID=4 | @p_USERNAME=maria",
                    "EXEC GLBSP_GRUPOS_ACESSO_EMP_OPERACAO | @p_Tp=I | @p_GRUPO_ID=4 | @p_EMPRESA=12",
                    "EXEC GLBSP_GRUPOS_ACESSO_LISTA | @p_GRUPO_ID= | @p_SISTEMA=85 | @p_TITULO=",
                    "EXEC GLBSP_GRUPOS_DE_USR_LISTA | @p_sistema=85 | @p_USERNAME=maria",
                    "EXEC GLBSP_GRUPOS_ACESSO_OPERACAO | @p_Tp=D | @p_GRUPO_ID=4 | @p_SISTEMA=85 | @p_TITULO= | @p_DESCRICAO=",
                }, banco.Comandos().Where(c => c.StartsWith("EXEC")));
            }
        }

        [Fact]
        public void Perfil_e_incluido_com_log_do_usuario_logado_recebe_funcao_e_usuario_e_e_listado()
        {
            using (var banco = new BancoStandIn())
            {
                // Three sources get one row each, and PaginaPerfis reads back row 0 of two of
                // them.
                banco.Resposta("gofolha_perfil", new[] { "sistema", "PerfilID", "DescricaoPerfil" }, new object[] { "85", "3", "Síndico" });
                banco.Resposta("FOLSP_Perfis_Lista", new[] { "PerfilID", "DescricaoPerfil" }, new object[] { "3", "Síndico" });
                banco.Resposta("FOLSP_PerfisUsuarios_Lista", new[] { "PerfilID", "UserName" }, new object[] { "3", "maria" });
                // Adds a perfis.aspx route so requests reach PaginaPerfis, alongside the
                // cadastro.aspx and entrar.aspx routes that CriarAplicacao always adds.
                string app = PaginasTests.CriarAplicacao(banco, handlers: "<add verb=\"*\" path=\"perfis.aspx\" type=\"SyvaVia.Tests.PaginaPerfis, SyvaVia.Tests\" />");
                try
                {
                    using (AspNetServer servidor = AspNetServer.Start(app, 0))
                    {
                        var cookies = new CookieContainer();
                        string corpo;
                        // Signs in as a different user from the one the handler adds to the
                        // profile, so the log assertion below can tell the two apart.
                        PaginasTests.Pedir(servidor.Url + "entrar.aspx?usuario=ana", cookies, out corpo).Close();
                        // Profile code 0 is refused with GoExceptionOperacional before any EXEC
                        // reaches the database, and the handler writes that message as the whole
                        // body.
                        using (var resposta = PaginasTests.Pedir(servidor.Url + "perfis.aspx?perfil=0", cookies, out corpo))
                            Assert.Equal("Código para o perfil não informado!", corpo);
                        Assert.Empty(banco.Comandos().Where(c => c.StartsWith("EXEC")));
                        // This request sends a valid code. If the status is not 200, the assertion
                        // message shows the body.
                        using (var resposta = PaginasTests.Pedir(servidor.Url + "perfis.aspx?perfil=3", cookies, out corpo))
                            Assert.True(resposta.StatusCode == HttpStatusCode.OK, corpo);

                        Assert.Equal("3 Síndico | 3 maria", corpo);
                        string[] comandos = banco.Comandos();
                        // The first FOLSP_ command must be the profile insert, so it has to run
                        // before the function insert and the user insert.
                        Assert.Equal("EXEC FOLSP_PerfilAcesso_Operacao | @p_Tp=I | @P_SISTEMA=85 | @p_perfilID=3 | @p_DescricaoPerfil=Síndico",
                            comandos.First(c => c.StartsWith("EXEC FOLSP_")));
                        // Exactly one log entry is expected. It must carry the signed-in user and
                        // the profile description.
                        string log = comandos.Single(c => c.StartsWith("EXEC GLB_LOG_OPERACAO"));
                        Assert.Contains("=ana", log);
                        Assert.Contains("Síndico", log);
                        Assert.Contains("EXEC FOLSP_FuncoesdePerfis_Operacao | @p_Tp=I | @p_sistema=85 | @p_perfilID=3 | @p_paginaId=20 | @p_FuncaoID=1", comandos);
                        Assert.Contains("EXEC FOLSP_PerfisUsuarios_Operacao | @p_Tp=I | @p_sistema=85 | @p_perfilID=3 | @p_UserName=maria", comandos);
                        // The list is filtered by the partial name the handler passes ("Sínd"),
                        // with the profile id and the page description left empty.
                        Assert.Contains("EXEC FOLSP_Perfis_Lista | @P_SISTEMA=85 | @p_perfilID= | @p_NomePerfil=Sínd | @p_DescricaoPagina=", comandos);
                        Assert.Contains("EXEC FOLSP_PerfisUsuarios_Lista | @P_SISTEMA=85 | @p_usrname=maria", comandos);
                    }
                }
                finally
                {
                    // An IOException while removing the temporary application folder is swallowed,
                    // so cleanup cannot change the test's outcome.
                    try { System.IO.Directory.Delete(app, true); } catch (System.IO.IOException) { }
                }
            }
        }
    }

    /// <summary>
    /// Página do teste de grupos e perfis (o cadastro de perfis do produto): inclui o perfil pedido, dá a ele uma função e
    /// a usuária maria, e escreve as listas de perfis e de perfis da usuária (ou a mensagem de erro).
    /// </summary>
    public class PaginaPerfis : System.Web.IHttpHandler
    {
        /// <summary>
        /// The handler has no fields, so a single instance can serve every request.
        /// </summary>
        public bool IsReusable => true;
        public void ProcessRequest(System.Web.HttpContext context)
        {
            var perfis = new PerfilUsuario();
            // int.Parse throws on a missing or non-numeric perfil value; the tests always send a
            // number.
            int perfil = int.Parse(context.Request.QueryString["perfil"]);
            try
            {
                // Only this insert is guarded. A GoExceptionOperacional writes its message and
                // ends the request, so no function, user or list call runs after it.
                perfis.InserePerfil(perfil, "Síndico", 85);
            }
            catch (GoExceptionOperacional ex)
            {
                context.Response.Write(ex.Message);
                return;
            }
            // Page id 20 and function id 1 are the values the test expects in the
            // FuncoesdePerfis_Operacao call.
            new FuncaoPerfil().InsereFuncaoPerfil(perfil, 20, 1, 85);
            perfis.UsersInPerfis_Operacao("I", "maria", perfil, 85);
            // Row 0 of each list is read without checking for an empty table, so the canned rows
            // are required. The body has the form "id description | id user".
            DataRow lista = perfis.ListaPerfis(85, null, "Sínd").Rows[0];
            DataRow doUsuario = perfis.PerfisUser("maria", 85).Rows[0];
            context.Response.Write(lista["PerfilID"] + " " + lista["DescricaoPerfil"] + " | " + doUsuario["PerfilID"] + " " + doUsuario["UserName"]);
        }
    }
}

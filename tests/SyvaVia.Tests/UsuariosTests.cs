/*
 * Tests of user data read from the database. UsuarioA2F loads a user from the GoUsuarios reply and
 * validates TOTP PINs. ItensMenu lists menu items and asks for function permission. An
 * administrator signed in through the hosted app is allowed without any permission query. Usuario
 * builds the two-table GoUsuarios reply the A2F test needs, and PaginaPermissao is the handler the
 * hosted test calls.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using OtpNet;
using Xunit;

namespace SyvaVia.Tests
{
    // Usuário com autenticação em dois fatores: dados lidos do banco, PIN TOTP validado.
    public class UsuariosTests
    {
        /// <summary>The user "maria" (id 7, e-mail maria@condominio.example) as GoUsuarios gives it: key <paramref name="chave"/> (DBNull: none), no device.</summary>
        internal static void Usuario(BancoStandIn banco, object chave)
        {
            // Only the first five columns get values; Rows.Add leaves the later columns, including
            // every bool flag, as DBNull.
            var usuario = new DataTable("Table");
            usuario.Columns.Add("id", typeof(int));
            usuario.Columns.Add("chave", typeof(Guid));
            usuario.Columns.Add("usuario", typeof(string));
            usuario.Columns.Add("Email", typeof(string));
            usuario.Columns.Add("tempomanterconectado", typeof(string));
            usuario.Columns.Add("horaconectado", typeof(DateTime));
            usuario.Columns.Add("codemail", typeof(int));
            foreach (string c in new[] { "manterconectado", "emailconfirmado", "solicitacao", "temlembrardispositivo", "temesquecimeucelular", "podeusaremail", "usarvaloresparametrosgeral" })
                usuario.Columns.Add(c, typeof(bool));
            usuario.Rows.Add(7, chave, "maria", "maria@condominio.example", "");
            // The second table, Table1, has no rows, so the user has no saved device.
            var dispositivos = new DataTable("Table1");
            dispositivos.Columns.Add("id", typeof(int));
            banco.Resposta("GoUsuarios", usuario, dispositivos);
        }

        [Fact]
        public void ValidarA2FPIN_aceita_o_PIN_do_autenticador_da_chave_do_usuario()
        {
            using (var banco = new BancoStandIn())
            {
                Guid chave = Guid.NewGuid();
                Usuario(banco, chave);

                var a2f = new UsuarioA2F("maria");
                // The expected PIN uses the UTF-8 bytes of the key's string form as the TOTP
                // secret with OtpNet's defaults (current time, 30 s step, 6 digits), so UsuarioA2F
                // must derive its secret the same way.
                string pin = new Totp(Encoding.UTF8.GetBytes(chave.ToString())).ComputeTotp();
                string outro = new Totp(Encoding.UTF8.GetBytes(Guid.NewGuid().ToString())).ComputeTotp();

                Assert.Equal(chave, a2f.Chave);
                Assert.True(a2f.ValidarA2FPIN(pin));
                // If a random key happens to produce the same PIN, "000000" is used so the
                // rejected PIN differs from the valid one.
                Assert.False(a2f.ValidarA2FPIN(outro == pin ? "000000" : outro));
                // The log shows the user is read by a query on GoUsuarios with the user name as a
                // parameter.
                Assert.Contains(banco.Comandos(), c => c.Contains("FROM GoUsuarios AS u") && c.Contains("@p_Usuario=maria"));
            }
        }

        [Fact]
        public void Menu_do_usuario_e_permissao_de_funcao_vem_do_banco()
        {
            using (var banco = new BancoStandIn())
            {
                banco.Resposta("FOLSP_MenuUsuario_Lista", new[] { "id", "descricao", "url" },
                    new object[] { "10", "Cadastros", "" }, new object[] { "11", "Condomínios", "~/cadastro.aspx" });
                // The permission reply is a single row "0", so the function is denied.
                banco.Resposta("FOLSP_FuncaoPermitada_Bool", new[] { "permite" }, new object[] { "0" });
                // This ItensMenu uses the given connection string rather than the default one.
                var menu = new ItensMenu(banco.StringConexao);

                DataTable itens = menu.Itens(85, "maria", null);
                // The empty first argument is the user name and is logged as "@p_username=" with
                // nothing after it.
                bool permitida = menu.ExecutaFuncao("", "~/cadastro.aspx", 3, 85);

                Assert.Equal(2, itens.Rows.Count);
                Assert.False(permitida);
                // Log lines are "EXEC name" followed by " | @param=value" pairs; the null page id
                // is logged as an empty value.
                Assert.Contains("EXEC FOLSP_MenuUsuario_Lista | @P_SISTEMA=85 | @p_username=maria | @P_PAGINA_ID=", banco.Comandos());
                Assert.Contains("EXEC FOLSP_FuncaoPermitada_Bool | @P_SISTEMA=85 | @p_username= | @P_url=~/cadastro.aspx | @P_FuncaoID=3", banco.Comandos());
            }
        }

        [Fact]
        public void Administrador_logado_executa_a_funcao_na_conexao_padrao_sem_consultar_o_banco()
        {
            using (var banco = new BancoStandIn())
            {
                // The reply would deny the function, so a True result can only come from the
                // administrator path.
                banco.Resposta("FOLSP_FuncaoPermitada_Bool", new[] { "permite" }, new object[] { "0" });
                string app = PaginasTests.CriarAplicacao(banco, handlers: "<add verb=\"*\" path=\"permissao.aspx\" type=\"SyvaVia.Tests.PaginaPermissao, SyvaVia.Tests\" />");
                try
                {
                    using (AspNetHost.AspNetServer servidor = AspNetHost.AspNetServer.Start(app, 0))
                    {
                        var cookies = new System.Net.CookieContainer();
                        string corpo;
                        PaginasTests.Pedir(servidor.Url + "entrar.aspx?usuario=admin", cookies, out corpo).Close();
                        // corpo is overwritten by this call, so it holds the permission page's
                        // body.
                        PaginasTests.Pedir(servidor.Url + "permissao.aspx", cookies, out corpo).Close();

                        Assert.Equal("True", corpo);
                        // Without a FOLSP_FuncaoPermitada_Bool command, the True result did not
                        // come from the database.
                        Assert.DoesNotContain(banco.Comandos(), c => c.StartsWith("EXEC FOLSP_FuncaoPermitada_Bool"));
                    }
                }
                finally
                {
                    // The generated app folder is deleted even on failure; an IOException is
                    // ignored.
                    try { Directory.Delete(app, true); } catch (IOException) { }
                }
            }
        }
    }

    /// <summary>Página do teste de permissão: se o usuário logado pode executar a função 3 de ~/cadastro.aspx (ItensMenu da conexão padrão, sem nome de usuário).</summary>
    public class PaginaPermissao : System.Web.IHttpHandler
    {
        public bool IsReusable => true;
        public void ProcessRequest(System.Web.HttpContext context)
        {
            // The overload with no user name and no connection string is the one that works out
            // the signed-in user itself.
            context.Response.Write(new ItensMenu().ExecutaFuncao("~/cadastro.aspx", 3).ToString());
        }
    }
}

/*
 * Runs the application's entry point on its own thread, logs in through the login form against a
 * fake service, and checks the main window, its static connection fields and the systems the role
 * provider grants. A second test shows a call with a wrong password, or with no authentication
 * header, failing before the requested procedure runs, and then succeeding once the password is
 * restored. The login test closes the main window and waits for Main to return before the fake
 * service is disposed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalsaRia;
using TalsaRia.Tests;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>Program.Main → frmLogin → wsTelmerixAutentica (the user's systems from the role provider) → MDIPrincipal.</summary>
    public class LoginTests
    {
        [Fact]
        public void Login_abre_a_janela_principal_com_os_sistemas_do_usuario()
        {
            // The role provider answers: the user is in every role asked.
            using (Servicos ws = new Servicos(s => s.Resposta("aspnet_UsersInRoles_IsUserInRole",
                Servicos.Tabela("Retorno", new[] { "ReturnVal" }, new[] { typeof(int) }, new object[] { 1 }))))
            {
                // Main is non-public and static, so it is found by reflection and invoked with a
                // null target and no arguments.
                MethodInfo main = typeof(MDIPrincipal).Assembly.GetType("TalsaRia.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                // The value returned by TelaUi.Inicia is joined at the end, so Main runs off the
                // test thread while the test drives its forms from here.
                var programa = TelaUi.Inicia(() => main.Invoke(null, null));

                // The login form is matched by its type name rather than by a type the test
                // references.
                Form login = TelaUi.Form<Form>(f => f.GetType().Name == "frmLogin");
                // The text boxes are filled inside TelaUi.Em so the controls are touched on the
                // thread that owns the form.
                TelaUi.Em(login, () =>
                {
                    login.Controls.Find("txtEndereco", true).Single().Text = ws.Url;
                    login.Controls.Find("txtUsuario", true).Single().Text = "operador";
                    login.Controls.Find("txtSenha", true).Single().Text = "segredo";
                    login.Controls.Find("txtIdentifCliente", true).Single().Text = "cliente1";
                });
                TelaUi.Clica(login, "btnEntrar");

                MDIPrincipal principal = TelaUi.Form<MDIPrincipal>();
                Assert.Equal("/", MDIPrincipal._Application);
                Assert.Equal(ws.Url + "wsTelmerixAutentica.asmx", MDIPrincipal._WebService);
                // The menu is read through principal.Invoke for the same thread reason; Single
                // fails if the item name is missing or repeated.
                Func<string, bool> habilitado = nome => (bool)principal.Invoke(new Func<bool>(() =>
                    principal.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Name == nome).Enabled));
                Assert.True(habilitado("mnuCondominio"));
                Assert.True(habilitado("mnuImoveis"));
                Assert.True(habilitado("mnuGerencial"));
                // Each system once, by the role that GoPageBase gives it (88 Gerencial: Cadastro_Contabil; 81: Cadastro_Gosati).
                Assert.Equal(new[] { "81", "82", "85", "88", "89", "90" }, MDIPrincipal._Autentica.Retorna_Sistemas_Usr("/", "operador", "cliente1").OrderBy(x => x));

                string log = ws.Comandos();
                Assert.Contains("aspnet_UsersInRoles_IsUserInRole", log);
                Assert.Contains("@UserName=operador", log);
                Assert.Contains("@RoleName=Cadastro_Condo", log);
                Assert.Contains("@RoleName=Cadastro_Contabil", log);

                TelaUi.Em(principal, () => principal.Close());
                // Closing the main window has to end Main; the twenty-second Join fails the test
                // if it does not.
                Assert.True(programa.Join(TimeSpan.FromSeconds(20)));
            }
        }

        /// <summary>
        /// Each call of wsTalsaRia / wsReports carries the AutenticaWs header (user, password encrypted with the CryptorEngine):
        /// the services check it against the membership provider and refuse a wrong password or a missing header with a SOAP fault.
        /// </summary>
        [Fact]
        public void Chamada_com_senha_errada_ou_sem_cabecalho_e_recusada()
        {
            using (Servicos ws = new Servicos())
            {
                ws.Conectar();
                // Only the static password changes; the Reports calls below build their header
                // from it, which is why it is set back before the last call.
                SyraNor.Parametros.Senha = "errada";
                Exception erro = Assert.ThrowsAny<Exception>(() => new SyraNor.Reports().Reports_Sel(null, 85, "frmPImpressaoCheque", string.Empty, false));
                Assert.Equal("Usuário ou senha inválido", erro.Message);
                // The membership lookup ran but the reports procedure did not, so the refusal
                // comes before any requested work.
                Assert.DoesNotContain("GLBSP_REPORTS_LISTA", ws.Comandos());
                Assert.Contains("EXEC aspnet_Membership_GetPasswordWithFormat | @ApplicationName=/ | @UserName=operador", ws.Comandos());

                // A proxy with no AutenticaWsValue sends no header and gets the same fault message
                // as a wrong password.
                using (var semCabecalho = new SyraNor.wsTalsaRia.wsTalsaRia { Url = ws.Url + "wsTalsaRia.asmx" })
                    Assert.Equal("Usuário ou senha inválido", Assert.Throws<System.Web.Services.Protocols.SoapException>(() => semCabecalho.ListarMunicipiosIntegracaoNotasFiscais("cliente1")).Message);

                SyraNor.Parametros.Senha = "segredo";
                new SyraNor.Reports().Reports_Sel(null, 85, "frmPImpressaoCheque", string.Empty, false);
                Assert.Contains("EXEC GLBSP_REPORTS_LISTA", ws.Comandos());
            }
        }
    }
}

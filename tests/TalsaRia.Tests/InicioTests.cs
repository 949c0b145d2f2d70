using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// Program.Main shows frmLogin; logging in to an address that answers nothing, or to the services with a wrong
    /// password, shows the error and keeps the window.
    /// </summary>
    public class InicioTests
    {
        private static int PortaLivre()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        /// <summary>Entrar clicked with the address and password given: the error box shown, checked and closed; frmLogin stays.</summary>
        private static void Entra_com_erro(Form login, string endereco, string senha, Action<RadMessageBoxForm> confere)
        {
            TelaUi.Em(login, () =>
            {
                login.Controls.Find("txtEndereco", true).Single().Text = endereco;
                login.Controls.Find("txtUsuario", true).Single().Text = "operador";
                login.Controls.Find("txtSenha", true).Single().Text = senha;
                login.Controls.Find("txtIdentifCliente", true).Single().Text = "cliente1";
            });
            TelaUi.Clica(login, "btnEntrar");

            RadMessageBoxForm erro = TelaUi.Form<RadMessageBoxForm>();
            Assert.Equal("Erro", (string)erro.Invoke(new Func<string>(() => erro.Text)));
            confere(erro);
            TelaUi.Em(erro, () => erro.Close());
            TelaUi.Espera(() => Application.OpenForms.Cast<Form>().Any(f => f is RadMessageBoxForm) ? null : login, 10);

            Assert.True((bool)login.Invoke(new Func<bool>(() => login.Visible && !login.IsDisposed)));
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is MDIPrincipal);
        }

        [Fact]
        public void Login_sem_resposta_do_servidor_ou_com_senha_errada_mostra_erro_e_mantem_a_janela()
        {
            MethodInfo main = typeof(MDIPrincipal).Assembly.GetType("TalsaRia.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var programa = TelaUi.Inicia(() => main.Invoke(null, null));
            Form login = TelaUi.Form<Form>(f => f.GetType().Name == "frmLogin");

            Entra_com_erro(login, "http://127.0.0.1:" + PortaLivre() + "/sigadm", "segredo", erro =>
            {
                Assert.Contains("connect", erro.MessageText, StringComparison.OrdinalIgnoreCase);
                Assert.Equal("http://127.0.0.1:", SyraNor.Parametros.Path_AdministracaoWeb.Substring(0, 17));
                Assert.EndsWith("/sigadm/", SyraNor.Parametros.Path_AdministracaoWeb);
                Assert.Equal("/sigadm", SyraNor.Parametros.ApplicationName);
                Assert.Equal("cliente1", SyraNor.Parametros.IdentifCliente);
                Assert.EndsWith("/sigadm/wsTelmerixAutentica.asmx", MDIPrincipal._WebService);
            });

            // The services' membership provider knows the password "segredo": the header of a wrong one is refused,
            // before the user's systems (roles) are asked.
            using (ServicoFalso ws = new ServicoFalso())
                Entra_com_erro(login, ws.Endereco, "errada", erro =>
                {
                    Assert.Equal("Usuário ou senha inválido", erro.MessageText);
                    Assert.Contains("EXEC aspnet_Membership_GetPasswordWithFormat", ws.Comandos());
                    Assert.DoesNotContain("aspnet_UsersInRoles_IsUserInRole", ws.Comandos());
                });

            // The error box's modal loop may still be ending, and a close given inside it is dropped: it is given again until the program ends.
            TelaUi.Espera(() =>
            {
                try { login.BeginInvoke(new Action(login.Close)); }
                catch (InvalidOperationException) { } // closed meanwhile
                return programa.Join(1000) ? programa : null;
            }, 20);
        }
    }
}

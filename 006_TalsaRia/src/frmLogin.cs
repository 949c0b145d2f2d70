using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using TalsaRia.App_Code;

namespace TalsaRia
{
    /// <summary>
    /// Entry of the program: takes the address of the web application, the user, the password and the
    /// client identifier, sets SyraNor.Parametros and the statics of MDIPrincipal, has the password checked,
    /// asks the authentication service for the user's systems and opens the main window.
    /// </summary>
    public partial class frmLogin : RadForm
    {
        #region Construtor
        public frmLogin()
        {
            InitializeComponent();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// The application name is the virtual path of the web application, as ASP.NET names the
        /// application of its membership and roles ("/" at the site root).
        /// </summary>
        private static string NomeAplicacao(string endereco)
        {
            string caminho = new Uri(endereco).AbsolutePath.TrimEnd('/');
            return caminho == string.Empty ? "/" : caminho;
        }

        private bool ValidaCampos()
        {
            if (string.IsNullOrWhiteSpace(this.txtEndereco.Text))
            {
                RadMessageBox.Show("Informe o endereço da aplicação web.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                this.txtEndereco.Focus();
                return false;
            }
            Uri endereco;
            if (!Uri.TryCreate(this.txtEndereco.Text.Trim(), UriKind.Absolute, out endereco) || (endereco.Scheme != Uri.UriSchemeHttp && endereco.Scheme != Uri.UriSchemeHttps))
            {
                RadMessageBox.Show("Endereço da aplicação web inválido.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                this.txtEndereco.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.txtUsuario.Text))
            {
                RadMessageBox.Show("Informe o usuário.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                this.txtUsuario.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(this.txtSenha.Text))
            {
                RadMessageBox.Show("Informe a senha.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                this.txtSenha.Focus();
                return false;
            }
            return true;
        }
        #endregion

        #region Eventos
        private void btnEntrar_Click(object sender, EventArgs e)
        {
            if (!ValidaCampos())
                return;

            string endereco = this.txtEndereco.Text.Trim();
            if (!endereco.EndsWith("/"))
                endereco += "/";

            try
            {
                this.Cursor = Cursors.WaitCursor;

                SyraNor.Parametros.Path_AdministracaoWeb = endereco;
                SyraNor.Parametros.Usuario = this.txtUsuario.Text.Trim();
                SyraNor.Parametros.Senha = this.txtSenha.Text;
                SyraNor.Parametros.ApplicationName = NomeAplicacao(endereco);
                SyraNor.Parametros.IdentifCliente = this.txtIdentifCliente.Text.Trim();

                MDIPrincipal._Usuario = SyraNor.Parametros.Usuario;
                MDIPrincipal._Application = SyraNor.Parametros.ApplicationName;
                MDIPrincipal._WebService = endereco + "wsTelmerixAutentica.asmx";
                if (MDIPrincipal._Autentica != null)
                    MDIPrincipal._Autentica.Dispose();
                MDIPrincipal._Autentica = new SyraNor.wsTelmerixAutentica.wsTelmerixAutentica();
                MDIPrincipal._Autentica.Url = MDIPrincipal._WebService;

                // The services check the password of the header that each call of wsTalsaRia carries: a wrong one is
                // refused here, by the look-up of the user's menu items, before the main window opens.
                Usuario oUsuario = new Usuario();
                oUsuario.Itens(0, SyraNor.Parametros.Usuario);

                string[] sistemas = oUsuario.Retorna_Sistemas();
                if (sistemas == null || sistemas.Length == 0)
                {
                    RadMessageBox.Show("O usuário não tem acesso a nenhum sistema.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    return;
                }

                MDIPrincipal oPrincipal = new MDIPrincipal(sistemas);
                oPrincipal.FormClosed += new FormClosedEventHandler(this.oPrincipal_FormClosed);
                oPrincipal.Show();
                this.Hide();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btnSair_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>Closing the main window ends the program.</summary>
        private void oPrincipal_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}

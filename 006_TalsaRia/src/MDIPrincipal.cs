/*
 * Hosts the program's screens as MDI children after login. frmLogin fills the static user,
 * application name, service address and authentication client, then builds this window with the
 * user's system codes. The constructor stores those codes and enables each system menu only when
 * its code is among them. Every menu handler builds a new screen and hands it to AbrirTela, which
 * brings forward an open child of the same type and caption instead of opening a second copy.
 * Closing the window disposes the shared authentication client, and frmLogin then closes itself.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace TalsaRia
{
    /// <summary>
    /// Main MDI window. Its statics hold the user, the application name and the authentication service
    /// that the screens use; its menu opens the screens of the systems the user has.
    /// </summary>
    public partial class MDIPrincipal : RadForm
    {
        #region Declarações
        /// <summary>
        /// frmLogin sets these before it builds this window, since the constructor puts _Usuario in
        /// the caption.
        /// </summary>
        public static string _Usuario;
        public static string _Application;
        public static string _WebService;
        /// <summary>
        /// Shared by the screens. frmLogin disposes any earlier instance before it creates a new
        /// one, and FormClosed disposes and clears it.
        /// </summary>
        public static SyraNor.wsTelmerixAutentica.wsTelmerixAutentica _Autentica;

        /// <summary>
        /// System codes, matched as text against the entries of _Sistemas.
        /// </summary>
        private const int SISTEMA_CONDOMINIO = 85;
        private const int SISTEMA_GERENCIAL = 88;
        private const int SISTEMA_NOTASFISCAIS = 89;
        private const int SISTEMA_IMOVEIS = 90;

        /// <summary>
        /// May be null; TemSistema then returns false for every code, so all four system menus stay
        /// disabled.
        /// </summary>
        private readonly string[] _Sistemas;
        #endregion

        #region Construtor
        public MDIPrincipal(string[] sistemas)
        {
            InitializeComponent();
            this._Sistemas = sistemas;
            this.Text = "SIGADM Complementos - " + _Usuario;
            // Runs after InitializeComponent, so the menu items exist, and after _Sistemas is set,
            // so the check sees the codes.
            ControlarMenus();
        }
        #endregion

        #region Métodos
        /// <summary>The authentication service lists the user's systems by code.</summary>
        private bool TemSistema(int sistema)
        {
            // Trimming lets padded entries match. With _Sistemas {" 88", null}, code 88 gives true
            // and the null entry is skipped; code 85 gives false.
            return this._Sistemas != null && this._Sistemas.Any(s => s != null && s.Trim() == sistema.ToString());
        }

        private void ControlarMenus()
        {
            this.mnuCondominio.Enabled = TemSistema(SISTEMA_CONDOMINIO);
            this.mnuGerencial.Enabled = TemSistema(SISTEMA_GERENCIAL);
            this.mnuImoveis.Enabled = TemSistema(SISTEMA_IMOVEIS);
            this.mnuNotasFiscais.Enabled = TemSistema(SISTEMA_NOTASFISCAIS);
        }

        /// <summary>Shows a screen inside the main window; a screen already open is brought to the front.</summary>
        private void AbrirTela(Form tela)
        {
            try
            {
                foreach (Form aberta in this.MdiChildren)
                {
                    // Type alone is not enough: two screens of one class with different captions
                    // both stay open.
                    if (aberta.GetType() == tela.GetType() && aberta.Text == tela.Text)
                    {
                        // The new instance was never shown, so it is released here and the open
                        // child gets focus.
                        tela.Dispose();
                        aberta.Activate();
                        return;
                    }
                }
                tela.MdiParent = this;
                tela.Show();
            }
            catch (Exception ex)
            {
                // A failure while opening a screen is shown to the user and does not leave the
                // menu handler.
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Each handler builds the screen before AbrirTela looks for a duplicate, so the screen's
        /// constructor runs even when an open copy is reused.
        /// </summary>
        private void mnuImpressoraCheques_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Condominio.Global.frmLConfigurarImpressora());
        }

        private void mnuModelosCheque_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Global.frmModelosCheque());
        }

        private void mnuEmissaoCheques_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Condominio.Pagar.Pagamentos.frmPEmissaoCheques());
        }

        private void mnuChequeAvulso_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Condominio.Pagar.Pagamentos.frmEmissaoChequeAvulso());
        }

        private void mnuEmissaoChequesGER_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Gerencial.Pagar.Pagamentos.frmPEmissaoChequesGER());
        }

        private void mnuChequeAvulsoGER_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Gerencial.Pagar.Pagamentos.frmEmissaoChequeAvulsoGER());
        }

        private void mnuEmissaoChequesImv_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Imoveis.Pagar.Pagamentos.frmPEmissaoChequesImv());
        }

        private void mnuChequeAvulsoImv_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Imoveis.Pagar.Pagamentos.frmEmissaoChequeAvulsoImv());
        }

        private void mnuCatalogar_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Condominio.ControleDocumentos.frmCatalogar());
        }

        private void mnuCatalogarDocto_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Condominio.ControleDocumentos.frmCatalogarDocto());
        }

        private void mnuCatalogarImv_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.Imoveis.ControleDocumentos.frmCatalogar());
        }

        private void mnuExportacaoDados_Click(object sender, EventArgs e)
        {
            AbrirTela(new TalsaRia.NotasFiscais.Relatorio.frmExportacaoDados());
        }

        private void mnuSair_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MDIPrincipal_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_Autentica != null)
            {
                _Autentica.Dispose();
                // Cleared so that a later login, which disposes any client that is not null, does
                // not dispose this one again.
                _Autentica = null;
            }
        }
        #endregion
    }
}

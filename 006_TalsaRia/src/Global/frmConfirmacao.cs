/*
 * Asks the user to pick one of two captioned answers and reports the pick as the dialog result, so
 * a caller of ShowDialog tells the first from the second by Yes or No.
 */
using System;
using System.Windows.Forms;

namespace TalsaRia.Global
{
    /// <summary>
    /// Confirmação com duas opções: a primeira devolve DialogResult.Yes, a segunda DialogResult.No;
    /// fechar a janela devolve DialogResult.Cancel.
    /// </summary>
    public partial class frmConfirmacao : Telerik.WinControls.UI.RadForm
    {
        #region Construtor
        public frmConfirmacao(string mensagem, string opcao1, string opcao2)
        {
            InitializeComponent();

            lblMensagem.Text = mensagem;
            btnOpcao1.Text = opcao1;
            btnOpcao2.Text = opcao2;
        }
        #endregion

        #region Eventos
        private void btnOpcao1_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close puts the result in place by the time ShowDialog
            // returns to the caller.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void btnOpcao2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }
        #endregion
    }
}

/*
 * Shows the cheque books of one bank account in a read-only grid and returns the one the user
 * picks through pCodigo_Retorno. The caller sets the account with pCodigo_ContaBancaria before
 * showing the form. Load checks that the account exists, locks the account field and fills the
 * grid through CarregaDados. btnFiltrar checks the optional initial and final book numbers before
 * reloading, and CellClick stores the chosen book number and closes the form.
 */
using System;

namespace TalsaRia.Condominio.Global
{
    public partial class frmLTaloesCheque : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Stays null until a row is chosen, and is cleared on every activation, so a caller
        /// reading it after the form closes without a pick gets null.
        /// </summary>
        private int? iCodigo_Retorno;
        /// <summary>
        /// iConta_Bancaria stays 0 if pCodigo_ContaBancaria is never called; Load then looks up
        /// account 0 and closes the form when no row comes back.
        /// </summary>
        private int iConta_Bancaria, iCod_Sistema;
        /// <summary>
        /// Null until CarregaDados binds a result; CellClick ignores clicks while it is null.
        /// </summary>
        private System.Data.DataTable dtTable;
        TalsaRia.Global.frmLContasBancarias oContasBancarias;

        public frmLTaloesCheque(int cod_sistema)
        {
            InitializeComponent();
            iCod_Sistema = cod_sistema;
        }

        public int? pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }

        /// <summary>
        /// Must be called before the form loads, because Load reads this value.
        /// </summary>
        public void pCodigo_ContaBancaria(int ContaBancaria)
        {
            iConta_Bancaria = ContaBancaria;
        }

        #region Botões/Eventos
        /// <summary>
        /// The lookup form is created on the first click and reused on later clicks; after it
        /// closes, its return code is written into the account field.
        /// </summary>
        private void lkContaBancaria_Click(object sender, EventArgs e)
        {
            try
            {
                if (oContasBancarias == null)
                {
                    oContasBancarias = new TalsaRia.Global.frmLContasBancarias(iCod_Sistema);
                }

                oContasBancarias.ShowDialog();
            }
            catch (Exception erro)
            {
                Telerik.WinControls.RadMessageBox.Show(erro.Message, "Erro", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                int _Codido = oContasBancarias.pCodigo_Retorno;
                txtContaBancaria.Text = _Codido.ToString();
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// An empty range box passes a null bound, so the Load call with both boxes empty asks for
        /// every book of the account. Non-numeric text makes Convert.ToInt32 throw; the message box
        /// shows the error and the grid keeps its previous data.
        /// </summary>
        private void CarregaDados()
        {
            TalsaRia.App_Code.TaloesCheques Dados = null;

            try
            {
                Dados = new TalsaRia.App_Code.TaloesCheques();

                int? cod_inicial;
                cod_inicial = null;

                if (txtTalaoInicial.Text != "")
                {
                    cod_inicial = Convert.ToInt32(txtTalaoInicial.Text);
                }

                int? cod_final;
                cod_final = null;

                if (txtTalaoFinal.Text != "")
                {
                    cod_final = Convert.ToInt32(txtTalaoFinal.Text);
                }

                dtTable = Dados.ListarTaloesLoockup(Convert.ToInt32(txtContaBancaria.Text), cod_inicial, cod_final, null);
                // With column generation off, only the five designer columns show, matched to the
                // table by field name.
                rgTalaoCheques.AutoGenerateColumns = false;
                rgTalaoCheques.DataSource = dtTable;
            }
            catch (Exception erro)
            {
                Telerik.WinControls.RadMessageBox.Show(erro.Message, "Erro", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
        #endregion

        #region Eventos
        private void frmLTaloesCheque_Load(object sender, EventArgs e)
        {
            SyraNor.ContasBancarias oContas = new SyraNor.ContasBancarias(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            System.Data.DataTable dtContas = new System.Data.DataTable();

            // The account number is passed as both the start and the end limit, so the query asks
            // for this one account only.
            dtContas = oContas.ListarContasBancarias(iConta_Bancaria, iConta_Bancaria, null, null, null, null, null, null, iCod_Sistema);

            if (dtContas.Rows.Count == 0)
            {
                Telerik.WinControls.RadMessageBox.Show("A conta bancária informada não existe.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                this.Close();
                return;
            }
            else
            {
                txtContaBancaria.Text = iConta_Bancaria.ToString();
                // Disabling the field and hiding the lookup button keep the account fixed while
                // the form is open.
                txtContaBancaria.Enabled = false;
                lkContaBancaria.Visible = false;
                CarregaDados();
            }
        }

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            if (txtContaBancaria.Text == "")
            {
                Telerik.WinControls.RadMessageBox.Show("Informe o código da conta bancária.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                return;
            }

            if (txtTalaoInicial.Text != "" && txtTalaoFinal.Text == "")
            {
                Telerik.WinControls.RadMessageBox.Show("Informe o código final do talão de cheque.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                return;
            }

            if (txtTalaoInicial.Text == "" && txtTalaoFinal.Text != "")
            {
                Telerik.WinControls.RadMessageBox.Show("Informe o código inicial do talão de cheque.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                return;
            }

            if (txtTalaoInicial.Text != "" && txtTalaoFinal.Text != "")
            {
                int iInicial, iFinal;
                // Example: initial 20 and final 10 is rejected. If either text does not parse,
                // this check is skipped and CarregaDados runs, where the conversion error is
                // shown.
                if (int.TryParse(txtTalaoInicial.Text, out iInicial) && int.TryParse(txtTalaoFinal.Text, out iFinal) && iInicial > iFinal)
                {
                    Telerik.WinControls.RadMessageBox.Show("O código final do talão de cheques deve ser maior que o inicial.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                    return;
                }
                else
                {
                    CarregaDados();
                }
            }
            else
            {
                CarregaDados();
            }
        }

        private void rgTalaoCheques_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            if (dtTable == null)
            {
                return;
            }

            // Only a click on a data row whose column index is -1 selects a book; clicks on other
            // cells and on non-data rows are ignored.
            if (e.ColumnIndex != -1 || !(e.Row is Telerik.WinControls.UI.GridViewDataRowInfo))
            {
                return;
            }

            // Cells[0] is the first grid column, which is bound to nro_talao.
            iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
            this.Close();
        }

        private void frmLTaloesCheque_Activated(object sender, EventArgs e)
        {
            // Clearing the value here keeps a pick from an earlier showing from being returned
            // again.
            iCodigo_Retorno = null;
        }
        #endregion
    }
}

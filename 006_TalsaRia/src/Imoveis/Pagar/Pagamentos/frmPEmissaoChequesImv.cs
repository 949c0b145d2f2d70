/*
 * Collects filters for property payments due within a date range, validates them, asks the Cheque
 * service to build the cheques to issue, and hands any resulting rows to the cheque printing form.
 * On load, LeConfig reads the printer configuration into Config, Imp and two mode flags.
 * btnConfigurar_Click reads it again, and btnProcessar_Click and Processar rely on those fields,
 * so the printer label and the flags agree only because LeConfig sets them together. Lookup
 * buttons open dialogs whose returned code fills the matching box. btnProcessar_Click runs its
 * checks in a fixed order and stops at the first one that fails, and only then calls Processar.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using TalsaRia.Imoveis.Global;
using TalsaRia.Condominio.Global;
using TalsaRia.Global;
using System.Data;
using TalsaRia.App_Code;
using SyraNor;
using GoCheque;
using Telerik.WinControls;

namespace TalsaRia.Imoveis.Pagar.Pagamentos
{
    /// <summary>
    /// Fixed-size Telerik form; all state lives in its controls and in the printer configuration
    /// fields read by LeConfig.
    /// </summary>
    public class frmPEmissaoChequesImv : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Released in Dispose only when it is not null.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        Telerik.WinControls.UI.RadGroupBox groupBox1;
        Telerik.WinControls.UI.RadButton lkContraContaBancaria;
        Telerik.WinControls.UI.RadButton lkContaBancaria;
        Telerik.WinControls.UI.RadGroupBox groupBox3;
        Telerik.WinControls.UI.RadButton lkLocador;
        Telerik.WinControls.UI.RadButton lkGerente;
        Telerik.WinControls.UI.RadButton lkFavorecido;
        Telerik.WinControls.UI.RadButton lkContaContabil;
        Telerik.WinControls.UI.RadButton lkContrato;
        Telerik.WinControls.UI.RadButton btnProcessar;
        private Telerik.WinControls.UI.RadGroupBox groupBox4;
        private Telerik.WinControls.UI.RadGroupBox groupBox5;
        private Telerik.WinControls.UI.RadButton btnConfigurar;
        private System.Windows.Forms.Label txtImpressora;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private GoRadMaskedEditBox txtContraContaBancaria;
        private GoRadLabel label4;
        private GoRadMaskedEditBox txtContaBancaria;
        private GoRadLabel label3;
        private GoRadDateTimePicker dtpConta_Final;
        private GoRadLabel label2;
        private GoRadDateTimePicker dtpConta_Inicial;
        private GoRadLabel label1;
        private GoRadLabel label8;
        private GoRadMaskedEditBox txtLocador;
        private GoRadLabel label13;
        private GoRadMaskedEditBox txtGerente;
        private GoRadLabel label12;
        private GoRadTextBox txtNomeFavorecido;
        private GoRadMaskedEditBox txtCodFavorecido;
        private GoRadLabel label11;
        private GoRadMaskedEditBox txtContaContabil;
        private GoRadLabel label10;
        private GoRadTextBox txtContrato;
        private GoRadLabel label9;
        private GoRadDropDownList cbTipoPagamento;
        private GoRadDateTimePicker dtpDataEmissao;
        private GoRadLabel radLabel1;
        private Telerik.WinControls.UI.RadButton lkImovel;
        private GoRadMaskedEditBox txtImovel;
        private GoRadLabel radLabel2;

        //Forms responsavel pelas consultas dos codigos no banco de dados.
        TalsaRia.Imoveis.Global.frmLContratos oContrato = null;
        TalsaRia.Imoveis.Global.frmLImoveis oImoveis = null;
        TalsaRia.Condominio.Global.frmLGerentes oGerente = null;
        TalsaRia.Imoveis.Global.frmLLocadores oLocadores = null;
        TalsaRia.Imoveis.Global.frmLPlanoDeContasIMV oContaContabil = null;
        TalsaRia.Condominio.Global.frmLFavorecidos oFavorecido = null;
        TalsaRia.Global.frmLContasBancarias oContasBancarias = null;
        TalsaRia.Condominio.Global.frmLConfigurarImpressora oConfigurarImpressora = null;

        private int iCondo_Retorno;
        public int pCondo_Retorno
        {
            get { return iCondo_Retorno; }
        }

        private int iConta_Retorno;
        public int pConta_Retorno
        {
            get { return iConta_Retorno; }
        }

        private int sSerie_Retorno;
        public int pSerie_Retorno
        {
            get { return sSerie_Retorno; }
        }

        /// <summary>
        /// Printer configuration from LeConfig_Impressora; its length selects the mode: 1 element
        /// means processing without printing, 2 means printer name plus a continuous-form flag in
        /// Config[1], and 3 or more means printer name with an optional paper at Config[6].
        /// Config[0] is later passed to the print form as the printer name.
        /// </summary>
        private string[] Config;

        /// <summary>
        /// True only when the configuration has exactly one element; forwarded to the print form by
        /// Processar.
        /// </summary>
        private bool _SemImpressaoCheque;
        /// <summary>
        /// Set only when the configuration has two elements, the printer's display text equals the
        /// OUTRAS name and Config[1] is "1".
        /// </summary>
        private bool _FormularioContinuo;

        /// <summary>
        /// Stays null in no-print mode or when no configuration was read; btnProcessar_Click skips
        /// the cheque model check in that case.
        /// </summary>
        private Impressora Imp;

        public frmPEmissaoChequesImv()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the current date replaces the fixed dates set in
            // the designer for all three pickers.
            this.dtpDataEmissao.Value = DateTime.Now;
            this.dtpConta_Inicial.Value = DateTime.Now;
            this.dtpConta_Final.Value = DateTime.Now;
        }

        #region SubRotinas

        private void frmPEmissaoChequesImv_Load(object sender, EventArgs e)
        {
            // Loads the printer state before the user can press Processar, which refuses to run
            // while the printer label is empty.
            LeConfig();
        }

        /// <summary>
        /// Resets Imp to null first, so a reload after btnConfigurar never keeps a printer from an
        /// earlier configuration. If Config is null or empty, neither the label nor the flags
        /// change.
        /// </summary>
        private void LeConfig()
        {
            Config c = new Config();
            Config = c.LeConfig_Impressora();
            Imp = null;
            string Papel = string.Empty;

            if ((Config != null) && (Config.Length > 0))
            {
                // A one-element configuration has no printer name, so Imp stays null and the label
                // shows the processing-only text.
                if (Config.Length == 1)
                { // IMPRESSAO SEM CHEQUE
                    _SemImpressaoCheque = true;
                    _FormularioContinuo = false;
                    txtImpressora.Text = "Sem impressão do cheque (Somente processamento)";
                }
                else if (Config.Length == 2)
                { // CHEQUE IMPRESSO NA IMPRESSORA SEM PAPEL TAMANHO ESPECIAL
                    // Papel is still empty here, so the printer is looked up with no special paper
                    // size.
                    Imp = new ListaImpressora().GetImpressora(this.Config[0], Papel);
                    txtImpressora.Text = Imp.Display;
                    // Example: Config = {name, "1"} whose printer displays as OUTRAS gives the
                    // label "OUTRAS - Formulário Contínuo". btnProcessar_Click later finds the
                    // OUTRAS name in that label and uses it as the form flag for the model check.
                    if ((txtImpressora.Text == Impressoras.OUTRAS.ToString()) && Config[1] == "1")
                    {
                        txtImpressora.Text += " - Formulário Contínuo";
                        _FormularioContinuo = true;
                    }
                    else
                        _FormularioContinuo = false;
                    _SemImpressaoCheque = false;
                }
                else
                {
                    // Paper is read only when at least seven elements exist; with three to six
                    // elements Papel stays empty.
                    if (Config.Length > 6) Papel = Config[6];
                    Imp = new ListaImpressora().GetImpressora(this.Config[0], Papel);
                    txtImpressora.Text = Imp.Display;
                    _SemImpressaoCheque = false;
                    _FormularioContinuo = false;
                }
            }
            c = null;
        }

        private void lkLocador_Click(object sender, EventArgs e)
        {
            try
            {
                //Instancia clss de consulta de codigo, nome, etc...
                oLocadores = new TalsaRia.Imoveis.Global.frmLLocadores();
                oLocadores.ShowDialog();
            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // Runs even after an exception. A code of 0 means nothing was chosen, and the box
                // is left as it was.
                if (oLocadores.pCodigo_Retorno != 0)
                {
                    txtLocador.Text = oLocadores.pCodigo_Retorno.ToString();
                    txtLocador.Focus();
                }
            }
        }

        private void lkGerente_Click(object sender, EventArgs e)
        {
            try
            {
                //Instancia clss de consulta de codigo, nome, etc...
                oGerente = new TalsaRia.Condominio.Global.frmLGerentes();
                oGerente.ShowDialog();
            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oGerente.pCodigo_Retorno != 0)
                {
                    txtGerente.Text = oGerente.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkContrato_Click(object sender, EventArgs e)
        {
            try
            {
            //Instancia clss de consulta de codigo, nome, etc...
            oContrato = new TalsaRia.Imoveis.Global.frmLContratos();
            oContrato.ShowDialog();
            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // Only a nonzero returned code replaces the contract text; the box is free text
                // limited to six characters, and Processar converts it to an integer.
                if (oContrato.pCodigo_Retorno != 0)
                {
                    txtContrato.Text = oContrato.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkImovel_Click(object sender, EventArgs e)
        {
            try
            {
                //Instancia clss de consulta de codigo, nome, etc...
                oImoveis = new TalsaRia.Imoveis.Global.frmLImoveis();
                oImoveis.ShowDialog();
            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oImoveis.pCodigo_Retorno != 0)
                {
                    txtImovel.Text = oImoveis.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkContaContabil_Click(object sender, EventArgs e)
        {
            try
            {
                //Instancia clss de consulta de codigo, nome, etc...
                if (oContaContabil == null)
                {
                    oContaContabil = new TalsaRia.Imoveis.Global.frmLPlanoDeContasIMV();
                }
                   
                oContaContabil.ShowDialog();

            }
            catch (Exception Excp)
            {
            RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oContaContabil.pCodigo_Retorno != 0)
                {
                    txtContaContabil.Text = oContaContabil.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkFavorecido_Click(object sender, EventArgs e)
        {
            try
            {
                //Instancia clss de consulta de codigo, nome, etc...
                if (oFavorecido == null)
                {
                    oFavorecido = new TalsaRia.Condominio.Global.frmLFavorecidos();
                }

                oFavorecido.ShowDialog();

            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oFavorecido.pCodigo_Retorno != 0)
                {
                    txtCodFavorecido.Text = oFavorecido.pCodigo_Retorno.ToString();
                    // Fills both the code and the name so that Processar receives the name as
                    // sNomeFavorecido without waiting for the Leave lookup.
                    txtNomeFavorecido.Text = oFavorecido.pDescricao_Retorno.ToString();
                }
            }
        }

        private void lkContaBancaria_Click(object sender, EventArgs e)
        {
            try
            {
                //Instancia clss de consulta de codigo, nome, etc...
                if (oContasBancarias == null)
                {
                    // Both bank account buttons construct the lookup with the same argument 90,
                    // and 90 is also passed to VerificaModeloCheque.
                    oContasBancarias = new TalsaRia.Global.frmLContasBancarias(90);
                }

                oContasBancarias.ShowDialog();

            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oContasBancarias.pCodigo_Retorno != 0)
                {
                    txtContaBancaria.Text = oContasBancarias.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkContraContaBancaria_Click(object sender, EventArgs e)
        {
            try
            {
                //Instancia clss de consulta de codigo, nome, etc...
                if (oContasBancarias == null)
                {
                    oContasBancarias = new TalsaRia.Global.frmLContasBancarias(90);
                }

                oContasBancarias.ShowDialog();

            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oContasBancarias.pCodigo_Retorno != 0)
                {
                    // Only the contra account box is filled here; the account box is left
                    // untouched.
                    txtContraContaBancaria.Text = oContasBancarias.pCodigo_Retorno.ToString();
                }
            }
        }

        #endregion

        private void txtContaBancaria_Leave(object sender, EventArgs e)
        {
            // The masked box shows spaces when empty, so Trim is needed to detect blank. Leaving
            // the account field copies its value into an empty contra account and moves focus
            // there, so both default to the same account.
            if (txtContraContaBancaria.Text.Trim() == "")
            {
                txtContraContaBancaria.Text = txtContaBancaria.Text;
                txtContraContaBancaria.Focus();
            }
        }

        private void txtCodFavorecido_Leave(object sender, EventArgs e)
        {
            Favorecidos oFavorecido = new Favorecidos();
            DataTable dtFavorecido = new DataTable();

            // The typed code is passed as both range bounds, so at most that one code is listed;
            // the name comes from column 1 of the first row. A code that is not found clears the
            // name.
            if (txtCodFavorecido.Text.Trim() != "")
            {
                dtFavorecido = oFavorecido.ListarFavorecidos(Convert.ToInt32(txtCodFavorecido.Text), Convert.ToInt32(txtCodFavorecido.Text), null, null);
                if (dtFavorecido.Rows.Count > 0)
                    txtNomeFavorecido.Text = dtFavorecido.Rows[0][1].ToString();
                else
                    txtNomeFavorecido.Text = "";
            }
            else
                txtNomeFavorecido.Text = "";
        }

        private void btnProcessar_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled during validation and processing; the finally block re-enables it on
                // every path, including each early return.
                btnProcessar.Enabled = false;

                // An empty label means LeConfig never set a printer mode, because every mode it
                // handles writes some text to the label.
                if (txtImpressora.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Nenhuma impressora de cheque foi selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                // Compares dates only, so a final date equal to the initial date passes.
                if (this.dtpConta_Final.Value.Date.CompareTo(this.dtpConta_Inicial.Value.Date) < 0)
                {
                    RadMessageBox.Show("Data final para contas vencidas não pode ser menor que a data inicial.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    this.dtpConta_Final.Focus();
                    return;
                }
   
                if (txtContaBancaria.Text.Trim() == "")
                {
                    RadMessageBox.Show("Informe o código da conta bancária.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    txtContaBancaria.Focus();
                    return;
                }

                if (txtContraContaBancaria.Text.Trim() == "")
                {
                    RadMessageBox.Show("Informe o código da conta bancária a sacar.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    txtContraContaBancaria.Focus();
                    return;
                }


                // A past issue date is allowed after confirmation. Because of short-circuit
                // evaluation, the question is asked only when the date is earlier than today.
                DateTime Data = Convert.ToDateTime(this.dtpDataEmissao.Value.Date);
                if ((Data.CompareTo(DateTime.Now.Date) == -1) &&
                    (RadMessageBox.Show("A data de emissão informada é anterior a data atual do sistema.\nDeseja mesmo assim continuar ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.No))
                {
                    this.dtpDataEmissao.Focus();
                    return;
                }

                // Rejects issue dates after a fixed upper limit set in the code.
                if (this.dtpDataEmissao.Value.Date > new DateTime(2099, 12, 31))
                {
                    RadMessageBox.Show("A data de emissão informada é inválida.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    this.dtpDataEmissao.Focus();
                    return;
                }

                Cheque oCheque = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                // The cheque model check runs only for GRAFICA or OUTRAS printers. bForm is true
                // when the label contains the OUTRAS name, which LeConfig writes for that printer
                // type. The contra account is the one checked.
                if (Imp != null)
                {
                    if (Imp.Nome == Impressoras.GRAFICA || Imp.Nome == Impressoras.OUTRAS)
                    {
                        bool bForm = txtImpressora.Text.Trim().Contains(Impressoras.OUTRAS.ToString());
                        if (!oCheque.VerificaModeloCheque(Convert.ToInt32(txtContraContaBancaria.Text), bForm, 90))
                        {
                            RadMessageBox.Show("Não foi encontrado modelo de cheque para o banco no tipo de impressora selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                            return;
                        }
                    }
                }

                // Reached only after every check has passed.
                Processar();
      
            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                btnProcessar.Enabled = true;
            }
        }


        protected void Processar()
        {
            // Kept outside the try block so the finally block can clear it.
            System.Data.DataTable dtCheques = null;

            try
            {
                btnProcessar.Enabled = false;

                Cheque ocheque = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                // Both accounts are required by btnProcessar_Click, so they are converted
                // directly. The optional filters below are passed as null when their boxes are
                // blank after trimming.
                int iBancoCredito = Convert.ToInt32(txtContaBancaria.Text);
                int iBancoDebito = Convert.ToInt32(txtContraContaBancaria.Text);
                Nullable<int> iLocador = null;
                if (txtLocador.Text.Trim() != "") iLocador = Convert.ToInt32(txtLocador.Text.Trim());
                Nullable<int> iImovel = null;
                if (txtImovel.Text.Trim() != "") iImovel = Convert.ToInt32(txtImovel.Text.Trim());
                Nullable<int> iContrato = null;
                if (txtContrato.Text.Trim() != "") iContrato = Convert.ToInt32(txtContrato.Text.Trim());
                Nullable<int> iContaContabil = null;
                if (txtContaContabil.Text.Trim() != "") iContaContabil = Convert.ToInt32(txtContaContabil.Text);
                Nullable<int> iCodFavorecido = null;
                if (txtCodFavorecido.Text.Trim() != "") iCodFavorecido = Convert.ToInt32(txtCodFavorecido.Text);
                string sNomeFavorecido = txtNomeFavorecido.Text;
                Nullable<int> iCodGerente = null;
                if (txtGerente.Text.Trim() != "") iCodGerente = Convert.ToInt32(txtGerente.Text);

                string sTipoPagamento = string.Empty;
                if (cbTipoPagamento.Text.Substring(0, 1) != "T") // TODOS
                {
                    sTipoPagamento = cbTipoPagamento.Text.Substring(0, 1);
                }
                // Returns the cheques built for the due-date range, accounts and filters; the
                // issue date is passed as a date with no time part.
                dtCheques = ocheque.ProcessaEmissaoChequeIMV(this.dtpConta_Inicial.Value.Date, this.dtpConta_Final.Value.Date, iBancoCredito, iBancoDebito, iCodGerente, iImovel, iLocador, iContrato, iContaContabil, sNomeFavorecido, sTipoPagamento, this.dtpDataEmissao.Value.Date);

                // The print form opens only when rows came back; a null or empty result ends
                // silently.
                if (dtCheques != null && dtCheques.Rows.Count > 0)
                {
                    frmPImpressaoChequeImv oExe = new frmPImpressaoChequeImv();
                    oExe.dtCheques = dtCheques;
                    // The contra account, not the scheduled-payment account, is passed as the
                    // account to print against.
                    oExe.ContaBancaria = iBancoDebito;
                    oExe.Config = Config;
                    // Config is null when no configuration was read, so the printer name is sent
                    // as null instead of being indexed.
                    if (Config != null)
                        oExe.sImpressora = Config[0];
                    else
                        oExe.sImpressora = null;
                    oExe.dtEmissaoCheque = this.dtpDataEmissao.Value.Date;
                    oExe.SemImpressaoCheque = _SemImpressaoCheque;
                    oExe.FormularioContinuo = _FormularioContinuo;

                    // Shown modally, so control returns here only after printing is finished.
                    oExe.ShowDialog();
                }
            }
            catch (Exception Excp)
            {
                btnProcessar.Enabled = true;
                // The message is passed through SyraNor.Utility.Erro before it is displayed,
                // unlike the other handlers, which show the raw message.
                RadMessageBox.Show(SyraNor.Utility.Erro(Excp.Message), "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                dtCheques = null;

                btnProcessar.Enabled = true;
            }
        }


        private void btnConfigurar_Click(object sender, EventArgs e)
        {
            try
            {
                oConfigurarImpressora = new TalsaRia.Condominio.Global.frmLConfigurarImpressora();
                oConfigurarImpressora.ShowDialog();
            }
            catch (Exception Excp)
            {
                RadMessageBox.Show(Excp.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // An empty description leaves the current label and configuration unchanged.
                string resultado = oConfigurarImpressora.pDescricao_Retorno;
                // The label is updated here and the configuration is read again, so Config, Imp
                // and the continuous-form and no-print flags follow the chosen printer.
                if (resultado != string.Empty)
                {
                    this.txtImpressora.Text = resultado;
                    LeConfig();
                }
            }

        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 600 by 420 layout and wires the handlers: Click for each lookup button,
        /// Processar and Configurar; Leave for the bank account and favorecido code boxes; and Load
        /// for the form. The masks limit the codes to four or six digits, and the Tipo de pagamento
        /// items start with the character that Processar reads.
        /// </summary>
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.RadListDataItem dataItem1 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem dataItem2 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem dataItem3 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem dataItem4 = new Telerik.WinControls.UI.RadListDataItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPEmissaoChequesImv));
            this.groupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.dtpConta_Final = new TalsaRia.GoRadDateTimePicker();
            this.label2 = new TalsaRia.GoRadLabel();
            this.dtpConta_Inicial = new TalsaRia.GoRadDateTimePicker();
            this.label1 = new TalsaRia.GoRadLabel();
            this.lkContraContaBancaria = new Telerik.WinControls.UI.RadButton();
            this.txtContraContaBancaria = new TalsaRia.GoRadMaskedEditBox();
            this.label4 = new TalsaRia.GoRadLabel();
            this.lkContaBancaria = new Telerik.WinControls.UI.RadButton();
            this.txtContaBancaria = new TalsaRia.GoRadMaskedEditBox();
            this.label3 = new TalsaRia.GoRadLabel();
            this.groupBox3 = new Telerik.WinControls.UI.RadGroupBox();
            this.lkImovel = new Telerik.WinControls.UI.RadButton();
            this.txtImovel = new TalsaRia.GoRadMaskedEditBox();
            this.radLabel2 = new TalsaRia.GoRadLabel();
            this.label11 = new TalsaRia.GoRadLabel();
            this.label10 = new TalsaRia.GoRadLabel();
            this.label9 = new TalsaRia.GoRadLabel();
            this.label8 = new TalsaRia.GoRadLabel();
            this.cbTipoPagamento = new TalsaRia.GoRadDropDownList();
            this.label13 = new TalsaRia.GoRadLabel();
            this.lkGerente = new Telerik.WinControls.UI.RadButton();
            this.txtGerente = new TalsaRia.GoRadMaskedEditBox();
            this.label12 = new TalsaRia.GoRadLabel();
            this.txtNomeFavorecido = new TalsaRia.GoRadTextBox();
            this.lkFavorecido = new Telerik.WinControls.UI.RadButton();
            this.txtCodFavorecido = new TalsaRia.GoRadMaskedEditBox();
            this.lkContaContabil = new Telerik.WinControls.UI.RadButton();
            this.txtContaContabil = new TalsaRia.GoRadMaskedEditBox();
            this.lkContrato = new Telerik.WinControls.UI.RadButton();
            this.txtContrato = new TalsaRia.GoRadTextBox();
            this.lkLocador = new Telerik.WinControls.UI.RadButton();
            this.txtLocador = new TalsaRia.GoRadMaskedEditBox();
            this.btnProcessar = new Telerik.WinControls.UI.RadButton();
            this.groupBox4 = new Telerik.WinControls.UI.RadGroupBox();
            this.groupBox5 = new Telerik.WinControls.UI.RadGroupBox();
            this.btnConfigurar = new Telerik.WinControls.UI.RadButton();
            this.txtImpressora = new System.Windows.Forms.Label();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.dtpDataEmissao = new TalsaRia.GoRadDateTimePicker();
            this.radLabel1 = new TalsaRia.GoRadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContraContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContraContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkImovel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtImovel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTipoPagamento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkGerente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGerente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaContabil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaContabil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContrato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContrato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkLocador)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocador)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcessar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox5)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnConfigurar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataEmissao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox1.Controls.Add(this.dtpConta_Final);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.dtpConta_Inicial);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.HeaderText = "Data de pagamento";
            this.groupBox1.Location = new System.Drawing.Point(212, 61);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 58);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data de pagamento";
            // 
            // dtpConta_Final
            // 
            this.dtpConta_Final.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Final.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Final.Location = new System.Drawing.Point(220, 23);
            this.dtpConta_Final.Name = "dtpConta_Final";
            this.dtpConta_Final.Size = new System.Drawing.Size(85, 18);
            this.dtpConta_Final.TabIndex = 3;
            this.dtpConta_Final.Text = "11/08/2011";
            this.dtpConta_Final.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 33);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(193, 24);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 18);
            this.label2.TabIndex = 2;
            this.label2.Text = "até:";
            // 
            // dtpConta_Inicial
            // 
            this.dtpConta_Inicial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Inicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Inicial.Location = new System.Drawing.Point(97, 23);
            this.dtpConta_Inicial.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dtpConta_Inicial.Name = "dtpConta_Inicial";
            this.dtpConta_Inicial.Size = new System.Drawing.Size(85, 18);
            this.dtpConta_Inicial.TabIndex = 1;
            this.dtpConta_Inicial.Text = "11/08/2011";
            this.dtpConta_Inicial.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 126);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(73, 24);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(21, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "de:";
            // 
            // lkContraContaBancaria
            // 
            this.lkContraContaBancaria.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContraContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkContraContaBancaria.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContraContaBancaria.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContraContaBancaria.Location = new System.Drawing.Point(422, 48);
            this.lkContraContaBancaria.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkContraContaBancaria.Name = "lkContraContaBancaria";
            this.lkContraContaBancaria.Size = new System.Drawing.Size(24, 22);
            this.lkContraContaBancaria.TabIndex = 5;
            this.lkContraContaBancaria.TabStop = false;
            this.lkContraContaBancaria.Text = "...";
            this.lkContraContaBancaria.Click += new System.EventHandler(this.lkContraContaBancaria_Click);
            // 
            // txtContraContaBancaria
            // 
            this.txtContraContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContraContaBancaria.Location = new System.Drawing.Point(359, 50);
            this.txtContraContaBancaria.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtContraContaBancaria.Mask = "0000";
            this.txtContraContaBancaria.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContraContaBancaria.Name = "txtContraContaBancaria";
            this.txtContraContaBancaria.PromptChar = ' ';
            this.txtContraContaBancaria.Size = new System.Drawing.Size(60, 18);
            this.txtContraContaBancaria.TabIndex = 4;
            this.txtContraContaBancaria.Text = "    ";
            // 
            // label4
            // 
            this.label4.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.label4.Location = new System.Drawing.Point(168, 50);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(188, 18);
            this.label4.TabIndex = 3;
            this.label4.Text = "Emitir cheque contra conta bancária:";
            // 
            // lkContaBancaria
            // 
            this.lkContaBancaria.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkContaBancaria.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContaBancaria.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContaBancaria.Location = new System.Drawing.Point(422, 21);
            this.lkContaBancaria.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkContaBancaria.Name = "lkContaBancaria";
            this.lkContaBancaria.Size = new System.Drawing.Size(24, 22);
            this.lkContaBancaria.TabIndex = 2;
            this.lkContaBancaria.TabStop = false;
            this.lkContaBancaria.Text = "...";
            this.lkContaBancaria.Click += new System.EventHandler(this.lkContaBancaria_Click);
            // 
            // txtContaBancaria
            // 
            this.txtContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContaBancaria.Location = new System.Drawing.Point(359, 23);
            this.txtContaBancaria.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtContaBancaria.Mask = "0000";
            this.txtContaBancaria.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContaBancaria.Name = "txtContaBancaria";
            this.txtContaBancaria.PromptChar = ' ';
            this.txtContaBancaria.Size = new System.Drawing.Size(60, 18);
            this.txtContaBancaria.TabIndex = 1;
            this.txtContaBancaria.Text = "    ";
            this.txtContaBancaria.Leave += new System.EventHandler(this.txtContaBancaria_Leave);
            // 
            // label3
            // 
            this.label3.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Location = new System.Drawing.Point(124, 24);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(227, 18);
            this.label3.TabIndex = 0;
            this.label3.Text = "Pagamentos programado p/ conta bancária:";
            // 
            // groupBox3
            // 
            this.groupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox3.Controls.Add(this.lkImovel);
            this.groupBox3.Controls.Add(this.txtImovel);
            this.groupBox3.Controls.Add(this.radLabel2);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.cbTipoPagamento);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.lkGerente);
            this.groupBox3.Controls.Add(this.txtGerente);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.txtNomeFavorecido);
            this.groupBox3.Controls.Add(this.lkFavorecido);
            this.groupBox3.Controls.Add(this.txtCodFavorecido);
            this.groupBox3.Controls.Add(this.lkContaContabil);
            this.groupBox3.Controls.Add(this.txtContaContabil);
            this.groupBox3.Controls.Add(this.lkContrato);
            this.groupBox3.Controls.Add(this.txtContrato);
            this.groupBox3.Controls.Add(this.lkLocador);
            this.groupBox3.Controls.Add(this.txtLocador);
            this.groupBox3.HeaderText = "Selecionar";
            this.groupBox3.Location = new System.Drawing.Point(6, 212);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.groupBox3.Size = new System.Drawing.Size(572, 131);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Selecionar";
            // 
            // lkImovel
            // 
            this.lkImovel.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkImovel.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkImovel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkImovel.Location = new System.Drawing.Point(347, 45);
            this.lkImovel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkImovel.Name = "lkImovel";
            this.lkImovel.Size = new System.Drawing.Size(24, 22);
            this.lkImovel.TabIndex = 11;
            this.lkImovel.TabStop = false;
            this.lkImovel.Text = "...";
            this.lkImovel.Click += new System.EventHandler(this.lkImovel_Click);
            // 
            // txtImovel
            // 
            this.txtImovel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImovel.Location = new System.Drawing.Point(290, 47);
            this.txtImovel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtImovel.Mask = "000000";
            this.txtImovel.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtImovel.Name = "txtImovel";
            this.txtImovel.PromptChar = ' ';
            this.txtImovel.Size = new System.Drawing.Size(51, 18);
            this.txtImovel.TabIndex = 10;
            this.txtImovel.Text = "    ";
            // 
            // radLabel2
            // 
            this.radLabel2.Location = new System.Drawing.Point(242, 45);
            this.radLabel2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(42, 18);
            this.radLabel2.TabIndex = 9;
            this.radLabel2.Text = "Imóvel:";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(25, 99);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(63, 18);
            this.label11.TabIndex = 17;
            this.label11.Text = "Favorecido:";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(7, 73);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(81, 18);
            this.label10.TabIndex = 12;
            this.label10.Text = "Conta contábil:";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(34, 47);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 18);
            this.label9.TabIndex = 6;
            this.label9.Text = "Contrato:";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(36, 21);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 18);
            this.label8.TabIndex = 0;
            this.label8.Text = "Locador:";
            // 
            // cbTipoPagamento
            // 
            this.cbTipoPagamento.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            dataItem1.Selected = true;
            dataItem1.Text = "Todos";
            dataItem2.Text = "1 - Cheque consolidado p/ favorecido";
            dataItem3.Text = "2 - Cheque individual";
            dataItem4.Text = "3 - Cheque consolidado p/ favorecido e conta";
            this.cbTipoPagamento.Items.Add(dataItem1);
            this.cbTipoPagamento.Items.Add(dataItem2);
            this.cbTipoPagamento.Items.Add(dataItem3);
            this.cbTipoPagamento.Items.Add(dataItem4);
            this.cbTipoPagamento.Location = new System.Drawing.Point(290, 73);
            this.cbTipoPagamento.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbTipoPagamento.Name = "cbTipoPagamento";
            this.cbTipoPagamento.Size = new System.Drawing.Size(264, 20);
            this.cbTipoPagamento.TabIndex = 16;
            this.cbTipoPagamento.Text = "Todos";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(177, 74);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(107, 18);
            this.label13.TabIndex = 15;
            this.label13.Text = "Tipo de pagamento:";
            // 
            // lkGerente
            // 
            this.lkGerente.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkGerente.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkGerente.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkGerente.Location = new System.Drawing.Point(347, 19);
            this.lkGerente.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkGerente.Name = "lkGerente";
            this.lkGerente.Size = new System.Drawing.Size(24, 22);
            this.lkGerente.TabIndex = 5;
            this.lkGerente.TabStop = false;
            this.lkGerente.Text = "...";
            this.lkGerente.Click += new System.EventHandler(this.lkGerente_Click);
            // 
            // txtGerente
            // 
            this.txtGerente.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGerente.Location = new System.Drawing.Point(290, 21);
            this.txtGerente.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtGerente.Mask = "0000";
            this.txtGerente.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtGerente.Name = "txtGerente";
            this.txtGerente.PromptChar = ' ';
            this.txtGerente.Size = new System.Drawing.Size(51, 18);
            this.txtGerente.TabIndex = 4;
            this.txtGerente.Text = "    ";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(236, 21);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(48, 18);
            this.label12.TabIndex = 3;
            this.label12.Text = "Gerente:";
            // 
            // txtNomeFavorecido
            // 
            this.txtNomeFavorecido.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNomeFavorecido.Location = new System.Drawing.Point(178, 99);
            this.txtNomeFavorecido.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtNomeFavorecido.Name = "txtNomeFavorecido";
            this.txtNomeFavorecido.Size = new System.Drawing.Size(376, 18);
            this.txtNomeFavorecido.TabIndex = 20;
            // 
            // lkFavorecido
            // 
            this.lkFavorecido.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkFavorecido.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkFavorecido.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkFavorecido.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lkFavorecido.Location = new System.Drawing.Point(147, 97);
            this.lkFavorecido.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkFavorecido.Name = "lkFavorecido";
            this.lkFavorecido.Size = new System.Drawing.Size(24, 22);
            this.lkFavorecido.TabIndex = 19;
            this.lkFavorecido.TabStop = false;
            this.lkFavorecido.Text = "...";
            this.lkFavorecido.Click += new System.EventHandler(this.lkFavorecido_Click);
            // 
            // txtCodFavorecido
            // 
            this.txtCodFavorecido.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCodFavorecido.Location = new System.Drawing.Point(93, 99);
            this.txtCodFavorecido.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtCodFavorecido.Mask = "000000";
            this.txtCodFavorecido.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCodFavorecido.Name = "txtCodFavorecido";
            this.txtCodFavorecido.PromptChar = ' ';
            this.txtCodFavorecido.Size = new System.Drawing.Size(48, 18);
            this.txtCodFavorecido.TabIndex = 18;
            this.txtCodFavorecido.Text = "      ";
            this.txtCodFavorecido.Leave += new System.EventHandler(this.txtCodFavorecido_Leave);
            // 
            // lkContaContabil
            // 
            this.lkContaContabil.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContaContabil.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContaContabil.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContaContabil.Location = new System.Drawing.Point(147, 71);
            this.lkContaContabil.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkContaContabil.Name = "lkContaContabil";
            this.lkContaContabil.Size = new System.Drawing.Size(24, 22);
            this.lkContaContabil.TabIndex = 14;
            this.lkContaContabil.TabStop = false;
            this.lkContaContabil.Text = "...";
            this.lkContaContabil.Click += new System.EventHandler(this.lkContaContabil_Click);
            // 
            // txtContaContabil
            // 
            this.txtContaContabil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContaContabil.Location = new System.Drawing.Point(93, 73);
            this.txtContaContabil.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtContaContabil.Mask = "0000";
            this.txtContaContabil.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContaContabil.Name = "txtContaContabil";
            this.txtContaContabil.PromptChar = ' ';
            this.txtContaContabil.Size = new System.Drawing.Size(48, 18);
            this.txtContaContabil.TabIndex = 13;
            this.txtContaContabil.Text = "        ";
            // 
            // lkContrato
            // 
            this.lkContrato.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContrato.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContrato.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContrato.Location = new System.Drawing.Point(147, 45);
            this.lkContrato.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkContrato.Name = "lkContrato";
            this.lkContrato.Size = new System.Drawing.Size(24, 22);
            this.lkContrato.TabIndex = 8;
            this.lkContrato.TabStop = false;
            this.lkContrato.Text = "...";
            this.lkContrato.Click += new System.EventHandler(this.lkContrato_Click);
            // 
            // txtContrato
            // 
            this.txtContrato.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContrato.Location = new System.Drawing.Point(93, 47);
            this.txtContrato.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtContrato.MaxLength = 6;
            this.txtContrato.Name = "txtContrato";
            this.txtContrato.Size = new System.Drawing.Size(48, 18);
            this.txtContrato.TabIndex = 7;
            // 
            // lkLocador
            // 
            this.lkLocador.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkLocador.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkLocador.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkLocador.Location = new System.Drawing.Point(147, 19);
            this.lkLocador.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lkLocador.Name = "lkLocador";
            this.lkLocador.Size = new System.Drawing.Size(24, 22);
            this.lkLocador.TabIndex = 2;
            this.lkLocador.TabStop = false;
            this.lkLocador.Text = "...";
            this.lkLocador.Click += new System.EventHandler(this.lkLocador_Click);
            // 
            // txtLocador
            // 
            this.txtLocador.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocador.Location = new System.Drawing.Point(93, 21);
            this.txtLocador.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtLocador.Mask = "000000";
            this.txtLocador.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtLocador.Name = "txtLocador";
            this.txtLocador.PromptChar = ' ';
            this.txtLocador.Size = new System.Drawing.Size(48, 18);
            this.txtLocador.TabIndex = 1;
            this.txtLocador.Text = "    ";
            // 
            // btnProcessar
            // 
            this.btnProcessar.Image = global::TalsaRia.Properties.Resources.Update;
            this.btnProcessar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnProcessar.Location = new System.Drawing.Point(251, 351);
            this.btnProcessar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnProcessar.Name = "btnProcessar";
            this.btnProcessar.Size = new System.Drawing.Size(85, 23);
            this.btnProcessar.TabIndex = 5;
            this.btnProcessar.Text = "Processar";
            this.btnProcessar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnProcessar.Click += new System.EventHandler(this.btnProcessar_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox4.Controls.Add(this.txtContaBancaria);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.lkContraContaBancaria);
            this.groupBox4.Controls.Add(this.lkContaBancaria);
            this.groupBox4.Controls.Add(this.txtContraContaBancaria);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.HeaderText = "Conta bancária";
            this.groupBox4.Location = new System.Drawing.Point(6, 125);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.groupBox4.Size = new System.Drawing.Size(574, 81);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Conta bancária";
            // 
            // groupBox5
            // 
            this.groupBox5.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox5.Controls.Add(this.btnConfigurar);
            this.groupBox5.Controls.Add(this.txtImpressora);
            this.groupBox5.HeaderText = "Impressora";
            this.groupBox5.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.groupBox5.Location = new System.Drawing.Point(6, 2);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.groupBox5.Size = new System.Drawing.Size(574, 53);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Impressora";
            // 
            // btnConfigurar
            // 
            this.btnConfigurar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfigurar.Image = global::TalsaRia.Properties.Resources.configurar;
            this.btnConfigurar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnConfigurar.Location = new System.Drawing.Point(461, 19);
            this.btnConfigurar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnConfigurar.Name = "btnConfigurar";
            this.btnConfigurar.Size = new System.Drawing.Size(85, 23);
            this.btnConfigurar.TabIndex = 1;
            this.btnConfigurar.Text = "Configurar";
            this.btnConfigurar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConfigurar.Click += new System.EventHandler(this.btnConfigurar_Click);
            // 
            // txtImpressora
            // 
            this.txtImpressora.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImpressora.ForeColor = System.Drawing.Color.Red;
            this.txtImpressora.Location = new System.Drawing.Point(29, 22);
            this.txtImpressora.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtImpressora.Name = "txtImpressora";
            this.txtImpressora.Size = new System.Drawing.Size(412, 20);
            this.txtImpressora.TabIndex = 0;
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.dtpDataEmissao);
            this.radGroupBox1.Controls.Add(this.radLabel1);
            this.radGroupBox1.HeaderText = "Emissão";
            this.radGroupBox1.Location = new System.Drawing.Point(6, 61);
            this.radGroupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox1.Size = new System.Drawing.Size(200, 58);
            this.radGroupBox1.TabIndex = 1;
            this.radGroupBox1.Text = "Emissão";
            // 
            // dtpDataEmissao
            // 
            this.dtpDataEmissao.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpDataEmissao.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDataEmissao.Location = new System.Drawing.Point(79, 24);
            this.dtpDataEmissao.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dtpDataEmissao.Name = "dtpDataEmissao";
            this.dtpDataEmissao.Size = new System.Drawing.Size(85, 18);
            this.dtpDataEmissao.TabIndex = 1;
            this.dtpDataEmissao.Text = "11/08/2011";
            this.dtpDataEmissao.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 470);
            // 
            // radLabel1
            // 
            this.radLabel1.Location = new System.Drawing.Point(41, 24);
            this.radLabel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(32, 18);
            this.radLabel1.TabIndex = 0;
            this.radLabel1.Text = "Data:";
            // 
            // frmPEmissaoChequesImv
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 390);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.btnProcessar);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximumSize = new System.Drawing.Size(600, 420);
            this.MinimumSize = new System.Drawing.Size(600, 420);
            this.Name = "frmPEmissaoChequesImv";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(600, 420);
            this.Text = "Emissão de Cheque - Imóveis";
            this.Load += new System.EventHandler(this.frmPEmissaoChequesImv_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContraContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContraContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkImovel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtImovel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTipoPagamento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkGerente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGerente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaContabil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaContabil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContrato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContrato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkLocador)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocador)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcessar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox5)).EndInit();
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnConfigurar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataEmissao)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        //Fim Método
    }
}

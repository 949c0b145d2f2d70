/*
 * Collects the filters for a cheque run over condominium payables (payment date range, the bank
 * account payments were scheduled for, the account the cheques are drawn on, and optional
 * condominium, block, ledger account, payee, manager and payment type), checks them and passes
 * them to SyraNor.Cheque.ProcessaEmissaoCheque. LeConfig reads the saved printer configuration
 * into Config, Imp and two flags, and these are later handed to frmPImpressaoCheque together with
 * the returned rows. Lookup buttons open picker dialogs and copy a nonzero returned code into the
 * matching box, while Leave handlers keep dependent fields in step. btnProcessar_Click runs the
 * checks, verifies a cheque model for DocPrint printers, then calls Processar.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using GoCheque;

namespace TalsaRia.Condominio.Pagar.Pagamentos
{
    public partial class frmPEmissaoCheques : Telerik.WinControls.UI.RadForm
    {
        
        #region CONSTRUTORES
        
        public frmPEmissaoCheques()
        {
            this.InitializeComponent();
            
            // The designer gives the three pickers a fixed date, so they are reset here to the
            // current moment; later code uses only .Date, so the time of day does not matter.
            this.dtpDataEmissao.Value = System.DateTime.Now;
            this.dtpConta_Inicial.Value = System.DateTime.Now;
            this.dtpConta_Final.Value = System.DateTime.Now;
        }
        
        #endregion
        
        /// <summary>
        /// Activated fires every time the form regains focus, including when a modal lookup or the
        /// configuration dialog closes, so the printer label and flags are re-read from the saved
        /// configuration each time.
        /// </summary>
        private void frmPEmissaoCheques_Activated(object sender, EventArgs e)
        {
            this.LeConfig();
        }
        
        #region MEMBROS
        
        /// <summary>
        /// The condominium, ledger, payee and bank account pickers are created on first use and
        /// then kept between clicks. The manager, block and printer configuration dialogs are built
        /// anew on each click.
        /// </summary>
        private TalsaRia.Condominio.Global.frmLCondominio oCondo;
        private TalsaRia.Condominio.Global.frmLGerentes oGerente;
        private TalsaRia.Condominio.Global.frmlBloco oBloco;
        private TalsaRia.Condominio.Global.frmLPlanoDeContas oContaContabil;
        private TalsaRia.Condominio.Global.frmLFavorecidos oFavorecido;
        /// <summary>
        /// One instance serves both bank account buttons; which text box receives its result
        /// depends only on the button that opened it.
        /// </summary>
        private TalsaRia.Global.frmLContasBancarias oContasBancarias;
        private TalsaRia.Condominio.Global.frmLConfigurarImpressora oConfigurarImpressora;
        /// <summary>
        /// Filled from txtCondo by the block and ledger lookups before the value is passed to those
        /// dialogs.
        /// </summary>
        private int iCondo_Retorno;
        private int iConta_Retorno;
        private int sSerie_Retorno;
        
        public int pCondo_Retorno
        {
            get { return this.iCondo_Retorno; }
        }

        public int pConta_Retorno
        {
            get { return this.iConta_Retorno; }
        }

        public int pSerie_Retorno
        {
            get { return this.sSerie_Retorno; }
        }
        
        /// <summary>
        /// Raw printer settings from Config.LeConfig_Impressora. Their count selects the mode in
        /// LeConfig: element 0 names the printer, element 1 of a two-element array flags continuous
        /// form, and element 6 of a longer one is the Vector value. The whole array is also passed
        /// to the print form.
        /// </summary>
        private string[] Config;
        private bool _SemImpressaoCheque;
        private bool _FormularioContinuo;
        /// <summary>
        /// Printer resolved from Config[0]; null while no configuration has been read or in
        /// processing-only mode.
        /// </summary>
        private GoCheque.Impressora Imp;
        
        #endregion
        
        #region MÉTODOS
        
        /// <summary>
        /// A count of 1 means processing only, with no printer. A count of 2 resolves the printer,
        /// and it is treated as continuous form only when the printer's Display equals the
        /// DocPrintLaser name and Config[1] is "1". For example, a laser entry with "1" shows
        /// "DocPrintLaser - Formulário Contínuo". Three or more elements resolve the printer with
        /// neither flag set. A null or empty array changes only Imp, so the label and both flags
        /// keep whatever an earlier read put there.
        /// </summary>
        private void LeConfig()
        {
            Config config = new Config();

            this.Config = config.LeConfig_Impressora();
            
            // Cleared before the branches, so the processing-only and empty cases never keep a
            // printer from an earlier read.
            this.Imp = null;
            string Vector = string.Empty;

            if (this.Config == null || this.Config.Length == 0)
            {
            }
            else
            {
                if (this.Config.Length == 1)
                {
                    this._SemImpressaoCheque = true;
                    this._FormularioContinuo = false;
                    this.txtImpressora.Text = "Sem impressão do cheque (Somente processamento)";
                }
                else if (this.Config.Length == 2)
                {
                    this.Imp = new GoCheque.ListaImpressora().GetImpressora(this.Config[0], Vector);
                    this.txtImpressora.Text = this.Imp.Display;

                    // The comparison is against the label text, so it matches only when the
                    // printer's Display text equals the enum member's name.
                    if (this.txtImpressora.Text == Impressoras.DocPrintLaser.ToString() && this.Config[1] == "1")
                    {
                        this.txtImpressora.Text += " - Formulário Contínuo";
                        this._FormularioContinuo = true;
                    }
                    else
                    {
                        this._FormularioContinuo = false;
                    }

                    this._SemImpressaoCheque = false;
                }
                else
                {
                    // Vector
                    if (this.Config.Length > 6)
                        Vector = this.Config[6];

                    // nova forma de pegar a config
                    this.Imp = new GoCheque.ListaImpressora().GetImpressora(this.Config[0], Vector);
                    this.txtImpressora.Text = this.Imp.Display;
                    this._SemImpressaoCheque = false;
                    this._FormularioContinuo = false;
                }
            }
            
            config = null;
        }
        
        #endregion
        
        #region BOTÕES
        
        private void lkCondominio_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.oCondo == null)
                    this.oCondo = new TalsaRia.Condominio.Global.frmLCondominio();

                // The finally block below still runs after an error, and it copies the code only
                // when the dialog returned a nonzero one.
                this.oCondo.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (this.oCondo.pCodigo_Retorno != 0)
                {
                    this.txtCondo.Text = this.oCondo.pCodigo_Retorno.ToString();
                    // Focusing the box means that when the user tabs away, txtCondo_Leave runs and
                    // enables the block filter for the new code.
                    this.txtCondo.Focus();
                }
            }
        }
        
        private void lkGerente_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.oGerente = new TalsaRia.Condominio.Global.frmLGerentes();
                this.oGerente.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (this.oGerente.pCodigo_Retorno != 0)
                {
                    this.txtGerente.Text = this.oGerente.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkBloco_Click(object sender, System.EventArgs e)
        {
            try
            {
                // This button is visible only after txtCondo_Leave saw a condominium code; that
                // code is handed to the dialog before it opens.
                this.oBloco = new TalsaRia.Condominio.Global.frmlBloco();
                this.iCondo_Retorno = System.Convert.ToInt32(this.txtCondo.Text);
                this.oBloco.pCondo_Retorno(this.iCondo_Retorno);
                this.oBloco.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // The block code is a string, so an empty return means no selection and the box is
                // left as it was.
                if (this.oBloco.pCodigo_Retorno != string.Empty)
                {
                    this.txtBloco.Text = this.oBloco.pCodigo_Retorno;
                }
            }
        }

        private void lkContaContabil_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.oContaContabil == null)
                    this.oContaContabil = new TalsaRia.Condominio.Global.frmLPlanoDeContas();

                // A blank condominium passes null, so the chart-of-accounts dialog is not scoped
                // to a condominium.
                if (this.txtCondo.Text.Trim() != "")
                {
                    this.iCondo_Retorno = System.Convert.ToInt32(this.txtCondo.Text);
                    this.oContaContabil.pCondominio_Retorno(this.iCondo_Retorno);
                }
                else
                {
                    this.oContaContabil.pCondominio_Retorno(null);
                }

                this.oContaContabil.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (this.oContaContabil.pCodigo_Retorno != 0)
                {
                    this.txtContaContabil.Text = this.oContaContabil.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkFavorecido_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.oFavorecido == null)
                    this.oFavorecido = new TalsaRia.Condominio.Global.frmLFavorecidos();

                this.oFavorecido.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (this.oFavorecido.pCodigo_Retorno != 0)
                {
                    this.txtCodFavorecido.Text = this.oFavorecido.pCodigo_Retorno.ToString();
                    // The name is filled here directly. Codes typed by hand get their name from
                    // txtCodFavorecido_Leave instead.
                    this.txtNomeFavorecido.Text = this.oFavorecido.pDescricao_Retorno.ToString();
                }
            }
        }

        private void lkContaBancaria_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.oContasBancarias == null)
                    this.oContasBancarias = new TalsaRia.Global.frmLContasBancarias(85); // Módulo de Condomínio

                this.oContasBancarias.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (this.oContasBancarias.pCodigo_Retorno != 0)
                {
                    this.txtContaBancaria.Text = this.oContasBancarias.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkContraContaBancaria_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.oContasBancarias == null)
                    this.oContasBancarias = new TalsaRia.Global.frmLContasBancarias(85); // Módulo de Condomínio

                this.oContasBancarias.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (this.oContasBancarias.pCodigo_Retorno != 0)
                {
                    this.txtContraContaBancaria.Text = this.oContasBancarias.pCodigo_Retorno.ToString();
                }
            }
        }
        
        /// <summary>
        /// If the drawn-on account is still blank, it defaults to the scheduled account. For
        /// example, entering 12 here fills 12 below and moves focus there for review.
        /// </summary>
        private void txtContaBancaria_Leave(object sender, System.EventArgs e)
        {
            if (this.txtContraContaBancaria.Text.Trim() == "")
            {
                this.txtContraContaBancaria.Text = this.txtContaBancaria.Text;
                this.txtContraContaBancaria.Focus();
            }
        }

        private void txtCodFavorecido_Leave(object sender, System.EventArgs e)
        {
            TalsaRia.App_Code.Favorecidos f = new TalsaRia.App_Code.Favorecidos();
            System.Data.DataTable dtFavorecido = new System.Data.DataTable();

            if (this.txtCodFavorecido.Text.Trim() != "")
            {
                // The code is used as both the lower and upper bound, so for 345 the call is
                // ListarFavorecidos(345, 345, null, null). Column 1 of the first row is taken as
                // the name; no row clears it.
                dtFavorecido = f.ListarFavorecidos(System.Convert.ToInt32(this.txtCodFavorecido.Text),
                    System.Convert.ToInt32(this.txtCodFavorecido.Text), null, null);

                if (dtFavorecido.Rows.Count > 0)
                {
                    this.txtNomeFavorecido.Text = dtFavorecido.Rows[0][1].ToString();
                }
                else
                {
                    this.txtNomeFavorecido.Text = "";
                }
            }
            else
            {
                this.txtNomeFavorecido.Text = "";
            }
        }

        /// <summary>
        /// Clearing the condominium also empties the block, so no leftover block filter reaches
        /// Processar.
        /// </summary>
        private void txtCondo_Leave(object sender, System.EventArgs e)
        {
            if (this.txtCondo.Text.Trim() != "")
            {
                this.txtBloco.Enabled = true;
                this.lkBloco.Visible = true;
            }
            else
            {
                this.txtBloco.Enabled = false;
                this.lkBloco.Visible = false;
                this.txtBloco.Text = "";
            }
        }
        
        /// <summary>
        /// The checks run in this order: a printer label is set, the date range is ordered, both
        /// accounts are filled, a past issue date is confirmed by the user, and the issue date is
        /// not beyond 2099. The button stays disabled meanwhile and the finally block re-enables
        /// it, also after each early return.
        /// </summary>
        private void btnProcessar_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.btnProcessar.Enabled = false;

                // The label is set by every nonempty configuration, including processing-only
                // mode, so it is blank only until a configuration has been read.
                if (this.txtImpressora.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Nenhuma impressora de cheque foi selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    return;
                }

                SyraNor.Cheque cheque;

                // Equal dates pass. A start of 10/08 with an end of 09/08 compares as negative and
                // is rejected.
                if (this.dtpConta_Final.Value.Date.CompareTo(this.dtpConta_Inicial.Value.Date) < 0)
                {
                    RadMessageBox.Show("Data final para contas vencidas não pode ser menor que a data inicial.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    this.dtpConta_Final.Focus();
                    return;
                }

                if (this.txtContaBancaria.Text.Trim() == "")
                {
                    RadMessageBox.Show("Informe o código da conta bancária.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    this.txtContaBancaria.Focus();
                    return;
                }

                if (this.txtContraContaBancaria.Text.Trim() == "")
                {
                    RadMessageBox.Show("Informe o código da conta bancária a sacar.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    this.txtContraContaBancaria.Focus();
                    return;
                }

                // Only the date parts are compared, so any time today passes without the question.
                if (this.dtpDataEmissao.Value.Date.CompareTo(System.DateTime.Now.Date) == -1)
                {
                    if (RadMessageBox.Show("A data de emissão informada é anterior a data atual do sistema.\nDeseja mesmo assim continuar ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.No)
                    {
                        this.dtpDataEmissao.Focus();
                        return;
                    }
                }

                if (this.dtpDataEmissao.Value.Date > new DateTime(2099, 12, 31))
                {
                    RadMessageBox.Show("A data de emissão informada é inválida.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Info);
                    this.dtpDataEmissao.Focus();
                    return;
                }

                cheque = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application,
                    MDIPrincipal._WebService);

                if (this.Imp != null)
                {
                    // The model check applies only to the two DocPrint printers; other printers
                    // and processing-only mode skip it.
                    if (Imp.Nome == Impressoras.DocPrintJato || Imp.Nome == Impressoras.DocPrintLaser)
                    {
                        // True whenever the label contains the DocPrintLaser name, whether or not
                        // the continuous-form suffix was added.
                        bool bFormularioContinuo = this.txtImpressora.Text.Trim().Contains(Impressoras.DocPrintLaser.ToString());

                        // The cheque model is looked up by the contra account, which is the account
                        // the cheque is drawn against.
                        bool Retorno = cheque.VerificaModeloCheque(Convert.ToInt32(this.txtContraContaBancaria.Text), bFormularioContinuo, 85);

                        if (Retorno == false)
                        {
                            RadMessageBox.Show("Não foi encontrado modelo de cheque para o banco no tipo de impressora selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                            return;
                        }
                    }
                }
                
                this.Processar();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                this.btnProcessar.Enabled = true;
            }
        }

        protected void Processar()
        {
            System.Data.DataTable Dados = null;
            
            try
            {
                this.btnProcessar.Enabled = false;
                SyraNor.Cheque cheques = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application,
                        MDIPrincipal._WebService);

                // Both account boxes were already checked as non-blank by btnProcessar_Click, the
                // only caller in this form.
                int iContaBancaria = Convert.ToInt32(this.txtContaBancaria.Text);
                int iContraConta = Convert.ToInt32(this.txtContraContaBancaria.Text);
                // Blank optional filters become null. Blocks, by contrast, pass as the raw text,
                // which may be empty.
                System.Nullable<int> iCondominio = null;
                if (this.txtCondo.Text.Trim() != "")
                {
                    iCondominio = System.Convert.ToInt32(this.txtCondo.Text);
                }
                string sBloco = this.txtBloco.Text;
                System.Nullable<int> iPlanoContas = null;
                if (this.txtContaContabil.Text.Trim() != "")
                {
                    iPlanoContas = System.Convert.ToInt32(this.txtContaContabil.Text);
                }
                int iFavorecido = 0;
                if (this.txtCodFavorecido.Text.Trim() != "")
                {
                    iFavorecido = System.Convert.ToInt32(this.txtCodFavorecido.Text);
                }
                // The payee reaches the service as this name, taken from the text box.
                string sNomeFavorecido = this.txtNomeFavorecido.Text;
                System.Nullable<int> iGerente = null;
                if (this.txtGerente.Text.Trim() != "")
                {
                    iGerente = System.Convert.ToInt32(this.txtGerente.Text);
                }
                
                string sTipoPagamento = string.Empty;
                if (this.cbTipoPagamento.Text.Substring(0, 1) != "T")
                {
                    sTipoPagamento = this.cbTipoPagamento.Text.Substring(0, 1);
                }

                Dados = cheques.ProcessaEmissaoCheque(
                    this.dtpConta_Inicial.Value.Date, this.dtpConta_Final.Value.Date, 
                    iContaBancaria, iContraConta, iGerente, iCondominio, sBloco, 
                    iPlanoContas, sNomeFavorecido, sTipoPagamento, this.dtpDataEmissao.Value.Date);

                // The print form opens only when rows come back; an empty result ends the run
                // silently.
                if (Dados != null && Dados.Rows.Count > 0)
                {
                    // Seta informações p/ a impressão do cheque
                    frmPImpressaoCheque imp = new frmPImpressaoCheque();
                    
                    imp.dtCheques = Dados;
                    // The print form gets the drawn-on account, not the scheduled one, together
                    // with the printer name from Config[0] and the two mode flags.
                    imp.ContaBancaria = iContraConta;
                    imp.Config = this.Config;
                    imp.sImpressora = this.Config[0];
                    imp.dtEmissaoCheque = this.dtpDataEmissao.Value.Date;
                    imp.SemImpressaoCheque = this._SemImpressaoCheque;
                    imp.FormularioContinuo = this._FormularioContinuo;

                    imp.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                this.btnProcessar.Enabled = true;
                RadMessageBox.Show(SyraNor.Utility.Erro(ex.Message), "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                Dados = null;
                this.btnProcessar.Enabled = true;
            }
        }

        /// <summary>
        /// The finally block re-reads the configuration even when the dialog failed, so the label
        /// always shows what is saved.
        /// </summary>
        private void btnConfigurar_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.oConfigurarImpressora = new Global.frmLConfigurarImpressora();
                this.oConfigurarImpressora.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                this.LeConfig();
            }
        }

        #endregion

    }
}

/*
 * Collects the filters for a check run and hands the processed result to the check-printing form.
 * The filters are the issue date, a payment date range, the account whose scheduled payments are
 * picked, the account the checks are drawn on, and an optional company, payee and payment type.
 * LeConfig reads the stored printer configuration on load and again after the Configurar dialog.
 * It sets Config, Imp, _SemImpressaoCheque, _FormularioContinuo and the printer label, which
 * Validacao and Processar later read. Processar calls SyraNor.Cheque.ProcessaEmissaoCheque_GER and
 * opens frmPImpressaoChequeGER when rows come back. The lookup buttons open picker dialogs and
 * copy the chosen code into the matching box.
 */
#pragma warning disable CS1591
#region Imports
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using TalsaRia.Gerencial.Global;
using TalsaRia.Global;
using TalsaRia.Condominio.Global;
using TalsaRia.App_Code;
using SyraNor;
using GoCheque;
#endregion 

namespace TalsaRia.Gerencial.Pagar.Pagamentos
{
    public class frmPEmissaoChequesGER : RadForm
    {
        /// <summary>
        /// Picker dialogs. oEmpresa and oConfigurarImpressora are created anew on each click, while
        /// oFavorecido and oContasBancarias are created once and reused on later clicks.
        /// </summary>
        private frmLEmpresa oEmpresa;
        private frmLContasBancarias oContasBancarias;
        private frmLFavorecidos oFavorecido;
        private frmLConfigurarImpressora oConfigurarImpressora;
        private int iEmpre_Retorno;
        private int iConta_Retorno;
        private int sSerie_Retorno;
        /// <summary>
        /// Printer configuration as read by LeConfig; its length picks the mode: one element means
        /// no printing, two mean printer plus continuous-form flag, three or more mean printer plus
        /// an optional seventh element used as Inst. The whole array and its first element are
        /// passed to the print form.
        /// </summary>
        private string[] Config;
        /// <summary>
        /// True only when the configuration has exactly one element; the print form receives it to
        /// process without printing.
        /// </summary>
        private bool _SemImpressaoCheque;
        /// <summary>
        /// Set only for a two-element configuration whose second element is "1" and whose printer
        /// label equals the OutraImpressoraTextoPuro name.
        /// </summary>
        private bool _FormularioContinuo;
        /// <summary>
        /// Stays null when the configuration is null, empty or has one element; Validacao checks
        /// for null before asking for a check layout.
        /// </summary>
        private Impressora Imp;

        private IContainer components;
        private RadGroupBox groupBox1;
        private RadButton lkContraContaBancaria;
        private RadButton lkContaBancaria;
        private RadGroupBox groupBox3;
        private RadButton lkFavorecido;
        private RadButton btnProcessar;
        private RadGroupBox groupBox4;
        private RadGroupBox groupBox5;
        private RadButton btnConfigurar;
        private System.Windows.Forms.Label txtImpressora;
        private RadGroupBox radGroupBox1;
        private GoRadMaskedEditBox txtContraContaBancaria;
        private GoRadLabel label4;
        private GoRadMaskedEditBox txtContaBancaria;
        private GoRadLabel label3;
        private GoRadDateTimePicker dtpConta_Final;
        private GoRadLabel label2;
        private GoRadDateTimePicker dtpConta_Inicial;
        private GoRadLabel label1;
        private GoRadTextBox txtNomeFavorecido;
        private GoRadMaskedEditBox txtCodFavorecido;
        private GoRadLabel label11;
        private GoRadDateTimePicker dtpDataEmissao;
        private GoRadLabel radLabel1;
        private RadButton lkEmpresa;
        private GoRadMaskedEditBox txtCodEmpresa;
        private GoRadLabel radLabel2;
        private GoRadDropDownList cbTipoPagamento;
        private GoRadLabel label13;

        public int pCondo_Retorno { get { return iEmpre_Retorno; } }
        public int pConta_Retorno { get { return iConta_Retorno; } }
        public int pSerie_Retorno { get { return sSerie_Retorno; } }
        
        /// <summary>
        /// The three date pickers start at the current date, replacing the fixed values assigned in
        /// InitializeComponent.
        /// </summary>
        public frmPEmissaoChequesGER()
        {
            InitializeComponent();
            dtpDataEmissao.Value = DateTime.Now;
            dtpConta_Inicial.Value = DateTime.Now;
            dtpConta_Final.Value = DateTime.Now;
        }

        /// <summary>
        /// The configuration is read on load, so the label and flags are set before Validacao can
        /// run.
        /// </summary>
        private void frmPEmissaoChequesGER_Load(object sender, EventArgs e)
        {
            LeConfig();
        }

        #region Métodos
        private void LeConfig()
        {
            Config c = new Config();
            Config = c.LeConfig_Impressora();
            // Imp is reset so a printer from an earlier call does not survive a reload that yields
            // no printer. When Config is null or empty, the label and both flags keep what an
            // earlier call left.
            Imp = null;
            string Inst = string.Empty;

            if (Config != null && Config.Length > 0)
            {
                if (Config.Length == 1)
                {
                    _SemImpressaoCheque = true;
                    _FormularioContinuo = false;
                    txtImpressora.Text = "Sem impressão do cheque (Somente processamento)";
                }
                else if (Config.Length == 2)
                {
                    // Inst is still empty here; only configurations of seven or more elements
                    // supply it.
                    Imp = (new ListaImpressora()).GetImpressora(Config[0], Inst);

                    txtImpressora.Text = Imp.Display;

                    // The label text is compared with the enum's name, so {"X","1"} turns on
                    // continuous form only when the chosen printer's display text equals that
                    // name; otherwise the flag stays false.
                    if (Config[1] == "1" && txtImpressora.Text == GoCheque.Impressoras.OutraImpressoraTextoPuro.ToString())
                    {
                        txtImpressora.Text += " - Formulário Contínuo";
                        _FormularioContinuo = true;
                    }
                    else
                    {
                        _FormularioContinuo = false;
                    }

                    _SemImpressaoCheque = false;
                }
                else
                {
                    // Three to six elements use an empty Inst; with seven or more, the element at
                    // index 6 is passed.
                    if (Config.Length > 6)
                        Inst = Config[6];

                    Imp = (new ListaImpressora()).GetImpressora(Config[0], Inst);

                    txtImpressora.Text = Imp.Display;
                    _SemImpressaoCheque = false;
                    _FormularioContinuo = false;
                }
            }

            c = null;
        }
        #endregion 

        #region Eventos
        /// <summary>
        /// A fresh dialog each time, so the finally block copies only a code picked in this dialog,
        /// and only when it is nonzero.
        /// </summary>
        private void lkEmpresa_Click(object sender, EventArgs e)
        {
            try
            {
                oEmpresa = new frmLEmpresa();
                oEmpresa.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oEmpresa.pCodigo_Retorno != 0)
                {
                    txtCodEmpresa.Text = oEmpresa.pCodigo_Retorno.ToString();
                }
            }
        }

        /// <summary>
        /// Copies both the code and the name from the reused dialog when its returned code is
        /// nonzero.
        /// </summary>
        private void lkFavorecido_Click(object sender, EventArgs e)
        {
            try
            {
                if (oFavorecido == null)
                    oFavorecido = new frmLFavorecidos();

                oFavorecido.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oFavorecido.pCodigo_Retorno != 0)
                {
                    txtCodFavorecido.Text = oFavorecido.pCodigo_Retorno.ToString();
                    txtNomeFavorecido.Text = oFavorecido.pDescricao_Retorno.ToString();
                }
            }
        }

        /// <summary>
        /// This handler and lkContraContaBancaria_Click share one dialog instance; each copies the
        /// returned code only into its own box.
        /// </summary>
        private void lkContaBancaria_Click(object sender, EventArgs e)
        {
            try
            {
                if (oContasBancarias == null)
                    oContasBancarias 
                        = new frmLContasBancarias((int)SyraNor.AreaFormulario.MenuPagamentosGerencial);

                oContasBancarias.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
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
                if (oContasBancarias == null)
                    oContasBancarias
                        = new frmLContasBancarias((int)SyraNor.AreaFormulario.MenuPagamentosGerencial);

                oContasBancarias.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oContasBancarias.pCodigo_Retorno != 0)
                {
                    txtContraContaBancaria.Text = oContasBancarias.pCodigo_Retorno.ToString();
                }
            }
        }

        /// <summary>
        /// Looks the payee up by passing the typed code as both bounds of the range and shows
        /// column 1 of the first row. The name is cleared when the box is blank or no row is found.
        /// The blank mask text "      " trims to empty, so it counts as no code.
        /// </summary>
        private void txtCodFavorecido_Leave(object sender, EventArgs e)
        {
            Favorecidos c = new Favorecidos();
            DataTable dt = new DataTable();

            if (txtCodFavorecido.Text.Trim() != "")
            {
                dt = c.ListarFavorecidos(Convert.ToInt32(txtCodFavorecido.Text), Convert.ToInt32(txtCodFavorecido.Text), null, null);
                if (dt.Rows.Count > 0)
                {
                    txtNomeFavorecido.Text = dt.Rows[0][1].ToString();
                }
                else
                {
                    txtNomeFavorecido.Text = "";
                }
            }
            else
            {
                txtNomeFavorecido.Text = "";
            }
        }

        /// <summary>
        /// When the drawee box is blank it receives the same account, so by default checks are
        /// drawn on the account whose payments are selected. Focus moves there only when a value
        /// was copied, letting the user change it.
        /// </summary>
        private void txtContaBancaria_Leave(object sender, EventArgs e)
        {
            if (txtContraContaBancaria.Text.Trim() == "")
            {
                txtContraContaBancaria.Text = txtContaBancaria.Text;

                if (txtContaBancaria.Text.Trim() != "")
                {
                    txtContraContaBancaria.Focus();
                }
            }
        }

        /// <summary>
        /// The button is disabled while work runs; the early return on failed validation still
        /// passes through finally, which re-enables it.
        /// </summary>
        private void btnProcessar_Click(object sender, EventArgs e)
        {
            try
            {
                btnProcessar.Enabled = false;

                if (!Validacao())
                    return;

                Processar();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                btnProcessar.Enabled = true;
            }
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, usually focusing the control at
        /// fault.
        /// </summary>
        private bool Validacao()
        {
            SyraNor.Cheque c;
            var dataAtual = DateTime.Now.Date;

            // An empty label means LeConfig has never found a configuration.
            if (txtImpressora.Text.Trim() == string.Empty)
            {
                RadMessageBox.Show("Nenhuma impressora de cheque foi selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                return false;
            }

            DateTime dtInicial = dtpConta_Inicial.Value;
            DateTime dtFinal = dtpConta_Final.Value;

            // Only the date parts are compared, so an equal start and end day passes.
            if (dtFinal.Date.CompareTo(dtpConta_Inicial.Value.Date) < 0)
            {
                RadMessageBox.Show("Data final para contas vencidas não pode ser menor que a data inicial.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                dtpConta_Final.Focus();
                return false;
            }

            if (txtContaBancaria.Text.Trim() == "")
            {
                RadMessageBox.Show("Informe o código da conta bancária.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                txtContaBancaria.Focus();
                return false;
            }

            if (txtContraContaBancaria.Text.Trim() == "")
            {
                RadMessageBox.Show("Informe o código da conta bancária a sacar.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                txtContraContaBancaria.Focus();
                return false;
            }

            // A past issue date only asks for confirmation: yesterday plus Yes continues, plus No
            // refocuses the picker. Dates after 31 Dec 2099 are rejected outright.
            if (dtpDataEmissao.Value.Date.CompareTo(dataAtual) == -1)
            {
                if
                (
                    RadMessageBox.Show("A data de emissão informada é anterior a data atual do sistema.\n"
                    + "Deseja mesmo assim continuar ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.No
                )
                {
                    dtpDataEmissao.Focus();
                    return false;
                }
            }
            else if (dtpDataEmissao.Value.Date > new DateTime(2099, 12, 31))
            {
                RadMessageBox.Show("A data de emissão informada é inválida.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                dtpDataEmissao.Focus(); 
                return false;
            }

            c = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            // The layout check runs only for the two printer kinds named here; the no-print mode,
            // where Imp is null, skips it.
            if (Imp != null)
            {
                if (Imp.Nome == Impressoras.CHQ_SMARTDINAMICA || Imp.Nome == Impressoras.OutraImpressoraTextoPuro)
                {
                    // The continuous flag sent to the lookup comes from the label text, not from
                    // _FormularioContinuo; it is true whenever the label contains the
                    // OutraImpressoraTextoPuro name.
                    Boolean _Continuo = txtImpressora.Text.Trim().Contains(Impressoras.OutraImpressoraTextoPuro.ToString());
                    // The layout is looked up for the drawee account, which the checks are
                    // printed for.
                    bool check = c.VerificaModeloCheque(Convert.ToInt32(txtContraContaBancaria.Text), _Continuo, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial);

                    if (!check)
                    {
                        RadMessageBox.Show("Não foi encontrado modelo de cheque para o banco no tipo de impressora selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the filters from the form, calls the service and shows the print form. It reads
        /// Config[0], so LeConfig must have loaded a configuration first.
        /// </summary>
        protected void Processar()
        {
            DataTable dt = null;

            try
            {
                btnProcessar.Enabled = false;

                SyraNor.Cheque c = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

                int contaBancaria = Convert.ToInt32(txtContaBancaria.Text);
                int contraContaBancaria = Convert.ToInt32(txtContraContaBancaria.Text);
                int codFavorecido;
                string nomeFavorecido;
                string tipoPagamento = string.Empty;

                DateTime dataInicial = dtpConta_Inicial.Value.Date;
                DateTime dataFinal = dtpConta_Final.Value.Date;
                // The company filter is passed as null when its box is blank.
                int? cod_Empresa = null;
                DateTime dataEmissao = dtpDataEmissao.Value.Date;

                if (txtCodEmpresa.Text.Trim() != "")
                {
                    cod_Empresa = Convert.ToInt32(txtCodEmpresa.Text);
                }

                if (txtCodFavorecido.Text.Trim() != "")
                {
                    codFavorecido = Convert.ToInt32(txtCodFavorecido.Text);
                }

                // The payee filter sent to the service is the name box text, not the code.
                nomeFavorecido = txtNomeFavorecido.Text;

                if (cbTipoPagamento.Text.Substring(0, 1) != "T")
                    tipoPagamento = cbTipoPagamento.Text.Substring(0, 1);

                dt
                = c.ProcessaEmissaoCheque_GER
                    (
                        DataInicial : dataInicial, 
                        DataFinal   : dataFinal, 
                        ContaBancariaLancamentos : contaBancaria, 
                        ContaBancariaEmissao : contraContaBancaria, 
                        Empresa                 : cod_Empresa,  
                        Favorecido              : nomeFavorecido, 
                        TipoPagto               : tipoPagamento, 
                        Data_Emissao            : dataEmissao
                    );

                // The print form opens only when rows come back; an empty result ends the run with
                // no message.
                if (dt != null && dt.Rows.Count > 0)
                {
                    frmPImpressaoChequeGER oImp = new frmPImpressaoChequeGER();
                    oImp.dtCheques = dt;
                    // The print form receives the drawee account, not the account whose payments
                    // were selected.
                    oImp.ContaBancaria = contraContaBancaria;
                    oImp.Config = Config;
                    oImp.sImpressora = this.Config[0];
                    oImp.dtEmissaoCheque = dtpDataEmissao.Value.Date;
                    oImp.SemImpressaoCheque = _SemImpressaoCheque;
                    oImp.FormularioContinuo = _FormularioContinuo;
                    oImp.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                btnProcessar.Enabled = true;
                RadMessageBox.Show(SyraNor.Utility.Erro(ex.Message), "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                btnProcessar.Enabled = true;
            }
        }

        /// <summary>
        /// LeConfig runs in finally, so the label and flags are reloaded even when the dialog
        /// throws.
        /// </summary>
        private void btnConfigurar_Click(object sender, EventArgs e)
        {
            try
            {
                oConfigurarImpressora = new frmLConfigurarImpressora();
                oConfigurarImpressora.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                LeConfig();
            }
        }

        private void txtCodEmpresa_Leave(object sender, EventArgs e)
        {
            try
            {
                Empresa_Gerencial empresa = new Empresa_Gerencial();
                DataTable dt = empresa.ListaEmpresas(Convert.ToInt32(txtCodEmpresa.Text.Trim()), "", null);
                if (dt.Rows.Count == 0)
                {
                    txtCodEmpresa.Text = "";
                    txtCodEmpresa.Focus();
                }
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
            }
        }
        #endregion 

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            RadListDataItem itemTodos = new RadListDataItem();
            RadListDataItem itemConsolidado = new RadListDataItem();
            RadListDataItem itemIndividual = new RadListDataItem();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPEmissaoChequesGER));
            this.groupBox1 = new RadGroupBox();
            this.dtpConta_Final = new GoRadDateTimePicker();
            this.label2 = new GoRadLabel();
            this.dtpConta_Inicial = new GoRadDateTimePicker();
            this.label1 = new GoRadLabel();
            this.txtContraContaBancaria = new GoRadMaskedEditBox();
            this.label4 = new GoRadLabel();
            this.txtContaBancaria = new GoRadMaskedEditBox();
            this.label3 = new GoRadLabel();
            this.groupBox3 = new RadGroupBox();
            this.cbTipoPagamento = new GoRadDropDownList();
            this.label13 = new GoRadLabel();
            this.lkEmpresa = new RadButton();
            this.txtCodEmpresa = new GoRadMaskedEditBox();
            this.radLabel2 = new GoRadLabel();
            this.txtNomeFavorecido = new GoRadTextBox();
            this.lkFavorecido = new RadButton();
            this.txtCodFavorecido = new GoRadMaskedEditBox();
            this.label11 = new GoRadLabel();
            this.groupBox4 = new RadGroupBox();
            this.lkContraContaBancaria = new RadButton();
            this.lkContaBancaria = new RadButton();
            this.groupBox5 = new RadGroupBox();
            this.btnConfigurar = new RadButton();
            this.txtImpressora = new System.Windows.Forms.Label();
            this.radGroupBox1 = new RadGroupBox();
            this.dtpDataEmissao = new GoRadDateTimePicker();
            this.radLabel1 = new GoRadLabel();
            this.btnProcessar = new RadButton();
            ((ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.dtpConta_Final)).BeginInit();
            ((ISupportInitialize)(this.label2)).BeginInit();
            ((ISupportInitialize)(this.dtpConta_Inicial)).BeginInit();
            ((ISupportInitialize)(this.label1)).BeginInit();
            ((ISupportInitialize)(this.txtContraContaBancaria)).BeginInit();
            ((ISupportInitialize)(this.label4)).BeginInit();
            ((ISupportInitialize)(this.txtContaBancaria)).BeginInit();
            ((ISupportInitialize)(this.label3)).BeginInit();
            ((ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((ISupportInitialize)(this.cbTipoPagamento)).BeginInit();
            ((ISupportInitialize)(this.label13)).BeginInit();
            ((ISupportInitialize)(this.lkEmpresa)).BeginInit();
            ((ISupportInitialize)(this.txtCodEmpresa)).BeginInit();
            ((ISupportInitialize)(this.radLabel2)).BeginInit();
            ((ISupportInitialize)(this.txtNomeFavorecido)).BeginInit();
            ((ISupportInitialize)(this.lkFavorecido)).BeginInit();
            ((ISupportInitialize)(this.txtCodFavorecido)).BeginInit();
            ((ISupportInitialize)(this.label11)).BeginInit();
            ((ISupportInitialize)(this.groupBox4)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((ISupportInitialize)(this.lkContraContaBancaria)).BeginInit();
            ((ISupportInitialize)(this.lkContaBancaria)).BeginInit();
            ((ISupportInitialize)(this.groupBox5)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((ISupportInitialize)(this.btnConfigurar)).BeginInit();
            ((ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((ISupportInitialize)(this.dtpDataEmissao)).BeginInit();
            ((ISupportInitialize)(this.radLabel1)).BeginInit();
            ((ISupportInitialize)(this.btnProcessar)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleRole = AccessibleRole.Grouping;
            this.groupBox1.Controls.Add(this.dtpConta_Final);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.dtpConta_Inicial);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.HeaderText = "Data de pagamento";
            this.groupBox1.Location = new Point(212, 61);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(368, 58);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data de pagamento";
            // 
            // dtpConta_Final
            // 
            this.dtpConta_Final.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Final.Format = DateTimePickerFormat.Short;
            this.dtpConta_Final.Location = new Point(220, 23);
            this.dtpConta_Final.Name = "dtpConta_Final";
            this.dtpConta_Final.Size = new Size(85, 18);
            this.dtpConta_Final.TabIndex = 3;
            this.dtpConta_Final.TabStop = false;
            this.dtpConta_Final.Text = "11/08/2011";
            this.dtpConta_Final.Value = new DateTime(2011, 8, 11, 15, 26, 1, 33);
            // 
            // label2
            // 
            this.label2.Location = new Point(193, 24);
            this.label2.Name = "label2";
            this.label2.Size = new Size(24, 18);
            this.label2.TabIndex = 2;
            this.label2.Text = "até:";
            // 
            // dtpConta_Inicial
            // 
            this.dtpConta_Inicial.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Inicial.Format = DateTimePickerFormat.Short;
            this.dtpConta_Inicial.Location = new Point(97, 23);
            this.dtpConta_Inicial.Name = "dtpConta_Inicial";
            this.dtpConta_Inicial.Size = new Size(85, 18);
            this.dtpConta_Inicial.TabIndex = 1;
            this.dtpConta_Inicial.TabStop = false;
            this.dtpConta_Inicial.Text = "11/08/2011";
            this.dtpConta_Inicial.Value = new DateTime(2011, 8, 11, 15, 26, 1, 126);
            // 
            // label1
            // 
            this.label1.Location = new Point(73, 24);
            this.label1.Name = "label1";
            this.label1.Size = new Size(21, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "de:";
            // 
            // txtContraContaBancaria
            // 
            this.txtContraContaBancaria.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtContraContaBancaria.Location = new Point(359, 50);
            this.txtContraContaBancaria.Mask = "0000";
            this.txtContraContaBancaria.MaskType = MaskType.Standard;
            this.txtContraContaBancaria.Name = "txtContraContaBancaria";
            this.txtContraContaBancaria.PromptChar = ' ';
            this.txtContraContaBancaria.Size = new Size(60, 18);
            this.txtContraContaBancaria.TabIndex = 6;
            this.txtContraContaBancaria.TabStop = false;
            this.txtContraContaBancaria.Text = "    ";
            // 
            // label4
            // 
            this.label4.ImageAlignment = ContentAlignment.MiddleRight;
            this.label4.Location = new Point(168, 50);
            this.label4.Name = "label4";
            this.label4.Size = new Size(188, 18);
            this.label4.TabIndex = 3;
            this.label4.Text = "Emitir cheque contra conta bancária:";
            // 
            // txtContaBancaria
            // 
            this.txtContaBancaria.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtContaBancaria.Location = new Point(359, 23);
            this.txtContaBancaria.Mask = "0000";
            this.txtContaBancaria.MaskType = MaskType.Standard;
            this.txtContaBancaria.Name = "txtContaBancaria";
            this.txtContaBancaria.PromptChar = ' ';
            this.txtContaBancaria.Size = new Size(60, 18);
            this.txtContaBancaria.TabIndex = 4;
            this.txtContaBancaria.TabStop = false;
            this.txtContaBancaria.Text = "    ";
            this.txtContaBancaria.Leave += new EventHandler(this.txtContaBancaria_Leave);
            // 
            // label3
            // 
            this.label3.ImageAlignment = ContentAlignment.MiddleRight;
            this.label3.Location = new Point(123, 24);
            this.label3.Name = "label3";
            this.label3.Size = new Size(231, 18);
            this.label3.TabIndex = 0;
            this.label3.Text = "Pagamentos programados p/ conta bancária:";
            // 
            // groupBox3
            // 
            this.groupBox3.AccessibleRole = AccessibleRole.Grouping;
            this.groupBox3.Controls.Add(this.cbTipoPagamento);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.lkEmpresa);
            this.groupBox3.Controls.Add(this.txtCodEmpresa);
            this.groupBox3.Controls.Add(this.radLabel2);
            this.groupBox3.Controls.Add(this.txtNomeFavorecido);
            this.groupBox3.Controls.Add(this.lkFavorecido);
            this.groupBox3.Controls.Add(this.txtCodFavorecido);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.HeaderText = "Selecionar";
            this.groupBox3.Location = new Point(6, 212);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(574, 81);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Selecionar";
            // 
            // cbTipoPagamento
            // 
            this.cbTipoPagamento.DropDownStyle = RadDropDownStyle.DropDownList;
            itemTodos.Selected = true;
            itemTodos.Text = "Todos";
            itemConsolidado.Text = "1 - Cheque consolidado p/ favorecido";
            itemIndividual.Text = "2 - Cheque individual";
            this.cbTipoPagamento.Items.Add(itemTodos);
            this.cbTipoPagamento.Items.Add(itemConsolidado);
            this.cbTipoPagamento.Items.Add(itemIndividual);
            this.cbTipoPagamento.Location = new Point(290, 21);
            this.cbTipoPagamento.Margin = new Padding(4);
            this.cbTipoPagamento.Name = "cbTipoPagamento";
            this.cbTipoPagamento.Size = new Size(264, 20);
            this.cbTipoPagamento.TabIndex = 10;
            this.cbTipoPagamento.Text = "Todos";
            // 
            // label13
            // 
            this.label13.Location = new Point(178, 21);
            this.label13.Margin = new Padding(4);
            this.label13.Name = "label13";
            this.label13.Size = new Size(107, 18);
            this.label13.TabIndex = 5;
            this.label13.Text = "Tipo de pagamento:";
            // 
            // lkEmpresa
            // 
            this.lkEmpresa.DisplayStyle = DisplayStyle.Text;
            this.lkEmpresa.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkEmpresa.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkEmpresa.Location = new Point(147, 19);
            this.lkEmpresa.Name = "lkEmpresa";
            this.lkEmpresa.Size = new Size(24, 22);
            this.lkEmpresa.TabIndex = 9;
            this.lkEmpresa.TabStop = false;
            this.lkEmpresa.Text = "...";
            this.lkEmpresa.Click += new EventHandler(this.lkEmpresa_Click);
            // 
            // txtCodEmpresa
            // 
            this.txtCodEmpresa.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCodEmpresa.Location = new Point(93, 21);
            this.txtCodEmpresa.Mask = "0000";
            this.txtCodEmpresa.MaskType = MaskType.Standard;
            this.txtCodEmpresa.Name = "txtCodEmpresa";
            this.txtCodEmpresa.PromptChar = ' ';
            this.txtCodEmpresa.Size = new Size(48, 18);
            this.txtCodEmpresa.TabIndex = 8;
            this.txtCodEmpresa.TabStop = false;
            this.txtCodEmpresa.Text = "    ";
            // 
            // radLabel2
            // 
            this.radLabel2.Location = new Point(34, 21);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new Size(51, 18);
            this.radLabel2.TabIndex = 6;
            this.radLabel2.Text = "Empresa:";
            // 
            // txtNomeFavorecido
            // 
            this.txtNomeFavorecido.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtNomeFavorecido.Location = new Point(178, 46);
            this.txtNomeFavorecido.Margin = new Padding(4);
            this.txtNomeFavorecido.Name = "txtNomeFavorecido";
            this.txtNomeFavorecido.Size = new Size(376, 18);
            this.txtNomeFavorecido.TabIndex = 13;
            // 
            // lkFavorecido
            // 
            this.lkFavorecido.DisplayStyle = DisplayStyle.Text;
            this.lkFavorecido.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkFavorecido.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkFavorecido.Location = new Point(147, 46);
            this.lkFavorecido.Name = "lkFavorecido";
            this.lkFavorecido.Size = new Size(24, 22);
            this.lkFavorecido.TabIndex = 12;
            this.lkFavorecido.TabStop = false;
            this.lkFavorecido.Text = "...";
            this.lkFavorecido.Click += new EventHandler(this.lkFavorecido_Click);
            // 
            // txtCodFavorecido
            // 
            this.txtCodFavorecido.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCodFavorecido.Location = new Point(93, 46);
            this.txtCodFavorecido.Mask = "000000";
            this.txtCodFavorecido.MaskType = MaskType.Standard;
            this.txtCodFavorecido.Name = "txtCodFavorecido";
            this.txtCodFavorecido.PromptChar = ' ';
            this.txtCodFavorecido.Size = new Size(48, 18);
            this.txtCodFavorecido.TabIndex = 11;
            this.txtCodFavorecido.Text = "      ";
            this.txtCodFavorecido.Leave += new EventHandler(this.txtCodFavorecido_Leave);
            // 
            // label11
            // 
            this.label11.Location = new Point(25, 46);
            this.label11.Name = "label11";
            this.label11.Size = new Size(63, 18);
            this.label11.TabIndex = 0;
            this.label11.Text = "Favorecido:";
            // 
            // groupBox4
            // 
            this.groupBox4.AccessibleRole = AccessibleRole.Grouping;
            this.groupBox4.Controls.Add(this.txtContaBancaria);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.lkContraContaBancaria);
            this.groupBox4.Controls.Add(this.lkContaBancaria);
            this.groupBox4.Controls.Add(this.txtContraContaBancaria);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.HeaderText = "Conta bancária";
            this.groupBox4.Location = new Point(6, 125);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(574, 81);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Conta bancária";
            // 
            // lkContraContaBancaria
            // 
            this.lkContraContaBancaria.DisplayStyle = DisplayStyle.Text;
            this.lkContraContaBancaria.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lkContraContaBancaria.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContraContaBancaria.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkContraContaBancaria.Location = new Point(422, 48);
            this.lkContraContaBancaria.Name = "lkContraContaBancaria";
            this.lkContraContaBancaria.Size = new Size(24, 22);
            this.lkContraContaBancaria.TabIndex = 7;
            this.lkContraContaBancaria.TabStop = false;
            this.lkContraContaBancaria.Text = "...";
            this.lkContraContaBancaria.Click += new EventHandler(this.lkContraContaBancaria_Click);
            // 
            // lkContaBancaria
            // 
            this.lkContaBancaria.DisplayStyle = DisplayStyle.Text;
            this.lkContaBancaria.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lkContaBancaria.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContaBancaria.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkContaBancaria.Location = new Point(422, 21);
            this.lkContaBancaria.Name = "lkContaBancaria";
            this.lkContaBancaria.Size = new Size(24, 22);
            this.lkContaBancaria.TabIndex = 5;
            this.lkContaBancaria.TabStop = false;
            this.lkContaBancaria.Text = "...";
            this.lkContaBancaria.Click += new EventHandler(this.lkContaBancaria_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.AccessibleRole = AccessibleRole.Grouping;
            this.groupBox5.Controls.Add(this.btnConfigurar);
            this.groupBox5.Controls.Add(this.txtImpressora);
            this.groupBox5.HeaderText = "Impressora";
            this.groupBox5.Location = new Point(6, 2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(574, 53);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Impressora";
            // 
            // btnConfigurar
            // 
            this.btnConfigurar.Font = new Font("Microsoft Sans Serif", 8.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnConfigurar.Image = TalsaRia.Properties.Resources.configurar;
            this.btnConfigurar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnConfigurar.Location = new Point(461, 19);
            this.btnConfigurar.Name = "btnConfigurar";
            this.btnConfigurar.Size = new Size(85, 23);
            this.btnConfigurar.TabIndex = 1;
            this.btnConfigurar.Text = "Configurar";
            this.btnConfigurar.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnConfigurar.Click += new EventHandler(this.btnConfigurar_Click);
            // 
            // txtImpressora
            // 
            this.txtImpressora.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtImpressora.ForeColor = Color.Red;
            this.txtImpressora.Location = new Point(29, 22);
            this.txtImpressora.Name = "txtImpressora";
            this.txtImpressora.Size = new Size(412, 20);
            this.txtImpressora.TabIndex = 0;
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.dtpDataEmissao);
            this.radGroupBox1.Controls.Add(this.radLabel1);
            this.radGroupBox1.HeaderText = "Emissão";
            this.radGroupBox1.Location = new Point(6, 61);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new Size(200, 58);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.Text = "Emissão";
            // 
            // dtpDataEmissao
            // 
            this.dtpDataEmissao.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpDataEmissao.Format = DateTimePickerFormat.Short;
            this.dtpDataEmissao.Location = new Point(79, 24);
            this.dtpDataEmissao.Name = "dtpDataEmissao";
            this.dtpDataEmissao.Size = new Size(85, 18);
            this.dtpDataEmissao.TabIndex = 1;
            this.dtpDataEmissao.TabStop = false;
            this.dtpDataEmissao.Text = "11/08/2011";
            this.dtpDataEmissao.Value = new DateTime(2011, 8, 11, 15, 26, 1, 470);
            // 
            // radLabel1
            // 
            this.radLabel1.Location = new Point(41, 24);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new Size(32, 18);
            this.radLabel1.TabIndex = 0;
            this.radLabel1.Text = "Data:";
            // 
            // btnProcessar
            // 
            this.btnProcessar.Image = TalsaRia.Properties.Resources.Update;
            this.btnProcessar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnProcessar.Location = new Point(251, 351);
            this.btnProcessar.Margin = new Padding(4);
            this.btnProcessar.Name = "btnProcessar";
            this.btnProcessar.Size = new Size(85, 23);
            this.btnProcessar.TabIndex = 5;
            this.btnProcessar.Text = "Processar";
            this.btnProcessar.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnProcessar.Click += new EventHandler(this.btnProcessar_Click);
            // 
            // frmPEmissaoChequesGER
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(592, 390);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.btnProcessar);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new Size(600, 420);
            this.MinimumSize = new Size(600, 420);
            this.Name = "frmPEmissaoChequesGER";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new Size(600, 420);
            this.Text = "Emissão de Cheque - Gerencial";
            this.Load += new EventHandler(this.frmPEmissaoChequesGER_Load);
            ((ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.dtpConta_Final)).EndInit();
            ((ISupportInitialize)(this.label2)).EndInit();
            ((ISupportInitialize)(this.dtpConta_Inicial)).EndInit();
            ((ISupportInitialize)(this.label1)).EndInit();
            ((ISupportInitialize)(this.txtContraContaBancaria)).EndInit();
            ((ISupportInitialize)(this.label4)).EndInit();
            ((ISupportInitialize)(this.txtContaBancaria)).EndInit();
            ((ISupportInitialize)(this.label3)).EndInit();
            ((ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((ISupportInitialize)(this.cbTipoPagamento)).EndInit();
            ((ISupportInitialize)(this.label13)).EndInit();
            ((ISupportInitialize)(this.lkEmpresa)).EndInit();
            ((ISupportInitialize)(this.txtCodEmpresa)).EndInit();
            ((ISupportInitialize)(this.radLabel2)).EndInit();
            ((ISupportInitialize)(this.txtNomeFavorecido)).EndInit();
            ((ISupportInitialize)(this.lkFavorecido)).EndInit();
            ((ISupportInitialize)(this.txtCodFavorecido)).EndInit();
            ((ISupportInitialize)(this.label11)).EndInit();
            ((ISupportInitialize)(this.groupBox4)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((ISupportInitialize)(this.lkContraContaBancaria)).EndInit();
            ((ISupportInitialize)(this.lkContaBancaria)).EndInit();
            ((ISupportInitialize)(this.groupBox5)).EndInit();
            this.groupBox5.ResumeLayout(false);
            ((ISupportInitialize)(this.btnConfigurar)).EndInit();
            ((ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((ISupportInitialize)(this.dtpDataEmissao)).EndInit();
            ((ISupportInitialize)(this.radLabel1)).EndInit();
            ((ISupportInitialize)(this.btnProcessar)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

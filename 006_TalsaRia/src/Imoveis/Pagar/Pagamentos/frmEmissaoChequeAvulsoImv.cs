/*
 * Drives a form that issues a standalone cheque for the property payables module: the user picks a
 * printer setup, a bank account and a cheque, may type up to eight back-of-cheque lines, and then
 * opens a print form. LeConfig reads the local printer configuration into Config, Imp and two
 * flags. ConfiguraImpressoras and the verso handlers enable controls from the printer label text
 * that LeConfig writes, so LeConfig must run first. The back-of-cheque lines are read from and
 * saved to a web service whose authentication is built in the constructor. btnLancamentos_Click
 * runs Validacao, asks the shared Cheque object for the cheque rows, and passes every field to
 * frmImpressaoChequeAvulsoImv.
 */
using System;
using System.Windows.Forms;
using SyraNor.wsTalsaRia;
using GoCheque;

namespace TalsaRia.Imoveis.Pagar.Pagamentos
{
    public partial class frmEmissaoChequeAvulsoImv : Telerik.WinControls.UI.RadForm
    {
        #region Variáveis

        /// <summary>
        /// Raw printer configuration from GoCheque.Config. Its length selects the mode in LeConfig,
        /// and the same array is handed to the print form.
        /// </summary>
        private String[] Config;
        private TalsaRia.Condominio.Global.frmLConfigurarImpressora oConfigurarImpressora;
        private TalsaRia.Global.frmLContasBancarias oContasBancarias;
        private TalsaRia.Condominio.Global.frmLCheques olkCheque = null;
        /// <summary>
        /// Cheque service object. Validacao creates a new one on each pass that gets past the field
        /// checks, and btnLancamentos_Click reuses it.
        /// </summary>
        private SyraNor.Cheque oChq = null;
        private frmImpressaoChequeAvulsoImv frmImpressao;
        /// <summary>
        /// True when the configuration has exactly one entry, meaning the cheque is processed but
        /// not printed. ConfiguraImpressoras and the print form read it.
        /// </summary>
        private Boolean _SemImpressaoCheque;
        /// <summary>
        /// Set only when the configured printer shows as CONTINUO and the second configuration
        /// entry is "1".
        /// </summary>
        private Boolean _FormularioContinuo;
        private GoCheque.Impressora Imp = null;
        /// <summary>
        /// Web service client for the verso parameters. The constructor sets it up, and
        /// LeParametrosVerso and btnGravaVerso_Click call it.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos = null;

        
        #endregion

        #region Inicialização
        
        public frmEmissaoChequeAvulsoImv()
        {
            InitializeComponent();

            // The password and a fixed control string are encrypted with the same engine before
            // they are placed in the authentication header sent with every call.
            AutenticaWs Autenticacao = new AutenticaWs();
            Autenticacao.Usuario = SyraNor.Parametros.Usuario;
            Autenticacao.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            Autenticacao.Controle = new CryptorEngine().Encrypt("CONTROL_SECRET_PLACEHOLDER", true);
            Autenticacao.ApplicationName = SyraNor.Parametros.ApplicationName;

            //---------------------------------------------
            //Instancia e referência o WebService do assistente.
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The service file name is appended directly, so Path_AdministracaoWeb must already
            // end with a path separator.
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = Autenticacao;

        }

        private void frmEmissaoChequeAvulsoImv_Load(object sender, EventArgs e)
        {
            // Load fires before the first Activated, so LeParametrosVerso runs before LeConfig has
            // written any printer name into txtImpressora.
            Carrega_Tela_Inicial();
            LeParametrosVerso();
        }

        
        private void frmEmissaoChequeAvulsoImv_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, including when a modal lookup or the print form closes.
            // This picks up printer changes made elsewhere and resets the enabled state of the
            // checkboxes.
            LeConfig();
            ConfiguraImpressoras();
        }
        #endregion

        /// <summary>
        /// Reads the printer configuration and sets Imp, the two mode flags and the label text.
        /// Null or empty config: Imp becomes null but the flags and label keep their previous
        /// values. One entry: processing only. Two entries: printer from entry 0, continuous form
        /// when entry 1 is "1". Three or more: printer from entry 0, and copies from entry 6 only
        /// when there are at least seven entries.
        /// </summary>
        private void LeConfig()
        {
            GoCheque.Config c = new GoCheque.Config();
            this.Config = c.LeConfig_Impressora();
            // Cleared first so that a missing or empty configuration leaves no printer from an
            // earlier read.
            this.Imp = null;
            String Copias = String.Empty;

            if (this.Config != null)
            {
                if (this.Config.Length != 0)
                {
                    if (this.Config.Length == 1)
                    {
                        this._SemImpressaoCheque = true;
                        this._FormularioContinuo = false;
                        this.txtImpressora.Text = "Sem impressão do cheque (Somente processamento)";
                    }
                    else if (Config.Length == 2)
                    {
                        this.Imp = new ListaImpressora().GetImpressora(this.Config[0], Copias);

                        this.txtImpressora.Text = this.Imp.Display;
                        // The continuous-form suffix is appended to the label here. Later checks
                        // that compare the label to a printer name with == will therefore not
                        // match once this suffix is present.
                        if (this.txtImpressora.Text == Impressoras.CONTINUO.ToString() && this.Config[1] == "1")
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
                        // Index 6 needs at least seven entries. With five entries, for example,
                        // Copias stays empty and GetImpressora receives an empty string.
                        if (Config.Length > 6)
                            Copias = Config[6];

                        this.Imp = new ListaImpressora().GetImpressora(this.Config[0], Copias);

                        this.txtImpressora.Text = this.Imp.Display;
                        this._SemImpressaoCheque = false;
                        this._FormularioContinuo = false;
                    }
                }
            }

            c = null;
        }
        private void Carrega_Tela_Inicial()
        {
            dtpDataCheque.Value = DateTime.Now;
        }
        /// <summary>
        /// Enables controls to match the mode from LeConfig. With no printing, both checkboxes are
        /// unchecked and locked and saving the verso is disabled. Otherwise crossing is allowed
        /// only when the label equals the MATRICIAL name exactly.
        /// </summary>
        private void ConfiguraImpressoras()
        {
            if (this._SemImpressaoCheque)
            {
                // Unchecking here raises chkImprimirVerso_ToggleStateChanged, which disables all
                // eight verso boxes.
                chkImprimirVerso.Checked = false;
                chkImprimirVerso.Enabled = false;
                chkCruzar.Checked = false;
                chkCruzar.Enabled = false;
                btnGravaVerso.Enabled = false;
            }
            else
            {
                btnGravaVerso.Enabled = true;
                chkImprimirVerso.Enabled = true;
                if (this.txtImpressora.Text == Impressoras.MATRICIAL.ToString())
                {
                    chkCruzar.Enabled = true;
                }
                else
                {
                    chkCruzar.Enabled = false;
                }
            }
        }
       
        private void LeParametrosVerso()
        {
            String strParametros = String.Empty;

            if (txtImpressora.Text == (GoCheque.Impressoras.MATRICIAL.ToString()))
            {
                // Quoted, comma-separated names, passed to the service as one string.
                strParametros = "'VERSOCHEQUE1','VERSOCHEQUE2'";
            }
            else
            {
                strParametros = "'VERSOCHEQUE1','VERSOCHEQUE2','VERSOCHEQUE3','VERSOCHEQUE4','VERSOCHEQUE5','VERSOCHEQUE6','VERSOCHEQUE7','VERSOCHEQUE8'";
            }
            //---------------------------------------------
            try
            {
                // The result is read as a flat array of name/value pairs: [name1, value1, name2,
                // value2, ...].
                object[] oParametros = oComplementos.ListaParametrosValor(0, strParametros, (int)SyraNor.TipoModulo.Pagar_Imoveis, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);

                if (oParametros != null)
                {
                    if (oParametros.Length != 0)
                    {
                        // Steps two at a time so that i always points at a name and i + 1 at its
                        // value. Names with no matching box are skipped.
                        for (int i = 0; i < oParametros.Length; i++, i++)
                        {
                            if (oParametros[i].ToString() == "VERSOCHEQUE1")
                            {
                                this.txtVerso1.Text = oParametros[i + 1].ToString();
                            }
                            else if (oParametros[i].ToString() == "VERSOCHEQUE2")
                            {
                                this.txtVerso2.Text = oParametros[i + 1].ToString();
                            }
                            else if (oParametros[i].ToString() == "VERSOCHEQUE3")
                            {
                                this.txtVerso3.Text = oParametros[i + 1].ToString();
                            }
                            else if (oParametros[i].ToString() == "VERSOCHEQUE4")
                            {
                                this.txtVerso4.Text = oParametros[i + 1].ToString();
                            }
                            else if (oParametros[i].ToString() == "VERSOCHEQUE5")
                            {
                                this.txtVerso5.Text = oParametros[i + 1].ToString();
                            }
                            else if (oParametros[i].ToString() == "VERSOCHEQUE6")
                            {
                                this.txtVerso6.Text = oParametros[i + 1].ToString();
                            }
                            else if (oParametros[i].ToString() == "VERSOCHEQUE7")
                            {
                                this.txtVerso7.Text = oParametros[i + 1].ToString();
                            }
                            else if (oParametros[i].ToString() == "VERSOCHEQUE8")
                            {
                                this.txtVerso8.Text = oParametros[i + 1].ToString();
                            }
                        }
                    }
                }
            }

            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }

        }
        
        /// <summary>
        /// Matrix printers get two editable back lines and the others get eight. Unlike the ==
        /// checks elsewhere, this test uses Contains on the label text. Unchecking disables every
        /// line but leaves its text in place, and that text is still passed to the print form.
        /// </summary>
        private void chkImprimirVerso_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            if (chkImprimirVerso.Checked == true)
            {
                if (txtImpressora.Text.Contains(Impressoras.MATRICIAL.ToString()) == true)
                {
                    txtVerso1.Enabled = true;
                    txtVerso2.Enabled = true;
                    txtVerso3.Enabled = false;
                    txtVerso4.Enabled = false;
                    txtVerso5.Enabled = false;
                    txtVerso6.Enabled = false;
                    txtVerso7.Enabled = false;
                    txtVerso8.Enabled = false;
                }
                else
                {
                    txtVerso1.Enabled = true;
                    txtVerso2.Enabled = true;
                    txtVerso3.Enabled = true;
                    txtVerso4.Enabled = true;
                    txtVerso5.Enabled = true;
                    txtVerso6.Enabled = true;
                    txtVerso7.Enabled = true;
                    txtVerso8.Enabled = true;
                }
            }
            else
            {
                txtVerso1.Enabled = false;
                txtVerso2.Enabled = false;
                txtVerso3.Enabled = false;
                txtVerso4.Enabled = false;
                txtVerso5.Enabled = false;
                txtVerso6.Enabled = false;
                txtVerso7.Enabled = false;
                txtVerso8.Enabled = false;
            }
            this.Refresh();
        }

        /// <summary>
        /// The printer setup dialog writes the configuration that LeConfig reads. The finally block
        /// re-reads it even if the dialog throws, so the flags and controls match whatever was
        /// saved.
        /// </summary>
        private void btnConfigurar_Click(object sender, EventArgs e)
        {
            try
            {
                oConfigurarImpressora = new Condominio.Global.frmLConfigurarImpressora();
                oConfigurarImpressora.ShowDialog();
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                LeConfig();
                ConfiguraImpressoras();
            }
        }

        /// <summary>
        /// Saves all eight lines in order under the keys VERSOCHEQUE1 to VERSOCHEQUE8, including
        /// lines that are disabled for the matrix printer. If one call throws, the earlier lines
        /// stay saved and the later ones are not sent.
        /// </summary>
        private void btnGravaVerso_Click(object sender, EventArgs e)
        {
            try
            {
                //-------------------------------------------
                //V1
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE1"
                    , this.txtVerso1.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
                //V2
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE2"
                    , this.txtVerso2.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
                //V3
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE3"
                    , this.txtVerso3.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
                //V4
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE4"
                    , this.txtVerso4.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
                //V5
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE5"
                    , this.txtVerso5.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
                //V6
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE6"
                    , this.txtVerso6.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
                //V7
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE7"
                    , this.txtVerso7.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
                //V8
                oComplementos.GravaParametros(
                    "U",
                    0,
                    "VERSOCHEQUE8"
                    , this.txtVerso8.Text
                    , null
                    , (int)SyraNor.TipoModulo.Pagar_Imoveis
                    , SyraNor.Parametros.IdentifCliente
                    , SyraNor.Parametros.Usuario);
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// The lookup form is created on the first click and then reused. After the dialog closes,
        /// a non-zero return code is copied into the four-digit account box.
        /// </summary>
        private void lkContraContaBancaria_Click(object sender, EventArgs e)
        {
            try
            {
                if (oContasBancarias == null)
                {
                    oContasBancarias = new TalsaRia.Global.frmLContasBancarias((int)SyraNor.TipoModulo.Pagar_Imoveis);
                }
                oContasBancarias.ShowDialog();
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                if (oContasBancarias.pCodigo_Retorno != 0)
                {
                    txtContaBancaria.Text = oContasBancarias.pCodigo_Retorno.ToString();
                }
            }
        }

        /// <summary>
        /// Opens the cheque lookup for the account in txtContaBancaria. The blank-prompt mask means
        /// an unfilled box holds spaces, so Trim turns it into an empty string. The return inside
        /// try still runs finally, where olkCheque may not exist yet, hence its null check.
        /// </summary>
        private void lkCheque_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.txtContaBancaria.Text.Trim() == String.Empty)
                    return;

                if (olkCheque == null)
                {
                    olkCheque = new TalsaRia.Condominio.Global.frmLCheques((int)SyraNor.TipoModulo.Pagar_Imoveis);
                }
                // The account must be set before ShowDialog so the lookup lists cheques for it.
                // Convert.ToInt32 accepts the surrounding spaces the mask can leave.
                olkCheque.Seta_Conta_Bancaria(Convert.ToInt32(this.txtContaBancaria.Text));
                olkCheque.ShowDialog();
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                if (olkCheque != null)
                {
                    // A non-zero code fills both the cheque number and the series returned by the
                    // lookup.
                    if (olkCheque.pCodigo_Retorno != 0)
                    {
                        this.txtNumeroCheque.Text = olkCheque.pCodigo_Retorno.ToString();
                        this.txtSerie.Text = olkCheque.pSerie_Retorno;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, showing a message and usually
        /// focusing the field. The order is printer, date in the past (the user may confirm), date
        /// after 2099-12-31, account, cheque number, verso text, and the cheque model for laser or
        /// continuous printers.
        /// </summary>
        private Boolean Validacao()
        {

            if (this.txtImpressora.Text.Trim() == String.Empty)
            {
                Telerik.WinControls.RadMessageBox.Show("Nenhuma impressora de cheque foi selecionada.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                return false;
            }

            DateTime dDataEmissao = this.dtpDataCheque.Value;
            // The time part is dropped on both sides, so any time today counts as today and only
            // an earlier calendar day triggers the question.
            dDataEmissao = dDataEmissao.Date;
            if (dDataEmissao.CompareTo(DateTime.Now.Date) == -1)
            {
                if (Telerik.WinControls.RadMessageBox.Show("A data de emissão informada é anterior a data atual do sistema.\nDeseja mesmo assim continuar ?", "Pergunta", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    this.dtpDataCheque.Focus();
                    return false;
                }
            }
            // Re-read from the picker because the date was overwritten above. The .Date comparison
            // keeps the limit at whole days: 2099-12-31 at 23:59 passes, 2100-01-01 fails.
            dDataEmissao = this.dtpDataCheque.Value;
            if (dDataEmissao.Date > new DateTime(2099, 12, 31))
            {
                Telerik.WinControls.RadMessageBox.Show("A data de emissão informada é inválida.", "Atenção", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                this.dtpDataCheque.Focus();
                return false;
            }
            if (this.txtContaBancaria.Text.Trim() == string.Empty)
            {
                Telerik.WinControls.RadMessageBox.Show("Informe o código da conta bancária.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                this.txtContaBancaria.Focus();
                return false;
            }
            if (this.txtNumeroCheque.Text.Trim() == string.Empty)
            {
                Telerik.WinControls.RadMessageBox.Show("Informe o número do cheque.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                this.txtNumeroCheque.Focus();
                return false;
            }
            if (this.chkImprimirVerso.Checked == true)
            {
                if (txtImpressora.Text == Impressoras.MATRICIAL.ToString())
                {
                    // For the matrix printer it is enough that one of the first two lines has
                    // text.
                    if (txtVerso1.Text.Trim() == string.Empty && txtVerso2.Text.Trim() == string.Empty)
                    {
                        Telerik.WinControls.RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                        txtVerso1.Focus();
                        return false;
                    }
                }
            }
            if (this.chkImprimirVerso.Checked == true)
            {
                if (this.txtImpressora.Text != Impressoras.MATRICIAL.ToString())
                {
                    // For any other printer one non-blank line out of eight is enough.
                    if (txtVerso1.Text.Trim() == string.Empty && txtVerso2.Text.Trim() == string.Empty && txtVerso3.Text.Trim() == string.Empty
                    && txtVerso4.Text.Trim() == string.Empty && txtVerso5.Text.Trim() == string.Empty && txtVerso6.Text.Trim() == string.Empty
                    && txtVerso7.Text.Trim() == string.Empty && txtVerso8.Text.Trim() == string.Empty)
                    {
                        Telerik.WinControls.RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                        txtVerso1.Focus();
                        return false;
                    }
                }
            }

            // The Cheque object is created here, before the model check, and btnLancamentos_Click
            // reuses it once validation succeeds.
            this.oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            //Verificação do banco
            if (Imp != null)
            {
                if (Imp.Nome == GoCheque.Impressoras.LASER ||
                    Imp.Nome == GoCheque.Impressoras.CONTINUO)
                {
                    // Continuous form is detected from the label LeConfig built, which carries the
                    // CONTINUO name and may include the form suffix.
                    Boolean Formulario_Continuo = txtImpressora.Text.Trim().Contains(GoCheque.Impressoras.CONTINUO.ToString());
                    if (this.oChq.VerificaModeloCheque(Convert.ToInt32(this.txtContaBancaria.Text), Formulario_Continuo, (int)SyraNor.TipoModulo.Pagar_Imoveis) == false)
                    {
                        Telerik.WinControls.RadMessageBox.Show("Não foi encontrado modelo de cheque para o banco no tipo de impressora selecionada.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                        return false;
                    }
                }
            }

            return true;
        }  

        /// <summary>
        /// The button is disabled for the whole run and turned back on in finally, including when
        /// validation fails and the method returns early.
        /// </summary>
        private void btnLancamentos_Click(object sender, EventArgs e)
        {
            this.btnLancamentos.Enabled = false;
            System.Data.DataTable dtCheque = null;
            try
            {

                if (Validacao() == false)
                    return;

                if (this.oChq == null)
                {
                    this.oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                }

                // The converted account and cheque number are the same values Validacao checked as
                // non-blank. The returned table holds the rows the print form works on.
                dtCheque = this.oChq.IniciaImpressaoChequeAvulso(dtpDataCheque.Value, Convert.ToInt32(txtContaBancaria.Text), txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));

                // A null or empty table opens no print form and shows no message.
                if (dtCheque != null)
                {
                    if (dtCheque.Rows.Count > 0)
                    {
                        frmImpressao = new frmImpressaoChequeAvulsoImv();
                        // The print form gets the same Config array reference and the flags from
                        // LeConfig, so it works in the same mode as this form.
                        frmImpressao.Config = this.Config;
                        frmImpressao._dtCheque = dtCheque;

                        frmImpressao._ContaBancaria = Convert.ToInt32(txtContaBancaria.Text);
                        frmImpressao._DataEmissao = dtpDataCheque.Value.Date;
                        frmImpressao._NumeroCheque = Convert.ToInt32(txtNumeroCheque.Text);
                        frmImpressao._Serie = txtSerie.Text;
                        frmImpressao._ImprimirVerso = chkImprimirVerso.Checked;
                        frmImpressao._CruzarCheque = chkCruzar.Checked;
                        // The verso lines are trimmed here but their Enabled state is not checked,
                        // so text in disabled boxes is passed as well.
                        frmImpressao._Verso1 = txtVerso1.Text.Trim();
                        frmImpressao._Verso2 = txtVerso2.Text.Trim();
                        frmImpressao._Verso3 = txtVerso3.Text.Trim();
                        frmImpressao._Verso4 = txtVerso4.Text.Trim();
                        frmImpressao._Verso5 = txtVerso5.Text.Trim();
                        frmImpressao._Verso6 = txtVerso6.Text.Trim();
                        frmImpressao._Verso7 = txtVerso7.Text.Trim();
                        frmImpressao._Verso8 = txtVerso8.Text.Trim();
                        frmImpressao.SemImpressaoCheque = this._SemImpressaoCheque;
                        frmImpressao._FormularioContinuo = this._FormularioContinuo;

                        frmImpressao.ShowDialog();
                    }
                }

            }
            catch (Exception Ex)
            {
                // The message is passed through SyraNor.Utility.Erro before display, unlike the
                // other handlers, which show Ex.Message as it is.
                Telerik.WinControls.RadMessageBox.Show(SyraNor.Utility.Erro(Ex.Message), "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                this.btnLancamentos.Enabled = true;
            }
        }
    }
}

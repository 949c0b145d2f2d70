/*
 * Lets the user set up and print a single cheque. The constructor prepares an authenticated client
 * for the `wsTalsaRia` web service. Load sets the date and fetches the saved back-of-cheque lines,
 * and every activation re-reads the printer configuration into `Config`, `Imp` and the two mode
 * flags. `ConfiguraImpressoras` then enables or disables the back-text and crossing options from
 * those flags and the printer display text. The lookup buttons fill the account and cheque-number
 * boxes. `btnLancamentos_Click` runs `Validacao`, asks `SyraNor.Cheque` for the cheque rows and
 * hands all form state to `frmImpressaoChequeAvulso`.
 */
using System;
using System.Linq;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Localization;
using System.Windows.Forms;
using GoCheque;
using SyraNor;
using System.Resources;

namespace TalsaRia.Condominio.Pagar.Pagamentos
{
    public partial class frmEmissaoChequeAvulso : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Raw printer configuration from `Config.LeConfig_Impressora`, kept so it can be passed
        /// unchanged to the print form. Its length selects the mode in `LeConfig`.
        /// </summary>
        private string[] Config;
        /// <summary>
        /// Lookup dialogs are kept in fields. The account and cheque lookups are created once and
        /// reused, so their `pCodigo_Retorno` values outlive a single click.
        /// </summary>
        private TalsaRia.Condominio.Global.frmLConfigurarImpressora oConfigurarImpressora;
        private TalsaRia.Global.frmLContasBancarias oContasBancarias;
        private TalsaRia.Condominio.Global.frmLCheques olkCheque;
        private SyraNor.Cheque oChq;
        private frmImpressaoChequeAvulso frmImpressao;
        /// <summary>
        /// True when the configuration has one entry: cheques are processed but not printed. It is
        /// forwarded to the print form together with `_FormularioContinuo`.
        /// </summary>
        private bool _SemImpressaoCheque;
        private bool _FormularioContinuo;
        /// <summary>
        /// Printer resolved from `Config[0]`; null when there is no configuration or it has one
        /// entry. `Validacao` skips the cheque-model check while this is null.
        /// </summary>
        private GoCheque.Impressora Imp;
        /// <summary>
        /// Web service client shared by `LeParametrosVerso` and `btnGravaVerso_Click`; it is fully
        /// set up in the constructor before any event can use it.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        #region Contrutor

        public frmEmissaoChequeAvulso()
        {
            InitializeComponent();
            // Every call to the web service carries this authentication header. The password and
            // control value go through `CryptorEngine.Encrypt` before they are assigned.
            SyraNor.wsTalsaRia.AutenticaWs autenticaWs = new SyraNor.wsTalsaRia.AutenticaWs();
            autenticaWs.Usuario = SyraNor.Parametros.Usuario;
            autenticaWs.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            autenticaWs.Controle = new CryptorEngine().Encrypt("CONTROLE_PLACEHOLDER", true);
            autenticaWs.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The URL is plain string concatenation, so `Path_AdministracaoWeb` must already end
            // with a path separator.
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = autenticaWs;
        }

        #endregion

        #region Eventos

        private void frmEmissaoChequeAvulso_Load(object sender, EventArgs e)
        {
            // The date is set before the saved back text is requested. `LeParametrosVerso` picks
            // its parameter list from `txtImpressora`, which is filled by `LeConfig`.
            Carrega_Tela_Inicial();
            LeParametrosVerso();
        }

        private void frmEmissaoChequeAvulso_Activated(object sender, EventArgs e)
        {
            // This runs on every activation, not only the first. Printer changes made elsewhere
            // while the form is open therefore show up when the user comes back to it.
            LeConfig();
            ConfiguraImpressoras();
        }

        /// <summary>
        /// Maps the configuration array to a printer mode. If the array is null or empty, the flags
        /// and `txtImpressora` keep their previous values and `Imp` stays null. One entry means no
        /// printing. Two entries mean a printer with a continuous-form flag in `[1]`. Three or more
        /// entries mean a printer whose port is read from `[6]` when present.
        /// </summary>
        private void LeConfig()
        {
            // This local variable has the same name as the field, so the field is reached through
            // `this.Config`.
            Config Config = new Config();
            this.Config = Config.LeConfig_Impressora();
            Imp = null;
            string Porta = string.Empty;
            if (!(this.Config == null))
            {
                // The early return leaves `Imp` null but does not touch `_SemImpressaoCheque`, so
                // a mode from an earlier read stays in effect.
                if (this.Config.Length == 0) return;
                if (this.Config.Length == 1)
                {
                    _SemImpressaoCheque = true;
                    _FormularioContinuo = false;
                    txtImpressora.Text = "Sem impressão do cheque (Somente processamento)";
                }
                else if (this.Config.Length == 2)
                {
                    // `Porta` is still empty in this branch, because two-entry configurations
                    // carry no port.
                    Imp = new ListaImpressora().GetImpressora(this.Config[0], Porta);
                    txtImpressora.Text = Imp.Display;
                    // Continuous form applies only when the display text equals the
                    // `BematechMP4200TH` name exactly and the second entry is "1". For example,
                    // `{"x","1"}` for that model appends " - Formulário Contínuo" to the label.
                    if (txtImpressora.Text == Impressoras.BematechMP4200TH.ToString() && this.Config[1] == "1")
                    {
                        txtImpressora.Text = txtImpressora.Text + " - Formulário Contínuo";
                        _FormularioContinuo = true;
                    }
                    else
                        _FormularioContinuo = false;
                    _SemImpressaoCheque = false;
                }
                else
                {
                    // The port is taken only when a seventh entry exists. With exactly three to
                    // six entries, `GetImpressora` gets an empty port.
                    if (this.Config.Length > 6)
                        Porta = this.Config[6];
                    Imp = new ListaImpressora().GetImpressora(this.Config[0], Porta);
                    txtImpressora.Text = Imp.Display;
                    _SemImpressaoCheque = false;
                    _FormularioContinuo = false;
                }
            }
            Config = null;
        }

        private void Carrega_Tela_Inicial()
        {
            dtpDataCheque.Value = DateTime.Now;
        }

        private void ConfiguraImpressoras()
        {
            // In processing-only mode, both checkboxes are unchecked as well as disabled. Because
            // of that, no back text or crossing flag can reach the print form.
            if (_SemImpressaoCheque)
            {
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

                // Crossing is offered for one printer model only. The comparison is an exact match
                // on the label, so a suffixed label such as the continuous-form one never matches.
                if (txtImpressora.Text == Impressoras.EpsonTMT20.ToString())
                    chkCruzar.Enabled = true;
                else
                    chkCruzar.Enabled = false;
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// The parameter names are sent as a quoted, comma-separated list: two names for the
        /// two-line printer model, eight names otherwise.
        /// </summary>
        private void LeParametrosVerso()
        {
            string Parametros = string.Empty;
            if (txtImpressora.Text == Impressoras.EpsonTMT20.ToString())
            {
                Parametros = "'VERSOCHEQUE1','VERSOCHEQUE2'";
            }
            else
            {
                Parametros = "'VERSOCHEQUE1','VERSOCHEQUE2','VERSOCHEQUE3','VERSOCHEQUE4','VERSOCHEQUE5','VERSOCHEQUE6','VERSOCHEQUE7','VERSOCHEQUE8'";
            }
            try
            {
                // The reply is a flat array of name/value pairs. For example,
                // `{"VERSOCHEQUE2","Pague-se"}` gives i=0, matches the second name and puts
                // "Pague-se" into `txtVerso2`. Names not in the list are skipped, and a box whose
                // name is missing keeps its text.
                object[] Lista = oComplementos.ListaParametrosValor(0, Parametros, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                if (Lista != null && Lista.Length > 0)
                {
                    // The step of 2 assumes the array length is even. Any exception while reading,
                    // including an index past the end, is shown as an error message and leaves the
                    // boxes as far as they were filled.
                    for (int i = 0; i < Lista.Length; i = i + 2)
                    {
                        if (Lista[i].ToString() == "VERSOCHEQUE1")
                        {
                            txtVerso1.Text = Lista[i + 1].ToString();
                            continue;
                        }
                        if (Lista[i].ToString() == "VERSOCHEQUE2")
                        {
                            txtVerso2.Text = Lista[i + 1].ToString();
                            continue;
                        }
                        if (Lista[i].ToString() == "VERSOCHEQUE3")
                        {
                            txtVerso3.Text = Lista[i + 1].ToString();
                            continue;
                        }
                        if (Lista[i].ToString() == "VERSOCHEQUE4")
                        {
                            txtVerso4.Text = Lista[i + 1].ToString();
                            continue;
                        }
                        if (Lista[i].ToString() == "VERSOCHEQUE5")
                        {
                            txtVerso5.Text = Lista[i + 1].ToString();
                            continue;
                        }
                        if (Lista[i].ToString() == "VERSOCHEQUE6")
                        {
                            txtVerso6.Text = Lista[i + 1].ToString();
                            continue;
                        }
                        if (Lista[i].ToString() == "VERSOCHEQUE7")
                        {
                            txtVerso7.Text = Lista[i + 1].ToString();
                            continue;
                        }
                        if (Lista[i].ToString() == "VERSOCHEQUE8")
                        {
                            txtVerso8.Text = Lista[i + 1].ToString();
                            continue;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
        #endregion

        #region Controles

        private void chkImprimirVerso_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (chkImprimirVerso.Checked)
            {
                if (txtImpressora.Text.Contains(Impressoras.EpsonTMT20.ToString()))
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
            // A repaint is forced so the enabled state of all boxes changes on screen at once.
            this.Refresh();
        }

        private void btnConfigurar_Click(object sender, EventArgs e)
        {
            try
            {
                // A new configuration dialog is created on every click, unlike the cached lookups
                // below.
                oConfigurarImpressora = new Global.frmLConfigurarImpressora();
                oConfigurarImpressora.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // This is in `finally`, so the configuration is re-read and the controls reset
                // even if the dialog threw.
                LeConfig();
                ConfiguraImpressoras();
            }
        }

        private void btnGravaVerso_Click(object sender, EventArgs e)
        {
            try
            {
                // All eight lines are written with action "U", whatever their enabled state, so
                // hidden lines are saved too. The calls are separate, so a failure part way
                // through leaves the earlier lines already saved.
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE1", txtVerso1.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE2", txtVerso2.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE3", txtVerso3.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE4", txtVerso4.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE5", txtVerso5.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE6", txtVerso6.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE7", txtVerso7.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE8", txtVerso8.Text, null, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        private void lkContraContaBancaria_Click(object sender, EventArgs e)
        {
            try
            {
                if (oContasBancarias == null)
                {
                    // The value 85 is passed here as it is to every other service and lookup call
                    // in this form.
                    oContasBancarias = new TalsaRia.Global.frmLContasBancarias(85);
                }
                oContasBancarias.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // A return code of 0 means nothing was picked, so the account box is left
                // unchanged. Because the dialog is reused, a code from an earlier pick is applied
                // again if the user closes without choosing.
                if (oContasBancarias.pCodigo_Retorno != 0)
                {
                    txtContaBancaria.Text = oContasBancarias.pCodigo_Retorno.ToString();
                }
            }
        }

        private void lkCheque_Click(object sender, EventArgs e)
        {
            try
            {
                // The cheque lookup needs an account. The early return still runs `finally`, which
                // can re-apply a cheque picked earlier.
                if (txtContaBancaria.Text.Trim() == string.Empty) return;
                if (olkCheque == null)
                {
                    olkCheque = new TalsaRia.Condominio.Global.frmLCheques(85);
                }
                // The lookup is pointed at the current account before every showing, because the
                // same dialog instance is reused across accounts.
                olkCheque.Seta_Conta_Bancaria(Convert.ToInt32(txtContaBancaria.Text));
                olkCheque.ShowDialog();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (olkCheque != null)
                {
                    if (!(olkCheque.pCodigo_Retorno == 0))
                    {
                        // Number and series are copied together so they always come from the same
                        // pick.
                        txtNumeroCheque.Text = olkCheque.pCodigo_Retorno.ToString();
                        txtSerie.Text = olkCheque.pSerie_Retorno;
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure; each failing check moves
        /// focus to the control it names. A past date does not fail by itself: it only asks the
        /// user to confirm.
        /// </summary>
        private bool Validacao()
        {
            if (txtImpressora.Text.Trim() == string.Empty)
            {
                RadMessageBox.Show("Nenhuma impressora de cheque foi selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                return false;
            }

            DateTime x = dtpDataCheque.Value;
            x = x.Date;
            // Only the dates are compared, so any time today counts as current and does not
            // trigger the question.
            if (DateTime.Compare(x, DateTime.Now.Date) == -1)
            {
                if (RadMessageBox.Show("A data de emissão informada é anterior a data atual do sistema.\nDeseja mesmo assim continuar ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.No)
                {
                    dtpDataCheque.Focus();
                    return false;
                }
            }
            x = dtpDataCheque.Value;
            // Dates after 31 December 2099 are rejected.
            if (x.Date > new DateTime(2099, 12, 31))
            {
                RadMessageBox.Show("A data de emissão informada é inválida.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Info);
                dtpDataCheque.Focus();
                return false;
            }
            if (txtContaBancaria.Text.Trim() == string.Empty)
            {
                RadMessageBox.Show("Informe o código da conta bancária.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                txtContaBancaria.Focus();
                return false;
            }
            if (txtNumeroCheque.Text.Trim() == string.Empty)
            {
                RadMessageBox.Show("Informe o número do cheque.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                txtNumeroCheque.Focus();
                return false;
            }
            if (chkImprimirVerso.Checked)
            {
                if (txtImpressora.Text == Impressoras.EpsonTMT20.ToString() && txtVerso1.Text.Trim() == string.Empty && txtVerso2.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    txtVerso1.Focus();
                    return false;
                }
            }
            if (chkImprimirVerso.Checked)
            {
                if (txtImpressora.Text != Impressoras.EpsonTMT20.ToString() && txtVerso1.Text.Trim() == string.Empty && txtVerso2.Text.Trim() == string.Empty && txtVerso3.Text.Trim() == string.Empty && txtVerso4.Text.Trim() == string.Empty && txtVerso5.Text.Trim() == string.Empty && txtVerso6.Text.Trim() == string.Empty && txtVerso7.Text.Trim() == string.Empty && txtVerso8.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    txtVerso1.Focus();
                    return false;
                }
            }

            // `oChq` is created here, before the model check, so once validation passes
            // `btnLancamentos_Click` already has an instance.
            oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            if (Imp != null)
            {
                if (Imp.Nome == Impressoras.EpsonTMT88 || Imp.Nome == Impressoras.BematechMP4200TH)
                {
                    // The flag uses `Contains`, so it stays true even when the label carries the
                    // continuous-form suffix.
                    bool SomenteMP4200TH = txtImpressora.Text.Trim().Contains(Impressoras.BematechMP4200TH.ToString());
                    if (!oChq.VerificaModeloCheque(Convert.ToInt32(txtContaBancaria.Text), SomenteMP4200TH, 85))
                    {
                        RadMessageBox.Show("Não foi encontrado modelo de cheque para o banco no tipo de impressora selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                        return false;
                    }
                }
            }
            return true;
        }

        private void btnLancamentos_Click(object sender, EventArgs e)
        {
            // The button stays disabled while validation, the service call and the modal print
            // form run. This blocks a second click from starting another run, and `finally` turns
            // it back on on every path, early return included.
            btnLancamentos.Enabled = false;
            System.Data.DataTable dtCheques = null;
            try
            {
                if (Validacao() == false) return;
                if (oChq == null)
                {
                    oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                }

                // Account and cheque number are converted with `Convert.ToInt32`. `Validacao` only
                // checked that they are not blank, so bad input surfaces as an exception in the
                // catch below.
                dtCheques = oChq.IniciaImpressaoChequeAvulso(dtpDataCheque.Value, Convert.ToInt32(txtContaBancaria.Text), txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));
                if (dtCheques != null)
                {
                    // A null or empty table ends quietly, without a message and without opening
                    // the print form.
                    if (dtCheques.Rows.Count > 0)
                    {
                        // Every value the print form needs is copied in before `ShowDialog`,
                        // including the raw `Config` array and both mode flags. The date is passed
                        // with its time removed, and the back lines are passed trimmed.
                        frmImpressao = new frmImpressaoChequeAvulso();
                        frmImpressao.Config = this.Config;
                        frmImpressao._dtCheque = dtCheques;
                        frmImpressao._ContaBancaria = Convert.ToInt32(txtContaBancaria.Text);
                        frmImpressao._DataEmissao = dtpDataCheque.Value.Date;
                        frmImpressao._NumeroCheque = Convert.ToInt32(txtNumeroCheque.Text);
                        frmImpressao._Serie = txtSerie.Text;
                        frmImpressao._ImprimirVerso = chkImprimirVerso.Checked;
                        frmImpressao._CruzarCheque = chkCruzar.Checked;
                        frmImpressao._Verso1 = txtVerso1.Text.Trim();
                        frmImpressao._Verso2 = txtVerso2.Text.Trim();
                        frmImpressao._Verso3 = txtVerso3.Text.Trim();
                        frmImpressao._Verso4 = txtVerso4.Text.Trim();
                        frmImpressao._Verso5 = txtVerso5.Text.Trim();
                        frmImpressao._Verso6 = txtVerso6.Text.Trim();
                        frmImpressao._Verso7 = txtVerso7.Text.Trim();
                        frmImpressao._Verso8 = txtVerso8.Text.Trim();
                        frmImpressao.SemImpressaoCheque = _SemImpressaoCheque;
                        frmImpressao._FormularioContinuo = _FormularioContinuo;
                        frmImpressao.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exception text goes through `SyraNor.Utility.Erro` before it is shown, unlike
                // the other handlers in this form, which show `Message` directly.
                RadMessageBox.Show(SyraNor.Utility.Erro(ex.Message), "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                btnLancamentos.Enabled = true;
            }
        }

        #endregion
    }
}

/*
 * Collects the data for a single cheque (date, bank account, series and number, plus up to eight
 * lines of text for the back) and passes it to a print form. On load the form sets today's date
 * and reads the saved back-text lines from a web service. On every activation it re-reads the
 * printer configuration, which fills txtImpressora, Imp and the two mode flags;
 * ConfiguraImpressoras then uses these to enable or disable the back-text and crossing options.
 * btnLancamentos_Click runs Validacao and asks SyraNor.Cheque for a DataTable. If the table has
 * rows, it copies the fields and flags into frmImpressaoChequeAvulsoGER and shows that form
 * modally.
 */
using System;
using Telerik.WinControls;
using GoClass;
using Telerik.WinControls.UI;
using Telerik.WinControls.Data;
using System.Data;
using System.Windows.Forms;
using SyraNor;
using GoCheque;
using TalsaRia.Condominio.Global;
using TalsaRia.Global;
using TalsaRia.Properties;

namespace TalsaRia.Gerencial.Pagar.Pagamentos
{
    public partial class frmEmissaoChequeAvulsoGER : RadForm
    {
        /// <summary>
        /// Printer configuration array read by LeConfig; its length selects the mode. One entry
        /// means processing only, two means a printer plus a continuous-form flag in index 1, and
        /// more means a printer whose logo path sits in index 6 when present. The array is handed
        /// unchanged to the print form.
        /// </summary>
        private string[] Config;
        private frmLConfigurarImpressora oConfigurarImpressora;
        private frmLContasBancarias oContasBancarias;
        private frmLCheques olkCheque;
        private SyraNor.Cheque oChq;
        private frmImpressaoChequeAvulsoGER frmImpressao;
        /// <summary>
        /// True when the configuration has exactly one entry; the form then disables all printing
        /// options and tells the print form to skip printing.
        /// </summary>
        private bool _SemImpressaoCheque;
        /// <summary>
        /// True only when the two-entry configuration names the generic text printer and its second
        /// entry is "1"; every other path resets it to false.
        /// </summary>
        private bool _FormularioContinuo;
        /// <summary>
        /// Printer chosen from Config[0]. LeConfig resets it to null on every call, so it stays
        /// null when the configuration is missing, empty or single-entry, and Validacao then skips
        /// the cheque-model check.
        /// </summary>
        private Impressora Imp;

        /// <summary>
        /// Web service client used both to read the back-text parameters at load and to save them
        /// from btnGravaVerso_Click.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        public frmEmissaoChequeAvulsoGER()
        {
            InitializeComponent();
            // Builds the authentication header sent with every service call: the user name, the
            // password and a control value (both encrypted with CryptorEngine), and the
            // application name. The service URL is the configured base path with the asmx file
            // name appended.
            SyraNor.wsTalsaRia.AutenticaWs _Autentica = new SyraNor.wsTalsaRia.AutenticaWs();
            _Autentica.Usuario = SyraNor.Parametros.Usuario;
            _Autentica.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            _Autentica.Controle = new CryptorEngine().Encrypt("CONTROL_KEY_PLACEHOLDER", true);
            _Autentica.ApplicationName = SyraNor.Parametros.ApplicationName;
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = _Autentica;
        }

        private void frmEmissaoChequeAvulsoGER_Load(object sender, EventArgs e)
        {
            // WinForms raises Load before the first Activated. When LeParametrosVerso runs here
            // for the first time, LeConfig has not yet filled txtImpressora, so the label is empty
            // and all eight parameter names are requested.
            Carrega_Tela_Inicial();
            LeParametrosVerso();
        }

        private void frmEmissaoChequeAvulsoGER_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, so a configuration changed elsewhere is picked up when the
            // user returns to this form. LeConfig must run first because ConfiguraImpressoras
            // reads the label and flags it sets.
            LeConfig();
            ConfiguraImpressoras();
        }

        private void LeConfig()
        {
            Config M_Config = new Config();
            Config = M_Config.LeConfig_Impressora();
            Imp = null;
            string CaminhoLogo = string.Empty;
            // If the configuration is null or empty, only Imp is reset. The label and both flags
            // keep their previous values.
            if ((Config != null) && (Config.Length != 0))
            {
                if (Config.Length == 1)
                {
                    _SemImpressaoCheque = true;
                    _FormularioContinuo = false;
                    txtImpressora.Text = "Sem impressão do cheque (Somente processamento)";
                    return;
                }
                if (Config.Length == 2)
                {
                    // In the two-entry case the logo path passed is still the empty string set
                    // above.
                    Imp = new ListaImpressora().GetImpressora(Config[0], CaminhoLogo);
                    txtImpressora.Text = Imp.Display;
                    // Example: for Config {"x","1"}, whose printer displays as the generic text
                    // type, the label gets the continuous-form suffix and the flag becomes true. A
                    // second entry of "0" leaves the plain label and sets the flag to false.
                    if ((txtImpressora.Text == Impressoras.GenericoTXT.ToString()) && (Config[1] == "1"))
                    {
                        txtImpressora.Text = txtImpressora.Text + " - Formulário Contínuo";
                        _FormularioContinuo = true;
                    }
                    else
                    {
                        _FormularioContinuo = false;
                    }
                    _SemImpressaoCheque = false;
                    return;
                }
                // Index 6 is read only when the array has at least seven entries; otherwise the
                // logo path stays empty.
                if (Config.Length > 6)
                {
                    CaminhoLogo = Config[6];
                }
                Imp = new ListaImpressora().GetImpressora(Config[0], CaminhoLogo);
                txtImpressora.Text = Imp.Display;
                _SemImpressaoCheque = false;
                _FormularioContinuo = false;
            }
            M_Config = null;
        }

        private void Carrega_Tela_Inicial()
        {
            dtpDataCheque.Value = System.DateTime.Now;
        }

        private void ConfiguraImpressoras()
        {
            // With no printing, both check boxes are unchecked as well as disabled, so the print
            // form always receives false for back text and crossing.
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

                // This is an exact match on the label, so crossing can be enabled only for that
                // one printer type; every other printer leaves the box disabled.
                if (txtImpressora.Text == Impressoras.FX810.ToString())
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
            string Parametros = string.Empty;
            // That printer type requests only two back-text lines; any other label, including the
            // empty one at first load, requests all eight names.
            if (txtImpressora.Text == Impressoras.FX810.ToString())
            {
                Parametros = "'VERSOCHEQUE1','VERSOCHEQUE2'";
            }
            else
            {
                Parametros = "'VERSOCHEQUE1','VERSOCHEQUE2','VERSOCHEQUE3','VERSOCHEQUE4','VERSOCHEQUE5','VERSOCHEQUE6','VERSOCHEQUE7','VERSOCHEQUE8'";
            }
            try
            {
                object[] _Parametros = oComplementos.ListaParametrosValor(0, Parametros, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);

                if ((_Parametros != null) && (_Parametros.Length > 0))
                {
                    for (int i = 0; i < _Parametros.Length; i = i + 2)
                    {
                        if (_Parametros[i].ToString() == "VERSOCHEQUE1")
                        {
                            txtVerso1.Text = _Parametros[i + 1].ToString();
                        }
                        else if (_Parametros[i].ToString() == "VERSOCHEQUE2")
                        {
                            txtVerso2.Text = _Parametros[i + 1].ToString();
                        }
                        else if (_Parametros[i].ToString() == "VERSOCHEQUE3")
                        {
                            txtVerso3.Text = _Parametros[i + 1].ToString();
                        }
                        else if (_Parametros[i].ToString() == "VERSOCHEQUE4")
                        {
                            txtVerso4.Text = _Parametros[i + 1].ToString();
                        }
                        else if (_Parametros[i].ToString() == "VERSOCHEQUE5")
                        {
                            txtVerso5.Text = _Parametros[i + 1].ToString();
                        }
                        else if (_Parametros[i].ToString() == "VERSOCHEQUE6")
                        {
                            txtVerso6.Text = _Parametros[i + 1].ToString();
                        }
                        else if (_Parametros[i].ToString() == "VERSOCHEQUE7")
                        {
                            txtVerso7.Text = _Parametros[i + 1].ToString();
                        }
                        else if (_Parametros[i].ToString() == "VERSOCHEQUE8")
                        {
                            txtVerso8.Text = _Parametros[i + 1].ToString();
                        }
                    }
                }
            }
            catch (Exception _Erro)
            {
                // On any service or parsing error the message is shown and the boxes keep whatever
                // text they already had.
                RadMessageBox.Show(_Erro.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
        }

        private void chkImprimirVerso_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (chkImprimirVerso.Checked)
            {
                // This test uses Contains, while the other printer-type checks compare the whole
                // label.
                if (txtImpressora.Text.Contains(Impressoras.FX810.ToString()))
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
            // Repaints the form at once so the enabled state of the eight boxes shows immediately.
            this.Refresh();
        }

        private void btnConfigurar_Click(object sender, EventArgs e)
        {
            try
            {
                oConfigurarImpressora = new frmLConfigurarImpressora();
                oConfigurarImpressora.ShowDialog();
            }
            catch (Exception _Erro)
            {
                RadMessageBox.Show(_Erro.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            finally
            {
                // Runs in finally, so the configuration is re-read even when the dialog throws.
                // The label and flags then match whatever the dialog saved.
                LeConfig();
                ConfiguraImpressoras();
            }
        }

        private void btnGravaVerso_Click(object sender, EventArgs e)
        {
            try
            {
                // All eight lines are saved whatever the printer type or enabled state. Each call
                // is separate, so if one throws, the lines before it stay saved and the rest are
                // skipped.
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE1", txtVerso1.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE2", txtVerso2.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE3", txtVerso3.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE4", txtVerso4.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE5", txtVerso5.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE6", txtVerso6.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE7", txtVerso7.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE8", txtVerso8.Text, null, (int)ModuloSistema.Gerencial, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
            }
            catch (Exception _Erro)
            {
                RadMessageBox.Show(_Erro.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
        }

        private void lkContraContaBancaria_Click(object sender, EventArgs e)
        {
            try
            {
                // The lookup form is created once and reused, so it keeps its state between
                // openings.
                if (oContasBancarias == null)
                {
                    oContasBancarias = new frmLContasBancarias((int)ModuloSistema.Gerencial);
                }
                oContasBancarias.ShowDialog();
            }
            catch (Exception _Erro)
            {
                RadMessageBox.Show(_Erro.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            finally
            {
                // finally also runs after the catch returns. Only a non-zero returned code is
                // copied, so closing the lookup without a choice leaves the field unchanged.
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
                // The "0000" mask uses a space prompt, so an untouched field trims to empty. The
                // method then returns before the lookup opens, but finally still runs.
                if (txtContaBancaria.Text.Trim() == string.Empty)
                {
                    return;
                }
                if (olkCheque == null)
                {
                    olkCheque = new frmLCheques((int)ModuloSistema.Gerencial);
                }
                // Tells the lookup which account's cheques to list; the masked text is converted
                // to an integer first.
                olkCheque.Seta_Conta_Bancaria(Convert.ToInt32(txtContaBancaria.Text));
                olkCheque.ShowDialog();
            }
            catch (Exception _Erro)
            {
                RadMessageBox.Show(_Erro.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            finally
            {
                // Copies both the cheque number and its series from the lookup when a non-zero
                // number was returned.
                if (olkCheque != null && olkCheque.pCodigo_Retorno != 0)
                {
                    txtNumeroCheque.Text = olkCheque.pCodigo_Retorno.ToString();
                    txtSerie.Text = olkCheque.pSerie_Retorno;
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order. The first one that fails shows a message, usually moves
        /// focus to the offending field, and returns false. Once the field checks pass, oChq is
        /// replaced with a new instance as a side effect.
        /// </summary>
        private bool Validacao()
        {
            if (txtImpressora.Text.Trim() == string.Empty)
            {
                RadMessageBox.Show("Nenhuma impressora de cheque foi selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                return false;
            }

            // CompareTo returns -1 for an earlier date, and because of && the question is asked
            // only in that case. Answering Yes lets the checks continue with the past date.
            if ((dtpDataCheque.Value.Date.CompareTo(System.DateTime.Now.Date) == -1) && RadMessageBox.Show("A data de emissão informada é anterior a data atual do sistema.\nDeseja mesmo assim continuar ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.No)
            {
                dtpDataCheque.Focus();
                return false;
            }

            // The upper limit is 31 December 2099, whatever the current culture.
            if (dtpDataCheque.Value.Date > new DateTime(2099, 12, 31))
            {
                RadMessageBox.Show("A data de emissão informada é inválida.", "Atenção", MessageBoxButtons.OK, RadMessageIcon.Info);
                dtpDataCheque.Focus();
                return false;
            }

            // Trim turns the all-space masked text into empty, so a blank account or cheque number
            // is caught here before any Convert.ToInt32 call.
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

            if (chkImprimirVerso.Checked == true)
            {
                if (txtImpressora.Text == Impressoras.FX810.ToString())
                {
                    if ((txtVerso1.Text.Trim() == string.Empty) && (txtVerso2.Text.Trim() == string.Empty))
                    {
                        RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                        txtVerso1.Focus();
                        return false;
                    }
                }
            }

            if (chkImprimirVerso.Checked == true)
            {
                if (txtImpressora.Text != Impressoras.FX810.ToString())
                {
                    // For other printers, validation fails only when all eight lines are blank.
                    if ((txtVerso1.Text.Trim() == string.Empty) && (txtVerso2.Text.Trim() == string.Empty)
                        && (txtVerso3.Text.Trim() == string.Empty) && (txtVerso4.Text.Trim() == string.Empty)
                        && (txtVerso5.Text.Trim() == string.Empty) && (txtVerso6.Text.Trim() == string.Empty)
                        && (txtVerso7.Text.Trim() == string.Empty) && (txtVerso8.Text.Trim() == string.Empty))
                    {
                        RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                        txtVerso1.Focus();
                        return false;
                    }
                }
            }

            oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            if (Imp != null)
            {
                // Only the generic PDF and text printers need a cheque model for the account's
                // bank. _ImpCheque is true when the label contains the generic text name and false
                // for PDF.
                if ((Imp.Nome == Impressoras.GenericoPDF) || (Imp.Nome == Impressoras.GenericoTXT))
                {
                    bool _ImpCheque = txtImpressora.Text.Trim().Contains(Impressoras.GenericoTXT.ToString());
                    if (oChq.VerificaModeloCheque(Convert.ToInt32(txtContaBancaria.Text), _ImpCheque, (int)ModuloSistema.Gerencial) == false)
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
            // The button is disabled to block repeat clicks while processing. finally re-enables
            // it on every path, including a failed validation.
            btnLancamentos.Enabled = false;
            DataTable dtCheque = null;

            try
            {
                if (Validacao() == false)
                {
                    return;
                }

                if (oChq == null)
                {
                    oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                }

                // The account and cheque number are converted again from the masked text.
                // Validacao has already ruled out blank values.
                dtCheque = oChq.IniciaImpressaoChequeAvulso_GER(dtpDataCheque.Value, Convert.ToInt32(txtContaBancaria.Text), txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));

                // A null or empty table ends the click silently: no print form opens and no
                // message is shown.
                if ((dtCheque != null) && (dtCheque.Rows.Count > 0))
                {
                    // A new print form is built on each click and receives copies of the current
                    // field values, trimmed back-text lines, the configuration array and both mode
                    // flags.
                    frmImpressao = new frmImpressaoChequeAvulsoGER();
                    frmImpressao.Config = this.Config;
                    frmImpressao._dtCheque = dtCheque;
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
            catch (Exception _Erro)
            {
                // The exception message is passed through SyraNor.Utility.Erro before it is shown.
                RadMessageBox.Show(SyraNor.Utility.Erro(_Erro.Message), "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            finally
            {
                btnLancamentos.Enabled = true;
            }
        }
    }
}

/*
 * Manages cheque print templates kept per bank and per bank account, each in a laser/inkjet and a
 * matricial variant. The bank grid drives the account grid: a new bank selection reloads that
 * bank's accounts, and every action reads the current rows through the Get helpers. Export and
 * import share one window. A Preparar method swaps the bank panel for the export or import panel,
 * disables the buttons, presets the variant radio buttons and sets _ExportarConta or
 * _ImportarConta, which the Ok handlers read later to choose between bank and account. Templates
 * move as byte arrays through SyraNor.Cheque and are read and written as .mrt files with
 * StiReport; imports and deletions are logged, and imports then open the external editor.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Stimulsoft.Report;
using TalsaRia;
using SyraNor;

namespace TalsaRia.Global
{
    public partial class frmModelosCheque : RadForm
    {
        // Caminho do executável do editor de modelos.
        string PathVisualizador = string.Empty;
        // Informa se está exportando ou importando modelo de Banco / Conta
        private bool _ImportarConta;
        /// <summary>
        /// PrepararExportacao sets this to false for a bank export and true for an account export;
        /// btnOkExp_Click reads it to decide which template to fetch.
        /// </summary>
        private bool _ExportarConta;

        /// <summary>
        /// The order matters. InitializeComponent creates the grids, CarregarBancos binds the bank
        /// list, and only then are the accounts of the selected bank loaded.
        /// </summary>
        public frmModelosCheque()
        {
            InitializeComponent();

            // The editor is expected beside the running executable; AbreEditor checks that the
            // file exists before starting it.
            PathVisualizador = Application.StartupPath + "\\GoRelatorio.exe";

            CarregarBancos();

            // Reads the codBanco cell of the first selected bank row, so the bank grid needs a
            // current row as soon as its DataSource is bound.
            CarregarContas(Convert.ToInt32(rgBancos.SelectedRows[0].Cells["codBanco"].Value.ToString()));
        }

        /// <summary>
        /// Binds the bank list, passing 1 and 999 as given. If the call throws, the error is shown
        /// and the grid keeps its previous DataSource, so the form still opens.
        /// </summary>
        private void CarregarBancos()
        {
            SyraNor.Banco oBanco = null;
            try
            {
                oBanco = new SyraNor.Banco();
                this.rgBancos.DataSource = oBanco.BancosListaModeloCheque(1, 999);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                oBanco = null;
            }            
        }

        /// <summary>
        /// Every change of bank selection reloads the account grid, which keeps account actions
        /// tied to accounts of the bank shown.
        /// </summary>
        private void rgBancos_SelectionChanged(object sender, EventArgs e)
        {
            CarregarContas(Convert.ToInt32(rgBancos.SelectedRows[0].Cells["codBanco"].Value.ToString()));
        }

        /// <summary>
        /// Builds the account service from the session user, application and web service held by
        /// MDIPrincipal. On failure the message is shown and rgContas keeps its old list.
        /// </summary>
        private void CarregarContas(int codBanco)
        {
            SyraNor.ContasBancarias oContaBancaria = null;
            try
            {
                oContaBancaria = new SyraNor.ContasBancarias(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                this.rgContas.DataSource = oContaBancaria.ListarContasBancariasModeloCheque(codBanco);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                oContaBancaria = null;
            }
        }

        /// <summary>
        /// The early return sits inside try, so finally still runs and re-enables the buttons.
        /// Because the editor is a separate process, the buttons come back as soon as it has been
        /// launched.
        /// </summary>
        private void btnEditarBancoLaserJato_Click(object sender, EventArgs e)
        {
            try
            {
                if (rgBancos.SelectedRows.Count == 0)
                    return;

                HabilitarBotoes(false);
                EditarBanco(false);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                HabilitarBotoes(true);
            }
        }

        private void btnEditarBancoMatricial_Click(object sender, EventArgs e)
        {
            try
            {
                if (rgBancos.SelectedRows.Count == 0)
                    return;

                HabilitarBotoes(false);
                EditarBanco(true);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                HabilitarBotoes(true);
            }
        }

        /// <summary>
        /// Passing conta 0 to AbreEditor marks the bank's own template, and the title leaves out
        /// the account details. Only the exception message is passed up to the click handler.
        /// </summary>
        private void EditarBanco(bool matricial)
        {
            try
            {
                AbreEditor(MontaTituloEditor(matricial, false), GetCodigoBanco(), 0, matricial);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private void btnEditarContaLaserJato_Click(object sender, EventArgs e)
        {
            try
            {
                if (rgContas.SelectedRows.Count == 0)
                    return;

                HabilitarBotoes(false);
                EditarConta(false);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                HabilitarBotoes(true);
            }
        }

        private void btnEditarContaMatricial_Click(object sender, EventArgs e)
        {
            try
            {
                if (rgContas.SelectedRows.Count == 0)
                    return;

                HabilitarBotoes(false);
                EditarConta(true);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                HabilitarBotoes(true);
            }
        }

        /// <summary>
        /// Sends both the selected bank code and the selected account code, so a row must be
        /// selected in each grid.
        /// </summary>
        private void EditarConta(bool matricial)
        {
            try
            {
                AbreEditor(MontaTituloEditor(matricial, true), GetCodigoBanco(), GetCodigoConta(), matricial);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// A bank export leaves the variant open; the user picks laser or matricial on the export
        /// panel.
        /// </summary>
        private void btnExportarBanco_Click(object sender, EventArgs e)
        {
            if (rgBancos.SelectedRows.Count == 0)
                return;

            PrepararExportacao();
        }

        /// <summary>
        /// Here the button fixes the variant: false selects the laser/inkjet template.
        /// </summary>
        private void btnExportarContaLaserJato_Click(object sender, EventArgs e)
        {
            if (rgContas.SelectedRows.Count == 0)
                return;

            PrepararExportacao(false);
        }

        private void btnExportarContaMatricial_Click(object sender, EventArgs e)
        {
            if (rgContas.SelectedRows.Count == 0)
                return;

            PrepararExportacao(true);
        }

        /// <summary>
        /// Moves the export panel to (5, 8), the bank panel's spot. Its designer position at x 653
        /// lies past the 644-pixel client width. Both radio buttons are enabled with laser
        /// preselected, the text fields are cleared, and the target is marked as a bank.
        /// </summary>
        private void PrepararExportacao()
        {
            pnlBanco.Visible = false;
            pnlExportar.Visible = true;
            pnlExportar.Location = new Point(5, 8);
            HabilitarBotoes(false);
            rblLaserJatoExp.Checked = true;
            rblLaserJatoExp.Enabled = true;
            rblMatricialExp.Enabled = true;
            txtNomeArquivo.Text = "";
            txtPasta.Text = "";
            _ExportarConta = false;
        }

        /// <summary>
        /// The variant comes from the clicked button. Both radio buttons are then disabled, so
        /// btnOkExp_Click reads exactly that choice through rblMatricialExp.
        /// </summary>
        private void PrepararExportacao(bool matricial)
        {
            pnlBanco.Visible = false;
            pnlExportar.Visible = true;
            pnlExportar.Location = new Point(5, 8);
            HabilitarBotoes(false);
            rblLaserJatoExp.Checked = !matricial;
            rblMatricialExp.Checked = matricial;
            rblLaserJatoExp.Enabled = false;
            rblMatricialExp.Enabled = false;
            txtNomeArquivo.Text = "";
            txtPasta.Text = "";
            _ExportarConta = true;
        }

        /// <summary>
        /// Cancelling the folder dialog clears the path, and btnOkExp_Click then refuses to export.
        /// </summary>
        private void btnProcurarExp_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                txtPasta.Text = folderBrowserDialog1.SelectedPath;
            else
                txtPasta.Text = "";
        }

        /// <summary>
        /// Checks the folder and name, fetches the stored bytes for the account or bank chosen by
        /// _ExportarConta and the variant chosen by rblMatricialExp, then loads them into StiReport
        /// and saves them as .mrt. For example, folder C:\Modelos with name " banco1 " writes
        /// C:\Modelos\banco1.mrt; only the name is trimmed.
        /// </summary>
        private void btnOkExp_Click(object sender, EventArgs e)
        {
            SyraNor.Cheque oCheque = null;
            StiReport oRel = null;
            try
            {
                if (txtPasta.Text == "")
                {
                    RadMessageBox.Show("Pasta não selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    return;
                }

                if (txtNomeArquivo.Text == "")
                {
                    RadMessageBox.Show("O nome do arquivo não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    return;
                }

                oCheque = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

                byte[] oModelo = null;
                string sArquivo = txtPasta.Text + "\\" + txtNomeArquivo.Text.Trim() + ".mrt";
                
                if (_ExportarConta)
                    oModelo = oCheque.Modelo_Cheque_ContaBancaria(GetCodigoConta(), rblMatricialExp.Checked);
                else
                    oModelo = oCheque.Modelo_Cheque_Banco(GetCodigoBanco(), rblMatricialExp.Checked);

                // A null result means no template is stored for that target and variant; the
                // message names the bank or the account to match.
                if (oModelo == null)
                {
                    string sMensagem = "Não existe modelo cadastrado para " + (!_ExportarConta ? "o banco selecionado." : "a conta selecionada.");
                    RadMessageBox.Show(sMensagem, "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                    return;
                }

                oRel = new StiReport();
                oRel.Load(oModelo);
                oRel.Save(sArquivo);
                oRel.Dispose();
                oModelo = null;

                RadMessageBox.Show("Modelo exportado com sucesso.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                // The main view comes back only on success. After a warning or an error the export
                // panel stays open with the buttons disabled, so the user can correct the input or
                // cancel.
                HabilitarBotoes(true);
                VoltarTelaPrincipal();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                oCheque = null;
                if (oRel != null)
                    oRel.Dispose();
            }
        }

        private void btnCancelarExp_Click(object sender, EventArgs e)
        {
            VoltarTelaPrincipal();
            HabilitarBotoes(true);
        }

        /// <summary>
        /// Like bank export, a bank import lets the user choose the variant on the import panel.
        /// </summary>
        private void btnImportarBanco_Click(object sender, EventArgs e)
        {
            if (rgBancos.SelectedRows.Count == 0)
                return;

            PrepararImportacao();
        }

        private void btnImportarContaLaserJato_Click(object sender, EventArgs e)
        {
            if (rgContas.SelectedRows.Count == 0)
                return;

            PrepararImportacao(false);
        }

        private void btnImportarContaMatricial_Click(object sender, EventArgs e)
        {
            if (rgContas.SelectedRows.Count == 0)
                return;

            PrepararImportacao(true);
        }

        /// <summary>
        /// Same layout swap as PrepararExportacao: the import panel moves into view, laser is
        /// preselected, and both variants stay selectable for a bank.
        /// </summary>
        private void PrepararImportacao()
        {
            pnlBanco.Visible = false;
            pnlImportar.Visible = true;
            pnlImportar.Location = new Point(5, 8);
            HabilitarBotoes(false);
            rblLaserJato.Checked = true;
            rblLaserJato.Enabled = true;
            rblMatricial.Enabled = true;
            txtArquivo.Text = "";
            _ImportarConta = false;
        }

        /// <summary>
        /// The account variant is fixed by the clicked button and locked by disabling both radio
        /// buttons; _ImportarConta tells the later steps to use the selected account code.
        /// </summary>
        private void PrepararImportacao(bool matricial)
        {
            pnlBanco.Visible = false;
            pnlImportar.Visible = true;
            pnlImportar.Location = new Point(5, 8);
            HabilitarBotoes(false);
            rblLaserJato.Checked = !matricial;
            rblMatricial.Checked = matricial;
            rblLaserJato.Enabled = false;
            rblMatricial.Enabled = false;
            txtArquivo.Text = "";
            _ImportarConta = true;
        }

        private void btnProcurar_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtArquivo.Text = openFileDialog1.FileName;
            else
                txtArquivo.Text = "";
        }

        /// <summary>
        /// After validation and saving, both grids are reloaded so the L and M check columns show
        /// the new template. The account reload reads the bank selection again after the rebind.
        /// </summary>
        private void btnImportar_Gravar_Click(object sender, EventArgs e)
        {
            try
            {
                ValidaGravacaoModeloImportado();
                CarregarBancos();
                CarregarContas(GetCodigoBanco());
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        private void btnImportar_Cancelar_Click(object sender, EventArgs e)
        {
            VoltarTelaPrincipal();
            HabilitarBotoes(true);
        }

        /// <summary>
        /// Checks that a file was chosen and that its last three characters are "mrt" in any case,
        /// then looks for an existing template for the same target and variant. If one exists, the
        /// user must confirm the replacement. Apart from the early warnings, every path that does
        /// not throw ends back on the main panel.
        /// </summary>
        private void ValidaGravacaoModeloImportado()
        {
            if (txtArquivo.Text == "")
            {
                RadMessageBox.Show("Arquivo não selecionado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                return;
            }

            // For example, "C:\x\Modelo.MRT" gives "MRT", which is lowered to "mrt" and accepted.
            if (txtArquivo.Text.Substring(txtArquivo.Text.Length - 3, 3).ToLower() != "mrt")
            {
                RadMessageBox.Show("Arquivo selecionado é inválido.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                return;
            }

            SyraNor.Cheque oCheque = null;
            try
            {
                oCheque = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

                bool matricial = rblMatricial.Checked;
                byte[] modelo = null;

                if (_ImportarConta)
                    modelo = oCheque.Modelo_Cheque_ContaBancaria(GetCodigoConta(), matricial);
                else
                    modelo = oCheque.Modelo_Cheque_Banco(GetCodigoBanco(), matricial);

                if (modelo != null)
                {
                    // Only Yes goes on to save. No and Cancel only re-enable the buttons, and the
                    // main panel is then restored below.
                    if (MessageBox.Show((!_ImportarConta ? "O banco informado" : "A conta informada") + " já possui um modelo cadastrado. O modelo será substítuido, deseja continuar?",
                        "Designer", MessageBoxButtons.YesNoCancel) == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            // A failure while saving is shown in its own box, so the flow still
                            // returns to the main panel afterwards.
                            GravarModeloImportado(oCheque, matricial);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                        HabilitarBotoes(true);
                }
                else
                    GravarModeloImportado(oCheque, matricial);

                VoltarTelaPrincipal();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (oCheque != null)
                    oCheque = null;
            }
        }

        /// <summary>
        /// Loads the chosen .mrt with StiReport and stores its serialized bytes. The bank code is
        /// always sent, and the account code is 0 for a bank import. It then logs operation 'I' and
        /// opens the editor on the saved template, with the same title and arguments the edit
        /// buttons would use.
        /// </summary>
        private void GravarModeloImportado(SyraNor.Cheque oCheque, bool matricial)
        {
            StiReport modelo = null;
            try
            {
                modelo = new StiReport();
                modelo.Load(txtArquivo.Text);

                oCheque.Grava_Modelo_Cheque(GetCodigoBanco(), _ImportarConta ? GetCodigoConta() : 0, matricial, modelo.SaveToByteArray());
                GravarLog('I', matricial, _ImportarConta);
                AbreEditor(MontaTituloEditor(matricial, _ImportarConta), GetCodigoBanco(), _ImportarConta ? GetCodigoConta() : 0, matricial);
                HabilitarBotoes(true);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (modelo != null)
                    modelo.Dispose();
            }
        }

        /// <summary>
        /// Only account templates have delete buttons. After deletion the accounts are reloaded so
        /// the L and M columns update.
        /// </summary>
        private void btnExcluirContaLaserJato_Click(object sender, EventArgs e)
        {
            try
            {
                if (rgContas.SelectedRows.Count == 0)
                    return;

                ExcluirModeloConta(GetCodigoConta(), false);
                CarregarContas(GetCodigoBanco());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExcluirContaMatricial_Click(object sender, EventArgs e)
        {
            try
            {
                if (rgContas.SelectedRows.Count == 0)
                    return;

                ExcluirModeloConta(GetCodigoConta(), true);
                CarregarContas(GetCodigoBanco());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The deletion call takes only the account code and the variant. The log entry is written
        /// with conta true, so it includes the account details.
        /// </summary>
        private void ExcluirModeloConta(int conta, bool matricial)
        {
            try
            {
                SyraNor.Cheque oCheque = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                oCheque.ExcluiModeloCheque(conta, matricial);

                GravarLog('D', matricial, true);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds an HTML fragment with bold labels, each line ended by a br tag. The account lines
        /// are added only when conta is true. Every value is read from the current grid selections,
        /// so rows must still be selected when this runs. For example, a laser import for bank 12
        /// "NomeBanco" writes the Usuário line, "Banco: 12 - NomeBanco" and the laser Modelo line.
        /// </summary>
        private void GravarLog(char operacao, bool matricial, bool conta)
        {
            StringBuilder Obs = null;
            try
            {
                SyraNor.GoLOG oLOG = new SyraNor.GoLOG();

                Obs = new StringBuilder(string.Empty);

                Obs.AppendFormat("<strong>Usuário</strong>: {0} ", MDIPrincipal._Usuario);
                Obs.Append("<br />");

                Obs.AppendFormat("<strong>Banco</strong>: {0} ", GetCodigoBanco().ToString() + " - " + GetNomeBanco());
                Obs.Append("<br />");

                if (conta)
                {
                    Obs.AppendFormat("<strong>Conta Bancária</strong>: {0} ", GetCodigoConta());
                    Obs.Append("<br />");

                    Obs.AppendFormat("<strong>Agência</strong>: {0} ", GetAgenciaConta() + " - " + GetNomeAgenciaConta());
                    Obs.Append("<br />");

                    Obs.AppendFormat("<strong>Conta Corrente</strong>: {0} ", GetContaCorrente());
                    Obs.Append("<br />");
                }

                Obs.AppendFormat("<strong>Modelo</strong>: {0}", GetNomeModelo(matricial));
                Obs.Append("<br />");

                // The operation character is passed through as received: 'I' from import and 'D'
                // from deletion.
                oLOG.Gravar(true, 50, MDIPrincipal._Usuario, "ADM@ModeloCheque", operacao, Obs.ToString(), "");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                Obs = null;
            }
        }

        /// <summary>
        /// The Get helpers read the first selected row by column Name and index SelectedRows[0];
        /// every handler checks SelectedRows.Count before reaching them.
        /// </summary>
        private int GetCodigoBanco()
        {
            return Convert.ToInt32(rgBancos.SelectedRows[0].Cells["codBanco"].Value.ToString());
        }

        private string GetNomeBanco()
        {
            return rgBancos.SelectedRows[0].Cells["nomeBanco"].Value.ToString();
        }

        /// <summary>
        /// The column named "conta" is bound to the "codigo" field, so this returns the account's
        /// code, not its current-account number.
        /// </summary>
        private int GetCodigoConta()
        {
            return Convert.ToInt32(rgContas.SelectedRows[0].Cells["conta"].Value.ToString());
        }

        private string GetAgenciaConta()
        {
            return rgContas.SelectedRows[0].Cells["agencia"].Value.ToString();
        }

        private string GetNomeAgenciaConta()
        {
            return rgContas.SelectedRows[0].Cells["nomeAgencia"].Value.ToString();
        }

        private string GetContaCorrente()
        {
            return rgContas.SelectedRows[0].Cells["contaCorrente"].Value.ToString();
        }

        private string GetNomeModelo(bool matricial)
        {
            if (matricial)
                return "Modelo de Cheque para Impressora Matricial";
            else
                return "Modelo de Cheque para Impressora a Laser ou Jato de Tinta";
        }

        /// <summary>
        /// One chained assignment gives the same value to all twelve bank and account buttons and
        /// to rgContas; rgBancos is not in the chain.
        /// </summary>
        protected void HabilitarBotoes(bool habilitar)
        {
            btnEditarBancoLaserJato.Enabled = btnEditarBancoMatricial.Enabled = btnExportarBanco.Enabled = btnImportarBanco.Enabled =
            btnEditarContaLaserJato.Enabled = btnExcluirContaLaserJato.Enabled = btnExportarContaLaserJato.Enabled = btnImportarContaLaserJato.Enabled =
            btnEditarContaMatricial.Enabled = btnExcluirContaMatricial.Enabled = btnExportarContaMatricial.Enabled = btnImportarContaMatricial.Enabled =
            rgContas.Enabled = habilitar;
        }

        /// <summary>
        /// Parks both action panels at x 650, beyond the 644-pixel client width, and shows the bank
        /// panel again. Buttons are left as they are, so callers re-enable them themselves.
        /// </summary>
        protected void VoltarTelaPrincipal()
        {
            pnlBanco.Visible = true;
            pnlImportar.Visible = false;
            pnlImportar.Location = new Point(650, 8);
            pnlExportar.Visible = false;
            pnlExportar.Location = new Point(650, 8);
        }

        /// <summary>
        /// For bank 12 "NomeBanco" with matricial false, the bank title is "12 - NomeBanco - Modelo
        /// de Cheque para Impressora a Laser ou Jato de Tinta". The account title adds the Agência
        /// and Conta parts, separated by two spaces.
        /// </summary>
        private string MontaTituloEditor(bool matricial, bool tituloConta)
        {
            if (!tituloConta)
                return GetCodigoBanco().ToString() + " - " + GetNomeBanco() + " - " + GetNomeModelo(matricial);
            else
                return GetCodigoBanco().ToString() + " - " + GetNomeBanco() + "  Agência: " + GetAgenciaConta() + " - " + GetNomeAgenciaConta() +
                       "  Conta: " + GetContaCorrente() + " - " + GetNomeModelo(matricial);
        }

        /// <summary>
        /// The editor runs as a separate process and gets everything by position on its command
        /// line. Text values are wrapped in quotes so a title with spaces stays one argument.
        /// banco, conta and matricial go unquoted; matricial becomes "True" or "False", and conta 0
        /// selects the bank's own template. The password's argument is left empty: Senha goes in
        /// the GORELATORIO_SENHA environment variable, out of sight of other local processes. If
        /// the executable is absent, nothing happens and no message is shown.
        /// </summary>
        private void AbreEditor(string tituloJanela, int banco, int conta, bool matricial)
        {
            try
            {
                if (File.Exists(PathVisualizador))
                {
                    ProcessStartInfo inicio = new ProcessStartInfo(PathVisualizador, "SIGADMComplementos 1 " +
                                     @" """ + tituloJanela + @""" " +
                                     @""""+Parametros.Path_AdministracaoWeb + @""" " +
                                     @" """+MDIPrincipal._Usuario + @""" " +
                                     "true "  +
                                     @""""+MDIPrincipal._Application + @""" " +
                                     @""""+MDIPrincipal._WebService + @" "" " +
                                  banco.ToString() + " " + conta.ToString() + " " + matricial.ToString() + " " +
                                  @""""" " +
                                     @" """ + Parametros.ApplicationName + @""" " +
                                     @"""" + Parametros.IdentifCliente + @""" ") { UseShellExecute = false };
                    // EnvironmentVariables only applies to the child process because
                    // UseShellExecute is false.
                    inicio.EnvironmentVariables["GORELATORIO_SENHA"] = Parametros.Senha;
                    // Process.Start returns without waiting for the editor, so callers go on and
                    // re-enable their buttons while the editor is still open.
                    Process.Start(inicio);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}

/*
 * Drives printing of one or more payment cheques, one row of the caller-supplied dtCheques table
 * at a time; the caller fills the public fields (table, printer name, Config, bank account,
 * emission date, mode flags) before the form is shown. Printing runs Imprimir →
 * ValidaAntesImpressao → ImprimirFrente/ImprimirVerso → ConfirmaCheque or CancelarCheque →
 * ProximoCheque, which loads the next row and the next cheque number from the server. After the
 * last row, FinalizaImpressao offers to print copies and releases the bank account, and FormClosed
 * calls it too when no release has happened yet. The lines printed on the back are loaded from and
 * saved to server parameters through oComplementos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using SyraNor;
using TalsaRia;

namespace TalsaRia.Imoveis.Pagar.Pagamentos
{
    public partial class frmPImpressaoChequeImv : RadForm
    {
        /// <summary>
        /// Builds the web service client used by LeParametrosVerso and btnGravaVerso_Click; the
        /// designer controls must exist first because the service is only used by handlers and
        /// methods that touch them.
        /// </summary>
        public frmPImpressaoChequeImv()
        {
            this.InitializeComponent();
            // Credentials are sent with every call: the user name goes in plain form, while the
            // password and the control value both go through CryptorEngine.Encrypt with its second
            // argument true.
            SyraNor.wsTalsaRia.AutenticaWs cred = new SyraNor.wsTalsaRia.AutenticaWs();
            cred.Usuario = Parametros.Usuario;
            cred.Senha = new CryptorEngine().Encrypt(Parametros.Senha, true);
            cred.Controle = new CryptorEngine().Encrypt("CONTROL_KEY_PLACEHOLDER", true);
            cred.ApplicationName = Parametros.ApplicationName;
            this.oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The endpoint is the configured base path with the service file name appended, so
            // Path_AdministracaoWeb must end with a separator for the URL to be valid.
            this.oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            this.oComplementos.AutenticaWsValue = cred;
        }

        /// <summary>
        /// The form cannot work without rows: every later step reads dtCheques.Rows[idrow], so an
        /// empty or missing table closes the form before anything else runs.
        /// </summary>
        private void frmPImpressaoChequeImv_Load(object sender, EventArgs e)
        {
            if (this.dtCheques == null || this.dtCheques.Rows.Count.Equals(0))
            {
                RadMessageBox.Show("Não há pagamentos para a seleção informada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                this.Close();
                return;
            }
            // The screen is filled before the back lines are read; LeParametrosVerso only depends
            // on sImpressora, but the text boxes it fills are those the screen setup leaves
            // disabled.
            this.Carrega_Tela_Inicial();
            this.LeParametrosVerso();
            
        }

        /// <summary>
        /// Shows the first row; idrow still has its default of 0, so ProximoCheque later continues
        /// from row 1.
        /// </summary>
        private void Carrega_Tela_Inicial()
        {
            this.idCheque = Convert.ToInt32(this.dtCheques.Rows[0]["id"]);
            this.lblNominal.Text = this.dtCheques.Rows[0]["favorecido"].ToString();
            // The "0,0.00" pattern uses the current culture's separators and forces at least two
            // integer digits: 1234.5 shows as 1,234.50 under en-US and 5 shows as 05.00.
            // ImprimirFrente parses this text back with Convert.ToDecimal in the same culture.
            this.lblValor.Text = String.Format("{0:0,0.00}", Convert.ToDecimal(this.dtCheques.Rows[0]["valor"]));
            this.dtpDataCheque.Value = this.dtEmissaoCheque;
            // When nothing is physically printed, or when cheques go to continuous forms, back
            // printing, crossing and saving the back text are all turned off and unchecked.
            if (this.SemImpressaoCheque || this.FormularioContinuo)
            {
                this.chkImprimirVerso.Checked = false;
                this.chkImprimirVerso.Enabled = false;
                this.chkCruzar.Checked = false;
                this.chkCruzar.Enabled = false;
                this.btnGravaVerso.Enabled = false;
            }
            else
            {
                //Configurações dos controles da tela
                this.btnGravaVerso.Enabled = true;
                this.chkImprimirVerso.Enabled = true;
                // Crossing the cheque can only be chosen for the Sicoob printer; for every other
                // printer it stays disabled.
                if (this.sImpressora.Equals(GoCheque.Impressoras.Sicoob.ToString()))
                {
                    this.chkCruzar.Enabled = true;
                }
                else
                {
                    this.chkCruzar.Enabled = false;
                }                
            }
        }

        /// <summary>
        /// Opens the cheque list for the current bank account so the user can pick a series and
        /// number instead of typing them.
        /// </summary>
        private void lkCheque_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.olkCheque == null)
                {
                    // The lookup form is created once and reused on later clicks, so its return
                    // values can carry over from the previous pick.
                    this.olkCheque = new TalsaRia.Condominio.Global.frmLCheques(90);
                }
                this.olkCheque.Seta_Conta_Bancaria(this.ContaBancaria);
                ((Form)this.olkCheque).ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // A return code of 0 means nothing was picked, and in that case the typed number
                // and series are left alone.
                if (this.olkCheque.pCodigo_Retorno != 0)
                {
                    this.txtNumeroCheque.Text = this.olkCheque.pCodigo_Retorno.ToString();
                    this.txtSerie.Text = this.olkCheque.pSerie_Retorno;
                }
            }
        }

        /// <summary>
        /// Returns true only if the number is filled, the back text exists when back printing is
        /// on, and the server-side check passes. Every failure shows a message and returns false,
        /// so Imprimir does nothing for that click.
        /// </summary>
        private bool ValidaAntesImpressao()
        {
            DateTime dtEmissao = this.dtpDataCheque.Value;
            //Verifica os campos necessários para a impressão do cheque
            if (this.txtNumeroCheque.Text.Trim() == "")
            {
                RadMessageBox.Show("Número do cheque não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                this.dtpDataCheque.Focus();
                return false;
            }
            if (this.chkImprimirVerso.Checked)
            {
                // For Sicoob only the first two back lines can be edited, so at least one of those
                // two must have text.
                if (this.sImpressora.Equals(GoCheque.Impressoras.Sicoob.ToString()) &&
                   (this.txtVerso1.Text.Trim() == String.Empty && this.txtVerso2.Text.Trim() == String.Empty))
                {
                    RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    this.txtVerso1.Focus();
                    return false;
                }
            }
            if (this.chkImprimirVerso.Checked)
            {
                // For the other printers any one of the eight back lines is enough.
                if (!this.sImpressora.Equals(GoCheque.Impressoras.Sicoob.ToString()) &&
                    (this.txtVerso1.Text.Trim() == String.Empty && this.txtVerso2.Text.Trim() == String.Empty && this.txtVerso3.Text.Trim() == String.Empty && this.txtVerso4.Text.Trim() == String.Empty &&
                     this.txtVerso5.Text.Trim() == String.Empty && this.txtVerso6.Text.Trim() == String.Empty && this.txtVerso7.Text.Trim() == String.Empty && this.txtVerso8.Text.Trim() == String.Empty))
                {
                    RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    this.txtVerso1.Focus();
                    return false;
                }
            }
            if (this.ochq == null)
            {
                this.ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            }
            try
            {
                // The server check gets the date, account, series and number; any exception it
                // throws counts as a failed validation, and its message is passed through
                // Utility.Erro before it is shown.
                this.ochq.ValidaImpressaoChequeIMV(this.idCheque, this.dtpDataCheque.Value, this.ContaBancaria, this.txtSerie.Text, Convert.ToInt32(this.txtNumeroCheque.Text));
            }
            catch (Exception Ex)
            {
                RadMessageBox.Show(Utility.Erro(Ex.Message), "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Locks the inputs and buttons while a print runs and unlocks them afterwards; text fields
        /// become read-only instead of disabled.
        /// </summary>
        private void MudaStatusControles(bool Status)
        {
            this.btnImprimir.Enabled = Status;
            this.btnFechar.Enabled = Status;
            this.txtNumeroCheque.ReadOnly = !Status;
            this.txtSerie.ReadOnly = !Status;
            this.lkCheque.Enabled = Status;
            this.dtpDataCheque.Enabled = Status;
        }

        private void btnImprimir_Click(object sender, EventArgs e)
        {
            // The controls stay locked for the whole Imprimir call, including any nested calls in
            // continuous mode, and finally unlocks them even when it throws.
            this.MudaStatusControles(false);
            try
            {
                this.Imprimir();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                this.MudaStatusControles(true);
            }
        }

        /// <summary>
        /// Handles the current row based on the code from ImprimirFrente: 0 = printed and accepted,
        /// 1 = user wants the sheet cancelled, 2 = repeat. With 2 it returns and leaves the same
        /// row and number on screen for another click.
        /// </summary>
        private void Imprimir()
        {            
            if (this.ValidaAntesImpressao())
            {
                int iRetorno = this.ImprimirFrente();
                if (iRetorno.Equals(0))
                {
                    // Bematech printers already printed the back inside ImprimirFrente, so the
                    // back is printed here only for the other printers.
                    if (!this.sImpressora.Equals(GoCheque.Impressoras.Bematech_FGL.ToString()) && !this.sImpressora.Equals(GoCheque.Impressoras.Bematech_LASER.ToString()))
                    {
                        this.ImprimirVerso();
                    }
                    this.ConfirmaCheque();                   
                    // A confirmation that threw is turned into code 2, so the same cheque stays on
                    // screen and can be printed and confirmed again.
                    if (this.bFalhouConfirmacao)
                    {
                        iRetorno = 2;
                    }
                }
                if (iRetorno.Equals(1))
                {
                    // After the cancel the code falls through to ProximoCheque, so the next row
                    // and cheque number are loaded.
                    this.CancelarCheque();
                }
                if (iRetorno.Equals(2))
                {
                    //Repete o processo
                    return;
                }
                // ProximoCheque returns false only when the last row is already shown, and that is
                // the point where the run is finished.
                if (!this.ProximoCheque())
                {
                    this.FinalizaImpressao();
                }
                else
                {
                    // This message appears each time the form moves to another row while no
                    // physical printing is done.
                    if (this.SemImpressaoCheque)
                    {
                        RadMessageBox.Show("Processamento Concluído.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// True from the start of ConfirmaCheque until the server confirmation returns; it stays
        /// true if that call throws, which Imprimir reads right after.
        /// </summary>
        private bool bFalhouConfirmacao;

        /// <summary>
        /// Records on the server that the current cheque was issued. A non-zero result is a copy
        /// number: it is logged and collected in lista_copias so that FinalizaImpressao can list
        /// it.
        /// </summary>
        private void ConfirmaCheque()
        {
            //Confirma a impressao do cheque
            int iRetorno = 0;
            // The flag is raised before the call and cleared only after it returns, so an
            // exception leaves it set.
            this.bFalhouConfirmacao = true;
            if (this.ochq == null)
            {
                this.ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            }
            try
            {
                // Only the date part of the picker value is sent, so the time stored by the
                // designer is dropped.
                iRetorno = this.ochq.Confirma_Emissao_ChequeIMV(this.idCheque, this.ContaBancaria, this.txtSerie.Text, Convert.ToInt32(this.txtNumeroCheque.Text), this.dtpDataCheque.Value.Date);
                this.bFalhouConfirmacao = false;
                if (this.lista_copias == null)
                {
                    this.lista_copias = new List<Int32>();
                }
                if (iRetorno != 0)
                {
                    // The last argument false marks this log entry as a confirmation;
                    // CancelarCheque writes the same kind of entry with true and an empty copy
                    // number.
                    this.ochq.GravarLogChqIMV(this.ContaBancaria.ToString(), this.txtSerie.Text, this.txtNumeroCheque.Text, this.lblNominal.Text, this.lblValor.Text, this.dtpDataCheque.Value.ToString("dd/MM/yyyy"), iRetorno.ToString(), false);
                    this.lista_copias.Add(iRetorno);

                }

            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }

        }
        /// <summary>
        /// Asks the server to cancel the current series and number, then logs the cancellation; any
        /// failure is only shown, and Imprimir still moves on to the next row.
        /// </summary>
        private void CancelarCheque()
        {
            if (this.ochq == null)
            {
                this.ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            }
            try
            {
                this.ochq.Cancela_Cheque(this.idCheque, this.ContaBancaria, this.txtSerie.Text, Convert.ToInt32(this.txtNumeroCheque.Text));
                this.ochq.GravarLogChqIMV(this.ContaBancaria.ToString(), this.txtSerie.Text, this.txtNumeroCheque.Text, this.lblNominal.Text, this.lblValor.Text, this.dtpDataCheque.Value.ToString("dd/MM/yyyy"), String.Empty, true);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }

        }
        /// <summary>
        /// Moves to the next row of dtCheques and asks the server for the cheque number that
        /// follows the current one. Returns true whenever a row was advanced, even if getting the
        /// number failed.
        /// </summary>
        private bool ProximoCheque()
        {
            //Retorna false se não houver mais cheques para atualizar.
            if (this.idrow >= this.dtCheques.Rows.Count - 1)
            {
                // For a table of three rows, idrow 2 is the last index (3 - 1), so this returns
                // false and the caller finishes the run.
                return false;
            }
            this.idrow = this.idrow + 1;
            this.idCheque = Convert.ToInt32(this.dtCheques.Rows[this.idrow]["id"]);
            this.lblNominal.Text = this.dtCheques.Rows[this.idrow]["favorecido"].ToString();
            this.lblValor.Text = String.Format("{0:0,0.00}", Convert.ToDecimal(this.dtCheques.Rows[this.idrow]["valor"]));

            if (this.ochq == null)
            {
                this.ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            }
            // Busca o proximo número de cheque
            try
            {
                // The server gets the current series and number and returns an array with the new
                // series at index 0 and the new number at index 1; a null entry keeps the value
                // already on screen.
                Object[] oRetorno = this.ochq.ProximoCheque(this.ContaBancaria, this.txtSerie.Text, Convert.ToInt32(this.txtNumeroCheque.Text));
                if (oRetorno != null)
                {
                    if (oRetorno[0] != null)
                    {
                        this.txtSerie.Text = oRetorno[0].ToString();
                    }
                    if (oRetorno[1] != null)
                    {
                        this.txtNumeroCheque.Text = oRetorno[1].ToString();
                    }
                    // Repaints so the new favorecido, value and number are visible before printing
                    // continues.
                    this.Refresh();
                    //Se possui impressao na sequencia, envia comando de impressão do favorecido
                    if (this.FormularioContinuo)
                    {
                        // In continuous mode the next cheque prints at once through a nested
                        // Imprimir call, so one click goes through every remaining row, one level
                        // of nesting per row, until the innermost call reaches FinalizaImpressao.
                        this.Imprimir();
                    }
                }
            }
            catch (Exception Ex)
            {
                RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            
            return true;
        }
        
        /// <summary>
        /// Ends the run: offers the copies, releases the bank account and closes the form. The two
        /// flags are set only after the release succeeds, so a failed release leaves FormClosed to
        /// try again.
        /// </summary>
        private void FinalizaImpressao()
        {
            //Libera a conta corrente                        
            string Mensagem = MontaMensagemCopias();
            // The copies branch is entered only when at least one confirmation returned a copy
            // number; the batch print of continuous forms is inside it as well.
            if (Mensagem != String.Empty)
            {
                if (this.FormularioContinuo)
                {
                    // In continuous mode the cheques collected in oCheque are printed in one batch
                    // here, and oCheque is then cleared so the next run starts with a new object.
                    this.ImprimirImpressoraWindows();
                    this.oCheque = null;
                }
                //Pergunta se imprime as cópias dos cheques.
                if (RadMessageBox.Show(Mensagem, "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Prints the payment sheets for the bank account only if the user answers Yes.
                    this.MontaRelatorioFichasPagamentos();
                }                
            }
            if (this.ochq == null)
            {
                this.ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            }
            try
            {
                // Releasing the account must come before setting the flags: FormClosing skips its
                // question and FormClosed skips this method only when the flags are true.
                this.ochq.LiberaContaBancaria_ChequeIMV(this.ContaBancaria);
                //Indica nas variaveis que o processo terminou.
                this.bLiberou = true;
                this.TerminouProc = true;
                this.Close();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Prints the front of the current cheque and returns 0 (accepted), 1 (cancel this sheet)
        /// or 2 (repeat). With SemImpressaoCheque it prints nothing and returns 0, so the cheque is
        /// still confirmed.
        /// </summary>
        private int ImprimirFrente()
        {
            if (this.SemImpressaoCheque)
            {
                return 0;
            }
            GoCheque.ListaImpressora lstImpressora = new GoCheque.ListaImpressora();
            String ImpCazarewE= string.Empty;
            // Config[6] is optional; when present it is passed as the second argument to
            // GetImpressora for the non-Bematech printers.
            if (this.Config.Length > 6)
            { ImpCazarewE = this.Config[6]; }
            //Cria o cheque
            if (this.sImpressora.Equals(GoCheque.Impressoras.Bematech_FGL.ToString()) || this.sImpressora.Equals(GoCheque.Impressoras.Bematech_LASER.ToString()))
            {
                // Bematech in continuous mode keeps one Cheques object for the whole run and only
                // refreshes its fields for each row, so the cheques printed so far stay in the
                // same object until FinalizaImpressao.
                if (!this.FormularioContinuo || this.oCheque == null)
                {
                    // The first argument is true only for the Bematech LASER model; the value
                    // comes from parsing the formatted lblValor text.
                    this.oCheque = new GoCheque.Cheques(
                        (this.sImpressora.Equals(GoCheque.Impressoras.Bematech_LASER.ToString()) ? true : false),
                        this.FormularioContinuo,
                        lstImpressora.GetImpressora(this.sImpressora, ""),
                        Convert.ToInt32(this.txtNumeroCheque.Text),
                        Convert.ToInt32(this.dtCheques.Rows[this.idrow]["banco"]),
                        this.dtCheques.Rows[this.idrow]["cidade"].ToString(),
                        this.dtpDataCheque.Value.Date,
                        this.lblNominal.Text,
                        Convert.ToDecimal(this.lblValor.Text));
                }
                else if (this.FormularioContinuo)
                {
                    //Pega as novas informações.
                    this.oCheque.Numero_Cheque = Convert.ToInt32(this.txtNumeroCheque.Text);
                    this.oCheque.Banco = Convert.ToInt32(this.dtCheques.Rows[this.idrow]["banco"]);
                    this.oCheque.Cidade = this.dtCheques.Rows[this.idrow]["cidade"].ToString();
                    this.oCheque.Data = this.dtpDataCheque.Value.Date;
                    this.oCheque.Favorecido = this.lblNominal.Text;
                    this.oCheque.Valor = Convert.ToDecimal(this.lblValor.Text);
                }
                this.oCheque.AnoQuatroDigitos = true;
                // Crossing is always off for Bematech, whatever the checkbox shows.
                this.oCheque.CruzarCheque = false;
            }
            else
            {
                // Other printers get a new object for every cheque, built from Config entries 1 to
                // 5 and the printer looked up with ImpCazarewE.
                this.oCheque = new GoCheque.Cheques(
                    this.Config[1].ToString(),
                    this.Config[2].ToString(),
                    this.Config[4].ToString(),
                    this.Config[3].ToString(),
                    this.Config[5].ToString(),
                    lstImpressora.GetImpressora(this.sImpressora,ImpCazarewE),
                    Convert.ToInt32(this.dtCheques.Rows[this.idrow]["banco"]),
                    this.dtCheques.Rows[this.idrow]["cidade"].ToString(),
                    this.dtpDataCheque.Value.Date,
                    this.lblNominal.Text,
                    Convert.ToDecimal(this.lblValor.Text));
                this.oCheque.AnoQuatroDigitos = true;
                this.oCheque.CruzarCheque = this.chkCruzar.Checked;                
                 
               // The user must place the cheque sheet before printing starts, because these
               // printers need a sheet fed in by hand.
               RadMessageBox.Show("Posicione a folha do cheque para impressão e clique em <OK>.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
            
            }
            string sRetorno = string.Empty;
            sRetorno = this.oCheque.Imprimir();
            // Only the exact text "OK" counts as success; any other text is shown as the error
            // message and leads to a repeat (2).
            if (sRetorno == "OK")
            {
                if (this.sImpressora.Equals(GoCheque.Impressoras.Bematech_FGL.ToString()) || this.sImpressora.Equals(GoCheque.Impressoras.Bematech_LASER.ToString()))
                {
                    // Bematech prints the back directly after the front, then records the cheque
                    // in the object's dtCheque table; outside continuous mode that table is
                    // printed right away through the Windows report.
                    this.ImprimirVerso();
                    //Grava a impressao do cheque na tabela dtcheque
                    this.oCheque.Grava_Cheque_dtCheque();
                    if (!this.FormularioContinuo)
                    {
                        this.ImprimirImpressoraWindows();
                    }
                }
                // Continuous forms skip the question and are always accepted.
                if (this.FormularioContinuo)
                {
                    return 0;
                }
                if ((RadMessageBox.Show("O Cheque foi impresso corretamente ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes))
                {
                    return 0;
                }
                else
                {
                    // Answering No to both questions returns 2, which keeps the same cheque on
                    // screen for another try.
                    if ((RadMessageBox.Show("Deseja cancelar a folha do cheque ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes))
                    {
                        return 1;
                    }
                    else
                    {
                        return 2;
                    }
                }
            }
            else
            {
                RadMessageBox.Show(sRetorno, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                return 2;
            }
        }

        /// <summary>
        /// Builds the cheque report on the server from the current row's bank, the account, the
        /// LASER flag and the rows collected in oCheque.dtCheque, then shows it. It needs oCheque
        /// to exist, so it must run after ImprimirFrente.
        /// </summary>
        private void ImprimirImpressoraWindows()
        {
            if (this.ochq == null)
            {
                this.ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            }
            this.report = this.ochq.ImprimirCheque(Convert.ToInt32(this.dtCheques.Rows[this.idrow]["banco"]), this.ContaBancaria,
                (this.sImpressora.Equals(GoCheque.Impressoras.Bematech_LASER.ToString()) ? true : false), this.oCheque.dtCheque);

            // These viewer options are static, so they apply to every Stimulsoft viewer the
            // program opens after this point.
            Stimulsoft.Report.StiOptions.Viewer.ViewerTitle = "SIGADM Complementos - Visualizador de Relatórios";
            Stimulsoft.Report.StiOptions.Viewer.DotMatrix.AutoRefresh = true;
            Stimulsoft.Report.StiOptions.Viewer.DotMatrix.ShowInTaskbar = false;
            // Normal mode opens the standard viewer and continuous mode opens the dot-matrix
            // viewer.
            if (!this.FormularioContinuo)
            {
                this.report.Show(true);
            }
            else
            {
                this.report.ShowDotMatrix(true);
            }
        }

        /// <summary>
        /// Copies the eight back lines into oCheque and prints them. It does nothing if back
        /// printing is unchecked and must run after ImprimirFrente has created oCheque.
        /// </summary>
        private void ImprimirVerso()
        {
            if (!this.chkImprimirVerso.Checked)
            {
                return;
            }
            //Prepara o cheque para impressao no verso
            this.oCheque.Verso1 = this.txtVerso1.Text;
            this.oCheque.Verso2 = this.txtVerso2.Text;
            this.oCheque.Verso3 = this.txtVerso3.Text;
            this.oCheque.Verso4 = this.txtVerso4.Text;
            this.oCheque.Verso5 = this.txtVerso5.Text;
            this.oCheque.Verso6 = this.txtVerso6.Text;
            this.oCheque.Verso7 = this.txtVerso7.Text;
            this.oCheque.Verso8 = this.txtVerso8.Text;
            string sRetorno = string.Empty;
            // Bematech prints the back without a prompt, and its result is not checked.
            if (this.sImpressora.Equals(GoCheque.Impressoras.Bematech_FGL.ToString()) || this.sImpressora.Equals(GoCheque.Impressoras.Bematech_LASER.ToString()))
            {
                sRetorno = this.oCheque.ImprimirVerso();
            }
            else
            {
                //Mensagem antes da impressão
                RadMessageBox.Show("Posicione a folha do cheque para impressão do verso e clique em <OK>.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                // Any text other than "OK" is shown as an error and ends the back printing with no
                // retry.
                sRetorno = this.oCheque.ImprimirVerso();
                if (sRetorno != "OK")
                {
                    RadMessageBox.Show(sRetorno, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                    return;
                }
                if ((RadMessageBox.Show("O Verso do cheque foi impresso corretamente ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes))
                {
                    return;
                }
                else
                {
                    if ((RadMessageBox.Show("Deseja imprimir o verso do cheque novamente ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes))
                    {
                        // A retry calls this method again, which shows the placement prompt again;
                        // this repeats for as long as the user keeps asking.
                        this.ImprimirVerso();
                    }
                }
            }
        }

        private void radCheckBox1_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            //Habilita os campos impressão do verso.
            if (this.chkImprimirVerso.Checked)
            {
                if (this.sImpressora.Equals(GoCheque.Impressoras.Sicoob.ToString()))
                {
                    this.txtVerso1.Enabled = true;
                    this.txtVerso2.Enabled = true;
                    this.txtVerso3.Enabled = false;
                    this.txtVerso4.Enabled = false;
                    this.txtVerso5.Enabled = false;
                    this.txtVerso6.Enabled = false;
                    this.txtVerso7.Enabled = false;
                    this.txtVerso8.Enabled = false;
                }
                else
                {
                    this.txtVerso1.Enabled = true;
                    this.txtVerso2.Enabled = true;
                    this.txtVerso3.Enabled = true;
                    this.txtVerso4.Enabled = true;
                    this.txtVerso5.Enabled = true;
                    this.txtVerso6.Enabled = true;
                    this.txtVerso7.Enabled = true;
                    this.txtVerso8.Enabled = true;
                }                
            }
            else
            {
                //Desabilita
                this.txtVerso1.Enabled = false;
                this.txtVerso2.Enabled = false;
                this.txtVerso3.Enabled = false;
                this.txtVerso4.Enabled = false;
                this.txtVerso5.Enabled = false;
                this.txtVerso6.Enabled = false;
                this.txtVerso7.Enabled = false;
                this.txtVerso8.Enabled = false;
            }
            this.Refresh();
        }

        private void btnFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Asks for confirmation unless FinalizaImpressao has already finished; answering No
        /// cancels the close. Any exception from the dialog is ignored, and the close goes ahead.
        /// </summary>
        private void frmPImpressaoChequeImv_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.TerminouProc)
            {
                return;
            }
            try
            {
                if (RadMessageBox.Show("Deseja realmente fechar a tela de impressão do cheque ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on every close where the account was not released, including a close through
        /// btnFechar in the middle of a run, so the release is tried once more here.
        /// </summary>
        private void frmPImpressaoChequeImv_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!this.bLiberou)
            {
                this.FinalizaImpressao();
            }
        }
        /// <summary>
        /// Builds the copies question from lista_copias, joining consecutive numbers into ranges.
        /// For [101, 102, 103, 107], 101 starts the text, 102 adds " até #", 103 changes nothing,
        /// 107 replaces # with 103 and appends ", 107", giving "101 até 103, 107".
        /// </summary>
        private string MontaMensagemCopias()
        {
            //Verifica se existe cheques na lista de cheques com cópia
            if (this.lista_copias == null)
            {
                return String.Empty;
            }
            if (this.lista_copias.Count == 0)
            {
                return String.Empty;
            }
            // A single copy gets a wording in the singular with no range handling.
            if (this.lista_copias.Count == 1)
            {
                return "Processado cheque com a seguinte numeração de cópia: " + this.lista_copias[0].ToString() + "\nDeseja Imprimir a cópia do cheque ?";
            }
            //Processa a lista montando os intervalos
            string sNumeros = string.Empty;
            // 0 marks that no number has been handled yet; ConfirmaCheque never adds 0, so only
            // the first item goes through this branch.
            int iNumeroAnterior = 0;
            for (int i = 0; i < this.lista_copias.Count; i++)
            {
                if (iNumeroAnterior == 0)
                {
                    sNumeros = this.lista_copias[i].ToString();
                }
                else
                {
                    if (this.lista_copias[i] == (iNumeroAnterior + 1))
                    {
                        // The open range marker "#" is added once, and later consecutive numbers
                        // only move iNumeroAnterior forward.
                        if (!sNumeros.Contains(" até #"))
                        {
                            sNumeros = sNumeros + " até #";
                        }
                    }
                    else
                    {
                        // A break in the sequence closes any open range with the last consecutive
                        // number. The "#" then disappears, so a later range can open its own
                        // marker: [1, 2, 5, 6] gives "1 até 2, 5 até 6".
                        if (sNumeros.Contains(" até #"))
                        {
                            sNumeros = sNumeros.Replace("#",iNumeroAnterior.ToString());
                        }
                        sNumeros = sNumeros + ", " + this.lista_copias[i].ToString();
                    }
                }
                iNumeroAnterior = this.lista_copias[i];
            }
            // Closes a range that is still open at the end of the list; with no open range this
            // leaves the text unchanged.
            sNumeros = sNumeros.Replace("#", iNumeroAnterior.ToString());
            //Monta a mensagem final
            return "Processados cheques com as seguintes numerações de cópias:\n" + sNumeros + "\n\nDeseja Imprimir as cópias dos cheques ?";
        }

        /// <summary>
        /// Prints the payment sheets for the bank account, with the waiting bar shown in place of
        /// the buttons while it runs.
        /// </summary>
        private void MontaRelatorioFichasPagamentos()
        {
            try
            {
                this.LigaDesligaBarra(true);
                TalsaRia.App_Code.FichasPagamentos oFP = new TalsaRia.App_Code.FichasPagamentos(ContaBancaria,90);
                oFP.Imprimir();
                this.LigaDesligaBarra(false);
                
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Swaps the Print and Close buttons for the waiting bar, or back again.
        /// </summary>
        private void LigaDesligaBarra(bool bStatus)
        {
            //Altera a posição do progressbar
            int iTopo = this.btnImprimir.Location.Y;
            // The designer puts the bar at Y 482, which is the client height and so just below the
            // visible area; moving it to the buttons' Y makes it visible in their place.
            this.waitbar.Location = new Point(this.waitbar.Location.X, iTopo);
            this.btnImprimir.Visible = !bStatus;
            this.btnFechar.Visible = !bStatus;
            this.waitbar.Visible = bStatus;
            // Repaints before the bar starts, so the swap is shown before the long call that
            // follows.
            this.Refresh();
            if (bStatus)
            {
                this.waitbar.StartWaiting();//Inicia o progress bar
            }
            else
            {
                this.waitbar.StopWaiting(); //Para o progress bar            
            }
        }

        /// <summary>
        /// Saves all eight back lines on the server as the parameters VERSOCHEQUE1 to VERSOCHEQUE8,
        /// including lines that are disabled for Sicoob. If one call throws, the lines after it are
        /// not saved.
        /// </summary>
        private void btnGravaVerso_Click(object sender, EventArgs e)
        {
            try
            {
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE1", this.txtVerso1.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE2", this.txtVerso2.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE3", this.txtVerso3.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE4", this.txtVerso4.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE5", this.txtVerso5.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE6", this.txtVerso6.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE7", this.txtVerso7.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);
                this.oComplementos.GravaParametros("U", 0, "VERSOCHEQUE8", this.txtVerso8.Text, null, 90, Parametros.IdentifCliente, Parametros.Usuario);                                
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Loads the saved back lines into the text boxes. Sicoob asks only for the first two
        /// names, to match the two lines it allows.
        /// </summary>
        private void LeParametrosVerso()
        {
            string Sql = string.Empty;
            // The names are sent as a single string of quoted names separated by commas, in the
            // form the service expects for its name list.
            if (this.sImpressora.Equals(GoCheque.Impressoras.Sicoob.ToString()))
            {
                Sql = "'VERSOCHEQUE1','VERSOCHEQUE2'";
            }
            else
            {
                Sql = "'VERSOCHEQUE1','VERSOCHEQUE2','VERSOCHEQUE3','VERSOCHEQUE4','VERSOCHEQUE5','VERSOCHEQUE6','VERSOCHEQUE7','VERSOCHEQUE8'";
            }
            try
            {
                // The result is a flat array of name/value pairs: even indexes hold the parameter
                // name and the next index holds its value.
                Object[] ar = this.oComplementos.ListaParametrosValor(0,Sql,90,Parametros.IdentifCliente,Parametros.Usuario);
                if (ar != null && ar.Length > 0)
                {                    
                    // Steps by two through the pairs; names that match none of the eight are
                    // skipped.
                    for (int i = 0; i < ar.Length; i = i + 2)
                    {                        
                        if (ar[i].ToString() == "VERSOCHEQUE1")
                        {
                            this.txtVerso1.Text = ar[i + 1].ToString();
                        }
                        else if (ar[i].ToString() == "VERSOCHEQUE2")
                        {
                            this.txtVerso2.Text = ar[i + 1].ToString();
                        }
                        else if (ar[i].ToString() == "VERSOCHEQUE3")
                        {
                            this.txtVerso3.Text = ar[i + 1].ToString();
                        }
                        else if (ar[i].ToString() == "VERSOCHEQUE4")
                        {
                            this.txtVerso4.Text = ar[i + 1].ToString();
                        }
                        else if (ar[i].ToString() == "VERSOCHEQUE5")
                        {
                            this.txtVerso5.Text = ar[i + 1].ToString();
                        }
                        else if (ar[i].ToString() == "VERSOCHEQUE6")
                        {
                            this.txtVerso6.Text = ar[i + 1].ToString();
                        }
                        else if (ar[i].ToString() == "VERSOCHEQUE7")
                        {
                            this.txtVerso7.Text = ar[i + 1].ToString();
                        }
                        else if (ar[i].ToString() == "VERSOCHEQUE8")
                        {
                            this.txtVerso8.Text = ar[i + 1].ToString();
                        }
                    }
                    
                }
            }
            catch (Exception Ex)
            {
                RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);                
            }
        }
    }
}

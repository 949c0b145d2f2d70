/*
 * Prints a batch of cheques one row of dtCheques at a time, on a dedicated cheque printer, a
 * Windows printer, continuous forms, or with no printing at all. Each Imprimir click validates,
 * prints the front and optionally the back, confirms or cancels the sheet on the server and
 * advances to the next row. After the last row, FinalizaImpressao offers copies, prints the
 * continuous-form batch and releases the bank account. One lazily created Cheque (ochq) makes
 * every server call, while oCheque holds the sheet being printed. The caller sets the public
 * fields before showing the form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using TalsaRia.Condominio.Global;
using SyraNor.wsTalsaRia;
using SyraNor;
using Stimulsoft.Report;
using GoCheque;
using Telerik.WinControls.UI;


namespace TalsaRia.Condominio.Pagar.Pagamentos
{
    public partial class frmPImpressaoCheque : RadForm
    {
        /// <summary>
        /// Lookup dialog, created on first use and then reused, so the account and last selection
        /// carry over between clicks.
        /// </summary>
        frmLCheques olkCheque;
        /// <summary>
        /// Sheet being printed. In continuous-form mode it is built once and only its fields are
        /// refreshed for later cheques; FinalizaImpressao sets it back to null after printing the
        /// batch.
        /// </summary>
        Cheques oCheque;
        /// <summary>
        /// Server-side cheque operations, shared by validation, confirmation, cancellation,
        /// advancing and release; every user creates it on demand if still null.
        /// </summary>
        Cheque ochq;

        /// <summary>
        /// Rows to print. The code reads the columns id, favorecido, valor, banco and cidade, and
        /// row 0 is the first shown.
        /// </summary>
        public DataTable dtCheques;
        public int ContaBancaria;
        /// <summary>
        /// Printer settings indexed by position: entries 1 to 5 feed the dedicated-printer
        /// constructor, and entry 6, when present, is passed as the paper type.
        /// </summary>
        public string[] Config;
        public int idCheque;
        public DateTime dtEmissaoCheque;
        public string sImpressora = string.Empty;
        public bool SemImpressaoCheque;
        public bool FormularioContinuo;
        /// <summary>
        /// Index of the current row in dtCheques, advanced only by ProximoCheque.
        /// </summary>
        int idrow;
        /// <summary>
        /// Copy numbers returned by successful confirmations, in processing order;
        /// MontaMensagemCopias turns them into ranges.
        /// </summary>
        List<int> lista_copias;
        /// <summary>
        /// Set once the bank account has been released, so FormClosed does not run
        /// FinalizaImpressao a second time.
        /// </summary>
        bool bLiberou;
        /// <summary>
        /// Set just before FinalizaImpressao closes the form, so FormClosing skips the "really
        /// close?" question.
        /// </summary>
        bool TerminouProc;
        /// <summary>
        /// True from the start of ConfirmaCheque until the server call succeeds; Imprimir reads it
        /// to stop on the current cheque.
        /// </summary>
        bool bFalhouConfirmacao;
        StiReport report;
        wsTalsaRia oComplementos;

        public frmPImpressaoCheque()
        {
            // The designer controls must exist before any field below is touched.
            InitializeComponent();

            // INSTANCIA OS WEBSERVICE
            AutenticaWs oWs = new AutenticaWs();
            // The web-service header carries the user name in clear text, while the password and a
            // fixed control string are encrypted with the same CryptorEngine settings.
            oWs.Usuario = SyraNor.Parametros.Usuario;
            oWs.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            oWs.Controle = new CryptorEngine().Encrypt("CONTROLE_PLACEHOLDER", true);
            oWs.ApplicationName = SyraNor.Parametros.ApplicationName;
            oComplementos = new wsTalsaRia();
            // The service address is the configured base path with the asmx page name appended, so
            // the base path must end with a separator.
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = oWs;
        }

        private void frmPImpressaoCheque_Load(object sender, EventArgs e)
        {
            // With no rows there is nothing to show. Closing here still runs FormClosed, which
            // releases the bank account because bLiberou is false.
            if (dtCheques == null || dtCheques.Rows.Count == 0)
            {
                Telerik.WinControls.RadMessageBox.Show("Não há pagamentos para a seleção informada.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                Close();
                return;
            }

            // The screen must be filled first, because LeParametrosVerso depends on sImpressora
            // and SemImpressaoCheque, which were set by the caller.
            this.Carrega_Tela_Inicial();

            // Ler Parâmetro para preenchimento do Verso.
            LeParametrosVerso();
        }

        void Carrega_Tela_Inicial()
        {
            // Fills the screen from row 0; ProximoCheque repeats these three assignments for later
            // rows.
            idCheque = Convert.ToInt32(dtCheques.Rows[0]["id"]);
            lblNominal.Text = dtCheques.Rows[0]["favorecido"].ToString();
            // The "0,0.00" format gives two decimals and group separators, so 1234.5 shows as
            // 1,234.50 under a culture with a comma separator. ImprimirFrente later parses this
            // label back with Convert.ToDecimal, so the format must stay parseable in the current
            // culture.
            lblValor.Text = string.Format("{0:0,0.00}", Convert.ToDecimal(dtCheques.Rows[0]["valor"]));

            dtpDataCheque.Value = dtEmissaoCheque;
            // With no printing or with continuous forms, back text and crossing are switched off
            // and locked, and saving the back text is disabled.
            if (this.SemImpressaoCheque || FormularioContinuo)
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
                // Crossing the cheque is offered only on the EpsonTMU950D printer, and every other
                // printer type has it disabled.
                if (sImpressora == Impressoras.EpsonTMU950D.ToString())
                { 
                    chkCruzar.Enabled = true;
                }
                else
                { 
                    chkCruzar.Enabled = false;
                }
            }

        }

        private void lkCheque_Click(object sender, EventArgs e)
        {
            try
            {
                if (olkCheque == null)
                {
                    // The argument 85 is the same value passed to every parameter and report call
                    // in this form.
                    olkCheque = new frmLCheques(85);
                }
                olkCheque.Seta_Conta_Bancaria(this.ContaBancaria);
                olkCheque.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs even after an error; a return code of 0 means nothing was picked, so the
                // typed number and series stay as they are.
                if (olkCheque.pCodigo_Retorno != 0)
                {
                    txtNumeroCheque.Text = olkCheque.pCodigo_Retorno.ToString();
                    txtSerie.Text = olkCheque.pSerie_Retorno;
                }
            }
        }

        /// <summary>
        /// Returns false and shows a message at the first failed check. Local checks run before the
        /// server check, so the server is only called with a number filled in.
        /// </summary>
        private bool ValidaAntesImpressao()
        {
            var data_cheque = dtpDataCheque.Value;

            // The masked box uses a space as its prompt character, so an empty mask reads as six
            // spaces and trims to "".
            if (txtNumeroCheque.Text.Trim() == "")
            {
                Telerik.WinControls.RadMessageBox.Show("Número do cheque não foi informado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                dtpDataCheque.Focus();
                return false;
            }

            if (chkImprimirVerso.Checked)
            {
                if (sImpressora == Impressoras.EpsonTMU950D.ToString() && txtVerso1.Text.Trim() == string.Empty && txtVerso2.Text.Trim() == string.Empty)
                {
                    Telerik.WinControls.RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    txtVerso1.Focus();
                    return false;
                }
            }
            if ((chkImprimirVerso.Checked))
            {
                // Other printers accept eight back lines, and any one of them with text is enough.
                if (sImpressora != Impressoras.EpsonTMU950D.ToString() && txtVerso1.Text.Trim() == string.Empty 
                    && txtVerso2.Text.Trim() == string.Empty && txtVerso3.Text.Trim() == string.Empty
                    && txtVerso4.Text.Trim() == string.Empty && txtVerso5.Text.Trim() == string.Empty
                    && txtVerso6.Text.Trim() == string.Empty && txtVerso7.Text.Trim() == string.Empty
                    && txtVerso8.Text.Trim() == string.Empty)
                {
                    Telerik.WinControls.RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    txtVerso1.Focus();
                    return false;
                }
            }

            if (ochq == null)
                ochq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            try
            {
                // The server decides whether this cheque, date, account, series and number may be
                // printed, and reports a refusal by throwing. The exception text is passed through
                // Utility.Erro before it is shown.
                ochq.ValidaImpressaoCheque(this.idCheque, data_cheque, this.ContaBancaria, txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(SyraNor.Utility.Erro(ex.Message), "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Locks the inputs that define the cheque while a print is running; false disables them
        /// and makes the text boxes read-only.
        /// </summary>
        private void MudaStatusControles(bool Status)
        {
            btnImprimir.Enabled = Status;
            btnFechar.Enabled = Status;
            txtNumeroCheque.ReadOnly = ! Status;
            txtSerie.ReadOnly =  !Status;
            lkCheque.Enabled = Status;
            dtpDataCheque.Enabled = Status;
        }

        private void btnImprimir_Click(object sender, EventArgs e)
        {
            // Controls are locked before printing and unlocked in finally, so an exception cannot
            // leave the form disabled.
            MudaStatusControles(false);
            try
            {
                Imprimir();
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                MudaStatusControles(true);
            }
        }

        /// <summary>
        /// Handles one cheque. ImprimirFrente returns 0 when the sheet is good, 1 when it should be
        /// voided and 2 when the form should stay on this cheque. A good sheet is confirmed, a
        /// voided sheet is cancelled, and both then advance; status 2 leaves the current row for
        /// another attempt.
        /// </summary>
        void Imprimir()
        {
            if (ValidaAntesImpressao())
            {
                // Imprimi a frente do cheque
                int status = ImprimirFrente();
                if (status == 0)
                {
                    // Windows and continuous-form printing already handled the back inside
                    // ImprimirFrente, so only dedicated printers print the back here.
                    if (sImpressora != Impressoras.FormularioContinuo.ToString() && sImpressora != Impressoras.ImpressoraWindows.ToString())
                    { 
                        // Imprimi o Verso do cheque
                        ImprimirVerso();
                    }

                    // Confirma a emissão do cheque
                    ConfirmaCheque();
                    // A failed confirmation turns a good sheet into status 2, so the row is not
                    // skipped and can be retried.
                    if (bFalhouConfirmacao)
                    {
                        status = 2;
                    }
                }
                if (status == 1)
                {
                    // Cancela a emissão do cheque
                    CancelarCheque();
                }

                if (status != 2)
                {
                    // On the last row ProximoCheque returns false and the batch is finished;
                    // otherwise the screen already shows the next cheque.
                    if (!ProximoCheque())
                    {
                        FinalizaImpressao();
                    }
                    else
                    {
                        if (SemImpressaoCheque)
                        {
                            Telerik.WinControls.RadMessageBox.Show("Processamento Concluído.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records a printed cheque on the server. bFalhouConfirmacao is raised first and cleared
        /// only after the confirmation call returns, so any exception leaves it true for Imprimir.
        /// </summary>
        void ConfirmaCheque()
        {
            int id_cheque = 0;
            bFalhouConfirmacao = true;
            if (ochq == null)
                ochq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            try
            {
                // Confirma Cheque
                id_cheque = ochq.Confirma_Emissao_Cheque(this.idCheque, this.ContaBancaria, txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text), dtpDataCheque.Value.Date);
                bFalhouConfirmacao = false;

                // Cria lista de controle de cópias
                if (lista_copias == null)
                {
                    lista_copias = new List<int>();
                }

                // A returned id of 0 is neither logged nor added to the copy list. This keeps 0
                // out of lista_copias, where MontaMensagemCopias uses 0 as its "no previous item"
                // marker.
                if (id_cheque != 0)
                {
                    // grava o log do cheque
                    ochq.GravarLogChq(this.ContaBancaria.ToString(), txtSerie.Text, txtNumeroCheque.Text, this.lblNominal.Text, lblValor.Text, dtpDataCheque.Value.ToString("dd/MM/yyyy"), id_cheque.ToString(), false);

                    // adiciona na lista de controle de cópias
                    lista_copias.Add(id_cheque);
                }
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Voids the current sheet on the server and writes a log entry with an empty copy id and
        /// the last flag set to true, unlike the confirmation log.
        /// </summary>
        void CancelarCheque()
        {
            // Cancela Cheque
            if (ochq == null)
                ochq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            try
            {
                ochq.Cancela_Cheque(this.idCheque, this.ContaBancaria, txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));
                ochq.GravarLogChq(this.ContaBancaria.ToString(), txtSerie.Text, txtNumeroCheque.Text, this.lblNominal.Text, lblValor.Text, dtpDataCheque.Value.ToString("dd/MM/yyyy"), string.Empty, true);
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Moves to the next row, refreshes the labels and asks the server for the series and
        /// number that follow the current ones. It returns true whenever a next row existed, even
        /// if the server call then failed.
        /// </summary>
        bool ProximoCheque()
        {
            // Testa se é o último cheque
            if (idrow >= dtCheques.Rows.Count - 1)
                return false;

            // Avança para o próximo cheque
            idrow++;

            // Atualiza tela
            idCheque = Convert.ToInt32(dtCheques.Rows[idrow]["id"]);
            // These labels feed the next ImprimirFrente and the log calls, so they must change
            // before any printing.
            lblNominal.Text = dtCheques.Rows[idrow]["favorecido"].ToString();
            lblValor.Text = string.Format("{0:0,0.00}", Convert.ToDecimal(dtCheques.Rows[idrow]["valor"]));

            if (ochq == null)
                ochq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            try
            {
                // Localiza próximo cheque
                object[] retorno = ochq.ProximoCheque(this.ContaBancaria, txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));
                if (retorno != null)
                {
                    // A null element keeps the previous series or number on screen.
                    if (retorno[0] != null)
                    {
                        txtSerie.Text = retorno[0].ToString();
                    }
                    if (retorno[1] != null)
                    {
                        txtNumeroCheque.Text = retorno[1].ToString();
                    }
                    Refresh();

                    // Continuous forms do not wait for another click: the next cheque is printed
                    // through a recursive call, so one click runs the whole batch. Each nested
                    // call finishes before this one returns.
                    if (FormularioContinuo)
                    {
                        Imprimir();
                    }
                }
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }

            return true;
        }

        /// <summary>
        /// Ends the batch and releases the bank account. Copies are offered only when at least one
        /// cheque was confirmed, and the form closes only if the release succeeds.
        /// </summary>
        void FinalizaImpressao()
        {

            string texto = MontaMensagemCopias();
            if (texto != string.Empty)
            {
                // Imprimi na impressora windows caso maricado Impressão de Cheques contínuos
                if (FormularioContinuo)
                {
                    ImprimirImpressoraWindows();
                    oCheque = null;
                }

                if (Telerik.WinControls.RadMessageBox.Show(texto, "Pergunta", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                {
                    this.MontaRelatorioFichasPagamentos();
                }
            }

            // Libera Status da conta bancária
            if (ochq == null)
                ochq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            try
            {
                ochq.LiberaContaBancaria_Cheque(this.ContaBancaria);
                // TerminouProc must be set before Close so FormClosing closes without asking, and
                // bLiberou stops FormClosed from finishing a second time.
                bLiberou = true;
                TerminouProc = true;
                Close();
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Prints the front and returns the status used by Imprimir: 0 good, 1 void the sheet, 2
        /// stay on this cheque. With no printing it returns 0 at once, so the cheque is only
        /// confirmed.
        /// </summary>
        private int ImprimirFrente()
        {
            if (this.SemImpressaoCheque)
                return 0;

            ListaImpressora objLista = new ListaImpressora();

            string tipoPapel = string.Empty;
            // Entry 6 is optional, and when it is absent an empty paper type is passed.
            if (this.Config.Length > 6)
                tipoPapel = this.Config[6];

            if (sImpressora == Impressoras.FormularioContinuo.ToString() || sImpressora == Impressoras.ImpressoraWindows.ToString())
            {
                // Formulário contínuo
                if (FormularioContinuo == false || oCheque == null)
                {
                    oCheque = new Cheques(
                        (sImpressora == Impressoras.ImpressoraWindows.ToString() ? true :  false),
                        FormularioContinuo,
                        objLista.GetImpressora(this.sImpressora, ""),
                        Convert.ToInt32(txtNumeroCheque.Text),
                        Convert.ToInt32(dtCheques.Rows[idrow]["banco"]),
                         dtCheques.Rows[idrow]["cidade"].ToString(),
                         dtpDataCheque.Value.Date,
                         lblNominal.Text,
                        Convert.ToDecimal(lblValor.Text)
                    );

                }
                else
                { 
                    if (FormularioContinuo)
                    {
                        oCheque.Numero_Cheque = Convert.ToInt32(txtNumeroCheque.Text);
                        oCheque.Banco = Convert.ToInt32(dtCheques.Rows[idrow]["banco"]);
                        oCheque.Cidade = dtCheques.Rows[idrow]["cidade"].ToString();
                        oCheque.Data = dtpDataCheque.Value.Date;
                        oCheque.Favorecido = lblNominal.Text;
                        oCheque.Valor = Convert.ToDecimal(lblValor.Text);

                    }
                }
                // Windows and continuous printing always use a four-digit year and never cross the
                // cheque, whatever the checkbox says.
                oCheque.AnoQuatroDigitos = true;
                oCheque.CruzarCheque = false;
            }
            else
            {
                oCheque = new Cheques(
                    Config[1].ToString(),
                    Config[2].ToString(),
                    Config[4].ToString(),
                    Config[3].ToString(),
                    Config[5].ToString(),
                    objLista.GetImpressora(this.sImpressora, tipoPapel),
                    Convert.ToInt32(dtCheques.Rows[idrow]["banco"]),
                     dtCheques.Rows[idrow]["cidade"].ToString(),
                     dtpDataCheque.Value.Date,
                     lblNominal.Text,
                    Convert.ToDecimal(lblValor.Text)
                );
                oCheque.AnoQuatroDigitos = true;
                // Only the dedicated printer path honours the cross checkbox, which
                // Carrega_Tela_Inicial enables only for EpsonTMU950D.
                oCheque.CruzarCheque = chkCruzar.Checked;

                Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
            }

            string status = string.Empty;
            // Imprimir on the sheet returns the text "OK" on success; anything else is treated as
            // an error message and shown to the user.
            status = oCheque.Imprimir();
            if (status == "OK")
            {
                if (sImpressora == Impressoras.FormularioContinuo.ToString() || sImpressora == Impressoras.ImpressoraWindows.ToString())
                {
                    //Imprimi o verso
                    ImprimirVerso();
                    
                    // Grava o cheque no banco de dados
                    oCheque.Grava_Cheque_dtCheque();

                    if (!FormularioContinuo)
                    { 
                        // Imprime na impressora selecionada
                        ImprimirImpressoraWindows();
                    }
                }

                // Continuous forms skip the checks with the user and count every sheet as good.
                if (FormularioContinuo)
                    return 0;

                // testa
                DialogResult resultado = Telerik.WinControls.RadMessageBox.Show("O Cheque foi impresso corretamente ?", "Atenção", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
                if (resultado == DialogResult.Yes)
                {
                    return 0;
                }
                // Answering No to both questions returns 2: the sheet is neither confirmed nor
                // voided and the form stays on this cheque.
                resultado = Telerik.WinControls.RadMessageBox.Show("Deseja cancelar a folha do cheque ?", "Atenção", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
                if (resultado == DialogResult.Yes)
                { 
                    return 1;
                }
                return 2;
            }
            else
            {
                Telerik.WinControls.RadMessageBox.Show(status, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return 2;
            }
        }

        /// <summary>
        /// Builds a report from oCheque's cheque table for the current row's bank and account. It
        /// shows the report normally for Windows printing or in dot-matrix view for continuous
        /// forms.
        /// </summary>
        void ImprimirImpressoraWindows()
        {
            if (ochq == null)
                ochq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

            // Carrega o relatorio para impressão
            report = ochq.ImprimirCheque(
                Convert.ToInt32(dtCheques.Rows[idrow]["banco"]), 
                this.ContaBancaria,
                (this.sImpressora == Impressoras.ImpressoraWindows.ToString() ? true : false),
                oCheque.dtCheque
            );

            // Modifica o label 
            StiOptions.Viewer.ViewerTitle = "SIGADM Complementos - Visualizador de Relatórios";
            // These viewer options are static, so they apply to any report shown later in the
            // process.
            StiOptions.Viewer.DotMatrix.AutoRefresh = true;
            StiOptions.Viewer.DotMatrix.ShowInTaskbar = false;

            // Exibi o relatório
            if (!FormularioContinuo)
            {
                report.Show(true);
            }
            else
            { 
                report.ShowDotMatrix(true);
            }
        }

        void ImprimirVerso()
        {
            if (!chkImprimirVerso.Checked)
                return;

            // preenche atributos
            oCheque.Verso1 = txtVerso1.Text; 
            oCheque.Verso2 = txtVerso2.Text;
            oCheque.Verso3 = txtVerso3.Text;
            oCheque.Verso4 = txtVerso4.Text;
            oCheque.Verso5 = txtVerso5.Text;
            oCheque.Verso6 = txtVerso6.Text;
            oCheque.Verso7 = txtVerso7.Text;
            oCheque.Verso8 = txtVerso8.Text;


            // Imprimir o Verso do Cheque 
            string status = string.Empty;
			// For Windows and continuous printing the result is not checked or shown.
			if (sImpressora == Impressoras.FormularioContinuo.ToString() || sImpressora == Impressoras.ImpressoraWindows.ToString())
            { 
                status = oCheque.ImprimirVerso();
            }
            else
            { 
                Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão do verso e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);

                status = oCheque.ImprimirVerso();
                if (status != "OK")
                {
                    Telerik.WinControls.RadMessageBox.Show(status, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                }
                else
                {
                    // testa
                    DialogResult resultado = Telerik.WinControls.RadMessageBox.Show("O Verso do cheque foi impresso corretamente ?", "Atenção", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
                    if (resultado != DialogResult.Yes)
                    {
                        resultado = Telerik.WinControls.RadMessageBox.Show("Deseja imprimir o verso do cheque novamente ?", "Atenção", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
                        if (resultado == DialogResult.Yes)
                        {
                            // Reprints recursively, copying the lines again, and keeps repeating
                            // while the user asks for another try.
                            ImprimirVerso();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables the back text boxes to match the printer. EpsonTMU950D allows two lines,
        /// matching the two parameters LeParametrosVerso reads and the two lines
        /// ValidaAntesImpressao checks. This test uses Contains, while other places compare the
        /// printer name exactly.
        /// </summary>
        private void radCheckBox1_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            if (chkImprimirVerso.Checked)
            {
                if (sImpressora.Contains(Impressoras.EpsonTMU950D.ToString()))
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
                else {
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
            Refresh();
        }

        private void btnFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Asks for confirmation unless the batch finished normally; No cancels the close. Any
        /// exception while asking is ignored and the form closes.
        /// </summary>
        private void frmPImpressaoCheque_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TerminouProc)
                return;

            try
            {
                DialogResult resultado = Telerik.WinControls.RadMessageBox.Show("Deseja realmente fechar a tela de impressão do cheque ?", "Pergunta", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question);
                if (resultado == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Closing before the batch ends still runs FinalizaImpressao, so copies are offered and
        /// the bank account is released.
        /// </summary>
        private void frmPImpressaoCheque_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!bLiberou)
            {
                FinalizaImpressao();
            }
        }

        /// <summary>
        /// Builds the copy question from lista_copias and returns an empty string when there is
        /// nothing to offer. Consecutive numbers are merged into ranges using a " até #" marker
        /// whose "#" is replaced by the range's last number.
        /// </summary>
        string MontaMensagemCopias()
        {
            // Verifica se a lista de controle existe
            if (lista_copias == null)
            {
                return string.Empty;
            }

            // Verifica se a lista de controle esta vazia
            if (lista_copias.Count == 0)
            {
                return string.Empty;
            }

            // caso a lista possua apenas 1 ítem
            if (lista_copias.Count == 1)
            {
                // A single copy gets its own wording, and the range logic below is skipped.
                return "Processado cheque com a seguinte numeração de cópia: " + lista_copias[0].ToString() + "\nDeseja Imprimir a cópia do cheque ?";
            }

            string faixas = string.Empty;
            int anterior = 0;
            for (int i = 0; i < lista_copias.Count; i++)
            {
                // anterior is 0 only before the first item, because ConfirmaCheque adds only
                // nonzero ids.
                if (anterior == 0)
                {
                    faixas = lista_copias[i].ToString();
                }
                else if (lista_copias[i] == (anterior + 1))
                {
                    if (!faixas.Contains(" até #"))
                        faixas += " até #";
                }
                else
                {
                    // A break in the sequence closes any open range. For [10, 11, 12, 15]: "10",
                    // then "10 até #", then at 15 the "#" becomes 12 and ", 15" is added.
                    if (faixas.Contains(" até #"))
                    {
                        faixas = faixas.Replace("#", anterior.ToString());
                    }
                    faixas += ", " + lista_copias[i].ToString();
                }

                anterior = lista_copias[i];
            }
            // Closes a range still open at the end. For [10, 12, 13] the text "10, 12 até #"
            // becomes "10, 12 até 13".
            faixas = faixas.Replace("#", anterior.ToString());

            return "Processados cheques com as seguintes numerações de cópias:\n" + faixas + "\n\nDeseja Imprimir as cópias dos cheques ?";
        }

        void MontaRelatorioFichasPagamentos()
        {
            try
            {
                LigaDesligaBarra(true);
                TalsaRia.App_Code.FichasPagamentos f = new TalsaRia.App_Code.FichasPagamentos(ContaBancaria, 85);
                f.Imprimir();
                LigaDesligaBarra(false);
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Swaps the Imprimir and Fechar buttons with the waiting bar. The bar is first moved to
        /// the buttons' height so it takes their place on the form.
        /// </summary>
        void LigaDesligaBarra(bool bStatus)
        {
            int posicao_y = btnImprimir.Location.Y;
            waitbar.Location = new System.Drawing.Point(waitbar.Location.X, posicao_y);

            btnImprimir.Visible = !bStatus;
            btnFechar.Visible = !bStatus;
            waitbar.Visible = bStatus;
            Refresh();

            if (bStatus)
            {
                waitbar.StartWaiting();
            }
            else
            {
                waitbar.StopWaiting();
            }

        }

        /// <summary>
        /// Saves all eight back lines as user parameters VERSOCHEQUE1 to VERSOCHEQUE8, one web call
        /// each. If one call fails, the lines after it are not saved, while the ones already sent
        /// stay saved.
        /// </summary>
        private void btnGravaVerso_Click(object sender, EventArgs e)
        {
            try
            {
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
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Fills the back text boxes from saved parameters, two for EpsonTMU950D and eight
        /// otherwise. Nothing is read when the cheque is not printed.
        /// </summary>
        void LeParametrosVerso()
        {
            if (this.SemImpressaoCheque)
                return;

            string parametros = string.Empty;
            if (sImpressora == Impressoras.EpsonTMU950D.ToString())
            {
                // The names are sent as one comma-separated list of quoted names.
                parametros = "'VERSOCHEQUE1'," +
                "'VERSOCHEQUE2'";
            }
            else
            { 
                parametros = "'VERSOCHEQUE1'," +
                "'VERSOCHEQUE2'," +
                "'VERSOCHEQUE3'," +
                "'VERSOCHEQUE4'," +
                "'VERSOCHEQUE5'," +
                "'VERSOCHEQUE6'," +
                "'VERSOCHEQUE7'," +
                "'VERSOCHEQUE8'";
            }
            try
            {
                // The result is a flat array of name and value pairs, so the loop steps by 2;
                // names not listed leave their box unchanged.
                object[] lparam = oComplementos.ListaParametrosValor(0, parametros, 85, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                if (lparam != null)
                {
                    if (lparam.Length != 0)
                    {
                        for (int i = 0; i < lparam.Length; i += 2)
                        {
                            if (lparam[i].ToString() == "VERSOCHEQUE1")
                                txtVerso1.Text = lparam[i + 1].ToString();
                            else if (lparam[i].ToString() == "VERSOCHEQUE2")
                                txtVerso2.Text = lparam[i + 1].ToString();
                            else if (lparam[i].ToString() == "VERSOCHEQUE3")
                                txtVerso3.Text = lparam[i + 1].ToString();
                            else if (lparam[i].ToString() == "VERSOCHEQUE4")
                                txtVerso4.Text = lparam[i + 1].ToString();
                            else if (lparam[i].ToString() == "VERSOCHEQUE5")
                                txtVerso5.Text = lparam[i + 1].ToString();
                            else if (lparam[i].ToString() == "VERSOCHEQUE6")
                                txtVerso6.Text = lparam[i + 1].ToString();
                            else if (lparam[i].ToString() == "VERSOCHEQUE7")
                                txtVerso7.Text = lparam[i + 1].ToString();
                            else if (lparam[i].ToString() == "VERSOCHEQUE8")
                                txtVerso8.Text = lparam[i + 1].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }

        }

    }
}

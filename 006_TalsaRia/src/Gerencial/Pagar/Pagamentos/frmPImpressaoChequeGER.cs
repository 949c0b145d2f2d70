/*
 * Prints a batch of payment cheques, one row of dtCheques at a time, and records each result with
 * the server. On load the first row's payee and value are shown and the saved back-of-cheque text
 * is read from the web service. Each Imprimir click validates with the server, prints the front
 * and optionally the back through the Cheques object, asks the user whether the sheet came out
 * right, then confirms or cancels that sheet and moves to the next row with the next free cheque
 * number. After the last row, FinalizaImpressao offers the copies report, releases the bank
 * account and closes. The fields idrow, idCheque, oCheque, ochq and lista_copias carry state
 * between these steps, and bLiberou and TerminouProc decide how closing behaves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SyraNor;
using TalsaRia.App_Code;
using GoCheque;
using Stimulsoft.Report;

namespace TalsaRia.Gerencial.Pagar.Pagamentos
{
    public partial class frmPImpressaoChequeGER : Telerik.WinControls.UI.RadForm
    {
        #region Definições

        /// <summary>
        /// Created on the first lookup click and then reused, so later clicks reopen the same
        /// picker.
        /// </summary>
        private TalsaRia.Condominio.Global.frmLCheques olkCheque;
        /// <summary>
        /// Rebuilt for each front print, except in continuous-form matrix mode, where the existing
        /// object is kept and only its data fields are updated.
        /// </summary>
        private Cheques oCheque;
        /// <summary>
        /// Created by whichever method first needs it. Every cheque validation, confirmation,
        /// cancellation and numbering call goes through it.
        /// </summary>
        private SyraNor.Cheque ochq = null;

        /// <summary>
        /// Set by the caller before the form is shown. Each row must have the columns id,
        /// favorecido, valor, banco and cidade.
        /// </summary>
        public DataTable dtCheques = null;
        public int ContaBancaria = 0;
        /// <summary>
        /// For printers other than the matrix and inkjet types, entries 1 to 5 go to the Cheques
        /// constructor. Entry 6 is an optional page name and is read only when the array has more
        /// than six entries.
        /// </summary>
        public string[] Config;
        public int idCheque = 0;
        public DateTime dtEmissaoCheque;
        public bool SemImpressaoCheque = false;
        public bool FormularioContinuo = false;
        /// <summary>
        /// Compared against the ToString of Impressoras values to choose the printing path.
        /// </summary>
        public string sImpressora = string.Empty;

        /// <summary>
        /// Index of the row now on screen. Only ProximoCheque advances it.
        /// </summary>
        private int idrow = 0;
        /// <summary>
        /// Copy numbers returned by successful confirmations, in order. MontaMensagemCopias builds
        /// its message from this list.
        /// </summary>
        private List<int> lista_copias = null;
        /// <summary>
        /// Set only after the bank account release succeeds. FormClosed checks it so that closing
        /// midway still runs FinalizaImpressao.
        /// </summary>
        private bool bLiberou = false;
        /// <summary>
        /// Set together with bLiberou so that FormClosing closes without asking the user again.
        /// </summary>
        private bool TerminouProc = false;
        /// <summary>
        /// Set to true before the confirmation call and cleared only when the call returns, so any
        /// exception leaves it true and Imprimir stops the batch.
        /// </summary>
        private bool bFalhouConfirmacao;

        private StiReport report;

        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;

        #endregion

        /// <summary>
        /// Builds the authentication header for the web service: user name, encrypted password,
        /// encrypted control value and application name. The service URL is the configured base
        /// path plus "wsTalsaRia.asmx". Both reading and saving the back text depend on this proxy
        /// being ready before Load.
        /// </summary>
        public frmPImpressaoChequeGER()
        {
            InitializeComponent();

            // Instanciar objeto WebService
            SyraNor.wsTalsaRia.AutenticaWs _autenticaWs = new SyraNor.wsTalsaRia.AutenticaWs();

            _autenticaWs.Usuario = Parametros.Usuario;
            _autenticaWs.Senha = new CryptorEngine().Encrypt(Parametros.Senha, true);
            _autenticaWs.Controle = new CryptorEngine().Encrypt("<CONTROL_KEY>", true);
            _autenticaWs.ApplicationName = Parametros.ApplicationName;
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = _autenticaWs;
        }

        /// <summary>
        /// With a null or empty batch, the form warns the user and closes without loading any data.
        /// </summary>
        private void frmPImpressaoChequeGER_Load(object sender, EventArgs e)
        {
            if ( ( dtCheques == null) || (dtCheques.Rows.Count == 0) )
            {
                Telerik.WinControls.RadMessageBox.Show("Não há pagamentos para a seleção informada.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                this.Close();
                return;
            }

            // The first screen is set up before the back text is read, and the back-text lookup
            // depends on sImpressora.
            Carrega_Tela_Inicial();
            LeParametrosVerso();
        }

        /// <summary>
        /// Shows row 0. The value uses the format "{0:0,0.00}", which keeps at least two integer
        /// digits, so 5 becomes "05.00" and 1234.5 becomes "1,234.50" with culture-specific
        /// separators. ImprimirFrente later converts this label text back to a decimal.
        /// </summary>
        private void Carrega_Tela_Inicial()
        {
            idCheque = Convert.ToInt32(dtCheques.Rows[0]["id"]);
            lblNominal.Text = dtCheques.Rows[0]["favorecido"].ToString();
            lblValor.Text = string.Format("{0:0,0.00}", Convert.ToDecimal(dtCheques.Rows[0]["valor"]));
            dtpDataCheque.Value = dtEmissaoCheque;

            // When nothing is printed, or the cheques go on continuous forms, the back-text option
            // and crossing are both switched off. Otherwise crossing is allowed only for the
            // HP_Laserjet_Colorida printer.
            if (SemImpressaoCheque || FormularioContinuo)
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
                
                if (sImpressora == Impressoras.HP_Laserjet_Colorida.ToString())
                    chkCruzar.Enabled = true;
                else
                    chkCruzar.Enabled = false;
            } 
        }
        
        /// <summary>
        /// Opens the cheque list for ContaBancaria as a modal dialog. In the finally block, a
        /// non-zero code returned by the picker copies its number and series into the fields.
        /// </summary>
        private void lkCheque_Click(object sender, EventArgs e)
        {
            try
            {
                if (olkCheque == null)
                {
                    olkCheque = new TalsaRia.Condominio.Global.frmLCheques((int)SyraNor.AreaFormulario.MenuPagamentosGerencial);
                }
                olkCheque.Seta_Conta_Bancaria(ContaBancaria);
                olkCheque.ShowDialog();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (olkCheque.pCodigo_Retorno != 0)
                {
                    txtNumeroCheque.Text = olkCheque.pCodigo_Retorno.ToString();
                    txtSerie.Text = olkCheque.pSerie_Retorno;
                }
            }
        }

        private bool ValidaAntesImpressao()
        {
            // The date is read once so that the server check uses the same value.
            DateTime dtpDataChq = dtpDataCheque.Value;

            // Valida campos
            if (txtNumeroCheque.Text.Trim() == string.Empty)
            {
                Telerik.WinControls.RadMessageBox.Show("Número do cheque não foi informado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                dtpDataCheque.Focus();
                return false;
            }

            // *************************************************************************************
            // Valida Texto da Folha
            // *************************************************************************************
            if (chkImprimirVerso.Checked)
            {
                if (sImpressora == Impressoras.HP_Laserjet_Colorida.ToString())
                {
                    if ((txtVerso1.Text.Trim() == string.Empty) && (txtVerso2.Text.Trim() == string.Empty))
                    {
                        Telerik.WinControls.RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                        txtVerso1.Focus();
                        return false;
                    }
                }
            }

            if (chkImprimirVerso.Checked)
            {
                // Valida linha 1 a 8 do verso do cheque
                if (sImpressora != Impressoras.HP_Laserjet_Colorida.ToString())
                {
                    if ((txtVerso1.Text.Trim() == string.Empty) && (txtVerso2.Text.Trim() == string.Empty) && (txtVerso3.Text.Trim() == string.Empty) &&
                        (txtVerso4.Text.Trim() == string.Empty) && (txtVerso5.Text.Trim() == string.Empty) && (txtVerso6.Text.Trim() == string.Empty) &&
                        (txtVerso7.Text.Trim() == string.Empty) && (txtVerso8.Text.Trim() == string.Empty))
                    {
                        Telerik.WinControls.RadMessageBox.Show("Texto para ser impresso no verso do cheque não foi informado", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                        txtVerso1.Focus();
                        return false;
                    }
                }
            }

            // Any exception from the server check counts as a failed validation. Its message goes
            // through Utility.Erro before it is shown, and the method returns false.
            if (ochq == null) ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            try
            {
                ochq.ValidaImpressaoCheque_GER(idCheque, dtpDataChq, ContaBancaria, txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(SyraNor.Utility.Erro(Ex.Message), "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passing false locks the number, series, date, lookup and both buttons while printing
        /// runs. btnImprimir_Click restores them in a finally block, so they come back even if
        /// Imprimir throws.
        /// </summary>
        private void MudaStatusControles(bool Status)
        {
            btnImprimir.Enabled = Status;
            btnFechar.Enabled = Status;
            txtNumeroCheque.ReadOnly = !Status;
            txtSerie.ReadOnly = !Status;
            lkCheque.Enabled = Status;
            dtpDataCheque.Enabled = Status;
        }

        private void btnImprimir_Click(object sender, EventArgs e)
        {
            MudaStatusControles(false);
            try
            {
                Imprimir();
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                MudaStatusControles(true);
            }
        }

        /// <summary>
        /// ImprimirFrente returns 0 when the sheet printed correctly, 1 when the user wants the
        /// sheet cancelled, and 2 when the batch should stop on this cheque. On 0, the back is
        /// printed here only for non-matrix printers, then the cheque is confirmed, and a failed
        /// confirmation turns the result into 2. On 1 the sheet is cancelled. Any result other than
        /// 2 moves to the next row, or finishes when no rows remain.
        /// </summary>
        private void Imprimir()
        {
            if (ValidaAntesImpressao())
            {
                int iCondicao = ImprimirFrente();
                if (iCondicao == 0)
                {
                    if ((sImpressora != Impressoras.MatrizInkjetColorida.ToString()) && (sImpressora != Impressoras.MatrizInkjetMonocromatica.ToString()))
                    {
                        ImprimirVerso();
                    }
                    ConfirmaCheque();
                    if (bFalhouConfirmacao) iCondicao = 2;
                }
                if (iCondicao == 1) CancelarCheque();
                if (iCondicao != 2)
                {
                    // *************************************************************************************
                    // Verifica se tem próximo cheque a ser impresso
                    // *************************************************************************************
                    if (!ProximoCheque())
                    {
                        FinalizaImpressao();
                        return;
                    }
                    else
                    {
                        // In no-print mode this message appears each time a following row is
                        // loaded.
                        if (SemImpressaoCheque)
                        {
                            Telerik.WinControls.RadMessageBox.Show("Processamento Concluído.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The server returns a flag. A non-zero flag is a copy number: it is logged for audit and
        /// added to lista_copias. Zero adds nothing. Errors are shown and not rethrown, and only
        /// bFalhouConfirmacao reports them to Imprimir.
        /// </summary>
        private void ConfirmaCheque()
        {
            // *************************************************************************************
            // Confirma cheque impresso
            // *************************************************************************************
            int iflag = 0;
            bFalhouConfirmacao = true;
            if (ochq == null)ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            try
            {
                iflag = ochq.Confirma_Emissao_Cheque_GER(idCheque, ContaBancaria, txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text), dtpDataCheque.Value.Date);
                bFalhouConfirmacao = false;

                if (lista_copias == null) lista_copias = new List<int>();
                if (iflag != 0)
                {
                    // Grava log para auditoria
                    ochq.GravarLogChq_GER(ContaBancaria.ToString(), txtSerie.Text, txtNumeroCheque.Text, lblNominal.Text, lblValor.Text, dtpDataCheque.Value.ToString("dd/MM/yyyy"), iflag.ToString(), false);
                    lista_copias.Add(iflag);
                }
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Cancels the sheet at the server and writes an audit log entry with an empty copy number
        /// and the final argument set to true. Errors are only shown, so Imprimir still moves on to
        /// the next row.
        /// </summary>
        private void CancelarCheque()
        {
            if (ochq == null) ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            try
            {
                ochq.Cancela_Cheque(idCheque, ContaBancaria, txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));

                // Grava log para auditoria
                ochq.GravarLogChq_GER(ContaBancaria.ToString(), txtSerie.Text, txtNumeroCheque.Text, lblNominal.Text, lblValor.Text, dtpDataCheque.Value.ToString("dd/MM/yyyy"), string.Empty, true);
             }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Returns false on the last row and changes nothing. With 3 rows and idrow 2, 2 &gt;= 2
        /// returns false. Otherwise it loads the next row and asks the server for the next unused
        /// number after the current series and number, then updates each field whose returned
        /// element is not null. It returns true even when that lookup fails, in which case the old
        /// number stays on screen.
        /// </summary>
        private bool ProximoCheque()
        {
            if (idrow >= dtCheques.Rows.Count - 1)
            {
                return false;
            }
            else
            {
                idrow++;
                idCheque = Convert.ToInt32(dtCheques.Rows[idrow]["id"]);
                lblNominal.Text = dtCheques.Rows[idrow]["favorecido"].ToString();
                lblValor.Text = string.Format("{0:0,0.00}", Convert.ToDecimal(dtCheques.Rows[idrow]["valor"]));

                // *************************************************************************************
                // Obtém a próxima numeração do cheque sem usar 
                // *************************************************************************************
                if (ochq == null) ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                try
                {
                    object[] ProximoCheque = ochq.ProximoCheque(ContaBancaria, (object)txtSerie.Text, Convert.ToInt32(txtNumeroCheque.Text));
                    if (ProximoCheque != null)
                    {
                        if (ProximoCheque[0] != null) txtSerie.Text = ProximoCheque[0].ToString();
                        if (ProximoCheque[1] != null) txtNumeroCheque.Text = ProximoCheque[1].ToString();

                        this.Refresh();

                        // In continuous-form mode this call prints the new row at once, so one
                        // click prints the whole batch. The nested calls end by reaching
                        // FinalizaImpressao after the last row.
                        if (FormularioContinuo) Imprimir();
                    }
                }
                catch (Exception Ex)
                {
                    Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                }
            } // NOVO CHEQUE

            return true;
        }

        /// <summary>
        /// When any copies were recorded, continuous-form mode first sends the accumulated cheques
        /// to the Windows printer, and then the user is asked about the copies report. Releasing
        /// the bank account sets both flags before Close, so FormClosing does not ask again and
        /// FormClosed does not run this method a second time. If the release fails, the form stays
        /// open with bLiberou still false.
        /// </summary>
        private void FinalizaImpressao()
        {
            // *************************************************************************************
            // Pergunta de cópia dos cheques
            // *************************************************************************************
            string sMensagemCop = MontaMensagemCopias();
            if (sMensagemCop != string.Empty)
            {
                if (FormularioContinuo)
                {
                    ImprimirImpressoraWindows();
                    // Devido ao Stimulsoft Report mantém uma instância da classe do cheque depois de imprimir. Sendo assim não poderá ser feito nova impressão sem fechar e reabrir a tela.
                    oCheque = null;
                }
                if (Telerik.WinControls.RadMessageBox.Show(sMensagemCop, "Pergunta",
                        MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                {
                    MontaRelatorioFichasPagamentos();
                }
            }

            if (ochq == null) ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            try
            {
                // *************************************************************************************
                // Libera flag ocupado da tabela banco
                // *************************************************************************************
                ochq.LiberaContaBancaria_Cheque_GER(ContaBancaria);
                bLiberou = true;
                TerminouProc = true;
                Close();
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// In no-print mode it returns 0 at once, so the cheque is still confirmed without anything
        /// being printed. Matrix and inkjet printers build, or in continuous mode update, one
        /// Cheques object, and crossing is forced off. Other printers build a new object from
        /// Config and ask the user to position the sheet. A non-"OK" result from Imprimir is error
        /// text and returns 2.
        /// </summary>
        private int ImprimirFrente()
        {
            if (SemImpressaoCheque) return 0;

            // *************************************************************************************
            // Imprime cheque da frente
            // *************************************************************************************
            ListaImpressora nomeimpressora = new ListaImpressora();
            string sPagina = string.Empty;
            if (this.Config.Length > 6) sPagina = this.Config[6];

            if ((sImpressora == Impressoras.MatrizInkjetColorida.ToString()) || (sImpressora == Impressoras.MatrizInkjetMonocromatica.ToString()))
            {
                if ((!FormularioContinuo) || (oCheque == null))
                {
                    // The first argument is true only for the monochrome matrix printer.
                    oCheque = new Cheques((sImpressora == Impressoras.MatrizInkjetMonocromatica.ToString() ? true : false),
                                      FormularioContinuo,
                                      nomeimpressora.GetImpressora(sImpressora, ""),
                                      Convert.ToInt32(txtNumeroCheque.Text),
                                      Convert.ToInt32(dtCheques.Rows[idrow]["banco"]),
                                      dtCheques.Rows[idrow]["cidade"].ToString(),
                                      dtpDataCheque.Value.Date,
                                      lblNominal.Text,
                                      Convert.ToDecimal(lblValor.Text));
                }
                else if (FormularioContinuo)
                {
                    oCheque.Numero_Cheque = Convert.ToInt32(txtNumeroCheque.Text);
                    oCheque.Banco = Convert.ToInt32(dtCheques.Rows[idrow]["banco"]);
                    oCheque.Cidade = dtCheques.Rows[idrow]["cidade"].ToString();
                    oCheque.Data = dtpDataCheque.Value.Date;
                    oCheque.Favorecido = lblNominal.Text;
                    oCheque.Valor = Convert.ToDecimal(lblValor.Text);
                }
                
                oCheque.AnoQuatroDigitos = true;
                oCheque.CruzarCheque = false;
            }
            else
            {
                // Passes Config entries 1, 2, 4, 3 and 5 in that order, followed by the printer
                // chosen with the optional page name.
                oCheque = new Cheques(this.Config[1].ToString(),
                                      this.Config[2].ToString(),
                                      this.Config[4].ToString(),
                                      this.Config[3].ToString(),
                                      this.Config[5].ToString(),
                                      nomeimpressora.GetImpressora(sImpressora, sPagina),
                                      Convert.ToInt32(dtCheques.Rows[idrow]["banco"]),
                                      dtCheques.Rows[idrow]["cidade"].ToString(),
                                      dtpDataCheque.Value.Date,
                                      lblNominal.Text,
                                      Convert.ToDecimal(lblValor.Text));
                oCheque.AnoQuatroDigitos = true;
                oCheque.CruzarCheque = chkCruzar.Checked;

                Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
            }

            string vlRet = string.Empty;
            vlRet = oCheque.Imprimir();
            if (vlRet == "OK")
            {
                // On matrix and inkjet printers the back is printed in graphic mode here, and the
                // cheque is stored in dtCheque. Outside continuous mode the report is shown at
                // once. Continuous mode instead prints everything in FinalizaImpressao.
                if ((sImpressora == Impressoras.MatrizInkjetColorida.ToString()) || (sImpressora == Impressoras.MatrizInkjetMonocromatica.ToString()))
                {
                    // Faz impressão do verso em modo gráfico
                    ImprimirVerso();

                    oCheque.Grava_Cheque_dtCheque();

                    // Testa se é para mostrar um preview ou imprimir direto para a impressora
                    if (!FormularioContinuo)
                    {
                        ImprimirImpressoraWindows();
                    }
                }

                // Continuous forms skip the user's check and count every sheet as printed
                // correctly.
                if (FormularioContinuo)
                {
                    return 0;
                }

                // *************************************************************************************
                // Verifica se impressao correu bem
                // *************************************************************************************
                if (Telerik.WinControls.RadMessageBox.Show("O Cheque foi impresso corretamente ?", "Atenção",
                    MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                {
                    return 0;
                }
                else
                {
                    // Cancela folha do cheque
                    if (Telerik.WinControls.RadMessageBox.Show("Deseja cancelar a folha do cheque ?", "Atenção",
                        MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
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
                Telerik.WinControls.RadMessageBox.Show(vlRet, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return 2;
            }
        }

        /// <summary>
        /// Builds the Stimulsoft report on the server from oCheque.dtCheque, using the bank of the
        /// current row. Sheet mode opens a modal preview, and continuous mode opens the dot-matrix
        /// viewer. oCheque must already have been filled by ImprimirFrente.
        /// </summary>
        private void ImprimirImpressoraWindows()
        {
            if (ochq == null) ochq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            // *************************************************************************************
            // Imprime cheque na própria impressora do sistema operacional
            // *************************************************************************************
            report = ochq.ImprimirCheque(Convert.ToInt32(dtCheques.Rows[idrow]["banco"]), ContaBancaria, (sImpressora == Impressoras.MatrizInkjetMonocromatica.ToString() ? true : false), oCheque.dtCheque);
            StiOptions.Viewer.ViewerTitle = "IXBETRO Complementos - Visualizador de Relatórios";
            StiOptions.Viewer.DotMatrix.AutoRefresh = true;
            StiOptions.Viewer.DotMatrix.ShowInTaskbar = false;

            if (!FormularioContinuo)
            {
                report.Show(true);
            }
            else
            {
                report.ShowDotMatrix(true);
            }
        }

        /// <summary>
        /// Does nothing unless the back option is checked. All eight lines are copied, whichever of
        /// them are enabled. On matrix printers the result is not checked here. On other printers
        /// the user checks the output, and each yes to reprinting calls the method again until the
        /// user accepts the print or declines. The result never reaches Imprimir, so confirmation
        /// goes ahead either way.
        /// </summary>
        private void ImprimirVerso()
        {
            if (!chkImprimirVerso.Checked) return;

            oCheque.Verso1 = txtVerso1.Text;
            oCheque.Verso2 = txtVerso2.Text;
            oCheque.Verso3 = txtVerso3.Text;
            oCheque.Verso4 = txtVerso4.Text;
            oCheque.Verso5 = txtVerso5.Text;
            oCheque.Verso6 = txtVerso6.Text;
            oCheque.Verso7 = txtVerso7.Text;
            oCheque.Verso8 = txtVerso8.Text;
            string vlRet = string.Empty;
            if (sImpressora == Impressoras.MatrizInkjetColorida.ToString() || sImpressora == Impressoras.MatrizInkjetMonocromatica.ToString())
            {
                vlRet = oCheque.ImprimirVerso();
            }
            else
            {
                Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão do verso e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                vlRet = oCheque.ImprimirVerso();
                if (vlRet != "OK")
                {
                    Telerik.WinControls.RadMessageBox.Show(vlRet, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    return;
                }
                if (Telerik.WinControls.RadMessageBox.Show( "O Verso do cheque foi impresso corretamente ?", "Atenção",
                    MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                {
                    return;
                }
                if (Telerik.WinControls.RadMessageBox.Show("Deseja imprimir o verso do cheque novamente ?", "Atenção",
                        MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
                {
                    ImprimirVerso();
                }
            }
        }

        private void radCheckBox1_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            if (chkImprimirVerso.Checked)
            {
                if (sImpressora.Contains(GoCheque.Impressoras.HP_Laserjet_Colorida.ToString()))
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

        private void btnFechar_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Skipped after a successful finalize. Otherwise the user must confirm, and a No cancels
        /// the close. If showing the question throws, the close goes ahead.
        /// </summary>
        private void frmPImpressaoChequeGER_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(TerminouProc)
            {
                return;
            }
            try
            {
                if (Telerik.WinControls.RadMessageBox.Show("Deseja realmente fechar a tela de impressão do cheque ?", "Pergunta",
                        MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// If the bank account was never released, the copies question and the release still run
        /// when the form closes midway.
        /// </summary>
        private void frmPImpressaoChequeGER_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!bLiberou)
                FinalizaImpressao();
        }

        /// <summary>
        /// Returns an empty string for a null or empty list and a singular message for one copy.
        /// Runs of consecutive numbers are collapsed. For [5,6,7,10]: "5", then 6 adds " até #", 7
        /// keeps it, 10 replaces "#" with 7 and appends ", 10", giving "5 até 7, 10".
        /// </summary>
        private string MontaMensagemCopias()
        {
            if (lista_copias == null) return string.Empty;
            if (lista_copias.Count == 0) return string.Empty;
            if (lista_copias.Count == 1) return ("Processado cheque com a seguinte numeração de cópia: " + lista_copias[0].ToString() + "\nDeseja Imprimir a cópia do cheque ?");

            string sCopias = string.Empty;
            int ivlSeq = 0;
            for (int i = 0; i < lista_copias.Count; i++)
            {
                // The test for zero only spots the first item, because ConfirmaCheque never adds a
                // copy number of zero.
                if (ivlSeq == 0)
                {
                    sCopias = lista_copias[i].ToString();
                }
                else
                {
                    if (lista_copias[i] == ivlSeq + 1)
                    {
                        if (!sCopias.Contains(" até #"))
                            sCopias = sCopias + " até #";
                    }
                    else
                    {
                        if (sCopias.Contains(" até #"))
                        {
                            sCopias = sCopias.Replace("#", ivlSeq.ToString());
                        }
                        sCopias = sCopias + ", " + lista_copias[i].ToString();
                    }
                }
                ivlSeq = lista_copias[i];
            }
            // Closes a run still open at the end. For [5,6,9,10] the string "5 até 6, 9 até #"
            // becomes "5 até 6, 9 até 10".
            sCopias = sCopias.Replace("#", ivlSeq.ToString());
            return "Processados cheques com as seguintes numerações de cópias:\n" + sCopias + "\n\nDeseja Imprimir as cópias dos cheques ?";
        }

        /// <summary>
        /// Shows the waiting bar, prints the payment records for the bank account and form area
        /// through FichasPagamentos, then hides the bar.
        /// </summary>
        private void MontaRelatorioFichasPagamentos()
        {
            try
            {
                LigaDesligaBarra(true);

                TalsaRia.App_Code.FichasPagamentos fpag = new FichasPagamentos(ContaBancaria, (int)AreaFormulario.MenuPagamentosGerencial);
                fpag.Imprimir();

                LigaDesligaBarra(false);
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Moves the bar to the row of the print button and swaps it with the two buttons. Refresh
        /// repaints the form before the blocking work starts, and then the animation starts or
        /// stops.
        /// </summary>
        private void LigaDesligaBarra(bool bStatus)
        {
            int iy = btnImprimir.Location.Y;
            waitbar.Location = new Point(waitbar.Location.X, iy);
            btnImprimir.Visible = !bStatus;
            btnFechar.Visible = !bStatus;
            waitbar.Visible = bStatus;
            this.Refresh();
            if (bStatus)
                waitbar.StartWaiting();
            else
                waitbar.StopWaiting();
        }

        /// <summary>
        /// Saves each line as parameter VERSOCHEQUE1 to 8 for this form area, client and user. If
        /// one call fails, the remaining saves are skipped and the error is shown.
        /// </summary>
        private void btnGravaVerso_Click(object sender, EventArgs e)
        {
            try
            {
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE1", txtVerso1.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE2", txtVerso2.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE3", txtVerso3.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE4", txtVerso4.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE5", txtVerso5.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE6", txtVerso6.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE7", txtVerso7.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, "VERSOCHEQUE8", txtVerso8.Text, null, (int)SyraNor.AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Not run in no-print mode. The HP laser printer asks for two parameter names and other
        /// printers ask for eight, sent as a quoted, comma-separated list.
        /// </summary>
        private void LeParametrosVerso()
        {
            if (SemImpressaoCheque) return;

            // LeParametros
            string sParam = string.Empty;
            if ( sImpressora == Impressoras.HP_Laserjet_Colorida.ToString() )
            {
                sParam = "'VERSOCHEQUE1','VERSOCHEQUE2'"; 
            }
            else
            {
                sParam = "'VERSOCHEQUE1','VERSOCHEQUE2','VERSOCHEQUE3','VERSOCHEQUE4','VERSOCHEQUE5','VERSOCHEQUE6','VERSOCHEQUE7','VERSOCHEQUE8'"; 
            }

            // Le parametros
            try
            {
                object[] retParam = oComplementos.ListaParametrosValor(0, sParam, (int) AreaFormulario.MenuPagamentosGerencial, Parametros.IdentifCliente, Parametros.Usuario);
                if ((retParam != null) && (retParam.Length > 0))
                {
                    // Steps by two so that retParam[i] is always a name and retParam[i + 1] is its
                    // value.
                    for (int i = 0; i < retParam.Length; i = i + 2)
                    {
                        if (retParam[i].ToString() == "VERSOCHEQUE1") txtVerso1.Text = retParam[i + 1].ToString();
                        else if (retParam[i].ToString() == "VERSOCHEQUE2") txtVerso2.Text = retParam[i + 1].ToString();
                        else if (retParam[i].ToString() == "VERSOCHEQUE3") txtVerso3.Text = retParam[i + 1].ToString();
                        else if (retParam[i].ToString() == "VERSOCHEQUE4") txtVerso4.Text = retParam[i + 1].ToString();
                        else if (retParam[i].ToString() == "VERSOCHEQUE5") txtVerso5.Text = retParam[i + 1].ToString();
                        else if (retParam[i].ToString() == "VERSOCHEQUE6") txtVerso6.Text = retParam[i + 1].ToString();
                        else if (retParam[i].ToString() == "VERSOCHEQUE7") txtVerso7.Text = retParam[i + 1].ToString();
                        else if (retParam[i].ToString() == "VERSOCHEQUE8") txtVerso8.Text = retParam[i + 1].ToString();
                    }
                }
            }
            catch (Exception Ex)
            {
                Telerik.WinControls.RadMessageBox.Show(Ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
    }
}

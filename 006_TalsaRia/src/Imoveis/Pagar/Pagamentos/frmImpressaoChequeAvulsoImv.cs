/*
 * Builds and prints a standalone cheque from pending payment entries picked by the user. The
 * caller fills the public fields before the form loads: Load takes the cheque id from column 0 of
 * the first row of `_dtCheque` and the printer name from `Config[0]`. Filtering loads the
 * candidate entries through `Cheque.ChequeAvulso_ListaIMV`, and marking rows keeps the running
 * total in `ValorCheque`. Printing runs in this order: local checks, writing the favorecido and
 * entries to the auxiliary cheque, server validation, printing the front and back, then confirming
 * or cancelling the sheet. `FinalizaImpressao` then releases the bank account and closes the form.
 * Closing the form any other way also releases the account, through FormClosed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Stimulsoft.Report;
using GoCheque;
using SyraNor;
using TalsaRia.Imoveis.Global;

namespace TalsaRia.Imoveis.Pagar.Pagamentos
{
    public partial class frmImpressaoChequeAvulsoImv : Telerik.WinControls.UI.RadForm
    {
        //Usados em telas de chamada
        public string[] Config;
        /// <summary>
        /// Must hold at least one row. Column 0 of that row gives `_IdCheque`, and its "banco" and
        /// "cidade" columns feed the printing classes.
        /// </summary>
        public DataTable _dtCheque;
        public DateTime _DataEmissao;
        public int _ContaBancaria;
        public int _NumeroCheque;
        public string _Serie = string.Empty;
        public bool _ImprimirVerso = false;
        public bool _CruzarCheque = false;
        public string _Verso1 = string.Empty;
        public string _Verso2 = string.Empty;
        public string _Verso3 = string.Empty;
        public string _Verso4 = string.Empty;
        public string _Verso5 = string.Empty;
        public string _Verso6 = string.Empty;
        public string _Verso7 = string.Empty;
        public string _Verso8 = string.Empty;
        /// <summary>
        /// When true, `ImprimirFrente` returns 0 and `ImprimirVerso` returns at once, so the cheque
        /// is confirmed without touching the printer.
        /// </summary>
        public bool SemImpressaoCheque = false;
        /// <summary>
        /// Passed to the CEM `Cheques` constructor, and chooses between the dot-matrix viewer and
        /// the normal viewer in `ImprimirImpressoraWindows`.
        /// </summary>
        public bool _FormularioContinuo = false;
        //Dados do cheque
        private StiReport report = null; //objeto do Stimulsoft
        /// <summary>
        /// Auxiliary cheque id, read in Load and passed to every server call on this cheque.
        /// </summary>
        private int _IdCheque = 0;
        private DataTable dtLista = null;//lista de lançamentos a pagar para compor o cheque
        /// <summary>
        /// Kept after the first lookup, so both locador buttons reuse the same dialog instance and
        /// its last `pCodigo_Retorno`.
        /// </summary>
        private frmLLocadores oLocador = null;
        /// <summary>
        /// Created lazily on first filter, and in `FinalizaImpressao` or
        /// `ImprimirImpressoraWindows` if still missing. `dtLista` is only filled after it exists,
        /// so the print path can rely on it.
        /// </summary>
        private Cheque oChq = null;
        /// <summary>
        /// Set only after the account is released, so FormClosing stops asking for confirmation.
        /// </summary>
        private bool TerminouProc = false; //verifica se terminou os processos
        /// <summary>
        /// Stops FormClosed from releasing the bank account a second time after `FinalizaImpressao`
        /// has done it.
        /// </summary>
        private bool bLiberou = false;
        private Cheques oCheque = null;
        /// <summary>
        /// Running total of marked entries, kept by `rgvLista_RowValidating` and `MarcaDesmarca`
        /// and checked against the grid by `VerificaTotalCheque`.
        /// </summary>
        private decimal ValorCheque;
        /// <summary>
        /// Compared with the names of the `Impressoras` CEM values to choose the printing path.
        /// </summary>
        private string sImpressora = string.Empty;
        /// <summary>
        /// Set by any cell change, so RowValidating only adjusts the total when a row was really
        /// edited and not each time focus leaves a row.
        /// </summary>
        private bool bIncluiu = false;
        /// <summary>
        /// Copy number returned on confirmation. A nonzero value makes `FinalizaImpressao` offer
        /// the payment-sheet report.
        /// </summary>
        private int nro_copia;

        public frmImpressaoChequeAvulsoImv()
        {
            InitializeComponent();
        }

        private void frmImpressaoChequeAvulsoImv_Load(object sender, EventArgs e)
        {
            // Throws if `_dtCheque` is empty, before any label is filled.
            _IdCheque = Convert.ToInt32(_dtCheque.Rows[0][0]);
            lblEmissao.Text = _DataEmissao.ToString("dd/MM/yyyy");
            lblContaBancaria.Text = _ContaBancaria.ToString();
            lblSerie.Text = _Serie;
            lblNumeroCheque.Text = _NumeroCheque.ToString();
            lblTotalCheque.Text = "0,00";
            ValorCheque = 0;

            // Defaults cover locadores 1 to 999999 and due dates from 1900 to today, so a first
            // filter with no changes lists everything. "01/01/1900" reads as January 1 whether the
            // culture puts day or month first.
            txtLocaIni.Text = "1";
            txtLocaFin.Text = "999999";
            dtpConta_Inicial.Value = Convert.ToDateTime("01/01/1900");
            dtpConta_Final.Value = System.DateTime.Now;

            // `Config` needs at least one element here. The non-CEM path of `ImprimirFrente` also
            // reads indices 1 to 5, and index 6 if present.
            sImpressora = this.Config[0];
        }

        #region Eventos Controles

        private void lkLocadorIni_Click(object sender, EventArgs e)
        {
            lkLocador(txtLocaIni);
        }

        private void lkLocadorFin_Click(object sender, EventArgs e)
        {
            lkLocador(txtLocaFin);
        }

        /// <summary>
        /// Shows the locador lookup dialog and, when it returns a nonzero code, writes that code
        /// into the given masked box and focuses it. A zero code leaves the box as it was.
        /// </summary>
        private void lkLocador(object Controle)
        {
            try
            {
                if (oLocador == null)
                {
                    oLocador = new frmLLocadores();
                }
                oLocador.ShowDialog();
            }
            catch(Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (oLocador.pCodigo_Retorno != 0)
                {
                    (Controle as Telerik.WinControls.UI.RadMaskedEditBox).Text = oLocador.pCodigo_Retorno.ToString();
                    (Controle as Telerik.WinControls.UI.RadMaskedEditBox).Focus();
                }
            }
        }

        /// <summary>
        /// Only while the box is checked may the user type the favorecido. Otherwise the grid
        /// selection fills it.
        /// </summary>
        private void ckAlterarFavorecido_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (ckAlterarFavorecido.Checked)
            {
                txtFavorecido.ReadOnly = false;
                txtFavorecido.Focus();
                return;
            }
            txtFavorecido.ReadOnly = true;
        }

        private void btnFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion



        #region Validações do Form

        /// <summary>
        /// Asks for confirmation unless the print flow has finished. Answering No cancels the
        /// close. Any error from the dialog is swallowed, so the close goes on.
        /// </summary>
        private void frmImpressaoChequeAvulsoImv_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TerminouProc)
            {
                return;
            }
            try
            {
                if (RadMessageBox.Show("Deseja realmente fechar a tela de impressão do cheque avulso ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases the bank account when the form closes without `FinalizaImpressao` having done
        /// it. This also covers the close-button path.
        /// </summary>
        private void frmImpressaoChequeAvulsoImv_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!bLiberou)
            {
                FinalizaImpressao();
            }
        }

        /// <summary>
        /// Returns false after warning and focusing the bad field. Dates are compared by day only,
        /// so a final value of 10/05 09:00 against an initial value of 10/05 15:00 passes. Locador
        /// bounds come from six-digit masked boxes: an empty box or "0" is rejected, and 500 to 20
        /// is rejected as a reversed range.
        /// </summary>
        private bool Validacao()
        {
            DateTime Dt = dtpConta_Inicial.Value;
            Dt = dtpConta_Inicial.Value;
            Dt = dtpConta_Final.Value;
            Dt = dtpConta_Final.Value.Date;
            if (Dt.CompareTo(dtpConta_Inicial.Value.Date) < 0)
            {
                RadMessageBox.Show("Data final para contas vencidas não pode ser menor que a data inicial.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                dtpConta_Final.Focus();
                return false;
            }

            if (txtLocaIni.Text.Trim() == string.Empty || txtLocaIni.Text.Trim() == "0")
            {
                RadMessageBox.Show("Locador inicial não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                txtLocaIni.Focus();
                return false;
            }
            if (txtLocaFin.Text.Trim() == string.Empty || txtLocaFin.Text.Trim() == "0")
            {
                RadMessageBox.Show("Locador final não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                txtLocaFin.Focus();
                return false;
            }
            if (Convert.ToInt32(txtLocaFin.Text).CompareTo(Convert.ToInt32(txtLocaIni.Text)) < 0)
            {
                RadMessageBox.Show("Locador final não pode ser menor que o locador inicial.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                txtLocaFin.Focus();
                return false;
            }
            return true;
        }
        #endregion

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled during the query. The finally block turns it back on even when
                // validation returns early.
                btnFiltrar.Enabled = false;
                if (!Validacao())
                {
                    return;
                }

                if (oChq == null)
                {
                    oChq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                }
                // A new list replaces the previous marks, so the total and the favorecido (unless
                // overridden) are reset below.
                dtLista = oChq.ChequeAvulso_ListaIMV(_IdCheque, _ContaBancaria, dtpConta_Inicial.Value, dtpConta_Final.Value, Convert.ToInt32(txtLocaIni.Text), Convert.ToInt32(txtLocaFin.Text));
                if (dtLista == null || dtLista.Rows.Count == 0)
                {
                    RadMessageBox.Show("Não há pagamentos para a seleção informada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                }
                // Bound even when empty, so an empty result clears the old rows from the grid.
                rgvLista.DataSource = dtLista;

                ValorCheque = 0;
                if (!ckAlterarFavorecido.Checked)
                {
                    txtFavorecido.Text = string.Empty;
                }
                lblTotalCheque.Text = "0,00";
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                btnFiltrar.Enabled = true;
            }
            
        }

        private void rgvLista_Leave(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit to the grid when focus moves to the buttons.
            rgvLista.EndEdit();
        }

        private void rgvLista_CellValueChanged(object sender, GridViewCellEventArgs e)
        {
            bIncluiu = true;
        }

        /// <summary>
        /// Adjusts `ValorCheque` by the row's value when its "incluir" cell changed: marking adds
        /// and unmarking subtracts. For example, marking 100 and 250 gives 350, and unmarking 100
        /// leaves 250. The value is read from the grid's first selected row, and the favorecido
        /// from `e.Row`.
        /// </summary>
        private void rgvLista_RowValidating(object sender, RowValidatingEventArgs e)
        {
            if (!bIncluiu)
            {
                return;
            }

            string sFavor = e.Row.Cells["favorecido"].Value.ToString().Trim();
            decimal dValorLancto = Convert.ToDecimal(rgvLista.SelectedRows[0].Cells["valor"].Value);

            if (Convert.ToBoolean(e.Row.Cells["incluir"].Value))
            {
                // The first marked entry sets the favorecido. Later entries with a different name
                // need the user's approval.
                if (txtFavorecido.Text.Trim() == string.Empty)
                {
                    txtFavorecido.Text = sFavor;
                }
                else if (txtFavorecido.Text.Trim() != sFavor)
                {
                    // Declining unmarks the row, keeps focus on it and leaves the total unchanged.
                    if (RadMessageBox.Show("O favorecido do lançamento selecionado é diferente do lançamento anterior.\nDeseja incluí-lo assim mesmo ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Info) == System.Windows.Forms.DialogResult.No)
                    {
                        e.Row.Cells["incluir"].Value = false;
                        e.Cancel = true;
                        bIncluiu = false;
                        return;
                    }
                }
                ValorCheque += dValorLancto;
            }
            else
            {
                ValorCheque -= dValorLancto;
                // When the total drops back to zero and the name is not overridden, the favorecido
                // is cleared so the next marked row sets it again.
                if (ValorCheque == 0 && !ckAlterarFavorecido.Checked)
                {
                    txtFavorecido.Text = "";
                }
            }

            // The "c" format uses the current culture's currency symbol and separators.
            this.lblTotalCheque.Text = ValorCheque.ToString("c");
            bIncluiu = false;
        }

        private void btnMarcar_Click(object sender, EventArgs e)
        {
            MarcaDesmarca(true);
        }

        private void btnDesmarcar_Click(object sender, EventArgs e)
        {
            MarcaDesmarca(false);
        }

        /// <summary>
        /// Rebuilds `ValorCheque` from zero over every list row. Marking asks about each row whose
        /// favorecido differs from the current one: No leaves that row unmarked and goes on, and
        /// Cancel stops the loop. Rows after a Cancel keep their earlier "incluir" value, but their
        /// values are not added. Unmarking sets every row false and leaves the total at zero,
        /// without clearing the favorecido.
        /// </summary>
        private void MarcaDesmarca(bool Marca)
        {
            if (dtLista == null || dtLista.Rows.Count == 0)
            {
                return;
            }

            ValorCheque = 0;
            bool bIncluir = false;
            string sFavor = string.Empty;
            foreach (DataRow oRow in dtLista.Rows)
            {
                if (Marca)
                {
                    bIncluir = true;
                    sFavor = oRow["favorecido"].ToString().Trim();
                    if (txtFavorecido.Text.Trim() == string.Empty)
                    {
                        txtFavorecido.Text = sFavor;
                        // Repaints so the favorecido is shown before any question dialog that
                        // follows.
                        this.Refresh();
                    }
                    else if (txtFavorecido.Text.Trim() != sFavor)
                    {
                        DialogResult Dr = RadMessageBox.Show("O favorecido " + sFavor + " é diferente do favorecido anterior.\nDeseja incluí-lo assim mesmo ?", "Pergunta", MessageBoxButtons.YesNoCancel, RadMessageIcon.Info);
                        if (Dr == DialogResult.No)
                        {
                            bIncluir = false;
                            oRow["incluir"] = false;
                        }
                        else if (Dr == DialogResult.Cancel)
                        {
                            bIncluir = false;
                            break;
                        }
                    }
                    if (bIncluir)
                    {
                        oRow["incluir"] = true;
                        ValorCheque += Convert.ToDecimal(oRow["valor"]);
                    }
                }
                else
                {
                    oRow["incluir"] = false;
                }
            }
            this.lblTotalCheque.Text = ValorCheque.ToString("c");
        }

        /// <summary>
        /// Sums the value of rows selected by "incluir=1" and returns true only if the sum equals
        /// `ValorCheque`. An empty or missing list returns false. This catches totals left out of
        /// step by a cancelled bulk mark or a grid edit.
        /// </summary>
        private bool VerificaTotalCheque()
        {
            if (dtLista == null || dtLista.Rows.Count == 0)
            {
                return false;
            }
            decimal dValorTot = 0;
            DataRow[] oRow = dtLista.Select("incluir=1");
            foreach (DataRow oLinha in oRow)
            {
                dValorTot += Convert.ToDecimal(oLinha["valor"]);
            }
            if (dValorTot != ValorCheque)
            {
                return false;
            }
            return true;
        }

        private void btnImprimir_Click(object sender, EventArgs e)
        {
            try
            {
                // Both buttons stay disabled during the whole flow and are turned back on in
                // finally, including on early returns.
                btnImprimir.Enabled = false;
                btnFechar.Enabled = false;

                //Validações
                if (dtLista == null || dtLista.Rows.Count == 0)
                {
                    RadMessageBox.Show("Não existe nenhum lançamento na lista.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }
                // Commits edited rows in the table before selecting the marked ones.
                dtLista.AcceptChanges();
                if (dtLista.Select("incluir=1").Length == 0)
                {
                    RadMessageBox.Show("Nenhum lançamento foi marcado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }
                if (txtFavorecido.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("O favorecido não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }
                if (ValorCheque <= 0)
                {
                    RadMessageBox.Show("O valor total do cheque não pode ser menor ou igual a zero.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }
                if (!VerificaTotalCheque())
                {
                    RadMessageBox.Show("O valor total do cheque é diferente do valor total dos lançamentos marcados.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }
                //Execução
                Atualiza_Cheque_Avulso();
                if (ValidaAntesImpressao())
                {
                    Inicia_Impressao();
                }

            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                btnImprimir.Enabled = true;
                btnFechar.Enabled = true;
            }
        }

        /// <summary>
        /// Stores the favorecido and total on the auxiliary cheque, then each marked entry with its
        /// number and value. A failure is rethrown with only its message, which the print handler
        /// shows.
        /// </summary>
        private void Atualiza_Cheque_Avulso()
        {
            try
            {
                //Atualiza o cheque auxiliar com o favorecido e o valor total do cheque
                oChq.Atualiza_Cheque_Aux(_IdCheque, txtFavorecido.Text.Trim(), ValorCheque);

                //Atualiza os lançamentos do cheque na tabela auxiliar
                DataRow[] dRows = dtLista.Select("incluir=1");
                foreach (DataRow oRow in dRows)
                {
                    oChq.Atualiza_Lanctos_Cheque_Aux(_IdCheque, Convert.ToInt32(oRow["nrolancto"]), Convert.ToDecimal(oRow["valor"]));
                }
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Server-side check of date, account, series and number. Its exception message is shown as
        /// a warning and the method returns false.
        /// </summary>
        private bool ValidaAntesImpressao()
        {
            try
            {
                oChq.ValidaImpressaoCheque(_IdCheque, _DataEmissao, _ContaBancaria, _Serie, _NumeroCheque);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Result codes from `ImprimirFrente` are 0 (printed correctly: back side, then confirm), 1
        /// (sheet cancelled) and 2 (not printed). Codes 0 and 1 finish and close. Code 2 keeps the
        /// form open with the account still held, so the user can try again.
        /// </summary>
        private void Inicia_Impressao()
        {
            if (ValidaAntesImpressao())
            {
                int i = ImprimirFrente();
                if (i == 0)
                {
                    // CEM printers have already printed the back inside `ImprimirFrente`, so only
                    // other printers print it here.
                    if (sImpressora != Impressoras.CEMAutenticacao.ToString() & sImpressora != Impressoras.CEMAutenticacaoInvertida.ToString())
                    {
                        ImprimirVerso();
                    }
                    ConfirmaCheque();
                }
                if (i == 1)
                {
                    CancelarCheque();
                }
                if (i != 2)
                {
                    FinalizaImpressao();
                }
            }

        }

        private void ConfirmaCheque()
        {
            //Confirma Nro do cheque na tabela CHEQUE da base de dados
            nro_copia = 0;
            try
            {
                nro_copia = oChq.Confirma_Emissao_ChequeIMV(_IdCheque, _ContaBancaria, _Serie, Convert.ToInt32(_NumeroCheque), _DataEmissao.Date);
                // The log is written only when the server returned a copy number.
                if (nro_copia != 0)
                {
                    oChq.GravarLogChq(_ContaBancaria.ToString(), _Serie.ToString(), _NumeroCheque.ToString(), txtFavorecido.Text.ToString(), ValorCheque.ToString(), _DataEmissao.ToString("dd/MM/yyyy"), nro_copia.ToString(), false, true, 90);
                }
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        private void CancelarCheque()
        {
            //Cancela Tabela Cheque Cabecalho na base de dados
            try
            {
                oChq.Cancela_Cheque(_IdCheque, _ContaBancaria, _Serie, _NumeroCheque);
                // Logged with an empty copy number and the first flag true, unlike the
                // confirmation log.
                oChq.GravarLogChq(_ContaBancaria.ToString(), _Serie.ToString(), _NumeroCheque.ToString(), txtFavorecido.Text.ToString(), ValorCheque.ToString(), _DataEmissao.ToString("dd/MM/yyyy"), string.Empty, true, true, 90);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        private string MontaMensagemCopias()
        {
            // An empty result tells `FinalizaImpressao` to skip the copy question.
            if (nro_copia == 0)
            {
                return string.Empty;
            }
            return "Processado cheque com a seguinte numeração de cópia: " + nro_copia.ToString() + "\nDeseja Imprimir a cópia do cheque ?";
        }

        private void MontaRelatorioFichasPagamentos()
        {
            try
            {
                // The waiting bar covers the button row while the payment-sheet report is built
                // and printed.
                this.LigaDesligaBarra(true);
                App_Code.FichasPagamentos oFichas = new App_Code.FichasPagamentos(_ContaBancaria, 90);
                oFichas.Imprimir();
                this.LigaDesligaBarra(false);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally { }
        }

        /// <summary>
        /// Moves the waiting bar onto the button row (the designer places it lower) and swaps it
        /// with the Print and Close buttons. Refresh paints the change before the blocking work
        /// starts.
        /// </summary>
        private void LigaDesligaBarra(bool bStatus)
        {
            int PosY = btnImprimir.Location.Y;
            waitbar.Location = new System.Drawing.Point(waitbar.Location.X, PosY);
            btnImprimir.Visible = (!bStatus);
            btnFechar.Visible = (!bStatus);
            waitbar.Visible = bStatus;
            this.Refresh();
            if (bStatus)
            {
                waitbar.StartWaiting();
                return;
            }
            waitbar.StopWaiting();
        }



        /// <summary>
        /// Optionally prints the copy report, then releases the bank account. Both flags are set
        /// before Close, so FormClosing asks nothing and FormClosed does not release again. If the
        /// release fails, the flags stay false and the form stays open.
        /// </summary>
        private void FinalizaImpressao()
        {
            string sMensCopias = MontaMensagemCopias();
            if (sMensCopias != string.Empty)
            {
                if (RadMessageBox.Show(sMensCopias, "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
                {
                    MontaRelatorioFichasPagamentos();
                }
            }

            try
            {
                if (oChq == null)
                {
                    oChq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                }
                oChq.LiberaContaBancaria_ChequeIMV(_ContaBancaria);
                bLiberou = true;
                TerminouProc = true;
                this.Close();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Prints the front and returns 0 when the user confirms it printed correctly, 1 when the
        /// user chooses to cancel the sheet, and 2 otherwise or when the printer reports an error.
        /// </summary>
        private int ImprimirFrente()
        {
            if (SemImpressaoCheque)
            {
                return 0;
            }

            GoCheque.ListaImpressora oPrinter = new GoCheque.ListaImpressora();

            string sModeloCustom = string.Empty;
            // The seventh config entry, a custom printer model, is optional.
            if (this.Config.Length > 6)
            {
                sModeloCustom = this.Config[6];
            }

            if (sImpressora == Impressoras.CEMAutenticacao.ToString() || sImpressora == Impressoras.CEMAutenticacaoInvertida.ToString())
            {
                // CEM printers take the inverted flag, the continuous-form flag and the cheque
                // number. Other printers take `Config[1]` to `Config[5]`, in the order shown, and
                // the user is asked to position the sheet.
                oCheque = new Cheques(sImpressora == Impressoras.CEMAutenticacaoInvertida.ToString() ? true : false,
                                                                                                  _FormularioContinuo,
                                                                                                  oPrinter.GetImpressora(sImpressora, string.Empty),
                                                                                                  _NumeroCheque,
                                                                                                  Convert.ToInt32(_dtCheque.Rows[0]["banco"]),
                                                                                                  _dtCheque.Rows[0]["cidade"].ToString(),
                                                                                                  _DataEmissao.Date,
                                                                                                  txtFavorecido.Text,
                                                                                                  ValorCheque);
            }
            else
            {
                oCheque = new Cheques((string)this.Config[1],
                                              (string)this.Config[2],
                                              (string)this.Config[4],
                                              (string)this.Config[3],
                                              (string)this.Config[5],
                                              oPrinter.GetImpressora((string)this.Config[0], sModeloCustom),
                                              Convert.ToInt32(_dtCheque.Rows[0]["banco"]),
                                              _dtCheque.Rows[0]["cidade"].ToString(),
                                              _DataEmissao.Date,
                                              txtFavorecido.Text,
                                              ValorCheque);
                oCheque.AnoQuatroDigitos = true;
                oCheque.CruzarCheque = _CruzarCheque;

                RadMessageBox.Show("Posicione a folha do cheque para impressão e clique em <OK>.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
            }

            string sRetorno = string.Empty;
            sRetorno = oCheque.Imprimir();
            // Any printer result other than "OK" is shown as an error and treated as not printed.
            if (sRetorno == "OK")
            {
                if (sImpressora == Impressoras.CEMAutenticacao.ToString() || sImpressora == Impressoras.CEMAutenticacaoInvertida.ToString())
                {
                    // On CEM printers the back, the stored cheque data and the Windows report are
                    // all done before the correctness question.
                    this.ImprimirVerso();
                    oCheque.Grava_Cheque_dtCheque();
                    ImprimirImpressoraWindows();
                }

                if (RadMessageBox.Show("O Cheque foi impresso corretamente ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
                {
                    return 0;
                }
                // Declining both questions (not printed, not cancelled) returns 2, so the form
                // stays open.
                if (RadMessageBox.Show("Deseja cancelar a folha do cheque ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
                {
                    return 1;
                }
                //nao clicou em cancelar e nem SIM (ou seja, clicou em NAO) - significa que o cheque nao foi impresso

                return 2;
            }

            RadMessageBox.Show(sRetorno, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            return 2;
        }

        /// <summary>
        /// Builds the Stimulsoft report from `oCheque.dtCheque`, which `Grava_Cheque_dtCheque`
        /// fills just before this call. It opens the dot-matrix viewer for continuous forms and the
        /// normal viewer otherwise.
        /// </summary>
        private void ImprimirImpressoraWindows()
        {
            if (oChq == null)
            {
                oChq = new Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
            }
            report = oChq.ImprimirCheque(Convert.ToInt32(_dtCheque.Rows[0]["banco"]), _ContaBancaria, sImpressora == Impressoras.CEMAutenticacaoInvertida.ToString() ? true : false, oCheque.dtCheque);
            StiOptions.Viewer.ViewerTitle = "SIGADM Complementos - Visualizador de Relatórios";
            StiOptions.Viewer.DotMatrix.AutoRefresh = true;
            StiOptions.Viewer.DotMatrix.ShowInTaskbar = false;
            if (!_FormularioContinuo)
            {
                report.Show(true);
            }
            else
            {
                report.ShowDotMatrix(true);
            }
        }

        /// <summary>
        /// Prints the eight back-side lines, skipping all of it when printing is off or
        /// `_ImprimirVerso` is false. CEM printers print at once with no prompt or result check.
        /// Other printers prompt for the sheet, stop on an error, and on a bad print offer a retry,
        /// which runs this method again with a new prompt.
        /// </summary>
        private void ImprimirVerso()
        {
            if (SemImpressaoCheque)
            {
                return;
            }
            if (!_ImprimirVerso)
            {
                return;
            }
            oCheque.Verso1 = _Verso1;
            oCheque.Verso2 = _Verso2;
            oCheque.Verso3 = _Verso3;
            oCheque.Verso4 = _Verso4;
            oCheque.Verso5 = _Verso5;
            oCheque.Verso6 = _Verso6;
            oCheque.Verso7 = _Verso7;
            oCheque.Verso8 = _Verso8;

            string sRetorno = string.Empty;
            if (sImpressora == Impressoras.CEMAutenticacao.ToString() || sImpressora == Impressoras.CEMAutenticacaoInvertida.ToString())
            {
                sRetorno = oCheque.ImprimirVerso();
            }
            else
            {
                RadMessageBox.Show("Posicione a folha do cheque para impressão do verso e clique em <OK>.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                sRetorno = oCheque.ImprimirVerso();
                if (sRetorno != "OK")
                {
                    RadMessageBox.Show(sRetorno, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                    return;
                }
                if (RadMessageBox.Show("O Verso do cheque foi impresso corretamente ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
                {
                    return;
                }
                if (RadMessageBox.Show("Deseja imprimir o verso do cheque novamente ?", "Atenção", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
                {
                    ImprimirVerso();
                    return;
                }
            }
        }
    }
}

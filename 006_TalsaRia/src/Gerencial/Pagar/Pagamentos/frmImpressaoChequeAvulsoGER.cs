/*
 * Lets the user gather open payable entries into one standalone cheque, print it and record the
 * outcome on the server. The caller fills the public fields (cheque table, emission date, account,
 * series, number, printer configuration, back-side text) before showing the form, and Load copies
 * them into the labels and sets default filters. Filtering loads entries into dtLista, and marking
 * rows through the grid or the mark-all buttons keeps ValorCheque and the payee in step. Printing
 * saves the payee, total and marked entries, validates on the server, prints front and back, then
 * confirms or cancels the sheet, releases the bank account and closes the form. The oChq service
 * object is created on first use and shared by all these steps.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using GoCheque;
using Stimulsoft.Report;
using TalsaRia.Gerencial.Global;

namespace TalsaRia.Gerencial.Pagar.Pagamentos
{
	/// <summary>
	/// Modal form whose public fields must be assigned by the caller before it loads, since Load
	/// reads _dtCheque and Config directly.
	/// </summary>
	public class frmImpressaoChequeAvulsoGER : Telerik.WinControls.UI.RadForm
	{
		public string _Serie = string.Empty;
		/// <summary>
		/// Index 0 is the printer name and is compared with the PCS171DT/PCS171GT names; indexes 1
		/// to 5 are passed to the generic Cheques constructor; index 6, when present, is the
		/// printer profile.
		/// </summary>
		public string[] Config;
		/// <summary>
		/// Only row 0 is read: column 0 gives the cheque id, and the "banco" and "cidade" columns
		/// feed the printed cheque and the report.
		/// </summary>
		public DataTable _dtCheque;
		public DateTime _DataEmissao;
		public int _ContaBancaria;
		public int _NumeroCheque;
		public bool _ImprimirVerso;
		public bool _CruzarCheque;
		/// <summary>
		/// When true, front and back printing are skipped and the flow goes straight to confirming
		/// the cheque.
		/// </summary>
		public bool SemImpressaoCheque;
		public bool _FormularioContinuo;
		public string _Verso1 = string.Empty;
		public string _Verso2 = string.Empty;
		public string _Verso3 = string.Empty;
		public string _Verso4 = string.Empty;
		public string _Verso5 = string.Empty;
		public string _Verso6 = string.Empty;
		public string _Verso7 = string.Empty;
		public string _Verso8 = string.Empty;

		#region Variaveies

		/// <summary>
		/// Printer object built by ImprimirFrente and reused by ImprimirVerso and the report, so
		/// the front must be printed first.
		/// </summary>
		Cheques oCheque = null;
		StiReport report = null;
		int _IdCheque = 0;
		DataTable dtLista = null;
		string sImpressora = string.Empty;
		frmLEmpresa oEmpresa = null;
		/// <summary>
		/// Server-side cheque service, created lazily by filtering, finishing or report code,
		/// whichever runs first.
		/// </summary>
		SyraNor.Cheque oChq = null;

		/// <summary>
		/// Set only after the account is released, so the closing question is skipped when the form
		/// closes itself.
		/// </summary>
		bool TerminouProc = false;
		/// <summary>
		/// Keeps FormClosed from releasing the bank account a second time.
		/// </summary>
		bool bLiberou = false;
		/// <summary>
		/// Running total of the marked entries; VerificaTotalCheque recomputes it from the rows
		/// before printing.
		/// </summary>
		decimal ValorCheque = 0;
		/// <summary>
		/// Set by CellValueChanged so RowValidating only adjusts the total when a cell was really
		/// edited.
		/// </summary>
		bool bIncluiu = false;
		/// <summary>
		/// Copy number returned when the cheque is confirmed; zero means no payment-sheet prompt at
		/// the end.
		/// </summary>
		int nro_copia = 0;

		#endregion Variaveies

		#region Componentes

		private Telerik.WinControls.UI.RadGroupBox groupBox2;
		private System.Windows.Forms.Label lblContaBancaria;
		private System.Windows.Forms.Label lblEmissao;
		private GoRadLabel radLabel2;
		private GoRadLabel radLabel1;
		private System.Windows.Forms.Label lblNumeroCheque;
		private System.Windows.Forms.Label lblSerie;
		private GoRadLabel radLabel3;
		private GoRadLabel radLabel4;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private GoRadDateTimePicker dtpConta_Final;
		private GoRadLabel label2;
		private GoRadDateTimePicker dtpConta_Inicial;
		private GoRadLabel label1;
		private Telerik.WinControls.UI.RadButton lkCondoFin;
		private GoRadMaskedEditBox txtCondoFin;
		private GoRadLabel radLabel5;
		private Telerik.WinControls.UI.RadButton lkCondoIni;
		private GoRadMaskedEditBox txtCondoIni;
		private GoRadLabel label8;
		private GoRadGridView rgvLista;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
		private GoRadLabel radLabel7;
		private GoRadTextBox txtFavorecido;
		private GoRadCheckBox ckAlterarFavorecido;
		private System.Windows.Forms.Label lblTotalCheque;
		private GoRadLabel radLabel6;
		private Telerik.WinControls.UI.RadButton btnImprimir;
		private Telerik.WinControls.UI.RadButton btnFechar;
		private Telerik.WinControls.UI.RadButton btnFiltrar;
		private Telerik.WinControls.UI.RadButton btnMarcar;
		private Telerik.WinControls.UI.RadButton btnDesmarcar;
		private Telerik.WinControls.UI.RadWaitingBar waitbar;
		private System.ComponentModel.IContainer components = null;

		#endregion Componentes

		public frmImpressaoChequeAvulsoGER()
		{
			this.InitializeComponent();			
		}

		private void frmImpressaoChequeAvulso_Load(object sender, EventArgs e)
		{
			// Assumes _dtCheque has at least one row, otherwise Load throws.
			this._IdCheque = Convert.ToInt32(this._dtCheque.Rows[0][0]);
			this.lblEmissao.Text = this._DataEmissao.ToString("dd/MM/yyyy");
			this.lblContaBancaria.Text = this._ContaBancaria.ToString();
			this.lblSerie.Text = this._Serie;
			this.lblNumeroCheque.Text = this._NumeroCheque.ToString();
			this.lblTotalCheque.Text =  "0,00";
			this.ValorCheque = 0;			
			// Default filter covers companies 1 to 9999 and due dates from 1900 until now, which
			// matches every entry the masks allow.
			this.txtCondoIni.Text = "1";
			this.txtCondoFin.Text = "9999";
			this.dtpConta_Inicial.Value = Convert.ToDateTime("01/01/1900");
			this.dtpConta_Final.Value = System.DateTime.Now;
			// Printer name drives every branch between the PCS171 printers and the generic printer
			// path.
			this.sImpressora = this.Config[0];
		}

		private void lkCondoIni_Click(object sender, EventArgs e)
		{
			lkEmpresa(txtCondoIni);
		}

		private void lkCondoFin_Click(object sender, EventArgs e)
		{
			lkEmpresa(txtCondoFin);
		}

		/// <summary>
		/// Reuses one lookup dialog and writes its returned code into the given masked box; a
		/// return of zero leaves the box unchanged.
		/// </summary>
		private void lkEmpresa(Object Controle)
		{
			try
			{
				if (this.oEmpresa == null)
					this.oEmpresa = new frmLEmpresa();
				this.oEmpresa.ShowDialog();
			}
			catch (Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
			}
			finally
			{
				// Runs even when the dialog raised an error, so a code chosen earlier is applied
				// again.
				if (this.oEmpresa.pCodigo_Retorno != 0)
				{
					(Controle as RadMaskedEditBox).Text = this.oEmpresa.pCodigo_Retorno.ToString();
					(Controle as RadMaskedEditBox).Focus();
				}
			}
		}

		private void ckAlterarFavorecido_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
		{
			// The payee box is editable only while this is checked; unchecking keeps the typed
			// text.
			if (this.ckAlterarFavorecido.Checked)
			{
				this.txtFavorecido.ReadOnly = false;
				this.txtFavorecido.Focus();
			}
			else
			{
				this.txtFavorecido.ReadOnly = true;
			}
		}
		
		private void btnFechar_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void frmImpressaoChequeAvulso_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The form closed itself through FinalizaImpressao, so no confirmation is asked.
			if (TerminouProc)
				return;

			try
			{
				if (Telerik.WinControls.RadMessageBox.Show("Deseja realmente fechar a tela de impressão do cheque avulso ?",
					"Pergunta", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.No)
				{
					e.Cancel = true;
				}
			}
			catch { }
		}
		
		private void frmImpressaoChequeAvulso_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Closing the form any other way still runs FinalizaImpressao, so the bank account is
			// always handed back through LiberaContaBancaria_Cheque_GER.
			if (!this.bLiberou)
				FinalizaImpressao();
		}

		/// <summary>
		/// Returns false and focuses the offending control on the first failed check, in order:
		/// date range, start company, end company, company range.
		/// </summary>
		private bool Validacao()
		{
			DateTime _dtpConta_Inicial = this.dtpConta_Inicial.Value;
			DateTime _dtpConta_Final   = this.dtpConta_Final.Value;

			if (this.dtpConta_Final.Value.Date.CompareTo(this.dtpConta_Inicial.Value.Date) < 0)
			{
				Telerik.WinControls.RadMessageBox.Show("Data final para contas vencidas não pode ser menor que a data inicial.",
					"Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
				this.dtpConta_Final.Focus();
				return false;
			}
			// The masked boxes hold blanks when empty, so trimming to an empty string means
			// nothing was typed.
			if (this.txtCondoIni.Text.Trim() == string.Empty || this.txtCondoIni.Text.Trim() == "0")
			{
				Telerik.WinControls.RadMessageBox.Show("Empresa inicial não foi informada.",
					"Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
				this.txtCondoIni.Focus();
				return false;
			}
			if (this.txtCondoFin.Text.Trim() == string.Empty || this.txtCondoFin.Text.Trim() == "0")
			{
				Telerik.WinControls.RadMessageBox.Show("Empresa final não foi informada.",
					"Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
				this.txtCondoFin.Focus();
				return false;
			}
			// Compares the company codes as numbers, so "10" is larger than "9".
			if (Convert.ToInt32(this.txtCondoFin.Text).CompareTo(Convert.ToInt32(this.txtCondoIni.Text)) < 0)
			{
				Telerik.WinControls.RadMessageBox.Show("Empresa final não pode ser menor que a empresa inicial.",
					"Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
				this.dtpConta_Final.Focus();
				return false;
			}

			return true;
		}

		private void btnFiltrar_Click(object sender, EventArgs e)
		{
			try
			{
				// The early return on failed validation still passes through finally, which
				// enables the button again.
				this.btnFiltrar.Enabled = false;

				if (!Validacao())
					return;

				if (this.oChq == null)
					this.oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
				dtLista = this.oChq.ChequeAvulso_Lista_GER(this._IdCheque, this._ContaBancaria, this.dtpConta_Inicial.Value.Date, 
																			this.dtpConta_Final.Value.Date, Convert.ToInt32(this.txtCondoIni.Text), Convert.ToInt32(this.txtCondoFin.Text));

				if (dtLista == null || dtLista.Rows.Count == 0)
					Telerik.WinControls.RadMessageBox.Show("Não há pagamentos para a seleção informada.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
				
				// Rebinding discards any marks, so the total and label are reset to zero to match.
				this.rgvLista.DataSource = this.dtLista;
				this.ValorCheque = 0;
				// A manually entered payee survives a new filter; a derived one is cleared.
				if (!this.ckAlterarFavorecido.Checked)
					this.txtFavorecido.Text = string.Empty;
				this.lblTotalCheque.Text = "0,00";
			}
			catch (Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
			}
			finally
			{
				this.btnFiltrar.Enabled = true;
			}
		}

		private void rgvLista_Leave(object sender, EventArgs e)
		{
			this.rgvLista.EndEdit();
		}

		private void rgvLista_CellValueChanged(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
		{
			this.bIncluiu = true;
		}
		
		/// <summary>
		/// Fires when the user leaves an edited row; adjusts the total for the row's "incluir"
		/// state.
		/// </summary>
		private void rgvLista_RowValidating(object sender, Telerik.WinControls.UI.RowValidatingEventArgs e)
		{
			if (!this.bIncluiu)
				return;

			string Favorecido = e.Row.Cells["favorecido"].Value.ToString().Trim();
			// The amount is taken from the grid's first selected row, while the payee comes from
			// the validated row.
			decimal Valor = Convert.ToDecimal(this.rgvLista.SelectedRows[0].Cells["valor"].Value);

			// The first marked entry sets the payee; a different payee afterwards needs the user's
			// consent.
			if (Convert.ToBoolean(e.Row.Cells["incluir"].Value))
			{				
				if (this.txtFavorecido.Text.Trim() == string.Empty)
				{
					this.txtFavorecido.Text = Favorecido;
				}
				else if (this.txtFavorecido.Text.Trim() != Favorecido)
				{
					if (Telerik.WinControls.RadMessageBox.Show("O favorecido do lançamento selecionado é diferente do lançamento anterior.\nDeseja incluí-lo assim mesmo ?",
						"Pergunta", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Info) == DialogResult.No)
					{
						// Refusing unmarks the row and cancels validation, so the total is not
						// changed.
						e.Row.Cells["incluir"].Value = false;
						e.Cancel = true;
						this.bIncluiu = false;
						return;
					}						
				}

				// Example: marking entries of 100 and 50 gives 150; unmarking the 100 later brings
				// it to 50.
				this.ValorCheque += Valor;
			}
			else
			{
				this.ValorCheque -= Valor;
				// When the total falls back to zero the derived payee is cleared so the next mark
				// can set a new one.
				if (this.ValorCheque == 0 && !this.ckAlterarFavorecido.Checked)
					this.txtFavorecido.Text = "";
			}

			this.lblTotalCheque.Text = this.ValorCheque.ToString("c");
			this.bIncluiu = false;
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
		/// Rebuilds ValorCheque from scratch over every row, asking per row when a payee differs
		/// from the current one.
		/// </summary>
		private void MarcaDesmarca(bool Marca)
		{
			if (this.dtLista == null || this.dtLista.Rows.Count == 0)
				return;

			this.ValorCheque = 0;
			bool bAchou = false;
			string Favorecido = string.Empty;

			foreach (DataRow dr in this.dtLista.Rows)
			{
				if (Marca)
				{
					bAchou = true;

					Favorecido = dr["favorecido"].ToString().Trim();

					if (this.txtFavorecido.Text.Trim() == string.Empty)
					{
						this.txtFavorecido.Text = Favorecido;
						this.Refresh();
					}
					else if (this.txtFavorecido.Text.Trim() != Favorecido)
					{
						// Yes keeps the row, No leaves it unmarked and goes on, Cancel stops the
						// loop.
						DialogResult _ret = Telerik.WinControls.RadMessageBox.Show("O favorecido " + Favorecido + " é diferente do favorecido anterior.\nDeseja incluí-lo assim mesmo ?",
							"Pergunta", MessageBoxButtons.YesNoCancel, Telerik.WinControls.RadMessageIcon.Info);
						if (_ret == DialogResult.No)
						{
							bAchou = false;
							dr["incluir"] = false;
						}
						else if (_ret == DialogResult.Cancel)
						{
							// Rows after the stopping point keep their previous marks and are not
							// added to the total.
							bAchou = false;
							break;
						}
					}
					if (bAchou)
					{
						dr["incluir"] = true;
						this.ValorCheque += Convert.ToDecimal(dr["valor"]);
					}					
				}
				else
				{
					// Unmarking all leaves ValorCheque at zero but does not clear the payee box.
					dr["incluir"] = false;
				}
			}

			this.lblTotalCheque.Text = this.ValorCheque.ToString("c");
		}

		/// <summary>
		/// Returns true only when the marked rows add up exactly to ValorCheque; an empty list
		/// returns false.
		/// </summary>
		private bool VerificaTotalCheque()
		{
			if (this.dtLista == null || this.dtLista.Rows.Count == 0)
				return false;

			decimal TotCheque = 0;

			foreach (DataRow dr in this.dtLista.Select("incluir=1"))
			{
				TotCheque += Convert.ToDecimal(dr["valor"]);
			}

			if (TotCheque != this.ValorCheque)
				return false;

			return true;
		}
		
		private void btnImprimir_Click(object sender, EventArgs e)
		{
			try
			{
				// Both buttons stay disabled during printing so the user can neither start a
				// second print nor close midway.
				this.btnImprimir.Enabled = false;
				this.btnFechar.Enabled = false;

				if (this.dtLista == null  || this.dtLista.Rows.Count == 0)
				{
					Telerik.WinControls.RadMessageBox.Show("Não existe nenhum lançamento na lista.", "Aviso",
						MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
					return;
				}

				// Commits the grid edits into dtLista so the "incluir=1" selections below see the
				// current marks.
				this.dtLista.AcceptChanges();

				if (this.dtLista.Select("incluir=1").Length == 0)
				{
					Telerik.WinControls.RadMessageBox.Show("Nenhum lançamento foi marcado.", "Aviso",
						MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
					return;
				}
				if (this.txtFavorecido.Text.Trim() == string.Empty)
				{
					Telerik.WinControls.RadMessageBox.Show("O favorecido não foi informado.", "Aviso",
						MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
					return;
				}
				if (this.ValorCheque <= 0)
				{
					Telerik.WinControls.RadMessageBox.Show("O valor total do cheque não pode ser menor ou igual a zero.", "Aviso",
						MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
					return;
				}
				if (!VerificaTotalCheque())
				{
					Telerik.WinControls.RadMessageBox.Show("O valor total do cheque é diferente do valor total dos lançamentos marcados.", "Aviso",
						MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
					return;
				}

				// The payee, total and marked entries are saved before validation, so the server
				// checks the data as it will be printed.
				Atualiza_Cheque_Avulso();

				// Inicia_Impressao validates again on its own before printing.
				if (ValidaAntesImpressao())
					Inicia_Impressao();
			}
			catch (Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
			}
			finally
			{
				this.btnImprimir.Enabled = true;
				this.btnFechar.Enabled = true;
			}
		}

		private void Atualiza_Cheque_Avulso()
		{
			try
			{
				this.oChq.Atualiza_Cheque_Aux(this._IdCheque, this.txtFavorecido.Text.Trim(), this.ValorCheque);
				foreach (DataRow dr in this.dtLista.Select("incluir=1"))
				{
					this.oChq.Atualiza_Lanctos_Cheque_Aux(this._IdCheque, Convert.ToInt32(dr["nrolancto"]), Convert.ToDecimal(dr["valor"]));
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}		

		private bool ValidaAntesImpressao()
		{
			try
			{
				this.oChq.ValidaImpressaoCheque_GER(this._IdCheque, this._DataEmissao, this._ContaBancaria, this._Serie, this._NumeroCheque);				
			}
			catch (Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
				return false;
			}

			return true;
		}
	
		/// <summary>
		/// ImprimirFrente returns 0 when the front is accepted, 1 when the sheet must be cancelled
		/// and 2 when nothing should be finalised.
		/// </summary>
		private void Inicia_Impressao()
		{
			if (ValidaAntesImpressao())            
			{
				int iOpcao = ImprimirFrente();
				if (iOpcao == 0)
				{
					// The PCS171 printers already printed the back inside ImprimirFrente, so only
					// other printers print it here.
					if (sImpressora != Impressoras.PCS171DT.ToString())
					{
						if (sImpressora != Impressoras.PCS171GT.ToString())
						{
							ImprimirVerso();
						}
					}
					
					ConfirmaCheque();
				}
				if (iOpcao == 1)
				{
					CancelarCheque();
				}
				// With result 2 the form stays open and the account stays locked, so the user can
				// press Imprimir again.
				if (iOpcao != 2)
				{
					FinalizaImpressao();
				}
			}
		}

		/// <summary>
		/// Errors are shown but not rethrown, so Inicia_Impressao still goes on to
		/// FinalizaImpressao.
		/// </summary>
		private void ConfirmaCheque()
		{ 
			nro_copia=0;
			try
			{
				nro_copia = this.oChq.Confirma_Emissao_Cheque_GER(this._IdCheque, this._ContaBancaria, this._Serie, this._NumeroCheque, this._DataEmissao.Date);
				
				// The log is written only when the server returned a copy number.
				if (nro_copia != 0)
				{
					this.oChq.GravarLogChq_GER(this._ContaBancaria.ToString(), this._Serie.ToString(), this._NumeroCheque.ToString(), 
						this.txtFavorecido.Text, 
						this.ValorCheque.ToString(),
						this._DataEmissao.ToString("dd/MM/yyyy"), 
						nro_copia.ToString(), false, true);
				}
			}
			catch (Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
			}
		}

		/// <summary>
		/// Cancels the sheet on the server and logs it with an empty copy number; errors are shown
		/// and the flow continues.
		/// </summary>
		private void CancelarCheque()
		{
			try
			{
				this.oChq.Cancela_Cheque(this._IdCheque, this._ContaBancaria, this._Serie, this._NumeroCheque);
				this.oChq.GravarLogChq_GER(this._ContaBancaria.ToString(), this._Serie.ToString(), this._NumeroCheque.ToString(), 
					this.txtFavorecido.Text, 
					this.ValorCheque.ToString(),
					this._DataEmissao.ToString("dd/MM/yyyy"), string.Empty, true, true);
			}
			catch(Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
			}
		}

		/// <summary>
		/// Returns an empty string when no copy number exists, which FinalizaImpressao takes as no
		/// question to ask.
		/// </summary>
		private string MontaMensagemCopias()
		{
			if (nro_copia == 0)
				return string.Empty;
			else 
				return "Processado cheque com a seguinte numeração de cópia: " + nro_copia.ToString() +
					"\n" + "Deseja Imprimir a cópia do cheque ?";
		}

		private void MontaRelatorioFichasPagamentos()
		{
			try
			{
				LigaDesligaBarra(true);
				// Builds the payment-sheet printout for the current bank account.
				TalsaRia.App_Code.FichasPagamentos f = new TalsaRia.App_Code.FichasPagamentos(this._ContaBancaria, 88);
				f.Imprimir();
				LigaDesligaBarra(false);
			}
			catch(Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
			}
			finally
			{ }
		}

		/// <summary>
		/// Swaps the print and close buttons for the waiting bar while a long task runs.
		/// </summary>
		private void LigaDesligaBarra(bool bStatus)
		{
			// The bar is moved onto the button row because its designer position lies below the
			// client area.
			int nLocY = this.btnImprimir.Location.Y;
			this.waitbar.Location = new System.Drawing.Point(this.waitbar.Location.X, nLocY);

			this.btnImprimir.Visible = !bStatus;
			this.btnFechar.Visible = !bStatus;
			this.waitbar.Visible = bStatus;
			// Repaints now so the swap is visible before the blocking work starts.
			this.Refresh();

			if (bStatus)
				this.waitbar.StartWaiting();
			else
				this.waitbar.StopWaiting();
		}

		/// <summary>
		/// Final step: optionally prints payment sheets, releases the bank account and closes the
		/// form.
		/// </summary>
		private void FinalizaImpressao()
		{
			//Imprime fichas de pagamento - caso tenha sido tirado cópia do cheque
			string Mensagem = MontaMensagemCopias();
			if (Mensagem != string.Empty)
			{
				if (Telerik.WinControls.RadMessageBox.Show(Mensagem, "Pergunta", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
					MontaRelatorioFichasPagamentos();
			}

			try
			{
				// Needed when the form closes before any filter created the service.
				if (this.oChq == null)
					this.oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
				this.oChq.LiberaContaBancaria_Cheque_GER(this._ContaBancaria);
				// Both flags are set before Close so FormClosing skips its question and FormClosed
				// does not release again.
				this.bLiberou = true;
				this.TerminouProc = true;
				this.Close();
			}
			catch (Exception ex)
			{
				Telerik.WinControls.RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
			}
		}

		/// <summary>
		/// Prints the cheque front and asks the user whether it came out right; the returned code
		/// drives Inicia_Impressao.
		/// </summary>
		private int ImprimirFrente()
		{
			// Returning 0 without printing sends the flow straight to confirmation.
			if (this.SemImpressaoCheque)
				return 0;
			
			ListaImpressora lImpre = new ListaImpressora();
			string Perfil = "";
			// The profile is optional and only read when Config has a seventh entry.
			if (this.Config.Length > 6)
				Perfil = this.Config[6];
			// The PCS171 printers get the cheque number and the continuous-form flag; the GT model
			// is signalled by the boolean.
			if (sImpressora == Impressoras.PCS171DT.ToString() || sImpressora == Impressoras.PCS171GT.ToString())
			{
				oCheque = new Cheques(sImpressora == Impressoras.PCS171GT.ToString() ? true : false, this._FormularioContinuo, lImpre.GetImpressora(this.sImpressora, ""), 
					this._NumeroCheque, Convert.ToInt32(this._dtCheque.Rows[0]["banco"]), 
					this._dtCheque.Rows[0]["cidade"].ToString(), this._DataEmissao.Date, this.txtFavorecido.Text, this.ValorCheque);
			}
			else
			{
				// The generic path uses the layout values in Config, prints a four-digit year and
				// applies the crossing option.
				oCheque = new Cheques(this.Config[1].ToString(), this.Config[2].ToString(), this.Config[4].ToString(),
					this.Config[3].ToString(), this.Config[5].ToString(),
					lImpre.GetImpressora(this.Config[0].ToString(), Perfil), 
					Convert.ToInt32(this._dtCheque.Rows[0]["banco"]),
					this._dtCheque.Rows[0]["cidade"].ToString(), this._DataEmissao.Date, this.txtFavorecido.Text, this.ValorCheque);

				oCheque.AnoQuatroDigitos = true;
				oCheque.CruzarCheque = this._CruzarCheque;

				Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
			}

			string _ret = string.Empty;
			// Only the exact string "OK" counts as success; anything else is shown as the error
			// text.
			_ret = this.oCheque.Imprimir();
			if (_ret == "OK")
			{
				// For PCS171 printers the back is printed at once, the cheque data saved to
				// dtCheque and the report shown.
				if (sImpressora == Impressoras.PCS171DT.ToString() || sImpressora == Impressoras.PCS171GT.ToString())
				{ 
					ImprimirVerso();
					this.oCheque.Grava_Cheque_dtCheque();
					ImprimirImpressoraWindows();
				}
				
				if  (Telerik.WinControls.RadMessageBox.Show("O Cheque foi impresso corretamente ?", "Atenção", 
					MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
					return 0;
				else
				{
					// Answering No to both questions returns 2, leaving the cheque neither
					// confirmed nor cancelled.
					if  (Telerik.WinControls.RadMessageBox.Show("Deseja cancelar a folha do cheque ?", "Atenção", 
						MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
						return 1;
					else
						return 2;
				}
			}
			else
			{
				// A printer error returns 2, so nothing is confirmed, cancelled or released.
				Telerik.WinControls.RadMessageBox.Show(_ret, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
				return 2;
			}
		}

		/// <summary>
		/// Builds the report from oCheque.dtCheque, so Grava_Cheque_dtCheque must run before this.
		/// </summary>
		private void ImprimirImpressoraWindows()
		{
			//Monta _report para impressao Impressora Windows Matricial ou Laser
			if (this.oChq == null)
				this.oChq = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
			this.report = oChq.ImprimirCheque(
				Convert.ToInt32(this._dtCheque.Rows[0]["banco"]), this._ContaBancaria,
				this.sImpressora == GoCheque.Impressoras.PCS171GT.ToString() ? true : false, 
				this.oCheque.dtCheque);

			
			// These viewer options are static and affect every Stimulsoft viewer opened
			// afterwards.
			StiOptions.Viewer.ViewerTitle = "SIGADM Complementos - Visualizador de Relatórios";
			StiOptions.Viewer.DotMatrix.AutoRefresh = true;
			StiOptions.Viewer.DotMatrix.ShowInTaskbar = false;

			// Continuous forms use the dot-matrix viewer; single sheets use the normal viewer.
			if (this._FormularioContinuo == false)
				this.report.Show(true);
			else
				this.report.ShowDotMatrix(true);
		}

		/// <summary>
		/// Prints the eight back-side lines when back printing is enabled and cheque printing is
		/// not skipped.
		/// </summary>
		private void ImprimirVerso()
		{
			if (this.SemImpressaoCheque)
				return;

			if (this._ImprimirVerso == false)
				return;

			oCheque.Verso1 = this._Verso1;
			oCheque.Verso2 = this._Verso2;
			oCheque.Verso3 = this._Verso3;
			oCheque.Verso4 = this._Verso4;
			oCheque.Verso5 = this._Verso5;
			oCheque.Verso6 = this._Verso6;
			oCheque.Verso7 = this._Verso7;
			oCheque.Verso8 = this._Verso8;

			string _ret = string.Empty;
			// PCS171 printers print the back without a prompt and the result is not checked.
			if (sImpressora == Impressoras.PCS171DT.ToString() || sImpressora == Impressoras.PCS171GT.ToString())
			{
				_ret = oCheque.ImprimirVerso();
			}
			else
			{
				Telerik.WinControls.RadMessageBox.Show("Posicione a folha do cheque para impressão do verso e clique em <OK>.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
				
				_ret = oCheque.ImprimirVerso();

				// On a printer error the user gets no retry question and the method ends.
				if (_ret != "OK")
				{
					Telerik.WinControls.RadMessageBox.Show(_ret, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
					return;
				}

				if (Telerik.WinControls.RadMessageBox.Show("O Verso do cheque foi impresso corretamente ?", "Atenção", 
					MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
					return;
				else
				{
					// Calls itself again, so the back can be reprinted until the user accepts it
					// or declines.
					if (Telerik.WinControls.RadMessageBox.Show("Deseja imprimir o verso do cheque novamente ?", "Atenção", 
						MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes)
						ImprimirVerso();
				}					
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources2 = new System.ComponentModel.ComponentResourceManager(typeof(frmImpressaoChequeAvulsoGER));
            this.groupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.lblNumeroCheque = new System.Windows.Forms.Label();
            this.lblSerie = new System.Windows.Forms.Label();
            this.radLabel3 = new TalsaRia.GoRadLabel();
            this.radLabel4 = new TalsaRia.GoRadLabel();
            this.lblContaBancaria = new System.Windows.Forms.Label();
            this.lblEmissao = new System.Windows.Forms.Label();
            this.radLabel2 = new TalsaRia.GoRadLabel();
            this.radLabel1 = new TalsaRia.GoRadLabel();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
            this.lkCondoFin = new Telerik.WinControls.UI.RadButton();
            this.txtCondoFin = new TalsaRia.GoRadMaskedEditBox();
            this.radLabel5 = new TalsaRia.GoRadLabel();
            this.lkCondoIni = new Telerik.WinControls.UI.RadButton();
            this.txtCondoIni = new TalsaRia.GoRadMaskedEditBox();
            this.label8 = new TalsaRia.GoRadLabel();
            this.dtpConta_Final = new TalsaRia.GoRadDateTimePicker();
            this.label2 = new TalsaRia.GoRadLabel();
            this.dtpConta_Inicial = new TalsaRia.GoRadDateTimePicker();
            this.label1 = new TalsaRia.GoRadLabel();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.radLabel7 = new TalsaRia.GoRadLabel();
            this.txtFavorecido = new TalsaRia.GoRadTextBox();
            this.ckAlterarFavorecido = new TalsaRia.GoRadCheckBox();
            this.lblTotalCheque = new System.Windows.Forms.Label();
            this.radLabel6 = new TalsaRia.GoRadLabel();
            this.btnDesmarcar = new Telerik.WinControls.UI.RadButton();
            this.btnMarcar = new Telerik.WinControls.UI.RadButton();
            this.btnFechar = new Telerik.WinControls.UI.RadButton();
            this.btnImprimir = new Telerik.WinControls.UI.RadButton();
            this.waitbar = new Telerik.WinControls.UI.RadWaitingBar();
            this.rgvLista = new TalsaRia.GoRadGridView();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAlterarFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDesmarcar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMarcar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox2.Controls.Add(this.lblNumeroCheque);
            this.groupBox2.Controls.Add(this.lblSerie);
            this.groupBox2.Controls.Add(this.radLabel3);
            this.groupBox2.Controls.Add(this.radLabel4);
            this.groupBox2.Controls.Add(this.lblContaBancaria);
            this.groupBox2.Controls.Add(this.lblEmissao);
            this.groupBox2.Controls.Add(this.radLabel2);
            this.groupBox2.Controls.Add(this.radLabel1);
            this.groupBox2.HeaderText = "Dados do cheque";
            this.groupBox2.Location = new System.Drawing.Point(6, 1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(639, 45);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Dados do cheque";
            // 
            // lblNumeroCheque
            // 
            this.lblNumeroCheque.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumeroCheque.ForeColor = System.Drawing.Color.Red;
            this.lblNumeroCheque.Location = new System.Drawing.Point(539, 19);
            this.lblNumeroCheque.Name = "lblNumeroCheque";
            this.lblNumeroCheque.Size = new System.Drawing.Size(56, 18);
            this.lblNumeroCheque.TabIndex = 9099;
            this.lblNumeroCheque.Text = "50001";
            this.lblNumeroCheque.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSerie
            // 
            this.lblSerie.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerie.ForeColor = System.Drawing.Color.Red;
            this.lblSerie.Location = new System.Drawing.Point(415, 19);
            this.lblSerie.Name = "lblSerie";
            this.lblSerie.Size = new System.Drawing.Size(59, 18);
            this.lblSerie.TabIndex = 9096;
            this.lblSerie.Text = "A4";
            this.lblSerie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radLabel3
            // 
            this.radLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel3.Location = new System.Drawing.Point(472, 20);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(64, 16);
            this.radLabel3.TabIndex = 9098;
            this.radLabel3.Text = "Nº Cheque:";
            // 
            // radLabel4
            // 
            this.radLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel4.Location = new System.Drawing.Point(371, 20);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(36, 16);
            this.radLabel4.TabIndex = 9097;
            this.radLabel4.Text = "Série:";
            // 
            // lblContaBancaria
            // 
            this.lblContaBancaria.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContaBancaria.ForeColor = System.Drawing.Color.Red;
            this.lblContaBancaria.Location = new System.Drawing.Point(323, 19);
            this.lblContaBancaria.Name = "lblContaBancaria";
            this.lblContaBancaria.Size = new System.Drawing.Size(45, 18);
            this.lblContaBancaria.TabIndex = 9095;
            this.lblContaBancaria.Text = "1";
            this.lblContaBancaria.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEmissao
            // 
            this.lblEmissao.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEmissao.ForeColor = System.Drawing.Color.Red;
            this.lblEmissao.Location = new System.Drawing.Point(141, 19);
            this.lblEmissao.Name = "lblEmissao";
            this.lblEmissao.Size = new System.Drawing.Size(83, 18);
            this.lblEmissao.TabIndex = 0;
            this.lblEmissao.Text = "14/02/2011";
            this.lblEmissao.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radLabel2
            // 
            this.radLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel2.Location = new System.Drawing.Point(230, 20);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(87, 16);
            this.radLabel2.TabIndex = 9093;
            this.radLabel2.Text = "Conta Bancária:";
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel1.Location = new System.Drawing.Point(43, 20);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(95, 16);
            this.radLabel1.TabIndex = 9092;
            this.radLabel1.Text = "Data de Emissão:";
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.btnFiltrar);
            this.radGroupBox1.Controls.Add(this.lkCondoFin);
            this.radGroupBox1.Controls.Add(this.txtCondoFin);
            this.radGroupBox1.Controls.Add(this.radLabel5);
            this.radGroupBox1.Controls.Add(this.lkCondoIni);
            this.radGroupBox1.Controls.Add(this.txtCondoIni);
            this.radGroupBox1.Controls.Add(this.label8);
            this.radGroupBox1.Controls.Add(this.dtpConta_Final);
            this.radGroupBox1.Controls.Add(this.label2);
            this.radGroupBox1.Controls.Add(this.dtpConta_Inicial);
            this.radGroupBox1.Controls.Add(this.label1);
            this.radGroupBox1.HeaderText = "Seleção";
            this.radGroupBox1.Location = new System.Drawing.Point(6, 47);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new System.Drawing.Size(639, 77);
            this.radGroupBox1.TabIndex = 1;
            this.radGroupBox1.Text = "Seleção";
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = ((System.Drawing.Image)(TalsaRia.Properties.Resources.loockup));
            this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new System.Drawing.Point(475, 46);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(85, 23);
            this.btnFiltrar.TabIndex = 6;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // lkCondoFin
            // 
            this.lkCondoFin.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkCondoFin.Image = ((System.Drawing.Image)(TalsaRia.Properties.Resources.btnSelecionar));
            this.lkCondoFin.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkCondoFin.Location = new System.Drawing.Point(435, 46);
            this.lkCondoFin.Name = "lkCondoFin";
            this.lkCondoFin.Size = new System.Drawing.Size(24, 22);
            this.lkCondoFin.TabIndex = 5;
            this.lkCondoFin.Text = "...";
            this.lkCondoFin.Click += new System.EventHandler(this.lkCondoFin_Click);
            // 
            // txtCondoFin
            // 
            this.txtCondoFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCondoFin.Location = new System.Drawing.Point(382, 48);
            this.txtCondoFin.Mask = "0000";
            this.txtCondoFin.MaskType = Telerik.WinControls.UI.MaskType.Numeric;
            this.txtCondoFin.Name = "txtCondoFin";
            this.txtCondoFin.PromptChar = ' ';
            this.txtCondoFin.Size = new System.Drawing.Size(48, 18);
            this.txtCondoFin.TabIndex = 4;
            this.txtCondoFin.TabStop = false;
            this.txtCondoFin.Text = "    ";
            // 
            // radLabel5
            // 
            this.radLabel5.Location = new System.Drawing.Point(351, 48);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(24, 18);
            this.radLabel5.TabIndex = 915;
            this.radLabel5.Text = "até:";
            // 
            // lkCondoIni
            // 
            this.lkCondoIni.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkCondoIni.Image = ((System.Drawing.Image)(TalsaRia.Properties.Resources.btnSelecionar));
            this.lkCondoIni.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkCondoIni.Location = new System.Drawing.Point(316, 44);
            this.lkCondoIni.Name = "lkCondoIni";
            this.lkCondoIni.Size = new System.Drawing.Size(24, 22);
            this.lkCondoIni.TabIndex = 3;
            this.lkCondoIni.Text = "...";
            this.lkCondoIni.Click += new System.EventHandler(this.lkCondoIni_Click);
            // 
            // txtCondoIni
            // 
            this.txtCondoIni.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCondoIni.Location = new System.Drawing.Point(263, 46);
            this.txtCondoIni.Mask = "0000";
            this.txtCondoIni.MaskType = Telerik.WinControls.UI.MaskType.Numeric;
            this.txtCondoIni.Name = "txtCondoIni";
            this.txtCondoIni.PromptChar = ' ';
            this.txtCondoIni.Size = new System.Drawing.Size(48, 18);
            this.txtCondoIni.TabIndex = 2;
            this.txtCondoIni.TabStop = false;
            this.txtCondoIni.Text = "    ";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(164, 46);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 18);
            this.label8.TabIndex = 912;
            this.label8.Text = "Empresas de:";
            // 
            // dtpConta_Final
            // 
            this.dtpConta_Final.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Final.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Final.Location = new System.Drawing.Point(382, 21);
            this.dtpConta_Final.Name = "dtpConta_Final";
            this.dtpConta_Final.Size = new System.Drawing.Size(85, 18);
            this.dtpConta_Final.TabIndex = 1;
            this.dtpConta_Final.TabStop = false;
            this.dtpConta_Final.Text = "11/08/2011";
            this.dtpConta_Final.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 33);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(351, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 18);
            this.label2.TabIndex = 5;
            this.label2.Text = "até:";
            // 
            // dtpConta_Inicial
            // 
            this.dtpConta_Inicial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Inicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Inicial.Location = new System.Drawing.Point(263, 21);
            this.dtpConta_Inicial.Name = "dtpConta_Inicial";
            this.dtpConta_Inicial.Size = new System.Drawing.Size(85, 18);
            this.dtpConta_Inicial.TabIndex = 0;
            this.dtpConta_Inicial.TabStop = false;
            this.dtpConta_Inicial.Text = "11/08/2011";
            this.dtpConta_Inicial.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 126);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(79, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 18);
            this.label1.TabIndex = 3;
            this.label1.Text = "Lançamentos com vencimento de:";
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.radLabel7);
            this.radGroupBox2.Controls.Add(this.txtFavorecido);
            this.radGroupBox2.Controls.Add(this.ckAlterarFavorecido);
            this.radGroupBox2.Controls.Add(this.lblTotalCheque);
            this.radGroupBox2.Controls.Add(this.radLabel6);
            this.radGroupBox2.HeaderText = "";
            this.radGroupBox2.Location = new System.Drawing.Point(6, 334);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Size = new System.Drawing.Size(639, 60);
            this.radGroupBox2.TabIndex = 9093;
            // 
            // radLabel7
            // 
            this.radLabel7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel7.Location = new System.Drawing.Point(11, 33);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new System.Drawing.Size(65, 16);
            this.radLabel7.TabIndex = 9097;
            this.radLabel7.Text = "Favorecido:";
            // 
            // txtFavorecido
            // 
            this.txtFavorecido.Location = new System.Drawing.Point(79, 32);
            this.txtFavorecido.MaxLength = 40;
            this.txtFavorecido.Name = "txtFavorecido";
            this.txtFavorecido.ReadOnly = true;
            this.txtFavorecido.Size = new System.Drawing.Size(328, 20);
            this.txtFavorecido.TabIndex = 1;
            this.txtFavorecido.TabStop = false;
            // 
            // ckAlterarFavorecido
            // 
            this.ckAlterarFavorecido.Location = new System.Drawing.Point(11, 8);
            this.ckAlterarFavorecido.Name = "ckAlterarFavorecido";
            this.ckAlterarFavorecido.Size = new System.Drawing.Size(161, 18);
            this.ckAlterarFavorecido.TabIndex = 0;
            this.ckAlterarFavorecido.Text = "Alterar nome do favorecido ";
            this.ckAlterarFavorecido.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ckAlterarFavorecido_ToggleStateChanged);
            // 
            // lblTotalCheque
            // 
            this.lblTotalCheque.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalCheque.ForeColor = System.Drawing.Color.Red;
            this.lblTotalCheque.Location = new System.Drawing.Point(512, 32);
            this.lblTotalCheque.Name = "lblTotalCheque";
            this.lblTotalCheque.Size = new System.Drawing.Size(118, 18);
            this.lblTotalCheque.TabIndex = 9093;
            this.lblTotalCheque.Text = "1.525,00";
            this.lblTotalCheque.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radLabel6
            // 
            this.radLabel6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel6.Location = new System.Drawing.Point(420, 33);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(93, 16);
            this.radLabel6.TabIndex = 9094;
            this.radLabel6.Text = "Total do Cheque:";
            // 
            // btnDesmarcar
            // 
            this.btnDesmarcar.Image = ((System.Drawing.Image)(TalsaRia.Properties.Resources.no_check));
            this.btnDesmarcar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDesmarcar.Location = new System.Drawing.Point(530, 304);
            this.btnDesmarcar.Name = "btnDesmarcar";
            this.btnDesmarcar.Size = new System.Drawing.Size(115, 23);
            this.btnDesmarcar.TabIndex = 4;
            this.btnDesmarcar.Text = "Desmarcar Todos";
            this.btnDesmarcar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDesmarcar.Click += new System.EventHandler(this.btnDesmarcar_Click);
            // 
            // btnMarcar
            // 
            this.btnMarcar.Image = ((System.Drawing.Image)(TalsaRia.Properties.Resources.check));
            this.btnMarcar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMarcar.Location = new System.Drawing.Point(409, 304);
            this.btnMarcar.Name = "btnMarcar";
            this.btnMarcar.Size = new System.Drawing.Size(115, 23);
            this.btnMarcar.TabIndex = 3;
            this.btnMarcar.Text = "Marcar Todos";
            this.btnMarcar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnMarcar.Click += new System.EventHandler(this.btnMarcar_Click);
            // 
            // btnFechar
            // 
            this.btnFechar.Image = ((System.Drawing.Image)(TalsaRia.Properties.Resources.Cancel));
            this.btnFechar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFechar.Location = new System.Drawing.Point(327, 402);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new System.Drawing.Size(85, 23);
            this.btnFechar.TabIndex = 6;
            this.btnFechar.Text = "Fechar";
            this.btnFechar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFechar.Click += new System.EventHandler(this.btnFechar_Click);
            // 
            // btnImprimir
            // 
            this.btnImprimir.Image = ((System.Drawing.Image)(TalsaRia.Properties.Resources.imprimir));
            this.btnImprimir.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImprimir.Location = new System.Drawing.Point(236, 402);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Size = new System.Drawing.Size(85, 23);
            this.btnImprimir.TabIndex = 5;
            this.btnImprimir.Text = "Imprimir";
            this.btnImprimir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnImprimir.Click += new System.EventHandler(this.btnImprimir_Click);
            // 
            // waitbar
            // 
            this.waitbar.Location = new System.Drawing.Point(185, 442);
            this.waitbar.Name = "waitbar";
            this.waitbar.ShowText = true;
            this.waitbar.Size = new System.Drawing.Size(280, 23);
            this.waitbar.TabIndex = 9094;
            this.waitbar.Text = "Processando, por favor aguarde!";
            this.waitbar.WaitingIndicatorSize = new System.Drawing.Size(50, 30);
            // 
            // rgvLista
            // 
            this.rgvLista.Location = new System.Drawing.Point(6, 130);
            // 
            // rgvLista
            // 
            this.rgvLista.MasterTemplate.AllowAddNewRow = false;
            this.rgvLista.MasterTemplate.AllowDeleteRow = false;
            gridViewTextBoxColumn1.FieldName = "nrolancto";
            gridViewTextBoxColumn1.HeaderText = "Número";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "nrolancto";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn1.Width = 70;
            gridViewTextBoxColumn2.FieldName = "empresa";
            gridViewTextBoxColumn2.HeaderText = "Emp.";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "empresa";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn3.Expression = "";
            gridViewTextBoxColumn3.FieldName = "vencimento";
            gridViewTextBoxColumn3.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn3.HeaderText = "Vencto.";
            gridViewTextBoxColumn3.Name = "vencimento";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn3.Width = 90;
            gridViewTextBoxColumn4.FieldName = "valor";
            gridViewTextBoxColumn4.HeaderText = "Valor";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "valor";
            gridViewTextBoxColumn4.ReadOnly = true;
            gridViewTextBoxColumn4.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn4.Width = 85;
            gridViewTextBoxColumn5.FieldName = "favorecido";
            gridViewTextBoxColumn5.HeaderText = "Favorecido";
            gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "favorecido";
            gridViewTextBoxColumn5.ReadOnly = true;
            gridViewTextBoxColumn5.Width = 170;
            gridViewTextBoxColumn6.FieldName = "credor";
            gridViewTextBoxColumn6.HeaderText = "Credor";
            gridViewTextBoxColumn6.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "credor";
            gridViewTextBoxColumn6.ReadOnly = true;
            gridViewTextBoxColumn6.Width = 100;
            gridViewCheckBoxColumn1.FieldName = "incluir";
            gridViewCheckBoxColumn1.HeaderText = "Incluir";
            gridViewCheckBoxColumn1.Name = "incluir";
            gridViewCheckBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn5);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn6);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewCheckBoxColumn1);
            this.rgvLista.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.rgvLista.Name = "rgvLista";
            this.rgvLista.ShowGroupPanel = false;
            this.rgvLista.Size = new System.Drawing.Size(639, 168);
            this.rgvLista.TabIndex = 2;
            this.rgvLista.RowValidating += new Telerik.WinControls.UI.RowValidatingEventHandler(this.rgvLista_RowValidating);
            this.rgvLista.CellValueChanged += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgvLista_CellValueChanged);
            this.rgvLista.Leave += new System.EventHandler(this.rgvLista_Leave);
            // 
            // frmImpressaoChequeAvulsoGER
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(655, 439);
            this.Controls.Add(this.waitbar);
            this.Controls.Add(this.btnDesmarcar);
            this.Controls.Add(this.btnMarcar);
            this.Controls.Add(this.btnFechar);
            this.Controls.Add(this.btnImprimir);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.rgvLista);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources2.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(663, 469);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(663, 469);
            this.Name = "frmImpressaoChequeAvulsoGER";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(663, 469);
            this.Text = "Impressão de Cheque Avulso - Gerencial";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmImpressaoChequeAvulso_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmImpressaoChequeAvulso_FormClosed);
            this.Load += new System.EventHandler(this.frmImpressaoChequeAvulso_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondoIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondoIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAlterarFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDesmarcar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMarcar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}

#region referências

using System;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using SyraNor;
using TalsaRia.Global;
#endregion

namespace TalsaRia.Condominio.Global
{
public partial class frmLCheques : Telerik.WinControls.UI.RadForm
{
	#region "Definição de variáveis"

	frmLContasBancarias oContasBancarias;
	frmLTaloesCheque oTalaoCheque;
	/// <summary>
	/// Stays null until a row is picked.
	/// </summary>
	int? iCodigo_Retorno;
	string sSerie_Retorno;
	DataTable dtTable;
	int Conta;	
	private int iSistema;
	#endregion

	#region "Inicialização"

	/// <summary>
	/// Seta_Conta_Bancaria should be called before the form is shown, because Load reads Conta.
	/// </summary>
	public frmLCheques(int sistema)
	{
	
		InitializeComponent();
		this.iSistema = sistema;
	}

	#endregion
	#region "Propriedades"

	public int? pCodigo_Retorno
	{
		get	
		{
			return iCodigo_Retorno;
		}
	}

	public string pSerie_Retorno
	{
		get	
		{
			return sSerie_Retorno;
		}
	}

	#endregion
	#region "Métodos de Ambiente"

	/// <summary>
	/// Seta o código da conta bancária recebida como parâmetro
	/// </summary>
	public void Seta_Conta_Bancaria(int ContaBancaria)
	{
		//Se a conta bancária for diferente de zero, desabilita o campo
		//e seta o código da conta bancária
		Conta = ContaBancaria;

		// Zero or a negative value leaves the account open for the user to type or look up.
		if (ContaBancaria > 0)
		{
			this.txtContaBancaria.Text =  Convert.ToString(ContaBancaria);
			this.txtContaBancaria.Enabled = false;
			this.lkContaBancaria.Visible = false;
		}
		else
		{
			//Caso contrário, habilita o campo para que o usuário informe
			//o código da conta bancária
			this.txtContaBancaria.Enabled = true;
			this.txtContaBancaria.Text = "";
			this.lkContaBancaria.Visible = true;
		}
	}


	#endregion
	#region "Métodos de Eventos"

	private void btnFiltrar_Click(object sender, EventArgs e)
	{
		//Valida se foi informado o código da conta bancária
		if (this.txtContaBancaria.Text == "" || this.txtContaBancaria.Text == "0")
		{
			RadMessageBox.Show("Informe o código da conta bancária.", "Aviso",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Exclamation);
			return;
		}

		//Valida se foi informado o cheque inicial, o campo não pode estar vazio ou em branco caso tenha sido informado o cheque final
		if (this.txtChequeInicial.Text != "" && this.txtChequeFinal.Text == "")
		{
			RadMessageBox.Show("Informe o número final do cheque.", "Aviso",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Exclamation);
			return;
		}

		//Valida se foi informado o cheque final, o campo não pode estar vazio ou em branco caso tenha sido informado o cheque inicial
		if (this.txtChequeFinal.Text != "" && this.txtChequeInicial.Text == "")
		{
			RadMessageBox.Show("Informe o número inicial do cheque.", "Aviso",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Exclamation);
			return;
		}

		//Valida se os números de cheque informados são numéricos
		int iChequeNumero;
		if (this.txtChequeFinal.Text != "" && this.txtChequeInicial.Text != "" && (!int.TryParse(this.txtChequeInicial.Text, out iChequeNumero) || !int.TryParse(this.txtChequeFinal.Text, out iChequeNumero)))
		{
			RadMessageBox.Show("Informe um número de cheque válido.", "Aviso",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Exclamation);
			return;
		}

		//Valida se o código do cheque inicial é maior que do final
		if (this.txtChequeFinal.Text != "" && this.txtChequeInicial.Text != "" && Convert.ToInt32(this.txtChequeInicial.Text) > Convert.ToInt32(this.txtChequeFinal.Text))
		{
			RadMessageBox.Show("O número inicial do cheque deve ser menor que o final.", "Aviso",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Exclamation);
			return;
		}

		CarregaDados();
	}

	/// <summary>
	/// Carrega os cheques do talão informado pelo usuário de acordo com o filtro informado
	/// </summary>
	private void CarregaDados()
	{
		SyraNor.Cheque oCheque = null;

		try
		{
			//Cria o objeto de acesso aos cheques
			oCheque = new SyraNor.Cheque(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

			//Define o código da conta bancária informada pelo usuário

			if (this.txtContaBancaria.Text != "" && this.txtContaBancaria.Text != "0")
			{
				// The typed account replaces any account set by Seta_Conta_Bancaria.
				Conta = Convert.ToInt32(this.txtContaBancaria.Text);
			}

			//Verifica se o cheque inicial foi informado
			int? iChequeInicial = null;
			if (this.txtChequeInicial.Text != "")
			{
				iChequeInicial = Convert.ToInt32(this.txtChequeInicial.Text);
			}

			//Verifica se o cheque final foi informado
			int? iChequeFinal = null;
			if (this.txtChequeFinal.Text != "")
			{
				iChequeFinal = Convert.ToInt32(this.txtChequeFinal.Text);
			}

			//Verifica se o talão foi informado
			int iTalao = this.txtTalao.Text != "" ? Convert.ToInt32(this.txtTalao.Text) : 0;

			//Busca os cheques da conta bancária, junto do filtro informado pelo usuário
			if (Conta != 0)
				this.dtTable = oCheque.ListarChequesLoockup(Conta, iTalao, iChequeInicial, iChequeFinal, ckbChequesDisponíveis.Checked);

			//Carrega o resultado na grid
			this.rgCheques.AutoGenerateColumns = false;
			this.rgCheques.DataSource = dtTable;
		}
		catch (Exception Ex)
		{
			//Exibe mensagem de erro
			RadMessageBox.Show(Ex.Message, "Erro",
				System.Windows.Forms.MessageBoxButtons.OK,
				Telerik.WinControls.RadMessageIcon.Error);
		}
	}

	private void lkContaBancaria_Click(object sender, EventArgs e)
	{
		try
		{
			//Cria o objeto caso o mesmo ainda não tenha sido criado
			if (oContasBancarias == null)
			{
				// The lookup form is created once and reused on every later click.
				oContasBancarias = new frmLContasBancarias(iSistema);
			}

			//Abre a tela de consulta de contas bancárias
			oContasBancarias.ShowDialog();
		}
		catch (Exception Ex)
		{
			//Exibe mensagem de erro
			RadMessageBox.Show(Ex.Message, "Erro",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Error);
		}
		finally
		{
			// A null pCodigo_Retorno prints as an empty string, so leaving the account lookup
			// without a choice clears the account box.
			this.txtContaBancaria.Text = oContasBancarias.pCodigo_Retorno.ToString();
		}
	}

	private void lkTalao_Click(object sender, EventArgs e)
	{
		//Cria o objeto caso o mesmo ainda não tenha sido criado
		try
		{
			if (oTalaoCheque == null)
			{
				oTalaoCheque = new frmLTaloesCheque(iSistema);
			}

			//Valida se foi informada a conta bancária
			if (this.txtContaBancaria.Text != "")
			{
				//Seta a conta bancária antes de exibir o form na tela
				oTalaoCheque.pCodigo_ContaBancaria(Convert.ToInt32(this.txtContaBancaria.Text));

				//Abre a tela de consulta de talões
				oTalaoCheque.ShowDialog();
			}
			else
			{
				//Exibe alerta
				RadMessageBox.Show("Informe a conta bancária.", "Aviso",
									System.Windows.Forms.MessageBoxButtons.OK,
									Telerik.WinControls.RadMessageIcon.Exclamation);
			}
		}
		catch (Exception Ex)
		{
			//Exibe mensagem de erro
			RadMessageBox.Show(Ex.Message, "Erro",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Error);
		}
		finally
		{
			// As with the account lookup, no choice clears the chequebook box.
			this.txtTalao.Text = oTalaoCheque.pCodigo_Retorno.ToString();
		}
	}

	private void frmLCheques_Load(object sender, EventArgs e)
	{
		//Valida se a conta bancária informada como parâmetro existe
		ContasBancarias oContas =
			new ContasBancarias(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

		if (oContas.ListarContasBancarias(this.Conta, this.Conta, null, null, null, null, null, null, iSistema).Rows.Count < 0)
		{
			//Exibe um alerta de que a conta bancária informada não existe
			RadMessageBox.Show("A conta bancária informada não existe.", "Aviso",
								System.Windows.Forms.MessageBoxButtons.OK,
								Telerik.WinControls.RadMessageIcon.Exclamation);

			//Fecha a tela
			this.Close();
			return;
		}

		//Habilita os controles de seleção de talão
		this.txtTalao.Enabled = true;
		this.lkTalao.Visible = true;
	}

	private void txtContaBancaria_Leave(object sender, EventArgs e)
	{
		//Habilita os controles de seleção de talão caso o usuário tenha informado uma conta bancária
		if (this.txtContaBancaria.Text != "")
		{
			this.txtTalao.Enabled = true;
			this.lkTalao.Visible = true;
		}
		else
		{
			this.txtTalao.Enabled = false;
			this.lkTalao.Visible = false;
		}
	}

	private void rgCheques_CellClick(object sender, GridViewCellEventArgs e)
	{
		//Valida se foi retornado alguma informação para o grid
		if (dtTable == null)
		{
			return;
		}

		//Se a célula clicada for de seleção, atribui o código e fecha a tela
		if (e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
		{
			//Recupera os valores a serem retornados
			this.iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
			this.sSerie_Retorno = e.Row.Cells[1].Value.ToString();
			this.Close();
		}
	}

	private void frmLCheques_Activated(object sender, EventArgs e)
	{
		//Reseta os parâmetros de retorno para null
		this.iCodigo_Retorno = null;
		// Activated fires every time the form regains focus, including when a lookup dialog opened
		// from here closes, so the return values are cleared each time; a caller that finds
		// pCodigo_Retorno null after closing knows no cheque was picked.
		this.sSerie_Retorno = String.Empty;
	}

	#endregion


}
}

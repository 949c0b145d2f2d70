/*
 * A client lookup form: the user sets optional filters (code range, name, person type, CPF/CNPJ
 * and role), presses Filtrar, and the grid is filled from Clientes.ListarClientes_Loockup. The
 * constructor fills both drop-down lists before any search, so each already has "T" selected when
 * CarregaDados reads SelectedValue. Clicking a data row in column index -1 stores that row's code
 * for the caller, who reads it through pCodigo_Retorno after the form closes.
 */
using TalsaRia.App_Code;
using System;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace TalsaRia.Imoveis.Global
{
    public partial class frmLCliente : RadForm
    {
        #region[Atributos]
        /// <summary>
        /// Stays 0 if the form closes without a row being picked, so a caller gets 0 when nothing
        /// was chosen.
        /// </summary>
        private int iCodigo_Retorno = 0;
        /// <summary>
        /// Null until the first search runs; rgClientes_CellClick ignores clicks while it is null.
        /// </summary>
        private DataTable dtTable;
        #endregion

        #region[Construtor]
        public frmLCliente()
        {
            InitializeComponent();
            Monta_Tipo_Pessoa();
            Monta_Tipo_Cliente();
        }
        #endregion

        #region[Propriedades]
        public int pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }
        #endregion

        #region[Eventos]
        /// <summary>
        /// The code range is optional, but once either box has text, both must be filled and the
        /// initial code must not exceed the final one. For example, initial 10 and final 5 is
        /// rejected, and focus moves to the final box. Trim is needed because the masked boxes use
        /// a space as the prompt character, so an empty box holds six spaces.
        /// </summary>
        private bool Validacao()
        {
            if (txtCodInicial.Text.Trim() != string.Empty || txtCodFinal.Text.Trim() != string.Empty)
            {
                if (txtCodInicial.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Código inicial não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    txtCodInicial.Focus();
                    return false;
                }

                if (txtCodFinal.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Código final não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    txtCodFinal.Focus();
                    return false;
                }

                if (Convert.ToInt32(txtCodInicial.Text) > Convert.ToInt32(txtCodFinal.Text))
                {
                    RadMessageBox.Show("Código final não pode ser menor que inicial.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    txtCodFinal.Focus();
                    return false;
                }
            }


            return true;
        }
        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            if (!Validacao())
                return; 

            CarregaDados();
        }
        /// <summary>
        /// The values "T", "LO", "LT" and "F" are the strings that CarregaDados compares against to
        /// set the role flags.
        /// </summary>
        protected void Monta_Tipo_Cliente()
        {
            try
            {
                rdlCliente.Items.Clear();

                RadListDataItem item1 = new RadListDataItem();
                RadListDataItem item2 = new RadListDataItem();
                RadListDataItem item3 = new RadListDataItem();
                RadListDataItem item4 = new RadListDataItem();
               
                
                lblTipoCliente.Text = "Locador/Locatário/Fiador";
                item1.Value = "T";
                item1.Text = "Todos";
                item2.Value = "LO";
                item2.Text = "Locador";
                item3.Value = "LT";
                item3.Text = "Locatário";
                item4.Value = "F";
                item4.Text = "Fiador";
                
                
                rdlCliente.Items.Insert(0, item1);
                rdlCliente.Items.Insert(1, item2);
                rdlCliente.Items.Insert(2, item3);
                rdlCliente.Items.Insert(3, item4);
                
                rdlCliente.SelectedValue = "T";

            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
        /// <summary>
        /// "F" and "J" are each one character long, so CarregaDados can pass them through
        /// Convert.ToChar; "T" is never converted.
        /// </summary>
        protected void Monta_Tipo_Pessoa()
        {
            try
            {
                rdlTipoPessoa.Items.Clear();

                RadListDataItem item1 = new RadListDataItem();
                RadListDataItem item2 = new RadListDataItem();
                RadListDataItem item3 = new RadListDataItem();

                item1.Value = "T";
                item1.Text = "Todos";
                item2.Value = "F";
                item2.Text = "Física";
                item3.Value = "J";
                item3.Text = "Jurídica";

                rdlTipoPessoa.Items.Insert(0, item1);
                rdlTipoPessoa.Items.Insert(1, item2);
                rdlTipoPessoa.Items.Insert(2, item3);

                rdlTipoPessoa.SelectedValue = "T";
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
        /// <summary>
        /// Each filter left empty keeps its neutral value: null for the numbers and role flags, an
        /// empty name, and a space for person type. This tells the lookup to apply no condition for
        /// that filter. The role drop-down holds a single value, so at most one of the three role
        /// flags becomes true and the others stay null.
        /// </summary>
        private void CarregaDados()
        {
            Clientes _cliente = null;

            try
            {
                _cliente = new Clientes();

                dtTable = new DataTable();

                int? icod_inicial = null;
                int? icod_final = null;
                string snome = string.Empty;
                char cpf_cnpj = ' ';
                decimal? decpf_cnpj = null;
                bool? blocador = new bool?();
                bool? blocatario = new bool?();
                bool? bfiador = new bool?();
                
                if (txtCodInicial.Text.Trim() != "")
                    icod_inicial = Convert.ToInt32(txtCodInicial.Text);

                if (txtCodFinal.Text.Trim() != "")
                    icod_final = Convert.ToInt32(txtCodFinal.Text);

                if (txtNome.Text.Trim() != "")
                    snome = txtNome.Text;

                if (rdlTipoPessoa.SelectedValue.ToString() != "T")
                    cpf_cnpj = Convert.ToChar(rdlTipoPessoa.SelectedValue);

               
                if (txtCpfCnpj.Text.Trim() != "")
                    decpf_cnpj = Convert.ToDecimal(txtCpfCnpj.Text.Replace('.', ','));
                
                if (rdlCliente.SelectedValue.ToString() == "LO")
                    blocador = true;

                if (rdlCliente.SelectedValue.ToString() == "LT")
                    blocatario = true;
                
                if (rdlCliente.SelectedValue.ToString() == "F")
                    bfiador = true;
                

                dtTable = _cliente.ListarClientes_Loockup(icod_inicial, icod_final, snome, cpf_cnpj, decpf_cnpj, null,null,blocador,blocatario,bfiador);

                // Turning off column generation keeps only the seven designer columns, which bind
                // to the table by field name (codigo, nome, tipo_pessoa and the rest).
                rgClientes.AutoGenerateColumns = false;
                rgClientes.DataSource = dtTable;
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                _cliente = null;
            }
        }

        #endregion

        private void rgClientes_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (dtTable == null)
                return;

            // Only a click at column index -1 on a data row picks a client; clicks on ordinary
            // cells or non-data rows do nothing. Cells[0] is the codigo column because it is the
            // first column the designer adds.
            if (e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                this.Close();
            }
        }
    }
}

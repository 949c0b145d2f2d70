/*
 * Lets the user filter a list of bank accounts and pick one. The filter boxes are turned into
 * nullable codes and sent to ContasBancarias.ListarContasBancarias, and the resulting table fills
 * the grid. Clicking a data row's header stores that row's code in iCodigo_Retorno and closes the
 * form, and the caller reads it through pCodigo_Retorno. The system code given to the constructor
 * chooses which owner filter (condominium, client or company) is moved into view and which column
 * the grid's image legend checks. Activated resets the returned code to 0, so if the form closes
 * without a pick the caller reads 0.
 */
using TalsaRia.Condominio.Global;
using TalsaRia.Gerencial.Global;
using TalsaRia.Imoveis.Global;
using SyraNor;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace TalsaRia.Global
{
    public partial class frmLContasBancarias : RadForm
    {
        #region Declarações
        /// <summary>
        /// Code of the chosen account, where 0 means nothing was picked; set only by
        /// rgContasBancarias_CellClick and cleared on every activation.
        /// </summary>
        private int iCodigo_Retorno;
        private int iCod_Sistema;
        /// <summary>
        /// Last query result, also used as the grid's data source; it stays null until the first
        /// successful filter, which is what CellClick checks before acting.
        /// </summary>
        private DataTable dtTable;
        /// <summary>
        /// The lookup forms are created on first use and then reused, so each later opening shows
        /// the same instance again.
        /// </summary>
        private frmLCondominio oCondominio;
        private frmLCliente oClientes;
        private frmLEmpresa oEmpresa;
        #endregion

        #region Construtor
        /// <summary>
        /// ControlarExibicaoSistemas must run after InitializeComponent because it moves controls
        /// that the designer has just created and placed.
        /// </summary>
        public frmLContasBancarias(int cod_sistema)
        {
            InitializeComponent();
            this.iCod_Sistema = cod_sistema;
            ControlarExibicaoSistemas();
        }
        #endregion
        #region Métodos
        /// <summary>
        /// The designer parks all three owner filters outside the visible area with large margins.
        /// This moves one set into the filter box at x 674, with its label to the left and the
        /// lookup button at x 763, and gives the textbox TabIndex 4. Code 85 shows the condominium
        /// filter, 90 shows the client filter, and any other code shows the company filter. The
        /// other two sets stay hidden, but CarregaDados still reads their text.
        /// </summary>
        protected void ControlarExibicaoSistemas()
        {
            if (iCod_Sistema == 85)//Condomínio
            {
                label5.Location = new Point(540, 27);
                label5.Margin = new Padding(4);
                txtCondominio.Location = new Point(674, 27);
                txtCondominio.Margin = new Padding(4);
                txtCondominio.TabIndex = 4;
                lkCondominio.Location = new Point(763, 27);
                lkCondominio.Margin = new Padding(4);
                cbDisponiveis.Text = "Visualizar contas disponíveis para utilização do condomínio";
            }
            else if (iCod_Sistema == 90)//Imóveis
            {
                label7.Location = new Point(570, 27);
                label7.Margin = new Padding(4);
                txtClienteImoveis.Location = new Point(674, 27);
                txtClienteImoveis.Margin = new Padding(4);
                txtClienteImoveis.TabIndex = 4;
                lkClienteImoveis.Location = new Point(763, 27);
                lkClienteImoveis.Margin = new Padding(4);
                cbDisponiveis.Text = "Visualizar contas disponíveis para utilização do cliente";
            }
            else
            {
                label6.Location = new Point(560, 27);
                label6.Margin = new Padding(4);
                txtEmpresa.Location = new Point(674, 27);
                txtEmpresa.Margin = new Padding(4);
                txtEmpresa.TabIndex = 4;
                lkEmpresa.Location = new Point(763, 27);
                lkEmpresa.Margin = new Padding(4);
                cbDisponiveis.Text = "Visualizar contas disponíveis para utilização da empresa";
            }
        }
        #endregion
        #region Propriedades
        /// <summary>
        /// Read-only; the value is meaningful only after the form has closed.
        /// </summary>
        public int pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// The finally block reads the child form's code even when ShowDialog throws. A returned 0
        /// leaves the textbox alone, so cancelling the lookup keeps the earlier filter value. The
        /// catch rethrows only the message, so the original stack trace is lost.
        /// </summary>
        private void lkCondominio_Click(object sender, EventArgs e)
        {
            if (oCondominio == null)
            {
                oCondominio = new frmLCondominio();
            }
            try
            {
                oCondominio.ShowDialog();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                int iCodigo = oCondominio.pCodigo_Retorno;
                if (iCodigo != 0)
                {
                    txtCondominio.Text = Convert.ToString(iCodigo);
                }
            }
        }

        /// <summary>
        /// Same pattern as lkCondominio_Click, filling the client filter from frmLCliente.
        /// </summary>
        private void lkClienteImoveis_Click(object sender, EventArgs e)
        {
            if (oClientes == null)
            {
                oClientes = new frmLCliente();
            }
            try
            {
                oClientes.ShowDialog();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                int iCodigo = oClientes.pCodigo_Retorno;
                if (iCodigo != 0)
                {
                    txtClienteImoveis.Text = Convert.ToString(iCodigo);
                }
            }
        }

        /// <summary>
        /// Same pattern as lkEmpresa's sibling handlers, filling the company filter from
        /// frmLEmpresa.
        /// </summary>
        private void lkEmpresa_Click(object sender, EventArgs e)
        {
            if (oEmpresa == null)
            {
                oEmpresa = new frmLEmpresa();
            }
            try
            {
                oEmpresa.ShowDialog();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                int iCodigo = oEmpresa.pCodigo_Retorno;
                if (iCodigo != 0)
                {
                    txtEmpresa.Text = Convert.ToString(iCodigo);
                }
            }
        }

        /// <summary>
        /// An empty masked box holds only prompt spaces, so each box whose trimmed text is empty
        /// becomes null, meaning no filter on that field. Convert.ToInt32 accepts surrounding
        /// whitespace, so a box holding "12  " becomes 12.
        /// </summary>
        private DataTable CarregaDados()
        {
            ContasBancarias oContasBancarias = null;
            try
            {
                // The data object is built from the session objects held statically on
                // MDIPrincipal.
                oContasBancarias = new ContasBancarias(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                //Declarações
                int? iCodigo_Inicial = null;
                int? iCodigo_Final = null;
                int? iCod_Banco = null;
                int? iCod_Conta_Lider_Convenio = null;
                int? iCod_Condominio = null;
                int? iCod_Empresa_Gerencial = null;
                int? iCod_Cliente = null;

                if (this.txtCodInicial.Text.Trim() != "")
                {
                    iCodigo_Inicial = Convert.ToInt32(this.txtCodInicial.Text);
                }

                if (this.txtCodigoFinal.Text.Trim() != "")
                {
                    iCodigo_Final = Convert.ToInt32(this.txtCodigoFinal.Text);
                }

                if (this.txtBanco.Text.Trim() != "")
                {
                    iCod_Banco = Convert.ToInt32(this.txtBanco.Text);
                }

                if (this.txtContaLider.Text.Trim() != "")
                {
                    iCod_Conta_Lider_Convenio = Convert.ToInt32(this.txtContaLider.Text);
                }

                if (this.txtCondominio.Text.Trim() != "")
                {
                    iCod_Condominio = Convert.ToInt32(this.txtCondominio.Text);
                }

                if (this.txtEmpresa.Text.Trim() != "")
                {
                    iCod_Empresa_Gerencial = Convert.ToInt32(this.txtEmpresa.Text);
                }

                if (this.txtClienteImoveis.Text.Trim() != "")
                {
                    iCod_Cliente = Convert.ToInt32(this.txtClienteImoveis.Text);
                }
                // All seven codes are passed, including the hidden owner filters, together with
                // the availability checkbox and the system code.
                this.dtTable = oContasBancarias.ListarContasBancarias(iCodigo_Inicial, iCodigo_Final, iCod_Banco,
                                                             iCod_Conta_Lider_Convenio, iCod_Condominio, iCod_Empresa_Gerencial, iCod_Cliente, this.cbDisponiveis.Checked, iCod_Sistema);
            }
            catch (Exception ex)
            {
                // On failure the message is shown and dtTable keeps its earlier value, so the grid
                // is rebound to the last good result, or to null before any success.
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                oContasBancarias = null;
            }
            return this.dtTable;
        }

        /// <summary>
        /// The range is checked only when at least one bound is filled; both blank passes. Once
        /// either bound is given, both are required and the start must not exceed the end. For
        /// example, 10 to 5 fails and focus moves to the final box, while 5 to 5 passes.
        /// </summary>
        private bool Validacao()
        {
            if (this.txtCodInicial.Text.Trim() != string.Empty || this.txtCodigoFinal.Text.Trim() != string.Empty)
            {
                if (this.txtCodInicial.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Código inicial não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    this.txtCodInicial.Focus();
                    return false;
                }
                if (this.txtCodigoFinal.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Código final não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    this.txtCodigoFinal.Focus();
                    return false;
                }
                if (Convert.ToInt32(this.txtCodInicial.Text) > Convert.ToInt32(this.txtCodigoFinal.Text))
                {
                    RadMessageBox.Show("Código final não pode ser menor que inicial.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    this.txtCodigoFinal.Focus();
                    return false;
                }
            }
            return true;
        }
        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            if (!Validacao())
            {
                return;
            }
            // Columns are not generated automatically, so only the designer's columns appear,
            // matched to the table by FieldName; a missing field leaves its column empty.
            this.dtTable = CarregaDados();
            this.rgContasBancarias.AutoGenerateColumns = false;
            this.rgContasBancarias.DataSource = this.dtTable;
        }
        private void rgContasBancarias_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (dtTable == null)
                return;
            // ColumnIndex -1 is the row header. Only data rows qualify, so header or new-row
            // clicks are ignored. Cells[0] is the "codigo" column, because it is first in the
            // designer's column order.
            if (e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                this.Close();
            }
        }
        private void frmLContasBancarias_Activated(object sender, EventArgs e)
        {
            // Resetting on activation keeps a pick made during an earlier showing of this form
            // from being returned by a later showing.
            iCodigo_Retorno = 0;
        }

        private void rgContasBancarias_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // The owner column follows the system code: 85 maps to condominio, 88 to empresa, 82
            // to empresa_folha, and any other code, 90 included, to cod_cliente.
            string txtNome = iCod_Sistema == 85 ? "condominio" :
                             iCod_Sistema == 88 ? "empresa" :
                             iCod_Sistema == 82 ? "empresa_folha" : "cod_cliente";

            if (e.CellElement.ColumnInfo.Name == "controle")
            {
                // Blue marks a non-cash account (conta_caixa "0") that has an owner in this
                // module's column; red marks a cash account (conta_caixa "1"). A DBNull owner
                // converts to empty text and counts as no owner. Other rows have the image cleared.
                if (e.CellElement.RowInfo.Cells["conta_caixa"].Value.ToString().Trim().Equals("0") && !string.IsNullOrWhiteSpace(e.CellElement.RowInfo.Cells[txtNome].Value.ToString()))
                {
                    e.CellElement.Image = Properties.Resources.blue;
                }
                else if (e.CellElement.RowInfo.Cells["conta_caixa"].Value.ToString().Trim().Equals("1"))
                {
                    e.CellElement.Image = Properties.Resources.red;
                }
                else
                {
                    e.CellElement.Image = null;
                }
            }
        }
        #endregion
    }
}

/*
 * Provides a modal lookup dialog for rental contracts. The user searches by one of six criteria: a
 * contract number range, property, tenant (locatário), landlord (locador), guarantor (fiador) or
 * building. On load, MontaLista fills the two dropdowns. The radio buttons run MudaSelecao and
 * DesabilitaGrid, which show the filter box and result grid for the chosen mode. Filtrar runs
 * Validacao and then CarregaDados, which stores the query result in dtTable and binds it to the
 * visible grid. Clicking a data row's header puts that row's first cell into pCodigo_Retorno and
 * closes the form, so the caller reads the pick after ShowDialog returns.
 */
using TalsaRia.App_Code;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace TalsaRia.Imoveis.Global
{
    /// <summary>
    /// The same form serves all six search modes. Filter boxes and grids that share one location
    /// are swapped by toggling Visible, not by creating controls.
    /// </summary>
    public class frmLContratos : RadForm
    {
        /// <summary>
        /// Holds the code the user picked. Activated clears it to 0 and the row-click handlers set
        /// it, so 0 means nothing was chosen.
        /// </summary>
        private int iCodigo_Retorno;
        /// <summary>
        /// Holds the table from the last successful CarregaDados call and is shared by all six
        /// grids. While it is null, the row-click handlers ignore clicks.
        /// </summary>
        private DataTable dtTable;
        /// <summary>
        /// The four lookup dialogs below are created by lkLockUps_Click and read in its finally
        /// block after ShowDialog returns. Each field keeps the last dialog opened for its mode.
        /// </summary>
        private frmLImoveis oImoveis;
        private frmLLocadores oLocadores;
        private frmLLocatarios oLocatarios;
        private frmLFiador oFiadores;

        private IContainer components;
        private RadGroupBox radGroupBox1;
        private GoRadMaskedEditBox txtContratoFinal;
        private GoRadMaskedEditBox txtContratoInicial;
        private RadButton btnFiltrar;
        private GoRadLabel label1;
        private GoRadLabel label2;
        private CheckBox cbBaixados;
        private GoRadLabel radLabel3;
        private GoRadLabel radLabel2;
        private RadioButton rb3;
        private RadioButton rb2;
        private RadioButton rb1;
        private RadGroupBox rgbOpcao;
        private RadGroupBox rgbTpSelecao;
        private RadGroupBox rgbImovel;
        private GoRadLabel label3;
        private RadGroupBox rgbContratos;
        private GoRadGridView rgEdificio;
        private RadGroupBox rgbSelecao;
        private GoRadLabel radLabel1;
        private GoRadLabel radLabel4;
        private RadioButton rb6;
        private RadioButton rb5;
        private RadioButton rb4;
        private RadButton lkImoveis;
        private RadGroupBox rgbLocatario;
        private GoRadMaskedEditBox txtCodLocatario;
        private RadButton lkLocatario;
        private GoRadTextBox txtCpfCnpj;
        private GoRadLabel radLabel5;
        private GoRadLabel radLabel6;
        private GoRadMaskedEditBox txtCodImovel;
        private GoRadLabel radLabel7;
        private GoRadTextBox txtNomeLocat;
        private GoRadLabel radLabel10;
        private GoRadTextBox txtEndereco;
        private GoRadLabel radLabel9;
        private GoRadTextBox txtBairro;
        private RadGroupBox rgbEdificio;
        private GoRadLabel radLabel8;
        private GoRadTextBox txtNomeEdif;
        private GoRadMaskedEditBox txtCEP;
        private GoRadLabel radLabel11;
        private GoRadGridView rgContratos;
        private GoRadGridView rgImovel;
        private GoRadGridView rgLocatario;
        private GoRadGridView rgLocador;
        private GoRadGridView rgFiador;
        private GoRadDropDownList ddlClassificacao;
        private GoRadDropDownList ddlTpLocacao;

        /// <summary>
        /// Focus is requested before the form is shown, so whether the start-number box really gets
        /// focus depends on WinForms focus handling at show time.
        /// </summary>
        public frmLContratos()
        {
            this.InitializeComponent();
            this.txtContratoInicial.Focus();
        }

        /// <summary>
        /// Read by the caller after the dialog closes. It is 0 unless a grid row was clicked after
        /// the last activation.
        /// </summary>
        public int pCodigo_Retorno
        {
            get
            {
                return this.iCodigo_Retorno;
            }
        }

        /// <summary>
        /// Wired to Load, so the dropdowns are bound before the user can press Filtrar, which reads
        /// their SelectedValue.
        /// </summary>
        private void frmLContratos_Load(object sender, EventArgs e)
        {
            this.MontaLista();
        }

        /// <summary>
        /// Checks only the contract number range, and only when either box has text. Both ends must
        /// then be filled, and start must not exceed end. For example, start 12 and end 5 gives the
        /// "final menor" message and focuses the end box. The check runs in every mode, even when
        /// the contract boxes are hidden.
        /// </summary>
        private Boolean Validacao()
        {
            // The masked boxes start as six spaces, with prompt char ' ', so Trim turns an
            // untouched box into an empty string.
            if (this.txtContratoInicial.Text.Trim() != string.Empty || this.txtContratoFinal.Text.Trim() != string.Empty)
            {
                if (this.txtContratoInicial.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Código inicial não foi informado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    this.txtContratoInicial.Focus();
                    return false;
                }
                if (this.txtContratoFinal.Text.Trim() == string.Empty)
                {
                    RadMessageBox.Show("Código final não foi informado.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    this.txtContratoFinal.Focus();
                    return false;
                }
                // The "000000" mask allows at most six digits, so both values fit in Int32 and
                // compare numerically, not as text.
                if (Convert.ToInt32(this.txtContratoInicial.Text) > Convert.ToInt32(this.txtContratoFinal.Text))
                {
                    RadMessageBox.Show("Código final não pode ser menor que inicial.", "Aviso", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    this.txtContratoFinal.Focus();
                    return false;
                }
            }
            return true;
        }

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            if (!this.Validacao())
            {
                return;
            }
            this.CarregaDados();
        }

        /// <summary>
        /// Fills the classification and rental-type dropdowns by calling Imoveis with all-null
        /// arguments. Each list binds "descricao" as text and "codigo" as value. Any exception is
        /// shown in a message box and the form stays open.
        /// </summary>
        private void MontaLista()
        {
            DataTable dtTable = null;
            DataTable table2 = null;
            try
            {
                TalsaRia.App_Code.Imoveis imoveis = new TalsaRia.App_Code.Imoveis();
                int? codigo = null;
                dtTable = imoveis.ListarClassificacao(codigo, null, null);
                this.ddlClassificacao.DataSource = dtTable;
                this.ddlClassificacao.DisplayMember = "descricao";
                this.ddlClassificacao.ValueMember = "codigo";
                // With zero or one row there is nothing to choose, so the dropdown is disabled and
                // keeps its single or empty entry.
                if (dtTable.Rows.Count < 2)
                {
                    this.ddlClassificacao.Enabled = false;
                }
                else
                {
                    this.ddlClassificacao.Enabled = true;
                }

                codigo = null;
                int? nullable = null;
                table2 = imoveis.ListarTiposLK(codigo, nullable, null);
                this.ddlTpLocacao.DataSource = table2;
                this.ddlTpLocacao.DisplayMember = "descricao";
                this.ddlTpLocacao.ValueMember = "codigo";
                if (table2.Rows.Count < 2)
                {
                    this.ddlTpLocacao.Enabled = false;
                }
                else
                {
                    this.ddlTpLocacao.Enabled = true;
                }
            }
            catch (Exception exception)
            {
                RadMessageBox.Show(exception.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // Clearing these locals does not release the tables, because the dropdowns still
                // reference them as DataSource.
                dtTable = null;
                table2 = null;
            }
        }

        /// <summary>
        /// Builds one query from the visible filter fields and binds the result to the grid for the
        /// current mode. Blank boxes leave their argument null, except address and bairro, which
        /// stay "". Exceptions from conversion or from Contratos are shown in a message box, and
        /// the grids keep their previous data.
        /// </summary>
        private void CarregaDados()
        {
            Contratos contratos = null;
            try
            {
                contratos = new Contratos();
                int? lote_inicial = null;
                int? lote_final = null;
                int? tipo_locacao = null;
                int? classificacao = null;
                // The checkbox, labelled "Incluir contratos baixados" and checked by default, is
                // passed unchanged to every query.
                bool? excluirBaixados = new bool?(this.cbBaixados.Checked);
                int? num6 = null;
                string endereco = "";
                string bairro = "";
                decimal? cep = null;
                int? num7 = null;
                decimal? cpf_cnpj = null;
                string str3 = null;
                // Only the branch matching the checked radio reads its fields. Values typed in
                // hidden filter boxes are ignored.
                string edificio = null;

                if (this.rb1.Checked)
                {
                    if (this.txtContratoInicial.Text.Trim() != "")
                    {
                        lote_inicial = new int?(Convert.ToInt32(this.txtContratoInicial.Text));
                    }
                    if (this.txtContratoFinal.Text.Trim() != "")
                    {
                        lote_final = new int?(Convert.ToInt32(this.txtContratoFinal.Text));
                    }
                    if (this.ddlTpLocacao.SelectedValue.ToString() != "")
                    {
                        tipo_locacao = new int?(Convert.ToInt32(this.ddlTpLocacao.SelectedValue));
                    }
                    if (this.ddlClassificacao.SelectedValue.ToString() != "")
                    {
                        classificacao = new int?(Convert.ToInt32(this.ddlClassificacao.SelectedValue));
                    }
                    // AutoGenerateColumns is false, so only the columns defined in
                    // InitializeComponent appear. A result column without a matching FieldName
                    // stays hidden.
                    this.dtTable = contratos.ContratoLista(lote_inicial, lote_final, tipo_locacao, classificacao, excluirBaixados);
                    this.rgContratos.AutoGenerateColumns = false;
                    this.rgContratos.DataSource = this.dtTable;
                }
                else if (this.rb2.Checked)
                {
                    if (this.txtCodImovel.Text.Trim() != "")
                    {
                        num6 = new int?(Convert.ToInt32(this.txtCodImovel.Text));
                    }
                    if (this.txtEndereco.Text.Trim() != "")
                    {
                        endereco = this.txtEndereco.Text;
                    }
                    if (this.txtBairro.Text.Trim() != "")
                    {
                        bairro = this.txtBairro.Text;
                    }
                    if (this.txtCEP.Text.Trim() != "")
                    {
                        // txtCEP has no mask, so text such as "12-345" makes Convert.ToDecimal
                        // throw a FormatException. The catch reports it and no query runs.
                        cep = new decimal?(Convert.ToDecimal(this.txtCEP.Text));
                    }
                    this.dtTable = contratos.ContratoLista_Imoveis(num6, endereco, bairro, cep, excluirBaixados);
                    this.rgImovel.AutoGenerateColumns = false;
                    this.rgImovel.DataSource = this.dtTable;
                }
                else if (this.rb6.Checked)
                {
                    if (this.txtNomeEdif.Text.Trim() != "")
                    {
                        edificio = this.txtNomeEdif.Text;
                    }
                    this.dtTable = contratos.ContratoLista_Edificio(edificio, excluirBaixados);
                    this.rgEdificio.AutoGenerateColumns = false;
                    this.rgEdificio.DataSource = this.dtTable;
                }
                else
                {
                    if (this.txtCodLocatario.Text.Trim() != "")
                    {
                        num7 = new int?(Convert.ToInt32(this.txtCodLocatario.Text));
                    }
                    if (this.txtCpfCnpj.Text.Trim() != "")
                    {
                        // CPF/CNPJ is parsed as a decimal, so punctuation in the 14-character box
                        // throws and is reported by the catch. Leading zeros are lost in the
                        // numeric value.
                        cpf_cnpj = new decimal?(Convert.ToDecimal(this.txtCpfCnpj.Text));
                    }
                    if (this.txtNomeLocat.Text.Trim() != "")
                    {
                        str3 = this.txtNomeLocat.Text;
                    }
                    if (this.rb3.Checked)
                    {
                        this.dtTable = contratos.ContratoLista_Locatario(num7, str3, cpf_cnpj, excluirBaixados);
                        this.rgLocatario.AutoGenerateColumns = false;
                        this.rgLocatario.DataSource = this.dtTable;
                    }
                    else if (this.rb4.Checked)
                    {
                        this.dtTable = contratos.ContratoLista_Locador(num7, str3, cpf_cnpj, excluirBaixados);
                        this.rgLocador.AutoGenerateColumns = false;
                        this.rgLocador.DataSource = this.dtTable;
                    }
                    else
                    {
                        this.dtTable = contratos.ContratoLista_Fiador(num7, str3, cpf_cnpj, excluirBaixados);
                        this.rgFiador.AutoGenerateColumns = false;
                        this.rgFiador.DataSource = this.dtTable;
                    }
                }
            }
            catch (Exception exception)
            {
                RadMessageBox.Show(exception.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                contratos = null;
            }
        }

        /// <summary>
        /// Reacts only to a click with column index -1 on a data row, so header rows and ordinary
        /// data cells do nothing. Cells[0] is the first designer column: "numero" here and
        /// "contrato" in the other five grids.
        /// </summary>
        private void rgContratos_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (this.dtTable != null && e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                this.iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                base.Close();
            }
        }

        private void rgImovel_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (this.dtTable != null && e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                this.iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                base.Close();
            }
        }

        private void rgLocatario_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (this.dtTable != null && e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                this.iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                base.Close();
            }
        }

        private void rgLocador_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (this.dtTable != null && e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                this.iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                base.Close();
            }
        }

        private void rgFiador_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (this.dtTable != null && e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                this.iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                base.Close();
            }
        }

        private void rgEdificio_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (this.dtTable != null && e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                this.iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                base.Close();
            }
        }

        /// <summary>
        /// Every activation clears the last pick. A value set by a row click survives only because
        /// Close follows it at once.
        /// </summary>
        private void frmLContratos_Activated(object sender, EventArgs e)
        {
            this.iCodigo_Retorno = 0;
        }

        /// <summary>
        /// All six radio handlers delegate to MudaSelecao. CheckedChanged fires on the button being
        /// unchecked and on the one being checked, so it runs twice per switch, which is harmless
        /// because it rebuilds the whole state.
        /// </summary>
        private void rb1_CheckedChanged(object sender, EventArgs e)
        {
            this.MudaSelecao();
        }

        private void rb2_CheckedChanged(object sender, EventArgs e)
        {
            this.MudaSelecao();
        }

        private void rb3_CheckedChanged(object sender, EventArgs e)
        {
            this.MudaSelecao();
        }

        private void rb4_CheckedChanged(object sender, EventArgs e)
        {
            this.MudaSelecao();
        }

        private void rb5_CheckedChanged(object sender, EventArgs e)
        {
            this.MudaSelecao();
        }

        private void rb6_CheckedChanged(object sender, EventArgs e)
        {
            this.MudaSelecao();
        }

        /// <summary>
        /// Hides every filter box, then shows the one for the checked radio. rgbSelecao appears
        /// only in contract mode, and rgbOpcao is never touched. rb3, rb4 and rb5 all fall to the
        /// last else and share rgbLocatario.
        /// </summary>
        private void MudaSelecao()
        {
            this.rgbContratos.Visible = false;
            this.rgbSelecao.Visible = false;
            this.rgbEdificio.Visible = false;
            this.rgbImovel.Visible = false;
            this.rgbLocatario.Visible = false;
            if (this.rb1.Checked)
            {
                this.rgbContratos.Visible = true;
                this.rgbSelecao.Visible = true;
            }
            else if (this.rb2.Checked)
            {
                this.rgbImovel.Visible = true;
            }
            else if (this.rb6.Checked)
            {
                this.rgbEdificio.Visible = true;
            }
            else
            {
                this.rgbLocatario.Visible = true;
            }
            this.DesabilitaGrid();
            // Clears the person code so a code picked in tenant mode is not reused in landlord or
            // guarantor mode. The other filter fields keep their text.
            this.txtCodLocatario.Text = "";
        }

        /// <summary>
        /// Shows only the result grid for the checked radio and renames the shared rgbLocatario
        /// header for the three person modes. Until the first radio change, all six grids overlap
        /// at the same location, because rb1 is checked in InitializeComponent before its handler
        /// is attached. Grids keep old rows when hidden.
        /// </summary>
        private void DesabilitaGrid()
        {
            this.rgContratos.Visible = false;
            this.rgImovel.Visible = false;
            this.rgLocatario.Visible = false;
            this.rgLocador.Visible = false;
            this.rgFiador.Visible = false;
            this.rgEdificio.Visible = false;
            if (this.rb1.Checked)
            {
                this.rgContratos.Visible = true;
            }
            else if (this.rb2.Checked)
            {
                this.rgImovel.Visible = true;
            }
            else if (this.rb3.Checked)
            {
                this.rgLocatario.Visible = true;
                this.rgbLocatario.Text = "Locatário";
            }
            else if (this.rb4.Checked)
            {
                this.rgLocador.Visible = true;
                this.rgbLocatario.Text = "Locador";
            }
            else if (this.rb5.Checked)
            {
                this.rgFiador.Visible = true;
                this.rgbLocatario.Text = "Fiador";
            }
            else
            {
                this.rgEdificio.Visible = true;
            }
        }

        private void rgFiador_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            this.FormataCampo(e);
        }

        private void rgLocador_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            this.FormataCampo(e);
        }

        private void rgLocatario_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            this.FormataCampo(e);
        }

        /// <summary>
        /// Replaces the raw tipo_pessoa value for display in the tenant, landlord and guarantor
        /// grids. "F" shows "Física", and any other value, including blank, shows "Jurídica". Only
        /// the displayed text changes; dtTable keeps the original value.
        /// </summary>
        private void FormataCampo(CellFormattingEventArgs e)
        {
            if (e.CellElement.ColumnInfo.Name == "tipo_pessoa")
            {
                if (e.CellElement.RowInfo.Cells["tipo_pessoa"].Value.ToString() == "F")
                {
                    e.CellElement.Text = "Física";
                }
                else
                {
                    e.CellElement.Text = "Jurídica";
                }
            }
        }

        /// <summary>
        /// Shared by lkImoveis and lkLocatario. Each button is visible only inside its own filter
        /// box, so the final else is reached only in guarantor mode. The chosen lookup opens
        /// modally, and its returned code is copied into the matching code box in the finally
        /// block.
        /// </summary>
        private void lkLockUps_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.rb2.Checked)
                {
                    this.oImoveis = new frmLImoveis();
                    this.oImoveis.ShowDialog();
                }
                else if (this.rb3.Checked)
                {
                    this.oLocatarios = new frmLLocatarios();
                    this.oLocatarios.ShowDialog();
                }
                else if (this.rb4.Checked)
                {
                    this.oLocadores = new frmLLocadores();
                    this.oLocadores.ShowDialog();
                }
                else
                {
                    this.oFiadores = new frmLFiador();
                    this.oFiadores.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                RadMessageBox.Show(exception.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // The copy happens only for a non-zero return, so closing a lookup without
                // choosing leaves the existing code unchanged. Tenant, landlord and guarantor all
                // write to the same txtCodLocatario box.
                if (this.rb2.Checked && (this.oImoveis.pCodigo_Retorno != 0))
                {
                    this.txtCodImovel.Text = this.oImoveis.pCodigo_Retorno.ToString();
                }
                if (this.rb3.Checked && (this.oLocatarios.pCodigo_Retorno != 0))
                {
                    this.txtCodLocatario.Text = this.oLocatarios.pCodigo_Retorno.ToString();
                }
                if (this.rb4.Checked && (this.oLocadores.pCodigo_Retorno != 0))
                {
                    this.txtCodLocatario.Text = this.oLocadores.pCodigo_Retorno.ToString();
                }
                if (this.rb5.Checked && (this.oFiadores.pCodigo_Retorno != 0))
                {
                    this.txtCodLocatario.Text = this.oFiadores.pCodigo_Retorno.ToString();
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container before the base RadForm cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order in which columns are added to each grid fixes what Cells[0] returns in the
        /// row-click handlers. Reordering columns changes the returned code.
        /// </summary>
        private void InitializeComponent()
        {
            GridViewTextBoxColumn gridViewTextBoxColumn1 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn2 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn3 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn4 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn5 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn6 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn7 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn8 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn9 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn10 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn11 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition1 = new TableViewDefinition();
            GridViewTextBoxColumn gridViewTextBoxColumn12 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn13 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn14 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn15 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn16 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn17 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn18 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn19 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn20 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition2 = new TableViewDefinition();
            GridViewTextBoxColumn gridViewTextBoxColumn21 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn22 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn23 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn24 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn25 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn26 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn27 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn28 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn29 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn30 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn31 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn32 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn33 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn34 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition3 = new TableViewDefinition();
            GridViewTextBoxColumn gridViewTextBoxColumn35 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn36 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn37 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn38 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn39 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn40 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn41 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn42 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn43 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn44 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition4 = new TableViewDefinition();
            GridViewTextBoxColumn gridViewTextBoxColumn45 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn46 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn47 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn48 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn49 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn50 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn51 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn52 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn53 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn54 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition5 = new TableViewDefinition();
            GridViewTextBoxColumn gridViewTextBoxColumn55 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn56 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn57 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn58 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn59 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn60 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn61 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn62 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn63 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn64 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn65 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition6 = new TableViewDefinition();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLContratos));
            this.radGroupBox1 = new RadGroupBox();
            this.rgbLocatario = new RadGroupBox();
            this.radLabel7 = new GoRadLabel();
            this.txtNomeLocat = new GoRadTextBox();
            this.txtCodLocatario = new GoRadMaskedEditBox();
            this.lkLocatario = new RadButton();
            this.txtCpfCnpj = new GoRadTextBox();
            this.radLabel5 = new GoRadLabel();
            this.radLabel6 = new GoRadLabel();
            this.rgbEdificio = new RadGroupBox();
            this.radLabel8 = new GoRadLabel();
            this.txtNomeEdif = new GoRadTextBox();
            this.rgbImovel = new RadGroupBox();
            this.txtCEP = new GoRadMaskedEditBox();
            this.radLabel11 = new GoRadLabel();
            this.radLabel10 = new GoRadLabel();
            this.txtEndereco = new GoRadTextBox();
            this.radLabel9 = new GoRadLabel();
            this.txtBairro = new GoRadTextBox();
            this.txtCodImovel = new GoRadMaskedEditBox();
            this.lkImoveis = new RadButton();
            this.label3 = new GoRadLabel();
            this.rgbTpSelecao = new RadGroupBox();
            this.rb6 = new RadioButton();
            this.rb5 = new RadioButton();
            this.rb4 = new RadioButton();
            this.rb1 = new RadioButton();
            this.rb2 = new RadioButton();
            this.rb3 = new RadioButton();
            this.radLabel3 = new GoRadLabel();
            this.radLabel2 = new GoRadLabel();
            this.btnFiltrar = new RadButton();
            this.rgbSelecao = new RadGroupBox();
            this.ddlClassificacao = new GoRadDropDownList();
            this.ddlTpLocacao = new GoRadDropDownList();
            this.radLabel1 = new GoRadLabel();
            this.radLabel4 = new GoRadLabel();
            this.rgbOpcao = new RadGroupBox();
            this.cbBaixados = new CheckBox();
            this.rgbContratos = new RadGroupBox();
            this.label1 = new GoRadLabel();
            this.label2 = new GoRadLabel();
            this.txtContratoInicial = new GoRadMaskedEditBox();
            this.txtContratoFinal = new GoRadMaskedEditBox();
            this.rgEdificio = new GoRadGridView();
            this.rgContratos = new GoRadGridView();
            this.rgImovel = new GoRadGridView();
            this.rgLocatario = new GoRadGridView();
            this.rgLocador = new GoRadGridView();
            this.rgFiador = new GoRadGridView();
            ((ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((ISupportInitialize)(this.rgbLocatario)).BeginInit();
            this.rgbLocatario.SuspendLayout();
            ((ISupportInitialize)(this.radLabel7)).BeginInit();
            ((ISupportInitialize)(this.txtNomeLocat)).BeginInit();
            ((ISupportInitialize)(this.txtCodLocatario)).BeginInit();
            ((ISupportInitialize)(this.lkLocatario)).BeginInit();
            ((ISupportInitialize)(this.txtCpfCnpj)).BeginInit();
            ((ISupportInitialize)(this.radLabel5)).BeginInit();
            ((ISupportInitialize)(this.radLabel6)).BeginInit();
            ((ISupportInitialize)(this.rgbEdificio)).BeginInit();
            this.rgbEdificio.SuspendLayout();
            ((ISupportInitialize)(this.radLabel8)).BeginInit();
            ((ISupportInitialize)(this.txtNomeEdif)).BeginInit();
            ((ISupportInitialize)(this.rgbImovel)).BeginInit();
            this.rgbImovel.SuspendLayout();
            ((ISupportInitialize)(this.txtCEP)).BeginInit();
            ((ISupportInitialize)(this.radLabel11)).BeginInit();
            ((ISupportInitialize)(this.radLabel10)).BeginInit();
            ((ISupportInitialize)(this.txtEndereco)).BeginInit();
            ((ISupportInitialize)(this.radLabel9)).BeginInit();
            ((ISupportInitialize)(this.txtBairro)).BeginInit();
            ((ISupportInitialize)(this.txtCodImovel)).BeginInit();
            ((ISupportInitialize)(this.lkImoveis)).BeginInit();
            ((ISupportInitialize)(this.label3)).BeginInit();
            ((ISupportInitialize)(this.rgbTpSelecao)).BeginInit();
            this.rgbTpSelecao.SuspendLayout();
            ((ISupportInitialize)(this.radLabel3)).BeginInit();
            ((ISupportInitialize)(this.radLabel2)).BeginInit();
            ((ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((ISupportInitialize)(this.rgbSelecao)).BeginInit();
            this.rgbSelecao.SuspendLayout();
            ((ISupportInitialize)(this.ddlClassificacao)).BeginInit();
            ((ISupportInitialize)(this.ddlTpLocacao)).BeginInit();
            ((ISupportInitialize)(this.radLabel1)).BeginInit();
            ((ISupportInitialize)(this.radLabel4)).BeginInit();
            ((ISupportInitialize)(this.rgbOpcao)).BeginInit();
            this.rgbOpcao.SuspendLayout();
            ((ISupportInitialize)(this.rgbContratos)).BeginInit();
            this.rgbContratos.SuspendLayout();
            ((ISupportInitialize)(this.label1)).BeginInit();
            ((ISupportInitialize)(this.label2)).BeginInit();
            ((ISupportInitialize)(this.txtContratoInicial)).BeginInit();
            ((ISupportInitialize)(this.txtContratoFinal)).BeginInit();
            ((ISupportInitialize)(this.rgEdificio)).BeginInit();
            ((ISupportInitialize)(this.rgEdificio.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this.rgContratos)).BeginInit();
            ((ISupportInitialize)(this.rgContratos.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this.rgImovel)).BeginInit();
            ((ISupportInitialize)(this.rgImovel.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this.rgLocatario)).BeginInit();
            ((ISupportInitialize)(this.rgLocatario.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this.rgLocador)).BeginInit();
            ((ISupportInitialize)(this.rgLocador.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this.rgFiador)).BeginInit();
            ((ISupportInitialize)(this.rgFiador.MasterTemplate)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.rgbLocatario);
            this.radGroupBox1.Controls.Add(this.rgbEdificio);
            this.radGroupBox1.Controls.Add(this.rgbImovel);
            this.radGroupBox1.Controls.Add(this.rgbTpSelecao);
            this.radGroupBox1.Controls.Add(this.radLabel3);
            this.radGroupBox1.Controls.Add(this.radLabel2);
            this.radGroupBox1.Controls.Add(this.btnFiltrar);
            this.radGroupBox1.Controls.Add(this.rgbSelecao);
            this.radGroupBox1.Controls.Add(this.rgbOpcao);
            this.radGroupBox1.Controls.Add(this.rgbContratos);
            this.radGroupBox1.HeaderText = "Filtros";
            this.radGroupBox1.Location = new Point(12, 12);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new Size(641, 198);
            this.radGroupBox1.TabIndex = 1;
            this.radGroupBox1.Text = "Filtros";
            // 
            // rgbLocatario
            // 
            this.rgbLocatario.AccessibleRole = AccessibleRole.Grouping;
            this.rgbLocatario.Controls.Add(this.radLabel7);
            this.rgbLocatario.Controls.Add(this.txtNomeLocat);
            this.rgbLocatario.Controls.Add(this.txtCodLocatario);
            this.rgbLocatario.Controls.Add(this.lkLocatario);
            this.rgbLocatario.Controls.Add(this.txtCpfCnpj);
            this.rgbLocatario.Controls.Add(this.radLabel5);
            this.rgbLocatario.Controls.Add(this.radLabel6);
            this.rgbLocatario.HeaderText = "Locatário";
            this.rgbLocatario.Location = new Point(9, 80);
            this.rgbLocatario.Name = "rgbLocatario";
            this.rgbLocatario.Size = new Size(410, 75);
            this.rgbLocatario.TabIndex = 914;
            this.rgbLocatario.Text = "Locatário";
            this.rgbLocatario.Visible = false;
            // 
            // radLabel7
            // 
            this.radLabel7.Location = new Point(19, 46);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new Size(39, 18);
            this.radLabel7.TabIndex = 19;
            this.radLabel7.Text = "Nome:";
            // 
            // txtNomeLocat
            // 
            this.txtNomeLocat.Location = new Point(63, 46);
            this.txtNomeLocat.MaxLength = 35;
            this.txtNomeLocat.Name = "txtNomeLocat";
            this.txtNomeLocat.Size = new Size(332, 20);
            this.txtNomeLocat.TabIndex = 17;
            this.txtNomeLocat.TabStop = false;
            // 
            // txtCodLocatario
            // 
            this.txtCodLocatario.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCodLocatario.Location = new Point(63, 21);
            this.txtCodLocatario.Mask = "000000";
            this.txtCodLocatario.MaskType = MaskType.Standard;
            this.txtCodLocatario.Name = "txtCodLocatario";
            this.txtCodLocatario.PromptChar = ' ';
            this.txtCodLocatario.Size = new Size(48, 18);
            this.txtCodLocatario.TabIndex = 911;
            this.txtCodLocatario.TabStop = false;
            this.txtCodLocatario.Text = "      ";
            // 
            // lkLocatario
            // 
            this.lkLocatario.DisplayStyle = DisplayStyle.Text;
            this.lkLocatario.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkLocatario.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkLocatario.Location = new Point(117, 17);
            this.lkLocatario.Name = "lkLocatario";
            this.lkLocatario.Size = new Size(24, 22);
            this.lkLocatario.TabIndex = 913;
            this.lkLocatario.Text = "...";
            this.lkLocatario.Click += new EventHandler(this.lkLockUps_Click);
            // 
            // txtCpfCnpj
            // 
            this.txtCpfCnpj.Location = new Point(280, 21);
            this.txtCpfCnpj.MaxLength = 14;
            this.txtCpfCnpj.Name = "txtCpfCnpj";
            this.txtCpfCnpj.Size = new Size(115, 20);
            this.txtCpfCnpj.TabIndex = 17;
            this.txtCpfCnpj.TabStop = false;
            // 
            // radLabel5
            // 
            this.radLabel5.Location = new Point(13, 20);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new Size(45, 18);
            this.radLabel5.TabIndex = 18;
            this.radLabel5.Text = "Código:";
            // 
            // radLabel6
            // 
            this.radLabel6.Location = new Point(217, 21);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new Size(58, 18);
            this.radLabel6.TabIndex = 19;
            this.radLabel6.Text = "CPF/CNPJ:";
            // 
            // rgbEdificio
            // 
            this.rgbEdificio.AccessibleRole = AccessibleRole.Grouping;
            this.rgbEdificio.Controls.Add(this.radLabel8);
            this.rgbEdificio.Controls.Add(this.txtNomeEdif);
            this.rgbEdificio.HeaderText = "Edifício";
            this.rgbEdificio.Location = new Point(9, 80);
            this.rgbEdificio.Name = "rgbEdificio";
            this.rgbEdificio.Size = new Size(410, 75);
            this.rgbEdificio.TabIndex = 915;
            this.rgbEdificio.Text = "Edifício";
            this.rgbEdificio.Visible = false;
            // 
            // radLabel8
            // 
            this.radLabel8.Location = new Point(12, 31);
            this.radLabel8.Name = "radLabel8";
            this.radLabel8.Size = new Size(39, 18);
            this.radLabel8.TabIndex = 19;
            this.radLabel8.Text = "Nome:";
            // 
            // txtNomeEdif
            // 
            this.txtNomeEdif.Location = new Point(57, 31);
            this.txtNomeEdif.MaxLength = 35;
            this.txtNomeEdif.Name = "txtNomeEdif";
            this.txtNomeEdif.Size = new Size(338, 20);
            this.txtNomeEdif.TabIndex = 17;
            this.txtNomeEdif.TabStop = false;
            // 
            // rgbImovel
            // 
            this.rgbImovel.AccessibleRole = AccessibleRole.Grouping;
            this.rgbImovel.Controls.Add(this.txtCEP);
            this.rgbImovel.Controls.Add(this.radLabel11);
            this.rgbImovel.Controls.Add(this.radLabel10);
            this.rgbImovel.Controls.Add(this.txtEndereco);
            this.rgbImovel.Controls.Add(this.radLabel9);
            this.rgbImovel.Controls.Add(this.txtBairro);
            this.rgbImovel.Controls.Add(this.txtCodImovel);
            this.rgbImovel.Controls.Add(this.lkImoveis);
            this.rgbImovel.Controls.Add(this.label3);
            this.rgbImovel.HeaderText = "Imóvel";
            this.rgbImovel.Location = new Point(9, 80);
            this.rgbImovel.Name = "rgbImovel";
            this.rgbImovel.Size = new Size(410, 75);
            this.rgbImovel.TabIndex = 3;
            this.rgbImovel.Text = "Imóvel";
            this.rgbImovel.Visible = false;
            // 
            // txtCEP
            // 
            this.txtCEP.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCEP.Location = new Point(322, 21);
            this.txtCEP.Name = "txtCEP";
            this.txtCEP.PromptChar = ' ';
            this.txtCEP.Size = new Size(73, 18);
            this.txtCEP.TabIndex = 912;
            this.txtCEP.TabStop = false;
            // 
            // radLabel11
            // 
            this.radLabel11.Location = new Point(293, 21);
            this.radLabel11.Name = "radLabel11";
            this.radLabel11.Size = new Size(28, 18);
            this.radLabel11.TabIndex = 23;
            this.radLabel11.Text = "CEP:";
            // 
            // radLabel10
            // 
            this.radLabel10.Location = new Point(11, 46);
            this.radLabel10.Name = "radLabel10";
            this.radLabel10.Size = new Size(55, 18);
            this.radLabel10.TabIndex = 23;
            this.radLabel10.Text = "Endereço:";
            // 
            // txtEndereco
            // 
            this.txtEndereco.Location = new Point(71, 46);
            this.txtEndereco.MaxLength = 35;
            this.txtEndereco.Name = "txtEndereco";
            this.txtEndereco.Size = new Size(324, 20);
            this.txtEndereco.TabIndex = 22;
            this.txtEndereco.TabStop = false;
            // 
            // radLabel9
            // 
            this.radLabel9.Location = new Point(155, 21);
            this.radLabel9.Name = "radLabel9";
            this.radLabel9.Size = new Size(38, 18);
            this.radLabel9.TabIndex = 21;
            this.radLabel9.Text = "Bairro:";
            // 
            // txtBairro
            // 
            this.txtBairro.Location = new Point(196, 21);
            this.txtBairro.MaxLength = 35;
            this.txtBairro.Name = "txtBairro";
            this.txtBairro.Size = new Size(91, 20);
            this.txtBairro.TabIndex = 20;
            this.txtBairro.TabStop = false;
            // 
            // txtCodImovel
            // 
            this.txtCodImovel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtCodImovel.Location = new Point(71, 21);
            this.txtCodImovel.Mask = "000000";
            this.txtCodImovel.MaskType = MaskType.Standard;
            this.txtCodImovel.Name = "txtCodImovel";
            this.txtCodImovel.PromptChar = ' ';
            this.txtCodImovel.Size = new Size(48, 18);
            this.txtCodImovel.TabIndex = 911;
            this.txtCodImovel.TabStop = false;
            this.txtCodImovel.Text = "      ";
            // 
            // lkImoveis
            // 
            this.lkImoveis.DisplayStyle = DisplayStyle.Text;
            this.lkImoveis.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkImoveis.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkImoveis.Location = new Point(124, 17);
            this.lkImoveis.Name = "lkImoveis";
            this.lkImoveis.Size = new Size(24, 22);
            this.lkImoveis.TabIndex = 913;
            this.lkImoveis.Text = "...";
            this.lkImoveis.Click += new EventHandler(this.lkLockUps_Click);
            // 
            // label3
            // 
            this.label3.Location = new Point(20, 21);
            this.label3.Name = "label3";
            this.label3.Size = new Size(45, 18);
            this.label3.TabIndex = 18;
            this.label3.Text = "Código:";
            // 
            // rgbTpSelecao
            // 
            this.rgbTpSelecao.AccessibleRole = AccessibleRole.Grouping;
            this.rgbTpSelecao.Controls.Add(this.rb6);
            this.rgbTpSelecao.Controls.Add(this.rb5);
            this.rgbTpSelecao.Controls.Add(this.rb4);
            this.rgbTpSelecao.Controls.Add(this.rb1);
            this.rgbTpSelecao.Controls.Add(this.rb2);
            this.rgbTpSelecao.Controls.Add(this.rb3);
            this.rgbTpSelecao.HeaderText = "Seleção por";
            this.rgbTpSelecao.Location = new Point(9, 15);
            this.rgbTpSelecao.Name = "rgbTpSelecao";
            this.rgbTpSelecao.Size = new Size(618, 59);
            this.rgbTpSelecao.TabIndex = 2;
            this.rgbTpSelecao.Text = "Seleção por";
            // 
            // rb6
            // 
            this.rb6.AutoSize = true;
            this.rb6.Location = new Point(528, 26);
            this.rb6.Name = "rb6";
            this.rb6.Size = new Size(63, 17);
            this.rb6.TabIndex = 16;
            this.rb6.Text = "Edifício";
            this.rb6.UseVisualStyleBackColor = true;
            this.rb6.CheckedChanged += new EventHandler(this.rb6_CheckedChanged);
            // 
            // rb5
            // 
            this.rb5.AutoSize = true;
            this.rb5.Location = new Point(431, 26);
            this.rb5.Name = "rb5";
            this.rb5.Size = new Size(58, 17);
            this.rb5.TabIndex = 15;
            this.rb5.Text = "Fiador";
            this.rb5.UseVisualStyleBackColor = true;
            this.rb5.CheckedChanged += new EventHandler(this.rb5_CheckedChanged);
            // 
            // rb4
            // 
            this.rb4.AutoSize = true;
            this.rb4.Location = new Point(329, 26);
            this.rb4.Name = "rb4";
            this.rb4.Size = new Size(66, 17);
            this.rb4.TabIndex = 14;
            this.rb4.Text = "Locador";
            this.rb4.UseVisualStyleBackColor = true;
            this.rb4.CheckedChanged += new EventHandler(this.rb4_CheckedChanged);
            // 
            // rb1
            // 
            this.rb1.AutoSize = true;
            this.rb1.Checked = true;
            this.rb1.Location = new Point(26, 26);
            this.rb1.Name = "rb1";
            this.rb1.Size = new Size(76, 17);
            this.rb1.TabIndex = 11;
            this.rb1.TabStop = true;
            this.rb1.Text = "Contratos";
            this.rb1.UseVisualStyleBackColor = true;
            this.rb1.CheckedChanged += new EventHandler(this.rb1_CheckedChanged);
            // 
            // rb2
            // 
            this.rb2.AutoSize = true;
            this.rb2.Location = new Point(126, 26);
            this.rb2.Name = "rb2";
            this.rb2.Size = new Size(58, 17);
            this.rb2.TabIndex = 12;
            this.rb2.Text = "Imóvel";
            this.rb2.UseVisualStyleBackColor = true;
            this.rb2.CheckedChanged += new EventHandler(this.rb2_CheckedChanged);
            // 
            // rb3
            // 
            this.rb3.AutoSize = true;
            this.rb3.Location = new Point(220, 26);
            this.rb3.Name = "rb3";
            this.rb3.Size = new Size(72, 17);
            this.rb3.TabIndex = 13;
            this.rb3.Text = "Locatário";
            this.rb3.UseVisualStyleBackColor = true;
            this.rb3.CheckedChanged += new EventHandler(this.rb3_CheckedChanged);
            // 
            // radLabel3
            // 
            this.radLabel3.Location = new Point(310, 164);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new Size(2, 2);
            this.radLabel3.TabIndex = 14;
            // 
            // radLabel2
            // 
            this.radLabel2.Location = new Point(422, 121);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new Size(2, 2);
            this.radLabel2.TabIndex = 14;
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.btnFiltrar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new Point(278, 165);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new Size(85, 23);
            this.btnFiltrar.TabIndex = 4;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnFiltrar.Click += new EventHandler(this.btnFiltrar_Click);
            // 
            // rgbSelecao
            // 
            this.rgbSelecao.AccessibleRole = AccessibleRole.Grouping;
            this.rgbSelecao.Controls.Add(this.ddlClassificacao);
            this.rgbSelecao.Controls.Add(this.ddlTpLocacao);
            this.rgbSelecao.Controls.Add(this.radLabel1);
            this.rgbSelecao.Controls.Add(this.radLabel4);
            this.rgbSelecao.HeaderText = "Seleção";
            this.rgbSelecao.Location = new Point(219, 80);
            this.rgbSelecao.Name = "rgbSelecao";
            this.rgbSelecao.Size = new Size(200, 75);
            this.rgbSelecao.TabIndex = 10;
            this.rgbSelecao.Text = "Seleção";
            // 
            // ddlClassificacao
            // 
            this.ddlClassificacao.DropDownStyle = RadDropDownStyle.DropDownList;
            this.ddlClassificacao.Location = new Point(81, 45);
            this.ddlClassificacao.Name = "ddlClassificacao";
            this.ddlClassificacao.Size = new Size(111, 20);
            this.ddlClassificacao.TabIndex = 5;
            this.ddlClassificacao.ThemeName = "ControlDefault";
            // 
            // ddlTpLocacao
            // 
            this.ddlTpLocacao.DropDownStyle = RadDropDownStyle.DropDownList;
            this.ddlTpLocacao.Location = new Point(81, 21);
            this.ddlTpLocacao.Name = "ddlTpLocacao";
            this.ddlTpLocacao.Size = new Size(111, 20);
            this.ddlTpLocacao.TabIndex = 4;
            this.ddlTpLocacao.ThemeName = "ControlDefault";
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new Font("Segoe UI", 8.25F);
            this.radLabel1.Location = new Point(6, 21);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new Size(72, 18);
            this.radLabel1.TabIndex = 1;
            this.radLabel1.Text = "Tipo locação:";
            // 
            // radLabel4
            // 
            this.radLabel4.Location = new Point(7, 46);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new Size(71, 18);
            this.radLabel4.TabIndex = 3;
            this.radLabel4.Text = "Classificação:";
            // 
            // rgbOpcao
            // 
            this.rgbOpcao.AccessibleRole = AccessibleRole.Grouping;
            this.rgbOpcao.Controls.Add(this.cbBaixados);
            this.rgbOpcao.HeaderText = "Opção";
            this.rgbOpcao.Location = new Point(427, 80);
            this.rgbOpcao.Name = "rgbOpcao";
            this.rgbOpcao.Size = new Size(200, 75);
            this.rgbOpcao.TabIndex = 2;
            this.rgbOpcao.Text = "Opção";
            // 
            // cbBaixados
            // 
            this.cbBaixados.AutoSize = true;
            this.cbBaixados.Checked = true;
            this.cbBaixados.CheckState = CheckState.Checked;
            this.cbBaixados.Location = new Point(24, 36);
            this.cbBaixados.Name = "cbBaixados";
            this.cbBaixados.Size = new Size(159, 17);
            this.cbBaixados.TabIndex = 15;
            this.cbBaixados.Text = "Incluir contratos baixados";
            this.cbBaixados.UseVisualStyleBackColor = true;
            // 
            // rgbContratos
            // 
            this.rgbContratos.AccessibleRole = AccessibleRole.Grouping;
            this.rgbContratos.Controls.Add(this.label1);
            this.rgbContratos.Controls.Add(this.label2);
            this.rgbContratos.Controls.Add(this.txtContratoInicial);
            this.rgbContratos.Controls.Add(this.txtContratoFinal);
            this.rgbContratos.HeaderText = "Contratos";
            this.rgbContratos.Location = new Point(9, 80);
            this.rgbContratos.Name = "rgbContratos";
            this.rgbContratos.Size = new Size(200, 75);
            this.rgbContratos.TabIndex = 2;
            this.rgbContratos.Text = "Contratos";
            // 
            // label1
            // 
            this.label1.Font = new Font("Segoe UI", 8.25F);
            this.label1.Location = new Point(47, 21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(37, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "Inicial:";
            // 
            // label2
            // 
            this.label2.Location = new Point(52, 46);
            this.label2.Name = "label2";
            this.label2.Size = new Size(32, 18);
            this.label2.TabIndex = 3;
            this.label2.Text = "Final:";
            // 
            // txtContratoInicial
            // 
            this.txtContratoInicial.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtContratoInicial.Location = new Point(90, 21);
            this.txtContratoInicial.Mask = "000000";
            this.txtContratoInicial.MaskType = MaskType.Standard;
            this.txtContratoInicial.Name = "txtContratoInicial";
            this.txtContratoInicial.PromptChar = ' ';
            this.txtContratoInicial.Size = new Size(61, 18);
            this.txtContratoInicial.TabIndex = 8;
            this.txtContratoInicial.TabStop = false;
            this.txtContratoInicial.Text = "      ";
            // 
            // txtContratoFinal
            // 
            this.txtContratoFinal.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtContratoFinal.Location = new Point(90, 46);
            this.txtContratoFinal.Mask = "000000";
            this.txtContratoFinal.MaskType = MaskType.Standard;
            this.txtContratoFinal.Name = "txtContratoFinal";
            this.txtContratoFinal.PromptChar = ' ';
            this.txtContratoFinal.Size = new Size(61, 18);
            this.txtContratoFinal.TabIndex = 9;
            this.txtContratoFinal.TabStop = false;
            this.txtContratoFinal.Text = "      ";
            // 
            // rgEdificio
            // 
            this.rgEdificio.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rgEdificio.Location = new Point(12, 220);
            this.rgEdificio.MasterTemplate.AllowAddNewRow = false;
            this.rgEdificio.MasterTemplate.AllowColumnReorder = false;
            this.rgEdificio.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn1.FieldName = "contrato";
            gridViewTextBoxColumn1.HeaderText = "Contrato";
            gridViewTextBoxColumn1.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "contrato";
            gridViewTextBoxColumn1.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn2.FieldName = "situacao";
            gridViewTextBoxColumn2.HeaderText = "Situação";
            gridViewTextBoxColumn2.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "situacao";
            gridViewTextBoxColumn2.Width = 150;
            gridViewTextBoxColumn3.FieldName = "inicio_contr";
            gridViewTextBoxColumn3.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn3.HeaderText = "Início";
            gridViewTextBoxColumn3.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.MaxLength = 10;
            gridViewTextBoxColumn3.Name = "inicio_contr";
            gridViewTextBoxColumn3.Width = 75;
            gridViewTextBoxColumn4.FieldName = "final_contr";
            gridViewTextBoxColumn4.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn4.HeaderText = "Término";
            gridViewTextBoxColumn4.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.MaxLength = 10;
            gridViewTextBoxColumn4.Name = "final_contr";
            gridViewTextBoxColumn4.Width = 75;
            gridViewTextBoxColumn5.FieldName = "edificio";
            gridViewTextBoxColumn5.HeaderText = "Edifício";
            gridViewTextBoxColumn5.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "edificio";
            gridViewTextBoxColumn5.Width = 180;
            gridViewTextBoxColumn6.FieldName = "codigo";
            gridViewTextBoxColumn6.HeaderText = "Imóvel";
            gridViewTextBoxColumn6.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "codigo";
            gridViewTextBoxColumn7.FieldName = "logradouro";
            gridViewTextBoxColumn7.HeaderText = "Logradouro";
            gridViewTextBoxColumn7.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn7.Name = "logradouro";
            gridViewTextBoxColumn7.Width = 80;
            gridViewTextBoxColumn8.FieldName = "endereco";
            gridViewTextBoxColumn8.HeaderText = "Endereço";
            gridViewTextBoxColumn8.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn8.Name = "endereco";
            gridViewTextBoxColumn8.Width = 150;
            gridViewTextBoxColumn9.FieldName = "complemento";
            gridViewTextBoxColumn9.HeaderText = "Complemento";
            gridViewTextBoxColumn9.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn9.Name = "complemento";
            gridViewTextBoxColumn9.Width = 80;
            gridViewTextBoxColumn10.FieldName = "locador_princ";
            gridViewTextBoxColumn10.HeaderText = "Locador";
            gridViewTextBoxColumn10.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn10.Name = "locador_princ";
            gridViewTextBoxColumn11.FieldName = "inqui_princ";
            gridViewTextBoxColumn11.HeaderText = "Locatário";
            gridViewTextBoxColumn11.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn11.Name = "inqui_princ";
            gridViewTextBoxColumn11.Width = 65;
            this.rgEdificio.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewTextBoxColumn5,
            gridViewTextBoxColumn6,
            gridViewTextBoxColumn7,
            gridViewTextBoxColumn8,
            gridViewTextBoxColumn9,
            gridViewTextBoxColumn10,
            gridViewTextBoxColumn11});
            this.rgEdificio.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.rgEdificio.Name = "rgEdificio";
            this.rgEdificio.ReadOnly = true;
            this.rgEdificio.Size = new Size(640, 195);
            this.rgEdificio.TabIndex = 2;
            this.rgEdificio.Text = "radGridView1";
            this.rgEdificio.CellClick += new GridViewCellEventHandler(this.rgEdificio_CellClick);
            // 
            // rgContratos
            // 
            this.rgContratos.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rgContratos.Location = new Point(12, 220);
            this.rgContratos.MasterTemplate.AllowAddNewRow = false;
            this.rgContratos.MasterTemplate.AllowColumnReorder = false;
            this.rgContratos.MasterTemplate.AllowDeleteRow = false;
            this.rgContratos.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn12.FieldName = "numero";
            gridViewTextBoxColumn12.HeaderText = "Contrato";
            gridViewTextBoxColumn12.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn12.Name = "numero";
            gridViewTextBoxColumn12.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn13.FieldName = "situacao";
            gridViewTextBoxColumn13.HeaderText = "Situação";
            gridViewTextBoxColumn13.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn13.Name = "situacao";
            gridViewTextBoxColumn13.Width = 150;
            gridViewTextBoxColumn14.FieldName = "inicio_contr";
            gridViewTextBoxColumn14.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn14.HeaderText = "Início";
            gridViewTextBoxColumn14.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn14.MaxLength = 10;
            gridViewTextBoxColumn14.Name = "inicio_contr";
            gridViewTextBoxColumn14.Width = 75;
            gridViewTextBoxColumn15.FieldName = "final_contr";
            gridViewTextBoxColumn15.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn15.HeaderText = "Término";
            gridViewTextBoxColumn15.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn15.MaxLength = 10;
            gridViewTextBoxColumn15.Name = "final_contr";
            gridViewTextBoxColumn15.Width = 75;
            gridViewTextBoxColumn16.FieldName = "tipo_locacao";
            gridViewTextBoxColumn16.HeaderText = "Tp.Locação";
            gridViewTextBoxColumn16.Name = "tipo_locacao";
            gridViewTextBoxColumn16.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn16.Width = 80;
            gridViewTextBoxColumn17.FieldName = "classificacao";
            gridViewTextBoxColumn17.HeaderText = "Classificação";
            gridViewTextBoxColumn17.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn17.Name = "classificacao";
            gridViewTextBoxColumn17.Width = 100;
            gridViewTextBoxColumn18.FieldName = "locador_princ";
            gridViewTextBoxColumn18.HeaderText = "Locador";
            gridViewTextBoxColumn18.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn18.Name = "locador_princ";
            gridViewTextBoxColumn19.FieldName = "imov_princ";
            gridViewTextBoxColumn19.HeaderText = "Imóvel";
            gridViewTextBoxColumn19.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn19.Name = "imov_princ";
            gridViewTextBoxColumn20.FieldName = "inqui_princ";
            gridViewTextBoxColumn20.HeaderText = "Locatário";
            gridViewTextBoxColumn20.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn20.Name = "inqui_princ";
            gridViewTextBoxColumn20.Width = 65;
            this.rgContratos.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] {
            gridViewTextBoxColumn12,
            gridViewTextBoxColumn13,
            gridViewTextBoxColumn14,
            gridViewTextBoxColumn15,
            gridViewTextBoxColumn16,
            gridViewTextBoxColumn17,
            gridViewTextBoxColumn18,
            gridViewTextBoxColumn19,
            gridViewTextBoxColumn20});
            this.rgContratos.MasterTemplate.ViewDefinition = tableViewDefinition2;
            this.rgContratos.Name = "rgContratos";
            this.rgContratos.ReadOnly = true;
            this.rgContratos.Size = new Size(643, 195);
            this.rgContratos.TabIndex = 3;
            this.rgContratos.Text = "radGridView1";
            this.rgContratos.CellClick += new GridViewCellEventHandler(this.rgContratos_CellClick);
            // 
            // rgImovel
            // 
            this.rgImovel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rgImovel.Location = new Point(12, 220);
            this.rgImovel.MasterTemplate.AllowAddNewRow = false;
            this.rgImovel.MasterTemplate.AllowColumnReorder = false;
            this.rgImovel.MasterTemplate.AllowDeleteRow = false;
            this.rgImovel.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn21.FieldName = "contrato";
            gridViewTextBoxColumn21.HeaderText = "Contrato";
            gridViewTextBoxColumn21.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn21.Name = "contrato";
            gridViewTextBoxColumn21.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn22.FieldName = "situacao";
            gridViewTextBoxColumn22.HeaderText = "Situação";
            gridViewTextBoxColumn22.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn22.Name = "situacao";
            gridViewTextBoxColumn22.Width = 150;
            gridViewTextBoxColumn23.FieldName = "inicio_contr";
            gridViewTextBoxColumn23.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn23.HeaderText = "Início";
            gridViewTextBoxColumn23.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn23.MaxLength = 10;
            gridViewTextBoxColumn23.Name = "inicio_contr";
            gridViewTextBoxColumn23.Width = 75;
            gridViewTextBoxColumn24.FieldName = "final_contr";
            gridViewTextBoxColumn24.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn24.HeaderText = "Término";
            gridViewTextBoxColumn24.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn24.MaxLength = 10;
            gridViewTextBoxColumn24.Name = "final_contr";
            gridViewTextBoxColumn24.Width = 75;
            gridViewTextBoxColumn25.FieldName = "logradouro";
            gridViewTextBoxColumn25.HeaderText = "Logradouro";
            gridViewTextBoxColumn25.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn25.Name = "logradouro";
            gridViewTextBoxColumn25.Width = 70;
            gridViewTextBoxColumn26.FieldName = "endereco";
            gridViewTextBoxColumn26.HeaderText = "Endereço";
            gridViewTextBoxColumn26.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn26.Name = "endereco";
            gridViewTextBoxColumn26.Width = 150;
            gridViewTextBoxColumn27.FieldName = "complemento";
            gridViewTextBoxColumn27.HeaderText = "Complemento";
            gridViewTextBoxColumn27.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn27.Name = "Complemento";
            gridViewTextBoxColumn27.Width = 75;
            gridViewTextBoxColumn28.FieldName = "bairro";
            gridViewTextBoxColumn28.HeaderText = "Bairro";
            gridViewTextBoxColumn28.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn28.Name = "bairro";
            gridViewTextBoxColumn28.Width = 65;
            gridViewTextBoxColumn29.FieldName = "cidade";
            gridViewTextBoxColumn29.HeaderText = "Cidade";
            gridViewTextBoxColumn29.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn29.Name = "cidade";
            gridViewTextBoxColumn29.Width = 75;
            gridViewTextBoxColumn30.FieldName = "estado";
            gridViewTextBoxColumn30.HeaderText = "Estado";
            gridViewTextBoxColumn30.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn30.Name = "estado";
            gridViewTextBoxColumn31.FieldName = "codigo";
            gridViewTextBoxColumn31.HeaderText = "Imóvel";
            gridViewTextBoxColumn31.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn31.Name = "codigo";
            gridViewTextBoxColumn32.FieldName = "cep";
            gridViewTextBoxColumn32.HeaderText = "CEP";
            gridViewTextBoxColumn32.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn32.Name = "cep";
            gridViewTextBoxColumn32.Width = 70;
            gridViewTextBoxColumn33.FieldName = "locador_princ";
            gridViewTextBoxColumn33.HeaderText = "Locador";
            gridViewTextBoxColumn33.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn33.Name = "locador_princ";
            gridViewTextBoxColumn34.FieldName = "inqui_princ";
            gridViewTextBoxColumn34.HeaderText = "Locatário";
            gridViewTextBoxColumn34.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn34.Name = "inqui_princ";
            gridViewTextBoxColumn34.Width = 65;
            this.rgImovel.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] {
            gridViewTextBoxColumn21,
            gridViewTextBoxColumn22,
            gridViewTextBoxColumn23,
            gridViewTextBoxColumn24,
            gridViewTextBoxColumn25,
            gridViewTextBoxColumn26,
            gridViewTextBoxColumn27,
            gridViewTextBoxColumn28,
            gridViewTextBoxColumn29,
            gridViewTextBoxColumn30,
            gridViewTextBoxColumn31,
            gridViewTextBoxColumn32,
            gridViewTextBoxColumn33,
            gridViewTextBoxColumn34});
            this.rgImovel.MasterTemplate.ViewDefinition = tableViewDefinition3;
            this.rgImovel.Name = "rgImovel";
            this.rgImovel.ReadOnly = true;
            this.rgImovel.Size = new Size(643, 195);
            this.rgImovel.TabIndex = 3;
            this.rgImovel.Text = "radGridView1";
            this.rgImovel.CellClick += new GridViewCellEventHandler(this.rgImovel_CellClick);
            // 
            // rgLocatario
            // 
            this.rgLocatario.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rgLocatario.Location = new Point(12, 220);
            this.rgLocatario.MasterTemplate.AllowAddNewRow = false;
            this.rgLocatario.MasterTemplate.AllowColumnReorder = false;
            this.rgLocatario.MasterTemplate.AllowDeleteRow = false;
            this.rgLocatario.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn35.FieldName = "contrato";
            gridViewTextBoxColumn35.HeaderText = "Contrato";
            gridViewTextBoxColumn35.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn35.Name = "contrato";
            gridViewTextBoxColumn35.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn36.FieldName = "situacao";
            gridViewTextBoxColumn36.HeaderText = "Situação";
            gridViewTextBoxColumn36.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn36.Name = "situacao";
            gridViewTextBoxColumn36.Width = 150;
            gridViewTextBoxColumn37.FieldName = "inicio_contr";
            gridViewTextBoxColumn37.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn37.HeaderText = "Início";
            gridViewTextBoxColumn37.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn37.MaxLength = 10;
            gridViewTextBoxColumn37.Name = "inicio_contr";
            gridViewTextBoxColumn37.Width = 75;
            gridViewTextBoxColumn38.FieldName = "final_contr";
            gridViewTextBoxColumn38.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn38.HeaderText = "Término";
            gridViewTextBoxColumn38.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn38.MaxLength = 10;
            gridViewTextBoxColumn38.Name = "final_contr";
            gridViewTextBoxColumn38.Width = 75;
            gridViewTextBoxColumn39.FieldName = "codigo";
            gridViewTextBoxColumn39.HeaderText = "Locatário";
            gridViewTextBoxColumn39.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn39.Name = "codigo";
            gridViewTextBoxColumn39.Width = 65;
            gridViewTextBoxColumn40.FieldName = "nome";
            gridViewTextBoxColumn40.HeaderText = "Nome";
            gridViewTextBoxColumn40.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn40.Name = "nome";
            gridViewTextBoxColumn40.Width = 150;
            gridViewTextBoxColumn41.FieldName = "tipo_pessoa";
            gridViewTextBoxColumn41.HeaderText = "Tp. pessoa";
            gridViewTextBoxColumn41.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn41.Name = "tipo_pessoa";
            gridViewTextBoxColumn41.Width = 85;
            gridViewTextBoxColumn42.FieldName = "cnpj_cpf";
            gridViewTextBoxColumn42.HeaderText = "CPF/CNPJ";
            gridViewTextBoxColumn42.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn42.Name = "cnpj_cpf";
            gridViewTextBoxColumn42.Width = 100;
            gridViewTextBoxColumn43.FieldName = "locador_princ";
            gridViewTextBoxColumn43.HeaderText = "Locador";
            gridViewTextBoxColumn43.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn43.Name = "locador_princ";
            gridViewTextBoxColumn44.FieldName = "imov_princ";
            gridViewTextBoxColumn44.HeaderText = "Imóvel";
            gridViewTextBoxColumn44.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn44.Name = "imov_princ";
            this.rgLocatario.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] {
            gridViewTextBoxColumn35,
            gridViewTextBoxColumn36,
            gridViewTextBoxColumn37,
            gridViewTextBoxColumn38,
            gridViewTextBoxColumn39,
            gridViewTextBoxColumn40,
            gridViewTextBoxColumn41,
            gridViewTextBoxColumn42,
            gridViewTextBoxColumn43,
            gridViewTextBoxColumn44});
            this.rgLocatario.MasterTemplate.ViewDefinition = tableViewDefinition4;
            this.rgLocatario.Name = "rgLocatario";
            this.rgLocatario.ReadOnly = true;
            this.rgLocatario.Size = new Size(643, 195);
            this.rgLocatario.TabIndex = 3;
            this.rgLocatario.Text = "radGridView1";
            this.rgLocatario.CellFormatting += new CellFormattingEventHandler(this.rgLocatario_CellFormatting);
            this.rgLocatario.CellClick += new GridViewCellEventHandler(this.rgLocatario_CellClick);
            // 
            // rgLocador
            // 
            this.rgLocador.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rgLocador.Location = new Point(12, 220);
            this.rgLocador.MasterTemplate.AllowAddNewRow = false;
            this.rgLocador.MasterTemplate.AllowColumnReorder = false;
            this.rgLocador.MasterTemplate.AllowDeleteRow = false;
            this.rgLocador.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn45.FieldName = "contrato";
            gridViewTextBoxColumn45.HeaderText = "Contrato";
            gridViewTextBoxColumn45.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn45.Name = "contrato";
            gridViewTextBoxColumn45.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn46.FieldName = "situacao";
            gridViewTextBoxColumn46.HeaderText = "Situação";
            gridViewTextBoxColumn46.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn46.Name = "situacao";
            gridViewTextBoxColumn46.Width = 150;
            gridViewTextBoxColumn47.FieldName = "inicio_contr";
            gridViewTextBoxColumn47.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn47.HeaderText = "Início";
            gridViewTextBoxColumn47.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn47.MaxLength = 10;
            gridViewTextBoxColumn47.Name = "inicio_contr";
            gridViewTextBoxColumn47.Width = 75;
            gridViewTextBoxColumn48.FieldName = "final_contr";
            gridViewTextBoxColumn48.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn48.HeaderText = "Término";
            gridViewTextBoxColumn48.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn48.MaxLength = 10;
            gridViewTextBoxColumn48.Name = "final_contr";
            gridViewTextBoxColumn48.Width = 75;
            gridViewTextBoxColumn49.FieldName = "codigo";
            gridViewTextBoxColumn49.HeaderText = "Locador";
            gridViewTextBoxColumn49.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn49.Name = "codigo";
            gridViewTextBoxColumn50.FieldName = "nome";
            gridViewTextBoxColumn50.HeaderText = "Nome";
            gridViewTextBoxColumn50.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn50.Name = "nome";
            gridViewTextBoxColumn50.Width = 150;
            gridViewTextBoxColumn51.FieldName = "tipo_pessoa";
            gridViewTextBoxColumn51.HeaderText = "Tp. pessoa";
            gridViewTextBoxColumn51.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn51.Name = "tipo_pessoa";
            gridViewTextBoxColumn51.Width = 80;
            gridViewTextBoxColumn52.FieldName = "cnpj_cpf";
            gridViewTextBoxColumn52.HeaderText = "CPF/CNPJ";
            gridViewTextBoxColumn52.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn52.Name = "cnpj_cpf";
            gridViewTextBoxColumn52.Width = 105;
            gridViewTextBoxColumn53.FieldName = "inqui_princ";
            gridViewTextBoxColumn53.HeaderText = "Locatário";
            gridViewTextBoxColumn53.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn53.Name = "inqui_princ";
            gridViewTextBoxColumn53.Width = 65;
            gridViewTextBoxColumn54.FieldName = "imov_princ";
            gridViewTextBoxColumn54.HeaderText = "Imóvel";
            gridViewTextBoxColumn54.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn54.Name = "imov_princ";
            this.rgLocador.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] {
            gridViewTextBoxColumn45,
            gridViewTextBoxColumn46,
            gridViewTextBoxColumn47,
            gridViewTextBoxColumn48,
            gridViewTextBoxColumn49,
            gridViewTextBoxColumn50,
            gridViewTextBoxColumn51,
            gridViewTextBoxColumn52,
            gridViewTextBoxColumn53,
            gridViewTextBoxColumn54});
            this.rgLocador.MasterTemplate.ViewDefinition = tableViewDefinition5;
            this.rgLocador.Name = "rgLocador";
            this.rgLocador.ReadOnly = true;
            this.rgLocador.Size = new Size(643, 195);
            this.rgLocador.TabIndex = 3;
            this.rgLocador.Text = "radGridView1";
            this.rgLocador.CellFormatting += new CellFormattingEventHandler(this.rgLocador_CellFormatting);
            this.rgLocador.CellClick += new GridViewCellEventHandler(this.rgLocador_CellClick);
            // 
            // rgFiador
            // 
            this.rgFiador.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.rgFiador.Location = new Point(12, 220);
            this.rgFiador.MasterTemplate.AllowAddNewRow = false;
            this.rgFiador.MasterTemplate.AllowColumnReorder = false;
            this.rgFiador.MasterTemplate.AllowDeleteRow = false;
            this.rgFiador.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn55.FieldName = "contrato";
            gridViewTextBoxColumn55.HeaderText = "Contrato";
            gridViewTextBoxColumn55.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn55.Name = "contrato";
            gridViewTextBoxColumn55.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn56.FieldName = "situacao";
            gridViewTextBoxColumn56.HeaderText = "Situação";
            gridViewTextBoxColumn56.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn56.Name = "situacao";
            gridViewTextBoxColumn56.Width = 150;
            gridViewTextBoxColumn57.FieldName = "inicio_contr";
            gridViewTextBoxColumn57.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn57.HeaderText = "Início";
            gridViewTextBoxColumn57.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn57.MaxLength = 10;
            gridViewTextBoxColumn57.Name = "inicio_contr";
            gridViewTextBoxColumn57.Width = 75;
            gridViewTextBoxColumn58.FieldName = "final_contr";
            gridViewTextBoxColumn58.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn58.HeaderText = "Término";
            gridViewTextBoxColumn58.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn58.MaxLength = 10;
            gridViewTextBoxColumn58.Name = "final_contr";
            gridViewTextBoxColumn58.Width = 75;
            gridViewTextBoxColumn59.FieldName = "codigo";
            gridViewTextBoxColumn59.HeaderText = "Fiador";
            gridViewTextBoxColumn59.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn59.Name = "codigo";
            gridViewTextBoxColumn60.FieldName = "nome";
            gridViewTextBoxColumn60.HeaderText = "Nome";
            gridViewTextBoxColumn60.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn60.Name = "nome";
            gridViewTextBoxColumn60.Width = 150;
            gridViewTextBoxColumn61.FieldName = "tipo_pessoa";
            gridViewTextBoxColumn61.HeaderText = "Tp. pessoa";
            gridViewTextBoxColumn61.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn61.Name = "tipo_pessoa";
            gridViewTextBoxColumn61.Width = 80;
            gridViewTextBoxColumn62.FieldName = "cnpj_cpf";
            gridViewTextBoxColumn62.HeaderText = "CPF/CNPJ";
            gridViewTextBoxColumn62.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn62.Name = "cnpj_cpf";
            gridViewTextBoxColumn62.Width = 110;
            gridViewTextBoxColumn63.FieldName = "locador_princ";
            gridViewTextBoxColumn63.HeaderText = "Locador";
            gridViewTextBoxColumn63.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn63.Name = "locador_princ";
            gridViewTextBoxColumn64.FieldName = "imov_princ";
            gridViewTextBoxColumn64.HeaderText = "Imóvel";
            gridViewTextBoxColumn64.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn64.Name = "imov_princ";
            gridViewTextBoxColumn65.FieldName = "inqui_princ";
            gridViewTextBoxColumn65.HeaderText = "Locatário";
            gridViewTextBoxColumn65.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn65.Name = "inqui_princ";
            gridViewTextBoxColumn65.Width = 65;
            this.rgFiador.MasterTemplate.Columns.AddRange(new GridViewDataColumn[] {
            gridViewTextBoxColumn55,
            gridViewTextBoxColumn56,
            gridViewTextBoxColumn57,
            gridViewTextBoxColumn58,
            gridViewTextBoxColumn59,
            gridViewTextBoxColumn60,
            gridViewTextBoxColumn61,
            gridViewTextBoxColumn62,
            gridViewTextBoxColumn63,
            gridViewTextBoxColumn64,
            gridViewTextBoxColumn65});
            this.rgFiador.MasterTemplate.ViewDefinition = tableViewDefinition6;
            this.rgFiador.Name = "rgFiador";
            this.rgFiador.ReadOnly = true;
            this.rgFiador.Size = new Size(643, 195);
            this.rgFiador.TabIndex = 3;
            this.rgFiador.Text = "radGridView1";
            this.rgFiador.CellFormatting += new CellFormattingEventHandler(this.rgFiador_CellFormatting);
            this.rgFiador.CellClick += new GridViewCellEventHandler(this.rgFiador_CellClick);
            // 
            // frmLContratos
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(667, 430);
            this.Controls.Add(this.rgContratos);
            this.Controls.Add(this.rgImovel);
            this.Controls.Add(this.rgLocatario);
            this.Controls.Add(this.rgFiador);
            this.Controls.Add(this.rgLocador);
            this.Controls.Add(this.rgEdificio);
            this.Controls.Add(this.radGroupBox1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new Size(675, 460);
            this.MinimumSize = new Size(675, 460);
            this.Name = "frmLContratos";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new Size(675, 460);
            this.Text = "Lista de Contratos";
            this.ThemeName = "ControlDefault";
            this.Load += new EventHandler(this.frmLContratos_Load);
            ((ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((ISupportInitialize)(this.rgbLocatario)).EndInit();
            this.rgbLocatario.ResumeLayout(false);
            this.rgbLocatario.PerformLayout();
            ((ISupportInitialize)(this.radLabel7)).EndInit();
            ((ISupportInitialize)(this.txtNomeLocat)).EndInit();
            ((ISupportInitialize)(this.txtCodLocatario)).EndInit();
            ((ISupportInitialize)(this.lkLocatario)).EndInit();
            ((ISupportInitialize)(this.txtCpfCnpj)).EndInit();
            ((ISupportInitialize)(this.radLabel5)).EndInit();
            ((ISupportInitialize)(this.radLabel6)).EndInit();
            ((ISupportInitialize)(this.rgbEdificio)).EndInit();
            this.rgbEdificio.ResumeLayout(false);
            this.rgbEdificio.PerformLayout();
            ((ISupportInitialize)(this.radLabel8)).EndInit();
            ((ISupportInitialize)(this.txtNomeEdif)).EndInit();
            ((ISupportInitialize)(this.rgbImovel)).EndInit();
            this.rgbImovel.ResumeLayout(false);
            this.rgbImovel.PerformLayout();
            ((ISupportInitialize)(this.txtCEP)).EndInit();
            ((ISupportInitialize)(this.radLabel11)).EndInit();
            ((ISupportInitialize)(this.radLabel10)).EndInit();
            ((ISupportInitialize)(this.txtEndereco)).EndInit();
            ((ISupportInitialize)(this.radLabel9)).EndInit();
            ((ISupportInitialize)(this.txtBairro)).EndInit();
            ((ISupportInitialize)(this.txtCodImovel)).EndInit();
            ((ISupportInitialize)(this.lkImoveis)).EndInit();
            ((ISupportInitialize)(this.label3)).EndInit();
            ((ISupportInitialize)(this.rgbTpSelecao)).EndInit();
            this.rgbTpSelecao.ResumeLayout(false);
            this.rgbTpSelecao.PerformLayout();
            ((ISupportInitialize)(this.radLabel3)).EndInit();
            ((ISupportInitialize)(this.radLabel2)).EndInit();
            ((ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((ISupportInitialize)(this.rgbSelecao)).EndInit();
            this.rgbSelecao.ResumeLayout(false);
            this.rgbSelecao.PerformLayout();
            ((ISupportInitialize)(this.ddlClassificacao)).EndInit();
            ((ISupportInitialize)(this.ddlTpLocacao)).EndInit();
            ((ISupportInitialize)(this.radLabel1)).EndInit();
            ((ISupportInitialize)(this.radLabel4)).EndInit();
            ((ISupportInitialize)(this.rgbOpcao)).EndInit();
            this.rgbOpcao.ResumeLayout(false);
            this.rgbOpcao.PerformLayout();
            ((ISupportInitialize)(this.rgbContratos)).EndInit();
            this.rgbContratos.ResumeLayout(false);
            this.rgbContratos.PerformLayout();
            ((ISupportInitialize)(this.label1)).EndInit();
            ((ISupportInitialize)(this.label2)).EndInit();
            ((ISupportInitialize)(this.txtContratoInicial)).EndInit();
            ((ISupportInitialize)(this.txtContratoFinal)).EndInit();
            ((ISupportInitialize)(this.rgEdificio.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.rgEdificio)).EndInit();
            ((ISupportInitialize)(this.rgContratos.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.rgContratos)).EndInit();
            ((ISupportInitialize)(this.rgImovel.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.rgImovel)).EndInit();
            ((ISupportInitialize)(this.rgLocatario.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.rgLocatario)).EndInit();
            ((ISupportInitialize)(this.rgLocador.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.rgLocador)).EndInit();
            ((ISupportInitialize)(this.rgFiador.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.rgFiador)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

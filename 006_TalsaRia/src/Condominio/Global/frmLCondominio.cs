/*
 * Shows a filtered list of condominiums and lets the user pick one, exposing the chosen code and
 * name through two read-only properties. Clicking Filtrar calls CarregaDados, which turns the
 * filter controls into arguments for ListaCondominios and binds the returned table to the grid. A
 * grid click whose column index is -1 on a data row records the row's code and name and closes the
 * form. Each time the form is activated, both return values are reset first.
 */
using System;
using System.Windows.Forms;
using SyraNor;

namespace TalsaRia.Condominio.Global
{
    public partial class frmLCondominio : Telerik.WinControls.UI.RadForm
    {
        private int iCodigo_Retorno;
        private string sDescricao_Retorno;
        private System.Data.DataTable dtTable;

        public frmLCondominio()
        {
            InitializeComponent();
        }

        public int pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }

        public string pDescricao_Retorno
        {
            get { return sDescricao_Retorno; }
        }

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            CarregaDados();
        }

        private void CarregaDados()
        {
            Condominios condominio = null;
            try
            {
                condominio = new Condominios(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);
                string strNome = null;
                if (txtNome.Text != "")
                {
                    strNome = txtNome.Text;
                }

                bool? bSomenteAtivo = cbkSomenteAtivo.Checked;

                // Maps the drop-down index to the filter value: index 1 (Vinculadas) gives 1,
                // index 2 (Não Vinculadas) gives 2, and anything else, including Todas or no
                // selection, stays 0.
                int? iContaVinculada = 0;
                if (cbContasBancarias.SelectedIndex.ToString() == "1")
                {
                    iContaVinculada = 1;
                }
                else if (cbContasBancarias.SelectedIndex.ToString() == "2")
                {
                    iContaVinculada = 2;
                }

                int? iCodContabil = null;
                if (txtPlanoDeConta.Text != "")
                {
                    // Non-numeric text makes Convert.ToInt32 throw, which the catch below reports
                    // in a message box.
                    iCodContabil = Convert.ToInt32(txtPlanoDeConta.Text);
                }

                dtTable = condominio.ListaCondominios(bSomenteAtivo, strNome, iContaVinculada, iCodContabil);                
                // With column generation off, only the four designer columns appear, matched to
                // table fields by FieldName.
                rgCondominio.AutoGenerateColumns = false;
                rgCondominio.DataSource = dtTable;
            }
            catch (Exception exc)
            {
                Telerik.WinControls.RadMessageBox.Show(exc.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                condominio = null;
            }
        }

        private void rgCondominio_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            if (dtTable == null)
            {
                return;
            }

            // Cells[0] and Cells[1] are the Código and Nome columns because of the order they were
            // added in InitializeComponent.
            if (e.ColumnIndex == -1 && e.Row is Telerik.WinControls.UI.GridViewDataRowInfo)
            {
                iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                sDescricao_Retorno = e.Row.Cells[1].Value.ToString();
                this.Close();
            }
        }

        private void frmLCondominio_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, so the caller sees 0 and an empty name unless a row is
            // clicked before the form closes.
            iCodigo_Retorno = 0;
            sDescricao_Retorno = string.Empty;
        }
    }
}

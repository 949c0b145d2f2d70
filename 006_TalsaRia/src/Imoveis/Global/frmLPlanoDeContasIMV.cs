/*
 * Lets the user filter the Imóveis chart of accounts by an optional numeric code and returns the
 * code and description of the row whose header is clicked. The Filtrar button calls CarregaDados,
 * which fills dtTable and binds it to the grid. The click handler acts only once that table
 * exists, stores the pair and closes the form. A caller reads the two properties after the form
 * closes.
 */
using System;
using System.Windows.Forms;
using TalsaRia.App_Code;

namespace TalsaRia.Imoveis.Global
{
    /// <summary>
    /// Look-up of the chart of accounts of the Imóveis module.
    /// </summary>
    public partial class frmLPlanoDeContasIMV : Telerik.WinControls.UI.RadForm
    {
        #region Declarações
        private int iCodigo_Retorno;
        private string sDescricao_Retorno;
        private System.Data.DataTable dtTable;
        #endregion

        #region Construtor
        public frmLPlanoDeContasIMV()
        {
            InitializeComponent();
        }
        #endregion

        #region Propriedades
        public int pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }

        public string pDescricao_Retorno
        {
            get { return sDescricao_Retorno; }
        }
        #endregion

        #region Métodos
        private void CarregaDados()
        {
            try
            {
                // An empty box passes null, so no code is filtered on; text such as "12a" makes
                // Convert.ToInt32 throw, the catch below shows the message, and dtTable and the
                // grid keep their previous contents.
                int? iCodPlano = txtCodPlano.Text.Trim() == "" ? (int?)null : Convert.ToInt32(txtCodPlano.Text.Trim());
                dtTable = new PlanoDeContasIMV().ListarPlanoDeContasIMV(iCodPlano, null);
                rgPlanoDeContas.AutoGenerateColumns = false;
                rgPlanoDeContas.DataSource = dtTable;
            }
            catch (Exception exc)
            {
                Telerik.WinControls.RadMessageBox.Show(exc.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
        #endregion

        #region Eventos
        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            CarregaDados();
        }

        private void rgPlanoDeContas_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            // Before the first successful filter there is no table, so clicks on the empty grid do
            // nothing.
            if (dtTable == null)
            {
                return;
            }

            // ColumnIndex -1 is the row header: the code and the name are the first two columns.
            if (e.ColumnIndex == -1 && e.Row is Telerik.WinControls.UI.GridViewDataRowInfo)
            {
                // Cell 0 is cod_plano and cell 1 is descricao, following the designer's column
                // order, so reordering those columns changes what is returned.
                iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                sDescricao_Retorno = e.Row.Cells[1].Value.ToString();
                this.Close();
            }
        }

        private void frmLPlanoDeContasIMV_Activated(object sender, EventArgs e)
        {
            // Reset on each activation so a caller sees no choice when the form closes without a
            // header click.
            iCodigo_Retorno = 0;
            sDescricao_Retorno = string.Empty;
        }
        #endregion
    }
}

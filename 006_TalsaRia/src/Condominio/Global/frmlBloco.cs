using System;
using System.Windows.Forms;
using TalsaRia.App_Code;

namespace TalsaRia.Condominio.Global
{
    /// <summary>
    /// Look-up of the blocks of one condominium (pCondo_Retorno): returns the block of the row whose header is clicked.
    /// </summary>
    public partial class frmlBloco : Telerik.WinControls.UI.RadForm
    {
        #region Declarações
        private string iCodigo_Retorno;
        private string sDescricao_Retorno;
        private System.Data.DataTable dtTable;
        private int iCondominio;
        #endregion

        #region Construtor
        public frmlBloco()
        {
            InitializeComponent();
        }
        #endregion

        #region Propriedades
        public string pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }

        public string pDescricao_Retorno
        {
            get { return sDescricao_Retorno; }
        }

        /// <summary>The condominium whose blocks are listed.</summary>
        public void pCondo_Retorno(int condominio)
        {
            iCondominio = condominio;
        }
        #endregion

        #region Métodos
        private void CarregaDados()
        {
            try
            {
                dtTable = new Blocos().ListarBlocos(iCondominio, txtBloco.Text.Trim(), txtNome.Text.Trim());
                // Keeps only the designer columns, which the cell click reads by position.
                rgBlocos.AutoGenerateColumns = false;
                rgBlocos.DataSource = dtTable;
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

        private void rgBlocos_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            if (dtTable == null)
            {
                return;
            }

            // ColumnIndex -1 is the row header: the code and the name are the first two columns.
            if (e.ColumnIndex == -1 && e.Row is Telerik.WinControls.UI.GridViewDataRowInfo)
            {
                iCodigo_Retorno = e.Row.Cells[0].Value.ToString().Trim();
                sDescricao_Retorno = e.Row.Cells[1].Value.ToString();
                this.Close();
            }
        }

        private void frmlBloco_Activated(object sender, EventArgs e)
        {
            // Reset on each activation so a caller sees no choice when the form closes without a
            // header click.
            iCodigo_Retorno = string.Empty;
            sDescricao_Retorno = string.Empty;
        }
        #endregion
    }
}

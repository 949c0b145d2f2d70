/*
 * Looks up guarantors: the Filtrar button sends the name and CNPJ/CPF filters to the web service
 * and binds the returned table to the grid. A header click on a data row stores that row's first
 * two cells and closes the form. The caller reads the choice through pCodigo_Retorno and
 * pDescricao_Retorno after the form has closed.
 */
using System;
using System.Windows.Forms;
using TalsaRia.App_Code;

namespace TalsaRia.Imoveis.Global
{
    /// <summary>
    /// Look-up of the guarantors: returns the code and name of the row whose header is clicked.
    /// </summary>
    public partial class frmLFiador : Telerik.WinControls.UI.RadForm
    {
        #region Declarações
        private int iCodigo_Retorno;
        private string sDescricao_Retorno;
        /// <summary>
        /// Last table loaded. It stays null until the first successful search, and CellClick
        /// ignores every click until then.
        /// </summary>
        private System.Data.DataTable dtTable;
        #endregion

        #region Construtor
        public frmLFiador()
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
                // Credentials go with the call: the password and the control value are both
                // encrypted before they are sent.
                SyraNor.wsTalsaRia.AutenticaWs _Autentica = new SyraNor.wsTalsaRia.AutenticaWs();
                _Autentica.Usuario = SyraNor.Parametros.Usuario;
                _Autentica.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
                _Autentica.Controle = new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true);
                _Autentica.ApplicationName = SyraNor.Parametros.ApplicationName;
                SyraNor.wsTalsaRia.wsTalsaRia oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia()
                {
                    Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx",
                    AutenticaWsValue = _Autentica
                };
                // A filter that is blank after trimming is sent as null, not as an empty string.
                // The other arguments are fixed.
                dtTable = oComplementos.ListaFiadoresLookup(null, null, txtNome.Text.Trim() == "" ? null : txtNome.Text.Trim(), txtCnpjCpf.Text.Trim() == "" ? null : txtCnpjCpf.Text.Trim(), false, null, false, null,
                    SyraNor.Parametros.Usuario, SyraNor.Parametros.IdentifCliente);
                rgFiadores.AutoGenerateColumns = false;
                rgFiadores.DataSource = dtTable;
            }
            catch (Exception exc)
            {
                // On failure dtTable and the grid keep whatever the previous search loaded.
                Telerik.WinControls.RadMessageBox.Show(exc.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
        #endregion

        #region Eventos
        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            CarregaDados();
        }

        private void rgFiadores_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            if (dtTable == null)
            {
                return;
            }

            // ColumnIndex -1 is the row header: the code and the name are the first two columns.
            if (e.ColumnIndex == -1 && e.Row is Telerik.WinControls.UI.GridViewDataRowInfo)
            {
                // Cell 0 is the code and cell 1 the name, by the designer's column order.
                iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                sDescricao_Retorno = e.Row.Cells[1].Value.ToString();
                // Closing right after storing the values lets the caller read them as soon as the
                // form has closed.
                this.Close();
            }
        }

        private void frmLFiador_Activated(object sender, EventArgs e)
        {
            // Reset on each activation so a caller sees no choice when the form closes without a
            // header click.
            iCodigo_Retorno = 0;
            sDescricao_Retorno = string.Empty;
        }
        #endregion
    }
}

/*
 * Edits the document-control parameters of one system: it loads them into the controls, and on
 * save writes each one back through the web service. The constructor fixes the system (85 or 90)
 * and whether the catalogue key prefix is used; Carregar and Gravar both depend on those two
 * fields. On load, Carregar fills the file-type list, runs the initial configuration load and
 * copies the static Configuracao_ControleDocto values into the controls. Gravar sends eight
 * GravaParametros calls, one per control, under the prefix returned for the same catalogue flag.
 */
using System;
using System.Windows.Forms;
using SyraNor;
using SyraNor.wsTalsaRia;
using TalsaRia.App_Code;

namespace TalsaRia.Global
{
    /// <summary>
    /// Parâmetros da catalogação de documentos (Configuracao_ControleDocto): pasta dos arquivos
    /// digitalizados, tipo de arquivo, tipo de verificação do ID, leitura de código de barras (OCR),
    /// arquivo de extração de dados e etiqueta em todos os documentos. Lidos por
    /// Configuracao_ControleDocto_Inical e gravados com GravaParametros sob os mesmos nomes
    /// (CONTROLEDOCTO_&lt;CHAVE&gt;, ou CATALOGODOCTO_&lt;CHAVE&gt; na catalogação de documentos).
    /// Aberto pelo frmCatalogar do Condomínio (sistema 85) ou do Imóveis (90): o sistema é o da tela
    /// que o abre.
    /// </summary>
    public partial class frmConfiguracaocd : Telerik.WinControls.UI.RadForm
    {
        #region Declarações
        /// <summary>
        /// System code passed to every list, load and save call: 90 or 85 from the default
        /// constructor, or any value a subclass gives.
        /// </summary>
        private int _Sistema;
        /// <summary>
        /// Chooses the key prefix in both Carregar and Gravar, so loading and saving use the same
        /// parameter names.
        /// </summary>
        private bool _Catalogo;
        #endregion

        #region Construtor
        /// <summary>
        /// Uses the system of the form that is active at construction time, with the catalogue flag
        /// off.
        /// </summary>
        public frmConfiguracaocd()
            : this(SistemaDaTelaAtiva(), false)
        {
        }

        /// <summary>
        /// Lets a subclass pass the catalogue flag as true, or pass a system code of its own.
        /// </summary>
        protected frmConfiguracaocd(int sistema, bool catalogo)
        {
            InitializeComponent();

            _Sistema = sistema;
            _Catalogo = catalogo;
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Looks at the active MDI child, if there is one, instead of the MDI parent, because the
        /// parent's namespace would never match. Example: an active child in
        /// TalsaRia.Imoveis.ControleDocumentos gives 90; no active form, or any other namespace,
        /// gives 85.
        /// </summary>
        private static int SistemaDaTelaAtiva()
        {
            Form ativo = Form.ActiveForm;
            if (ativo != null && ativo.ActiveMdiChild != null)
                ativo = ativo.ActiveMdiChild;

            return ativo != null && ativo.GetType().Namespace == "TalsaRia.Imoveis.ControleDocumentos" ? 90 : 85;
        }

        /// <summary>
        /// Builds a service client that carries the user, the encrypted password and the
        /// application name in its authentication header, and points it at the administration web
        /// path.
        /// </summary>
        private wsTalsaRia Servico()
        {
            AutenticaWs autenticaWs = new AutenticaWs();
            autenticaWs.Usuario = Parametros.Usuario;
            autenticaWs.Senha = new CryptorEngine().Encrypt(Parametros.Senha, true);
            autenticaWs.Controle = new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            autenticaWs.ApplicationName = Parametros.ApplicationName;

            wsTalsaRia oComplementos = new wsTalsaRia();
            oComplementos.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = autenticaWs;
            return oComplementos;
        }

        private void Carregar()
        {
            cbTipoArquivo.DataSource = new ControleDocumentos().Lista_Tipo_Arquivo(_Sistema);
            cbTipoArquivo.DisplayMember = "descricao";
            cbTipoArquivo.ValueMember = "id";

            // The new instance is not kept; the lines below read only the static
            // Configuracao_ControleDocto values, so this call must run before them.
            new Configuracao_ControleDocto_Inical(_Sistema, _Catalogo);

            txtPath.Text = Configuracao_ControleDocto.Path_Documentos;
            // A stored type of 0 leaves the selection that the data binding gave.
            if (Configuracao_ControleDocto.TipoArquivo != 0)
                cbTipoArquivo.SelectedValue = Configuracao_ControleDocto.TipoArquivo;
            // Clamps the stored value to the three items. Example: 5 selects index 2 and -1
            // selects index 0.
            cbTipoVerificacao.SelectedIndex = Math.Min(Math.Max(Configuracao_ControleDocto.TipoVerificacao, 0), cbTipoVerificacao.Items.Count - 1);
            ckOCR.Checked = Configuracao_ControleDocto.OCR;
            ckEtiqueta.Checked = Configuracao_ControleDocto.TodosDocumentosTemEtiqueta;
            ckExtracao.Checked = Configuracao_ControleDocto.ExtracaoDados;
            txtArqExtracao.Text = Configuracao_ControleDocto.ArqExtracaoDados;
            // Only 1 selects JSON; any other stored value shows XML.
            cbTipoExtracao.SelectedIndex = Configuracao_ControleDocto.TipoExtracaoDados == 1 ? 1 : 0;
        }

        private void Gravar()
        {
            string prefixo = Configuracao_ControleDocto_Inical.Prefixo(_Catalogo);

            using (wsTalsaRia oComplementos = Servico())
            {
                // Each value goes in its own call, so a failure part-way leaves the earlier
                // parameters saved. The exception reaches btnGravar_Click, which shows it and
                // keeps the form open.
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.PATH_DOCUMENTOS, txtPath.Text.Trim(), null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
                // Convert.ToString turns a null selection into an empty string.
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.TIPO_ARQUIVO, Convert.ToString(cbTipoArquivo.SelectedValue), null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
                // Saves the item index (0 to 2), which is the same number Carregar turns back into
                // a selection.
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.TIPO_VERIFICACAO, cbTipoVerificacao.SelectedIndex.ToString(), null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.OCR, ckOCR.Checked ? "1" : "0", null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.TODOS_DOCUMENTOS_ETIQUETA, ckEtiqueta.Checked ? "1" : "0", null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.EXTRACAO_DADOS, ckExtracao.Checked ? "1" : "0", null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.ARQ_EXTRACAO_DADOS, txtArqExtracao.Text.Trim(), null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
                oComplementos.GravaParametros("U", 0, prefixo + Configuracao_ControleDocto_Inical.TIPO_EXTRACAO_DADOS, cbTipoExtracao.SelectedIndex == 1 ? "1" : "0", null, _Sistema, Parametros.IdentifCliente, Parametros.Usuario);
            }
        }
        #endregion

        #region Eventos
        private void frmConfiguracaocd_Load(object sender, EventArgs e)
        {
            try
            {
                Carregar();
            }
            catch (Exception oEx)
            {
                Telerik.WinControls.RadMessageBox.Show(oEx.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        private void btnPasta_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog oDialog = new FolderBrowserDialog())
            {
                // Opens the folder dialog at the path already typed, and changes the path only
                // when the dialog returns OK.
                oDialog.SelectedPath = txtPath.Text;
                if (oDialog.ShowDialog() == DialogResult.OK)
                    txtPath.Text = oDialog.SelectedPath;
            }
        }

        private void btnGravar_Click(object sender, EventArgs e)
        {
            try
            {
                // A blank folder stops the save before any call is made to the service.
                if (string.IsNullOrWhiteSpace(txtPath.Text))
                {
                    Telerik.WinControls.RadMessageBox.Show("Informe a pasta dos documentos.", "Atenção", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                    return;
                }

                Gravar();
                // Set only after every GravaParametros call succeeds, so the caller sees OK only
                // when the whole save worked.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception oEx)
            {
                Telerik.WinControls.RadMessageBox.Show(oEx.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
        #endregion
    }
}

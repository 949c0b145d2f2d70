/*
 * Scans a configured folder of scanned images and PDFs, works out a catalogue ID for each file,
 * lets the user review and correct those IDs in a grid, then uploads the confirmed files to the
 * catalogue web service and moves them into a processed subfolder. Montar runs on the first
 * activation and loads the configuration, the document-control helper and the barcode reader.
 * "Iniciar Leitura" calls Pesquisar, which fills the shared Documento collection; AtualizaGrid
 * binds that collection to the grid and AlteraImagens adds icons. Grid edit events keep each row
 * and its Documento in step. "Catalogar" then sends every row that has an ID and is confirmed
 * through Iniciar_Processo. IDs come either from the file name or, in OCR mode, from barcodes,
 * where a page without its own ID inherits the last one read and becomes a child of the preceding
 * parent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using TalsaRia.App_Code;
using SyraNor;
using TalsaRia.Condominio.Global;
using TalsaRia.Global;
using TalsaRia.Properties;
using Dynamsoft.Barcode;
using Foxit.PDF.Rasterizer;
using System.Drawing;

namespace TalsaRia.Condominio.ControleDocumentos
{
    /// <summary>
    /// All working state lives in the fields below and is shared between the scan (Pesquisar), the
    /// grid event handlers and the upload (Iniciar_Processo); Catalogar is only enabled after a
    /// scan has found files.
    /// </summary>
    public class frmCatalogar : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Created once in Montar, and only when OCR is enabled; ReadBarcode_OCR and
        /// ReadBarcode_OCR_Image use it, so it must exist before a scan runs in OCR mode.
        /// </summary>
        private BarcodeReader reader;
        /// <summary>
        /// Last ID decoded from a barcode during the current scan; pages without an ID of their own
        /// inherit it in VerificaBarra_PaiFilho, and Pesquisar resets it to 0 at the start and
        /// whenever an ID is not in the catalogue.
        /// </summary>
        private decimal ultimo_id_lido;
        /// <summary>
        /// Parent/child code of the file being read: 0 for none, 1 for a file whose barcode carried
        /// an ID, 2 for a following file that inherited it; a Documento only receives it while
        /// tem_filho is set, so 1 reaches a Documento only when Pesquisar writes it back to the
        /// previous file.
        /// </summary>
        private int paifilho;
        /// <summary>
        /// Set when the last document added was not a child and may still become a parent; the
        /// first child that follows marks that document with 1 and clears the flag, so later
        /// children leave it alone.
        /// </summary>
        private bool paifilho_anterior;
        /// <summary>
        /// True while the current file inherited the previous barcode ID instead of carrying its
        /// own.
        /// </summary>
        private bool tem_filho;
        /// <summary>
        /// Folder scanned for documents, taken from the configuration in Montar; an empty value
        /// makes ValidaFiltro refuse to scan.
        /// </summary>
        private string path = string.Empty;
        /// <summary>
        /// Subfolder that receives catalogued files; it is rebuilt from path each time before use.
        /// </summary>
        private string path_efetuado = string.Empty;
        private string path_efetuado_naolido = string.Empty;
        /// <summary>
        /// Cell value captured in CellEditorInitialized so CellEndEdit can tell whether the user
        /// changed it; _info_anterior, _titulo_anterior, _seq_anterior and _condo_anterior do the
        /// same for their columns.
        /// </summary>
        private string _id_anterior = string.Empty;
        private string _info_anterior = string.Empty;
        private string _titulo_anterior = string.Empty;
        private int? _seq_anterior = null;
        private int? _condo_anterior = null;
        /// <summary>
        /// Row last clicked or edited; Gerar_IDs with option 1 works on this row, and a new scan
        /// resets it to 0.
        /// </summary>
        private int _Index = 0;
        /// <summary>
        /// Gate for the header checkbox handler: cell events set it to true only when the event row
        /// index is negative, that is a header click, so a header state change following a data-row
        /// click or edit is ignored.
        /// </summary>
        private bool _PodeMarcar = true;
        /// <summary>
        /// Web service client that creates catalogue IDs and uploads documents; its URL and
        /// authentication header are set in the constructor.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        /// <summary>
        /// Documents found by the last scan; grid rows are built from it in the same order, and
        /// Gerar_IDs updates row i and item i together.
        /// </summary>
        private DocumentoColecao _docto_colecao;
        /// <summary>
        /// Codes read from the current file that did not resolve to an ID; Pesquisar attaches them
        /// to that file's Documento.
        /// </summary>
        private List<CodigoBarras> _codbarra;
        /// <summary>
        /// Extraction data read from the scan folder at the start of Pesquisar and matched to files
        /// by name.
        /// </summary>
        private DocumentoXMLColecao _XMLColecao;
        private DataTable oDt_TipoArquivo = new DataTable();
        /// <summary>
        /// Holds the catalogue checks and lookups; stays null until the first Montar, which
        /// frmCatalogar_Activated uses to detect the first activation.
        /// </summary>
        private TalsaRia.App_Code.ControleDocumentos Control;
        /// <summary>
        /// Condominium picker, created on first use and reused on later clicks.
        /// </summary>
        private frmLCondominio oCondo;
        private System.ComponentModel.IContainer components = null;

        //Variaveis Controles pagina
        private Button btnProcessar;
        private GroupBox groupBox1;
        private Button btnSair;
        private RadGridView dgDocumentos;
        private GroupBox groupBox2;
        private Button btnFiltrar;
        private RadLabel lblLeg_Total;
        private ComboBox cbTipoArquivo;
        private Label label3;
        private GroupBox grupoBarra;
        private ProgressBar Barra;
        private Button btnParam;
        private RadLabel radLabel3;
        private RadLabel radLabel2;
        private RadLabel radLabel1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private TextBox txtInfoAdicional;
        private Label label1;
        private RadLabel radLabel4;
        private PictureBox pictureBox3;
        private RadLabel lblCadeado;
        private PictureBox pcCadeado;
        private RadLabel lblCorrente;
        private PictureBox pcCorrente;
        private RadLabel lblConjunto;
        private RadButton lkCondominio;
        private RadMaskedEditBox txtCondo;
        private RadLabel label8;
        private CheckBox ckMultiplosVinculos;
        private Button btnGerarIDs;

        public frmCatalogar()
        {
            InitializeComponent();

            // Authentication header sent with the service calls: the user name, the password and a
            // control value, both of the latter encrypted with CryptorEngine, plus the application
            // name.
            SyraNor.wsTalsaRia.AutenticaWs oAuten = new SyraNor.wsTalsaRia.AutenticaWs();
            oAuten.Usuario = Parametros.Usuario;
            oAuten.Senha = new CryptorEngine().Encrypt(Parametros.Senha, true);
            oAuten.Controle = new CryptorEngine().Encrypt("CONTROLE_WS_PLACEHOLDER", true);
            oAuten.ApplicationName = Parametros.ApplicationName;
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The service address is the configured administration base path with the asmx file
            // name appended directly, so the base path has to end with a separator.
            oComplementos.Url = (Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx");
            oComplementos.AutenticaWsValue = oAuten;
        }

        #region Eventos

        /// <summary>
        /// Catalogar
        /// </summary>
        private void btnProcessar_Click(object sender, EventArgs e)
        {
            try
            {
                // The condominium box has a four-digit mask with a space prompt, so an empty box
                // holds only spaces and counts as no condominium; a non-empty value must exist and
                // be accessible before anything is uploaded.
                if (!String.IsNullOrWhiteSpace(txtCondo.Text) && !this.Control.Verifica_Condo(Convert.ToInt32(txtCondo.Text)))
                {
                    MessageBox.Show("Condomínio informado não existe ou usuário não tem acesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Every confirmed file is first opened exclusively; if any of them is held by
                // another program, the run stops before any upload or move.
                if (Checks_FileOpen())
                {
                    MessageBox.Show("Para iniciar o processo, feche os aquivos que serão catalogados.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Disabled while the run is in progress and re-enabled only when Iniciar_Processo
                // returns normally; after an exception it stays disabled until the next successful
                // read enables it again.
                btnProcessar.Enabled = false;

                Iniciar_Processo();

                btnProcessar.Enabled = true;
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gerar IDs (Selecionado e Todos)
        /// </summary>
        private void BtnGerarIDs_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.dgDocumentos.Rows.Count == 0)
                {
                    MessageBox.Show("Nenhum documento foi mapeado para ser catalogado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Nothing to generate when every mapped Documento already has an ID.
                if (this._docto_colecao.Colecao.FindAll(x => !String.IsNullOrWhiteSpace(x._ID)).Count == this._docto_colecao.Colecao.Count)
                {
                    MessageBox.Show("Os arquivos mapeados já possuem IDs.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Column 3 is the _ID column; the check stops when the selected row's ID already
                // belongs to a mapped Documento, while a blank ID matches nothing here because
                // blank IDs are filtered out first.
                if (this._docto_colecao.Colecao.FindAll(x => !String.IsNullOrWhiteSpace(x._ID) && x._ID == this.dgDocumentos.Rows[_Index].Cells[3].Value.ToString()).Count > 0)
                {
                    MessageBox.Show("O arquivo selecionado já possui um ID.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Yes is handled as option 1 (selected row only) and No as option 2 (all rows);
                // any other result, such as closing the dialog, generates nothing.
                DialogResult result = new frmConfirmacao("Opções:\n\n1 - Gerar ID para o registro selecionado.\n\n2 - Gerar IDs para todos os registros.", "1", "2").ShowDialog();
                {
                    if (result == DialogResult.Yes)
                    {
                        Gerar_IDs(1);
                    }
                    else if (result == DialogResult.No)
                    {
                        Gerar_IDs(2);
                    }
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Seleciona Condomínio
        /// </summary>
        private void lkCondominio_Click(object sender, EventArgs e)
        {
            #region SelecionaCondo
            try
            {
                if (oCondo == null)
                {
                    oCondo = new frmLCondominio();
                }

                oCondo.ShowDialog();
            }
            catch (Exception oEx)
            {
                Telerik.WinControls.RadMessageBox.Show(oEx.Message, "Erro", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            finally
            {
                // Runs even if showing the dialog failed; a non-zero return code is copied into
                // the condominium box, and zero leaves the current text unchanged.
                if (oCondo.pCodigo_Retorno != 0)
                {
                    txtCondo.Text = oCondo.pCodigo_Retorno.ToString();
                    txtCondo.Focus();
                }
            }
            #endregion
        }

        /// <summary>
        /// Sair
        /// </summary>
        private void btnSair_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Iniciar Leitura
        /// </summary>
        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            try
            {
                string vMsg = ValidaFiltro();

                if (!String.IsNullOrWhiteSpace(vMsg))
                {
                    // A failed validation also disables Catalogar, even if an earlier scan had
                    // enabled it.
                    this.btnProcessar.Enabled = false;
                    MessageBox.Show(vMsg, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The progress group sits below the visible client area by default; it is moved
                // over the button row only while the scan runs and hidden again in finally.
                grupoBarra.Location = new Point(6, 502);
                grupoBarra.Visible = true;

                // Zera o Index Referente a última linha selecionada da grid
                _Index = 0;

                // Pesquisar builds a new _docto_colecao and rebinds the grid, so IDs, titles and
                // confirmations entered in the grid for the previous scan are discarded.
                Pesquisar();

                // Icons must be painted after every rebind because the image columns are not part
                // of the bound table; Catalogar is enabled only when at least one file was found.
                if (_docto_colecao.Colecao.Count > 0)
                {
                    AlteraImagens();
                    this.btnProcessar.Enabled = true;
                }
                else
                {
                    this.btnProcessar.Enabled = false;
                    MessageBox.Show("Nenhum arquivo encontrado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Turns on the select-all checkbox in the confirm column header; its toggles are
                // handled by dgDocumentos_HeaderCellToggleStateChanged.
                CriaHeaderTodos();
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Erro");
            }
            finally
            {
                // Hidden also when Pesquisar throws partway through.
                grupoBarra.Visible = false;
            }

        }

        /// <summary>
        /// A click in the Doc column opens the file with its associated program; a click in the
        /// Dados column shows the extracted data for rows whose hidden _InfoDocto flag is set.
        /// </summary>
        private void dgDocumentos_CellClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                _Index = e.RowIndex;
                // Header clicks carry row index -1, which arms the header checkbox handler; a
                // data-row click disarms it.
                _PodeMarcar = _Index < 0;

                if (e.Column.Name.Contains("PDF") && e.RowIndex >= 0)
                {
                    string vPath = string.Empty;
                    string vArquivo = string.Empty;

                    vArquivo = dgDocumentos.Rows[e.RowIndex].Cells["_Nome"].Value.ToString();
                    // The file is looked for first in the scan folder and then in the processed
                    // subfolder; if neither holds it, nothing happens.
                    this.path_efetuado = this.path + "\\\\processados\\\\";

                    vPath = this.path + "\\" + vArquivo;

                    if (File.Exists(vPath))
                    {
                        System.Diagnostics.Process.Start(vPath);
                    }
                    else
                    {
                        vPath = this.path_efetuado + "\\" + vArquivo;
                        if (File.Exists(vPath))
                        {
                            System.Diagnostics.Process.Start(vPath);
                        }
                    }
                }
                else if (e.Column.Name.Contains("View") && e.RowIndex >= 0 && e.Row.Cells["_Nome"].Value != null && Convert.ToBoolean(e.Row.Cells["_InfoDocto"].Value))
                {
                    // Rows and Documento objects are paired by file name, which is unique within
                    // one folder scan.
                    Documento vDocumento = this._docto_colecao.Colecao.Find(x => x._Nome == e.Row.Cells["_Nome"].Value.ToString());

                    frmVisaoConteudo oFrm = new frmVisaoConteudo();
                    oFrm._Documento = vDocumento;
                    oFrm.ShowDialog();
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "[CellClick] Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the value each editable column had when its editor opened, so CellEndEdit
        /// compares old and new and only reacts to real changes.
        /// </summary>
        private void dgDocumentos_CellEditorInitialized(object sender, GridViewCellEventArgs e)
        {
            try
            {
                // Also records the row, so Gerar_IDs targets the row being edited.
                _Index = e.RowIndex;
                _PodeMarcar = _Index < 0;

                if (e.Column.FieldName == "_ID")
                {
                    if (e.Row.Cells["_ID"].Value != null)
                    {
                        _id_anterior = e.Row.Cells["_ID"].Value.ToString();
                    }
                    else
                    {
                        _id_anterior = string.Empty;
                    }
                }
                else if (e.Column.FieldName == "_Inf_Add")
                {
                    if (e.Row.Cells["_Inf_Add"].Value != null)
                    {
                        _info_anterior = e.Row.Cells["_Inf_Add"].Value.ToString();
                    }
                    else
                    {
                        _info_anterior = string.Empty;
                    }
                }
                else if (e.Column.FieldName == "_Titulo_Add")
                {
                    if (e.Row.Cells["_Titulo_Add"].Value != null)
                    {
                        _titulo_anterior = e.Row.Cells["_Titulo_Add"].Value.ToString();
                    }
                    else
                    {
                        _titulo_anterior = string.Empty;
                    }
                }
                else if (e.Column.FieldName == "_Sequencia")
                {
                    if (e.Row.Cells["_Sequencia"].Value != null)
                    {
                        _seq_anterior = Convert.ToInt32(e.Row.Cells["_Sequencia"].Value);
                    }
                    else
                    {
                        _seq_anterior = null;
                    }
                }
                else if (e.Column.FieldName == "_Condo")
                {
                    if (!String.IsNullOrWhiteSpace(e.Row.Cells["_Condo"].Value.ToString()))
                    {
                        _condo_anterior = Convert.ToInt32(e.Row.Cells["_Condo"].Value);
                    }
                    else
                    {
                        _condo_anterior = null;
                    }
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "[CellEditorInitialized] Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies a finished cell edit to the matching Documento and to the row's status cells;
        /// for _ID it also asks the catalogue whether the ID exists and whether it already holds a
        /// document.
        /// </summary>
        private void dgDocumentos_CellEndEdit(object sender, GridViewCellEventArgs e)
        {
            try
            {
                _Index = e.RowIndex;
                string nome = e.Row.Cells["_Nome"].Value.ToString();

                Documento vDocumento = this._docto_colecao.Colecao.Find(x => x._Nome == nome);

                _PodeMarcar = _Index < 0;

                // Outcomes of an ID edit: an unchanged ID does nothing; an unknown or blank ID is
                // cleared and shown red, unconfirmed, status 0; a known ID without a document
                // shows green, confirmed, status 1; a known ID that already has a document shows
                // blue, unconfirmed, status 2 and must be confirmed by hand.
                if (e.Column.FieldName == "_ID")
                {
                    if (!string.IsNullOrEmpty(e.Row.Cells["_ID"].Value.ToString()))
                    {
                        string id = string.Empty;
                        id = e.Row.Cells["_ID"].Value.ToString();

                        // An unchanged ID skips both catalogue lookups.
                        if (_id_anterior.CompareTo(id) != 0)
                        {
                            // Text that is not a number makes Convert.ToDecimal throw; the catch
                            // below shows that error as a message.
                            if (this.Control.Catalogo_Existe(Convert.ToDecimal(id), 85))
                            {
                                vDocumento._ID = id;

                                if (this.Control.Catalogo_Tem_Documento(Convert.ToDecimal(id)))
                                {
                                    e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.blue, 11, 11);
                                    e.Row.Cells["_Confirmar"].Value = false;
                                    e.Row.Cells["_CatalogoInfo"].Value = "2";
                                    vDocumento._Confirmar = false;
                                    vDocumento._CatalogoInfo = 2;
                                }
                                else
                                {
                                    e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.green, 11, 11);
                                    e.Row.Cells["_Confirmar"].Value = true;
                                    e.Row.Cells["_CatalogoInfo"].Value = "1";
                                    vDocumento._Confirmar = true;
                                    vDocumento._CatalogoInfo = 1;
                                }
                            }
                            else
                            {
                                MessageBox.Show("Id não encontrado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                vDocumento._ID = string.Empty;
                                _id_anterior = string.Empty;
                                e.Row.Cells["_ID"].Value = null;

                                e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.red, 11, 11);
                                e.Row.Cells["_Confirmar"].Value = false;
                                e.Row.Cells["_CatalogoInfo"].Value = "0";
                                vDocumento._Confirmar = false;
                                vDocumento._CatalogoInfo = 0;
                            }
                        }
                    }
                    else
                    {
                        vDocumento._ID = string.Empty;
                        _id_anterior = string.Empty;
                        e.Row.Cells["_ID"].Value = null;

                        e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.red, 11, 11);
                        e.Row.Cells["_Confirmar"].Value = false;
                        e.Row.Cells["_CatalogoInfo"].Value = "0";
                        vDocumento._Confirmar = false;
                        vDocumento._CatalogoInfo = 0;
                    }
                }
                else if (e.Column.FieldName == "_Inf_Add" && e.Row.Cells["_Inf_Add"].Value != null)
                {
                    string info = string.Empty;
                    info = e.Row.Cells["_Inf_Add"].Value.ToString();

                    if (_info_anterior.CompareTo(info) != 0)
                    {
                        vDocumento._Info = info;
                    }
                    else
                    {
                        _info_anterior = string.Empty;
                    }
                }
                else if (e.Column.FieldName == "_Titulo_Add" && e.Row.Cells["_Titulo_Add"].Value != null)
                {
                    string titulo = string.Empty;
                    titulo = e.Row.Cells["_Titulo_Add"].Value.ToString();

                    if (_titulo_anterior.CompareTo(titulo) != 0)
                    {
                        vDocumento._Titulo = titulo;
                    }
                    else
                    {
                        _titulo_anterior = string.Empty;
                    }
                }
                else if (e.Column.FieldName == "_Sequencia")
                {
                    int? sequencia = null;
                    if (e.Row.Cells["_Sequencia"].Value != null)
                    {
                        sequencia = Convert.ToInt32(e.Row.Cells["_Sequencia"].Value);
                    }

                    // null and a number compare as different, so clearing the cell sets _Sequencia
                    // to null, and Inserir_Documento_Catalogo then receives sequence 1 during the
                    // upload.
                    if (_seq_anterior != sequencia)
                    {
                        vDocumento._Sequencia = sequencia;
                    }
                    else
                    {
                        _seq_anterior = null;
                    }
                }
                else if (e.Column.FieldName == "_Confirmar")
                {
                    if (Convert.ToBoolean(e.Row.Cells["_Confirmar"].Value))
                    {
                        // A row cannot be confirmed without an ID; the checkbox is reset and the
                        // Documento stays unconfirmed.
                        if (e.Row.Cells["_ID"].Value == null || String.IsNullOrWhiteSpace(e.Row.Cells["_ID"].Value.ToString()))
                        {
                            MessageBox.Show("Não é possível catalogar o documento. Id não foi informado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            e.Row.Cells["_Confirmar"].Value = false;
                            vDocumento._Confirmar = false;

                            return;
                        }
                        else
                        {
                            vDocumento._Confirmar = true;
                        }

                    }
                    else
                    {
                        vDocumento._Confirmar = false;
                    }
                }
                else if (e.Column.FieldName == "_Condo")
                {
                    int? condo = null;
                    if (!String.IsNullOrWhiteSpace(e.Row.Cells["_Condo"].Value.ToString()))
                    {
                        condo = Convert.ToInt32(e.Row.Cells["_Condo"].Value);
                    }

                    // Only a changed value is checked; a condominium that does not exist or is not
                    // accessible is rejected with a message, while clearing the cell also ends
                    // with _Condo null but shows no message.
                    if (_condo_anterior != condo)
                    {
                        if (condo != null && this.Control.Verifica_Condo(Convert.ToInt32(condo)))
                        {
                            vDocumento._Condo = condo;
                        }
                        else
                        {
                            if (condo != null)
                            {
                                MessageBox.Show("Condomínio informado não existe ou usuário não tem acesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            vDocumento._Condo = null;
                            _condo_anterior = null;
                            e.Row.Cells["_Condo"].Value = null;
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "[CellEndEdit] Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Atualiza grid
        /// </summary>
        public void AtualizaGrid()
        {
            DataTable oDt = null;

            try
            {
                // The table holds only the values kept on Documento; the grid's other columns
                // (icons, extra information, title, sequence) are unbound and start empty after
                // every rebind, so AlteraImagens has to run after this method.
                oDt = new DataTable();
                oDt.Columns.Add("_Nome", typeof(System.String));
                oDt.Columns.Add("_ID", typeof(System.Decimal));
                oDt.Columns.Add("_Confirmar", typeof(System.Boolean));
                oDt.Columns.Add("_PaiFilho", typeof(System.Int32));
                oDt.Columns.Add("_Condo", typeof(System.Int32));
                oDt.Columns.Add("_InfoDocto", typeof(System.Boolean));
                oDt.Columns.Add("_CatalogoInfo", typeof(System.Int32));

                foreach (Documento itm in _docto_colecao.Colecao)
                {
                    // An empty ID is stored as null so the decimal _ID column shows a blank cell;
                    // _InfoDocto is true when the document has any extracted information entries.
                    oDt.Rows.Add(
                        itm._Nome,
                        itm._ID != String.Empty ? itm._ID : null,
                        itm._Confirmar,
                        itm._PaiFilho,
                        itm._Condo,
                        itm.Info_Docto.Count > 0,
                        itm._CatalogoInfo
                        );
                }

                // With automatic columns off, only the columns built in InitializeComponent
                // appear, each bound by its FieldName.
                dgDocumentos.AutoGenerateColumns = false;
                dgDocumentos.DataSource = null;
                dgDocumentos.DataSource = oDt;

            }
            catch (Exception oEx)
            {
                // Errors are rethrown with the method name as a prefix and shown by the event
                // handler that started the call; the other methods here follow the same pattern.
                throw new Exception("[AtualizaGrid] " + oEx.Message);
            }
        }

        /// <summary>
        /// Realiza pesquisa dos documentos
        /// </summary>
        protected void Pesquisar()
        {
            // Builds a fresh Documento for each supported file in the folder, in name order,
            // working out its ID and parent/child mark as it goes; the parent/child fields are
            // reset here so nothing carries over from a previous scan.
            bool vCatalogado = false;

            paifilho = 0;
            tem_filho = false;
            ultimo_id_lido = 0;

            try
            {
                //Buscar arquivo de Documentos vinculados
                this._XMLColecao = Control.LerExtracaoDados(path);

                #region Carrega catálogo de mapeamento
                // Carrega mapa de Catálogo
                Control.Catalogo_Mapa();
                #endregion

                this._docto_colecao = new DocumentoColecao();

                // Only image and PDF extensions are kept, compared ignoring case; files are sorted
                // by trimmed name, then by last write time, and this order decides which file
                // counts as the parent of the pages that follow it.
                FileInfo[] files = new DirectoryInfo(path).GetFiles("*")
                    .Where(s => s.Extension.ToLower().Equals(".jpg") ||
                                s.Extension.ToLower().Equals(".jpeg") ||
                                s.Extension.ToLower().Equals(".png") ||
                                s.Extension.ToLower().Equals(".tiff") ||
                                s.Extension.ToLower().Equals(".tif") ||
                                s.Extension.ToLower().Equals(".gif") ||
                                s.Extension.ToLower().Equals(".pdf") ||
                                s.Extension.ToLower().Equals(".jfif"))
                                .OrderBy(f => f.Name.Trim()).ThenBy(f => f.LastWriteTime).ToArray();

                // The bar's maximum is the file count, and the loop advances it by one per file.
                Barra.Maximum = files.Length;
                Barra.Minimum = 0;
                Barra.Value = 0;

                foreach (FileInfo itm in files)
                {
                    decimal vId = 0;

                    grupoBarra.Text = "Lendo arquivo: " + itm.Name;
                    this.Barra.Value += 1;
                    this.Refresh();

                    // OCR mode reads barcodes from the file contents; otherwise the ID comes from
                    // the file name and no parent/child marking takes place, because only the
                    // barcode path sets tem_filho.
                    if (Configuracao_ControleDocto.OCR)
                    {
                        // Limpa lista codigo de barra e PDF
                        vId = ReadBarcode_OCR(itm.FullName);
                    }
                    else
                    {
                        // Verifica Id
                        vId = verificaID(itm.Name);
                    }

                    // Verifica se este id existe no catalogo antes de bloquear a operacao
                    if (!Control.Catalogo_Existe(Convert.ToDecimal(vId), 85))
                    {
                        // An ID the catalogue does not hold is discarded and the parent chain is
                        // broken, so following pages without an ID inherit nothing until a new
                        // valid ID is read.
                        vId = 0;
                        tem_filho = false;
                        paifilho = 0;
                        ultimo_id_lido = 0;
                    }

                    //Catalogo
                    vCatalogado = false;
                    // A file starts as catalogued when it has a valid ID, but not when that
                    // catalogue entry already holds a document.
                    if (vId > 0) vCatalogado = true;

                    if (vCatalogado && Control.Catalogo_Tem_Documento(Convert.ToDecimal(vId)))
                    {
                        vCatalogado = false;
                    }

                    //Cria Objeto Documento
                    Documento vDocumento = new Documento(itm.Name, (vId > 0 ? vId.ToString() : ""), itm.LastWriteTime, vCatalogado);

                    // With data extraction on, the first extraction entry whose name contains this
                    // file name, ignoring case, supplies the document's information.
                    if (Configuracao_ControleDocto.ExtracaoDados)
                    {
                        // cria Informacoes do documento XML
                        Documento_XML[] array14 = _XMLColecao.Colecao.Where(s => s._Nome.ToLower().Contains(itm.Name.ToLower())).ToArray();

                        if (array14.Length != 0) vDocumento.Cria_Documentos_Info_XML(array14[0], 85);
                    }

                    // Codes from this file that did not resolve to an ID are added to its
                    // information.
                    if (_codbarra != null && _codbarra.Count > 0)
                    {
                        foreach (CodigoBarras cb in _codbarra)
                        {
                            vDocumento.Cria_Documentos_Info(cb);
                        }
                    }

                    // A file that inherited an ID gets code 2; any other file gets 0 and may still
                    // become a parent if the next file inherits from it.
                    if (tem_filho)
                    {
                        vDocumento._PaiFilho = paifilho;
                    }
                    else
                    {
                        vDocumento._PaiFilho = 0;
                        paifilho_anterior = true;
                    }

                    // Example: A.pdf carries ID 500 and B.pdf has no barcode. A is added with 0
                    // and sets paifilho_anterior. B inherits 500 and gets 2, and because the flag
                    // is set, A is changed to 1 and the flag is cleared. A third page, C, also
                    // gets 2 and ID 500 without touching A again.
                    if (paifilho_anterior && tem_filho && _docto_colecao.Colecao.Count > 0)
                    {
                        _docto_colecao.Colecao[_docto_colecao.Colecao.Count - 1]._PaiFilho = 1;
                        paifilho_anterior = false;
                    }

                    // Adiciona na collection
                    _docto_colecao.Adiciona(vDocumento);

                }//for

                AtualizaGrid();
            }
            catch (Exception oEx)
            {
                throw new Exception("[Pesquisar] " + oEx.Message);
            }

        }//fim do metodo

        /// <summary>
        /// Realiza a leitura do código de barras do arquivo
        /// </summary>
        /// <param name="filename"></param>
        private decimal ReadBarcode_OCR(string filename)
        {
            decimal vCodBarras = 0;
            // Cleared so that a failed read never leaves the previous file's codes attached to
            // this one.
            _codbarra = null;

            try
            {
                try
                {
                    // The file is first decoded directly; a BarcodeReaderException falls back to
                    // rasterising the file as a PDF.
                    TextResult[] results = reader.DecodeFile(filename, "");
                    return ApuraResultado(results);
                }
                catch (BarcodeReaderException)
                {
                    vCodBarras = ReadBarcode_OCR_Image(filename);
                }
            }
            catch (Exception oEx)
            {
                throw new Exception("[ReadBarcode_OCR] " + oEx.Message);
            }

            return vCodBarras;

        }//fim do metodo

        /// <summary>
        /// Rasterises the file as a PDF, decodes every page image and evaluates all codes together;
        /// a reader error is shown in a message box and the file is treated as having no ID.
        /// </summary>
        private decimal ReadBarcode_OCR_Image(string filename)
        {
            try
            {
                decimal vCodBarras = 0;
                _codbarra = null;

                try
                {
                    byte[] byteSchemaXmlCarregado;

                    // FileMode.Open throws if the file is gone; that error and any other error not
                    // raised by the reader are rethrown with the method prefix.
                    using (Stream file_stream = new FileStream(filename, FileMode.Open))
                    {
                        byteSchemaXmlCarregado = new byte[file_stream.Length - 1];
                        file_stream.Read(byteSchemaXmlCarregado, 0, byteSchemaXmlCarregado.Length);
                    }

                    Byte[][] vImagens = ConverterPdfParaImagem(byteSchemaXmlCarregado);
                    // The results of all pages are gathered and evaluated together, as for a
                    // single image.
                    List<TextResult> vTodos = new List<TextResult>();
                    for (int i = 0; i < vImagens.Length; i++)
                    {
                        TextResult[] results = this.reader.DecodeFileInMemory(vImagens[i], "");
                        if (results != null)
                            vTodos.AddRange(results);
                    }
                    // An empty result set is passed as null, so ApuraResultado returns 0 at once.
                    vCodBarras = ApuraResultado(vTodos.Count > 0 ? vTodos.ToArray() : null);

                    return vCodBarras;
                }
                catch (BarcodeReaderException exp)
                {
                    System.Windows.Forms.MessageBox.Show("Error Code: " + exp.Code.ToString() + "\nError String: " + exp.Message);
                }

                return 0;
            }
            catch (Exception oEx)
            {
                throw new Exception("[ReadBarcode_OCR] " + oEx.Message);
            }
        }

        /// <summary>
        /// Turns decoded codes into one catalogue ID: every text goes through VerificaBarra and the
        /// last non-zero value wins, while texts that give no ID are kept in _codbarra as extra
        /// information; the winner then goes through VerificaBarra_PaiFilho, which may replace 0
        /// with the last ID read.
        /// </summary>
        private decimal ApuraResultado(TextResult[] results)
        {
            decimal vCodBarras = 0;
            decimal vResultado = 0;
            _codbarra = new List<CodigoBarras>();
            CodigoBarras vCB = null;
            bool vTemCodBarra = false;

            // With no results the method returns before VerificaBarra_PaiFilho, so the
            // parent/child fields keep the values left by the previous file.
            if (results == null) return 0;

            #region Verifica se tem código de barra
            // tipo 0 (Nenhum) //tipo 1 (Código de Barra)
            for (int i = 0; i < results.Length; i++)
            {
                // tipo 1 (Código de Barra)
                if (results[i].BarcodeFormat != EnumBarcodeFormat.BF_QR_CODE)
                {
                    // A non-QR code anywhere in the set means QR codes are not kept as information
                    // in the loop below.
                    vTemCodBarra = true;
                }
            }
            #endregion

            for (int i = 0; i < results.Length; i++)
            {
                // Verifica tipo de Código de barra
                vResultado = VerificaBarra(results[i].BarcodeText);

                // ID não é encontrado
                if (vResultado == 0)
                {
                    //tipo 1 (Código de Barra)
                    if (results[i].BarcodeFormat != EnumBarcodeFormat.BF_QR_CODE)
                    {
                        // Cria Objeto Código de Barra
                        vCB = new CodigoBarras(results[i].BarcodeText, true, false);

                        //Valida codigo da Barra
                        if (vCB.Validacao_CodBarra()) { _codbarra.Add(vCB); }
                    }

                    //tipo 2 (QrCode)
                    if (!vTemCodBarra && results[i].BarcodeFormat == EnumBarcodeFormat.BF_QR_CODE)
                    {
                        // Tem apenar qr code
                        vCB = new CodigoBarras(results[i].BarcodeText, false, true);
                        // QR texts are kept only when the file has no other barcode type, and they
                        // skip the validation that linear barcodes go through.
                        _codbarra.Add(vCB);
                    }
                }
                else
                {
                    // When several codes on one file carry an ID, the last one in result order is
                    // used.
                    vCodBarras = vResultado;
                }
            }

            vCodBarras = VerificaBarra_PaiFilho(vCodBarras);

            return vCodBarras;
        }

        /// <summary>
        /// Renders every page of a PDF held in memory to JPEG at 300 dpi and returns the encoded
        /// images, one array per page; both rasteriser objects are disposed before returning.
        /// </summary>
        public static byte[][] ConverterPdfParaImagem(byte[] conteudoPdf)
        {
            using (InputPdf entrada = new InputPdf(conteudoPdf))
            {
                using (PdfRasterizer converter = new PdfRasterizer(entrada))
                {
                    return converter.Draw(ImageFormat.Jpeg, ImageSize.Dpi300);
                }
            }
        }

        /// <summary>
        /// Verifica de acordo com a configuração (interno ou externa) se o código de barras é pai, filho
        /// Documento sem código de barras.
        /// </summary>
        public decimal VerificaBarra(string arq)
        {
            try
            {
                // Blank text never yields an ID.
                if (string.IsNullOrWhiteSpace(arq))
                {
                    return 0;
                }

                // Código de barras interno
                decimal vValor;
                // TipoVerificacao selects the rule. Type 0 needs exactly 12 characters that parse
                // as a number, e.g. "000000012345" gives 12345. Type 1 needs 14 characters
                // starting with "65" and converts the rest, e.g. "65000000012345" gives 12345, and
                // a non-numeric rest throws. Type 2 takes any text that parses as a number.
                // Anything else gives 0.
                if (Configuracao_ControleDocto.TipoVerificacao == 0 && arq.Trim() != string.Empty && arq.Length == 12)
                {
                    return decimal.TryParse(arq, out vValor) ? vValor : 0;
                }
                // Código de barras externo
                else if (Configuracao_ControleDocto.TipoVerificacao == 1 && arq.Trim() != string.Empty && arq.Length == 14 && arq.Substring(0, 2) == "65")
                {
                    return Convert.ToDecimal(arq.Substring(2));
                }
                // Código

                else if (Configuracao_ControleDocto.TipoVerificacao == 2)
                {
                    return decimal.TryParse(arq, out vValor) ? vValor : 0;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception oEx)
            {
                throw new Exception("[VerificaBarra] " + oEx.Message);
            }
        }

        /// <summary>
        /// Auxilia na verificação de paifilho com código de barras
        /// </summary>
        public decimal VerificaBarra_PaiFilho(decimal id)
        {
            // paifilho is reset on every call, while tem_filho and ultimo_id_lido carry over
            // between the files of one scan.
            paifilho = 0;

            // Verifica se todos os documentos tem Etiqueta
            if (Configuracao_ControleDocto.TodosDocumentosTemEtiqueta)
            {
                // When every document carries its own label, no inheritance happens: the ID is
                // returned as is and paifilho stays 0.
                return id;
            }

            // A file with its own ID starts a new group and becomes the ID that following files
            // inherit.
            if (id != 0)
            {
                tem_filho = false;
                paifilho = 1;
                ultimo_id_lido = id;
            }
            else
            {
                // A file without an ID is standalone when no group has started, and otherwise
                // becomes a child of the current group.
                if (ultimo_id_lido == 0)
                {
                    tem_filho = false;
                    paifilho = 0;
                }
                else
                {
                    tem_filho = true;
                    paifilho = 2;
                }
            }

            // Returns ultimo_id_lido rather than id, so a child returns its parent's ID, a
            // standalone file returns 0, and a file with its own ID returns that ID.
            return ultimo_id_lido;
        }

        /// <summary>
        /// Extrai o Id do nome do arquivo (sem extensão e sem sufixo após "_")
        /// </summary>
        protected decimal verificaID(string id_aux)
        {
            try
            {
                // Every extension is cut off, then everything from each "_" onward, as long as the
                // mark is not the first character; e.g. "123456789012_2.pdf" becomes
                // "123456789012", and the upper-casing has no effect on digits.
                while (id_aux.ToLower().LastIndexOf(".") > 0)
                {
                    id_aux = id_aux.Substring(0, id_aux.ToLower().LastIndexOf(".")).ToUpper();
                }

                while (id_aux.ToLower().LastIndexOf("_") > 0)
                {
                    id_aux = id_aux.Substring(0, id_aux.ToLower().LastIndexOf("_")).ToUpper();
                }

                decimal vId;

                // A stem that is not a number gives 0; a numeric stem still passes through
                // VerificaBarra, so its length and prefix rules apply, e.g. with type 0 a
                // six-digit name gives 0.
                if (decimal.TryParse(id_aux, out vId))
                {
                    return VerificaBarra(id_aux);
                }

                return 0;
            }
            catch (Exception oEx)
            {
                throw new Exception("[verificaID] " + oEx.Message);
            }
        }

        /// <summary>
        /// Catalogar documentos
        /// </summary>
        protected void Iniciar_Processo()
        {
            string ext = string.Empty;
            // The file type and the default information are read from the form once, before the
            // loop, and used for every document.
            int _TipoArquivo = Convert.ToInt32(cbTipoArquivo.SelectedValue);
            string _Inf_Add = txtInfoAdicional.Text;

            try
            {
                // Processados
                path_efetuado = this.path + "\\\\processados\\\\";
                // Verifica se as pastas não existem.
                if (!Directory.Exists(path_efetuado)) Directory.CreateDirectory(path_efetuado);

                // Documentos com ID e confirmados
                List<Documento> ocol = _docto_colecao.Colecao.FindAll(x => !String.IsNullOrWhiteSpace(x._ID) && x._Confirmar);

                // Only documents with an ID that are confirmed are sent; the others stay in the
                // folder and in the grid.
                if (ocol.Count > 0)
                {
                    grupoBarra.Location = new Point(6, 502);
                    grupoBarra.Visible = true;
                    Barra.Maximum = ocol.Count;
                    Barra.Minimum = 0;
                    Barra.Value = 0;

                    //Iniciar processo de catalogação e mover arquivos
                    foreach (Documento vDocumento in ocol)
                    {
                        grupoBarra.Text = "Catalogando arquivo: " + vDocumento._Nome;

                        this.Barra.Value += 1;
                        this.Refresh();

                        // The extension is taken from the last "."; every scanned name has one
                        // because Pesquisar keeps only the listed extensions.
                        ext = vDocumento._Nome.Substring(vDocumento._Nome.LastIndexOf(".")).ToUpper();
                        // A null sequence prints as an empty string, so a document without a
                        // sequence is uploaded with 1.
                        int vSequencia = !String.IsNullOrWhiteSpace(vDocumento._Sequencia.ToString()) ? vDocumento._Sequencia.Value : 1;

                        //TipoDocumento = 85 (Catalogo Documento)
                        oComplementos.Inserir_Documento_Catalogo(MDIPrincipal._Usuario, 85, Convert.ToDecimal(vDocumento._ID), vDocumento._Nome,
                        System.IO.File.ReadAllBytes(this.path + "\\" + vDocumento._Nome), ext, vSequencia, null, false, null, SyraNor.Parametros.IdentifCliente);

                        // Sends the catalogue metadata: the row's title or an empty string, the
                        // raw sequence (possibly null), the row's own information or, when that is
                        // blank, the form's default text, and the multiple-links option.
                        oComplementos.AlterarCatalogo_Documentos(MDIPrincipal._Usuario, 85, Convert.ToDecimal(vDocumento._ID), _TipoArquivo, vDocumento._Titulo ?? "", "",
                            vDocumento._Sequencia, String.IsNullOrWhiteSpace(vDocumento._Info) ? _Inf_Add : vDocumento._Info, ckMultiplosVinculos.Checked, SyraNor.Parametros.IdentifCliente);

                        // The condominium text is passed as typed, which is only spaces when none
                        // was chosen.
                        Control.Catalogo_Informacoes_Inserir(vDocumento, txtCondo.Text);

                        #region Move Arquivo para Pasta
                        // A name already present in the processed folder gets a counter before the
                        // extension, tried from 1 upwards: if DOC.PDF is taken, the file becomes
                        // DOC_1.PDF, and if that is taken too, DOC_2.PDF; the renamed file's name
                        // is in upper case.
                        if (File.Exists(path_efetuado + vDocumento._Nome))
                        {
                            int vJ = 1;
                            string vNomeArq = "";

                            while (true)
                            {
                                vNomeArq = (vDocumento._Nome.ToUpper()).Replace(ext.ToUpper(), "_" + vJ.ToString() + ext.ToUpper());

                                if (!File.Exists(path_efetuado + vNomeArq))
                                    break;
                                else
                                    vJ += 1;
                            }

                            // Move o arquivo para pasta efetuados
                            File.Move(this.path + "\\" + vDocumento._Nome, path_efetuado + vNomeArq);
                        }
                        else
                        {
                            // Move o arquivo para pasta efetuados
                            File.Move(this.path + "\\" + vDocumento._Nome, path_efetuado + vDocumento._Nome);
                        }
                        #endregion
                    }

                    // Limpa dados dos arquivos movidos
                    _docto_colecao.Colecao.RemoveAll(x => !String.IsNullOrWhiteSpace(x._ID) && x._Confirmar);

                    // After the removal the grid shows only what is left, and the icons are
                    // repainted because rebinding clears them.
                    AtualizaGrid();
                    AlteraImagens();

                    #region Extracão de documentos de colecao dados
                    // The extraction data file is also moved, with a _ddMMyyyyHHmm timestamp of
                    // the current time appended to its name.
                    if (Configuracao_ControleDocto.ExtracaoDados && File.Exists(this.path + "\\" + Configuracao_ControleDocto.ArqExtracaoDados))
                    {
                        File.Move(this.path + "\\" + Configuracao_ControleDocto.ArqExtracaoDados, path_efetuado + "\\" + Configuracao_ControleDocto.ArqExtracaoDados + DateTime.Now.ToString("_ddMMyyyyHHmm"));
                    }
                    #endregion

                    MessageBox.Show("Processamento concluído.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    grupoBarra.Visible = false;
                }
                else
                {
                    MessageBox.Show("Nenhum documento foi mapeado para ser catalogado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception oEx)
            {
                // If an upload or move throws, the loop stops there: files already handled stay
                // catalogued and moved, the collection is not cleaned and the progress group stays
                // visible.
                throw new Exception("[Iniciar_Processo] " + oEx.Message);
            }

        }//fim do metodo

        /// <summary>
        /// Preenche combo com tipos de Arquivos
        /// </summary>
        protected void PreencheCombo()
        {
            try
            {
                // Lists the file types for catalogue code 85, the code used throughout this form,
                // showing descricao and storing id; a configured type other than 0 is preselected.
                cbTipoArquivo.DataSource = Control.Lista_Tipo_Arquivo(85);
                cbTipoArquivo.DisplayMember = "descricao";
                cbTipoArquivo.ValueMember = "id";

                if (Configuracao_ControleDocto.TipoArquivo != 0)
                {
                    cbTipoArquivo.SelectedValue = Configuracao_ControleDocto.TipoArquivo;
                }
            }
            catch (Exception oEx)
            {
                throw new Exception("[PreencheCombo] " + oEx.Message);
            }
        }

        /// <summary>
        /// Altera as Imagens de acordo com os dados lidos.
        /// </summary>
        protected void AlteraImagens()
        {
            try
            {
                // Runs over every grid row after a rebind and sets the icon columns from the
                // hidden _InfoDocto, _Nome, _CatalogoInfo and _PaiFilho cells.
                for (int i = 0; i < dgDocumentos.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(dgDocumentos.Rows[i].Cells["_InfoDocto"].Value))
                    {
                        dgDocumentos.Rows[i].Cells["_View"].Value = Utility.ResizeImage(Resources.visualizar, 15, 15);
                    }

                    // The document icon depends only on whether the name contains ".pdf"; every
                    // other file gets the image icon.
                    if (dgDocumentos.Rows[i].Cells["_Nome"].Value.ToString().ToLower().Contains(".pdf"))
                    {
                        dgDocumentos.Rows[i].Cells["_PDF"].Value = Utility.ResizeImage(Resources.Download_Pdf, 15, 15);
                    }
                    else
                    {
                        dgDocumentos.Rows[i].Cells["_PDF"].Value = Utility.ResizeImage(Resources.imagem, 15, 15);
                    }

                    // Status 1 is green (found), 2 is blue (already holds documents) and anything
                    // else is red (not found), matching the legend under the grid.
                    if (dgDocumentos.Rows[i].Cells["_CatalogoInfo"].Value.ToString() == "1")
                    {
                        dgDocumentos.Rows[i].Cells["_Leg"].Value = Utility.ResizeImage(Resources.green, 11, 11);
                    }
                    else if (dgDocumentos.Rows[i].Cells["_CatalogoInfo"].Value.ToString() == "2")
                    {
                        dgDocumentos.Rows[i].Cells["_Leg"].Value = Utility.ResizeImage(Resources.blue, 11, 11);
                    }
                    else
                    {
                        dgDocumentos.Rows[i].Cells["_Leg"].Value = Utility.ResizeImage(Resources.red, 11, 11);
                    }

                    // A parent gets the lock icon and a child the chain icon; rows with 0 get
                    // neither.
                    if (dgDocumentos.Rows[i].Cells["_PaiFilho"].Value.ToString() == "1")
                    {
                        dgDocumentos.Rows[i].Cells["_Pai"].Value = Utility.ResizeImage(Resources.cadeado, 15, 15);
                    }

                    if (dgDocumentos.Rows[i].Cells["_PaiFilho"].Value.ToString() == "2")
                    {
                        dgDocumentos.Rows[i].Cells["_Filho"].Value = Utility.ResizeImage(Resources.corrente, 15, 15);
                    }
                }
            }
            catch (Exception oEx)
            {
                throw new Exception("[AlteraImagens] " + oEx.Message);
            }
        }

        /// <summary>
        /// Gera IDs para os documentos
        /// </summary>
        private void Gerar_IDs(int tipo)
        {
            try
            {
                // vID stays 0 when the row already has an ID, so that row is left unchanged.
                decimal vID = 0;

                if (tipo == 1)
                {
                    // Option 1 handles only the selected row, and only when its ID cell is blank.
                    if (String.IsNullOrWhiteSpace(this.dgDocumentos.Rows[_Index].Cells[3].Value.ToString()))
                    {
                        // 3 - Nº Controle Documentos
                        int vTipoArq = Convert.ToInt32(cbTipoArquivo.SelectedValue);

                        // Gera ID
                        vID = oComplementos.Inserir_DocumentoCatalogo(vTipoArq, null, SyraNor.Parametros.Usuario, 85, SyraNor.Parametros.IdentifCliente);
                    }

                    // Each service call creates a new catalogue entry for the chosen file type and
                    // returns its ID; the row is then marked green, confirmed and status 1, and
                    // the Documento at the same index gets the same values.
                    if (vID > 0)
                    {
                        dgDocumentos.Rows[_Index].Cells[3].Value = vID.ToString();
                        this.dgDocumentos.Rows[_Index].Cells["_Leg"].Value = Utility.ResizeImage(Resources.green, 11, 11);
                        this.dgDocumentos.Rows[_Index].Cells["_Confirmar"].Value = true;
                        this.dgDocumentos.Rows[_Index].Cells["_CatalogoInfo"].Value = "1";

                        this._docto_colecao.Colecao[_Index]._ID = vID.ToString();
                        this._docto_colecao.Colecao[_Index]._Confirmar = true;
                        this._docto_colecao.Colecao[_Index]._CatalogoInfo = 1;
                    }
                }
                else if (tipo == 2)
                {
                    // Option 2 makes one service call per row with a blank ID; vID is reset on
                    // each pass so that a row which already has an ID does not receive the
                    // previous row's ID.
                    for (int i = 0; i < this.dgDocumentos.Rows.Count; i++)
                    {
                        vID = 0;

                        if (String.IsNullOrWhiteSpace(this.dgDocumentos.Rows[i].Cells[3].Value.ToString()))
                        {
                            // 3 - Nº Controle Documentos
                            int vTipoArq = Convert.ToInt32(cbTipoArquivo.SelectedValue);

                            // Gera ID

                            vID = oComplementos.Inserir_DocumentoCatalogo(vTipoArq, null, SyraNor.Parametros.Usuario, 85, SyraNor.Parametros.IdentifCliente);
                        }

                        if (vID > 0)
                        {
                            dgDocumentos.Rows[i].Cells[3].Value = vID.ToString();
                            this.dgDocumentos.Rows[i].Cells["_Leg"].Value = Utility.ResizeImage(Resources.green, 11, 11);
                            this.dgDocumentos.Rows[i].Cells["_Confirmar"].Value = true;
                            this.dgDocumentos.Rows[i].Cells["_CatalogoInfo"].Value = "1";

                            this._docto_colecao.Colecao[i]._ID = vID.ToString();
                            this._docto_colecao.Colecao[i]._Confirmar = true;
                            this._docto_colecao.Colecao[i]._CatalogoInfo = 1;
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                // Errors are rethrown through Utility.Erro and shown by BtnGerarIDs_Click; IDs
                // created before the failure stay on their rows.
                throw new Exception(Utility.Erro(oEx.Message));
            }
        }

        /// <summary>
        /// Abre Form de Parametros
        /// </summary>
        private void btnParam_Click(object sender, EventArgs e)
        {
            try
            {
                frmConfiguracaocd frmConfig = new frmConfiguracaocd();

                frmConfig.ShowDialog();

                // Montar reloads the configuration after the dialog; it creates a new helper,
                // refills the type list and disables Catalogar until the next read.
                Montar();
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Método realiza a chamada do método Montar.
        /// </summary>
        private void frmCatalogar_Activated(object sender, EventArgs e)
        {
            // Runs only on the first activation, so returning from the dialogs this form opens
            // keeps the user's selections and the enabled state of Catalogar.
            if (this.Control == null) Montar();
        }

        /// <summary>
        /// Inicia Coleção Documento.
        /// Atribui valore no combo e cria instancia do Reader
        /// </summary>
        private void Montar()
        {
            // The object is not kept; the settings read right after it come from
            // Configuracao_ControleDocto, so this call comes first.
            new Configuracao_ControleDocto_Inical(85, false);
            path = Configuracao_ControleDocto.Path_Documentos;
            this.Control = new TalsaRia.App_Code.ControleDocumentos();

            // Preenche combo
            PreencheCombo();

            // Determina propriedades iniciais
            this.btnProcessar.Enabled = false;
            this.grupoBarra.Visible = false;

            // The reader is created once and kept across Montar calls, and only when OCR is on.
            if (reader == null && Configuracao_ControleDocto.OCR)
            {
                reader = new BarcodeReader();
                reader.LicenseKeys = "DYNAMSOFT_LICENSE_KEY_PLACEHOLDER";
            }

            //Validação de UI para OCR E CodigoBarras
            if (Configuracao_ControleDocto.OCR && !Configuracao_ControleDocto.TodosDocumentosTemEtiqueta)
            {
                // The parent/child legend and columns appear only with OCR on and not every
                // document labelled, the only case in which VerificaBarra_PaiFilho produces parent
                // and child marks.
                this.lblConjunto.Visible = true;
                this.pcCadeado.Visible = true;
                this.pcCorrente.Visible = true;
                this.lblCadeado.Visible = true;
                this.lblCorrente.Visible = true;

                this.dgDocumentos.Columns["_Pai"].IsVisible = true;
                this.dgDocumentos.Columns["_Filho"].IsVisible = true;
                this.dgDocumentos.Columns["_Nome"].Width = 250;
                this.dgDocumentos.Columns["_Nome"].MinWidth = 250;
                this.dgDocumentos.Columns["_Nome"].MaxWidth = 250;
            }
            else
            {
                this.lblConjunto.Visible = false;
                this.pcCadeado.Visible = false;
                this.pcCorrente.Visible = false;
                this.lblCadeado.Visible = false;
                this.lblCorrente.Visible = false;

                this.dgDocumentos.Columns["_Pai"].IsVisible = false;
                this.dgDocumentos.Columns["_Filho"].IsVisible = false;
                this.dgDocumentos.Columns["_Nome"].Width = 280;
                this.dgDocumentos.Columns["_Nome"].MinWidth = 280;
                this.dgDocumentos.Columns["_Nome"].MaxWidth = 280;
            }

        }//fim do metodo

        /// <summary>
        /// Returns true when any confirmed file with an ID cannot be opened exclusively, which is
        /// how a file held open by another program shows up; a missing file raises an exception
        /// that is not an IOException, and it reaches the caller.
        /// </summary>
        protected virtual bool Checks_FileOpen()
        {
            #region Verifica se o arquivo está sendo utilizado
            try
            {
                List<Documento> ocol = _docto_colecao.Colecao.FindAll(x => !String.IsNullOrWhiteSpace(x._ID) && x._Confirmar);

                if (ocol.Count > 0)
                {
                    foreach (Documento vDocumento in ocol)
                    {
                        FileInfo[] files = new DirectoryInfo(path).GetFiles(vDocumento._Nome);

                        using (FileStream objFileStream = files[0].Open(FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            objFileStream.Close();
                        }
                    }
                }
            }
            catch (System.IO.IOException)
            {
                // Informa que o arquivo está aberto em outro programa.
                return true;
            }
            #endregion

            return false;
        }

        /// <summary>
        /// Valida os campos antes de realizar a pesquisa
        /// </summary>
        private string ValidaFiltro()
        {
            // Checks run in order and the first failure is returned; an empty string means the
            // scan may go ahead.
            string vMensagem = string.Empty;

            if (this.cbTipoArquivo.SelectedValue == null)
            {
                vMensagem = "Informe o tipo de arquivo.";
            }
            else if (!String.IsNullOrWhiteSpace(txtCondo.Text) && !this.Control.Verifica_Condo(Convert.ToInt32(txtCondo.Text)))
            {
                vMensagem = "Condomínio informado não existe ou usuário não tem acesso.";
            }
            else if (String.IsNullOrWhiteSpace(path))
            {
                vMensagem = "Nenhum arquivo encontrado.";
            }
            return vMensagem;
        }

        private void CriaHeaderTodos()
        {
            // ShouldCheckDataRows is off, so the grid does not tick the rows itself and leaves
            // that to the toggle handler, which skips rows without an ID.
            GridViewCheckBoxColumn headerCol = (this.dgDocumentos.Columns["_Confirmar"] as GridViewCheckBoxColumn);

            headerCol.EnableHeaderCheckBox = true;
            headerCol.ShouldCheckDataRows = false;
            headerCol.ReadOnly = false;
            headerCol.HeaderText = "Conf.";
        }

        /// <summary>
        /// Applies the header checkbox to every row and its Documento: checking confirms only the
        /// rows that have an ID, and unchecking clears all rows.
        /// </summary>
        private void dgDocumentos_HeaderCellToggleStateChanged(object sender, GridViewHeaderCellEventArgs e)
        {
            if (_PodeMarcar)
            {
                // sender is the header cell element, whose ColumnIndex gives the confirm column.
                bool value = ((GridCheckBoxHeaderCellElement)sender).CheckBox.Checked;
                foreach (GridViewDataRowInfo row in this.dgDocumentos.Rows)
                {
                    string nome = row.Cells["_Nome"].Value.ToString();

                    Documento vDocumento = this._docto_colecao.Colecao.Find(x => x._Nome == nome);

                    if (value)
                    {
                        if (row.Cells["_ID"].Value == null || String.IsNullOrWhiteSpace(row.Cells["_ID"].Value.ToString()))
                        {
                            row.Cells[((GridCellElement)sender).ColumnIndex].Value = false;
                            vDocumento._Confirmar = false;
                        }
                        else
                        {
                            row.Cells[((GridCellElement)sender).ColumnIndex].Value = true;
                            vDocumento._Confirmar = true;
                        }
                    }
                    else
                    {
                        row.Cells[((GridCellElement)sender).ColumnIndex].Value = false;
                        vDocumento._Confirmar = false;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Disposes the component container when disposing, then lets the base form release the
        /// rest.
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
        /// Builds the controls. The grid's column order puts _ID at index 3, which Gerar_IDs and
        /// BtnGerarIDs_Click address by number. The progress group starts at y 1000, outside the
        /// 562-pixel client area, until code moves it. The condominium box uses mask "0000" with a
        /// space prompt. The four grid events and Activated are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewImageColumn gridViewImageColumn1 = new Telerik.WinControls.UI.GridViewImageColumn();
            Telerik.WinControls.UI.GridViewImageColumn gridViewImageColumn2 = new Telerik.WinControls.UI.GridViewImageColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn1 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn2 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn3 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewImageColumn gridViewImageColumn3 = new Telerik.WinControls.UI.GridViewImageColumn();
            Telerik.WinControls.UI.GridViewImageColumn gridViewImageColumn4 = new Telerik.WinControls.UI.GridViewImageColumn();
            Telerik.WinControls.UI.GridViewImageColumn gridViewImageColumn5 = new Telerik.WinControls.UI.GridViewImageColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn4 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            this.btnProcessar = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblCorrente = new Telerik.WinControls.UI.RadLabel();
            this.pcCorrente = new System.Windows.Forms.PictureBox();
            this.lblConjunto = new Telerik.WinControls.UI.RadLabel();
            this.lblCadeado = new Telerik.WinControls.UI.RadLabel();
            this.pcCadeado = new System.Windows.Forms.PictureBox();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblLeg_Total = new Telerik.WinControls.UI.RadLabel();
            this.dgDocumentos = new Telerik.WinControls.UI.RadGridView();
            this.btnSair = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ckMultiplosVinculos = new System.Windows.Forms.CheckBox();
            this.lkCondominio = new Telerik.WinControls.UI.RadButton();
            this.txtCondo = new Telerik.WinControls.UI.RadMaskedEditBox();
            this.label8 = new Telerik.WinControls.UI.RadLabel();
            this.txtInfoAdicional = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbTipoArquivo = new System.Windows.Forms.ComboBox();
            this.btnFiltrar = new System.Windows.Forms.Button();
            this.grupoBarra = new System.Windows.Forms.GroupBox();
            this.Barra = new System.Windows.Forms.ProgressBar();
            this.btnParam = new System.Windows.Forms.Button();
            this.btnGerarIDs = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblCorrente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcCorrente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblConjunto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCadeado)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcCadeado)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLeg_Total)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos.MasterTemplate)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondominio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            this.grupoBarra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnProcessar
            // 
            this.btnProcessar.Location = new System.Drawing.Point(770, 502);
            this.btnProcessar.Name = "btnProcessar";
            this.btnProcessar.Size = new System.Drawing.Size(75, 23);
            this.btnProcessar.TabIndex = 4;
            this.btnProcessar.Text = "Catalogar";
            this.btnProcessar.UseVisualStyleBackColor = true;
            this.btnProcessar.Click += new System.EventHandler(this.btnProcessar_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblCorrente);
            this.groupBox1.Controls.Add(this.pcCorrente);
            this.groupBox1.Controls.Add(this.lblConjunto);
            this.groupBox1.Controls.Add(this.lblCadeado);
            this.groupBox1.Controls.Add(this.pcCadeado);
            this.groupBox1.Controls.Add(this.radLabel4);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.radLabel3);
            this.groupBox1.Controls.Add(this.radLabel2);
            this.groupBox1.Controls.Add(this.radLabel1);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.lblLeg_Total);
            this.groupBox1.Controls.Add(this.dgDocumentos);
            this.groupBox1.Location = new System.Drawing.Point(6, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(920, 424);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Lista de documentos encontrados";
            // 
            // lblCorrente
            // 
            this.lblCorrente.Location = new System.Drawing.Point(274, 400);
            this.lblCorrente.Name = "lblCorrente";
            this.lblCorrente.Size = new System.Drawing.Size(100, 18);
            this.lblCorrente.TabIndex = 24;
            this.lblCorrente.Text = "ID não encontrado";
            // 
            // pcCorrente
            // 
            this.pcCorrente.Image = global::TalsaRia.Properties.Resources.corrente;
            this.pcCorrente.Location = new System.Drawing.Point(253, 402);
            this.pcCorrente.Name = "pcCorrente";
            this.pcCorrente.Size = new System.Drawing.Size(15, 15);
            this.pcCorrente.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pcCorrente.TabIndex = 23;
            this.pcCorrente.TabStop = false;
            // 
            // lblConjunto
            // 
            this.lblConjunto.Location = new System.Drawing.Point(6, 400);
            this.lblConjunto.Name = "lblConjunto";
            this.lblConjunto.Size = new System.Drawing.Size(137, 18);
            this.lblConjunto.TabIndex = 22;
            this.lblConjunto.Text = "Conjunto de Documentos:";
            // 
            // lblCadeado
            // 
            this.lblCadeado.Location = new System.Drawing.Point(169, 400);
            this.lblCadeado.Name = "lblCadeado";
            this.lblCadeado.Size = new System.Drawing.Size(78, 18);
            this.lblCadeado.TabIndex = 21;
            this.lblCadeado.Text = "ID encontrado";
            // 
            // pcCadeado
            // 
            this.pcCadeado.Image = global::TalsaRia.Properties.Resources.cadeado;
            this.pcCadeado.Location = new System.Drawing.Point(148, 402);
            this.pcCadeado.Name = "pcCadeado";
            this.pcCadeado.Size = new System.Drawing.Size(15, 15);
            this.pcCadeado.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pcCadeado.TabIndex = 20;
            this.pcCadeado.TabStop = false;
            // 
            // radLabel4
            // 
            this.radLabel4.Location = new System.Drawing.Point(778, 400);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(116, 18);
            this.radLabel4.TabIndex = 19;
            this.radLabel4.Text = "contém documento(s)";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::TalsaRia.Properties.Resources.blue;
            this.pictureBox3.Location = new System.Drawing.Point(761, 404);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(11, 11);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 18;
            this.pictureBox3.TabStop = false;
            // 
            // radLabel3
            // 
            this.radLabel3.Location = new System.Drawing.Point(679, 400);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(64, 18);
            this.radLabel3.TabIndex = 16;
            this.radLabel3.Text = "encontrado";
            // 
            // radLabel2
            // 
            this.radLabel2.Location = new System.Drawing.Point(563, 400);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(89, 18);
            this.radLabel2.TabIndex = 17;
            this.radLabel2.Text = "não encontrado ";
            // 
            // radLabel1
            // 
            this.radLabel1.Location = new System.Drawing.Point(482, 400);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(54, 18);
            this.radLabel1.TabIndex = 15;
            this.radLabel1.Text = "Catálogo:";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::TalsaRia.Properties.Resources.green;
            this.pictureBox2.Location = new System.Drawing.Point(662, 404);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(11, 11);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 14;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TalsaRia.Properties.Resources.red;
            this.pictureBox1.Location = new System.Drawing.Point(544, 404);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(11, 11);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            // 
            // lblLeg_Total
            // 
            this.lblLeg_Total.Location = new System.Drawing.Point(6, 367);
            this.lblLeg_Total.Name = "lblLeg_Total";
            this.lblLeg_Total.Size = new System.Drawing.Size(2, 2);
            this.lblLeg_Total.TabIndex = 8;
            // 
            // dgDocumentos
            // 
            this.dgDocumentos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.dgDocumentos.Cursor = System.Windows.Forms.Cursors.Default;
            this.dgDocumentos.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.dgDocumentos.ForeColor = System.Drawing.Color.Black;
            this.dgDocumentos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.dgDocumentos.Location = new System.Drawing.Point(7, 19);
            // 
            // 
            // 
            this.dgDocumentos.MasterTemplate.AllowAddNewRow = false;
            gridViewImageColumn1.EnableExpressionEditor = false;
            gridViewImageColumn1.FieldName = "_Pai";
            gridViewImageColumn1.Name = "_Pai";
            gridViewImageColumn1.Width = 20;
            gridViewImageColumn2.EnableExpressionEditor = false;
            gridViewImageColumn2.FieldName = "_Filho";
            gridViewImageColumn2.Name = "_Filho";
            gridViewImageColumn2.Width = 20;
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.FieldName = "_Nome";
            gridViewTextBoxColumn1.HeaderText = " Arquivo";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.MaxWidth = 240;
            gridViewTextBoxColumn1.MinWidth = 240;
            gridViewTextBoxColumn1.Name = "_Nome";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 240;
            gridViewDecimalColumn1.DecimalPlaces = 0;
            gridViewDecimalColumn1.EnableExpressionEditor = false;
            gridViewDecimalColumn1.FieldName = "_ID";
            gridViewDecimalColumn1.HeaderText = " ID";
            gridViewDecimalColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewDecimalColumn1.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
            gridViewDecimalColumn1.MaxWidth = 80;
            gridViewDecimalColumn1.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            gridViewDecimalColumn1.MinWidth = 80;
            gridViewDecimalColumn1.Name = "_ID";
            gridViewDecimalColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewDecimalColumn1.Width = 80;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.FieldName = "_Inf_Add";
            gridViewTextBoxColumn2.HeaderText = "Informação adicional";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.MaxWidth = 120;
            gridViewTextBoxColumn2.MinWidth = 120;
            gridViewTextBoxColumn2.Name = "_Inf_Add";
            gridViewTextBoxColumn2.Width = 120;
            gridViewTextBoxColumn3.FieldName = "_Titulo_Add";
            gridViewTextBoxColumn3.HeaderText = "Título";
            gridViewTextBoxColumn3.MaxWidth = 130;
            gridViewTextBoxColumn3.MinWidth = 130;
            gridViewTextBoxColumn3.Name = "_Titulo_Add";
            gridViewTextBoxColumn3.Width = 130;
            gridViewDecimalColumn2.DataType = typeof(int);
            gridViewDecimalColumn2.EnableExpressionEditor = false;
            gridViewDecimalColumn2.FieldName = "_Sequencia";
            gridViewDecimalColumn2.HeaderText = "Seq.";
            gridViewDecimalColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewDecimalColumn2.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            gridViewDecimalColumn2.MaxWidth = 50;
            gridViewDecimalColumn2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            gridViewDecimalColumn2.MinWidth = 50;
            gridViewDecimalColumn2.Name = "_Sequencia";
            gridViewDecimalColumn3.DataType = typeof(int);
            gridViewDecimalColumn3.EnableExpressionEditor = false;
            gridViewDecimalColumn3.FieldName = "_Condo";
            gridViewDecimalColumn3.HeaderText = "Cond.";
            gridViewDecimalColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewDecimalColumn3.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            gridViewDecimalColumn3.MaxWidth = 40;
            gridViewDecimalColumn3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            gridViewDecimalColumn3.MinWidth = 40;
            gridViewDecimalColumn3.Name = "_Condo";
            gridViewDecimalColumn3.Width = 40;
            gridViewImageColumn3.AllowSort = false;
            gridViewImageColumn3.EnableExpressionEditor = false;
            gridViewImageColumn3.FieldName = "_PDF";
            gridViewImageColumn3.HeaderText = "Doc";
            gridViewImageColumn3.ImageLayout = System.Windows.Forms.ImageLayout.Center;
            gridViewImageColumn3.MaxWidth = 40;
            gridViewImageColumn3.MinWidth = 40;
            gridViewImageColumn3.Name = "_PDF";
            gridViewImageColumn3.Width = 40;
            gridViewImageColumn4.EnableExpressionEditor = false;
            gridViewImageColumn4.FieldName = "_View";
            gridViewImageColumn4.HeaderText = "Dados";
            gridViewImageColumn4.MaxWidth = 42;
            gridViewImageColumn4.MinWidth = 42;
            gridViewImageColumn4.Name = "_View";
            gridViewImageColumn4.Width = 42;
            gridViewImageColumn5.EnableExpressionEditor = false;
            gridViewImageColumn5.FieldName = "_Leg";
            gridViewImageColumn5.HeaderText = "Leg.";
            gridViewImageColumn5.MaxWidth = 30;
            gridViewImageColumn5.MinWidth = 30;
            gridViewImageColumn5.Name = "_Leg";
            gridViewImageColumn5.Width = 30;
            gridViewCheckBoxColumn1.EnableExpressionEditor = false;
            gridViewCheckBoxColumn1.FieldName = "_Confirmar";
            gridViewCheckBoxColumn1.HeaderText = "Conf.";
            gridViewCheckBoxColumn1.MaxWidth = 68;
            gridViewCheckBoxColumn1.MinWidth = 68;
            gridViewCheckBoxColumn1.Name = "_Confirmar";
            gridViewCheckBoxColumn1.Width = 68;
            gridViewDecimalColumn4.DataType = typeof(string);
            gridViewDecimalColumn4.EnableExpressionEditor = false;
            gridViewDecimalColumn4.FieldName = "_PaiFilho";
            gridViewDecimalColumn4.HeaderText = "PaiFilho";
            gridViewDecimalColumn4.IsVisible = false;
            gridViewDecimalColumn4.Name = "_PaiFilho";
            gridViewTextBoxColumn4.DataType = typeof(bool);
            gridViewTextBoxColumn4.FieldName = "_InfoDocto";
            gridViewTextBoxColumn4.HeaderText = "InfoDocto";
            gridViewTextBoxColumn4.IsVisible = false;
            gridViewTextBoxColumn4.Name = "_InfoDocto";
            gridViewTextBoxColumn5.FieldName = "_CatalogoInfo";
            gridViewTextBoxColumn5.HeaderText = "CatalogoInfo";
            gridViewTextBoxColumn5.IsVisible = false;
            gridViewTextBoxColumn5.Name = "_CatalogoInfo";
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewImageColumn1);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewImageColumn2);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewDecimalColumn1);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewDecimalColumn2);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewDecimalColumn3);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewImageColumn3);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewImageColumn4);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewImageColumn5);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewCheckBoxColumn1);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewDecimalColumn4);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            this.dgDocumentos.MasterTemplate.Columns.Add(gridViewTextBoxColumn5);
            this.dgDocumentos.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.dgDocumentos.Name = "dgDocumentos";
            this.dgDocumentos.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dgDocumentos.ShowGroupPanel = false;
            this.dgDocumentos.Size = new System.Drawing.Size(907, 373);
            this.dgDocumentos.TabIndex = 0;
            this.dgDocumentos.CellEditorInitialized += new Telerik.WinControls.UI.GridViewCellEventHandler(this.dgDocumentos_CellEditorInitialized);
            this.dgDocumentos.CellEndEdit += new Telerik.WinControls.UI.GridViewCellEventHandler(this.dgDocumentos_CellEndEdit);
            this.dgDocumentos.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.dgDocumentos_CellClick);
            this.dgDocumentos.HeaderCellToggleStateChanged += new Telerik.WinControls.UI.HeaderCellToggleStateChangedEventHandler(this.dgDocumentos_HeaderCellToggleStateChanged);
            // 
            // btnSair
            // 
            this.btnSair.Location = new System.Drawing.Point(851, 502);
            this.btnSair.Name = "btnSair";
            this.btnSair.Size = new System.Drawing.Size(75, 23);
            this.btnSair.TabIndex = 5;
            this.btnSair.Text = "Sair";
            this.btnSair.UseVisualStyleBackColor = true;
            this.btnSair.Click += new System.EventHandler(this.btnSair_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ckMultiplosVinculos);
            this.groupBox2.Controls.Add(this.lkCondominio);
            this.groupBox2.Controls.Add(this.txtCondo);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.txtInfoAdicional);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.cbTipoArquivo);
            this.groupBox2.Location = new System.Drawing.Point(7, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(919, 70);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Valores Padrões";
            // 
            // ckMultiplosVinculos
            // 
            this.ckMultiplosVinculos.AutoSize = true;
            this.ckMultiplosVinculos.Location = new System.Drawing.Point(631, 21);
            this.ckMultiplosVinculos.Name = "ckMultiplosVinculos";
            this.ckMultiplosVinculos.Size = new System.Drawing.Size(272, 17);
            this.ckMultiplosVinculos.TabIndex = 2;
            this.ckMultiplosVinculos.Text = "Permitir vincular o cátalogo em diversas funções";
            this.ckMultiplosVinculos.UseVisualStyleBackColor = true;
            // 
            // lkCondominio
            // 
            this.lkCondominio.DisplayStyle = Telerik.WinControls.DisplayStyle.Text;
            this.lkCondominio.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkCondominio.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkCondominio.Location = new System.Drawing.Point(814, 42);
            this.lkCondominio.Name = "lkCondominio";
            this.lkCondominio.Size = new System.Drawing.Size(24, 22);
            this.lkCondominio.TabIndex = 4;
            this.lkCondominio.TabStop = false;
            this.lkCondominio.Text = "...";
            this.lkCondominio.Click += new System.EventHandler(this.lkCondominio_Click);
            // 
            // txtCondo
            // 
            this.txtCondo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCondo.Location = new System.Drawing.Point(762, 44);
            this.txtCondo.Mask = "0000";
            this.txtCondo.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCondo.Name = "txtCondo";
            this.txtCondo.PromptChar = ' ';
            this.txtCondo.Size = new System.Drawing.Size(48, 18);
            this.txtCondo.TabIndex = 3;
            this.txtCondo.TabStop = false;
            this.txtCondo.Text = "    ";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(688, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 18);
            this.label8.TabIndex = 912;
            this.label8.Text = "Condomínio:";
            // 
            // txtInfoAdicional
            // 
            this.txtInfoAdicional.Location = new System.Drawing.Point(182, 42);
            this.txtInfoAdicional.Name = "txtInfoAdicional";
            this.txtInfoAdicional.Size = new System.Drawing.Size(432, 20);
            this.txtInfoAdicional.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(57, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Informação Adicional:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(81, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Tipo de Arquivo:";
            // 
            // cbTipoArquivo
            // 
            this.cbTipoArquivo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipoArquivo.FormattingEnabled = true;
            this.cbTipoArquivo.Location = new System.Drawing.Point(182, 17);
            this.cbTipoArquivo.Name = "cbTipoArquivo";
            this.cbTipoArquivo.Size = new System.Drawing.Size(432, 21);
            this.cbTipoArquivo.TabIndex = 0;
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Location = new System.Drawing.Point(679, 502);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(85, 23);
            this.btnFiltrar.TabIndex = 3;
            this.btnFiltrar.Text = "Iniciar Leitura";
            this.btnFiltrar.UseVisualStyleBackColor = true;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // grupoBarra
            // 
            this.grupoBarra.Controls.Add(this.Barra);
            this.grupoBarra.Location = new System.Drawing.Point(7, 1000);
            this.grupoBarra.Name = "grupoBarra";
            this.grupoBarra.Size = new System.Drawing.Size(919, 44);
            this.grupoBarra.TabIndex = 8;
            this.grupoBarra.TabStop = false;
            // 
            // Barra
            // 
            this.Barra.Location = new System.Drawing.Point(8, 15);
            this.Barra.Name = "Barra";
            this.Barra.Size = new System.Drawing.Size(895, 20);
            this.Barra.TabIndex = 0;
            // 
            // btnParam
            // 
            this.btnParam.Location = new System.Drawing.Point(7, 502);
            this.btnParam.Name = "btnParam";
            this.btnParam.Size = new System.Drawing.Size(85, 23);
            this.btnParam.TabIndex = 2;
            this.btnParam.Text = "Parâmetros";
            this.btnParam.UseVisualStyleBackColor = true;
            this.btnParam.Click += new System.EventHandler(this.btnParam_Click);
            // 
            // btnGerarIDs
            // 
            this.btnGerarIDs.Location = new System.Drawing.Point(115, 502);
            this.btnGerarIDs.Name = "btnGerarIDs";
            this.btnGerarIDs.Size = new System.Drawing.Size(85, 23);
            this.btnGerarIDs.TabIndex = 9;
            this.btnGerarIDs.Text = "Gerar IDs";
            this.btnGerarIDs.UseVisualStyleBackColor = true;
            this.btnGerarIDs.Click += new System.EventHandler(this.BtnGerarIDs_Click);
            // 
            // frmCatalogar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(930, 562);
            this.Controls.Add(this.grupoBarra);
            this.Controls.Add(this.btnParam);
            this.Controls.Add(this.btnFiltrar);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnSair);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnProcessar);
            this.Controls.Add(this.btnGerarIDs);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(938, 592);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(938, 592);
            this.Name = "frmCatalogar";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(938, 592);
            this.Text = "Controle de Documentos - Catálogo Automático";
            this.Activated += new System.EventHandler(this.frmCatalogar_Activated);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblCorrente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcCorrente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblConjunto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCadeado)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcCadeado)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLeg_Total)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondominio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            this.grupoBarra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

/*
 * Scans a configured folder for image and PDF files and works out a catalogue ID for each, either
 * from barcodes read off the file or from the file name. It lists the files in a grid with status
 * icons, lets the user correct IDs, texts, sequence and locador and tick rows, then uploads the
 * ticked files through a web service and moves them into a processados subfolder. The Documento
 * list in _docto_colecao holds the working state: AtualizaGrid rebuilds the grid from it, and the
 * cell handlers write edits back into it. Montar must run before a reading, because it sets path,
 * Control and the barcode reader. A reading (btnFiltrar) must come before cataloguing
 * (btnProcessar). During a reading, ultimo_id_lido, tem_filho and paifilho carry from one file to
 * the next so that unlabelled files join the last labelled one.
 */
#region USINGs

using TalsaRia.Imoveis.Global;
using TalsaRia.Condominio.ControleDocumentos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dynamsoft.Barcode;
using SyraNor;
using TalsaRia.App_Code;
using TalsaRia.Global;
using TalsaRia.Properties;
using Telerik.WinControls;
using Telerik.WinControls.UI;

#endregion USINGs

namespace TalsaRia.Imoveis.ControleDocumentos
{
    /// <summary>
    /// Reading, editing and upload all run on the UI thread, and the Refresh calls inside the loops
    /// are what repaint the progress bar between files.
    /// </summary>
    public class frmCatalogar : Telerik.WinControls.UI.RadForm
    {
        //-----------------------------------------------------------------------------------------
        #region Inicializacão

        private BarcodeReader
          reader;

        private DataTable
            oDt_TipoArquivo = new DataTable();

        /// <summary>
        /// path is the document folder from the configuration. path_efetuado is set to path
        /// followed by a doubled backslash, processados and another doubled backslash, so file
        /// names can be appended directly.
        /// </summary>
        private String
            path = String.Empty
            , path_efetuado = String.Empty
            , path_efetuado_naolido = String.Empty;

        /// <summary>
        /// Last non-zero ID read in the current pass. Pesquisar resets it to 0 at the start and
        /// whenever a read ID is not found in the catalogue, so a file without an ID is attached
        /// only to a found ID.
        /// </summary>
        private Decimal
            ultimo_id_lido = 0;

        /// <summary>
        /// Set by VerificaBarra_PaiFilho to 0 (no chain), 1 (file carried its own ID) or 2 (file
        /// without ID following one that had an ID). Pesquisar copies it to Documento._PaiFilho
        /// only for child files.
        /// </summary>
        private Int32
            paifilho = 0;

        /// <summary>
        /// tem_filho marks the current file as a child of the last ID. paifilho_anterior records
        /// that the previous file was not a child, so the first child that follows can mark that
        /// previous file as parent (1).
        /// </summary>
        private Boolean
            paifilho_anterior = false,
            tem_filho = false;

        /// <summary>
        /// Cell values captured when an editor opens (CellEditorInitialized) and compared in
        /// CellEndEdit, so unchanged edits do not touch the Documento.
        /// </summary>
        private String
            _id_anterior = String.Empty,
            _info_anterior = String.Empty,
            _titulo_anterior = String.Empty;

        private Int32?
            _seq_anterior = null,
            _Loc_anterior = null;

        /// <summary>
        /// Row index of the last cell event; Gerar_IDs(1) and the selected-row check in
        /// BtnGerarIDs_Click use it as the current row, and btnFiltrar resets it to 0.
        /// </summary>
        private Int32 _Index;

        /// <summary>
        /// Each cell event sets this to true only when its row index is negative, which means a
        /// header click. The header checkbox handler acts only while it is true.
        /// </summary>
        private Boolean _PodeMarcar = true;

        /// <summary>
        /// Null until the first reading; Pesquisar replaces it with a new collection on each
        /// reading.
        /// </summary>
        private DocumentoColecao _docto_colecao;

        /// <summary>
        /// Payment barcodes found by the last decode. ReadBarcode_OCR clears it and ApuraResultado
        /// refills it, and Pesquisar attaches its entries to the document just read.
        /// </summary>
        private List<CodigoBarras> _codbarra;

        /// <summary>
        /// Extraction data read from the folder at the start of each reading; entries are matched
        /// to files by name when ExtracaoDados is on.
        /// </summary>
        private DocumentoXMLColecao _XMLColecao;

        /// <summary>
        /// Replaced by a new instance on every Montar call, and null until the first one.
        /// </summary>
        private TalsaRia.App_Code.ControleDocumentos
            Control;

        /// <summary>
        /// The locador lookup dialog is created once and shown again on later clicks, so its last
        /// returned code persists between uses.
        /// </summary>
        private frmLLocadores
            oLocador;

        /// <summary>
        /// Web service proxy built in the constructor with the authentication header. It is used to
        /// create catalogue IDs and to upload files and catalogue data.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia
            oComplementos;


        private System.ComponentModel.IContainer
            components;

        private Button btnProcessar;

        private GroupBox groupBox1;

        private Button btnSair;

        private RadGridView dgDocumentos;

        private GroupBox groupBox2;

        private Button btnFiltrar;

        private RadLabel lblLeg_Total;

        private ComboBox cbTipoArquivo;

        private Label label3;
        /// <summary>
        /// The designer places this group far below the client area, which hides it; btnFiltrar and
        /// Iniciar_Processo move it to (6, 502) while they work.
        /// </summary>
        private GroupBox grupoBarra;
        /// <summary>
        /// Shared progress bar: maximum is the file count during a reading and the
        /// confirmed-document count during cataloguing.
        /// </summary>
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
        private RadButton lkLocador;
        /// <summary>
        /// Masked to six digits with a space prompt, so an empty field holds only spaces and the
        /// IsNullOrWhiteSpace checks treat it as no locador.
        /// </summary>
        private RadMaskedEditBox txtLocador;
        private RadLabel label8;
        /// <summary>
        /// Its state is sent with every catalogue update in Iniciar_Processo.
        /// </summary>
        private CheckBox ckMultiplosVinculos;
        private Button btnGerarIDs;

        #endregion Inicializacão
        //-----------------------------------------------------------------------------------------
        #region FUNCÕTES

        public frmCatalogar()
        {
            // Controls must exist before anything else here touches the form.
            InitializeComponent();

            // Builds the authentication header the service proxy sends with each call; the
            // password and the Controle value are both encrypted with CryptorEngine before being
            // set.
            SyraNor.wsTalsaRia.AutenticaWs Autentica = new SyraNor.wsTalsaRia.AutenticaWs();
            Autentica.Usuario = SyraNor.Parametros.Usuario;
            Autentica.Senha = new CryptorEngine().Encrypt(Parametros.Senha, true);
            Autentica.Controle = new CryptorEngine().Encrypt("CONTROL_KEY_PLACEHOLDER", true);
            Autentica.ApplicationName = Parametros.ApplicationName;
            oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The service address is the configured administration base path with wsTalsaRia.asmx
            // appended.
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = Autentica;
        }

        #endregion FUNCÕES
        //-----------------------------------------------------------------------------------------
        #region EVENTOS

        private void btnProcessar_Click(object sender, EventArgs e)
        {
            try
            {
                // A non-blank locador must pass Control.Verifica_Locador before anything is
                // uploaded; Convert.ToInt32 accepts the surrounding spaces left by the mask.
                if (!string.IsNullOrWhiteSpace(txtLocador.Text) && !(Control.Verifica_Locador(Convert.ToInt32(txtLocador.Text))))
                {
                    MessageBox.Show("Locador informado não existe ou usuário não tem acesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Each confirmed file is opened exclusively first, so a file still held open
                // elsewhere stops the whole run before any upload.
                if (Checks_FileOpen())
                {
                    MessageBox.Show("Para iniciar o processo, feche os aquivos que serão catalogados.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Disabled while the run is in progress. If Iniciar_Processo throws, the re-enable
                // below is skipped and the button stays off until the next reading turns it back
                // on.
                btnProcessar.Enabled = false;

                Iniciar_Processo();

                btnProcessar.Enabled = true;
            }
            catch (Exception oE)
            {
                MessageBox.Show(oE.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnGerarIDs_Click(object sender, EventArgs e)
        {
            try
            {
                // With no rows there is nothing to number; this also keeps the checks below from
                // running before a reading has filled _docto_colecao.
                if (dgDocumentos.Rows.Count == 0)
                {
                    MessageBox.Show("Nenhum documento foi mapeado para ser catalogado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Nothing to do when every document already has an ID.
                if (_docto_colecao.Colecao.FindAll(d => !string.IsNullOrWhiteSpace(d._ID)).Count == _docto_colecao.Colecao.Count)
                {
                    MessageBox.Show("Os arquivos mapeados já possuem IDs.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Cell index 3 is the _ID column in the designer's column order. The selected row
                // is refused when its ID already belongs to a document in the collection.
                if (_docto_colecao.Colecao.FindAll(d => !string.IsNullOrWhiteSpace(d._ID) && d._ID == dgDocumentos.Rows[_Index].Cells[3].Value.ToString()).Count > 0)
                {
                    MessageBox.Show("O arquivo selecionado já possui um ID.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The dialog's Yes maps to option 1 (selected row only) and No maps to option 2
                // (every row without an ID); any other result does nothing.
                DialogResult dr = new frmConfirmacao("Opções:\n\n1 - Gerar ID para o registro selecionado.\n\n2 - Gerar IDs para todos os registros.", "1", "2").ShowDialog();

                if (dr == DialogResult.Yes)
                    Gerar_IDs(1);
                else if (dr == DialogResult.No)
                    Gerar_IDs(2);
            }
            catch (Exception oE)
            {
                MessageBox.Show(oE.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void lkLocador_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is reused, so it keeps whatever code it returned last time.
                if (oLocador == null)
                    oLocador = new frmLLocadores();

                oLocador.ShowDialog();
            }
            catch (Exception oE)
            {
                RadMessageBox.Show(oE.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // Runs even after an error, copying the chosen code into the field only when the
                // dialog returned a non-zero code.
                if (oLocador.pCodigo_Retorno != 0)
                {
                    txtLocador.Text = oLocador.pCodigo_Retorno.ToString();
                    txtLocador.Focus();
                }
            }
        }

        private void btnSair_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            try
            {
                // ValidaFiltro returns the first failed check's message, or an empty string when
                // all pass.
                string validar = ValidaFiltro();

                if (!string.IsNullOrWhiteSpace(validar))
                {
                    btnProcessar.Enabled = false;
                    MessageBox.Show(validar, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                // Brings the hidden progress group into view for the reading loop.
                grupoBarra.Location = new Point(6, 502);
                grupoBarra.Visible = true;

                // Resets the current row to the first one, since the previous rows are about to be
                // replaced.
                _Index = 0;

                Pesquisar();

                if (_docto_colecao.Colecao.Count > 0)
                {
                    // AtualizaGrid binds only the data columns, so the image columns must be
                    // filled after every binding.
                    AlteraImagens();

                    btnProcessar.Enabled = true;
                }
                else
                {
                    btnProcessar.Enabled = false;
                    MessageBox.Show("Nenhum arquivo encontrado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Turns the _Confirmar header into a checkbox that the header-toggle handler
                // applies to all rows.
                CriaHeaderTodos();
            }
            catch (Exception oE)
            {
                MessageBox.Show(oE.Message, "Erro");
            }
            finally
            {
                // The finally block re-enables btnProcessar in every case, including after no
                // files were found, so the disabling in the branches above lasts only until here.
                grupoBarra.Visible = false;
                btnProcessar.Enabled = true;
            }
        }

        private void dgDocumentos_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            try
            {
                _Index = e.RowIndex;

                // A data-row click turns header toggling off, and a header click (negative index)
                // turns it on.
                _PodeMarcar = _Index < 0;

                if (e.Column.Name.Contains("PDF") && e.RowIndex >= 0)
                {
                    string full_path = string.Empty;
                    string nome = string.Empty;

                    nome = dgDocumentos.Rows[e.RowIndex].Cells["_Nome"].Value.ToString();

                    // The file may already have been moved by an earlier catalogue run, so the
                    // processed folder is the second place to look.
                    path_efetuado = path + "\\\\processados\\\\";

                    full_path = path + @"\" + nome;

                    if (File.Exists(full_path))
                    {
                        // Opens the file with the program Windows associates with its extension;
                        // when neither location has the file, nothing happens.
                        System.Diagnostics.Process.Start(full_path);
                    }
                    else
                    {
                        full_path = path_efetuado + @"\" + nome;

                        if (File.Exists(full_path))
                            System.Diagnostics.Process.Start(full_path);
                    }
                }
                else
                {
                    // The content view opens only for rows whose document carries extracted or
                    // barcode information (_InfoDocto true).
                    if (e.Column.Name.Contains("View") && e.RowIndex >= 0 && e.Row.Cells["_Nome"].Value != null && Convert.ToBoolean(e.Row.Cells["_InfoDocto"].Value))
                    {
                        // File names come from one directory listing, so the name identifies a
                        // single Documento.
                        Documento oDocumento = _docto_colecao.Colecao.Find(x => x._Nome == e.Row.Cells["_Nome"].Value.ToString());

                        new frmVisaoConteudo() { _Documento = oDocumento }.ShowDialog();
                    }
                }
            }
            catch (Exception oE)
            {
                MessageBox.Show(oE.Message, "[CellClick] Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgDocumentos_CellEditorInitialized(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            try
            {
                // Each branch stores the cell's value before editing so CellEndEdit can compare it
                // with the new value.
                _Index = e.RowIndex;

                _PodeMarcar = _Index < 0;

                if (e.Column.FieldName == "_ID")
                {
                    if (e.Row.Cells["_ID"].Value != null)
                        _id_anterior = e.Row.Cells["_ID"].Value.ToString();
                    else
                        _id_anterior = string.Empty;
                }
                else if (e.Column.FieldName == "_Inf_Add")
                {
                    if (e.Row.Cells["_Inf_Add"].Value != null)
                        _info_anterior = e.Row.Cells["_Inf_Add"].Value.ToString();
                    else
                        _info_anterior = string.Empty;
                }
                else if (e.Column.FieldName == "_Titulo_Add")
                {
                    if (e.Row.Cells["_Titulo_Add"].Value != null)
                        _titulo_anterior = e.Row.Cells["_Titulo_Add"].Value.ToString();
                    else
                        _titulo_anterior = string.Empty;
                }
                else if (e.Column.FieldName == "_Sequencia")
                {
                    if (e.Row.Cells["_Sequencia"].Value != null)
                        _seq_anterior = Convert.ToInt32(e.Row.Cells["_Sequencia"].Value);
                    else
                        _seq_anterior = null;
                }
                else if (e.Column.FieldName == "_Loc")
                {
                    // The bound table stores missing values as DBNull, whose text is empty, so a
                    // blank locador is saved as null.
                    if (!string.IsNullOrWhiteSpace(e.Row.Cells["_Loc"].Value.ToString()))
                        _Loc_anterior = Convert.ToInt32(e.Row.Cells["_Loc"].Value);
                    else
                        _Loc_anterior = null;
                }
            }
            catch (Exception oE)
            {
                MessageBox.Show(oE.Message, "[CellEditorInitialized] Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgDocumentos_CellEndEdit(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            try
            {
                _Index = e.RowIndex;

                _PodeMarcar = _Index < 0;

                // Every edit is applied to the Documento with the same file name as well as to the
                // row, because Iniciar_Processo reads only the Documento.
                string nome = e.Row.Cells["_Nome"].Value.ToString();
                Documento docto = _docto_colecao.Colecao.Find(x => x._Nome == nome);

                if (e.Column.FieldName == "_ID")
                {
                    if (!string.IsNullOrEmpty(e.Row.Cells["_ID"].Value.ToString()))
                    {
                        string _ID_Edt = string.Empty;
                        _ID_Edt = e.Row.Cells["_ID"].Value.ToString();

                        // An ID equal to the one before editing is left alone, keeping the current
                        // status.
                        if (_id_anterior.CompareTo(_ID_Edt) != 0)
                        {
                            // Outcome of the checks below: an ID found with a document already
                            // attached gives blue and unconfirmed (status 2); found without one
                            // gives green and confirmed (1); not found gives red, unconfirmed and
                            // a cleared ID (0).
                            if (Control.Catalogo_Existe(Convert.ToDecimal(_ID_Edt), 90))
                            {
                                docto._ID = _ID_Edt;

                                if (Control.Catalogo_Tem_Documento(Convert.ToDecimal(_ID_Edt)))
                                {
                                    e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.blue, 11, 11);
                                    e.Row.Cells["_Confirmar"].Value = false;
                                    e.Row.Cells["_CatalogoInfo"].Value = "2";
                                    docto._Confirmar = false;
                                    docto._CatalogoInfo = 2;
                                }
                                else
                                {
                                    e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.green, 11, 11);
                                    e.Row.Cells["_Confirmar"].Value = true;
                                    e.Row.Cells["_CatalogoInfo"].Value = "1";
                                    docto._Confirmar = true;
                                    docto._CatalogoInfo = 1;
                                }
                            }
                            else
                            {
                                MessageBox.Show("Id não encontrado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                docto._ID = string.Empty;
                                _id_anterior = string.Empty;

                                e.Row.Cells["_ID"].Value = null;

                                e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.red, 11, 11);
                                e.Row.Cells["_Confirmar"].Value = false;
                                e.Row.Cells["_CatalogoInfo"].Value = "0";
                                docto._Confirmar = false;
                                docto._CatalogoInfo = 0;
                            }
                        }
                    }
                    else
                    {
                        // Clearing the ID also clears confirmation and sets the red status 0,
                        // since a row without an ID cannot be catalogued.
                        docto._ID = string.Empty;
                        _id_anterior = string.Empty;

                        e.Row.Cells["_ID"].Value = null;

                        e.Row.Cells["_Leg"].Value = Utility.ResizeImage(Resources.red, 11, 11);
                        e.Row.Cells["_Confirmar"].Value = false;
                        e.Row.Cells["_CatalogoInfo"].Value = "0";
                        docto._Confirmar = false;
                        docto._CatalogoInfo = 0;
                    }
                }
                else if (e.Column.FieldName == "_Inf_Add")
                {
                    if (e.Row.Cells["_Inf_Add"].Value != null)
                    {
                        string _Informacao_Edt = string.Empty;
                        _Informacao_Edt = e.Row.Cells["_Inf_Add"].Value.ToString();

                        // Only a changed text is stored in docto._Info; otherwise the saved
                        // previous value is emptied.
                        if (_info_anterior.CompareTo(_Informacao_Edt) != 0)
                        {
                            docto._Info = _Informacao_Edt;
                        }
                        else
                        {
                            _info_anterior = string.Empty;
                        }
                    }
                }
                else if (e.Column.FieldName == "_Titulo_Add")
                {
                    if (e.Row.Cells["_Titulo_Add"].Value != null)
                    {
                        string _Titulo_Edt = string.Empty;
                        _Titulo_Edt = e.Row.Cells["_Titulo_Add"].Value.ToString();

                        if (_titulo_anterior.CompareTo(_Titulo_Edt) != 0)
                        {
                            docto._Titulo = _Titulo_Edt;
                        }
                        else
                        {
                            _titulo_anterior = string.Empty;
                        }
                    }
                }
                else if (e.Column.FieldName == "_Sequencia")
                {
                    // Lifted comparison of nullable ints: null against null counts as unchanged,
                    // and null against a number counts as changed.
                    int? valor = null;

                    if (e.Row.Cells["_Sequencia"].Value != null)
                        valor = Convert.ToInt32(e.Row.Cells["_Sequencia"].Value);

                    if (_seq_anterior != valor)
                    {
                        docto._Sequencia = valor;
                    }
                    else
                    {
                        _seq_anterior = null;
                    }
                }
                else if (e.Column.FieldName == "_Confirmar")
                {
                    // Ticking is refused while the row has no ID, and the tick is taken back in
                    // both the cell and the Documento.
                    if (Convert.ToBoolean(e.Row.Cells["_Confirmar"].Value))
                    {
                        if (e.Row.Cells["_ID"].Value == null || string.IsNullOrWhiteSpace(e.Row.Cells["_ID"].Value.ToString()))
                        {
                            MessageBox.Show("Não é possível catalogar o documento. Id não foi informado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Row.Cells["_Confirmar"].Value = false;
                            docto._Confirmar = false;
                        }
                        else
                            docto._Confirmar = true;
                    }
                    else
                        docto._Confirmar = false;
                }
                else if (e.Column.FieldName == "_Loc")
                {
                    int? valorLoc = null;

                    if (!string.IsNullOrWhiteSpace(e.Row.Cells["_Loc"].Value.ToString()))
                        valorLoc = Convert.ToInt32(e.Row.Cells["_Loc"].Value);

                    // A changed locador is kept only when Verifica_Locador accepts it. Otherwise
                    // the Documento, the cell and the saved previous value are all cleared, and
                    // the message appears only when a number was actually typed.
                    if (_Loc_anterior != valorLoc)
                    {
                        if (valorLoc != null && Control.Verifica_Locador(Convert.ToInt32(valorLoc)))
                            docto._Locador = valorLoc;
                        else
                        {
                            if (valorLoc != null)
                                MessageBox.Show("Locador informado não existe ou usuário não tem acesso.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            docto._Locador = null;
                            _Loc_anterior = null;
                            e.Row.Cells["_Loc"].Value = null;
                        }
                    }
                }
            }
            catch (Exception oE)
            {
                MessageBox.Show(oE.Message, "[CellEndEdit] Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion EVENTOS
        //-----------------------------------------------------------------------------------------

        public void AtualizaGrid()
        {
            // Rebuilds the grid from _docto_colecao. Only the designer columns whose FieldName
            // matches one of these seven table columns receive values; _Inf_Add, _Titulo_Add and
            // _Sequencia come back blank even though the Documento keeps them, and the image
            // columns are left for AlteraImagens.
            DataTable dtdocto = null;

            try
            {
                dtdocto = new DataTable();
                dtdocto.Columns.Add("_Nome", typeof(string));
                dtdocto.Columns.Add("_ID", typeof(decimal));
                dtdocto.Columns.Add("_Confirmar", typeof(bool));
                dtdocto.Columns.Add("_PaiFilho", typeof(int));
                dtdocto.Columns.Add("_Loc", typeof(int));
                dtdocto.Columns.Add("_InfoDocto", typeof(bool));
                dtdocto.Columns.Add("_CatalogoInfo", typeof(int));

                foreach (Documento oDocto in _docto_colecao.Colecao)
                {
                    // An empty ID becomes null so the decimal column shows blank, and _InfoDocto
                    // is true when the document has at least one information entry.
                    dtdocto.Rows.Add(new object[] { oDocto._Nome, oDocto._ID != "" ? oDocto._ID : null, oDocto._Confirmar, oDocto._PaiFilho, oDocto._Locador, oDocto.Info_Docto.Count > 0, oDocto._CatalogoInfo });
                }

                // Keeps the designer's columns instead of generating one per table column.
                dgDocumentos.AutoGenerateColumns = false;

                dgDocumentos.DataSource = null;
                dgDocumentos.DataSource = dtdocto;
            }
            catch (Exception oE)
            {
                throw new Exception("[AtualizaGrid] " + oE.Message);
            }
        }

        protected void Pesquisar()
        {
            bool id_parceiro = false;

            // The parent/child chain starts fresh on each reading, so no file joins an ID from a
            // previous reading.
            paifilho = 0;
            tem_filho = false;
            ultimo_id_lido = 0;

            try
            {
                _XMLColecao = Control.LerExtracaoDados(path);

                //Inicializa MAPA do Catálogo
                Control.Catalogo_Mapa();

                _docto_colecao = new DocumentoColecao();
                Documento docto;
                // Keeps image and PDF extensions, compared in lower case, and sorts by trimmed
                // name and then by write time. This order decides chaining: an unlabelled file
                // joins the nearest earlier file that carried an ID.
                var arquivos = new DirectoryInfo(path).GetFiles("*").Where(s => s.Extension.ToLower().Equals(".jpg")
                            || s.Extension.ToLower().Equals(".jpeg") || s.Extension.ToLower().Equals(".png")
                            || s.Extension.ToLower().Equals(".tiff") || s.Extension.ToLower().Equals(".tif")
                            || s.Extension.ToLower().Equals(".gif") || s.Extension.ToLower().Equals(".pdf") 
                            || s.Extension.ToLower().Equals(".jfif")).OrderBy(f => f.Name.Trim()).ThenBy(f => f.LastWriteTime).ToArray();

                Barra.Maximum = arquivos.Length;
                Barra.Minimum = 0;
                Barra.Value = 0;

                foreach (var file in arquivos)
                {
                    Decimal id_lido = 0;

                    grupoBarra.Text = "Lendo arquivo: " + file.Name;
                    Barra.Value += 1;

                    // Repaints the label and progress bar between files while the loop holds the
                    // UI thread.
                    Refresh();

                    if (Configuracao_ControleDocto.OCR)
                        id_lido = ReadBarcode_OCR(file.FullName);
                    else
                        id_lido = verificaID(file.Name);
                    
					 // An ID that Catalogo_Existe rejects is dropped and the chain state is reset,
					 // so the following unlabelled files start a new chain instead of joining it.
					 if (!Control.Catalogo_Existe(Convert.ToDecimal(id_lido), 90))
                    {
                        id_lido = 0;
                        tem_filho = false;
                        paifilho = 0;
                        ultimo_id_lido = 0;
                    }

                    // id_parceiro is true only for an ID that exists in the catalogue and has no
                    // document attached yet; it is passed to the Documento constructor.
                    id_parceiro = false;

                    if (id_lido > 0)
                        id_parceiro = true;

                    if (id_parceiro)
                    {
                        if (Control.Catalogo_Tem_Documento(Convert.ToDecimal(id_lido)))
                        {
                            id_parceiro = false;
                        }
                    }

                    docto = new Documento(file.Name, id_lido > 0 ? id_lido.ToString() : "", file.LastWriteTime, id_parceiro);

                    if (Configuracao_ControleDocto.ExtracaoDados)
                    {
                        // Takes the first extraction entry whose name contains the file name,
                        // case-insensitive; for example a.pdf would also match an entry named
                        // xa.pdf.
                        Documento_XML[] busca1 = _XMLColecao.Colecao.Where(s => s._Nome.ToLower().Contains(file.Name.ToLower())).ToArray();

                        if (busca1.Length > 0)
                            docto.Cria_Documentos_Info_XML(busca1[0], 90);
                    }

                    // Payment barcodes whose _Tp_Pagto is "8" are attached before all others, so
                    // they come first in the document's information.
                    if (_codbarra != null && _codbarra.Count > 0)
                    {
                        foreach (CodigoBarras n in _codbarra)
                        {
                            if (n._Tp_Pagto == "8")
                                docto.Cria_Documentos_Info(n);
                        }

                        foreach (CodigoBarras n in _codbarra)
                        {
                            if (n._Tp_Pagto != "8")
                                docto.Cria_Documentos_Info(n);
                        }
                    }

                    // Example with OCR and chaining on, for files A (ID 100), B and C (no ID),
                    // then D (ID 200). A gets 0 and sets paifilho_anterior. B gets 2 and ID 100,
                    // and the block below changes A to 1. C gets 2 and ID 100. D gets 0 again and
                    // waits for a child.
                    if (tem_filho)
                        docto._PaiFilho = paifilho;
                    else
                    {
                        docto._PaiFilho = 0;
                        paifilho_anterior = true;
                    }

                    // The first child after a labelled file turns the Documento added just before
                    // it into the parent (1); clearing the flag keeps later children from doing it
                    // again.
                    if (paifilho_anterior && tem_filho && _docto_colecao.Colecao.Count > 0)
                    {
                        _docto_colecao.Colecao[_docto_colecao.Colecao.Count - 1]._PaiFilho = 1;
                        paifilho_anterior = false;
                    }

                    _docto_colecao.Adiciona(docto);
                }

                AtualizaGrid();
            }
            catch (Exception oE)
            {
                throw new Exception("[Pesquisar] " + oE.Message);
            }
        }

        private decimal ReadBarcode_OCR(String filename)
        {
            decimal readedID = 0;
            // Cleared first so a failed decode leaves no barcodes from the previous file attached
            // to this one.
            _codbarra = null;

            try
            {
                try
                {
                    // Decodes the file with the reader's default template (empty name) and goes
                    // straight to the evaluation of the results.
                    Dynamsoft.Barcode.TextResult[] results = reader.DecodeFile(filename, "");
                    return ApuraResultado(results);
                }
                catch (BarcodeReaderException)
                {
                    // When the reader throws its own exception for the file, the file is read
                    // again as a PDF, rasterised and decoded page by page.
                    readedID = ReadBarcode_OCR_Image(filename);
                }
            }
            catch (Exception oE)
            {
                throw new Exception("[ReadBarcode_OCR] " + oE.Message);
            }

            return readedID;
        }

        private decimal ReadBarcode_OCR_Image(string filename)
        {
            try
            {
                decimal readedID = 0;
                _codbarra = null;

                try
                {
                    byte[] pdfBytes;

                    // Reads the whole file into memory for the rasteriser.
                    using (Stream stream = new FileStream(filename, FileMode.Open))
                    {
                        pdfBytes = new Byte[stream.Length];
                        stream.Read(pdfBytes, 0, pdfBytes.Length);
                    }

                    // One JPEG image per element, at 300 dpi.
                    byte[][] imagens = ConverterPdfParaImagem(pdfBytes);

                    // The results of all pages are gathered and evaluated together, as for a
                    // single image.
                    List<TextResult> todos = new List<TextResult>();

                    for (int i = 0; i < imagens.Length; i++)
                    {
                        TextResult[] results = reader.DecodeFileInMemory(imagens[i], "");

                        if (results != null)
                            todos.AddRange(results);
                    }

                    // No result on any page is passed as null, which ApuraResultado turns into ID
                    // 0.
                    readedID = ApuraResultado(todos.Count > 0 ? todos.ToArray() : null);

                    return readedID;
                }
                catch (BarcodeReaderException oE)
                {
                    // A decode error on a page is shown to the user and the file gets ID 0 instead
                    // of stopping the reading.
                    MessageBox.Show("Error Code: " + oE.Code.ToString() + "\nError String: " + oE.Message);
                }

                return 0;
            }
            catch (Exception oE)
            {
                throw new Exception("[ReadBarcode_OCR] " + oE.Message);
            }
        }

        private decimal ApuraResultado(TextResult[] results)
        {
            decimal readedID = 0, lido_img_barra = 0;
            bool contem_barra = false;

            // A new list for every evaluation; entries from earlier files are never carried over.
            _codbarra = new List<CodigoBarras>();
            CodigoBarras cod = null;

            // Returning here skips the chain step at the end, so tem_filho and paifilho keep the
            // values from the previous file.
            if (results == null) return 0;

            // contem_barra is true when any result is a non-QR symbology, and it decides below
            // whether QR codes are kept.
            for (int i = 0; i < results.Length; i++)
            {
                if (results[i].BarcodeFormat != Dynamsoft.Barcode.BarcodeFormat.QR_CODE)
                    contem_barra = true;
            }

            for (int i = 0; i < results.Length; i++)
            {
                // Any symbology, QR included, can supply the ID; when several results give one,
                // the last one wins.
                lido_img_barra = VerificaBarra(results[i].BarcodeText);

                if (lido_img_barra == 0)
                {
                    // A non-ID linear barcode is kept only when Validacao_CodBarra accepts it.
                    if (results[i].BarcodeFormat != Dynamsoft.Barcode.BarcodeFormat.QR_CODE)
                    {
                        cod = new CodigoBarras(results[i].BarcodeText, true, false);

                        if (cod.Validacao_CodBarra())
                            _codbarra.Add(cod);
                    }

                    // QR codes are kept without validation, and only when the file has no linear
                    // barcode at all. For example, a QR code next to a 12-digit ID barcode in mode
                    // 0 is dropped.
                    if (!contem_barra)
                    {
                        if (results[i].BarcodeFormat == Dynamsoft.Barcode.BarcodeFormat.QR_CODE)
                        {
                            cod = new CodigoBarras(results[i].BarcodeText, false, true);
                            _codbarra.Add(cod);
                        }
                    }
                }
                else
                    readedID = lido_img_barra;

            }

            // Every decode, including a whole PDF, advances the parent/child chain once.
            readedID = VerificaBarra_PaiFilho(readedID);

            return readedID;
        }

        public static byte[][] ConverterPdfParaImagem(byte[] conteudoPdf)
        {
            // Both rasteriser objects are disposed when the method returns, after the page images
            // have been produced.
            using (Foxit.PDF.Rasterizer.InputPdf pdf = new Foxit.PDF.Rasterizer.InputPdf(conteudoPdf))
            {
                using (Foxit.PDF.Rasterizer.PdfRasterizer rasterizer = new Foxit.PDF.Rasterizer.PdfRasterizer(pdf))
                {
                    return rasterizer.Draw(Foxit.PDF.Rasterizer.ImageFormat.Jpeg, Foxit.PDF.Rasterizer.ImageSize.Dpi300);
                }
            }
        }

        /// <summary>
        /// Turns barcode or file-name text into a catalogue ID according to TipoVerificacao; any
        /// text that doesn't fit the rule gives 0. In mode 1, Convert.ToDecimal throws on
        /// non-numeric text that passes the length check, and that exception is rethrown with the
        /// method prefix.
        /// </summary>
        public decimal VerificaBarra(string arq)
        {
            try
            {
                // Null, empty or blank text gives 0 in every mode.
                if (arq == null || arq.Trim() == String.Empty) { return 0; }

                // Mode 0 accepts exactly 12 characters that parse as a decimal; for example,
                // 000000012345 gives 12345.
                if (Configuracao_ControleDocto.TipoVerificacao == 0)
                {
                    decimal valor;
                    if (arq.Trim() != String.Empty && arq.Length == 12 && decimal.TryParse(arq, out valor)) { return valor; }
                }
                else if (Configuracao_ControleDocto.TipoVerificacao == 1)
                {
                    // Mode 1 takes 14 characters starting with 65 and converts the remaining 12;
                    // for example, 65000000012345 gives 12345, while a 14-character text with
                    // another prefix gives 0.
                    if (arq.Trim() != String.Empty && arq.Length == 14)
                    {
                        if (arq.Substring(0, 2) == "65")
                            return Convert.ToDecimal(arq.Substring(2));
                    }
                }
                else if (Configuracao_ControleDocto.TipoVerificacao == 2)
                {
                    // Mode 2 accepts any text that parses as a decimal under the current culture,
                    // whatever its length; for example, 987 gives 987.
                    decimal valor;
                    if (decimal.TryParse(arq, out valor)) return valor;
                }

                return 0;
            }
            catch (Exception oE)
            {
                throw new Exception("[VerificaBarra] " + oE.Message);
            }
        }

        public decimal VerificaBarra_PaiFilho(decimal id)
        {
            // Reset on every call so a parent or child mark never leaks into the next file.
            paifilho = 0;

            // When every document carries its own label there is no chaining: the ID passes
            // through and tem_filho keeps its value, which Pesquisar set to false.
            if (Configuracao_ControleDocto.TodosDocumentosTemEtiqueta)
                return id;

            // A file without an ID joins the last read ID as a child (2) and reports that ID; with
            // no earlier ID it stays alone and reports 0.
            if (id == 0)
            {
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
            else
            {
                // A file with its own ID becomes a possible parent (1) and the new start of the
                // chain.
                tem_filho = false;
                paifilho = 1;
                ultimo_id_lido = id;
            }

            return ultimo_id_lido;
        }

        /// <summary>
        /// Used when OCR is off. It does not call VerificaBarra_PaiFilho, so files whose ID comes
        /// from the name never chain.
        /// </summary>
        protected decimal verificaID(string id_aux)
        {
            decimal id;

            try
            {
                // Cuts at the last dot while one exists beyond the first character, upper-casing
                // the rest. For example, 000000012345_2.pdf becomes 000000012345_2, and the loop
                // below makes it 000000012345.
                while (id_aux.ToLower().LastIndexOf(".") > 0)
                    id_aux = id_aux.Substring(0, id_aux.ToLower().LastIndexOf(".")).ToUpper();

                // Cuts at the last underscore the same way, so suffixes after the ID are dropped;
                // a name such as .pdf, with its only dot first, is left as it is and fails the
                // parse.
                while (id_aux.ToLower().LastIndexOf("_") > 0)
                    id_aux = id_aux.Substring(0, id_aux.ToLower().LastIndexOf("_")).ToUpper();


                // Only a fully numeric stem goes on to VerificaBarra, which applies the configured
                // length rules; anything else gives 0.
                if (decimal.TryParse(id_aux, out id))
                {
                    id = VerificaBarra(id_aux);
                    return id;
                }

                return 0;
            }
            catch (Exception oE)
            {
                throw new Exception("[verificaID] " + oE.Message);
            }
        }

        protected void Iniciar_Processo()
        {
            String
                tratextension = String.Empty;

            // The file type and default information are read once and used for every document in
            // the run.
            int
                _Tipo_Arquivo = Convert.ToInt32(cbTipoArquivo.SelectedValue);

            String
                _Informacao_Adicional = txtInfoAdicional.Text;

            try
            {
                path_efetuado = path + "\\\\processados\\\\";

                if (!Directory.Exists(path_efetuado))
                    Directory.CreateDirectory(path_efetuado);

                // Only documents that have an ID and are ticked are uploaded; the rest stay listed
                // for a later run.
                List<Documento> _docto_lista = _docto_colecao.Colecao.FindAll(x => !string.IsNullOrWhiteSpace(x._ID) && x._Confirmar);

                if (_docto_lista.Count > 0)
                {
                    grupoBarra.Location = new Point(6, 502);
                    grupoBarra.Visible = true;

                    Barra.Maximum = _docto_lista.Count;
                    Barra.Minimum = 0;
                    Barra.Value = 0;

                    foreach (Documento docto in _docto_lista)
                    {
                        grupoBarra.Text = "Catalogando arquivo: " + docto._Nome;
                        Barra.Value += 1;

                        Refresh();

                        // Upper-cased extension from the last dot, for example .PDF. The extension
                        // filter in Pesquisar means every name has a dot.
                        tratextension = docto._Nome.Substring(docto._Nome.LastIndexOf(".")).ToUpper();

                        // A null sequence turns into empty text and becomes 1.
                        int sequencia = !string.IsNullOrWhiteSpace(docto._Sequencia.ToString()) ? Convert.ToInt32(docto._Sequencia) : 1;

                        // Uploads the file's full content with its extension and the sequence
                        // worked out above.
                        oComplementos.Inserir_Documento_Catalogo(MDIPrincipal._Usuario
                                                                , 90
                                                                , Convert.ToDecimal(docto._ID)
                                                                , docto._Nome
                                                                , File.ReadAllBytes(path + @"\" + docto._Nome)
                                                                , tratextension
                                                                , sequencia
                                                                , null
                                                                , false
                                                                ,null
                                                                , Parametros.IdentifCliente);

                        // An empty per-document information falls back to the default typed on the
                        // form; a null title is sent as an empty string.
                        oComplementos.AlterarCatalogo_Documentos(MDIPrincipal._Usuario
                                                                , 90
                                                                , Convert.ToDecimal(docto._ID)
                                                                , _Tipo_Arquivo
                                                                , (docto._Titulo ?? "")
                                                                , string.Empty
                                                                , docto._Sequencia
                                                                , (string.IsNullOrWhiteSpace(docto._Info) ? _Informacao_Adicional : docto._Info)
                                                                , ckMultiplosVinculos.Checked
                                                                , Parametros.IdentifCliente);

                        // Saves the form's locador for the document through Control, which
                        // receives the document together with the raw field text.
                        Control.Catalogo_Informacoes_Inserir_Loc(docto, txtLocador.Text);
                        
                        // A name clash in the processed folder adds _1, _2 and so on before the
                        // extension. For example, when DOC.pdf exists, the upper-cased name
                        // DOC.PDF becomes DOC_1.PDF, or DOC_2.PDF when that is also taken.
                        if (File.Exists(path_efetuado + docto._Nome))
                        {
                            int x = 1;
                            string nome_aux;

                            while (true)
                            {
                                nome_aux = docto._Nome.ToUpper().Replace(tratextension.ToUpper(), "_" + x + tratextension.ToUpper());

                                if (!File.Exists(path_efetuado + nome_aux)) break;
                                x++;
                            }

                            File.Move(path + @"\" + docto._Nome, path_efetuado + nome_aux);
                        }
                        else
                            File.Move(path + @"\" + docto._Nome, path_efetuado + docto._Nome);
                    }

                    // Removes with the same condition used to pick the uploaded documents. If an
                    // exception stops the loop earlier, this is skipped and the files already
                    // moved stay listed.
                    _docto_colecao.Colecao.RemoveAll(x => !string.IsNullOrWhiteSpace(x._ID) && x._Confirmar);
                    AtualizaGrid();

                    AlteraImagens();

                    // The extraction data file is moved with a _ddMMyyyyHHmm suffix, so runs in
                    // different minutes do not collide in the processed folder.
                    if (Configuracao_ControleDocto.ExtracaoDados && File.Exists(path + "\\" + Configuracao_ControleDocto.ArqExtracaoDados))
                    {
                        File.Move(path + "\\" + Configuracao_ControleDocto.ArqExtracaoDados, path_efetuado
                                                                                            + "\\" + Configuracao_ControleDocto.ArqExtracaoDados
                                                                                            + DateTime.Now.ToString("_ddMMyyyyHHmm"));
                    }

                    MessageBox.Show("Processamento concluído.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    grupoBarra.Visible = false;
                }
                else
                {
                    MessageBox.Show("Nenhum documento foi mapeado para ser catalogado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception oE)
            {
                throw new Exception("[Iniciar_Processo] " + oE.Message);
            }
        }

        protected void PreencheCombo()
        {
            try
            {
                // The list comes from Control, so Montar must have created it; id is the value and
                // descricao is the text shown.
                cbTipoArquivo.DataSource = Control.Lista_Tipo_Arquivo(90);
                cbTipoArquivo.DisplayMember = "descricao";
                cbTipoArquivo.ValueMember = "id";

                // A configured type of 0 leaves the combo's default selection.
                if (Configuracao_ControleDocto.TipoArquivo != 0)
                {
                    cbTipoArquivo.SelectedValue = Configuracao_ControleDocto.TipoArquivo;
                }
            }
            catch (Exception oE)
            {
                throw new Exception("[PreencheCombo] " + oE.Message);

            }
        }

        protected void AlteraImagens()
        {
            try
            {
                // Fills the unbound image columns from the hidden state columns after each
                // binding, since AtualizaGrid leaves those columns empty.
                for (int i = 0; i < dgDocumentos.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(dgDocumentos.Rows[i].Cells["_InfoDocto"].Value))
                    {
                        dgDocumentos.Rows[i].Cells["_View"].Value = Utility.ResizeImage(Resources.visualizar, 15, 15);
                    }

                    if (dgDocumentos.Rows[i].Cells["_Nome"].Value.ToString().ToLower().Contains(".pdf"))
                    {
                        dgDocumentos.Rows[i].Cells["_PDF"].Value = Utility.ResizeImage(Resources.Download_Pdf, 15, 15);
                    }
                    else
                    {
                        dgDocumentos.Rows[i].Cells["_PDF"].Value = Utility.ResizeImage(Resources.imagem, 15, 15);
                    }

                    // _CatalogoInfo is compared as text: 1 gives green, 2 gives blue, and anything
                    // else, 0 included, gives red.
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

                    // _PaiFilho 1 gets the padlock (parent) and 2 gets the chain (child); 0 gets
                    // neither icon.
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
            catch (Exception oE)
            {
                throw new Exception("[AlteraImagens] " + oE.Message);
            }
        }

        private void Gerar_IDs(int tipo)
        {
            try
            {
                decimal id = 0;

                if (tipo == 1)
                {
                    // A new ID is requested only for a blank _ID cell, and the row changes only
                    // when the service returns a positive ID.
                    if (string.IsNullOrWhiteSpace(dgDocumentos.Rows[_Index].Cells[3].Value.ToString()))
                    {
                        int _Tipo_Arquivo = Convert.ToInt32(cbTipoArquivo.SelectedValue);
                        id = oComplementos.Inserir_DocumentoCatalogo(_Tipo_Arquivo, null, Parametros.Usuario, 90, Parametros.IdentifCliente);
                    }

                    if (id > 0)
                    {
                        dgDocumentos.Rows[_Index].Cells[3].Value = id.ToString();
                        dgDocumentos.Rows[_Index].Cells["_Leg"].Value = Utility.ResizeImage(Resources.green, 11, 11);
                        dgDocumentos.Rows[_Index].Cells["_Confirmar"].Value = true;
                        dgDocumentos.Rows[_Index].Cells["_CatalogoInfo"].Value = "1";

                        // Grid row and Colecao entry are treated as the same document by index,
                        // which holds while the grid shows rows in the order AtualizaGrid added
                        // them.
                        _docto_colecao.Colecao[_Index]._ID = id.ToString();
                        _docto_colecao.Colecao[_Index]._Confirmar = true;
                        _docto_colecao.Colecao[_Index]._CatalogoInfo = 1;
                    }
                }
                else if (tipo == 2)
                {
                    // One service call for each row without an ID; rows that already have one keep
                    // it.
                    for (int i = 0; i < dgDocumentos.Rows.Count; i++)
                    {
                        id = 0;

                        if (string.IsNullOrWhiteSpace(dgDocumentos.Rows[i].Cells[3].Value.ToString()))
                        {
                            int _Tipo_Arquivo = Convert.ToInt32(cbTipoArquivo.SelectedValue);
                            id = oComplementos.Inserir_DocumentoCatalogo(_Tipo_Arquivo, null, Parametros.Usuario, 90, Parametros.IdentifCliente);
                        }

                        if (id > 0)
                        {
                            dgDocumentos.Rows[i].Cells[3].Value = id.ToString();
                            dgDocumentos.Rows[i].Cells["_Leg"].Value = Utility.ResizeImage(Resources.green, 11, 11);
                            dgDocumentos.Rows[i].Cells["_Confirmar"].Value = true;
                            dgDocumentos.Rows[i].Cells["_CatalogoInfo"].Value = "1";

                            _docto_colecao.Colecao[i]._ID = id.ToString();
                            _docto_colecao.Colecao[i]._Confirmar = true;
                            _docto_colecao.Colecao[i]._CatalogoInfo = 1;
                        }
                    }
                }
            }
            catch (Exception oE)
            {
                throw new Exception(Utility.Erro(oE.Message));
            }
        }

        private void btnParam_Click(object sender, EventArgs e)
        {
            try
            {
                frmConfiguracaocd fptr = new frmConfiguracaocd();
                fptr.ShowDialog();

                // Reloads the configuration and the dependent setup, because the dialog may have
                // changed folder, OCR or chaining options.
                Montar();
            }
            catch (Exception oE)
            {
                MessageBox.Show(oE.Message,"Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void frmCatalogar_Activated(object sender, EventArgs e)
        {
            // Unsubscribes first so Montar runs only on the first activation, not each time the
            // form regains focus.
            Activated -= frmCatalogar_Activated;
            Montar();
        }

        /// <summary>
        /// Runs on the first Activated event and after the parameters dialog closes. Each time
        /// it reloads the configuration, creates a new Control, rebinds the file-type list and
        /// disables btnProcessar.
        /// </summary>
        private void Montar()
        {
            // The constructed object is discarded; the static Configuracao_ControleDocto values
            // read below are the ones used after it runs.
            new Configuracao_ControleDocto_Inical(90, false);

            path = Configuracao_ControleDocto.Path_Documentos;

            Control = new TalsaRia.App_Code.ControleDocumentos();

            PreencheCombo();
            btnProcessar.Enabled = false;
            grupoBarra.Visible = false;

            // The reader is created once. Turning OCR on later still creates it here, while
            // turning it off leaves it unused.
            if (reader == null)
            {
                if (Configuracao_ControleDocto.OCR)
                {
                    reader = new Dynamsoft.Barcode.BarcodeReader();
                    reader.LicenseKeys = "DYNAMSOFT_LICENSE_KEY_PLACEHOLDER";
                }
            }

            // The padlock and chain legend and columns are shown only when chaining can happen,
            // that is, with OCR on and not every document labelled; the name column narrows to
            // make room for them.
            if (Configuracao_ControleDocto.OCR && !Configuracao_ControleDocto.TodosDocumentosTemEtiqueta)
            {
                lblConjunto.Visible = true;
                pcCadeado.Visible = true;
                pcCorrente.Visible = true;
                lblCadeado.Visible = true;
                lblCorrente.Visible = true;
                dgDocumentos.Columns["_Pai"].IsVisible = true;
                dgDocumentos.Columns["_Filho"].IsVisible = true;

                dgDocumentos.Columns["_Nome"].Width = 250;
                dgDocumentos.Columns["_Nome"].MinWidth = 250;
                dgDocumentos.Columns["_Nome"].MaxWidth = 250;
            }
            else
            {
                lblConjunto.Visible = false;
                pcCadeado.Visible = false;
                pcCorrente.Visible = false;
                lblCadeado.Visible = false;
                lblCorrente.Visible = false;
                dgDocumentos.Columns["_Pai"].IsVisible = false;
                dgDocumentos.Columns["_Filho"].IsVisible = false;

                dgDocumentos.Columns["_Nome"].Width = 280;
                dgDocumentos.Columns["_Nome"].MinWidth = 280;
                dgDocumentos.Columns["_Nome"].MaxWidth = 280;
            }
        }

        protected virtual Boolean Checks_FileOpen()
        {
            try
            {
                // Exclusive open (FileShare.None) of each file to be uploaded. An IOException,
                // such as a sharing violation or a missing file, returns true; an empty GetFiles
                // result throws an index exception instead, which reaches the caller.
                List<Documento> _docto_lista = _docto_colecao.Colecao.FindAll(x => !string.IsNullOrWhiteSpace(x._ID) && x._Confirmar);

                if (_docto_lista.Count > 0)
                {
                    foreach (Documento oDocto in _docto_lista)
                    {
                        var arquivos = new DirectoryInfo(path).GetFiles(oDocto._Nome).ToArray();

                        using (FileStream stream = arquivos[0].Open(FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            stream.Close();
                        }
                    }
                }
            }
            catch (IOException)
            {
                return true;
            }

            return false;
        }

        private string ValidaFiltro()
        {
            string validar = string.Empty;

            // Checked in order, and only the first failure is reported. The locador check needs
            // the Control set by Montar.
            if (cbTipoArquivo.SelectedValue == null)
            {
                validar = "Informe o tipo de arquivo.";
            }
            else if (!string.IsNullOrWhiteSpace(txtLocador.Text) && !(Control.Verifica_Locador(Convert.ToInt32(txtLocador.Text))))
            {
                validar = "Locador informado não existe ou usuário não tem acesso.";
            }
            else if (string.IsNullOrWhiteSpace(path))
            {
                validar = "Nenhum arquivo encontrado.";
            }

            return validar;
        }

        private void CriaHeaderTodos()
        {
            // ShouldCheckDataRows is off so the header does not tick rows by itself; the toggle
            // handler below does it and also updates each Documento.
            GridViewCheckBoxColumn gridColumn = dgDocumentos.Columns["_Confirmar"] as GridViewCheckBoxColumn;
            gridColumn.EnableHeaderCheckBox = true;
            gridColumn.ShouldCheckDataRows = false;
            gridColumn.ReadOnly = false;
            gridColumn.HeaderText = "Conf.";
        }

        /// <summary>
        /// Sets the cell value of every row in the header's column and the matching document's
        /// _Confirmar flag.
        /// </summary>
        private void dgDocumentos_HeaderCellToggleStateChanged(object sender, Telerik.WinControls.UI.GridViewHeaderCellEventArgs e)
        {
            // Runs only when the last cell event was a header click, which keeps row edits from
            // setting every row.
            if (_PodeMarcar)
            {
                Boolean isChecked = ((GridCheckBoxHeaderCellElement)sender).CheckBox.Checked;

                foreach (GridViewRowInfo item in dgDocumentos.Rows)
                {
                    ((GridViewDataRowInfo)item).Cells[((GridCellElement)sender).ColumnIndex].Value = isChecked;
                    // The Documento with the row's file name gets the same _Confirmar value, with
                    // no ID check, unlike ticking a single cell.
                    _docto_colecao.Colecao.Find(x => x._Nome == item.Cells["_Nome"].Value.ToString())._Confirmar = isChecked;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. _Sequencia accepts 1 to 99999 and _Loc 1 to 9999. The hidden columns
        /// _PaiFilho, _InfoDocto and _CatalogoInfo hold the state AlteraImagens reads. The form's
        /// size is fixed at 938 by 592.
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
            this.lkLocador = new Telerik.WinControls.UI.RadButton();
            this.txtLocador = new Telerik.WinControls.UI.RadMaskedEditBox();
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
            ((System.ComponentModel.ISupportInitialize)(this.lkLocador)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocador)).BeginInit();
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
            gridViewDecimalColumn3.FieldName = "_Loc";
            gridViewDecimalColumn3.HeaderText = "Loc.";
            gridViewDecimalColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewDecimalColumn3.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            gridViewDecimalColumn3.MaxWidth = 50;
            gridViewDecimalColumn3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            gridViewDecimalColumn3.MinWidth = 50;
            gridViewDecimalColumn3.Name = "_Loc";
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
            gridViewCheckBoxColumn1.MaxWidth = 60;
            gridViewCheckBoxColumn1.MinWidth = 60;
            gridViewCheckBoxColumn1.Name = "_Confirmar";
            gridViewCheckBoxColumn1.Width = 60;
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
            this.groupBox2.Controls.Add(this.lkLocador);
            this.groupBox2.Controls.Add(this.txtLocador);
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
            // lkLocador
            // 
            this.lkLocador.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkLocador.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkLocador.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkLocador.Location = new System.Drawing.Point(814, 42);
            this.lkLocador.Name = "lkLocador";
            this.lkLocador.Size = new System.Drawing.Size(24, 22);
            this.lkLocador.TabIndex = 4;
            this.lkLocador.TabStop = false;
            this.lkLocador.Text = "...";
            this.lkLocador.Click += new System.EventHandler(this.lkLocador_Click);
            // 
            // txtLocador
            // 
            this.txtLocador.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocador.Location = new System.Drawing.Point(762, 44);
            this.txtLocador.Mask = "000000";
            this.txtLocador.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtLocador.Name = "txtLocador";
            this.txtLocador.PromptChar = ' ';
            this.txtLocador.Size = new System.Drawing.Size(48, 18);
            this.txtLocador.TabIndex = 3;
            this.txtLocador.TabStop = false;
            this.txtLocador.Text = "      ";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(688, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 18);
            this.label8.TabIndex = 912;
            this.label8.Text = "Locador:";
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
            ((System.ComponentModel.ISupportInitialize)(this.lkLocador)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocador)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            this.grupoBarra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

/*
 * Lists the scanned image and PDF files in a configured folder, checks each against the launch it
 * names, and catalogs the chosen ones through the web service. The Activated handler calls Montar
 * once, which loads the folder path and fills the file-type combo. "Iniciar Leitura" runs
 * Pesquisar, which fills the oDt_Dados table; AtualizaGrid binds it to the grid and sets legends
 * and which check boxes can be edited. "Vincular" first makes sure no checked file is held open,
 * then Iniciar_Processo uploads each checked file, moves it into a "processados" subfolder and
 * drops those rows from the table.
 */
using AppUtility = TalsaRia;
#region "NameSpaces"

using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SyraNor.wsTalsaRia;
using SyraNor;
using System.Drawing.Imaging;
using Telerik.WinControls.UI;
using Configuracao_ControleDocto = SyraNor.Configuracao_ControleDocto;

#endregion

namespace TalsaRia.Condominio.ControleDocumentos
{
    public partial class frmCatalogarDocto : Telerik.WinControls.UI.RadForm
    {    
        /// <summary>
        /// Table behind the grid, rebuilt on each search; its column names must match the FieldName
        /// of the designer columns, or the cells stay empty.
        /// </summary>
        private DataTable oDt_Dados;
        /// <summary>
        /// Folder that is scanned and that files are moved out of. It is empty until Montar runs,
        /// and ValidaFiltro refuses to search while it is empty.
        /// </summary>
        private string path = string.Empty;
        /// <summary>
        /// Row index of the last grid click; header clicks give a negative index.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Lets the header check box mark rows only when the last click was on a header, so a row
        /// click does not trigger a bulk toggle.
        /// </summary>
        private bool _PodeMarcar = true;

        /// <summary>
        /// Also marks the form as built: the Activated handler calls Montar only while this is
        /// null.
        /// </summary>
        private TalsaRia.App_Code.ControleDocumentos Control;
        private TalsaRia.App_Code.DocumentoColecao _docto_colecao;

        #region "--[ frm CATALOGAR DOCUMENTOS ]--"
        /// <summary>
        /// Web service client shared by every catalog call; the constructor sets it up with its URL
        /// and credentials.
        /// </summary>
        private wsTalsaRia oComplementos;

        /// <summary>
        /// Builds the service's authentication header from the current user, the encrypted password
        /// and control value, and the application name. It then points the client at the
        /// administration site's wsTalsaRia.asmx.
        /// </summary>
        public frmCatalogarDocto()
        {
            InitializeComponent();

            AutenticaWs autentica;

            autentica = new AutenticaWs();
            autentica.Usuario = SyraNor.Parametros.Usuario;
            autentica.Senha = new AppUtility.CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            autentica.Controle = new AppUtility.CryptorEngine().Encrypt("CONTROLE_PLACEHOLDER", true);
            autentica.ApplicationName = SyraNor.Parametros.ApplicationName;

            oComplementos = new wsTalsaRia();
            oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            oComplementos.AutenticaWsValue = autentica;
        }

        #endregion

        #region "--[ Eventos ]--"
        /// <summary>
        /// Refuses to start while any checked file is held open elsewhere. Processar is disabled
        /// during the run so it cannot be started twice.
        /// </summary>
        private void btnProcessar_Click(object sender, System.EventArgs e)
        {            
            try
            {
                if (Checks_FileOpen())
                {
                    MessageBox.Show("Para iniciar o processo, feche os aquivos que serão catalogados.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                btnProcessar.Enabled = false;

                Iniciar_Processo();

                // Skipped when Iniciar_Processo throws, so after an error the button stays
                // disabled until the next successful search.
                btnProcessar.Enabled = true;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSair_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validates the choices first; on failure it disables Processar so an older list cannot be
        /// processed.
        /// </summary>
        private void btnFiltrar_Click(object sender, System.EventArgs e)
        {

            try
            {
                string mensagem = ValidaFiltro();

                if (string.IsNullOrWhiteSpace(mensagem) == false)
                {
                    btnProcessar.Enabled = false;
                    MessageBox.Show(mensagem, "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The designer parks the progress group at y 1000, off the visible form, so it is
                // brought onto the form here; the finally block hides it again.
                grupoBarra.Location = new Point(6, 502);
                grupoBarra.Visible = true;

                Pesquisar();

                if (dgDocumentos.Rows.Count > 0)
                {
                    btnProcessar.Enabled = true;
                }
                else
                {
                    btnProcessar.Enabled = false;
                    MessageBox.Show("Nenhum arquivo encontrado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Runs after every search because rebinding the data source resets the check-box
                // column settings.
                CriaHeaderTodos();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro");
            }
            finally
            {
                grupoBarra.Visible = false;
            }
        }

        /// <summary>
        /// After the settings dialog closes, Montar reloads the path and combo. It also disables
        /// Processar, so a new search is needed.
        /// </summary>
        private void btnParam_Click(object sender, System.EventArgs e)
        {
            try
            {
                frmConfigCatalogoDocto oForm = new frmConfigCatalogoDocto();
                oForm.ShowDialog();
                this.Montar();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region "--[ procedures ]--"

        /// <summary>
        /// Rebinds the grid to oDt_Dados; setting DataSource to null first forces a rebind even
        /// when the same table is passed again.
        /// </summary>
        public void AtualizaGrid()
        {
            try
            {
                this.dgDocumentos.AutoGenerateColumns = false;
                this.dgDocumentos.DataSource = null;
                this.dgDocumentos.DataSource = this.oDt_Dados;

                foreach (GridViewRowInfo row in this.dgDocumentos.Rows)
                {
                    // A row that came in unchecked (an error row) becomes read-only, so only rows
                    // that passed validation can be selected.
                    row.Cells["_Config"].ReadOnly = System.Convert.ToBoolean(row.Cells["_Config"].Value) == false;

                    // _Vinculo "0" (no link yet) gets the green "found" legend. A positive count
                    // gets the blue "has documents" legend and starts unchecked. An empty value,
                    // as on error rows, leaves the legend blank.
                    if (row.Cells["_Vinculo"].Value.ToString() == "0")
                    {
                        row.Cells["_Leg"].Value = Utility.ResizeImage(TalsaRia.Properties.Resources.green, 11, 11);
                    }
                    else if (row.Cells["_Vinculo"].Value.ToString() != "" && Convert.ToInt32(row.Cells["_Vinculo"].Value.ToString()) > 0)
                    {
                        row.Cells["_Leg"].Value = Utility.ResizeImage(TalsaRia.Properties.Resources.blue, 11, 11);
                        // The cell stays editable because ReadOnly was computed from the earlier
                        // true value, so the user can still check an already linked row.
                        row.Cells["_Config"].Value = false;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("[AtualizaGrid] " + e.Message);
            }
        }

        /// <summary>
        /// Rebuilds oDt_Dados from the folder. Each file is looked up by the launch number in its
        /// name and either becomes one error row or one row per lookup result.
        /// </summary>
        protected void Pesquisar()
        {
            Condominios oCondominio = null;
            DataTable oDt_Busca = null;

            try
            {
                oCondominio = new Condominios(MDIPrincipal._Usuario, MDIPrincipal._Application, MDIPrincipal._WebService);

                oDt_Dados = new DataTable();
                oDt_Dados.Columns.Add("_Arquivo", typeof(string));
                oDt_Dados.Columns.Add("_Destino", typeof(string));
                oDt_Dados.Columns.Add("_Condo", typeof(string));
                oDt_Dados.Columns.Add("_NomeCondo", typeof(string));
                oDt_Dados.Columns.Add("_NrLancto", typeof(decimal));
                oDt_Dados.Columns.Add("_Ocorrencia", typeof(string));
                oDt_Dados.Columns.Add("_Config", typeof(bool));
                oDt_Dados.Columns.Add("_Extencao", typeof(string));
                oDt_Dados.Columns.Add("_Vinculo", typeof(int));

                // Only the listed image and PDF extensions are read, compared in lower case. Files
                // are ordered by trimmed name, then by last write time.
                FileInfo[] files = new DirectoryInfo(path).GetFiles("*")
                    .Where(s => s.Extension.ToLower().Equals(".jpg")
                    || s.Extension.ToLower().Equals(".jpeg")
                    || s.Extension.ToLower().Equals(".png")
                    || s.Extension.ToLower().Equals(".tiff")
                    || s.Extension.ToLower().Equals(".tif")
                    || s.Extension.ToLower().Equals(".gif")
                    || s.Extension.ToLower().Equals(".pdf")
                    || s.Extension.ToLower().Equals(".jfif"))
                    .OrderBy(f => f.Name.Trim())
                    .ThenBy(f => f.LastWriteTime)
                    .ToArray();

                // One progress step per file read.
                Barra.Maximum = files.Length;
                Barra.Minimum = 0;
                Barra.Value = 0;
                
                string nIdAux, nCondo, nNomeCondo, id_tipo_doc;
                string sMsg = string.Empty;

                foreach (FileInfo fi in files)
                {
                    oDt_Busca = new DataTable();
                    grupoBarra.Text = "Lendo arquivo: " + fi.Name;
                    Barra.Value += 1;
                    // Refreshes the form so the label and bar repaint inside this synchronous
                    // loop.
                    this.Refresh();

                    // The first letter picks the destination: "P" for payables launches, otherwise
                    // accounting launches.
                    id_tipo_doc = fi.Name.ToUpper().Substring(0, 1);
                    
                    // Returns the numeric part of the name, or empty if the prefix is not P/C or
                    // the rest is not a number.
                    nIdAux = verificaID(fi.Name.ToString());

                    if (string.IsNullOrWhiteSpace(nIdAux) == false)
                    {
                        // Only queried for a valid number; otherwise oDt_Busca stays an empty
                        // table, so the Rows.Count checks below still work.
                        oDt_Busca = oCondominio.VerificaNrContasPagar(System.Convert.ToDecimal(nIdAux), fi.Name.ToUpper().Substring(0, 1));
                    }

                    // Checks in this order and keeps only the first failure: bad prefix or number,
                    // launch not found, closing already processed, due date past the end of
                    // administration, then no user access to the condominium.
                    if (!("'P','C'").Contains("'" + fi.Name.ToUpper().Substring(0, 1) + "'") || string.IsNullOrWhiteSpace(nIdAux))
                        sMsg = "Arquivo inválido.";
                    else if (oDt_Busca.Rows.Count == 0)
                        sMsg = "Número do lançamento não encontrado.";
                    else if (oDt_Busca.Rows[0]["fechado"].ToString() != "0")
                        sMsg = "Controle de fechamento do condomínio " + oDt_Busca.Rows[0]["condominio"].ToString() + " está processado.";
                    else if (oDt_Busca.Rows[0]["termino_adm"].ToString() == "1")
                        sMsg = "Data de vencimento não pode ser maior que a data final de administração do condomínio";
                    else if (Convert.ToBoolean(oDt_Busca.Rows[0]["acesso_condo"].ToString()) == false)
                        sMsg = "Usuário não tem acesso ao condomínio informado.";
                    else
                        sMsg = string.Empty;

                    // The condominium code is left-padded to four digits, e.g. 12 becomes "0012".
                    // It is null when nothing was found.
                    nCondo = oDt_Busca.Rows.Count > 0 ? oDt_Busca.Rows[0]["condominio"].ToString().PadLeft(4, '0') : null;
                    nNomeCondo = oDt_Busca.Rows.Count > 0 ? oDt_Busca.Rows[0]["nome_condo"].ToString() : null;

                    if (!string.IsNullOrWhiteSpace(sMsg))
                    {
                        // Failed file: one unchecked row with no destination and no link count,
                        // plus the reason in _Ocorrencia.
                        oDt_Dados.Rows.Add(new object[]
                        {
                            fi.Name,
                            string.Empty,
                            nCondo,
                            nNomeCondo,
                            string.IsNullOrWhiteSpace(nIdAux) ? null : nIdAux,
                            sMsg,
                            false,
                            fi.Extension,
                            null
                        });
                    }
                    else
                    {
                        // Valid file: one checked row per returned record, each carrying that
                        // record's link count in _Vinculo.
                        foreach (DataRow oRow in oDt_Busca.Rows)
                        {
                            oDt_Dados.Rows.Add(new object[]
                            {
                                fi.Name,
                                id_tipo_doc == "P" ? "Lançamentos - Contas a Pagar" : "Lançamentos Contábeis",
                                nCondo,
                                nNomeCondo,
                                nIdAux,
                                sMsg,
                                true,
                                fi.Extension,
                                oRow["qtde_vinculo"].ToString()
                            });
                        }
                    }
                }

                AtualizaGrid();
            }
            catch (Exception ex)
            {
                throw new Exception("[Pesquisar] " + ex.Message);
            }
            finally
            {
                if (oDt_Busca != null)
                    oDt_Busca.Dispose();
            }
        }

        /// <summary>
        /// Extracts the launch number from a file name. For example, "P1234_2.pdf" drops the prefix
        /// to "1234_2.pdf", drops extensions to "1234_2", drops page suffixes to "1234", and
        /// returns "1234".
        /// </summary>
        protected string verificaID(string id_aux)
        {
            try
            {
                //Evitar erro na máscara desse tipo de arquivo
                if (!("'P','C'").Contains("'" + id_aux.ToUpper().Substring(0, 1) + "'"))
                    return string.Empty;

                // Drops the one-letter type prefix.
                id_aux = id_aux.Substring(1);
    
                //Remover última extensão, "." equivale a tipos de imagem. ".pdf.jpg.png.tiff.tif.gif"
                for (; id_aux.ToLower().LastIndexOf(".") > 0; id_aux = id_aux.Substring(0, id_aux.ToLower().LastIndexOf(".")).ToUpper()){}
                //Remove número de paginação, "_" equivale a adição de número de paginação. "_1.PDF"
                for (; id_aux.ToLower().LastIndexOf("_") > 0; id_aux = id_aux.Substring(0, id_aux.ToLower().LastIndexOf("_")).ToUpper()) { }
    
                decimal retorno;
    
                // A name with anything left besides the number, such as "P12A.pdf", fails to parse
                // and returns empty.
                return decimal.TryParse(id_aux, out retorno) ? retorno.ToString() : string.Empty;
            }
            catch (Exception e)
            {
                throw new Exception("[verificaID] " + e.Message);
            }
        }

        /// <summary>
        /// True only if every character is a digit 0 to 9; an empty string returns true.
        /// </summary>
        private bool SoNumeros(string numero)
        {
            for (int lAux = 0; lAux < numero.Length; lAux++)
            {
                if (!("0123456789").Contains(numero.Substring(lAux, 1)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Catalogs every checked row. The first file of a launch creates a catalog and links it to
        /// that launch. Every file is then added to that catalog, the catalog's type, extra info
        /// and multiple-link flag are updated, and the file is moved into "processados".
        /// </summary>
        protected void Iniciar_Processo()
        {
            int nTipo_Arquivo = Convert.ToInt32(cbTipoArquivo.SelectedValue);
            string sInfoAdicional = txtInfoAdicional.Text;
            // Destination folder for processed files, created below if missing.
            string sNomeArquivo = this.path + "\\\\" + "processados" + "\\\\";
            decimal nId_Catalogo = 0, nNrLancto = 0;
            string nNomeArq = string.Empty, nExtension = string.Empty;
            int nQtdeDoctoCatalogado = 0;
            byte[] arrBytes = null;

            // Junta vários [nNrLancto] em 1 [nId_Catalogo]
            Dictionary<decimal, decimal> oDict_Join = new Dictionary<decimal, decimal>();

            try
            {
                if (!Directory.Exists(sNomeArquivo))
                    Directory.CreateDirectory(sNomeArquivo);

                if (dgDocumentos.Rows.Count > 0)
                {
                    grupoBarra.Location = new Point(6, 502);
                    grupoBarra.Visible = true;

                    Barra.Maximum = dgDocumentos.Rows.Count;
                    Barra.Minimum = 0;
                    Barra.Value = 0;

                    foreach (GridViewRowInfo grdRow in dgDocumentos.Rows)
                    {
                        // Unchecked rows, including error rows and linked rows left unchecked, are
                        // skipped and stay in the list.
                        if (System.Convert.ToBoolean(grdRow.Cells["_Config"].Value) == true)
                        {
                            nNomeArq = grdRow.Cells["_Arquivo"].Value.ToString();
                            nNrLancto = System.Convert.ToDecimal(grdRow.Cells["_NrLancto"].Value);

                            grupoBarra.Text = "Catalogando arquivo: " + nNomeArq;
                            Barra.Value += 1;
                            this.Refresh();

                            // The file's full content is read into memory to be sent to the
                            // service.
                            if (File.Exists(this.path + "\\" + nNomeArq))
                                arrBytes = System.IO.File.ReadAllBytes(this.path + "\\" + nNomeArq);

                            nExtension = grdRow.Cells["_Extencao"].Value.ToString();

                            // Rows with the same launch number share one catalog: "P1234.pdf" and
                            // "P1234_2.pdf" both map to 1234, so the second reuses the first's id.
                            if (oDict_Join.ContainsKey(nNrLancto))
                                nId_Catalogo = oDict_Join[nNrLancto];
                            else
                                nId_Catalogo = 0;

                            if (nId_Catalogo == 0)
                            {
                                nId_Catalogo = oComplementos.Inserir_DocumentoCatalogo(
                                    nTipo_Arquivo, null, SyraNor.Parametros.Usuario, 85, SyraNor.Parametros.IdentifCliente
                                );

                                // The link type is "P" when the destination text mentions
                                // payables, otherwise "L"; the destination text itself is also
                                // sent.
                                oComplementos.Vincular_Documentos_Lancamento(
                                    MDIPrincipal._Usuario,
                                    85,
                                    nNrLancto,
                                    nId_Catalogo,
                                    grdRow.Cells["_Destino"].Value.ToString().Contains("Contas a Pagar") ? "P" : "L",
                                    grdRow.Cells["_Destino"].Value.ToString(),
                                    SyraNor.Parametros.IdentifCliente
                                );

                                // Recorded only after both calls succeed; if either throws, the
                                // whole run stops through the catch below.
                                oDict_Join.Add(nNrLancto, nId_Catalogo);
                            }


                            oComplementos.Inserir_Documento_Catalogo(
                                MDIPrincipal._Usuario,
                                85,
                                nId_Catalogo,
                                nNomeArq,
                                arrBytes,
                                nExtension,
                                0,
                                null,
                                false,                                
                                null,
                                SyraNor.Parametros.IdentifCliente
                            );

                            // Sent after every file, so the catalog always ends with the type,
                            // extra info and multiple-link choice shown on the form.
                            oComplementos.AlterarCatalogo_Documentos(
                                MDIPrincipal._Usuario,
                                85,
                                nId_Catalogo,
                                nTipo_Arquivo,
                                string.Empty,
                                string.Empty,
                                0,
                                sInfoAdicional,
                                ckMultiplosVinculos.Checked,
                                SyraNor.Parametros.IdentifCliente
                            );

                            nQtdeDoctoCatalogado += 1;

                            // When a file of that name already exists in "processados", a numbered
                            // name is looked for. For example, "P1234.pdf" becomes "P1234_1.PDF",
                            // then "P1234_2.PDF", until one is free.
                            if (File.Exists(sNomeArquivo + nNomeArq))
                            {
                                int f = 1;
                                string newNomeArq = "";

                                while (true)
                                {
                                    // The name is upper-cased and the extension replaced with the
                                    // counter plus the extension.
                                    newNomeArq = nNomeArq.ToUpper().Replace(nExtension.ToUpper(), "_" + f.ToString() + nExtension.ToUpper());
                                    
                                    if (!File.Exists(sNomeArquivo + newNomeArq))
                                        break;

                                    f += 1;
                                }
                                
                                if (File.Exists(this.path + "\\" + nNomeArq))
                                    System.IO.File.Move(this.path + "\\" + nNomeArq, sNomeArquivo + newNomeArq);
                            }
                            else
                            {
                                System.IO.File.Move(this.path + "\\" + nNomeArq, sNomeArquivo + nNomeArq);
                            }
                        }
                    }

                    // Processed rows are removed and AcceptChanges commits the deletions, so only
                    // unchecked rows remain after the rebind.
                    foreach (DataRow row in oDt_Dados.Select("_Config=true"))
                    {
                        row.Delete();
                    }

                    oDt_Dados.AcceptChanges();

                    grupoBarra.Visible = false;
                    this.Refresh();

                    this.AtualizaGrid();

                    // The counter tells a real run apart from one where nothing was checked.
                    if(nQtdeDoctoCatalogado > 0)
                        MessageBox.Show("Processamento concluído.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show("Nenhum documento foi selecionado para ser catalogado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Nenhum documento foi mapeado para ser catalogado.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("[Iniciar_Processo] " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the file-type combo from the list returned for code 85. "descricao" is shown and
        /// "id" is the value, which Iniciar_Processo reads through SelectedValue.
        /// </summary>
        protected void PreencheCombo()
        {
            try
            {
                this.cbTipoArquivo.DataSource = Control.Lista_Tipo_Arquivo(85);
                this.cbTipoArquivo.DisplayMember = "descricao";
                this.cbTipoArquivo.ValueMember = "id";

                // A configured type of 0 means none, so the combo keeps its default selection.
                if (Configuracao_ControleDocto.TipoArquivo != 0)
                    this.cbTipoArquivo.SelectedValue = Configuracao_ControleDocto.TipoArquivo;
            }
            catch (Exception ex)
            {
                throw new Exception("[PreencheCombo] " + ex.Message);
            }
        }
        #endregion

        #region "--[ métodos ]--"
        /// <summary>
        /// Loads settings for code 85 and reads the documents folder from
        /// Configuracao_ControleDocto. It then creates Control, which PreencheCombo needs before it
        /// runs, and resets the buttons and progress group.
        /// </summary>
        private void Montar()
        {
            Configuracao_ControleDocto_Inical oConfig = new Configuracao_ControleDocto_Inical(85, true);
            path = Configuracao_ControleDocto.Path_Documentos;

            this.Control = new TalsaRia.App_Code.ControleDocumentos();

            this.PreencheCombo();

            this.btnProcessar.Enabled = false;
            this.grupoBarra.Visible = false;
        }

        /// <summary>
        /// Opens each checked file with FileShare.None. If another process holds the file, the open
        /// raises an IOException, which is reported as true; after a successful open the handle is
        /// closed at once.
        /// </summary>
        protected virtual bool Checks_FileOpen()
        {
            try
            {             
                foreach (GridViewRowInfo grdRow in dgDocumentos.Rows)
                { 
                    if (Convert.ToBoolean(grdRow.Cells["_Config"].Value) == true)
                    {
                        // The file name is used as the GetFiles search pattern, and the first
                        // match is opened.
                        using (FileStream fs = new DirectoryInfo(this.path).GetFiles(grdRow.Cells["_Arquivo"].Value.ToString()).ToArray()[0].Open(FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            fs.Close();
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

        /// <summary>
        /// Returns the first problem found, or empty when the search may start.
        /// </summary>
        private string ValidaFiltro()
        {
            string msg = string.Empty;

            if (cbTipoArquivo.SelectedValue == null)
            {
                msg = "Informe o tipo de arquivo.";
            }
            else if (string.IsNullOrWhiteSpace(this.path))
            {
                msg = "Nenhum arquivo encontrado.";
            }

            return msg;
        }

        /// <summary>
        /// Data cells only: the condominium cell shows the full condominium name as a tooltip, and
        /// the occurrence cell its own text, which can be wider than its fixed 333-pixel column.
        /// </summary>
        private void DgDocumentos_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            if (e.Row is Telerik.WinControls.UI.GridViewDataRowInfo)
            {
                if (e.Column.FieldName == "_Condo" && e.Row.Cells["_NomeCondo"].Value != null)
                {
                    e.CellElement.ToolTipText = e.Row.Cells["_NomeCondo"].Value.ToString();
                }
                else if (e.Column.FieldName == "_Ocorrencia" && e.Row.Cells["_Ocorrencia"].Value != null)
                {
                    e.CellElement.ToolTipText = e.Row.Cells["_Ocorrencia"].Value.ToString();
                }
            }
        }

        private void frmCatalogar_Activated(object sender, EventArgs e)
        {
            // Only the first activation builds the form, so returning from a dialog or message
            // keeps the user's selections and the enabled state of Processar.
            if (this.Control == null) Montar();
        }
        #endregion

        #region " VIEW FORM "

        /// <summary>
        /// Remembers the clicked row and enables header toggling only when a header was clicked. It
        /// then opens the file or content viewer for columns whose names contain "PDF" or "View".
        /// </summary>
        private void dgDocumentos_CellClick(object sender, GridViewCellEventArgs e)
        {
            string newfile = string.Empty;

            try
            {
                this._Index = e.RowIndex;
                _PodeMarcar = _Index < 0;

                if (e.Column.Name.Contains("PDF") && e.RowIndex >= 0)
                {
                    string nNomeArq = string.Empty;
                    string sFile = string.Empty;
                    // The file is first looked for in the scan folder, then in the "processados"
                    // subfolder, and opened with the program Windows associates with it.
                    sFile = dgDocumentos.Rows[e.RowIndex].Cells["_Nome"].Value.ToString();

                    newfile = this.path + "\\\\" + "processados" + "\\\\";
                    nNomeArq = this.path + "\\" + sFile;

                    if (File.Exists(nNomeArq))
                    {
                        System.Diagnostics.Process.Start(nNomeArq);
                    }
                    else
                    {
                        nNomeArq = newfile + "\\" + sFile;

                        if (File.Exists(nNomeArq))
                        {
                            System.Diagnostics.Process.Start(nNomeArq);
                        }
                    }
                }
                else if (e.Column.Name.Contains("View") && e.RowIndex >= 0 && e.Row.Cells["_Nome"].Value != null && Convert.ToBoolean(e.Row.Cells["_InfoDocto"].Value) == true)
                {
                    // The document is found by name in the collection and shown in a modal viewer.
                    TalsaRia.App_Code.Documento oFrm = _docto_colecao.Colecao.Find(x => x._Nome == e.Row.Cells["_Nome"].Value.ToString());

                    frmVisaoConteudo _NovoModelo = new frmVisaoConteudo();
                    _NovoModelo._Documento = oFrm;
                    _NovoModelo.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "[CellClick] Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns on the "select all" check box in the _Config header. ShouldCheckDataRows is false,
        /// so the grid does not mark rows itself; dgDocumentos_HeaderCellToggleStateChanged does it
        /// by its own rule.
        /// </summary>
        private void CriaHeaderTodos()
        {
            GridViewCheckBoxColumn checkBoxColumn = this.dgDocumentos.Columns["_Config"] as GridViewCheckBoxColumn;
            checkBoxColumn.EnableHeaderCheckBox = true;
            checkBoxColumn.ShouldCheckDataRows = false;
            checkBoxColumn.ReadOnly = false;
            checkBoxColumn.HeaderText = "Conf.";
        }

        /// <summary>
        /// When a header click allowed it, every row takes the header's state, except rows whose
        /// column-4 value (_Ocorrencia, the error text) is not empty. Those are forced to
        /// unchecked, so only valid files get selected.
        /// </summary>
        private void dgDocumentos_HeaderCellToggleStateChanged(object sender, GridViewHeaderCellEventArgs e)
        {
            if (this._PodeMarcar)
            {
                bool isChecked = (sender as Telerik.WinControls.UI.GridCheckBoxHeaderCellElement).CheckBox.Checked;
                foreach (GridViewDataRowInfo row in dgDocumentos.Rows)
                {
                    if (!String.IsNullOrEmpty(row.Cells[4].Value.ToString()))
                        row.Cells[(sender as Telerik.WinControls.UI.GridCheckBoxHeaderCellElement).ColumnIndex].Value = false;
                    else
                        row.Cells[(sender as Telerik.WinControls.UI.GridCheckBoxHeaderCellElement).ColumnIndex].Value = isChecked;
                }
            }
        }

        #endregion
    }
}

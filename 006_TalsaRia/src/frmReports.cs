/*
 * Lists the report templates that SyraNor.Reports stores for one system and class. The user can
 * insert, import, export, delete or open them in an external editor, and can maintain the user
 * variables of the selected template. The constructor sets up the web service client, reads
 * permission flags, then loads the template grid. Each change of selection in that grid reloads
 * the variable grid. Handlers share state through fields: _Id holds the last template id used, sti
 * and stiPadrao hold reports built during insertion, and dtVariaveisAnterior keeps the snapshot
 * that variable updates are compared against.
 */
extern alias SyvaVia;
using System;
using BaseUtility = SyvaVia::SyvaVia.BaseUtility;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyraNor.wsTalsaRia;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;

namespace TalsaRia
{
    public class frmReports : RadForm
    {
        /// <summary>
        /// Title of the template being inserted or imported; GravarLog prints it for operation 'I'
        /// because the new template is not yet the selected grid row.
        /// </summary>
        string _Titulo;
        string _Titulo_Janela;
        string _Classe;
        string _Url;
        /// <summary>
        /// System code passed to every Reports query, insert and log call, so the grid and all
        /// writes stay within one system.
        /// </summary>
        int _Sistema;
        /// <summary>
        /// Overwritten by nearly every handler and by Criar_Dataset; after an insert or import it
        /// holds the new template id, which ImportarVariaveis and AbrirEditor read.
        /// </summary>
        int _Id;
        /// <summary>
        /// Report being built by insertion or import; Criar_Dataset reads its DataSources, so it
        /// must be assigned before that method runs.
        /// </summary>
        StiReport sti;
        /// <summary>
        /// Template loaded from the first grid row when a blank report is inserted; Criar_Dataset
        /// falls back to it when sti has no data sources.
        /// </summary>
        StiReport stiPadrao;
        private System.ComponentModel.IContainer components;
        private RadButton btnEditar;
        private RadButton btnExcluir;
        private RadButton btnInserir;
        private RadPanel pnlGrid;
        private RadPanel pnlInserir;
        private RadButton btnInserir_Cancelar;
        private RadButton btnInserir_Ok;
        private RadGroupBox groupBox1;
        private RadRadioButton rRelatEmBranco;
        private RadRadioButton rRelatBaseModelo;
        private RadButton btnImportar;
        private RadPanel pnlImportar;
        private RadGroupBox groupBox2;
        private RadButton btnImportar_Cancelar;
        private RadButton btnImportar_Gravar;
        private OpenFileDialog openFileDialog1;
        private RadButton btnProcurar;
        private RadButton btnExportar;
        private FolderBrowserDialog folderBrowserDialog1;
        private RadPanel pnlExportar;
        private RadGroupBox groupBox3;
        private RadButton btnProcurarExp;
        private RadButton btnCancelarExp;
        private RadButton btnOkExp;
        SyraNor.Reports oReport;
        private ToolTip toolTip1;
        GoRadLabel label1;
        GoRadTextBox txtTitulo;
        GoRadTextBox txtArquivo;
        GoRadLabel label2;
        GoRadTextBox txtImportarTitulo;
        GoRadLabel label3;
        GoRadTextBox txtTituloExport;
        GoRadLabel label4;
        GoRadTextBox txtPasta;
        GoRadLabel label5;
        GoRadGridView dgvRelatorios;
        private Label label6;
        /// <summary>
        /// The five permission flags are set once in Controla_Permissoes, and every panel close
        /// re-enables a button only when its flag is true, so a forbidden action stays disabled.
        /// </summary>
        bool inserir;
        bool alterar;
        bool consultar;
        bool excluir;
        bool importar;
        private RadPanel radPanel1;
        private Label label7;
        private RadButton btnExcluirVariavel;
        GoRadGridView rgVariaveis;
        private DataGridViewComboBoxColumn cmb;
        /// <summary>
        /// Backing table for the Tipo combo column of rgVariaveis; GerarTiposDados fills its value
        /// and display columns.
        /// </summary>
        private DataTable dt;
        private RadButton btnGravar;
        private String PathVisualizador = String.Empty;
        /// <summary>
        /// Copy of the variables as last loaded; ValidaGravacao compares updates against it to
        /// decide whether anything is logged and sent.
        /// </summary>
        private DataTable dtVariaveisAnterior;
        private SyraNor.Utility Util;
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        private RadGroupBox radGroupBox1;
        private RadButton btnFiltrar;
        GoRadTextBox txtTitulo_Filtro;
        private GoRadLabel goRadLabel1;

        public frmReports(string Titulo, string Classe, int Sistema, string Url)
        {
            InitializeComponent();

            // Credentials attached to every oComplementos call; the password and the control text
            // are encrypted with CryptorEngine before they are assigned.
            SyraNor.wsTalsaRia.AutenticaWs AutenticaWs = new SyraNor.wsTalsaRia.AutenticaWs
            {
                Usuario = SyraNor.Parametros.Usuario,
                Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true),
                Controle = new CryptorEngine().Encrypt("CONTROLE_PLACEHOLDER", true),
                ApplicationName = SyraNor.Parametros.ApplicationName
            };

            this.oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();

            // The service address is the admin path with the asmx name appended directly, so
            // Path_AdministracaoWeb must already end with a separator.
            this.oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            this.oComplementos.AutenticaWsValue = AutenticaWs;
            this.Util = new SyraNor.Utility();
            // The editor executable is expected next to this application; AbrirEditor does nothing
            // when the file is missing.
            PathVisualizador = Application.StartupPath + "\\GoRelatorio.exe";
            this.Text = Titulo;
            this._Titulo_Janela = Titulo;
            this._Classe = Classe;
            this._Sistema = Sistema;
            this._Url = Url;
            // Permissions are read before CarregaDados because PesquisarVariaveis calls
            // HabilitarCadastroVariaveis, which applies these flags to the variable grid.
            this.Controla_Permissoes();
            this.CarregaDados();
        }

        /// <summary>
        /// Asks the authentication service once per action code for this user, screen URL and
        /// system, and stores each answer in its flag. Edit stays enabled when either consult or
        /// alter is granted. If a call throws, the message is shown, every flag not yet set stays
        /// false, and the buttons keep the state the designer gave them.
        /// </summary>
        private void Controla_Permissoes()
        {
            SyraNor.wsTelmerixAutentica.wsTelmerixAutentica ws = null;

            try
            {
                ws = new SyraNor.wsTelmerixAutentica.wsTelmerixAutentica();
                ws.Url = MDIPrincipal._WebService;

                inserir = ws.ExecutaFuncao(MDIPrincipal._Application, MDIPrincipal._Usuario, _Url, 310, _Sistema, SyraNor.Parametros.IdentifCliente);
                alterar = ws.ExecutaFuncao(MDIPrincipal._Application, MDIPrincipal._Usuario, _Url, 320, _Sistema, SyraNor.Parametros.IdentifCliente);
                consultar = ws.ExecutaFuncao(MDIPrincipal._Application, MDIPrincipal._Usuario, _Url, 330, _Sistema, SyraNor.Parametros.IdentifCliente);
                excluir = ws.ExecutaFuncao(MDIPrincipal._Application, MDIPrincipal._Usuario, _Url, 340, _Sistema, SyraNor.Parametros.IdentifCliente);
                importar = ws.ExecutaFuncao(MDIPrincipal._Application, MDIPrincipal._Usuario, _Url, 350, _Sistema, SyraNor.Parametros.IdentifCliente);

                this.btnInserir.Enabled = inserir;
                if (!consultar && !alterar)
                {
                    this.btnEditar.Enabled = false;
                }
                this.btnExcluir.Enabled = excluir;
                this.btnImportar.Enabled = importar;

                // With true, the variable grid allows adding only with inserir, editing only with
                // alterar, and deleting only with excluir.
                HabilitarCadastroVariaveis(true);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // The service proxy is disposed whether the permission calls succeeded or failed.
                if (ws != null)
                {
                    ws.Dispose();
                }
            }
        }

        /// <summary>
        /// Reloads the whole template list with no title filter, then the variables of the selected
        /// row. Insert, import and delete call it afterwards, so an active filter is cleared.
        /// </summary>
        void CarregaDados()
        {
            try
            {
                CarregaModelos(String.Empty);
                CarregaVariaveis();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }   

        /// <summary>
        /// Loads templates of type "MODELO" for this system and class, with Modelo as title filter
        /// (empty from CarregaDados, the filter box from btnFiltrar). oReport is created on demand
        /// because other methods reset it to null.
        /// </summary>
        void CarregaModelos(String Modelo)
        {
            DataTable dtModelos = null;
            
            try
            {
                if (oReport == null)
                {
                    oReport = new SyraNor.Reports();
                }
                dtModelos = new DataTable();
                dtModelos = oReport.Reports_Sel(null, _Sistema, _Classe, "MODELO", true, String.Empty, Modelo);
                // Columns are not generated, so only the designer's id, titulo and padrao columns
                // exist, which the Get*ModeloSelecionado helpers read by position 0, 1 and 2.
                this.dgvRelatorios.AutoGenerateColumns = false;
                this.dgvRelatorios.DataSource = dtModelos;
            }
            catch(Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                if (dtModelos != null)
                {
                    dtModelos.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds the data schema for a template. It reads the "SP" rows of this class, has the
        /// service turn them into a DataSet, then renames the tables after the data sources of a
        /// reference report. The reference report is sti, or stiPadrao when sti has none, or else
        /// the first grid row's stored template. Any error is shown and null is returned.
        /// </summary>
        DataSet Criar_Dataset()
        {
            DataSet dt_Dataset = null;
            
            try
            {
                dt_Dataset = new DataSet("Telmerix");

                DataTable dtSp = oReport.Reports_Sel(null, null, _Classe, "SP", false);

                if (dtSp.Rows.Count == 0)
                {
                    // No "SP" rows for the class means there is nothing to build, reported to the
                    // caller as null.
                    return null;
                }
                else
                {
                    dt_Dataset = oComplementos.CriarDataBase(dtSp, SyraNor.Parametros.IdentifCliente, SyraNor.Parametros.Usuario);
                }
                
                StiReport relatorio = null;
                // A freshly created report has no data sources, so the template loaded as
                // stiPadrao is used to name the tables.
                if (sti.DataSources.Items.Length == 0)
                {
                    relatorio = stiPadrao;
                }
                else
                {
                    relatorio = sti;
                }

                // Last fallback: loads the first grid row's stored bytes, which also overwrites
                // _Id with that row's id.
                if (relatorio == null && dgvRelatorios.RowCount > 0)
                {
                    _Id = Convert.ToInt32(dgvRelatorios.Rows[0].Cells["Id"].Value);
                    dtSp = oReport.Reports_Sel(_Id, null, "", "", false);
                    if (dtSp.Rows.Count != 0)
                    {
                        if (dtSp.Rows[0]["valor"] != null)
                        {                            
                            relatorio = new StiReport();
                            relatorio.Load((byte[])dtSp.Rows[0]["valor"]);
                        }
                    }
                }

                if (relatorio != null)
                {
                    // Mapping is by position: table n takes the name of data source n. The DataSet
                    // must have at least as many tables as the report has sources, or the index
                    // throws and the catch returns null. Extra tables keep their names.
                    for (int n = 0; n < relatorio.DataSources.Items.Length; n++)
                    {
                        dt_Dataset.Tables[n].TableName = relatorio.DataSources.Items[n].Name;
                    }
                }

                return dt_Dataset;
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);


                return null;
            }
            finally
            {
                // Clears only the local reference; the value already returned to the caller is
                // unaffected.
                dt_Dataset = null;
            }
        }

        /// <summary>
        /// Writes an HTML log entry with the user and the template title. For 'I' the title comes
        /// from _Titulo; for any other operation it comes from the selected grid row, so a row must
        /// still be selected. Errors are rethrown with only their message.
        /// </summary>
        void GravarLog(char operacao)
        {
            StringBuilder stbLog = null;

            try
            {
                SyraNor.GoLOG oLog = new SyraNor.GoLOG();

                stbLog = new StringBuilder(String.Empty);
                stbLog.AppendFormat("<strong>Usuário</strong>: {0} ", MDIPrincipal._Usuario);
                stbLog.Append("<br />");
                stbLog.AppendFormat("<strong>Modelo</strong>: {0}", operacao == 'I' ? _Titulo : GetTituloModeloSelecionado());
                stbLog.Append("<br />");

                oLog.Gravar(true, _Sistema, MDIPrincipal._Usuario, _Classe, operacao, stbLog.ToString(), "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                stbLog = null;
            }
        }

        /// <summary>
        /// Reads column 0 (id) of the first selected row; throws when no row is selected.
        /// </summary>
        int GetIdModeloSelecionado()
        {
            return Convert.ToInt32(dgvRelatorios.SelectedRows[0].Cells[0].Value.ToString());
        }

        /// <summary>
        /// Reads column 1 (titulo) of the first selected row.
        /// </summary>
        string GetTituloModeloSelecionado()
        {
            return dgvRelatorios.SelectedRows[0].Cells[1].Value.ToString();
        }

        /// <summary>
        /// Parses the text of column 2 (padrao), "True" or "False", to mark the default template,
        /// whose variables cannot be edited.
        /// </summary>
        bool VerificaPadrao()
        {
            return Convert.ToBoolean(dgvRelatorios.SelectedRows[0].Cells[2].Value.ToString());
        }

        /// <summary>
        /// Shows the insert panel at the grid's position and disables every other action while it
        /// is open. With an empty grid only a blank report is possible, because there is no row to
        /// use as a base.
        /// </summary>
        private void btnInserir_Click(object sender, EventArgs e)
        {
            pnlGrid.Visible = false;
            pnlInserir.Visible = true;
            pnlInserir.Location = new System.Drawing.Point(8, 8);
            if(consultar || alterar)
            {
                btnEditar.Enabled = false;
            }
            if(excluir)
            {
                btnExcluir.Enabled = false;
            }
            // Export has no permission flag, so it is disabled and later re-enabled without a
            // check.
            btnExportar.Enabled = false;
            if(importar)
            {
                btnImportar.Enabled = false;
            }
            if(dgvRelatorios.RowCount == 0)
            {
                rRelatEmBranco.IsChecked = true;
                rRelatBaseModelo.Enabled = false;
            }
            else
            {
                rRelatEmBranco.IsChecked = false;
                rRelatBaseModelo.IsChecked = true;
                rRelatBaseModelo.Enabled = true;
            }
            txtTitulo.Text = "";
            txtTitulo.Focus();
            HabilitarCadastroVariaveis(false);
        }

        private void btnInserir_Cancelar_Click(object sender, EventArgs e)
        {
            pnlGrid.Visible = true;
            pnlInserir.Visible = false;
            // Closed panels are moved back to (12,208) and hidden; the grid panel returns to view.
            pnlInserir.Location = new System.Drawing.Point(12, 208);
            if (consultar || alterar)
            {
                btnEditar.Enabled = true;
            }
            if (excluir)
            {
                btnExcluir.Enabled = true;
            }
            btnExportar.Enabled = true;
            if (importar)
            {
                btnImportar.Enabled = true;
            }

            // Variable editing comes back only when a template is selected and it is not the
            // default one.
            HabilitarCadastroVariaveis(dgvRelatorios.SelectedRows.Count > 0 && !VerificaPadrao());
        }
        
        /// <summary>
        /// Creates a template. It validates the title and closes the panel, then loads the base
        /// bytes: the selected row with the base option, or the first row into stiPadrao for a
        /// blank report. It builds the schema, saves the new template, copies the variables of the
        /// template it came from, opens the editor and reloads the lists.
        /// </summary>
        private void btnInserir_Ok_Click(object sender, EventArgs e)
        {
            DataTable dtModelo = null;
            Stream memoryStream = null;

            try
            {
                if (txtTitulo.Text == "")
                {
                    RadMessageBox.Show("Título não informado!", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                pnlGrid.Visible = true;
                pnlInserir.Visible = false;
                pnlInserir.Location = new System.Drawing.Point(12, 208);
                if (consultar || alterar)
                {
                    btnEditar.Enabled = true;
                }
                if (excluir)
                {
                    btnExcluir.Enabled = true;
                }
                btnExportar.Enabled = true;
                if (importar)
                {
                    btnImportar.Enabled = true;
                }

                Byte[] relatorioBin = null;

                if (oReport == null)
                {
                    oReport = new SyraNor.Reports();
                }

                _Titulo = this.txtTitulo.Text;
                if (rRelatBaseModelo.IsChecked)
                {
                    // With the base option the selected row's id is used, and it is later kept as
                    // idReportAnterior for copying variables.
                    _Id = Convert.ToInt32(dgvRelatorios.SelectedRows[0].Cells["Id"].Value);
                    dtModelo = oReport.Reports_Sel(_Id, null, "", "", false);
                    if (dtModelo.Rows.Count != 0)
                        relatorioBin = (Byte[])dtModelo.Rows[0]["valor"];
                }

                sti = new StiReport();

                if (relatorioBin != null)
                {
                    sti.Load(relatorioBin);
                }
                else
                {
                    // Blank option: sti stays empty, and the first row's bytes are loaded only
                    // into stiPadrao, which makes relatorioBin non-null for the schema branch
                    // below.
                    if (dgvRelatorios.RowCount > 0)
                    {
                        _Id = Convert.ToInt32(dgvRelatorios.Rows[0].Cells["Id"].Value);
                        dtModelo = oReport.Reports_Sel(_Id, null, "", "", false);
                    }
                    if (dtModelo != null && dtModelo.Rows.Count != 0)
                        relatorioBin = (Byte[])dtModelo.Rows[0]["valor"];

                    if (relatorioBin != null)
                    {
                        stiPadrao = new StiReport();
                        stiPadrao.Load(relatorioBin);
                    }
                }
                

                DataSet dt_Dataset = Criar_Dataset();

                // A report without data sources gets its whole schema imported. A report that
                // already has sources gets the service schema merged in, so its existing sources
                // keep their names.
                if (sti.Dictionary.DataSources.Count == 0)
                {
                    if (rRelatEmBranco.IsChecked && relatorioBin != null)// Só não importa o xml se já estiver copiado do relatório em modelo
                    {
                        sti.Dictionary.ImportXMLSchema(stiPadrao.Dictionary.ExportXMLSchema("Telmerix"));
                    }
                    else
                    {
                        sti.Dictionary.ImportXMLSchema(dt_Dataset);
                    }
                }
                else
                {
                    // The DataSet is named after the category of the first existing source, so the
                    // merged tables fall under that same category.
                    dt_Dataset.DataSetName = sti.Dictionary.DataSources[0].GetCategoryName();

                    memoryStream = new MemoryStream();
                    dt_Dataset.WriteXmlSchema(memoryStream);
                    // The stream is rewound so Merge reads the schema from its start rather than
                    // from the end where WriteXmlSchema stopped.
                    memoryStream.Position = 0;

                    sti.Dictionary.Merge(memoryStream);
                }

                // The template whose variables are copied: the selected row for the base option,
                // otherwise the id last set, usually the first grid row.
                int idReportAnterior = _Id;

                // Reports_Inserir returns the new template's id, which AbrirEditor opens with
                // editing allowed whatever alterar says.
                _Id = oReport.Reports_Inserir(_Sistema, _Classe, _Titulo, "MODELO", sti.SaveToByteArray(), false, null);

                //Seta as variáveis para o novo modelo
                CopiarVariaveis(idReportAnterior, _Id);

                if (sti != null)
                {
                    sti.Dispose();
                }

                if(dt_Dataset != null)
                {
                    dt_Dataset.Dispose();
                }

                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }

                AbrirEditor(_Id, true, _Titulo);
                CarregaDados();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(SyraNor.Utility.Erro(ex.Message), "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Asks a separate Reports instance to copy every stored variable from one template id to
        /// another; failures are rethrown with only their message.
        /// </summary>
        protected void CopiarVariaveis(int idModeloBase, int idNovoModelo)
        {
            SyraNor.Reports reports = new SyraNor.Reports();

            try
            {
                reports.CopiarVariaveis(idModeloBase, idNovoModelo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Refuses to delete the default template by comparing the padrao cell's text with "True",
        /// asks for confirmation, then deletes and reloads.
        /// </summary>
        private void btnExcluir_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvRelatorios.SelectedRows[0].Cells["padrao"].Value.ToString() == "True")
                {
                    RadMessageBox.Show("O modelo padrão não pode ser excluído.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                if (RadMessageBox.Show("Deseja realmente excluir o modelo selecionado ?", "Pergunta", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.No)
                {
                    return;
                }

                ExcluirModelo();

                CarregaDados();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the selected template and then logs 'D'. GravarLog reads the title from the grid
        /// row that is still selected, which works because the grid is reloaded only after this
        /// returns.
        /// </summary>
        private void ExcluirModelo()
        {
            try
            {
                _Id = Convert.ToInt32(dgvRelatorios.SelectedRows[0].Cells["Id"].Value);

                if (oReport == null)
                {
                    oReport = new SyraNor.Reports();
                }
                oReport.Reports_Excluir(_Id);

                GravarLog('D');
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Opens the selected template in the editor with alterar as its edit flag, so a user with
        /// only consult permission opens it read-only. The button is disabled while the process
        /// starts and enabled again in finally.
        /// </summary>
        private void btnEditar_Click(object sender, EventArgs e)
        {
            try
            {
                _Id = Convert.ToInt32(dgvRelatorios.SelectedRows[0].Cells["Id"].Value);

                this.btnEditar.Enabled = false;

                AbrirEditor(_Id, alterar, GetTituloModeloSelecionado());
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                btnEditar.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the import panel over the grid and disables the other actions until the import is
        /// confirmed or cancelled.
        /// </summary>
        private void btnImportar_Click(object sender, EventArgs e)
        {
            pnlGrid.Visible = false;
            pnlExportar.Visible = false;
            pnlImportar.Visible = true;
            pnlImportar.Location = new System.Drawing.Point(8, 8);
            if (consultar || alterar)
            {
                btnEditar.Enabled = false;
            }
            if (excluir)
            {
                btnExcluir.Enabled = false;
            }
            if (inserir)
            {
                btnInserir.Enabled = false;
            }
            btnExportar.Enabled = false;
            txtArquivo.Text = "";
            txtImportarTitulo.Text = "";
            txtImportarTitulo.Focus();
            HabilitarCadastroVariaveis(false);
        }

        /// <summary>
        /// A cancelled dialog clears the path, so a stale file name is never imported.
        /// </summary>
        private void btnProcurar_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                txtArquivo.Text = openFileDialog1.FileName;
            }
            else
            {
                txtArquivo.Text = "";
            }
        }

        /// <summary>
        /// Imports an .mrt file as a new template. It validates the title and file, loads the file,
        /// builds and merges the schema, saves the template, registers its variables, logs 'I',
        /// opens the editor and reloads.
        /// </summary>
        private void btnImportar_Gravar_Click(object sender, EventArgs e)
        {
            Stream memoryStream = null;
            try
            {
                if (this.txtImportarTitulo.Text == "")
                {
                    RadMessageBox.Show("Título do relatório a importar não informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                if (this.txtArquivo.Text == "")
                {
                    RadMessageBox.Show("Arquivo não selecionado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                // Only the last three characters are checked, case-insensitively:
                // "C:\x\modelo.MRT" gives "mrt" and passes. A path shorter than three characters
                // makes Substring throw, and the catch shows the message.
                if (this.txtArquivo.Text.Substring(this.txtArquivo.Text.Length - 3, 3).ToLower() != "mrt")
                {
                    RadMessageBox.Show("Arquivo selecionado é inválido.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                this.pnlGrid.Visible = true;
                this.pnlImportar.Visible = false;
                this.pnlImportar.Location = new System.Drawing.Point(12, 208);
                this.pnlExportar.Visible = false;
                this.pnlExportar.Location = new System.Drawing.Point(12, 208);
                if (consultar || alterar)
                {
                    btnEditar.Enabled = true;
                }
                if (excluir)
                {
                    btnExcluir.Enabled = true;
                }
                if (inserir)
                {
                    btnInserir.Enabled = true;
                }
                btnExportar.Enabled = true;

                if (oReport == null)
                {
                    oReport = new SyraNor.Reports();
                }

                _Titulo = this.txtImportarTitulo.Text;

                sti = new StiReport();
                
                // Loads the report definition straight from the chosen file path.
                sti.Load(txtArquivo.Text);

                DataSet dt_Dataset = Criar_Dataset();

                if (sti.Dictionary.DataSources.Count == 0)
                {
                    sti.Dictionary.ImportXMLSchema(dt_Dataset);
                }
                else
                {
                    dt_Dataset.DataSetName = sti.Dictionary.DataSources[0].GetCategoryName();

                    memoryStream = new MemoryStream();
                    dt_Dataset.WriteXmlSchema(memoryStream);
                    memoryStream.Position = 0;

                    sti.Dictionary.Merge(memoryStream);
                }

                // The new id goes into _Id before ImportarVariaveis, which registers each variable
                // under that id.
                _Id = oReport.Reports_Inserir(_Sistema, _Classe, _Titulo, "MODELO", sti.SaveToByteArray(), false, null);

                
                ImportarVariaveis(sti);

                if (sti != null)
                {
                    sti.Dispose();
                }

                if (dt_Dataset != null)
                {
                    dt_Dataset.Dispose();
                }

                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }

                // Logged after the insert, with _Titulo still holding the imported title.
                GravarLog('I');
                
                AbrirEditor(_Id, true, _Titulo);
                CarregaDados();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        private void btnImportar_Cancelar_Click(object sender, EventArgs e)
        {
            pnlGrid.Visible = true;
            pnlImportar.Visible = false;
            pnlImportar.Location = new System.Drawing.Point(12, 208);
            pnlExportar.Visible = false;
            pnlExportar.Location = new System.Drawing.Point(12, 208);
            if (consultar || alterar )
            {
                btnEditar.Enabled = true;
            }
            if (excluir)
            {
                btnExcluir.Enabled = true;
            }
            if (inserir)
            {
                btnInserir.Enabled = true;
            }
            btnExportar.Enabled = true;
            HabilitarCadastroVariaveis(!VerificaPadrao());
        }
        
        /// <summary>
        /// Registers every dictionary variable whose name is longer than the prefix "usr_" or
        /// "padrao_", with an empty default and description and not required. For example,
        /// "usr_total" (9 &gt; 4) is registered, while a bare "usr_" is skipped. Each call sends
        /// the whole template bytes and uses _Id and _Titulo, so both must already refer to the new
        /// template.
        /// </summary>
        protected void ImportarVariaveis(StiReport sti)
        {
            foreach (StiVariable variavel in sti.Dictionary.Variables)
            {
                if ((variavel.Name.Length > "usr_".Length && variavel.Name.Substring(0, 4) == "usr_") || (variavel.Name.Length > "padrao_".Length && variavel.Name.Substring(0, 7) == "padrao_"))
                {
                    OperacaoVariavel('I', null, _Id, variavel.Name, "", "", variavel.Type.ToString(), false, (byte[])sti.SaveToByteArray(), _Titulo, null);
                }
            }
        }

        /// <summary>
        /// Shows the export panel over the grid and disables insert, edit, delete and import while
        /// it is open.
        /// </summary>
        private void btnExportar_Click(object sender, EventArgs e)
        {
            pnlGrid.Visible = false;
            pnlImportar.Visible = false;
            pnlExportar.Visible = true;
            pnlExportar.Location = new System.Drawing.Point(8, 8);
            if (consultar || alterar )
            {
                this.btnEditar.Enabled = false;
            }
            if (excluir)
            {
                this.btnExcluir.Enabled = false;
            }
            if (inserir)
            {
                this.btnInserir.Enabled = false;
            }
            if (importar)
            {
                this.btnImportar.Enabled = false;
            }
            this.txtPasta.Text = "";
            this.txtTituloExport.Text = "";
            this.txtTituloExport.Focus();
            HabilitarCadastroVariaveis(false);
        }

        private void btnProcurarExp_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtPasta.Text = folderBrowserDialog1.SelectedPath;
            }
            else
            {
                this.txtPasta.Text = "";
            }
        }

        /// <summary>
        /// Saves the selected template's stored definition to disk as
        /// "&lt;folder&gt;\&lt;title&gt;.mrt". For example, folder "C:\Modelos" and title "Vendas"
        /// give "C:\Modelos\Vendas.mrt". When no stored row is found, it returns silently after
        /// closing the panel.
        /// </summary>
        private void btnOkExp_Click(object sender, EventArgs e)
        {
            String nomeArquivo = String.Empty;

            try
            {
                if (this.txtTituloExport.Text == "")
                {
                    RadMessageBox.Show("Título do relatório a exportar não informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                if (this.txtPasta.Text == "")
                {
                    RadMessageBox.Show("Pasta não selecionada.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }

                nomeArquivo = txtPasta.Text + "\\" + txtTituloExport.Text + ".mrt";

                this.pnlGrid.Visible = true;
                this.pnlImportar.Visible = false;
                this.pnlImportar.Location = new System.Drawing.Point(12, 208);
                this.pnlExportar.Visible = false;
                this.pnlExportar.Location = new System.Drawing.Point(12, 208);
                if (consultar || alterar )
                {
                    btnEditar.Enabled = true;
                }
                if (excluir)
                {
                    btnExcluir.Enabled = true;
                }
                if (inserir)
                {
                    btnInserir.Enabled = true;
                }
                if (importar)
                {
                    btnImportar.Enabled = true;
                }

                if (oReport == null)
                {
                    oReport = new SyraNor.Reports();
                }

                DataTable dtModelo = new DataTable();

                _Id = Convert.ToInt32(dgvRelatorios.SelectedRows[0].Cells["Id"].Value);
                dtModelo = oReport.Reports_Sel(_Id, null, "", "", false);

                if (dtModelo.Rows.Count == 0)
                    return;


                StiReport sti = new StiReport();

                // A DBNull value prints as an empty string, while a byte array prints its type
                // name, so the check loads only real bytes; otherwise an empty report is saved.
                if (dtModelo.Rows[0]["valor"].ToString() != "")
                {                    
                    sti.Load((byte[])dtModelo.Rows[0]["valor"]);
                }

                sti.Save(nomeArquivo);

                sti.Dispose();
                if (dtModelo != null)
                {
                    dtModelo.Dispose();
                }

                HabilitarCadastroVariaveis(!VerificaPadrao());
                RadMessageBox.Show("Modelo exportado com sucesso.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                // oReport is reset whatever the outcome, and later callers create it again.
                oReport = null;
            }
        }

        private void btnCancelarExp_Click(object sender, EventArgs e)
        {
            pnlGrid.Visible = true;
            pnlImportar.Visible = false;
            pnlImportar.Location = new System.Drawing.Point(12, 208);
            pnlExportar.Visible = false;
            pnlExportar.Location = new System.Drawing.Point(12, 208);
            if (consultar || alterar)
            {
                btnEditar.Enabled = true;
            }
            if (excluir)
            {
                btnExcluir.Enabled = true;
            }
            if (inserir)
            {
                btnInserir.Enabled = true;
            }
            if (importar)
            {
                btnImportar.Enabled = true;
            }

            HabilitarCadastroVariaveis(!VerificaPadrao());
        }

        /// <summary>
        /// Variable getters read the first selected row of rgVariaveis by column name and throw
        /// when nothing is selected.
        /// </summary>
        private int GetIdVariavelSelecionada()
        {
            return Convert.ToInt32(rgVariaveis.SelectedRows[0].Cells["id"].Value.ToString());
        }

        private string GetNomeVariavelSelecionada()
        {
            return rgVariaveis.SelectedRows[0].Cells["nome"].Value.ToString();
        }

        private string GetValorPadraoVariavelSelecionada()
        {
            return rgVariaveis.SelectedRows[0].Cells["valor_padrao"].Value.ToString();
        }

        private string GetDescricaoVariavelSelecionada()
        {
            return rgVariaveis.SelectedRows[0].Cells["descricao"].Value.ToString();
        }

        private string GetTipoVariavelSelecionada()
        {
            return rgVariaveis.SelectedRows[0].Cells["tipo"].Value.ToString();
        }

        private Boolean VariavelObrigatoria()
        {
            return Convert.ToBoolean(rgVariaveis.SelectedRows[0].Cells["Obrigatorio"].Value.ToString());
        }

        /// <summary>
        /// Returns the stored bytes of a template of this system and class; Rows[0] throws when no
        /// row matches the id.
        /// </summary>
        private Byte[] GetModelo(int idModelo)
        {
            DataTable dt = new DataTable();
            if (oReport == null)
            {
                oReport = new SyraNor.Reports();
            }
            return (Byte[])oReport.Reports_Sel(idModelo, _Sistema, _Classe, "MODELO", false).Rows[0]["valor"];
        }

        /// <summary>
        /// Every change of template selection reloads its variables and resets which variable
        /// actions are enabled.
        /// </summary>
        private void dgvRelatorios_SelectionChanged(object sender, EventArgs e)
        {
            CarregaVariaveis();
        }

        private void CarregaVariaveis()
        {
            PesquisarVariaveis(GetIdModeloSelecionado(), VerificaPadrao());
        }

        /// <summary>
        /// Loads a template's variables, keeps a Copy in dtVariaveisAnterior so later grid edits do
        /// not change the snapshot, binds the grid, and allows editing unless the template is the
        /// default. oReport is reset and the loaded table disposed in finally.
        /// </summary>
        protected void PesquisarVariaveis(int idReport, bool padrao)
        {
            DataTable dtVariaveis = new DataTable();
            
            try
            {
                if (oReport == null)
                {
                    oReport = new SyraNor.Reports();
                }

                dtVariaveis = oReport.Reports_Variaveis_Sel(idReport);
                this.dtVariaveisAnterior = dtVariaveis.Copy();

                this.rgVariaveis.AutoGenerateColumns = false;
                this.rgVariaveis.DataSource = dtVariaveis;
                HabilitarCadastroVariaveis(!padrao);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                oReport = null;
                dtVariaveis.Dispose();
            }
        }

        /// <summary>
        /// Runs on the grid's Initialized event and fills the type combo. The value column holds a
        /// .NET type name or "RichText", the display column its label, and these value strings are
        /// what the variable methods and MontarStringLog switch on.
        /// </summary>
        private void GerarTiposDados(object sender, EventArgs e)
        {
            dt.Columns.Add("tipo", typeof(System.String));
            dt.Columns.Add("Display", System.Type.GetType("System.String"));

            dt.Rows.Add(new object[] { "System.String", "Texto" });
            dt.Rows.Add(new object[] { "System.DateTime", "Data" });
            dt.Rows.Add(new object[] { "System.Int64", "Número Inteiro" });
            dt.Rows.Add(new object[] { "System.Decimal", "Número Decimal" });
            dt.Rows.Add(new object[] { "RichText", "Texto Rico" });
            dt.Rows.Add(new object[] { "System.Drawing.Image", "Imagem" });
        }

        /// <summary>
        /// A new row starts with the required "usr_" prefix and the text type.
        /// </summary>
        private void rgVariaveis_DefaultValuesNeeded(object sender, Telerik.WinControls.UI.GridViewRowEventArgs e)
        {
            e.Row.Cells["nome"].Value = "usr_";
            e.Row.Cells["tipo"].Value = "System.String";
        }

        /// <summary>
        /// A new row left with only the prefix and no default or description is discarded.
        /// Otherwise its id is cleared, which GravarVariaveis reads as a variable to insert.
        /// </summary>
        private void rgVariaveis_UserAddedRow(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.Cells["nome"].Value == null || e.Row.Cells["nome"].Value.ToString() == "usr_")
            {
                if (e.Row.Cells["valor_Padrao"].Value.ToString() == "" && e.Row.Cells["descricao"].Value.ToString() == "")
                {
                    e.Row.Delete();
                    return;
                }
            }
            e.Row.Cells["id"].Value = null;
        }

        /// <summary>
        /// Loads the selected template, declares the variable in its dictionary, and sends the
        /// changed bytes with an 'I' operation. The image type is given directly because
        /// Type.GetType with a bare name does not search the System.Drawing assembly. RichText
        /// variables are stored in the variable table but never added to the dictionary.
        /// </summary>
        private void InserirVariavel(int idReport, String nome, String valorPadrao, String descricao, String tipo, bool obrigatorio)
        {
            try
            {
                StiReport rel = new StiReport();

                Byte[] modeloAtual = GetModelo(GetIdModeloSelecionado());

                rel.Load(modeloAtual);
                if (tipo == "System.Drawing.Image")
                {
                    rel.Dictionary.Variables.Add(nome, typeof(System.Drawing.Image));
                }
                else if (tipo != "RichText")
                {
                    rel.Dictionary.Variables.Add(nome, Type.GetType(tipo));
                }
                OperacaoVariavel('I', null, idReport, nome, valorPadrao, descricao, tipo, obrigatorio, rel.SaveToByteArray(), GetTituloModeloSelecionado(), "");

            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Removes the variable by name and adds it again with the possibly new type, so a type
        /// change reaches the template. A RichText variable is removed and not re-added. The 'U'
        /// operation then goes through ValidaGravacao, which may skip it when nothing changed.
        /// </summary>
        private void AlterarVariavel(int idReport, int id, string nome, string valorPadrao, string descricao, string tipo, bool obrigatorio)
        {
            try
            {
                StiReport rel = new StiReport();
                Byte[] modeloAtual = GetModelo(idReport);
                rel.Load(modeloAtual);

                rel.Dictionary.Variables.Remove(nome);

                if (tipo == "System.Drawing.Image")
                {
                    rel.Dictionary.Variables.Add(nome, typeof(System.Drawing.Image));
                }
                else if (tipo != "RichText")
                {
                    rel.Dictionary.Variables.Add(nome, Type.GetType(tipo));
                }

                OperacaoVariavel('U', id, idReport, nome, valorPadrao, descricao, tipo, obrigatorio, rel.SaveToByteArray(), GetTituloModeloSelecionado(), "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Rows without an id were never saved and are only removed from the grid. A saved variable
        /// is deleted only when VerificaUsoVariavel finds no use of it in the template layout.
        /// </summary>
        private void btnExcluirVariavel_Click(object sender, EventArgs e)
        {
            try
            {
                if (rgVariaveis.SelectedRows.Count == 0)
                {
                    return;
                }

                if (String.IsNullOrWhiteSpace(rgVariaveis.SelectedRows[0].Cells["id"].Value.ToString()))
                {
                    rgVariaveis.SelectedRows[0].Delete();
                    return;
                }

                Byte[] modeloAtual = GetModelo(GetIdModeloSelecionado());

                if (VerificaUsoVariavel(modeloAtual))
                {
                    RadMessageBox.Show("Não é possível excluir a variável, ela está sendo utilizada no relatório.", "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
                    return;
                }

                ExcluirVariavel(modeloAtual);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Removes the variable from the dictionary unless it is RichText, sends 'D' with the row's
        /// current values so the log records what was deleted, then drops the row from the grid.
        /// </summary>
        private void ExcluirVariavel(Byte[] modelo)
        {
            try
            {
                StiReport rel = new StiReport();

                rel.Load(modelo);
                if (GetTipoVariavelSelecionada() != "RichText")
                {
                    rel.Dictionary.Variables.Remove(GetNomeVariavelSelecionada());
                }

                OperacaoVariavel('D', GetIdVariavelSelecionada(), GetIdModeloSelecionado(), GetNomeVariavelSelecionada(), GetValorPadraoVariavelSelecionada(), GetDescricaoVariavelSelecionada(), GetTipoVariavelSelecionada(), VariavelObrigatoria(), rel.SaveToByteArray(), GetTituloModeloSelecionado(), "");
                rgVariaveis.SelectedRows[0].Delete();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Decodes the template bytes as ASCII and searches for the variable name as a whole word,
        /// ignoring case. When the text has a "&lt;/Variables&gt;" tag, only what follows it is
        /// searched, so the dictionary declaration itself does not count as a use. For RichText the
        /// current short time text is appended to the searched name.
        /// </summary>
        private bool VerificaUsoVariavel(Byte[] modelo)
        {
            string modeloRelatorio = new System.Text.ASCIIEncoding().GetString(modelo);
            string booksModelo = String.Empty;
            string nomeVariavelParaVerificar = GetNomeVariavelSelecionada();
            if (GetTipoVariavelSelecionada() == "RichText")
            {
                nomeVariavelParaVerificar += DateTime.Now.ToShortTimeString();
            }

            Regex rgx = GetRegExpression(nomeVariavelParaVerificar);

            if (modeloRelatorio.IndexOf("</Variables>") != -1)
            {
                booksModelo = modeloRelatorio.Substring(modeloRelatorio.IndexOf("</Variables>"));
                if (rgx.Match(booksModelo).Success)
                {
                    return true;
                }
                return false;
            }
            else
            {
                // Do namespace System.Text.RegularExpressions
                if (rgx.Match(modeloRelatorio).Success)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Escapes the name and wraps it in \b boundaries. For example, "usr_total" matches
        /// "{usr_total}" and "USR_TOTAL", but not "usr_totalGeral", because the following letter
        /// continues the word.
        /// </summary>
        private Regex GetRegExpression(String variavelSel)
        {
            String variavel = variavelSel;

            variavel = Regex.Escape(variavel);
            variavel = string.Format(@"{0}{1}{0}", @"\b", variavel);

            return new Regex(variavel, RegexOptions.IgnoreCase);
        }

        private void btnGravar_Click(object sender, EventArgs e)
        {
            GravarVariaveis();
        }

        /// <summary>
        /// Saves every grid row that has more than the bare prefix. Rows without an id are inserted
        /// and the others updated. The first row that fails validation stops the loop with a
        /// message, and rows saved before it stay saved. The grid is reloaded afterwards, which
        /// also refreshes the snapshot.
        /// </summary>
        private void GravarVariaveis()
        {
            try
            {                
                bool gravou = false;
                foreach (GridViewRowInfo row in this.rgVariaveis.Rows)
                {
                    int idModelo = Convert.ToInt32(dgvRelatorios.SelectedRows[0].Cells["id"].Value.ToString());
                    string idVar = row.Cells["id"].Value.ToString();
                    string nome = row.Cells["nome"].Value.ToString();
                    string valorPadrao = row.Cells["valor_padrao"].Value.ToString();
                    string descricao = row.Cells["descricao"].Value.ToString();
                    string tipo = row.Cells["tipo"].Value.ToString();
                    bool obrigatorio = Convert.ToBoolean(row.Cells["Obrigatorio"].Value);

                    if ((nome != "" && nome != "usr_") || valorPadrao != "" || descricao != "")
                    {
                        string validacao = ValidarNome(idVar, nome, valorPadrao, descricao);
                        if (validacao != String.Empty)
                        {
                            RadMessageBox.Show(validacao, "Aviso", MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                            return;
                        }

                        // ValidaValorPadrao either returns true or throws with its message, which
                        // the catch below shows.
                        if (!ValidaValorPadrao(valorPadrao, tipo, nome))
                        {
                            return;
                        }


                        if (tipo == "System.Decimal" && !String.IsNullOrWhiteSpace(valorPadrao))
                        {
                            // Decimal defaults are stored with a dot, e.g. "12,50" becomes
                            // "12.50"; ValidaGravacao normalises the snapshot the same way before
                            // comparing.
                            valorPadrao = valorPadrao.Replace(',', '.');
                        }

                        if (String.IsNullOrWhiteSpace(idVar))
                        {
                            InserirVariavel(idModelo, nome, valorPadrao.Trim(), descricao, tipo, obrigatorio);
                            gravou = true;
                        }
                        else
                        {
                            AlterarVariavel(idModelo, Convert.ToInt32(idVar), nome, valorPadrao, descricao, tipo, obrigatorio);
                            gravou = true;
                        }
                    }
                }
                if (gravou) //Se gravou avisa do sucesso
                {
                    RadMessageBox.Show("Variáveis gravadas com sucesso.", "Gravação", MessageBoxButtons.OK, RadMessageIcon.Info);
                }
                CarregaVariaveis();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Creates oReport when needed, because ValidaGravacao calls it without a check, and
        /// rethrows any failure with only its message.
        /// </summary>
        private int OperacaoVariavel(char operacao, Nullable<int> id, Nullable<int> idReport, String nome, String valorPadrao, String descricao, String tipo, Nullable<bool> obrigatorio, Byte[] report, String tituloReport, String versaoReport)
        {

            if (oReport == null)
            {
                oReport = new SyraNor.Reports();
            }

            try
            {
                return ValidaGravacao(operacao, id, idReport, nome, valorPadrao, descricao, tipo, obrigatorio, report, tituloReport, versaoReport);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the stored bytes of the selected template, keeping its current title.
        /// </summary>
        private void GravarModelo(Byte[] modelo)
        {
            if (oReport == null)
            {
                oReport = new SyraNor.Reports();
            }
            oReport.Reports_Alterar(GetIdModeloSelecionado(), modelo, GetTituloModeloSelecionado(), null);
        }

        /// <summary>
        /// Inserts and deletes are always logged, with the values in the "before" slot and an empty
        /// "after" slot, and then sent. An update is looked up in the snapshot by id. It is logged
        /// and sent only when the default, description, type or required flag differs. Otherwise
        /// the id is returned with no service call.
        /// </summary>
        private int ValidaGravacao(char operacao, Nullable<int> id, Nullable<int> idReport, String nome, String valorPadrao, String descricao, String tipo, Nullable<bool> obrigatorio, Byte[] report, String tituloReport, String versaoReport)
        {
            String registroAnterior;
            String registroAtual;
            if (operacao == 'I' || operacao == 'D') 
            {
                registroAnterior = MontarStringLog(nome, valorPadrao, descricao, tipo, obrigatorio.GetValueOrDefault(), tituloReport);
                registroAtual = "";

                GravarLogVariaveis(operacao, registroAnterior, registroAtual);

                return oReport.Reports_Variaveis_Operacao(operacao, id, idReport, nome, valorPadrao, descricao, tipo, obrigatorio, report, tituloReport, versaoReport);
            }

            DataTable dtVariavelAnterior = this.dtVariaveisAnterior;
            // Columns are then read by position from the snapshot row: 2 default, 3 description, 4
            // type, 5 required.
            DataRow[] variavelAnterior = dtVariavelAnterior.Select("id =" + id);

            //valor padrao era double ou decimal -> mudou para decimal tem virgula -> trata ponto para virgula para comparar
            if (variavelAnterior[0].ItemArray[4].ToString() == "System.Decimal" &&
                variavelAnterior[0].ItemArray[2].ToString().Contains(","))
            {
                // The new value was converted from comma to dot before this call, so the old one
                // is converted too. Stored "3,5" and new "3.5" then compare as equal.
                variavelAnterior[0][2] = variavelAnterior[0].ItemArray[2].ToString().Replace(',', '.');
            }

            if (variavelAnterior[0].ItemArray[2].ToString() != valorPadrao ||
                variavelAnterior[0].ItemArray[3].ToString() != descricao ||
                variavelAnterior[0].ItemArray[4].ToString() != tipo ||
                Convert.ToBoolean(variavelAnterior[0].ItemArray[5]) != obrigatorio
                )
            {
                //Houve alteração
                registroAnterior = MontarStringLog(nome, variavelAnterior[0].ItemArray[2].ToString(), variavelAnterior[0].ItemArray[3].ToString(), variavelAnterior[0].ItemArray[4].ToString(), Convert.ToBoolean(variavelAnterior[0].ItemArray[5]), tituloReport);
                registroAtual = MontarStringLog(nome, valorPadrao, descricao, tipo, obrigatorio.GetValueOrDefault(), tituloReport);

                GravarLogVariaveis(operacao, registroAnterior, registroAtual);
                return oReport.Reports_Variaveis_Operacao(operacao, id, idReport, nome, valorPadrao, descricao, tipo, obrigatorio, report, tituloReport, versaoReport);
            }
            return Convert.ToInt32(id);
        }

        /// <summary>
        /// Sends one log entry holding the before and after texts of a variable; failures are
        /// rethrown with only their message.
        /// </summary>
        private void GravarLogVariaveis(char operacao, string registroAnterior, string registroAtual)
        {
            try
            {
                SyraNor.GoLOG oLog = new SyraNor.GoLOG();

                oLog.Gravar(true, _Sistema, MDIPrincipal._Usuario, _Classe, operacao, registroAnterior, registroAtual, true);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Builds the HTML-labelled text of one variable for the log, one field per line. Decimal
        /// defaults are shown with a comma, e.g. "12.50" as "12,50". The type is shown by its
        /// label, and any type not listed, including System.String, appears as "Texto".
        /// </summary>
        private string MontarStringLog(string nome, string valorPadrao, string descricao, string tipo, bool obrigatorio, string tituloReport)
        {
            StringBuilder stbLog = null;
            stbLog = new StringBuilder(string.Empty);
            stbLog.AppendFormat("<strong>Variáveis do modelo</strong>: {0} ", tituloReport);
            stbLog.AppendLine();
            stbLog.AppendFormat("<strong>Nome</strong>: {0} ", nome);
            stbLog.AppendLine();
            string txtTipoVariavel = String.Empty;
            if (tipo == "System.Decimal" && valorPadrao.Contains("."))
            {
                valorPadrao = valorPadrao.Replace('.', ',');
            }
            stbLog.AppendFormat("<strong>Valor Padrão</strong>: {0}", valorPadrao);
            stbLog.AppendLine();
            stbLog.AppendFormat("<strong>Descrição</strong>: {0}", descricao);
            stbLog.AppendLine();

            switch (tipo)
            {
                case "System.Int64":
                    txtTipoVariavel = "Número inteiro";
                    break;
                case "System.Decimal":
                    txtTipoVariavel = "Número decimal";
                    break;
                case "System.DateTime":
                    txtTipoVariavel = "Data";
                    break;
                case "RichText":
                    txtTipoVariavel = "Texto Rico";
                    break;
                case "System.Drawing.Image":
                    txtTipoVariavel = "Imagem";
                    break;
                default:
                    txtTipoVariavel = "Texto";
                    break;
            }

            stbLog.AppendFormat("<strong>Tipo</strong>: {0}", txtTipoVariavel);
            stbLog.AppendLine();
            stbLog.AppendFormat("<strong>Obrigatório</strong>: {0}", obrigatorio ? "Sim" : "Não");
            stbLog.AppendLine();
            return stbLog.ToString();
        }

        /// <summary>
        /// New rows are fully editable. In saved rows the cell at column index 1, which in the
        /// designer's column order is nome, cannot be edited, so the name AlterarVariavel removes
        /// from the dictionary is the name that was stored.
        /// </summary>
        private void rgVariaveis_CellBeginEdit(object sender, GridViewCellCancelEventArgs e)
        {
            if (rgVariaveis.CurrentRow.Cells["id"].Value == null || rgVariaveis.CurrentRow.Cells["id"].Value.ToString() == "")
            {
                e.Cancel = false;
                return;
            }
            if (e.ColumnIndex == 1 && rgVariaveis.CurrentRow.Cells["id"].Value != null)
                e.Cancel = true;
        }

        /// <summary>
        /// Returns an error text, or an empty string when the name is valid. A saved "padrao_"
        /// variable passes without further checks, while a new one with that prefix is refused.
        /// PadLeft(7) keeps Substring(0,7) from throwing on short names, e.g. "abc" becomes "
        /// abc".
        /// </summary>
        private string ValidarNome(String id, String nome, String valorPadrao, String descricao)
        {
            //Verifica se a variavel é padrão
            if (!String.IsNullOrWhiteSpace(id))
            {
                if (nome.Trim().PadLeft(7).Substring(0, 7) == "padrao_")
                {
                    return String.Empty;
                }
            }

            if (String.IsNullOrWhiteSpace(id))
            {
                if (nome.Trim().PadLeft(7).Substring(0, 7) == "padrao_")
                {
                    return "Não é permitido criar variáveis com a sigla 'padrao_'";
                }
            }

            if (nome == "")
            {
                if ((valorPadrao != null) || (descricao != null))
                {
                    return "Informe o nome da variável";
                }
            }

            if (nome == "usr_")
            {
                if ((valorPadrao != null) || (descricao != null))
                {
                    return "O nome da variável não pode conter apenas a sigla 'usr_' Insira um nome completo";
                }
            }

            // Every other name must begin with "usr_"; the length test keeps Substring from
            // throwing on names shorter than four characters.
            if (nome.Length < "usr_".Length || nome.Substring(0, 4) != "usr_")
            {
                return "É necessário que o nome da variável possua a sigla 'usr_' no começo";
            }

            // The name is refused whenever Util reports special characters or accents in it.
            if (Util.ExisteCaracterEspecial_Acento(nome))
            {
                return "O nome da variável " + nome + " não pode conter caracteres especiais ou acentuação.";
            }

            return String.Empty;
        }

        /// <summary>
        /// An empty default is accepted. Otherwise the value must convert to the declared type, and
        /// any failure becomes an exception carrying exceptionMsg. Integers may not exceed
        /// 99999999999999. Decimals may not exceed 999999999999999 and may have at most two digits
        /// after a comma: "1,23" passes, "1,234" fails. Image values are passed to
        /// BaseUtility.ArquivoParaByte, and an exception from it marks the value invalid.
        /// </summary>
        private bool ValidaValorPadrao(String valor, String tipo, String nome)
        {
            if (valor == "")
            {
                return true;
            }
            String exceptionMsg = "O valor padrão \"" + valor + "\" informado para a variável " + nome + " não é compatível com o tipo declarado.";
            try
            {
                switch (tipo)
                {
                    case "System.String":
                        System.Convert.ToString(valor);
                        break;
                    case "System.Int64":
                        System.Convert.ToInt64(valor);
                        if (System.Convert.ToInt64(valor) > (long)99999999999999)
                        {
                            exceptionMsg = "O valor padrão informado para a variável " + nome + " não pode ser maior que 99.999.999.999.999.";
                            // The bare exception only jumps to the catch, which rethrows with the
                            // specific message set just before.
                            throw new Exception();
                        }
                        break;
                    case "System.Decimal":
                        System.Convert.ToDecimal(valor);
                        //Verifica se o valor decimal tem 2 ou menos digitos após a vírgula
                        if (valor.IndexOf(',') != -1 && valor.Substring(valor.IndexOf(',') + 1).Length > 2)
                        {
                            exceptionMsg = "O valor padrão informado para a variável " + nome + " só deve ter duas casas decimais.";
                            throw new Exception();
                        }
                        if (System.Convert.ToDecimal(valor) > (decimal)999999999999999)
                        {
                            exceptionMsg = "O valor padrão informado para a variável " + nome + " não pode ser maior que 999.999.999.999.999,00.";
                            throw new Exception();
                        }
                        break;
                    case "System.DateTime":
                        System.Convert.ToDateTime(valor);
                        break;
                    case "RichText":
                        System.Convert.ToString(valor);
                        break;
                    case "System.Drawing.Image":
                        BaseUtility.ArquivoParaByte(valor);
                        break;
                    default:
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                throw new Exception(exceptionMsg);
            }
        }

        /// <summary>
        /// False locks adding, editing, saving and deleting of variables. True applies the
        /// permission flags, and Gravar is enabled only when insert or alter is granted.
        /// </summary>
        private void HabilitarCadastroVariaveis(bool habilitar)
        {
            if (!habilitar)
            {
                this.rgVariaveis.AllowEditRow = this.rgVariaveis.AllowAddNewRow = this.btnGravar.Enabled = this.btnExcluirVariavel.Enabled = false;
            }
            else
            {
                this.rgVariaveis.AllowAddNewRow = inserir;
                this.rgVariaveis.AllowEditRow = alterar;
                this.btnExcluirVariavel.Enabled = excluir;
                if (!inserir && !alterar)
                {
                    this.btnGravar.Enabled = false;
                    return;
                }
                this.btnGravar.Enabled = true;
            }
        }

        /// <summary>
        /// Null becomes empty and each double quote becomes backslash-quote, so Relatório "A" is
        /// passed as Relatório \"A\".
        /// </summary>
        private static string EscaparArgumento(string valor)
        {
            return valor == null ? String.Empty : valor.Replace("\"", "\\\"");
        }

        /// <summary>
        /// Starts GoRelatorio.exe with positional, space-separated arguments, and does nothing when
        /// the file is not in the startup folder. The title passes through EscaparArgumento so that
        /// quotes inside it do not split the argument. Senha goes to the editor in the
        /// GORELATORIO_SENHA environment variable, not on the command line, where other local
        /// processes could read it; its argument stays, empty.
        /// </summary>
        private void AbrirEditor(int id, bool permissaoEditar, string titulo)
        {
            if (File.Exists(this.PathVisualizador))
            {
                // Positional arguments in order: a fixed token and 0, the quoted title, the quoted
                // admin path, the quoted user, True or False for editing, the template id, an
                // empty quoted slot, the quoted application name and the quoted client id.
                // UseShellExecute must be false for the environment variable below to be passed.
                System.Diagnostics.ProcessStartInfo inicio = new System.Diagnostics.ProcessStartInfo(
                this.PathVisualizador, "SIGADMComplementos 0 " + " \"" + EscaparArgumento(titulo) + "\" " + "\"" + SyraNor.Parametros.Path_AdministracaoWeb + "\" \"" +
                MDIPrincipal._Usuario + "\" " + permissaoEditar.ToString() + " " +
                id.ToString() +
                " \"\" \"" +
                SyraNor.Parametros.ApplicationName + "\" \"" + SyraNor.Parametros.IdentifCliente + "\" ") { UseShellExecute = false };
                inicio.EnvironmentVariables["GORELATORIO_SENHA"] = SyraNor.Parametros.Senha;
                System.Diagnostics.Process.Start(inicio);
            }
        }

        /// <summary>
        /// Applies the typed title as a filter on the template list; the next CarregaDados reloads
        /// the list unfiltered.
        /// </summary>
        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            try
            {
                CarregaModelos(txtTitulo_Filtro.Text);
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Releases the designer's component container, which owns the tooltip, before the base
        /// form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewComboBoxColumn gridViewComboBoxColumn1 = new Telerik.WinControls.UI.GridViewComboBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn2 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.Data.SortDescriptor sortDescriptor1 = new Telerik.WinControls.Data.SortDescriptor();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition2 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReports));
            this.dt = new System.Data.DataTable();
            this.btnExcluir = new Telerik.WinControls.UI.RadButton();
            this.pnlGrid = new Telerik.WinControls.UI.RadPanel();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
            this.txtTitulo_Filtro = new TalsaRia.GoRadTextBox();
            this.goRadLabel1 = new TalsaRia.GoRadLabel();
            this.btnExportar = new Telerik.WinControls.UI.RadButton();
            this.label6 = new System.Windows.Forms.Label();
            this.btnImportar = new Telerik.WinControls.UI.RadButton();
            this.btnInserir = new Telerik.WinControls.UI.RadButton();
            this.dgvRelatorios = new TalsaRia.GoRadGridView();
            this.btnEditar = new Telerik.WinControls.UI.RadButton();
            this.pnlInserir = new Telerik.WinControls.UI.RadPanel();
            this.groupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.rRelatEmBranco = new Telerik.WinControls.UI.RadRadioButton();
            this.rRelatBaseModelo = new Telerik.WinControls.UI.RadRadioButton();
            this.btnInserir_Cancelar = new Telerik.WinControls.UI.RadButton();
            this.txtTitulo = new TalsaRia.GoRadTextBox();
            this.btnInserir_Ok = new Telerik.WinControls.UI.RadButton();
            this.label1 = new TalsaRia.GoRadLabel();
            this.pnlImportar = new Telerik.WinControls.UI.RadPanel();
            this.groupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.txtImportarTitulo = new TalsaRia.GoRadTextBox();
            this.label3 = new TalsaRia.GoRadLabel();
            this.btnProcurar = new Telerik.WinControls.UI.RadButton();
            this.btnImportar_Cancelar = new Telerik.WinControls.UI.RadButton();
            this.txtArquivo = new TalsaRia.GoRadTextBox();
            this.btnImportar_Gravar = new Telerik.WinControls.UI.RadButton();
            this.label2 = new TalsaRia.GoRadLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.pnlExportar = new Telerik.WinControls.UI.RadPanel();
            this.groupBox3 = new Telerik.WinControls.UI.RadGroupBox();
            this.txtTituloExport = new TalsaRia.GoRadTextBox();
            this.label4 = new TalsaRia.GoRadLabel();
            this.btnProcurarExp = new Telerik.WinControls.UI.RadButton();
            this.btnCancelarExp = new Telerik.WinControls.UI.RadButton();
            this.txtPasta = new TalsaRia.GoRadTextBox();
            this.btnOkExp = new Telerik.WinControls.UI.RadButton();
            this.label5 = new TalsaRia.GoRadLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnExcluirVariavel = new Telerik.WinControls.UI.RadButton();
            this.btnGravar = new Telerik.WinControls.UI.RadButton();
            this.radPanel1 = new Telerik.WinControls.UI.RadPanel();
            this.rgVariaveis = new TalsaRia.GoRadGridView();
            this.label7 = new System.Windows.Forms.Label();
            this.cmb = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlGrid)).BeginInit();
            this.pnlGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitulo_Filtro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.goRadLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInserir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRelatorios.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRelatorios)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInserir)).BeginInit();
            this.pnlInserir.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rRelatEmBranco)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rRelatBaseModelo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInserir_Cancelar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitulo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInserir_Ok)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlImportar)).BeginInit();
            this.pnlImportar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtImportarTitulo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Cancelar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtArquivo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Gravar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlExportar)).BeginInit();
            this.pnlExportar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTituloExport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurarExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancelarExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOkExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluirVariavel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).BeginInit();
            this.radPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgVariaveis.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgVariaveis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExcluir
            // 
            this.btnExcluir.Image = global::TalsaRia.Properties.Resources.Delete;
            this.btnExcluir.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExcluir.Location = new System.Drawing.Point(234, 299);
            this.btnExcluir.Name = "btnExcluir";
            this.btnExcluir.Size = new System.Drawing.Size(100, 23);
            this.btnExcluir.TabIndex = 4;
            this.btnExcluir.Text = "Excluir";
            this.btnExcluir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExcluir, "Excluir modelo selecionado na lista");
            this.btnExcluir.Click += new System.EventHandler(this.btnExcluir_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlGrid.Controls.Add(this.radGroupBox1);
            this.pnlGrid.Controls.Add(this.btnExportar);
            this.pnlGrid.Controls.Add(this.label6);
            this.pnlGrid.Controls.Add(this.btnImportar);
            this.pnlGrid.Controls.Add(this.btnInserir);
            this.pnlGrid.Controls.Add(this.dgvRelatorios);
            this.pnlGrid.Controls.Add(this.btnExcluir);
            this.pnlGrid.Controls.Add(this.btnEditar);
            this.pnlGrid.Location = new System.Drawing.Point(8, 8);
            this.pnlGrid.MaximumSize = new System.Drawing.Size(660, 336);
            this.pnlGrid.MinimumSize = new System.Drawing.Size(660, 336);
            this.pnlGrid.Name = "pnlGrid";
            // 
            // 
            // 
            this.pnlGrid.RootElement.MaxSize = new System.Drawing.Size(660, 336);
            this.pnlGrid.RootElement.MinSize = new System.Drawing.Size(660, 336);
            this.pnlGrid.Size = new System.Drawing.Size(660, 336);
            this.pnlGrid.TabIndex = 4;
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.btnFiltrar);
            this.radGroupBox1.Controls.Add(this.txtTitulo_Filtro);
            this.radGroupBox1.Controls.Add(this.goRadLabel1);
            this.radGroupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radGroupBox1.HeaderText = "Filtrar";
            this.radGroupBox1.Location = new System.Drawing.Point(13, 21);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new System.Drawing.Size(632, 60);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.TabStop = false;
            this.radGroupBox1.Text = "Filtrar";
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new System.Drawing.Point(547, 21);
            this.btnFiltrar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(69, 25);
            this.btnFiltrar.TabIndex = 1;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnFiltrar, "Filtrar modelos");
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // txtTitulo_Filtro
            // 
            this.txtTitulo_Filtro.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTitulo_Filtro.Location = new System.Drawing.Point(59, 24);
            this.txtTitulo_Filtro.MaxLength = 200;
            this.txtTitulo_Filtro.Name = "txtTitulo_Filtro";
            this.txtTitulo_Filtro.Size = new System.Drawing.Size(477, 18);
            this.txtTitulo_Filtro.TabIndex = 0;
            this.txtTitulo_Filtro.TabStop = false;
            // 
            // goRadLabel1
            // 
            this.goRadLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.goRadLabel1.Location = new System.Drawing.Point(18, 28);
            this.goRadLabel1.Name = "goRadLabel1";
            this.goRadLabel1.Size = new System.Drawing.Size(37, 16);
            this.goRadLabel1.TabIndex = 5;
            this.goRadLabel1.Text = "Título:";
            // 
            // btnExportar
            // 
            this.btnExportar.Image = global::TalsaRia.Properties.Resources.export;
            this.btnExportar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExportar.Location = new System.Drawing.Point(397, 299);
            this.btnExportar.Name = "btnExportar";
            this.btnExportar.Size = new System.Drawing.Size(120, 23);
            this.btnExportar.TabIndex = 5;
            this.btnExportar.Text = "Exportar modelo";
            this.btnExportar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExportar, "Salvar o modelo selecionado na lista em disco.");
            this.btnExportar.Click += new System.EventHandler(this.btnExportar_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(16, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Modelos";
            // 
            // btnImportar
            // 
            this.btnImportar.Image = global::TalsaRia.Properties.Resources.import;
            this.btnImportar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportar.Location = new System.Drawing.Point(525, 299);
            this.btnImportar.Name = "btnImportar";
            this.btnImportar.Size = new System.Drawing.Size(120, 23);
            this.btnImportar.TabIndex = 6;
            this.btnImportar.Text = "Importar modelo";
            this.btnImportar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnImportar, "Carregar um modelo em disco para o sistema");
            this.btnImportar.Click += new System.EventHandler(this.btnImportar_Click);
            // 
            // btnInserir
            // 
            this.btnInserir.Image = global::TalsaRia.Properties.Resources.Inserir;
            this.btnInserir.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnInserir.Location = new System.Drawing.Point(15, 299);
            this.btnInserir.Name = "btnInserir";
            this.btnInserir.Size = new System.Drawing.Size(100, 23);
            this.btnInserir.TabIndex = 2;
            this.btnInserir.Text = "Inserir";
            this.btnInserir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnInserir, "Inserir novo modelo");
            this.btnInserir.Click += new System.EventHandler(this.btnInserir_Click);
            // 
            // dgvRelatorios
            // 
            this.dgvRelatorios.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvRelatorios.AutoScroll = true;
            this.dgvRelatorios.Location = new System.Drawing.Point(13, 90);
            // 
            // 
            // 
            this.dgvRelatorios.MasterTemplate.AllowAddNewRow = false;
            this.dgvRelatorios.MasterTemplate.AllowColumnReorder = false;
            this.dgvRelatorios.MasterTemplate.AllowDeleteRow = false;
            this.dgvRelatorios.MasterTemplate.AllowEditRow = false;
            this.dgvRelatorios.MasterTemplate.AutoGenerateColumns = false;
            gridViewTextBoxColumn1.AllowResize = false;
            gridViewTextBoxColumn1.FieldName = "id";
            gridViewTextBoxColumn1.HeaderText = "Id";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.IsVisible = false;
            gridViewTextBoxColumn1.MinWidth = 0;
            gridViewTextBoxColumn1.Name = "id";
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn1.Width = 0;
            gridViewTextBoxColumn5.AllowResize = false;
            gridViewTextBoxColumn5.FieldName = "titulo";
            gridViewTextBoxColumn5.HeaderText = "Título";
            gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "titulo";
            gridViewTextBoxColumn5.Width = 560;
            gridViewCheckBoxColumn1.AllowResize = false;
            gridViewCheckBoxColumn1.FieldName = "padrao";
            gridViewCheckBoxColumn1.HeaderText = "Padrão";
            gridViewCheckBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewCheckBoxColumn1.Name = "padrao";
            gridViewCheckBoxColumn1.Width = 53;
            this.dgvRelatorios.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.dgvRelatorios.MasterTemplate.Columns.Add(gridViewTextBoxColumn5);
            this.dgvRelatorios.MasterTemplate.Columns.Add(gridViewCheckBoxColumn1);
            this.dgvRelatorios.MasterTemplate.EnableGrouping = false;
            this.dgvRelatorios.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.dgvRelatorios.Name = "dgvRelatorios";
            this.dgvRelatorios.ReadOnly = true;
            this.dgvRelatorios.Size = new System.Drawing.Size(632, 200);
            this.dgvRelatorios.TabIndex = 1;
            this.dgvRelatorios.SelectionChanged += new System.EventHandler(this.dgvRelatorios_SelectionChanged);
            // 
            // btnEditar
            // 
            this.btnEditar.Image = global::TalsaRia.Properties.Resources.Edit;
            this.btnEditar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnEditar.Location = new System.Drawing.Point(125, 299);
            this.btnEditar.Name = "btnEditar";
            this.btnEditar.Size = new System.Drawing.Size(100, 23);
            this.btnEditar.TabIndex = 3;
            this.btnEditar.Text = "Editar";
            this.btnEditar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnEditar, "Editar modelo selecionado na lista");
            this.btnEditar.Click += new System.EventHandler(this.btnEditar_Click);
            // 
            // pnlInserir
            // 
            this.pnlInserir.Controls.Add(this.groupBox1);
            this.pnlInserir.Location = new System.Drawing.Point(688, 369);
            this.pnlInserir.MaximumSize = new System.Drawing.Size(660, 336);
            this.pnlInserir.MinimumSize = new System.Drawing.Size(660, 336);
            this.pnlInserir.Name = "pnlInserir";
            // 
            // 
            // 
            this.pnlInserir.RootElement.MaxSize = new System.Drawing.Size(660, 336);
            this.pnlInserir.RootElement.MinSize = new System.Drawing.Size(660, 336);
            this.pnlInserir.Size = new System.Drawing.Size(660, 336);
            this.pnlInserir.TabIndex = 5;
            this.pnlInserir.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox1.Controls.Add(this.rRelatEmBranco);
            this.groupBox1.Controls.Add(this.rRelatBaseModelo);
            this.groupBox1.Controls.Add(this.btnInserir_Cancelar);
            this.groupBox1.Controls.Add(this.txtTitulo);
            this.groupBox1.Controls.Add(this.btnInserir_Ok);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.HeaderText = "Inserir novo modelo";
            this.groupBox1.Location = new System.Drawing.Point(16, 87);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(630, 148);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Inserir novo modelo";
            // 
            // rRelatEmBranco
            // 
            this.rRelatEmBranco.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rRelatEmBranco.Location = new System.Drawing.Point(154, 70);
            this.rRelatEmBranco.Name = "rRelatEmBranco";
            this.rRelatEmBranco.Size = new System.Drawing.Size(122, 16);
            this.rRelatEmBranco.TabIndex = 1;
            this.rRelatEmBranco.Text = "Relatório em branco";
            // 
            // rRelatBaseModelo
            // 
            this.rRelatBaseModelo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rRelatBaseModelo.Location = new System.Drawing.Point(293, 70);
            this.rRelatBaseModelo.Name = "rRelatBaseModelo";
            this.rRelatBaseModelo.Size = new System.Drawing.Size(206, 16);
            this.rRelatBaseModelo.TabIndex = 2;
            this.rRelatBaseModelo.Text = "Usar modelo selecionado como base";
            // 
            // btnInserir_Cancelar
            // 
            this.btnInserir_Cancelar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInserir_Cancelar.Image = global::TalsaRia.Properties.Resources.Cancel;
            this.btnInserir_Cancelar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnInserir_Cancelar.Location = new System.Drawing.Point(246, 103);
            this.btnInserir_Cancelar.Name = "btnInserir_Cancelar";
            this.btnInserir_Cancelar.Size = new System.Drawing.Size(85, 23);
            this.btnInserir_Cancelar.TabIndex = 4;
            this.btnInserir_Cancelar.Text = "Cancelar";
            this.btnInserir_Cancelar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnInserir_Cancelar, "Cancela a inserção do modelo novo.");
            this.btnInserir_Cancelar.Click += new System.EventHandler(this.btnInserir_Cancelar_Click);
            // 
            // txtTitulo
            // 
            this.txtTitulo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTitulo.Location = new System.Drawing.Point(154, 43);
            this.txtTitulo.MaxLength = 200;
            this.txtTitulo.Name = "txtTitulo";
            this.txtTitulo.Size = new System.Drawing.Size(350, 18);
            this.txtTitulo.TabIndex = 0;
            this.txtTitulo.TabStop = false;
            // 
            // btnInserir_Ok
            // 
            this.btnInserir_Ok.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInserir_Ok.Image = global::TalsaRia.Properties.Resources.Update;
            this.btnInserir_Ok.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnInserir_Ok.Location = new System.Drawing.Point(154, 103);
            this.btnInserir_Ok.Name = "btnInserir_Ok";
            this.btnInserir_Ok.Size = new System.Drawing.Size(85, 23);
            this.btnInserir_Ok.TabIndex = 3;
            this.btnInserir_Ok.Text = "Ok";
            this.btnInserir_Ok.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnInserir_Ok, "Confirma inserção do modelo novo.");
            this.btnInserir_Ok.Click += new System.EventHandler(this.btnInserir_Ok_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(110, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Título:";
            // 
            // pnlImportar
            // 
            this.pnlImportar.Controls.Add(this.groupBox2);
            this.pnlImportar.Location = new System.Drawing.Point(688, 8);
            this.pnlImportar.MaximumSize = new System.Drawing.Size(660, 336);
            this.pnlImportar.MinimumSize = new System.Drawing.Size(660, 336);
            this.pnlImportar.Name = "pnlImportar";
            // 
            // 
            // 
            this.pnlImportar.RootElement.MaxSize = new System.Drawing.Size(660, 336);
            this.pnlImportar.RootElement.MinSize = new System.Drawing.Size(660, 336);
            this.pnlImportar.Size = new System.Drawing.Size(660, 336);
            this.pnlImportar.TabIndex = 6;
            this.pnlImportar.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox2.Controls.Add(this.txtImportarTitulo);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.btnProcurar);
            this.groupBox2.Controls.Add(this.btnImportar_Cancelar);
            this.groupBox2.Controls.Add(this.txtArquivo);
            this.groupBox2.Controls.Add(this.btnImportar_Gravar);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.HeaderText = "Importar modelo";
            this.groupBox2.Location = new System.Drawing.Point(16, 87);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(630, 148);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Importar modelo";
            // 
            // txtImportarTitulo
            // 
            this.txtImportarTitulo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImportarTitulo.Location = new System.Drawing.Point(100, 34);
            this.txtImportarTitulo.MaxLength = 200;
            this.txtImportarTitulo.Name = "txtImportarTitulo";
            this.txtImportarTitulo.Size = new System.Drawing.Size(477, 18);
            this.txtImportarTitulo.TabIndex = 0;
            this.txtImportarTitulo.TabStop = false;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(56, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Título:";
            // 
            // btnProcurar
            // 
            this.btnProcurar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.btnProcurar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnProcurar.Location = new System.Drawing.Point(585, 62);
            this.btnProcurar.Name = "btnProcurar";
            this.btnProcurar.Size = new System.Drawing.Size(27, 24);
            this.btnProcurar.TabIndex = 2;
            this.btnProcurar.Click += new System.EventHandler(this.btnProcurar_Click);
            // 
            // btnImportar_Cancelar
            // 
            this.btnImportar_Cancelar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportar_Cancelar.Image = global::TalsaRia.Properties.Resources.Cancel;
            this.btnImportar_Cancelar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportar_Cancelar.Location = new System.Drawing.Point(192, 108);
            this.btnImportar_Cancelar.Name = "btnImportar_Cancelar";
            this.btnImportar_Cancelar.Size = new System.Drawing.Size(85, 23);
            this.btnImportar_Cancelar.TabIndex = 4;
            this.btnImportar_Cancelar.Text = "Cancelar";
            this.btnImportar_Cancelar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnImportar_Cancelar, "Cancela a importação do modelo.");
            this.btnImportar_Cancelar.Click += new System.EventHandler(this.btnImportar_Cancelar_Click);
            // 
            // txtArquivo
            // 
            this.txtArquivo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtArquivo.Location = new System.Drawing.Point(100, 64);
            this.txtArquivo.Name = "txtArquivo";
            this.txtArquivo.Size = new System.Drawing.Size(477, 18);
            this.txtArquivo.TabIndex = 1;
            this.txtArquivo.TabStop = false;
            // 
            // btnImportar_Gravar
            // 
            this.btnImportar_Gravar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportar_Gravar.Image = global::TalsaRia.Properties.Resources.Update;
            this.btnImportar_Gravar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportar_Gravar.Location = new System.Drawing.Point(100, 108);
            this.btnImportar_Gravar.Name = "btnImportar_Gravar";
            this.btnImportar_Gravar.Size = new System.Drawing.Size(85, 23);
            this.btnImportar_Gravar.TabIndex = 3;
            this.btnImportar_Gravar.Text = "Ok";
            this.btnImportar_Gravar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnImportar_Gravar, "Confirma importação do modelo.");
            this.btnImportar_Gravar.Click += new System.EventHandler(this.btnImportar_Gravar_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(46, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "Arquivo:";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "modelo";
            this.openFileDialog1.Filter = "Stimul files|*.mrt";
            this.openFileDialog1.Title = "Selecione o arquivo";
            // 
            // pnlExportar
            // 
            this.pnlExportar.Controls.Add(this.groupBox3);
            this.pnlExportar.Location = new System.Drawing.Point(1368, 8);
            this.pnlExportar.MaximumSize = new System.Drawing.Size(660, 336);
            this.pnlExportar.MinimumSize = new System.Drawing.Size(660, 336);
            this.pnlExportar.Name = "pnlExportar";
            // 
            // 
            // 
            this.pnlExportar.RootElement.MaxSize = new System.Drawing.Size(660, 336);
            this.pnlExportar.RootElement.MinSize = new System.Drawing.Size(660, 336);
            this.pnlExportar.Size = new System.Drawing.Size(660, 336);
            this.pnlExportar.TabIndex = 7;
            this.pnlExportar.Visible = false;
            // 
            // groupBox3
            // 
            this.groupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox3.Controls.Add(this.txtTituloExport);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.btnProcurarExp);
            this.groupBox3.Controls.Add(this.btnCancelarExp);
            this.groupBox3.Controls.Add(this.txtPasta);
            this.groupBox3.Controls.Add(this.btnOkExp);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.HeaderText = "Exportar modelo";
            this.groupBox3.Location = new System.Drawing.Point(16, 87);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(630, 148);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Exportar modelo";
            // 
            // txtTituloExport
            // 
            this.txtTituloExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTituloExport.Location = new System.Drawing.Point(100, 34);
            this.txtTituloExport.MaxLength = 200;
            this.txtTituloExport.Name = "txtTituloExport";
            this.txtTituloExport.Size = new System.Drawing.Size(477, 18);
            this.txtTituloExport.TabIndex = 0;
            this.txtTituloExport.TabStop = false;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(56, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "Título:";
            // 
            // btnProcurarExp
            // 
            this.btnProcurarExp.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.btnProcurarExp.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnProcurarExp.Location = new System.Drawing.Point(585, 62);
            this.btnProcurarExp.Name = "btnProcurarExp";
            this.btnProcurarExp.Size = new System.Drawing.Size(27, 24);
            this.btnProcurarExp.TabIndex = 2;
            this.btnProcurarExp.Text = "...";
            this.btnProcurarExp.Click += new System.EventHandler(this.btnProcurarExp_Click);
            // 
            // btnCancelarExp
            // 
            this.btnCancelarExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelarExp.Image = global::TalsaRia.Properties.Resources.Cancel;
            this.btnCancelarExp.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancelarExp.Location = new System.Drawing.Point(192, 108);
            this.btnCancelarExp.Name = "btnCancelarExp";
            this.btnCancelarExp.Size = new System.Drawing.Size(85, 23);
            this.btnCancelarExp.TabIndex = 4;
            this.btnCancelarExp.Text = "Cancelar";
            this.btnCancelarExp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnCancelarExp, "Cancela a exportação do modelo.");
            this.btnCancelarExp.Click += new System.EventHandler(this.btnCancelarExp_Click);
            // 
            // txtPasta
            // 
            this.txtPasta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPasta.Location = new System.Drawing.Point(100, 64);
            this.txtPasta.Name = "txtPasta";
            this.txtPasta.Size = new System.Drawing.Size(477, 18);
            this.txtPasta.TabIndex = 1;
            this.txtPasta.TabStop = false;
            // 
            // btnOkExp
            // 
            this.btnOkExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOkExp.Image = global::TalsaRia.Properties.Resources.Update;
            this.btnOkExp.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOkExp.Location = new System.Drawing.Point(100, 108);
            this.btnOkExp.Name = "btnOkExp";
            this.btnOkExp.Size = new System.Drawing.Size(85, 23);
            this.btnOkExp.TabIndex = 3;
            this.btnOkExp.Text = "Ok";
            this.btnOkExp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnOkExp, "Confirma a exportação do modelo.");
            this.btnOkExp.Click += new System.EventHandler(this.btnOkExp_Click);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(33, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 16);
            this.label5.TabIndex = 0;
            this.label5.Text = "Salvar em:";
            // 
            // btnExcluirVariavel
            // 
            this.btnExcluirVariavel.Image = global::TalsaRia.Properties.Resources.Delete;
            this.btnExcluirVariavel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExcluirVariavel.Location = new System.Drawing.Point(125, 195);
            this.btnExcluirVariavel.Name = "btnExcluirVariavel";
            this.btnExcluirVariavel.Size = new System.Drawing.Size(100, 23);
            this.btnExcluirVariavel.TabIndex = 2;
            this.btnExcluirVariavel.Text = "Excluir";
            this.btnExcluirVariavel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExcluirVariavel, "Excluir variável selecionada na lista");
            this.btnExcluirVariavel.Click += new System.EventHandler(this.btnExcluirVariavel_Click);
            // 
            // btnGravar
            // 
            this.btnGravar.Image = global::TalsaRia.Properties.Resources.btnSalvar;
            this.btnGravar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnGravar.Location = new System.Drawing.Point(15, 195);
            this.btnGravar.Name = "btnGravar";
            this.btnGravar.Size = new System.Drawing.Size(100, 23);
            this.btnGravar.TabIndex = 1;
            this.btnGravar.Text = "Gravar";
            this.btnGravar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnGravar, "Gravar variáveis");
            this.btnGravar.Click += new System.EventHandler(this.btnGravar_Click);
            // 
            // radPanel1
            // 
            this.radPanel1.Controls.Add(this.btnExcluirVariavel);
            this.radPanel1.Controls.Add(this.btnGravar);
            this.radPanel1.Controls.Add(this.rgVariaveis);
            this.radPanel1.Controls.Add(this.label7);
            this.radPanel1.Location = new System.Drawing.Point(8, 355);
            this.radPanel1.Name = "radPanel1";
            // 
            // 
            // 
            this.radPanel1.RootElement.MaxSize = new System.Drawing.Size(0, 0);
            this.radPanel1.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.radPanel1.Size = new System.Drawing.Size(660, 227);
            this.radPanel1.TabIndex = 8;
            // 
            // rgVariaveis
            // 
            this.rgVariaveis.AccessibleName = "";
            this.rgVariaveis.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255))))      );
            this.rgVariaveis.Cursor = System.Windows.Forms.Cursors.Default;
            this.rgVariaveis.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.rgVariaveis.ForeColor = System.Drawing.Color.Black;
            this.rgVariaveis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rgVariaveis.Location = new System.Drawing.Point(13, 25);
            // 
            // 
            // 
            this.rgVariaveis.MasterTemplate.AddNewRowPosition = Telerik.WinControls.UI.SystemRowPosition.Bottom;
            this.rgVariaveis.MasterTemplate.AllowColumnReorder = false;
            this.rgVariaveis.MasterTemplate.AllowDeleteRow = false;
            this.rgVariaveis.MasterTemplate.Caption = "Adicionar variável";
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.FieldName = "id";
            gridViewTextBoxColumn2.HeaderText = "id";
            gridViewTextBoxColumn2.IsVisible = false;
            gridViewTextBoxColumn2.Name = "id";
            gridViewTextBoxColumn3.EnableExpressionEditor = false;
            gridViewTextBoxColumn3.FieldName = "nome";
            gridViewTextBoxColumn3.HeaderText = "Nome";
            gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "nome";
            gridViewTextBoxColumn3.SortOrder = Telerik.WinControls.UI.RadSortOrder.Ascending;
            gridViewTextBoxColumn3.Width = 102;
            gridViewComboBoxColumn1.DataSource = this.dt;
            gridViewComboBoxColumn1.DisplayMember = "Display";
            gridViewComboBoxColumn1.EnableExpressionEditor = false;
            gridViewComboBoxColumn1.FieldName = "Tipo";
            gridViewComboBoxColumn1.HeaderText = "Tipo";
            gridViewComboBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewComboBoxColumn1.Name = "tipo";
            gridViewComboBoxColumn1.ValueMember = "tipo";
            gridViewComboBoxColumn1.Width = 110;
            gridViewTextBoxColumn4.EnableExpressionEditor = false;
            gridViewTextBoxColumn4.FieldName = "Descricao";
            gridViewTextBoxColumn4.HeaderText = "Descrição";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "descricao";
            gridViewTextBoxColumn4.Width = 250;
            gridViewTextBoxColumn6.EnableExpressionEditor = false;
            gridViewTextBoxColumn6.FieldName = "Valor_Padrao";
            gridViewTextBoxColumn6.HeaderText = "Valor Padrão";
            gridViewTextBoxColumn6.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "valor_padrao";
            gridViewTextBoxColumn6.Width = 103;
            gridViewCheckBoxColumn2.FieldName = "Obrigatorio";
            gridViewCheckBoxColumn2.HeaderText = "Obrig.";
            gridViewCheckBoxColumn2.Name = "Obrigatorio";
            this.rgVariaveis.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.rgVariaveis.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.rgVariaveis.MasterTemplate.Columns.Add(gridViewComboBoxColumn1);
            this.rgVariaveis.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            this.rgVariaveis.MasterTemplate.Columns.Add(gridViewTextBoxColumn6);
            this.rgVariaveis.MasterTemplate.Columns.Add(gridViewCheckBoxColumn2);
            this.rgVariaveis.MasterTemplate.EnableGrouping = false;
            sortDescriptor1.PropertyName = "nome";
            this.rgVariaveis.MasterTemplate.SortDescriptors.AddRange(new Telerik.WinControls.Data.SortDescriptor[] {
            sortDescriptor1});
            this.rgVariaveis.MasterTemplate.ViewDefinition = tableViewDefinition2;
            this.rgVariaveis.Name = "rgVariaveis";
            this.rgVariaveis.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rgVariaveis.Size = new System.Drawing.Size(632, 162);
            this.rgVariaveis.TabIndex = 0;
            this.rgVariaveis.CellBeginEdit += new Telerik.WinControls.UI.GridViewCellCancelEventHandler(this.rgVariaveis_CellBeginEdit);
            this.rgVariaveis.UserAddedRow += new Telerik.WinControls.UI.GridViewRowEventHandler(this.rgVariaveis_UserAddedRow);
            this.rgVariaveis.DefaultValuesNeeded += new Telerik.WinControls.UI.GridViewRowEventHandler(this.rgVariaveis_DefaultValuesNeeded);
            this.rgVariaveis.Initialized += new System.EventHandler(this.GerarTiposDados);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(16, 4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Variáveis";
            // 
            // cmb
            // 
            this.cmb.HeaderText = "Select Data";
            this.cmb.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cmb.MaxDropDownItems = 2;
            this.cmb.Name = "cmb";
            // 
            // frmReports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 595);
            this.Controls.Add(this.radPanel1);
            this.Controls.Add(this.pnlExportar);
            this.Controls.Add(this.pnlInserir);
            this.Controls.Add(this.pnlImportar);
            this.Controls.Add(this.pnlGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(692, 625);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(692, 625);
            this.Name = "frmReports";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(692, 625);
            this.Text = "frmReports";
            ((System.ComponentModel.ISupportInitialize)(this.dt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlGrid)).EndInit();
            this.pnlGrid.ResumeLayout(false);
            this.pnlGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitulo_Filtro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.goRadLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInserir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRelatorios.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRelatorios)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInserir)).EndInit();
            this.pnlInserir.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rRelatEmBranco)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rRelatBaseModelo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInserir_Cancelar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTitulo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnInserir_Ok)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlImportar)).EndInit();
            this.pnlImportar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtImportarTitulo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Cancelar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtArquivo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Gravar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlExportar)).EndInit();
            this.pnlExportar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTituloExport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurarExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancelarExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOkExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluirVariavel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).EndInit();
            this.radPanel1.ResumeLayout(false);
            this.radPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgVariaveis.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgVariaveis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

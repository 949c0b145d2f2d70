/*
 * A Windows form that lists RPS batches for one company through the wsTalsaRia web service, asks
 * GerarNfse to check pending batch returns, and saves a batch's returned XML when its row is
 * double-clicked. The constructor builds the authenticated service client held in oComplementos,
 * so it must run before Filtrar or the double-click handler can call LotesRps_Lista. Filtrar turns
 * the filter controls into nullable arguments, binds the result table to rgLotes, and grows the
 * window so the grid comes into view. RecuperarInfoRps calls Filtrar again after pending batches
 * have been checked, so the grid reflects the new state.
 */
using TalsaRia;
using TalsaRia.NotasFiscais.Global;
using SyraNor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace TalsaRia.NotasFiscais.Relatorio
{
    public class frmConsultaLotesRps : RadForm
    {
        /// <summary>
        /// Code returned by the company lookup dialog. A value of 0 is treated as no choice and
        /// leaves txtCodEmpresa unchanged.
        /// </summary>
        private int iCod_Empresa;
        /// <summary>
        /// The last table returned by Filtrar and bound to rgLotes. Its first row supplies the
        /// company name shown in txtEmpresa.
        /// </summary>
        private DataTable oDt;
        /// <summary>
        /// Created on the first lookup click and reused on later ones, so each click opens the same
        /// dialog instance.
        /// </summary>
        private frmLEmpresaNf oEmpresa;
        /// <summary>
        /// Service proxy whose URL and credentials are set once in the constructor. Filtrar and
        /// rgLotes_DoubleClick share it.
        /// </summary>
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
        private IContainer components;
        private RadButton lkEmpresa;
        private GoRadMaskedEditBox txtCodEmpresa;
        private GoRadLabel lblEmpresaF;
        private GoRadDateTimePicker dtFinal;
        private GoRadLabel lblDataFin;
        private GoRadDateTimePicker dtInicial;
        private GoRadMaskedEditBox txtLote;
        private GoRadLabel lblLoteF;
        private GoRadLabel lblProtocolo;
        private RadGroupBox groupBox1;
        private GoRadLabel lblDataIni;
        private RadRadioButton rbTodos;
        private RadRadioButton rbProcessado;
        private RadRadioButton rbProcessadoErro;
        private RadRadioButton rbNaoProcessado;
        private GoRadGridView rgLotes;
        private RadGroupBox radGroupBox1;
        private GoRadLabel lblEmpresa;
        private GoRadTextBox txtEmpresa;
        private RadButton btnFiltrar;
        private RadCheckBox cbPendentes;
        private RadGroupBox radGroupBox2;
        private RadGroupBox radGroupBox3;
        private RadGroupBox radGroupBox4;
        private GoRadTextBox txtProtocolo;
        private RadButton btnAtualizarLotes;
        private RadWaitingBar waitbar;
        private GoRadLabel goRadLabel1;

        /// <summary>
        /// Empresa pre-fills the code box, and both dates are reset to the current moment,
        /// replacing the designer values. The URL is built by plain concatenation, so
        /// Path_AdministracaoWeb needs its trailing separator: for example "…/adm/" plus
        /// "wsTalsaRia.asmx".
        /// </summary>
        public frmConsultaLotesRps(string Empresa)
        {
            this.InitializeComponent();
            this.dtInicial.Value = DateTime.Now;
            this.dtFinal.Value = DateTime.Now;
            this.txtCodEmpresa.Text = Empresa;

            SyraNor.wsTalsaRia.AutenticaWs c = new SyraNor.wsTalsaRia.AutenticaWs();
            c.Usuario = SyraNor.Parametros.Usuario;
            // Both the password and the control value are passed through CryptorEngine.Encrypt
            // with true before they are stored in the header. RecuperarInfoRps repeats the same
            // two calls for GerarNfse.
            c.Senha = new CryptorEngine().Encrypt(SyraNor.Parametros.Senha, true);
            c.Controle = new CryptorEngine().Encrypt("<CONTROLE_WS>", true);
            c.ApplicationName = SyraNor.Parametros.ApplicationName;
            this.oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
            this.oComplementos.Url = SyraNor.Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            this.oComplementos.AutenticaWsValue = c;
        }

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            try
            {
                this.Filtrar();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Validacao must succeed first. An empty filter box becomes null, meaning that field is
        /// not filtered. The masked boxes hold spaces when empty ("    " with PromptChar ' '),
        /// which is why the text is trimmed before the test.
        /// </summary>
        public void Filtrar()
        {
            if (!this.Validacao())
            {
                return;
            }
            int? isql;
            if (!(this.txtCodEmpresa.Text.Trim() != string.Empty))
            {
                isql = new int?();
            }
            else
            {
                isql = new int?(Convert.ToInt32(this.txtCodEmpresa.Text));
            }
            int? ilote;
            if (!(this.txtLote.Text.Trim() != ""))
            {
                ilote = new int?();
            }
            else
            {
                ilote = new int?(Convert.ToInt32(this.txtLote.Text));
            }
            string prot = !(this.txtProtocolo.Text.Trim() != "") ? (string)null : this.txtProtocolo.Text.Trim();
            // The time of day is dropped, whatever the current culture: 11/02/2014 15:51 becomes
            // 11/02/2014 00:00.
            DateTime dataInicial = this.dtInicial.Value.Date;
            DateTime dataFinal = this.dtFinal.Value.Date;
            bool? pendentes = new bool?(this.cbPendentes.Checked);
            int? situacao = new int?();
            if (this.rbNaoProcessado.IsChecked)
                situacao = new int?(2);
            else if (this.rbProcessadoErro.IsChecked)
                situacao = new int?(3);
            else if (this.rbProcessado.IsChecked)
                situacao = new int?(4);
            try
            {
                // The id argument is null here, and pendentes is always true or false. The
                // double-click lookup does the reverse: it passes only an id and leaves everything
                // else null.
                this.oDt = this.oComplementos.LotesRps_Lista(new int?(), isql, prot, ilote, new DateTime?(dataInicial), new DateTime?(dataFinal), situacao, pendentes, Parametros.IdentifCliente, Parametros.Usuario);
                this.rgLotes.DataSource = (object)this.oDt;
                if (this.oDt.Rows.Count != 0)
                {
                    // Joins the first row's empresa and razao_social with " - ", for example "12 -
                    // Name". An empty result clears the box.
                    this.txtEmpresa.Text = this.oDt.Rows[0]["empresa"].ToString() + " - " + this.oDt.Rows[0]["razao_social"].ToString();
                }
                else
                {
                    this.txtEmpresa.Text = "";
                }
                // The form starts at a client height of 202, which hides the grid placed at y 280
                // with height 300. Resizing to the 591×635 maximum reveals it.
                this.ClientSize = new Size(591, 635);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Puts each cell's full text in its tooltip, so long wrapped values such as situacao_desc
        /// can still be read.
        /// </summary>
        private void rgLotes_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            if (e.CellElement.Value != null)
            {
                e.CellElement.ToolTipText = e.CellElement.Value.ToString();
            }
        }

        /// <summary>
        /// Only the company code is required. When it is missing, the user is told and focus
        /// returns to the box.
        /// </summary>
        private bool Validacao()
        {
            if (this.txtCodEmpresa.Text.Trim() == "")
            {
                RadMessageBox.Show("Código da empresa não foi informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                this.txtCodEmpresa.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The finally block reads pCodigo_Retorno even when ShowDialog throws, and copies it into
        /// the box only when it is non-zero.
        /// </summary>
        private void lkEmpresa_Click(object sender, EventArgs e)
        {
            if (this.oEmpresa == null)
            {
                this.oEmpresa = new frmLEmpresaNf();
            }
            try
            {
                this.oEmpresa.ShowDialog();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                this.iCod_Empresa = this.oEmpresa.pCodigo_Retorno;
                if (this.iCod_Empresa != 0)
                {
                    this.txtCodEmpresa.Text = this.iCod_Empresa.ToString();
                }
            }
        }

        /// <summary>
        /// Repeats the company-code check inline because RecuperarInfoRps does not call Validacao.
        /// Errors are shown rather than passed on.
        /// </summary>
        private void btnAtualizarLotes_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.txtCodEmpresa.Text.Trim() == "")
                {
                    RadMessageBox.Show("Código da empresa não informado.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return;
                }
                this.RecuperarInfoRps();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Users who fail the UsuarioAdministrador check for 89 pass their own user name to
        /// GerarNfse, while others pass an empty string. A non-empty IdentifCliente selects the
        /// longer constructor, which takes null dates and ints plus the client id.
        /// </summary>
        protected void RecuperarInfoRps()
        {
            GerarNfse oGerarNfse = (GerarNfse)null;
            try
            {
                int iempresa = Convert.ToInt32(this.txtCodEmpresa.Text.Trim());
                string str = string.Empty;
                if (!MDIPrincipal._Autentica.UsuarioAdministrador(MDIPrincipal._Application, 89, MDIPrincipal._Usuario, Parametros.IdentifCliente))
                    str = MDIPrincipal._Usuario;
                oGerarNfse = !string.IsNullOrEmpty(Parametros.IdentifCliente) 
                    ? new GerarNfse(iempresa, new DateTime?(), new DateTime?(), new int?(), new int?(), str, (string)null, Parametros.Path_AdministracaoWeb, new CryptorEngine().Encrypt(Parametros.Senha, true), new CryptorEngine().Encrypt("<CONTROLE_WS>", true), Parametros.ApplicationName, Parametros.Usuario, Parametros.IdentifCliente) 
                    : new GerarNfse(iempresa, str, (string)null, Parametros.Path_AdministracaoWeb, new CryptorEngine().Encrypt(Parametros.Senha, true), new CryptorEngine().Encrypt("<CONTROLE_WS>", true), Parametros.ApplicationName, Parametros.Usuario);
                // VerificarLotesPendentes answers with the string "0" when nothing is pending.
                // Otherwise the grid is re-queried through Filtrar before LoteComOcorrencia
                // decides which message appears.
                if (oGerarNfse.VerificarLotesPendentes() == "0")
                    MessageBox.Show("Nenhum lote pendente encontrado.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                else
                {
                    this.Filtrar();
                    if (oGerarNfse.LoteComOcorrencia)
                        MessageBox.Show("Alguns lotes foram processados com ocorrência. Verifique!.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    else
                        MessageBox.Show("Situação dos lotes RPS pendentes atualizado com sucesso.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs whatever the outcome, so the buttons are visible again and the wait bar is
                // hidden and stopped.
                this.LigaDesligaBarra(false);
                oGerarNfse = (GerarNfse)null;
            }
        }

        /// <summary>
        /// Moves the wait bar to the button row's Y (171) so it sits where the buttons were. True
        /// hides both buttons and starts the bar; false reverses this. Refresh repaints before any
        /// following work.
        /// </summary>
        private void LigaDesligaBarra(bool bStatus)
        {
            int y = this.btnAtualizarLotes.Location.Y;
            this.waitbar.Location = new Point(this.waitbar.Location.X, y);
            this.btnAtualizarLotes.Visible = this.btnFiltrar.Visible = !bStatus;
            this.waitbar.Visible = bStatus;
            this.Refresh();
            if (bStatus)
            {
                this.waitbar.StartWaiting();
            }
            else
            {
                this.waitbar.StopWaiting();
            }
        }

        private void rgLotes_RowFormatting(object sender, RowFormattingEventArgs e)
        {
            // Fixed row height of 20 for every row; row resizing is also disabled in the designer.
            e.RowElement.RowInfo.Height = 20;
        }

        /// <summary>
        /// Reloads a single batch by its hidden id column. Batches in situation 2 or 3 are skipped,
        /// as is a row whose arq_xml is not a byte array (DBNull, for example). In each of those
        /// cases nothing is saved.
        /// </summary>
        private void rgLotes_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if ((sender as GoRadGridView).SelectedRows.Count == 0)
                {
                    return;
                }
                string str = (sender as GoRadGridView).SelectedRows[0].Cells["id"].Value.ToString();
                DataTable dataTable = this.oComplementos.LotesRps_Lista(new int?(Convert.ToInt32(str)), new int?(), (string)null, new int?(), new DateTime?(), new DateTime?(), new int?(), new bool?(), Parametros.IdentifCliente, Parametros.Usuario);
                if (dataTable.Rows.Count == 0)
                {
                    return;
                }
                string sit = dataTable.Rows[0]["situacao"].ToString();
                if (sit.Trim() == "2" || sit.Trim() == "3")
                {
                    return;
                }
                if (dataTable.Rows[0]["arq_xml"] is byte[])
                {
                    byte[] data = dataTable.Rows[0]["arq_xml"] as byte[];
                    XmlDocument oDoc = new XmlDocument();
                    // With no resolver, Load does not fetch external resources referenced by the
                    // stored XML.
                    oDoc.XmlResolver = null;
                    MemoryStream stream = new MemoryStream(data);
                    oDoc.Load((Stream)stream);
                    this.SalvarArquivoXML(oDoc);
                }
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Saves only when the user confirms with a non-empty file name. The dialog is disposed
        /// afterwards in either case.
        /// </summary>
        protected void SalvarArquivoXML(XmlDocument oDoc)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "XML (*.xml)|*.xml";
            dialog.Title = "Salvar arquivo xml";
            dialog.CheckPathExists = true;
            if (dialog.ShowDialog() == DialogResult.OK && dialog.FileName != "")
            {
                oDoc.Save(dialog.FileName);
                MessageBox.Show("Xml salvo com sucesso.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Disposes designer-created components only when called with disposing true, then lets
        /// RadForm release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: hidden column "id" feeds the double-click lookup. The grid has a sort
        /// descriptor on situacao_desc while user sorting is disabled. The form is limited to
        /// between 232 and 635 pixels high.
        /// </summary>
        private void InitializeComponent()
        {
            GridViewTextBoxColumn gridViewTextBoxColumn1 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn2 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn3 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn4 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn5 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn6 = new GridViewTextBoxColumn();
            Telerik.WinControls.Data.SortDescriptor sortDescriptor1 = new Telerik.WinControls.Data.SortDescriptor();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(frmConsultaLotesRps));
            this.lkEmpresa = new RadButton();
            this.txtCodEmpresa = new GoRadMaskedEditBox();
            this.lblEmpresaF = new GoRadLabel();
            this.dtFinal = new GoRadDateTimePicker();
            this.lblDataFin = new GoRadLabel();
            this.dtInicial = new GoRadDateTimePicker();
            this.radGroupBox4 = new RadGroupBox();
            this.txtProtocolo = new GoRadTextBox();
            this.txtLote = new GoRadMaskedEditBox();
            this.lblProtocolo = new GoRadLabel();
            this.lblLoteF = new GoRadLabel();
            this.radGroupBox3 = new RadGroupBox();
            this.rbNaoProcessado = new RadRadioButton();
            this.rbProcessadoErro = new RadRadioButton();
            this.rbTodos = new RadRadioButton();
            this.rbProcessado = new RadRadioButton();
            this.radGroupBox2 = new RadGroupBox();
            this.cbPendentes = new RadCheckBox();
            this.groupBox1 = new RadGroupBox();
            this.lblDataIni = new GoRadLabel();
            this.rgLotes = new GoRadGridView();
            this.radGroupBox1 = new RadGroupBox();
            this.txtEmpresa = new GoRadTextBox();
            this.lblEmpresa = new GoRadLabel();
            this.btnFiltrar = new RadButton();
            this.btnAtualizarLotes = new RadButton();
            this.waitbar = new RadWaitingBar();
            this.goRadLabel1 = new GoRadLabel();
            this.lkEmpresa.BeginInit();
            this.txtCodEmpresa.BeginInit();
            this.lblEmpresaF.BeginInit();
            this.dtFinal.BeginInit();
            this.lblDataFin.BeginInit();
            this.dtInicial.BeginInit();
            this.radGroupBox4.BeginInit();
            this.radGroupBox4.SuspendLayout();
            this.txtProtocolo.BeginInit();
            this.txtLote.BeginInit();
            this.lblProtocolo.BeginInit();
            this.lblLoteF.BeginInit();
            this.radGroupBox3.BeginInit();
            this.radGroupBox3.SuspendLayout();
            this.rbNaoProcessado.BeginInit();
            this.rbProcessadoErro.BeginInit();
            this.rbTodos.BeginInit();
            this.rbProcessado.BeginInit();
            this.radGroupBox2.BeginInit();
            this.radGroupBox2.SuspendLayout();
            this.cbPendentes.BeginInit();
            this.groupBox1.BeginInit();
            this.groupBox1.SuspendLayout();
            this.lblDataIni.BeginInit();
            this.rgLotes.BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.rgLotes.MasterTemplate).BeginInit();
            this.radGroupBox1.BeginInit();
            this.radGroupBox1.SuspendLayout();
            this.txtEmpresa.BeginInit();
            this.lblEmpresa.BeginInit();
            this.btnFiltrar.BeginInit();
            this.btnAtualizarLotes.BeginInit();
            this.waitbar.BeginInit();
            this.goRadLabel1.BeginInit();
            this.BeginInit();
            this.SuspendLayout();
            this.lkEmpresa.DisplayStyle = DisplayStyle.Text;
            this.lkEmpresa.Image = (Image)TalsaRia.Properties.Resources.btnSelecionar;
            this.lkEmpresa.ImageAlignment = ContentAlignment.MiddleCenter;
            this.lkEmpresa.Location = new Point(121, 5);
            this.lkEmpresa.Name = "lkEmpresa";
            this.lkEmpresa.Size = new Size(24, 22);
            this.lkEmpresa.TabIndex = 2;
            this.lkEmpresa.Text = "...";
            this.lkEmpresa.Click += new EventHandler(this.lkEmpresa_Click);
            this.txtCodEmpresa.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtCodEmpresa.Location = new Point(69, 9);
            this.txtCodEmpresa.Mask = "0000";
            this.txtCodEmpresa.MaskType = MaskType.Standard;
            this.txtCodEmpresa.Name = "txtCodEmpresa";
            this.txtCodEmpresa.PromptChar = ' ';
            this.txtCodEmpresa.Size = new Size(48, 18);
            this.txtCodEmpresa.TabIndex = 1;
            this.txtCodEmpresa.TabStop = false;
            this.txtCodEmpresa.Text = "    ";
            this.lblEmpresaF.Location = new Point(15, 9);
            this.lblEmpresaF.Name = "lblEmpresaF";
            this.lblEmpresaF.Size = new Size(51, 18);
            this.lblEmpresaF.TabIndex = 0;
            this.lblEmpresaF.Text = "Empresa:";
            this.dtFinal.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.dtFinal.Format = DateTimePickerFormat.Short;
            this.dtFinal.Location = new Point(176, 21);
            this.dtFinal.Name = "dtFinal";
            this.dtFinal.Size = new Size(85, 18);
            this.dtFinal.TabIndex = 3;
            this.dtFinal.TabStop = false;
            this.dtFinal.Text = "11/02/2014";
            this.dtFinal.Value = new DateTime(2014, 2, 11, 15, 51, 9, 911);
            this.lblDataFin.Location = new Point(146, 21);
            this.lblDataFin.Name = "lblDataFin";
            this.lblDataFin.Size = new Size(24, 18);
            this.lblDataFin.TabIndex = 2;
            this.lblDataFin.Text = "até:";
            this.dtInicial.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.dtInicial.Format = DateTimePickerFormat.Short;
            this.dtInicial.Location = new Point(46, 21);
            this.dtInicial.Name = "dtInicial";
            this.dtInicial.Size = new Size(85, 18);
            this.dtInicial.TabIndex = 1;
            this.dtInicial.TabStop = false;
            this.dtInicial.Text = "11/02/2014";
            this.dtInicial.Value = new DateTime(2014, 2, 11, 15, 51, 9, 929);
            this.radGroupBox4.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBox4.Controls.Add((Control)this.txtProtocolo);
            this.radGroupBox4.Controls.Add((Control)this.lblEmpresaF);
            this.radGroupBox4.Controls.Add((Control)this.txtCodEmpresa);
            this.radGroupBox4.Controls.Add((Control)this.lkEmpresa);
            this.radGroupBox4.Controls.Add((Control)this.txtLote);
            this.radGroupBox4.Controls.Add((Control)this.lblProtocolo);
            this.radGroupBox4.Controls.Add((Control)this.lblLoteF);
            this.radGroupBox4.HeaderText = "";
            this.radGroupBox4.Location = new Point(12, 6);
            this.radGroupBox4.Name = "radGroupBox4";
            this.radGroupBox4.Size = new Size(559, 41);
            this.radGroupBox4.TabIndex = 0;
            this.radGroupBox4.TabStop = false;
            this.txtProtocolo.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtProtocolo.Location = new Point(246, 9);
            this.txtProtocolo.MaxLength = 10;
            this.txtProtocolo.Name = "txtProtocolo";
            this.txtProtocolo.Size = new Size(70, 18);
            this.txtProtocolo.TabIndex = 4;
            this.txtLote.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtLote.Location = new Point(430, 9);
            this.txtLote.Mask = "000000";
            this.txtLote.MaskType = MaskType.Standard;
            this.txtLote.Name = "txtLote";
            this.txtLote.PromptChar = ' ';
            this.txtLote.Size = new Size(48, 18);
            this.txtLote.TabIndex = 6;
            this.txtLote.TabStop = false;
            this.txtLote.Text = "      ";
            this.lblProtocolo.Location = new Point(183, 9);
            this.lblProtocolo.Name = "lblProtocolo";
            this.lblProtocolo.Size = new Size(57, 18);
            this.lblProtocolo.TabIndex = 3;
            this.lblProtocolo.Text = "Protocolo:";
            this.lblLoteF.Location = new Point(394, 9);
            this.lblLoteF.Name = "lblLoteF";
            this.lblLoteF.Size = new Size(30, 18);
            this.lblLoteF.TabIndex = 5;
            this.lblLoteF.Text = "Lote:";
            this.radGroupBox3.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBox3.Controls.Add((Control)this.rbNaoProcessado);
            this.radGroupBox3.Controls.Add((Control)this.rbProcessadoErro);
            this.radGroupBox3.Controls.Add((Control)this.rbTodos);
            this.radGroupBox3.Controls.Add((Control)this.rbProcessado);
            this.radGroupBox3.HeaderText = "Situação do Lote";
            this.radGroupBox3.Location = new Point(12, 109);
            this.radGroupBox3.Name = "radGroupBox3";
            this.radGroupBox3.Size = new Size(559, 50);
            this.radGroupBox3.TabIndex = 3;
            this.radGroupBox3.TabStop = false;
            this.radGroupBox3.Text = "Situação do Lote";
            this.rbNaoProcessado.Location = new Point(24, 21);
            this.rbNaoProcessado.Name = "rbNaoProcessado";
            this.rbNaoProcessado.Size = new Size(101, 18);
            this.rbNaoProcessado.TabIndex = 0;
            this.rbNaoProcessado.Text = "Não Processado";
            this.rbProcessadoErro.Location = new Point(153, 21);
            this.rbProcessadoErro.Name = "rbProcessadoErro";
            this.rbProcessadoErro.Size = new Size(125, 18);
            this.rbProcessadoErro.TabIndex = 1;
            this.rbProcessadoErro.Text = "Processado com erro";
            this.rbTodos.Location = new Point(479, 21);
            this.rbTodos.Name = "rbTodos";
            this.rbTodos.Size = new Size(51, 18);
            this.rbTodos.TabIndex = 3;
            this.rbTodos.TabStop = true;
            this.rbTodos.Text = "Todos";
            this.rbTodos.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.rbProcessado.Location = new Point(311, 21);
            this.rbProcessado.Name = "rbProcessado";
            this.rbProcessado.Size = new Size(148, 18);
            this.rbProcessado.TabIndex = 2;
            this.rbProcessado.Text = "Processados com sucesso";
            this.radGroupBox2.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add((Control)this.cbPendentes);
            this.radGroupBox2.HeaderText = "Opção";
            this.radGroupBox2.Location = new Point(290, 53);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Size = new Size(279, 50);
            this.radGroupBox2.TabIndex = 2;
            this.radGroupBox2.TabStop = false;
            this.radGroupBox2.Text = "Opção";
            this.cbPendentes.Location = new Point(51, 21);
            this.cbPendentes.Name = "cbPendentes";
            this.cbPendentes.Size = new Size(176, 18);
            this.cbPendentes.TabIndex = 0;
            this.cbPendentes.Text = "Listar somente lotes pendentes";
            this.groupBox1.AccessibleRole = AccessibleRole.Grouping;
            this.groupBox1.Controls.Add((Control)this.dtFinal);
            this.groupBox1.Controls.Add((Control)this.lblDataFin);
            this.groupBox1.Controls.Add((Control)this.dtInicial);
            this.groupBox1.Controls.Add((Control)this.lblDataIni);
            this.groupBox1.HeaderText = "Período";
            this.groupBox1.Location = new Point(11, 53);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(274, 50);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Período";
            this.lblDataIni.Location = new Point(15, 21);
            this.lblDataIni.Name = "lblDataIni";
            this.lblDataIni.Size = new Size(21, 18);
            this.lblDataIni.TabIndex = 0;
            this.lblDataIni.Text = "de:";
            this.rgLotes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rgLotes.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this.rgLotes.Cursor = Cursors.Default;
            this.rgLotes.Font = new Font("Segoe UI", 8.25f);
            this.rgLotes.ForeColor = System.Drawing.Color.Black;
            this.rgLotes.ImeMode = ImeMode.NoControl;
            this.rgLotes.Location = new Point(13, 280);
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowAddNewRow = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowColumnChooser = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowColumnReorder = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowColumnResize = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowDeleteRow = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowDragToGroup = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowEditRow = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).AllowRowResize = false;
            gridViewTextBoxColumn1.FieldName = "id";
            gridViewTextBoxColumn1.HeaderText = "id";
            gridViewTextBoxColumn1.IsVisible = false;
            gridViewTextBoxColumn1.Name = "id";
            gridViewTextBoxColumn1.VisibleInColumnChooser = false;
            gridViewTextBoxColumn2.AllowGroup = false;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.FieldName = "protocolo";
            gridViewTextBoxColumn2.HeaderText = "Protocolo";
            gridViewTextBoxColumn2.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.MaxWidth = 70;
            gridViewTextBoxColumn2.MinWidth = 70;
            gridViewTextBoxColumn2.Multiline = true;
            gridViewTextBoxColumn2.Name = "protocolo";
            gridViewTextBoxColumn2.TextAlignment = ContentAlignment.MiddleRight;
            gridViewTextBoxColumn2.Width = 70;
            gridViewTextBoxColumn2.WrapText = true;
            gridViewTextBoxColumn3.EnableExpressionEditor = false;
            gridViewTextBoxColumn3.FieldName = "lote";
            gridViewTextBoxColumn3.HeaderText = "Lote";
            gridViewTextBoxColumn3.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "lote";
            gridViewTextBoxColumn3.Width = 70;
            gridViewTextBoxColumn4.EnableExpressionEditor = false;
            gridViewTextBoxColumn4.FieldName = "data_envio";
            gridViewTextBoxColumn4.HeaderText = "Envio";
            gridViewTextBoxColumn4.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "data_envio";
            gridViewTextBoxColumn4.Width = 113;
            gridViewTextBoxColumn5.EnableExpressionEditor = false;
            gridViewTextBoxColumn5.FieldName = "situacao_desc";
            gridViewTextBoxColumn5.HeaderText = "Situacao";
            gridViewTextBoxColumn5.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "situacao_desc";
            gridViewTextBoxColumn5.SortOrder = RadSortOrder.Ascending;
            gridViewTextBoxColumn5.StretchVertically = false;
            gridViewTextBoxColumn5.Width = 200;
            gridViewTextBoxColumn5.WrapText = true;
            gridViewTextBoxColumn6.EnableExpressionEditor = false;
            gridViewTextBoxColumn6.FieldName = "rps_ids";
            gridViewTextBoxColumn6.HeaderText = "Rps";
            gridViewTextBoxColumn6.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "rps_ids";
            gridViewTextBoxColumn6.Width = 90;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[6]
            {
        gridViewTextBoxColumn1,
        gridViewTextBoxColumn2,
        gridViewTextBoxColumn3,
        gridViewTextBoxColumn4,
        gridViewTextBoxColumn5,
        gridViewTextBoxColumn6
            });
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).EnableGrouping = false;
            ((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).EnableSorting = false;
            sortDescriptor1.PropertyName = "situacao_desc";
            ((Telerik.Collections.Generic.NotifyCollection<Telerik.WinControls.Data.SortDescriptor>)((Telerik.WinControls.UI.GridViewTemplate)this.rgLotes.MasterTemplate).SortDescriptors).AddRange(new Telerik.WinControls.Data.SortDescriptor[1]
            {
        sortDescriptor1
            });
            this.rgLotes.MaximumSize = new Size(560, 300);
            this.rgLotes.MinimumSize = new Size(560, 300);
            this.rgLotes.Name = "rgLotes";
            this.rgLotes.ReadOnly = true;
            this.rgLotes.RightToLeft = RightToLeft.No;
            this.rgLotes.RootElement.MaxSize = new Size(560, 300);
            this.rgLotes.RootElement.MinSize = new Size(560, 300);
            this.rgLotes.Size = new Size(560, 300);
            this.rgLotes.TabIndex = 7;
            this.rgLotes.RowFormatting += new RowFormattingEventHandler(this.rgLotes_RowFormatting);
            this.rgLotes.CellFormatting += new CellFormattingEventHandler(this.rgLotes_CellFormatting);
            this.rgLotes.DoubleClick += new EventHandler(this.rgLotes_DoubleClick);
            this.radGroupBox1.AccessibleRole = AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add((Control)this.txtEmpresa);
            this.radGroupBox1.Controls.Add((Control)this.lblEmpresa);
            this.radGroupBox1.HeaderText = "Empresa";
            this.radGroupBox1.Location = new Point(13, 224);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new Size(558, 50);
            this.radGroupBox1.TabIndex = 6;
            this.radGroupBox1.TabStop = false;
            this.radGroupBox1.Text = "Empresa";
            this.txtEmpresa.BackColor = System.Drawing.Color.Gray;
            this.txtEmpresa.EnableGestures = false;
            this.txtEmpresa.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtEmpresa.ForeColor = System.Drawing.Color.White;
            this.txtEmpresa.Location = new Point(24, 21);
            this.txtEmpresa.Name = "txtEmpresa";
            this.txtEmpresa.ReadOnly = true;
            this.txtEmpresa.Size = new Size(506, 18);
            this.txtEmpresa.TabIndex = 0;
            ((Telerik.WinControls.UI.RadTextBoxBase)this.txtEmpresa).TabStop = false;
            this.lblEmpresa.Location = new Point(73, 24);
            this.lblEmpresa.Name = "lblEmpresa";
            this.lblEmpresa.Size = new Size(2, 2);
            this.lblEmpresa.TabIndex = 1;
            this.btnFiltrar.Image = (Image)TalsaRia.Properties.Resources.btnSelecionar;
            this.btnFiltrar.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new Point(185, 171);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new Size(85, 23);
            this.btnFiltrar.TabIndex = 4;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnFiltrar.Click += new EventHandler(this.btnFiltrar_Click);
            this.btnAtualizarLotes.Image = (Image)TalsaRia.Properties.Resources.atualiza;
            this.btnAtualizarLotes.ImageAlignment = ContentAlignment.MiddleCenter;
            this.btnAtualizarLotes.Location = new Point(276, 171);
            this.btnAtualizarLotes.Name = "btnAtualizarLotes";
            this.btnAtualizarLotes.Size = new Size(130, 23);
            this.btnAtualizarLotes.TabIndex = 5;
            this.btnAtualizarLotes.Text = "Consultar retorno";
            this.btnAtualizarLotes.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnAtualizarLotes.Click += new EventHandler(this.btnAtualizarLotes_Click);
            this.waitbar.Location = new Point(133, 608);
            this.waitbar.Name = "waitbar";
            this.waitbar.ShowText = true;
            this.waitbar.Size = new Size(280, 23);
            this.waitbar.TabIndex = 4;
            this.waitbar.Text = "Processando, por favor aguarde!";
            this.waitbar.WaitingIndicatorSize = new Size(50, 30);
            this.goRadLabel1.ForeColor = System.Drawing.Color.Red;
            this.goRadLabel1.Location = new Point(85, 582);
            this.goRadLabel1.Name = "goRadLabel1";
            this.goRadLabel1.Size = new Size(395, 18);
            this.goRadLabel1.TabIndex = 4;
            this.goRadLabel1.Text = "* Para visualizar o arquivo xml recebido dê um duplo clique na linha desejada.";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(583, 202);
            this.Controls.Add((Control)this.goRadLabel1);
            this.Controls.Add((Control)this.waitbar);
            this.Controls.Add((Control)this.btnAtualizarLotes);
            this.Controls.Add((Control)this.radGroupBox3);
            this.Controls.Add((Control)this.radGroupBox4);
            this.Controls.Add((Control)this.radGroupBox2);
            this.Controls.Add((Control)this.btnFiltrar);
            this.Controls.Add((Control)this.groupBox1);
            this.Controls.Add((Control)this.radGroupBox1);
            this.Controls.Add((Control)this.rgLotes);
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.MaximumSize = new Size(591, 635);
            this.MinimumSize = new Size(591, 232);
            this.Name = "frmConsultaLotesRps";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new Size(591, 635);
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Consultar Lotes RPS";
            this.ThemeName = "ControlDefault";
            this.lkEmpresa.EndInit();
            this.txtCodEmpresa.EndInit();
            this.lblEmpresaF.EndInit();
            this.dtFinal.EndInit();
            this.lblDataFin.EndInit();
            this.dtInicial.EndInit();
            this.radGroupBox4.EndInit();
            this.radGroupBox4.ResumeLayout(false);
            this.radGroupBox4.PerformLayout();
            this.txtProtocolo.EndInit();
            this.txtLote.EndInit();
            this.lblProtocolo.EndInit();
            this.lblLoteF.EndInit();
            this.radGroupBox3.EndInit();
            this.radGroupBox3.ResumeLayout(false);
            this.radGroupBox3.PerformLayout();
            this.rbNaoProcessado.EndInit();
            this.rbProcessadoErro.EndInit();
            this.rbTodos.EndInit();
            this.rbProcessado.EndInit();
            this.radGroupBox2.EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            this.cbPendentes.EndInit();
            this.groupBox1.EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.lblDataIni.EndInit();
            ((System.ComponentModel.ISupportInitialize)this.rgLotes.MasterTemplate).EndInit();
            this.rgLotes.EndInit();
            this.radGroupBox1.EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            this.txtEmpresa.EndInit();
            this.lblEmpresa.EndInit();
            this.btnFiltrar.EndInit();
            this.btnAtualizarLotes.EndInit();
            this.waitbar.EndInit();
            this.goRadLabel1.EndInit();
            this.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

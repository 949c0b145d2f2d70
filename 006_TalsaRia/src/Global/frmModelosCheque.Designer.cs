namespace TalsaRia.Global
{
    partial class frmModelosCheque
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn2 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn3 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn4 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmModelosCheque));
            this.pnlBanco = new Telerik.WinControls.UI.RadPanel();
            this.btnEditarBancoMatricial = new Telerik.WinControls.UI.RadButton();
            this.btnExportarBanco = new Telerik.WinControls.UI.RadButton();
            this.btnImportarBanco = new Telerik.WinControls.UI.RadButton();
            this.btnEditarBancoLaserJato = new Telerik.WinControls.UI.RadButton();
            this.rgBancos = new Telerik.WinControls.UI.RadGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlExportar = new Telerik.WinControls.UI.RadPanel();
            this.groupBox3 = new Telerik.WinControls.UI.RadGroupBox();
            this.txtNomeArquivo = new GoRadTextBox();
            this.rblMatricialExp = new System.Windows.Forms.RadioButton();
            this.goRadLabel2 = new GoRadLabel();
            this.rblLaserJatoExp = new System.Windows.Forms.RadioButton();
            this.btnProcurarExp = new Telerik.WinControls.UI.RadButton();
            this.btnCancelarExp = new Telerik.WinControls.UI.RadButton();
            this.txtPasta = new GoRadTextBox();
            this.btnOkExp = new Telerik.WinControls.UI.RadButton();
            this.label5 = new GoRadLabel();
            this.pnlImportar = new Telerik.WinControls.UI.RadPanel();
            this.groupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.rblMatricial = new System.Windows.Forms.RadioButton();
            this.rblLaserJato = new System.Windows.Forms.RadioButton();
            this.btnProcurar = new Telerik.WinControls.UI.RadButton();
            this.btnImportar_Cancelar = new Telerik.WinControls.UI.RadButton();
            this.txtArquivo = new GoRadTextBox();
            this.btnImportar_Gravar = new Telerik.WinControls.UI.RadButton();
            this.goRadLabel1 = new GoRadLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnEditarContaMatricial = new Telerik.WinControls.UI.RadButton();
            this.btnEditarContaLaserJato = new Telerik.WinControls.UI.RadButton();
            this.rgContas = new Telerik.WinControls.UI.RadGridView();
            this.btnExportarContaLaserJato = new Telerik.WinControls.UI.RadButton();
            this.btnImportarContaLaserJato = new Telerik.WinControls.UI.RadButton();
            this.pnlConta = new Telerik.WinControls.UI.RadPanel();
            this.radPanel2 = new Telerik.WinControls.UI.RadPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.btnExcluirContaMatricial = new Telerik.WinControls.UI.RadButton();
            this.btnExportarContaMatricial = new Telerik.WinControls.UI.RadButton();
            this.btnImportarContaMatricial = new Telerik.WinControls.UI.RadButton();
            this.radPanel1 = new Telerik.WinControls.UI.RadPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.btnExcluirContaLaserJato = new Telerik.WinControls.UI.RadButton();
            this.label2 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pnlBanco)).BeginInit();
            this.pnlBanco.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarBancoMatricial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportarBanco)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportarBanco)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarBancoLaserJato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgBancos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlExportar)).BeginInit();
            this.pnlExportar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeArquivo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.goRadLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurarExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancelarExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOkExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlImportar)).BeginInit();
            this.pnlImportar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Cancelar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtArquivo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Gravar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.goRadLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarContaMatricial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarContaLaserJato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgContas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportarContaLaserJato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportarContaLaserJato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlConta)).BeginInit();
            this.pnlConta.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel2)).BeginInit();
            this.radPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluirContaMatricial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportarContaMatricial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportarContaMatricial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).BeginInit();
            this.radPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluirContaLaserJato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBanco
            // 
            this.pnlBanco.Controls.Add(this.btnEditarBancoMatricial);
            this.pnlBanco.Controls.Add(this.btnExportarBanco);
            this.pnlBanco.Controls.Add(this.btnImportarBanco);
            this.pnlBanco.Controls.Add(this.btnEditarBancoLaserJato);
            this.pnlBanco.Controls.Add(this.rgBancos);
            this.pnlBanco.Controls.Add(this.label1);
            this.pnlBanco.Location = new System.Drawing.Point(5, 8);
            this.pnlBanco.MaximumSize = new System.Drawing.Size(635, 228);
            this.pnlBanco.MinimumSize = new System.Drawing.Size(635, 228);
            this.pnlBanco.Name = "pnlBanco";
            this.pnlBanco.RootElement.MaxSize = new System.Drawing.Size(635, 228);
            this.pnlBanco.RootElement.MinSize = new System.Drawing.Size(635, 228);
            this.pnlBanco.Size = new System.Drawing.Size(635, 228);
            this.pnlBanco.TabIndex = 1;
            // 
            // btnEditarBancoMatricial
            // 
            this.btnEditarBancoMatricial.Image = global::TalsaRia.Properties.Resources.Edit;
            this.btnEditarBancoMatricial.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnEditarBancoMatricial.Location = new System.Drawing.Point(149, 196);
            this.btnEditarBancoMatricial.Name = "btnEditarBancoMatricial";
            this.btnEditarBancoMatricial.Size = new System.Drawing.Size(100, 23);
            this.btnEditarBancoMatricial.TabIndex = 8;
            this.btnEditarBancoMatricial.Text = "Matricial";
            this.btnEditarBancoMatricial.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnEditarBancoMatricial, "Alterar modelo Matricial do banco");
            this.btnEditarBancoMatricial.Click += new System.EventHandler(this.btnEditarBancoMatricial_Click);
            // 
            // btnExportarBanco
            // 
            this.btnExportarBanco.Image = global::TalsaRia.Properties.Resources.export;
            this.btnExportarBanco.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExportarBanco.Location = new System.Drawing.Point(374, 196);
            this.btnExportarBanco.Name = "btnExportarBanco";
            this.btnExportarBanco.Size = new System.Drawing.Size(120, 23);
            this.btnExportarBanco.TabIndex = 8;
            this.btnExportarBanco.Text = "Exportar modelo";
            this.btnExportarBanco.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExportarBanco, "Exportar modelo do banco");
            this.btnExportarBanco.Click += new System.EventHandler(this.btnExportarBanco_Click);
            // 
            // btnImportarBanco
            // 
            this.btnImportarBanco.Image = global::TalsaRia.Properties.Resources.import;
            this.btnImportarBanco.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportarBanco.Location = new System.Drawing.Point(502, 196);
            this.btnImportarBanco.Name = "btnImportarBanco";
            this.btnImportarBanco.Size = new System.Drawing.Size(120, 23);
            this.btnImportarBanco.TabIndex = 9;
            this.btnImportarBanco.Text = "Importar modelo";
            this.btnImportarBanco.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnImportarBanco, "Importar modelo para o banco");
            this.btnImportarBanco.Click += new System.EventHandler(this.btnImportarBanco_Click);
            // 
            // btnEditarBancoLaserJato
            // 
            this.btnEditarBancoLaserJato.Image = global::TalsaRia.Properties.Resources.Edit;
            this.btnEditarBancoLaserJato.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnEditarBancoLaserJato.Location = new System.Drawing.Point(7, 196);
            this.btnEditarBancoLaserJato.Name = "btnEditarBancoLaserJato";
            this.btnEditarBancoLaserJato.Size = new System.Drawing.Size(136, 23);
            this.btnEditarBancoLaserJato.TabIndex = 7;
            this.btnEditarBancoLaserJato.Text = "Laser / Jato de Tinta";
            this.btnEditarBancoLaserJato.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnEditarBancoLaserJato, "Alterar modelo Laser / Jato de Tinta do banco");
            this.btnEditarBancoLaserJato.Click += new System.EventHandler(this.btnEditarBancoLaserJato_Click);
            // 
            // rgBancos
            // 
            this.rgBancos.AllowDrop = true;
            this.rgBancos.EnableHotTracking = false;
            this.rgBancos.Location = new System.Drawing.Point(7, 25);
            this.rgBancos.MasterTemplate.AllowAddNewRow = false;
            this.rgBancos.MasterTemplate.AllowCellContextMenu = false;
            this.rgBancos.MasterTemplate.AllowColumnChooser = false;
            this.rgBancos.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.rgBancos.MasterTemplate.AllowColumnReorder = false;
            this.rgBancos.MasterTemplate.AllowColumnResize = false;
            this.rgBancos.MasterTemplate.AllowDeleteRow = false;
            this.rgBancos.MasterTemplate.AllowDragToGroup = false;
            this.rgBancos.MasterTemplate.AllowEditRow = false;
            this.rgBancos.MasterTemplate.AllowRowResize = false;
            this.rgBancos.MasterTemplate.AutoExpandGroups = true;
            this.rgBancos.MasterTemplate.AutoGenerateColumns = false;
            gridViewTextBoxColumn1.FieldName = "codBanco";
            gridViewTextBoxColumn1.HeaderText = "Código";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "codBanco";
            gridViewTextBoxColumn1.Width = 83;
            gridViewTextBoxColumn2.FieldName = "nomeBanco";
            gridViewTextBoxColumn2.HeaderText = "Nome";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "nomeBanco";
            gridViewTextBoxColumn2.Width = 437;
            gridViewCheckBoxColumn1.FieldName = "modelo_laser_jato";
            gridViewCheckBoxColumn1.HeaderText = "L";
            gridViewCheckBoxColumn1.Name = "possuiLaserJato";
            gridViewCheckBoxColumn1.Width = 30;
            gridViewCheckBoxColumn2.FieldName = "modelo_matricial";
            gridViewCheckBoxColumn2.HeaderText = "M";
            gridViewCheckBoxColumn2.Name = "possuiMatricial";
            gridViewCheckBoxColumn2.Width = 30;
            this.rgBancos.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewCheckBoxColumn1,
            gridViewCheckBoxColumn2});
            this.rgBancos.MasterTemplate.EnableGrouping = false;
            this.rgBancos.MasterTemplate.EnableSorting = false;
            this.rgBancos.MaximumSize = new System.Drawing.Size(615, 165);
            this.rgBancos.MinimumSize = new System.Drawing.Size(615, 165);
            this.rgBancos.Name = "rgBancos";
            this.rgBancos.ReadOnly = true;
            this.rgBancos.RootElement.MaxSize = new System.Drawing.Size(615, 165);
            this.rgBancos.RootElement.MinSize = new System.Drawing.Size(615, 165);
            this.rgBancos.Size = new System.Drawing.Size(615, 165);
            this.rgBancos.TabIndex = 0;
            this.rgBancos.SelectionChanged += new System.EventHandler(this.rgBancos_SelectionChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(7, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Bancos";
            // 
            // pnlExportar
            // 
            this.pnlExportar.Controls.Add(this.groupBox3);
            this.pnlExportar.Location = new System.Drawing.Point(653, 8);
            this.pnlExportar.Name = "pnlExportar";
            this.pnlExportar.Size = new System.Drawing.Size(635, 190);
            this.pnlExportar.TabIndex = 8;
            this.pnlExportar.Visible = false;
            // 
            // groupBox3
            // 
            this.groupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox3.Controls.Add(this.txtNomeArquivo);
            this.groupBox3.Controls.Add(this.rblMatricialExp);
            this.groupBox3.Controls.Add(this.goRadLabel2);
            this.groupBox3.Controls.Add(this.rblLaserJatoExp);
            this.groupBox3.Controls.Add(this.btnProcurarExp);
            this.groupBox3.Controls.Add(this.btnCancelarExp);
            this.groupBox3.Controls.Add(this.txtPasta);
            this.groupBox3.Controls.Add(this.btnOkExp);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.HeaderText = "Exportar modelo";
            this.groupBox3.Location = new System.Drawing.Point(8, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.groupBox3.Size = new System.Drawing.Size(614, 129);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Exportar modelo";
            // 
            // txtNomeArquivo
            // 
            this.txtNomeArquivo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNomeArquivo.Location = new System.Drawing.Point(74, 41);
            this.txtNomeArquivo.Name = "txtNomeArquivo";
            this.txtNomeArquivo.Size = new System.Drawing.Size(477, 18);
            this.txtNomeArquivo.TabIndex = 3;
            // 
            // rblMatricialExp
            // 
            this.rblMatricialExp.AutoSize = true;
            this.rblMatricialExp.Location = new System.Drawing.Point(316, 14);
            this.rblMatricialExp.Name = "rblMatricialExp";
            this.rblMatricialExp.Size = new System.Drawing.Size(73, 17);
            this.rblMatricialExp.TabIndex = 9;
            this.rblMatricialExp.TabStop = true;
            this.rblMatricialExp.Text = "Matricial";
            this.rblMatricialExp.UseVisualStyleBackColor = true;
            // 
            // goRadLabel2
            // 
            this.goRadLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.goRadLabel2.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.goRadLabel2.Location = new System.Drawing.Point(31, 41);
            this.goRadLabel2.Name = "goRadLabel2";
            this.goRadLabel2.Size = new System.Drawing.Size(40, 16);
            this.goRadLabel2.TabIndex = 2;
            this.goRadLabel2.Text = "Nome:";
            // 
            // rblLaserJatoExp
            // 
            this.rblLaserJatoExp.AutoSize = true;
            this.rblLaserJatoExp.Location = new System.Drawing.Point(159, 14);
            this.rblLaserJatoExp.Name = "rblLaserJatoExp";
            this.rblLaserJatoExp.Size = new System.Drawing.Size(145, 17);
            this.rblLaserJatoExp.TabIndex = 8;
            this.rblLaserJatoExp.TabStop = true;
            this.rblLaserJatoExp.Text = "Laser / Jato de Tinta";
            this.rblLaserJatoExp.UseVisualStyleBackColor = true;
            // 
            // btnProcurarExp
            // 
            this.btnProcurarExp.Location = new System.Drawing.Point(554, 65);
            this.btnProcurarExp.Name = "btnProcurarExp";
            this.btnProcurarExp.Size = new System.Drawing.Size(23, 18);
            this.btnProcurarExp.TabIndex = 2;
            this.btnProcurarExp.Text = "...";
            this.btnProcurarExp.Click += new System.EventHandler(this.btnProcurarExp_Click);
            // 
            // btnCancelarExp
            // 
            this.btnCancelarExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelarExp.Image = global::TalsaRia.Properties.Resources.Cancel;
            this.btnCancelarExp.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancelarExp.Location = new System.Drawing.Point(129, 89);
            this.btnCancelarExp.Name = "btnCancelarExp";
            this.btnCancelarExp.Size = new System.Drawing.Size(85, 23);
            this.btnCancelarExp.TabIndex = 4;
            this.btnCancelarExp.Text = "Cancelar";
            this.btnCancelarExp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancelarExp.Click += new System.EventHandler(this.btnCancelarExp_Click);
            // 
            // txtPasta
            // 
            this.txtPasta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPasta.Location = new System.Drawing.Point(74, 65);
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
            this.btnOkExp.Location = new System.Drawing.Point(38, 89);
            this.btnOkExp.Name = "btnOkExp";
            this.btnOkExp.Size = new System.Drawing.Size(85, 23);
            this.btnOkExp.TabIndex = 3;
            this.btnOkExp.Text = "Ok";
            this.btnOkExp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOkExp.Click += new System.EventHandler(this.btnOkExp_Click);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(11, 65);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 16);
            this.label5.TabIndex = 0;
            this.label5.Text = "Salvar em:";
            // 
            // pnlImportar
            // 
            this.pnlImportar.Controls.Add(this.groupBox2);
            this.pnlImportar.Location = new System.Drawing.Point(654, 8);
            this.pnlImportar.Name = "pnlImportar";
            this.pnlImportar.Size = new System.Drawing.Size(635, 228);
            this.pnlImportar.TabIndex = 7;
            this.pnlImportar.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox2.Controls.Add(this.rblMatricial);
            this.groupBox2.Controls.Add(this.rblLaserJato);
            this.groupBox2.Controls.Add(this.btnProcurar);
            this.groupBox2.Controls.Add(this.btnImportar_Cancelar);
            this.groupBox2.Controls.Add(this.txtArquivo);
            this.groupBox2.Controls.Add(this.btnImportar_Gravar);
            this.groupBox2.Controls.Add(this.goRadLabel1);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.HeaderText = "Importar modelo de cheque";
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.groupBox2.Size = new System.Drawing.Size(601, 108);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Importar modelo de cheque";
            // 
            // rblMatricial
            // 
            this.rblMatricial.AutoSize = true;
            this.rblMatricial.Location = new System.Drawing.Point(308, 22);
            this.rblMatricial.Name = "rblMatricial";
            this.rblMatricial.Size = new System.Drawing.Size(73, 17);
            this.rblMatricial.TabIndex = 7;
            this.rblMatricial.TabStop = true;
            this.rblMatricial.Text = "Matricial";
            this.rblMatricial.UseVisualStyleBackColor = true;
            // 
            // rblLaserJato
            // 
            this.rblLaserJato.AutoSize = true;
            this.rblLaserJato.Location = new System.Drawing.Point(151, 22);
            this.rblLaserJato.Name = "rblLaserJato";
            this.rblLaserJato.Size = new System.Drawing.Size(145, 17);
            this.rblLaserJato.TabIndex = 6;
            this.rblLaserJato.TabStop = true;
            this.rblLaserJato.Text = "Laser / Jato de Tinta";
            this.rblLaserJato.UseVisualStyleBackColor = true;
            // 
            // btnProcurar
            // 
            this.btnProcurar.Location = new System.Drawing.Point(557, 45);
            this.btnProcurar.Name = "btnProcurar";
            this.btnProcurar.Size = new System.Drawing.Size(20, 18);
            this.btnProcurar.TabIndex = 2;
            this.btnProcurar.Text = "...";
            this.btnProcurar.Click += new System.EventHandler(this.btnProcurar_Click);
            // 
            // btnImportar_Cancelar
            // 
            this.btnImportar_Cancelar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportar_Cancelar.Image = global::TalsaRia.Properties.Resources.Cancel;
            this.btnImportar_Cancelar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportar_Cancelar.Location = new System.Drawing.Point(120, 71);
            this.btnImportar_Cancelar.Name = "btnImportar_Cancelar";
            this.btnImportar_Cancelar.Size = new System.Drawing.Size(85, 23);
            this.btnImportar_Cancelar.TabIndex = 4;
            this.btnImportar_Cancelar.Text = "Cancelar";
            this.btnImportar_Cancelar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnImportar_Cancelar.Click += new System.EventHandler(this.btnImportar_Cancelar_Click);
            // 
            // txtArquivo
            // 
            this.txtArquivo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtArquivo.Location = new System.Drawing.Point(77, 45);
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
            this.btnImportar_Gravar.Location = new System.Drawing.Point(28, 71);
            this.btnImportar_Gravar.Name = "btnImportar_Gravar";
            this.btnImportar_Gravar.Size = new System.Drawing.Size(85, 23);
            this.btnImportar_Gravar.TabIndex = 3;
            this.btnImportar_Gravar.Text = "Ok";
            this.btnImportar_Gravar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnImportar_Gravar.Click += new System.EventHandler(this.btnImportar_Gravar_Click);
            // 
            // goRadLabel1
            // 
            this.goRadLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.goRadLabel1.Location = new System.Drawing.Point(25, 45);
            this.goRadLabel1.Name = "goRadLabel1";
            this.goRadLabel1.Size = new System.Drawing.Size(48, 16);
            this.goRadLabel1.TabIndex = 0;
            this.goRadLabel1.Text = "Arquivo:";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "modelo";
            this.openFileDialog1.Filter = "Stimul files|*.mrt";
            this.openFileDialog1.Title = "Selecione o arquivo";
            // 
            // btnEditarContaMatricial
            // 
            this.btnEditarContaMatricial.Image = global::TalsaRia.Properties.Resources.Edit;
            this.btnEditarContaMatricial.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnEditarContaMatricial.Location = new System.Drawing.Point(61, 4);
            this.btnEditarContaMatricial.Name = "btnEditarContaMatricial";
            this.btnEditarContaMatricial.Size = new System.Drawing.Size(23, 23);
            this.btnEditarContaMatricial.TabIndex = 10;
            this.btnEditarContaMatricial.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnEditarContaMatricial, "Alterar modelo Matricial da conta bancária");
            this.btnEditarContaMatricial.Click += new System.EventHandler(this.btnEditarContaMatricial_Click);
            // 
            // btnEditarContaLaserJato
            // 
            this.btnEditarContaLaserJato.Image = global::TalsaRia.Properties.Resources.Edit;
            this.btnEditarContaLaserJato.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnEditarContaLaserJato.Location = new System.Drawing.Point(121, 3);
            this.btnEditarContaLaserJato.Name = "btnEditarContaLaserJato";
            this.btnEditarContaLaserJato.Size = new System.Drawing.Size(23, 23);
            this.btnEditarContaLaserJato.TabIndex = 9;
            this.btnEditarContaLaserJato.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnEditarContaLaserJato, "Alterar modelo Laser / Jato de Tinta da conta bancária");
            this.btnEditarContaLaserJato.Click += new System.EventHandler(this.btnEditarContaLaserJato_Click);
            // 
            // rgContas
            // 
            this.rgContas.AllowDrop = true;
            this.rgContas.EnableHotTracking = false;
            this.rgContas.Location = new System.Drawing.Point(7, 24);
            this.rgContas.MasterTemplate.AllowAddNewRow = false;
            this.rgContas.MasterTemplate.AllowCellContextMenu = false;
            this.rgContas.MasterTemplate.AllowColumnChooser = false;
            this.rgContas.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.rgContas.MasterTemplate.AllowColumnReorder = false;
            this.rgContas.MasterTemplate.AllowColumnResize = false;
            this.rgContas.MasterTemplate.AllowDeleteRow = false;
            this.rgContas.MasterTemplate.AllowDragToGroup = false;
            this.rgContas.MasterTemplate.AllowEditRow = false;
            this.rgContas.MasterTemplate.AllowRowResize = false;
            this.rgContas.MasterTemplate.AutoExpandGroups = true;
            this.rgContas.MasterTemplate.AutoGenerateColumns = false;
            gridViewTextBoxColumn3.FieldName = "codigo";
            gridViewTextBoxColumn3.HeaderText = "Código";
            gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "conta";
            gridViewTextBoxColumn3.Width = 80;
            gridViewTextBoxColumn4.FieldName = "cod_agencia";
            gridViewTextBoxColumn4.HeaderText = "Agência";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "agencia";
            gridViewTextBoxColumn4.Width = 80;
            gridViewTextBoxColumn5.FieldName = "nome_agencia";
            gridViewTextBoxColumn5.HeaderText = "Nome da Agência";
            gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "nomeAgencia";
            gridViewTextBoxColumn5.Width = 263;
            gridViewTextBoxColumn6.FieldName = "conta_corrente";
            gridViewTextBoxColumn6.HeaderText = "C/C";
            gridViewTextBoxColumn6.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "contaCorrente";
            gridViewTextBoxColumn6.Width = 100;
            gridViewCheckBoxColumn3.FieldName = "modelo_laser_jato";
            gridViewCheckBoxColumn3.HeaderText = "L";
            gridViewCheckBoxColumn3.Name = "modeloLaser";
            gridViewCheckBoxColumn3.Width = 30;
            gridViewCheckBoxColumn4.FieldName = "modelo_matricial";
            gridViewCheckBoxColumn4.HeaderText = "M";
            gridViewCheckBoxColumn4.Name = "modeloMatricial";
            gridViewCheckBoxColumn4.Width = 30;
            this.rgContas.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewTextBoxColumn5,
            gridViewTextBoxColumn6,
            gridViewCheckBoxColumn3,
            gridViewCheckBoxColumn4});
            this.rgContas.MasterTemplate.EnableGrouping = false;
            this.rgContas.MasterTemplate.EnableSorting = false;
            this.rgContas.MaximumSize = new System.Drawing.Size(615, 165);
            this.rgContas.MinimumSize = new System.Drawing.Size(615, 165);
            this.rgContas.Name = "rgContas";
            this.rgContas.ReadOnly = true;
            this.rgContas.RootElement.MaxSize = new System.Drawing.Size(615, 165);
            this.rgContas.RootElement.MinSize = new System.Drawing.Size(615, 165);
            this.rgContas.Size = new System.Drawing.Size(615, 165);
            this.rgContas.TabIndex = 1;
            // 
            // btnExportarContaLaserJato
            // 
            this.btnExportarContaLaserJato.Image = global::TalsaRia.Properties.Resources.export;
            this.btnExportarContaLaserJato.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExportarContaLaserJato.Location = new System.Drawing.Point(179, 3);
            this.btnExportarContaLaserJato.Name = "btnExportarContaLaserJato";
            this.btnExportarContaLaserJato.Size = new System.Drawing.Size(23, 23);
            this.btnExportarContaLaserJato.TabIndex = 5;
            this.btnExportarContaLaserJato.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExportarContaLaserJato, "Exportar modelo Laser / Jato de Tinta da conta bancária");
            this.btnExportarContaLaserJato.Click += new System.EventHandler(this.btnExportarContaLaserJato_Click);
            // 
            // btnImportarContaLaserJato
            // 
            this.btnImportarContaLaserJato.Image = global::TalsaRia.Properties.Resources.import;
            this.btnImportarContaLaserJato.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportarContaLaserJato.Location = new System.Drawing.Point(210, 3);
            this.btnImportarContaLaserJato.Name = "btnImportarContaLaserJato";
            this.btnImportarContaLaserJato.Size = new System.Drawing.Size(23, 23);
            this.btnImportarContaLaserJato.TabIndex = 6;
            this.btnImportarContaLaserJato.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnImportarContaLaserJato, "Importar modelo Laser / Jato de Tinta para conta bancária");
            this.btnImportarContaLaserJato.Click += new System.EventHandler(this.btnImportarContaLaserJato_Click);
            // 
            // pnlConta
            // 
            this.pnlConta.Controls.Add(this.radPanel2);
            this.pnlConta.Controls.Add(this.radPanel1);
            this.pnlConta.Controls.Add(this.label2);
            this.pnlConta.Controls.Add(this.rgContas);
            this.pnlConta.Location = new System.Drawing.Point(5, 242);
            this.pnlConta.Name = "pnlConta";
            this.pnlConta.RootElement.MaxSize = new System.Drawing.Size(0, 0);
            this.pnlConta.RootElement.MinSize = new System.Drawing.Size(0, 0);
            this.pnlConta.Size = new System.Drawing.Size(635, 238);
            this.pnlConta.TabIndex = 10;
            // 
            // radPanel2
            // 
            this.radPanel2.Controls.Add(this.label4);
            this.radPanel2.Controls.Add(this.btnExcluirContaMatricial);
            this.radPanel2.Controls.Add(this.btnExportarContaMatricial);
            this.radPanel2.Controls.Add(this.btnEditarContaMatricial);
            this.radPanel2.Controls.Add(this.btnImportarContaMatricial);
            this.radPanel2.Location = new System.Drawing.Point(374, 195);
            this.radPanel2.Name = "radPanel2";
            this.radPanel2.Size = new System.Drawing.Size(184, 32);
            this.radPanel2.TabIndex = 14;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(3, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Matricial";
            // 
            // btnExcluirContaMatricial
            // 
            this.btnExcluirContaMatricial.Image = global::TalsaRia.Properties.Resources.Delete;
            this.btnExcluirContaMatricial.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExcluirContaMatricial.Location = new System.Drawing.Point(90, 4);
            this.btnExcluirContaMatricial.Name = "btnExcluirContaMatricial";
            this.btnExcluirContaMatricial.Size = new System.Drawing.Size(23, 23);
            this.btnExcluirContaMatricial.TabIndex = 11;
            this.btnExcluirContaMatricial.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExcluirContaMatricial, "Excluir modelo Matricial da conta bancária");
            this.btnExcluirContaMatricial.Click += new System.EventHandler(this.btnExcluirContaMatricial_Click);
            // 
            // btnExportarContaMatricial
            // 
            this.btnExportarContaMatricial.Image = global::TalsaRia.Properties.Resources.export;
            this.btnExportarContaMatricial.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExportarContaMatricial.Location = new System.Drawing.Point(119, 4);
            this.btnExportarContaMatricial.Name = "btnExportarContaMatricial";
            this.btnExportarContaMatricial.Size = new System.Drawing.Size(23, 23);
            this.btnExportarContaMatricial.TabIndex = 5;
            this.btnExportarContaMatricial.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExportarContaMatricial, "Exportar modelo Matricial da conta bancária");
            this.btnExportarContaMatricial.Click += new System.EventHandler(this.btnExportarContaMatricial_Click);
            // 
            // btnImportarContaMatricial
            // 
            this.btnImportarContaMatricial.Image = global::TalsaRia.Properties.Resources.import;
            this.btnImportarContaMatricial.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportarContaMatricial.Location = new System.Drawing.Point(150, 4);
            this.btnImportarContaMatricial.Name = "btnImportarContaMatricial";
            this.btnImportarContaMatricial.Size = new System.Drawing.Size(23, 23);
            this.btnImportarContaMatricial.TabIndex = 6;
            this.btnImportarContaMatricial.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnImportarContaMatricial, "Importar modelo Matricial para conta bancária");
            this.btnImportarContaMatricial.Click += new System.EventHandler(this.btnImportarContaMatricial_Click);
            // 
            // radPanel1
            // 
            this.radPanel1.Controls.Add(this.label3);
            this.radPanel1.Controls.Add(this.btnExcluirContaLaserJato);
            this.radPanel1.Controls.Add(this.btnEditarContaLaserJato);
            this.radPanel1.Controls.Add(this.btnExportarContaLaserJato);
            this.radPanel1.Controls.Add(this.btnImportarContaLaserJato);
            this.radPanel1.Location = new System.Drawing.Point(33, 196);
            this.radPanel1.Name = "radPanel1";
            this.radPanel1.Size = new System.Drawing.Size(243, 31);
            this.radPanel1.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(3, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Laser / Jato de Tinta";
            // 
            // btnExcluirContaLaserJato
            // 
            this.btnExcluirContaLaserJato.Image = global::TalsaRia.Properties.Resources.Delete;
            this.btnExcluirContaLaserJato.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExcluirContaLaserJato.Location = new System.Drawing.Point(150, 3);
            this.btnExcluirContaLaserJato.Name = "btnExcluirContaLaserJato";
            this.btnExcluirContaLaserJato.Size = new System.Drawing.Size(23, 23);
            this.btnExcluirContaLaserJato.TabIndex = 11;
            this.btnExcluirContaLaserJato.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnExcluirContaLaserJato, "Excluir modelo Laser / Jato de Tinta da conta bancária");
            this.btnExcluirContaLaserJato.Click += new System.EventHandler(this.btnExcluirContaLaserJato_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(7, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Contas Bancárias";
            // 
            // frmModelosCheque
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 485);
            this.Controls.Add(this.pnlExportar);
            this.Controls.Add(this.pnlImportar);
            this.Controls.Add(this.pnlConta);
            this.Controls.Add(this.pnlBanco);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(652, 515);
            this.MinimumSize = new System.Drawing.Size(652, 515);
            this.Name = "frmModelosCheque";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(652, 515);
            this.Text = "Edição de Modelo de Cheque";
            ((System.ComponentModel.ISupportInitialize)(this.pnlBanco)).EndInit();
            this.pnlBanco.ResumeLayout(false);
            this.pnlBanco.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarBancoMatricial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportarBanco)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportarBanco)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarBancoLaserJato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgBancos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlExportar)).EndInit();
            this.pnlExportar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeArquivo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.goRadLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurarExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancelarExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOkExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlImportar)).EndInit();
            this.pnlImportar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcurar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Cancelar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtArquivo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportar_Gravar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.goRadLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarContaMatricial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditarContaLaserJato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgContas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportarContaLaserJato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportarContaLaserJato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlConta)).EndInit();
            this.pnlConta.ResumeLayout(false);
            this.pnlConta.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel2)).EndInit();
            this.radPanel2.ResumeLayout(false);
            this.radPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluirContaMatricial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExportarContaMatricial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImportarContaMatricial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPanel1)).EndInit();
            this.radPanel1.ResumeLayout(false);
            this.radPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnExcluirContaLaserJato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Telerik.WinControls.UI.RadPanel pnlBanco;
        private System.Windows.Forms.Label label1;
        private Telerik.WinControls.UI.RadButton btnExportarContaLaserJato;
        private Telerik.WinControls.UI.RadButton btnImportarContaLaserJato;
        private Telerik.WinControls.UI.RadGridView rgBancos;
        private Telerik.WinControls.UI.RadButton btnExportarBanco;
        private Telerik.WinControls.UI.RadButton btnImportarBanco;
        private Telerik.WinControls.UI.RadGridView rgContas;
        private Telerik.WinControls.UI.RadButton btnEditarBancoLaserJato;
        private Telerik.WinControls.UI.RadButton btnEditarContaMatricial;
        private Telerik.WinControls.UI.RadButton btnEditarBancoMatricial;
        private Telerik.WinControls.UI.RadButton btnEditarContaLaserJato;
        private Telerik.WinControls.UI.RadPanel pnlConta;
        private System.Windows.Forms.Label label2;
        private Telerik.WinControls.UI.RadPanel pnlImportar;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private Telerik.WinControls.UI.RadGroupBox groupBox2;
        private Telerik.WinControls.UI.RadButton btnProcurar;
        private Telerik.WinControls.UI.RadButton btnImportar_Cancelar;
        private GoRadTextBox txtArquivo;
        private Telerik.WinControls.UI.RadButton btnImportar_Gravar;
        private GoRadLabel goRadLabel1;
        private Telerik.WinControls.UI.RadPanel pnlExportar;
        private Telerik.WinControls.UI.RadGroupBox groupBox3;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private Telerik.WinControls.UI.RadButton btnProcurarExp;
        private Telerik.WinControls.UI.RadButton btnCancelarExp;
        private GoRadTextBox txtPasta;
        private Telerik.WinControls.UI.RadButton btnOkExp;
        private GoRadLabel label5;
        private Telerik.WinControls.UI.RadButton btnExcluirContaLaserJato;
        private Telerik.WinControls.UI.RadPanel radPanel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolTip toolTip1;
        private Telerik.WinControls.UI.RadPanel radPanel2;
        private System.Windows.Forms.Label label4;
        private Telerik.WinControls.UI.RadButton btnExcluirContaMatricial;
        private Telerik.WinControls.UI.RadButton btnExportarContaMatricial;
        private Telerik.WinControls.UI.RadButton btnImportarContaMatricial;
        private GoRadTextBox txtNomeArquivo;
        private System.Windows.Forms.RadioButton rblMatricialExp;
        private GoRadLabel goRadLabel2;
        private System.Windows.Forms.RadioButton rblLaserJatoExp;
        private System.Windows.Forms.RadioButton rblMatricial;
        private System.Windows.Forms.RadioButton rblLaserJato;
    }
}

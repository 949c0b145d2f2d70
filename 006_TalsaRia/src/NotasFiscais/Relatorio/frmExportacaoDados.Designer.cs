namespace TalsaRia.NotasFiscais.Relatorio
{
    partial class frmExportacaoDados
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportacaoDados));
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.txtNomeEmpresa = new Telerik.WinControls.UI.RadTextBox();
            this.lkEmpresa = new Telerik.WinControls.UI.RadButton();
            this.label1 = new Telerik.WinControls.UI.RadLabel();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.rbRps = new Telerik.WinControls.UI.RadRadioButton();
            this.rbPeriodo = new Telerik.WinControls.UI.RadRadioButton();
            this.rgbPeriodo = new Telerik.WinControls.UI.RadGroupBox();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.rgbRps = new Telerik.WinControls.UI.RadGroupBox();
            this.lkRpsFin = new Telerik.WinControls.UI.RadButton();
            this.lkRpsIni = new Telerik.WinControls.UI.RadButton();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.btnProcessar = new Telerik.WinControls.UI.RadButton();
            this.button1 = new System.Windows.Forms.Button();
            this.ofd1 = new System.Windows.Forms.OpenFileDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtProtocolo = new Telerik.WinControls.UI.RadTextBox();
            this.btnVerificarLotesPendentes = new Telerik.WinControls.UI.RadButton();
            this.waitbar = new Telerik.WinControls.UI.RadWaitingBar();
            this.radButton1 = new Telerik.WinControls.UI.RadButton();
            this.radButton2 = new Telerik.WinControls.UI.RadButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblStatus = new System.Windows.Forms.Label();
            this.txtRpsFin = new GoRadMaskedEditBox();
            this.txtRpsIni = new GoRadMaskedEditBox();
            this.txtDataFin = new GoRadDateTimePicker();
            this.txtDataIni = new GoRadDateTimePicker();
            this.txtEmpresa = new GoRadMaskedEditBox();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rbRps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbPeriodo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgbPeriodo)).BeginInit();
            this.rgbPeriodo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgbRps)).BeginInit();
            this.rgbRps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkRpsFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkRpsIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcessar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProtocolo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVerificarLotesPendentes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRpsFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRpsIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.txtNomeEmpresa);
            this.radGroupBox1.Controls.Add(this.lkEmpresa);
            this.radGroupBox1.Controls.Add(this.txtEmpresa);
            this.radGroupBox1.Controls.Add(this.label1);
            this.radGroupBox1.HeaderText = "Empresa";
            this.radGroupBox1.Location = new System.Drawing.Point(12, 16);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new System.Drawing.Size(526, 51);
            this.radGroupBox1.TabIndex = 1;
            this.radGroupBox1.Text = "Empresa";
            // 
            // txtNomeEmpresa
            // 
            this.txtNomeEmpresa.Location = new System.Drawing.Point(170, 21);
            this.txtNomeEmpresa.MaximumSize = new System.Drawing.Size(345, 18);
            this.txtNomeEmpresa.Name = "txtNomeEmpresa";
            this.txtNomeEmpresa.ReadOnly = true;
            this.txtNomeEmpresa.RootElement.MaxSize = new System.Drawing.Size(345, 18);
            this.txtNomeEmpresa.Size = new System.Drawing.Size(345, 18);
            this.txtNomeEmpresa.TabIndex = 104;
            this.txtNomeEmpresa.TabStop = false;
            // 
            // lkEmpresa
            // 
            this.lkEmpresa.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkEmpresa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkEmpresa.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkEmpresa.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkEmpresa.Location = new System.Drawing.Point(140, 19);
            this.lkEmpresa.MaximumSize = new System.Drawing.Size(24, 22);
            this.lkEmpresa.Name = "lkEmpresa";
            this.lkEmpresa.RootElement.MaxSize = new System.Drawing.Size(24, 22);
            this.lkEmpresa.Size = new System.Drawing.Size(24, 22);
            this.lkEmpresa.TabIndex = 103;
            this.lkEmpresa.Text = "...";
            this.lkEmpresa.Click += new System.EventHandler(this.lkEmpresa_Click);
            // 
            // label1
            // 
            this.label1.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.label1.Location = new System.Drawing.Point(23, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 18);
            this.label1.TabIndex = 101;
            this.label1.Text = "Código:";
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.rbRps);
            this.radGroupBox2.Controls.Add(this.rbPeriodo);
            this.radGroupBox2.HeaderText = "Seleção";
            this.radGroupBox2.Location = new System.Drawing.Point(12, 73);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Size = new System.Drawing.Size(526, 51);
            this.radGroupBox2.TabIndex = 2;
            this.radGroupBox2.Text = "Seleção";
            // 
            // rbRps
            // 
            this.rbRps.Location = new System.Drawing.Point(320, 21);
            this.rbRps.Name = "rbRps";
            this.rbRps.Size = new System.Drawing.Size(39, 18);
            this.rbRps.TabIndex = 1;
            this.rbRps.Text = "RPS";
            this.rbRps.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.rbRps_ToggleStateChanged);
            // 
            // rbPeriodo
            // 
            this.rbPeriodo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbPeriodo.Location = new System.Drawing.Point(115, 21);
            this.rbPeriodo.Name = "rbPeriodo";
            this.rbPeriodo.Size = new System.Drawing.Size(59, 18);
            this.rbPeriodo.TabIndex = 0;
            this.rbPeriodo.Text = "Período";
            this.rbPeriodo.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            this.rbPeriodo.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.rbPeriodo_ToggleStateChanged);
            // 
            // rgbPeriodo
            // 
            this.rgbPeriodo.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.rgbPeriodo.Controls.Add(this.radLabel2);
            this.rgbPeriodo.Controls.Add(this.radLabel1);
            this.rgbPeriodo.Controls.Add(this.txtDataFin);
            this.rgbPeriodo.Controls.Add(this.txtDataIni);
            this.rgbPeriodo.HeaderText = "Período";
            this.rgbPeriodo.Location = new System.Drawing.Point(12, 130);
            this.rgbPeriodo.Name = "rgbPeriodo";
            this.rgbPeriodo.Size = new System.Drawing.Size(255, 83);
            this.rgbPeriodo.TabIndex = 3;
            this.rgbPeriodo.Text = "Período";
            // 
            // radLabel2
            // 
            this.radLabel2.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.radLabel2.Location = new System.Drawing.Point(30, 47);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(56, 18);
            this.radLabel2.TabIndex = 103;
            this.radLabel2.Text = "Data final:";
            // 
            // radLabel1
            // 
            this.radLabel1.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.radLabel1.Location = new System.Drawing.Point(23, 23);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(63, 18);
            this.radLabel1.TabIndex = 102;
            this.radLabel1.Text = "Data inicial:";
            // 
            // rgbRps
            // 
            this.rgbRps.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.rgbRps.Controls.Add(this.lkRpsFin);
            this.rgbRps.Controls.Add(this.lkRpsIni);
            this.rgbRps.Controls.Add(this.txtRpsFin);
            this.rgbRps.Controls.Add(this.txtRpsIni);
            this.rgbRps.Controls.Add(this.radLabel3);
            this.rgbRps.Controls.Add(this.radLabel4);
            this.rgbRps.Enabled = false;
            this.rgbRps.HeaderText = "RPS";
            this.rgbRps.Location = new System.Drawing.Point(283, 130);
            this.rgbRps.Name = "rgbRps";
            this.rgbRps.Size = new System.Drawing.Size(255, 83);
            this.rgbRps.TabIndex = 4;
            this.rgbRps.Text = "RPS";
            // 
            // lkRpsFin
            // 
            this.lkRpsFin.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkRpsFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkRpsFin.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkRpsFin.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkRpsFin.Location = new System.Drawing.Point(191, 45);
            this.lkRpsFin.MaximumSize = new System.Drawing.Size(24, 22);
            this.lkRpsFin.Name = "lkRpsFin";
            this.lkRpsFin.RootElement.MaxSize = new System.Drawing.Size(24, 22);
            this.lkRpsFin.Size = new System.Drawing.Size(24, 22);
            this.lkRpsFin.TabIndex = 109;
            this.lkRpsFin.Text = "...";
            this.lkRpsFin.Click += new System.EventHandler(this.lkRpsFin_Click);
            // 
            // lkRpsIni
            // 
            this.lkRpsIni.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkRpsIni.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkRpsIni.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkRpsIni.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkRpsIni.Location = new System.Drawing.Point(191, 21);
            this.lkRpsIni.MaximumSize = new System.Drawing.Size(24, 22);
            this.lkRpsIni.Name = "lkRpsIni";
            this.lkRpsIni.RootElement.MaxSize = new System.Drawing.Size(24, 22);
            this.lkRpsIni.Size = new System.Drawing.Size(24, 22);
            this.lkRpsIni.TabIndex = 108;
            this.lkRpsIni.Text = "...";
            this.lkRpsIni.Click += new System.EventHandler(this.lkRpsIni_Click);
            // 
            // radLabel3
            // 
            this.radLabel3.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.radLabel3.Location = new System.Drawing.Point(45, 47);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(74, 18);
            this.radLabel3.TabIndex = 105;
            this.radLabel3.Text = "Número final:";
            // 
            // radLabel4
            // 
            this.radLabel4.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.radLabel4.Location = new System.Drawing.Point(38, 23);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(81, 18);
            this.radLabel4.TabIndex = 104;
            this.radLabel4.Text = "Número inicial:";
            // 
            // btnProcessar
            // 
            this.btnProcessar.Image = global::TalsaRia.Properties.Resources.Update;
            this.btnProcessar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnProcessar.Location = new System.Drawing.Point(182, 230);
            this.btnProcessar.Name = "btnProcessar";
            this.btnProcessar.Size = new System.Drawing.Size(85, 23);
            this.btnProcessar.TabIndex = 5;
            this.btnProcessar.Text = "Processar";
            this.btnProcessar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnProcessar.Click += new System.EventHandler(this.btnProcessar_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(200, 298);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Enviar XML";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // ofd1
            // 
            this.ofd1.FileName = "openFileDialog1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(179, 282);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "RecepcionarLoteRps";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(305, 282);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(142, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "ConsultarSituacaoLoteRps";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(341, 298);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 10;
            this.button3.Text = "Enviar ";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(461, 298);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 107;
            this.button4.Text = "Enviar";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(453, 282);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 13);
            this.label4.TabIndex = 106;
            this.label4.Text = "ConsultarLoteRps";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 308);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 108;
            this.label5.Text = "Protocolo:";
            // 
            // txtProtocolo
            // 
            this.txtProtocolo.Location = new System.Drawing.Point(75, 303);
            this.txtProtocolo.MaximumSize = new System.Drawing.Size(345, 18);
            this.txtProtocolo.Name = "txtProtocolo";
            this.txtProtocolo.RootElement.MaxSize = new System.Drawing.Size(345, 18);
            this.txtProtocolo.Size = new System.Drawing.Size(82, 18);
            this.txtProtocolo.TabIndex = 109;
            this.txtProtocolo.TabStop = false;
            // 
            // btnVerificarLotesPendentes
            // 
            this.btnVerificarLotesPendentes.Image = global::TalsaRia.Properties.Resources.sheet;
            this.btnVerificarLotesPendentes.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnVerificarLotesPendentes.Location = new System.Drawing.Point(283, 230);
            this.btnVerificarLotesPendentes.Name = "btnVerificarLotesPendentes";
            this.btnVerificarLotesPendentes.Size = new System.Drawing.Size(156, 23);
            this.btnVerificarLotesPendentes.TabIndex = 110;
            this.btnVerificarLotesPendentes.Text = "Verificar lotes pendentes";
            this.btnVerificarLotesPendentes.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnVerificarLotesPendentes.Click += new System.EventHandler(this.btnVerificarLotesPendentes_Click);
            // 
            // waitbar
            // 
            this.waitbar.Location = new System.Drawing.Point(152, 339);
            this.waitbar.Name = "waitbar";
            this.waitbar.ShowText = true;
            this.waitbar.Size = new System.Drawing.Size(280, 23);
            this.waitbar.TabIndex = 111;
            this.waitbar.Text = "Processando, por favor aguarde!";
            this.waitbar.WaitingIndicatorSize = new System.Drawing.Size(50, 30);
            ((Telerik.WinControls.UI.RadWaitingBarElement)(this.waitbar.GetChildAt(0))).WaitingIndicatorSize = new System.Drawing.Size(50, 30);
            // 
            // radButton1
            // 
            this.radButton1.Image = global::TalsaRia.Properties.Resources.Update;
            this.radButton1.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radButton1.Location = new System.Drawing.Point(42, 230);
            this.radButton1.Name = "radButton1";
            this.radButton1.Size = new System.Drawing.Size(85, 23);
            this.radButton1.TabIndex = 112;
            this.radButton1.Text = "Processar T";
            this.radButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radButton1.Visible = false;
            this.radButton1.Click += new System.EventHandler(this.radButton1_Click);
            // 
            // radButton2
            // 
            this.radButton2.Image = global::TalsaRia.Properties.Resources.btnHelp_II;
            this.radButton2.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radButton2.Location = new System.Drawing.Point(513, 1);
            this.radButton2.Name = "radButton2";
            this.radButton2.Size = new System.Drawing.Size(25, 23);
            this.radButton2.TabIndex = 113;
            this.radButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.radButton2, "Lista de Municípios (Web Service)");
            this.radButton2.Click += new System.EventHandler(this.radButton2_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.ForeColor = System.Drawing.Color.Red;
            this.lblStatus.Location = new System.Drawing.Point(7, 5);
            this.lblStatus.MinimumSize = new System.Drawing.Size(500, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(500, 13);
            this.lblStatus.TabIndex = 114;
            this.lblStatus.Text = "Status";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtRpsFin
            // 
            this.txtRpsFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRpsFin.Location = new System.Drawing.Point(125, 47);
            this.txtRpsFin.Mask = "000000";
            this.txtRpsFin.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtRpsFin.Name = "txtRpsFin";
            this.txtRpsFin.PromptChar = ' ';
            this.txtRpsFin.Size = new System.Drawing.Size(60, 18);
            this.txtRpsFin.TabIndex = 107;
            this.txtRpsFin.TabStop = false;
            this.txtRpsFin.Text = "      ";
            // 
            // txtRpsIni
            // 
            this.txtRpsIni.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRpsIni.Location = new System.Drawing.Point(125, 23);
            this.txtRpsIni.Mask = "000000";
            this.txtRpsIni.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtRpsIni.Name = "txtRpsIni";
            this.txtRpsIni.PromptChar = ' ';
            this.txtRpsIni.Size = new System.Drawing.Size(60, 18);
            this.txtRpsIni.TabIndex = 106;
            this.txtRpsIni.TabStop = false;
            this.txtRpsIni.Text = "      ";
            // 
            // txtDataFin
            // 
            this.txtDataFin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.txtDataFin.Location = new System.Drawing.Point(92, 47);
            this.txtDataFin.Name = "txtDataFin";
            this.txtDataFin.Size = new System.Drawing.Size(83, 20);
            this.txtDataFin.TabIndex = 1;
            this.txtDataFin.TabStop = false;
            this.txtDataFin.Value = new System.DateTime(((long)(0)));
            // 
            // txtDataIni
            // 
            this.txtDataIni.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.txtDataIni.Location = new System.Drawing.Point(92, 21);
            this.txtDataIni.Name = "txtDataIni";
            this.txtDataIni.Size = new System.Drawing.Size(83, 20);
            this.txtDataIni.TabIndex = 0;
            this.txtDataIni.TabStop = false;
            this.txtDataIni.Value = new System.DateTime(((long)(0)));
            // 
            // txtEmpresa
            // 
            this.txtEmpresa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmpresa.Location = new System.Drawing.Point(74, 21);
            this.txtEmpresa.Mask = "0000";
            this.txtEmpresa.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtEmpresa.Name = "txtEmpresa";
            this.txtEmpresa.PromptChar = ' ';
            this.txtEmpresa.Size = new System.Drawing.Size(60, 18);
            this.txtEmpresa.TabIndex = 102;
            this.txtEmpresa.TabStop = false;
            this.txtEmpresa.Text = "    ";
            this.txtEmpresa.Leave += new System.EventHandler(this.txtEmpresa_Leave);
            // 
            // frmExportacaoDados
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 260);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.radButton2);
            this.Controls.Add(this.radButton1);
            this.Controls.Add(this.waitbar);
            this.Controls.Add(this.btnVerificarLotesPendentes);
            this.Controls.Add(this.txtProtocolo);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnProcessar);
            this.Controls.Add(this.rgbRps);
            this.Controls.Add(this.rgbPeriodo);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.radGroupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(555, 290);
            this.MinimumSize = new System.Drawing.Size(550, 290);
            this.Name = "frmExportacaoDados";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(555, 290);
            this.Text = "Exportação de Dados - Web Service";
            this.ThemeName = "ControlDefault";
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rbRps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbPeriodo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgbPeriodo)).EndInit();
            this.rgbPeriodo.ResumeLayout(false);
            this.rgbPeriodo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgbRps)).EndInit();
            this.rgbRps.ResumeLayout(false);
            this.rgbRps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkRpsFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkRpsIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcessar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProtocolo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVerificarLotesPendentes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRpsFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRpsIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadLabel label1;
        private Telerik.WinControls.UI.RadButton lkEmpresa;
        private GoRadMaskedEditBox txtEmpresa;
        private Telerik.WinControls.UI.RadTextBox txtNomeEmpresa;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private Telerik.WinControls.UI.RadRadioButton rbPeriodo;
        private Telerik.WinControls.UI.RadRadioButton rbRps;
        private Telerik.WinControls.UI.RadGroupBox rgbPeriodo;
        private Telerik.WinControls.UI.RadGroupBox rgbRps;
        private Telerik.WinControls.UI.RadButton btnProcessar;
        private GoRadDateTimePicker txtDataIni;
        private Telerik.WinControls.UI.RadLabel radLabel2;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private GoRadDateTimePicker txtDataFin;
        private GoRadMaskedEditBox txtRpsFin;
        private GoRadMaskedEditBox txtRpsIni;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private Telerik.WinControls.UI.RadLabel radLabel4;
        private Telerik.WinControls.UI.RadButton lkRpsFin;
        private Telerik.WinControls.UI.RadButton lkRpsIni;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.OpenFileDialog ofd1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private Telerik.WinControls.UI.RadTextBox txtProtocolo;
        private Telerik.WinControls.UI.RadButton btnVerificarLotesPendentes;
        private Telerik.WinControls.UI.RadWaitingBar waitbar;
        private Telerik.WinControls.UI.RadButton radButton1;
        private Telerik.WinControls.UI.RadButton radButton2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblStatus;
    }
}

namespace TalsaRia.Imoveis.Pagar.Pagamentos
{
    partial class frmPImpressaoChequeImv
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.chkCruzar = new TalsaRia.GoRadCheckBox();
            this.lblValor = new System.Windows.Forms.Label();
            this.lblNominal = new System.Windows.Forms.Label();
            this.chkImprimirVerso = new TalsaRia.GoRadCheckBox();
            this.radLabel2 = new TalsaRia.GoRadLabel();
            this.radLabel1 = new TalsaRia.GoRadLabel();
            this.lkCheque = new Telerik.WinControls.UI.RadButton();
            this.txtNumeroCheque = new TalsaRia.GoRadMaskedEditBox();
            this.label7 = new TalsaRia.GoRadLabel();
            this.txtSerie = new TalsaRia.GoRadTextBox();
            this.label6 = new TalsaRia.GoRadLabel();
            this.dtpDataCheque = new TalsaRia.GoRadDateTimePicker();
            this.label5 = new TalsaRia.GoRadLabel();
            this.btnImprimir = new Telerik.WinControls.UI.RadButton();
            this.waitbar = new Telerik.WinControls.UI.RadWaitingBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnGravaVerso = new Telerik.WinControls.UI.RadButton();
            this.btnFechar = new Telerik.WinControls.UI.RadButton();
            this.gVerso = new Telerik.WinControls.UI.RadGroupBox();
            this.txtVerso8 = new TalsaRia.GoRadTextBox();
            this.txtVerso7 = new TalsaRia.GoRadTextBox();
            this.txtVerso6 = new TalsaRia.GoRadTextBox();
            this.txtVerso5 = new TalsaRia.GoRadTextBox();
            this.txtVerso4 = new TalsaRia.GoRadTextBox();
            this.txtVerso3 = new TalsaRia.GoRadTextBox();
            this.txtVerso2 = new TalsaRia.GoRadTextBox();
            this.txtVerso1 = new TalsaRia.GoRadTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCruzar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImprimirVerso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumeroCheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerie)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataCheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravaVerso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gVerso)).BeginInit();
            this.gVerso.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox2.Controls.Add(this.chkCruzar);
            this.groupBox2.Controls.Add(this.lblValor);
            this.groupBox2.Controls.Add(this.lblNominal);
            this.groupBox2.Controls.Add(this.chkImprimirVerso);
            this.groupBox2.Controls.Add(this.radLabel2);
            this.groupBox2.Controls.Add(this.radLabel1);
            this.groupBox2.Controls.Add(this.lkCheque);
            this.groupBox2.Controls.Add(this.txtNumeroCheque);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.txtSerie);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.dtpDataCheque);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.HeaderText = "Dados do cheque";
            this.groupBox2.Location = new System.Drawing.Point(16, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(584, 151);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Dados do cheque";
            // 
            // chkCruzar
            // 
            this.chkCruzar.Enabled = false;
            this.chkCruzar.Location = new System.Drawing.Point(296, 117);
            this.chkCruzar.Name = "chkCruzar";
            this.chkCruzar.Size = new System.Drawing.Size(110, 18);
            this.chkCruzar.TabIndex = 5;
            this.chkCruzar.Text = "Cruzar o cheque ?";
            // 
            // lblValor
            // 
            this.lblValor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValor.ForeColor = System.Drawing.Color.Red;
            this.lblValor.Location = new System.Drawing.Point(104, 57);
            this.lblValor.Name = "lblValor";
            this.lblValor.Size = new System.Drawing.Size(463, 22);
            this.lblValor.TabIndex = 9095;
            this.lblValor.Text = "100.00";
            this.lblValor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNominal
            // 
            this.lblNominal.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNominal.ForeColor = System.Drawing.Color.Red;
            this.lblNominal.Location = new System.Drawing.Point(104, 27);
            this.lblNominal.Name = "lblNominal";
            this.lblNominal.Size = new System.Drawing.Size(463, 22);
            this.lblNominal.TabIndex = 0;
            this.lblNominal.Text = "Nominal ";
            this.lblNominal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkImprimirVerso
            // 
            this.chkImprimirVerso.Location = new System.Drawing.Point(79, 117);
            this.chkImprimirVerso.Name = "chkImprimirVerso";
            this.chkImprimirVerso.Size = new System.Drawing.Size(157, 18);
            this.chkImprimirVerso.TabIndex = 4;
            this.chkImprimirVerso.Text = "Imprimir verso do cheque ?";
            this.chkImprimirVerso.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.radCheckBox1_ToggleStateChanged);
            // 
            // radLabel2
            // 
            this.radLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.radLabel2.Location = new System.Drawing.Point(51, 58);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(36, 16);
            this.radLabel2.TabIndex = 9093;
            this.radLabel2.Text = "Valor:";
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.radLabel1.Location = new System.Drawing.Point(19, 28);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(60, 16);
            this.radLabel1.TabIndex = 9092;
            this.radLabel1.Text = "Nominal à:";
            // 
            // lkCheque
            // 
            this.lkCheque.DisplayStyle = Telerik.WinControls.DisplayStyle.Text;
            this.lkCheque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lkCheque.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkCheque.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkCheque.Location = new System.Drawing.Point(535, 86);
            this.lkCheque.Name = "lkCheque";
            this.lkCheque.Size = new System.Drawing.Size(32, 27);
            this.lkCheque.TabIndex = 3;
            this.lkCheque.TabStop = false;
            this.lkCheque.Text = "...";
            this.toolTip1.SetToolTip(this.lkCheque, "Lista de cheques");
            this.lkCheque.Click += new System.EventHandler(this.lkCheque_Click);
            // 
            // txtNumeroCheque
            // 
            this.txtNumeroCheque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtNumeroCheque.Location = new System.Drawing.Point(419, 89);
            this.txtNumeroCheque.Mask = "000000";
            this.txtNumeroCheque.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtNumeroCheque.Name = "txtNumeroCheque";
            this.txtNumeroCheque.PromptChar = ' ';
            this.txtNumeroCheque.Size = new System.Drawing.Size(111, 18);
            this.txtNumeroCheque.TabIndex = 2;
            this.txtNumeroCheque.Text = "      ";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label7.Location = new System.Drawing.Point(388, 90);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(22, 16);
            this.label7.TabIndex = 909;
            this.label7.Text = "Nº:";
            // 
            // txtSerie
            // 
            this.txtSerie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtSerie.Location = new System.Drawing.Point(272, 87);
            this.txtSerie.MaxLength = 8;
            this.txtSerie.Name = "txtSerie";
            this.txtSerie.Size = new System.Drawing.Size(107, 18);
            this.txtSerie.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label6.Location = new System.Drawing.Point(219, 89);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 16);
            this.label6.TabIndex = 9090;
            this.label6.Text = "Série:";
            // 
            // dtpDataCheque
            // 
            this.dtpDataCheque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dtpDataCheque.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDataCheque.Location = new System.Drawing.Point(104, 86);
            this.dtpDataCheque.Name = "dtpDataCheque";
            this.dtpDataCheque.Size = new System.Drawing.Size(113, 18);
            this.dtpDataCheque.TabIndex = 0;
            this.dtpDataCheque.Text = "29/03/2011";
            this.dtpDataCheque.Value = new System.DateTime(2011, 3, 29, 8, 49, 7, 0);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label5.Location = new System.Drawing.Point(55, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 16);
            this.label5.TabIndex = 90;
            this.label5.Text = "Data:";
            // 
            // btnImprimir
            // 
            this.btnImprimir.Image = global::TalsaRia.Properties.Resources.imprimir;
            this.btnImprimir.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImprimir.Location = new System.Drawing.Point(189, 443);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Size = new System.Drawing.Size(113, 28);
            this.btnImprimir.TabIndex = 2;
            this.btnImprimir.Text = "Imprimir";
            this.btnImprimir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnImprimir, "Imprimir cheque");
            this.btnImprimir.Click += new System.EventHandler(this.btnImprimir_Click);
            // 
            // waitbar
            // 
            this.waitbar.Location = new System.Drawing.Point(120, 482);
            this.waitbar.Name = "waitbar";
            this.waitbar.ShowText = true;
            this.waitbar.Size = new System.Drawing.Size(373, 28);
            this.waitbar.TabIndex = 3;
            this.waitbar.Text = "Processando, por favor aguarde!";
            this.waitbar.WaitingIndicatorSize = new System.Drawing.Size(50, 30);
            // 
            // btnGravaVerso
            // 
            this.btnGravaVerso.DisplayStyle = Telerik.WinControls.DisplayStyle.Text;
            this.btnGravaVerso.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnGravaVerso.Image = global::TalsaRia.Properties.Resources.btnSalvar;
            this.btnGravaVerso.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnGravaVerso.Location = new System.Drawing.Point(535, 21);
            this.btnGravaVerso.Name = "btnGravaVerso";
            this.btnGravaVerso.Size = new System.Drawing.Size(32, 27);
            this.btnGravaVerso.TabIndex = 8;
            this.btnGravaVerso.Text = "...";
            this.toolTip1.SetToolTip(this.btnGravaVerso, "Gravar informações do verso do cheque");
            this.btnGravaVerso.Click += new System.EventHandler(this.btnGravaVerso_Click);
            // 
            // btnFechar
            // 
            this.btnFechar.Image = global::TalsaRia.Properties.Resources.Cancel;
            this.btnFechar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFechar.Location = new System.Drawing.Point(311, 443);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new System.Drawing.Size(113, 28);
            this.btnFechar.TabIndex = 9096;
            this.btnFechar.Text = "Fechar";
            this.btnFechar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFechar.Click += new System.EventHandler(this.btnFechar_Click);
            // 
            // gVerso
            // 
            this.gVerso.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.gVerso.Controls.Add(this.btnGravaVerso);
            this.gVerso.Controls.Add(this.txtVerso8);
            this.gVerso.Controls.Add(this.txtVerso7);
            this.gVerso.Controls.Add(this.txtVerso6);
            this.gVerso.Controls.Add(this.txtVerso5);
            this.gVerso.Controls.Add(this.txtVerso4);
            this.gVerso.Controls.Add(this.txtVerso3);
            this.gVerso.Controls.Add(this.txtVerso2);
            this.gVerso.Controls.Add(this.txtVerso1);
            this.gVerso.HeaderText = "Verso do cheque";
            this.gVerso.Location = new System.Drawing.Point(16, 164);
            this.gVerso.Name = "gVerso";
            this.gVerso.Size = new System.Drawing.Size(584, 272);
            this.gVerso.TabIndex = 1;
            this.gVerso.Text = "Verso do cheque";
            // 
            // txtVerso8
            // 
            this.txtVerso8.Enabled = false;
            this.txtVerso8.Location = new System.Drawing.Point(17, 238);
            this.txtVerso8.MaxLength = 60;
            this.txtVerso8.Name = "txtVerso8";
            this.txtVerso8.Size = new System.Drawing.Size(512, 20);
            this.txtVerso8.TabIndex = 7;
            // 
            // txtVerso7
            // 
            this.txtVerso7.Enabled = false;
            this.txtVerso7.Location = new System.Drawing.Point(17, 207);
            this.txtVerso7.MaxLength = 60;
            this.txtVerso7.Name = "txtVerso7";
            this.txtVerso7.Size = new System.Drawing.Size(512, 20);
            this.txtVerso7.TabIndex = 6;
            // 
            // txtVerso6
            // 
            this.txtVerso6.Enabled = false;
            this.txtVerso6.Location = new System.Drawing.Point(17, 176);
            this.txtVerso6.MaxLength = 60;
            this.txtVerso6.Name = "txtVerso6";
            this.txtVerso6.Size = new System.Drawing.Size(512, 20);
            this.txtVerso6.TabIndex = 5;
            // 
            // txtVerso5
            // 
            this.txtVerso5.Enabled = false;
            this.txtVerso5.Location = new System.Drawing.Point(17, 145);
            this.txtVerso5.MaxLength = 60;
            this.txtVerso5.Name = "txtVerso5";
            this.txtVerso5.Size = new System.Drawing.Size(512, 20);
            this.txtVerso5.TabIndex = 4;
            // 
            // txtVerso4
            // 
            this.txtVerso4.Enabled = false;
            this.txtVerso4.Location = new System.Drawing.Point(17, 114);
            this.txtVerso4.MaxLength = 60;
            this.txtVerso4.Name = "txtVerso4";
            this.txtVerso4.Size = new System.Drawing.Size(512, 20);
            this.txtVerso4.TabIndex = 3;
            // 
            // txtVerso3
            // 
            this.txtVerso3.Enabled = false;
            this.txtVerso3.Location = new System.Drawing.Point(17, 84);
            this.txtVerso3.MaxLength = 60;
            this.txtVerso3.Name = "txtVerso3";
            this.txtVerso3.Size = new System.Drawing.Size(512, 20);
            this.txtVerso3.TabIndex = 2;
            // 
            // txtVerso2
            // 
            this.txtVerso2.Enabled = false;
            this.txtVerso2.Location = new System.Drawing.Point(17, 53);
            this.txtVerso2.MaxLength = 60;
            this.txtVerso2.Name = "txtVerso2";
            this.txtVerso2.Size = new System.Drawing.Size(512, 20);
            this.txtVerso2.TabIndex = 1;
            // 
            // txtVerso1
            // 
            this.txtVerso1.Enabled = false;
            this.txtVerso1.Location = new System.Drawing.Point(17, 22);
            this.txtVerso1.MaxLength = 60;
            this.txtVerso1.Name = "txtVerso1";
            this.txtVerso1.Size = new System.Drawing.Size(512, 20);
            this.txtVerso1.TabIndex = 0;
            // 
            // frmPImpressaoChequeImv
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 482);
            this.Controls.Add(this.gVerso);
            this.Controls.Add(this.btnFechar);
            this.Controls.Add(this.waitbar);
            this.Controls.Add(this.btnImprimir);
            this.Controls.Add(this.groupBox2);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(630, 512);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(630, 512);
            this.Name = "frmPImpressaoChequeImv";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(630, 512);
            this.Text = "Impressão de Cheques - Imóveis";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPImpressaoChequeImv_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPImpressaoChequeImv_FormClosed);
            this.Load += new System.EventHandler(this.frmPImpressaoChequeImv_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCruzar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImprimirVerso)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumeroCheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerie)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataCheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravaVerso)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gVerso)).EndInit();
            this.gVerso.ResumeLayout(false);
            this.gVerso.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVerso1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private TalsaRia.Condominio.Global.frmLCheques olkCheque; //Lista dos cheques
        private GoCheque.Cheques oCheque;
        private SyraNor.Cheque ochq;
        public System.Data.DataTable dtCheques;
        public string sImpressora = string.Empty;
        public int ContaBancaria;
        public string[] Config = null;
        public int idCheque;
        public System.DateTime dtEmissaoCheque;
        public bool SemImpressaoCheque = false;
        public bool FormularioContinuo = false;
        private int idrow; // Indica a linha do selecionado
        private System.Collections.Generic.List<int> lista_copias; //Lista com os números dos cheques com cópias
        private bool bLiberou = false;
        private bool TerminouProc = false;
        private Telerik.WinControls.UI.RadGroupBox groupBox2;
        private Telerik.WinControls.UI.RadButton lkCheque;
        private TalsaRia.GoRadMaskedEditBox txtNumeroCheque;
        private TalsaRia.GoRadLabel label7;
        private TalsaRia.GoRadTextBox txtSerie;
        private TalsaRia.GoRadLabel label6;
        private TalsaRia.GoRadDateTimePicker dtpDataCheque;
        private TalsaRia.GoRadLabel label5;
        private TalsaRia.GoRadLabel radLabel2;
        private TalsaRia.GoRadLabel radLabel1;
        private Telerik.WinControls.UI.RadButton btnImprimir;
        private System.Windows.Forms.Label lblValor;
        private System.Windows.Forms.Label lblNominal;
        private TalsaRia.GoRadCheckBox chkCruzar;
        private Telerik.WinControls.UI.RadWaitingBar waitbar;
        private System.Windows.Forms.ToolTip toolTip1;
        private TalsaRia.GoRadCheckBox chkImprimirVerso;
        private Telerik.WinControls.UI.RadButton btnGravaVerso;
        private Telerik.WinControls.UI.RadButton btnFechar;
        private Telerik.WinControls.UI.RadGroupBox gVerso;
        private TalsaRia.GoRadTextBox txtVerso8;
        private TalsaRia.GoRadTextBox txtVerso7;
        private TalsaRia.GoRadTextBox txtVerso6;
        private TalsaRia.GoRadTextBox txtVerso5;
        private TalsaRia.GoRadTextBox txtVerso4;
        private TalsaRia.GoRadTextBox txtVerso3;
        private TalsaRia.GoRadTextBox txtVerso2;
        private TalsaRia.GoRadTextBox txtVerso1;
        private Stimulsoft.Report.StiReport report;
        private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
    }
}

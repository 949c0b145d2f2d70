using GoClass;
using SyraNor;
using TalsaRia.Condominio.Global;
using TalsaRia.Global;

namespace TalsaRia.Gerencial.Pagar.Pagamentos
{
    partial class frmEmissaoChequeAvulsoGER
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEmissaoChequeAvulsoGER));
            this.groupBox5 = new Telerik.WinControls.UI.RadGroupBox();
            this.btnConfigurar = new Telerik.WinControls.UI.RadButton();
            this.txtImpressora = new System.Windows.Forms.Label();
            this.groupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.chkCruzar = new GoRadCheckBox();
            this.chkImprimirVerso = new GoRadCheckBox();
            this.lkContraContaBancaria = new Telerik.WinControls.UI.RadButton();
            this.label4 = new GoRadLabel();
            this.lkCheque = new Telerik.WinControls.UI.RadButton();
            this.txtContaBancaria = new GoRadMaskedEditBox();
            this.txtNumeroCheque = new GoRadMaskedEditBox();
            this.label7 = new GoRadLabel();
            this.txtSerie = new GoRadTextBox();
            this.label6 = new GoRadLabel();
            this.dtpDataCheque = new GoRadDateTimePicker();
            this.label5 = new GoRadLabel();
            this.btnLancamentos = new Telerik.WinControls.UI.RadButton();
            this.gVerso = new Telerik.WinControls.UI.RadGroupBox();
            this.btnGravaVerso = new Telerik.WinControls.UI.RadButton();
            this.txtVerso8 = new GoRadTextBox();
            this.txtVerso7 = new GoRadTextBox();
            this.txtVerso6 = new GoRadTextBox();
            this.txtVerso5 = new GoRadTextBox();
            this.txtVerso4 = new GoRadTextBox();
            this.txtVerso3 = new GoRadTextBox();
            this.txtVerso2 = new GoRadTextBox();
            this.txtVerso1 = new GoRadTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox5)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnConfigurar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCruzar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImprimirVerso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContraContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumeroCheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerie)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataCheque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLancamentos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gVerso)).BeginInit();
            this.gVerso.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravaVerso)).BeginInit();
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
            // groupBox5
            // 
            this.groupBox5.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox5.Controls.Add(this.btnConfigurar);
            this.groupBox5.Controls.Add(this.txtImpressora);
            this.groupBox5.HeaderText = "Impressora";
            this.groupBox5.Location = new System.Drawing.Point(19, 1);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.groupBox5.Size = new System.Drawing.Size(579, 65);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Impressora";
            // 
            // btnConfigurar
            // 
            this.btnConfigurar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfigurar.Image = TalsaRia.Properties.Resources.configurar;
            this.btnConfigurar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnConfigurar.Location = new System.Drawing.Point(443, 25);
            this.btnConfigurar.Margin = new System.Windows.Forms.Padding(4);
            this.btnConfigurar.Name = "btnConfigurar";
            this.btnConfigurar.Size = new System.Drawing.Size(113, 28);
            this.btnConfigurar.TabIndex = 1;
            this.btnConfigurar.Text = "Configurar";
            this.btnConfigurar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConfigurar.Click += new System.EventHandler(this.btnConfigurar_Click);
            // 
            // txtImpressora
            // 
            this.txtImpressora.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImpressora.ForeColor = System.Drawing.Color.Red;
            this.txtImpressora.Location = new System.Drawing.Point(17, 27);
            this.txtImpressora.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtImpressora.Name = "txtImpressora";
            this.txtImpressora.Size = new System.Drawing.Size(409, 25);
            this.txtImpressora.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox2.Controls.Add(this.chkCruzar);
            this.groupBox2.Controls.Add(this.chkImprimirVerso);
            this.groupBox2.Controls.Add(this.lkContraContaBancaria);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.lkCheque);
            this.groupBox2.Controls.Add(this.txtContaBancaria);
            this.groupBox2.Controls.Add(this.txtNumeroCheque);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.txtSerie);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.dtpDataCheque);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.HeaderText = "Dados do cheque";
            this.groupBox2.Location = new System.Drawing.Point(19, 70);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.groupBox2.Size = new System.Drawing.Size(580, 132);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Dados do cheque";
            // 
            // chkCruzar
            // 
            this.chkCruzar.Enabled = false;
            this.chkCruzar.Location = new System.Drawing.Point(328, 97);
            this.chkCruzar.Margin = new System.Windows.Forms.Padding(4);
            this.chkCruzar.Name = "chkCruzar";
            this.chkCruzar.Size = new System.Drawing.Size(110, 18);
            this.chkCruzar.TabIndex = 7;
            this.chkCruzar.Text = "Cruzar o cheque ?";
            // 
            // chkImprimirVerso
            // 
            this.chkImprimirVerso.Location = new System.Drawing.Point(111, 97);
            this.chkImprimirVerso.Margin = new System.Windows.Forms.Padding(4);
            this.chkImprimirVerso.Name = "chkImprimirVerso";
            this.chkImprimirVerso.Size = new System.Drawing.Size(157, 18);
            this.chkImprimirVerso.TabIndex = 6;
            this.chkImprimirVerso.Text = "Imprimir verso do cheque ?";
            this.chkImprimirVerso.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkImprimirVerso_ToggleStateChanged);
            // 
            // lkContraContaBancaria
            // 
            this.lkContraContaBancaria.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContraContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkContraContaBancaria.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContraContaBancaria.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContraContaBancaria.Location = new System.Drawing.Point(480, 27);
            this.lkContraContaBancaria.Margin = new System.Windows.Forms.Padding(4);
            this.lkContraContaBancaria.Name = "lkContraContaBancaria";
            this.lkContraContaBancaria.Size = new System.Drawing.Size(32, 27);
            this.lkContraContaBancaria.TabIndex = 2;
            this.lkContraContaBancaria.Text = "...";
            this.lkContraContaBancaria.Click += new System.EventHandler(this.lkContraContaBancaria_Click);
            // 
            // label4
            // 
            this.label4.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.label4.Location = new System.Drawing.Point(273, 31);
            this.label4.Margin = new System.Windows.Forms.Padding(4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 18);
            this.label4.TabIndex = 96;
            this.label4.Text = "Conta bancária:";
            // 
            // lkCheque
            // 
            this.lkCheque.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkCheque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkCheque.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.lkCheque.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkCheque.Location = new System.Drawing.Point(511, 62);
            this.lkCheque.Margin = new System.Windows.Forms.Padding(4);
            this.lkCheque.Name = "lkCheque";
            this.lkCheque.Size = new System.Drawing.Size(32, 27);
            this.lkCheque.TabIndex = 5;
            this.lkCheque.Text = "...";
            this.lkCheque.Click += new System.EventHandler(this.lkCheque_Click);
            // 
            // txtContaBancaria
            // 
            this.txtContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContaBancaria.Location = new System.Drawing.Point(395, 30);
            this.txtContaBancaria.Margin = new System.Windows.Forms.Padding(4);
            this.txtContaBancaria.Mask = "0000";
            this.txtContaBancaria.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContaBancaria.Name = "txtContaBancaria";
            this.txtContaBancaria.PromptChar = ' ';
            this.txtContaBancaria.Size = new System.Drawing.Size(80, 18);
            this.txtContaBancaria.TabIndex = 1;
            this.txtContaBancaria.TabStop = false;
            this.txtContaBancaria.Text = "    ";
            // 
            // txtNumeroCheque
            // 
            this.txtNumeroCheque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumeroCheque.Location = new System.Drawing.Point(395, 64);
            this.txtNumeroCheque.Margin = new System.Windows.Forms.Padding(4);
            this.txtNumeroCheque.Mask = "000000";
            this.txtNumeroCheque.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtNumeroCheque.Name = "txtNumeroCheque";
            this.txtNumeroCheque.PromptChar = ' ';
            this.txtNumeroCheque.Size = new System.Drawing.Size(111, 18);
            this.txtNumeroCheque.TabIndex = 4;
            this.txtNumeroCheque.TabStop = false;
            this.txtNumeroCheque.Text = "      ";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(251, 65);
            this.label7.Margin = new System.Windows.Forms.Padding(4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(105, 16);
            this.label7.TabIndex = 909;
            this.label7.Text = "Número do cheque:";
            // 
            // txtSerie
            // 
            this.txtSerie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerie.Location = new System.Drawing.Point(96, 64);
            this.txtSerie.Margin = new System.Windows.Forms.Padding(4);
            this.txtSerie.MaxLength = 8;
            this.txtSerie.Name = "txtSerie";
            this.txtSerie.Size = new System.Drawing.Size(107, 18);
            this.txtSerie.TabIndex = 3;
            this.txtSerie.TabStop = false;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(43, 65);
            this.label6.Margin = new System.Windows.Forms.Padding(4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 16);
            this.label6.TabIndex = 9090;
            this.label6.Text = "Série:";
            // 
            // dtpDataCheque
            // 
            this.dtpDataCheque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpDataCheque.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDataCheque.Location = new System.Drawing.Point(96, 30);
            this.dtpDataCheque.Margin = new System.Windows.Forms.Padding(4);
            this.dtpDataCheque.Name = "dtpDataCheque";
            this.dtpDataCheque.Size = new System.Drawing.Size(113, 18);
            this.dtpDataCheque.TabIndex = 0;
            this.dtpDataCheque.TabStop = false;
            this.dtpDataCheque.Text = "29/03/2011";
            this.dtpDataCheque.Value = new System.DateTime(2011, 3, 29, 8, 49, 7, 0);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(47, 31);
            this.label5.Margin = new System.Windows.Forms.Padding(4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 16);
            this.label5.TabIndex = 90;
            this.label5.Text = "Data:";
            // 
            // btnLancamentos
            // 
            this.btnLancamentos.Image = TalsaRia.Properties.Resources.btnSelecionar;
            this.btnLancamentos.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnLancamentos.Location = new System.Drawing.Point(251, 492);
            this.btnLancamentos.Margin = new System.Windows.Forms.Padding(4);
            this.btnLancamentos.Name = "btnLancamentos";
            this.btnLancamentos.Size = new System.Drawing.Size(127, 28);
            this.btnLancamentos.TabIndex = 9;
            this.btnLancamentos.Text = "Lançamentos";
            this.btnLancamentos.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnLancamentos.Click += new System.EventHandler(this.btnLancamentos_Click);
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
            this.gVerso.Location = new System.Drawing.Point(19, 210);
            this.gVerso.Margin = new System.Windows.Forms.Padding(4);
            this.gVerso.Name = "gVerso";
            this.gVerso.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.gVerso.Size = new System.Drawing.Size(580, 274);
            this.gVerso.TabIndex = 1;
            this.gVerso.Text = "Verso do cheque";
            // 
            // btnGravaVerso
            // 
            this.btnGravaVerso.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.btnGravaVerso.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGravaVerso.Image = TalsaRia.Properties.Resources.btnSalvar;
            this.btnGravaVerso.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnGravaVerso.Location = new System.Drawing.Point(535, 21);
            this.btnGravaVerso.Margin = new System.Windows.Forms.Padding(4);
            this.btnGravaVerso.Name = "btnGravaVerso";
            this.btnGravaVerso.Size = new System.Drawing.Size(32, 27);
            this.btnGravaVerso.TabIndex = 8;
            this.btnGravaVerso.Text = "...";
            this.btnGravaVerso.Click += new System.EventHandler(this.btnGravaVerso_Click);
            // 
            // txtVerso8
            // 
            this.txtVerso8.Enabled = false;
            this.txtVerso8.Location = new System.Drawing.Point(17, 238);
            this.txtVerso8.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso8.MaxLength = 60;
            this.txtVerso8.Name = "txtVerso8";
            this.txtVerso8.Size = new System.Drawing.Size(512, 20);
            this.txtVerso8.TabIndex = 7;
            this.txtVerso8.TabStop = false;
            // 
            // txtVerso7
            // 
            this.txtVerso7.Enabled = false;
            this.txtVerso7.Location = new System.Drawing.Point(17, 207);
            this.txtVerso7.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso7.MaxLength = 60;
            this.txtVerso7.Name = "txtVerso7";
            this.txtVerso7.Size = new System.Drawing.Size(512, 20);
            this.txtVerso7.TabIndex = 6;
            this.txtVerso7.TabStop = false;
            // 
            // txtVerso6
            // 
            this.txtVerso6.Enabled = false;
            this.txtVerso6.Location = new System.Drawing.Point(17, 176);
            this.txtVerso6.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso6.MaxLength = 60;
            this.txtVerso6.Name = "txtVerso6";
            this.txtVerso6.Size = new System.Drawing.Size(512, 20);
            this.txtVerso6.TabIndex = 5;
            this.txtVerso6.TabStop = false;
            // 
            // txtVerso5
            // 
            this.txtVerso5.Enabled = false;
            this.txtVerso5.Location = new System.Drawing.Point(17, 145);
            this.txtVerso5.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso5.MaxLength = 60;
            this.txtVerso5.Name = "txtVerso5";
            this.txtVerso5.Size = new System.Drawing.Size(512, 20);
            this.txtVerso5.TabIndex = 4;
            this.txtVerso5.TabStop = false;
            // 
            // txtVerso4
            // 
            this.txtVerso4.Enabled = false;
            this.txtVerso4.Location = new System.Drawing.Point(17, 114);
            this.txtVerso4.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso4.MaxLength = 60;
            this.txtVerso4.Name = "txtVerso4";
            this.txtVerso4.Size = new System.Drawing.Size(512, 20);
            this.txtVerso4.TabIndex = 3;
            this.txtVerso4.TabStop = false;
            // 
            // txtVerso3
            // 
            this.txtVerso3.Enabled = false;
            this.txtVerso3.Location = new System.Drawing.Point(17, 84);
            this.txtVerso3.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso3.MaxLength = 60;
            this.txtVerso3.Name = "txtVerso3";
            this.txtVerso3.Size = new System.Drawing.Size(512, 20);
            this.txtVerso3.TabIndex = 2;
            this.txtVerso3.TabStop = false;
            // 
            // txtVerso2
            // 
            this.txtVerso2.Enabled = false;
            this.txtVerso2.Location = new System.Drawing.Point(17, 53);
            this.txtVerso2.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso2.MaxLength = 60;
            this.txtVerso2.Name = "txtVerso2";
            this.txtVerso2.Size = new System.Drawing.Size(512, 20);
            this.txtVerso2.TabIndex = 1;
            this.txtVerso2.TabStop = false;
            // 
            // txtVerso1
            // 
            this.txtVerso1.Enabled = false;
            this.txtVerso1.Location = new System.Drawing.Point(17, 22);
            this.txtVerso1.Margin = new System.Windows.Forms.Padding(4);
            this.txtVerso1.MaxLength = 60;
            this.txtVerso1.Name = "txtVerso1";
            this.txtVerso1.Size = new System.Drawing.Size(512, 20);
            this.txtVerso1.TabIndex = 0;
            this.txtVerso1.TabStop = false;
            // 
            // frmEmissaoChequeAvulsoGER
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 539);
            this.Controls.Add(this.gVerso);
            this.Controls.Add(this.btnLancamentos);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox5);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmEmissaoChequeAvulsoGER";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Impressão de Cheque Avulso - Gerencial";
            this.Activated += new System.EventHandler(this.frmEmissaoChequeAvulsoGER_Activated);
            this.Load += new System.EventHandler(this.frmEmissaoChequeAvulsoGER_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox5)).EndInit();
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnConfigurar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCruzar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImprimirVerso)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContraContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumeroCheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerie)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataCheque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLancamentos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gVerso)).EndInit();
            this.gVerso.ResumeLayout(false);
            this.gVerso.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravaVerso)).EndInit();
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

        private Telerik.WinControls.UI.RadGroupBox groupBox5;
        private Telerik.WinControls.UI.RadButton btnConfigurar;
        private System.Windows.Forms.Label txtImpressora;
        private Telerik.WinControls.UI.RadGroupBox groupBox2;
        private GoRadCheckBox chkCruzar;
        private GoRadCheckBox chkImprimirVerso;
        private Telerik.WinControls.UI.RadButton lkCheque;
        private GoRadMaskedEditBox txtNumeroCheque;
        private GoRadLabel label7;
        private GoRadTextBox txtSerie;
        private GoRadLabel label6;
        private GoRadDateTimePicker dtpDataCheque;
        private GoRadLabel label5;
        private Telerik.WinControls.UI.RadButton lkContraContaBancaria;
        private GoRadLabel label4;
        private GoRadMaskedEditBox txtContaBancaria;
        private Telerik.WinControls.UI.RadButton btnLancamentos;
        private Telerik.WinControls.UI.RadGroupBox gVerso;
        private Telerik.WinControls.UI.RadButton btnGravaVerso;
        private GoRadTextBox txtVerso8;
        private GoRadTextBox txtVerso7;
        private GoRadTextBox txtVerso6;
        private GoRadTextBox txtVerso5;
        private GoRadTextBox txtVerso4;
        private GoRadTextBox txtVerso3;
        private GoRadTextBox txtVerso2;
        private GoRadTextBox txtVerso1;
    }
}

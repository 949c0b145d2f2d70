namespace TalsaRia.Condominio.Global
{
    partial class frmLConfigurarImpressora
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLConfigurarImpressora));
            this.cbImpressora = new System.Windows.Forms.ComboBox();
            this.btnGravar = new Telerik.WinControls.UI.RadButton();
            this.gConfigura = new Telerik.WinControls.UI.RadGroupBox();
            this.gImpWindows = new System.Windows.Forms.GroupBox();
            this.ckImprimirFormContinuo = new System.Windows.Forms.CheckBox();
            this.gImpSerial = new System.Windows.Forms.GroupBox();
            this.label2 = new GoRadLabel();
            this.label4 = new GoRadLabel();
            this.txtParidade = new GoRadTextBox();
            this.txtStopBits = new GoRadTextBox();
            this.txtBitsDados = new GoRadTextBox();
            this.label6 = new GoRadLabel();
            this.label5 = new GoRadLabel();
            this.label3 = new GoRadLabel();
            this.txtPortaImpressora = new GoRadTextBox();
            this.txtVelocidade = new GoRadTextBox();
            this.label1 = new GoRadLabel();
            this.ckNaoImprimir = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gConfigura)).BeginInit();
            this.gConfigura.SuspendLayout();
            this.gImpWindows.SuspendLayout();
            this.gImpSerial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtParidade)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStopBits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBitsDados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPortaImpressora)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVelocidade)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cbImpressora
            // 
            this.cbImpressora.FormattingEnabled = true;
            this.cbImpressora.Location = new System.Drawing.Point(144, 32);
            this.cbImpressora.Margin = new System.Windows.Forms.Padding(4);
            this.cbImpressora.Name = "cbImpressora";
            this.cbImpressora.Size = new System.Drawing.Size(316, 24);
            this.cbImpressora.TabIndex = 0;
            this.cbImpressora.SelectedIndexChanged += new System.EventHandler(this.cbImpressora_SelectedIndexChanged);
            // 
            // btnGravar
            // 
            this.btnGravar.Image = global::TalsaRia.Properties.Resources.btnSalvar;
            this.btnGravar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnGravar.Location = new System.Drawing.Point(211, 331);
            this.btnGravar.Margin = new System.Windows.Forms.Padding(4);
            this.btnGravar.Name = "btnGravar";
            this.btnGravar.Size = new System.Drawing.Size(113, 28);
            this.btnGravar.TabIndex = 2;
            this.btnGravar.Text = "Gravar";
            this.btnGravar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnGravar.Click += new System.EventHandler(this.btnGravar_Click);
            // 
            // gConfigura
            // 
            this.gConfigura.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.gConfigura.Controls.Add(this.gImpWindows);
            this.gConfigura.Controls.Add(this.gImpSerial);
            this.gConfigura.Controls.Add(this.cbImpressora);
            this.gConfigura.Controls.Add(this.label1);
            this.gConfigura.HeaderText = "Configuração";
            this.gConfigura.Location = new System.Drawing.Point(7, 42);
            this.gConfigura.Margin = new System.Windows.Forms.Padding(4);
            this.gConfigura.Name = "gConfigura";
            this.gConfigura.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.gConfigura.RootElement.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.gConfigura.Size = new System.Drawing.Size(515, 281);
            this.gConfigura.TabIndex = 1;
            this.gConfigura.Text = "Configuração";
            // 
            // gImpWindows
            // 
            this.gImpWindows.Controls.Add(this.ckImprimirFormContinuo);
            this.gImpWindows.Location = new System.Drawing.Point(23, 198);
            this.gImpWindows.Name = "gImpWindows";
            this.gImpWindows.Size = new System.Drawing.Size(469, 68);
            this.gImpWindows.TabIndex = 111;
            this.gImpWindows.TabStop = false;
            // 
            // ckImprimirFormContinuo
            // 
            this.ckImprimirFormContinuo.Location = new System.Drawing.Point(93, 16);
            this.ckImprimirFormContinuo.Name = "ckImprimirFormContinuo";
            this.ckImprimirFormContinuo.Size = new System.Drawing.Size(282, 37);
            this.ckImprimirFormContinuo.TabIndex = 0;
            this.ckImprimirFormContinuo.Text = "Imprimir em formulário contínuo";
            this.ckImprimirFormContinuo.UseVisualStyleBackColor = true;
            // 
            // gImpSerial
            // 
            this.gImpSerial.Controls.Add(this.label2);
            this.gImpSerial.Controls.Add(this.label4);
            this.gImpSerial.Controls.Add(this.txtParidade);
            this.gImpSerial.Controls.Add(this.txtStopBits);
            this.gImpSerial.Controls.Add(this.txtBitsDados);
            this.gImpSerial.Controls.Add(this.label6);
            this.gImpSerial.Controls.Add(this.label5);
            this.gImpSerial.Controls.Add(this.label3);
            this.gImpSerial.Controls.Add(this.txtPortaImpressora);
            this.gImpSerial.Controls.Add(this.txtVelocidade);
            this.gImpSerial.Location = new System.Drawing.Point(23, 60);
            this.gImpSerial.Name = "gImpSerial";
            this.gImpSerial.Size = new System.Drawing.Size(469, 135);
            this.gImpSerial.TabIndex = 110;
            this.gImpSerial.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(135, 22);
            this.label2.TabIndex = 101;
            this.label2.Text = "Porta da impressora:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(81, 90);
            this.label4.Margin = new System.Windows.Forms.Padding(4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 22);
            this.label4.TabIndex = 104;
            this.label4.Text = "Stop bits:";
            // 
            // txtParidade
            // 
            this.txtParidade.Location = new System.Drawing.Point(157, 58);
            this.txtParidade.Margin = new System.Windows.Forms.Padding(4);
            this.txtParidade.MaxLength = 1;
            this.txtParidade.Name = "txtParidade";
            this.txtParidade.Size = new System.Drawing.Size(92, 24);
            this.txtParidade.TabIndex = 1;
            // 
            // txtStopBits
            // 
            this.txtStopBits.Location = new System.Drawing.Point(157, 90);
            this.txtStopBits.Margin = new System.Windows.Forms.Padding(4);
            this.txtStopBits.MaxLength = 1;
            this.txtStopBits.Name = "txtStopBits";
            this.txtStopBits.Size = new System.Drawing.Size(92, 24);
            this.txtStopBits.TabIndex = 3;
            // 
            // txtBitsDados
            // 
            this.txtBitsDados.Location = new System.Drawing.Point(357, 58);
            this.txtBitsDados.Margin = new System.Windows.Forms.Padding(4);
            this.txtBitsDados.MaxLength = 1;
            this.txtBitsDados.Name = "txtBitsDados";
            this.txtBitsDados.Size = new System.Drawing.Size(83, 24);
            this.txtBitsDados.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(44, 58);
            this.label6.Margin = new System.Windows.Forms.Padding(4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(101, 22);
            this.label6.TabIndex = 109;
            this.label6.Text = "Paridade (S/N):";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(268, 91);
            this.label5.Margin = new System.Windows.Forms.Padding(4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 22);
            this.label5.TabIndex = 4;
            this.label5.Text = "Velocidade:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(253, 58);
            this.label3.Margin = new System.Windows.Forms.Padding(4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 22);
            this.label3.TabIndex = 102;
            this.label3.Text = "Bits de dados:";
            // 
            // txtPortaImpressora
            // 
            this.txtPortaImpressora.Location = new System.Drawing.Point(157, 26);
            this.txtPortaImpressora.Margin = new System.Windows.Forms.Padding(4);
            this.txtPortaImpressora.MaxLength = 10;
            this.txtPortaImpressora.Name = "txtPortaImpressora";
            this.txtPortaImpressora.Size = new System.Drawing.Size(180, 24);
            this.txtPortaImpressora.TabIndex = 0;
            // 
            // txtVelocidade
            // 
            this.txtVelocidade.Location = new System.Drawing.Point(357, 90);
            this.txtVelocidade.Margin = new System.Windows.Forms.Padding(4);
            this.txtVelocidade.MaxLength = 4;
            this.txtVelocidade.Name = "txtVelocidade";
            this.txtVelocidade.Size = new System.Drawing.Size(83, 24);
            this.txtVelocidade.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(54, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 22);
            this.label1.TabIndex = 99;
            this.label1.Text = "Impressora:";
            // 
            // ckNaoImprimir
            // 
            this.ckNaoImprimir.AutoSize = true;
            this.ckNaoImprimir.Location = new System.Drawing.Point(12, 12);
            this.ckNaoImprimir.Name = "ckNaoImprimir";
            this.ckNaoImprimir.Size = new System.Drawing.Size(354, 23);
            this.ckNaoImprimir.TabIndex = 0;
            this.ckNaoImprimir.Text = "Sem impressão do cheque (Somente processamento)";
            this.ckNaoImprimir.UseVisualStyleBackColor = true;
            this.ckNaoImprimir.CheckedChanged += new System.EventHandler(this.ckNaoImprimir_CheckedChanged);
            // 
            // frmLConfigurarImpressora
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 369);
            this.Controls.Add(this.ckNaoImprimir);
            this.Controls.Add(this.gConfigura);
            this.Controls.Add(this.btnGravar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(542, 399);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(542, 399);
            this.Name = "frmLConfigurarImpressora";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(542, 399);
            this.Text = "Configurar Impressora de Cheque";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmLConfigurarImpressora_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.btnGravar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gConfigura)).EndInit();
            this.gConfigura.ResumeLayout(false);
            this.gConfigura.PerformLayout();
            this.gImpWindows.ResumeLayout(false);
            this.gImpSerial.ResumeLayout(false);
            this.gImpSerial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtParidade)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStopBits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBitsDados)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPortaImpressora)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVelocidade)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbImpressora;
        private Telerik.WinControls.UI.RadButton btnGravar;
        private Telerik.WinControls.UI.RadGroupBox gConfigura;
        private GoRadLabel label1;
        private GoRadLabel label2;
        private GoRadTextBox txtPortaImpressora;
        private GoRadLabel label3;
        private GoRadTextBox txtBitsDados;
        private GoRadLabel label4;
        private GoRadTextBox txtStopBits;
        private GoRadLabel label5;
        private GoRadTextBox txtVelocidade;
        private GoRadLabel label6;
        private GoRadTextBox txtParidade;
        private System.Windows.Forms.CheckBox ckNaoImprimir;
        private System.Windows.Forms.GroupBox gImpWindows;
        private System.Windows.Forms.CheckBox ckImprimirFormContinuo;
        private System.Windows.Forms.GroupBox gImpSerial;
    }
}

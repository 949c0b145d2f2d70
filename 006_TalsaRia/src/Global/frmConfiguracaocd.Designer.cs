namespace TalsaRia.Global
{
    partial class frmConfiguracaocd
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
            this.lblPath = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnPasta = new Telerik.WinControls.UI.RadButton();
            this.lblTipoArquivo = new System.Windows.Forms.Label();
            this.cbTipoArquivo = new System.Windows.Forms.ComboBox();
            this.lblTipoVerificacao = new System.Windows.Forms.Label();
            this.cbTipoVerificacao = new System.Windows.Forms.ComboBox();
            this.ckOCR = new System.Windows.Forms.CheckBox();
            this.ckEtiqueta = new System.Windows.Forms.CheckBox();
            this.ckExtracao = new System.Windows.Forms.CheckBox();
            this.lblArqExtracao = new System.Windows.Forms.Label();
            this.txtArqExtracao = new System.Windows.Forms.TextBox();
            this.lblTipoExtracao = new System.Windows.Forms.Label();
            this.cbTipoExtracao = new System.Windows.Forms.ComboBox();
            this.btnGravar = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnPasta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(12, 15);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(140, 20);
            this.lblPath.TabIndex = 0;
            this.lblPath.Text = "Pasta dos documentos:";
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(160, 12);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(260, 20);
            this.txtPath.TabIndex = 1;
            // 
            // btnPasta
            // 
            this.btnPasta.Location = new System.Drawing.Point(426, 11);
            this.btnPasta.Name = "btnPasta";
            this.btnPasta.Size = new System.Drawing.Size(30, 22);
            this.btnPasta.TabIndex = 2;
            this.btnPasta.Text = "...";
            this.btnPasta.Click += new System.EventHandler(this.btnPasta_Click);
            // 
            // lblTipoArquivo
            // 
            this.lblTipoArquivo.Location = new System.Drawing.Point(12, 45);
            this.lblTipoArquivo.Name = "lblTipoArquivo";
            this.lblTipoArquivo.Size = new System.Drawing.Size(140, 20);
            this.lblTipoArquivo.TabIndex = 3;
            this.lblTipoArquivo.Text = "Tipo de arquivo:";
            // 
            // cbTipoArquivo
            // 
            this.cbTipoArquivo.Location = new System.Drawing.Point(160, 42);
            this.cbTipoArquivo.Name = "cbTipoArquivo";
            this.cbTipoArquivo.Size = new System.Drawing.Size(296, 21);
            this.cbTipoArquivo.TabIndex = 4;
            this.cbTipoArquivo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // lblTipoVerificacao
            // 
            this.lblTipoVerificacao.Location = new System.Drawing.Point(12, 75);
            this.lblTipoVerificacao.Name = "lblTipoVerificacao";
            this.lblTipoVerificacao.Size = new System.Drawing.Size(140, 20);
            this.lblTipoVerificacao.TabIndex = 5;
            this.lblTipoVerificacao.Text = "Verificação do ID:";
            // 
            // cbTipoVerificacao
            // 
            this.cbTipoVerificacao.Location = new System.Drawing.Point(160, 72);
            this.cbTipoVerificacao.Name = "cbTipoVerificacao";
            this.cbTipoVerificacao.Size = new System.Drawing.Size(296, 21);
            this.cbTipoVerificacao.TabIndex = 6;
            this.cbTipoVerificacao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipoVerificacao.Items.AddRange(new object[] {
            "Código de barras interno (12 dígitos)",
            "Código de barras externo (65 + 12 dígitos)",
            "Código"});
            // 
            // ckOCR
            // 
            this.ckOCR.Location = new System.Drawing.Point(12, 105);
            this.ckOCR.Name = "ckOCR";
            this.ckOCR.Size = new System.Drawing.Size(300, 20);
            this.ckOCR.TabIndex = 7;
            this.ckOCR.Text = "Ler código de barras / QR Code (OCR)";
            // 
            // ckEtiqueta
            // 
            this.ckEtiqueta.Location = new System.Drawing.Point(12, 130);
            this.ckEtiqueta.Name = "ckEtiqueta";
            this.ckEtiqueta.Size = new System.Drawing.Size(300, 20);
            this.ckEtiqueta.TabIndex = 8;
            this.ckEtiqueta.Text = "Todos os documentos têm etiqueta";
            // 
            // ckExtracao
            // 
            this.ckExtracao.Location = new System.Drawing.Point(12, 155);
            this.ckExtracao.Name = "ckExtracao";
            this.ckExtracao.Size = new System.Drawing.Size(300, 20);
            this.ckExtracao.TabIndex = 9;
            this.ckExtracao.Text = "Arquivo de extração de dados";
            // 
            // lblArqExtracao
            // 
            this.lblArqExtracao.Location = new System.Drawing.Point(12, 185);
            this.lblArqExtracao.Name = "lblArqExtracao";
            this.lblArqExtracao.Size = new System.Drawing.Size(140, 20);
            this.lblArqExtracao.TabIndex = 10;
            this.lblArqExtracao.Text = "Arquivo de extração:";
            // 
            // txtArqExtracao
            // 
            this.txtArqExtracao.Location = new System.Drawing.Point(160, 182);
            this.txtArqExtracao.Name = "txtArqExtracao";
            this.txtArqExtracao.Size = new System.Drawing.Size(296, 20);
            this.txtArqExtracao.TabIndex = 11;
            // 
            // lblTipoExtracao
            // 
            this.lblTipoExtracao.Location = new System.Drawing.Point(12, 215);
            this.lblTipoExtracao.Name = "lblTipoExtracao";
            this.lblTipoExtracao.Size = new System.Drawing.Size(140, 20);
            this.lblTipoExtracao.TabIndex = 12;
            this.lblTipoExtracao.Text = "Formato da extração:";
            // 
            // cbTipoExtracao
            // 
            this.cbTipoExtracao.Location = new System.Drawing.Point(160, 212);
            this.cbTipoExtracao.Name = "cbTipoExtracao";
            this.cbTipoExtracao.Size = new System.Drawing.Size(296, 21);
            this.cbTipoExtracao.TabIndex = 13;
            this.cbTipoExtracao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipoExtracao.Items.AddRange(new object[] {
            "XML",
            "JSON"});
            // 
            // btnGravar
            // 
            this.btnGravar.Location = new System.Drawing.Point(376, 250);
            this.btnGravar.Name = "btnGravar";
            this.btnGravar.Size = new System.Drawing.Size(80, 24);
            this.btnGravar.TabIndex = 14;
            this.btnGravar.Text = "Gravar";
            this.btnGravar.Click += new System.EventHandler(this.btnGravar_Click);
            // 
            // frmConfiguracaocd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 286);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnPasta);
            this.Controls.Add(this.lblTipoArquivo);
            this.Controls.Add(this.cbTipoArquivo);
            this.Controls.Add(this.lblTipoVerificacao);
            this.Controls.Add(this.cbTipoVerificacao);
            this.Controls.Add(this.ckOCR);
            this.Controls.Add(this.ckEtiqueta);
            this.Controls.Add(this.ckExtracao);
            this.Controls.Add(this.lblArqExtracao);
            this.Controls.Add(this.txtArqExtracao);
            this.Controls.Add(this.lblTipoExtracao);
            this.Controls.Add(this.cbTipoExtracao);
            this.Controls.Add(this.btnGravar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfiguracaocd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuração do Controle de Documentos";
            this.Load += new System.EventHandler(this.frmConfiguracaocd_Load);
            ((System.ComponentModel.ISupportInitialize)(this.btnPasta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGravar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPath;
        private Telerik.WinControls.UI.RadButton btnPasta;
        private System.Windows.Forms.Label lblTipoArquivo;
        private System.Windows.Forms.ComboBox cbTipoArquivo;
        private System.Windows.Forms.Label lblTipoVerificacao;
        private System.Windows.Forms.ComboBox cbTipoVerificacao;
        private System.Windows.Forms.CheckBox ckOCR;
        private System.Windows.Forms.CheckBox ckEtiqueta;
        private System.Windows.Forms.CheckBox ckExtracao;
        private System.Windows.Forms.Label lblArqExtracao;
        private System.Windows.Forms.TextBox txtArqExtracao;
        private System.Windows.Forms.Label lblTipoExtracao;
        private System.Windows.Forms.ComboBox cbTipoExtracao;
        private Telerik.WinControls.UI.RadButton btnGravar;
    }
}

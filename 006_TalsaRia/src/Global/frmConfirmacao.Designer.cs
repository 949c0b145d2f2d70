namespace TalsaRia.Global
{
    partial class frmConfirmacao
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
            this.lblMensagem = new System.Windows.Forms.Label();
            this.btnOpcao1 = new Telerik.WinControls.UI.RadButton();
            this.btnOpcao2 = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpcao1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpcao2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMensagem
            // 
            this.lblMensagem.Location = new System.Drawing.Point(12, 12);
            this.lblMensagem.Name = "lblMensagem";
            this.lblMensagem.Size = new System.Drawing.Size(360, 110);
            this.lblMensagem.TabIndex = 0;
            // 
            // btnOpcao1
            // 
            this.btnOpcao1.Location = new System.Drawing.Point(100, 132);
            this.btnOpcao1.Name = "btnOpcao1";
            this.btnOpcao1.Size = new System.Drawing.Size(80, 24);
            this.btnOpcao1.TabIndex = 1;
            this.btnOpcao1.Click += new System.EventHandler(this.btnOpcao1_Click);
            // 
            // btnOpcao2
            // 
            this.btnOpcao2.Location = new System.Drawing.Point(200, 132);
            this.btnOpcao2.Name = "btnOpcao2";
            this.btnOpcao2.Size = new System.Drawing.Size(80, 24);
            this.btnOpcao2.TabIndex = 2;
            this.btnOpcao2.Click += new System.EventHandler(this.btnOpcao2_Click);
            // 
            // frmConfirmacao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 168);
            this.Controls.Add(this.lblMensagem);
            this.Controls.Add(this.btnOpcao1);
            this.Controls.Add(this.btnOpcao2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfirmacao";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Confirmação";
            ((System.ComponentModel.ISupportInitialize)(this.btnOpcao1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpcao2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblMensagem;
        private Telerik.WinControls.UI.RadButton btnOpcao1;
        private Telerik.WinControls.UI.RadButton btnOpcao2;
    }
}

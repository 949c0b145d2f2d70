namespace TalsaRia
{
	partial class frmLogin
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.lblEndereco = new GoRadLabel();
			this.txtEndereco = new GoRadTextBox();
			this.lblUsuario = new GoRadLabel();
			this.txtUsuario = new GoRadTextBox();
			this.lblSenha = new GoRadLabel();
			this.txtSenha = new GoRadTextBox();
			this.lblIdentifCliente = new GoRadLabel();
			this.txtIdentifCliente = new GoRadTextBox();
			this.btnEntrar = new Telerik.WinControls.UI.RadButton();
			this.btnSair = new Telerik.WinControls.UI.RadButton();
			((System.ComponentModel.ISupportInitialize)(this.lblEndereco)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEndereco)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblUsuario)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtUsuario)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSenha)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSenha)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblIdentifCliente)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtIdentifCliente)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnEntrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSair)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblEndereco
			// 
			this.lblEndereco.Location = new System.Drawing.Point(16, 22);
			this.lblEndereco.Name = "lblEndereco";
			this.lblEndereco.Size = new System.Drawing.Size(170, 18);
			this.lblEndereco.TabIndex = 0;
			this.lblEndereco.Text = "Endereço da aplicação web:";
			// 
			// txtEndereco
			// 
			this.txtEndereco.Location = new System.Drawing.Point(190, 20);
			this.txtEndereco.Name = "txtEndereco";
			this.txtEndereco.Size = new System.Drawing.Size(280, 20);
			this.txtEndereco.TabIndex = 1;
			// 
			// lblUsuario
			// 
			this.lblUsuario.Location = new System.Drawing.Point(16, 56);
			this.lblUsuario.Name = "lblUsuario";
			this.lblUsuario.Size = new System.Drawing.Size(170, 18);
			this.lblUsuario.TabIndex = 2;
			this.lblUsuario.Text = "Usuário:";
			// 
			// txtUsuario
			// 
			this.txtUsuario.Location = new System.Drawing.Point(190, 54);
			this.txtUsuario.Name = "txtUsuario";
			this.txtUsuario.Size = new System.Drawing.Size(280, 20);
			this.txtUsuario.TabIndex = 3;
			// 
			// lblSenha
			// 
			this.lblSenha.Location = new System.Drawing.Point(16, 90);
			this.lblSenha.Name = "lblSenha";
			this.lblSenha.Size = new System.Drawing.Size(170, 18);
			this.lblSenha.TabIndex = 4;
			this.lblSenha.Text = "Senha:";
			// 
			// txtSenha
			// 
			this.txtSenha.Location = new System.Drawing.Point(190, 88);
			this.txtSenha.Name = "txtSenha";
			this.txtSenha.PasswordChar = '*';
			this.txtSenha.Size = new System.Drawing.Size(280, 20);
			this.txtSenha.TabIndex = 5;
			// 
			// lblIdentifCliente
			// 
			this.lblIdentifCliente.Location = new System.Drawing.Point(16, 124);
			this.lblIdentifCliente.Name = "lblIdentifCliente";
			this.lblIdentifCliente.Size = new System.Drawing.Size(170, 18);
			this.lblIdentifCliente.TabIndex = 6;
			this.lblIdentifCliente.Text = "Identificação do cliente:";
			// 
			// txtIdentifCliente
			// 
			this.txtIdentifCliente.Location = new System.Drawing.Point(190, 122);
			this.txtIdentifCliente.Name = "txtIdentifCliente";
			this.txtIdentifCliente.Size = new System.Drawing.Size(280, 20);
			this.txtIdentifCliente.TabIndex = 7;
			// 
			// btnEntrar
			// 
			this.btnEntrar.Location = new System.Drawing.Point(290, 160);
			this.btnEntrar.Name = "btnEntrar";
			this.btnEntrar.Size = new System.Drawing.Size(86, 26);
			this.btnEntrar.TabIndex = 8;
			this.btnEntrar.Text = "Entrar";
			this.btnEntrar.Click += new System.EventHandler(this.btnEntrar_Click);
			// 
			// btnSair
			// 
			this.btnSair.Location = new System.Drawing.Point(384, 160);
			this.btnSair.Name = "btnSair";
			this.btnSair.Size = new System.Drawing.Size(86, 26);
			this.btnSair.TabIndex = 9;
			this.btnSair.Text = "Sair";
			this.btnSair.Click += new System.EventHandler(this.btnSair_Click);
			// 
			// frmLogin
			// 
			this.AcceptButton = this.btnEntrar;
			this.ClientSize = new System.Drawing.Size(490, 200);
			this.Controls.Add(this.lblEndereco);
			this.Controls.Add(this.txtEndereco);
			this.Controls.Add(this.lblUsuario);
			this.Controls.Add(this.txtUsuario);
			this.Controls.Add(this.lblSenha);
			this.Controls.Add(this.txtSenha);
			this.Controls.Add(this.lblIdentifCliente);
			this.Controls.Add(this.txtIdentifCliente);
			this.Controls.Add(this.btnEntrar);
			this.Controls.Add(this.btnSair);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SIGADM Complementos - Acesso";
			((System.ComponentModel.ISupportInitialize)(this.lblEndereco)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEndereco)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblUsuario)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtUsuario)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSenha)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSenha)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblIdentifCliente)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtIdentifCliente)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnEntrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnSair)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private GoRadLabel lblEndereco;
		private GoRadTextBox txtEndereco;
		private GoRadLabel lblUsuario;
		private GoRadTextBox txtUsuario;
		private GoRadLabel lblSenha;
		private GoRadTextBox txtSenha;
		private GoRadLabel lblIdentifCliente;
		private GoRadTextBox txtIdentifCliente;
		private Telerik.WinControls.UI.RadButton btnEntrar;
		private Telerik.WinControls.UI.RadButton btnSair;
	}
}

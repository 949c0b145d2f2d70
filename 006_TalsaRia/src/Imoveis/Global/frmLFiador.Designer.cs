namespace TalsaRia.Imoveis.Global
{
	partial class frmLFiador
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
			Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
			Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
			Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
			this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
			this.labelNome = new GoRadLabel();
			this.txtNome = new GoRadTextBox();
			this.labelCnpjCpf = new GoRadLabel();
			this.txtCnpjCpf = new GoRadTextBox();
			this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
			this.rgFiadores = new GoRadGridView();
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
			this.radGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelNome)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNome)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelCnpjCpf)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCnpjCpf)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgFiadores)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgFiadores.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// radGroupBox1
			// 
			this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.radGroupBox1.Controls.Add(this.labelNome);
			this.radGroupBox1.Controls.Add(this.txtNome);
			this.radGroupBox1.Controls.Add(this.labelCnpjCpf);
			this.radGroupBox1.Controls.Add(this.txtCnpjCpf);
			this.radGroupBox1.Controls.Add(this.btnFiltrar);
			this.radGroupBox1.HeaderText = "Filtros";
			this.radGroupBox1.Location = new System.Drawing.Point(12, 4);
			this.radGroupBox1.Name = "radGroupBox1";
			this.radGroupBox1.Size = new System.Drawing.Size(621, 64);
			this.radGroupBox1.TabIndex = 0;
			this.radGroupBox1.Text = "Filtros";
			// 
			// labelNome
			// 
			this.labelNome.Location = new System.Drawing.Point(16, 30);
			this.labelNome.Name = "labelNome";
			this.labelNome.Size = new System.Drawing.Size(60, 18);
			this.labelNome.TabIndex = 10;
			this.labelNome.Text = "Nome:";
			// 
			// txtNome
			// 
			this.txtNome.Location = new System.Drawing.Point(80, 28);
			this.txtNome.Name = "txtNome";
			this.txtNome.Size = new System.Drawing.Size(160, 20);
			this.txtNome.TabIndex = 0;
			// 
			// labelCnpjCpf
			// 
			this.labelCnpjCpf.Location = new System.Drawing.Point(256, 30);
			this.labelCnpjCpf.Name = "labelCnpjCpf";
			this.labelCnpjCpf.Size = new System.Drawing.Size(69, 18);
			this.labelCnpjCpf.TabIndex = 11;
			this.labelCnpjCpf.Text = "CNPJ/CPF:";
			// 
			// txtCnpjCpf
			// 
			this.txtCnpjCpf.Location = new System.Drawing.Point(329, 28);
			this.txtCnpjCpf.Name = "txtCnpjCpf";
			this.txtCnpjCpf.Size = new System.Drawing.Size(160, 20);
			this.txtCnpjCpf.TabIndex = 1;
			// 
			// btnFiltrar
			// 
			this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
			this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnFiltrar.Location = new System.Drawing.Point(505, 24);
			this.btnFiltrar.Name = "btnFiltrar";
			this.btnFiltrar.Size = new System.Drawing.Size(100, 28);
			this.btnFiltrar.TabIndex = 2;
			this.btnFiltrar.Text = "Filtrar";
			this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
			// 
			// rgFiadores
			// 
			this.rgFiadores.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rgFiadores.Location = new System.Drawing.Point(12, 76);
			// 
			// rgFiadores
			// 
			this.rgFiadores.MasterTemplate.AllowAddNewRow = false;
			this.rgFiadores.MasterTemplate.AllowColumnReorder = false;
			this.rgFiadores.MasterTemplate.AutoGenerateColumns = false;
			gridViewTextBoxColumn1.FieldName = "codigo";
			gridViewTextBoxColumn1.HeaderText = "Código";
			gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn1.Name = "codigo";
			gridViewTextBoxColumn1.Width = 100;
			gridViewTextBoxColumn2.FieldName = "nome";
			gridViewTextBoxColumn2.HeaderText = "Nome";
			gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn2.Name = "nome";
			gridViewTextBoxColumn2.Width = 300;
			gridViewTextBoxColumn3.FieldName = "cnpj_cpf";
			gridViewTextBoxColumn3.HeaderText = "CNPJ/CPF";
			gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn3.Name = "cnpj_cpf";
			gridViewTextBoxColumn3.Width = 140;
			this.rgFiadores.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
			gridViewTextBoxColumn1,
			gridViewTextBoxColumn2,
			gridViewTextBoxColumn3});
			this.rgFiadores.Name = "rgFiadores";
			this.rgFiadores.ReadOnly = true;
			this.rgFiadores.Size = new System.Drawing.Size(621, 300);
			this.rgFiadores.TabIndex = 1;
			this.rgFiadores.Text = "radGridView1";
			this.rgFiadores.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgFiadores_CellClick);
			// 
			// frmLFiador
			// 
			this.ClientSize = new System.Drawing.Size(645, 388);
			this.Controls.Add(this.rgFiadores);
			this.Controls.Add(this.radGroupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLFiador";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Lista de Fiadores";
			this.Activated += new System.EventHandler(this.frmLFiador_Activated);
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
			this.radGroupBox1.ResumeLayout(false);
			this.radGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelNome)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNome)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelCnpjCpf)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCnpjCpf)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgFiadores.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgFiadores)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private GoRadLabel labelNome;
		private GoRadTextBox txtNome;
		private GoRadLabel labelCnpjCpf;
		private GoRadTextBox txtCnpjCpf;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private Telerik.WinControls.UI.RadButton btnFiltrar;
		private GoRadGridView rgFiadores;
	}
}

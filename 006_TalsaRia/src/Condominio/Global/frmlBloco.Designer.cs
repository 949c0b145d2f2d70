namespace TalsaRia.Condominio.Global
{
	partial class frmlBloco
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
			this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
			this.labelBloco = new GoRadLabel();
			this.txtBloco = new GoRadTextBox();
			this.labelNome = new GoRadLabel();
			this.txtNome = new GoRadTextBox();
			this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
			this.rgBlocos = new GoRadGridView();
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
			this.radGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelBloco)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBloco)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelNome)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNome)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgBlocos)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgBlocos.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// radGroupBox1
			// 
			this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.radGroupBox1.Controls.Add(this.labelBloco);
			this.radGroupBox1.Controls.Add(this.txtBloco);
			this.radGroupBox1.Controls.Add(this.labelNome);
			this.radGroupBox1.Controls.Add(this.txtNome);
			this.radGroupBox1.Controls.Add(this.btnFiltrar);
			this.radGroupBox1.HeaderText = "Filtros";
			this.radGroupBox1.Location = new System.Drawing.Point(12, 4);
			this.radGroupBox1.Name = "radGroupBox1";
			this.radGroupBox1.Size = new System.Drawing.Size(616, 64);
			this.radGroupBox1.TabIndex = 0;
			this.radGroupBox1.Text = "Filtros";
			// 
			// labelBloco
			// 
			this.labelBloco.Location = new System.Drawing.Point(16, 30);
			this.labelBloco.Name = "labelBloco";
			this.labelBloco.Size = new System.Drawing.Size(60, 18);
			this.labelBloco.TabIndex = 10;
			this.labelBloco.Text = "Bloco:";
			// 
			// txtBloco
			// 
			this.txtBloco.Location = new System.Drawing.Point(80, 28);
			this.txtBloco.Name = "txtBloco";
			this.txtBloco.Size = new System.Drawing.Size(160, 20);
			this.txtBloco.TabIndex = 0;
			// 
			// labelNome
			// 
			this.labelNome.Location = new System.Drawing.Point(256, 30);
			this.labelNome.Name = "labelNome";
			this.labelNome.Size = new System.Drawing.Size(60, 18);
			this.labelNome.TabIndex = 11;
			this.labelNome.Text = "Nome:";
			// 
			// txtNome
			// 
			this.txtNome.Location = new System.Drawing.Point(320, 28);
			this.txtNome.Name = "txtNome";
			this.txtNome.Size = new System.Drawing.Size(160, 20);
			this.txtNome.TabIndex = 1;
			// 
			// btnFiltrar
			// 
			this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
			this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnFiltrar.Location = new System.Drawing.Point(496, 24);
			this.btnFiltrar.Name = "btnFiltrar";
			this.btnFiltrar.Size = new System.Drawing.Size(100, 28);
			this.btnFiltrar.TabIndex = 2;
			this.btnFiltrar.Text = "Filtrar";
			this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
			// 
			// rgBlocos
			// 
			this.rgBlocos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rgBlocos.Location = new System.Drawing.Point(12, 76);
			// 
			// rgBlocos
			// 
			this.rgBlocos.MasterTemplate.AllowAddNewRow = false;
			this.rgBlocos.MasterTemplate.AllowColumnReorder = false;
			this.rgBlocos.MasterTemplate.AutoGenerateColumns = false;
			gridViewTextBoxColumn1.FieldName = "bloco";
			gridViewTextBoxColumn1.HeaderText = "Bloco";
			gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn1.Name = "bloco";
			gridViewTextBoxColumn1.Width = 100;
			gridViewTextBoxColumn2.FieldName = "nome";
			gridViewTextBoxColumn2.HeaderText = "Nome";
			gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn2.Name = "nome";
			gridViewTextBoxColumn2.Width = 360;
			this.rgBlocos.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
			gridViewTextBoxColumn1,
			gridViewTextBoxColumn2});
			this.rgBlocos.Name = "rgBlocos";
			this.rgBlocos.ReadOnly = true;
			this.rgBlocos.Size = new System.Drawing.Size(616, 300);
			this.rgBlocos.TabIndex = 1;
			this.rgBlocos.Text = "radGridView1";
			this.rgBlocos.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgBlocos_CellClick);
			// 
			// frmlBloco
			// 
			this.ClientSize = new System.Drawing.Size(640, 388);
			this.Controls.Add(this.rgBlocos);
			this.Controls.Add(this.radGroupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmlBloco";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Lista de Blocos";
			this.Activated += new System.EventHandler(this.frmlBloco_Activated);
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
			this.radGroupBox1.ResumeLayout(false);
			this.radGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelBloco)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBloco)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelNome)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNome)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgBlocos.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgBlocos)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private GoRadLabel labelBloco;
		private GoRadTextBox txtBloco;
		private GoRadLabel labelNome;
		private GoRadTextBox txtNome;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private Telerik.WinControls.UI.RadButton btnFiltrar;
		private GoRadGridView rgBlocos;
	}
}

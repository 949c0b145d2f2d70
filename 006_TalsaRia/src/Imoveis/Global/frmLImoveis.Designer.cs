namespace TalsaRia.Imoveis.Global
{
	partial class frmLImoveis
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
			this.labelEndereco = new GoRadLabel();
			this.txtEndereco = new GoRadTextBox();
			this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
			this.rgImoveis = new GoRadGridView();
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
			this.radGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelEndereco)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEndereco)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgImoveis)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgImoveis.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// radGroupBox1
			// 
			this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.radGroupBox1.Controls.Add(this.labelEndereco);
			this.radGroupBox1.Controls.Add(this.txtEndereco);
			this.radGroupBox1.Controls.Add(this.btnFiltrar);
			this.radGroupBox1.HeaderText = "Filtros";
			this.radGroupBox1.Location = new System.Drawing.Point(12, 4);
			this.radGroupBox1.Name = "radGroupBox1";
			this.radGroupBox1.Size = new System.Drawing.Size(616, 64);
			this.radGroupBox1.TabIndex = 0;
			this.radGroupBox1.Text = "Filtros";
			// 
			// labelEndereco
			// 
			this.labelEndereco.Location = new System.Drawing.Point(16, 30);
			this.labelEndereco.Name = "labelEndereco";
			this.labelEndereco.Size = new System.Drawing.Size(69, 18);
			this.labelEndereco.TabIndex = 10;
			this.labelEndereco.Text = "Endereço:";
			// 
			// txtEndereco
			// 
			this.txtEndereco.Location = new System.Drawing.Point(89, 28);
			this.txtEndereco.Name = "txtEndereco";
			this.txtEndereco.Size = new System.Drawing.Size(160, 20);
			this.txtEndereco.TabIndex = 0;
			// 
			// btnFiltrar
			// 
			this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
			this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnFiltrar.Location = new System.Drawing.Point(265, 24);
			this.btnFiltrar.Name = "btnFiltrar";
			this.btnFiltrar.Size = new System.Drawing.Size(100, 28);
			this.btnFiltrar.TabIndex = 1;
			this.btnFiltrar.Text = "Filtrar";
			this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
			// 
			// rgImoveis
			// 
			this.rgImoveis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rgImoveis.Location = new System.Drawing.Point(12, 76);
			// 
			// rgImoveis
			// 
			this.rgImoveis.MasterTemplate.AllowAddNewRow = false;
			this.rgImoveis.MasterTemplate.AllowColumnReorder = false;
			this.rgImoveis.MasterTemplate.AutoGenerateColumns = false;
			gridViewTextBoxColumn1.FieldName = "imovel";
			gridViewTextBoxColumn1.HeaderText = "Código";
			gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn1.Name = "imovel";
			gridViewTextBoxColumn1.Width = 100;
			gridViewTextBoxColumn2.FieldName = "endereco";
			gridViewTextBoxColumn2.HeaderText = "Endereço";
			gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn2.Name = "endereco";
			gridViewTextBoxColumn2.Width = 360;
			this.rgImoveis.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
			gridViewTextBoxColumn1,
			gridViewTextBoxColumn2});
			this.rgImoveis.Name = "rgImoveis";
			this.rgImoveis.ReadOnly = true;
			this.rgImoveis.Size = new System.Drawing.Size(616, 300);
			this.rgImoveis.TabIndex = 1;
			this.rgImoveis.Text = "radGridView1";
			this.rgImoveis.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgImoveis_CellClick);
			// 
			// frmLImoveis
			// 
			this.ClientSize = new System.Drawing.Size(640, 388);
			this.Controls.Add(this.rgImoveis);
			this.Controls.Add(this.radGroupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLImoveis";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Lista de Imóveis";
			this.Activated += new System.EventHandler(this.frmLImoveis_Activated);
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
			this.radGroupBox1.ResumeLayout(false);
			this.radGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelEndereco)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEndereco)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgImoveis.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgImoveis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private GoRadLabel labelEndereco;
		private GoRadTextBox txtEndereco;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private Telerik.WinControls.UI.RadButton btnFiltrar;
		private GoRadGridView rgImoveis;
	}
}

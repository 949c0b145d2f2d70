namespace TalsaRia.Gerencial.Global
{
	partial class frmLEmpresa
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
			this.labelNome = new GoRadLabel();
			this.txtNome = new GoRadTextBox();
			this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
			this.rgEmpresas = new GoRadGridView();
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
			this.radGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelNome)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNome)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgEmpresas)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgEmpresas.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// radGroupBox1
			// 
			this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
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
			// btnFiltrar
			// 
			this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
			this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnFiltrar.Location = new System.Drawing.Point(256, 24);
			this.btnFiltrar.Name = "btnFiltrar";
			this.btnFiltrar.Size = new System.Drawing.Size(100, 28);
			this.btnFiltrar.TabIndex = 1;
			this.btnFiltrar.Text = "Filtrar";
			this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
			// 
			// rgEmpresas
			// 
			this.rgEmpresas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rgEmpresas.Location = new System.Drawing.Point(12, 76);
			// 
			// rgEmpresas
			// 
			this.rgEmpresas.MasterTemplate.AllowAddNewRow = false;
			this.rgEmpresas.MasterTemplate.AllowColumnReorder = false;
			this.rgEmpresas.MasterTemplate.AutoGenerateColumns = false;
			gridViewTextBoxColumn1.FieldName = "empresa";
			gridViewTextBoxColumn1.HeaderText = "Código";
			gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn1.Name = "empresa";
			gridViewTextBoxColumn1.Width = 100;
			gridViewTextBoxColumn2.FieldName = "razao_social";
			gridViewTextBoxColumn2.HeaderText = "Razão social";
			gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn2.Name = "razao_social";
			gridViewTextBoxColumn2.Width = 360;
			this.rgEmpresas.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
			gridViewTextBoxColumn1,
			gridViewTextBoxColumn2});
			this.rgEmpresas.Name = "rgEmpresas";
			this.rgEmpresas.ReadOnly = true;
			this.rgEmpresas.Size = new System.Drawing.Size(616, 300);
			this.rgEmpresas.TabIndex = 1;
			this.rgEmpresas.Text = "radGridView1";
			this.rgEmpresas.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgEmpresas_CellClick);
			// 
			// frmLEmpresa
			// 
			this.ClientSize = new System.Drawing.Size(640, 388);
			this.Controls.Add(this.rgEmpresas);
			this.Controls.Add(this.radGroupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLEmpresa";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Lista de Empresas";
			this.Activated += new System.EventHandler(this.frmLEmpresa_Activated);
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
			this.radGroupBox1.ResumeLayout(false);
			this.radGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelNome)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNome)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgEmpresas.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgEmpresas)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private GoRadLabel labelNome;
		private GoRadTextBox txtNome;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private Telerik.WinControls.UI.RadButton btnFiltrar;
		private GoRadGridView rgEmpresas;
	}
}

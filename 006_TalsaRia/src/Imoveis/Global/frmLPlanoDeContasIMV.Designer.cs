namespace TalsaRia.Imoveis.Global
{
	partial class frmLPlanoDeContasIMV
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
			this.labelCodPlano = new GoRadLabel();
			this.txtCodPlano = new GoRadTextBox();
			this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
			this.rgPlanoDeContas = new GoRadGridView();
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
			this.radGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelCodPlano)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCodPlano)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgPlanoDeContas)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgPlanoDeContas.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// radGroupBox1
			// 
			this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.radGroupBox1.Controls.Add(this.labelCodPlano);
			this.radGroupBox1.Controls.Add(this.txtCodPlano);
			this.radGroupBox1.Controls.Add(this.btnFiltrar);
			this.radGroupBox1.HeaderText = "Filtros";
			this.radGroupBox1.Location = new System.Drawing.Point(12, 4);
			this.radGroupBox1.Name = "radGroupBox1";
			this.radGroupBox1.Size = new System.Drawing.Size(616, 64);
			this.radGroupBox1.TabIndex = 0;
			this.radGroupBox1.Text = "Filtros";
			// 
			// labelCodPlano
			// 
			this.labelCodPlano.Location = new System.Drawing.Point(16, 30);
			this.labelCodPlano.Name = "labelCodPlano";
			this.labelCodPlano.Size = new System.Drawing.Size(60, 18);
			this.labelCodPlano.TabIndex = 10;
			this.labelCodPlano.Text = "Código:";
			// 
			// txtCodPlano
			// 
			this.txtCodPlano.Location = new System.Drawing.Point(80, 28);
			this.txtCodPlano.Name = "txtCodPlano";
			this.txtCodPlano.Size = new System.Drawing.Size(160, 20);
			this.txtCodPlano.TabIndex = 0;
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
			// rgPlanoDeContas
			// 
			this.rgPlanoDeContas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rgPlanoDeContas.Location = new System.Drawing.Point(12, 76);
			// 
			// rgPlanoDeContas
			// 
			this.rgPlanoDeContas.MasterTemplate.AllowAddNewRow = false;
			this.rgPlanoDeContas.MasterTemplate.AllowColumnReorder = false;
			this.rgPlanoDeContas.MasterTemplate.AutoGenerateColumns = false;
			gridViewTextBoxColumn1.FieldName = "cod_plano";
			gridViewTextBoxColumn1.HeaderText = "Código";
			gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn1.Name = "cod_plano";
			gridViewTextBoxColumn1.Width = 100;
			gridViewTextBoxColumn2.FieldName = "descricao";
			gridViewTextBoxColumn2.HeaderText = "Descrição";
			gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn2.Name = "descricao";
			gridViewTextBoxColumn2.Width = 360;
			this.rgPlanoDeContas.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
			gridViewTextBoxColumn1,
			gridViewTextBoxColumn2});
			this.rgPlanoDeContas.Name = "rgPlanoDeContas";
			this.rgPlanoDeContas.ReadOnly = true;
			this.rgPlanoDeContas.Size = new System.Drawing.Size(616, 300);
			this.rgPlanoDeContas.TabIndex = 1;
			this.rgPlanoDeContas.Text = "radGridView1";
			this.rgPlanoDeContas.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgPlanoDeContas_CellClick);
			// 
			// frmLPlanoDeContasIMV
			// 
			this.ClientSize = new System.Drawing.Size(640, 388);
			this.Controls.Add(this.rgPlanoDeContas);
			this.Controls.Add(this.radGroupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLPlanoDeContasIMV";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Plano de Contas";
			this.Activated += new System.EventHandler(this.frmLPlanoDeContasIMV_Activated);
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
			this.radGroupBox1.ResumeLayout(false);
			this.radGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelCodPlano)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtCodPlano)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgPlanoDeContas.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgPlanoDeContas)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private GoRadLabel labelCodPlano;
		private GoRadTextBox txtCodPlano;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private Telerik.WinControls.UI.RadButton btnFiltrar;
		private GoRadGridView rgPlanoDeContas;
	}
}

namespace TalsaRia.Condominio.Global
{
	partial class frmLCheques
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
			Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
			Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
			Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLCheques));
			this.label1 = new GoRadLabel();
			this.txtContaBancaria = new GoRadTextBox();
			this.lkContaBancaria = new Telerik.WinControls.UI.RadButton();
			this.lkTalao = new Telerik.WinControls.UI.RadButton();
			this.txtTalao = new GoRadTextBox();
			this.label2 = new GoRadLabel();
			this.txtChequeInicial = new GoRadTextBox();
			this.label3 = new GoRadLabel();
			this.txtChequeFinal = new GoRadTextBox();
			this.label4 = new GoRadLabel();
			this.ckbChequesDisponíveis = new GoRadCheckBox();
			this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
			this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
			this.rgCheques = new GoRadGridView();
			((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lkTalao)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTalao)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtChequeInicial)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtChequeFinal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ckbChequesDisponíveis)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
			this.radGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rgCheques)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgCheques.MasterTemplate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(44, 26);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "Conta bancária:";
			// 
			// txtContaBancaria
			// 
			this.txtContaBancaria.Location = new System.Drawing.Point(164, 26);
			this.txtContaBancaria.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtContaBancaria.MaxLength = 4;
			this.txtContaBancaria.Name = "txtContaBancaria";
			this.txtContaBancaria.Size = new System.Drawing.Size(133, 24);
			this.txtContaBancaria.TabIndex = 0;
			this.txtContaBancaria.TabStop = false;
			this.txtContaBancaria.Leave += new System.EventHandler(this.txtContaBancaria_Leave);
			// 
			// lkContaBancaria
			// 
			this.lkContaBancaria.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
			this.lkContaBancaria.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
			this.lkContaBancaria.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkContaBancaria.Location = new System.Drawing.Point(304, 26);
			this.lkContaBancaria.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.lkContaBancaria.Name = "lkContaBancaria";
			this.lkContaBancaria.Size = new System.Drawing.Size(32, 27);
			this.lkContaBancaria.TabIndex = 1;
			this.lkContaBancaria.Text = "...";
			this.lkContaBancaria.Click += new System.EventHandler(this.lkContaBancaria_Click);
			// 
			// lkTalao
			// 
			this.lkTalao.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
			this.lkTalao.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
			this.lkTalao.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkTalao.Location = new System.Drawing.Point(781, 26);
			this.lkTalao.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.lkTalao.Name = "lkTalao";
			this.lkTalao.Size = new System.Drawing.Size(32, 27);
			this.lkTalao.TabIndex = 3;
			this.lkTalao.Text = "...";
			this.lkTalao.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.lkTalao.Visible = false;
			this.lkTalao.Click += new System.EventHandler(this.lkTalao_Click);
			// 
			// txtTalao
			// 
			this.txtTalao.Enabled = false;
			this.txtTalao.Location = new System.Drawing.Point(641, 26);
			this.txtTalao.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtTalao.MaxLength = 6;
			this.txtTalao.Name = "txtTalao";
			this.txtTalao.Size = new System.Drawing.Size(133, 24);
			this.txtTalao.TabIndex = 2;
			this.txtTalao.TabStop = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(587, 26);
			this.label2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(44, 22);
			this.label2.TabIndex = 3;
			this.label2.Text = "Talão:";
			// 
			// txtChequeInicial
			// 
			this.txtChequeInicial.Location = new System.Drawing.Point(164, 60);
			this.txtChequeInicial.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtChequeInicial.MaxLength = 6;
			this.txtChequeInicial.Name = "txtChequeInicial";
			this.txtChequeInicial.Size = new System.Drawing.Size(133, 24);
			this.txtChequeInicial.TabIndex = 4;
			this.txtChequeInicial.TabStop = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(52, 60);
			this.label3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(97, 22);
			this.label3.TabIndex = 6;
			this.label3.Text = "Cheque inicial:";
			// 
			// txtChequeFinal
			// 
			this.txtChequeFinal.Location = new System.Drawing.Point(641, 60);
			this.txtChequeFinal.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtChequeFinal.MaxLength = 6;
			this.txtChequeFinal.Name = "txtChequeFinal";
			this.txtChequeFinal.Size = new System.Drawing.Size(133, 24);
			this.txtChequeFinal.TabIndex = 5;
			this.txtChequeFinal.TabStop = false;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(539, 60);
			this.label4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 22);
			this.label4.TabIndex = 8;
			this.label4.Text = "Cheque final:";
			// 
			// ckbChequesDisponíveis
			// 
			this.ckbChequesDisponíveis.Location = new System.Drawing.Point(164, 92);
			this.ckbChequesDisponíveis.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.ckbChequesDisponíveis.Name = "ckbChequesDisponíveis";
			this.ckbChequesDisponíveis.Size = new System.Drawing.Size(206, 22);
			this.ckbChequesDisponíveis.TabIndex = 6;
			this.ckbChequesDisponíveis.Text = "Somente cheques disponíveis";
			this.ckbChequesDisponíveis.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			// 
			// btnFiltrar
			// 
			this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
			this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnFiltrar.Location = new System.Drawing.Point(377, 118);
			this.btnFiltrar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnFiltrar.Name = "btnFiltrar";
			this.btnFiltrar.Size = new System.Drawing.Size(113, 28);
			this.btnFiltrar.TabIndex = 7;
			this.btnFiltrar.Text = "Filtrar";
			this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
			// 
			// radGroupBox1
			// 
			this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.radGroupBox1.Controls.Add(this.lkContaBancaria);
			this.radGroupBox1.Controls.Add(this.label1);
			this.radGroupBox1.Controls.Add(this.btnFiltrar);
			this.radGroupBox1.Controls.Add(this.txtContaBancaria);
			this.radGroupBox1.Controls.Add(this.ckbChequesDisponíveis);
			this.radGroupBox1.Controls.Add(this.label2);
			this.radGroupBox1.Controls.Add(this.txtChequeFinal);
			this.radGroupBox1.Controls.Add(this.txtTalao);
			this.radGroupBox1.Controls.Add(this.label4);
			this.radGroupBox1.Controls.Add(this.lkTalao);
			this.radGroupBox1.Controls.Add(this.txtChequeInicial);
			this.radGroupBox1.Controls.Add(this.label3);
			this.radGroupBox1.HeaderText = "Filtros";
			this.radGroupBox1.Location = new System.Drawing.Point(12, 4);
			this.radGroupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.radGroupBox1.Name = "radGroupBox1";
			this.radGroupBox1.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
			this.radGroupBox1.RootElement.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
			this.radGroupBox1.Size = new System.Drawing.Size(856, 158);
			this.radGroupBox1.TabIndex = 9;
			this.radGroupBox1.Text = "Filtros";
			// 
			// rgCheques
			// 
			this.rgCheques.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rgCheques.Location = new System.Drawing.Point(12, 171);
			this.rgCheques.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			// 
			// rgCheques
			// 
			this.rgCheques.MasterTemplate.AllowAddNewRow = false;
			this.rgCheques.MasterTemplate.AllowColumnReorder = false;
			gridViewTextBoxColumn1.FieldName = "numero";
			gridViewTextBoxColumn1.HeaderText = "Cheque";
			gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn1.Name = "numero";
			gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			gridViewTextBoxColumn1.Width = 100;
			gridViewTextBoxColumn2.FieldName = "serie";
			gridViewTextBoxColumn2.HeaderText = "Série";
			gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn2.Name = "serie";
			gridViewTextBoxColumn2.Width = 100;
			gridViewTextBoxColumn3.FieldName = "nro_copia";
			gridViewTextBoxColumn3.HeaderText = "Número da ficha";
			gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn3.Name = "nro_copia";
			gridViewTextBoxColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			gridViewTextBoxColumn3.Width = 120;
			gridViewTextBoxColumn4.FieldName = "emitido_em";
			gridViewTextBoxColumn4.HeaderText = "Emitido em";
			gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn4.Name = "emitido_em";
			gridViewTextBoxColumn4.Width = 100;
			gridViewTextBoxColumn5.FieldName = "valor";
			gridViewTextBoxColumn5.HeaderText = "Valor";
			gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn5.Name = "valor";
			gridViewTextBoxColumn5.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			gridViewTextBoxColumn5.Width = 100;
			gridViewTextBoxColumn6.FieldName = "cancelado_em";
			gridViewTextBoxColumn6.HeaderText = "Cancelado em";
			gridViewTextBoxColumn6.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			gridViewTextBoxColumn6.Name = "cancelado_em";
			gridViewTextBoxColumn6.Width = 100;
			this.rgCheques.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
			gridViewTextBoxColumn1,
			gridViewTextBoxColumn2,
			gridViewTextBoxColumn3,
			gridViewTextBoxColumn4,
			gridViewTextBoxColumn5,
			gridViewTextBoxColumn6});
			this.rgCheques.Name = "rgCheques";
			this.rgCheques.ReadOnly = true;
			this.rgCheques.Size = new System.Drawing.Size(856, 258);
			this.rgCheques.TabIndex = 10;
			this.rgCheques.Text = "radGridView1";
			this.rgCheques.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgCheques_CellClick);
			// 
			// frmLCheques
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(879, 458);
			this.Controls.Add(this.rgCheques);
			this.Controls.Add(this.radGroupBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(887, 612);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(887, 478);
			this.Name = "frmLCheques";
			// 
			// 
			// 
			this.RootElement.ApplyShapeToControl = true;
			this.RootElement.MaxSize = new System.Drawing.Size(887, 612);
			this.Text = "Lista de Cheques";
			this.Activated += new System.EventHandler(this.frmLCheques_Activated);
			this.Load += new System.EventHandler(this.frmLCheques_Load);
			((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lkTalao)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtTalao)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtChequeInicial)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtChequeFinal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ckbChequesDisponíveis)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
			this.radGroupBox1.ResumeLayout(false);
			this.radGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rgCheques.MasterTemplate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgCheques)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Telerik.WinControls.UI.RadButton lkContaBancaria;
		private Telerik.WinControls.UI.RadButton lkTalao;
		private Telerik.WinControls.UI.RadButton btnFiltrar;
		private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
		private GoRadLabel label1;
		private GoRadTextBox txtContaBancaria;
		private GoRadTextBox txtTalao;
		private GoRadLabel label2;
		private GoRadTextBox txtChequeInicial;
		private GoRadLabel label3;
		private GoRadTextBox txtChequeFinal;
		private GoRadLabel label4;
		private GoRadCheckBox ckbChequesDisponíveis;
		private GoRadGridView rgCheques;
	}
}

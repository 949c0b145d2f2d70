namespace TalsaRia.Condominio.Global
{
    partial class frmLTaloesCheque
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

        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLTaloesCheque));
            this.txtTalaoFinal = new GoRadTextBox();
            this.label3 = new GoRadLabel();
            this.txtTalaoInicial = new GoRadTextBox();
            this.label2 = new GoRadLabel();
            this.lkContaBancaria = new Telerik.WinControls.UI.RadButton();
            this.txtContaBancaria = new GoRadTextBox();
            this.label1 = new GoRadLabel();
            this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
            this.rgTalaoCheques = new GoRadGridView();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtTalaoFinal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTalaoInicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTalaoCheques)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTalaoCheques.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtTalaoFinal
            // 
            this.txtTalaoFinal.Location = new System.Drawing.Point(627, 26);
            this.txtTalaoFinal.Margin = new System.Windows.Forms.Padding(4);
            this.txtTalaoFinal.MaxLength = 6;
            this.txtTalaoFinal.Name = "txtTalaoFinal";
            this.txtTalaoFinal.Size = new System.Drawing.Size(107, 24);
            this.txtTalaoFinal.TabIndex = 3;
            this.txtTalaoFinal.TabStop = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(540, 26);
            this.label3.Margin = new System.Windows.Forms.Padding(4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 22);
            this.label3.TabIndex = 13;
            this.label3.Text = "Talão final:";
            // 
            // txtTalaoInicial
            // 
            this.txtTalaoInicial.Location = new System.Drawing.Point(416, 26);
            this.txtTalaoInicial.Margin = new System.Windows.Forms.Padding(4);
            this.txtTalaoInicial.MaxLength = 6;
            this.txtTalaoInicial.Name = "txtTalaoInicial";
            this.txtTalaoInicial.Size = new System.Drawing.Size(107, 24);
            this.txtTalaoInicial.TabIndex = 2;
            this.txtTalaoInicial.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(320, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 22);
            this.label2.TabIndex = 11;
            this.label2.Text = "Talão inicial:";
            // 
            // lkContaBancaria
            // 
            this.lkContaBancaria.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContaBancaria.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContaBancaria.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContaBancaria.Location = new System.Drawing.Point(249, 25);
            this.lkContaBancaria.Margin = new System.Windows.Forms.Padding(4);
            this.lkContaBancaria.Name = "lkContaBancaria";
            this.lkContaBancaria.Size = new System.Drawing.Size(33, 27);
            this.lkContaBancaria.TabIndex = 1;
            this.lkContaBancaria.Click += new System.EventHandler(this.lkContaBancaria_Click);
            // 
            // txtContaBancaria
            // 
            this.txtContaBancaria.Location = new System.Drawing.Point(139, 26);
            this.txtContaBancaria.Margin = new System.Windows.Forms.Padding(4);
            this.txtContaBancaria.MaxLength = 4;
            this.txtContaBancaria.Name = "txtContaBancaria";
            this.txtContaBancaria.Size = new System.Drawing.Size(107, 24);
            this.txtContaBancaria.TabIndex = 0;
            this.txtContaBancaria.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 22);
            this.label1.TabIndex = 8;
            this.label1.Text = "Conta bancária:";
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new System.Drawing.Point(352, 68);
            this.btnFiltrar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(113, 28);
            this.btnFiltrar.TabIndex = 4;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // rgTalaoCheques
            // 
            this.rgTalaoCheques.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rgTalaoCheques.Location = new System.Drawing.Point(16, 126);
            this.rgTalaoCheques.Margin = new System.Windows.Forms.Padding(4);
            // 
            // rgTalaoCheques
            // 
            this.rgTalaoCheques.MasterTemplate.AllowAddNewRow = false;
            this.rgTalaoCheques.MasterTemplate.AllowColumnReorder = false;
            this.rgTalaoCheques.MasterTemplate.AllowDeleteRow = false;
            this.rgTalaoCheques.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn1.FieldName = "nro_talao";
            gridViewTextBoxColumn1.HeaderText = "Talão";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "nro_talao";
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn1.Width = 70;
            gridViewTextBoxColumn2.FieldName = "serie";
            gridViewTextBoxColumn2.HeaderText = "Série";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "serie";
            gridViewTextBoxColumn2.Width = 100;
            gridViewTextBoxColumn3.FieldName = "prim_cheque";
            gridViewTextBoxColumn3.HeaderText = "Primeiro cheque";
            gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "prim_cheque";
            gridViewTextBoxColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn3.Width = 120;
            gridViewTextBoxColumn4.FieldName = "ult_cheque";
            gridViewTextBoxColumn4.HeaderText = "Último cheque";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "ult_cheque";
            gridViewTextBoxColumn4.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn4.Width = 120;
            gridViewTextBoxColumn5.FieldName = "data_recbto";
            gridViewTextBoxColumn5.HeaderText = "Data recebimento";
            gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "data_recbto";
            gridViewTextBoxColumn5.Width = 130;
            this.rgTalaoCheques.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.rgTalaoCheques.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.rgTalaoCheques.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.rgTalaoCheques.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            this.rgTalaoCheques.MasterTemplate.Columns.Add(gridViewTextBoxColumn5);
            this.rgTalaoCheques.Name = "rgTalaoCheques";
            this.rgTalaoCheques.ReadOnly = true;
            this.rgTalaoCheques.Size = new System.Drawing.Size(752, 224);
            this.rgTalaoCheques.TabIndex = 1;
            this.rgTalaoCheques.Text = "radGridView1";
            this.rgTalaoCheques.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgTalaoCheques_CellClick);
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.label1);
            this.radGroupBox1.Controls.Add(this.lkContaBancaria);
            this.radGroupBox1.Controls.Add(this.btnFiltrar);
            this.radGroupBox1.Controls.Add(this.txtContaBancaria);
            this.radGroupBox1.Controls.Add(this.label2);
            this.radGroupBox1.Controls.Add(this.txtTalaoInicial);
            this.radGroupBox1.Controls.Add(this.txtTalaoFinal);
            this.radGroupBox1.Controls.Add(this.label3);
            this.radGroupBox1.HeaderText = "Filtros";
            this.radGroupBox1.Location = new System.Drawing.Point(16, 4);
            this.radGroupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox1.RootElement.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox1.Size = new System.Drawing.Size(752, 110);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.Text = "Filtros";
            // 
            // frmLTaloesCheque
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(781, 382);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.rgTalaoCheques);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(789, 612);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(789, 402);
            this.Name = "frmLTaloesCheque";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(789, 612);
            this.Text = "Lista de Talões de Cheques";
            this.Activated += new System.EventHandler(this.frmLTaloesCheque_Activated);
            this.Load += new System.EventHandler(this.frmLTaloesCheque_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtTalaoFinal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTalaoInicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTalaoCheques.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTalaoCheques)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        private Telerik.WinControls.UI.RadButton lkContaBancaria;
        private Telerik.WinControls.UI.RadButton btnFiltrar;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private GoRadTextBox txtTalaoFinal;
        private GoRadLabel label3;
        private GoRadTextBox txtTalaoInicial;
        private GoRadLabel label2;
        private GoRadTextBox txtContaBancaria;
        private GoRadLabel label1;
        private GoRadGridView rgTalaoCheques;

    }
}

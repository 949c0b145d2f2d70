using Telerik.WinControls.UI;

namespace TalsaRia.Condominio.Global
{
    partial class frmLCondominio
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

        #region Windows Form Designer generated code        
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.RadListDataItem radListDataItem1 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem2 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem3 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLCondominio));
            label1 = new GoRadLabel();
            label2 = new GoRadLabel();
            label3 = new GoRadLabel();
            btnFiltrar = new RadButton();
            txtNome = new GoRadTextBox();
            txtPlanoDeConta = new GoRadTextBox();
            cbkSomenteAtivo = new GoRadCheckBox();
            cbContasBancarias = new GoRadDropDownList();
            radGroupBox1 = new RadGroupBox();
            rgCondominio = new GoRadGridView();
            ((System.ComponentModel.ISupportInitialize)label1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)label3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnFiltrar).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtNome).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtPlanoDeConta).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbkSomenteAtivo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbContasBancarias).BeginInit();
            ((System.ComponentModel.ISupportInitialize)radGroupBox1).BeginInit();
            radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)rgCondominio).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rgCondominio.MasterTemplate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(87, 30);
            label1.Margin = new System.Windows.Forms.Padding(4);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(39, 18);
            label1.TabIndex = 1;
            label1.Text = "Nome:";
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(19, 58);
            label2.Margin = new System.Windows.Forms.Padding(4);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(93, 18);
            label2.TabIndex = 2;
            label2.Text = "Contas bancárias:";
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(489, 58);
            label3.Margin = new System.Windows.Forms.Padding(4);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(88, 18);
            label3.TabIndex = 3;
            label3.Text = "Plano de contas:";
            // 
            // btnFiltrar
            // 
            btnFiltrar.Image = Properties.Resources.btnSelecionar;
            btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            btnFiltrar.Location = new System.Drawing.Point(376, 85);
            btnFiltrar.Margin = new System.Windows.Forms.Padding(4);
            btnFiltrar.Name = "btnFiltrar";
            btnFiltrar.Size = new System.Drawing.Size(113, 28);
            btnFiltrar.TabIndex = 4;
            btnFiltrar.Text = "Filtrar";
            btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnFiltrar.Click += new System.EventHandler(btnFiltrar_Click);
            // 
            // txtNome
            // 
            txtNome.Location = new System.Drawing.Point(145, 26);
            txtNome.Margin = new System.Windows.Forms.Padding(4);
            txtNome.MaxLength = 30;
            txtNome.Name = "txtNome";
            txtNome.Size = new System.Drawing.Size(460, 24);
            txtNome.TabIndex = 0;
            txtNome.TabStop = false;
            // 
            // txtPlanoDeConta
            // 
            txtPlanoDeConta.Location = new System.Drawing.Point(613, 54);
            txtPlanoDeConta.Margin = new System.Windows.Forms.Padding(4);
            txtPlanoDeConta.MaxLength = 4;
            txtPlanoDeConta.Name = "txtPlanoDeConta";
            txtPlanoDeConta.Size = new System.Drawing.Size(75, 24);
            txtPlanoDeConta.TabIndex = 3;
            txtPlanoDeConta.TabStop = false;
            // 
            // cbkSomenteAtivo
            // 
            cbkSomenteAtivo.CheckState = System.Windows.Forms.CheckState.Checked;
            cbkSomenteAtivo.Location = new System.Drawing.Point(613, 26);
            cbkSomenteAtivo.Margin = new System.Windows.Forms.Padding(4);
            cbkSomenteAtivo.Name = "cbkSomenteAtivo";
            cbkSomenteAtivo.Size = new System.Drawing.Size(168, 18);
            cbkSomenteAtivo.TabIndex = 1;
            cbkSomenteAtivo.Text = "Somente condomínios ativos ";
            cbkSomenteAtivo.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            // 
            // cbContasBancarias
            // 
            cbContasBancarias.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            radListDataItem1.Text = "Todas";
            radListDataItem2.Text = "Vinculadas";
            radListDataItem3.Text = "Não Vinculadas";
            cbContasBancarias.Items.Add(radListDataItem1);
            cbContasBancarias.Items.Add(radListDataItem2);
            cbContasBancarias.Items.Add(radListDataItem3);
            cbContasBancarias.Location = new System.Drawing.Point(145, 53);
            cbContasBancarias.Margin = new System.Windows.Forms.Padding(4);
            cbContasBancarias.Name = "cbContasBancarias";
            cbContasBancarias.Size = new System.Drawing.Size(308, 24);
            cbContasBancarias.TabIndex = 2;
            cbContasBancarias.Text = "Todas";
            // 
            // radGroupBox1
            // 
            radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            radGroupBox1.Controls.Add(txtNome);
            radGroupBox1.Controls.Add(btnFiltrar);
            radGroupBox1.Controls.Add(cbContasBancarias);
            radGroupBox1.Controls.Add(label1);
            radGroupBox1.Controls.Add(cbkSomenteAtivo);
            radGroupBox1.Controls.Add(label2);
            radGroupBox1.Controls.Add(txtPlanoDeConta);
            radGroupBox1.Controls.Add(label3);
            radGroupBox1.HeaderText = "Filtros";
            radGroupBox1.Location = new System.Drawing.Point(16, 1);
            radGroupBox1.Margin = new System.Windows.Forms.Padding(4);
            radGroupBox1.Name = "radGroupBox1";
            radGroupBox1.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            radGroupBox1.Size = new System.Drawing.Size(879, 123);
            radGroupBox1.TabIndex = 6;
            radGroupBox1.Text = "Filtros";
            // 
            // rgCondominio
            // 
            rgCondominio.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgCondominio.Location = new System.Drawing.Point(15, 137);
            rgCondominio.Margin = new System.Windows.Forms.Padding(4);
            rgCondominio.MasterTemplate.AllowAddNewRow = false;
            rgCondominio.MasterTemplate.AllowColumnReorder = false;
            rgCondominio.MasterTemplate.AllowDeleteRow = false;
            rgCondominio.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn1.FieldName = "condominio";
            gridViewTextBoxColumn1.HeaderText = "Código";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "condominio";
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn1.Width = 70;
            gridViewTextBoxColumn2.FieldName = "nome";
            gridViewTextBoxColumn2.HeaderText = "Nome";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "nome";
            gridViewTextBoxColumn2.Width = 280;
            gridViewTextBoxColumn3.FieldName = "situacao";
            gridViewTextBoxColumn3.HeaderText = "Situação";
            gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "situacao";
            gridViewTextBoxColumn3.Width = 100;
            gridViewTextBoxColumn4.FieldName = "nome_reduzido";
            gridViewTextBoxColumn4.HeaderText = "Nome Reduzido";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "column4";
            gridViewTextBoxColumn4.Width = 190;
            rgCondominio.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            rgCondominio.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            rgCondominio.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            rgCondominio.MasterTemplate.Columns.Add(gridViewTextBoxColumn4);
            rgCondominio.MasterTemplate.ViewDefinition = tableViewDefinition1;
            rgCondominio.Name = "rgCondominio";
            rgCondominio.ReadOnly = true;
            rgCondominio.Size = new System.Drawing.Size(881, 281);
            rgCondominio.TabIndex = 7;
            rgCondominio.CellClick += new GridViewCellEventHandler(rgCondominio_CellClick);

            // 
            // frmLCondominio
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(908, 448);
            Controls.Add(rgCondominio);
            Controls.Add(radGroupBox1);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(916, 612);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(916, 468);
            Name = "frmLCondominio";            
            RootElement.ApplyShapeToControl = true;
            RootElement.MaxSize = new System.Drawing.Size(916, 612);
            Text = "Lista de Condomínios";
            Activated += new System.EventHandler(frmLCondominio_Activated);
            ((System.ComponentModel.ISupportInitialize)label1).EndInit();
            ((System.ComponentModel.ISupportInitialize)label2).EndInit();
            ((System.ComponentModel.ISupportInitialize)label3).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnFiltrar).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtNome).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtPlanoDeConta).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbkSomenteAtivo).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbContasBancarias).EndInit();
            ((System.ComponentModel.ISupportInitialize)radGroupBox1).EndInit();
            radGroupBox1.ResumeLayout(false);
            radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)rgCondominio.MasterTemplate).EndInit();
            ((System.ComponentModel.ISupportInitialize)rgCondominio).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private RadButton btnFiltrar;
        private RadGroupBox radGroupBox1;
        private GoRadLabel label1;
        private GoRadLabel label2;
        private GoRadLabel label3;
        private GoRadTextBox txtNome;
        private GoRadTextBox txtPlanoDeConta;
        private GoRadCheckBox cbkSomenteAtivo;
        private GoRadDropDownList cbContasBancarias;
        private GoRadGridView rgCondominio;
    }
}

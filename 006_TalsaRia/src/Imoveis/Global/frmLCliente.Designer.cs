
namespace TalsaRia.Imoveis.Global
{
    partial class frmLCliente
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
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn2 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn3 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            this.rgClientes = new GoRadGridView();
            this.rdlCliente = new GoRadDropDownList();
            this.lblTipoCliente = new Telerik.WinControls.UI.RadGroupBox();
            this.txtCodInicial = new GoRadMaskedEditBox();
            this.txtCodFinal = new GoRadMaskedEditBox();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.label1 = new GoRadLabel();
            this.label2 = new GoRadLabel();
            this.txtNome = new GoRadTextBox();
            this.radGroupBox3 = new Telerik.WinControls.UI.RadGroupBox();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.txtCpfCnpj = new GoRadMaskedEditBox();
            this.radLabel6 = new GoRadLabel();
            this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox4 = new Telerik.WinControls.UI.RadGroupBox();
            this.rdlTipoPessoa = new GoRadDropDownList();
            ((System.ComponentModel.ISupportInitialize)(this.rgClientes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgClientes.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdlCliente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTipoCliente)).BeginInit();
            this.lblTipoCliente.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodInicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodFinal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNome)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox3)).BeginInit();
            this.radGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCpfCnpj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox4)).BeginInit();
            this.radGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdlTipoPessoa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rgClientes
            // 
            this.rgClientes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rgClientes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.rgClientes.Cursor = System.Windows.Forms.Cursors.Default;
            this.rgClientes.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.rgClientes.ForeColor = System.Drawing.Color.Black;
            this.rgClientes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rgClientes.Location = new System.Drawing.Point(12, 184);
            // 
            // 
            // 
            this.rgClientes.MasterTemplate.AllowAddNewRow = false;
            this.rgClientes.MasterTemplate.AllowColumnReorder = false;
            this.rgClientes.MasterTemplate.AllowDeleteRow = false;
            this.rgClientes.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.FieldName = "codigo";
            gridViewTextBoxColumn1.HeaderText = "Código";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "codigo";
            gridViewTextBoxColumn1.Width = 60;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.FieldName = "nome";
            gridViewTextBoxColumn2.HeaderText = "Nome";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "nome";
            gridViewTextBoxColumn2.Width = 350;
            gridViewTextBoxColumn3.EnableExpressionEditor = false;
            gridViewTextBoxColumn3.FieldName = "tipo_pessoa";
            gridViewTextBoxColumn3.HeaderText = "Tipo pessoa";
            gridViewTextBoxColumn3.Name = "tipo_pessoa";
            gridViewTextBoxColumn3.Width = 70;
            gridViewTextBoxColumn4.EnableExpressionEditor = false;
            gridViewTextBoxColumn4.FieldName = "cnpj_cpf";
            gridViewTextBoxColumn4.HeaderText = "CPF/CNPJ";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "cnpj_cpf";
            gridViewTextBoxColumn4.Width = 110;
            gridViewCheckBoxColumn1.EnableExpressionEditor = false;
            gridViewCheckBoxColumn1.FieldName = "qt_contacor";
            gridViewCheckBoxColumn1.HeaderText = "Locador";
            gridViewCheckBoxColumn1.MinWidth = 20;
            gridViewCheckBoxColumn1.Name = "qt_contacor";
            gridViewCheckBoxColumn1.Width = 60;
            gridViewCheckBoxColumn2.EnableExpressionEditor = false;
            gridViewCheckBoxColumn2.FieldName = "qt_inquilino";
            gridViewCheckBoxColumn2.HeaderText = "Locatário";
            gridViewCheckBoxColumn2.MinWidth = 20;
            gridViewCheckBoxColumn2.Name = "qt_inquilino";
            gridViewCheckBoxColumn2.Width = 60;
            gridViewCheckBoxColumn3.EnableExpressionEditor = false;
            gridViewCheckBoxColumn3.FieldName = "qt_fiador";
            gridViewCheckBoxColumn3.HeaderText = "Fiador";
            gridViewCheckBoxColumn3.MinWidth = 20;
            gridViewCheckBoxColumn3.Name = "qt_fiador";
            gridViewCheckBoxColumn3.Width = 60;
            this.rgClientes.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewCheckBoxColumn1,
            gridViewCheckBoxColumn2,
            gridViewCheckBoxColumn3});
            this.rgClientes.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.rgClientes.Name = "rgClientes";
            this.rgClientes.ReadOnly = true;
            this.rgClientes.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rgClientes.Size = new System.Drawing.Size(802, 198);
            this.rgClientes.TabIndex = 919;
            this.rgClientes.Text = "radGridView1";
            this.rgClientes.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgClientes_CellClick);
            // 
            // rdlCliente
            // 
            this.rdlCliente.Location = new System.Drawing.Point(20, 23);
            this.rdlCliente.Name = "rdlCliente";
            this.rdlCliente.Size = new System.Drawing.Size(176, 20);
            this.rdlCliente.TabIndex = 0;
            // 
            // lblTipoCliente
            // 
            this.lblTipoCliente.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.lblTipoCliente.Controls.Add(this.rdlCliente);
            this.lblTipoCliente.HeaderText = "Locador/Locatário/Fiador";
            this.lblTipoCliente.Location = new System.Drawing.Point(598, 12);
            this.lblTipoCliente.Name = "lblTipoCliente";
            this.lblTipoCliente.Size = new System.Drawing.Size(216, 59);
            this.lblTipoCliente.TabIndex = 920;
            this.lblTipoCliente.Text = "Locador/Locatário/Fiador";
            // 
            // txtCodInicial
            // 
            this.txtCodInicial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCodInicial.Location = new System.Drawing.Point(58, 25);
            this.txtCodInicial.Mask = "000000";
            this.txtCodInicial.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCodInicial.Name = "txtCodInicial";
            this.txtCodInicial.PromptChar = ' ';
            this.txtCodInicial.Size = new System.Drawing.Size(61, 18);
            this.txtCodInicial.TabIndex = 8;
            this.txtCodInicial.TabStop = false;
            this.txtCodInicial.Text = "      ";
            // 
            // txtCodFinal
            // 
            this.txtCodFinal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCodFinal.Location = new System.Drawing.Point(234, 24);
            this.txtCodFinal.Mask = "000000";
            this.txtCodFinal.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCodFinal.Name = "txtCodFinal";
            this.txtCodFinal.PromptChar = ' ';
            this.txtCodFinal.Size = new System.Drawing.Size(61, 18);
            this.txtCodFinal.TabIndex = 9;
            this.txtCodFinal.TabStop = false;
            this.txtCodFinal.Text = "      ";
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.label1);
            this.radGroupBox2.Controls.Add(this.label2);
            this.radGroupBox2.Controls.Add(this.txtCodInicial);
            this.radGroupBox2.Controls.Add(this.txtCodFinal);
            this.radGroupBox2.HeaderText = "Código";
            this.radGroupBox2.Location = new System.Drawing.Point(12, 12);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Size = new System.Drawing.Size(331, 59);
            this.radGroupBox2.TabIndex = 3;
            this.radGroupBox2.Text = "Código";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.label1.Location = new System.Drawing.Point(15, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "Inicial:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(196, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 18);
            this.label2.TabIndex = 3;
            this.label2.Text = "Final:";
            // 
            // txtNome
            // 
            this.txtNome.Location = new System.Drawing.Point(15, 21);
            this.txtNome.MaxLength = 35;
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(531, 20);
            this.txtNome.TabIndex = 16;
            this.txtNome.TabStop = false;
            // 
            // radGroupBox3
            // 
            this.radGroupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox3.Controls.Add(this.txtNome);
            this.radGroupBox3.HeaderText = "Nome";
            this.radGroupBox3.Location = new System.Drawing.Point(12, 77);
            this.radGroupBox3.Name = "radGroupBox3";
            this.radGroupBox3.Size = new System.Drawing.Size(566, 59);
            this.radGroupBox3.TabIndex = 4;
            this.radGroupBox3.Text = "Nome";
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.txtCpfCnpj);
            this.radGroupBox1.Controls.Add(this.radLabel6);
            this.radGroupBox1.HeaderText = "Inscrição";
            this.radGroupBox1.Location = new System.Drawing.Point(598, 77);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new System.Drawing.Size(216, 59);
            this.radGroupBox1.TabIndex = 921;
            this.radGroupBox1.Text = "Inscrição";
            // 
            // txtCpfCnpj
            // 
            this.txtCpfCnpj.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCpfCnpj.Location = new System.Drawing.Point(78, 24);
            this.txtCpfCnpj.Mask = "00000000000000";
            this.txtCpfCnpj.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCpfCnpj.Name = "txtCpfCnpj";
            this.txtCpfCnpj.PromptChar = ' ';
            this.txtCpfCnpj.Size = new System.Drawing.Size(118, 18);
            this.txtCpfCnpj.TabIndex = 22;
            this.txtCpfCnpj.TabStop = false;
            this.txtCpfCnpj.Text = "              ";
            // 
            // radLabel6
            // 
            this.radLabel6.Location = new System.Drawing.Point(17, 24);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(58, 18);
            this.radLabel6.TabIndex = 21;
            this.radLabel6.Text = "CPF/CNPJ:";
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new System.Drawing.Point(382, 143);
            this.btnFiltrar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(81, 31);
            this.btnFiltrar.TabIndex = 7;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // radGroupBox4
            // 
            this.radGroupBox4.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox4.Controls.Add(this.rdlTipoPessoa);
            this.radGroupBox4.HeaderText = "Tipo de pessoa";
            this.radGroupBox4.Location = new System.Drawing.Point(362, 12);
            this.radGroupBox4.Name = "radGroupBox4";
            this.radGroupBox4.Size = new System.Drawing.Size(216, 59);
            this.radGroupBox4.TabIndex = 921;
            this.radGroupBox4.Text = "Tipo de pessoa";
            // 
            // rdlTipoPessoa
            // 
            this.rdlTipoPessoa.Location = new System.Drawing.Point(20, 23);
            this.rdlTipoPessoa.Name = "rdlTipoPessoa";
            this.rdlTipoPessoa.Size = new System.Drawing.Size(176, 20);
            this.rdlTipoPessoa.TabIndex = 0;
            // 
            // frmLCliente
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 394);
            this.Controls.Add(this.radGroupBox4);
            this.Controls.Add(this.btnFiltrar);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.lblTipoCliente);
            this.Controls.Add(this.radGroupBox3);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.rgClientes);
            this.Name = "frmLCliente";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Lista de Clientes";
            ((System.ComponentModel.ISupportInitialize)(this.rgClientes.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgClientes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdlCliente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTipoCliente)).EndInit();
            this.lblTipoCliente.ResumeLayout(false);
            this.lblTipoCliente.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodInicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodFinal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNome)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox3)).EndInit();
            this.radGroupBox3.ResumeLayout(false);
            this.radGroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCpfCnpj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox4)).EndInit();
            this.radGroupBox4.ResumeLayout(false);
            this.radGroupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rdlTipoPessoa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GoRadGridView rgClientes;
        private GoRadDropDownList rdlCliente;
        private Telerik.WinControls.UI.RadGroupBox lblTipoCliente;
        private GoRadMaskedEditBox txtCodInicial;
        private GoRadMaskedEditBox txtCodFinal;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private GoRadLabel label1;
        private GoRadLabel label2;
        private GoRadTextBox txtNome;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox3;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private GoRadLabel radLabel6;
        private Telerik.WinControls.UI.RadButton btnFiltrar;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox4;
        private GoRadDropDownList rdlTipoPessoa;
        private GoRadMaskedEditBox txtCpfCnpj;
    }
}

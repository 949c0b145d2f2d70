namespace TalsaRia.Condominio.ControleDocumentos
{
    partial class frmCatalogarDocto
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
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn1 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewImageColumn gridViewImageColumn1 = new Telerik.WinControls.UI.GridViewImageColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn7 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            this.btnProcessar = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.lblLeg_Total = new Telerik.WinControls.UI.RadLabel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.dgDocumentos = new Telerik.WinControls.UI.RadGridView();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.btnSair = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ckMultiplosVinculos = new System.Windows.Forms.CheckBox();
            this.txtInfoAdicional = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbTipoArquivo = new System.Windows.Forms.ComboBox();
            this.btnFiltrar = new System.Windows.Forms.Button();
            this.grupoBarra = new System.Windows.Forms.GroupBox();
            this.Barra = new System.Windows.Forms.ProgressBar();
            this.btnParam = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLeg_Total)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.grupoBarra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnProcessar
            // 
            this.btnProcessar.Location = new System.Drawing.Point(770, 502);
            this.btnProcessar.Name = "btnProcessar";
            this.btnProcessar.Size = new System.Drawing.Size(75, 23);
            this.btnProcessar.TabIndex = 4;
            this.btnProcessar.Text = "Vincular";
            this.btnProcessar.UseVisualStyleBackColor = true;
            this.btnProcessar.Click += new System.EventHandler(this.btnProcessar_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radLabel4);
            this.groupBox1.Controls.Add(this.lblLeg_Total);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.dgDocumentos);
            this.groupBox1.Controls.Add(this.radLabel3);
            this.groupBox1.Controls.Add(this.radLabel1);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Location = new System.Drawing.Point(6, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(920, 424);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Lista de documentos encontrados";
            // 
            // radLabel4
            // 
            this.radLabel4.Location = new System.Drawing.Point(797, 393);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(118, 18);
            this.radLabel4.TabIndex = 26;
            this.radLabel4.Text = "Contém documento(s)";
            // 
            // lblLeg_Total
            // 
            this.lblLeg_Total.Location = new System.Drawing.Point(6, 367);
            this.lblLeg_Total.Name = "lblLeg_Total";
            this.lblLeg_Total.Size = new System.Drawing.Size(2, 2);
            this.lblLeg_Total.TabIndex = 8;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::TalsaRia.Properties.Resources.blue;
            this.pictureBox3.Location = new System.Drawing.Point(780, 397);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(11, 11);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 25;
            this.pictureBox3.TabStop = false;
            // 
            // dgDocumentos
            // 
            this.dgDocumentos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.dgDocumentos.Cursor = System.Windows.Forms.Cursors.Default;
            this.dgDocumentos.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.dgDocumentos.ForeColor = System.Drawing.Color.Black;
            this.dgDocumentos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.dgDocumentos.Location = new System.Drawing.Point(7, 19);
            // 
            // 
            // 
            this.dgDocumentos.MasterTemplate.AllowAddNewRow = false;
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.FieldName = "_Arquivo";
            gridViewTextBoxColumn1.HeaderText = "Arquivo";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.MaxWidth = 140;
            gridViewTextBoxColumn1.MinWidth = 140;
            gridViewTextBoxColumn1.Name = "_Arquivo";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 140;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.FieldName = "_Destino";
            gridViewTextBoxColumn2.HeaderText = "Destino";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.MaxWidth = 170;
            gridViewTextBoxColumn2.MinWidth = 170;
            gridViewTextBoxColumn2.Name = "_Destino";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.Width = 170;
            gridViewTextBoxColumn3.FieldName = "_Condo";
            gridViewTextBoxColumn3.HeaderText = "Cond.";
            gridViewTextBoxColumn3.MaxWidth = 40;
            gridViewTextBoxColumn3.MinWidth = 40;
            gridViewTextBoxColumn3.Name = "_Condo";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn3.Width = 40;
            gridViewDecimalColumn1.DataType = typeof(int);
            gridViewDecimalColumn1.EnableExpressionEditor = false;
            gridViewDecimalColumn1.FieldName = "_NrLancto";
            gridViewDecimalColumn1.HeaderText = "N° do Lançamento";
            gridViewDecimalColumn1.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            gridViewDecimalColumn1.MaxWidth = 105;
            gridViewDecimalColumn1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            gridViewDecimalColumn1.MinWidth = 105;
            gridViewDecimalColumn1.Name = "_NrLancto";
            gridViewDecimalColumn1.ReadOnly = true;
            gridViewDecimalColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewDecimalColumn1.Width = 105;
            gridViewTextBoxColumn4.EnableExpressionEditor = false;
            gridViewTextBoxColumn4.FieldName = "_Ocorrencia";
            gridViewTextBoxColumn4.HeaderText = "Ocorrência";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.MaxWidth = 333;
            gridViewTextBoxColumn4.MinWidth = 333;
            gridViewTextBoxColumn4.Name = "_Ocorrencia";
            gridViewTextBoxColumn4.ReadOnly = true;
            gridViewTextBoxColumn4.Width = 333;
            gridViewImageColumn1.FieldName = "_Leg";
            gridViewImageColumn1.HeaderText = "Leg.";
            gridViewImageColumn1.MaxWidth = 36;
            gridViewImageColumn1.Name = "_Leg";
            gridViewImageColumn1.RowSpan = 36;
            gridViewImageColumn1.Width = 36;
            gridViewCheckBoxColumn1.EnableExpressionEditor = false;
            gridViewCheckBoxColumn1.FieldName = "_Config";
            gridViewCheckBoxColumn1.HeaderText = "Conf.";
            gridViewCheckBoxColumn1.MaxWidth = 68;
            gridViewCheckBoxColumn1.MinWidth = 68;
            gridViewCheckBoxColumn1.Name = "_Config";
            gridViewCheckBoxColumn1.Width = 68;
            gridViewTextBoxColumn5.FieldName = "_Extencao";
            gridViewTextBoxColumn5.HeaderText = "";
            gridViewTextBoxColumn5.IsVisible = false;
            gridViewTextBoxColumn5.MinWidth = 0;
            gridViewTextBoxColumn5.Name = "_Extencao";
            gridViewTextBoxColumn5.Width = 0;
            gridViewTextBoxColumn6.FieldName = "_Vinculo";
            gridViewTextBoxColumn6.HeaderText = "";
            gridViewTextBoxColumn6.IsVisible = false;
            gridViewTextBoxColumn6.MinWidth = 0;
            gridViewTextBoxColumn6.Name = "_Vinculo";
            gridViewTextBoxColumn6.RowSpan = 0;
            gridViewTextBoxColumn6.Width = 0;
            gridViewTextBoxColumn7.FieldName = "_NomeCondo";
            gridViewTextBoxColumn7.HeaderText = "";
            gridViewTextBoxColumn7.IsVisible = false;
            gridViewTextBoxColumn7.MinWidth = 0;
            gridViewTextBoxColumn7.Name = "_NomeCondo";
            this.dgDocumentos.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewDecimalColumn1,
            gridViewTextBoxColumn4,
            gridViewImageColumn1,
            gridViewCheckBoxColumn1,
            gridViewTextBoxColumn5,
            gridViewTextBoxColumn6,
            gridViewTextBoxColumn7});
            this.dgDocumentos.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.dgDocumentos.Name = "dgDocumentos";
            this.dgDocumentos.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dgDocumentos.ShowGroupPanel = false;
            this.dgDocumentos.Size = new System.Drawing.Size(907, 368);
            this.dgDocumentos.TabIndex = 0;
            this.dgDocumentos.CellFormatting += new Telerik.WinControls.UI.CellFormattingEventHandler(this.DgDocumentos_CellFormatting);
            this.dgDocumentos.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.dgDocumentos_CellClick);
            this.dgDocumentos.HeaderCellToggleStateChanged += new Telerik.WinControls.UI.HeaderCellToggleStateChangedEventHandler(this.dgDocumentos_HeaderCellToggleStateChanged);
            // 
            // radLabel3
            // 
            this.radLabel3.Location = new System.Drawing.Point(698, 393);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(63, 18);
            this.radLabel3.TabIndex = 23;
            this.radLabel3.Text = "Encontrado";
            // 
            // radLabel1
            // 
            this.radLabel1.Location = new System.Drawing.Point(606, 393);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(54, 18);
            this.radLabel1.TabIndex = 22;
            this.radLabel1.Text = "Catálogo:";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::TalsaRia.Properties.Resources.green;
            this.pictureBox2.Location = new System.Drawing.Point(681, 397);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(11, 11);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 21;
            this.pictureBox2.TabStop = false;
            // 
            // btnSair
            // 
            this.btnSair.Location = new System.Drawing.Point(851, 502);
            this.btnSair.Name = "btnSair";
            this.btnSair.Size = new System.Drawing.Size(75, 23);
            this.btnSair.TabIndex = 5;
            this.btnSair.Text = "Sair";
            this.btnSair.UseVisualStyleBackColor = true;
            this.btnSair.Click += new System.EventHandler(this.btnSair_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ckMultiplosVinculos);
            this.groupBox2.Controls.Add(this.txtInfoAdicional);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.cbTipoArquivo);
            this.groupBox2.Location = new System.Drawing.Point(7, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(919, 70);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Valores Padrões";
            // 
            // ckMultiplosVinculos
            // 
            this.ckMultiplosVinculos.AutoSize = true;
            this.ckMultiplosVinculos.Location = new System.Drawing.Point(631, 21);
            this.ckMultiplosVinculos.Name = "ckMultiplosVinculos";
            this.ckMultiplosVinculos.Size = new System.Drawing.Size(324, 23);
            this.ckMultiplosVinculos.TabIndex = 2;
            this.ckMultiplosVinculos.Text = "Permitir vincular o cátalogo em diversas funções";
            this.ckMultiplosVinculos.UseVisualStyleBackColor = true;
            // 
            // txtInfoAdicional
            // 
            this.txtInfoAdicional.Location = new System.Drawing.Point(182, 42);
            this.txtInfoAdicional.Name = "txtInfoAdicional";
            this.txtInfoAdicional.Size = new System.Drawing.Size(432, 22);
            this.txtInfoAdicional.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(57, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Informação Adicional:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(81, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Tipo de Arquivo:";
            // 
            // cbTipoArquivo
            // 
            this.cbTipoArquivo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipoArquivo.FormattingEnabled = true;
            this.cbTipoArquivo.Location = new System.Drawing.Point(182, 17);
            this.cbTipoArquivo.Name = "cbTipoArquivo";
            this.cbTipoArquivo.Size = new System.Drawing.Size(432, 24);
            this.cbTipoArquivo.TabIndex = 0;
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Location = new System.Drawing.Point(679, 502);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(85, 23);
            this.btnFiltrar.TabIndex = 3;
            this.btnFiltrar.Text = "Iniciar Leitura";
            this.btnFiltrar.UseVisualStyleBackColor = true;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // grupoBarra
            // 
            this.grupoBarra.Controls.Add(this.Barra);
            this.grupoBarra.Location = new System.Drawing.Point(7, 1000);
            this.grupoBarra.Name = "grupoBarra";
            this.grupoBarra.Size = new System.Drawing.Size(919, 44);
            this.grupoBarra.TabIndex = 8;
            this.grupoBarra.TabStop = false;
            // 
            // Barra
            // 
            this.Barra.Location = new System.Drawing.Point(8, 15);
            this.Barra.Name = "Barra";
            this.Barra.Size = new System.Drawing.Size(895, 20);
            this.Barra.TabIndex = 0;
            // 
            // btnParam
            // 
            this.btnParam.Location = new System.Drawing.Point(7, 502);
            this.btnParam.Name = "btnParam";
            this.btnParam.Size = new System.Drawing.Size(85, 23);
            this.btnParam.TabIndex = 2;
            this.btnParam.Text = "Parâmetros";
            this.btnParam.UseVisualStyleBackColor = true;
            this.btnParam.Click += new System.EventHandler(this.btnParam_Click);
            // 
            // frmCatalogarDocto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(930, 562);
            this.Controls.Add(this.grupoBarra);
            this.Controls.Add(this.btnParam);
            this.Controls.Add(this.btnFiltrar);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnSair);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnProcessar);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(938, 592);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(938, 592);
            this.Name = "frmCatalogarDocto";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(938, 592);
            this.Text = "Controle de Documentos - Vínculo Automático de Documentos";
            this.Activated += new System.EventHandler(this.frmCatalogar_Activated);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLeg_Total)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDocumentos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grupoBarra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnProcessar;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSair;
        private Telerik.WinControls.UI.RadGridView dgDocumentos;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnFiltrar;
        private Telerik.WinControls.UI.RadLabel lblLeg_Total;
        private System.Windows.Forms.ComboBox cbTipoArquivo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox grupoBarra;
        private System.Windows.Forms.ProgressBar Barra;
        private System.Windows.Forms.Button btnParam;
        private System.Windows.Forms.TextBox txtInfoAdicional;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ckMultiplosVinculos;
        private Telerik.WinControls.UI.RadLabel radLabel4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}

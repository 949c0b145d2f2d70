using SyraNor;

namespace TalsaRia.Global
{
    partial class frmLContasBancarias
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
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn7 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn8 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn9 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn10 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn11 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewImageColumn gridViewImageColumn1 = new Telerik.WinControls.UI.GridViewImageColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLContasBancarias));
            this.lkCondominio = new Telerik.WinControls.UI.RadButton();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.lkClienteImoveis = new Telerik.WinControls.UI.RadButton();
            this.lkEmpresa = new Telerik.WinControls.UI.RadButton();
            this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.imgRed = new Telerik.WinControls.UI.RadButton();
            this.imgBlue = new Telerik.WinControls.UI.RadButton();
            this.lblCtaVinc = new GoRadLabel();
            this.lblCtaCaixa = new GoRadLabel();
            this.lblLegenda = new GoRadLabel();
            this.cbDisponiveis = new GoRadCheckBox();
            this.txtClienteImoveis = new GoRadMaskedEditBox();
            this.txtEmpresa = new GoRadMaskedEditBox();
            this.txtCondominio = new GoRadMaskedEditBox();
            this.label7 = new GoRadLabel();
            this.txtContaLider = new GoRadMaskedEditBox();
            this.label6 = new GoRadLabel();
            this.txtBanco = new GoRadMaskedEditBox();
            this.txtCodigoFinal = new GoRadMaskedEditBox();
            this.txtCodInicial = new GoRadMaskedEditBox();
            this.label1 = new GoRadLabel();
            this.label2 = new GoRadLabel();
            this.label3 = new GoRadLabel();
            this.label5 = new GoRadLabel();
            this.label4 = new GoRadLabel();
            this.rgContasBancarias = new GoRadGridView();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondominio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkClienteImoveis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBlue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCtaVinc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCtaCaixa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLegenda)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDisponiveis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtClienteImoveis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondominio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaLider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBanco)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodigoFinal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodInicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgContasBancarias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgContasBancarias.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lkCondominio
            // 
            this.lkCondominio.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkCondominio.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkCondominio.Location = new System.Drawing.Point(2000, 200);
            this.lkCondominio.Margin = new System.Windows.Forms.Padding(200);
            this.lkCondominio.Name = "lkCondominio";
            this.lkCondominio.Size = new System.Drawing.Size(24, 22);
            this.lkCondominio.TabIndex = 98;
            this.lkCondominio.Text = "...";
            this.lkCondominio.Click += new System.EventHandler(this.lkCondominio_Click);
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.cbDisponiveis);
            this.radGroupBox1.Controls.Add(this.txtClienteImoveis);
            this.radGroupBox1.Controls.Add(this.txtEmpresa);
            this.radGroupBox1.Controls.Add(this.lkClienteImoveis);
            this.radGroupBox1.Controls.Add(this.txtCondominio);
            this.radGroupBox1.Controls.Add(this.label7);
            this.radGroupBox1.Controls.Add(this.lkEmpresa);
            this.radGroupBox1.Controls.Add(this.txtContaLider);
            this.radGroupBox1.Controls.Add(this.label6);
            this.radGroupBox1.Controls.Add(this.txtBanco);
            this.radGroupBox1.Controls.Add(this.txtCodigoFinal);
            this.radGroupBox1.Controls.Add(this.txtCodInicial);
            this.radGroupBox1.Controls.Add(this.label1);
            this.radGroupBox1.Controls.Add(this.btnFiltrar);
            this.radGroupBox1.Controls.Add(this.lkCondominio);
            this.radGroupBox1.Controls.Add(this.label2);
            this.radGroupBox1.Controls.Add(this.label3);
            this.radGroupBox1.Controls.Add(this.label5);
            this.radGroupBox1.Controls.Add(this.label4);
            this.radGroupBox1.HeaderText = "Filtros";
            this.radGroupBox1.Location = new System.Drawing.Point(13, 2);
            this.radGroupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox1.Size = new System.Drawing.Size(843, 142);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.Text = "Filtros";
            // 
            // lkClienteImoveis
            // 
            this.lkClienteImoveis.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkClienteImoveis.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkClienteImoveis.Location = new System.Drawing.Point(2000, 200);
            this.lkClienteImoveis.Margin = new System.Windows.Forms.Padding(200);
            this.lkClienteImoveis.Name = "lkClienteImoveis";
            this.lkClienteImoveis.Size = new System.Drawing.Size(24, 22);
            this.lkClienteImoveis.TabIndex = 93;
            this.lkClienteImoveis.Text = "...";
            this.lkClienteImoveis.Click += new System.EventHandler(this.lkClienteImoveis_Click);
            // 
            // lkEmpresa
            // 
            this.lkEmpresa.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkEmpresa.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkEmpresa.Location = new System.Drawing.Point(2000, 200);
            this.lkEmpresa.Margin = new System.Windows.Forms.Padding(200);
            this.lkEmpresa.Name = "lkEmpresa";
            this.lkEmpresa.Size = new System.Drawing.Size(24, 22);
            this.lkEmpresa.TabIndex = 95;
            this.lkEmpresa.Text = "...";
            this.lkEmpresa.Click += new System.EventHandler(this.lkEmpresa_Click);
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new System.Drawing.Point(384, 103);
            this.btnFiltrar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(81, 31);
            this.btnFiltrar.TabIndex = 6;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnFiltrar, "Efetuar pesquisa no banco de dados com os filtros informados");
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // imgRed
            // 
            this.imgRed.Image = global::TalsaRia.Properties.Resources.red;
            this.imgRed.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.imgRed.Location = new System.Drawing.Point(71, 418);
            this.imgRed.Name = "imgRed";
            this.imgRed.Size = new System.Drawing.Size(23, 23);
            this.imgRed.TabIndex = 99;
            this.imgRed.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.imgRed, "Conta caixa");
            // 
            // imgBlue
            // 
            this.imgBlue.Image = global::TalsaRia.Properties.Resources.blue;
            this.imgBlue.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.imgBlue.Location = new System.Drawing.Point(179, 419);
            this.imgBlue.Name = "imgBlue";
            this.imgBlue.Size = new System.Drawing.Size(23, 23);
            this.imgBlue.TabIndex = 101;
            this.imgBlue.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.imgBlue, "Conta vinculada");
            // 
            // lblCtaVinc
            // 
            this.lblCtaVinc.Location = new System.Drawing.Point(209, 420);
            this.lblCtaVinc.Margin = new System.Windows.Forms.Padding(4);
            this.lblCtaVinc.Name = "lblCtaVinc";
            this.lblCtaVinc.Size = new System.Drawing.Size(94, 18);
            this.lblCtaVinc.TabIndex = 100;
            this.lblCtaVinc.Text = "- Conta vinculada";
            // 
            // lblCtaCaixa
            // 
            this.lblCtaCaixa.Location = new System.Drawing.Point(101, 419);
            this.lblCtaCaixa.Margin = new System.Windows.Forms.Padding(4);
            this.lblCtaCaixa.Name = "lblCtaCaixa";
            this.lblCtaCaixa.Size = new System.Drawing.Size(71, 18);
            this.lblCtaCaixa.TabIndex = 99;
            this.lblCtaCaixa.Text = "- Conta caixa";
            // 
            // lblLegenda
            // 
            this.lblLegenda.Location = new System.Drawing.Point(13, 418);
            this.lblLegenda.Margin = new System.Windows.Forms.Padding(4);
            this.lblLegenda.Name = "lblLegenda";
            this.lblLegenda.Size = new System.Drawing.Size(51, 18);
            this.lblLegenda.TabIndex = 98;
            this.lblLegenda.Text = "Legenda:";
            // 
            // cbDisponiveis
            // 
            this.cbDisponiveis.Location = new System.Drawing.Point(268, 77);
            this.cbDisponiveis.Margin = new System.Windows.Forms.Padding(4);
            this.cbDisponiveis.Name = "cbDisponiveis";
            this.cbDisponiveis.Size = new System.Drawing.Size(298, 18);
            this.cbDisponiveis.TabIndex = 103;
            this.cbDisponiveis.Text = "Visualizar contas disponíveis para utilização da empresa";
            // 
            // txtClienteImoveis
            // 
            this.txtClienteImoveis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtClienteImoveis.Location = new System.Drawing.Point(2000, 200);
            this.txtClienteImoveis.Margin = new System.Windows.Forms.Padding(100);
            this.txtClienteImoveis.Mask = "000000";
            this.txtClienteImoveis.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtClienteImoveis.Name = "txtClienteImoveis";
            this.txtClienteImoveis.PromptChar = ' ';
            this.txtClienteImoveis.Size = new System.Drawing.Size(81, 18);
            this.txtClienteImoveis.TabIndex = 91;
            this.txtClienteImoveis.TabStop = false;
            this.txtClienteImoveis.Text = "      ";
            // 
            // txtEmpresa
            // 
            this.txtEmpresa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmpresa.Location = new System.Drawing.Point(2000, 200);
            this.txtEmpresa.Margin = new System.Windows.Forms.Padding(100);
            this.txtEmpresa.Mask = "0000";
            this.txtEmpresa.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtEmpresa.Name = "txtEmpresa";
            this.txtEmpresa.PromptChar = ' ';
            this.txtEmpresa.Size = new System.Drawing.Size(81, 18);
            this.txtEmpresa.TabIndex = 92;
            this.txtEmpresa.TabStop = false;
            this.txtEmpresa.Text = "    ";
            // 
            // txtCondominio
            // 
            this.txtCondominio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCondominio.Location = new System.Drawing.Point(2000, 200);
            this.txtCondominio.Margin = new System.Windows.Forms.Padding(100);
            this.txtCondominio.Mask = "0000";
            this.txtCondominio.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCondominio.Name = "txtCondominio";
            this.txtCondominio.PromptChar = ' ';
            this.txtCondominio.Size = new System.Drawing.Size(81, 18);
            this.txtCondominio.TabIndex = 90;
            this.txtCondominio.TabStop = false;
            this.txtCondominio.Text = "    ";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(1000, 100);
            this.label7.Margin = new System.Windows.Forms.Padding(100);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(97, 18);
            this.label7.TabIndex = 94;
            this.label7.Text = "Código do cliente:";
            // 
            // txtContaLider
            // 
            this.txtContaLider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContaLider.Location = new System.Drawing.Point(431, 50);
            this.txtContaLider.Margin = new System.Windows.Forms.Padding(4);
            this.txtContaLider.Mask = "0000";
            this.txtContaLider.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContaLider.Name = "txtContaLider";
            this.txtContaLider.PromptChar = ' ';
            this.txtContaLider.Size = new System.Drawing.Size(81, 18);
            this.txtContaLider.TabIndex = 3;
            this.txtContaLider.TabStop = false;
            this.txtContaLider.Text = "    ";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(1000, 100);
            this.label6.Margin = new System.Windows.Forms.Padding(100);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(106, 18);
            this.label6.TabIndex = 96;
            this.label6.Text = "Código da empresa:";
            // 
            // txtBanco
            // 
            this.txtBanco.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBanco.Location = new System.Drawing.Point(431, 26);
            this.txtBanco.Margin = new System.Windows.Forms.Padding(4);
            this.txtBanco.Mask = "0000";
            this.txtBanco.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtBanco.Name = "txtBanco";
            this.txtBanco.PromptChar = ' ';
            this.txtBanco.Size = new System.Drawing.Size(81, 18);
            this.txtBanco.TabIndex = 2;
            this.txtBanco.TabStop = false;
            this.txtBanco.Text = "    ";
            // 
            // txtCodigoFinal
            // 
            this.txtCodigoFinal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCodigoFinal.Location = new System.Drawing.Point(153, 52);
            this.txtCodigoFinal.Margin = new System.Windows.Forms.Padding(4);
            this.txtCodigoFinal.Mask = "0000";
            this.txtCodigoFinal.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCodigoFinal.Name = "txtCodigoFinal";
            this.txtCodigoFinal.PromptChar = ' ';
            this.txtCodigoFinal.Size = new System.Drawing.Size(81, 18);
            this.txtCodigoFinal.TabIndex = 1;
            this.txtCodigoFinal.TabStop = false;
            this.txtCodigoFinal.Text = "    ";
            // 
            // txtCodInicial
            // 
            this.txtCodInicial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCodInicial.Location = new System.Drawing.Point(153, 26);
            this.txtCodInicial.Margin = new System.Windows.Forms.Padding(4);
            this.txtCodInicial.Mask = "0000";
            this.txtCodInicial.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCodInicial.Name = "txtCodInicial";
            this.txtCodInicial.PromptChar = ' ';
            this.txtCodInicial.Size = new System.Drawing.Size(81, 18);
            this.txtCodInicial.TabIndex = 0;
            this.txtCodInicial.TabStop = false;
            this.txtCodInicial.Text = "    ";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(69, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 18);
            this.label1.TabIndex = 97;
            this.label1.Text = "Código inicial:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(76, 52);
            this.label2.Margin = new System.Windows.Forms.Padding(4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 18);
            this.label2.TabIndex = 99;
            this.label2.Text = "Código final:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(328, 26);
            this.label3.Margin = new System.Windows.Forms.Padding(4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 18);
            this.label3.TabIndex = 100;
            this.label3.Text = "Código do banco:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(1000, 100);
            this.label5.Margin = new System.Windows.Forms.Padding(100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(124, 18);
            this.label5.TabIndex = 101;
            this.label5.Text = "Código do condomínio:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(295, 51);
            this.label4.Margin = new System.Windows.Forms.Padding(4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(128, 18);
            this.label4.TabIndex = 102;
            this.label4.Text = "Conta líder de convênio:";
            // 
            // rgContasBancarias
            // 
            this.rgContasBancarias.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rgContasBancarias.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.rgContasBancarias.Cursor = System.Windows.Forms.Cursors.Default;
            this.rgContasBancarias.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.rgContasBancarias.ForeColor = System.Drawing.Color.Black;
            this.rgContasBancarias.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rgContasBancarias.Location = new System.Drawing.Point(13, 152);
            this.rgContasBancarias.Margin = new System.Windows.Forms.Padding(4);
            // 
            // 
            // 
            this.rgContasBancarias.MasterTemplate.AllowAddNewRow = false;
            this.rgContasBancarias.MasterTemplate.AllowDeleteRow = false;
            this.rgContasBancarias.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.FieldName = "codigo";
            gridViewTextBoxColumn1.HeaderText = "Código";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "codigo";
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.FieldName = "cod_banco";
            gridViewTextBoxColumn2.HeaderText = "Banco";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "cod_banco";
            gridViewTextBoxColumn2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn2.Width = 40;
            gridViewTextBoxColumn3.EnableExpressionEditor = false;
            gridViewTextBoxColumn3.FieldName = "nomebanco";
            gridViewTextBoxColumn3.HeaderText = "Nome do banco";
            gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "nomebanco";
            gridViewTextBoxColumn3.Width = 103;
            gridViewTextBoxColumn4.EnableExpressionEditor = false;
            gridViewTextBoxColumn4.FieldName = "cod_agencia";
            gridViewTextBoxColumn4.HeaderText = "Cód. Agência";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "cod_agencia";
            gridViewTextBoxColumn4.Width = 80;
            gridViewTextBoxColumn5.EnableExpressionEditor = false;
            gridViewTextBoxColumn5.FieldName = "nome_agencia";
            gridViewTextBoxColumn5.HeaderText = "Agência";
            gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "nome_agencia";
            gridViewTextBoxColumn5.Width = 115;
            gridViewTextBoxColumn6.EnableExpressionEditor = false;
            gridViewTextBoxColumn6.FieldName = "conta_corrente";
            gridViewTextBoxColumn6.HeaderText = "Conta corrente";
            gridViewTextBoxColumn6.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "conta_corrente";
            gridViewTextBoxColumn6.Width = 85;
            gridViewTextBoxColumn7.EnableExpressionEditor = false;
            gridViewTextBoxColumn7.FieldName = "condominio";
            gridViewTextBoxColumn7.HeaderText = "Condomínio";
            gridViewTextBoxColumn7.Name = "condominio";
            gridViewTextBoxColumn7.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn7.Width = 75;
            gridViewTextBoxColumn8.EnableExpressionEditor = false;
            gridViewTextBoxColumn8.FieldName = "empresa";
            gridViewTextBoxColumn8.HeaderText = "Empresa Gerencial";
            gridViewTextBoxColumn8.Name = "empresa";
            gridViewTextBoxColumn8.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn8.Width = 100;
            gridViewTextBoxColumn9.EnableExpressionEditor = false;
            gridViewTextBoxColumn9.FieldName = "empresa_folha";
            gridViewTextBoxColumn9.HeaderText = "Empresa Folha";
            gridViewTextBoxColumn9.Name = "empresa_folha";
            gridViewTextBoxColumn9.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn9.Width = 80;
            gridViewTextBoxColumn10.EnableExpressionEditor = false;
            gridViewTextBoxColumn10.FieldName = "cod_cliente";
            gridViewTextBoxColumn10.HeaderText = "Cliente";
            gridViewTextBoxColumn10.Name = "cod_cliente";
            gridViewTextBoxColumn10.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn10.Width = 70;
            gridViewTextBoxColumn11.EnableExpressionEditor = false;
            gridViewTextBoxColumn11.FieldName = "conta_caixa";
            gridViewTextBoxColumn11.HeaderText = "conta_caixa";
            gridViewTextBoxColumn11.IsVisible = false;
            gridViewTextBoxColumn11.Name = "conta_caixa";
            gridViewImageColumn1.EnableExpressionEditor = false;
            gridViewImageColumn1.FieldName = "controle";
            gridViewImageColumn1.Name = "controle";
            gridViewImageColumn1.Width = 25;
            this.rgContasBancarias.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewTextBoxColumn5,
            gridViewTextBoxColumn6,
            gridViewTextBoxColumn7,
            gridViewTextBoxColumn8,
            gridViewTextBoxColumn9,
            gridViewTextBoxColumn10,
            gridViewTextBoxColumn11,
            gridViewImageColumn1});
            this.rgContasBancarias.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.rgContasBancarias.Name = "rgContasBancarias";
            this.rgContasBancarias.ReadOnly = true;
            this.rgContasBancarias.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rgContasBancarias.Size = new System.Drawing.Size(843, 259);
            this.rgContasBancarias.TabIndex = 1;
            this.rgContasBancarias.Text = "8";
            this.rgContasBancarias.CellFormatting += new Telerik.WinControls.UI.CellFormattingEventHandler(this.rgContasBancarias_CellFormatting);
            this.rgContasBancarias.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgContasBancarias_CellClick);
            // 
            // frmLContasBancarias
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(869, 442);
            this.Controls.Add(this.lblCtaVinc);
            this.Controls.Add(this.lblCtaCaixa);
            this.Controls.Add(this.imgBlue);
            this.Controls.Add(this.imgRed);
            this.Controls.Add(this.lblLegenda);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.rgContasBancarias);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(877, 612);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(877, 441);
            this.Name = "frmLContasBancarias";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(877, 612);
            this.ShowInTaskbar = false;
            this.Text = "Lista de Contas Bancárias";
            this.Activated += new System.EventHandler(this.frmLContasBancarias_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.lkCondominio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lkClienteImoveis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCtaVinc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCtaCaixa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLegenda)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDisponiveis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtClienteImoveis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondominio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaLider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBanco)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodigoFinal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodInicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgContasBancarias.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgContasBancarias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telerik.WinControls.UI.RadButton btnFiltrar;
        private Telerik.WinControls.UI.RadButton lkCondominio;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private GoRadLabel label1;
        private GoRadLabel label2;
        private GoRadLabel label3;
        private GoRadLabel label4;
        private GoRadLabel label5;
        private GoRadGridView rgContasBancarias;
        private GoRadMaskedEditBox txtCondominio;
        private GoRadMaskedEditBox txtContaLider;
        private GoRadMaskedEditBox txtBanco;
        private GoRadMaskedEditBox txtCodigoFinal;
        private GoRadMaskedEditBox txtCodInicial;
        private GoRadMaskedEditBox txtEmpresa;
        private Telerik.WinControls.UI.RadButton lkEmpresa;
        private GoRadLabel label6;
        private GoRadMaskedEditBox txtClienteImoveis;
        private Telerik.WinControls.UI.RadButton lkClienteImoveis;
        private GoRadLabel label7;
        private GoRadLabel lblLegenda;
        private Telerik.WinControls.UI.RadButton imgRed;
        private GoRadLabel lblCtaCaixa;
        private GoRadLabel lblCtaVinc;
        private Telerik.WinControls.UI.RadButton imgBlue;
        private GoRadCheckBox cbDisponiveis;
    }
}

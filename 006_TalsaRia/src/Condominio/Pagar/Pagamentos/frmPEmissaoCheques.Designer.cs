namespace TalsaRia.Condominio.Pagar.Pagamentos
{
    partial class frmPEmissaoCheques : Telerik.WinControls.UI.RadForm
    {

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        

        private void InitializeComponent()
        {
            Telerik.WinControls.UI.RadListDataItem radListDataItem1 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem2 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem3 = new Telerik.WinControls.UI.RadListDataItem();
            Telerik.WinControls.UI.RadListDataItem radListDataItem4 = new Telerik.WinControls.UI.RadListDataItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPEmissaoCheques));
            this.groupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.dtpConta_Final = new GoRadDateTimePicker();
            this.label2 = new GoRadLabel();
            this.dtpConta_Inicial = new GoRadDateTimePicker();
            this.label1 = new GoRadLabel();
            this.groupBox3 = new Telerik.WinControls.UI.RadGroupBox();
            this.cbTipoPagamento = new GoRadDropDownList();
            this.label13 = new GoRadLabel();
            this.lkGerente = new Telerik.WinControls.UI.RadButton();
            this.txtGerente = new GoRadMaskedEditBox();
            this.label12 = new GoRadLabel();
            this.txtNomeFavorecido = new GoRadTextBox();
            this.lkFavorecido = new Telerik.WinControls.UI.RadButton();
            this.txtCodFavorecido = new GoRadMaskedEditBox();
            this.label11 = new GoRadLabel();
            this.lkContaContabil = new Telerik.WinControls.UI.RadButton();
            this.txtContaContabil = new GoRadMaskedEditBox();
            this.label10 = new GoRadLabel();
            this.lkBloco = new Telerik.WinControls.UI.RadButton();
            this.txtBloco = new GoRadTextBox();
            this.label9 = new GoRadLabel();
            this.lkCondominio = new Telerik.WinControls.UI.RadButton();
            this.txtCondo = new GoRadMaskedEditBox();
            this.label8 = new GoRadLabel();
            this.groupBox4 = new Telerik.WinControls.UI.RadGroupBox();
            this.txtContaBancaria = new GoRadMaskedEditBox();
            this.label3 = new GoRadLabel();
            this.lkContraContaBancaria = new Telerik.WinControls.UI.RadButton();
            this.lkContaBancaria = new Telerik.WinControls.UI.RadButton();
            this.txtContraContaBancaria = new GoRadMaskedEditBox();
            this.label4 = new GoRadLabel();
            this.groupBox5 = new Telerik.WinControls.UI.RadGroupBox();
            this.btnConfigurar = new Telerik.WinControls.UI.RadButton();
            this.txtImpressora = new System.Windows.Forms.Label();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.dtpDataEmissao = new GoRadDateTimePicker();
            this.radLabel1 = new GoRadLabel();
            this.btnProcessar = new Telerik.WinControls.UI.RadButton();
            
            // Início BeginInit
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTipoPagamento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkGerente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGerente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaContabil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaContabil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkBloco)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBloco)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondominio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContraContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContraContaBancaria)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox5)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnConfigurar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataEmissao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcessar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            
            // --- GROUP BOX 1 (DATA DE PAGAMENTO) ---
            this.groupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox1.Controls.Add(this.dtpConta_Final);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.dtpConta_Inicial);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.HeaderText = "Data de pagamento";
            this.groupBox1.Location = new System.Drawing.Point(212, 61);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 58);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data de pagamento";
            
            // --- dtpConta_Final ---
            this.dtpConta_Final.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Final.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Final.Location = new System.Drawing.Point(220, 23);
            this.dtpConta_Final.Name = "dtpConta_Final";
            this.dtpConta_Final.Size = new System.Drawing.Size(85, 18);
            this.dtpConta_Final.TabIndex = 1;
            this.dtpConta_Final.Text = "11/08/2011";
            this.dtpConta_Final.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 33);
            
            // --- label2 ---
            this.label2.Location = new System.Drawing.Point(193, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "até:";
            
            // --- dtpConta_Inicial ---
            this.dtpConta_Inicial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Inicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Inicial.Location = new System.Drawing.Point(97, 23);
            this.dtpConta_Inicial.Name = "dtpConta_Inicial";
            this.dtpConta_Inicial.Size = new System.Drawing.Size(85, 18);
            this.dtpConta_Inicial.TabIndex = 0;
            this.dtpConta_Inicial.Text = "11/08/2011";
            this.dtpConta_Inicial.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 126);
            
            // --- label1 ---
            this.label1.Location = new System.Drawing.Point(73, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(21, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "de:";
            
            // --- GROUP BOX 3 (SELECIONAR) ---
            this.groupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox3.Controls.Add(this.cbTipoPagamento);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.lkGerente);
            this.groupBox3.Controls.Add(this.txtGerente);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.txtNomeFavorecido);
            this.groupBox3.Controls.Add(this.lkFavorecido);
            this.groupBox3.Controls.Add(this.txtCodFavorecido);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.lkContaContabil);
            this.groupBox3.Controls.Add(this.txtContaContabil);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.lkBloco);
            this.groupBox3.Controls.Add(this.txtBloco);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.lkCondominio);
            this.groupBox3.Controls.Add(this.txtCondo);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.HeaderText = "Selecionar";
            this.groupBox3.Location = new System.Drawing.Point(6, 212);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(572, 131);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Selecionar";
            
            // --- cbTipoPagamento ---
            this.cbTipoPagamento.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            radListDataItem1.Selected = true;
            radListDataItem1.Text = "Todos";
            radListDataItem2.Text = "1 - Cheque consolidado p/ favorecido";
            radListDataItem3.Text = "2 - Cheque individual";
            radListDataItem4.Text = "3 - Cheque consolidado p/ favorecido e conta";
            this.cbTipoPagamento.Items.Add(radListDataItem1);
            this.cbTipoPagamento.Items.Add(radListDataItem2);
            this.cbTipoPagamento.Items.Add(radListDataItem3);
            this.cbTipoPagamento.Items.Add(radListDataItem4);
            this.cbTipoPagamento.Location = new System.Drawing.Point(290, 47);
            this.cbTipoPagamento.Name = "cbTipoPagamento";
            this.cbTipoPagamento.Size = new System.Drawing.Size(264, 20);
            this.cbTipoPagamento.TabIndex = 6;
            this.cbTipoPagamento.Text = "Todos";
            
            // --- label13 ---
            this.label13.Location = new System.Drawing.Point(177, 47);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(107, 18);
            this.label13.TabIndex = 9090;
            this.label13.Text = "Tipo de pagamento:";
            
            // --- lkGerente ---
            this.lkGerente.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkGerente.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkGerente.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkGerente.Location = new System.Drawing.Point(347, 19);
            this.lkGerente.Name = "lkGerente";
            this.lkGerente.Size = new System.Drawing.Size(24, 22);
            this.lkGerente.TabIndex = 3;
            this.lkGerente.TabStop = false;
            this.lkGerente.Text = "...";
            this.lkGerente.Click += new System.EventHandler(this.lkGerente_Click);
            
            // --- txtGerente ---
            this.txtGerente.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGerente.Location = new System.Drawing.Point(290, 21);
            this.txtGerente.Mask = "0000";
            this.txtGerente.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtGerente.Name = "txtGerente";
            this.txtGerente.PromptChar = ' ';
            this.txtGerente.Size = new System.Drawing.Size(51, 18);
            this.txtGerente.TabIndex = 2;
            this.txtGerente.Text = "    ";
            
            // --- label12 ---
            this.label12.Location = new System.Drawing.Point(236, 21);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(48, 18);
            this.label12.TabIndex = 90909;
            this.label12.Text = "Gerente:";
            
            // --- txtNomeFavorecido ---
            this.txtNomeFavorecido.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNomeFavorecido.Location = new System.Drawing.Point(178, 99);
            this.txtNomeFavorecido.Name = "txtNomeFavorecido";
            this.txtNomeFavorecido.Size = new System.Drawing.Size(376, 18);
            this.txtNomeFavorecido.TabIndex = 11;
            
            // --- lkFavorecido ---
            this.lkFavorecido.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkFavorecido.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkFavorecido.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkFavorecido.Location = new System.Drawing.Point(147, 97);
            this.lkFavorecido.Name = "lkFavorecido";
            this.lkFavorecido.Size = new System.Drawing.Size(24, 22);
            this.lkFavorecido.TabIndex = 10;
            this.lkFavorecido.TabStop = false;
            this.lkFavorecido.Text = "...";
            this.lkFavorecido.Click += new System.EventHandler(this.lkFavorecido_Click);
            
            // --- txtCodFavorecido ---
            this.txtCodFavorecido.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCodFavorecido.Location = new System.Drawing.Point(93, 99);
            this.txtCodFavorecido.Mask = "000000";
            this.txtCodFavorecido.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCodFavorecido.Name = "txtCodFavorecido";
            this.txtCodFavorecido.PromptChar = ' ';
            this.txtCodFavorecido.Size = new System.Drawing.Size(48, 18);
            this.txtCodFavorecido.TabIndex = 9;
            this.txtCodFavorecido.Text = "      ";
            this.txtCodFavorecido.Leave += new System.EventHandler(this.txtCodFavorecido_Leave);
            
            // --- label11 ---
            this.label11.Location = new System.Drawing.Point(25, 99);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(63, 18);
            this.label11.TabIndex = 909;
            this.label11.Text = "Favorecido:";
            
            // --- lkContaContabil ---
            this.lkContaContabil.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContaContabil.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContaContabil.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContaContabil.Location = new System.Drawing.Point(147, 71);
            this.lkContaContabil.Name = "lkContaContabil";
            this.lkContaContabil.Size = new System.Drawing.Size(24, 22);
            this.lkContaContabil.TabIndex = 8;
            this.lkContaContabil.TabStop = false;
            this.lkContaContabil.Text = "...";
            this.lkContaContabil.Click += new System.EventHandler(this.lkContaContabil_Click);
            
            // --- txtContaContabil ---
            this.txtContaContabil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContaContabil.Location = new System.Drawing.Point(93, 73);
            this.txtContaContabil.Mask = "00000000";
            this.txtContaContabil.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContaContabil.Name = "txtContaContabil";
            this.txtContaContabil.PromptChar = ' ';
            this.txtContaContabil.Size = new System.Drawing.Size(48, 18);
            this.txtContaContabil.TabIndex = 7;
            this.txtContaContabil.Text = "        ";
            
            // --- label10 ---
            this.label10.Location = new System.Drawing.Point(7, 73);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(81, 18);
            this.label10.TabIndex = 909;
            this.label10.Text = "Conta contábil:";
            
            // --- lkBloco ---
            this.lkBloco.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkBloco.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkBloco.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkBloco.Location = new System.Drawing.Point(147, 45);
            this.lkBloco.Name = "lkBloco";
            this.lkBloco.Size = new System.Drawing.Size(24, 22);
            this.lkBloco.TabIndex = 5;
            this.lkBloco.TabStop = false;
            this.lkBloco.Text = "...";
            this.lkBloco.Visible = false;
            this.lkBloco.Click += new System.EventHandler(this.lkBloco_Click);
            
            // --- txtBloco ---
            this.txtBloco.Enabled = false;
            this.txtBloco.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBloco.Location = new System.Drawing.Point(93, 47);
            this.txtBloco.MaxLength = 4;
            this.txtBloco.Name = "txtBloco";
            this.txtBloco.Size = new System.Drawing.Size(48, 18);
            this.txtBloco.TabIndex = 4;
            
            // --- label9 ---
            this.label9.Location = new System.Drawing.Point(52, 47);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(36, 18);
            this.label9.TabIndex = 90;
            this.label9.Text = "Bloco:";
            
            // --- lkCondominio ---
            this.lkCondominio.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkCondominio.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkCondominio.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkCondominio.Location = new System.Drawing.Point(147, 19);
            this.lkCondominio.Name = "lkCondominio";
            this.lkCondominio.Size = new System.Drawing.Size(24, 22);
            this.lkCondominio.TabIndex = 1;
            this.lkCondominio.TabStop = false;
            this.lkCondominio.Text = "...";
            this.lkCondominio.Click += new System.EventHandler(this.lkCondominio_Click);
            
            // --- txtCondo ---
            this.txtCondo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCondo.Location = new System.Drawing.Point(93, 21);
            this.txtCondo.Mask = "0000";
            this.txtCondo.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtCondo.Name = "txtCondo";
            this.txtCondo.PromptChar = ' ';
            this.txtCondo.Size = new System.Drawing.Size(48, 18);
            this.txtCondo.TabIndex = 0;
            this.txtCondo.Text = "    ";
            this.txtCondo.Leave += new System.EventHandler(this.txtCondo_Leave);
            
            // --- label8 ---
            this.label8.Location = new System.Drawing.Point(18, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 18);
            this.label8.TabIndex = 909;
            this.label8.Text = "Condomínio:";
            
            // --- GROUP BOX 4 (CONTA BANCÁRIA) ---
            this.groupBox4.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox4.Controls.Add(this.txtContaBancaria);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.lkContraContaBancaria);
            this.groupBox4.Controls.Add(this.lkContaBancaria);
            this.groupBox4.Controls.Add(this.txtContraContaBancaria);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.HeaderText = "Conta bancária";
            this.groupBox4.Location = new System.Drawing.Point(6, 125);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(574, 81);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Conta bancária";
            
            // --- txtContaBancaria ---
            this.txtContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContaBancaria.Location = new System.Drawing.Point(359, 23);
            this.txtContaBancaria.Mask = "0000";
            this.txtContaBancaria.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContaBancaria.Name = "txtContaBancaria";
            this.txtContaBancaria.PromptChar = ' ';
            this.txtContaBancaria.Size = new System.Drawing.Size(60, 18);
            this.txtContaBancaria.TabIndex = 0;
            this.txtContaBancaria.TabStop = false;
            this.txtContaBancaria.Text = "    ";
            this.txtContaBancaria.Leave += new System.EventHandler(this.txtContaBancaria_Leave);
            
            // --- label3 ---
            this.label3.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Location = new System.Drawing.Point(124, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(231, 18);
            this.label3.TabIndex = 97;
            this.label3.Text = "Pagamentos programados p/ conta bancária:";
            
            // --- lkContraContaBancaria ---
            this.lkContraContaBancaria.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContraContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkContraContaBancaria.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContraContaBancaria.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContraContaBancaria.Location = new System.Drawing.Point(422, 48);
            this.lkContraContaBancaria.Name = "lkContraContaBancaria";
            this.lkContraContaBancaria.Size = new System.Drawing.Size(24, 22);
            this.lkContraContaBancaria.TabIndex = 3;
            this.lkContraContaBancaria.TabStop = false;
            this.lkContraContaBancaria.Text = "...";
            this.lkContraContaBancaria.Click += new System.EventHandler(this.lkContraContaBancaria_Click);
            
            // --- lkContaBancaria ---
            this.lkContaBancaria.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lkContaBancaria.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkContaBancaria.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkContaBancaria.Location = new System.Drawing.Point(422, 21);
            this.lkContaBancaria.Name = "lkContaBancaria";
            this.lkContaBancaria.Size = new System.Drawing.Size(24, 22);
            this.lkContaBancaria.TabIndex = 1;
            this.lkContaBancaria.TabStop = false;
            this.lkContaBancaria.Text = "...";
            this.lkContaBancaria.Click += new System.EventHandler(this.lkContaBancaria_Click);
            
            // --- txtContraContaBancaria ---
            this.txtContraContaBancaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtContraContaBancaria.Location = new System.Drawing.Point(359, 50);
            this.txtContraContaBancaria.Mask = "0000";
            this.txtContraContaBancaria.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtContraContaBancaria.Name = "txtContraContaBancaria";
            this.txtContraContaBancaria.PromptChar = ' ';
            this.txtContraContaBancaria.Size = new System.Drawing.Size(60, 18);
            this.txtContraContaBancaria.TabIndex = 2;
            this.txtContraContaBancaria.Text = "    ";
            
            // --- label4 ---
            this.label4.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.label4.Location = new System.Drawing.Point(168, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(188, 18);
            this.label4.TabIndex = 96;
            this.label4.Text = "Emitir cheque contra conta bancária:";
            
            // --- GROUP BOX 5 (IMPRESSORA) ---
            this.groupBox5.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox5.Controls.Add(this.btnConfigurar);
            this.groupBox5.Controls.Add(this.txtImpressora);
            this.groupBox5.HeaderText = "Impressora";
            this.groupBox5.Location = new System.Drawing.Point(6, 2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(574, 53);
            this.groupBox5.TabIndex = 5;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Impressora";
            
            // --- btnConfigurar ---
            this.btnConfigurar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfigurar.Image = global::TalsaRia.Properties.Resources.configurar;
            this.btnConfigurar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnConfigurar.Location = new System.Drawing.Point(461, 19);
            this.btnConfigurar.Name = "btnConfigurar";
            this.btnConfigurar.Size = new System.Drawing.Size(85, 23);
            this.btnConfigurar.TabIndex = 1;
            this.btnConfigurar.Text = "Configurar";
            this.btnConfigurar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnConfigurar.Click += new System.EventHandler(this.btnConfigurar_Click);
            
            // --- txtImpressora ---
            this.txtImpressora.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtImpressora.ForeColor = System.Drawing.Color.Red;
            this.txtImpressora.Location = new System.Drawing.Point(29, 22);
            this.txtImpressora.Name = "txtImpressora";
            this.txtImpressora.Size = new System.Drawing.Size(412, 20);
            this.txtImpressora.TabIndex = 0;
            
            // --- radGroupBox1 (EMISSÃO) ---
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.dtpDataEmissao);
            this.radGroupBox1.Controls.Add(this.radLabel1);
            this.radGroupBox1.HeaderText = "Emissão";
            this.radGroupBox1.Location = new System.Drawing.Point(6, 61);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Size = new System.Drawing.Size(200, 58);
            this.radGroupBox1.TabIndex = 0;
            this.radGroupBox1.Text = "Emissão";
            
            // --- dtpDataEmissao ---
            this.dtpDataEmissao.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpDataEmissao.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDataEmissao.Location = new System.Drawing.Point(79, 24);
            this.dtpDataEmissao.Name = "dtpDataEmissao";
            this.dtpDataEmissao.Size = new System.Drawing.Size(85, 18);
            this.dtpDataEmissao.TabIndex = 2;
            this.dtpDataEmissao.Text = "11/08/2011";
            this.dtpDataEmissao.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 470);
            
            // --- radLabel1 ---
            this.radLabel1.Location = new System.Drawing.Point(41, 24);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(32, 18);
            this.radLabel1.TabIndex = 1;
            this.radLabel1.Text = "Data:";
            
            // --- btnProcessar ---
            this.btnProcessar.Image = global::TalsaRia.Properties.Resources.Update;
            this.btnProcessar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnProcessar.Location = new System.Drawing.Point(251, 351);
            this.btnProcessar.Name = "btnProcessar";
            this.btnProcessar.Size = new System.Drawing.Size(85, 23);
            this.btnProcessar.TabIndex = 4;
            this.btnProcessar.Text = "Processar";
            this.btnProcessar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnProcessar.Click += new System.EventHandler(this.btnProcessar_Click);
            
            // --- FORM PRINCIPAL ---
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 390);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.btnProcessar);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(600, 420);
            this.MinimumSize = new System.Drawing.Size(600, 420);
            this.Name = "frmPEmissaoCheques";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(600, 420);
            this.Text = "Emissão de Cheque - Condomínio";
            this.Activated += new System.EventHandler(this.frmPEmissaoCheques_Activated);
            
            // Final EndInit / ResumeLayout
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTipoPagamento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkGerente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGerente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNomeFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCodFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaContabil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaContabil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkBloco)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBloco)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkCondominio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCondo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContraContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtContraContaBancaria)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox5)).EndInit();
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnConfigurar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtpDataEmissao)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnProcessar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private Telerik.WinControls.UI.RadGroupBox groupBox1;
        private Telerik.WinControls.UI.RadButton lkContraContaBancaria;
        private GoRadMaskedEditBox txtContraContaBancaria;
        private GoRadLabel label4;
        private Telerik.WinControls.UI.RadButton lkContaBancaria;
        private GoRadMaskedEditBox txtContaBancaria;
        private GoRadLabel label3;
        private GoRadDateTimePicker dtpConta_Final;
        private GoRadLabel label2;
        private GoRadDateTimePicker dtpConta_Inicial;
        private GoRadLabel label1;
        private Telerik.WinControls.UI.RadGroupBox groupBox3;
        private GoRadLabel label8;
        private Telerik.WinControls.UI.RadButton lkCondominio;
        private GoRadMaskedEditBox txtCondo;
        private GoRadLabel label13;
        private Telerik.WinControls.UI.RadButton lkGerente;
        private GoRadMaskedEditBox txtGerente;
        private GoRadLabel label12;
        private GoRadTextBox txtNomeFavorecido;
        private Telerik.WinControls.UI.RadButton lkFavorecido;
        private GoRadMaskedEditBox txtCodFavorecido;
        private GoRadLabel label11;
        private Telerik.WinControls.UI.RadButton lkContaContabil;
        private GoRadMaskedEditBox txtContaContabil;
        private GoRadLabel label10;
        private Telerik.WinControls.UI.RadButton lkBloco;
        private GoRadTextBox txtBloco;
        private GoRadLabel label9;
        private Telerik.WinControls.UI.RadButton btnProcessar;
        private Telerik.WinControls.UI.RadGroupBox groupBox4;
        private Telerik.WinControls.UI.RadGroupBox groupBox5;
        private Telerik.WinControls.UI.RadButton btnConfigurar;
        private System.Windows.Forms.Label txtImpressora;
        private GoRadDropDownList cbTipoPagamento;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private GoRadDateTimePicker dtpDataEmissao;
        private GoRadLabel radLabel1;
    }
}

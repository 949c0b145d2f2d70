namespace TalsaRia.Imoveis.Pagar.Pagamentos
{
    partial class frmImpressaoChequeAvulsoImv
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
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewCheckBoxColumn gridViewCheckBoxColumn1 = new Telerik.WinControls.UI.GridViewCheckBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImpressaoChequeAvulsoImv));
            this.groupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.lblNumeroCheque = new System.Windows.Forms.Label();
            this.lblSerie = new System.Windows.Forms.Label();
            this.radLabel3 = new GoRadLabel();
            this.radLabel4 = new GoRadLabel();
            this.lblContaBancaria = new System.Windows.Forms.Label();
            this.lblEmissao = new System.Windows.Forms.Label();
            this.radLabel2 = new GoRadLabel();
            this.radLabel1 = new GoRadLabel();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.btnFiltrar = new Telerik.WinControls.UI.RadButton();
            this.lkLocadorFin = new Telerik.WinControls.UI.RadButton();
            this.txtLocaFin = new GoRadMaskedEditBox();
            this.radLabel5 = new GoRadLabel();
            this.lkLocadorIni = new Telerik.WinControls.UI.RadButton();
            this.txtLocaIni = new GoRadMaskedEditBox();
            this.label8 = new GoRadLabel();
            this.dtpConta_Final = new GoRadDateTimePicker();
            this.label2 = new GoRadLabel();
            this.dtpConta_Inicial = new GoRadDateTimePicker();
            this.label1 = new GoRadLabel();
            this.rgvLista = new GoRadGridView();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.radLabel7 = new GoRadLabel();
            this.txtFavorecido = new GoRadTextBox();
            this.ckAlterarFavorecido = new GoRadCheckBox();
            this.lblTotalCheque = new System.Windows.Forms.Label();
            this.radLabel6 = new GoRadLabel();
            this.btnDesmarcar = new Telerik.WinControls.UI.RadButton();
            this.btnMarcar = new Telerik.WinControls.UI.RadButton();
            this.btnFechar = new Telerik.WinControls.UI.RadButton();
            this.btnImprimir = new Telerik.WinControls.UI.RadButton();
            this.waitbar = new Telerik.WinControls.UI.RadWaitingBar();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
            this.radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkLocadorFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocaFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkLocadorIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocaIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
            this.radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAlterarFavorecido)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDesmarcar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMarcar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.groupBox2.Controls.Add(this.lblNumeroCheque);
            this.groupBox2.Controls.Add(this.lblSerie);
            this.groupBox2.Controls.Add(this.radLabel3);
            this.groupBox2.Controls.Add(this.radLabel4);
            this.groupBox2.Controls.Add(this.lblContaBancaria);
            this.groupBox2.Controls.Add(this.lblEmissao);
            this.groupBox2.Controls.Add(this.radLabel2);
            this.groupBox2.Controls.Add(this.radLabel1);
            this.groupBox2.HeaderText = "Dados do cheque";
            this.groupBox2.Location = new System.Drawing.Point(8, 1);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.groupBox2.Size = new System.Drawing.Size(852, 55);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Dados do cheque";
            // 
            // lblNumeroCheque
            // 
            this.lblNumeroCheque.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumeroCheque.ForeColor = System.Drawing.Color.Red;
            this.lblNumeroCheque.Location = new System.Drawing.Point(719, 23);
            this.lblNumeroCheque.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNumeroCheque.Name = "lblNumeroCheque";
            this.lblNumeroCheque.Size = new System.Drawing.Size(75, 22);
            this.lblNumeroCheque.TabIndex = 9099;
            this.lblNumeroCheque.Text = "50001";
            this.lblNumeroCheque.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSerie
            // 
            this.lblSerie.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerie.ForeColor = System.Drawing.Color.Red;
            this.lblSerie.Location = new System.Drawing.Point(553, 23);
            this.lblSerie.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSerie.Name = "lblSerie";
            this.lblSerie.Size = new System.Drawing.Size(79, 22);
            this.lblSerie.TabIndex = 9096;
            this.lblSerie.Text = "A4";
            this.lblSerie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radLabel3
            // 
            this.radLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel3.Location = new System.Drawing.Point(629, 25);
            this.radLabel3.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(64, 16);
            this.radLabel3.TabIndex = 9098;
            this.radLabel3.Text = "Nº Cheque:";
            // 
            // radLabel4
            // 
            this.radLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel4.Location = new System.Drawing.Point(495, 25);
            this.radLabel4.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(36, 16);
            this.radLabel4.TabIndex = 9097;
            this.radLabel4.Text = "Série:";
            // 
            // lblContaBancaria
            // 
            this.lblContaBancaria.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContaBancaria.ForeColor = System.Drawing.Color.Red;
            this.lblContaBancaria.Location = new System.Drawing.Point(431, 23);
            this.lblContaBancaria.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblContaBancaria.Name = "lblContaBancaria";
            this.lblContaBancaria.Size = new System.Drawing.Size(60, 22);
            this.lblContaBancaria.TabIndex = 9095;
            this.lblContaBancaria.Text = "1";
            this.lblContaBancaria.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEmissao
            // 
            this.lblEmissao.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEmissao.ForeColor = System.Drawing.Color.Red;
            this.lblEmissao.Location = new System.Drawing.Point(188, 23);
            this.lblEmissao.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEmissao.Name = "lblEmissao";
            this.lblEmissao.Size = new System.Drawing.Size(111, 22);
            this.lblEmissao.TabIndex = 0;
            this.lblEmissao.Text = "14/02/2011";
            this.lblEmissao.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radLabel2
            // 
            this.radLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel2.Location = new System.Drawing.Point(307, 25);
            this.radLabel2.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(87, 16);
            this.radLabel2.TabIndex = 9093;
            this.radLabel2.Text = "Conta Bancária:";
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel1.Location = new System.Drawing.Point(57, 25);
            this.radLabel1.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(95, 16);
            this.radLabel1.TabIndex = 9092;
            this.radLabel1.Text = "Data de Emissão:";
            // 
            // radGroupBox1
            // 
            this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox1.Controls.Add(this.btnFiltrar);
            this.radGroupBox1.Controls.Add(this.lkLocadorFin);
            this.radGroupBox1.Controls.Add(this.txtLocaFin);
            this.radGroupBox1.Controls.Add(this.radLabel5);
            this.radGroupBox1.Controls.Add(this.lkLocadorIni);
            this.radGroupBox1.Controls.Add(this.txtLocaIni);
            this.radGroupBox1.Controls.Add(this.label8);
            this.radGroupBox1.Controls.Add(this.dtpConta_Final);
            this.radGroupBox1.Controls.Add(this.label2);
            this.radGroupBox1.Controls.Add(this.dtpConta_Inicial);
            this.radGroupBox1.Controls.Add(this.label1);
            this.radGroupBox1.HeaderText = "Seleção";
            this.radGroupBox1.Location = new System.Drawing.Point(8, 58);
            this.radGroupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.radGroupBox1.Name = "radGroupBox1";
            this.radGroupBox1.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox1.Size = new System.Drawing.Size(852, 95);
            this.radGroupBox1.TabIndex = 1;
            this.radGroupBox1.Text = "Seleção";
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Image = global::TalsaRia.Properties.Resources.loockup;
            this.btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFiltrar.Location = new System.Drawing.Point(633, 57);
            this.btnFiltrar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(113, 28);
            this.btnFiltrar.TabIndex = 6;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // lkLocadorFin
            // 
            this.lkLocadorFin.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkLocadorFin.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkLocadorFin.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkLocadorFin.Location = new System.Drawing.Point(580, 57);
            this.lkLocadorFin.Margin = new System.Windows.Forms.Padding(4);
            this.lkLocadorFin.Name = "lkLocadorFin";
            this.lkLocadorFin.Size = new System.Drawing.Size(32, 27);
            this.lkLocadorFin.TabIndex = 5;
            this.lkLocadorFin.TabStop = false;
            this.lkLocadorFin.Text = "...";
            this.lkLocadorFin.Click += new System.EventHandler(this.lkLocadorFin_Click);
            // 
            // txtLocaFin
            // 
            this.txtLocaFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocaFin.Location = new System.Drawing.Point(509, 59);
            this.txtLocaFin.Margin = new System.Windows.Forms.Padding(4);
            this.txtLocaFin.Mask = "000000";
            this.txtLocaFin.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtLocaFin.Name = "txtLocaFin";
            this.txtLocaFin.PromptChar = ' ';
            this.txtLocaFin.Size = new System.Drawing.Size(64, 18);
            this.txtLocaFin.TabIndex = 4;
            this.txtLocaFin.Text = "    ";
            // 
            // radLabel5
            // 
            this.radLabel5.Location = new System.Drawing.Point(468, 59);
            this.radLabel5.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(24, 18);
            this.radLabel5.TabIndex = 915;
            this.radLabel5.Text = "até:";
            // 
            // lkLocadorIni
            // 
            this.lkLocadorIni.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.lkLocadorIni.Image = global::TalsaRia.Properties.Resources.btnSelecionar;
            this.lkLocadorIni.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lkLocadorIni.Location = new System.Drawing.Point(421, 54);
            this.lkLocadorIni.Margin = new System.Windows.Forms.Padding(4);
            this.lkLocadorIni.Name = "lkLocadorIni";
            this.lkLocadorIni.Size = new System.Drawing.Size(32, 27);
            this.lkLocadorIni.TabIndex = 3;
            this.lkLocadorIni.TabStop = false;
            this.lkLocadorIni.Text = "...";
            this.lkLocadorIni.Click += new System.EventHandler(this.lkLocadorIni_Click);
            // 
            // txtLocaIni
            // 
            this.txtLocaIni.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocaIni.Location = new System.Drawing.Point(351, 57);
            this.txtLocaIni.Margin = new System.Windows.Forms.Padding(4);
            this.txtLocaIni.Mask = "000000";
            this.txtLocaIni.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            this.txtLocaIni.Name = "txtLocaIni";
            this.txtLocaIni.PromptChar = ' ';
            this.txtLocaIni.Size = new System.Drawing.Size(64, 18);
            this.txtLocaIni.TabIndex = 2;
            this.txtLocaIni.Text = "    ";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(240, 57);
            this.label8.Margin = new System.Windows.Forms.Padding(4);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(75, 18);
            this.label8.TabIndex = 912;
            this.label8.Text = "Locadores de:";
            // 
            // dtpConta_Final
            // 
            this.dtpConta_Final.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Final.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Final.Location = new System.Drawing.Point(509, 26);
            this.dtpConta_Final.Margin = new System.Windows.Forms.Padding(4);
            this.dtpConta_Final.Name = "dtpConta_Final";
            this.dtpConta_Final.Size = new System.Drawing.Size(113, 18);
            this.dtpConta_Final.TabIndex = 1;
            this.dtpConta_Final.Text = "11/08/2011";
            this.dtpConta_Final.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 33);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(468, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 18);
            this.label2.TabIndex = 5;
            this.label2.Text = "até:";
            // 
            // dtpConta_Inicial
            // 
            this.dtpConta_Inicial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpConta_Inicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpConta_Inicial.Location = new System.Drawing.Point(351, 26);
            this.dtpConta_Inicial.Margin = new System.Windows.Forms.Padding(4);
            this.dtpConta_Inicial.Name = "dtpConta_Inicial";
            this.dtpConta_Inicial.Size = new System.Drawing.Size(113, 18);
            this.dtpConta_Inicial.TabIndex = 0;
            this.dtpConta_Inicial.Text = "11/08/2011";
            this.dtpConta_Inicial.Value = new System.DateTime(2011, 8, 11, 15, 26, 1, 126);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(105, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 18);
            this.label1.TabIndex = 3;
            this.label1.Text = "Lançamentos com vencimento de:";
            // 
            // rgvLista
            // 
            this.rgvLista.Location = new System.Drawing.Point(8, 160);
            this.rgvLista.Margin = new System.Windows.Forms.Padding(4);
            // 
            // 
            // 
            this.rgvLista.MasterTemplate.AllowAddNewRow = false;
            this.rgvLista.MasterTemplate.AllowDeleteRow = false;
            gridViewTextBoxColumn1.FieldName = "nrolancto";
            gridViewTextBoxColumn1.HeaderText = "Número";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "nrolancto";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn1.Width = 70;
            gridViewTextBoxColumn2.FieldName = "condominio";
            gridViewTextBoxColumn2.HeaderText = "Cond.";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "condominio";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn3.Expression = "";
            gridViewTextBoxColumn3.FieldName = "vencimento";
            gridViewTextBoxColumn3.FormatString = "{0:dd/MM/yyyy}";
            gridViewTextBoxColumn3.HeaderText = "Vencto.";
            gridViewTextBoxColumn3.Name = "vencimento";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn3.Width = 90;
            gridViewTextBoxColumn4.FieldName = "valor";
            gridViewTextBoxColumn4.HeaderText = "Valor";
            gridViewTextBoxColumn4.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn4.Name = "valor";
            gridViewTextBoxColumn4.ReadOnly = true;
            gridViewTextBoxColumn4.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn4.Width = 85;
            gridViewTextBoxColumn5.FieldName = "favorecido";
            gridViewTextBoxColumn5.HeaderText = "Favorecido";
            gridViewTextBoxColumn5.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn5.Name = "favorecido";
            gridViewTextBoxColumn5.ReadOnly = true;
            gridViewTextBoxColumn5.Width = 170;
            gridViewTextBoxColumn6.FieldName = "credor";
            gridViewTextBoxColumn6.HeaderText = "Credor";
            gridViewTextBoxColumn6.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn6.Name = "credor";
            gridViewTextBoxColumn6.ReadOnly = true;
            gridViewTextBoxColumn6.Width = 100;
            gridViewCheckBoxColumn1.FieldName = "incluir";
            gridViewCheckBoxColumn1.HeaderText = "Incluir";
            gridViewCheckBoxColumn1.Name = "incluir";
            gridViewCheckBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.rgvLista.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewTextBoxColumn5,
            gridViewTextBoxColumn6,
            gridViewCheckBoxColumn1});
            this.rgvLista.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.rgvLista.Name = "rgvLista";
            this.rgvLista.ShowGroupPanel = false;
            this.rgvLista.Size = new System.Drawing.Size(852, 207);
            this.rgvLista.TabIndex = 2;
            this.rgvLista.RowValidating += new Telerik.WinControls.UI.RowValidatingEventHandler(this.rgvLista_RowValidating);
            this.rgvLista.CellValueChanged += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgvLista_CellValueChanged);
            this.rgvLista.Leave += new System.EventHandler(this.rgvLista_Leave);
            // 
            // radGroupBox2
            // 
            this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.radGroupBox2.Controls.Add(this.radLabel7);
            this.radGroupBox2.Controls.Add(this.txtFavorecido);
            this.radGroupBox2.Controls.Add(this.ckAlterarFavorecido);
            this.radGroupBox2.Controls.Add(this.lblTotalCheque);
            this.radGroupBox2.Controls.Add(this.radLabel6);
            this.radGroupBox2.HeaderText = "";
            this.radGroupBox2.Location = new System.Drawing.Point(8, 411);
            this.radGroupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.radGroupBox2.Name = "radGroupBox2";
            this.radGroupBox2.Padding = new System.Windows.Forms.Padding(3, 22, 3, 2);
            this.radGroupBox2.Size = new System.Drawing.Size(852, 74);
            this.radGroupBox2.TabIndex = 9093;
            // 
            // radLabel7
            // 
            this.radLabel7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel7.Location = new System.Drawing.Point(15, 41);
            this.radLabel7.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel7.Name = "radLabel7";
            this.radLabel7.Size = new System.Drawing.Size(65, 16);
            this.radLabel7.TabIndex = 9097;
            this.radLabel7.Text = "Favorecido:";
            // 
            // txtFavorecido
            // 
            this.txtFavorecido.Location = new System.Drawing.Point(105, 39);
            this.txtFavorecido.Margin = new System.Windows.Forms.Padding(4);
            this.txtFavorecido.MaxLength = 40;
            this.txtFavorecido.Name = "txtFavorecido";
            this.txtFavorecido.ReadOnly = true;
            this.txtFavorecido.Size = new System.Drawing.Size(437, 20);
            this.txtFavorecido.TabIndex = 1;
            // 
            // ckAlterarFavorecido
            // 
            this.ckAlterarFavorecido.Location = new System.Drawing.Point(15, 10);
            this.ckAlterarFavorecido.Margin = new System.Windows.Forms.Padding(4);
            this.ckAlterarFavorecido.Name = "ckAlterarFavorecido";
            this.ckAlterarFavorecido.Size = new System.Drawing.Size(161, 18);
            this.ckAlterarFavorecido.TabIndex = 0;
            this.ckAlterarFavorecido.Text = "Alterar nome do favorecido ";
            this.ckAlterarFavorecido.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ckAlterarFavorecido_ToggleStateChanged);
            // 
            // lblTotalCheque
            // 
            this.lblTotalCheque.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalCheque.ForeColor = System.Drawing.Color.Red;
            this.lblTotalCheque.Location = new System.Drawing.Point(683, 39);
            this.lblTotalCheque.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTotalCheque.Name = "lblTotalCheque";
            this.lblTotalCheque.Size = new System.Drawing.Size(157, 22);
            this.lblTotalCheque.TabIndex = 9093;
            this.lblTotalCheque.Text = "1.525,00";
            this.lblTotalCheque.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radLabel6
            // 
            this.radLabel6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabel6.Location = new System.Drawing.Point(560, 41);
            this.radLabel6.Margin = new System.Windows.Forms.Padding(4);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(93, 16);
            this.radLabel6.TabIndex = 9094;
            this.radLabel6.Text = "Total do Cheque:";
            // 
            // btnDesmarcar
            // 
            this.btnDesmarcar.Image = global::TalsaRia.Properties.Resources.no_check;
            this.btnDesmarcar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDesmarcar.Location = new System.Drawing.Point(707, 374);
            this.btnDesmarcar.Margin = new System.Windows.Forms.Padding(4);
            this.btnDesmarcar.Name = "btnDesmarcar";
            this.btnDesmarcar.Size = new System.Drawing.Size(153, 28);
            this.btnDesmarcar.TabIndex = 4;
            this.btnDesmarcar.Text = "Desmarcar Todos";
            this.btnDesmarcar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDesmarcar.Click += new System.EventHandler(this.btnDesmarcar_Click);
            // 
            // btnMarcar
            // 
            this.btnMarcar.Image = global::TalsaRia.Properties.Resources.check;
            this.btnMarcar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMarcar.Location = new System.Drawing.Point(545, 374);
            this.btnMarcar.Margin = new System.Windows.Forms.Padding(4);
            this.btnMarcar.Name = "btnMarcar";
            this.btnMarcar.Size = new System.Drawing.Size(153, 28);
            this.btnMarcar.TabIndex = 3;
            this.btnMarcar.Text = "Marcar Todos";
            this.btnMarcar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnMarcar.Click += new System.EventHandler(this.btnMarcar_Click);
            // 
            // btnFechar
            // 
            this.btnFechar.Image = global::TalsaRia.Properties.Resources.Cancel;
            this.btnFechar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFechar.Location = new System.Drawing.Point(436, 495);
            this.btnFechar.Margin = new System.Windows.Forms.Padding(4);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new System.Drawing.Size(113, 28);
            this.btnFechar.TabIndex = 6;
            this.btnFechar.Text = "Fechar";
            this.btnFechar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFechar.Click += new System.EventHandler(this.btnFechar_Click);
            // 
            // btnImprimir
            // 
            this.btnImprimir.Image = global::TalsaRia.Properties.Resources.imprimir;
            this.btnImprimir.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImprimir.Location = new System.Drawing.Point(315, 495);
            this.btnImprimir.Margin = new System.Windows.Forms.Padding(4);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Size = new System.Drawing.Size(113, 28);
            this.btnImprimir.TabIndex = 5;
            this.btnImprimir.Text = "Imprimir";
            this.btnImprimir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnImprimir.Click += new System.EventHandler(this.btnImprimir_Click);
            // 
            // waitbar
            // 
            this.waitbar.Location = new System.Drawing.Point(247, 544);
            this.waitbar.Margin = new System.Windows.Forms.Padding(4);
            this.waitbar.Name = "waitbar";
            this.waitbar.ShowText = true;
            this.waitbar.Size = new System.Drawing.Size(373, 28);
            this.waitbar.TabIndex = 9094;
            this.waitbar.Text = "Processando, por favor aguarde!";
            this.waitbar.WaitingIndicatorSize = new System.Drawing.Size(50, 30);
            // 
            // frmImpressaoChequeAvulsoImv
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(863, 537);
            this.Controls.Add(this.waitbar);
            this.Controls.Add(this.btnDesmarcar);
            this.Controls.Add(this.btnMarcar);
            this.Controls.Add(this.btnFechar);
            this.Controls.Add(this.btnImprimir);
            this.Controls.Add(this.radGroupBox2);
            this.Controls.Add(this.rgvLista);
            this.Controls.Add(this.radGroupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(871, 567);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(871, 567);
            this.Name = "frmImpressaoChequeAvulsoImv";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(871, 567);
            this.Text = "Impressão de Cheque Avulso - Imóveis";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmImpressaoChequeAvulsoImv_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmImpressaoChequeAvulsoImv_FormClosed);
            this.Load += new System.EventHandler(this.frmImpressaoChequeAvulsoImv_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
            this.radGroupBox1.ResumeLayout(false);
            this.radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkLocadorFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocaFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lkLocadorIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocaIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Final)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpConta_Inicial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
            this.radGroupBox2.ResumeLayout(false);
            this.radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ckAlterarFavorecido)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDesmarcar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMarcar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFechar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnImprimir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.waitbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Telerik.WinControls.UI.RadGroupBox groupBox2;
        private System.Windows.Forms.Label lblContaBancaria;
        private System.Windows.Forms.Label lblEmissao;
        private GoRadLabel radLabel2;
        private GoRadLabel radLabel1;
        private System.Windows.Forms.Label lblNumeroCheque;
        private System.Windows.Forms.Label lblSerie;
        private GoRadLabel radLabel3;
        private GoRadLabel radLabel4;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private GoRadDateTimePicker dtpConta_Final;
        private GoRadLabel label2;
        private GoRadDateTimePicker dtpConta_Inicial;
        private GoRadLabel label1;
        private Telerik.WinControls.UI.RadButton lkLocadorFin;
        private GoRadMaskedEditBox txtLocaFin;
        private GoRadLabel radLabel5;
        private Telerik.WinControls.UI.RadButton lkLocadorIni;
        private GoRadMaskedEditBox txtLocaIni;
        private GoRadLabel label8;
        private GoRadGridView rgvLista;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private GoRadLabel radLabel7;
        private GoRadTextBox txtFavorecido;
        private GoRadCheckBox ckAlterarFavorecido;
        private System.Windows.Forms.Label lblTotalCheque;
        private GoRadLabel radLabel6;
        private Telerik.WinControls.UI.RadButton btnImprimir;
        private Telerik.WinControls.UI.RadButton btnFechar;
        private Telerik.WinControls.UI.RadButton btnFiltrar;
        private Telerik.WinControls.UI.RadButton btnMarcar;
        private Telerik.WinControls.UI.RadButton btnDesmarcar;
        private Telerik.WinControls.UI.RadWaitingBar waitbar;
    }
}

using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace TalsaRia.NotasFiscais.Global
{

    public class frmLNotasFiscaisSel : RadForm
    {
    
        #region Membros Privados

        /// <summary>
        ///  Número da nota selecionada na grade.
        /// </summary>
        private int iCodigo_Retorno;
        private string _Empresa;
        private string _NomeEmpresa;
        private System.Data.DataTable dtTable;

        #endregion Membros Privados

        #region Construtor
        /// <summary>
        /// Construtor.
        /// </summary>
        public frmLNotasFiscaisSel()
        {
            InitializeComponent();
        }
        #endregion Construtor

        #region Propriedades

        public int pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }

        public string Cod_Empresa
        {
            set { _Empresa = value; }
        }

        public string EmpresaNome
        {
            set { _NomeEmpresa = value; }
        }

        #endregion Propriedades

        #region Metodos
        /// <summary>
        /// Metodo que inicia os campos ao ativar o form.
        /// </summary>
        private void frmLNotasFiscaisSel_Activated(object sender, EventArgs e)
        {
            txtEmpresa.Text = _Empresa;
            txtNomeEmpresa.Text = _NomeEmpresa;
            txtNumIni.Focus();
        }

        #endregion Metodos

        private void btnFiltrar_Click(object sender, EventArgs e)
        {
            CarregaDados();
        }


        private void CarregaDados()
        {
            App_Code.NotasFiscais cl_Notas = null;

            try
            {
                if (!Validacoes())
                    return;

                cl_Notas = new App_Code.NotasFiscais();

                int Empresa = Convert.ToInt32(txtEmpresa.Text);
                int? NumeroInicial = (txtNumIni.Text.Trim() != "") ? Convert.ToInt32(txtNumIni.Text) : (int?)null;
                int? NumeroFinal = (txtNumFin.Text.Trim() != "") ? Convert.ToInt32(txtNumFin.Text) : (int?)null;

                string Situacao = string.Empty;
                if (ddlSituacao.SelectedIndex == 1)
                    Situacao = "C";
                else if (ddlSituacao.SelectedIndex == 2)
                    Situacao = "E";
                else if (ddlSituacao.SelectedIndex == 3)
                    Situacao = "N";

                DateTime? DataInicial = null;
                DateTime? DataFinal = null;
                if (cbPeriodo.Checked)
                {
                    DataInicial = txtDataIni.Value.Date;
                    DataFinal = txtDataFin.Value.Date;
                }

                dtTable = cl_Notas.ListaNotasFiscais(Empresa, NumeroInicial, NumeroFinal, DataInicial, DataFinal, Situacao);

                rgNotas.AutoGenerateColumns = false;
                rgNotas.DataSource = dtTable;

            }
            catch (Exception e)
            {
                RadMessageBox.Show(e.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                cl_Notas = null;
            }
        }

        protected bool Validacoes()
        {
            int NumeroIni = 0;
            int NumeroFin = 0;

            if (txtNumIni.Text.Trim() != "")
                NumeroIni = Convert.ToInt32(txtNumIni.Text.Trim());

            if (txtNumFin.Text.Trim() != "")
                NumeroFin = Convert.ToInt32(txtNumFin.Text.Trim());

            if (txtNumFin.Text.Trim() != "" && NumeroFin < NumeroIni)
            {
                RadMessageBox.Show("Número inicial superior ao número final.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                return false;
            }

            if (cbPeriodo.Checked)
            {
                DateTime DataIni = txtDataIni.Value.Date;
                DateTime DataFin = txtDataFin.Value.Date;

                if (DataFin < DataIni)
                {
                    RadMessageBox.Show("Data inicial superior a data final.", "Aviso", MessageBoxButtons.OK, RadMessageIcon.Info);
                    return false;
                }
            }

            return true;
        }

        private void cbPeriodo_CheckedChanged(object sender, EventArgs e)
        {
            if (cbPeriodo.Checked)
            {
                txtDataIni.Enabled = true;
                txtDataFin.Enabled = true;
            }
            else
            {
                txtDataIni.Enabled = false;
                txtDataFin.Enabled = false;
            }
        }

        private void rgNotas_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            if (dtTable == null)
                return;

            if (e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                this.Close();
            }
        }

        #region Designer
        /// <summary>
        /// Necessário para suporte do designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            btnFiltrar = new RadButton();
            radGroupBox1 = new RadGroupBox();
            txtNomeEmpresa = new RadTextBox();
            txtEmpresa = new RadMaskedEditBox();
            label1 = new RadLabel();
            radGroupBox2 = new RadGroupBox();
            txtNumFin = new RadMaskedEditBox();
            txtNumIni = new RadMaskedEditBox();
            radLabel2 = new RadLabel();
            radLabel1 = new RadLabel();
            radGroupBox3 = new RadGroupBox();
            ddlSituacao = new RadDropDownList();
            rgbPeriodo = new RadGroupBox();
            cbPeriodo = new System.Windows.Forms.CheckBox();
            radLabel3 = new RadLabel();
            radLabel4 = new RadLabel();
            txtDataFin = new RadDateTimePicker();
            txtDataIni = new RadDateTimePicker();
            rgNotas = new RadGridView();
            RadListDataItem radListDataItem1 = new RadListDataItem();
            RadListDataItem radListDataItem2 = new RadListDataItem();
            RadListDataItem radListDataItem3 = new RadListDataItem();
            RadListDataItem radListDataItem4 = new RadListDataItem();
            GridViewTextBoxColumn numDataColumn = new GridViewTextBoxColumn();
            GridViewTextBoxColumn dataDataColumn = new GridViewTextBoxColumn();
            GridViewTextBoxColumn clienteDataColumn = new GridViewTextBoxColumn();
            GridViewTextBoxColumn situacaoDataColumn = new GridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(btnFiltrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(radGroupBox1)).BeginInit();
            radGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(txtNomeEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(radGroupBox2)).BeginInit();
            radGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(txtNumFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtNumIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(radGroupBox3)).BeginInit();
            radGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ddlSituacao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rgbPeriodo)).BeginInit();
            rgbPeriodo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtDataFin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txtDataIni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rgNotas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rgNotas.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // btnFiltrar
            // 
            btnFiltrar.Image = TalsaRia.Properties.Resources.btnSelecionar;
            btnFiltrar.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            btnFiltrar.Location = new System.Drawing.Point(238, 201);
            btnFiltrar.Name = "btnFiltrar";
            btnFiltrar.Size = new System.Drawing.Size(85, 23);
            btnFiltrar.TabIndex = 3;
            btnFiltrar.Text = "Filtrar";
            btnFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnFiltrar.Click += btnFiltrar_Click;
            // 
            // radGroupBox1
            // 
            radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            radGroupBox1.Controls.Add(txtNomeEmpresa);
            radGroupBox1.Controls.Add(txtEmpresa);
            radGroupBox1.Controls.Add(label1);
            radGroupBox1.HeaderText = "Empresa";
            radGroupBox1.Location = new System.Drawing.Point(12, 12);
            radGroupBox1.Name = "radGroupBox1";
            // 
            // 
            // 
            radGroupBox1.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            radGroupBox1.Size = new System.Drawing.Size(526, 51);
            radGroupBox1.TabIndex = 5;
            radGroupBox1.Text = "Empresa";
            // 
            // txtNomeEmpresa
            // 
            txtNomeEmpresa.Location = new System.Drawing.Point(140, 21);
            txtNomeEmpresa.MaximumSize = new System.Drawing.Size(381, 18);
            txtNomeEmpresa.Name = "txtNomeEmpresa";
            txtNomeEmpresa.ReadOnly = true;
            txtNomeEmpresa.RootElement.MaxSize = new System.Drawing.Size(381, 18);
            txtNomeEmpresa.Size = new System.Drawing.Size(381, 18);
            txtNomeEmpresa.TabIndex = 104;
            txtNomeEmpresa.TabStop = false;
            // 
            // txtEmpresa
            // 
            txtEmpresa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            txtEmpresa.Location = new System.Drawing.Point(74, 21);
            txtEmpresa.Mask = "0000";
            txtEmpresa.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            txtEmpresa.Name = "txtEmpresa";
            txtEmpresa.PromptChar = ' ';
            txtEmpresa.ReadOnly = true;
            txtEmpresa.Size = new System.Drawing.Size(60, 18);
            txtEmpresa.TabIndex = 102;
            txtEmpresa.TabStop = false;
            txtEmpresa.Text = "    ";
            // 
            // label1
            // 
            label1.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            label1.Location = new System.Drawing.Point(23, 21);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(45, 18);
            label1.TabIndex = 101;
            label1.Text = "Código:";
            // 
            // radGroupBox2
            // 
            radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            radGroupBox2.Controls.Add(txtNumFin);
            radGroupBox2.Controls.Add(txtNumIni);
            radGroupBox2.Controls.Add(radLabel2);
            radGroupBox2.Controls.Add(radLabel1);
            radGroupBox2.HeaderText = "Número";
            radGroupBox2.Location = new System.Drawing.Point(12, 69);
            radGroupBox2.Name = "radGroupBox2";
            // 
            // 
            // 
            radGroupBox2.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            radGroupBox2.Size = new System.Drawing.Size(294, 51);
            radGroupBox2.TabIndex = 0;
            radGroupBox2.Text = "Número";
            // 
            // txtNumFin
            // 
            txtNumFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            txtNumFin.Location = new System.Drawing.Point(202, 21);
            txtNumFin.Mask = "000000";
            txtNumFin.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            txtNumFin.Name = "txtNumFin";
            txtNumFin.PromptChar = ' ';
            txtNumFin.Size = new System.Drawing.Size(60, 18);
            txtNumFin.TabIndex = 1;
            txtNumFin.TabStop = false;
            txtNumFin.Text = "      ";
            // 
            // txtNumIni
            // 
            txtNumIni.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            txtNumIni.Location = new System.Drawing.Point(74, 21);
            txtNumIni.Mask = "000000";
            txtNumIni.MaskType = Telerik.WinControls.UI.MaskType.Standard;
            txtNumIni.Name = "txtNumIni";
            txtNumIni.PromptChar = ' ';
            txtNumIni.Size = new System.Drawing.Size(60, 18);
            txtNumIni.TabIndex = 0;
            txtNumIni.TabStop = false;
            txtNumIni.Text = "      ";
            // 
            // radLabel2
            // 
            radLabel2.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            radLabel2.Location = new System.Drawing.Point(164, 21);
            radLabel2.Name = "radLabel2";
            radLabel2.Size = new System.Drawing.Size(32, 18);
            radLabel2.TabIndex = 103;
            radLabel2.Text = "Final:";
            // 
            // radLabel1
            // 
            radLabel1.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            radLabel1.Location = new System.Drawing.Point(31, 21);
            radLabel1.Name = "radLabel1";
            radLabel1.Size = new System.Drawing.Size(37, 18);
            radLabel1.TabIndex = 102;
            radLabel1.Text = "Inicial:";
            // 
            // radGroupBox3
            // 
            radGroupBox3.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            radGroupBox3.Controls.Add(ddlSituacao);
            radGroupBox3.HeaderText = "Situação";
            radGroupBox3.Location = new System.Drawing.Point(312, 69);
            radGroupBox3.Name = "radGroupBox3";
            // 
            // 
            // 
            radGroupBox3.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            radGroupBox3.Size = new System.Drawing.Size(226, 51);
            radGroupBox3.TabIndex = 1;
            radGroupBox3.Text = "Situação";
            // 
            // ddlSituacao
            // 
            radListDataItem1.Text = "Todas";
            radListDataItem1.TextWrap = true;
            radListDataItem2.Text = "Cancelada";
            radListDataItem2.TextWrap = true;
            radListDataItem3.Text = "Emitida";
            radListDataItem3.TextWrap = true;
            radListDataItem4.Text = "Não utilizada";
            radListDataItem4.TextWrap = true;
            ddlSituacao.Items.Add(radListDataItem1);
            ddlSituacao.Items.Add(radListDataItem2);
            ddlSituacao.Items.Add(radListDataItem3);
            ddlSituacao.Items.Add(radListDataItem4);
            ddlSituacao.Location = new System.Drawing.Point(40, 21);
            ddlSituacao.Name = "ddlSituacao";
            ddlSituacao.Size = new System.Drawing.Size(181, 20);
            ddlSituacao.TabIndex = 0;
            ddlSituacao.Text = "Todas";
            // 
            // rgbPeriodo
            // 
            rgbPeriodo.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            rgbPeriodo.Controls.Add(cbPeriodo);
            rgbPeriodo.Controls.Add(radLabel3);
            rgbPeriodo.Controls.Add(radLabel4);
            rgbPeriodo.Controls.Add(txtDataFin);
            rgbPeriodo.Controls.Add(txtDataIni);
            rgbPeriodo.HeaderText = "Período";
            rgbPeriodo.Location = new System.Drawing.Point(12, 126);
            rgbPeriodo.Name = "rgbPeriodo";
            // 
            // 
            // 
            rgbPeriodo.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            rgbPeriodo.Size = new System.Drawing.Size(526, 69);
            rgbPeriodo.TabIndex = 2;
            rgbPeriodo.Text = "Período";
            // 
            // cbPeriodo
            // 
            cbPeriodo.AutoSize = true;
            cbPeriodo.Location = new System.Drawing.Point(64, 13);
            cbPeriodo.Name = "cbPeriodo";
            cbPeriodo.Size = new System.Drawing.Size(144, 17);
            cbPeriodo.TabIndex = 0;
            cbPeriodo.Text = "Selecionar por período";
            cbPeriodo.UseVisualStyleBackColor = true;
            cbPeriodo.CheckedChanged += cbPeriodo_CheckedChanged;
            // 
            // radLabel3
            // 
            radLabel3.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            radLabel3.Location = new System.Drawing.Point(312, 36);
            radLabel3.Name = "radLabel3";
            radLabel3.Size = new System.Drawing.Size(56, 18);
            radLabel3.TabIndex = 103;
            radLabel3.Text = "Data final:";
            // 
            // radLabel4
            // 
            radLabel4.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            radLabel4.Location = new System.Drawing.Point(32, 36);
            radLabel4.Name = "radLabel4";
            radLabel4.Size = new System.Drawing.Size(63, 18);
            radLabel4.TabIndex = 102;
            radLabel4.Text = "Data inicial:";
            // 
            // txtDataFin
            // 
            txtDataFin.Enabled = false;
            txtDataFin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            txtDataFin.Location = new System.Drawing.Point(374, 36);
            txtDataFin.Name = "txtDataFin";
            txtDataFin.Size = new System.Drawing.Size(83, 20);
            txtDataFin.TabIndex = 2;
            txtDataFin.TabStop = false;
            txtDataFin.Value = new System.DateTime(0L);
            // 
            // txtDataIni
            // 
            txtDataIni.Enabled = false;
            txtDataIni.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            txtDataIni.Location = new System.Drawing.Point(101, 34);
            txtDataIni.Name = "txtDataIni";
            txtDataIni.Size = new System.Drawing.Size(83, 20);
            txtDataIni.TabIndex = 1;
            txtDataIni.TabStop = false;
            txtDataIni.Value = new System.DateTime(0L);
            // 
            // rgNotas
            // 
            rgNotas.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgNotas.Location = new System.Drawing.Point(1, 230);
            // 
            // rgNotas
            // 
            rgNotas.MasterTemplate.AllowAddNewRow = false;
            rgNotas.MasterTemplate.AllowColumnReorder = false;
            rgNotas.MasterTemplate.AllowDeleteRow = false;
            rgNotas.MasterTemplate.AllowEditRow = false;
            numDataColumn.FieldName = "numero";
            numDataColumn.HeaderText = "Número";
            numDataColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            numDataColumn.Name = "numero";
            numDataColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            numDataColumn.Width = 90;
            dataDataColumn.Expression = "";
            dataDataColumn.FieldName = "data";
            dataDataColumn.FormatString = "{0:d}";
            dataDataColumn.HeaderText = "Data";
            dataDataColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            dataDataColumn.Name = "data";
            dataDataColumn.Width = 80;
            clienteDataColumn.FieldName = "tomador";
            clienteDataColumn.HeaderText = "Cliente";
            clienteDataColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            clienteDataColumn.Name = "tomador";
            clienteDataColumn.Width = 250;
            situacaoDataColumn.FieldName = "situacao_desc";
            situacaoDataColumn.HeaderText = "Situação";
            situacaoDataColumn.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            situacaoDataColumn.Name = "situacao_desc";
            situacaoDataColumn.Width = 100;
            rgNotas.MasterTemplate.Columns.Add(numDataColumn);
            rgNotas.MasterTemplate.Columns.Add(dataDataColumn);
            rgNotas.MasterTemplate.Columns.Add(clienteDataColumn);
            rgNotas.MasterTemplate.Columns.Add(situacaoDataColumn);
            rgNotas.Name = "rgNotas";
            rgNotas.ReadOnly = true;
            rgNotas.Size = new System.Drawing.Size(537, 257);
            rgNotas.TabIndex = 5;
            rgNotas.Text = "radGridView1";
            rgNotas.CellClick += rgNotas_CellClick;
            // 
            // frmLNotasFiscaisSel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(549, 499);
            Controls.Add(rgNotas);
            Controls.Add(rgbPeriodo);
            Controls.Add(radGroupBox3);
            Controls.Add(radGroupBox2);
            Controls.Add(radGroupBox1);
            Controls.Add(btnFiltrar);
            Name = "frmLNotasFiscaisSel";
            RootElement.ApplyShapeToControl = true;
            Text = "Notas Fiscais";
            ThemeName = "ControlDefault";
            Activated += frmLNotasFiscaisSel_Activated;
            ((System.ComponentModel.ISupportInitialize)(btnFiltrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(radGroupBox1)).EndInit();
            radGroupBox1.ResumeLayout(false);
            radGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(txtNomeEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(radGroupBox2)).EndInit();
            radGroupBox2.ResumeLayout(false);
            radGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(txtNumFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtNumIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(radGroupBox3)).EndInit();
            radGroupBox3.ResumeLayout(false);
            radGroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(ddlSituacao)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rgbPeriodo)).EndInit();
            rgbPeriodo.ResumeLayout(false);
            rgbPeriodo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtDataFin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txtDataIni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rgNotas.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rgNotas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        #endregion Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private RadButton btnFiltrar;
        private RadGroupBox radGroupBox1;
        private RadTextBox txtNomeEmpresa;
        private RadMaskedEditBox txtEmpresa;
        private RadLabel label1;
        private RadGroupBox radGroupBox2;
        private RadMaskedEditBox txtNumFin;
        private RadMaskedEditBox txtNumIni;
        private RadLabel radLabel2;
        private RadLabel radLabel1;
        private RadGroupBox radGroupBox3;
        private RadGroupBox rgbPeriodo;
        private RadLabel radLabel3;
        private RadLabel radLabel4;
        private RadDateTimePicker txtDataFin;
        private RadDateTimePicker txtDataIni;
        private RadDropDownList ddlSituacao;
        private RadGridView rgNotas;
        private System.Windows.Forms.CheckBox cbPeriodo;
    }
}

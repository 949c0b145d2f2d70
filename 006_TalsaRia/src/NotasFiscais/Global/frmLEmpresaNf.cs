/*
 * Shows the companies returned by EmpresaNf.ListaEmpresas in a read-only grid and lets the user
 * pick one. The constructor loads the data. Clicking a data row's header cell stores that row's
 * code and name and closes the form, and the caller then reads them through pCodigo_Retorno and
 * pDescricao_Retorno. Activated clears both values, so closing without a pick leaves 0 and an
 * empty string.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using System.Data;
using Telerik.WinControls.UI;
using Telerik.WinControls;

namespace TalsaRia.NotasFiscais.Global
{
    public class frmLEmpresaNf : RadForm
    {
        private int iCodigo_Retorno = 0;
        private string sDescricao_Retorno;
        private DataTable dtTable = null;
        #region Eventos        
        public frmLEmpresaNf()
        {
            InitializeComponent();
            CarregaDados();
        }
        public int pCodigo_Retorno
        {
            get { return iCodigo_Retorno; }
        }
        public string pDescricao_Retorno
        {
            get { return sDescricao_Retorno; }
        }
        void CarregaDados()
        {
            EmpresaNf objC = null;
            try
            {
                objC = new EmpresaNf();

                dtTable = objC.ListaEmpresas();

                // With auto-generation off, only the three designer columns (codigo, razao_social,
                // cnpj_formatado) appear, matched by FieldName.
                this.rgEmpresa.AutoGenerateColumns = false;
                this.rgEmpresa.DataSource = dtTable;
            }
            catch (Exception ex)
            {
                // If loading fails, dtTable stays null and rgEmpresa_CellClick then ignores every
                // click.
                RadMessageBox.Show(ex.Message, "Erro", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                objC = null;
            }
        }
       
        void frmLEmpresaNf_Activated(object sender, EventArgs e)
        {
            iCodigo_Retorno = 0;
            sDescricao_Retorno = String.Empty;
        }

        void rgEmpresa_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (dtTable == null)
            {
                return;
            }

            // The ColumnIndex of -1 restricts selection to the row header cell. Cells[0] and
            // Cells[1] are the codigo and razao_social columns, in the order InitializeComponent
            // adds them.
            if (e.ColumnIndex == -1 && e.Row is GridViewDataRowInfo)
            {
                iCodigo_Retorno = Convert.ToInt32(e.Row.Cells[0].Value);
                sDescricao_Retorno = e.Row.Cells[1].Value.ToString();

                this.Close();
            }
        }
       
       
        #endregion

        #region ---------------------------------- Designer ----------------------------------

        private IContainer components;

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
            this.rgEmpresa = new Telerik.WinControls.UI.RadGridView();
            ((System.ComponentModel.ISupportInitialize)(this.rgEmpresa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgEmpresa.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rgEmpresa
            // 
            this.rgEmpresa.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rgEmpresa.Location = new System.Drawing.Point(12, 12);
            // 
            // 
            // 
            this.rgEmpresa.MasterTemplate.AllowAddNewRow = false;
            this.rgEmpresa.MasterTemplate.AllowColumnReorder = false;
            this.rgEmpresa.MasterTemplate.AllowDeleteRow = false;
            this.rgEmpresa.MasterTemplate.AllowEditRow = false;
            gridViewTextBoxColumn1.FieldName = "codigo";
            gridViewTextBoxColumn1.HeaderText = "Código";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "codigo";
            gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            gridViewTextBoxColumn1.Width = 70;
            gridViewTextBoxColumn2.FieldName = "razao_social";
            gridViewTextBoxColumn2.HeaderText = "Nome";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "razao_social";
            gridViewTextBoxColumn2.Width = 350;
            gridViewTextBoxColumn3.FieldName = "cnpj_formatado";
            gridViewTextBoxColumn3.HeaderText = "CNPJ";
            gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "cnpj_formatado";
            gridViewTextBoxColumn3.Width = 150;
            this.rgEmpresa.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.rgEmpresa.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.rgEmpresa.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.rgEmpresa.Name = "rgEmpresa";
            this.rgEmpresa.ReadOnly = true;
            this.rgEmpresa.Size = new System.Drawing.Size(593, 263);
            this.rgEmpresa.TabIndex = 8;
            this.rgEmpresa.Text = "radGridView1";
            this.rgEmpresa.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.rgEmpresa_CellClick);
            // 
            // frmLEmpresaNf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 287);
            this.Controls.Add(this.rgEmpresa);
            this.Name = "frmLEmpresaNf";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Lista de empresas";
            this.ThemeName = "ControlDefault";
            ((System.ComponentModel.ISupportInitialize)(this.rgEmpresa.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgEmpresa)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        private RadGridView rgEmpresa;
    }
        #endregion
}

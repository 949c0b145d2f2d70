/*
 * Displays a Documento's Info_Docto entries read-only in a fixed-size two-column grid, bound when
 * the form loads.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using TalsaRia.App_Code;

namespace TalsaRia.Condominio.ControleDocumentos
{
    public class frmVisaoConteudo : RadForm
    {
        private IContainer components;
        /// <summary>
        /// Set this before showing the form; the Load handler dereferences it without a null check.
        /// </summary>
        public Documento _Documento;
        private RadGridView rgLista;

        public frmVisaoConteudo()
        {
            this.InitializeComponent();
        }

        private void frmVisaoConteudo_Load(object sender, EventArgs e)
        {
            rgLista.DataSource = _Documento.Info_Docto;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grid columns bind to fields named _Chave and _Valor, so Info_Docto items must expose
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            GridViewTextBoxColumn gridViewTextBoxColumn1 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn2 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition1 = new TableViewDefinition();
            rgLista = new RadGridView();
            ((System.ComponentModel.ISupportInitialize)(rgLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rgLista.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // rgLista
            // 
            rgLista.BackColor = Color.FromArgb(191, 219, 255);
            rgLista.Cursor = Cursors.Default;
            rgLista.Font = new Font("Segoe UI", 8.25F);
            rgLista.ForeColor = Color.Black;
            rgLista.ImeMode = ImeMode.NoControl;
            rgLista.Location = new Point(12, 12);
            rgLista.MasterTemplate.AllowAddNewRow = false;
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.FieldName = "_Chave";
            gridViewTextBoxColumn1.HeaderText = "Título";
            gridViewTextBoxColumn1.MaxWidth = 200;
            gridViewTextBoxColumn1.MinWidth = 200;
            gridViewTextBoxColumn1.Name = "_Chave";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 200;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.FieldName = "_Valor";
            gridViewTextBoxColumn2.HeaderText = "Valor";
            gridViewTextBoxColumn2.MaxWidth = 320;
            gridViewTextBoxColumn2.MinWidth = 320;
            gridViewTextBoxColumn2.Name = "_Valor";
            gridViewTextBoxColumn2.Width = 320;
            rgLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            rgLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            rgLista.MasterTemplate.ViewDefinition = tableViewDefinition1;
            rgLista.Name = "rgLista";
            rgLista.ReadOnly = true;
            rgLista.RightToLeft = RightToLeft.No;
            rgLista.ShowGroupPanel = false;
            rgLista.Size = new Size(560, 323);
            rgLista.TabIndex = 0;
            // 
            // frmVisaoConteudo
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(584, 347);
            Controls.Add(rgLista);
            MaximizeBox = false;
            MaximumSize = new Size(592, 377);
            MinimizeBox = false;
            MinimumSize = new Size(592, 377);
            Name = "frmVisaoConteudo";
            RootElement.ApplyShapeToControl = true;
            RootElement.MaxSize = new Size(592, 377);
            ShowIcon = false;
            StartPosition = FormStartPosition.WindowsDefaultBounds;
            Text = "Lista de Informações Coletadas";
            Load += new EventHandler(frmVisaoConteudo_Load);
            ((System.ComponentModel.ISupportInitialize)(rgLista.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rgLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
    }
}

/*
 * Lists the municipalities held by MunicipioNfe.ListaMunicipios in a fixed-size grid, after
 * removing those whose ids the web service returns for Parametros.IdentifCliente. The constructor
 * builds the service proxy with encrypted credentials and a URL taken from Parametros. The Load
 * handler makes the call, filters the list and binds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SyraNor;
using Telerik.WinControls.UI;

namespace TalsaRia.NotasFiscais.Global
{
    public class frmListaMunicipios : RadForm
    {
        private readonly SyraNor.wsTalsaRia.wsTalsaRia wsTalsaRia;

        public frmListaMunicipios()
        {
            InitializeComponent();

            var objAut = new SyraNor.wsTalsaRia.AutenticaWs ();
            objAut.Usuario = Parametros.Usuario;
            // The proxy carries objAut as AutenticaWsValue, so the Load call goes out with this
            // user, password and control value.
            objAut.Senha = new CryptorEngine().Encrypt(Parametros.Senha, true);
            objAut.Controle = new CryptorEngine().Encrypt("CONTROL_KEY_PLACEHOLDER", true);
            objAut.ApplicationName = Parametros.ApplicationName;

            wsTalsaRia = new SyraNor.wsTalsaRia.wsTalsaRia();
            // The file name is appended directly, so Path_AdministracaoWeb must already end with a
            // path separator.
            wsTalsaRia.Url = Parametros.Path_AdministracaoWeb + "wsTalsaRia.asmx";
            wsTalsaRia.AutenticaWsValue = objAut;
        }

        private void frmListaMunicipios_Load(object sender, EventArgs e)
        {
            MunicipioNfe municipioNfe = new MunicipioNfe();
            string xmlListaMunicipios = wsTalsaRia.ListarMunicipiosIntegracaoNotasFiscais(Parametros.IdentifCliente);

            if (!string.IsNullOrEmpty(xmlListaMunicipios))
            {
                // The reply is read as comma-separated integers, so "12,34" gives [12, 34]. An
                // empty piece, such as one left by a trailing comma, makes Convert.ToInt32 throw
                // inside Load.
                int[] IdCidadeList = ((IEnumerable<string>)xmlListaMunicipios.Split(',')).Select<string, int>((Func<string, int>)(c => Convert.ToInt32(c))).ToArray<int>();

                foreach (int IdCidade in IdCidadeList)
                {
                    MunicipioProvedor objMunicipio = municipioNfe.Le_Municipio(IdCidade);
                    // Ids with no matching municipality come back null and are skipped.
                    if (objMunicipio != null)
                    {
                        municipioNfe.ListaMunicipios.Remove(objMunicipio);
                    }
                }
            }

            // The grid is bound only after the removals, so it shows just the remaining
            // municipalities.
            this.rgvLista.DataSource = municipioNfe.ListaMunicipios;
        }

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmListaMunicipios));
            this.rgvLista = new GoRadGridView();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rgvLista
            // 
            this.rgvLista.Location = new System.Drawing.Point(12, 12);
            // 
            // 
            // 
            this.rgvLista.MasterTemplate.AllowAddNewRow = false;
            this.rgvLista.MasterTemplate.AllowDeleteRow = false;
            gridViewTextBoxColumn1.FieldName = "Municipio";
            gridViewTextBoxColumn1.HeaderText = "Município";
            gridViewTextBoxColumn1.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn1.Name = "Municipio";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 200;
            gridViewTextBoxColumn2.FieldName = "CodIBGE";
            gridViewTextBoxColumn2.HeaderText = "Cód. IBGE";
            gridViewTextBoxColumn2.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn2.Name = "CodIBGE";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.Width = 100;
            gridViewTextBoxColumn3.Expression = "";
            gridViewTextBoxColumn3.FieldName = "DescricaoProvedor";
            gridViewTextBoxColumn3.HeaderText = "Provedor";
            gridViewTextBoxColumn3.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            gridViewTextBoxColumn3.Name = "DescricaoProvedor";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.Width = 150;
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn1);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn2);
            this.rgvLista.MasterTemplate.Columns.Add(gridViewTextBoxColumn3);
            this.rgvLista.Name = "rgvLista";
            this.rgvLista.ShowGroupPanel = false;
            this.rgvLista.Size = new System.Drawing.Size(487, 380);
            this.rgvLista.TabIndex = 3;
            // 
            // frmListaMunicipios
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 404);
            this.Controls.Add(this.rgvLista);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(519, 434);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(519, 434);
            this.Name = "frmListaMunicipios";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(519, 434);
            this.Text = "Lista de Municípios";
            this.ThemeName = "ControlDefault";
            this.Load += new System.EventHandler(this.frmListaMunicipios_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgvLista)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private GoRadGridView rgvLista;
    }
}

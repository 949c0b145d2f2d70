/*
 * Wraps the Telerik combo box with a skin from the SkinComboBox app setting, a required flag kept
 * in ViewState and a deferred selection. Init and Load both apply the ctgEnabled/ctgReq classes
 * through ControlUtility.Obrigatorio, and the Load pass uses the flag as restored from ViewState.
 * After data binding, a value left in the data-govalue attribute is matched against the new items
 * and selected.
 */
using System;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Configuration;
using System.ComponentModel;
using Telerik.Web.UI;

namespace ControlesTelmerix {

    [ToolboxData("<{0}:RadComboBoxGo ID='RadComboBoxGo' runat=server></{0}:RadComboBoxGo>"),
     AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal),
     AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class RadComboBoxGo : RadComboBox {

        private string _NomeColuna = string.Empty;
        private bool _Readonly_Edicao;

        [Browsable(false)]
        public bool _Obrigatorio
        {
            // The constructor stores false first, so this cast has a value to read.
            get { return (bool)ViewState["Obrigatorio_Value"]; }
            set { ViewState["Obrigatorio_Value"] = value; }
        }

        [Bindable(true),
        Category("Behavior"),
        DefaultValue("false"),
        Description("Valor Obrigatório."),
        Localizable(true)]
        public bool Obrigatorio
        {
            get
            {
                return _Obrigatorio;
            }
            set
            {
                _Obrigatorio = value;
                ControlUtility.Obrigatorio(this, value);
            }
        }


        [Bindable(true),
        Category("Behavior"),
        DefaultValue("false"),
        Description("Se o objeto deve estar em modo readonly na edição"),
        Localizable(true)]
        public bool Readonly_Edicao
        {
            get { return _Readonly_Edicao; }
            set { _Readonly_Edicao = value; }
        }

        [Bindable(true),
        Category("Behavior"),
        DefaultValue(""),
        Description("Nome da coluna da fonte de dados"),
        Localizable(true)]
        public string NomeColuna
        {
            get
            {
                return _NomeColuna;
            }
            set
            {
                _NomeColuna = value;
            }
        }

        //**********************************************************************
        //Constructor
        public RadComboBoxGo() : base()
        {
            _Obrigatorio = false;
            Init += new EventHandler(RadComboBoxGo_Init);
            Load += new EventHandler(RadComboBoxGo_Load);
            this.DataBound += new EventHandler(RadComboBoxGo_DataBound);

            Skin = ConfigurationManager.AppSettings["SkinComboBox"] ?? "Material";
            RenderMode = RenderMode.Classic;
        }

        private void RadComboBoxGo_Load(object sender, EventArgs e)
        {
            ControlUtility.Obrigatorio(this, Obrigatorio);
        }

        private void RadComboBoxGo_Init(object sender, EventArgs e)
        {
            ControlUtility.Obrigatorio(this, Obrigatorio);
        }

        /// <summary>
        /// The attribute is removed only when a matching item is found, so an unmatched value stays
        /// and is tried again on the next bind. Example: data-govalue "7" with items valued "5" and
        /// "7" selects index 1 and drops the attribute; with an empty list nothing changes.
        /// </summary>
        private void RadComboBoxGo_DataBound(object sender, EventArgs e) {
            var v = base.Attributes["data-govalue"];
            if (!string.IsNullOrWhiteSpace(v)) {
                if (this.Items.Count > 0) {
                    var i = this.FindItemIndexByValue(v);
                    if (i >= 0) { 
                        this.SelectedIndex = i;
                        base.Attributes.Remove("data-govalue");
                    }
                }
            }
        }
    }
}

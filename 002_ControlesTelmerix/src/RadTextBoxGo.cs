/*
 * Adds to the Telerik text box a required flag stored in ViewState, so the setting persists across
 * postbacks. Construction seeds that flag as false, hooks Init and Load, and fixes the Material
 * skin and classic rendering. ControlUtility.Obrigatorio receives the flag from the setter and
 * from both lifecycle handlers. The Readonly_Edicao and NomeColuna settings live in ordinary
 * fields, so they last only for the current request unless markup or code sets them again.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace ControlesTelmerix
{
    /// <summary>
    /// Callers and subclasses alike must have at least minimal ASP.NET hosting permission.
    /// </summary>
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.Demand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = System.Web.AspNetHostingPermissionLevel.Minimal)]
    [ToolboxData("<{0}:RadTextBoxGo ID='RadTextBoxGo' runat=server></{0}:RadTextBoxGo>")]
    public class RadTextBoxGo : RadTextBox
    {
        #region "Propriedades"
        private bool _Readonly_Edicao;
        private string _NomeColuna = string.Empty;

        [Browsable(false)]
        public bool _Obrigatorio
        {
            // Reading before any value has been stored would fail on the cast to bool; the
            // constructor's write prevents that.
            get { return (bool)ViewState["Obrigatorio_Value"]; }
            set { ViewState["Obrigatorio_Value"] = value; }
        }

        [Bindable(true), Category("Behavior"), DefaultValue("false"), Description("Valor Obrigatório."), Localizable(true)]
        public bool Obrigatorio
        {
            get { return _Obrigatorio; }
            set
            {
                _Obrigatorio = value;
                // Passing the new value straight to ControlUtility covers changes made after the
                // lifecycle handlers have run.
                ControlUtility.Obrigatorio(this, value);
            }
        }

        [Bindable(true), Category("Behavior"), DefaultValue("false"), Description("Se o objeto deve estar em modo readonly na edição"), Localizable(true)]
        public bool Readonly_Edicao
        {
            get { return _Readonly_Edicao; }
            set { _Readonly_Edicao = value; }
        }

        [Bindable(true), Category("Behavior"), DefaultValue(""), Description("Nome da coluna da fonte de dados"), Localizable(true)]
        public string NomeColuna
        {
            get { return _NomeColuna; }
            set { _NomeColuna = value; }
        }
        #endregion

        #region Construtores
        public RadTextBoxGo()
        {
            // Any value persisted from an earlier request replaces this default when ViewState
            // loads on postback.
            _Obrigatorio = false;
            Init += new EventHandler(RadTextBoxGo_Init);
            Load += new EventHandler(RadTextBoxGo_Load);
            // Markup attributes are assigned after the constructor, so they can replace this skin
            // and render mode.
            Skin = "Material";
            RenderMode = RenderMode.Classic;
        }
        #endregion Construtores

        #region Eventos da Classe
        private void RadTextBoxGo_Load(object sender, EventArgs e)
        {
            // By Load, postback ViewState has been restored, so the flag applied here is the
            // persisted one rather than the Init-time default.
            ControlUtility.Obrigatorio(this, Obrigatorio);
        }

        private void RadTextBoxGo_Init(object sender, EventArgs e)
        {
            // Typing after focus overwrites the whole text instead of adding to it.
            SelectionOnFocus = SelectionOnFocus.SelectAll;
            ControlUtility.Obrigatorio(this, Obrigatorio);
        }
        #endregion Eventos da Classe
    }
}

using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ControlesTelmerix;
using Telerik.Web.UI;

namespace SyvaVia.Tests
{
    /// <summary>
    /// Página do teste das páginas do framework: um cadastro do produto sobre GoPageBase, com o formulário,
    /// o RadAjaxManager e o painel "mais opções" com um campo.
    /// </summary>
    public class PaginaCadastro : GoPageBase, System.Web.SessionState.IRequiresSessionState
    {
        public PaginaCadastro()
        {
            _NomeClasse = "CadastroTeste";
        }

        protected override void OnInit(EventArgs e)
        {
            var head = new HtmlHead();
            Controls.Add(head);
            var form = new HtmlForm { ID = "form1" };
            Controls.Add(form);
            form.Controls.Add(new RadAjaxManager { ID = "RadAjaxManager1" });
            var maisOpcoes = new Panel { ID = "maisopcoes" };
            maisOpcoes.Controls.Add(new RadTextBoxGo { ID = "nome" });
            form.Controls.Add(maisOpcoes);
            form.Controls.Add(new RadTextBoxGo { ID = "codigo" });
            base.OnInit(e);
            // Preenchimento padrão: o código inicial vem do perfil do usuário.
            Set_CodigoInicial = "codigo";
            Set_Ordem = new[] { "CodigoInicial" };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A ação da página (ex.: processar) guarda os valores digitados como preenchimento padrão.
            if (IsPostBack && Request.Form["salvar"] != null)
                SalvarPreenchimentoPadrao();
        }
    }
}

using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace ControlesTelmerix.Tests
{
    /// <summary>
    /// Página do teste dos controles para os comandos de paginação do RadGridGo: 12 linhas e um paginador com a
    /// caixa de tamanho de página (tbPageSize) e o botão do comando CustomChangePageSize.
    /// </summary>
    public class PaginaGrade : Page
    {
        private RadGridGo _grade;

        private class Paginador : ITemplate
        {
            public void InstantiateIn(Control container)
            {
                container.Controls.Add(new RadMaskedTextBoxGo { ID = "tbPageSize", Tipo = RadMaskedTextBoxGo.TipoMascara.Inteiro3 });
                container.Controls.Add(new Button { ID = "btPageSize", Text = "Alterar", CommandName = "CustomChangePageSize" });
            }
        }

        protected override void OnInit(EventArgs e)
        {
            var form = new HtmlForm { ID = "form1" };
            Controls.Add(form);
            _grade = new RadGridGo { ID = "grade", PagerTemplate = new Paginador() };
            _grade.Columns.Add(new GridBoundColumn { DataField = "nome", HeaderText = "Nome", UniqueName = "nome" });
            form.Controls.Add(_grade);
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _grade.DataSource = Enumerable.Range(1, 12).Select(i => new { nome = "linha-" + i }).ToList();
            if (!IsPostBack)
                _grade.DataBind();
        }
    }
}

/*
 * Builds a form in code with one of each ControlesTelmerix control at its defaults and binds the
 * grid to no rows; ControlesTests requests this page through the controles.aspx handler and
 * searches the rendered HTML.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;

namespace ControlesTelmerix.Tests
{
    /// <summary>Página do teste dos controles: um formulário com os controles do ControlesTelmerix nos seus padrões.</summary>
    public class PaginaControles : Page
    {
        protected override void OnInit(EventArgs e)
        {
            var form = new HtmlForm { ID = "form1" };
            Controls.Add(form);

            var grid = new RadGridGo { ID = "grid" };
            grid.Columns.Add(new GridBoundColumn { DataField = "nome", HeaderText = "Nome", UniqueName = "nome" });
            form.Controls.Add(grid);
            // Obrigatorio here is what puts the required-field class that the test expects on the
            // codigo input.
            form.Controls.Add(new RadMaskedTextBoxGo { ID = "codigo", Tipo = RadMaskedTextBoxGo.TipoMascara.Inteiro4, Obrigatorio = true });
            form.Controls.Add(new RadDatePickerGo { ID = "data" });
            form.Controls.Add(new RadDateTimePickerGo { ID = "dataHora" });
            form.Controls.Add(new RadComboBoxGo { ID = "combo" });
            form.Controls.Add(new RadTextBoxGo { ID = "texto", Obrigatorio = true });
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var grid = (RadGridGo)FindControl("form1").FindControl("grid");
            // Binding zero items makes the grid render its empty-data template, which the test
            // looks for instead of rows.
            grid.DataSource = new object[0];
            grid.DataBind();
        }
    }
}

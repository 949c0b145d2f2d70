/*
 * Opens three look-up screens against canned service answers and picks a row the way a user does,
 * by clicking its row header. Escolhe filters, waits until the wanted row exists, raises the
 * header click and waits for the look-up to close. Each test then checks the value the look-up
 * returns and the parameters the screen sent to the service. Each instance has its own fake
 * service logged in as "85", and Dispose closes every open form newest first.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalsaRia.Condominio.Global;
using TalsaRia.Global;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>A look-up lists what the service returns for its filter and hands back the row whose header is clicked.</summary>
    public class LookupTests : IDisposable
    {
        private readonly ServicoFalso servico = new ServicoFalso();

        public LookupTests()
        {
            servico.Login("85");
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            servico.Dispose();
        }

        /// <summary>Filters, waits for the rows, then clicks the header of the given row (the pick of a look-up).</summary>
        private static void Escolhe(Form tela, string grade, int linha)
        {
            TelaUi.Clica(tela, "btnFiltrar");
            DataGridView g = (DataGridView)TelaUi.Controle(tela, grade);
            // The wait ends once there are more rows than the row index, so the row to click
            // exists.
            TelaUi.Espera(() => TelaUi.Le(g, () => g.Rows.Count > linha) ? g : null);
            TelaUi.Em(g, () =>
            {
                // The click lands halfway across the row header and at the vertical middle of the
                // row's display rectangle.
                System.Drawing.Rectangle r = g.GetRowDisplayRectangle(linha, false);
                MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, g.RowHeadersWidth / 2, r.Y + r.Height / 2, 0);
                // OnMouseDown and OnMouseUp are protected, so they are invoked by reflection, in
                // that order, as one left click.
                foreach (string evento in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(evento, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, new object[] { m });
            });
            // A pick closes or hides the look-up, and this waits for that before the returned
            // values are read.
            TelaUi.Espera(() => tela.IsDisposed || !TelaUi.Le(tela, () => tela.Visible) ? tela : null);
        }

        [Fact]
        public void Favorecidos_filtra_pelo_nome_e_devolve_a_linha_escolhida()
        {
            // The service returns both rows whatever the filter, so the filter is checked through
            // the sNome parameter sent.
            servico.Responde("ListarFavorecidos", ServicoFalso.Tabela("Favorecidos", "codigo:i,nome,cnpj_cpf",
                new object[] { 10, "ANA PAGADORA", "11122233344" }, new object[] { 20, "BETO FORNECEDOR", "55566677788" }));
            frmLFavorecidos tela = TelaUi.Abre(() => new frmLFavorecidos());
            TelaUi.Em(tela, () => tela.Controls.Find("txtNome", true).Single().Text = "BETO");
            // Row 1 is BETO FORNECEDOR, so the expected code is 20.
            Escolhe(tela, "rgFavorecidos", 1);

            Assert.Equal(20, tela.pCodigo_Retorno);
            Assert.Equal("BETO FORNECEDOR", tela.pDescricao_Retorno);
            Assert.Equal("BETO", ServicoFalso.Parametro(servico.ChamadasDe("ListarFavorecidos").Single(), "sNome"));
        }

        [Fact]
        public void Blocos_do_condominio_informado()
        {
            servico.Responde("ListarBlocos", ServicoFalso.Tabela("Blocos", "bloco,nome", new object[] { "A", "TORRE A" }, new object[] { "B", "TORRE B" }));
            // The condominium 77 is set before the form is shown, and it is sent as the Condominio
            // parameter.
            frmlBloco tela = TelaUi.Abre(() => { frmlBloco f = new frmlBloco(); f.pCondo_Retorno(77); return f; });
            Escolhe(tela, "rgBlocos", 0);

            Assert.Equal("A", tela.pCodigo_Retorno);
            Assert.Equal("77", ServicoFalso.Parametro(servico.ChamadasDe("ListarBlocos").Single(), "Condominio"));
        }

        [Fact]
        public void Contas_bancarias_do_condominio()
        {
            servico.Responde("ListarContasBancarias", ServicoFalso.Tabela("Contas",
                "codigo:i,cod_banco:i,nomebanco,cod_agencia,nome_agencia,conta_corrente,condominio,empresa,empresa_folha,cod_cliente,conta_caixa",
                new object[] { 3, 1, "BANCO UM", "0001", "CENTRO", "12345-6", "77", "", "", "", "0" },
                new object[] { 4, 237, "BANCO DOIS", "0002", "SUL", "99999-0", "", "", "", "", "1" }));
            // The 85 given to the constructor is sent as cod_sistema.
            frmLContasBancarias tela = TelaUi.Abre(() => new frmLContasBancarias(85));
            // Row 1 is account code 4.
            Escolhe(tela, "rgContasBancarias", 1);

            Assert.Equal(4, tela.pCodigo_Retorno);
            Assert.Equal("85", ServicoFalso.Parametro(servico.ChamadasDe("ListarContasBancarias").Single(), "cod_sistema"));
            // The service lists them for the Condomínio module: its administrator role, its controle (0).
            string log = servico.Comandos();
            Assert.Contains("@RoleName=Administrador_Condo | @UserName=operador", log);
            // Only the CNDSP_CONTASBANCARIAS_LISTA line of the log is checked for the control
            // value 0.
            Assert.Contains("@p_Controle=0 |", log.Split('\n').Single(l => l.StartsWith("EXEC CNDSP_CONTASBANCARIAS_LISTA")));
        }
    }
}

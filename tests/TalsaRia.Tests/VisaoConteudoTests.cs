using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalsaRia.Condominio.ControleDocumentos;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// After frmCatalogar has read a scanned boleto, the row's "view" cell opens frmVisaoConteudo with what
    /// was read from the document (barcode, typeable line, amount, due date).
    /// </summary>
    public class VisaoConteudoTests : IDisposable
    {
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "visao_" + Guid.NewGuid().ToString("N"));

        public VisaoConteudoTests()
        {
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            try { Directory.Delete(pasta, true); } catch (IOException) { }
        }

        [Fact]
        public void Conteudo_lido_do_documento_e_mostrado()
        {
            // The scanned page of the Condomínio test: the catalogue ID as a QR code and an Itaú boleto (R$ 123,45, due 10/03/2026).
            CatalogarTests.Digitaliza(Path.Combine(pasta, "boleto.pdf"), "12345");

            using (ServicoFalso servico = new ServicoFalso())
            {
                servico.Login();
                CatalogarTests.Leitura(servico, pasta, 7, "Boleto", "12345");

                frmCatalogar tela = TelaUi.Abre(() => new frmCatalogar());
                TelaUi.Ativa(tela);
                TelaUi.Espera(() => servico.ChamadasDe("Lista_Tipo_Arquivo").FirstOrDefault());
                Button processar = (Button)TelaUi.Controle(tela, "btnProcessar");
                TelaUi.Clica(tela, "btnFiltrar");
                TelaUi.Espera(() => TelaUi.Le(tela, () => processar.Enabled) ? processar : null, 60);

                // The user clicks the row's "view" cell: the content opens in its own window.
                DataGridView grade = (DataGridView)TelaUi.Controle(tela, "dgDocumentos");
                tela.BeginInvoke(new Action(() => typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grade, new object[] { new DataGridViewCellEventArgs(grade.Columns["_View"].Index, 0) })));
                frmVisaoConteudo visao = TelaUi.Form<frmVisaoConteudo>();
                DataGridView lista = (DataGridView)TelaUi.Controle(visao, "rgLista");
                string[] linhas = TelaUi.Le(visao, () => lista.Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells["_Chave"].Value + "=" + r.Cells["_Valor"].Value).ToArray());
                TelaUi.Fecha(visao);
                TelaUi.Fecha(tela);

                Assert.Contains("CODBARRA=" + CatalogarTests.Boleto, linhas);
                Assert.Contains("LINHADIG=34191234546789012345767890123457813810000012345", linhas);
                Assert.Contains(linhas, l => l.StartsWith("VALOR=") && decimal.Parse(l.Substring(6), TelaUi.PtBr) == 123.45m);
                Assert.Contains(linhas, l => l.StartsWith("VENCTO=") && DateTime.Parse(l.Substring(7), TelaUi.PtBr).Date == new DateTime(2026, 3, 10));
                // Nothing was catalogued: the window only shows what was read.
                Assert.True(File.Exists(Path.Combine(pasta, "boleto.pdf")));
            }
        }
    }
}

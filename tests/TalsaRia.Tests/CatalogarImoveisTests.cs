using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// frmCatalogar of the Imóveis module (a screen of its own, sistema 90) reads the catalogue ID and
    /// the boleto of a scanned PDF, uploads it to that entry of the Imóveis catalogue with what it read and the typed
    /// landlord, and moves it to "processados".
    /// </summary>
    public class CatalogarImoveisTests : IDisposable
    {
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "catalogarimv_" + Guid.NewGuid().ToString("N"));

        public CatalogarImoveisTests()
        {
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            try { Directory.Delete(pasta, true); } catch (IOException) { }
        }

        [Fact]
        public void Pdf_digitalizado_e_catalogado_no_imoveis()
        {
            // The scanned page of the Condomínio test: the catalogue ID as a QR code and an Itaú boleto (R$ 123,45, due 10/03/2026).
            CatalogarTests.Digitaliza(Path.Combine(pasta, "contrato.pdf"), "54321");

            using (ServicoFalso servico = new ServicoFalso())
            using (servers.DocumentosServidor documentos = new servers.DocumentosServidor())
            {
                servico.Login();
                CatalogarTests.ServicoDocumentos(servico, documentos, "601");
                CatalogarTests.Leitura(servico, pasta, 3, "Contrato", "54321");
                CatalogarTests.Catalogacao(servico);
                // The landlord typed on the screen is one the user may reach (the database's access function says so).
                servico.Resposta("IMVSF_VERIFICA_ACESSO_LOCADOR", ServicoFalso.Tabela("Retorno", "acesso:b", new object[] { true }));

                TalsaRia.Imoveis.ControleDocumentos.frmCatalogar tela = TelaUi.Abre(() => new TalsaRia.Imoveis.ControleDocumentos.frmCatalogar());
                // The screen reports with the framework's MessageBox: it is answered and its text kept.
                TelaUi.Respostas respostas = new TelaUi.Respostas(tela, t => DialogResult.OK);

                TelaUi.Ativa(tela);
                TelaUi.Espera(() => servico.ChamadasDe("Lista_Tipo_Arquivo").FirstOrDefault());
                TelaUi.Em(tela, () => tela.Controls.Find("txtLocador", true).Single().Text = "321");
                Button processar = (Button)TelaUi.Controle(tela, "btnProcessar");
                TelaUi.Clica(tela, "btnFiltrar");
                TelaUi.Espera(() => TelaUi.Le(tela, () => processar.Enabled) ? processar : null, 60);
                TelaUi.Clica(tela, "btnProcessar");
                TelaUi.Espera(() => { lock (respostas.Textos) return respostas.Textos.FirstOrDefault(m => m.Contains("Processamento concluído")); }, 60);
                respostas.Dispose();
                TelaUi.Fecha(tela);

                // The ID read is looked up in the Imóveis catalogue.
                Assert.Contains("sistema = 90 and id = 54321", servico.Comandos());
                XElement envio = servico.ChamadasDe("Inserir_Documento_Catalogo").Single();
                Assert.Equal("54321", ServicoFalso.Parametro(envio, "id_catalogo"));
                Assert.Equal("90", ServicoFalso.Parametro(envio, "sistema"));
                Assert.Equal("contrato.pdf", ServicoFalso.Parametro(envio, "NomeArquivo"));
                XElement alteracao = servico.ChamadasDe("AlterarCatalogo_Documentos").Single();
                Assert.Equal("90", ServicoFalso.Parametro(alteracao, "sistema"));
                Assert.Equal("3", ServicoFalso.Parametro(alteracao, "tipo_arquivo"));

                Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(documentos.Arquivos[servers.DocumentosServidor.Chave("cliente1", "54321", "601.PDF")], 0, 4));

                // What was read from the boleto goes with the entry, and the typed landlord becomes the document's company.
                Dictionary<string, string> info = servico.ChamadasDe("Catalogo_Informacoes_Inserir")
                    .ToDictionary(c => ServicoFalso.Parametro(c, "chave"), c => ServicoFalso.Parametro(c, "valor"));
                Assert.Equal(CatalogarTests.Boleto, info["CODBARRA"]);
                Assert.Equal(123.45m, decimal.Parse(info["VALOR"], TelaUi.PtBr));
                Assert.Equal("321", info["EMPRESA_COD"].Trim());
                Assert.Contains("IMVSF_VERIFICA_ACESSO_LOCADOR(@p_Locador", servico.Comandos());
                Assert.All(servico.ChamadasDe("Catalogo_Informacoes_Inserir"), c => Assert.Equal("54321", ServicoFalso.Parametro(c, "id")));

                Assert.False(File.Exists(Path.Combine(pasta, "contrato.pdf")));
                Assert.Single(Directory.GetFiles(pasta, "*contrato.pdf", SearchOption.AllDirectories));
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using TalsaRia.Condominio.ControleDocumentos;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// frmCatalogarDocto links a file named after a payable (P&lt;lançamento&gt;.pdf) to that payable through a new
    /// catalogue entry and stores it; a file whose name names no payable or entry (type letter other than P/C) stays.
    /// </summary>
    public class CatalogarDoctoTests : IDisposable
    {
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "catalogardocto_" + Guid.NewGuid().ToString("N"));

        public CatalogarDoctoTests()
        {
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            try { Directory.Delete(pasta, true); } catch (IOException) { }
        }

        [Fact]
        public void Arquivo_do_lancamento_vinculado_a_um_novo_catalogo()
        {
            foreach (string nome in new[] { "P123.pdf", "X5.pdf" })
                File.WriteAllText(Path.Combine(pasta, nome), "%PDF-1.4 " + nome);

            using (ServicoFalso servico = new ServicoFalso())
            using (servers.DocumentosServidor documentos = new servers.DocumentosServidor())
            {
                servico.Login();
                CatalogarTests.ServicoDocumentos(servico, documentos, "701");
                servico.Responde("ListaParametrosValor", new object[] { "CATALOGODOCTO_PATH_DOCUMENTOS", pasta, "CATALOGODOCTO_TIPO_ARQUIVO", "4" });
                servico.Responde("Lista_Tipo_Arquivo", ServicoFalso.Tabela("tipos", "id:i,descricao", new object[] { 4, "Nota fiscal" }));
                // The payable's condominium (the look-up's query reads glbCatalogo_Lcto first) and the new entry's id.
                servico.Resposta("glbCatalogo_Lcto", ServicoFalso.Tabela("lanctos", "condominio:i,nome_condo,qtde_vinculo:i,fechado:i,termino_adm:i,acesso_condo:b",
                    new object[] { 12, "Edifício Aurora", 0, 0, 0, true }));
                servico.Resposta("GLBSP_CATALOGO_DOCUMENTOS_OPERACAO", ServicoFalso.Tabela("Retorno", "p_ID_OUT:d,p_TEMDOCTO_OUT:i", new object[] { 555m, 0 }));

                frmCatalogarDocto tela = TelaUi.Abre(() => new frmCatalogarDocto());
                // The screen reports with the framework's MessageBox: it is answered and its text kept.
                TelaUi.Respostas respostas = new TelaUi.Respostas(tela, t => DialogResult.OK);

                TelaUi.Ativa(tela);
                TelaUi.Espera(() => servico.ChamadasDe("Lista_Tipo_Arquivo").FirstOrDefault());
                Button processar = (Button)TelaUi.Controle(tela, "btnProcessar");
                TelaUi.Clica(tela, "btnFiltrar");
                TelaUi.Espera(() => TelaUi.Le(tela, () => processar.Enabled) ? processar : null);
                // The file that names no payable is shown with its reason and left unticked.
                DataGridView grade = (DataGridView)TelaUi.Controle(tela, "dgDocumentos");
                Assert.Equal(new[] { "P123.pdf|True|", "X5.pdf|False|Arquivo inválido." },
                    TelaUi.Le(tela, () => grade.Rows.Cast<DataGridViewRow>()
                        .Select(r => r.Cells["_Arquivo"].Value + "|" + r.Cells["_Config"].Value + "|" + r.Cells["_Ocorrencia"].Value).ToArray()));
                TelaUi.Clica(tela, "btnProcessar");
                TelaUi.Espera(() => { lock (respostas.Textos) return respostas.Textos.FirstOrDefault(m => m.Contains("Processamento concluído")); });
                respostas.Dispose();
                TelaUi.Fecha(tela);
                lock (respostas.Textos) Assert.Equal(new[] { "Processamento concluído." }, respostas.Textos);

                // One catalogue entry for payable 123, linked to it as a payable ("P").
                Assert.Equal("4", ServicoFalso.Parametro(servico.ChamadasDe("Inserir_DocumentoCatalogo").Single(), "tipo_arquivo"));
                XElement vinculo = servico.ChamadasDe("Vincular_Documentos_Lancamento").Single();
                Assert.Equal("123", ServicoFalso.Parametro(vinculo, "lancamento"));
                Assert.Equal("555", ServicoFalso.Parametro(vinculo, "id_catalogo"));
                Assert.Equal("P", ServicoFalso.Parametro(vinculo, "origem"));
                Assert.Equal("85", ServicoFalso.Parametro(vinculo, "sistema"));
                Assert.Contains("GLBSP_DOCUMENTOS_X_LANCAMENTOS", servico.Comandos());

                // The file goes to that entry, with its contents, in the document service.
                XElement envio = servico.ChamadasDe("Inserir_Documento_Catalogo").Single();
                Assert.Equal("P123.pdf", ServicoFalso.Parametro(envio, "NomeArquivo"));
                Assert.Equal("555", ServicoFalso.Parametro(envio, "id_catalogo"));
                Assert.Equal("%PDF-1.4 P123.pdf", System.Text.Encoding.ASCII.GetString(documentos.Arquivos[servers.DocumentosServidor.Chave("cliente1", "555", "701.pdf")]));
                Assert.Equal("555", ServicoFalso.Parametro(servico.ChamadasDe("AlterarCatalogo_Documentos").Single(), "id"));

                // The catalogued file left the folder; the other one stays for another pass.
                Assert.Equal(new[] { "X5.pdf" }, Directory.GetFiles(pasta).Select(Path.GetFileName));
                Assert.Single(Directory.GetFiles(pasta, "P123.pdf", SearchOption.AllDirectories));
            }
        }
    }
}

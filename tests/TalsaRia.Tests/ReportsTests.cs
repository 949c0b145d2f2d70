using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// frmReports lists the report templates of a class through wsReports, imports one from a .mrt (its data
    /// sources merged with the class's data set, its usr_ variables registered), adds a variable to it in the variables
    /// grid's new row and deletes it again.
    /// </summary>
    public class ReportsTests : IDisposable
    {
        private const string Classe = "CONDOMINIOS";
        private readonly ServicoFalso servico = new ServicoFalso();
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "reports" + Guid.NewGuid().ToString("N"));

        public ReportsTests()
        {
            servico.Login("85");
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            Directory.Delete(pasta, true);
            servico.Dispose();
        }

        /// <summary>The titles the screen's template grid shows.</summary>
        private static string[] Titulos(Form tela)
        {
            return TelaUi.Le(tela, () => ((DataGridView)tela.Controls.Find("dgvRelatorios", true).Single()).Rows.Cast<DataGridViewRow>()
                .Select(r => Convert.ToString(r.Cells["titulo"].Value)).ToArray());
        }

        [Fact]
        public void Modelo_listado_importado_e_excluido()
        {
            string arquivo = Path.Combine(pasta, "condominios.mrt");
            File.WriteAllText(arquivo, "<?xml version=\"1.0\" encoding=\"utf-8\"?><StiSerializer version=\"1.02\" type=\"Net\" application=\"StiReport\">"
                + "<Dictionary><DataSources><Condominios><Name>Condominios</Name><NameInSource>Telmerix.Condominios</NameInSource>"
                + "<Columns><value>codigo,System.Int32</value></Columns></Condominios></DataSources>"
                + "<Variables><value>,usr_assinatura,usr_assinatura,System.String,</value></Variables></Dictionary>"
                + "<Pages><Page1><Text>{Condominios.nome} {usr_assinatura}</Text></Page1></Pages>"
                + "<ReportName>ListaCondominios</ReportName></StiSerializer>");

            // The class's templates as the database keeps them: the insert and the delete change them. wsReports reads
            // the templates (all, or the one of an id, with its source) and the class's data procedures (chave "SP") with
            // one procedure: its answer is written for each call, from what the call asks for.
            DataTable modelos = ServicoFalso.Tabela("Reports", "id:i,titulo,padrao:b", new object[] { 1, "Lista padrão", true });
            modelos.Columns.Add("valor", typeof(byte[]));
            servico.Responde("Reports_Sel", c =>
            {
                lock (modelos)
                    servico.Resposta("GLBSP_REPORTS_LISTA", ServicoFalso.Parametro(c, "chave") == "SP"
                        ? ServicoFalso.Tabela("Reports", "id:i,classe,chave,titulo", new object[] { 2, Classe, "SP", "GLBSP_CONDOMINIOS_LISTA" })
                        : new DataView(modelos, ServicoFalso.Parametro(c, "id") == "" ? "" : "id = " + ServicoFalso.Parametro(c, "id"), "", DataViewRowState.CurrentRows).ToTable());
                return null;
            });
            servico.Responde("Reports_Operacao", c =>
            {
                lock (modelos)
                {
                    if (ServicoFalso.Parametro(c, "tp") == ((int)'I').ToString())
                        modelos.Rows.Add(42, ServicoFalso.Parametro(c, "titulo"), false, Convert.FromBase64String(ServicoFalso.Parametro(c, "Valor")));
                    else
                        modelos.Select("id = " + ServicoFalso.Parametro(c, "id")).Single().Delete();
                    modelos.AcceptChanges();
                }
                servico.Resposta("GLBSP_REPORTS_OPERACAO", ServicoFalso.Tabela("Retorno", "p_ID_GERADO:i", new object[] { 42 }));
                return null;
            });
            // The user may use the screen's functions; a template lists one stored variable.
            servico.Resposta("FOLSP_FuncaoPermitada_Bool", ServicoFalso.Tabela("Funcao", "permite:i", new object[] { 1 }));
            servico.Resposta("GLBSP_REPORTS_VARIAVEIS_LISTA", ServicoFalso.Tabela("Variaveis", "id:i,nome,Valor_Padrao,Descricao,Tipo,Obrigatorio:b",
                new object[] { 3, "usr_data", "", "Data", "System.DateTime", false }));
            servico.Resposta("GLBSP_REPORTS_VARIAVEIS_OPERACAO", ServicoFalso.Tabela("Retorno", "p_ID_GERADO:i", new object[] { 7 }));
            // The class's data procedure, whose columns the imported template receives.
            servico.Resposta("GLBSP_CONDOMINIOS_LISTA", ServicoFalso.Tabela("Condominios", "codigo:i,nome", new object[] { 10, "Edifício Aurora" }));
            servico.Responde("GravarLog", 1);

            // Any error the screen's thread raises fails the test.
            List<Exception> erros = new List<Exception>();
            frmReports tela = TelaUi.Abre(() =>
            {
                Application.ThreadException += (o, e) => { lock (erros) erros.Add(e.Exception); };
                return new frmReports("Relatórios de condomínios", Classe, 85, "~/Condominio/Relatorios/frmRelCondominios.aspx");
            });
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(tela, t => t.StartsWith("Deseja realmente excluir") ? DialogResult.Yes : DialogResult.OK))
            {
                Assert.Equal(new[] { "Lista padrão" }, Titulos(tela));
                // Five permissions (310-350) of the screen's page, read from the authentication service.
                Assert.Equal(new[] { "310", "320", "330", "340", "350" }, servico.ChamadasDe("ExecutaFuncao").Select(c => ServicoFalso.Parametro(c, "funcao")));

                TelaUi.Clica(tela, "btnImportar");
                TelaUi.Espera(() => TelaUi.Le(tela, () => TelaUi.Controle(tela, "pnlImportar").Visible) ? tela : null);
                TelaUi.Em(tela, () =>
                {
                    tela.Controls.Find("txtImportarTitulo", true).Single().Text = "Condomínios com assinatura";
                    tela.Controls.Find("txtArquivo", true).Single().Text = arquivo;
                });
                TelaUi.Clica(tela, "btnImportar_Gravar");
                TelaUi.Espera(() => Titulos(tela).Length == 2 ? tela : null);
                Assert.Equal(new[] { "Lista padrão", "Condomínios com assinatura" }, Titulos(tela));

                // The user picks the imported template: the current cell moves to its row.
                TelaUi.Em(tela, () =>
                {
                    DataGridView g = (DataGridView)tela.Controls.Find("dgvRelatorios", true).Single();
                    g.CurrentCell = g.Rows[1].Cells["titulo"];
                });

                // In the variables grid's new row the user types a name and a description, ticks "required", leaves the
                // row for the stored variable and saves.
                DataGridView variaveis = (DataGridView)TelaUi.Controle(tela, "rgVariaveis");
                TelaUi.Espera(() => TelaUi.Le(tela, () => variaveis.AllowUserToAddRows && variaveis.NewRowIndex == 1) ? tela : null);
                TelaUi.Em(tela, () =>
                {
                    int linha = variaveis.NewRowIndex;
                    foreach (string[] celula in new[] { new[] { "nome", "usr_sindico" }, new[] { "descricao", "Nome do síndico" } })
                    {
                        variaveis.CurrentCell = variaveis.Rows[linha].Cells[celula[0]];
                        variaveis.BeginEdit(true);
                        variaveis.EditingControl.Text = celula[1];
                        variaveis.NotifyCurrentCellDirty(true);
                        variaveis.EndEdit();
                    }
                    variaveis.CurrentCell = variaveis.Rows[linha].Cells["Obrigatorio"];
                    variaveis.CurrentCell.Value = true;
                    variaveis.CurrentCell = variaveis.Rows[0].Cells["nome"];
                });
                TelaUi.Clica(tela, "btnGravar");
                TelaUi.Espera(() => { lock (respostas.Textos) return respostas.Textos.FirstOrDefault(t => t == "Variáveis gravadas com sucesso."); });
                TelaUi.Clica(tela, "btnExcluir");
                TelaUi.Espera(() => Titulos(tela).Length == 1 ? tela : null);
                Assert.Equal(new[] { "Lista padrão" }, Titulos(tela));
                Assert.Equal(new[] { "Variáveis gravadas com sucesso.", "Deseja realmente excluir o modelo selecionado ?" }, respostas.Textos);
                lock (erros) Assert.True(erros.Count == 0, string.Join("\n", erros));
                TelaUi.Fecha(tela);
                TelaUi.Espera(() => tela.IsDisposed ? tela : null);
            }

            XElement[] operacoes = servico.ChamadasDe("Reports_Operacao");
            Assert.Equal(2, operacoes.Length);
            XElement insercao = operacoes[0];
            Assert.Equal(((int)'I').ToString(), ServicoFalso.Parametro(insercao, "tp"));
            Assert.Equal("85", ServicoFalso.Parametro(insercao, "sistema"));
            Assert.Equal(Classe, ServicoFalso.Parametro(insercao, "classe"));
            Assert.Equal("MODELO", ServicoFalso.Parametro(insercao, "chave"));
            Assert.Equal("Condomínios com assinatura", ServicoFalso.Parametro(insercao, "titulo"));
            // The stored template keeps its own source, now with the class's columns merged into it.
            XElement modelo = XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(ServicoFalso.Parametro(insercao, "Valor"))).TrimStart('\uFEFF'));
            Assert.Equal("ListaCondominios", (string)modelo.Element("ReportName"));
            Assert.Equal(new[] { "codigo,System.Int32", "nome,System.String" },
                modelo.Element("Dictionary").Element("DataSources").Element("Condominios").Element("Columns").Elements("value").Select(v => v.Value));

            // The imported variable, then the one added in the grid (the stored one, unchanged, is not sent).
            XElement[] variaveisGravadas = servico.ChamadasDe("Reports_Variaveis_Operacao");
            Assert.Equal(new[] { "usr_assinatura", "usr_sindico" }, variaveisGravadas.Select(v => ServicoFalso.Parametro(v, "nome")));
            Assert.All(variaveisGravadas, v => Assert.Equal("42", ServicoFalso.Parametro(v, "idReport")));
            Assert.Equal(((int)'I').ToString(), ServicoFalso.Parametro(variaveisGravadas[1], "tp"));
            Assert.Equal("Nome do síndico", ServicoFalso.Parametro(variaveisGravadas[1], "descricao"));

            XElement exclusao = operacoes[1];
            Assert.Equal(((int)'D').ToString(), ServicoFalso.Parametro(exclusao, "tp"));
            Assert.Equal("42", ServicoFalso.Parametro(exclusao, "id"));
            Assert.Contains("EXEC GLBSP_REPORTS_OPERACAO | @p_TP=D | @p_ID=42", servico.Comandos());

            // Audit: the variable, the import, the added variable and the deletion, under the class's name.
            XElement[] logs = servico.ChamadasDe("GravarLog");
            Assert.Equal(new[] { Classe, Classe, Classe, Classe }, logs.Select(l => ServicoFalso.Parametro(l, "Funcao")));
            Assert.Contains("Condomínios com assinatura", ServicoFalso.Parametro(logs[1], "Valor_anterior"));
            Assert.Contains("usr_sindico", ServicoFalso.Parametro(logs[2], "Valor_anterior"));
            Assert.Contains("Condomínios com assinatura", ServicoFalso.Parametro(logs[3], "Valor_anterior"));
        }

        [Fact]
        public void Editar_abre_o_editor_com_a_senha_pelo_ambiente()
        {
            // In place of GoRelatorio.exe: a script that writes the password it finds in its environment, then its arguments.
            string editor = Path.Combine(pasta, "editor");
            File.WriteAllText(editor, "#!/bin/sh\nprintf '%s\\n' \"$GORELATORIO_SENHA\" \"$@\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.out\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + editor).WaitForExit();
            servico.Resposta("GLBSP_REPORTS_LISTA", ServicoFalso.Tabela("Reports", "id:i,titulo,padrao:b", new object[] { 5, "Lista padrão", true }));
            servico.Resposta("FOLSP_FuncaoPermitada_Bool", ServicoFalso.Tabela("Funcao", "permite:i", new object[] { 1 }));
            servico.Resposta("GLBSP_REPORTS_VARIAVEIS_LISTA", ServicoFalso.Tabela("Variaveis", "id:i,nome,Valor_Padrao,Descricao,Tipo,Obrigatorio:b"));

            frmReports tela = TelaUi.Abre(() => new frmReports("Relatórios de condomínios", Classe, 85, "~/Condominio/Relatorios/frmRelCondominios.aspx"));
            Assert.Equal(new[] { "Lista padrão" }, Titulos(tela));
            typeof(frmReports).GetField("PathVisualizador", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tela, editor);
            TelaUi.Clica(tela, "btnEditar");
            TelaUi.Espera(() => File.Exists(editor + ".out") ? tela : null);

            string[] linhas = File.ReadAllLines(editor + ".out");
            Assert.Equal("segredo", linhas[0]);
            // The 10 arguments by position, the password's empty.
            Assert.Equal(new[] { "SIGADMComplementos", "0", "Lista padrão", servico.Endereco, "operador", "True", "5", "", "/sigadm", "cliente1" }, linhas.Skip(1));
        }
    }
}

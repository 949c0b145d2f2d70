/*
 * Drives frmModelosCheque through the main window against the fake ServicoFalso service, covering
 * four cheque-template actions: importing a .mrt file for a bank account, exporting a bank's
 * template to a file, opening the template editor, and deleting an account's laser template. Each
 * test instance logs in and creates a temp folder. Each test then queues service answers before
 * NaTela opens MDIPrincipal, selects the first grid rows and runs the test's steps. Afterwards the
 * test asserts on the recorded service calls, the database commands and the message texts that
 * NaTela returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TalsaRia.Global;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>frmModelosCheque (opened from the main menu) imports a .mrt cheque template for a bank account and stores it through wsTalsaRia.</summary>
    public class ModelosChequeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so the calls that ChamadasDe reports belong
        /// to that one test.
        /// </summary>
        private readonly ServicoFalso servico = new ServicoFalso();
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "modelos" + Guid.NewGuid().ToString("N"));

        public ModelosChequeTests()
        {
            servico.Login("85");
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            // ToArray takes a snapshot because closing a form changes Application.OpenForms during
            // the loop. Reverse closes later forms before the main window.
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            Directory.Delete(pasta, true);
            servico.Dispose();
        }

        /// <summary>
        /// Minimal report-template XML with two text fields and a report name. The tests look for
        /// these three strings after import (base64) and after export.
        /// </summary>
        private const string Mrt = "<?xml version=\"1.0\" encoding=\"utf-8\"?><StiSerializer version=\"1.02\" type=\"Net\" application=\"StiReport\">"
            + "<Dictionary><DataSources /><Variables /></Dictionary>"
            + "<Pages><Page1><Text>VALOR {Cheque.valor}</Text><Text>PAGUE A {Cheque.favorecido}</Text></Page1></Pages>"
            + "<ReportName>ChequeItau</ReportName></StiSerializer>";

        /// <summary>Opens the screen from the main menu, picks the first row of the grids (once listed), runs the steps, and gives the messages shown.</summary>
        private System.Collections.Generic.List<string> NaTela(string[] grades, Action<frmModelosCheque> passos)
        {
            // Both lists are answered before the screen opens, since its grids fill without any
            // click. Bank 341 and account 7 are the values later asserted as Banco and Conta.
            servico.Responde("BancosListaModeloCheque", ServicoFalso.Tabela("Bancos", "codBanco:i,nomeBanco,modelo_laser_jato:b,modelo_matricial:b",
                new object[] { 341, "BANCO ITAU", false, false }));
            servico.Responde("ListarContasBancariasModeloCheque", ServicoFalso.Tabela("Contas", "codigo:i,cod_agencia,nome_agencia,conta_corrente,modelo_laser_jato:b,modelo_matricial:b",
                new object[] { 7, "0123", "CENTRO", "45678-9", false, false }));

            // Any error the screen's thread raises fails the test.
            System.Collections.Generic.List<Exception> erros = new System.Collections.Generic.List<Exception>();
            System.Collections.Generic.List<string> textos;
            MDIPrincipal principal = TelaUi.Abre(() =>
            {
                // Subscribed inside the factory, so it is attached before the main window is built
                // and catches errors from the screen's first load.
                Application.ThreadException += (o, e) => { lock (erros) erros.Add(e.Exception); };
                return new MDIPrincipal(new[] { "85" });
            });
            // Every message box shown while the screen runs is answered OK and its text collected.
            // Disposing the Respostas ends this before the main window closes.
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(principal, t => DialogResult.OK))
            {
                TelaUi.Menu(principal, "mnuModelosCheque");
                frmModelosCheque tela = TelaUi.Form<frmModelosCheque>();
                foreach (string grade in grades)
                {
                    DataGridView g = (DataGridView)TelaUi.Controle(tela, grade);
                    // The grid fills asynchronously. Waiting for a first row keeps Rows[0] from
                    // being read on an empty grid.
                    TelaUi.Espera(() => TelaUi.Le(g, () => g.Rows.Count > 0) ? g : null);
                    TelaUi.Em(tela, () =>
                    {
                        // The selected first row is the bank or account that the buttons act on:
                        // bank 341 and account 7 in these tests.
                        if (!g.Rows[0].Selected) g.Rows[0].Selected = true;
                    });
                }
                passos(tela);
                // Errors are checked before the screen closes. Anything raised later goes into a
                // list that is no longer read.
                lock (erros) Assert.Empty(erros);
                // Closed while the answers run: whatever the closing grids raise stays in this test.
                TelaUi.Fecha(tela);
                TelaUi.Espera(() => tela.IsDisposed ? tela : null);
                // The pause gives message boxes raised while the screen closes time to be answered
                // and recorded before the texts are taken.
                System.Threading.Thread.Sleep(500);
                textos = respostas.Textos;
            }
            TelaUi.Fecha(principal);
            // Waiting for disposal keeps the main window from being left half-closed when Dispose
            // loops over the open forms.
            TelaUi.Espera(() => principal.IsDisposed ? principal : null);
            return textos;
        }

        [Fact]
        public void Modelo_importado_da_conta_e_gravado_no_servico()
        {
            string arquivo = Path.Combine(pasta, "itau.mrt");
            File.WriteAllText(arquivo, Mrt);
            servico.Aceita("Modelo_Cheque_ContaBancaria"); // no template stored yet: no overwrite question
            servico.Aceita("Grava_Modelo_Cheque");
            // The steps wait for exactly one GravarLog call as the sign that the save has
            // finished.
            servico.Responde("GravarLog", 1);

            var textos = NaTela(new[] { "rgBancos", "rgContas" }, tela =>
            {
                // This is the dot-matrix import of the account, asserted below as Matricial "true"
                // and the key MODELOCHEQUE_CONTA_MATRICIAL.
                TelaUi.Clica(tela, "btnImportarContaMatricial");
                TelaUi.Espera(() => TelaUi.Le(tela, () => TelaUi.Controle(tela, "pnlImportar").Visible) ? tela : null);
                TelaUi.Em(tela, () => tela.Controls.Find("txtArquivo", true).Single().Text = arquivo);
                TelaUi.Clica(tela, "btnImportar_Gravar");
                TelaUi.Espera(() => servico.ChamadasDe("GravarLog").Length == 1 ? tela : null);
                // The hidden import panel shows the screen is idle again before NaTela checks
                // errors and closes it.
                TelaUi.Espera(() => TelaUi.Le(tela, () => !TelaUi.Controle(tela, "pnlImportar").Visible) ? tela : null);
            });
            // A successful import shows no message box, unlike the export.
            Assert.Empty(textos);

            var grava = servico.ChamadasDe("Grava_Modelo_Cheque").Single();
            Assert.Equal("341", ServicoFalso.Parametro(grava, "Banco"));
            Assert.Equal("7", ServicoFalso.Parametro(grava, "Conta"));
            Assert.Equal("true", ServicoFalso.Parametro(grava, "Matricial"));
            Assert.Equal("cliente1", ServicoFalso.Parametro(grava, "identifCliente"));
            // The template travels base64-encoded. Decoding it as UTF-8 shows that the file's text
            // fields and name arrived intact.
            string modelo = Encoding.UTF8.GetString(Convert.FromBase64String(ServicoFalso.Parametro(grava, "Modelo")));
            Assert.Contains("VALOR {Cheque.valor}", modelo);
            Assert.Contains("PAGUE A {Cheque.favorecido}", modelo);
            Assert.Contains("ChequeItau", modelo);
            Assert.Equal("7", ServicoFalso.Parametro(servico.ChamadasDe("Modelo_Cheque_ContaBancaria").Single(), "Conta"));
            // Besides the service call, a database command updates the account's dot-matrix
            // template parameter for code 7.
            Assert.Contains("EXEC GLBSP_PARAMSISTEMA_OPERACAO | @p_Tp=U | @p_CODIGO=7 | @p_CHAVE=MODELOCHEQUE_CONTA_MATRICIAL", servico.Comandos());

            var log = servico.ChamadasDe("GravarLog").Single();
            Assert.Equal("ADM@ModeloCheque", ServicoFalso.Parametro(log, "Funcao"));
            // The log text carries the account number 45678-9 from the selected account row.
            Assert.Contains("45678-9", log.ToString());
        }

        [Fact]
        public void Modelo_do_banco_exportado_para_um_arquivo_mrt()
        {
            servico.Responde("Modelo_Cheque_Banco", Encoding.UTF8.GetBytes(Mrt));

            var textos = NaTela(new[] { "rgBancos" }, tela =>
            {
                TelaUi.Clica(tela, "btnExportarBanco");
                TelaUi.Espera(() => TelaUi.Le(tela, () => TelaUi.Controle(tela, "pnlExportar").Visible) ? tela : null);
                TelaUi.Em(tela, () =>
                {
                    // The name is typed with spaces around it, yet the file is read back as
                    // itau.mrt. So the screen trims the name and adds the .mrt extension.
                    tela.Controls.Find("txtNomeArquivo", true).Single().Text = " itau ";
                    tela.Controls.Find("txtPasta", true).Single().Text = pasta;
                });
                TelaUi.Clica(tela, "btnOkExp");
                TelaUi.Espera(() => TelaUi.Le(tela, () => !TelaUi.Controle(tela, "pnlExportar").Visible) ? tela : null);
            });

            Assert.Equal(new[] { "Modelo exportado com sucesso." }, textos);
            Assert.Equal("341", ServicoFalso.Parametro(servico.ChamadasDe("Modelo_Cheque_Banco").Single(), "banco"));
            string modelo = File.ReadAllText(Path.Combine(pasta, "itau.mrt"));
            Assert.Contains("VALOR {Cheque.valor}", modelo);
            Assert.Contains("ChequeItau", modelo);
        }

        [Fact]
        public void Editor_do_modelo_do_banco_recebe_a_senha_pelo_ambiente()
        {
            // In place of GoRelatorio.exe: a script that writes the password it finds in its environment, then its arguments.
            string editor = Path.Combine(pasta, "editor");
            // The script writes to a .tmp file and renames it, so the .out file appears only when
            // complete and the wait never reads a partial file.
            File.WriteAllText(editor, "#!/bin/sh\nprintf '%s\\n' \"$GORELATORIO_SENHA\" \"$@\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.out\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + editor).WaitForExit();

            NaTela(new[] { "rgBancos" }, tela =>
            {
                // The private PathVisualizador field is pointed at the script through reflection,
                // so the button starts it in place of the editor.
                typeof(frmModelosCheque).GetField("PathVisualizador", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tela, editor);
                TelaUi.Clica(tela, "btnEditarBancoLaserJato");
                TelaUi.Espera(() => File.Exists(editor + ".out") ? tela : null);
            });

            string[] linhas = File.ReadAllLines(editor + ".out");
            Assert.Equal("segredo", linhas[0]);
            // The 14 arguments by position: the password's is empty; the bank, account 0 and laser come before it.
            string[] argumentos = linhas.Skip(1).ToArray();
            // Of the 14 arguments, positions 2 to 7 are not checked. Positions 8 to 13 are
            // compared with 341, 0, False, the empty password slot, the application name and the
            // client identifier.
            Assert.Equal(14, argumentos.Length);
            Assert.Equal(new[] { "SIGADMComplementos", "1", "341", "0", "False", "", "/sigadm", "cliente1" },
                argumentos.Take(2).Concat(argumentos.Skip(8)));
            // The password reaches the editor only through its environment.
            Assert.DoesNotContain("segredo", argumentos);
        }

        [Fact]
        public void Modelo_laser_da_conta_excluido_e_registrado_no_log()
        {
            servico.Aceita("ExcluiModeloCheque");
            servico.Responde("GravarLog", 1);

            var textos = NaTela(new[] { "rgBancos", "rgContas" }, tela =>
            {
                TelaUi.Clica(tela, "btnExcluirContaLaserJato");
                TelaUi.Espera(() => servico.ChamadasDe("GravarLog").Length == 1 ? tela : null);
            });

            // No message box appears when the template is deleted.
            Assert.Empty(textos);
            var exclui = servico.ChamadasDe("ExcluiModeloCheque").Single();
            Assert.Equal("7", ServicoFalso.Parametro(exclui, "Conta"));
            Assert.Equal("false", ServicoFalso.Parametro(exclui, "Matricial"));
            // The delete also clears the account's laser parameter, MODELOCHEQUE_CONTA, with an
            // empty value and an empty image.
            Assert.Contains("EXEC GLBSP_PARAMSISTEMA_OPERACAO | @p_Tp=U | @p_CODIGO=7 | @p_CHAVE=MODELOCHEQUE_CONTA | @p_VALOR= | @p_IMAGEM=", servico.Comandos());
            // The operation is sent as the character code of 'D', which is 68.
            Assert.Equal(((int)'D').ToString(), ServicoFalso.Parametro(servico.ChamadasDe("GravarLog").Single(), "Operacao"));
        }
    }
}

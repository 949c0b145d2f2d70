/*
 * Drives the cheque screens of the Condomínio (85), Gerencial (88) and Imóveis (90) modules
 * through the main window against a fake service, with the cheque printer set to a unique port
 * whose output is written to a text file. The constructor logs in and swaps in that printer
 * setting, keeping the old lines; Dispose closes every open form, deletes the output file and puts
 * the old setting back. Emite and ChequeAvulso register every service answer first, then open the
 * menu, fill fields on the screen's thread, click and wait on recorded calls. The tests then check
 * the recorded calls, the SQL commands and the printed text.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GoCheque;
using TalsaRia.Condominio.Pagar.Pagamentos;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>The payables chosen on a module's emission screen (opened from the main menu) are printed one cheque after another on the cheque printer.</summary>
    public class ChequesTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so each test gets its own fake service,
        /// which Dispose closes.
        /// </summary>
        private readonly ServicoFalso servico = new ServicoFalso();
        private readonly Config config = new Config();
        /// <summary>
        /// A random port name per test gives a separate output file, config.Pasta plus the port
        /// plus ".txt".
        /// </summary>
        private readonly string porta = "COMT" + Guid.NewGuid().ToString("N").Substring(0, 6);
        /// <summary>
        /// The printer setting found before the test; an empty array means there was none, and
        /// Dispose then deletes the file instead of rewriting it.
        /// </summary>
        private readonly string[] anterior;

        public ChequesTests()
        {
            servico.Login("85");
            anterior = config.LeConfig_Impressora();
            // The printer is pointed at the test's port, which is where Emite and ChequeAvulso
            // later read what was printed.
            config.GravarConfig_Impressora(Impressoras.EpsonTMU950D.ToString(), "", porta, "N", "1", "8", "9600");
        }

        public void Dispose()
        {
            // A screen left open by a failed step asks before it closes: it is answered, so that the failure is reported.
            MDIPrincipal principal = Application.OpenForms.OfType<MDIPrincipal>().FirstOrDefault();
            // A null using is allowed, so without a main window no question is answered; forms
            // close newest first so child screens go before their owners.
            using (principal != null ? new TelaUi.Respostas(principal, t => DialogResult.Yes) : null)
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            string arq = Path.Combine(config.Pasta, porta + ".txt");
            if (File.Exists(arq)) File.Delete(arq);
            // An empty setting means there was no file before, so the one this test wrote is
            // removed.
            if (anterior.Length == 0) File.Delete(Path.Combine(config.Pasta, "ConfigImpressora.txt"));
            else File.WriteAllLines(Path.Combine(config.Pasta, "ConfigImpressora.txt"), anterior);
            servico.Dispose();
        }

        /// <summary>
        /// Issues two payables from the module's emission screen (opened from the main menu) and prints them on
        /// its print screen, answering the screens' questions; returns what the cheque printer received. With fichas, the
        /// copies' question is answered yes: the payment slips of both payments are shown in the report viewer.
        /// </summary>
        private string Emite<TEmissao, TImpressao>(string sistema, string menu, string processa, string sufixo, bool fichas = false)
            where TEmissao : Form where TImpressao : Form
        {
            // Two payables with ids 501 and 502, both of bank 1 and the same city, are what the
            // emission screen will process.
            servico.Responde(processa, ServicoFalso.Tabela("Cheques", "id:i,favorecido,valor:d,banco:i,cidade",
                new object[] { 501, "ANA PAGADORA", 1234.56m, 1, "SAO PAULO" },
                new object[] { 502, "BETO FORNECEDOR", 78.9m, 1, "SAO PAULO" }));
            servico.Responde("ListaParametrosValor", new object[0]);
            servico.Responde("ValidaImpressaoCheque" + sufixo, true);
            // Each confirmation returns the next copy number, 901 and then 902, which the final
            // message lists as "901 até 902".
            int copia = 900;
            servico.Responde("Confirma_Emissao_Cheque" + sufixo, r => ++copia);
            servico.Aceita("GravarLogChq" + sufixo);
            servico.Responde("ProximoCheque", r => new object[] { "A", (int.Parse(ServicoFalso.Parametro(r, "numero")) + 1).ToString() });
            servico.Aceita("LiberaContaBancaria_Cheque" + sufixo);
            // Only with fichas are the payment slips answered, because only then is the copies
            // question answered yes.
            if (fichas)
                servico.Resposta("CNDSP_FICHAS_PAGAMENTOS", ServicoFalso.Tabela("Logotipo", "logo"), ServicoFalso.Tabela("Copia", "copia:i", new object[] { 1 }),
                    ServicoFalso.Tabela("Pagamentos", "cheque,favorecido,valor:d,historico",
                        new object[] { "100", "ANA PAGADORA", 1234.56m, "CONDOMINIO 12" }, new object[] { "101", "BETO FORNECEDOR", 78.9m, "CONDOMINIO 12" }),
                    ServicoFalso.Tabela("ContaBancaria", "conta:i", new object[] { 4 }));

            MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { sistema }));
            TelaUi.Menu(principal, menu);
            TEmissao emissao = TelaUi.Form<TEmissao>();
            // An empty printer field means the screen has not yet read its printer setting, so
            // nothing is typed before that.
            TelaUi.Espera(() => TelaUi.Le(emissao, () => emissao.Controls.Find("txtImpressora", true).Single().Text) != "" ? emissao : null);
            // Controls are changed only on the screen's own thread, through TelaUi.Em.
            TelaUi.Em(emissao, () =>
            {
                emissao.Controls.Find("txtContaBancaria", true).Single().Text = "3";
                emissao.Controls.Find("txtContraContaBancaria", true).Single().Text = "4";
            });
            // && binds tighter than ?:, so the "Processados cheques" question gets No only without
            // fichas; otherwise any text ending in "?" gets Yes and any other message gets OK.
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(principal, t => t.StartsWith("Processados cheques") && !fichas ? DialogResult.No : t.EndsWith("?") ? DialogResult.Yes : DialogResult.OK))
            {
                TelaUi.Clica(emissao, "btnProcessar");
                TImpressao impressao = TelaUi.Form<TImpressao>();
                TelaUi.Em(impressao, () =>
                {
                    impressao.Controls.Find("txtSerie", true).Single().Text = "A";
                    impressao.Controls.Find("txtNumeroCheque", true).Single().Text = "100";
                });
                // The first print uses number 100; the second waits until the next number was
                // asked once and the field shows 101.
                TelaUi.Clica(impressao, "btnImprimir");
                TelaUi.Espera(() => servico.ChamadasDe("ProximoCheque").Length == 1 && TelaUi.Le(impressao, () => impressao.Controls.Find("txtNumeroCheque", true).Single().Text) == "101" ? impressao : null);
                TelaUi.Clica(impressao, "btnImprimir");
                if (fichas)
                {
                    // The report viewer is found as the only form with a txtRelatorio control.
                    Form relatorio = TelaUi.Form<Form>(f => f.Controls.Find("txtRelatorio", true).Length == 1);
                    string texto = TelaUi.Le(relatorio, () => relatorio.Controls.Find("txtRelatorio", true).Single().Text);
                    TelaUi.Fecha(relatorio);
                    Assert.Contains("100 ANA PAGADORA", texto);
                    Assert.Contains("101 BETO FORNECEDOR", texto);
                }
                // Releasing the account ends the run, and the print screen then hides itself.
                TelaUi.Espera(() => servico.ChamadasDe("LiberaContaBancaria_Cheque" + sufixo).Length == 1 ? impressao : null);
                TelaUi.Espera(() => TelaUi.Le(emissao, () => !impressao.Visible) ? impressao : null);
                Assert.Contains(respostas.Textos, t => t.StartsWith("Processados cheques com as seguintes numerações de cópias:\n901 até 902"));
            }
            // Confirmations come in print order, one per cheque number.
            Assert.Equal(new[] { "100", "101" }, servico.ChamadasDe("Confirma_Emissao_Cheque" + sufixo).Select(c => ServicoFalso.Parametro(c, "numero")).ToArray());
            // The suffix picks the procedure prefix: "_GER" gives GER, "IMV" gives IMV and ""
            // gives CND.
            string sigla = sufixo == "_GER" ? "GER" : sufixo == "IMV" ? "IMV" : "CND";
            // The logged account is 4, the value typed in txtContraContaBancaria, and the cheque
            // is the last one, 101.
            Assert.Contains("EXEC " + sigla + "SP_LOG_IMPRESSAO_CHEQUE | @p_ContaBancaria=4 | @p_Serie=A | @p_Cheque=101", servico.Comandos());
            return File.ReadAllText(Path.Combine(config.Pasta, porta + ".txt"));
        }

        private static void CadaChequeImpresso(string impresso)
        {
            // Splitting on the bank header gives one more piece than it occurs, so exactly two
            // cheques were printed.
            Assert.Equal(2, impresso.Split(new[] { "BANCO 001" }, StringSplitOptions.None).Length - 1);
            // Amounts are printed Brazilian style: 1234.56 as "1.234,56" and 78.9 as "78,90".
            Assert.Contains("VALOR 1.234,56", impresso);
            Assert.Contains("FAVORECIDO ANA PAGADORA", impresso);
            Assert.Contains("VALOR 78,90", impresso);
            Assert.Contains("FAVORECIDO BETO FORNECEDOR", impresso);
            // Only the city and the two-digit day are checked; the month name is not.
            Assert.Contains("SAO PAULO, " + DateTime.Today.Day.ToString("00") + " DE ", impresso);
        }

        [Fact]
        public void Dois_pagamentos_saem_em_dois_cheques_na_impressora()
        {
            // Condomínio is the only run with fichas, so it alone checks the payment slips in the
            // report viewer.
            CadaChequeImpresso(Emite<frmPEmissaoCheques, frmPImpressaoCheque>("85", "mnuEmissaoCheques", "ProcessaEmissaoCheque", "", true));
        }

        /// <summary>The same run in the Gerencial module.</summary>
        [Fact]
        public void Gerencial_dois_pagamentos_em_dois_cheques()
        {
            // Without fichas, the "Processados cheques" question is answered No and no slips are
            // shown.
            CadaChequeImpresso(Emite<TalsaRia.Gerencial.Pagar.Pagamentos.frmPEmissaoChequesGER, TalsaRia.Gerencial.Pagar.Pagamentos.frmPImpressaoChequeGER>("88", "mnuEmissaoChequesGER", "ProcessaEmissaoCheque_GER", "_GER"));
        }

        /// <summary>The same run in the Imóveis module.</summary>
        [Fact]
        public void Imoveis_dois_pagamentos_em_dois_cheques()
        {
            CadaChequeImpresso(Emite<TalsaRia.Imoveis.Pagar.Pagamentos.frmPEmissaoChequesImv, TalsaRia.Imoveis.Pagar.Pagamentos.frmPImpressaoChequeImv>("90", "mnuEmissaoChequesImv", "ProcessaEmissaoChequeIMV", "IMV"));
        }

        /// <summary>
        /// On the module's single-cheque screen (opened from the main menu), Lançamentos opens the list of entries; after
        /// Filtrar the two entries of one payee are ticked one by one in the grid (a click on each check box) and Imprimir
        /// prints one cheque for their sum. Returns what the cheque printer received.
        /// </summary>
        private string ChequeAvulso<TEmissao, TAvulso>(string sistema, string menu, string sufixo) where TEmissao : Form where TAvulso : Form
        {
            servico.Responde("ListaParametrosValor", new object[0]);
            servico.Responde("IniciaImpressaoChequeAvulso" + sufixo, ServicoFalso.Tabela("Cheque", "id:i,banco:i,cidade", new object[] { 700, 1, "SAO PAULO" }));
            // Two unticked entries of one payee, 100 and 23.45, whose sum 123.45 must become the
            // single cheque.
            servico.Responde("ChequeAvulso_Lista" + sufixo, ServicoFalso.Tabela("Lista", "incluir:b,nrolancto:i,valor:d,favorecido",
                new object[] { false, 11, 100m, "CARLA SERVICOS" }, new object[] { false, 12, 23.45m, "CARLA SERVICOS" }));
            servico.Aceita("Atualiza_Cheque_Aux");
            servico.Aceita("Atualiza_Lanctos_Cheque_Aux");
            servico.Responde("ValidaImpressaoCheque" + sufixo, true);
            servico.Responde("Cheque_Avulso_Verifica_Saldo", "");
            // A fixed copy number, since only one cheque is confirmed.
            servico.Responde("Confirma_Emissao_Cheque" + sufixo, 950);
            servico.Aceita("GravarLogChq" + sufixo);
            servico.Aceita("LiberaContaBancaria_Cheque" + sufixo);

            MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { sistema }));
            TelaUi.Menu(principal, menu);
            TEmissao emissao = TelaUi.Form<TEmissao>();
            TelaUi.Espera(() => TelaUi.Le(emissao, () => emissao.Controls.Find("txtImpressora", true).Single().Text) != "" ? emissao : null);
            TelaUi.Em(emissao, () =>
            {
                emissao.Controls.Find("txtContaBancaria", true).Single().Text = "4";
                emissao.Controls.Find("txtSerie", true).Single().Text = "A";
                emissao.Controls.Find("txtNumeroCheque", true).Single().Text = "200";
            });
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(principal, t => t.EndsWith("?") ? DialogResult.Yes : DialogResult.OK))
            {
                TelaUi.Clica(emissao, "btnLancamentos");
                TAvulso avulso = TelaUi.Form<TAvulso>();
                TelaUi.Clica(avulso, "btnFiltrar");
                TelaUi.Espera(() => servico.ChamadasDe("ChequeAvulso_Lista" + sufixo).Length == 1 ? avulso : null);
                DataGridView lista = (DataGridView)TelaUi.Controle(avulso, "rgvLista");
                // The grid is filled asynchronously, so cells are clicked only once both rows are
                // there.
                TelaUi.Espera(() => TelaUi.Le(lista, () => lista.Rows.Count) == 2 ? lista : null);
                TelaUi.CliqueNaCelula(lista, 0, "incluir");
                TelaUi.CliqueNaCelula(lista, 1, "incluir");
                TelaUi.Clique(TelaUi.Controle(avulso, "btnImprimir"));
                TelaUi.Espera(() => servico.ChamadasDe("LiberaContaBancaria_Cheque" + sufixo).Length == 1 ? avulso : null);
            }
            // The sum reaches the service in invariant format, 100 + 23.45 = "123.45", unlike the
            // printed "123,45".
            Assert.Equal("123.45", ServicoFalso.Parametro(servico.ChamadasDe("Atualiza_Cheque_Aux").Single(), "valor"));
            // Each ticked entry is linked to the cheque in row order.
            Assert.Equal(new[] { "11", "12" }, servico.ChamadasDe("Atualiza_Lanctos_Cheque_Aux").Select(c => ServicoFalso.Parametro(c, "nrolancto")).ToArray());
            Assert.Equal("200", ServicoFalso.Parametro(servico.ChamadasDe("Confirma_Emissao_Cheque" + sufixo).Single(), "numero"));
            string impresso = File.ReadAllText(Path.Combine(config.Pasta, porta + ".txt"));
            // One header means both entries went on a single cheque.
            Assert.Equal(1, impresso.Split(new[] { "BANCO 001" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("VALOR 123,45", impresso);
            Assert.Contains("FAVORECIDO CARLA SERVICOS", impresso);
            return impresso;
        }

        /// <summary>A single cheque of the condominium module, for the payables ticked on frmImpressaoChequeAvulso.</summary>
        [Fact]
        public void Cheque_avulso_de_dois_lancamentos_do_mesmo_favorecido()
        {
            string impresso = ChequeAvulso<frmEmissaoChequeAvulso, frmImpressaoChequeAvulso>("85", "mnuChequeAvulso", "");
            Assert.Contains("SAO PAULO, " + DateTime.Today.Day.ToString("00") + " DE ", impresso);
        }

        /// <summary>The same in the Gerencial module: its list screen opens from Lançamentos and the Gerencial account is released.</summary>
        [Fact]
        public void Gerencial_cheque_avulso_de_dois_lancamentos()
        {
            ChequeAvulso<TalsaRia.Gerencial.Pagar.Pagamentos.frmEmissaoChequeAvulsoGER, TalsaRia.Gerencial.Pagar.Pagamentos.frmImpressaoChequeAvulsoGER>("88", "mnuChequeAvulsoGER", "_GER");
            // The Gerencial account is released by the GERSP procedure, and the unsuffixed call is
            // never made.
            Assert.Contains("EXEC GERSP_LIBERA_CONTABANCARIA_CHEQUE | @p_ContaBancaria=4", servico.Comandos());
            Assert.Empty(servico.ChamadasDe("LiberaContaBancaria_Cheque"));
        }

        /// <summary>A confirmation that the server refuses keeps the printed cheque on screen; printing it again confirms and logs it.</summary>
        [Fact]
        public void Confirmacao_recusada_mantem_o_cheque_na_tela()
        {
            // One payable, so a single cheque is printed and retried.
            servico.Responde("ProcessaEmissaoCheque", ServicoFalso.Tabela("Cheques", "id:i,favorecido,valor:d,banco:i,cidade",
                new object[] { 501, "ANA PAGADORA", 1234.56m, 1, "SAO PAULO" }));
            servico.Responde("ListaParametrosValor", new object[0]);
            servico.Responde("ValidaImpressaoCheque", true);
            int tentativas = 0;
            servico.Responde("Confirma_Emissao_Cheque", r => { if (Interlocked.Increment(ref tentativas) == 1) throw new InvalidOperationException("Servidor indisponível"); return 901; });
            servico.Aceita("GravarLogChq");
            servico.Aceita("LiberaContaBancaria_Cheque");

            MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { "85" }));
            TelaUi.Menu(principal, "mnuEmissaoCheques");
            frmPEmissaoCheques emissao = TelaUi.Form<frmPEmissaoCheques>();
            TelaUi.Espera(() => TelaUi.Le(emissao, () => emissao.Controls.Find("txtImpressora", true).Single().Text) != "" ? emissao : null);
            TelaUi.Em(emissao, () =>
            {
                emissao.Controls.Find("txtContaBancaria", true).Single().Text = "3";
                emissao.Controls.Find("txtContraContaBancaria", true).Single().Text = "4";
            });
            // The singular "Processado cheque" question is answered No; other questions get Yes
            // and messages OK.
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(principal, t => t.StartsWith("Processado cheque") ? DialogResult.No : t.EndsWith("?") ? DialogResult.Yes : DialogResult.OK))
            {
                TelaUi.Clica(emissao, "btnProcessar");
                frmPImpressaoCheque impressao = TelaUi.Form<frmPImpressaoCheque>();
                TelaUi.Em(impressao, () =>
                {
                    impressao.Controls.Find("txtSerie", true).Single().Text = "A";
                    impressao.Controls.Find("txtNumeroCheque", true).Single().Text = "100";
                });
                Button imprimir = (Button)TelaUi.Controle(impressao, "btnImprimir");
                TelaUi.Clica(impressao, "btnImprimir");
                // After the refused confirmation the screen stays visible with Imprimir enabled
                // again, which is the state waited for.
                TelaUi.Espera(() => Volatile.Read(ref tentativas) == 1 && TelaUi.Le(impressao, () => imprimir.Enabled && impressao.Visible) ? impressao : null);
                // Nothing is released and the number stays at 100, so the same cheque can be
                // printed again.
                Assert.Empty(servico.ChamadasDe("LiberaContaBancaria_Cheque"));
                Assert.Equal("100", TelaUi.Le(impressao, () => impressao.Controls.Find("txtNumeroCheque", true).Single().Text));

                TelaUi.Clica(impressao, "btnImprimir");
                // The second print confirms, logs and releases the account, ending the run.
                TelaUi.Espera(() => servico.ChamadasDe("LiberaContaBancaria_Cheque").Length == 1 ? impressao : null);
                Assert.Contains(respostas.Textos, t => t.StartsWith("Processado cheque com a seguinte numeração de cópia: 901"));
            }
            Assert.Equal(new[] { "100" }, servico.ChamadasDe("Confirma_Emissao_Cheque").Select(c => ServicoFalso.Parametro(c, "numero")).ToArray());
            // The log names cheque 100, the number that was printed twice.
            Assert.Contains("EXEC CNDSP_LOG_IMPRESSAO_CHEQUE | @p_ContaBancaria=4 | @p_Serie=A | @p_Cheque=100", servico.Comandos());
        }

        [Fact]
        public void Sem_conta_bancaria_nada_e_processado()
        {
            // No service answers are registered and no account is typed, so the screen has to stop
            // at its own check.
            MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { "85" }));
            TelaUi.Menu(principal, "mnuEmissaoCheques");
            frmPEmissaoCheques emissao = TelaUi.Form<frmPEmissaoCheques>();
            TelaUi.Espera(() => TelaUi.Le(emissao, () => emissao.Controls.Find("txtImpressora", true).Single().Text) != "" ? emissao : null);
            using (TelaUi.Respostas respostas = new TelaUi.Respostas(principal, t => DialogResult.OK))
            {
                TelaUi.Clica(emissao, "btnProcessar");
                // Waits for the first message the screen shows.
                TelaUi.Espera(() => respostas.Textos.Count > 0 ? respostas : null);
                Assert.Equal(new[] { "Informe o código da conta bancária." }, respostas.Textos);
            }
            // The check stops processing before the service is called.
            Assert.Empty(servico.ChamadasDe("ProcessaEmissaoCheque"));
        }
    }
}

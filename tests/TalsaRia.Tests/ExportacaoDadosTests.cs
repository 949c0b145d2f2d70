/*
 * Drives the NFS-e export screen and its lot list through the main MDI window, against the fake
 * web service ServicoFalso and a local NFS-e server. Each test first registers canned answers,
 * keyed by stored procedure or service method. It then drives the forms through TelaUi and finally
 * asserts on the recorded calls, the logged SQL commands and what the server received. Every test
 * instance gets its own service session and its own temporary folder, and Dispose tears both down.
 * Answers must be registered before the screen asks for them, because the screen reads them as
 * soon as a field or button triggers it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using TalsaRia.NotasFiscais.Relatorio;
using Xunit;

namespace TalsaRia.Tests
{
    /// <summary>
    /// The NFS-e export screen (Notas Fiscais → Exportação de dados) sends the company's RPS of the period
    /// through GarviRix's GerarNfse to the prefecture stand-in (Ginfes), and its lot list (frmConsultaLotesRps)
    /// shows the lots wsTalsaRia holds.
    /// </summary>
    public class ExportacaoDadosTests : IDisposable
    {
        /// <summary>
        /// These values come from GarviRix.Tests.PrestadorNfse, so the company data given here
        /// matches the certificate and the notes that the same helper builds.
        /// </summary>
        private const string Cnpj = GarviRix.Tests.PrestadorNfse.Cnpj;
        private const string Ccm = GarviRix.Tests.PrestadorNfse.Ccm;
        private const string RazaoSocial = GarviRix.Tests.PrestadorNfse.RazaoSocial;
        private const string SaoCaetanoGinfes = GarviRix.Tests.PrestadorNfse.CodIbge;

        private readonly ServicoFalso servico = new ServicoFalso();
        /// <summary>
        /// The Guid's "N" format gives 32 hex digits with no dashes, so each test instance writes
        /// into a folder of its own.
        /// </summary>
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "nfse" + Guid.NewGuid().ToString("N"));

        public ExportacaoDadosTests()
        {
            // Opens the service session under "89", the same code the main window is given when
            // the tests open it.
            servico.Login("89");
            Directory.CreateDirectory(pasta);
            // Every test in the class can see this one-row company list; company 7 is the code the
            // tests type in txtEmpresa.
            servico.Resposta("NFSSP_EMPRESAS_LISTA", ServicoFalso.Tabela("Empresas", "codigo:i,razao_social,cod_ibge", new object[] { 7, RazaoSocial, SaoCaetanoGinfes }));
        }

        public void Dispose()
        {
            // Forms are closed newest first so dialogs and child screens go before their owners.
            // ToArray takes a snapshot because closing a form changes OpenForms while it is being
            // enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray()) TelaUi.Fecha(f);
            servico.Dispose();
            // A failed delete is ignored so that a leftover file cannot fail a test that has
            // already passed.
            try { Directory.Delete(pasta, true); } catch (Exception) { }
        }

        [Fact]
        public void Exportacao_envia_o_lote_rps_a_prefeitura_e_grava_o_protocolo()
        {
            using (servers.NfseServidor prefeitura = new servers.NfseServidor())
            {
                // The certificate is created under the test's own folder, which Dispose removes.
                X509Certificate2 certificado = GarviRix.Tests.PrestadorNfse.Certificado(pasta);
                // This is null until the screen is found, and the NotasFiscais_Lista handler
                // captures the variable itself. That order holds because the handler only runs
                // after btnProcessar, by which time tela has been assigned.
                frmExportacaoDados tela = null;

                // What wsTalsaRia reads for GerarNfse: the company, its RPS of the period, the new lot's id.
                servico.Resposta("NFSSP_EMPRESASDADOS_LISTA", ServicoFalso.Tabela("empresa", "codigo,cod_ibge,cnpj,ccm,razao_social", new object[] { "7", SaoCaetanoGinfes, Cnpj, Ccm, RazaoSocial }));
                // The 15 is the lot number the server must receive and the company's new last lot.
                // Each array is one RPS: its number, the taker's name, document and value (comma
                // decimal) and the service description.
                servico.Resposta("NFSSP_EXPORTACAO_DADOS_LISTA", GarviRix.Tests.PrestadorNfse.Notas(15,
                    new[] { "101", "CLIENTE UM LTDA", "22333444000155", "150,00", "Consultoria em sistemas" }, new[] { "102", "Maria da Silva", "12345678909", "80,50", "Suporte tecnico" }));
                // The procedure answers with the generated lot id 55, the id the RPS update is
                // expected to use.
                servico.Resposta("NFSSP_LOTESRPS_OPERACAO", ServicoFalso.Tabela("lote", "p_OUT:i", new object[] { 55 }));
                servico.Responde("NotasFiscais_Lista", r =>
                {
                    // The user picks the company's certificate in the selection dialog once the RPS are read
                    // (a dialog Mono does not have): it is handed to the GerarNfse the screen is running.
                    object nfse = typeof(frmExportacaoDados).GetField("oNfse", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tela);
                    nfse.GetType().GetField("_Certificado", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(nfse, certificado);
                    return null;
                });
                // The prefecture's address is a system parameter, encrypted as GarviRix reads it.
                string url = (string)Type.GetType("FenvaNor.CryptorEngine, GarviRix", true).GetMethod("Encrypt").Invoke(null, new object[] { prefeitura.Url + "ginfes", true });
                servico.Responde("ListaParametrosValor", new object[] { "WEBSERVICE_GINFES", url });
                // The audit call answers 1; the function name it records is checked at the end of
                // the test.
                servico.Responde("GravarLog", 1);

                MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { "89" }));
                TelaUi.Menu(principal, "mnuExportacaoDados");
                tela = TelaUi.Form<frmExportacaoDados>();

                // The user types the company and leaves the field: its name comes from wsTalsaRia; the period is today.
                DigitaEmpresa(tela, "txtEmpresa", "txtDataIni");
                // The wait returns the form only once the name field shows the company's name, so
                // the click below never comes before the lookup has finished.
                TelaUi.Espera(() => TelaUi.Le(tela, () => TelaUi.Controle(tela, "txtNomeEmpresa").Text) == RazaoSocial ? tela : null);
                TelaUi.Clica(tela, "btnProcessar");

                // The box appears once the send has finished, and its text has to carry the
                // protocol the server issued.
                string aviso = FechaMessageBox();

                // Single fails the test if the server received no lot or more than one.
                servers.NfseServidor.Lote lote = prefeitura.Lotes.Values.Single();
                Assert.Equal("15", lote.NumeroLote);
                Assert.Equal(Cnpj, lote.Cnpj);
                // Both RPS have to arrive, and in the order the service listed them.
                Assert.Equal(new[] { "101", "102" }, lote.Notas.Select(n => n.NumeroRps).ToArray());
                Assert.Contains("Protocolo: " + lote.Protocolo, aviso);

                var lista = servico.ChamadasDe("NotasFiscais_Lista").Single();
                Assert.Equal("7", ServicoFalso.Parametro(lista, "empresa"));
                // Only the date part is compared, so the time the screen adds does not matter.
                Assert.Equal(DateTime.Today, DateTime.Parse(ServicoFalso.Parametro(lista, "dtini")).Date);
                Assert.Equal(DateTime.Today, DateTime.Parse(ServicoFalso.Parametro(lista, "dtfin")).Date);

                // The lot is recorded with the prefecture's protocol, its RPS are linked to it, the company's last lot is 15.
                string[] comandos = servico.Comandos().Split('\n');
                // The insert line must carry type I, the prefecture's protocol and the
                // comma-joined RPS numbers.
                Assert.Contains(comandos, l => l.StartsWith("EXEC NFSSP_LOTESRPS_OPERACAO") && l.Contains("@p_TP=I") && l.Contains("@p_PROTOCOLO=" + lote.Protocolo) && l.Contains("@p_LISTA_RPS=101,102"));
                // Links both RPS to the lot id 55 that the procedure returned.
                Assert.Contains(comandos, l => l.Contains("Update nfiscal Set LoteRpsId") && l.Contains("101") && l.Contains("102") && l.Contains("=55"));
                Assert.Contains(comandos, l => l.Contains("Update nfempres set ult_lote = 15 where codigo = 7"));
                Assert.Equal("NFS@ExportacaoDadosWs", ServicoFalso.Parametro(servico.ChamadasDe("GravarLog").Single(), "Funcao"));
            }
        }

        [Fact]
        public void Consulta_de_lotes_lista_os_lotes_da_empresa_e_salva_o_retorno_de_um()
        {
            // The return kept for lot 55 holds one NFS-e numbered 1, which is what the saved file
            // is checked for.
            string retorno = "<ConsultarLoteRpsResposta><ListaNfse><CompNfse><Nfse><Numero>1</Numero></Nfse></CompNfse></ListaNfse></ConsultarLoteRpsResposta>";
            // These are two lots of company 7: id 55 / protocol 1001 / lot 15, processed, and id
            // 56 / protocol 1002 / lot 16, with an error.
            DataTable lotes = ServicoFalso.Tabela("Lotes", "id:i,empresa:i,razao_social,protocolo,lote:i,data_envio,situacao:i,situacao_desc,rps_ids",
                new object[] { 55, 7, RazaoSocial, "1001", 15, DateTime.Today.ToString("dd/MM/yyyy"), 4, "Processado com sucesso", "101,102" },
                new object[] { 56, 7, RazaoSocial, "1002", 16, DateTime.Today.ToString("dd/MM/yyyy"), 3, "Processado com erro: E160", "103" });
            // The byte[] column is added after the table is built and only the first row gets
            // bytes, so the second lot has no stored return.
            lotes.Columns.Add("arq_xml", typeof(byte[]));
            lotes.Rows[0]["arq_xml"] = Encoding.UTF8.GetBytes(retorno);
            servico.Resposta("NFSSP_LOTESRPS_LISTA", lotes);

            MDIPrincipal principal = TelaUi.Abre(() => new MDIPrincipal(new[] { "89" }));
            TelaUi.Menu(principal, "mnuExportacaoDados");
            frmExportacaoDados exportacao = TelaUi.Form<frmExportacaoDados>();
            DigitaEmpresa(exportacao, "txtEmpresa", "txtDataIni");
            TelaUi.Espera(() => TelaUi.Le(exportacao, () => TelaUi.Controle(exportacao, "txtNomeEmpresa").Text) == RazaoSocial ? exportacao : null);
            // This button opens frmConsultaLotesRps with the company already typed on the export
            // screen.
            TelaUi.Clica(exportacao, "btnVerificarLotesPendentes");
            frmConsultaLotesRps tela = TelaUi.Form<frmConsultaLotesRps>();

            // The company comes from the export screen; the period is today, every situation.
            TelaUi.Clica(tela, "btnFiltrar");
            DataGridView grade = (DataGridView)TelaUi.Controle(tela, "rgLotes");
            TelaUi.Espera(() => TelaUi.Le(tela, () => grade.Rows.Count) == 2 ? tela : null);
            // Each row becomes "protocol description", for example "1001 Processado com sucesso".
            string[] situacoes = TelaUi.Le(tela, () => grade.Rows.Cast<DataGridViewRow>().Select(l => l.Cells["protocolo"].Value + " " + l.Cells["situacao_desc"].Value).ToArray());
            Assert.Contains("1001 Processado com sucesso", situacoes);
            Assert.Contains("1002 Processado com erro: E160", situacoes);
            Assert.Equal("7 - " + RazaoSocial, TelaUi.Le(tela, () => TelaUi.Controle(tela, "txtEmpresa").Text));
            var filtro = servico.ChamadasDe("LotesRps_Lista").Single();
            Assert.Equal("7", ServicoFalso.Parametro(filtro, "empresa"));
            Assert.Equal(DateTime.Today, DateTime.Parse(ServicoFalso.Parametro(filtro, "periodo_ini")).Date);
            // "false" means the filter asks for every situation, not only the pending ones.
            Assert.Equal("false", ServicoFalso.Parametro(filtro, "pendentes"));
            // The logged procedure call must carry company 7.
            Assert.Contains(servico.Comandos().Split('\n'), l => l.StartsWith("EXEC NFSSP_LOTESRPS_LISTA") && l.Contains("@p_EMPRESA=7"));

            // A double click on the processed lot saves the prefecture's return it keeps.
            string arquivo = Path.Combine(pasta, "lote15.xml");
            TelaUi.Em(tela, () =>
            {
                // The row is found by its protocol rather than its position, so a different grid
                // order does not change which lot is picked.
                DataGridViewRow linha = grade.Rows.Cast<DataGridViewRow>().Single(l => Convert.ToString(l.Cells["protocolo"].Value) == "1001");
                grade.ClearSelection();
                linha.Selected = true;
            });
            // BeginInvoke keeps the test thread free while the double click opens the modal save
            // dialog. OnDoubleClick is protected, so it is reached by reflection.
            tela.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grade, new object[] { EventArgs.Empty })));
            // The save dialog is found by its runtime type name once it is visible.
            Form salvar = TelaUi.Espera(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm"));
            TelaUi.Em(salvar, () =>
            {
                // The dialog's owner CommonDialog and its private file-name box and save button
                // are read by reflection; the path is typed and the button clicked.
                CommonDialog dialogo = (CommonDialog)salvar.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(salvar);
                ((Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialogo)).Text = arquivo;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialogo)).PerformClick();
            });
            Assert.Equal("Xml salvo com sucesso.", FechaMessageBox());
            // The file written must be the stored XML, whose single Numero is "1".
            Assert.Equal("1", System.Xml.Linq.XDocument.Load(arquivo).Root.Descendants("Numero").Single().Value);
            // The lot's return is fetched by id, so the last list call has to carry the selected
            // lot's id, 55.
            Assert.Equal("55", ServicoFalso.Parametro(servico.ChamadasDe("LotesRps_Lista").Last(), "id"));
        }

        /// <summary>A company code is typed in a field and the user moves on to the next one.</summary>
        private static void DigitaEmpresa(Form tela, string campo, string proximo)
        {
            // Runs on the form's thread. The form is activated so that focus changes take effect,
            // the code is typed, and the focus then moves on so that the field's leave handling
            // runs.
            TelaUi.Em(tela, () =>
            {
                tela.Activate();
                Control c = tela.Controls.Find(campo, true).Single();
                c.Focus();
                c.Text = "7";
                tela.Controls.Find(proximo, true).Single().Focus();
            });
        }

        /// <summary>Waits for the screen's plain message box, closes it and returns its text.</summary>
        private static string FechaMessageBox()
        {
            // This wait has a longer limit, 60, because the box only appears after the whole send.
            // The text is read from the form's private msgbox_text field, and setting DialogResult
            // to OK closes the box.
            Form caixa = TelaUi.Espera(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm"), 60);
            string texto = TelaUi.Le(caixa, () => (string)caixa.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(caixa));
            TelaUi.Em(caixa, () => caixa.DialogResult = DialogResult.OK);
            return texto;
        }
    }
}

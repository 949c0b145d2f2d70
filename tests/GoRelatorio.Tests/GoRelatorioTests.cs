/*
 * Runs the GoRelatorio entry point in-process against the Servicos web-service fake and checks the
 * commands it logged. Each test registers a canned table for each procedure or table name, then
 * calls Executar with an argument list. Executar starts Main on an STA thread and polls
 * Application.OpenForms for the designer form. If asked, it clicks the form's save button, then
 * closes it. The tests read the command log, one line per command, to see which procedures ran,
 * with which parameters and how often. Saved template bytes appear there as hex, so Hex converts
 * expected XML fragments to the same form. Parallel runs are off for the assembly because each run
 * resets static fields and uses the shared Application.OpenForms.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WebServices.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GoRelatorio.Tests
{
    // GoRelatorio.exe's Main opens frmStimul with the template read through the web
    // services; the designer's Save button and closing the window send it back.
    public class GoRelatorioTests
    {
        /// <summary>
        /// A minimal serialized template: one data source, Pagamentos, with a decimal column valor,
        /// one text bound to it, an empty variable list, and the report name the title assertions
        /// expect. Tests store its UTF-8 bytes as the template and later search the saved bytes for
        /// pieces of it.
        /// </summary>
        private const string Modelo =
            "<StiSerializer version=\"1.02\" type=\"Net\" application=\"StiReport\"><Dictionary><DataSources>" +
            "<Pagamentos><Name>Pagamentos</Name><NameInSource>Telmerix.Pagamentos</NameInSource><Columns><value>valor,System.Decimal</value></Columns></Pagamentos>" +
            "</DataSources><Variables /></Dictionary><Pages><Page1><Components><Text1><Text>{Pagamentos.valor}</Text></Text1></Components></Page1></Pages>" +
            "<ReportName>Fichas de Pagamento</ReportName></StiSerializer>";

        /// <summary>
        /// Runs Program.Main on its own thread; once frmStimul is up, clicks the designer's
        /// "Salvar" (when asked) and closes the window. Returns the form's title, or null when no
        /// window opened.
        /// </summary>
        private static string Executar(string[] args, bool salvar)
        {
            // Each run stands for a fresh GoRelatorio process: frmStimul leaves its
            // ClosingDesigner handler on the static designer events when it ends.
            foreach (FieldInfo evento in typeof(Stimulsoft.Report.StiOptions.Engine.GlobalEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                evento.SetValue(null, null);

            // Program is reached through reflection on an assembly loaded via a type it exposes.
            // Both public and non-public flags are given, so Main is found at either access level.
            MethodInfo main = typeof(GoRelatorio.App_Code.iModeloReports).Assembly
                .GetType("GoRelatorio.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            // ... and a short argument list leaves Program.Iniciar false.
            main.DeclaringType.GetField("Iniciar", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            // Holds any exception thrown by Main; Invoke wraps it in TargetInvocationException.
            // The Assert.Null after Join then fails with it.
            Exception erro = null;
            // IsBackground lets the test process exit even if Main never returns.
            var t = new Thread(() =>
            {
                try { main.Invoke(null, new object[] { args }); }
                catch (Exception ex) { erro = ex; }
            }) { IsBackground = true };
            // Windows Forms needs an STA thread for the designer and its message loop, and the
            // state must be set before Start.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();

            // Stays null unless the form was seen, which is what the short-argument test checks
            // for.
            string titulo = null;
            DateTime limite = DateTime.Now.AddSeconds(60);
            // Polls every 100 ms for up to 60 s. The loop also stops as soon as Main returns
            // without showing a window.
            while (t.IsAlive && DateTime.Now < limite)
            {
                // Matched by type name because the form class is not referenced at compile time.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "frmStimul");
                // BeginInvoke needs a created handle, and waiting for Visible means the designer
                // toolbar is already built.
                if (form != null && form.IsHandleCreated && form.Visible)
                {
                    // The title read, the click and the close run on the form's own UI thread.
                    // BeginInvoke only queues them, so this thread does not wait on the save.
                    form.BeginInvoke((Action)(() =>
                    {
                        titulo = form.Text;
                        if (salvar)
                        {
                            // Find with searchAll true searches nested controls, and Single
                            // expects exactly one strip with that name.
                            var barra = (ToolStrip)form.Controls.Find("tsStandard", true).Single();
                            barra.Items["btnSalvar"].PerformClick();
                        }
                        // Closing saves once more, which is why the first test counts two save
                        // commands.
                        form.Close();
                    }));
                    // Leaves after queueing once, so the close is never requested twice.
                    break;
                }
                Thread.Sleep(100);
            }
            // A modal box would keep Main running past the timeout, hence the message.
            Assert.True(t.Join(TimeSpan.FromSeconds(60)), "GoRelatorio did not end (a message box may be open)");
            Assert.Null(erro);
            return titulo;
        }

        /// <summary>A byte[] parameter as the SQL Server stand-in logs it (0x + hex) holds this text.</summary>
        private static string Hex(string texto)
        {
            // For example, "AB" gives bytes 41 and 42, then "41-42", then "4142": uppercase hex
            // with no separators, matching the logged form minus its 0x.
            return BitConverter.ToString(Encoding.UTF8.GetBytes(texto)).Replace("-", "");
        }

        private static int Vezes(string log, string texto)
        {
            // Counts matching lines, not occurrences, so a line holding the text twice counts
            // once.
            return log.Split('\n').Count(l => l.Contains(texto));
        }

        [Fact]
        public void Modo0_edita_o_modelo_de_relatorio_e_grava_pelo_wsReports()
        {
            using (var ws = new Servicos(s =>
            {
                // GLBSP_REPORTS_LISTA answers both reads: the template by id (first row) and the
                // class's "SP" rows, whose titles name the procedures that give the designer its data.
                s.Resposta("GLBSP_REPORTS_LISTA", Servicos.Tabela("Reports", new[] { "id", "valor", "titulo", "padrao", "classe", "sistema", "chave" },
                    new[] { typeof(int), typeof(byte[]), typeof(string), typeof(bool), typeof(string), typeof(int), typeof(string) },
                    new object[] { 42, Encoding.UTF8.GetBytes(Modelo), "Fichas de Pagamento", false, "ADM@FichasPagamentos", 85, "MODELO" },
                    new object[] { 43, null, "CNDSP_FICHAS_PAGAMENTO_REL", false, "ADM@FichasPagamentos", 85, "SP" }));
                // Answers the procedure named by the "SP" row's title; its table fills the
                // template's Pagamentos source.
                s.Resposta("CNDSP_FICHAS_PAGAMENTO_REL", Servicos.Tabela("Pagamentos", new[] { "valor" }, new[] { typeof(decimal) }, new object[] { 10.5m }));
                // Empty: no variables are registered for this template.
                s.Resposta("GLBSP_REPORTS_VARIAVEIS_LISTA", Servicos.Tabela("Variaveis", new[] { "nome", "tipo", "Valor_Padrao" },
                    new[] { typeof(string), typeof(string), typeof(string) }));
                // The save returns the same id, 42.
                s.Resposta("GLBSP_REPORTS_OPERACAO", Servicos.Tabela("Retorno", new[] { "p_ID" }, new[] { typeof(int) }, new object[] { 42 }));
                s.Resposta("GLB_LOG_OPERACAO", Servicos.Tabela("Retorno", new[] { "p_ID" }, new[] { typeof(int) }, new object[] { 1 }));
            }))
            {
                // Ten arguments with "0" as mode. The seventh, 42, is the template id that later
                // shows as @p_ID=42. The eighth is the password, given here directly.
                string titulo = Executar(new[] { "SIGADMComplementos", "0", "Fichas de Pagamento", ws.Url, "joao", "True", "42", "segredo", "SIGADM", "cliente01" }, true);

                Assert.Equal("Fichas de Pagamento", titulo);
                string log = ws.Comandos();
                Assert.Contains("EXEC GLBSP_REPORTS_LISTA | @p_ID=42", log);
                Assert.Contains("@p_CLASSE=ADM@FichasPagamentos | @p_CHAVE=SP", log);
                Assert.Contains("EXEC CNDSP_FICHAS_PAGAMENTO_REL", log);

                // Saved once by the button and once more on closing.
                Assert.Equal(2, Vezes(log, "EXEC GLBSP_REPORTS_OPERACAO"));
                // First picks the button's save. Both saves carry the same template, so checking
                // one of them is enough.
                string gravado = log.Split('\n').First(l => l.Contains("EXEC GLBSP_REPORTS_OPERACAO"));
                // The trailing " |" anchors each value to the end of its parameter: the operation
                // U, the id and the title.
                Assert.Contains("=U |", gravado);
                Assert.Contains("=42 |", gravado);
                Assert.Contains("=Fichas de Pagamento |", gravado);
                // The saved bytes still hold the loaded report name and data source, so the
                // designer wrote back the template it read.
                Assert.Contains(Hex("<ReportName>Fichas de Pagamento</ReportName>"), gravado);
                Assert.Contains(Hex("<Name>Pagamentos</Name>"), gravado);

                // Only one audit entry, even though two saves occurred.
                Assert.Equal(1, Vezes(log, "EXEC GLB_LOG_OPERACAO"));
                // System 85 and the class come from the template row and go into the audit entry.
                Assert.Contains("@P_SISTEMA=85 | @P_USUARIO=joao | @P_FUNCAO=ADM@FichasPagamentos", log);
            }
        }

        [Fact]
        public void Modo0_abre_o_modelo_sem_a_variavel_cadastrada_e_a_grava_ao_fechar()
        {
            // usr_Condominio is registered for the template but not yet in the stored template.
            using (var ws = new Servicos(s =>
            {
                s.Resposta("GLBSP_REPORTS_LISTA", Servicos.Tabela("Reports", new[] { "id", "valor", "titulo", "padrao", "classe", "sistema", "chave" },
                    new[] { typeof(int), typeof(byte[]), typeof(string), typeof(bool), typeof(string), typeof(int), typeof(string) },
                    new object[] { 42, Encoding.UTF8.GetBytes(Modelo), "Fichas de Pagamento", false, "ADM@FichasPagamentos", 85, "MODELO" },
                    new object[] { 43, null, "CNDSP_FICHAS_PAGAMENTO_REL", false, "ADM@FichasPagamentos", 85, "SP" }));
                s.Resposta("CNDSP_FICHAS_PAGAMENTO_REL", Servicos.Tabela("Pagamentos", new[] { "valor" }, new[] { typeof(decimal) }, new object[] { 10.5m }));
                s.Resposta("GLBSP_REPORTS_VARIAVEIS_LISTA", Servicos.Tabela("Variaveis", new[] { "nome", "tipo", "Valor_Padrao" },
                    new[] { typeof(string), typeof(string), typeof(string) }, new object[] { "usr_Condominio", "System.String", "" }));
                s.Resposta("GLBSP_REPORTS_OPERACAO", Servicos.Tabela("Retorno", new[] { "p_ID" }, new[] { typeof(int) }, new object[] { 42 }));
            }))
            {
                // Started as TalsaRia starts it: the password in the environment, its argument empty.
                Environment.SetEnvironmentVariable("GORELATORIO_SENHA", "segredo");
                // The eighth argument is empty, so the password comes from the environment
                // variable; finally clears it for later tests.
                try { Assert.Equal("Fichas de Pagamento", Executar(new[] { "SIGADMComplementos", "0", "Fichas de Pagamento", ws.Url, "joao", "True", "42", "", "SIGADM", "cliente01" }, false)); }
                finally { Environment.SetEnvironmentVariable("GORELATORIO_SENHA", null); }

                // With no click, only the close saves, so exactly one save line is expected.
                string gravado = ws.Comandos().Split('\n').Single(l => l.Contains("EXEC GLBSP_REPORTS_OPERACAO"));
                // The saved template now declares the registered variable with its type.
                Assert.Contains(Hex("usr_Condominio,System.String"), gravado);
            }
        }

        [Fact]
        public void Modo1_edita_o_modelo_de_cheque_da_conta_e_grava_pelo_wsTalsaRia()
        {
            using (var ws = new Servicos(s =>
            {
                // No template stored for the account or the bank (no GLBSP_PARAMSISTEMA_VALOR_LISTA
                // rows): the default laser template opens.
                s.Resposta("atbancos", Servicos.Tabela("Bancos", new[] { "codbanco", "nomebanco", "modelo_laser_jato", "modelo_matricial" },
                    new[] { typeof(int), typeof(string), typeof(int), typeof(int) }, new object[] { 341, "Itaú", 0, 0 }));
                // Account 7 has no model set (0 in both columns), like the bank above.
                s.Resposta("atbconta", Servicos.Tabela("Contas", new[] { "codigo", "cod_agencia", "nome_agencia", "conta_corrente", "modelo_laser_jato", "modelo_matricial" },
                    new[] { typeof(int), typeof(string), typeof(string), typeof(string), typeof(int), typeof(int) }, new object[] { 7, "0001", "Centro", "12345-6", 0, 0 }));
                s.Resposta("GLB_LOG_OPERACAO", Servicos.Tabela("Retorno", new[] { "p_ID" }, new[] { typeof(int) }, new object[] { 1 }));
            }))
            {
                // Started as TalsaRia starts it: the password in the environment, its argument empty.
                Environment.SetEnvironmentVariable("GORELATORIO_SENHA", "segredo");
                string titulo;
                try
                {
                    // Fourteen arguments with "1" as mode. Bank 341 and account 7 are the ninth
                    // and tenth; the eighth is an authentication URL, trailing space included.
                    titulo = Executar(new[] { "SIGADMComplementos", "1", "Modelo de Cheque", ws.Url, "joao", "true", "SIGADM",
                        ws.Url + "wsTelmerixAutentica.asmx ", "341", "7", "False", "", "SIGADM", "cliente01" }, true);
                }
                finally { Environment.SetEnvironmentVariable("GORELATORIO_SENHA", null); }

                Assert.Equal("Modelo de Cheque", titulo);
                string log = ws.Comandos();
                // The template is first looked up under the account's key.
                Assert.Contains("EXEC GLBSP_PARAMSISTEMA_VALOR_LISTA | @p_CODIGO=7 | @p_CHAVE=MODELOCHEQUE_CONTA", log);

                // Here a single save line is expected, though the button was clicked and the
                // window closed.
                string gravado = log.Split('\n').Single(l => l.Contains("EXEC GLBSP_PARAMSISTEMA_OPERACAO"));
                Assert.Contains("@p_Tp=U | @p_CODIGO=7 | @p_CHAVE=MODELOCHEQUE_CONTA |", gravado);
                // With nothing stored, the default laser template is saved: its report name and
                // its Dados source.
                Assert.Contains(Hex("<ReportName>Padrao_ImpressoraWindows</ReportName>"), gravado);
                Assert.Contains(Hex("<Name>Dados</Name>"), gravado);

                // The one audit entry names the cheque-model function, the bank as "code - name"
                // and the account number.
                string registro = log.Split('\n').Single(l => l.Contains("EXEC GLB_LOG_OPERACAO"));
                Assert.Contains("@P_FUNCAO=ADM@ModeloCheque", registro);
                Assert.Contains("341 - Itaú", registro);
                Assert.Contains("12345-6", registro);
            }
        }

        [Fact]
        public void Lista_de_argumentos_curta_termina_sem_janela()
        {
            // No answers are registered; none should be needed.
            using (var ws = new Servicos())
            {
                // Six arguments for mode 0, eleven for mode 1 and a single one: each must end
                // without a window.
                Assert.Null(Executar(new[] { "SIGADMComplementos", "0", "Fichas", ws.Url, "joao", "True" }, false));
                Assert.Null(Executar(new[] { "SIGADMComplementos", "1", "Cheque", ws.Url, "joao", "true", "SIGADM", ws.Url, "341", "7", "False" }, false));
                Assert.Null(Executar(new[] { "SIGADMComplementos" }, false));
                // An empty log shows no command was sent before Main returned.
                Assert.Equal("", ws.Comandos());
            }
        }
    }
}

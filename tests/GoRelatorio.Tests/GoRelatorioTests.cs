using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Telmerix.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GoRelatorio.Tests
{
    // G1 and G2: GoRelatorio.exe's Main opens frmStimul with the template read through the web
    // services; the designer's Save button and closing the window send it back.
    public class GoRelatorioTests
    {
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

            MethodInfo main = typeof(GoRelatorio.App_Code.iModeloReports).Assembly
                .GetType("GoRelatorio.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            Exception erro = null;
            var t = new Thread(() =>
            {
                try { main.Invoke(null, new object[] { args }); }
                catch (Exception ex) { erro = ex; }
            }) { IsBackground = true };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();

            string titulo = null;
            DateTime limite = DateTime.Now.AddSeconds(60);
            while (t.IsAlive && DateTime.Now < limite)
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "frmStimul");
                if (form != null && form.IsHandleCreated && form.Visible)
                {
                    form.BeginInvoke((Action)(() =>
                    {
                        titulo = form.Text;
                        if (salvar)
                        {
                            var barra = (ToolStrip)form.Controls.Find("tsStandard", true).Single();
                            barra.Items["btnSalvar"].PerformClick();
                        }
                        form.Close();
                    }));
                    break;
                }
                Thread.Sleep(100);
            }
            Assert.True(t.Join(TimeSpan.FromSeconds(60)), "GoRelatorio did not end (a message box may be open)");
            Assert.Null(erro);
            return titulo;
        }

        [Fact]
        public void Modo0_edita_o_modelo_de_relatorio_e_grava_pelo_wsReports()
        {
            using (var ws = new SoapLocal())
            {
                ws.Responder("Reports_Sel", p =>
                {
                    var dt = new DataTable("Reports");
                    dt.Columns.Add("valor", typeof(byte[]));
                    dt.Columns.Add("titulo");
                    dt.Columns.Add("padrao", typeof(bool));
                    dt.Columns.Add("classe");
                    dt.Columns.Add("sistema", typeof(int));
                    dt.Rows.Add(Encoding.UTF8.GetBytes(Modelo), "Fichas de Pagamento", false, "ADM@FichasPagamentos", 85);
                    return dt;
                });
                ws.Responder("Reports_Variaveis_Sel", p =>
                {
                    var dt = new DataTable("Variaveis");
                    dt.Columns.Add("nome");
                    dt.Columns.Add("tipo");
                    dt.Columns.Add("Valor_Padrao");
                    return dt;
                });
                ws.Responder("RetornaDataSetModelo", p =>
                {
                    var ds = new DataSet("Telmerix");
                    ds.Tables.Add("Table1").Columns.Add("valor", typeof(decimal));
                    return ds;
                });
                ws.Responder("Reports_Operacao", p => 1);
                ws.Responder("GravarLog", p => 1);

                string titulo = Executar(new[] { "SIGADMComplementos", "0", "Fichas de Pagamento", ws.Url, "joao", "True", "42", "segredo", "SIGADM", "cliente01" }, true);

                Assert.Equal("Fichas de Pagamento", titulo);
                var pedidos = ws.Pedidos;
                SoapLocal.Pedido sel = pedidos.First(p => p.Operacao == "Reports_Sel");
                Assert.Equal("/wsReports.asmx", sel.Caminho);
                Assert.Equal("42", sel.Parametro("id"));
                Assert.Equal("joao", sel.Autenticacao("Usuario"));
                Assert.Equal("cliente01", sel.Parametro("identifCliente"));

                // Saved once by the button and once more on closing.
                var gravacoes = pedidos.Where(p => p.Operacao == "Reports_Operacao").ToList();
                Assert.Equal(2, gravacoes.Count);
                SoapLocal.Pedido gravado = gravacoes[0];
                Assert.Equal(((int)'U').ToString(), gravado.Parametro("tp"));
                Assert.Equal("42", gravado.Parametro("id"));
                Assert.Equal("Fichas de Pagamento", gravado.Parametro("titulo"));
                string mrt = Encoding.UTF8.GetString(Convert.FromBase64String(gravado.Parametro("Valor")));
                Assert.Contains("<ReportName>Fichas de Pagamento</ReportName>", mrt);
                Assert.Contains("<Name>Pagamentos</Name>", mrt);

                SoapLocal.Pedido log = pedidos.Single(p => p.Operacao == "GravarLog");
                Assert.Equal("/wsTalsaRia.asmx", log.Caminho);
                Assert.Equal("ADM@FichasPagamentos", log.Parametro("Funcao"));
                Assert.Equal("85", log.Parametro("Sistema"));
            }
        }

        [Fact]
        public void Modo1_edita_o_modelo_de_cheque_da_conta_e_grava_pelo_wsTalsaRia()
        {
            using (var ws = new SoapLocal())
            {
                // No template stored for the account or the bank: the default laser template opens.
                ws.Responder("Modelo_Cheque_ContaBancaria", p => null);
                ws.Responder("Modelo_Cheque_Banco", p => null);
                ws.Responder("Grava_Modelo_Cheque", p => null);
                ws.Responder("BancosListaModeloCheque", p =>
                {
                    var dt = new DataTable("Bancos");
                    dt.Columns.Add("codBanco", typeof(int));
                    dt.Columns.Add("nomeBanco");
                    dt.Rows.Add(341, "Itaú");
                    return dt;
                });
                ws.Responder("ListarContasBancariasModeloCheque", p =>
                {
                    var dt = new DataTable("Contas");
                    foreach (string c in new[] { "codigo", "cod_agencia", "nome_agencia", "conta_Corrente" }) dt.Columns.Add(c);
                    dt.Rows.Add("7", "0001", "Centro", "12345-6");
                    return dt;
                });
                ws.Responder("GravarLog", p => 1);

                string titulo = Executar(new[] { "SIGADMComplementos", "1", "Modelo de Cheque", ws.Url, "joao", "true", "SIGADM",
                    ws.Url + "wsTelmerixAutentica.asmx ", "341", "7", "False", "segredo", "SIGADM", "cliente01" }, true);

                Assert.Equal("Modelo de Cheque", titulo);
                var pedidos = ws.Pedidos;
                Assert.Equal("7", pedidos.First(p => p.Operacao == "Modelo_Cheque_ContaBancaria").Parametro("Conta"));

                SoapLocal.Pedido gravado = pedidos.Single(p => p.Operacao == "Grava_Modelo_Cheque");
                Assert.Equal("/wsTalsaRia.asmx", gravado.Caminho);
                Assert.Equal("341", gravado.Parametro("Banco"));
                Assert.Equal("7", gravado.Parametro("Conta"));
                Assert.Equal("false", gravado.Parametro("Matricial"));
                string mrt = Encoding.UTF8.GetString(Convert.FromBase64String(gravado.Parametro("Modelo")));
                Assert.Contains("<ReportName>Padrao_ImpressoraWindows</ReportName>", mrt);
                Assert.Contains("<Name>Dados</Name>", mrt);

                SoapLocal.Pedido log = pedidos.Single(p => p.Operacao == "GravarLog");
                Assert.Equal("ADM@ModeloCheque", log.Parametro("Funcao"));
                Assert.Contains("341 - Itaú", log.Parametro("Valor_anterior"));
                Assert.Contains("12345-6", log.Parametro("Valor_anterior"));
            }
        }

        [Fact]
        public void Lista_de_argumentos_curta_termina_sem_janela()
        {
            using (var ws = new SoapLocal())
            {
                Assert.Null(Executar(new[] { "SIGADMComplementos", "0", "Fichas", ws.Url, "joao", "True" }, false));
                Assert.Null(Executar(new[] { "SIGADMComplementos", "1", "Cheque", ws.Url, "joao", "true", "SIGADM", ws.Url, "341", "7", "False" }, false));
                Assert.Null(Executar(new[] { "SIGADMComplementos" }, false));
                Assert.Empty(ws.Pedidos);
            }
        }
    }
}

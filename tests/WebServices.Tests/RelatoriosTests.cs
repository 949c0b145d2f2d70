/*
 * Checks report templates and their data through SyraNor.Reports against a fake service primed
 * with canned procedure results. The first test lists a template, saves new bytes and a title for
 * it and writes a designer log entry. The second builds the designer's DataSet from the rows with
 * key SP, each naming a procedure whose result becomes one table. Results are compared with the
 * primed rows and with the parameter text in the command log.
 */
using System;
using System.Data;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>
    /// A report template listed and saved through SyraNor.Reports → wsReports → SyvaVia.Reports,
    /// and the designer's closing log through SyraNor.GoLOG → wsTalsaRia → GoLOG.
    /// </summary>
    public class RelatoriosTests
    {
        [Fact]
        public void Modelo_de_relatorio_e_listado_e_gravado()
        {
            byte[] modelo = { 1, 2, 3 };
            // The valor column holds the template bytes, which Reports_Sel must hand back
            // unchanged.
            using (Servicos ws = new Servicos(s => s.Resposta("GLBSP_REPORTS_LISTA",
                Servicos.Tabela("Reports", new[] { "id", "titulo", "classe", "sistema", "padrao", "valor" },
                    new[] { typeof(int), typeof(string), typeof(string), typeof(int), typeof(bool), typeof(byte[]) },
                    new object[] { 7, "Fichas", "frmPImpressaoCheque", 85, true, modelo }))))
            {
                // Set directly instead of through Conectar; the SyraNor.Reports and GoLOG calls
                // below are given no address or credentials of their own.
                SyraNor.Parametros.Path_AdministracaoWeb = ws.Url;
                SyraNor.Parametros.Usuario = "operador";
                SyraNor.Parametros.Senha = "segredo";
                SyraNor.Parametros.ApplicationName = "/";
                SyraNor.Parametros.IdentifCliente = "cliente1";

                SyraNor.Reports reports = new SyraNor.Reports();
                DataTable lista = reports.Reports_Sel(null, 85, "frmPImpressaoCheque", string.Empty, false);
                Assert.Equal(1, lista.Rows.Count);
                Assert.Equal("Fichas", lista.Rows[0]["titulo"]);
                Assert.Equal(modelo, (byte[])lista.Rows[0]["valor"]);

                // The saved bytes appear in the log as the hexadecimal literal checked below, and
                // the new title as plain text.
                reports.Reports_Alterar(7, new byte[] { 9, 8 }, "Fichas novas", 2);
                // Only the procedure name and the form name of this log entry are asserted below.
                new SyraNor.GoLOG().Gravar(true, 85, "operador", "frmStimul", 'U', "<b>Fichas novas</b>", "");

                string log = ws.Comandos();
                Assert.Contains("EXEC GLBSP_REPORTS_LISTA", log);
                Assert.Contains("@p_CLASSE=frmPImpressaoCheque", log);
                Assert.Contains("0x0908", log);
                Assert.Contains("Fichas novas", log);
                Assert.Contains("EXEC GLB_LOG_OPERACAO", log);
                Assert.Contains("frmStimul", log);
            }
        }

        /// <summary>
        /// The designer's data: the class's "SP" rows name procedures; each one's result becomes a table
        /// of the "Telmerix" DataSet (wsReports.RetornaDataSetModelo, wsTalsaRia.CriarDataBase).
        /// </summary>
        [Fact]
        public void Dados_do_modelo_vem_das_procedures_da_classe()
        {
            using (Servicos ws = new Servicos(s =>
            {
                // Both rows share the class and the key SP, and their titulo values are the
                // procedure names, so two rows give two tables in this order.
                s.Resposta("GLBSP_REPORTS_LISTA", Servicos.Tabela("Reports", new[] { "id", "titulo", "classe", "chave" },
                    new[] { typeof(int), typeof(string), typeof(string), typeof(string) },
                    new object[] { 1, "CNDSP_FICHAS_PAGAMENTO_REL", "ADM@FichasPagamentos", "SP" }, new object[] { 2, "CNDSP_FICHAS_CONTAS_REL", "ADM@FichasPagamentos", "SP" }));
                s.Resposta("CNDSP_FICHAS_PAGAMENTO_REL", Servicos.Tabela("T", new[] { "favorecido", "valor" }, new[] { typeof(string), typeof(decimal) }, new object[] { "Elevadores Sul", 1250.40m }));
                s.Resposta("CNDSP_FICHAS_CONTAS_REL", Servicos.Tabela("T", new[] { "conta" }, new[] { typeof(int) }, new object[] { 4 }));
            }))
            {
                ws.Conectar();

                DataSet ds = new SyraNor.Reports().RetornaDataSetModelo("ADM@FichasPagamentos");
                Assert.Equal("Telmerix", ds.DataSetName);
                // Table order follows the SP rows: the first table holds the payment row, the
                // second the account row.
                Assert.Equal(2, ds.Tables.Count);
                Assert.Equal(1250.40m, ds.Tables[0].Rows[0]["valor"]);
                Assert.Equal(4, ds.Tables[1].Rows[0]["conta"]);

                // Listing with key SP and no system returns the same two rows, which CriarDataBase
                // then turns into tables.
                DataTable sps = new SyraNor.Reports().Reports_Sel(null, null, "ADM@FichasPagamentos", "SP", false);
                // Built by hand so CriarDataBase is called on the service directly instead of
                // through SyraNor.Reports.
                SyraNor.wsTalsaRia.wsTalsaRia proxy = new SyraNor.wsTalsaRia.wsTalsaRia { Url = ws.Url + "wsTalsaRia.asmx", AutenticaWsValue = new SyraNor.wsTalsaRia.AutenticaWs { Usuario = "operador", Senha = SolvaDex.CryptorEngine.Encrypt("segredo", true) } };
                DataSet criado = proxy.CriarDataBase(sps, "cliente1", "operador");
                Assert.Equal(2, criado.Tables.Count);
                Assert.Equal("Elevadores Sul", criado.Tables[0].Rows[0]["favorecido"]);

                // Confirms that the SP listing passed both the class and the key to
                // GLBSP_REPORTS_LISTA.
                Assert.Contains("@p_CLASSE=ADM@FichasPagamentos | @p_CHAVE=SP", ws.Comandos());
            }
        }
    }
}

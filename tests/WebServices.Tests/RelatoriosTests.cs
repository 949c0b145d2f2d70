using System;
using System.Data;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>
    /// T8/G1: a report template listed and saved through SyraNor.Reports → wsReports → SyvaVia.Reports,
    /// and the designer's closing log through SyraNor.GoLOG → wsTalsaRia → GoLOG.
    /// </summary>
    public class RelatoriosTests
    {
        [Fact]
        public void Modelo_de_relatorio_e_listado_e_gravado()
        {
            byte[] modelo = { 1, 2, 3 };
            using (Servicos ws = new Servicos(s => s.Resposta("GLBSP_REPORTS_LISTA",
                Servicos.Tabela("Reports", new[] { "id", "titulo", "classe", "sistema", "padrao", "valor" },
                    new[] { typeof(int), typeof(string), typeof(string), typeof(int), typeof(bool), typeof(byte[]) },
                    new object[] { 7, "Fichas", "frmPImpressaoCheque", 85, true, modelo }))))
            {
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

                reports.Reports_Alterar(7, new byte[] { 9, 8 }, "Fichas novas", 2);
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
    }
}

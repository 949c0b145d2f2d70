using System.Data;
using System.IO;
using System.Text;
using Stimulsoft.Report;
using Xunit;

namespace ObteRa.Tests
{
    /// <summary>
    /// Põe um descritor (Processo) na fila de solicitações do stand-in e o executa pelo
    /// SolicitacaoProcess do SyvaVia, como a página de relatório faz (com outros descritores, a fila
    /// tem várias solicitações).
    /// </summary>
    public static class Fila
    {
        public static SolicitacaoProcess Executar(Ambiente amb, Processo descritor, string classe, params Processo[] outros)
        {
            var fila = new DataTable("t");
            fila.Columns.Add("objeto", typeof(byte[]));
            fila.Columns.Add("id", typeof(int));
            fila.Columns.Add("GOMINIO", typeof(int));
            fila.Rows.Add(Serializa.SerializaObjeto(descritor), 41, 0);
            foreach (Processo outro in outros)
                fila.Rows.Add(Serializa.SerializaObjeto(outro), 41 + fila.Rows.Count, 0);
            amb.Resposta("FOLSP_SolicitacaoObj_lista", fila);

            // Caminho absoluto: numa pasta relativa, o Mono cria a pasta de "temp\<pasta>" com a '\' no nome.
            string aplicacao = Path.Combine(Path.GetFullPath(amb.Pasta), "app") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(aplicacao + "temp");
            var processo = new SolicitacaoProcess("maria", classe, aplicacao);
            // O log do processamento (GoLOG) pede o usuário autenticado da aplicação web.
            processo.NaoGerarLOG = true;
            processo.LeSolicitacoes();
            processo.ProcessaLista();
            return processo;
        }

        /// <summary>O relatório da solicitação única exportado em PDF; devolve o texto do PDF.</summary>
        public static string Pdf(SolicitacaoProcess processo)
        {
            StiReport relatorio = Assert.IsType<StiReport>(processo.ReportCR);
            byte[] pdf = new SyvaVia.StimulReportProcess(relatorio).ExportaPdf();
            string texto = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
            Assert.StartsWith("%PDF", texto);
            return texto;
        }
    }
}

namespace ObteRa.Tests
{
    public static class Relatorio
    {
        /// <summary>O relatório devolvido por Imprimir() exportado em PDF; devolve o texto do PDF.</summary>
        public static string Pdf(object relatorio)
        {
            var rel = Xunit.Assert.IsType<Stimulsoft.Report.StiReport>(relatorio);
            byte[] pdf = new SyvaVia.StimulReportProcess(rel).ExportaPdf();
            string texto = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
            Xunit.Assert.StartsWith("%PDF", texto);
            return texto;
        }
    }
}

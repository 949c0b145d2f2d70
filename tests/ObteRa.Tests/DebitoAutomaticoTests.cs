/*
 * Tests reading an automatic debit return file. Fixed-width 150-character records are built by
 * Registro, and canned responses stand in for the tables and procedures the process reads. The
 * first test runs the reading process, forces pending finalizers before exporting, and checks the
 * lot, the insert, the write-off and the file-registration commands, plus the occurrences PDF. The
 * second test queues two summary requests and expects a zip that holds two PDFs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;

namespace ObteRa.Tests
{
    // Retorno de débito automático — leitura pelo BancosTelmerix, lote de baixa, recibos do lote e baixa.
    public class DebitoAutomaticoTests
    {
        /// <summary>
        /// Pairs of (1-based position, value) are written into a line of spaces. For example, (3,
        /// "0000000123456") fills indexes 2 through 14. A value that runs past tamanho makes CopyTo
        /// throw.
        /// </summary>
        private static string Registro(int tamanho, params object[] posValores)
        {
            char[] l = new string(' ', tamanho).ToCharArray();
            for (int i = 0; i < posValores.Length; i += 2)
            {
                string v = posValores[i + 1].ToString();
                // Each position must be a boxed int for the cast to work; subtracting 1 turns it
                // into a 0-based index.
                v.CopyTo(0, l, (int)posValores[i] - 1, v.Length);
            }
            return new string(l);
        }

        [Fact]
        public void Debitos_efetuados_entram_num_lote_e_sao_baixados()
        {
            // The parsed values and the asserted texts depend on the pt-BR culture of the current
            // thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            // The records are a header "A", two details "F" and a trailer "Z", joined by CRLF with
            // a final CRLF. The first detail carries the value 000000015075 (150,75), code "00"
            // and number 00004521 (receipt 4521). The second carries code "01", and the assertions
            // expect only one receipt in the lot.
            string retorno = string.Join("\r\n",
                Registro(150, 1, "A2", 3, "0000000123456", 43, "008", 66, "20261218", 74, "000042", 82, "DEBITO AUTOMATICO"),
                Registro(150, 1, "F", 45, "20261218", 56, "000000015075", 68, "00", 70, "00004521", 96, "000000000200"),
                Registro(150, 1, "F", 45, "20261218", 56, "000000009900", 68, "01", 70, "00004522"),
                Registro(150, 1, "Z")) + "\r\n";

            using (var amb = new Ambiente())
            {
                amb.Resposta("atbconta", Ambiente.Tabela("t", new[] { "bx_data_detal" }, new object[] { "0" }));
                amb.Resposta("CNDSP_LOTES_BAIXA_OPERACAO", Ambiente.Tabela("t", new[] { "p_LOTE" }, new object[] { "12" }));
                amb.Resposta("cndrecib", Ambiente.Tabela("t", new[] { "nro_bancario", "tipo_ficha" }, new object[] { "000123", "1" }));
                amb.Resposta("GSG_ARQUIVOS_RETORNO_OPERACAO", Ambiente.Tabela("t", new[] { "P_id_Out" }, new object[] { "31" }));
                // The seven tables answer by position: index 2 names lot 12, and index 3 holds the
                // occurrence line that must reach the PDF.
                amb.Resposta("CNDSP_OCORRENCIAS_BAIXA", Ambiente.Tabela("t0", new[] { "x" }), Ambiente.Tabela("t1", new[] { "x" }),
                    Ambiente.Tabela("t2", new[] { "lote" }, new object[] { "12" }),
                    Ambiente.Tabela("t3", new[] { "lote", "recibo", "valor", "ocorrencia" }, new object[] { "12", "4521", "150,75", "Baixado" }),
                    Ambiente.Tabela("t4", new[] { "x" }), Ambiente.Tabela("t5", new[] { "x" }), Ambiente.Tabela("t6", new[] { "x" }));

                // The value 33 shows up below as @p_banco, and 7 as @p_CONTA_BANCARIA.
                var descritor = new LeituraDebitoAutomatico(new DateTime(2026, 12, 18), new DateTime(2026, 12, 19), 33, 150, retorno, "DEB1812.RET", "maria", 42, 7);
                var processo = new LeituraDebitoAutomaticoProcess(descritor, amb.StringConexao, 85, "maria");
                var arquivos = processo.Imprimir();
                // O processo do relatório de ocorrências já não é alcançável: seu finalizador roda antes da exportação.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // An absolute path makes the occurrences PDF land in the test folder, where it is
                // searched for below.
                descritor.DiretorioGerado = System.IO.Path.GetFullPath(amb.Pasta);
                processo.GerarPdf();

                string[] cmds = amb.Comandos();
                Assert.Contains(cmds, c => c.StartsWith("EXEC CNDSP_LOTES_BAIXA_OPERACAO | @p_TP=I | @p_LOTE=NULL | @p_DATA=2026-12-19 00:00:00 | @p_CONTA_BANCARIA=7") && c.Contains("@p_QTDE_RECIBOS=1"));
                // The inserted row ties lot 12 (from the canned lot response) and receipt 4521 to
                // the value 150.75 and the bank number 000123 (from the cndrecib response).
                Assert.Contains(cmds, c => c.StartsWith("SQL set dateformat dmy insert into sgrecbxa") && c.EndsWith("Select 12, 1, 4521, '18/12/2026 00:00:00', '150.75', '000123', 1, 0"));
                Assert.Contains("EXEC CNDSP_BAIXA_RECIBOS_PROCESSA | @p_LOTES=12 | @p_CONCILIACAO=False | @p_PJBANK=False | @p_USUARIO=maria", cmds);
                Assert.Contains(cmds, c => c.StartsWith("EXEC GSG_ARQUIVOS_RETORNO_OPERACAO | @P_tipo_arq=3 | @p_arquivo=DEB1812.RET | @p_banco=33"));
                Assert.Equal(2, arquivos.Count);
                // Single requires exactly one occurrences PDF in the folder.
                string ocorrencias = System.IO.Directory.GetFiles(descritor.DiretorioGerado, "RelOcorrenciasBaixa_*.pdf").Single();
                // ISO-8859-1 maps each PDF byte to one character, so plain text in the file can be
                // found.
                Assert.Contains("Lote 12 recibo 4521 Baixado 150,75", System.IO.File.ReadAllText(ocorrencias, System.Text.Encoding.GetEncoding("ISO-8859-1")));
            }
        }

        // Duas solicitações do resumo na fila: cada uma vai para um PDF (GerarPdf numa instância nova).
        [Fact]
        public void Dois_resumos_do_debito_na_fila_geram_dois_pdfs()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            // Here the file has a single detail record between the header and the trailer.
            string retorno = string.Join("\r\n",
                Registro(150, 1, "A2", 3, "0000000123456", 43, "008", 66, "20261218", 74, "000042", 82, "DEBITO AUTOMATICO"),
                Registro(150, 1, "F", 45, "20261218", 56, "000000015075", 68, "00", 70, "00004521", 96, "000000000200"),
                Registro(150, 1, "Z")) + "\r\n";

            using (var amb = new Ambiente())
            {
                var primeiro = new ResumoRetornoDebAutomatico(new DateTime(2026, 12, 18), new DateTime(2026, 12, 19), 33, 150, retorno, "DEB1812A.RET", "maria");
                var segundo = new ResumoRetornoDebAutomatico(new DateTime(2026, 12, 18), new DateTime(2026, 12, 19), 33, 150, retorno, "DEB1812B.RET", "maria");
                // The second request is passed as an extra descriptor, so the queue holds two
                // rows.
                SolicitacaoProcess processo = Fila.Executar(amb, primeiro, "CND@ResumoRetornoDebAutomatico", segundo);

                Assert.NotNull(processo.ArquivoZipGerado);
                // The zip is produced under app/temp inside the test folder.
                string zip = System.IO.Path.Combine(amb.Pasta, "app", "temp", processo.ArquivoZipGerado);
                using (var arquivo = new System.IO.Compression.ZipArchive(System.IO.File.OpenRead(zip)))
                    Assert.Equal(2, arquivo.Entries.Count(e => e.Name.EndsWith(".pdf")));
            }
        }
    }
}

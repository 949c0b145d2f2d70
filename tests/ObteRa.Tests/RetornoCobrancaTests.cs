/*
 * Drives the collection-return flow from end to end over the Ambiente test environment. A fixed
 * 400-column return file is built in memory and handed to the summary descriptor or to the
 * recovery process. The assertions then read the generated PDF text, the zip, the saved file or
 * the logged commands. The summaries run through Fila.Executar under a function key, while the lot
 * write-off and the direct recovery call their classes straight away. Answers registered with
 * Resposta are set up before each run, since the run is what issues the queries they answer.
 * RetornoSafra is also the expected content of the recovered file, so changing it changes both
 * sides of those checks.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using ObteRaProcess;
using Xunit;

namespace ObteRa.Tests
{
    // Retorno de cobrança — leitura pelo BancosTelmerix, resumo em PDF, baixa dos lotes e
    // recuperação do arquivo guardado.
    public class RetornoCobrancaTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with pt-BR formatting;
        /// that is why the summaries show 152,75 and not 152.75. The culture is not put back
        /// afterwards.
        /// </summary>
        public RetornoCobrancaTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        }

        /// <summary>
        /// Builds one fixed-width record: a line of spaces of the given length, then each
        /// (position, value) pair copies the value's text starting at that 1-based column. For
        /// example, Registro(400, 109, "06") puts '0' at index 108 and '6' at index 109. Positions
        /// must be boxed ints and the pairs complete, and a value running past the end makes CopyTo
        /// throw.
        /// </summary>
        private static string Registro(int tamanho, params object[] posValores)
        {
            char[] l = new string(' ', tamanho).ToCharArray();
            for (int i = 0; i < posValores.Length; i += 2)
            {
                string v = posValores[i + 1].ToString();
                // The minus one turns the layout's 1-based column into an array index; a later
                // pair overwrites an earlier one where they overlap.
                v.CopyTo(0, l, (int)posValores[i] - 1, v.Length);
            }
            return new string(l);
        }

        // Safra CNAB 400: liquidação (06) do recibo 4521 e rejeição (03) do 4522.
        private static string RetornoSafra()
        {
            // Header, two detail records and trailer are joined by CRLF, with a final CRLF, and
            // the recovery tests compare against this exact string, line breaks included. The
            // 13-digit amounts carry two implied decimals, so "0000000015275" at column 254 is the
            // only field that reads 152,75, the amount the summary line shows.
            return string.Join("\r\n",
                Registro(400, 1, "02RETORNO01COBRANCA", 77, "422SAFRA", 95, "181226", 395, "000001"),
                Registro(400, 1, "1", 23, "000123456", 55, "00004521", 63, "000123456", 108, "1", 109, "06", 111, "181226",
                    153, "0000000015075", 176, "0000000000250", 228, "0000000000000", 241, "0000000000000", 254, "0000000015275",
                    267, "0000000000200", 296, "191226", 395, "000002"),
                Registro(400, 1, "1", 55, "00004522", 105, "001", 108, "1", 109, "03", 153, "0000000009900", 395, "000003"),
                Registro(400, 1, "9", 395, "000004")) + "\r\n";
        }

        [Fact]
        public void Retorno_lido_pelo_banco_gera_o_resumo_em_pdf_pela_fila()
        {
            // The origin answer names only receipt 4522, the rejected one.
            using (var amb = new Ambiente())
            {
                amb.Resposta("GLBSP_ORIGEM_BOLETO_RESUMO", Ambiente.Tabela("t", new[] { "recibo", "origem" }, new object[] { "4522", "Condominio 12" }));
                var descritor = new ResumoRetornoCobranca(new DateTime(2026, 12, 18), new DateTime(2026, 12, 19), 422, 400, RetornoSafra(), "CB181201.RET", "maria", null);
                string pdf = Fila.Pdf(Fila.Executar(amb, descritor, "CND@ResumoRetornoCobranca"));

                // The settled count, its amount, the rejected count and the file name must all sit
                // on one summary line.
                Assert.Contains("1 liquidacao 152,75 / 1 rejeicao - CB181201.RET", pdf);
                // EndsWith "@p_Lista=4522" fails for a list such as 4521,4522, so only the
                // rejected receipt may go into the list.
                Assert.Contains(amb.Comandos(), c => c.StartsWith("SQL Insert sglista (chave,numero)") && c.EndsWith("@p_Lista=4522"));
                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC GLBSP_ORIGEM_BOLETO_RESUMO"));
            }
        }

        // Duas solicitações na fila: cada resumo vai para um PDF (GerarPdf), e a fila os compacta num zip.
        [Fact]
        public void Dois_resumos_na_fila_geram_dois_pdfs()
        {
            using (var amb = new Ambiente())
            {
                amb.Resposta("GLBSP_ORIGEM_BOLETO_RESUMO", Ambiente.Tabela("t", new[] { "recibo", "origem" }, new object[] { "4522", "Condominio 12" }));
                var primeiro = new ResumoRetornoCobranca(new DateTime(2026, 12, 18), new DateTime(2026, 12, 19), 422, 400, RetornoSafra(), "CB181201.RET", "maria", null);
                var segundo = new ResumoRetornoCobranca(new DateTime(2026, 12, 18), new DateTime(2026, 12, 19), 422, 400, RetornoSafra(), "CB181202.RET", "maria", null);
                // Passing the second descriptor as an extra argument puts both summaries in one
                // queue request and one zip, named by ArquivoZipGerado under app/temp in the test
                // folder.
                SolicitacaoProcess processo = Fila.Executar(amb, primeiro, "CND@ResumoRetornoCobranca", segundo);

                string zip = System.IO.Path.Combine(amb.Pasta, "app", "temp", processo.ArquivoZipGerado);
                using (var arquivo = new System.IO.Compression.ZipArchive(System.IO.File.OpenRead(zip)))
                {
                    // ISO-8859-1 maps each byte to one character, so the binary PDF survives as
                    // text for the StartsWith and Contains checks. ToArray forces the lazy Select
                    // while the archive is still open; entries read after the using block would
                    // fail.
                    string[] pdfs = arquivo.Entries.Select(e =>
                    {
                        using (var leitor = new System.IO.StreamReader(e.Open(), System.Text.Encoding.GetEncoding("ISO-8859-1")))
                            return leitor.ReadToEnd();
                    }).ToArray();
                    Assert.Equal(2, pdfs.Length);
                    // Only the file name in each summary line tells the two PDFs apart.
                    Assert.Contains(pdfs, p => p.StartsWith("%PDF") && p.Contains("1 liquidacao 152,75 / 1 rejeicao - CB181201.RET"));
                    Assert.Contains(pdfs, p => p.StartsWith("%PDF") && p.Contains("1 liquidacao 152,75 / 1 rejeicao - CB181202.RET"));
                }
            }
        }

        [Fact]
        public void Lotes_do_retorno_sao_baixados_juntos()
        {
            using (var amb = new Ambiente())
            {
                DataTable lotes = Ambiente.Tabela("lotes", new[] { "numero" }, new object[] { "12" }, new object[] { "13" });

                // Both lot numbers must arrive in a single procedure call, comma-joined in row
                // order as 12,13. Only the prefix and the trailing flag and user are pinned; the
                // conciliation value between them is left unchecked.
                new RecebimentoCobranca(amb.StringConexao, "maria").Arq_Retornos_Processamento(lotes);

                Assert.Contains(amb.Comandos(), c => c.StartsWith("EXEC CNDSP_BAIXA_RECIBOS_PROCESSA | @p_LOTES=12,13 | @p_CONCILIACAO=") && c.EndsWith("@p_PJBANK=False | @p_USUARIO=maria"));
            }
        }

        // O descritor (tipo CNDCobranca) vai pela fila: o SolicitacaoProcess o executa pela interface da classe do processo.
        [Fact]
        public void Arquivo_guardado_e_recuperado_pela_fila()
        {
            using (var amb = new Ambiente())
            {
                // The stored-file answer is registered before the queue runs the recovery that
                // reads it.
                RespostaArquivoGuardado(amb);

                SolicitacaoProcess processo = Fila.Executar(amb, new RecuperarArquivoRetorno(77, "log"), "CND@RecuperarArquivoRetorno");

                // The text must equal the stored bytes decoded back, CRLFs and the final CRLF
                // included, which holds because the record text is plain ASCII.
                Assert.Equal(RetornoSafra(), processo.ArquivoTxtGerado);
                // The query must carry the id given to the descriptor, 77, as @p_id_Retorno.
                Assert.Contains("SQL select Conteudo_Arquivo,arquivo from sgArquivos_Retorno where idArquivos_Retorno = @p_id_Retorno | @p_id_Retorno=77", amb.Comandos());
            }
        }

        // O arquivo de retorno guardado (sgArquivos_Retorno) que a recuperação lê.
        private static void RespostaArquivoGuardado(Ambiente amb)
        {
            // The content column is typed byte[] like the stored binary file, and the table is
            // registered under sgArquivos_Retorno, the table the recovery query selects from.
            var t = new DataTable("t");
            t.Columns.Add("Conteudo_Arquivo", typeof(byte[]));
            t.Columns.Add("Arquivo");
            t.Rows.Add(System.Text.Encoding.ASCII.GetBytes(RetornoSafra()), "CB181201.RET");
            amb.Resposta("sgArquivos_Retorno", t);
        }

        [Fact]
        public void Arquivo_recuperado_e_gravado_na_pasta_da_solicitacao()
        {
            using (var amb = new Ambiente())
            {
                RespostaArquivoGuardado(amb);
                string pasta = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(amb.Pasta, "solicitacao")).FullName;

                // Runs the recovery without the queue; DiretorioGerado sends the output to a
                // folder the test created.
                var processo = new RecuperarArquivoRetornoProcess(new RecuperarArquivoRetorno(77, "log") { DiretorioGerado = pasta }, amb.StringConexao);
                processo.Imprimir();
                // After Imprimir, GeraArquivoZipado with the stored name must leave a file of that
                // exact name in the folder, with its content unchanged.
                processo.GeraArquivoZipado("CB181201.RET");

                Assert.Equal(RetornoSafra(), System.IO.File.ReadAllText(System.IO.Path.Combine(pasta, "CB181201.RET")));
            }
        }

        // Retorno JSON do PJBank (banco 481) guardado no acompanhamento: os boletos pagos (valor original e pago) no resumo.
        [Fact]
        public void Retorno_json_do_pjbank_gera_o_resumo_dos_boletos_pagos()
        {
            using (var amb = new Ambiente())
            {
                // Two paid slips: the first has a forma_liquidacao field and the second has none,
                // and both must appear. Only the original and paid values are checked; the net
                // value and the fee are not.
                string json = "[{\"id_unico\":4521,\"data_pagamento\":\"2026-12-18\",\"data_credito\":\"2026-12-19\",\"valor_original\":150.75,\"valor_pago\":152.75,\"valor_liquido\":150.25,\"valor_tarifa\":2.5,\"forma_liquidacao\":\"PIX\"}," +
                              "{\"id_unico\":4522,\"data_pagamento\":\"2026-12-18\",\"data_credito\":\"2026-12-19\",\"valor_original\":99.9,\"valor_pago\":99.9,\"valor_liquido\":97.4,\"valor_tarifa\":2.5}]";
                var t = new DataTable("t");
                // tamanho_linha is 0 here, against 400 for the CNAB file in the other tests. Only
                // the content column is byte[]; the rest are text.
                foreach (string c in new[] { "data_arquivo", "data_baixa", "banco", "tamanho_linha", "arquivo" })
                    t.Columns.Add(c);
                t.Columns.Add("Conteudo_Arquivo", typeof(byte[]));
                t.Rows.Add("18/12/2026", "19/12/2026", "481", "0", "PJ181226.JSON", System.Text.Encoding.ASCII.GetBytes(json));
                amb.Resposta("sgArquivos_Retorno", t);
                // The origin answer covers only 4521, yet 4522 must still reach the PDF, so a slip
                // without an origin row is not dropped.
                amb.Resposta("GLBSP_ORIGEM_BOLETO_RESUMO", Ambiente.Tabela("t", new[] { "recibo", "origem" }, new object[] { "4521", "Condominio 12" }));

                // The first item returned by Imprimir is the generated file, and its Arquivo holds
                // the PDF that Relatorio.Pdf turns into text.
                var processo = new ResumoRetornoCobrancaMultiplosProcess(new ResumoRetornoCobrancaMultiplos(77, "log", null, null), amb.StringConexao, "maria", 85, null);
                string pdf = Relatorio.Pdf(((SyvaVia.TipoArquivo)processo.Imprimir()[0]).Arquivo);

                // The JSON decimals print with pt-BR commas and no added trailing zero: 150.75
                // becomes 150,75 and 99.9 becomes 99,9.
                Assert.Contains("4521 original 150,75 pago 152,75 - PJ181226.JSON", pdf);
                Assert.Contains("4522 original 99,9 pago 99,9 - PJ181226.JSON", pdf);
                Assert.Contains("EXEC GLBSP_ORIGEM_BOLETO_RESUMO | @p_Chave=", string.Join("\n", amb.Comandos()));
                // Unlike the CNAB summary, every slip in the JSON goes into the list, in file
                // order: 4521,4522.
                Assert.Contains(amb.Comandos(), c => c.StartsWith("SQL Insert sglista (chave,numero)") && c.EndsWith("@p_Lista=4521,4522"));
            }
        }
    }
}

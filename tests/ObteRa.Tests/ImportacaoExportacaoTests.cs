/*
 * Tests for the import of a semicolon-separated referential chart of accounts, for turning the
 * barcodes of received bills into typeable lines and recording them, for recording a received bill
 * and paybox catalogs, and for the accounting movement export in four text layouts. Each test
 * queues canned procedure results with amb.Resposta and then checks the command strings that
 * amb.Comandos() returns, matching their "@p_name=value |" form. Tests whose output depends on
 * number or date formatting set the thread culture to pt-BR before calling the code under test.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace ObteRa.Tests
{
    // Plano referencial (CSV), contas recebidas (código de barras) e exportação contábil em TXT nos quatro layouts.
    public class ImportacaoExportacaoTests
    {
        /// <summary>
        /// The header line is required, and the two data rows show each conversion: "01012020"
        /// becomes '01/01/2020', an empty date becomes null, and the apostrophe in "Caixa d'água"
        /// is doubled to 'Caixa d''água'.
        /// </summary>
        [Fact]
        public void Plano_referencial_vira_um_lote_de_insercoes_numa_transacao()
        {
            using (var amb = new Ambiente())
            {
                string csv = "Código;Descrição;DT_INI;DT_FIM;Tipo;Conta Superior;Nível;Natureza\r\n" +
                             "1.01;Ativo Circulante;01012020;;S;1;2;01\r\n" +
                             "1.01.01;Caixa d'água;;31122024;A;1.01;3;01\r\n";
                // Encoded as code page 1252, so the accented characters in the header and the
                // names are stored as single bytes.
                var arquivo = new MemoryStream(Encoding.GetEncoding(1252).GetBytes(csv));

                new ImpPlanoReferencial().LerArquivo(arquivo);

                // Single requires exactly one command starting with the transaction, so the delete
                // and both inserts must travel in that one batch and end with its commit.
                string sql = amb.Comandos().Single(c => c.StartsWith("SQL BEGIN TRANSACTION"));
                Assert.Contains("Delete spdplref", sql);
                Assert.Contains("Values ('1.01','Ativo Circulante','01/01/2020',null,'S','1','2','01')", sql);
                Assert.Contains("Values ('1.01.01','Caixa d''água',null,'31/12/2024','A','1.01','3','01')", sql);
                Assert.Contains("COMMIT TRANSACTION", sql);
            }
        }

        /// <summary>
        /// The only line is a data row, with no header, so the importer must throw before it sends
        /// anything; the empty Comandos() proves that not even the delete ran.
        /// </summary>
        [Fact]
        public void Plano_referencial_sem_o_titulo_e_recusado_sem_ir_ao_banco()
        {
            using (var amb = new Ambiente())
            {
                var arquivo = new MemoryStream(Encoding.GetEncoding(1252).GetBytes("1.01;Ativo;;;S;1;2;01\r\n"));
                var erro = Assert.Throws<GoExceptionOperacional>(() => new ImpPlanoReferencial().LerArquivo(arquivo));
                Assert.Equal("Arquivo informado é inválido", erro.Message);
                Assert.Empty(amb.Comandos());
            }
        }

        /// <summary>
        /// Builds one posting, number 15: a header row in "cab" and a debit row and a credit row in
        /// "lan" for the same value. The *_njs columns hold text already formatted for layout 2,
        /// and its debit and credit account columns are also read by layout 3.
        /// </summary>
        private static DataSet Movimento()
        {
            var ds = new DataSet();
            DataTable cab = ds.Tables.Add("cab");
            cab.Columns.Add("nro_lcto", typeof(int));
            cab.Columns.Add("data", typeof(DateTime));
            cab.Columns.Add("historico");
            cab.Columns.Add("valor", typeof(decimal));
            // The trailing space in the history lets layout 0 show that it trims the text.
            cab.Rows.Add(15, new DateTime(2026, 3, 10), "Pagamento água ", 150.25m);

            DataTable lan = ds.Tables.Add("lan");
            foreach (string c in new[] { "sinal", "conta_exportacao", "historico", "centro_custo_externo", "nro_identificacao",
                                         "data_njs", "cta_debito_njs", "cta_credito_njs", "centro_custo_njs", "historico_njs", "valor_njs" })
                lan.Columns.Add(c);
            lan.Columns.Add("nro_lcto", typeof(int));
            lan.Columns.Add("data", typeof(DateTime));
            lan.Columns.Add("valor", typeof(decimal));
            lan.Rows.Add("D", "3.1.02", "Água", "CC1", "42", "1003", "3102", "", "CC1", "Agua", "150.25", 15, new DateTime(2026, 3, 10), 150.25m);
            lan.Rows.Add("C", "1.1.01", "Banco", "", "42", "1003", "", "1101", "", "Banco", "150.25", 15, new DateTime(2026, 3, 10), 150.25m);
            return ds;
        }

        [Fact]
        public void Movimento_contabil_nos_quatro_layouts()
        {
            // pt-BR makes the layouts that follow the culture write the value as 150,25, while
            // layouts 0 and 1 still write 150.25.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            var txt = new MovimentoContabilLayoutsTxt();

            // Layout 0 writes an "L" line for the header, then one "P" line per entry, with the
            // account in the debit or credit field according to the sign and the cost center last.
            string[] ahreas = txt.MontarArquivoTxt(0, Movimento()).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "L|15|10/03/2026|Pagamento água|150.25|", "P|15|3.1.02||Água|150.25|CC1|", "P|15||1.1.01|Banco|150.25||" }, ahreas);

            string[] contmatic = txt.MontarArquivoTxt(1, Movimento()).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Layout 1 is fixed width: the posting number is zero-padded to 7 digits, the date is
            // shortened to day/month, and the value is zero-padded to 17 characters.
            Assert.StartsWith("000001510/03M      M      00000000000150.25", contmatic[0]);
            Assert.StartsWith("000001510/0303.1.02T      00000000000150.25     Água ", contmatic[1]);
            // In a fixed-width layout both detail lines must be the same length, whatever their
            // account, history and cost center.
            Assert.Equal(contmatic[1].Length, contmatic[2].Length);

            string nasajon = txt.MontarArquivoTxt(2, Movimento()).ToString();
            // Layout 2 places the _njs fields in padded columns and right-aligns the value with a
            // decimal comma.
            Assert.StartsWith("10033102                            CC1       Agua" + new string(' ', 46) + "        150,25", nasajon);

            string[] alterdata = txt.MontarArquivoTxt(3, Movimento()).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Layout 3 quotes every field and separates the fields with commas. Debit and credit
            // accounts go to separate positions, and the identification number 42 is padded to
            // "00042".
            Assert.Equal("\"\",\"3102\",\"\",\"10/03/2026\",\"150,25\",\"CC1\",\"\",\"Água\",\"00042\"", alterdata[0]);
            Assert.Equal("\"\",\"\",\"1101\",\"10/03/2026\",\"150,25\",\"\",\"\",\"Banco\",\"00042\"", alterdata[1]);
        }

        [Fact]
        public void Historico_com_quebra_de_linha_nao_desloca_as_colunas_do_contmatic()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            DataSet movimento = Movimento();
            // A line break inside the history would split the fixed-width line when the output is
            // split by NewLine.
            movimento.Tables["lan"].Rows[0]["historico"] = "Água\r\nfria";

            string[] contmatic = new MovimentoContabilLayoutsTxt().MontarArquivoTxt(1, movimento).ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // The break is removed, not replaced, so "Água\r\nfria" becomes "Águafria" and the
            // detail lines keep equal lengths.
            Assert.Contains("Águafria ", contmatic[1]);
            Assert.Equal(contmatic[2].Length, contmatic[1].Length);
        }

        [Fact]
        public void Codigo_de_barras_da_conta_recebida_vira_linha_digitavel_e_o_de_digito_errado_nao_e_gravado()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            using (var amb = new Ambiente())
            {
                // Boleto do banco 001: os três campos da linha digitável com seus dígitos (módulo 10), o dígito geral e fator+valor.
                amb.Resposta("GLBSP_IMPORTACAO_GOREPOSITORIO_LISTA", Ambiente.Tabela("t", new[] { "linha_digital", "tipo_pagto" }, new object[] { "00192100000000100000000001234567000000000117", "B" }));
                // Both calls in this test read the same procedure name, so each Resposta replaces
                // the result for the next call.
                new ImportacaoNotasRep().atualizarCodBarras(501);

                // Conta de concessionária com o dígito geral (módulo 10) trocado: 9 é o certo.
                amb.Resposta("GLBSP_IMPORTACAO_GOREPOSITORIO_LISTA", Ambiente.Tabela("t", new[] { "linha_digital", "tipo_pagto" }, new object[] { "83680000001234500481234567890123456789012345", "C" }));
                new ImportacaoNotasRep().atualizarCodBarras(502);

                // Only one operation command may exist: the boleto's. The bill with the wrong
                // general digit must be dropped before anything is written.
                string[] gravados = amb.Comandos().Where(c => c.StartsWith("EXEC GLBSP_RECEBIMENTO_CONTAS_OPERACAO")).ToArray();
                string boleto = Assert.Single(gravados);
                Assert.Contains("@p_linha_digitavel=00192100000000100000000001234567000000000117 |", boleto);
                // The typeable line is sent split into parameters. For this boleto the fourth
                // field is empty, unlike the four-field utility bill in the last test.
                Assert.Contains("@p_ld_campo_1=190.00009 | @p_ld_campo_2=1234.567004 | @p_ld_campo_3=0.001172 | @p_ld_campo_4= | @p_ld_dac=2 | @p_ld_valor=10000000010000", boleto);
            }
        }

        [Fact]
        public void Inclusao_de_conta_recebida_grava_codigo_de_pagamento_e_de_receita()
        {
            using (var amb = new Ambiente())
            {
                // Guia de tributo: 2100 é o código de pagamento, 1708 o de receita; os demais campos vão vazios.
                amb.Resposta("GLBSP_IMPORTACAO_GOREPOSITORIO_LISTA", Ambiente.Tabela("t", new[] { "linha_digital", "tipo_pagto" }));
                // Arguments are positional, so moving any null shifts 2100 and 1708 into other
                // parameters and the pipe-delimited assertion below fails.
                new ImportacaoNotasRep().InsereRecebimentoContas(2026, 3, 7, "Receita Federal", 150.25m, null, null, null, "DARF", null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null,
                    amb.StringConexao, null, null, null, 2100, 1708, null, null, null, null, null, null, null, null);

                string gravado = Assert.Single(amb.Comandos(), c => c.StartsWith("EXEC GLBSP_RECEBIMENTO_CONTAS_OPERACAO | @p_tp=I"));
                Assert.Contains("| @p_cod_pagto=2100 | @p_cod_receita=1708 |", gravado);
            }
        }

        [Fact]
        public void Paybox_com_id_catalogo_0_ganha_um_catalogo_novo()
        {
            // Ativar sets a logged-in user in HttpContext.Current; the finally block clears it so
            // the request does not leak into other tests.
            MembrosTeste.Ativar("maria");
            try
            {
                using (var amb = new Ambiente())
                {
                    // "0" é paybox ainda sem catálogo: o catálogo é criado (77) e o paybox e o documento vão para ele.
                    amb.Resposta("GLBSP_IMPORTACAO_GOREPOSITORIO_URL_LISTA", Ambiente.Tabela("t", new[] { "id", "url", "extensao" }, new object[] { "31", "http://docs/nf.pdf", "pdf" }));
                    amb.Resposta("GLBSP_CATALOGO_DOCUMENTOS_OPERACAO", Ambiente.Tabela("t", new[] { "p_ID_OUT", "p_TEMDOCTO_OUT" }, new object[] { "77", "0" }));
                    DataTable merge = Ambiente.Tabela("m", new[] { "id", "idMerge", "id_catalogo", "LerUrls", "tipo_arquivo", "titulo", "nrolancto", "condominio" },
                        new object[] { "5", "9", "0", "0", "3", "NF 123", "450", "12" });

                    // The table passed in is also an output: the new catalog id is written back
                    // into its row, as the next assertion checks.
                    new ImportacaoNotasRep().CriarCatalogos_Lancamentos(merge, "P");

                    Assert.Equal("77", merge.Rows[0]["id_catalogo"]);
                    // The paybox URL record is moved to the catalog that was just created, 77, and
                    // not left on "0".
                    Assert.Contains(amb.Comandos(), c => c.StartsWith("SQL Update GlbRecebimentoContasUrl Set IdCatalogo") && c.Contains("@p_catalogo=77"));
                }
            }
            finally
            {
                MembrosTeste.Desativar();
            }
        }

        [Fact]
        public void Conta_de_concessionaria_da_empresa_0185_com_digito_modulo_11_vira_linha_digitavel()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            using (var amb = new Ambiente())
            {
                // Segmento 5, valor efetivo (6), empresa 0185 nas posições 16-19: o dígito geral é o do módulo 11 (6).
                amb.Resposta("GLBSP_IMPORTACAO_GOREPOSITORIO_LISTA", Ambiente.Tabela("t", new[] { "linha_digital", "tipo_pagto" }, new object[] { "85660000001234501851234567890123456789012345", "C" }));
                new ImportacaoNotasRep().atualizarCodBarras(503);

                string gravado = Assert.Single(amb.Comandos(), c => c.StartsWith("EXEC GLBSP_RECEBIMENTO_CONTAS_OPERACAO"));
                // Here all four fields are filled and the general digit is 6, the value the
                // comment above gives for the modulo 11 rule.
                Assert.Contains("@p_ld_campo_1=856600.000016 | @p_ld_campo_2=234501.85123 | @p_ld_campo_3=456789.012341 | @p_ld_campo_4=567890.123457 | @p_ld_dac=6 |", gravado);
            }
        }
    }
}

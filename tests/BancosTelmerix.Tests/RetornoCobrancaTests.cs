/*
 * Exercises Bancos' reading of bank collection return files in three input forms: text, a stream,
 * and rows already split into named columns. Each test builds fixed-width records with Dados. Most
 * tests call ValidaRetornoCobranca first, which identifies the bank and file dates and reports
 * failures through ErroValidacaoRetorno. They then call LerRetornoCobranca, whose DataSet holds
 * settlements in transacao, totals in Resumo, rejections in Registros_Rejeitados and
 * per-occurrence totals in Ocorrencias. Amounts in the records carry two implied decimals, so
 * 0000000015075 reads as 150.75.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Reading a collection return through Bancos, as text, stream and pre-parsed rows.</summary>
    public class RetornoCobrancaTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so Dados.Cultura() runs before each one.
        /// </summary>
        public RetornoCobrancaTests() { Dados.Cultura(); }

        // Safra CNAB 400: header, one settlement (06) of receipt 4521 and one rejection (03) of 4522.
        private static string RetornoSafra()
        {
            // Each number before a text is the column where it starts. Column 109 holds the
            // occurrence (06 settlement, 03 rejection), 111 the payment date and 296 the credit
            // date as ddMMyy. Columns 153, 176, 254 and 267 hold the title value, fee, paid amount
            // and fine. The last record, starting with 9, is the trailer.
            return Dados.Arquivo(
                Dados.Registro(400, 1, "02RETORNO01COBRANCA", 77, "422SAFRA", 95, "181226", 395, "000001"),
                Dados.Registro(400, 1, "1", 23, "000123456", 55, "00004521", 63, "000123456", 108, "1", 109, "06", 111, "181226",
                    153, "0000000015075", 176, "0000000000250", 228, "0000000000000", 241, "0000000000000", 254, "0000000015275",
                    267, "0000000000200", 296, "191226", 395, "000002"),
                Dados.Registro(400, 1, "1", 55, "00004522", 105, "001", 108, "1", 109, "03", 153, "0000000009900", 395, "000003"),
                Dados.Registro(400, 1, "9", 395, "000004"));
        }

        [Fact]
        public void Retorno_400_texto_liquidacao_e_rejeicao()
        {
            Bancos bancos = new Bancos();

            // Validation alone must fill Codigo_Banco and both dates; 181226 is read as day, month
            // and two-digit year, giving 18 Dec 2026. The second argument is the message xUnit
            // shows on failure.
            Assert.True(bancos.ValidaRetornoCobranca(RetornoSafra()), bancos.ErroValidacaoRetorno);
            Assert.Equal(422, bancos.Codigo_Banco);
            Assert.Equal(new DateTime(2026, 12, 18), bancos.Data_Arquivo);
            Assert.Equal(new DateTime(2026, 12, 19), bancos.Data_Credito);

            // Reading runs on the same instance after validation, with the text passed again.
            DataSet ds = bancos.LerRetornoCobranca(RetornoSafra());

            // Single fails unless exactly one row exists, so the 03 record must not appear among
            // the settlements.
            DataRow baixa = ds.Tables["transacao"].Rows.Cast<DataRow>().Single();
            Assert.Equal(4521, baixa["Recibo"]);
            // Valor is the title value at 153 (150.75), not the paid amount at 254 (152.75).
            Assert.Equal(150.75m, baixa["Valor"]);
            Assert.Equal(2.00m, baixa["Multa"]);
            Assert.Equal(2.50m, baixa["Tarifa"]);
            Assert.Equal(new DateTime(2026, 12, 18), baixa["Data_Pagto"]);
            Assert.Equal(new DateTime(2026, 12, 19), baixa["Data_Credito"]);
            Assert.Equal("000123456", baixa["Titulo"]);

            DataRow resumo = ds.Tables["Resumo"].Rows[0];
            // Transacoes counts both detail records, neither header nor trailer.
            Assert.Equal(2, resumo["Transacoes"]);
            Assert.Equal(1, resumo["Qtde_Liquidacoes"]);
            // 152.75 is the paid amount of the one settlement: the 150.75 title value plus the
            // 2.00 fine.
            Assert.Equal(152.75m, resumo["Valor_Liquidacoes"]);
            Assert.Equal(1, resumo["Qtde_Rejeicoes"]);
            Assert.StartsWith("422 - ", (string)resumo["Banco"]);
            // The rejected record keeps its receipt 4522 from column 55.
            Assert.Equal(4522, ds.Tables["Registros_Rejeitados"].Rows[0]["Recibo"]);
        }

        [Fact]
        public void Retorno_240_stream_segmentos_T_e_U()
        {
            // Sicoob's CNAB 240 return: segment T (title, fee) and U (amount paid, dates).
            string retorno = Dados.Arquivo(
                Dados.Registro(240, 1, "75600000", 144, "18122026"),
                Dados.Registro(240, 1, "75600011T01"),
                Dados.Registro(240, 1, "7560001300001T 06", 24, "0000001234567", 40, "00004521", 82, "000000000015075",
                    123, "00004521", 199, "000000000000250", 214, "0000000000"),
                Dados.Registro(240, 1, "7560001300002U 06", 78, "000000000015275", 138, "18122026", 146, "19122026"),
                Dados.Registro(240, 1, "75600015"),
                Dados.Registro(240, 1, "75699999"));
            Bancos bancos = new Bancos();

            // A separate stream goes to each call, so reading does not depend on where validation
            // left the first one.
            Assert.True(bancos.ValidaRetornoCobranca(Dados.Fluxo(retorno)), bancos.ErroValidacaoRetorno);
            DataSet ds = bancos.LerRetornoCobranca(Dados.Fluxo(retorno));

            Assert.Equal("Banco SICOOB", bancos.Nome_Banco);
            DataRow baixa = ds.Tables["transacao"].Rows.Cast<DataRow>().Single();
            Assert.Equal(4521, baixa["Recibo"]);
            // In the 240 layout Valor is 152.75, the paid amount from segment U at 78, not the
            // title value from T. The dates in U are ddMMyyyy.
            Assert.Equal(152.75m, baixa["Valor"]);
            Assert.Equal(2.50m, baixa["Tarifa"]);
            Assert.Equal(new DateTime(2026, 12, 19), baixa["Data_Credito"]);
            // Banco in Resumo joins code and name as "code - name".
            Assert.Equal("756 - Banco SICOOB", ds.Tables["Resumo"].Rows[0]["Banco"]);
        }

        [Fact]
        public void Retorno_em_linhas_ja_lidas()
        {
            Bancos bancos = new Bancos();
            // The rows carry no header, so the bank comes from validating the Safra text
            // beforehand; the Itaú test sets Codigo_Banco directly instead.
            Assert.True(bancos.ValidaRetornoCobranca(RetornoSafra()));
            DataTable linhas = new DataTable();
            // Amounts use a comma for decimals and dates are dd/MM/yyyy. Recibo 4521 must come
            // from uso_empresa "000004521", since nr_boleto holds 000123456.
            linhas.Linha("identificacao", "06", "valor_titulo", "150,75", "valor_tarifa", "2,50", "valor_pago", "152,75", "nr_carteira", "1",
                "nr_boleto", "000123456", "nr_boletoDigito", "7", "uso_empresa", "000004521", "data_pagamento", "18/12/2026", "data_credito", "19/12/2026",
                "conta", "12345", "conta_digito", "6", "valor_Desconto", "0", "valor_abatimento", "0", "Valor_Juros", "2,00",
                "motivo1", "", "motivo2", "", "motivo3", "", "motivo4", "", "motivo5", "");

            DataSet ds = bancos.LerRetornoCobranca(linhas.Select());

            DataRow baixa = ds.Tables["transacao"].Rows.Cast<DataRow>().Single();
            Assert.Equal(4521, baixa["Recibo"]);
            Assert.Equal(150.75m, baixa["Valor"]);
            // Conta_Corrente joins conta 12345 and conta_digito 6.
            Assert.Equal("123456", baixa["Conta_Corrente"]);
            Assert.Equal(152.75m, ds.Tables["Resumo"].Rows[0]["Valor_Liquidacoes"]);
            // The settlement total of occurrence 06 is in reais, as the summary and the row are.
            Assert.Equal(152.75m, ds.Tables["Ocorrencias"].Rows.Cast<DataRow>().Single(r => (int)r["codigo"] == 6)["Valor"]);
        }

        [Fact]
        public void Retorno_Itau_em_linhas_ja_lidas_liquidacao_leva_o_recibo()
        {
            Bancos bancos = new Bancos();
            // No validation here: the bank is set in code, so the rows are read with Itaú's rules.
            bancos.Codigo_Banco = 341;
            DataTable linhas = new DataTable();
            // No uso_empresa column is given, so the receipt has to come from nr_boleto.
            linhas.Linha("identificacao", "06", "valor_titulo", "150,75", "valor_tarifa", "2,50", "nr_carteira", "109", "nr_boleto", "00004521",
                "data_pagamento", "18/12/2026", "data_credito", "19/12/2026", "conta", "12345", "conta_digito", "6",
                "valor_Desconto", "0", "valor_abatimento", "0", "Valor_Juros", "0");

            DataRow baixa = bancos.LerRetornoCobranca(linhas.Select()).Tables["transacao"].Rows.Cast<DataRow>().Single();

            // Recibo 4521 is nr_boleto as a number, while Titulo keeps its zero-padded text.
            Assert.Equal(4521, baixa["Recibo"]);
            Assert.Equal("00004521", baixa["Titulo"]);
        }

        [Fact]
        public void Remessa_no_lugar_do_retorno_e_recusada()
        {
            Bancos bancos = new Bancos();
            // The header reads 01REMESSA instead of 02RETORNO, making it a remittance file.
            string remessa = Dados.Arquivo(Dados.Registro(400, 1, "01REMESSA01COBRANCA", 77, "422SAFRA", 95, "181226"));

            Assert.False(bancos.ValidaRetornoCobranca(remessa));
            Assert.Equal("O arquivo informado não é do tipo retorno de cobrança", bancos.ErroValidacaoRetorno);
            Assert.False(bancos.ValidaRetornoCobranca(""));
        }

        [Fact]
        public void Retorno_de_banco_sem_implementacao_e_recusado()
        {
            Bancos bancos = new Bancos();
            // Code 999 heads an otherwise well-formed return, and the error text names the bank as
            // not implemented.
            string retorno = Dados.Arquivo(Dados.Registro(400, 1, "02RETORNO01COBRANCA", 77, "999OUTRO BANCO", 95, "181226"));

            Assert.False(bancos.ValidaRetornoCobranca(retorno));
            Assert.Contains("não está implementado", bancos.ErroValidacaoRetorno);
        }

        [Fact]
        public void Retorno_240_Bradesco_entrada_confirmada_soma_o_valor_do_titulo()
        {
            // Segment T with occurrence 02: title value at 82-96, fee at 199-213.
            string retorno = Dados.Arquivo(
                Dados.Registro(240, 1, "23700000", 144, "18122026"),
                Dados.Registro(240, 1, "23700011T01"),
                Dados.Registro(240, 1, "2370001300001T 02", 49, "00004521", 82, "000000000015075", 199, "000000000000250"),
                Dados.Registro(240, 1, "2370001300002U 02"),
                Dados.Registro(240, 1, "23700015"),
                Dados.Registro(240, 1, "23799999"));
            Bancos bancos = new Bancos();

            Assert.True(bancos.ValidaRetornoCobranca(retorno), bancos.ErroValidacaoRetorno);
            // Occurrence 02 counts as an entry, not a settlement, and adds the 150.75 title value
            // from column 82 of segment T.
            DataRow resumo = bancos.LerRetornoCobranca(retorno).Tables["Resumo"].Rows[0];

            Assert.Equal(1, resumo["Qtde_Entradas"]);
            Assert.Equal(150.75m, resumo["Valor_Entradas"]);
        }
    }
}

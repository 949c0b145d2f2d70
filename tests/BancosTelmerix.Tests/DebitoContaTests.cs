/*
 * Checks the 150-column debit remittance that Bancos.Montar_Arquivo_DebitoCC builds from the
 * Contas and Debitos tables, and LerArquivo_DebitoCC, which maps such a file back into a DADOS
 * table. Debitos builds the shared input. DuasContas adds a second account under the same
 * agreement, and for codes 341 and 104 each account gets its own A header with its detail after
 * it, while the last line is a Z record. A file whose header starts with A2 in place of the A1 the
 * builder writes makes the reader throw.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Account-debit remittance (FEBRABAN 150) and reading it back, through Bancos.</summary>
    public class DebitoContaTests
    {
        /// <summary>
        /// Sets pt-BR before each test, since a new instance is created per test and the reader
        /// parses dates day-first.
        /// </summary>
        public DebitoContaTests() { Dados.Cultura(); }

        /// <summary>
        /// The bank code defaults to 33; it is stored in Contas.cod_banco, and the reader must
        /// return it as Cod_Banco.
        /// </summary>
        private static DataSet Debitos(int banco = 33)
        {
            DataSet ds = new DataSet();
            // remessa 42 becomes the six-digit sequence 000042 after the eight-digit generation
            // date at header 66-79, and the reader returns it as Numero_Seq.
            ds.Tabela("Contas").Linha("codigo", 1, "cod_banco", banco, "conv_deb_aut", "00000012345678", "cod_agencia", "3069",
                "nome_empresa", "Condominio Exemplo", "remessa", 42, "layout_cnab", "150");
            // An empty second table with no columns or rows, so Contas and Debitos are the first
            // and third tables of the set.
            ds.Tabela("Vazia");
            // valor_recibo 150.75 must appear in cents as 000000000015075; recibo 4521 returns as
            // Uso_Emps and condominio 12 identifies the row in DADOS.
            ds.Tabela("Debitos").Linha("id", 1, "valor_recibo", 150.75m, "condominio", 12, "bloco", "A", "unidade", "101", "recibo", 4521,
                "db_conta", "123456789", "db_dig_conta", "5", "db_agencia", "003069", "vencto", new DateTime(2026, 12, 20),
                "conta_bancaria", 10, "tipo_pessoa", "F", "cnpj_cpf", "12345678909");
            return ds;
        }

        [Theory]
        [InlineData(33)]
        [InlineData(237)]
        [InlineData(341)]
        public void Remessa_de_debito_em_conta_e_sua_leitura(int banco)
        {
            // The agreement passed here matches conv_deb_aut. For code 104 an agreement absent
            // from Contas gives an empty result, as the Caixa-code test shows.
            StringBuilder remessa = new Bancos().Montar_Arquivo_DebitoCC(Debitos(banco), new DateTime(2026, 12, 18), "00000012345678", 1, banco);

            string[] linhas = Dados.Linhas(remessa.ToString());
            // One account and one debit give three lines: the A header, one detail and the Z
            // trailer.
            Assert.Equal(3, linhas.Length);
            Assert.All(linhas, l => Assert.Equal(150, l.Length));
            Assert.Equal("A1", linhas[0].Campo(1, 2));
            // Header 43-45 holds the bank code padded to three digits, so 33 becomes 033.
            Assert.Equal(banco.ToString("000"), linhas[0].Campo(43, 45));
            Assert.Equal("20261218000042", linhas[0].Campo(66, 79));
            Assert.Equal("DEBITO AUTOMATICO", linhas[0].Campo(82, 98));
            Assert.Equal("3069", linhas[1].Campo(27, 30));
            // The account field (31-44) is laid out each bank's way.
            Assert.Contains("4567", linhas[1].Campo(31, 44));
            Assert.Equal("20261220", linhas[1].Campo(45, 52));
            // 150.75 is written as cents over 15 digits at detail 53-67.
            Assert.Equal("000000000015075", linhas[1].Campo(53, 67));
            Assert.Equal("Z000003", linhas[2].Campo(1, 7));

            // A fresh Bancos reads the text; nothing from the builder's instance carries over.
            DataSet lido = new Bancos().LerArquivo_DebitoCC(Dados.Fluxo(remessa.ToString()));

            // Single with a predicate ignores any other rows in DADOS but fails if two rows have
            // condominio 12.
            DataRow debito = lido.Tables["DADOS"].Rows.Cast<DataRow>().Single(r => (int)r["Condominio"] == 12);
            Assert.Equal(banco, debito["Cod_Banco"]);
            Assert.Equal(42, debito["Numero_Seq"]);
            Assert.Equal(150.75m, debito["Valor_Agendado"]);
            Assert.Equal(new DateTime(2026, 12, 20), debito["Data_Vencto"]);
            Assert.Equal("A", debito["Bloco"]);
            Assert.Equal("101", debito["Unidade"]);
            Assert.Equal("4521", debito["Uso_Emps"]);
            // The CPF string keeps its digits unchanged through the round trip.
            Assert.Equal("12345678909", debito["Cnpj_cpf"]);
        }

        [Fact]
        public void Remessa_de_debito_em_conta_Itau_traz_um_arquivo_por_conta_do_convenio()
        {
            DataSet ds = DuasContas(341);

            // Code 341 with the two-account data, which share agreement 00000012345678.
            StringBuilder remessa = new Bancos().Montar_Arquivo_DebitoCC(ds, new DateTime(2026, 12, 18), "00000012345678", 1, 341);

            string[] linhas = Dados.Linhas(remessa.ToString());
            // Six lines: each account's A header, at index 0 and at index 3, is followed by its
            // own detail.
            Assert.Equal(6, linhas.Length);
            Assert.Equal("20261218000042", linhas[0].Campo(66, 79));
            Assert.Equal("000000000015075", linhas[1].Campo(53, 67));
            // The second header carries that account's own remessa, 43, after the date.
            Assert.Equal("20261218000043", linhas[3].Campo(66, 79));
            // 99.00 becomes 9900 cents in the second account's detail.
            Assert.Equal("000000000009900", linhas[4].Campo(53, 67));
            Assert.Equal("Z000003", linhas[5].Campo(1, 7));
        }

        [Fact]
        public void Retorno_no_lugar_da_remessa_e_recusado()
        {
            // A header-only file built with Dados.Registro whose first two characters are A2, not
            // the A1 the builder writes.
            string retorno = Dados.Arquivo(Dados.Registro(150, 1, "A2", 43, "033", 66, "20261218", 82, "DEBITO AUTOMATICO"));

            // ThrowsAny accepts any exception type, so only the message is pinned.
            Exception erro = Assert.ThrowsAny<Exception>(() => new Bancos().LerArquivo_DebitoCC(Dados.Fluxo(retorno)));
            Assert.Equal("O arquivo selecionado não é um arquivo de remessa.", erro.Message);
        }

        [Fact]
        public void Remessa_de_debito_em_conta_Caixa_traz_um_arquivo_por_conta_do_convenio()
        {
            DataSet ds = DuasContas(104);

            string[] linhas = Dados.Linhas(new Bancos().Montar_Arquivo_DebitoCC(ds, new DateTime(2026, 12, 18), "00000012345678", 1, 104).ToString());

            Assert.Equal(6, linhas.Length);
            Assert.Equal("20261218000042", linhas[0].Campo(66, 79));
            Assert.Equal("20261218000043", linhas[3].Campo(66, 79));
            // For 104 the last line holds 000003 and then a 17-digit amount of 9900, the second
            // account's 99.00 alone, not the 250.75 of both debits.
            Assert.Equal("Z00000300000000000009900", linhas[5].Substring(0, 24));
            // The same data with an agreement that no Contas row has produces an empty builder.
            Assert.Empty(new Bancos().Montar_Arquivo_DebitoCC(ds, new DateTime(2026, 12, 18), "99999999999999", 1, 104).ToString());
        }

        /// <summary>The debits of <see cref="Debitos"/> and a second account of the bank under the same agreement, with its own debit.</summary>
        private static DataSet DuasContas(int banco)
        {
            // Starts from Debitos, so the first account and its debit at index 0 are left
            // unchanged.
            DataSet ds = Debitos(banco);
            // Same bank and agreement but its own remessa 43, so both accounts fall into one run.
            ds.Tables["Contas"].Linha("codigo", 2, "cod_banco", banco, "conv_deb_aut", "00000012345678", "cod_agencia", "3069",
                "nome_empresa", "Condominio Vizinho", "remessa", 43, "layout_cnab", "150");
            ds.Tables["Debitos"].Linha("id", 2, "valor_recibo", 99.00m, "condominio", 13, "bloco", "B", "unidade", "202", "recibo", 4522,
                "db_conta", "987654321", "db_dig_conta", "0", "db_agencia", "003069", "vencto", new DateTime(2026, 12, 20),
                "conta_bancaria", 11, "tipo_pessoa", "F", "cnpj_cpf", "12345678909");
            return ds;
        }
    }
}

/*
 * Builds a payroll-credit DataSet with the Dados helpers, has a bank class turn it into a
 * remittance through Montar_Arquivo_CredSalario, and checks the 240-column lines field by field
 * with 1-based Campo positions. The first theory then feeds the produced text back through
 * LerArquivo_CredSalario and compares the parsed header and segment rows with the input. The
 * second theory gives one employee two key rows and checks that each extra B segment gets its own
 * sequence number and that both trailers count it. Dados.Cultura must run before building, because
 * the library reads dates day-first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Payroll credit file and reading it back (no facade entry: the bank class).</summary>
    public class CreditoSalarioTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so pt-BR is set on the running thread before
        /// every case, not just once.
        /// </summary>
        public CreditoSalarioTests() { Dados.Cultura(); }

        /// <summary>
        /// The same input must produce a valid file for both codes; only the line count and the
        /// file-name pattern differ.
        /// </summary>
        [Theory]
        [InlineData(33)]
        [InlineData(520)]
        public void Folha_de_pagamento_e_sua_leitura(int codigo)
        {
            DataSet ds = new DataSet();
            // Company row: its generation date must come back as DATA_GERACAO after reading, and
            // nro_arquivo 15 ends up in the file name of code 33 as 0015.
            ds.Tabela("Empresas").Linha("nro_arquivo", "15", "tipo_pagamento", "N", "tp_inscr", "2", "cgc", "11222333000181", "convenio", "00330001234567",
                "agencia_salario", "3069", "conta_salario", "13000123", "nome", "Condominio Exemplo", "data_geracao", new DateTime(2026, 12, 18));
            ds.Tabela("Lotes").Linha("convenio", "00330001234567", "tipo_pagto", "01", "tp_inscr", "2", "cgc", "11222333000181", "agencia_salario", "3069",
                "conta_salario", "13000123", "agencia_lider", "3069", "cc_lider", "13000123", "nome", "Condominio Exemplo", "endereco", "Rua A", "numero_ender", "10", "complemento", "", "cidade", "Sao Paulo",
                "cep", "01310100", "estado", "SP");
            // Linha types each new column from its boxed value, so valor becomes decimal and
            // data_credito DateTime, which is what the builder receives.
            ds.Tabela("Pagamentos").Linha("convenio", "00330001234567", "agencia_emp", "3069", "conta_emp", "13000123", "tipo_pagto", "01",
                "banco_destino", "033", "agencia", "3069", "conta", "01000456", "nome", "Maria Souza", "uso_empresa", "0001000077",
                "data_credito", new DateTime(2026, 12, 20), "valor", 1500.00m, "empresa", 1, "funcionario", 77, "cpf", "12345678909",
                "finalidade_doc", "01", "finalidade_ted", "00001", "ident_transferencia", "");
            ds.Tabela("Enderecos").Linha("convenio", "00330001234567", "agencia_emp", "3069", "conta_emp", "13000123", "tipo_pagto", "01", "empresa", 1,
                "funcionario", 77, "cpf", "12345678909", "endereco", "Rua C", "numero_ender", "5", "compl_ender", "", "bairro", "Centro", "cidade", "Sao Paulo",
                "cep", "01310100", "estado", "SP", "data_credito", new DateTime(2026, 12, 20), "valor", 1500.00m);
            // Somapay (520) is reached only through its class: Bancos has no branch for it.
            IBancos banco = codigo == 33 ? (IBancos)new Santander() : new Somapay();

            // One company row must give exactly one generated file; Single fails on zero or on
            // more than one.
            List<Arquivos_Gerados> arquivos = banco.Montar_Arquivo_CredSalario(ds);

            Arquivos_Gerados arquivo = arquivos.Single();
            string[] linhas = Dados.Linhas(arquivo.Arquivo);
            // File header, batch header, A (Santander adds the employee's B), batch trailer, file trailer.
            Assert.Equal(codigo == 33 ? 6 : 5, linhas.Length);
            // Every record must be 240 characters long, including the B segment that only code 33
            // adds.
            Assert.All(linhas, l => Assert.Equal(240, l.Length));
            // Positions 1-3 hold the code padded to three digits: 33 becomes 033, and 520 stays
            // 520.
            Assert.Equal(codigo.ToString("000"), linhas[0].Campo(1, 3));
            Assert.Matches(codigo == 33 ? @"^FP33_\d{10}_0015\.rem$" : @"^F520\d{4}\.txt$", arquivo.NomeArquivo);
            string a = linhas[2];
            // Index 2 is the A segment: 21-23 hold banco_destino, and 44-73 hold the name
            // blank-padded to 30 columns.
            Assert.Equal("A", a.Campo(14, 14));
            Assert.Equal("033", a.Campo(21, 23));
            Assert.Equal("Maria Souza", a.Campo(44, 73).Trim());
            // The credit date is written day-first without separators, in ddMMyyyy form.
            Assert.Equal("20122026", a.Campo(94, 101));
            // Amounts are cents over 15 digits: 1500.00 becomes 150000, left-padded with zeros.
            Assert.Equal("000000000150000", a.Campo(120, 134));

            // The reader gets the produced text as a MemoryStream and returns tables named header
            // and segmento.
            DataSet lido = banco.LerArquivo_CredSalario(Dados.Fluxo(arquivo.Arquivo));

            Assert.Equal(new DateTime(2026, 12, 18), lido.Tables["header"].Rows[0]["DATA_GERACAO"]);
            // Only the A segment becomes a segmento row: Single fails if the B of code 33 is also
            // turned into one.
            DataRow credito = lido.Tables["segmento"].Rows.Cast<DataRow>().Single();
            Assert.Equal("Maria Souza", credito["NOME"]);
            // The cents written at 120-134 come back divided by 100, as the decimal 1500.00.
            Assert.Equal(1500.00m, credito["VALOR"]);
            Assert.Equal(new DateTime(2026, 12, 20), credito["DATA_PAGTO"]);
        }

        /// <summary>
        /// Payment type 45 carries key rows in place of account data, for codes 341 and 520.
        /// </summary>
        [Theory]
        [InlineData(341)]
        [InlineData(520)]
        public void Pix_com_duas_chaves_numera_cada_segmento_B_e_o_lote_conta_todos(int codigo)
        {
            DataSet ds = new DataSet();
            ds.Tabela("Empresas").Linha("tp_inscr", "2", "cgc", "11222333000181", "agencia_salario", "3069", "conta_salario", "13000123",
                "nome", "Condominio Exemplo", "data_geracao", new DateTime(2026, 12, 18));
            ds.Tabela("Lotes").Linha("tipo_pagto", "45", "tp_inscr", "2", "cgc", "11222333000181", "agencia_salario", "3069", "conta_salario", "13000123",
                "agencia_lider", "3069", "cc_lider", "13000123", "nome", "Condominio Exemplo", "endereco", "Rua A", "numero_ender", "10", "complemento", "",
                "cidade", "Sao Paulo", "cep", "01310100", "estado", "SP");
            ds.Tabela("Pagamentos").Linha("agencia_emp", "3069", "conta_emp", "13000123", "tipo_pagto", "45", "banco_destino", "341", "agencia", "3069",
                "conta", "01000456", "nome", "Maria Souza", "uso_empresa", "0001000077", "data_credito", new DateTime(2026, 12, 20), "valor", 1500.00m,
                "empresa", 1, "funcionario", 77, "cpf", "12345678909", "finalidade_doc", "01", "finalidade_ted", "00001", "ident_transferencia", "");
            // Both keys share tipo_pagto, empresa 1 and funcionario 77, so both must attach to the
            // single A as two B segments.
            foreach (string chave in new[] { "maria@exemplo.com", "11987654321" })
                ds.Tabela("Chaves").Linha("tipo_pagto", "45", "agencia_emp", "3069", "conta_emp", "13000123", "empresa", 1, "funcionario", 77,
                    "tipo_chave_pix", "2", "cpf", "12345678909", "chave_pix", chave);
            IBancos banco = codigo == 341 ? (IBancos)new Itau() : new Somapay();

            // All keys belong to one payment in one batch, so exactly one file is expected.
            string[] linhas = Dados.Linhas(banco.Montar_Arquivo_CredSalario(ds).Single().Arquivo);

            // File header, batch header, A, B, B, batch trailer, file trailer.
            Assert.Equal(new[] { "00001A", "00002B", "00003B" }, linhas.Skip(2).Take(3).Select(l => l.Campo(9, 14)).ToArray());
            // Batch trailer 18-23: five records, that is batch header, A, both B segments and the
            // trailer itself.
            Assert.Equal("000005", linhas[5].Campo(18, 23));
            // File trailer 24-29: seven records, the five of the batch plus the file header and
            // the file trailer.
            Assert.Equal("000007", linhas[6].Campo(24, 29));
        }
    }
}

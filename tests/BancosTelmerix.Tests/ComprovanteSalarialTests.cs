/*
 * Builds a payslip DataSet for one employee and writes it into a 250-position file with the bank
 * class. It checks the record types, field positions and line order of that file. It then reads
 * the file back, as a byte stream, on the same instance and checks the tables that reading
 * rebuilds.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Bradesco payslip file (250 positions) and reading it back.</summary>
    public class ComprovanteSalarialTests
    {
        /// <summary>
        /// Each test starts under pt-BR, so the class writes and reads dates day-first and amounts
        /// with decimal commas.
        /// </summary>
        public ComprovanteSalarialTests() { Dados.Cultura(); }

        /// <summary>
        /// Holds one company (CODIGO 1) with one payslip for employee 77. Both Pagamentos rows
        /// carry the same EMPRESA and FUNCIONARIO values as the payslip, and MSG1 is the only
        /// message with text.
        /// </summary>
        private static DataSet Folha()
        {
            DataSet ds = new DataSet();
            ds.Tabela("Empresas").Linha("CODIGO", 1, "EMPRESA_NO_BANCO", "4455", "NUM_LOTE", "7", "CNPJ_EMPRESA", "11222333000181",
                "DATA_MOVTO", new DateTime(2026, 12, 18));
            ds.Tabela("Comprovantes").Linha("EMPRESA", 1, "TIPO", "001", "MES_ANO", "122026", "DATA_LIBERACAO", new DateTime(2026, 12, 20),
                "AG_FUNC", "030690", "CC_FUNC", "0012345", "CPF", "12345678909", "PIS", "12065432109", "RG", "123456789", "CTPS", "1234567",
                "NOME_FUNC", "Maria Souza", "FUNCIONARIO", 77, "FUNCAO", "Zeladora", "DATA_ADMISSAO", new DateTime(2020, 3, 2), "ANIVERSARIO", false);
            ds.Tabela("Pagamentos").Linha("TIPO_PAGTO", 1, "EMPRESA", 1, "FUNCIONARIO", 77, "NATUREZA", "P", "CODIGO_MOVTO", "0010",
                "DESCR_COD_MOVTO", "Salario", "VALOR", 2500.00m);
            // The table already exists here, so Linha reuses its columns, and this row's values
            // must fit the types the first row set.
            ds.Tables["Pagamentos"].Linha("TIPO_PAGTO", 1, "EMPRESA", 1, "FUNCIONARIO", 77, "NATUREZA", "D", "CODIGO_MOVTO", "0500",
                "DESCR_COD_MOVTO", "INSS", "VALOR", 275.00m);
            ds.Tabela("Mensagens").Linha("MSG1", "Boas festas", "MSG2", "", "MSG3", "", "MSG4", "", "MSG5", "", "MSG6", "", "MSG7", "");
            return ds;
        }

        [Fact]
        public void Comprovante_salarial_Bradesco_e_sua_leitura()
        {
            Bradesco bradesco = new Bradesco();

            StringBuilder arquivo = bradesco.Montar_Arquivo_Comprovante_Salarial(Folha(), false, false);

            string[] linhas = Dados.Linhas(arquivo.ToString());
            // Company header, payslip header, two pay lines, one message, payslip trailer, company trailer.
            Assert.Equal(new[] { "0", "1", "2", "2", "3", "5", "9" }, linhas.Select(l => l.Substring(0, 1)).ToArray());
            Assert.All(linhas, l => Assert.Equal(250, l.Length));
            // EMPRESA_NO_BANCO "4455" comes out zero-padded to nine digits at positions 22 to 30
            // of the company header.
            Assert.Equal("000004455", linhas[0].Campo(22, 30));
            Assert.Equal("Maria Souza", linhas[1].Campo(91, 120).Trim());
            // Pay lines go out by nature, then code: the deduction (D) before the earning (P).
            Assert.Equal("0500INSS                000000027500D", linhas[2].Campo(2, 38));
            Assert.Equal("0010Salario             000000250000P", linhas[3].Campo(2, 38));
            Assert.Equal("Boas festas", linhas[4].Campo(2, 41).Trim());

            DataSet lido = bradesco.Ler_Arquivo_Comprovante_Salarial(Dados.Fluxo(arquivo.ToString()));

            Assert.Equal(new DateTime(2026, 12, 18), lido.Tables["Empresas"].Rows[0]["DATA_MOVTO"]);
            DataRow comprovante = lido.Tables["Comprovantes"].Rows.Cast<DataRow>().Single();
            Assert.Equal("Maria Souza", comprovante["NOME_FUNC"]);
            // CPF comes back as a decimal, not as the text that was given.
            Assert.Equal(12345678909m, comprovante["CPF"]);
            Assert.Equal(new DateTime(2020, 3, 2), comprovante["DATA_ADMISSAO"]);
            // Values come back unscaled, as the cents written to the file: 275.00 reads as 27500
            // and 2500.00 as 250000, in file order.
            Assert.Equal(new[] { 27500m, 250000m }, lido.Tables["Pagamentos"].Rows.Cast<DataRow>().Select(r => (decimal)r["VALOR"]).ToArray());
            Assert.Equal("Boas festas", lido.Tables["Mensagens"].Rows[0]["MSG"]);
        }
    }
}

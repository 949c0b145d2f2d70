/*
 * Builds company, account and slip tables for one GPS slip and writes a 240-position file through
 * the bank class picked by code. It checks the file's five records and the slip fields, then reads
 * the file back with LerArquivo into a table whose single row is checked. A file whose records
 * start with another bank code makes LerArquivo throw GoExceptionOperacional with a fixed message.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>GPS social-security slips and reading them back (no facade entry: the bank class).</summary>
    public class GpsTests
    {
        public GpsTests() { Dados.Cultura(); }

        [Theory]
        [InlineData("341")]
        [InlineData("707")]
        public void Guias_GPS_e_sua_leitura(string codigo)
        {
            DataSet ds = new DataSet();
            ds.Tabela("Empresa").Linha("tipo_pessoa", "2", "cgc", "11222333000181", "cod_agencia_adm", "3069", "conta_adm", "12345", "dac_conta_adm", "6",
                "nome_empre", "Administradora Exemplo");
            ds.Tabela("Contas").Linha("GPS_COD_AGENCIA", 3069, "GPS_DAC_AGENCIA", " ", "GPS_CONTA", 12345, "GPS_DAC_CONTA", 6, "TIPO_PESSOA", "2",
                "CGC", "11222333000181", "NOME", "Condominio Exemplo", "ENDERECO", "Rua A", "NUMERO_ENDER", "10", "COMPLEMENTO", "", "CIDADE", "Sao Paulo",
                "CEP", "01310100", "ESTADO", "SP");
            // TOTAL 1500.75 is INSS 1200.50 + OUTRAS_ENTID 300.25 + JUROS 0.00, and VENCTO is
            // text, day first.
            ds.Tabela("Guias").Linha("GPS_COD_AGENCIA", 3069, "GPS_DAC_AGENCIA", " ", "GPS_CONTA", 12345, "GPS_DAC_CONTA", 6, "COD_PAGTO", "2100",
                "MES_COMP", "11", "ANO_COMP", "2026", "CNPJ_CEI", "11222333000181", "INSS", 1200.50m, "OUTRAS_ENTID", 300.25m, "JUROS", 0.00m,
                "TOTAL", 1500.75m, "VENCTO", "20/12/2026", "NOME", "Condominio Exemplo", "EMPRESA", "12");
            // The cast gives both branches of the conditional the IBancos type.
            IBancos banco = codigo == "341" ? (IBancos)new Itau() : new Daycoval();

            StringBuilder arquivo = banco.Montar_Arquivo_GPS(ds);

            string[] linhas = Dados.Linhas(arquivo.ToString());
            // File header, batch header, one slip, batch trailer, file trailer.
            Assert.Equal(5, linhas.Length);
            Assert.All(linhas, l => Assert.Equal(240, l.Length));
            string guia = linhas[2];
            Assert.All(linhas, l => Assert.Equal(codigo, l.Campo(1, 3)));
            // Payment code 2100, followed by MES_COMP 11 and ANO_COMP 2026.
            Assert.Equal("2100112026", guia.Campo(20, 29));
            // Amounts take fourteen digits with two implied decimals, so 1200.50 becomes 120050.
            Assert.Equal("00000000120050", guia.Campo(44, 57));
            Assert.Equal("00000000150075", guia.Campo(86, 99));
            Assert.Equal("20122026", guia.Campo(100, 107));
            // The batch trailer repeats the slip total.
            Assert.Equal("00000000150075", linhas[3].Campo(66, 79));

            DataRow lida = banco.LerArquivo(Dados.Fluxo(arquivo.ToString())).Rows.Cast<DataRow>().Single();
            Assert.Equal("12", lida["EMPRESA"]);
            Assert.Equal(1200.50m, lida["INSS"]);
            Assert.Equal(300.25m, lida["OUTRAS_ENTID"]);
            Assert.Equal(1500.75m, lida["TOTAL"]);
            // COD_PAGTO comes back under the column PAGTO, and EMPRESA comes back as text.
            Assert.Equal("2100", lida["PAGTO"]);
        }

        [Fact]
        public void Arquivo_de_outro_banco_e_recusado()
        {
            // The file is only a header with bank code 033, which the class for 341 refuses.
            string outro = Dados.Arquivo(Dados.Registro(240, 1, "03300000"));

            GoExceptionOperacional erro = Assert.Throws<GoExceptionOperacional>(() => new Itau().LerArquivo(Dados.Fluxo(outro)));
            Assert.Equal("Arquivo informado é inválido.", erro.Message);
        }
    }
}

/*
 * Builds a 150-position direct-debit return with an A header, F details and a Z trailer, and
 * drives it through Bancos in the order the tests use. ValidaLeituraDebitoAutomatico on a
 * StreamReader returns a header table, its date goes into Data_Arquivo, and LerDebitoAutomatico
 * then takes the whole text. Details are split into debited receipts, scheduled ones and
 * rejections, with one summary row per occurrence group. A 400-position file makes the validator
 * throw.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Direct-debit return (FEBRABAN 150) through Bancos.</summary>
    public class DebitoAutomaticoTests
    {
        public DebitoAutomaticoTests() { Dados.Cultura(); }

        // Header A (return), debit made (00) for 4521, insufficient funds (01) for 4522, scheduled (BD) for 4523.
        private static string Retorno(string banco, string convenio)
        {
            // Header: convenio at 3, bank code at 43, date yyyyMMdd at 66, and sequence 000042 at
            // 74, which is read as remessa 42. Details: date at 45, value at 56 with two implied
            // decimals (000000015075 is 150.75), code at 68 and receipt at 70.
            return Dados.Arquivo(
                Dados.Registro(150, 1, "A2", 3, convenio, 43, banco, 66, "20261218", 74, "000042", 82, "DEBITO AUTOMATICO"),
                Dados.Registro(150, 1, "F", 45, "20261218", 56, "000000015075", 68, "00", 70, "00004521", 96, "000000000200"),
                Dados.Registro(150, 1, "F", 45, "20261218", 56, "000000009900", 68, "01", 70, "00004522"),
                Dados.Registro(150, 1, "F", 45, "20261220", 56, "000000005000", 68, "BD", 70, "00004523"),
                Dados.Registro(150, 1, "Z"));
        }

        [Theory]
        [InlineData("008", 33, "Santander")]
        [InlineData("707", 707, "Daycoval")]
        public void Retorno_de_debito_automatico(string banco, int codigo, string nome)
        {
            string arquivo = Retorno(banco, "0000000123456");
            Bancos bancos = new Bancos();

            DataTable cabecalho = bancos.ValidaLeituraDebitoAutomatico(new StreamReader(Dados.Fluxo(arquivo)));

            DataRow c = cabecalho.Rows[0];
            // The expected code comes from the case data, not from the header text: header "008"
            // is expected back as 33.
            Assert.Equal(codigo, c["banco"]);
            Assert.Contains(nome, (string)c["nome"], StringComparison.OrdinalIgnoreCase);
            Assert.Equal(new DateTime(2026, 12, 18), c["data"]);
            Assert.Equal(42, c["remessa"]);

            bancos.Data_Arquivo = (DateTime)c["data"];
            DataSet ds = bancos.LerDebitoAutomatico(arquivo);

            DataRow debito = ds.Tables["Recibos"].Rows.Cast<DataRow>().Single();
            Assert.Equal(4521, debito["Recibo"]);
            Assert.Equal(150.75m, debito["Valor"]);
            Assert.Equal(new DateTime(2026, 12, 18), debito["Data_Pagto"]);
            // The BD record goes to Titulos, not to Recibos or to the rejections.
            Assert.Equal(4523, ds.Tables["Titulos"].Rows.Cast<DataRow>().Single()["Recibo"]);
            DataRow rejeicao = ds.Tables["Registros_Rejeitados"].Rows.Cast<DataRow>().Single();
            Assert.Equal(4522, rejeicao["Recibo"]);
            Assert.StartsWith("01 - ", (string)rejeicao["Ocorrencia"]);
            // The summary has three groups, not four, because the 01 rejection is counted under
            // 03.
            Assert.Equal(new[] { "00", "03", "BD" },
                ds.Tables["OcorrenciasDebAutomatico"].Rows.Cast<DataRow>().Select(r => (string)r["codigo"]).OrderBy(s => s).ToArray());
        }

        [Theory]
        [InlineData("341")]
        [InlineData("008")]
        public void Retorno_de_debito_automatico_soma_todos_os_codigos_de_rejeicao(string banco)
        {
            // A second rejection, under another code (02), for 4524.
            string arquivo = Retorno(banco, "0000000123456").Replace("\r\nZ",
                "\r\n" + Dados.Registro(150, 1, "F", 45, "20261218", 56, "000000001000", 68, "02", 70, "00004524") + "\r\nZ");
            Bancos bancos = new Bancos();
            DataTable cabecalho = bancos.ValidaLeituraDebitoAutomatico(new StreamReader(Dados.Fluxo(arquivo)));
            bancos.Data_Arquivo = (DateTime)cabecalho.Rows[0]["data"];

            DataSet ds = bancos.LerDebitoAutomatico(arquivo);

            DataRow rejeicoes = ds.Tables["OcorrenciasDebAutomatico"].Rows.Cast<DataRow>().Single(r => (string)r["codigo"] == "03");
            Assert.Equal(2, rejeicoes["qtde"]);
            // Both rejections, 01 for 99.00 and 02 for 10.00, land in the 03 row, giving qtde 2
            // and 99.00 + 10.00 = 109.00.
            Assert.Equal(109.00m, rejeicoes["Valor"]);
        }

        [Fact]
        public void Retorno_de_cobranca_nao_passa_por_debito_automatico()
        {
            string cobranca = Dados.Arquivo(Dados.Registro(400, 1, "02RETORNO01COBRANCA", 77, "422"));

            GoExceptionOperacional erro = Assert.Throws<GoExceptionOperacional>(
                () => new Bancos().ValidaLeituraDebitoAutomatico(new StreamReader(Dados.Fluxo(cobranca))));
            // The message names the 150-position size the return must have.
            Assert.Contains("150 posições", erro.Message);
        }
    }
}

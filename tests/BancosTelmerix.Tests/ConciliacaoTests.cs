/*
 * Builds the same CNAB 240 statement under several bank codes and validates it through Bancos,
 * which then exposes the bank code and the file date. It reads the statement into a transacao
 * table, where the opening balance, each entry and the closing balance each become a row. A
 * statement under an unrecognized code must fail validation with an explanatory message.
 * Validation and reading each get a fresh stream built from the same text.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Bank-statement file (CNAB 240) for reconciliation, through Bancos.</summary>
    public class ConciliacaoTests
    {
        public ConciliacaoTests() { Dados.Cultura(); }

        /// <summary>
        /// Opening balance is 1000.00 C dated 17/12, followed by a 150.75 credit and a 25.00 debit
        /// on 18/12. The closing balance is 1125.75, which is 1000.00 + 150.75 - 25.00; all amounts
        /// carry two implied decimals.
        /// </summary>
        private static string Extrato(string banco)
        {
            return Dados.Arquivo(
                Dados.Registro(240, 1, banco + "00000", 144, "18122026"),
                Dados.Registro(240, 1, banco + "00011E", 53, "03069", 58, "0", 59, "000000123456", 71, "7", 143, "17122026", 155, "00000000100000", 169, "C"),
                Dados.Registro(240, 1, banco + "00013", 143, "18122026", 155, "00000000015075", 169, "C", 170, "101", 173, "0201", 177, "CREDITO COBRANCA"),
                Dados.Registro(240, 1, banco + "00013", 143, "18122026", 155, "00000000002500", 169, "D", 170, "105", 173, "0310", 177, "TARIFA"),
                Dados.Registro(240, 1, banco + "00015", 93, "00000000000000", 111, "00000000000000", 129, "00000000000000", 143, "18122026", 155, "00000000112575", 169, "C"),
                Dados.Registro(240, 1, banco + "99999"));
        }

        [Theory]
        [InlineData(422)]
        [InlineData(756)]
        [InlineData(237)]
        public void Extrato_240_saldos_e_lancamentos(int banco)
        {
            Bancos bancos = new Bancos();

            Assert.True(bancos.ValidaArquivo_Conciliacao(Dados.Fluxo(Extrato(banco.ToString("000")))), bancos.ErroValidacaoRetorno);
            // The three-digit text at the start of every record is expected back as the int code.
            Assert.Equal(banco, bancos.Codigo_Banco);
            Assert.Equal(new DateTime(2026, 12, 18), bancos.Data_Arquivo);

            DataSet ds = bancos.LerArquivo_Conciliacao(Dados.Fluxo(Extrato(banco.ToString("000"))), 240);

            DataRow[] t = ds.Tables["transacao"].Rows.Cast<DataRow>().ToArray();
            // The two balance rows get fixed texts, while entry rows take their text from position
            // 177.
            Assert.Equal(new[] { "SALDO INICIAL", "CREDITO COBRANCA", "TARIFA", "SALDO FINAL" }, t.Select(r => (string)r["HISTORICO"]).ToArray());
            // Amounts are read with two implied decimals, so 00000000015075 becomes 150.75.
            Assert.Equal(new[] { 1000.00m, 150.75m, 25.00m, 1125.75m }, t.Select(r => (decimal)r["VALOR"]).ToArray());
            Assert.Equal(new[] { "C", "C", "D", "C" }, t.Select(r => (string)r["SINAL"]).ToArray());
            Assert.Equal("000000123456", t[0]["CONTA_CORRENTE"]);
            Assert.Equal(new DateTime(2026, 12, 18), t[1]["DATA"]);
            Assert.Equal("101", t[1]["CATEGORIA"]);
        }

        [Fact]
        public void Extrato_de_banco_desconhecido_e_recusado()
        {
            Bancos bancos = new Bancos();

            Assert.False(bancos.ValidaArquivo_Conciliacao(Dados.Fluxo(Extrato("999"))));
            Assert.Contains("Não foi possível obter o código do banco", bancos.ErroValidacaoRetorno);
        }
    }
}

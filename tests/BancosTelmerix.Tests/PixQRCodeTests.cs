/*
 * Drives PIX QR-code files through Bancos. A Headers row and a Recibos row, linked by id and
 * id_Header, become one 750-position remittance with a header, a detail and a trailer, whose
 * receipts Recibos_PIX_QRCode lists back. A return with one settlement and one rejection is
 * validated, which sets Data_Arquivo, and then read into Liquidacoes, Emissoes_Rejeitadas and
 * Resumo. A 400-position collection return fails PIX validation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>PIX QR-code remittance (750 positions), its receipts, and its return, through Bancos.</summary>
    public class PixQRCodeTests
    {
        public PixQRCodeTests() { Dados.Cultura(); }

        [Fact]
        public void Remessa_pix_e_recibos_remetidos()
        {
            DataSet ds = new DataSet();
            ds.Tabela("Headers").Linha("id", 1, "codigo_banco", 341, "chave_pix", "11222333000181", "tipo_chave_pix", "03", "ISPB_recebedor", "60701190",
                "tipo_inscricao_cedente", "2", "inscricao_cedente", "11222333000181", "agencia_cedente", "3069", "conta_corrente", "123456",
                "data_gravacao", new DateTime(2026, 12, 10), "tipo_conta", "CACC", "cod_ocorrencia", "1");
            // DBNull values make Linha type those columns as string, and vr_multa 3.02 is the fine
            // expected in the detail.
            ds.Tabela("Recibos").Linha("id_Header", 1, "recibo", 4521, "Vr_titulo", 150.75m, "vr_juros", 0m, "vr_multa", 3.02m, "vr_desconto", 0m,
                "data_desconto", DBNull.Value, "vr_oferta_seguro", DBNull.Value, "data_limite_oferta", DBNull.Value, "prazo_pagto", 30,
                "vencimento", new DateTime(2026, 12, 20), "identificador", "4521", "tipo_inscricao_pagador", "1", "Inscricao_pagador", "12345678909",
                "nome_pagador", "Joao da Silva");
            Bancos bancos = new Bancos();

            List<StringBuilder> arquivos = bancos.Montar_Arquivo_Remessa_PIX_QRCode(ds);

            string[] linhas = Dados.Linhas(arquivos.Single().ToString());
            Assert.Equal(3, linhas.Length);
            Assert.All(linhas, l => Assert.Equal(750, l.Length));
            Assert.Equal("01REMESSA02PIX", linhas[0].Campo(1, 14));
            // The PIX key is left-aligned in a 77-position field.
            Assert.Equal("11222333000181", linhas[0].Campo(79, 155).Trim());
            // The due date here is yyyyMMdd, unlike the day-first dates in the GPS and CNAB 240
            // files.
            Assert.Equal("20261220", linhas[1].Campo(176, 183));
            // The value 150.75 is written in 17 digits with two implied decimals, and the fine
            // 3.02 follows the same rule below.
            Assert.Equal("00000000000015075", linhas[1].Campo(185, 201));
            Assert.Equal("00000000000000302", linhas[1].Campo(219, 235));

            List<string[]> recibos = Assert.IsType<List<string[]>>(bancos.Recibos_PIX_QRCode(arquivos[0].ToString()));
            // Each listed entry holds the receipt padded to eight digits, the value as written in
            // the file, the payer name as given rather than upper-cased, and the due date
            // day-first.
            Assert.Equal(new[] { "00004521", "00000000000015075", "Joao da Silva", "20/12/2026" }, recibos.Single().Take(4).ToArray());
        }

        [Fact]
        public void Retorno_pix_liquidacao_e_rejeicao()
        {
            // Header: date yyyyMMdd at 156. Details: occurrence at 132, payment date at 134,
            // receipt at 160, value at 200, tariff at 251 (0.50) and paid value at 302, and the
            // rejection carries reason 001 at 668.
            string retorno = Dados.Arquivo(
                Dados.Registro(750, 1, "02RETORNO02PIX", 156, "20261218", 164, "CONVENIO 123"),
                Dados.Registro(750, 1, "1", 26, "4521", 40, "TX00004521", 132, "06", 134, "20261218", 160, "00004521",
                    200, "00000000000015075", 251, "00000000000000050", 302, "00000000000015075"),
                Dados.Registro(750, 1, "1", 132, "03", 160, "00004522", 200, "00000000000009900", 668, "001"),
                Dados.Registro(750, 1, "9"));
            Bancos bancos = new Bancos();

            Assert.True(bancos.Valida_Retorno_PIX_QRCode(retorno), bancos.ErroValidacaoRetorno);
            Assert.Equal(new DateTime(2026, 12, 18), bancos.Data_Arquivo);
            DataSet ds = bancos.LerRetorno_PIX_QRCode(retorno);

            DataRow liquidacao = ds.Tables["Liquidacoes"].Rows.Cast<DataRow>().Single();
            Assert.Equal(4521, liquidacao["Recibo"]);
            Assert.Equal(150.75m, liquidacao["Valor"]);
            Assert.Equal(0m, liquidacao["Desconto"]);
            Assert.Equal(0.50m, liquidacao["Tarifa"]);
            // With one settlement, the Resumo tariff equals that settlement's 0.50.
            Assert.Equal(0.50m, ds.Tables["Resumo"].Rows[0]["Tarifa"]);
            Assert.Equal(new DateTime(2026, 12, 18), liquidacao["Data_Pagto"]);
            // The occurrence code stays text, with its leading zero kept.
            Assert.Equal("06", liquidacao["Cod_Ocorrencia"]);
            DataRow rejeicao = ds.Tables["Emissoes_Rejeitadas"].Rows.Cast<DataRow>().Single();
            Assert.Equal(4522, rejeicao["Recibo"]);
            Assert.StartsWith("001 - ", (string)rejeicao["Desc_Ocorrencia"]);
        }

        [Fact]
        public void Retorno_de_cobranca_400_nao_passa_como_retorno_pix()
        {
            Bancos bancos = new Bancos();
            string retorno400 = Dados.Arquivo(Dados.Registro(400, 1, "02RETORNO01COBRANCA", 77, "341"));

            Assert.False(bancos.Valida_Retorno_PIX_QRCode(retorno400));
            // The failure message is about the bank code, not the record size.
            Assert.Contains("Não foi possível obter o código do banco", bancos.ErroValidacaoRetorno);
        }
    }
}

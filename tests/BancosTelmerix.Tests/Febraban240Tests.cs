/*
 * For each bank code whose collection uses the CNAB 240 layout, builds a remittance from
 * Cobranca.Movimento plus a second receipt. It checks record types, segments, sequence numbers,
 * fields and trailer counts, and reads the receipts back with Recibos_Remetidos. It then validates
 * and reads a return with one settlement and one rejection, reads the same settlement given as
 * DataRows, and checks that a 400-position file fails validation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Collection remittance, its receipts and the return for the banks whose collection runs in the FEBRABAN CNAB 240 layout (Febraban240), through Bancos.</summary>
    public class Febraban240Tests
    {
        public Febraban240Tests() { Dados.Cultura(); }

        [Fact]
        public void Cobranca_FEBRABAN_240_de_cada_banco_oferecido()
        {
            foreach (string codigo in new[] { "001", "021", "041", "047", "069", "070", "399" })
            {
                Assert.Contains(codigo, new Bancos().BcosRemessaCobranca().Values);
                // The bank's last wallet is written to the header row and expected back at
                // positions 172 to 191 of the file header.
                string carteira = new Bancos().CarteirasRemessaCobrancaImpl(codigo).Values.Last();

                // Receipt 4521 with a fine (segment R), 4599 with a discount and no fine.
                DataSet ds = Cobranca.Movimento(int.Parse(codigo));
                ds.Tables["Headers"].Rows[0]["carteira"] = carteira;
                DataRow segundo = ds.Tables["Recibos"].NewRow();
                // Copying ItemArray fills every column from the first receipt before the lines
                // below change some of them.
                segundo.ItemArray = ds.Tables["Recibos"].Rows[0].ItemArray;
                segundo["recibo"] = 4599;
                segundo["vencimento"] = new DateTime(2027, 1, 5);
                segundo["Vr_titulo"] = 99m;
                segundo["nome_Sacado"] = "Maria Souza";
                segundo["vr_Multa"] = 0m;
                segundo["vr_desconto"] = 5m;
                // The discount date is given as text and, read under pt-BR, is written as
                // 31122026, with the 5.00 discount as 000000000000500.
                segundo["data_desconto"] = "31/12/2026";
                ds.Tables["Recibos"].Rows.Add(segundo);

                string arquivo = new Bancos().Montar_Arquivo_Cobranca(ds).Single().ToString();

                string[] linhas = Dados.Linhas(arquivo);
                // Position 8 of each line reads 0 for the file header, 1 for the batch header, 3
                // for each of the six details, 5 for the batch trailer and 9 for the file trailer.
                Assert.Equal("0133333359", string.Concat(linhas.Select(l => l.Campo(8, 8))));
                // Each receipt gets P, Q and R segments, the second one too, although its fine is
                // zero.
                Assert.Equal("PQRPQR", string.Concat(linhas.Skip(2).Take(6).Select(l => l.Campo(14, 14))));
                Assert.All(linhas, l => { Assert.Equal(240, l.Length); Assert.Equal(codigo, l.Campo(1, 3)); });
                Assert.Equal(carteira, linhas[0].Campo(172, 191).Trim());
                Assert.Equal(new[] { "00001", "00002", "00003", "00004", "00005", "00006" }, linhas.Skip(2).Take(6).Select(l => l.Campo(9, 13)));
                string[] p = linhas.Where(l => l.Campo(14, 14) == "P").ToArray();
                Assert.Equal(new[] { "000000000004521", "000000000004599" }, p.Select(l => l.Campo(63, 77)));
                Assert.Equal(new[] { "20122026", "05012027" }, p.Select(l => l.Campo(78, 85)));
                Assert.Equal(new[] { "000000000015075", "000000000009900" }, p.Select(l => l.Campo(86, 100)));
                Assert.Equal("31122026000000000000500", p[1].Campo(143, 165));
                // linhas[6] is the second receipt's Q segment, and the payer name is written in
                // upper case there.
                Assert.Equal("MARIA SOUZA", linhas[6].Campo(34, 73).Trim());
                Assert.Equal("000000000000302", linhas[4].Campo(75, 89));
                // The batch trailer holds 000008 records (batch header, six details, trailer),
                // then 000002 slips, then 24975, which is 150.75 + 99.00 = 249.75.
                Assert.Equal("00000800000200000000000024975", linhas[8].Campo(18, 46));
                Assert.Equal("000010", linhas[9].Campo(24, 29));
                // Building the file writes the line size back into the input header row.
                Assert.Equal(240, ds.Tables["Headers"].Rows[0]["tam_linha"]);

                List<string[]> recibos = Assert.IsType<List<string[]>>(new Bancos().Recibos_Remetidos(arquivo));
                // Index 1 of each entry is the receipt padded to eight digits, and index 5 is the
                // payer name.
                Assert.Equal(new[] { "00004521", "00004599" }, recibos.Select(r => r[1]));
                Assert.Equal("JOAO DA SILVA", recibos[0][5].Trim());

                // Return: settlement (06) of 4521 and rejection (03, reason 48) of 4599.
                string retorno = Dados.Arquivo(
                    Dados.Registro(240, 1, codigo + "00000", 143, "218122026"),
                    Dados.Registro(240, 1, codigo + "00011T01"),
                    Dados.Registro(240, 1, codigo + "00013" + "00001T 06", 38, "123456", 59, "000000000004521", 82, "000000000015075", 199, "000000000000250"),
                    Dados.Registro(240, 1, codigo + "00013" + "00002U 06", 18, "000000000000302", 78, "000000000015377", 138, "1812202619122026"),
                    Dados.Registro(240, 1, codigo + "00013" + "00003T 03", 59, "000000000004599", 82, "000000000009900", 214, "48"),
                    Dados.Registro(240, 1, codigo + "00013" + "00004U 03"),
                    Dados.Registro(240, 1, codigo + "00015"),
                    Dados.Registro(240, 1, codigo + "99999"));
                // From here one instance both validates and reads, and ValidaRetornoCobranca sets
                // on it the dates asserted below.
                Bancos bancos = new Bancos();

                Assert.True(bancos.ValidaRetornoCobranca(retorno), bancos.ErroValidacaoRetorno);
                Assert.Equal(new DateTime(2026, 12, 18), bancos.Data_Arquivo);
                // 19/12/2026 appears only in the U segment of the settlement, next to the 18/12
                // payment date.
                Assert.Equal(new DateTime(2026, 12, 19), bancos.Data_Credito);
                DataSet baixas = bancos.LerRetornoCobranca(retorno);

                DataRow baixa = baixas.Tables["transacao"].Rows.Cast<DataRow>().Single();
                // Traced: title 123456, receipt 4521 and tariff 2.50 come from T, while paid
                // 153.77 and fine 3.02 come from U, with 150.75 + 3.02 = 153.77.
                Assert.Equal(new object[] { "123456", 4521, 153.77m, 3.02m, 2.50m, new DateTime(2026, 12, 18), new DateTime(2026, 12, 19) },
                    new[] { "Titulo", "Recibo", "Valor", "Multa", "Tarifa", "Data_Pagto", "Data_Credito" }.Select(c => baixa[c]));
                DataRow resumo = baixas.Tables["Resumo"].Rows[0];
                // Transacoes counts both T segments, the settled one and the rejected one.
                Assert.Equal(new object[] { 2, 1, 153.77m, 1, 2.50m }, new[] { "Transacoes", "Qtde_Liquidacoes", "Valor_Liquidacoes", "Qtde_Rejeicoes", "Tarifa" }.Select(c => resumo[c]));
                Assert.Equal(codigo + " - " + bancos.Nome_Banco, resumo["Banco"]);
                DataRow rejeicao = baixas.Tables["Registros_Rejeitados"].Rows.Cast<DataRow>().Single();
                Assert.Equal(4599, rejeicao["Recibo"]);
                // Ocorrencia joins the reason code at position 214 of the T segment with its
                // description.
                Assert.Equal("48 - CEP Inválido", rejeicao["Ocorrencia"]);

                // The same settlement given as rows already read.
                DataTable ja_lidas = new DataTable();
                // Amounts here are text with decimal commas, read under pt-BR. uso_empresa
                // 000004521 becomes receipt 4521, and conta 12345 with digit 6 gives
                // Conta_Corrente 123456.
                ja_lidas.Linha("identificacao", "06", "valor_titulo", "150,75", "valor_tarifa", "2,50", "valor_pago", "153,77", "nr_boleto", "123456",
                    "uso_empresa", "000004521", "data_pagamento", "18/12/2026", "data_credito", "19/12/2026", "conta", "12345", "conta_digito", "6",
                    "valor_Desconto", "0", "valor_abatimento", "0", "Valor_Juros", "3,02", "motivo1", "", "motivo2", "", "motivo3", "", "motivo4", "", "motivo5", "");
                DataRow linha = bancos.LerRetornoCobranca(ja_lidas.Select()).Tables["transacao"].Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { 4521, 153.77m, 3.02m, "123456" }, new[] { "Recibo", "Valor", "Multa", "Conta_Corrente" }.Select(c => linha[c]));

                Assert.False(bancos.ValidaRetornoCobranca(Dados.Arquivo(Dados.Registro(400, 1, "02RETORNO01COBRANCA", 77, codigo))));
                // ErroValidacaoRetorno holds the message of the latest validation on this
                // instance.
                Assert.Contains("240 posições", bancos.ErroValidacaoRetorno);
            }
        }
    }
}

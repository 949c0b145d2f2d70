/*
 * Checks how the identification process rewrites a 500-column electronic payment return. A BW
 * detail whose 16 columns from 119 are all zeros gets the remittance and entry numbers from a
 * lookup written into that field, and the result is returned as a new file whose name ends in
 * _Rec. Other detail lines are dropped, and a lot left without any BW detail loses its header and
 * trailer too. Lines are built with Linha at 0-based positions.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace ObteRa.Tests
{
    // Identificação do retorno de pagamento eletrônico do Bradesco (layout de 500 posições).
    public class RetornoPETests
    {
        /// <summary>
        /// Positions here are 0-based, unlike Registro in the collection tests. Remove followed by
        /// Insert overwrites in place, so the line stays 500 long; a field running past the end
        /// makes Remove throw.
        /// </summary>
        private static string Linha(params (int pos, string texto)[] campos)
        {
            var sb = new StringBuilder(new string(' ', 500));
            foreach (var c in campos)
            {
                sb.Remove(c.pos, c.texto.Length);
                sb.Insert(c.pos, c.texto);
            }
            return sb.ToString();
        }

        [Fact]
        public void Detalhe_BW_sem_numero_de_pagamento_recebe_remessa_e_lancamento()
        {
            // The culture is set inside each test and is not restored.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            using (var amb = new Ambiente())
            {
                // The lookup answers with remittance 12 and entry 345.
                amb.Resposta("SGLBSP_PESQ_LANCTO_PE", Ambiente.Tabela("t", new[] { "nro_remessa", "nrolancto" }, new object[] { "12", "345" }));

                string header = Linha((0, "0"), (1, "HEADER"));
                // How the fields are read shows in the expected call at the end: 01234 at 98
                // becomes agency 1234, 0004321 at 479 becomes account 4321, and 000000000012345 at
                // 204, with two implied decimals, becomes 123.45. The destination account at 104
                // stays as text, zeros kept. The line's only bank field holds 237, and both bank
                // parameters must carry it.
                string detalhe = Linha((0, "1"), (95, "237"), (98, "01234"), (104, "000000001234567"), (119, "0000000000000000"),
                                       (204, "000000000012345"), (263, "01"), (265, "20270115"), (278, "BW"), (479, "0004321"), (490, "FIM"));
                string outro = Linha((0, "1"), (119, "0000000000000000"), (278, "AA"));
                string trailer = Linha((0, "9"));
                string arquivo = string.Join("\r\n", header, detalhe, outro, trailer);

                var processo = new RetBradescoPEIdentificaProcess(new RetBradescoPEIdentifica("RETPE.TXT", arquivo));
                ArrayList lista = processo.Imprimir();

                var gerado = (SyvaVia.TipoArquivo)lista[0];
                // The output name adds _Rec before the extension.
                Assert.Equal("RETPE_Rec.TXT", gerado.Nome);
                string[] linhas = gerado.Arquivo.ToString().Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(new[] { header, trailer }, new[] { linhas[0], linhas[2] });
                Assert.Equal(3, linhas.Length);
                Assert.Equal(500, linhas[1].Length);
                // Remittance and entry are each zero-padded to 8 digits, 00000012 and 00000345,
                // filling the 16 columns from 119.
                Assert.Equal("0000001200000345", linhas[1].Substring(119, 16));
                // Everything from column 135 on, including FIM at 490, stays as read. The AA line
                // is gone, which leaves three lines.
                Assert.Equal(detalhe.Substring(135), linhas[1].Substring(135));
                Assert.Contains("EXEC SGLBSP_PESQ_LANCTO_PE | @p_Vencimento=2027-01-15 00:00:00 | @p_Valor=123.45 | @p_banco=237 | @p_Conta_Corrente=4321 | @P_banco_destino=237 | @P_agenc_destino=1234 | @p_conta_destino=000000001234567", amb.Comandos());
            }
        }

        [Fact]
        public void Lote_sem_detalhe_BW_nao_deixa_o_trailer_no_arquivo_refeito()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            using (var amb = new Ambiente())
            {
                string header1 = Linha((0, "0"), (1, "LOTE1"));
                // This BW detail has no bank fields and no lookup answer is registered; it must
                // come back byte for byte.
                string detalhe = Linha((0, "1"), (119, "0000000000000000"), (204, "000000000012345"), (263, "04"), (265, "20270115"), (278, "BW"), (479, "0004321"));
                string trailer1 = Linha((0, "9"), (1, "LOTE1"));
                string header2 = Linha((0, "0"), (1, "LOTE2"));
                string outro = Linha((0, "1"), (119, "0000000000000000"), (278, "AA"));
                string trailer2 = Linha((0, "9"), (1, "LOTE2"));
                string arquivo = string.Join("\r\n", header1, detalhe, trailer1, header2, outro, trailer2);

                ArrayList lista = new RetBradescoPEIdentificaProcess(new RetBradescoPEIdentifica("RETPE.TXT", arquivo)).Imprimir();

                string[] linhas = ((SyvaVia.TipoArquivo)lista[0]).Arquivo.ToString().Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                // The second lot has only an AA detail, so its header and trailer go along with
                // it.
                Assert.Equal(new[] { header1, detalhe, trailer1 }, linhas);
            }
        }
    }
}

/*
 * Builds a Pix return file of fixed-width 750-character records: a header, two detail records of
 * type "1" and a trailer of type "9". It gives canned answers for the two procedures that return
 * an id and a batch number, then runs LeituraArqRetornoPixProcess. The test checks the command log
 * for the whole chain: registering the file, inserting the receipt for receipt 4521, generating
 * the batch and posting it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;

namespace ObteRa.Tests
{
    // Retorno de cobrança Pix — leitura pelo BancosTelmerix, acompanhamento e baixa das liquidações.
    public class RetornoPixTests
    {
        /// <summary>
        /// posValores alternates a 1-based column and a value, and each value is written over
        /// spaces starting at that column. For example, (26, "4521") fills indexes 25–28. A value
        /// that runs past tamanho makes CopyTo throw.
        /// </summary>
        private static string Registro(int tamanho, params object[] posValores)
        {
            char[] l = new string(' ', tamanho).ToCharArray();
            for (int i = 0; i < posValores.Length; i += 2)
            {
                string v = posValores[i + 1].ToString();
                v.CopyTo(0, l, (int)posValores[i] - 1, v.Length);
            }
            return new string(l);
        }

        [Fact]
        public void Retorno_pix_lido_registrado_e_baixado()
        {
            // With the thread culture fixed to pt-BR, whose decimal separator is a comma, the
            // assertion on the INSERT still expects "150.75" with a point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            // Amounts carry two implied decimals: "00000000000015075" at column 200 is the 150.75
            // expected in the INSERT.
            string retorno = string.Join("\r\n",
                Registro(750, 1, "02RETORNO02PIX", 156, "20261218", 164, "CONVENIO 123"),
                Registro(750, 1, "1", 26, "4521", 40, "TX00004521", 132, "06", 134, "20261218", 160, "00004521",
                    200, "00000000000015075", 251, "00000000000000050", 302, "00000000000015075"),
                Registro(750, 1, "1", 132, "03", 160, "00004522", 200, "00000000000009900", 668, "001"),
                Registro(750, 1, "9")) + "\r\n";

            using (var amb = new Ambiente())
            {
                // The P_id_Out of 31 appears later as the first INSERT value and as
                // @p_idArquivos_Retorno, and the numero 12 returned by GERA_LOTE becomes @p_LOTES.
                amb.Resposta("GSG_ARQUIVOS_RETORNO_OPERACAO", Ambiente.Tabela("t", new[] { "P_id_Out" }, new object[] { "31" }));
                amb.Resposta("GSG_ARQUIVOS_RETORNO_GERA_LOTE", Ambiente.Tabela("t", new[] { "numero" }, new object[] { "12" }));
                // The record length of 750 matches the Registro calls, and the bank 341 and the
                // file name reappear as parameters of the OPERACAO call.
                var descritor = new LeituraArqRetornoPix("PIX1812.RET", new DateTime(2026, 12, 18), 341, "341 - Itau", 750, "maria", retorno);

                new LeituraArqRetornoPixProcess(descritor, amb.StringConexao, 85).Processar();

                string[] cmds = amb.Comandos();
                Assert.Contains(cmds, c => c.StartsWith("EXEC GSG_ARQUIVOS_RETORNO_OPERACAO | @P_tipo_arq=5 | @p_arquivo=PIX1812.RET | @p_banco=341"));
                Assert.Contains(cmds, c => c.Contains("INSERT Into sgArquivos_Retorno_Recibos") && c.Contains("Values ( 31, 1, 0, '', 4521, 150.75,"));
                Assert.Contains("EXEC GSG_ARQUIVOS_RETORNO_GERA_LOTE | @p_idArquivos_Retorno=31", cmds);
                Assert.Contains("EXEC CNDSP_BAIXA_RECIBOS_PROCESSA | @p_LOTES=12 | @p_CONCILIACAO=False | @p_PJBANK=False | @p_USUARIO=maria", cmds);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>Rules the remittance and return jobs rest on.</summary>
    public class RegrasTests
    {
        public RegrasTests() { Dados.Cultura(); }

        [Fact]
        public void Todo_banco_oferecido_para_remessa_tem_classe_na_fabrica()
        {
            // PJBank, Superlógica, Fitbank and Zemobank are served outside this library.
            string[] deFora = { "301", "481", "5250", "5251" };
            // Banks the factory names whose collection layouts are not in these sources.
            string[] semLayout = { "409", "707" };
            foreach (string codigo in new Bancos().BcosRemessaCobranca().Values.Except(deFora))
            {
                // A header-only 240 remittance reaches the bank's own reader through the factory.
                string arquivo = Dados.Arquivo(Dados.Registro(240, 1, codigo + "00000"));
                if (semLayout.Contains(codigo))
                {
                    Assert.Throws<NotSupportedException>(() => new Bancos().Recibos_Remetidos(arquivo));
                    continue;
                }
                object recibos = new Bancos().Recibos_Remetidos(arquivo);
                Assert.True(recibos is List<string> || recibos is List<string[]>, codigo);
            }
        }

        [Fact]
        public void Recibos_isentos_ficam_fora_da_remessa_e_dos_totais()
        {
            DataSet ds = Cobranca.Movimento(756, 1);
            // Header 1 gets a second, exempt receipt; header 2 has only an exempt one.
            DataRow isento = ds.Tables["Recibos"].NewRow();
            isento.ItemArray = ds.Tables["Recibos"].Rows[0].ItemArray;
            isento["recibo"] = 4599;
            isento["isento"] = 1;
            ds.Tables["Recibos"].Rows.Add(isento);
            ds.Tables["Recibos"].Rows[1]["isento"] = 1;

            var arquivos = new Bancos().Montar_Arquivo_Cobranca(ds);

            string[] linhas = Dados.Linhas(arquivos.Single().ToString());
            Assert.Single(linhas.Where(l => l.Campo(14, 14) == "P"));
            Assert.DoesNotContain(linhas, l => l.Contains("4599"));
            // Batch trailer: records in the batch, slips, total of the slips.
            string trailerLote = linhas[linhas.Length - 2];
            Assert.Equal("000005", trailerLote.Campo(18, 23));
            Assert.Equal("000001", trailerLote.Campo(24, 29));
            Assert.Equal("00000000000015075", trailerLote.Campo(30, 46));
        }

        [Fact]
        public void Trailer_do_arquivo_conta_os_registros_que_o_arquivo_tem()
        {
            DataSet ds = Cobranca.Movimento(756, 33);
            ds.Tables["Recibos"].Rows[1]["nro_bancario"] = "0000000123456";

            foreach (var arquivo in new Bancos().Montar_Arquivo_Cobranca(ds))
            {
                string[] linhas = Dados.Linhas(arquivo.ToString());
                string trailer = linhas.Last();
                Assert.Equal("9", trailer.Campo(8, 8));
                Assert.Equal(linhas.Length, int.Parse(trailer.Campo(24, 29)));
                string trailerLote = linhas[linhas.Length - 2];
                Assert.Equal(linhas.Length - 2, int.Parse(trailerLote.Campo(18, 23)));
            }
        }
    }
}

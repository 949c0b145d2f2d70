/*
 * Checks the look-up dictionaries Bancos offers, keyed by display text with the code as the value,
 * and one bank's occurrence table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BancosTelmerix.Tests
{
    /// <summary>The look-up lists the screens offer, through Bancos (and a bank's occurrence table).</summary>
    public class ListasTests
    {
        [Fact]
        public void Listas_de_tipos_bancos_carteiras_e_ocorrencias()
        {
            Bancos bancos = new Bancos();

            Dictionary<string, string> tipos = bancos.Tipos_Cobranca();
            Assert.Equal("29", tipos["29 - C.E.F."]);
            // Repeated calls return the same dictionary instance, so a caller's change to it would
            // show in later calls.
            Assert.Same(tipos, bancos.Tipos_Cobranca());

            Assert.Equal("001", bancos.BcosRemessaCobranca()["001 - Banco do Brasil"]);
            Assert.Equal(new KeyValuePair<string, string>("Todos", "0"), bancos.BcosRemessaCobrancaOpc().First());
            Assert.Equal(new[] { "0", "101", "102" }, bancos.CarteirasRemessaCobrancaImpl("033").Values.ToArray());
            // An unknown code yields an empty list, not an exception.
            Assert.Empty(bancos.CarteirasRemessaCobrancaImpl("999"));
            Assert.Equal(new[] { "341" }, bancos.Bcos_Remessa_PIX_QRCode().Values.ToArray());
            // The Opc variants add an entry with value 0 at the start.
            Assert.Equal(new[] { "0", "341" }, bancos.Bcos_Remessa_PIX_QRCode_Opc().Values.ToArray());

            Assert.Equal("Liquidação Normal", new Sicob { Tamanho_Linha = 400 }.OcorrenciasProcessamento()["06"]);
        }
    }
}

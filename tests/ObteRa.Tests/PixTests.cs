/*
 * Reads a Pix "copia e cola" code with Pix.LerUrlPixCopiaCola and checks the fields it extracts,
 * then checks that a code with another arrangement name, or one cut short, comes back with isValid
 * false.
 */
using ObteRa.Models;
using ObteRa.Services;
using Xunit;

namespace ObteRa.Tests
{
    // Código Pix "copia e cola" (BR Code).
    public class PixTests
    {
        /// <summary>
        /// Each piece is a field made of a two-digit id, a two-digit length and the value. For
        /// example, "5303986" is id 53, length 03, value 986, and field 26 (length 36) nests
        /// subfield 00 with the arrangement name and subfield 01 with the 14-character key.
        /// </summary>
        private const string Codigo =
            "000201" + "26360014BR.GOV.BCB.PIX0114+5511999998888" + "52040000" + "5303986" + "540510.00" +
            "5802BR" + "5913Fulano de Tal" + "6009SAO PAULO" + "62070503***" + "6304ABCD";

        [Fact]
        public void Le_chave_valor_beneficiario_e_cidade()
        {
            PixCopiaColaModel pix = new Pix().LerUrlPixCopiaCola(Codigo);

            Assert.True(pix.isValid);
            Assert.Equal("+5511999998888", pix.Chave);
            Assert.Equal("10.00", pix.Valor);
            Assert.Equal("Fulano de Tal", pix.NomeBeneficiario);
            Assert.Equal("Fulano de Tal", pix.Identificador);
            Assert.Equal("SAO PAULO", pix.NomeCidade);
            // Nome comes from field 62, whose subfield 05 (length 03) holds "***".
            Assert.Equal("***", pix.Nome);
        }

        [Fact]
        public void Codigo_de_outro_arranjo_ou_truncado_e_invalido()
        {
            // The replacement name has the same length, so every field length stays correct and
            // only the arrangement name differs.
            Assert.False(new Pix().LerUrlPixCopiaCola(Codigo.Replace("BR.GOV.BCB.PIX", "BR.GOV.BCB.XYZ")).isValid);
            // The first two fields take 46 characters, so cutting at 40 ends inside field 26, and
            // its declared length runs past the end of the text.
            Assert.False(new Pix().LerUrlPixCopiaCola(Codigo.Substring(0, 40)).isValid);
        }
    }
}

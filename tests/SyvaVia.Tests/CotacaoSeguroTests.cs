/*
 * Builds an insurance quote link from the condominium row returned by
 * CNDSP_COTACAO_SEGUROS_PJBANK, decodes the JSON carried in the link, and checks how raw column
 * values are normalised on the way.
 */
using System;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SyvaVia.Tests
{
    // Link de cotação de seguro do PJBank montado com os dados do condomínio.
    public class CotacaoSeguroTests
    {
        [Fact]
        public void Cotar_Seguro_leva_os_dados_do_condominio_no_link()
        {
            using (var banco = new BancoStandIn())
            {
                string[] colunas = { "administradora_cnpj", "administradora_nome", "nome_condo", "cgc", "tipo_inscricao", "email_sindico", "tel_sindico",
                    "tipo_condo", "administradora_email", "qtde_blocos", "qtde_funcionarios", "tot_area_constr", "qtde_garagens", "endereco", "nro_end",
                    "complemento", "bairro", "cidade", "estado", "cep", "seguradora", "vigencia_final" };
                banco.Resposta("CNDSP_COTACAO_SEGUROS_PJBANK", colunas, new object[] { "1234567000189", "Administradora Centro", "Edifício São João", "98765432000110", "2",
                    "sindico@sol.example", "(11) 3333-4444", "1", "", "2", "", "1250,5", "40", "Rua das Flores", "100", "", "Centro", "São Paulo", "SP", "1310100", "", "2026-12-31" });

                string link = new CotacaoSeguroPJBank(banco.StringConexao).Cotar_Seguro(12, 3);

                // The link is this fixed prefix followed by Base64 of ASCII JSON, which the next
                // line decodes.
                const string inicio = "https://seguro-condominial.pjbank.com.br/?_o=YOUR_PARTNER_ID&_d=";
                Assert.StartsWith(inicio, link);
                JObject dados = JObject.Parse(Encoding.ASCII.GetString(Convert.FromBase64String(link.Substring(inicio.Length))));
                // Numeric fields are left-padded with zeros: the 13-digit CNPJ gains one zero to
                // reach 14, and the 7-digit CEP gains one to reach 8.
                Assert.Equal("01234567000189", (string)dados["agencia"]["cnpj"]);
                // Accents are stripped from the name, so it survives the ASCII encoding unchanged.
                Assert.Equal("Edificio Sao Joao", (string)dados["cliente"]["nome"]);
                Assert.Equal("sindico@sol.example", (string)dados["cliente"]["email"]);
                // The decimal comma in tot_area_constr becomes a point.
                Assert.Equal("1250.5", (string)dados["cotacao"]["metros_construcao"]);
                Assert.Equal("01310100", (string)dados["cotacao"]["endereco_cep"]);
                // Coverage starts on the day after vigencia_final.
                Assert.Equal("01/01/2027", (string)dados["cotacao"]["vigencia_inicio"]);
                // An empty administradora_email leaves email_cotacao out of the JSON entirely,
                // since a JSON null would not read as a C# null here.
                Assert.Null(dados["cotacao"]["email_cotacao"]);
                // Condominium 12 reaches the procedure as a parameter.
                Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC CNDSP_COTACAO_SEGUROS_PJBANK") && c.Contains("=12"));
            }
        }
    }
}

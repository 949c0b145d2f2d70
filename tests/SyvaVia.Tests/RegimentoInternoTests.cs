/*
 * Checks that RegimentoInterno, pointed at a local RegimentoServidor, creates an object, uploads a
 * text file to it and requests its embedding. It also checks that the new object's id is saved
 * against the condominium in the database. The assertions read back the uploaded text, the
 * embedding flag, the logged update and the request's authorization header.
 */
using System.Linq;
using System.Text;
using servers;
using SyvaVia.Telmerix;
using Xunit;

namespace SyvaVia.Tests
{
    // API do regimento interno: cria o objeto do condomínio, envia o arquivo e gera o embedding.
    public class RegimentoInternoTests
    {
        [Fact]
        public void Gerar_ID_e_EnviarArquivo_criam_o_objeto_com_o_arquivo_e_o_embedding()
        {
            using (var banco = new BancoStandIn())
            using (var api = new RegimentoServidor())
            {
                // The address is set before any call so that every request goes to this server,
                // under its "v1/" path.
                Configuracao.Definir("EnderecoApiRegimento", api.Url + "v1/");
                AlertasTests.LicencaDoBanco(banco);
                var regimento = new RegimentoInterno();

                string id = regimento.Gerar_ID("12");
                regimento.EnviarArquivo(id, Encoding.UTF8.GetBytes("Art. 1 - Silêncio após as 22h."), "regimento.txt", "txt", null, null);

                var objeto = api.Objetos[id];
                Assert.Equal("Art. 1 - Silêncio após as 22h.", objeto.Arquivos["regimento.txt"]);
                Assert.True(objeto.Embedding);
                // The update must carry both condominium 12, passed to Gerar_ID, and the id
                // Gerar_ID returned. This ties the database row to the object created on the
                // server.
                Assert.Contains(banco.Comandos(), c => c.StartsWith("SQL Update cndcondo Set id_regimento") && c.Contains("@p_Condominio=12 | @p_Id_Regimento=" + id));
                Assert.Equal("No Auth", api.Requisicoes[0].Cabecalhos["Authorization"]);
            }
        }
    }
}

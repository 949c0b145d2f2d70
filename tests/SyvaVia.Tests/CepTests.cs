/*
 * Tests for CEP.BuscaCep, which tries a list of address services in a saved order. Each test
 * builds a BancoStandIn for database replies and its command log, and a CepServidor whose
 * Enderecos and Fora decide what each service returns. Servicos must run before any CEP is created
 * so the system code and service addresses are already in AppSettings. The tests cover falling
 * back to the next service, ending with not-found, and failing when every service is out.
 */
using System.Linq;
using servers;
using Xunit;

namespace SyvaVia.Tests
{
    // Busca de CEP nos serviços na ordem salva; cada serviço respondido pelo stand-in local.
    public class CepTests
    {
        /// <summary>Cada serviço de CEP apontado para o seu endereço no stand-in.</summary>
        private static void Servicos(BancoStandIn banco, CepServidor cep)
        {
            // Only CodigoSistema=85 is set here; the database is the DataDirectory folder the
            // BancoStandIn constructor already set.
            Configuracao.Banco(banco, 85);
            // Each Definicoes pair is written into the live AppSettings through
            // Configuracao.Definir, which also clears the section cache so the next read sees the
            // address.
            foreach (var definicao in cep.Definicoes)
                Configuracao.Definir(definicao.Key, definicao.Value);
        }

        [Fact]
        public void BuscaCep_passa_ao_proximo_servico_quando_um_esta_fora_e_salva_a_nova_ordem()
        {
            using (var banco = new BancoStandIn())
            using (var cep = new CepServidor())
            {
                Servicos(banco, cep);
                banco.Resposta("ilograd", new[] { "descricao" }, new object[] { "Rua" }, new object[] { "Avenida" });
                cep.Enderecos["01310100"] = new CepServidor.Endereco { TipoLogradouro = "Avenida", Logradouro = "Paulista", Bairro = "Bela Vista", Cidade = "São Paulo", Uf = "SP" };
                // With "correios" out, the first request (operation consultaCEP) fails and the
                // search has to move on.
                cep.Fora.Add("correios");

                var busca = new CEP(false);
                // The int is padded to eight digits: 1310100 is requested as /ws/01310100/json.
                busca.BuscaCep(1310100);

                Assert.True(busca.BuscaOk);
                Assert.Equal("Avenida", busca.Tipo_Logradouro);
                Assert.Equal("Paulista", busca.Logradouro);
                Assert.Equal("Bela Vista", busca.Bairro);
                Assert.Equal("São Paulo", busca.Cidade);
                Assert.Equal("SP", busca.Estado);
                // Two requests: the first carries operation consultaCEP, the second has no
                // operation.
                Assert.Equal(new[] { "consultaCEP", null }, cep.Requisicoes.Select(r => r.Operacao));
                Assert.Equal("/ws/01310100/json", cep.Requisicoes[1].Caminho);
                // The saved order 2,3,4,5,1 puts the failed first service at the end for later
                // searches.
                Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC GLBSP_PARAMSISTEMA_OPERACAO") && c.Contains("@p_CHAVE=ORDEM_BUSCA_CEP | @p_VALOR=2,3,4,5,1"));
            }
        }

        [Fact]
        public void BuscaCep_de_cep_que_nenhum_servico_conhece_termina_em_segundos_com_nao_encontrado()
        {
            using (var banco = new BancoStandIn())
            using (var cep = new CepServidor())
            {
                Servicos(banco, cep);
                // Três buscas: uma resposta deixada aberta esgotaria as duas conexões por host na terceira.
                for (int i = 0; i < 3; i++)
                {
                    // Task.Run lets the wait be capped; the search's exception stays in the task,
                    // wrapped in an AggregateException.
                    var busca = System.Threading.Tasks.Task.Run(() => new CEP(false).BuscaCep(99999999));
                    // WaitAny returns 0 when the task ends within 20000 ms and -1 on timeout; it
                    // does not throw when the task faults.
                    Assert.True(System.Threading.Tasks.Task.WaitAny(new[] { busca }, 20000) == 0, "busca " + i + " não terminou");
                    Assert.Equal("CEP não foi encontrado.", Assert.IsType<GoExceptionOperacional>(busca.Exception.InnerException).Message);
                }
            }
        }

        [Fact]
        public void BuscaCep_com_todos_os_servicos_fora_avisa_que_a_consulta_nao_foi_possivel()
        {
            using (var banco = new BancoStandIn())
            using (var cep = new CepServidor())
            {
                Servicos(banco, cep);
                cep.Enderecos["01310100"] = new CepServidor.Endereco { TipoLogradouro = "Avenida", Logradouro = "Paulista", Bairro = "Bela Vista", Cidade = "São Paulo", Uf = "SP" };
                // All five services are out, so no service answers even though the address is
                // known.
                foreach (string servico in new[] { "correios", "viacep", "postmon", "republicavirtual", "correiosmovel" })
                    cep.Fora.Add(servico);

                var erro = Assert.Throws<GoExceptionOperacional>(() => new CEP(false).BuscaCep(1310100));

                // StartsWith allows extra text after the fixed sentence.
                Assert.StartsWith("Não foi possível efetuar a consulta do CEP.", erro.Message);
            }
        }
    }
}

using System.Linq;
using servers;
using Xunit;

namespace SyvaVia.Tests
{
    // F13: busca de CEP nos serviços na ordem salva; cada serviço respondido pelo stand-in local.
    public class CepTests
    {
        [Fact]
        public void BuscaCep_passa_ao_proximo_servico_quando_um_esta_fora_e_salva_a_nova_ordem()
        {
            using (var banco = new BancoStandIn())
            using (var cep = new CepServidor())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("SyvaVia_wsCorreios_AtendeClienteService", cep.Url + "correios");
                foreach (string servico in new[] { "CEP_ViaCep", "CEP_PostMon", "CEP_RepublicaVirtual", "CEP_CorreiosMovel", "CEP_BuscarCep" })
                    Configuracao.Definir(servico, cep.Url);
                banco.Resposta("ilograd", new[] { "descricao" }, new object[] { "Rua" }, new object[] { "Avenida" });
                cep.Enderecos["01310100"] = new CepServidor.Endereco { TipoLogradouro = "Avenida", Logradouro = "Paulista", Bairro = "Bela Vista", Cidade = "São Paulo", Uf = "SP" };
                cep.Fora.Add("correios");

                var busca = new CEP(false);
                busca.BuscaCep(1310100);

                Assert.True(busca.BuscaOk);
                Assert.Equal("Avenida", busca.Tipo_Logradouro);
                Assert.Equal("Paulista", busca.Logradouro);
                Assert.Equal("Bela Vista", busca.Bairro);
                Assert.Equal("São Paulo", busca.Cidade);
                Assert.Equal("SP", busca.Estado);
                Assert.Equal(new[] { "consultaCEP", null }, cep.Requisicoes.Select(r => r.Operacao));
                Assert.Equal("/ws/01310100/json", cep.Requisicoes[1].Caminho);
                Assert.Contains(banco.Comandos(), c => c.StartsWith("EXEC GLBSP_PARAMSISTEMA_OPERACAO") && c.Contains("@p_CHAVE=ORDEM_BUSCA_CEP | @p_VALOR=2,3,4,5,1"));
            }
        }
    }
}

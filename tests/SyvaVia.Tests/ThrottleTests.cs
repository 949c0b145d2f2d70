/*
 * Registers a throttling rule on a local WsAtualizacao server and calls Throttle.Validate three
 * times in a row. The first two calls pass and the third throws. The test then checks that the
 * rules were requested for environment 0 and that an insert into paramsistema_condo with key
 * CND@PEGATHROTTLE was issued.
 */
using System;
using System.Linq;
using servers;
using Xunit;

namespace SyvaVia.Tests
{
    // Regras de throttling buscadas no WsAtualizacao (stand-in) e aplicadas por Throttle.Validate.
    public class ThrottleTests
    {
        [Fact]
        public void Validate_busca_as_regras_e_rejeita_acima_do_limite_por_minuto()
        {
            using (var banco = new BancoStandIn())
            using (var servidor = new AtualizacaoServidor())
            {
                Configuracao.Banco(banco, 85);
                Configuracao.Definir("wsgosoft.wsatualizacao", servidor.Url + "WsAtualizacao.asmx");
                AlertasTests.LicencaDoBanco(banco);
                // The key pairs environment 0, which the request below must carry, with system 85,
                // set on the database above.
                servidor.RegrasThrottling["0|85"] = "{\"ThrottlingIp\":true,\"RequestsPorMinuto\":3,\"LimitePorMinuto\":1,\"LimiteRejeicoes\":3,\"MinutosBloqueado\":5,\"LimiteRejeicoesParaBlackList\":10}";

                Throttle.Validate();
                Throttle.Validate();
                // The third call within the same minute is rejected with the per-minute limit
                // message.
                var erro = Assert.Throws<UnauthorizedAccessException>(() => Throttle.Validate());

                Assert.Equal("Acesso rejeitado. Limite de acessos por minuto excedido.", erro.Message);
                Assert.Equal("0", servidor.Requisicoes.Single(r => r.Operacao == "RecuperarThrottling").Parametros["Ambiente"]);
                Assert.Contains(banco.Comandos(), c => c.Contains("INSERT INTO dbo.[paramsistema_condo]") && c.Contains("@p_chave=CND@PEGATHROTTLE"));
            }
        }
    }
}

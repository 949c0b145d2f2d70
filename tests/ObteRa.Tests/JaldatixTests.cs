using System.Linq;
using Newtonsoft.Json;
using ObteRa.JALDATIX_MODEL;
using Xunit;

namespace ObteRa.Tests
{
    // Integração Jaldatix (reservas no portal, fila de atualização do cadastro).
    public class JaldatixTests
    {
        [Fact]
        public void Reserva_faturada_e_depois_cancelada_no_portal()
        {
            using (var amb = new Ambiente())
            using (var portal = new JaldatixServer(Ambiente.PortaLivre()).Start())
            {
                // The values are written as the CNDSP_PARAMSISTEMA_VALOR_LISTA response, in
                // key/value pairs.
                amb.Parametros("CND", "[JDX]URL", portal.Url, "[JDX]CHAVE", "chave-de-teste");
                var jaldatix = new JaldatixCondo();
                // The billing id travels as a JSON body, which is deserialized again below from
                // what the portal received.
                jaldatix.Requisicao_ReservaJaldatixPost(JsonConvert.SerializeObject(new BoletoInfo { billingId = "5501" }), "R-77", "invoiced", 1234);
                Assert.Equal("invoiced", portal.Situacao["R-77"]);
                Assert.Equal("5501", JsonConvert.DeserializeObject<BoletoInfo>(portal.Corpo["R-77"]).billingId);

                CancelamentoReservaRetorno retorno = jaldatix.Requisicao_ReservaJaldatixDelete("Cancelamento pelo ERP", "R-77", 1234);
                Assert.Equal(1, retorno.situacao);
                Assert.Equal("cancelled", portal.Situacao["R-77"]);
                Assert.Contains("Cancelamento pelo ERP", portal.Corpo["R-77"]);

                // "R-00" was never posted, so the portal does not know it and the delete must
                // fail.
                var erro = Assert.Throws<GoExceptionOperacional>(() => jaldatix.Requisicao_ReservaJaldatixDelete("x", "R-00", 1234));
                Assert.Contains("não encontrada", erro.Message);
            }
        }

        [Fact]
        public void Alteracao_da_unidade_entra_na_fila_de_envio()
        {
            using (var amb = new Ambiente())
            {
                // 'U', 310 and 99 appear in the logged command as @p_Operacao, @p_Codigo and
                // @p_Id_Log.
                new JaldatixCondo().Atualiza_Unidade('U', 310, "maria", 99);
                new JaldatixCondo().Atualiza_Contato_Cliente('U', 310, 2, "maria", 99, "");

                string[] cmds = amb.Comandos();
                Assert.Contains(cmds, c => c.StartsWith("SQL Update Jaldatix_Unidades ") && c.Contains("@p_Operacao=U | @p_Codigo=310 | @p_Usuario=maria | @p_Id_Log=99 | @p_Tipo=NULL"));
                // Unlike the unit update, which logs @p_Tipo=NULL, the contact update carries type
                // 2.
                Assert.Contains(cmds, c => c.StartsWith("SQL Update Jaldatix_Contatos ") && c.Contains("@p_Codigo=310") && c.Contains("@p_Tipo=2"));
            }
        }
    }
}

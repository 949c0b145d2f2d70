/*
 * Drives the REST clients in the Backend and Middleware namespaces against local echoing servers.
 * The tests check the outgoing HTTP request and the database query that gates it. Endpoints are
 * injected through app settings or constructor arguments because the servers open on a free port.
 * Each server exposes what it received: the echoed request, or the list of paths and headers.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using servers;
using SyvaVia.App_Code.Middleware;
using SyvaVia.Backend;
using Xunit;

namespace SyvaVia.Tests
{
    // Clientes REST do Backend e do Middleware contra os stand-ins locais.
    public class BackendTests
    {
        [Fact]
        public void Backend_habilitado_pelo_parametro_envia_o_pedido_com_o_usuario()
        {
            using (var banco = new BancoStandIn())
            using (var backend = new BackendServidor())
            {
                // The Backend base address is set at run time, and the URI builder below appends
                // to its api path.
                Configuracao.Definir("EnderecoApiBackend", backend.Url + "api");
                banco.Resposta("paramsistema_adm", new[] { "CND_BACKEND" }, new object[] { "1" });

                // Reads CND_BACKEND through a PIVOT query over the system parameters; the
                // preloaded row holding 1 makes it true.
                Assert.True(SyvaVia.Backend.Backend.ObterBackendHabilitado("CND"));
                JObject resposta = null;
                SyvaVia.Backend.Backend.CriarRequest("maria", new[] { "127.0.0.1:8080", "?id=3" })
                    .Configurar(m =>
                    {
                        m.Method = HttpMethod.Post;
                        // The builder joins base, segment and escaped id, then adds the query
                        // string, giving /api/condominios/12?ano=2026 as asserted.
                        m.RequestUri = SyvaVia.Backend.Backend.CriarUriBuilder("condominios").AddPathEscaped(12).AddQuery("ano", 2026).Build();
                        m.Content = new StringContent("{\"nome\":\"Edifício Sol\"}", Encoding.UTF8, SyvaVia.Backend.Backend.JsonContentType);
                    })
                    .Enviar(r => resposta = JObject.Parse(r.Message.Content.ReadAsStringAsync().Result));

                Assert.Equal("POST", (string)resposta["Value"]["Metodo"]);
                Assert.Equal("/api/condominios/12?ano=2026", (string)resposta["Value"]["Caminho"]);
                // The server echoes the user name passed to CriarRequest, so it must travel with
                // the request.
                Assert.Equal("maria", (string)resposta["Value"]["Usuario"]);
                Assert.Equal("Edifício Sol", (string)resposta["Value"]["Corpo"]["nome"]);
                Assert.Contains(banco.Comandos(), c => c.Contains("PIVOT(MAX(i.valor) FOR chave IN([CND_BACKEND]))") && c.EndsWith("@p_CHAVE0=CND_BACKEND"));
            }
        }

        [Fact]
        public void Middleware_autentica_e_le_o_DataSet_do_metodo()
        {
            using (var middleware = new MiddlewareServidor())
            {
                // Credentials are given as client id and secret joined by a colon.
                var servico = new MiddlewareService(middleware.Url, middleware.ClienteId + ":" + middleware.Segredo);

                DataSet ds = servico.ChamarWebServiceDataSet("ConsultaRepasse", idLicenca: "7041",
                    parametros: new Dictionary<string, string> { { "condominio", "12" }, { "competencia", "11/2026" } });

                Assert.Equal("11/2026", ds.Tables["ConsultaRepasse"].Rows[0]["competencia"]);
                // Exactly two calls are made, in this order. The first is a token request. The
                // second is the soapConsumer call with the method name and the pdf and
                // returnBase64 flags left at False, and it carries idLicenca in the IdLicense
                // header.
                Assert.Equal(new[] { "/auth/token", "/soapConsumer?method=ConsultaRepasse&pdf=False&returnBase64=False" }, middleware.Requisicoes.Select(r => r.Caminho));
                Assert.Equal("7041", middleware.Requisicoes[1].Cabecalhos["IdLicense"]);
            }
        }
    }
}

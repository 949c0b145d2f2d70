/*
 * Starts a PactoServer on a port from Ambiente.PortaLivre, points the "UrlPacto" setting at it and
 * stores the token, client code and service code as GLB parameters, then sends one batch through
 * IntegracaoPacto. The id that ProcessarEnvio returns is the key into the server's recorded
 * Envios, so the same number is used to check what the server received and to query the status,
 * while an id the server never issued must raise an error.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace ObteRa.Tests
{
    // Integração Pacto — envio de um lote e consulta da sua situação no serviço.
    public class PactoTests
    {
        [Fact]
        public void Lote_enviado_e_consultado_no_servico()
        {
            using (var amb = new Ambiente())
            using (var pacto = new PactoServer(Ambiente.PortaLivre()).Start())
            {
                // The URL is set before IntegracaoPacto is used, so the send goes to this server.
                Ambiente.Configurar("UrlPacto", pacto.Url);
                // After the "GLB" group the arguments are name/value pairs, and the client code
                // C77 and service code 428 are what the server must report back.
                amb.Parametros("GLB", "[PCT]TOKEN", "tk-123", "[PCT]COD_CLIENTE", "C77", "[PCT]COD_SERVICO", "428");

                var integracao = new IntegracaoPacto(amb.StringConexao);
                int envio = integracao.ProcessarEnvio("{\"boletos\":[{\"recibo\":4521}]}");

                PactoServer.Envio recebido = pacto.Envios[envio];
                Assert.Equal("C77", recebido.CodCliente);
                Assert.Equal("428", recebido.CodServico);
                Assert.Contains("4521", recebido.Json);

                DataSet situacao = integracao.StatusProcesso(envio);
                Assert.Equal("Recebido", situacao.Tables["Status"].Rows[0]["desc_status"]);
                Assert.Equal(1, situacao.Tables["Historico"].Rows.Count);

                // envio + 100 is an id the server never returned, so StatusProcesso must throw
                // GoExceptionOperacional with exactly this message.
                var erro = Assert.Throws<GoExceptionOperacional>(() => integracao.StatusProcesso(envio + 100));
                Assert.Equal("Envio não encontrado", erro.Message);
            }
        }
    }
}

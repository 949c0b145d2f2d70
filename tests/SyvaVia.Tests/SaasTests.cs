/*
 * Exercises two SaaS paths against local HTTP servers. The first resolves a client by identifier
 * through SaasUtility.AddCliente. It checks the connection string built from the server's record
 * and checks that the client's licence becomes the selected one, registered in GoLicencaColecao
 * with the user. The second drives MonitoramentoSaas, which reads the environment's licence row
 * from the database to find the monitoring URL and aliases, then lists and disconnects users.
 * Settings and the licence collection are shared state, so the first test resets them in a finally
 * block.
 */
using System;
using System.Linq;
using ControlesTelmerix;
using SaasAPI;
using servers;
using Xunit;

namespace SyvaVia.Tests
{
    // Resolução do cliente SaaS (SaasUtility → GoLicencaColecao) pela API SaaS (stand-in).
    public class SaasTests
    {
        [Fact]
        public void AddCliente_resolve_a_conexao_do_cliente_e_seleciona_a_licenca()
        {
            using (var saas = new SaasServidor())
            {
                Configuracao.Definir("AplicacaoNuvem", "true");
                Configuracao.Definir("HostWebApiSAAS", saas.Url);
                Configuracao.Definir("CodigoAmbiente", "3");
                // The password is stored as Base64 of Cryptography.Encrypt output. The connection
                // string asserted below holds the plain value only if AddCliente decrypts it.
                saas.Clientes.Add(new SaasServidor.Cliente
                {
                    Guid = Guid.NewGuid(), Identificador = "condominio-alfa", Codigo = 41, CodigoLicenca = 7041, Nome = "Condomínio Alfa",
                    CodigoAmbiente = 3, Servidor = "sql01", Banco = "alfa_condo", Usuario = "alfa", SenhaCriptografada = Convert.ToBase64String(Cryptography.Encrypt("s3nh@"))
                });
                try
                {
                    using (Configuracao.ContextoWeb("http://127.0.0.1/condo/default.aspx"))
                    {
                        AcessoCliente acesso = SaasUtility.AddCliente("condominio-alfa", "maria");

                        Assert.Equal("Data Source=sql01;Initial Catalog=alfa_condo;Persist Security Info=True;User ID=alfa;Password=s3nh@", acesso.StringConexao);
                        Assert.Equal(7041, SaasUtility.LicencaSelecionada());
                        Assert.Equal("Condomínio Alfa", GoLicencaColecao.Licencas[7041].Nome);
                        Assert.True(GoLicencaColecao.Licencas[7041].Usuarios.ContainsKey("maria"));
                        // Single() also proves that AddCliente made exactly one request to the
                        // SaaS server.
                        var pedido = saas.Requisicoes.Single();
                        Assert.Contains("identifCliente=condominio-alfa", pedido.Corpo);
                    }
                }
                finally
                {
                    // Resetting AplicacaoNuvem and clearing the static licence collection keeps
                    // this client out of other tests that run in the same process.
                    Configuracao.Definir("AplicacaoNuvem", null);
                    GoLicencaColecao.Licencas.Clear();
                }
            }
        }

        [Fact]
        public void Monitoramento_lista_e_desconecta_os_usuarios_da_aplicacao_do_ambiente()
        {
            using (var banco = new BancoStandIn())
            using (var monitor = new MonitoramentoServidor())
            {
                monitor.Aliases["condo"] = 85;
                monitor.Conectados[7041] = new System.Collections.Generic.Dictionary<string, DateTime> { { "maria", DateTime.Now } };
                // The licence row maps environment 3 to the monitor's base URL and gives "condo"
                // as the condominium alias, which every request path below must start with.
                banco.Resposta("cinLicenca", new[] { "codigoambiente", "url", "aliasadm", "aliascondo", "aliasfolha", "aliasgerencial", "aliasimoveis", "aliasnotas" },
                    new object[] { "3", monitor.Url.TrimEnd('/'), "adm", "condo", "folha", "gerencial", "imoveis", "notas" });
                var monitoramento = new MonitoramentoSaas(3, banco.StringConexao);

                var conectados = monitoramento.ListarUsuariosConectados(85, 7041).ToList();
                // Only "maria" is connected under licence 7041, so "joao" cannot be disconnected
                // and comes back as the failure list, while maria's entry is removed on the
                // server.
                string falhas = monitoramento.DesconectarUsuarios(85, 7041, "maria,joao");

                Assert.Equal(7041, conectados.Single().Key);
                Assert.True(conectados.Single().Value.Usuarios.ContainsKey("maria"));
                Assert.Equal("joao", falhas);
                Assert.Empty(monitor.Conectados[7041]);
                Assert.All(monitor.Requisicoes, r => Assert.StartsWith("/condo/wsMonitoramentoSAAS.asmx", r.Caminho));
                Assert.Contains(banco.Comandos(), c => c.Contains("FROM cinLicenca as l (NOLOCK)") && c.Contains("l.id_ambiente in ('3')"));
            }
        }
    }
}

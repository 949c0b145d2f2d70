using System;
using System.Linq;
using ControlesTelmerix;
using SaasAPI;
using servers;
using Xunit;

namespace SyvaVia.Tests
{
    // F4: resolução do cliente SaaS (SaasUtility → GoLicencaColecao) pela API SaaS (stand-in).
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
                        var pedido = saas.Requisicoes.Single();
                        Assert.Equal("GOSOFTINFORMATICA", pedido.Cabecalhos["Authorization"]);
                        Assert.Contains("identifCliente=condominio-alfa", pedido.Corpo);
                    }
                }
                finally
                {
                    Configuracao.Definir("AplicacaoNuvem", null);
                    GoLicencaColecao.Licencas.Clear();
                }
            }
        }
    }
}

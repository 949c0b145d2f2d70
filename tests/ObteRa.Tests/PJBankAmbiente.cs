using System;
using System.Data;

namespace ObteRa.Tests
{
    /// <summary>
    /// Stand-in do PJBank e do middleware (stubs/servers PJBankServer) com o banco de dados do
    /// Ambiente. Os endereços que o PJBank escolhe pela licença (middleware, consulta de agência)
    /// e a página pública do boleto vêm das configurações PJBank_Url*, apontadas para o stand-in.
    /// </summary>
    public sealed class PJBankAmbiente : IDisposable
    {
        public Ambiente Banco { get; } = new Ambiente();
        public PJBankServer Servidor { get; }

        /// <summary>
        /// O System.Web, ao se iniciar, troca a configuração do processo pela da aplicação web (sem as
        /// PJBank_Url*): iniciado antes, o Ambiente de cada teste volta à configuração do processo.
        /// </summary>
        static PJBankAmbiente()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(System.Web.HttpRuntime).TypeHandle);
        }

        public PJBankAmbiente()
        {
            Servidor = new PJBankServer(Ambiente.PortaLivre()).Start();
            string raiz = Servidor.Url.Substring(0, Servidor.Url.Length - "api/v1/".Length);
            Ambiente.Configurar("PJBank_UrlMiddlewareProducao", Servidor.Url);
            Ambiente.Configurar("PJBank_UrlMiddlewareStaging", Servidor.Url);
            Ambiente.Configurar("PJBank_UrlConsultaAgenciaProducao", raiz + "Producao/PJBank/ConsultaAgencia");
            Ambiente.Configurar("PJBank_UrlConsultaAgenciaStaging", raiz + "Paybox_teste/PJBank/ConsultaAgencia");
            Ambiente.Configurar("PJBank_UrlBoletoPublico", raiz + "subadquirente/api/publico/boleto");

            // Parâmetros do PJBank (sistema 50) e servidor do gerenciador de processos
            Banco.Parametros("GLB", "[PJB]PJBank_ddd", "11", "[PJB]PJBank_telefone", "30303030", "[PJB]PJBank_email", "financeiro@exemplo.com.br",
                             "[PJB]PJBank_dt_ult_consulta", DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"),
                             "[PJB]PJBank_agencia_cliente", SolvaDex.CryptorEngine.Encrypt("1311", true));
            Banco.Resposta("glbServidorGerenciadorProcesso", Ambiente.Tabela("t", new[] { "id_servidor" }, new object[] { "3" }));
        }

        /// <summary>Tabela com colunas tipadas: nomes e tipos alternados ("id", typeof(int), ...).</summary>
        public static DataTable Tabela(string nome, object[] colunas, params object[][] linhas)
        {
            var t = new DataTable(nome);
            for (int i = 0; i < colunas.Length; i += 2)
                t.Columns.Add((string)colunas[i], (Type)colunas[i + 1]);
            foreach (object[] l in linhas)
                t.Rows.Add(l);
            return t;
        }

        public void Dispose()
        {
            Servidor.Dispose();
            Banco.Dispose();
        }
    }
}

namespace ObteRa.Tests
{
    /// <summary>
    /// Provedor de papéis dos testes: nenhum usuário tem papel. Fora do ASP.NET o Mono não lê a
    /// seção system.web/roleManager do arquivo de configuração; Ativar() põe em Roles a seção que
    /// o host web teria lido.
    /// </summary>
    public class PapeisTeste : System.Web.Security.RoleProvider
    {
        public static void Ativar()
        {
            var secao = new System.Web.Configuration.RoleManagerSection { Enabled = true, DefaultProvider = "PapeisTeste" };
            secao.Providers.Add(new System.Configuration.ProviderSettings("PapeisTeste", typeof(PapeisTeste).AssemblyQualifiedName));
            var provedores = new System.Web.Security.RoleProviderCollection();
            var provedor = new PapeisTeste();
            provedor.Initialize("PapeisTeste", new System.Collections.Specialized.NameValueCollection());
            provedores.Add(provedor);
            var tipo = typeof(System.Web.Security.Roles);
            const System.Reflection.BindingFlags estatico = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            tipo.GetField("config", estatico).SetValue(null, secao);
            tipo.GetField("providersCollection", estatico).SetValue(null, provedores);
        }

        public override string ApplicationName { get; set; } = "/";
        public override bool IsUserInRole(string username, string roleName) { return false; }
        public override string[] GetRolesForUser(string username) { return new string[0]; }
        public override bool RoleExists(string roleName) { return false; }
        public override string[] GetAllRoles() { return new string[0]; }
        public override string[] GetUsersInRole(string roleName) { return new string[0]; }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { return new string[0]; }
        public override void CreateRole(string roleName) { throw new System.NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new System.NotSupportedException(); }
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new System.NotSupportedException(); }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new System.NotSupportedException(); }
    }

    /// <summary>
    /// Usuário logado dos testes: Ativar(usuario) põe em Membership o provedor MembrosMemoria (qualquer nome é
    /// um usuário ativo) e um pedido com esse usuário logado em HttpContext.Current (Membership.GetUser() lê o
    /// usuário do pedido); Desativar() tira o pedido.
    /// </summary>
    public static class MembrosTeste
    {
        public static void Ativar(string usuario)
        {
            var provedor = new SyvaVia.Tests.MembrosMemoria();
            provedor.Initialize("MembrosTeste", new System.Collections.Specialized.NameValueCollection());
            typeof(System.Web.Security.Membership).GetField("provider", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, provedor);
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost/", ""), new System.Web.HttpResponse(new System.IO.StringWriter()))
            {
                User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(usuario), new string[0])
            };
        }

        public static void Desativar() { System.Web.HttpContext.Current = null; }
    }
}

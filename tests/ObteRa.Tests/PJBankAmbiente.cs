using System;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace ObteRa.Tests
{
    /// <summary>
    /// Stand-in do PJBank e do middleware (stubs/servers PJBankServer) com o banco de dados do
    /// Ambiente. Os endereços fixos que o PJBank.VerificaLicenca escolhe pela licença chegam ao
    /// stand-in pelas variáveis de proxy do processo (http_proxy/https_proxy, lidas pelo HttpClient);
    /// o certificado do stand-in para esses hosts é confiável só para o usuário e só durante o teste.
    /// </summary>
    public sealed class PJBankAmbiente : IDisposable
    {
        public Ambiente Banco { get; } = new Ambiente();
        public PJBankServer Servidor { get; }
        private readonly string _pastaCertificado;
        private readonly X509Certificate2 _certificado;
        private readonly string _confiavel;
        private static readonly string[] VariaveisProxy = { "http_proxy", "https_proxy", "HTTP_PROXY", "HTTPS_PROXY", "no_proxy", "NO_PROXY" };
        private readonly System.Collections.Generic.Dictionary<string, string> _ambienteAnterior = new System.Collections.Generic.Dictionary<string, string>();

        public PJBankAmbiente()
        {
            _pastaCertificado = Path.Combine(Path.GetTempPath(), "pjbank_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_pastaCertificado);
            // Certificado dos hosts fixos do código, confiável só para este usuário enquanto o teste roda (cert-sync)
            _certificado = PJBankServer.CertificadoLocal(_pastaCertificado, "middleware-api.example", "api.example", "pjbank.com.br");
            string pem = Path.Combine(_pastaCertificado, "pjbank.pem");
            PJBankServer.Executa("cert-sync", "--quiet --user " + pem);
            _confiavel = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust",
                                      PJBankServer.Executa("openssl", "x509 -hash -noout -in " + pem).Trim() + ".0");
            Servidor = new PJBankServer(Ambiente.PortaLivre(), Ambiente.PortaLivre(), _certificado).Start();

            foreach (string v in VariaveisProxy)
            {
                _ambienteAnterior[v] = Environment.GetEnvironmentVariable(v);
                Environment.SetEnvironmentVariable(v, v.EndsWith("no_proxy", StringComparison.OrdinalIgnoreCase) ? null : Servidor.ProxyUrl);
            }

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
            foreach (string v in VariaveisProxy)
                Environment.SetEnvironmentVariable(v, _ambienteAnterior[v]);
            Servidor.Dispose();
            Banco.Dispose();
            try { File.Delete(_confiavel); } catch (IOException) { }
            try { Directory.Delete(_pastaCertificado, true); } catch (IOException) { }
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
}
